/*
 * Customizer hook that receives the BarcodeTerm when it is closed.
 */
namespace RennoRio.ICustomizers {
	public interface IBarcodeTermClosed {
	void BarcodeTermClosed(BarcodeTerm.BarcodeTerm BarcodeTerm);
}
}

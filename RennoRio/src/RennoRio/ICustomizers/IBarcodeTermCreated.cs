/*
 * Customizer hook that receives the BarcodeTerm once it is created.
 */
namespace RennoRio.ICustomizers {
	public interface IBarcodeTermCreated {
	void BarcodeTermCreated(BarcodeTerm.BarcodeTerm BarcodeTerm);
}
}

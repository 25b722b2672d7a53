/*
 * One-method contract for objects that reload their shown content on request.
 */
namespace RennoRio.GridPro {
	public interface IRefreshContent {
	void RefreshContent();
}
}

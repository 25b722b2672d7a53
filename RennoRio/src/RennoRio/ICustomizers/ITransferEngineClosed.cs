/*
 * Customizer hook that receives a TransferEngine when that engine is closed.
 */
namespace RennoRio.ICustomizers {
	public interface ITransferEngineClosed {
	void TransferEngineClosed(Engine.Gescom.TransferEngine TransferEngine);
}
}

/*
 * Customizer hook that receives a TransferEngine once that engine is created.
 */
namespace RennoRio.ICustomizers {
	public interface ITransferEngineCreated {
	void TransferEngineCreated(Engine.Gescom.TransferEngine TransferEngine);
}
}

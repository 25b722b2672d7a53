/*
 * Customizer hook that receives an InventoryEngine once that engine is created.
 */
namespace RennoRio.ICustomizers {
	public interface IInventoryEngineCreated {
	void InventoryEngineCreated(Engine.Gescom.InventoryEngine InventoryEngine);
}
}

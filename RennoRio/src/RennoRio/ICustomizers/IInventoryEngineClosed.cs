/*
 * Customizer hook that receives an InventoryEngine when that engine is closed.
 */
namespace RennoRio.ICustomizers {
	public interface IInventoryEngineClosed {
	void InventoryEngineClosed(Engine.Gescom.InventoryEngine InventoryEngine);
}
}

/*
 * Two modes an inventory form can run in: Normal or Param.
 */
namespace RennoRio.Forms.Inventory.InventoryClasses {

	public enum InventoryFormMode {Normal, Param}
}

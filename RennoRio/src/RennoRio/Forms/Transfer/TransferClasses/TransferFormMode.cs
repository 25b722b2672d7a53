/*
 * Two modes a transfer form can run in: Normal or Param.
 */
namespace RennoRio.Forms.Transfer.TransferClasses {

	public enum TransferFormMode {Normal, Param}
}

namespace RennoRio.Forms.Transfer.TransferClasses {
	using DevExpress.XtraTreeList;

	/// <summary>
	/// Param opens the transfer form on settings rather than on a document.
	/// </summary>
	public enum TransferFormMode {Normal, Param}
}

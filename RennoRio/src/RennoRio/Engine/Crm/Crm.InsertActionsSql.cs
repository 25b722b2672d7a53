namespace RennoRio.Engine.Crm
{
	public partial class Crm
	{
		/// <summary>
		/// The insert of one action row into ACTIONS, with an @EWE parameter per column
		/// (@EWE + upper-cased column name). The text comes from the holder's text resource
		/// (absent, so null).
		/// </summary>
		public string ReqSqlInsertActions
		{
			get { return HolderTexts.Get(typeof(Crm), nameof(ReqSqlInsertActions)); }
		}
	}
}

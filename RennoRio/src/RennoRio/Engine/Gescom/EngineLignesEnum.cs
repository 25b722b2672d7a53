namespace RennoRio.Engine.Gescom
{
	/// <summary>
	/// Kind of line table an engine edits: sale lines (Value), purchase lines (Amount), or stock
	/// movement lines keyed by ID_DETAIL / ID_ARTICLE (Discount).
	/// </summary>
	public enum EngineLignesEnum { Value, Amount, Discount }
}

namespace RennoRio
{
	internal static class TorlevikEnumerations
	{
		/// <summary>
		/// Which account table a booking line's comptecg choice takes: the auxiliary one, the
		/// general one, or the default.
		/// </summary>
		internal static class TableToProcess
		{
			internal const short Default = 0;
			internal const short WithAux = 1;
			internal const short WithoutAux = 2;
		}
	}
}

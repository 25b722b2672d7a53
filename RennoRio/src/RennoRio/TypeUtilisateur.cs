namespace RennoRio
{
	/// <summary>
	/// The kind of user the bank-account form is shown to: an agency or a company. Nothing in the
	/// program sets them, so both stay false and the form keeps its ordinary layout.
	/// </summary>
	internal static class TypeUtilisateur
	{
		internal static bool Agence;
		internal static bool Societe;
	}
}

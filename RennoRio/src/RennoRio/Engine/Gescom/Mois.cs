namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Column names of the monthly table that the document export reads: each is its own name.
    /// </summary>
    internal static class Mois
    {
        internal const string MAJANNEE = nameof(MAJANNEE);
        internal const string MAJMOIS = nameof(MAJMOIS);
        internal const string MAJPREMS = nameof(MAJPREMS);
        internal const string MAJSTYLE = nameof(MAJSTYLE);
        internal const string MAJTS = nameof(MAJTS);
        internal const string MAJUSER = nameof(MAJUSER);
        internal const string MOICLE = nameof(MOICLE);
    }
}

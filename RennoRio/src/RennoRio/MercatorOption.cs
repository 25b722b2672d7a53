namespace RennoRio
{
    /// <summary>
    /// Option codes and parameter keys of the accounting lines editor: each is its own name.
    /// </summary>
    internal static class MercatorOption
    {
        internal const string IndexMfsEdition = nameof(IndexMfsEdition);
        internal const string LibreCha = nameof(LibreCha);
    }
}

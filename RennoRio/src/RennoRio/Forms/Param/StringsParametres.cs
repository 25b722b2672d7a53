namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Library and class of the titles form's optional factory: each is its own name.
    /// </summary>
    internal static class StringsParametres
    {
        internal const string ParamTitlesFormFactoryAssembly = nameof(ParamTitlesFormFactoryAssembly);
        internal const string ParamTitlesFormFactoryClass = nameof(ParamTitlesFormFactoryClass);
    }
}

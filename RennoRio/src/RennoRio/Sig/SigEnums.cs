namespace RennoRio.Sig
{
    /// <summary>
    /// How a master data browse searches.
    /// </summary>
    public enum SigBrowseSearchType
    {
        InSig,
        KeySearch,
        FilterSearch
    }

    public enum NavigateInSig
    {
        Top,
        Previous,
        Next,
        Bottom
    }

    /// <summary>
    /// How a new filter combines with the current one.
    /// </summary>
    public enum FilterMode
    {
        None,
        And,
        AndNot,
        Or
    }

    /// <summary>
    /// _none comes first; the other codes match the Cat, Sig and Script groups of
    /// McdBaseDicoKeyEnum, except MPLACE (last), which has none there.
    /// </summary>
    public enum _SigEnum
    {
        _none,
        CLI,
        FOU,
        STOCK,
        GEN,
        ANA,
        IMM,
        PROJ,
        DEST,
        EMB,
        TACT,
        XLEAD,
        YPREST,
        MPLACE
    }
}

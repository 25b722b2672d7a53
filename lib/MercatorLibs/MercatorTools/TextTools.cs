namespace MercatorTools
{
    /// <summary>Column names that the text tools treat apart: each is its own name.</summary>
    public static class TextTools
    {
        public const string BQ00_BQTO = nameof(BQ00_BQTO);
    }
}

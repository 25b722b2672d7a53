namespace RennoRio.Engine.Cpta
{
    /// <summary>
    /// Predicate for List&lt;string&gt;.Find: matches the key equal to expectedValue.
    /// </summary>
    internal class DocumentKeyMatcher
    {
        internal string expectedValue;

        internal bool Matches(string key)
        {
            return key == expectedValue;
        }
    }
}

namespace Dialogs2
{
    using System.Collections.Generic;

    /// <summary>A named entry (primary) with its associated value (secondary) and optional extra strings.</summary>
    public class StringPair
    {
        public StringPair(string primary, string secondary)
        {
            this.primary = primary;
            this.secondary = secondary;
        }

        public string primary;
        public string secondary;
        public List<string> extras;
    }
}

using System.Collections.Generic;

namespace MercatorController
{
    /// <summary>
    /// Dictionary whose indexer gives the value passed to the constructor for a missing key
    /// instead of throwing, also when it is read through IDictionary.
    /// </summary>
    public class SmartDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IDictionary<TKey, TValue>
    {
        public SmartDictionary(TValue missingValue)
        {
            MissingValue = missingValue;
        }

        public TValue MissingValue { get; }

        public new TValue this[TKey key]
        {
            get { return TryGetValue(key, out TValue v) ? v : MissingValue; }
            set { base[key] = value; }
        }
    }
}

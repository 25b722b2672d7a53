using System;

namespace RennoRio.Forms.Booking
{
    /// <summary>
    /// Predicate for List&lt;long&gt;.FindIndex: matches a value whose absolute value equals
    /// TargetValue, so a matching number and its negation count as one.
    /// </summary>
    internal class AbsoluteMatcher
    {
        internal long TargetValue;

        internal bool MatchesAbsolute(long value)
        {
            return Math.Abs(value) == TargetValue;
        }
    }
}

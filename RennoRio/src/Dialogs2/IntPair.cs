/*
 * Plain mutable holder for two integers, set together by the constructor.
 */
namespace Dialogs2
{
    internal class IntPair
    {
        internal int First;
        internal int Second;

        public IntPair(int first, int second)
        {
            First = first;
            Second = second;
        }
    }
}

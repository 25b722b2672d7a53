/*
 * Static WaitWindow and WaitClear methods whose bodies are empty, so calls have no effect.
 */
using System.Runtime.CompilerServices;

namespace Wait
{
    public static class WaitStatic
    {
        public static void WaitWindow(string message)
        {
        }

        public static void WaitClear() { }  

    }
}

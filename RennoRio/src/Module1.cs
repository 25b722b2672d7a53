/*
 * Declares an internal static Initialize method whose body is empty.
 */
using System.Runtime.CompilerServices;
using MercatorExtensions;

internal class Module1
{

    internal static void Initialize()
    {
    }
}

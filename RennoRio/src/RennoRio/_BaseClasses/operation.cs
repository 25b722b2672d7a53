/*
 * Arithmetic operations with _none first, so the default value names no operation.
 */
namespace RennoRio._BaseClasses
{
    internal enum operation
    {
        _none,
        add,
        substract,
        multiply,
        divide,
        percent
    }
}

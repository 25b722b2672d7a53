/*
 * Bit-flag enum whose add-ons combine; for example, IsabelGo | PontoConnect equals 0x5, and _none
 * is zero.
 */
using System;
#pragma warning disable CS0105 // The using directive for 'System.Linq' appeared previously in this namespace
#pragma warning restore CS0105 // The using directive for 'System.Linq' appeared previously in this namespace

namespace RennoRio
{
    [Flags]
    public enum IsabelAddOn
    {
        _none = 0,
        IsabelGo = 0x1,
        IsabelConnect = 0x2,
        PontoConnect = 0x4
    }
}

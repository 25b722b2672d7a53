/*
 * Gathers shared enums in two namespaces: framework targets and spell-check languages under
 * RennoRio.Enums, and form, warning, ledger-draft, blocked-customer, UBL, e-invoice, position,
 * filter and hit-test enums under RennoRio.
 */
using System;

namespace RennoRio.Enums
{
    public enum FrameworkEnum
    {
        V46,
        V48,
        V50core,
        V60core,
        V70core,
        V80core,
        V100core
    }
    /// <summary>
    /// Spell check languages manager
    /// </summary>
    public enum SpellCheckLanguagesEnum
    {
        _none = 0,
        F = 1,
        N = 2,
        E = 3,
        D = 4,
        UserSelectable = 5
    }

}

namespace RennoRio
{
    public enum XamlFormEnum { Bundle, EditPage }

    public enum WarningBlockingEnum
    {
        None, Warning, Blocking
    }

    public enum LedgerDraftEnum
    {
        NoDrafts,
        IncludeDrafts,
        DraftsOnly
    }
    public enum BlockedCustomerEnum
    {
        /// <summary>
        /// With explicit values, an uninitialised field of this type defaults to Warning (0).
        /// </summary>
        Warning =0,
        BlockingMessage = 1,
        NoCheck = 2
    }

    public enum UBLversion { v20, v21, v30}

    public enum eInvoiceEnum
    {
        /// <summary>
        /// Zero is _none, so a default-initialised value selects no e-invoice format.
        /// </summary>
        _none = 0,
        BE_eFFF_30_via_Mail = 1,
        BE_eFFF_30_via_Peppol = 2,
        BE_BIS3_via_Mail = 3,
        BE_BIS3_via_Peppol = 4
    }

    public enum eInvoiceLineModeEnum
    {
        Standard = 0,
        Quantity1NetTotal = 1,
        NoAllowanceOrCharge = 2,
        SimplifiedInvoice = 3
    }

    /// <summary>
    /// Each member is a distinct bit, so First | Last is 0x5; test membership with HasFlag or a
    /// bitwise AND.
    /// </summary>
    [Flags]
    public enum PositionEnum { _none = 0x0, First = 0x1, Peer = 0x2, Last = 0x04 }

    public enum FilterModeEnum { And, Or }

    internal enum HitTest
    {
        Caption = 2,
        Transparent = -1,
        Nowhere = 0,
        Client = 1,
        Left = 10,
        Right = 11,
        Top = 12,
        TopLeft = 13,
        TopRight = 14,
        Bottom = 15,
        BottomLeft = 16,
        BottomRight = 17,
        Border = 18
    }
}

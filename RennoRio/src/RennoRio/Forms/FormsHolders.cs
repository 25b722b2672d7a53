// Names and texts that forms of several folders read from small holders: names (fields, columns,
// keys, members) are their own names and texts come from the holder's text resource (absent, so
// null).
namespace RennoRio.Forms.Accounting
{
    /// <summary>Default-code field names looked up in the customer, supplier and general signaletics.</summary>
    internal static class _Tcp
    {
        internal const string cliDefaultCode = nameof(cliDefaultCode);
        internal const string FouDefaultCode = nameof(FouDefaultCode);
        internal const string IdTcp = nameof(IdTcp);
    }

    /// <summary>The parameter key of the closing date kind and its accounting value.</summary>
    internal static class Enumere
    {
        internal const string Type2Date = nameof(Type2Date);
        internal const string Accounting = nameof(Accounting);
    }

    /// <summary>Letters of the bank column name, each its own name.</summary>
    internal enum UserParam { b, c, x }
}

namespace RennoRio.Forms.Gescom.GescomClasses
{
    internal static class Operateurs
    {
        /// <summary>Columns of the current user's row.</summary>
        internal static class Params
        {
            internal const string GescomCaisse = nameof(GescomCaisse);
        }
    }
}

namespace RennoRio.Forms.Action
{
    /// <summary>Delete commands of the calendar's cases (one case, or the whole series).</summary>
    internal sealed class CaseHelpers
    {
        internal static readonly CaseHelpers Instance = new CaseHelpers();

        internal string rCaseDelete() => HolderTexts.Get(typeof(CaseHelpers), nameof(rCaseDelete));
        internal string rCaseDeleteSerie() => HolderTexts.Get(typeof(CaseHelpers), nameof(rCaseDeleteSerie));
    }
}

namespace RennoRio.Forms.Sig
{
    /// <summary>Column of the invoice footer that holds the document status.</summary>
    internal static class FacturePiedsPlugin
    {
        internal const string _GenericStatusTagName = nameof(_GenericStatusTagName);
    }
}

namespace RennoRio.Forms.Sig.SigObjects
{
    internal static class _TorlevikUtil
    {
        /// <summary>The users table of the given database.</summary>
        internal static string NomTableUsers(MercatorApi.MercatorSqlConnection connection) => "USERS";
    }
}

namespace RennoRio.Forms.Param
{
    /// <summary>Kinds of request sent to the host through the tunnel.</summary>
    internal enum LinkTypeEnm { MMNEMO }

    /// <summary>Menu mnemonics of the host, each its own name.</summary>
    internal enum MenuMnemoEnm { ENUM }
}

namespace RennoRio
{
    /// <summary>Common captions, from the holder's text resource (absent, so null).</summary>
    internal static class Universal
    {
        internal static string Ordonnance => HolderTexts.Get(typeof(Universal), nameof(Ordonnance));
        internal static string Debloquee => HolderTexts.Get(typeof(Universal), nameof(Debloquee));
        internal static string Motif => HolderTexts.Get(typeof(Universal), nameof(Motif));
    }
}

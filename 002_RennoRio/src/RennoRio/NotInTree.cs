using System;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Gescom.GescomDialogs;

// Members that the code calls whose logic is found nowhere in the tree (hidden SQL, a missing
// formula, dialog or server protocol): each one says so when it is reached.
namespace RennoRio
{
    public partial class Main
    {
        public void OpenCard(Sig._SigEnum module, string buttonLetter)
        {
            throw new NotSupportedException(nameof(OpenCard));
        }
    }

    /// <summary>Client of the immediate-request server that the roaming locks talk to.</summary>
    public static class MercatorImmediateClient
    {
        public static string Request(string server, string request)
        {
            throw new NotSupportedException(nameof(MercatorImmediateClient));
        }
    }
}

namespace RennoRio.Forms.Billing
{
    public partial class BillingForm
    {
        internal void ProcessTunnel()
        {
            throw new NotSupportedException(nameof(ProcessTunnel));
        }
    }
}

namespace RennoRio.Sig
{
    public abstract partial class SigBase
    {
        internal void Import(SigForm oSigForm, bool forExternalFile)
        {
            throw new NotSupportedException(nameof(Import));
        }
    }
}

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {
        public static void SubscriptionsGeneration(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA, GescomAskSubscriptionsGeneration.GescomAskSubscriptionsGenerationRet askRet, bool silent)
        {
            throw new NotSupportedException(nameof(SubscriptionsGeneration));
        }
    }
}

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        public static void BilanTablex()
        {
            throw new NotSupportedException(nameof(BilanTablex));
        }
    }
}

namespace RennoRio.Forms.Inventory
{
    public partial class InventoryForm
    {
        internal static string BuildInventorySql(DateTime date, string sigFilter)
        {
            throw new NotSupportedException(nameof(BuildInventorySql));
        }
    }
}

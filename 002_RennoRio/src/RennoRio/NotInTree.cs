using System;
using RennoRio.Forms.Sig;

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

        public object CalculateConditionedAmount(System.Data.DataRow pieds, Engine.Gescom.Billing.TypeVAEnum typeVa)
        {
            throw new NotSupportedException(nameof(CalculateConditionedAmount));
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

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine
    {
        private bool SaveTheBillInDb(MercatorApi.MercatorSqlConnection connection, System.Data.SqlClient.SqlTransaction transaction, bool actionSave, out bool applyTracabilityChanges, out string errorMessage)
        {
            throw new NotSupportedException(nameof(SaveTheBillInDb));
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

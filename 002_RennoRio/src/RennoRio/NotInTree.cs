using System;
using RennoRio.Forms.Gescom.GescomDialogs;

// Members that the code calls whose logic is found nowhere in the tree (hidden SQL, a missing
// formula, dialog or server protocol): each one says so when it is reached.
namespace RennoRio
{
    public partial class Main
    {
        public object CalculateConditionedAmount(System.Data.DataRow pieds, Engine.Gescom.Billing.TypeVAEnum typeVa)
        {
            throw new NotSupportedException(nameof(CalculateConditionedAmount));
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

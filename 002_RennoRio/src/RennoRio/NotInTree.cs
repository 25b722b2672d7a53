using System;
using RennoRio.Forms.Gescom.GescomDialogs;

// Members that the code calls whose logic is found nowhere in the tree (hidden SQL, a missing
// formula, dialog or server protocol): each one says so when it is reached.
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

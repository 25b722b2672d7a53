using System.Data;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine
    {
        /// <summary>
        /// Gives the customer of a sales document when loyalty cards are in use (see
        /// CliFidel.HasFidelAccess); false, with a null row, otherwise. Nothing is asked of the
        /// user, whatever silent says.
        /// </summary>
        internal bool TryGetLoyaltyCardCustomer(out DataRow customer, bool silent)
        {
            customer = null;
            if (typeVa == Billing.TypeVAEnum.Sale && RennoRio.Forms.Sig.SigObjects.CliFidel.HasFidelAccess())
            {
                customer = Client;
            }
            return customer != null;
        }
    }
}

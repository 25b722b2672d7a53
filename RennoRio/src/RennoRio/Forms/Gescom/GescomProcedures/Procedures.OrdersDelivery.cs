using System;
using System.Text;
using System.Windows.Forms;
using MercatorHtml;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.Reporting;
using MercatorTunnel;
using System.Data;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    /// <summary>
    /// Mercator procedures.
    /// </summary>
    public static partial class Procedures
    {
        #region Orders delivery

        /// <summary>
        /// Asks and process the orders delivery action.
        /// </summary>
        /// <param name="typeVA">Type of the view's explorer.</param>
        public static void OrdersDelivery(TypeVAEnum typeVA)
        {
            // The flag is read from the current user's record under a pooled string key; when it
            // converts to true the delivery is skipped with no prompt and nothing else runs.
            if (Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(628927)]))
                return;

            // A null ask response leaves the delivery routine to gather its parameters itself;
            // this overload keeps the permission check, the others do not.
            OrdersDelivery(typeVA, null);
        }

        /// <summary>
        /// Asks process the orders delivery action.
        /// </summary>
        /// <param name="typeVA">Type of the view's explorer.</param>
        /// <param name="askRet">Askfom response.</param>
        public static void OrdersDelivery(TypeVAEnum typeVA, GescomAskOrdersDelivery.GescomAskOrdersDeliveryRet askRet)
        {
            // Non-silent by default, and the integer result of the delivery is dropped here.
            OrdersDelivery(typeVA, askRet, false);
        }

        /// <summary>
        /// Asks process the orders delivery action.
        /// </summary>
        /// <param name="typeVA">Type of the view's explorer.</param>
        /// <param name="askRet">Askfom response.</param>
        /// <param name="silent">Indicates if silent mode must be activated.</param>
        /// <returns>Returns the result of the delivery process.</returns>
        public static int OrdersDelivery(TypeVAEnum typeVA,
                                         GescomAskOrdersDelivery.GescomAskOrdersDeliveryRet askRet,
                                         bool silent)
        {
            // The filled data set details are required by the shared routine's signature but are
            // not passed back to callers of these overloads.
            FilledDataSetFromFormRet filledInfos;
            // The fourth argument is always false from every overload shown, so all three entry
            // points reach the shared routine the same way apart from askRet and silent.
            return ProcessOrdersDelivery(typeVA, askRet, silent, false, out filledInfos);
        }
        #endregion
    }
}

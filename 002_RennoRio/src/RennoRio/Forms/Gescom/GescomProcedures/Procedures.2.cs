using System.Data.SqlClient;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Billing;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// provoque l'affichage d'une boîte de dialogue, sélection des abonnements à traiter, traitement des abonnements: création des factures (voir ficheABO pour les modalités), affichage du résultat
        /// </summary>
        /// <param name="typeVA"></param>
        public static void SubscriptionsGeneration(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA)
        {
            // Interactive entry point: no preset answers, so the dialog asks the user which
            // subscriptions to process.
            SubscriptionsGeneration(typeVA, null, false);
        }

        /// <summary>
        /// provoque l'affichage d'une boîte de dialogue, sélection des abonnements à traiter, traitement des abonnements: création des factures (voir ficheABO pour les modalités), affichage du résultat
        /// </summary>
        /// <param name="typeVA"></param>
        /// <param name="askRet">!=null pour traiter les factures sans intervention de l'utilisateur</param>
        public static void SubscriptionsGeneration(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA, GescomAskSubscriptionsGeneration.GescomAskSubscriptionsGenerationRet askRet)
        {
            // A non-null askRet lets invoices be produced without user input; the third argument
            // stays false in both overloads here.
            SubscriptionsGeneration(typeVA, askRet, false);
        }
    }
}

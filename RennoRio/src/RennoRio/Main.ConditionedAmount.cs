using System.Data;
using MercatorApi;
using RennoRio.Engine.Gescom;

namespace RennoRio
{
    public partial class Main
    {
        /// <summary>
        /// Sum of the net amounts of the document's lines that are a base of the footer conditions
        /// (CN_TYPE "BASE"). Lines valued on their own (CN_TYPE "VALEUR") are left out. The lines are
        /// the LIGNES table of the footer's data set for the document side; none gives 0.
        /// </summary>
        public object CalculateConditionedAmount(DataRow pieds, Billing.TypeVAEnum typeVa)
        {
            DataTable lignes = pieds.Table.DataSet.Tables["LIGNES_" + typeVa.ToString()];
            return Api.ConvertToDouble(lignes.Compute("Sum(" + MercatorConstants.MONTANT_HT + ")", "CN_TYPE = 'BASE'"));
        }
    }
}

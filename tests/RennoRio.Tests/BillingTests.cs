using System.Data;
using System.Runtime.Serialization;
using RennoRio.Engine.Gescom;
using Xunit;

namespace RennoRio.Tests
{
    public class BillingTests
    {
        [Fact]
        public void ConditionedAmountSumsTheBaseLinesOfTheDocumentSide()
        {
            var ds = new DataSet();
            DataTable pieds = ds.Tables.Add("PIEDS_Purchase");
            pieds.Rows.Add(pieds.NewRow());
            DataTable lignes = ds.Tables.Add("LIGNES_Purchase");
            lignes.Columns.Add("MONTANT_HT", typeof(double)); lignes.Columns.Add("CN_TYPE", typeof(string));
            lignes.Rows.Add(100.5, "BASE"); lignes.Rows.Add(40.0, "VALEUR"); lignes.Rows.Add(-20.25, "BASE");
            var main = (Main)FormatterServices.GetUninitializedObject(typeof(Main));
            Assert.Equal(80.25, main.CalculateConditionedAmount(pieds.Rows[0], Billing.TypeVAEnum.Purchase));
            lignes.Clear();
            Assert.Equal(0d, main.CalculateConditionedAmount(pieds.Rows[0], Billing.TypeVAEnum.Purchase));
        }

        [Fact]
        public void LinkedQuantitiesScaleTheParentOnceAndSurviveAZeroPreviousQuantity()
        {
            Globals.Params["N_DEC_Q"] = "3";
            var lines = new DataTable();
            lines.Columns.Add("DL_ID", typeof(string)); lines.Columns.Add("QTE", typeof(double));
            lines.Columns.Add("DL_MONTANTHT", typeof(double)); lines.Columns.Add("EG_PRIX_CONSTANT", typeof(bool));
            lines.Columns.Add("EG_GRAND_LIVRE", typeof(bool));
            lines.Rows.Add("A", 6.0, 0.0, false, false); lines.Rows.Add("A1", 2.0, 0.0, false, false);
            var engine = (BillingEngine)FormatterServices.GetUninitializedObject(typeof(BillingEngine));
            typeof(BillingEngine).GetField("AmountColumn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(engine, "QTE");
            engine.ChangeQLiens(lines.Rows[0], false, 6, 4);
            Assert.Equal(6.0, lines.Rows[0]["QTE"]);
            Assert.Equal(3.0, lines.Rows[1]["QTE"]);
            engine.ChangeQLiens(lines.Rows[0], false, 5, 0);
            Assert.Equal(5.0, lines.Rows[0]["QTE"]);
            Assert.Equal(3.0, lines.Rows[1]["QTE"]);
        }
    }
}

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
    }
}

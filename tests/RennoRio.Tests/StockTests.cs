using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using RennoRio.Engine.Gescom;
using Xunit;

namespace RennoRio.Tests
{
    public class StockTests
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void ReverseMoveSumsTheFollowingLinesOfTheSameArticle()
        {
            var lines2 = new DataTable();
            lines2.Columns.Add("SDK_I", typeof(string)); lines2.Columns.Add("QTE", typeof(double));
            lines2.Rows.Add("A", 2.0); lines2.Rows.Add("A", 3.0); lines2.Rows.Add("B", 4.0); lines2.Rows.Add("A", 5.0);
            var engine = (TransferEngine)FormatterServices.GetUninitializedObject(typeof(TransferEngine));
            typeof(TransferEngine).GetField("AuxiliaryTable", Inst).SetValue(engine, lines2);
            Assert.Equal(8.0, (double)typeof(TransferEngine).GetMethod("SumFollowingQuantity", Inst).Invoke(engine, new object[] { lines2.Rows[0] }));
        }

        [Fact]
        public void RecalculatingAnotherHeaderLeavesTheMainHeaderTotalAlone()
        {
            Globals.Params["N_DEC_Q"] = "0"; Globals.Params["DEC_DEV_B"] = "2";
            var ds = new DataSet();
            DataTable pieds = ds.Tables.Add("PIEDS_D");
            foreach (string c in new[] { "I_FICHE", "NP_TARIF", "NP_BASEDEV" }) pieds.Columns.Add(c, typeof(string));
            pieds.Columns.Add("TYPE", typeof(int)); pieds.Columns.Add("MONTANTBASEHTAVANTREMISE", typeof(double));
            pieds.Rows.Add("1", "", "", 0, 0.0);
            DataTable other = pieds.Clone();
            other.Rows.Add("1", "", "", 0, 0.0);
            DataTable lines = ds.Tables.Add("LIGNES_D");
            lines.Columns.Add("IPIECE", typeof(int)); lines.Columns.Add("QTE_DECOMPOSEE", typeof(double));
            lines.Columns.Add("PUAN", typeof(double)); lines.Columns.Add("PRIXUNITAIRENET_AVANT_REMISE", typeof(double));
            lines.Columns.Add("NP_TARIF", typeof(string)); lines.Columns.Add("NP_BASEDEV", typeof(string));
            lines.Rows.Add(0, 2.5, 4.13, 10.33, "", "");
            var engine = (TransferEngine)FormatterServices.GetUninitializedObject(typeof(TransferEngine));
            typeof(TransferEngine).GetField("resultSet", Inst).SetValue(engine, ds);
            Assert.True((bool)typeof(TransferEngine).GetMethod("RecalculateLines", Inst).Invoke(engine, new object[] { other.Rows[0], lines }));
            Assert.Equal(10.33, other.Rows[0]["MONTANTBASEHTAVANTREMISE"]);
            Assert.Equal(0.0, pieds.Rows[0]["MONTANTBASEHTAVANTREMISE"]);
        }
    }
}

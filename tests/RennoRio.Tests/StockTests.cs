using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using DevComponents.AdvTree;
using RennoRio._BaseClasses;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Gescom;
using RennoRio.Forms.Gescom.GescomDialogs;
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

        [Fact]
        public void DashboardExpandAddsANodeForAnOriginRow()
        {
            var form = (GescomDashboardForm)FormatterServices.GetUninitializedObject(typeof(GescomDashboardForm));
            GC.SuppressFinalize(form);
            foreach (string f in new[] { "colors", "colorsAlt" }) typeof(GescomDashboardForm).GetField(f, Inst).SetValue(form, new Color[4]);
            typeof(GescomDashboardForm).GetField("estTotaux", Inst).SetValue(form, new DevComponents.DotNetBar.ElementStyle());
            typeof(GescomDashboardForm).GetField("tree", Inst).SetValue(form, new AdvTree());
            var rows = new DataTable();
            foreach (string c in new[] { "Qte", "Montant", "Marge", "Taux_marge", "Taux_marque", "Coef" }) rows.Columns.Add(c, typeof(double));
            rows.Columns.Add("Nom"); rows.Columns.Add("Type", typeof(int));
            rows.Rows.Add(1, 2, 3, 4, 5, 6, "Origin", 4);
            var node = (Node)typeof(GescomDashboardForm).GetMethod("createLeafForDataRow", Inst).Invoke(form, new object[] { null, rows.Rows[0] });
            Assert.Equal("Origin", node.Text);
        }

        [Fact]
        public void OrderDeliveryDestinationNarrowsThenRestoresTheOriginList()
        {
            var seq = new DataTable();
            seq.Columns.Add("Col_Valeur"); seq.Columns.Add("Col_Regroup");
            seq.Rows.Add("A", "3"); seq.Rows.Add("B", "3"); seq.Rows.Add("D", "A"); seq.Rows.Add("E", "");
            var dialog = (GescomAskOrdersDelivery)FormatterServices.GetUninitializedObject(typeof(GescomAskOrdersDelivery));
            GC.SuppressFinalize(dialog);
            var dest = new BindableComboTree { DisplayMembers = "Col_Valeur", ValueMember = "Col_Valeur", DataSource = seq };
            var orig = new BindableComboTree();
            orig.AdvTree.Columns.Add(new ColumnHeader()); orig.AdvTree.Columns.Add(new ColumnHeader());
            Type baseType = typeof(GescomAskAutomaticProcedures);
            baseType.GetField("dt_sequenc", Inst).SetValue(dialog, seq);
            baseType.GetField("_typeSequencOrig", Inst).SetValue(dialog, 3);
            baseType.GetField("DestSequenceTree", Inst).SetValue(dialog, dest);
            baseType.GetField("OrigSequenceTree", Inst).SetValue(dialog, orig);
            MethodInfo changed = typeof(GescomAskOrdersDelivery).GetMethod("comboBoxEditSequencDest_SelectedValueChanged", Inst);
            dest.SelectedValue = "D";
            changed.Invoke(dialog, new object[] { dest, EventArgs.Empty });
            Assert.Equal(1, ((DataTable)orig.DataSource).Rows.Count);
            dest.SelectedValue = "E";
            changed.Invoke(dialog, new object[] { dest, EventArgs.Empty });
            Assert.Equal(2, ((DataTable)orig.DataSource).Rows.Count);
        }
    }
}

using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Billing.BillingObjects;
using RennoRio.GridPro;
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
            typeof(BillingEngine).GetField("quantityColumn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(engine, "QTE");
            engine.ChangeQLiens(lines.Rows[0], false, 6, 4);
            Assert.Equal(6.0, lines.Rows[0]["QTE"]);
            Assert.Equal(3.0, lines.Rows[1]["QTE"]);
            engine.ChangeQLiens(lines.Rows[0], false, 5, 0);
            Assert.Equal(5.0, lines.Rows[0]["QTE"]);
            Assert.Equal(3.0, lines.Rows[1]["QTE"]);
        }

        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static LinesEditor EditorOn(DataGridViewXPro grid, DataTable lines)
        {
            var editor = (LinesEditor)FormatterServices.GetUninitializedObject(typeof(LinesEditor));
            System.GC.SuppressFinalize(editor);
            typeof(LinesEditor).GetField("grid", Inst).SetValue(editor, grid);
            typeof(LinesEditor).GetField("LinesTable", Inst).SetValue(editor, lines);
            return editor;
        }

        [Fact]
        public void DetailsViewShowsTheLinesWithAProductAndHidesTheEmptyOnes()
        {
            var grid = new DataGridViewXPro { AllowUserToAddRows = false };
            grid.Columns.Add("ProdId", "ProdId");
            grid.Rows.Add("A"); grid.Rows.Add(""); grid.Rows.Add("B");
            typeof(LinesEditor).GetMethod("ApplyRowVisibility", Inst).Invoke(EditorOn(grid, null), null);
            Assert.Equal(new[] { true, false, true }, new[] { grid.Rows[0].Visible, grid.Rows[1].Visible, grid.Rows[2].Visible });
        }

        [Fact]
        public void DepotEditorLockedOnAMovedLineIsEnabledAgainOnAFreeLine()
        {
            typeof(Globals).GetField("OptionsValue", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, ";BillingOrderLineEditor.CanChangeDepotOnLine;");
            var lines = new DataTable();
            lines.Columns.Add("MVT_ID", typeof(string));
            lines.Rows.Add("M1"); lines.Rows.Add("");
            var grid = new DataGridViewXPro { AllowUserToAddRows = false };
            grid.Columns.Add(new DataGridViewComboBoxExColumn { Name = "zDepot" });
            grid.Rows.Add(); grid.Rows.Add();
            LinesEditor editor = EditorOn(grid, lines);
            MethodInfo showing = typeof(LinesEditor).GetMethod("GridEditingControlShowing", Inst);
            var combo = new DataGridViewComboBoxExEditingControl();
            var e = new DataGridViewEditingControlShowingEventArgs(combo, new DataGridViewCellStyle());
            grid.CurrentCell = grid.Rows[0].Cells[0];
            showing.Invoke(editor, new object[] { grid, e });
            Assert.False(combo.Enabled);
            grid.CurrentCell = grid.Rows[1].Cells[0];
            showing.Invoke(editor, new object[] { grid, e });
            Assert.True(combo.Enabled);
        }
    }
}

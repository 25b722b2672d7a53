using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar.Controls;
using RennoRio.GridPro;
using Xunit;

namespace RennoRio.Tests
{
    public class SigTests
    {
        static readonly Assembly Rr = typeof(_Divers).Assembly;
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static object Grid(string type, DataTable source, string totalBox, TextBoxX total)
        {
            object grid = FormatterServices.GetUninitializedObject(Rr.GetType("RennoRio.Forms.Sig.SigGrids." + type));
            GC.SuppressFinalize(grid);
            Rr.GetType("RennoRio.MovableControls.MovableGrid").GetField("_grid", Inst).SetValue(grid, new DataGridViewXPro { DataSource = source });
            grid.GetType().GetField(totalBox, Inst).SetValue(grid, total);
            return grid;
        }

        [Fact]
        public void AnalyticTotalSkipsALinkDeletedFromTheGrid()
        {
            var t = new DataTable();
            t.Columns.Add("AmountColumn", typeof(double));
            t.Rows.Add(10.0); t.Rows.Add(20.0);
            t.AcceptChanges();
            t.Rows[0].Delete();
            var total = new TextBoxX();
            object grid = Grid("AnaLiens", t, "textBoxImportant", total);
            grid.GetType().GetMethod("UpdateTotal", Inst).Invoke(grid, null);
            Assert.Equal("20", total.Text);
        }

        [Fact]
        public void ArticleLinkTotalSkipsDeletedAndUnpricedLines()
        {
            var t = new DataTable();
            t.Columns.Add("ArtLiensQStd", typeof(double)); t.Columns.Add("ArtLiensPrixTTC", typeof(double));
            t.Rows.Add(2.0, 3.0); t.Rows.Add(4.0, 2.5);
            t.AcceptChanges();
            t.Rows[0].Delete();
            t.Rows.Add(1.0, DBNull.Value);
            var total = new TextBoxX();
            object grid = Grid("ArtLiens", t, "_textBoxXTotalLine", total);
            grid.GetType().GetMethod("dc_RowDeleted", Inst).Invoke(grid, null);
            Assert.Equal("10", total.Text);
        }

        [Fact]
        public void ComboCodeWithoutPriceDoesNotLeaveLaterChangesIgnored()
        {
            var t = new DataTable();
            foreach (string c in new[] { "Code", "FAMILLE", "SOUS_FAMILLE" }) t.Columns.Add(c);
            t.Columns.Add("PRIX_HT", typeof(double));
            t.Rows.Add("A", "", "", DBNull.Value);
            var combo = new MovableControls.MovableComboBox { BindingContext = new BindingContext(), DataSource = t, ValueMember = "Code", UserMode = true };
            combo.SelectedValue = "A";
            Type type = Rr.GetType("RennoRio.Forms.Sig.SigForm");
            object form = FormatterServices.GetUninitializedObject(type);
            GC.SuppressFinalize(form);
            type.GetField("FilterButton", Inst).SetValue(form, new DevComponents.DotNetBar.ButtonX { Visible = false });
            MethodInfo refresh = type.GetMethod("RefreshComboRelatedValues", Inst);
            Assert.IsType<InvalidCastException>(Assert.Throws<TargetInvocationException>(() => refresh.Invoke(form, new object[] { combo, EventArgs.Empty })).InnerException);
            Assert.False((bool)type.GetField("isClosing", Inst).GetValue(form));
        }

        [Fact]
        public void StoredDepotDoesNotAlsoCheckTheDepotWhoseKeyEndsIt()
        {
            Type type = Rr.GetType("RennoRio.Forms.Sig.SigObjects.Depots");
            object depots = FormatterServices.GetUninitializedObject(type);
            GC.SuppressFinalize(depots);
            var shortKey = new Node { DataKeyString = "12" };
            var longKey = new Node { DataKeyString = "112" };
            type.GetField("nodeArray", Inst).SetValue(depots, new[] { shortKey, longKey });
            type.GetField("node_Tout", Inst).SetValue(depots, new Node());
            type.GetMethod("Refresh_Nodes", Inst).Invoke(depots, new object[] { "112;" });
            Assert.True(longKey.Checked);
            Assert.False(shortKey.Checked);
        }

        [Fact]
        public void DecimalFilterKeepsAPointUnderACommaCulture()
        {
            var t = new DataTable();
            t.Columns.Add("PRICE", typeof(decimal));
            t.Rows.Add(1.5m);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-BE");
            try
            {
                MethodInfo build = Rr.GetType("RennoRio.Forms.Sig.SigGrids.UserDefined").GetMethod("BuildFilterClause", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(DataRow), typeof(DataColumn) }, null);
                Assert.Equal(" AND PRICE = '1.5'", build.Invoke(null, new object[] { t.Rows[0], t.Columns[0] }));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}

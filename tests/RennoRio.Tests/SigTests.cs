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
        public void DepotSearchMatchesEachCheckedDepotAsAWholeEntry()
        {
            Type type = Rr.GetType("RennoRio.Forms.Sig.SigObjects.Depots");
            object depots = FormatterServices.GetUninitializedObject(type);
            GC.SuppressFinalize(depots);
            type.GetField("cs_Depots", Inst).SetValue(depots, "D_DEPORG");
            type.GetField("nodeArray", Inst).SetValue(depots, new[] { new Node { DataKeyString = "3", Checked = true }, new Node { DataKeyString = "5" }, new Node { DataKeyString = "7", Checked = true } });
            type.GetField("node_Tout", Inst).SetValue(depots, new Node());
            Assert.Equal(" ';'+D_DEPORG like '%;3;%' and ';'+D_DEPORG like '%;7;%'", type.GetMethod("Filter").Invoke(depots, null));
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

        static object Tariff(Type type)
        {
            object q = FormatterServices.GetUninitializedObject(type);
            GC.SuppressFinalize(q);
            type.GetField("switchButton1", Inst).SetValue(q, new SwitchButton());
            type.GetField("numericUpDownRows", Inst).SetValue(q, new DevComponents.Editors.IntegerInput());
            type.GetField("_OregonRate", Inst).SetValue(q, Array.ConvertAll(new int[32], i => new _BaseClasses.DoubleInputReadOnlyPro()));
            return q;
        }

        [Fact]
        public void TariffWithoutTierRowsFiltersOnTheTierCountAlone()
        {
            Type type = Rr.GetType("RennoRio.Forms.Sig.SigObjects.TarifQ");
            Assert.Equal("", type.GetMethod("Filter").Invoke(Tariff(type), null));
        }

        [Fact]
        public void TariffTierCountChangeKeepsThePricesTypedBefore()
        {
            var record = new DataTable();
            record.Columns.Add("COLTARI", typeof(int));
            foreach (string c in new[] { "DPVPAX_APPLI1", "TMPBFR_APPLI1", "TMPJVG_APPLI1" }) record.Columns.Add(c, typeof(double));
            record.Rows.Add(1, 1.0, 1.0, 1.0);
            var regions = new DataTable();
            for (int i = 1; i <= 32; i++) regions.Columns.Add("ColumnsIndex" + i, typeof(int)).DefaultValue = 0;
            foreach (string c in new[] { "dp1", "in1", "ex1" }) regions.Columns.Add(c, typeof(double));
            DataRow tier = regions.Rows.Add();
            tier["ColumnsIndex1"] = 1; tier["dp1"] = 5.0; tier["in1"] = 6.0; tier["ex1"] = 7.0;
            Type formType = Rr.GetType("RennoRio.Forms.Sig.SigForm");
            object form = FormatterServices.GetUninitializedObject(formType);
            GC.SuppressFinalize(form);
            formType.GetField("SourceTable", Inst).SetValue(form, record);
            var grid = new DataGridViewXPro();
            foreach (string c in new[] { "Desc", "ShortCode", "RawColumn1" }) grid.Columns.Add(c, c);
            Type type = Rr.GetType("RennoRio.Forms.Sig.SigObjects.TarifQ");
            object q = Tariff(type);
            object[] fields = { "__Form", form, "_regions", regions, "_regionsCursor", new DataTable(), "grid1", grid, "labelX1", new _BaseClasses.LabelX(),
                "_OregonRectangle", Array.ConvertAll(new int[32], i => new _BaseClasses.MercatorRectangle()), "_valueFromDataSource", true };
            for (int i = 0; i < fields.Length; i += 2) type.GetField((string)fields[i], Inst).SetValue(q, fields[i + 1]);
            type.GetMethod("numericUpDownRows_ValueChanged", Inst).Invoke(q, new object[] { null, EventArgs.Empty });
            Assert.Equal(new object[] { 0, 5.0, 6.0, 7.0 }, record.Rows[0].ItemArray);
        }

        static object Fidelity(DateTime? recovery)
        {
            var record = new DataTable();
            record.Columns.Add("num_ano");
            record.Rows.Add("7");
            Type formType = Rr.GetType("RennoRio.Forms.Sig.SigForm");
            var form = (Form)FormatterServices.GetUninitializedObject(formType);
            GC.SuppressFinalize(form);
            formType.GetField("SourceTable", Inst).SetValue(form, record);
            typeof(Control).GetField("binding_context", Inst).SetValue(form, new BindingContext());
            var slots = new DataTable();
            slots.Columns.Add("Key", typeof(int)); slots.Columns.Add("recup_d", typeof(DateTime)); slots.Columns.Add("Montant", typeof(double));
            slots.Rows.Add(1, (object)recovery ?? DBNull.Value, 1.5);
            Type type = Rr.GetType("RennoRio.Forms.Sig.SigObjects.CliFidel");
            object fidel = FormatterServices.GetUninitializedObject(type);
            GC.SuppressFinalize(fidel);
            type.GetField("_Form", Inst).SetValue(fidel, form);
            type.GetField("_FidelBuffer", Inst).SetValue(fidel, slots);
            return fidel;
        }

        static string FidelityPrint(DateTime? recovery)
        {
            object fidel = Fidelity(recovery);
            var host = new SigModulesTests.Host();
            FieldInfo tunnel = typeof(Globals).GetField("TunnelInstance", BindingFlags.Static | BindingFlags.NonPublic);
            tunnel.SetValue(null, new MercatorTunnel.Tunnel(host));
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                fidel.GetType().GetMethod("ImageButtonXPrintA4_Click", Inst).Invoke(fidel, new object[] { null, EventArgs.Empty });
                Application.DoEvents();
                return host.Last;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                tunnel.SetValue(null, null);
            }
        }

        [Fact]
        public void FidelityPrintThroughTheTunnelWritesAmountsWithAPoint()
        {
            Assert.Contains("replace fidelvalue1 with 1.5;", FidelityPrint(new DateTime(2024, 3, 5)));
        }

        [Fact]
        public void FidelityPrintThroughTheTunnelWritesASlotWithNoRecoveryDate()
        {
            Assert.Contains("replace anoclifid.fidelvalue1 with 1.5;\r\nendIf;", FidelityPrint(null));
        }

        class FidelServer : RennoRio.Interfaces.IFidelConnector
        {
            public DataTable Data;
            public DataTable ReadDataFromServerToSelnora(string IdCli, MercatorApi.ApiLangues langue) { return Data; }
            public bool WriteDataToServerFromSelnora(string IdCli, DataTable dt, MercatorApi.ApiLangues langue) { return true; }
            public string GetClientVersion() { return ""; }
            public bool ConnectToServer(string torlevikFidelHost, string langue) { return true; }
            public void ReleaseFidelConnector() { }
        }

        [Fact]
        public void FidelitySyncTakesTheServerDateForASlotWithNoRecoveryDate()
        {
            object fidel = Fidelity(null);
            var server = new DataTable();
            server.Columns.Add("fidelsrv1", typeof(DateTime));
            server.Rows.Add(new DateTime(2024, 3, 5));
            Globals.FidelConnector = new FidelServer { Data = server };
            try { fidel.GetType().GetMethod("ImageButtonXSync_Click", Inst).Invoke(fidel, new object[] { null, EventArgs.Empty }); }
            finally { Globals.FidelConnector = null; }
            Assert.Equal(new DateTime(2024, 3, 5), ((DataTable)fidel.GetType().GetField("_FidelBuffer", Inst).GetValue(fidel)).Rows[0]["recup_d"]);
        }

        [Fact]
        public void PastingASignatureWithCtrlVMarksItEdited()
        {
            Type type = Rr.GetType("RennoRio.Forms.Sig.SigOutlookForm");
            object form = FormatterServices.GetUninitializedObject(type);
            GC.SuppressFinalize(form);
            type.GetMethod("signatureTextBox_KeyDown", Inst).Invoke(form, new object[] { null, new KeyEventArgs(Keys.Control | Keys.V) });
            Assert.True((bool)type.GetField("_signatureModified", Inst).GetValue(form));
        }
    }
}

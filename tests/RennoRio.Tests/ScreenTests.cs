using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.McdClient;
using Xunit;

namespace RennoRio.Tests
{
    public class ScreenTests
    {
        static readonly Assembly Rr = typeof(_Divers).Assembly;
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void HidingASubItemKeepsTheButtonOnItsChosenItem()
        {
            var button = new ButtonXPro();
            var first = new ButtonItemPro(); var second = new ButtonItemPro(); var third = new ButtonItemPro();
            button.SubItems.AddRange(new BaseItem[] { first, second, third });
            string ran = null;
            first.Execute += (s, e) => ran = "first";
            third.Execute += (s, e) => ran = "third";
            button.UpdateFromChild(third);
            second.Visible = false;
            button.PerformClickInButton();
            Assert.Equal("third", ran);
            Assert.Equal(new[] { 1, 2 }, new[] { first.Cmd, third.Cmd });
        }

        [Fact]
        public void GridValidMenuTicksEveryLineAndInvalidMenuClearsThem()
        {
            var ds = new DataSet();
            DataTable t = ds.Tables.Add("Temp_historique");
            t.Columns.Add("c_ok", typeof(bool));
            t.Rows.Add(false); t.Rows.Add(true);
            object dialog = FormatterServices.GetUninitializedObject(Rr.GetType("Dialogs2.GridDialog"));
            GC.SuppressFinalize(dialog);
            dialog.GetType().GetField("dsHistoriqueQuitus", Inst).SetValue(dialog, ds);
            MethodInfo click = dialog.GetType().GetMethod("mnuAccepter_Click", Inst);
            click.Invoke(dialog, new object[] { new ToolStripMenuItem { Name = "mnuAccepter" }, EventArgs.Empty });
            Assert.All(t.Rows.Cast<DataRow>(), r => Assert.True((bool)r["c_ok"]));
            click.Invoke(dialog, new object[] { new ToolStripMenuItem { Name = "mnuRefuser" }, EventArgs.Empty });
            Assert.All(t.Rows.Cast<DataRow>(), r => Assert.False((bool)r["c_ok"]));
        }

        [Fact]
        public void ImportChoiceStillReadsOnlyNewAfterThePanelIsDisabledAndEnabledAgain()
        {
            var t = Rr.GetType("Dialogs2.MexRadioControl");
            using (var c = (Control)Activator.CreateInstance(t, true))
            {
                c.Enabled = false;
                c.Enabled = true;
                Assert.Equal("OnlyNew", t.GetProperty("RadioValue", Inst).GetValue(c).ToString());
            }
        }
    

        static DataGridView RayonsGrid(object form)
        {
            var grid = new RennoRio.GridPro.DataGridViewXPro();
            foreach (string c in new[] { "rubcom", "librub", "rurcom", "librur" }) grid.Columns.Add(c, c);
            grid.Rows.Add();
            form.GetType().GetField("dataGridViewPro", Inst).SetValue(form, grid);
            return grid;
        }

        [Fact]
        public void SectionFoundByTheAccountingSearchPutsItsCodeInTheCodeCell()
        {
            object form = FormatterServices.GetUninitializedObject(Rr.GetType("RennoRio.Forms.Param.ParamRayonsForm"));
            GC.SuppressFinalize(form);
            DataGridView grid = RayonsGrid(form);
            var found = new DataTable();
            found.Columns.Add("code"); found.Columns.Add("lib");
            found.Rows.Add("12", "Fruits");
            form.GetType().GetMethod("SearchRubriqueOrRayon", Inst).Invoke(form, new object[] { found.Rows[0], 0, "" });
            Assert.Equal("12", grid.Rows[0].Cells["rubcom"].Value);
            Assert.Equal("Fruits", grid.Rows[0].Cells["librub"].Value);
        }

        [Fact]
        public void ShelfCodeFoundInTheGeneralTableFillsTheShelfCells()
        {
            object form = FormatterServices.GetUninitializedObject(Rr.GetType("RennoRio.Forms.Param.ParamRayonsForm"));
            GC.SuppressFinalize(form);
            DataGridView grid = RayonsGrid(form);
            var gen = new DataTable();
            gen.Columns.Add("code"); gen.Columns.Add("lib");
            gen.Rows.Add("7", "Frais");
            FieldInfo external = Rr.GetType("RennoRio.Globals").GetField("ExternalGenTable", BindingFlags.Static | BindingFlags.NonPublic);
            external.SetValue(null, gen);
            try
            {
                Assert.True((bool)form.GetType().GetMethod("SearchManualRubriqueOrRayon", Inst).Invoke(form, new object[] { "7", 0, "cur" }));
            }
            finally
            {
                external.SetValue(null, null);
            }
            Assert.Equal("7", grid.Rows[0].Cells["rurcom"].Value);
            Assert.Equal("Frais", grid.Rows[0].Cells["librur"].Value);
        }

        public class FormFailingToShow : RennoRio.Interfaces.IExternalForm
        {
            public void Show() { }
            public void Show(IWin32Window owner) { throw new InvalidOperationException("load"); }
            public void Close() { }
            public string Name { get; set; }
            public void Dispose() { }
        }

        [Fact]
        public void WindowThatThrowsWhileOpeningDoesNotBlockLaterWindows()
        {
            var main = (Main)FormatterServices.GetUninitializedObject(typeof(Main));
            GC.SuppressFinalize(main);
            Assert.Throws<InvalidOperationException>(() => main.ShowExternalForm(typeof(ScreenTests).Assembly.Location, typeof(FormFailingToShow).FullName, null, null));
            Assert.True(main.MayWeOpenASig());
            Assert.Throws<ArgumentException>(() => main.ShowReportingForm("NoSuchModule"));
            Assert.True(main.MayWeOpenASig());
        }

        [Fact]
        public void MenuOpenedWhileDisabledAsksItsItemsAgainOnceEnabled()
        {
            var parent = new MenuElement("parent");
            var child = new MenuElement("child", (System.Drawing.Image)null, me => false, null);
            parent.SubItems.Add(child);
            MethodInfo open = typeof(MenuElement).GetMethod("OnPopupOpen", Inst);
            parent.Enabled = false;
            open.Invoke(parent, new object[] { new PopupOpenEventArgs() });
            parent.Enabled = true;
            open.Invoke(parent, new object[] { new PopupOpenEventArgs() });
            Assert.False(child.Enabled);
        }

        [Fact]
        public void McdReplyHeaderInTwoPiecesIsReadAndAReplyToAnotherRequestIsAnError()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { ReceiveTimeout = 10000 })
            {
                client.Connect(listener.LocalEndpoint);
                using (Socket server = listener.AcceptSocket())
                {
                    object connector = FormatterServices.GetUninitializedObject(typeof(McdConnector));
                    typeof(McdConnector).GetField("m_socket", Inst).SetValue(connector, client);
                    MethodInfo exec = typeof(McdConnector).GetMethods(Inst).Single(m => m.Name == "McdExec4" && m.GetParameters().Length == 5);
                    byte[] body = Encoding.UTF8.GetBytes("<Type><OK/></Type>");
                    Func<byte, byte, object> exchange = (sent, answered) =>
                    {
                        Task reply = Task.Run(() =>
                        {
                            server.Receive(new byte[6]);
                            server.Send(new byte[] { 1, (byte)body.Length, 0, 0 });
                            Thread.Sleep(300);
                            server.Send(new byte[] { 0, answered });
                            server.Send(body);
                        });
                        object result = exec.Invoke(connector, new object[] { "Test", null, null, null, new byte[] { 1, 0, 0, 0, 0, sent } });
                        reply.Wait();
                        return result;
                    };
                    Assert.Null(exchange(7, 7));
                    Assert.StartsWith("<Error>", (string)exchange(8, 9));
                }
            }
            listener.Stop();
        }

        [Fact]
        public void McdExportOrImportEndingWithoutErrorShowsNoFailureMessage()
        {
            var form = (RennoRio.Forms.Mcd.McdForm)FormatterServices.GetUninitializedObject(typeof(RennoRio.Forms.Mcd.McdForm));
            GC.SuppressFinalize(form);
            var worker = (ExclusiveBackgroundWorker)FormatterServices.GetUninitializedObject(typeof(ExclusiveBackgroundWorker));
            GC.SuppressFinalize(worker);
            worker.SbError = new StringBuilder();
            // A failure message would go through Dialogs.Stop, which throws here for want of its texts.
            foreach (string handler in new[] { "workerExport_RunWorkerCompleted", "workerImport_RunWorkerCompleted" })
            {
                typeof(RennoRio.Forms.Mcd.McdForm).GetField("_connector", Inst).SetValue(form, FormatterServices.GetUninitializedObject(typeof(McdConnector)));
                typeof(RennoRio.Forms.Mcd.McdForm).GetMethod(handler, Inst).Invoke(form, new object[] { worker, null });
            }
        }
    }
}

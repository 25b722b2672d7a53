using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio.BoutonsPro;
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
    }
}

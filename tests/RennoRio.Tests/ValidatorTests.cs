using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using DevComponents.AdvTree;
using RennoRio._BaseClasses;
using Xunit;

namespace RennoRio.Tests
{
    public class ValidatorTests
    {
        static readonly Assembly Rr = typeof(_Divers).Assembly;
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void IbanWithASlashIsRefusedInsteadOfThrowing()
        {
            MethodInfo check = Rr.GetType("RennoRio.Validators.ControlValidator").GetMethod("IsValidIban", BindingFlags.Static | BindingFlags.NonPublic);
            Assert.False((bool)check.Invoke(null, new object[] { "BE68/5390/0754/7034" }));
        }

        [Fact]
        public void UnicodeColumnTypeGivesCharactersNotBytes()
        {
            Assert.Equal("NVARCHAR(50)", new FieldDescriptor(100, 231, "N", "").SqlType);
            Assert.Equal("NCHAR(10)", new FieldDescriptor(20, 239, "N", "").SqlType);
        }

        [Fact]
        public void MonthYearPadsASingleDigitMonthAndCancelsAYearWithAGap()
        {
            var box = new MonthYearTextBox { Text = "1 2024" };
            Assert.Equal("01/2024", box.Value);
            box.Text = "0120 4";
            var e = new CancelEventArgs();
            typeof(MonthYearTextBox).GetMethod("OnValidating", Inst).Invoke(box, new object[] { e });
            Assert.True(e.Cancel);
        }

        [Fact]
        public void CommittedDoubleEditKeepsTheTypedValueAndKeyPressIsRaised()
        {
            var box = new DoubleInputReadOnlyPro { DisplayFormat = "0.00", Value = 5 };
            ((IEditableObject)box).BeginEdit();
            box.Value = 7;
            ((IEditableObject)box).EndEdit();
            Assert.Equal(7, box.Value);
            bool raised = false;
            box.KeyPress += (s, e) => raised = true;
            typeof(DoubleInputReadOnlyPro).GetMethod("OnKeyPress", Inst).Invoke(box, new object[] { new KeyPressEventArgs('1') });
            Assert.True(raised);
        }

        [Fact]
        public void InlineWorkerHandsTheWorkResultToCompletion()
        {
            FieldInfo inline = typeof(Globals).GetField("IsPrirotraFlag", BindingFlags.Static | BindingFlags.NonPublic);
            inline.SetValue(null, true);
            try
            {
                object result = null;
                new ExclusiveBackgroundWorker(null, (s, e) => e.Result = 42, null, (s, e) => result = e.Result);
                Assert.Equal(42, result);
            }
            finally
            {
                inline.SetValue(null, false);
            }
        }

        [Fact]
        public void TickingADepotWhileAllIsSelectedKeepsTheTick()
        {
            foreach (var t in new[] { new[] { "RennoRio._BaseClasses.Depots", "adv_depots", "AllNode", "depotNodesAfterCheck" },
                                      new[] { "RennoRio.Forms.Sig.SigObjects.Depots", "adv_Liste", "node_Tout", "Depots_AfterCheck" } })
            {
                Type type = Rr.GetType(t[0]);
                object depots = FormatterServices.GetUninitializedObject(type);
                GC.SuppressFinalize(depots);
                var tree = new AdvTree(); var all = new Node(); var depot = new Node();
                all.Nodes.Add(depot); tree.Nodes.Add(all);
                tree.SelectedNode = all;
                all.Checked = true; depot.Checked = true;
                type.GetField(t[1], Inst).SetValue(depots, tree);
                type.GetField(t[2], Inst).SetValue(depots, all);
                type.GetField(type.GetField("nodeArray", Inst) != null ? "nodeArray" : "depotNodesDirect", Inst).SetValue(depots, new[] { depot });
                type.GetMethod(t[3], Inst).Invoke(depots, new object[] { tree, new AdvTreeCellEventArgs(eTreeAction.Mouse, depot.Cells[0]) });
                Assert.True(depot.Checked);
                Assert.False(all.Checked);
            }
        }

        [Fact]
        public void StoredRightsCheckTheirDeviceAgain()
        {
            var rights = new Droits();
            ((Node)typeof(Droits).GetField("topNode", Inst).GetValue(rights)).DataKeyString = "Generique";
            object device = Activator.CreateInstance(typeof(Droits).GetNestedType("DroitNode", BindingFlags.NonPublic), true);
            ((Node)device).DataKeyString = "COFA";
            ((AdvTree)typeof(Droits).GetField("tree", Inst).GetValue(rights)).Nodes.Add((Node)device);
            rights.Value = "COFA".PadRight(30) + "|";
            Assert.True(((Node)device).Checked);
        }

        [Fact]
        public void VcsMaskKeepsItsDotsUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-BE");
            try
            {
                var box = new BindableMaskedTextBox { StandardMask = BindableMaskedTextBox.StandardMaskEnum.VCS, Text = "123456789012" };
                Assert.Equal("1234.5678.9012", box.Text);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}

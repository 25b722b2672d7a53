using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using TextBoxX = DevComponents.DotNetBar.Controls.TextBoxX;
using RennoRio._BaseClasses;
using Xunit;

namespace RennoRio.Tests
{
    public class DialogsTests
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly Rr = typeof(_Divers).Assembly;

        [Fact]
        public void AllocationKeepsTheHashSuffixOfAConvertedReference()
        {
            var table = new DataTable();
            table.Columns.Add("record", typeof(string));
            table.Columns.Add("estCompte", typeof(bool));
            var row = table.Rows.Add("123456789002#7", false);
            var type = Rr.GetType("Dialogs2.AllocationDialog");
            var shown = (string)type.GetMethod("recordBanks", Inst).Invoke(FormatterServices.GetUninitializedObject(type), new object[] { row });
            Assert.Equal("BE32123456789002#7", shown);
        }

        [Fact]
        public void SavedCheckBoxAndTextBoxComeBackAsSaved()
        {
            var type = Rr.GetType("Dialogs2.ControlStateSerializer");
            var box = new CheckBoxXReadOnly { Name = "cb", Checked = true };
            var text = new TextBoxX { Name = "tb", Text = "abc" };
            var sb = new StringBuilder();
            foreach (Control c in new Control[] { box, text })
                type.GetMethod("SerializeState", Inst).Invoke(Activator.CreateInstance(type, c), new object[] { sb });
            box.Checked = false;
            text.Text = "";
            foreach (Control c in new Control[] { box, text })
                type.GetMethod("RestoreState", Inst).Invoke(Activator.CreateInstance(type, c), new object[] { sb.ToString() });
            Assert.True(box.Checked);
            Assert.Equal("abc", text.Text);
        }

        [Fact]
        public void MenuShortcutNamesItsModifiers()
        {
            var type = Rr.GetType("Dialogs2.OwnerDrawMenuItem");
            var items = new MenuItem[3];
            var keys = new[] { Shortcut.CtrlA, Shortcut.AltF4, Shortcut.ShiftF2 };
            for (int i = 0; i < 3; i++)
                items[i] = (MenuItem)Activator.CreateInstance(type, "x", null, keys[i]);
            new ContextMenu(items);
            using (var bmp = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bmp))
                foreach (var item in items)
                    type.GetMethod("OnMeasureItem", Inst).Invoke(item, new object[] { new MeasureItemEventArgs(g, 0) });
            Assert.Equal(new[] { "Ctrl+A", "Alt+F4", "Shift+F2" }, Array.ConvertAll(items, m => (string)type.GetProperty("ShortcutText").GetValue(m)));
        }
    }
}

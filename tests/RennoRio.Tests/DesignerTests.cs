using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio.MovableControls;
using Xunit;

namespace RennoRio.Tests
{
    public class DesignerTests
    {
        static readonly Assembly Rr = typeof(_Divers).Assembly;
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        const BindingFlags Stat = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Type Ms = Rr.GetType("RennoRio.MovableControls.Tools.MovableStatic");

        static object Blank(string type)
        {
            object o = FormatterServices.GetUninitializedObject(Rr.GetType(type));
            GC.SuppressFinalize(o);
            return o;
        }

        static object Call(Type type, string method, object target, params object[] args)
        {
            try { return type.GetMethod(method, Inst | Stat, null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        static object SigForm(string field, object value)
        {
            object form = Blank("RennoRio.Forms.Sig.SigForm");
            form.GetType().GetField(field, Inst).SetValue(form, value);
            return form;
        }

        [Fact]
        public void FocusOnAFlowPageSelectsItsTab()
        {
            var strip = new RennoRio._BaseClasses.TabStrip();
            strip.Tabs.Add(new TabItem());
            var tab = (TabItem)Blank("RennoRio.MovableControls.Tools.MovableTabItem");
            strip.Tabs.Add(tab);
            var page = (Control)Activator.CreateInstance(Rr.GetType("RennoRio.MovableControls.Tools.MovablePageFlow"), Inst, null, new object[] { "TopDown", new Padding() }, null);
            page.GetType().GetField("_tabItem", Inst).SetValue(page, tab);
            var combo = new MovableComboBox();
            page.Controls.Add(combo);
            combo.Form = (MovableControls.Interfaces.IFormForMovableControls)SigForm("MainTabStrip", strip);
            Ms.GetMethod("SuperFocus", Stat, null, new[] { typeof(MovableControls.Interfaces.IMovableControl) }, null).Invoke(null, new object[] { combo });
            Assert.Same(tab, strip.SelectedTab);
        }

        [Fact]
        public void KeyboardChecksOffAnyTabPageSayNoKeyboard()
        {
            var combo = new MovableComboBox();
            Assert.False((bool)Call(Ms, "doNoShowNumKeyboardPopup", null, (Control)combo));
            Assert.False((bool)Call(Ms, "doNoShowKeyboardPopup", null, (Control)combo));
        }

        [Fact]
        public void BrowserIsSkippedWhenTheFormHasNoRow()
        {
            var t = new DataTable();
            t.Columns.Add("URL");
            var browser = (MovableInlineBrowser)Blank("RennoRio.MovableControls.MovableInlineBrowser");
            browser.Form = (MovableControls.Interfaces.IFormForMovableControls)SigForm("SourceTable", t);
            var combo = new MovableComboBox { Source = "URL", BoundInlineBrowsers = new List<MovableInlineBrowser> { browser } };
            Call(Ms, "ValidatedForInlineBrowsers", null, combo, EventArgs.Empty);
        }

        [Fact]
        public void PickedTextNoteIsWrittenIntoTheField()
        {
            var notes = new DataTable();
            notes.Columns.Add("Code"); notes.Columns.Add("Libelle");
            notes.Rows.Add("AB", "Note text");
            var list = new DataTable();
            list.Columns.Add("Key");
            list.Rows.Add(""); list.Rows.Add("AB");
            var box = new TextBox();
            var combo = (ComboBox)Activator.CreateInstance(Rr.GetType("RennoRio.MovableControls.Tools.ComboBoxNote"), Inst, null, new object[] { box }, null);
            combo.Tag = box;
            combo.BindingContext = new BindingContext();
            combo.ValueMember = "Key";
            combo.DataSource = list;
            combo.SelectedValue = "AB";
            FieldInfo table = typeof(Globals).GetField("NotesTable", Stat);
            table.SetValue(null, notes);
            try { Call(Ms, "comboBoxNote_SelectedValueChanged", null, combo, EventArgs.Empty); }
            finally { table.SetValue(null, null); }
            Assert.Equal("Note text", box.Text);
        }

        [Fact]
        public void SqlDialogWithoutEditorCanBeResized()
        {
            object form = Blank("RennoRio.MovableControls.Tools.PropertyGridSqlForm");
            form.GetType().GetField("buttonOk", Inst).SetValue(form, new ButtonX());
            form.GetType().GetField("buttonCancel", Inst).SetValue(form, new ButtonX());
            Call(form.GetType(), "PropertyGridSqlForm_Resize", form, form, EventArgs.Empty);
        }

        [Fact]
        public void EditWithoutASnapshotOfThePropertyDoesNotThrow()
        {
            var strip = new RennoRio._BaseClasses.TabStrip();
            strip.Tabs.Add((TabItem)Blank("RennoRio.Forms.Sig.SigClasses.SigTabItem"));
            object grid = Blank("RennoRio.MovableControls.Tools.PropertyGrid");
            typeof(AdvPropertyGrid).GetField("_selected", Inst).SetValue(grid, new object[] { new object() });
            grid.GetType().GetField("valuesBeforeChange", Inst).SetValue(grid, new Dictionary<object, object>());
            FieldInfo form = Ms.GetField("Form", Stat);
            form.SetValue(null, SigForm("MainTabStrip", strip));
            try { Call(grid.GetType(), "OnPropertyValueChanged", grid, "Missing"); }
            finally { form.SetValue(null, null); }
        }
    }
}

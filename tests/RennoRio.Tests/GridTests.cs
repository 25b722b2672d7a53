using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio.MovableControls.CommonObjects;
using Xunit;

namespace RennoRio.Tests
{
    public class GridTests
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void EmptiedCellOfASortedGridZeroesItsOwnRecord()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                var t = new DataTable();
                t.Columns.Add("N", typeof(int));
                t.Rows.Add(1); t.Rows.Add(2);
                var grid = new TorlevikDataGridView { BindingContext = new BindingContext(), DataSource = t, ForceIntegerFormat = new[] { "N" } };
                t.DefaultView.Sort = "N DESC";
                grid.CurrentCell = grid.Rows[0].Cells[0];
                object e = Activator.CreateInstance(typeof(DataGridViewCellValidatingEventArgs), Inst, null, new object[] { 0, 0, "" }, null);
                typeof(TorlevikDataGridView).GetMethod("TorlevikDataGridView_CellValidating", Inst).Invoke(grid, new[] { grid, e });
                Assert.Equal(1, t.Rows[0]["N"]);
                Assert.Equal(0, t.Rows[1]["N"]);
            }
            finally { Thread.CurrentThread.CurrentCulture = saved; }
        }

        [Fact]
        public void GreyedButtonImageAcceptsAPaletteImage()
        {
            using (var image = new Bitmap(4, 4, PixelFormat.Format8bppIndexed))
            using (Image grey = new DataGridViewHidableButtonXCell().MakeGrayscale(image))
                Assert.Equal(4, grey.Width);
        }

        [Fact]
        public void ImagePathCellDoesNotLoadTheFileOnEveryFormat()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (var b = new Bitmap(2, 2)) b.Save(file, ImageFormat.Png);
            try
            {
                var grid = new DataGridView();
                grid.Columns.Add(new DataGridViewStringImageColumn());
                grid.Rows.Add(file);
                DataGridViewCell cell = grid.Rows[0].Cells[0];
                MethodInfo format = typeof(DataGridViewStringImageCell).GetMethod("GetFormattedValue", Inst | BindingFlags.DeclaredOnly);
                object[] args = { file, 0, new DataGridViewCellStyle(), null, null, DataGridViewDataErrorContexts.Formatting };
                Assert.Same(format.Invoke(cell, args), format.Invoke(cell, args));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void DoubleEditorKeepsItsDefaultFormatReadableAndRaisesKeyPress()
        {
            var editor = new DataGridViewDoubleTextBoxEditingControl();
            editor.Value = 12.5;
            Assert.Equal(12.5, editor.Value);
            bool raised = false;
            editor.KeyPress += (s, e) => raised = true;
            typeof(DataGridViewDoubleTextBoxEditingControl).GetMethod("OnKeyPress", Inst).Invoke(editor, new object[] { new KeyPressEventArgs('1') });
            Assert.True(raised);
        }

        static Column Col(string source)
        {
            return new Column { SourceReadOnly = source, Width = 50 };
        }

        [Fact]
        public void ReadOnlyLineColumnsKeepTheFieldNameAndFollowTheDepot()
        {
            Assert.Equal("sa.prix_gros from N33 sa", new LinesEditorReadOnlyColumnTextBox(Col("prix_gros_g")).SqlMember);
            Assert.True(new LinesEditorReadOnlyColumnCheckBox(Col("IStock")).RefreshWhenDepotChange);
            Assert.True(new LinesEditorReadOnlyColumnCheckBox(Col("IDispo")).RefreshWhenDepotChange);
        }

        [Fact]
        public void LinkedDocumentListHasOneRowPerLinkAndEmptiesWithoutLinks()
        {
            object docs = FormatterServices.GetUninitializedObject(typeof(BoundDocuments));
            GC.SuppressFinalize(docs);
            var list = new ListViewEx();
            typeof(BoundDocuments).GetField("listViewEx1", Inst).SetValue(docs, list);
            MethodInfo fill = typeof(BoundDocuments).GetMethod("fillList", Inst);
            FieldInfo linked = typeof(BoundDocuments).GetField("piece_liee", Inst);
            linked.SetValue(docs, "Inv 12");
            fill.Invoke(docs, null);
            Assert.Equal(1, list.VirtualListSize);
            linked.SetValue(docs, "");
            fill.Invoke(docs, null);
            Assert.Equal(0, list.VirtualListSize);
        }
    }
}

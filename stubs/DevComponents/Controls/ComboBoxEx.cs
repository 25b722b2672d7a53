// Stand-in for DevComponents DotNetBar.Controls (outside library): styled combo box whose list can show several columns, only the members the project uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class ComboBoxEx : ComboBox, System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }

        private string _displayMembers = "";

        public eDotNetBarStyle Style { get; set; }
        public int MinimumColumnWidth { get; set; }

        // Fields shown side by side in the list, separated by ';' or ','.
        public string DisplayMembers
        {
            get { return _displayMembers; }
            set
            {
                _displayMembers = value ?? "";
                if (_displayMembers.Length > 0 && DrawMode == DrawMode.Normal) DrawMode = DrawMode.OwnerDrawFixed;
                Invalidate();
            }
        }

        // Owner-drawn lists still show each item's text (or its columns) when nothing else draws it.
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (e.Index < 0 || e.Index >= Items.Count) return;
            e.DrawBackground();
            object item = Items[e.Index];
            string[] members = _displayMembers.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (members.Length == 0 || (e.State & DrawItemState.ComboBoxEdit) != 0)
                TextRenderer.DrawText(e.Graphics, GetItemText(item), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            else
            {
                int x = e.Bounds.X;
                int width = Math.Max(MinimumColumnWidth, e.Bounds.Width / members.Length);
                foreach (string m in members)
                {
                    object v = FilterItemOnProperty(item, m.Trim());
                    TextRenderer.DrawText(e.Graphics, Convert.ToString(v), e.Font, new Rectangle(x, e.Bounds.Y, width, e.Bounds.Height), e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                    x += width;
                }
            }
            e.DrawFocusRectangle();
        }
    }
}

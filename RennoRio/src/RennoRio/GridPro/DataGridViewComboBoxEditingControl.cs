/*
 * Combo-box editor for grid cells that can grey out, italicise or draw as separators its
 * TorlevikComboItem entries, and that rejects picks of disabled ones. OnEnter records the selected
 * value. OnSelectedValueChanged then looks up each new selection in the item list and, if that
 * item is disabled, puts the last accepted value back. It uses _restoringValue so that the
 * reassignment does not re-run the check. OnDrawItem lets the base draw each row with its text
 * blanked, then paints the text itself in grey or italic, or draws a line. Both methods act only
 * when DataSource is a List or BindingList of TorlevikComboItem.
 */
using DevComponents.DotNetBar.Controls;
using RennoRio._BaseClasses;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.GridPro
{
    [ToolboxItem(false), DesignerCategory("")]
    public class DataGridViewComboBoxEditingControl : DataGridViewComboBoxExEditingControl
    {
        /// <summary>
        /// Last value accepted by OnSelectedValueChanged, and the value restored when a disabled
        /// item is picked. While it is null, no selection is rejected.
        /// </summary>
        private object _previousValue;
        private object _enterValue;
        /// <summary>
        /// True while the handler itself reassigns SelectedValue, so the change event raised by
        /// that reassignment returns early instead of checking again.
        /// </summary>
        private bool _restoringValue;

        public DataGridViewComboBoxEditingControl()
        {
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            _previousValue = SelectedValue;
            _enterValue = SelectedValue;
        }

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            base.OnSelectedValueChanged(e);

            if (_restoringValue)
                return;

            // Only selections at index 1 or higher and below Items.Count are checked, and the item
            // is read from the data source at the combo's SelectedIndex.
            if (DataSource is System.Collections.Generic.List<TorlevikComboItem> && _previousValue != null)
            {
                if ((SelectedValue != null) && (SelectedIndex > 0) && (SelectedIndex < Items.Count))
                {
                    var item = ((System.Collections.Generic.List<TorlevikComboItem>)DataSource)[SelectedIndex];

                    if (!item.Enabled)
                    {
                        _restoringValue = true;
                        SelectedValue = _previousValue;
                        _restoringValue = false;
                        return;
                    }
                }
            }

            // Same check for a BindingList source; a List source never matches this type test, so
            // at most one of the two blocks runs.
            if (DataSource is System.ComponentModel.BindingList<TorlevikComboItem> && _previousValue != null)
            {
                if ((SelectedValue != null) && (SelectedIndex > 0) && (SelectedIndex < Items.Count))
                {
                    var item = ((System.ComponentModel.BindingList<TorlevikComboItem>)DataSource)[SelectedIndex];

                    if (!item.Enabled)
                    {
                        _restoringValue = true;
                        SelectedValue = _previousValue;
                        _restoringValue = false;
                        return;
                    }
                }
            }

            // Reached only when the selection was accepted, so the next rejected pick restores
            // this value.
            _previousValue = SelectedValue;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            bool enableItem = true;
            bool italicItem = false;
            string alternativeDescription = null;
            TorlevikComboItem item = null;

            if (DataSource is System.Collections.Generic.List<TorlevikComboItem> || DataSource is System.ComponentModel.BindingList<TorlevikComboItem>)
            {
                if (e.Index >= 0 && e.Index < (DataSource is System.Collections.Generic.List<TorlevikComboItem> ? ((System.Collections.Generic.List<TorlevikComboItem>)DataSource).Count : ((System.ComponentModel.BindingList<TorlevikComboItem>)DataSource).Count))
                {
                    if (DataSource is System.Collections.Generic.List<TorlevikComboItem>)
                        item = ((System.Collections.Generic.List<TorlevikComboItem>)DataSource)[e.Index];
                    else
                        item = ((System.ComponentModel.BindingList<TorlevikComboItem>)DataSource)[e.Index];

                    // A "-" item is marked disabled here and keeps that flag, so once drawn it is
                    // also rejected by OnSelectedValueChanged.
                    if (item.Description == "-")
                        item.Enabled = false;

                    // Disabled and italic items get an empty Description before base.OnDrawItem,
                    // so the base draws no text; the text is restored and drawn below.
                    if (!item.Enabled)
                    {
                        enableItem = false;
                        alternativeDescription = item.Description;
                        item.Description = "";
                    }
                    else if (item.Italic)
                    {
                        italicItem = true;
                        alternativeDescription = item.Description;
                        item.Description = "";
                    }
                }
            }

            base.OnDrawItem(e);

            // Disabled row: white covers the base-drawn background. Then the text is drawn in
            // grey, or a "-" item becomes a grey line at mid-height, e.g. Top 20 and Height 16
            // give y 28, from x Left+4 to x Width-8.
            if (!enableItem)
            {
                using (var color = new SolidBrush(Color.White))
                {
                    var bounds = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height);
                    e.Graphics.FillRectangle(color, bounds);
                }

                item.Description = alternativeDescription;
                
                if (alternativeDescription != "-")
                {
                    using (var circle = new SolidBrush(Color.Gray))
                        e.Graphics.DrawString(item.Description, e.Font, circle, e.Bounds.Left, e.Bounds.Top);
                }
                else
                {
                    using (var pen = new Pen(Color.Gray))
                    {
                        e.Graphics.DrawLine(pen, e.Bounds.Left + 4, e.Bounds.Top + e.Bounds.Height / 2, e.Bounds.Width - 8, e.Bounds.Top + e.Bounds.Height / 2);
                    }
                }
            }
            else if (italicItem)
            {
                // Italic row: the restored text is drawn in black with an italic copy of the row
                // font, over the base-drawn background.
                using (var circle = new SolidBrush(Color.Black))
                {
                    item.Description = alternativeDescription;
                    e.Graphics.DrawString(item.Description, new Font(e.Font, FontStyle.Italic), circle, e.Bounds.Left, e.Bounds.Top);
                }
            }
        }
    }
}

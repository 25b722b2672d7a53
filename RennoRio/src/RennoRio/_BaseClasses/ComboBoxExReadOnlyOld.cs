/*
 * Extends the DotNetBar ComboBoxEx with a read-only mode: while ReadOnly is set, key events are
 * swallowed, the context menu is swapped for an empty one and the drop-down height is cut to 1.
 * When a TorlevikComboItem list is the data source, the control refuses selection of disabled
 * items by restoring a cached value, and owner-draws disabled items in gray (or as a separator
 * line for "-") and italic items in italic. With AllowDelete set, Backspace or Delete select the
 * list's empty entry through ClearEmptyItemSelection. OnEnter records the current value and
 * OnValidated compares against it to raise SelectedValueChangedAfterValidated with the earlier
 * value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;

using DevComponents.DotNetBar.Controls;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// Hidden from the designer toolbox, and the empty designer category keeps it from opening in
    /// the component designer.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [System.ComponentModel.DesignerCategory("")]
    public class ComboBoxExReadOnlyOld : DevComponents.DotNetBar.Controls.ComboBoxEx
    {
        #region Fields

        // Hidden fields
        ContextMenu ctxMenuSaved;
        /// <summary>
        /// Drop-down height to restore when ReadOnly is switched off; seeded in the constructor so
        /// a restore works even if the height was already 1 when read-only mode began.
        /// </summary>
        private int prevDropDownHeight;
        /// <summary>
        /// Backing store for ReadOnly; the key handlers and OnSelectedValueChanged read it
        /// directly.
        /// </summary>
        private bool readOnlyCore;
        /// <summary>
        /// Value held when focus entered the control; unlike _selectedValueCache it is not updated
        /// on each change, so OnValidated can compare the entry value with the final one.
        /// </summary>
        private Object selectedValueSaved;
        /// <summary>
        /// Set from outside this class; when non-null and ReadOnly is on, focused selection changes
        /// are reverted to it.
        /// </summary>
        internal Object CommittedValue;
        /// <summary>
        /// Re-entrancy guard: assigning SelectedValue inside OnSelectedValueChanged can raise the
        /// event again, and while this is true the nested call stops right after the base call.
        /// </summary>
        private Boolean _changingValue = false;
        /// <summary>
        /// Last accepted SelectedValue, restored when a disabled item is picked; while null, no
        /// disabled-item revert happens.
        /// </summary>
        private Object _selectedValueCache;

        #endregion

        #region Constructor

        public ComboBoxExReadOnlyOld()
        {
            // Captured as a fallback in case ReadOnly is later cleared without a height having
            // been saved.
            prevDropDownHeight = this.DropDownHeight;
            // Matches the AutoComplete property's default of true, so the property and the control
            // agree from the start.
            this.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }

        #endregion

        #region Properties

        [System.ComponentModel.DefaultValue(typeof(bool), "False")]
        public bool ReadOnly
        {
            get { return readOnlyCore; }
            set
            {
                // Acting only on a real change keeps a repeated ReadOnly = true from overwriting
                // ctxMenuSaved with the empty menu and losing the original.
                if (readOnlyCore != value)
                {
                    readOnlyCore = value;

                    // Suppor for ReadOnly
                    if (value)
                    {
                        // Remove context menu
                        ctxMenuSaved = this.ContextMenu;
                        // The original menu is kept in ctxMenuSaved and put back when ReadOnly is
                        // cleared.
                        this.ContextMenu = new ContextMenu();

                        // Skipping the save when the height is already 1 keeps prevDropDownHeight
                        // from being overwritten with 1.
                        if (this.DropDownHeight != 1)
                        {
                            prevDropDownHeight = this.DropDownHeight;
                            this.DropDownHeight = 1;
                        }
                    }
                    else
                    {
                        this.ContextMenu = ctxMenuSaved;
                        // Restores only if the height is still 1, so a height set by a caller
                        // while read-only is kept.
                        if (this.DropDownHeight == 1)
                        {
                            this.DropDownHeight = prevDropDownHeight;
                        }
                    }
                }
            }
        }

        // can delete the string ""(if uniqueidentifier) and 0(if short)
        // by del or bs key
        private bool _allowDelete = true;
        [System.ComponentModel.DefaultValue(typeof(bool), "True")]
        public bool AllowDelete
        {
            get { return _allowDelete; }
            set { _allowDelete = value; }
        }

        private bool _autoComplete = true;
        [System.ComponentModel.DefaultValue(typeof(bool), "True")]
        public bool AutoComplete
        {
            get { return _autoComplete; }
            set
            {
                // Both autocomplete settings are set together; turning it off sets the mode to
                // None before the source.
                if (_autoComplete != value)
                {
                    _autoComplete = value;
                    if (value)
                    {
                        this.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                        this.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                    }
                    else
                    {
                        this.AutoCompleteMode = AutoCompleteMode.None;
                        this.AutoCompleteSource = AutoCompleteSource.None;
                    }
                }
            }
        }

        #endregion

        #region Overriden Method

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            base.OnSelectedValueChanged(e);

            // Nested call caused by the reverts below; the cache is left as it is.
            if (_changingValue) return;
            // if readOnly reset value to CommittedValue

            if (this.CommittedValue != null && readOnlyCore)
            {
                if (this.SelectedValue != null)
                {
                    if (this.ContainsFocus)
                    {
                        // Compared with Equals on the boxed values, e.g. CommittedValue (short)3
                        // against a newly chosen (short)5 is unequal and snaps back to 3.
                        if (!this.SelectedValue.Equals(this.CommittedValue))
                        {
                            _changingValue = true;
                            this.SelectedValue = this.CommittedValue;
                            _changingValue = false;
                        }
                    }
                }
            }

            // Index 0 is never rejected, so the first entry stays selectable; e.g. with items [0
            // "", 1 "A" disabled], picking index 1 restores the cached value and returns before
            // the cache is updated. The index is applied directly to the data source list.
            if (this.DataSource != null && this.DataSource is List<TorlevikComboItem> && this._selectedValueCache != null)
            {
                if (this.SelectedValue != null)
                {
                    if (this.SelectedIndex >= 1 && this.SelectedIndex < this.Items.Count && !((List<TorlevikComboItem>)this.DataSource)[this.SelectedIndex].Enabled)
                    {
                        // abort operation, should not change
                        // selecteded value
                        _changingValue = true;
                        this.SelectedValue = this._selectedValueCache;
                        _changingValue = false;
                        return;
                    }
                }
            }

            // Same rejection as above for a BindingList data source.
            if (this.DataSource != null && this.DataSource is BindingList<TorlevikComboItem> && this._selectedValueCache != null)
            {
                if (this.SelectedValue != null)
                {
                    if (this.SelectedIndex >= 1 && this.SelectedIndex < this.Items.Count && !((BindingList<TorlevikComboItem>)this.DataSource)[this.SelectedIndex].Enabled)
                    {
                        // abort operation, should not change
                        // selecteded value
                        _changingValue = true;
                        this.SelectedValue = this._selectedValueCache;
                        _changingValue = false;
                        return;
                    }
                }
            }

            // in case save propery make sure it does not happen again
            // for this selection change event
            this._selectedValueCache = this.SelectedValue;


        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            // In read-only mode the key is marked handled and the base is not called, so KeyDown
            // subscribers never see it.
            if (readOnlyCore)
            {
                e.Handled = true;
                return;
            }
            else
            {
                if (_allowDelete)
                {
                    if (e.KeyCode == System.Windows.Forms.Keys.Back ||
                        e.KeyCode == System.Windows.Forms.Keys.Delete)
                    {
                        // Runs before the base handler; the key is not marked handled, so it still
                        // reaches the base afterwards.
                        ClearEmptyItemSelection(this);
                    }
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// An empty entry is one with Id "" for string values, or 0 for Int16 or byte values. If
        /// the list has no such entry, the value is left unchanged. The list branches return even
        /// when nothing was found, so the DataTable branches only run when the DataSource is not a
        /// TorlevikComboItem list.
        /// </summary>
        internal static void ClearEmptyItemSelection(System.Windows.Forms.ComboBox combo)
        {
            // we are doing this for a resrason 'cause a user could
            // hit the delete or backspacebutton while the combo has focus
            // besides the combo is set to autocomplete suggest append its text
            // at first this works fine until a selected value is changed
            // by the app(to a different value or to its null value)
            // and the text is set to the null value
            // because that is the closeset suggestion too bad its not what
            // weare looking for we rather want to see the actual value instead of
            // the null value.

            if (combo.SelectedValue is string)
            {
                // IList covers both the List and BindingList sources used elsewhere in this class.
                if (combo.DataSource is IList<TorlevikComboItem>)
                {
                    bool fHaveNullValue = false;
                    foreach (TorlevikComboItem item in (IList<TorlevikComboItem>)combo.DataSource)
                    {
                        if (item.Id == "")
                        {
                            fHaveNullValue = true;
                            break;
                        }
                    }

                    if (fHaveNullValue)
                    {
                        // Selecting "" picks the empty entry instead of the text that autocomplete
                        // would suggest.
                        combo.SelectedValue = "";
                    }
                    return;
                }
            }

            if (combo.SelectedValue is Int16)
            {
                if (combo.DataSource is IList<TorlevikComboItem>)
                {
                    bool fHaveNullValue = false;
                    foreach (TorlevikComboItem item in (IList<TorlevikComboItem>)combo.DataSource)
                    {
                        if (item.ShortNumber == 0)
                        {
                            fHaveNullValue = true;
                            break;
                        }
                    }
                    if (fHaveNullValue)
                    {
                        // Passes an Int16 so the assigned value has the same type as the current
                        // SelectedValue.
                        combo.SelectedValue = Convert.ToInt16(0);
                    }

                    return;
                }
            }

            if (combo.SelectedValue is byte)
            {
                if (combo.DataSource is IList<TorlevikComboItem>)
                {
                    bool fHaveNullValue = false;
                    foreach (TorlevikComboItem item in (IList<TorlevikComboItem>)combo.DataSource)
                    {
                        if (item.ByteNumber == 0)
                        {
                            fHaveNullValue = true;
                            break;
                        }
                    }
                    if (fHaveNullValue)
                    {
                        // A byte zero, matching the type of the current SelectedValue.
                        combo.SelectedValue = Convert.ToByte(0);
                    }
                    return;
                }
            }


            // finally, a support when the datasource is a
            // datatable
            if (combo.SelectedValue is string && combo.DataSource is DataTable)
            {
                // finally we now that the value member is our item value which is of string (uniqueidentifier)
                if (!String.IsNullOrEmpty(combo.ValueMember))
                {
                    // Checked first because DataTable.Select throws on a filter that names an
                    // unknown column.
                    if (((DataTable)combo.DataSource).Columns.Contains(combo.ValueMember))
                    {
                        DataTable dt = (DataTable)combo.DataSource;
                        // Builds a filter "<ValueMember> LIKE '<null id>'"; one or more matching
                        // rows means the table holds an empty entry.
                        DataRow[] ranges = dt.Select(combo.ValueMember + " LIKE '" + RennoRio.TorlevikStd.NullUniqueIdentifier + "'");
                        if (ranges.Length > 0)
                        {
                            combo.SelectedValue = "";
                            return;
                        }
                    }
                }
            }

            // Reached only when the Int16 branch above did not return, that is when the source is
            // not a TorlevikComboItem list.
            if (combo.SelectedValue is short && combo.DataSource is DataTable)
            {
                if (!String.IsNullOrEmpty(combo.ValueMember))
                {
                    if (((DataTable)combo.DataSource).Columns.Contains(combo.ValueMember))
                    {
                        DataTable dt = (DataTable)combo.DataSource;
                        DataRow[] ranges = dt.Select(combo.ValueMember + " LIKE '" + RennoRio.TorlevikStd.NullNByte2 + "'");
                        if (ranges.Length > 0)
                        {
                            combo.SelectedValue = Convert.ToInt16(0);
                            return;
                        }
                    }
                }
            }

            // Last case, so no return is needed after the assignment.
            if (combo.SelectedValue is byte)
            {
                if (combo.DataSource is DataTable)
                {
                    if (!String.IsNullOrEmpty(combo.ValueMember))
                    {
                        if (((DataTable)combo.DataSource).Columns.Contains(combo.ValueMember))
                        {
                            DataTable dt = (DataTable)combo.DataSource;
                            DataRow[] ranges = dt.Select(combo.ValueMember + " LIKE '" + RennoRio.TorlevikStd.NullNByte2 + "'");
                            if (ranges.Length > 0)
                            {
                                combo.SelectedValue = Convert.ToByte(0);
                            }
                        }
                    }
                }
            }

        }

        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {

            // Support for ReadOnly property
            if (readOnlyCore)
            {
                // Same read-only swallowing as in OnKeyDown, applied to key release.
                e.Handled = true;
                return;
            }
            base.OnKeyUp(e);
        }

        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            if (readOnlyCore)
            {
                // Blocking KeyPress also stops typed characters from changing the text through
                // autocomplete.
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // Save the selected value
            this._selectedValueCache = this.SelectedValue;
            // Both caches start from the value on entry: one for disabled-item reverts, one for
            // the validation comparison.
            this.selectedValueSaved = this.SelectedValue;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {

            bool fEnabled = true;
            bool fItalic = false;
            string savedDescription = null;
            TorlevikComboItem item = null;

            // Item state is read from the data source list because the description must be blanked
            // before the base draws.
            if (this.DataSource is List<TorlevikComboItem> || this.DataSource is BindingList<TorlevikComboItem>)
            {
                // verify that the index is within the range to avoid error
                // this.Items.Count in this point returnes empty

                if (e.Index >= 0 &&
                    e.Index < (this.DataSource is List<TorlevikComboItem> ? ((List<TorlevikComboItem>)this.DataSource).Count : ((BindingList<TorlevikComboItem>)this.DataSource).Count))
                {
                    // if the item is disabled that we will draw a gray line
                    // if the item is is italic then we draw it in italic
                    if (this.DataSource is List<TorlevikComboItem>)
                    {
                        // The bounds check above guards this index into the data source.
                        item = ((List<TorlevikComboItem>)this.DataSource)[e.Index] as TorlevikComboItem;
                    }
                    else
                    {
                        item = ((BindingList<TorlevikComboItem>)this.DataSource)[e.Index] as TorlevikComboItem;
                    }
                    // A "-" description marks a separator; it is disabled on the item itself, so
                    // OnSelectedValueChanged also rejects selecting it.
                    if (item.Description == "-")
                    {
                        item.Enabled = false;
                    }
                    if (!item.Enabled)
                    {
                        fEnabled = false;
                        savedDescription = item.Description;
                        // Blanking the text makes base.OnDrawItem paint the row without text; the
                        // saved description is put back after drawing.
                        item.Description = "";
                    }
                    else if (item.Italic)
                    {
                        // italic
                        fItalic = true;
                        savedDescription = item.Description;
                        // Blanked for the same reason; the text is redrawn below in an italic
                        // font.
                        item.Description = "";
                    }
                }
            }

            // Draws background and focus with the text blanked for disabled or italic items.
            base.OnDrawItem(e);

            if (!fEnabled)
            {
                // A white fill covers everything the base painted, including a selection
                // highlight, so a disabled row never looks selected.
                using (System.Drawing.SolidBrush cleanBrush = new System.Drawing.SolidBrush(System.Drawing.Color.White))
                {
                    System.Drawing.Rectangle newRect = e.Bounds;
                    System.Drawing.Rectangle newRectangle = new System.Drawing.Rectangle(newRect.Left, e.Bounds.Top,
                        e.Bounds.Width, e.Bounds.Height);
                    e.Graphics.FillRectangle(cleanBrush, newRectangle);
                }

                // Restored before drawing so the item keeps its description after this paint.
                item.Description = savedDescription;

                // Non-separator disabled items show their text in gray at the row's top-left
                // corner.
                if (savedDescription != "-")
                {

                    using (System.Drawing.SolidBrush dBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Gray))
                    {
                        // draw disable text
                        e.Graphics.DrawString(item.Description, e.Font, dBrush, e.Bounds.Left, e.Bounds.Top);
                    }
                }
                else
                {
                    using (System.Drawing.Pen penDot = new System.Drawing.Pen(System.Drawing.Color.Gray))
                    {
                        // draw disable line
                        e.Graphics.DrawLine(penDot, e.Bounds.Left + 4, e.Bounds.Top + e.Bounds.Height / 2,
                            e.Bounds.Width - 8, e.Bounds.Top + e.Bounds.Height / 2);
                    }
                }

            }
            else if (fItalic)
            {
                using (System.Drawing.SolidBrush dBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black))
                {
                    // Restored inside the brush block, then drawn in black with an italic copy of
                    // the row font.
                    item.Description = savedDescription;
                    e.Graphics.DrawString(item.Description,
                        new System.Drawing.Font(e.Font, System.Drawing.FontStyle.Italic),
                        dBrush, e.Bounds.Left, e.Bounds.Top);
                }
            }
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);

            // The comparison is skipped when nothing is subscribed.
            if (this.SelectedValueChangedAfterValidated != null)
            {
                // Fires when the value differs from the one saved on entry: entering with "A" and
                // leaving with null fires with "A"; entering with null and leaving with "B" fires
                // because "B".Equals(null) is false.
                if (this.SelectedValue != null && !this.SelectedValue.Equals(this.selectedValueSaved) ||
                    (this.SelectedValue == null && this.selectedValueSaved != null))
                {
                    this.SelectedValueChangedAfterValidated(this, new SelectedValueChangedAfterValidatedEventArgs(this.selectedValueSaved));
                }
            }
        }

        /// <summary>Event arguments for the SelectedValueChangeAfterValidated event.</summary>
        public class SelectedValueChangedAfterValidatedEventArgs : System.EventArgs
        {
            /// <summary>
            /// Value recorded when focus entered, as passed in by OnValidated.
            /// </summary>
            private object _selectedValueBeforeChange;

            /// <summary>Constructor</summary>
            public SelectedValueChangedAfterValidatedEventArgs(object selectedValueBeforeChange)
            {
                _selectedValueBeforeChange = selectedValueBeforeChange;
            }

            /// <summary>SelectedValue of the combobox before the change was validated</summary>
            public object SelectedValueBeforeChange
            {
                get { return _selectedValueBeforeChange; }
            }
        }

        /// <summary>Fires when the SelectedValue of the combobox is changed and needs validation.</summary>
        public event SelectedValueChangedAfterValidatedHandler SelectedValueChangedAfterValidated;

        /// <summary>Represents the method that handles the SelectedValueChangedAfterValidated event.</summary>
        public delegate void SelectedValueChangedAfterValidatedHandler(object sender, SelectedValueChangedAfterValidatedEventArgs e);

        #endregion
    }

}

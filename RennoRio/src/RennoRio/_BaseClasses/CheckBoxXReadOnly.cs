/*
 * A CheckBoxX that can be made read-only while still looking enabled, and that reports a change of
 * Checked only after focus has left and validation has run. ReadOnly swaps in an empty context
 * menu, undoes clicks and swallows key events. OnEnter and OnValidated together compare the state
 * on entry with the state after validation.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using System.ComponentModel;

namespace RennoRio._BaseClasses
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class CheckBoxXReadOnly : CheckBoxX
    {
        #region Event pour avoir le nouveau et l'ancien état
        public event EventHandler CheckedChangedAfterValidated;

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e); oldChecked = this.Checked;
        }
        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            // Fires only when the value differs from the one captured in OnEnter, so toggling
            // twice before leaving raises nothing.
            if (this.Checked != oldChecked)
            {
                if (CheckedChangedAfterValidated != null) CheckedChangedAfterValidated(this, new EventArgs());
            }
        }
        #endregion

        ContextMenu contextMenu;
        bool readOnly;
        bool oldChecked;

        public CheckBoxXReadOnly()
        {
        }

        [DefaultValue(typeof(Boolean), "False")]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                if (readOnly != value)
                {
                    readOnly = value;
                    if (value)
                    {
                        // The original menu is saved so that clearing ReadOnly can restore it.
                        // Turning ReadOnly on also sets TabStop to false, while turning it off
                        // leaves TabStop unchanged.
                        contextMenu = base.ContextMenu;
                        base.ContextMenu = new ContextMenu();
                    }
                    else
                    {
                        base.ContextMenu = contextMenu;
                    }

                    if (readOnly) base.TabStop = false;
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Flips Checked back after the base handling, so a click that the base toggled leaves
            // the value as it was; OnDoubleClick does the same.
            if (readOnly) Checked = !Checked;
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (readOnly) Checked = !Checked;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (readOnly)
            {
                e.Handled = true;
            }
            else
                base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (readOnly)
            {
                e.Handled = true;
            }
            else
                base.OnKeyUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (readOnly)
            {
                e.Handled = true;
            }
            else base.OnKeyPress(e);
        }
    }
}

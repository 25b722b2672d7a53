/*
 * Adds a read-only mode to a combo tree. That mode swallows key events, swaps in an empty context
 * menu and collapses the drop-down to a height of 1, and turning it off restores both. While the
 * control is focused and read-only, any selection change is reverted to LastKnownValue, which is
 * refreshed only while unfocused. With AllowDelete set, Backspace or Delete clears a string value.
 */
using System;


using System.Windows.Forms;

using MercatorApi;

namespace RennoRio._BaseClasses
{
    [System.ComponentModel.ToolboxItem(false), System.ComponentModel.DesignerCategory("")]
    public class ComboTreeReadOnly : DevComponents.DotNetBar.Controls.ComboTree
    {
        ContextMenu _ContextMenu;
        int DropDowntreeHeight;
        bool ReadOnlyFlag = false;
        internal object LastKnownValue;
        private bool focus=false;
        private bool allowDelete = true;

        public ComboTreeReadOnly()
        {
            // Keeps the initial drop-down height so that turning ReadOnly off can restore it even
            // if the height was never changed.
            this.DropDowntreeHeight = DropDownHeight;
        }

        [System.ComponentModel.DefaultValue(typeof(bool), "False")]
        public bool ReadOnly
        {
            set
            {
                // Acts only on a real change, so a repeated true does not overwrite the saved menu
                // with the empty one.
                if (ReadOnlyFlag != value)
                {  
                    ReadOnlyFlag = value;

                    if (value)
                    {
                        _ContextMenu = this.ContextMenu;
                        ContextMenu = new ContextMenu();

                        // A height of 1 marks the collapsed state. Example: with a height of 200,
                        // the value 200 is saved and 1 is set; turning ReadOnly off restores 200.
                        if (base.DropDownHeight != 1)
                        {
                            this.DropDowntreeHeight = base.DropDownHeight;
                            base.DropDownHeight = 1;
                        }
                    }
                    else
                    {
                        ContextMenu = _ContextMenu;

                        if (base.DropDownHeight == 1)
                        {
                            base.DropDownHeight = this.DropDowntreeHeight;
                        }

                    }

                }
            }
            get { return ReadOnlyFlag; }
        }

        [System.ComponentModel.DefaultValue(typeof(bool), "True")]
        public bool AllowDelete
        {
            get
            {
                return allowDelete;
            }
            set
            {
                allowDelete = value;
            }
        }

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            base.OnSelectedValueChanged(e);

            // Example: an unfocused change to "X" stores X. A later focused, read-only change to
            // "Y" sets X back, which re-enters this handler with LastKnownValue unchanged.
            if (LastKnownValue != null)
            {
                if (ReadOnlyFlag && focus)
                    base.SelectedValue = LastKnownValue;
            }
           
            
            if (!focus)
                LastKnownValue = base.SelectedValue;
        }

        public string DisplayMember
        {
            set { this.DisplayMembers = value; }
            get { return this.DisplayMembers; }
        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (ReadOnlyFlag)
            {
                e.Handled = true;
                return;
            }

            if (allowDelete)
            {
                // Clears the value only when SelectedValue is a string, by assigning an empty
                // string.
                if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
                    if (SelectedValue is String)
                        SelectedValue = "";
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (ReadOnlyFlag)
            {
                e.Handled = true;
                return;
            }
            
            base.OnKeyUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (ReadOnlyFlag)
            {
                e.Handled = true;
                return;
            }
           
            base.OnKeyPress(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The right button never reaches the base handler; only ContextMenuStrip, when set, is
            // shown at the cursor.
            if (e.Button == MouseButtons.Right)
            {
                if(ContextMenuStrip!=null)
                    ContextMenuStrip.Show(this, PointToClient(System.Windows.Forms.Cursor.Position));
            }
            else
            {
                base.OnMouseDown(e);
            }
        }


        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // The focus flag set here and cleared in OnLeave drives the revert and refresh logic
            // in OnSelectedValueChanged.
            focus=true;
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            focus=false;
        }
    }
}

/*
 * Handles tab focus and validation for the form's movable controls. Focusing a control first
 * switches to the tab that holds it, and each tab change hands ValidateMovableControls to a
 * one-shot timer so validation runs on the newly selected tab. Both paths find a control's owning
 * tab page by walking up its parent chain. The file also disposes the component container, starts
 * a record transfer, and exposes an event whose handlers live in the loadHandler field.
 */
namespace RennoRio.Forms.Sig
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using RennoRio._BaseClasses;
    using RennoRio.Interfaces;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;
    using RennoRio.MovableControls;
    using static RennoRio._BaseClasses.DetachableContainer;

    /// <summary>
    /// Summary description for SigForm.
    /// </summary>
    public partial class SigForm 
        : BaseForm
        , IFormForMovableControls
        , IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {

#region Methods

        private void HandleSigAttached(object sender, EventArgs e)
        {
            // Passes the form itself to SigData once a Sig has been attached.
            this.SigData.RunFreedelityAssembly(this);
        }

        public void FocusFirstControlInCurrentTab()
        {
            if ((this.MainTabStrip.SelectedTab != null))
            {
                // The cast expects every selected tab to be a SigTabItem; any other tab type would
                // throw InvalidCastException here.
                SigClasses.SigTabItem current = ((RennoRio.Forms.Sig.SigClasses.SigTabItem)(this.MainTabStrip.SelectedTab));
                current.Page.FocusFirstControl();
            }
        }

        public void FocusControl(Control controlToFocus)
        {
            RennoRio.Forms.Sig.SigClasses.SigTabItem currentTabItem = null;
            if ((this.MainTabStrip.SelectedTab != null))
            {
                currentTabItem = ((RennoRio.Forms.Sig.SigClasses.SigTabItem)(this.MainTabStrip.SelectedTab));
            }
            IMovableTabPage movableControl = null;
            // Only the direct parent and the grandparent are checked for the owning tab page. A
            // control nested deeper leaves movableControl null, and the method then does nothing.
            if ((controlToFocus.Parent is IMovableTabPage))
            {
                movableControl = ((IMovableTabPage)(controlToFocus.Parent));
            }
            else
            {
                if ((controlToFocus.Parent != null))
                {
                    if ((controlToFocus.Parent.Parent is IMovableTabPage))
                    {
                        movableControl = ((IMovableTabPage)(controlToFocus.Parent.Parent));
                    }
                }
            }
            if ((movableControl != null))
            {
                MovableTabItem tabItem = movableControl.TabItem;
                // The tab item is clicked only when it is not already selected. This switch
                // happens before Focus because a control on a hidden tab page cannot take focus.
                if ((tabItem != currentTabItem))
                {
                    tabItem.PerformClick();
                }
                bool t = controlToFocus.Focus();
            }
        }

        private void OnSelectedTabChanged(object sender, DevComponents.DotNetBar.TabStripTabChangedEventArgs e)
        {
            // Validation is not called directly; it is given as the callback of a TimerOneShot and
            // runs when that timer fires.
            new RennoRio._BaseClasses.TimerOneShot(new EventHandler(ValidateMovableControls));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((this.ComponentContainer != null))
                {
                    this.ComponentContainer.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void ValidateMovableControls(object sender, EventArgs e)
        {
            if ((this.ControlsByName != null))
            {
                foreach (Control ctrl in this.ControlsByName.Values)
                {
                    if ((ctrl is IMovableControlWithSource))
                    {
                        IMovableTabPage movableControl = null;
                        // A control inside a MovableRectangle with a non-empty attachedRectangleId
                        // is taken to sit four levels below its tab page. The cast at the next
                        // step assumes that fourth ancestor is an IMovableTabPage.
                        bool attachedToRectangle = (ctrl.Parent is MovableRectangle)
                            && !string.IsNullOrEmpty(((MovableRectangle)(ctrl.Parent)).attachedRectangleId);
                        if (attachedToRectangle)
                        {
                            movableControl = ((IMovableTabPage)(ctrl.Parent.Parent.Parent.Parent));
                        }
                        else if (ctrl.Parent != null)
                        {
                            // For a control on a detachable form, the owning tab page is the
                            // form's VirtualParent, not its real parent.
                            if ((ctrl.Parent is IDetachableForm))
                            {
                                movableControl = ((IMovableTabPage)(((IDetachableForm)(ctrl.Parent)).VirtualParent));
                            }
                            else
                            {
                                if ((ctrl.Parent is IMovableTabPage))
                                {
                                    movableControl = ((IMovableTabPage)(ctrl.Parent));
                                }
                                else
                                {
                                    if ((ctrl.Parent.Parent != null))
                                    {
                                        if ((ctrl.Parent.Parent is IMovableTabPage))
                                        {
                                            movableControl = ((IMovableTabPage)(ctrl.Parent.Parent));

                                        }
                                    }
                                }
                            }
                        }
                        // Only controls whose tab page belongs to the selected tab are validated;
                        // controls on other tabs are skipped.
                        if ((movableControl != null) && (movableControl.TabItem == ((RennoRio.MovableControls.Tools.MovableTabItem)(this.MainTabStrip.SelectedTab))))
                        {
                            IMovableControlWithSource controlMovableWithSource = ((IMovableControlWithSource)(ctrl));
                            if ((controlMovableWithSource.Validator != null))
                            {
                                if (!controlMovableWithSource.Validator.ValidateNow())
                                {
                                    // On the first failed validation the control is focused,
                                    // Shift+Tab is sent, and the loop ends, so later controls are
                                    // not checked in this pass.
                                    ctrl.Focus();
                                    System.Windows.Forms.SendKeys.Send("+{TAB}");
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void TransferRecordToCli(object sender, EventArgs e)
        {
            // Asks Sig to transfer this form's record, with the CLI value of _SigEnum as the
            // target.
            SigForm form = this.Sig.RecordTransfer(this, RennoRio.Sig._SigEnum.CLI);
        }

        #endregion Methods 
        /// <summary>
        /// Subscriptions are stored in loadHandler through Delegate.Combine and Delegate.Remove
        /// rather than in a compiler-generated field.
        /// </summary>
        public event EventHandler ReadCheckVatPort
        {
            add
            {
                this.loadHandler = (EventHandler)Delegate.Combine(this.loadHandler, value);
            }
            remove
            {
                this.loadHandler = (EventHandler)Delegate.Remove(this.loadHandler, value);
            }
        }

        internal void RaiseReadCheckVatPort()
        {
            // With no subscribers loadHandler is null, so raising the event does nothing;
            // otherwise each handler gets this form and an empty EventArgs.
            if ((this.loadHandler != null))
            {
                this.loadHandler(this, new EventArgs());
            }
        }
    }
}

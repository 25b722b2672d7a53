/*
 * Implements IFormForMovableControls explicitly on BillingForm, passing each interface member
 * straight to the form's own Name, Enabled, Controls, Close, SuspendLayout and ResumeLayout.
 * Because the implementation is explicit, these members can be reached only through a reference
 * typed as the interface. Movable-controls code can therefore drive the form without depending on
 * BillingForm.
 */
using System;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Interfaces;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors.DateTimeAdv;
using System.Drawing.Printing;
using DevComponents.Schedule.Model;
using MercatorWM;

namespace RennoRio.Forms.Billing
{
    public partial class BillingForm : BaseForm, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit, IFormForMovableControls, IPrintableForm
    {
        #region RennoRio.MovableControls.Interfaces.IFormForMovableControls Members

        String IFormForMovableControls.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        Boolean IFormForMovableControls.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        /// <summary>
        /// Returns the form's live collection, so any control added or removed through it changes
        /// the form itself.
        /// </summary>
        Control.ControlCollection IFormForMovableControls.Controls
        {
            get
            {
                return this.Controls;
            }
        }

        void IFormForMovableControls.Close()
        {
            this.Close();
        }

        void IFormForMovableControls.SuspendLayout()
        {
            this.SuspendLayout();
        }

        void IFormForMovableControls.ResumeLayout(Boolean performLayout)
        {
            this.ResumeLayout(performLayout);
        }

        #endregion
    }
}

/*
 * A movable page for a billing form that also implements IMovableTabPage and keeps a reference to
 * its owning BillingForm. Each interface member is implemented explicitly and forwards straight to
 * the inherited control member of the same name, so code working through the interface changes
 * this page itself.
 */
namespace RennoRio.Forms.Billing.BillingClasses
{
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public class BillingPage : MovablePage, IMovableTabPage
    {
        /// <summary>
        /// Set once by the constructor and only read back through BillingForm; it holds whatever
        /// the caller passed, null included.
        /// </summary>
        private BillingForm _billingForm;

        /// <summary>
        /// isParamMode is passed unchanged to the MovablePage base; this class does nothing else
        /// with it.
        /// </summary>
        public BillingPage(BillingForm billingForm, bool isParamMode) : base(isParamMode)
        {
            this._billingForm = billingForm;
        }

        public BillingForm BillingForm
        {
            get
            {
                return this._billingForm;
            }
        }

        /// <summary>
        /// This explicit implementation is reachable only through an IMovableTabPage reference and
        /// reads and writes the page's own Location; the members below follow the same pattern.
        /// </summary>
        Point IMovableTabPage.Location
        {
            get
            {
                return this.Location;
            }
            set
            {
                this.Location = value;
            }
        }

        Size IMovableTabPage.Size
        {
            get
            {
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }

        bool IMovableTabPage.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        string IMovableTabPage.Name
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

        Control.ControlCollection IMovableTabPage.Controls
        {
            get
            {
                return this.Controls;
            }
        }

        /// <summary>
        /// SuspendLayout and ResumeLayout forward to the control's own pair, so interface callers
        /// must still call them in matched pairs, as with any WinForms control.
        /// </summary>
        void IMovableTabPage.SuspendLayout()
        {
            this.SuspendLayout();
        }

        void IMovableTabPage.BringToFront()
        {
            this.BringToFront();
        }

        void IMovableTabPage.ResumeLayout(bool performLayout)
        {
            this.ResumeLayout(performLayout);
        }
    }
}

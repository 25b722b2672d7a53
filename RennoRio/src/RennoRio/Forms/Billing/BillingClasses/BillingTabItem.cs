/*
 * Builds the DotNetBar tab that shows one billing page and handles clicks on it. The constructor
 * links the page and the tab both ways and attaches the page as the tab's control. Only in Param
 * mode does it create the property exposer and the undo and redo lists; in other modes these stay
 * null. A click selects the tab. In Param mode it then hands the exposer to the shared property
 * grid. If payments are linked it toggles or prepares them, and outside Param mode it focuses the
 * page's first control.
 */
namespace RennoRio.Forms.Billing.BillingClasses
{
    using DevComponents.DotNetBar;
    using MercatorApi;
    using RennoRio.Forms.Billing.BillingObjects;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    [DesignerCategory("")]
    public class BillingTabItem : MovableTabItem, IMovableTabItem
    {
        private BillingTabItemExposer _exposer;
        private BillingFormMode _mode;
        /// <summary>
        /// Set from outside this class; while it is null, clicks skip the payment step.
        /// </summary>
        internal Payments payments;

        public BillingTabItem(IContainer container, RennoRio.MovableControls.Interfaces.IMovableTabPage page, BillingFormMode mode) : base(container)
        {
            this._mode = mode;
            this._page = page;
            // The page must be a BillingPage or a MovablePageFlow. Any other IMovableTabPage makes
            // the cast in the else branch throw InvalidCastException.
            if (this._page is BillingPage)
            {
                ((BillingPage) this._page)._tabItem = this;
            }
            else
            {
                ((MovablePageFlow) this._page)._tabItem = this;
            }
            base.AttachedControl = (Control) page;
            if (mode == BillingFormMode.Param)
            {
                this._exposer = new BillingTabItemExposer(this);
                this._listUndo = new List<UndoRedoBase>();
                this._listRedo = new List<UndoRedoBase>();
            }
            base.Click += new EventHandler(this.BillingTabItem_Click);
        }

        private void BillingTabItem_Click(object sender, EventArgs e)
        {
            TabStrip parent = base.Parent;
            if (parent.SelectedTab != this)
            {
                parent.SelectedTab = this;
            }
            if (this._mode == BillingFormMode.Param)
            {
                // Both selections are reset only when a grid exists; the exposer is assigned
                // either way.
                if (MovableStatic.PropertyGrid != null)
                {
                    MovableStatic.PropertyGridSelectedObject = null;
                    MovableStatic.PropertyGridSelectedObjects = null;
                }
                MovableStatic.PropertyGridSelectedObject = this._exposer;
            }
            if (this.payments != null)
            {
                // A click while advanced payments are on only switches them off. PreparePayment
                // runs only when they were already off.
                if (this.payments.AdvancedPaymentsEnabled)
                {
                    this.payments.AdvancedPaymentsEnabled = false;
                }
                else
                {
                    this.payments.PreparePayment();
                }
            }
            if (this._mode != BillingFormMode.Param)
            {
                this._page.FocusFirstControl();
            }
        }

        System.Windows.Forms.Control RennoRio.MovableControls.Interfaces.IMovableTabItem.AttachedControl
        {
            get
            {
                return base.AttachedControl;
            }
        }
    }
}

/*
 * A round button for the billing form that spreads one entered amount over the TBRUTHT column of
 * the billing lines whose CHOIX_TVA matches the %CHOIX_TVA% parameter. When clicked, it totals
 * those lines and shows a value-entry dialog. It then shares the amount out in proportion to one
 * of four line measures and sets TBRUTHT to 0 on every line with another CHOIX_TVA. As a movable
 * control, it gets its host form once through Form, disables itself in OnAfterRead when line
 * editing is not possible, and raises three lifecycle events.
 */
#region Using directives

using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using MercatorApi;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using DevComponents.DotNetBar;

#endregion

namespace RennoRio.Forms.Billing.BillingObjects
{
    /// <summary>
    /// The ToolboxItem(false) attribute keeps the button out of the Visual Studio toolbox.
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    public class CostsButton : ButtonX, IMovableControl
    {
        // -----------------------
        #region Class members
        // -----------------------

        public delegate void AfterReadHandler(object sender, EventArgs e);
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        public delegate void AfterWriteHandler(object sender, EventArgs e);

        #endregion
        // --------------------
        #region Object members
        // --------------------

        private IFormForMovableControls m_form              = null;
        private bool m_bUserMode                            = false;

        internal bool afterDone                             = false;
        /// <summary>
        /// The list is only stored and returned here; nothing in this class fills it or reads it.
        /// </summary>
        private List<MovableExpression> m_expressionsToRefresh;

        /// <summary>
        /// Backing delegates for the three events; the add and remove accessors change them and the
        /// On… methods invoke them.
        /// </summary>
        private AfterReadHandler AfterReadEvent             = null;
        private BeforeWriteHandler BeforeWriteEvent         = null;
        private AfterWriteHandler AfterWriteEvent           = null;

        #endregion
        // -----------------
        #region Constructor
        // -----------------

        /// <summary>
        /// Constructor
        /// </summary>
        public CostsButton ()
        {
            AccessibleRole  = AccessibleRole.PushButton;
            ColorTable      = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            Size            = new Size (28, 28);
            this.Style      = eDotNetBarStyle.Metro; 
            Image           = Dialogs2.Resources2.costs;
            Image           = Dialogs2.Resources2.costs;

            // Globals.Langue picks one of the three tooltip strings through Iif_langue.
            Tooltip         = _Divers.Iif_langue (Globals.Langue,
                                "Appliquer un montant au prorata", 
                                "Edit amounts of footer", 
                                "Edit amounts of footer");
                                                                
        }

        #endregion
        // -------------------
        #region Public Static
        // -------------------

        internal static bool IsBillingTypeValid ()
        {
            // The form comes from MovableStatic.Form rather than from an instance, so the check
            // can run before any button exists; the cast throws if that form is not a BillingForm.
            BillingForm bf  = (BillingForm)MovableStatic.Form;
            if ((int)bf.BillingEngine.TypeVA == 0)
                return false;
            // The %TYPE_FACT% value 3 accepts any engine type up to 2, while 1 or 2 must equal the
            // engine type: parameter 2 with engine type 2 gives true, but parameter 2 with engine
            // type 1, or parameter 4 with any type, gives false.
            int type        = Api.ValSafeInt (Globals.ParamsMap["%TYPE_FACT%"]);
            if (type <= 2 && bf.BillingEngine.Type == type)
                return true;
            if (type == 3 && bf.BillingEngine.Type <= 2)
                return true;
            return false;             
        }
 
        #endregion
        // ------
        #region
        // ------

        #region IMovableControl Members

        public IFormForMovableControls Form
        {
            get
            {
                return m_form;
            }
            set
            {
                // Form can be set only once: after a non-null form is stored, later assignments
                // are ignored, and assigning null leaves the property open for a later assignment.
                if (m_form == null)
                    m_form = value;
            }
        }

        public bool UserMode
        {
            get
            {
                return m_bUserMode;
            }
            set
            {
                m_bUserMode = value;
            }
        }

        public bool AfterDone
        {
            get
            {
                return afterDone;
            }
            set
            {
                afterDone = value;
            }
        }
        // -------------------------
        public List<MovableExpression> ExpressionsToRefresh
        // -------------------------
        {
            set
            {
                m_expressionsToRefresh = value;
            }
            get
            {
                return m_expressionsToRefresh;
            }
        }

        /// <summary>
        /// AfterRead event
        /// </summary>
        [Category ("Mercator")]
        [Browsable (true)]
        [Description ("After reading current record value")]
        public event AfterReadHandler AfterRead
        {
            add
            {
                AfterReadHandler lastHandler;
                // Lock-free add: the new list is built from a snapshot and written only if the
                // field still holds that snapshot; if another thread changed it meanwhile,
                // CompareExchange returns the newer value and the loop retries with it.
                AfterReadHandler currHandler = this.AfterReadEvent;
                do
                {
                    lastHandler     = currHandler;
                    AfterReadHandler newHandler = (AfterReadHandler)Delegate.Combine (lastHandler, value);
                    currHandler     = System.Threading.Interlocked.CompareExchange<AfterReadHandler>
                                        (ref this.AfterReadEvent, newHandler, lastHandler);
                }
                while (currHandler != lastHandler);
            }

            remove
            {
                AfterReadHandler lastHandler;
                AfterReadHandler currHandler = this.AfterReadEvent;
                do
                {
                    lastHandler = currHandler;
                    // Same retry loop for removal; removing a handler that was never added gives
                    // back the same list, so the exchange succeeds on the first pass.
                    AfterReadHandler newHandler = (AfterReadHandler)Delegate.Remove (lastHandler, value);
                    currHandler = System.Threading.Interlocked.CompareExchange<AfterReadHandler>
                                        (ref this.AfterReadEvent, newHandler, lastHandler);
                }
                while (currHandler != lastHandler);
            }
        }

        /// <summary>
        /// AfterRead Event invoker
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnAfterRead (EventArgs e)
        {
            // Form must already hold a BillingForm: a null Form makes the next line throw, and a
            // form of any other type makes this cast throw.
            BillingForm bf                  = (BillingForm)m_form;

            // The button is disabled when there is no lines editor, when the billing is read-only,
            // or when the line field list has no numeric %TBRUTHT% field. This method never sets
            // Enabled back to true.
            if (bf.LinesEditor == null || bf.BillingEngine.ReadOnly)
                this.Enabled                = false;
            else if (!bf.BillingEngine.billing.FieldListLignes.ContainsKey ("%TBRUTHT%") ||
                !bf.BillingEngine.billing.FieldListLignes["%TBRUTHT%"].IsNumeric)
                this.Enabled                = false;
 
            // Subscribers run after the Enabled decision, so any change they make to Enabled
            // overrides it.
            if (AfterReadEvent != null) 
                AfterReadEvent (this, e);

        }

        /// <summary>
        /// BeforeWrite event
        /// </summary>
        [Category ("Mercator")]
        [Browsable (true)]
        [Description ("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite
        {
            add
            {
                BeforeWriteHandler lastHandler;
                BeforeWriteHandler currHandler  = this.BeforeWriteEvent;
                do
                {
                    lastHandler                 = currHandler;
                    BeforeWriteHandler newHandler = (BeforeWriteHandler)Delegate.Combine (lastHandler, value);
                    currHandler                 = System.Threading.Interlocked.CompareExchange<BeforeWriteHandler>
                                                    (ref this.BeforeWriteEvent, newHandler, lastHandler);
                }
                while (currHandler != lastHandler);
            }

            remove
            {
                BeforeWriteHandler lastHandler;
                BeforeWriteHandler currHandler  = this.BeforeWriteEvent;
                do
                {
                    lastHandler                 = currHandler;
                    BeforeWriteHandler newHandler = (BeforeWriteHandler)Delegate.Remove (lastHandler, value);
                    currHandler                 = System.Threading.Interlocked.CompareExchange<BeforeWriteHandler>
                                                    (ref this.BeforeWriteEvent, newHandler, lastHandler);
                }
                while (currHandler != lastHandler);
            }
        }

        public virtual void OnBeforeWrite (EventArgs e)
        {
            if (BeforeWriteEvent != null) 
                BeforeWriteEvent (this, e);
        }

        /// <summary>
        /// AfterWrite event
        /// </summary>
        [Category ("Mercator")]
        [Browsable (true)]
        [Description ("After writing current record value")]
        public event AfterWriteHandler AfterWrite
        {
            add
            {
                AfterWriteHandler lastHandler;
                AfterWriteHandler currHandler   = this.AfterWriteEvent;
                do
                {
                    lastHandler                 = currHandler;
                    AfterWriteHandler newHandler = (AfterWriteHandler)Delegate.Combine (lastHandler, value);
                    currHandler                 = System.Threading.Interlocked.CompareExchange<AfterWriteHandler>
                                                    (ref this.AfterWriteEvent, newHandler, lastHandler);
                }
                while (currHandler != lastHandler);
            }

            remove
            {
                AfterWriteHandler lastHandler;
                AfterWriteHandler currHandler   = this.AfterWriteEvent;
                do
                {
                    lastHandler                 = currHandler;
                    AfterWriteHandler newHandler = (AfterWriteHandler)Delegate.Remove (lastHandler, value);
                    currHandler                 = System.Threading.Interlocked.CompareExchange<AfterWriteHandler>
                                                    (ref this.AfterWriteEvent, newHandler, lastHandler);
                }
                while (currHandler != lastHandler);
            }
        }

        public virtual void OnAfterWrite (EventArgs e)
        {
            if (AfterWriteEvent != null) 
                AfterWriteEvent (this, e);
        }

        #endregion

        #endregion

        /// <summary>
        /// Redistributes an amount over the selected lines. A cancelled dialog, or no radio option
        /// checked, returns before any row changes. When a chosen measure totals zero, the selected
        /// lines keep their values, but lines with another CHOIX_TVA are still set to 0.
        /// </summary>
        protected override void OnClick (EventArgs e)
        {
            // Click subscribers registered on the base control run before the distribution.
            base.OnClick (e);
            BillingForm bf  = (BillingForm)m_form;

            // An empty line table leaves everything unchanged.
            if (bf.BillingEngine.LIGNES.Rows.Count == 0)
                return;
            bool BLE        = true;
            // If any line has a negative ID, the filter below keeps only lines with ID > 0, so
            // lines with ID 0 are excluded too; if no line has a negative ID, every line with the
            // matching CHOIX_TVA is used.
            DataRow[] rows  = bf.BillingEngine.LIGNES.Select ("ID<0");
            if (rows.Length == 0)
                BLE         = false;

            // The result looks like CHOIX_TVA='A' AND ID > 0, with the parameter passed through
            // UnquoteSql first. The later Compute calls and re-selects reuse this expression, so
            // they cover the same lines as rows.
            string expr     = String.Format ("CHOIX_TVA='{0}' {1} ",
                                Api.UnquoteSql (Globals.ParamsMap["%CHOIX_TVA%"]),
                                BLE ? "AND ID > 0" : "");

            rows            = bf.BillingEngine.LIGNES.Select (expr);

            if (rows.Length == 0)
                return;

            // The current TBRUTHT total of the selected lines and the footer's %TBRUTHT% value are
            // passed to the dialog.
            double tMt      = Api.ConvertToDouble (
                                bf.BillingEngine.LIGNES.Compute ("Sum(TBRUTHT)", 
                                String.Format ("CHOIX_TVA = '{0}' {1} ",
                                Api.UnquoteSql (Globals.ParamsMap["%CHOIX_TVA%"]),
                                BLE ? "AND ID > 0" : "")));
            double htAv     = Api.ConvertToDouble (bf.BillingEngine.PIEDS["%TBRUTHT%"]);

            // The using block disposes the dialog even when one of the early returns inside it is
            // taken.
            using (Dialogs2.ValueEntryDialog form = new Dialogs2.ValueEntryDialog (bf.BillingEngine.DisplayFormat, tMt, htAv))
            {
                DialogResult dlg            = form.ShowDialog (Globals.ScreenWindow);
                if (form.DialogResult != DialogResult.OK)
                    return;
                                
                double Mt               = form.valueInput.Value;

                // When the alternate value is shown, the secondary input is subtracted from the
                // main amount: with 120 and 20 entered, 100 is distributed.
                if (form.alternateValueShown)
                    Mt                  -= form.secondaryValueInput.Value;

                // Each line is rounded on its own to NDec decimals, so the shares may not add up
                // exactly to Mt: 100 over three equal quantities gives 33.33 each, which totals
                // 99.99.
                int ndec                = bf.BillingEngine.NDec;

                // By quantity: each line gets Mt × QTE / Sum(QTE). With Mt 100 and quantities 1
                // and 3, the lines get 25 and 75.
                if (form.firstOptionRadio.Checked) 
                {
                    double tot          = Api.ConvertToDouble (
                                            bf.BillingEngine.LIGNES.Compute ("Sum(QTE)", expr));

                    // The total is rounded to 5 decimals before the zero test, so a near-zero sum
                    // also leaves the lines unchanged instead of dividing by it.
                    if (Math.Round (tot, 5) != 0)
                    {
                        foreach (DataRow row in rows)
                            row["TBRUTHT"]      = Math.Round (Mt * 
                                                Convert.ToDouble (row["QTE"]) / tot, ndec);
                    }
                }

                else if (form.secondOptionRadio.Checked )
                {
                    double totQp        = 0;
                    foreach (DataRow dr in bf.BillingEngine.LIGNES.Select (expr))
                    {
                        totQp           += Convert.ToDouble (dr["QTE"]) * Convert.ToDouble (dr["PRIX"]);
                    }

                    if (Math.Round (totQp, 5) != 0)
                    {
                        foreach (DataRow row in rows)
                            row["TBRUTHT"]  = Math.Round (Mt *
                                                Convert.ToDouble (row["QTE"]) *
                                                Convert.ToDouble (row["PRIX"]) / totQp, ndec);
                    }

                }
                else if (form.thirdOptionRadio.Checked)
                {
                    // By weight: the weight of each line is QTE × POIDS, and the same proportion
                    // and zero test apply.
                    double totPoids         = 0;
                    foreach (DataRow dr in bf.BillingEngine.LIGNES.Select (expr))
                    {
                        totPoids            += Convert.ToDouble (dr["QTE"]) * Convert.ToDouble (dr["POIDS"]);
                    }
                    if (Math.Round (totPoids, 5) != 0)
                    {
                        foreach (DataRow row in rows)
                            row["TBRUTHT"]  = Math.Round (Mt *
                                                Convert.ToDouble (row["QTE"]) *
                                                Convert.ToDouble (row["POIDS"]) / totPoids, ndec);
                    }
                }
                else if (form.fourthOptionRadio.Checked)
                {
                    // The fourth option divides by the current Sum(TBRUTHT) of the selected lines
                    // and multiplies by each line's QTE1 column.
                    double totQte       = Api.ConvertToDouble (
                                            bf.BillingEngine.LIGNES.Compute ("Sum(TBRUTHT)", expr));
                    if (Math.Round (totQte, 5) != 0)
                    {
                        // With Mt 100, a TBRUTHT total of 50 and QTE1 values of 2 and 3, the lines
                        // get 4 and 6.
                        foreach (DataRow row in rows)
                            row["TBRUTHT"]  = Math.Round (Mt *
                                                Convert.ToDouble (row["QTE1"]) / totQte, ndec);
                    }
                }
                else
                    return;
            }

            // erase remaining TBRUTHT
            foreach (DataRow row in bf.BillingEngine.LIGNES.Select (String.Format ("CHOIX_TVA<>'{0}'", 
                                     Api.UnquoteSql (Globals.ParamsMap["%CHOIX_TVA%"]))))
                row["TBRUTHT"]              = 0;

        }



    }
}

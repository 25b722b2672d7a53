/*
 * Payment panel base for the billing form. It reads and writes the amount fields of the engine's
 * PIEDS row, and it works out how much is proposed for payment from the document type and the
 * SEQUENC value. It then checks the entered payments, runs debits on the configured payment
 * terminals, and opens the cash drawer. Init must run first, because it sets Engine and
 * HasPayTermColumns, and the other members rely on them. PreparePayment sets PrepareState and
 * PosDisplayPending, which later calls to UpdateAmountsInPanel read; ValidatePayments then calls
 * the overridable hooks (GetPayTermReadiness, ApplyPaymentTypeLabel, AfterPayTermDebit) for each
 * of the nine payment slots.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Runtime.InteropServices;

using MercatorApi;
using Dialogs2;
using RennoRio._BaseClasses;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Tools;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Billing.BillingClasses;
using MercatorPayTerm;

namespace RennoRio.Forms.Billing.BillingObjects
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public abstract partial class Payments : UserControl, IMovableControl, IMovableControlWithEnterStop, IMovableControlReadOnlyReadOnlyOri
    {
        public Payments()
        {
        }

        /// <summary>
        /// Built in Init with this control as its container, and with all three custom highlight
        /// colors set to light blue.
        /// </summary>
        internal DevComponents.DotNetBar.Validator.Highlighter ValidationHighlighter;

        /// <summary>
        /// True only when the option is present and both per-slot column families exist for all
        /// nine slots, and when the currency query in Init returned data; manageArr5cents is false
        /// while this is set.
        /// </summary>
        internal bool HasPayTermColumns;
        /// <summary>
        /// The billing engine of the form held by MovableStatic, taken in Init; nearly every member
        /// reads PIEDS, SEQUENC or Type through it, so it is null until Init runs.
        /// </summary>
        internal BillingEngine Engine;
        internal System.Drawing.Font HostFont;
        /// <summary>
        /// Table returned by the query in Init, with trailing spaces trimmed from its values; it
        /// stays null when the query returns no data set.
        /// </summary>
        protected DataTable dt_devises;
        protected bool paiem_def_done;
        /// <summary>
        /// Difference between what is due and what is entered, kept by the subclasses;
        /// UpdateAmountsInPanel, posDisplay and ValidatePayments read its sign after rounding to
        /// choose colors, labels and whether validation stops.
        /// </summary>
        internal double DeltaValue;
        /// <summary>
        /// When this is empty, the second-currency box is hidden in UpdateAmountsInPanel; otherwise
        /// lastCrs, lastDisplayFormat and lastLibDev are used to convert and label the delta.
        /// </summary>
        protected string lastIdDev;
        protected double lastCrs;
        protected string lastDisplayFormat;
        protected string lastLibDev;
        /// <summary>
        /// Input whose Value ValidatePayments compares with S_DEVISE_F, to warn about a measured
        /// cash value that differs from it or about a positive value on a zero or negative amount.
        /// </summary>
        protected _BaseClasses.DoubleInputReadOnlyPro caisseControl;
        /// <summary>
        /// Gets focus each time ValidatePayments returns false because of a check on this control,
        /// so it must be set before validation runs.
        /// </summary>
        protected Control controlToFocusIfChechReturnsError;
        internal MealVouchersClassicPopup MealVouchersPopup;
        /// <summary>
        /// Set by PreparePayment so that each later UpdateAmountsInPanel also refreshes the
        /// customer display.
        /// </summary>
        internal bool PosDisplayPending;
        protected double arr5cents;
        internal bool AdvancedPaymentsEnabled;
        internal bool SkipEnter;
        /// <summary>
        /// Result of the last PreparePayment; it stays NotYetPrepared until that method reaches a
        /// decision, and stays unchanged when PreparePayment leaves early because the control is
        /// read-only.
        /// </summary>
        internal PrepareEnum PrepareState = PrepareEnum.NotYetPrepared;

        /// <summary>
        /// Native cash-drawer entry points from MSPOS_USB.dll, used only by the direct-command
        /// branch of OpenCashDrawer, which first checks that the file exists in the main directory.
        /// </summary>
        [DllImport("MSPOS_USB.dll", EntryPoint = "OpenDrawer")]
        public static extern short OpenDrawer(long DeviceHandle);

        [DllImport("MSPOS_USB.dll", EntryPoint = "ReleaseDrawerHandle")]
        public static extern short ReleaseDrawerHandle(long DeviceHandle);

        [DllImport("MSPOS_USB.dll", EntryPoint = "GetDrawerHandle")]
        public static extern long GetDrawerHandle(long DrawerNumber);

        /// <summary>
        /// Payment is refused for engine types 4 and 6 and above, and when the PAIEM table is
        /// missing or has no rows; so only types up to 3 and type 5 with at least one payment row
        /// return true.
        /// </summary>
        internal static bool IsPaymentAvailable()
        {
            // The cast assumes the form held by MovableStatic is the billing form; any other form
            // type throws here.
            BillingForm billingForm = (BillingForm)RennoRio.MovableControls.Tools.MovableStatic.Form;
            if (billingForm.BillingEngine.Type == 4 || billingForm.BillingEngine.Type >= 6)
                return false;
            if (billingForm.BillingEngine.PAIEM == null || billingForm.BillingEngine.PAIEM.Rows.Count == 0)
                return false;
            return true;
        }

        #region EVENEMENTS

        public delegate void AfterReadHandler(object sender, EventArgs e);

        [Category("Mercator"),
        Browsable(true),
        Description("After reading current record value")]
        public event AfterReadHandler AfterRead;

        /// <summary>
        /// A read-only engine forces this control read-only before the AfterRead handlers run, so
        /// handlers already see the final state; the control is never made editable again here.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            if (this.Engine.ReadOnly)
                this.ReadOnly = true;
            if (this.AfterRead != null)
                this.AfterRead(this, e);
        }

        public delegate void BeforeWriteHandler(object sender, EventArgs e);

        [Category("Mercator"),
        Browsable(true),
        Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;

        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (this.BeforeWrite != null)
                this.BeforeWrite(this, e);
        }

        public delegate void AfterWriteHandler(object sender, EventArgs e);

        [Category("Mercator"),
        Browsable(true),
        Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;

        public virtual void OnAfterWrite(EventArgs e)
        {
            if (this.AfterWrite != null)
                this.AfterWrite(this, e);
        }

        public event EventHandler ReadOnlyChanged;

        public virtual void OnReadOnlyChanged(EventArgs e)
        {
            if (this.ReadOnlyChanged != null)
                this.ReadOnlyChanged(this, e);
        }

        #endregion

        #region Properties (9) 

        private IFormForMovableControls p_Form;

        /// <summary>
        /// The setter keeps only the first non-null value, so later assignments are ignored once a
        /// form is attached.
        /// </summary>
        public IFormForMovableControls Form
        {
            set
            {
                if (p_Form == null)
                    p_Form = value;
            }
            get
            {
                return p_Form;
            }
        }

        private bool p_UserMode = false;

        public bool UserMode
        {
            get { return p_UserMode; }
            set { p_UserMode = value; }
        }



        internal bool AfterDoneFlag;
        public bool AfterDone
        {
            get { return AfterDoneFlag; }
            set { AfterDoneFlag = value; }
        }

        private List<MovableExpression> p_expressionstorefreh = null;
        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return p_expressionstorefreh; }
            set { p_expressionstorefreh = value; }
        }


        // Implementation IMovableControlWithEnterStop

        public bool EnterStop
        {
            get { return true; }
            set { }
        }

        private EnterStopDescriptor p_EnterStopDescriptor = null;
        public EnterStopDescriptor EnterStopDescriptor
        {
            get { return p_EnterStopDescriptor; }
            set { p_EnterStopDescriptor = value; }
        }



        private bool p_readonlyori = false;
        public bool ReadOnlyOri
        {
            get { return p_readonlyori; }
            set { p_readonlyori = value; }
        }

        private bool p_Readonly = false;
        /// <summary>
        /// OnReadOnlyChanged is raised only when the value actually changes; setting the same value
        /// twice raises it once.
        /// </summary>
        public bool ReadOnly
        {
            set
            {
                bool Change = (p_Readonly != value);
                p_Readonly = value;
                if (Change)
                    this.OnReadOnlyChanged(new EventArgs());
            }
            get
            {
                return p_Readonly;
            }
        }

        private int iniNiveau2 = 0;
        public int Niveau2Ori
        {
            get { return iniNiveau2; }
            set { iniNiveau2 = value; }
        }
        private string iniDept2 = "";
        public string Dept2Ori
        {
            get { return iniDept2; }
            set { iniDept2 = value; }
        }


        #endregion

        #region Methods 

        /// <summary>
        /// On entry, the amount still due is recomputed and written into S_DEVISE_F and S_DEVISE_B,
        /// and UpdateAmounts runs only when either stored value differed; a pending SkipEnter flag
        /// skips this once and is cleared.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            if (this.SkipEnter)
            {
                this.SkipEnter = false;
                base.OnEnter(e);
                return;
            }
            if (!this.Engine.ReadOnly)
            {
                // Applies to type 1 always, and to types 2 and 3 only when the sequence, rounded
                // to five decimals, equals -1.
                if ((this.Engine.Type == 1) ||
                    ((Math.Round(Convert.ToDouble(this.Engine.SEQUENC[Consts.T_Sequence]), 5) == -1) &&
                    ((this.Engine.Type == 2) || (this.Engine.Type == 3))))
                {
                    int n_dec = Convert.ToInt32(this.Engine.PIEDS[Consts.S_DEC_DEV_F]);

                    int DEC_DEV_B = Globals.DEC_DEV_B;
                    // Due amount in document currency is S_TTCToPAYER_DEV_F minus S_PAYE_DEV_F;
                    // for example 100 minus 30 gives 70.
                    double t_appayer_dev_F = Convert.ToDouble(this.Engine.PIEDS[Consts.S_TTCToPAYER_DEV_F]) -
                                             Convert.ToDouble(this.Engine.PIEDS[Consts.S_PAYE_DEV_F]);

                    if (this.Engine.Type == 1)
                    {
                        // For type 1 with automatic installments, the S_TTAcompte_DEV_F total is
                        // added back; with 70 due and 20 there, 90 is written.
                        if (this.Engine.AutoInstallmentAvaible)
                            t_appayer_dev_F = t_appayer_dev_F + Convert.ToDouble(this.Engine.PIEDS[Consts.S_TTAcompte_DEV_F]);
                    }

                    // Base-currency amount is the document amount times Engine.Conversion, rounded
                    // to the global base decimals; 90 with a conversion of 1.1 and two decimals
                    // gives 99.00.
                    double t_appayer_dev_B = Math.Round(t_appayer_dev_F * this.Engine.Conversion, DEC_DEV_B);

                    // Compared before the writes below overwrite the stored values, so x records
                    // whether either currency changed beyond its own rounding precision.
                    bool x = Math.Round(
                             t_appayer_dev_F - Convert.ToDouble(this.Engine.PIEDS[Consts.S_DEVISE_F]), n_dec) != 0 ||
                             (Math.Round(t_appayer_dev_B - Convert.ToDouble(this.Engine.PIEDS[Consts.S_DEVISE_B]), DEC_DEV_B) != 0);

                    Api.SmartReplace(this.Engine.PIEDS,
                                    Consts.S_DEVISE_F,
                                    t_appayer_dev_F, n_dec);
                    Api.SmartReplace(this.Engine.PIEDS,
                                    Consts.S_DEVISE_B,
                                    t_appayer_dev_B, DEC_DEV_B);
                    // Skipping UpdateAmounts when nothing changed avoids a redraw, and avoids
                    // rewriting S_Devise, on each entry.
                    if (x)
                        this.UpdateAmounts();
                }
            }
            base.OnEnter(e);
        }

        /// <summary>
        /// Empty hooks overridden by the concrete payment panels; the base methods call
        /// UpdateAmounts, GetPayTermReadiness, AfterPayTermDebit, ApplyPaymentTypeLabel and
        /// OnPrepareStateChanged.
        /// </summary>
        protected internal virtual void Loaded()
        {
        }

        protected internal virtual void UpdateAmounts()
        {
        }

        protected internal virtual void UpdateAmounts(bool prepareEnd)
        {
        }

        /// <summary>
        /// The base returns null, and ValidatePayments reads ret.Error without a null check
        /// whenever any payment term is configured, so every subclass used with terminals overrides
        /// this.
        /// </summary>
        internal virtual RetIsPaymentReadyForPayTerm GetPayTermReadiness(int counter)
        {
            return null;
        }

        internal virtual void AfterPayTermDebit(int counter)
        {
        }

        internal virtual void ApplyPaymentTypeLabel(int counter, object acode, string label)
        {
        }

        internal virtual void SetPosStatus(string status)
        {
        }

        internal virtual void OnPrepareStateChanged(PrepareEnum state)
        {
        }

        #endregion

        #region Properties (1) 

        public double Delta
        { get { return this.DeltaValue; } }

        /// <summary>
        /// True only when the sequence setting is non-zero, the document code in PIEDS equals the
        /// configured parameter, and no pay-term columns are in use.
        /// </summary>
        protected bool manageArr5cents
        {
            get
            {
                return
                    (Convert.ToInt32(Engine.SEQUENC[StringPool.GetString(851224)]) != 0) &&
                    (Engine.PIEDS[Consts.T_DOCUMENT].ToString() == Globals.ParamsMap[StringPool.GetString(67324)]) && !HasPayTermColumns;
            }
        }

        #endregion

        #region METHODES BASE (4)

        /// <summary>
        /// Must run before any other member uses Engine. It ANDs the option flag with the presence
        /// of both column families for slots 1 to 9, so a single missing column turns pay-term
        /// columns off.
        /// </summary>
        protected void Init(Font font)
        {
            HostFont = font;
            Engine = ((BillingForm)RennoRio.MovableControls.Tools.MovableStatic.Form).BillingEngine;

            HasPayTermColumns = Globals.OptionsValue.Contains(StringPool.GetString(542));
            for (int counter = 1; counter <= 9; counter++)
            {
                HasPayTermColumns = HasPayTermColumns &&
                    Engine.PIEDS.Table.Columns.Contains(StringPool.GetString(148840) + counter.ToString()) &&
                    Engine.PIEDS.Table.Columns.Contains(StringPool.GetString(148859) + counter.ToString());
            }

            if (HasPayTermColumns)
            {
                // When the parameter is set to yes, one fragment of the query text is replaced by
                // a formatted condition built from another parameter, which is unquoted before it
                // is inserted.
                string query = StringPool.GetString(851243);
                if (Globals.ParamsMap[StringPool.GetString(851348)] == Consts.OUI)
                {
                    query = query.Replace(StringPool.GetString(851369),
                                          String.Format(StringPool.GetString(851386), Api.UnquoteSql(Globals.ParamsMap[StringPool.GetString(786890)])));
                }
                DataSet ds = Api.Zselect(Globals.RepDataValue, query);
                if (ds != null)
                {
                    dt_devises = ds.Tables[0];
                    Api.TrimEndDataTable(dt_devises);
                }
                else
                {
                    // A failed select turns pay-term columns off, so later code never reads a null
                    // dt_devises while the flag is set.
                    HasPayTermColumns = false;
                }
            }

            ValidationHighlighter = new DevComponents.DotNetBar.Validator.Highlighter();
            ValidationHighlighter.ContainerControl = this;
            ValidationHighlighter.CustomHighlightColors = new Color[] { Color.LightBlue, Color.LightBlue, Color.LightBlue };
        }

        /// <summary>
        /// Sets the amount to collect, may ask the user for an installment amount, refreshes the
        /// panel and decides PrepareState. Every exit except the read-only return sets
        /// PrepareState, and only the Ok path may open the drawer and update the customer display.
        /// </summary>
        internal void PreparePayment()
        {
            if (ReadOnly)
                return;

            // Raised before any footer value is read, so a handler can still change PIEDS before
            // the amounts are taken.
            this.Engine.OnBeforePayment();

            int n_dec = Convert.ToInt32(this.Engine.PIEDS[Consts.S_DEC_DEV_F]);

            int DEC_DEV_B = Globals.DEC_DEV_B;
            // Taken before the sequence -1 recalculation below, so the type 3 question later tests
            // this earlier value of S_DEVISE_F.
            double t_appayer_dev_F = Convert.ToDouble(this.Engine.PIEDS[Consts.S_DEVISE_F]);
            double t_appayer_dev_B = Convert.ToDouble(this.Engine.PIEDS[Consts.S_DEVISE_B]);

            bool isInfo = Engine.billing.FieldListPieds.ContainsKey(Consts.S_ML_INFO_DEV_F);
            double t_info_dev_f = 0;
            // The info amount is read only when the info field is in the footer field list;
            // otherwise it stays 0.
            if (isInfo) t_info_dev_f = Convert.ToDouble(this.Engine.PIEDS[StringPool.GetString(257969)]);

            // acompte / solde : le montant restant du est recalcule depuis le total a payer
            if (Math.Round(Convert.ToDouble(this.Engine.SEQUENC[Consts.T_Sequence]), 5) == -1)
            {
                if (this.Engine.Type == 2 || this.Engine.Type == 3)
                {
                    Api.SmartReplace(this.Engine.PIEDS, Consts.S_DEVISE_F,
                                     Convert.ToDouble(this.Engine.PIEDS[Consts.S_TTCToPAYER_DEV_F]) - Convert.ToDouble(this.Engine.PIEDS[Consts.S_PAYE_DEV_F]),
                                     n_dec);
                    Api.SmartReplace(this.Engine.PIEDS, Consts.S_DEVISE_B,
                                     Math.Round(Convert.ToDouble(this.Engine.PIEDS[Consts.S_DEVISE_F]) * this.Engine.Conversion, DEC_DEV_B),
                                     DEC_DEV_B);
                }
            }

            // Sequence meanings used below: -2 means pay what remains, -1 means the full amount
            // when nothing remains, and a positive value is a percentage of the total.
            double sequence = Convert.ToDouble(this.Engine.SEQUENC[Consts.T_Sequence]);
            double roundedSequence = Math.Round(sequence, 5);

            if (this.Engine.Type == 3)
            {
                double amount = 0;
                double remaining = Convert.ToDouble(this.Engine.PIEDS[Consts.S_DEVISE_F]);
                double toPay = Convert.ToDouble(this.Engine.PIEDS[Consts.S_TTCToPAYER_DEV_F]);

                // Example with remaining 0, sequence 30, total 200 and 2 decimals: the third
                // branch gives round(200 × 30 / 100, 2) = 60; any non-zero remaining is proposed
                // as it is.
                if (roundedSequence == -2)
                    amount = remaining;
                else if (Math.Round(remaining, n_dec) == 0 && roundedSequence == -1)
                    amount = toPay;
                else if (Math.Round(remaining, n_dec) == 0)
                    amount = Math.Round(toPay * sequence / 100, n_dec);
                else
                    amount = remaining;

                // Only a positive percentage or -2 asks the user; -1 and other values keep the
                // computed amount without a dialog.
                if (roundedSequence > 0 || roundedSequence == -2)
                {
                    double proposed = amount;
                    // The question text depends on Globals.Langue, and its second part is chosen
                    // by whether the earlier S_DEVISE_F, rounded, was non-zero.
                    string question = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(851435), StringPool.GetString(851474), StringPool.GetString(851511)) +
                                      StringPool.GetString(525477) +
                                      (Math.Round(t_appayer_dev_F, n_dec) != 0 ?
                                          _Divers.Iif_langue(Globals.Langue, StringPool.GetString(851665), StringPool.GetString(851700), StringPool.GetString(851731)) :
                                          _Divers.Iif_langue(Globals.Langue, StringPool.GetString(851546), StringPool.GetString(851585), StringPool.GetString(851624)));
                    amount = this.Engine.AskInstallment(BillingEngine.AskingInstallmentEventArgs.AskingInstallmentEnum.Pay,
                                                        question, amount, this.Engine.DisplayFormat);
                    // double.MinValue is what AskInstallment returns when the dialog is cancelled;
                    // PrepareState becomes Cancel and the footer is left untouched.
                    if (amount == double.MinValue)
                    {
                        PrepareState = PrepareEnum.Cancel;
                        return;
                    }
                    // Any manual change of the proposed amount (compared to the cent) on a
                    // document that is not new turns off the transformer and starts dirty
                    // tracking, so the edited amount is treated as a user change.
                    if (!this.Engine.isNew && Math.Round(proposed - amount, 2) != 0)
                    {
                        this.Engine.BillingForm.transformer.Enabled = false;
                        this.Engine.BillingForm.isDirtyTracking = true;
                    }
                }

                Api.SmartReplace(this.Engine.PIEDS, Consts.S_DEVISE_F, amount, n_dec);
                // When the second field is in the footer list, the info field becomes the amount
                // plus S_MONTANT; otherwise it becomes the amount alone.
                if (isInfo && this.Engine.billing.FieldListPieds.ContainsKey(StringPool.GetString(135839)))
                {
                    Api.SmartReplace(this.Engine.PIEDS, StringPool.GetString(257969),
                                     amount + Convert.ToDouble(this.Engine.PIEDS[Consts.S_MONTANT]), n_dec);
                }
                else if (isInfo)
                {
                    Api.SmartReplace(this.Engine.PIEDS, StringPool.GetString(257969), amount, n_dec);
                }
            }
            else if (this.Engine.Type == 2)
            {
                // Same selection as type 3, except that the full amount here is the total minus
                // what is already paid, and the question has no second part.
                double amount = 0;
                double remaining = Convert.ToDouble(this.Engine.PIEDS[Consts.S_DEVISE_F]);
                double toPay = Convert.ToDouble(this.Engine.PIEDS[Consts.S_TTCToPAYER_DEV_F]) -
                               Convert.ToDouble(this.Engine.PIEDS[Consts.S_PAYE_DEV_F]);

                if (roundedSequence == -2)
                    amount = remaining;
                else if (Math.Round(remaining, n_dec) == 0 && roundedSequence == -1)
                    amount = toPay;
                else if (Math.Round(remaining, n_dec) == 0)
                    amount = Math.Round(toPay * sequence / 100, n_dec);
                else
                    amount = remaining;

                if (roundedSequence > 0 || roundedSequence == -2)
                {
                    double proposed = amount;
                    amount = this.Engine.AskInstallment(BillingEngine.AskingInstallmentEventArgs.AskingInstallmentEnum.Pay,
                                                        _Divers.Iif_langue(Globals.Langue, StringPool.GetString(851435), StringPool.GetString(851474), StringPool.GetString(851511)),
                                                        amount, this.Engine.DisplayFormat);
                    if (amount == double.MinValue)
                    {
                        PrepareState = PrepareEnum.Cancel;
                        return;
                    }
                    // Rounding the difference to two decimals means a change below half a cent,
                    // such as 60 against 59.999, leaves the transformer enabled.
                    if (!this.Engine.isNew && Math.Round(proposed - amount, 2) != 0)
                    {
                        this.Engine.BillingForm.transformer.Enabled = false;
                        this.Engine.BillingForm.isDirtyTracking = true;
                    }
                }

                Api.SmartReplace(this.Engine.PIEDS, Consts.S_DEVISE_F, amount, n_dec);
            }

            // S_DEVISE_B is always recomputed from the final S_DEVISE_F, whatever type was handled
            // above, before the subclass refreshes its amounts.
            Api.SmartReplace(this.Engine.PIEDS, Consts.S_DEVISE_B,
                             Math.Round(Convert.ToDouble(this.Engine.PIEDS[Consts.S_DEVISE_F]) * this.Engine.Conversion, DEC_DEV_B),
                             DEC_DEV_B);
            this.UpdateAmounts();

            // rien a payer et aucun paiement saisi
            bool nothingToPay = true;
            // Eleven fields: the amount to pay, the nine per-slot amounts and S_Devise; all must
            // round to zero for the document to count as having nothing to pay.
            string[] amountFields = new string[] { Consts.S_DEVISE_F,
                                                   StringPool.GetString(151250), StringPool.GetString(151271), StringPool.GetString(151292),
                                                   StringPool.GetString(151313), StringPool.GetString(151334), StringPool.GetString(151355),
                                                   StringPool.GetString(151376), StringPool.GetString(151397), StringPool.GetString(151418),
                                                   Consts.S_Devise };
            foreach (string field in amountFields)
                nothingToPay &= Math.Round(Convert.ToDouble(this.Engine.PIEDS[field]), n_dec) == 0;

            if (nothingToPay)
            {
                // Unless the parameter exists and is set to yes, an all-zero document ends with
                // NoPayment, and the drawer and display are not touched.
                if (!Globals.ParamsMap.ContainsKey(StringPool.GetString(851758)) || Globals.Params[StringPool.GetString(851758)] != Consts.OUI)
                {
                    OnPrepareStateChanged(PrepareEnum.NoPayment);
                    PrepareState = PrepareEnum.NoPayment;
                    return;
                }
            }

            bool noPayment = true;
            // Same ten fields without S_DEVISE_F, so this only tests whether any payment amount
            // has been entered.
            string[] paymentFields = new string[] { StringPool.GetString(151250), StringPool.GetString(151271), StringPool.GetString(151292),
                                                    StringPool.GetString(151313), StringPool.GetString(151334), StringPool.GetString(151355),
                                                    StringPool.GetString(151376), StringPool.GetString(151397), StringPool.GetString(151418),
                                                    Consts.S_Devise };
            foreach (string field in paymentFields)
                noPayment &= Math.Round(Convert.ToDouble(this.Engine.PIEDS[field]), n_dec) == 0;

            // With no payment entered, the cash-drawer number is written to the footer. The
            // read-only flag of the column is lifted only when the engine's cash access control
            // applies, and it is restored right after the write.
            if (noPayment)
            {
                if (this.Engine.PIEDS.Table.Columns.Contains(StringPool.GetString(851777)))
                {
                    if (this.Engine.CashAccessControl)
                        this.Engine.PIEDS.Table.Columns[StringPool.GetString(851777)].ReadOnly = false;
                    this.Engine.PIEDS[StringPool.GetString(142609)] = Globals.CashDrawer;
                    if (this.Engine.CashAccessControl)
                        this.Engine.PIEDS.Table.Columns[StringPool.GetString(851777)].ReadOnly = true;
                }
            }

            // Subclasses are notified before PrepareState is set, in both the NoPayment and the Ok
            // path.
            OnPrepareStateChanged(PrepareEnum.Ok);
            PrepareState = PrepareEnum.Ok;
            // The drawer opens here only when this parameter is exactly "0"; OpenCashDrawer itself
            // also returns early when no drawer command or port is set.
            if (Globals.ParamsMap[StringPool.GetString(851790)] == "0")
                OpenCashDrawer(this.Engine.Journal, this.Engine.Tiroir);

            PosDisplayPending = true;
            posDisplay();
        }
        #endregion

    
        /// <summary>
        /// partie du confirm and prepare spécifique aux paiements
        /// </summary>
        internal bool ValidatePayments()
        {
            // Commits pending edits from bound controls into the PIEDS row, so the checks below
            // read what the user typed.
            this.BindingContext[this.Engine.PIEDS.Table].EndCurrentEdit();

            // F -> tout les moyens saisis (interdit moyen >9)
            for (int counter = 1; counter <= 9; counter++)
            {
                string counterS = counter.ToString();
                // Slots 1 to 9 are checked; a non-zero amount with an empty payment code stops
                // validation and focuses the error control.
                if (Math.Round(Convert.ToDouble(this.Engine.PIEDS[Consts.S_Montant + counterS]), 5) != 0)
                {
                    if (this.Engine.PIEDS[Consts.S_ACODE + counterS].ToString() == "")
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                                        "Il faut choisir un moyen de paiement",
                                                        "Bisogna scegliere un tipo di pagamento",
                                                        "Zahlungsart muss angewählt werden"));
                        this.controlToFocusIfChechReturnsError.Focus();
                        return false;
                    }
                }
            }

            // Any negative delta at five-decimal precision stops validation.
            if (Math.Round(this.DeltaValue, 5) < 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                                "Le paiement est superieur au montant de la pièce ! Baissez les paiements !",
                                                "Pagamento eccedente !Abbassare i pagamenti !",
                                                "Zuviel bezahlt!"));
                this.controlToFocusIfChechReturnsError.Focus();
                return false;
            }

            // Applies only when the parameter exists and is yes; a measured cash value that
            // differs from S_DEVISE_F needs a yes answer to go on.
            if (Globals.ParamsMap.ContainsKey(Consts.P_1212_ONLYRECALC_CASH))
            {
                if (Globals.ParamsMap[Consts.P_1212_ONLYRECALC_CASH] == Consts.OUI)
                {
                    if (Math.Round(this.caisseControl.Value, 5) != Math.Round(Convert.ToDouble(this.Engine.PIEDS[Consts.S_DEVISE_F]), 5))
                    {
                        if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                                "Vous ne positionnez pas la valeur mesurée en caisse. Cette valeur sera automatiquement effacée !\n" +
                                                "Continuez ?",
                                                "Non siete riportati il valore mesurato. Questo valore sarà automaticamente cancellato !\n" +
                                                "Continuare ?",
                                                "Sie legen einen in die Geldbörse eingegebenen Wert nicht fest. Er wird automatisch gelöscht!\n" +
                                                "Fortfahren?")))
                        {
                            this.controlToFocusIfChechReturnsError.Focus();
                            return false;
                        }
                    }
                }
            }

            // A positive measured cash value on a zero or negative amount to pay needs
            // confirmation, because it creates a credit in the till.
            if (Math.Round(this.caisseControl.Value, 5) > 0)
            {
                if (Math.Round(Convert.ToDouble(this.Engine.PIEDS[Consts.S_DEVISE_F]), 5) <= 0)
                {
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                                "Vous vous apprêtez à faire un avoir sur votre caisse !\n" +
                                                "Continuez ?",
                                                "State per fare un credito alla vostra cassa !\n" +
                                                "Continuare",
                                                "Sie werden einen negativer Abzug in Ihrer Kasse vornehmen!\n" +
                                                "Fortfahren?")))
                    {
                        this.controlToFocusIfChechReturnsError.Focus();
                        return false;
                    }
                }
            }

            if (Globals.PayTerms.Count > 0)
            {
                // Boucle sur les paiements pour les payterm
                for (int counter = 1; counter <= 9; counter++)
                {
                    RetIsPaymentReadyForPayTerm ret = GetPayTermReadiness(counter);

                    if (ret.Error)
                        return false;

                    if (ret.Enabled)
                    {
                        if (ret.PayTerm != null)
                        {
                            if (ret.PayTerm.Enabled)
                            {
                                // The stop callback depends on the terminal class: the three named
                                // terminals follow their own stop setting, and any other terminal
                                // always shows a blocking message.
                                MercatorPayTerm.RequestDebitStopDelegate reqDel;
                                if (ret.PayTerm is MercatorPayTerm.PayTermCzam)
                                {
                                    reqDel = new MercatorPayTerm.RequestDebitStopDelegate(czam_reqDelegate);
                                }
                                else if (ret.PayTerm is MercatorPayTerm.PayTermSeqr)
                                {
                                    reqDel = new MercatorPayTerm.RequestDebitStopDelegate(seqr_reqDelegate);
                                }
                                else if (ret.PayTerm is MercatorPayTerm.PayTermCetrel)
                                {
                                    reqDel = new MercatorPayTerm.RequestDebitStopDelegate(ctrel_reqDelegate);
                                }
                                else
                                {
                                    reqDel = new MercatorPayTerm.RequestDebitStopDelegate(generic_reqDelegate);
                                }

                                string noPTC = ret.PayTerm.RequestDebit(ret.Amount,
                                                                        Api.ValSafeInt(ret.CzamType), ret.CzamLib, ret.Acode, reqDel,
                                                                        this.Engine, counter);
                                // A null debit reference means the terminal debit failed or was
                                // refused, so validation stops without touching the footer.
                                if (noPTC == null)
                                {
                                    return false;
                                }
                                else
                                {
                                    if (this.Engine.PIEDS.Table.Columns.Contains(ret.PayTerm.Lib))
                                    {
                                        string s = this.Engine.PIEDS[ret.PayTerm.Lib].ToString();
                                        // The character at position counter (1-based) of the
                                        // terminal's column is set to '0', and a marker with the
                                        // slot number and debit reference is appended; for example
                                        // "111" with counter 2 becomes "101" before the suffix.
                                        s = Api.Left(s, counter - 1) + '0' + s.Substring(counter);
                                        s = s + Consts.SC_V + counter.ToString() + Consts.DBAR + noPTC + Consts.SDBAR;
                                        this.Engine.PIEDS[ret.PayTerm.Lib] = s;
                                    }
                                    Int16 newAcode = 0;

                                    // The terminal may change the payment type after the debit;
                                    // the new code is looked up in PAIEM to relabel that slot.
                                    if (ret.PayTerm.ChangeTypePaiemAfterDebit(this.Engine.WorkingData, counter, ref newAcode))
                                    {
                                        ApplyPaymentTypeLabel(counter, newAcode,
                                                              MercatorController.xFunctions.xLookupLocalString(this.Engine.PAIEM,
                                                                                                               StringPool.GetString(23590) + newAcode,
                                                                                                               StringPool.GetString(71970)));
                                    }

                                    AfterPayTermDebit(counter);
                                    // After a successful debit, editing on the form is disabled,
                                    // so the amounts that were debited cannot change.
                                    this.Engine.BillingForm.DisableEditing();
                                }
                            }
                        }
                    }
                }
            }

            // For sales of type 5, the document lock is resolved only when both columns exist; a
            // refusal fails validation.
            if (this.Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
            {
                if (this.Engine.Type == 5)
                {
                    if (this.Engine.PIEDS.Table.Columns.Contains(Consts.S_MONTANT))
                        if (this.Engine.PIEDS.Table.Columns.Contains(Consts.S_Ttc))
                        {
                            if (!LineSelectionDialog.ResolveDocumentLock(this.Engine))
                                return false;
                        }

                }
            }

            return true;
        }

        /// <summary>
        /// Intercept du callback du PayTerm
        /// </summary>
        private void czam_reqDelegate(string r, System.Windows.Forms.IWin32Window owner)
        {
            if (Globals.CZAM_STOP == "1")
            {
                Dialogs.Stop(r, owner);
                return;
            }
            else if (Globals.CZAM_STOP == "2")
            {
                _Divers.BuildNotice(_Divers.Iif_langue(Globals.Langue,
                                        "Le terminal signale un problème. Néanmoins il est autorisé!",
                                        "Il terminale indica un problema. Tuttavia è permesso!",
                                        "Zahlungsterminal meldet ein Problem. Es ist jedoch zugelässig!"), r, 3);
            }
        }
        private void seqr_reqDelegate(string r, System.Windows.Forms.IWin32Window owner)
        {
            if (Globals.SEQR_STOP == "1")
            {
                Dialogs.Stop(r, owner);
                return;
            }
            else if (Globals.SEQR_STOP == "2")
            {
                _Divers.BuildNotice(_Divers.Iif_langue(Globals.Langue,
                                        "Le terminal signale un problème. Néanmoins il est autorisé!",
                                        "Il terminale indica un problema. Tuttavia è permesso!",
                                        "Zahlungsterminal meldet ein Problem. Es ist jedoch zugelässig!"), r, 3);
            }
        }
        private void ctrel_reqDelegate(string r, System.Windows.Forms.IWin32Window owner)
        {
            if (Globals.CTREL_STOP == "1")
            {
                Dialogs.Stop(r, owner);
                return;
            }
            else if (Globals.CTREL_STOP == "2")
            {
                _Divers.BuildNotice(_Divers.Iif_langue(Globals.Langue,
                                        "Le terminal signale un problème. Néanmoins il est autorisé!",
                                        "Il terminale indica un problema. Tuttavia è permesso!",
                                        "Zahlungsterminal meldet ein Problem. Es ist jedoch zugelässig!"), r, 3);
            }
        }
        /// <summary>
        /// Terminals without a dedicated handler always show the message as a stop.
        /// </summary>
        private void generic_reqDelegate(string r, System.Windows.Forms.IWin32Window owner)
        {
            Dialogs.Stop(r, owner);
        }

        /// <summary>
        /// Partie de l'update amounts labels-textboxes commune aux classes de paiement
        /// </summary>
        protected void UpdateAmountsInPanel(int n_dec,
                                            double apayer,
                                            _BaseClasses.TorlevikLabelX labelDelta,
                                            TextBoxX textboxDelta,
                                            TextBoxX textboxDelta2,
                                            _BaseClasses.DoubleInputReadOnlyPro caisse)
        {
            // The sign is tested after rounding to n_dec, so a delta of 0.004 with two decimals
            // counts as zero and hides the label.
            if (Math.Round(DeltaValue, n_dec) > 0)
            {
                    labelDelta.ForeColor = Color.Green;
                    labelDelta.Visible = true;
                    labelDelta.Text = _Divers.Iif_langue(Globals.Langue, "Trop perçu €", "Eccedente €", "Zuviel €");
                    labelDelta.Visible = true;

                    textboxDelta.ForeColor = Color.Green;
                    textboxDelta.Text = Api.Transform(DeltaValue, caisse.DisplayFormat) + " " + this.Engine.currencyLabel;
                    textboxDelta.Visible = true;
                    if (!ReadOnly)
                    {
                        // positionnement à -montant restant dû
                        Api.SmartReplace(Engine.PIEDS, Consts.S_Devise, -DeltaValue, n_dec);
                    }
            }
            else if (Math.Round(DeltaValue, n_dec) < 0)
            {
                labelDelta.ForeColor = Color.Red;
                labelDelta.Text = _Divers.Iif_langue(Globals.Langue, "Manquant €", "Mancante €", "Fehlend €");
                labelDelta.Visible = true;

                textboxDelta.ForeColor = Color.Red;
                textboxDelta.Text = Api.Transform(-DeltaValue, caisse.DisplayFormat) + " " +
                        this.Engine.currencyLabel;
                textboxDelta.Visible = true;

                if (!ReadOnly)
                {
                    // A negative delta leaves S_Devise at zero.
                    Api.SmartReplace(Engine.PIEDS, Consts.S_Devise, 0.0, n_dec);
                }
            }
            else
            {
                labelDelta.Visible = false;
                textboxDelta.Visible = false;
                textboxDelta.Text = "";
                if (!ReadOnly)
                {
                    // positionnement à 0 du montant restant dû
                    Api.SmartReplace(Engine.PIEDS, Consts.S_Devise, 0.0, n_dec);
                }
            }

            // gestion du montant restant du en devise
            if (!String.IsNullOrEmpty(this.lastIdDev))
            {
                // When the rounded delta is zero, this box takes the hidden state of the first box
                // and its text is not updated.
                textboxDelta2.Visible = textboxDelta.Visible;

                if (Math.Round(DeltaValue, n_dec) > 0)
                {
                    // Delta in the last foreign currency is DeltaValue divided by lastCrs times
                    // Engine.Conversion, rounded to that format's decimals; 10 with a rate of 2
                    // and a conversion of 1 gives 5.
                    textboxDelta2.Text = Api.Transform(Math.Round(DeltaValue / this.lastCrs * this.Engine.Conversion,
                            Api.DecFromDisplayFormat(this.lastDisplayFormat)), this.lastDisplayFormat) + " " + this.lastLibDev;
                    textboxDelta2.ForeColor = Color.Green;
                }
                else if (Math.Round(DeltaValue, n_dec) < 0)
                {
                    textboxDelta2.Text = Api.Transform(Math.Round(-DeltaValue / this.lastCrs * this.Engine.Conversion,
                            Api.DecFromDisplayFormat(this.lastDisplayFormat)), this.lastDisplayFormat) + " " + this.lastLibDev;
                    textboxDelta2.ForeColor = Color.Red;
                }
            }
            else
            {
                textboxDelta2.Visible = false;
            }

            // Once PreparePayment has set the flag, every amount refresh also updates the customer
            // display.
            if (this.PosDisplayPending)
            {
                posDisplay();
            }


        }
        /// <summary>
        /// Builds the customer display text: an initial code, a total line and either a remaining
        /// line or blanks, each padded to the configured width. It then sends the text with
        /// DispatchCommand; nothing is sent when the width is missing, unparsable or zero.
        /// </summary>
        protected void posDisplay()
        {
            // pas d'affichage client en achat
            if (this.Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
                return;

            // Nothing is shown when the form has no journal code.
            if (this.Engine.billingForm.journalCode == null)
                return;

            int NbCaractDisplay;
            if (!int.TryParse(Globals.ParamPosMap["DIS_NCCARA"], out NbCaractDisplay))
                return;

            if (NbCaractDisplay == 0)
                return;

            string s_devise = _Divers.Iif_langue(Globals.Langue, "Total ", "PDT ", "TMT ");
            // Padding leaves room for the prefix, a space and the currency label: with width 20,
            // "Total " (6 chars) and a one-character label, the amount is padded to 12, giving 20
            // characters.
            string dispFin = MercatorPos.Pos.Evaluate(Globals.ParamPosMap["DIS_INIPAI"]) +
                                s_devise + Api.Transform(Convert.ToDouble(this.Engine.PIEDS[Consts.S_DEVISE_F]), this.Engine.DisplayFormat).PadLeft(NbCaractDisplay - 1 - s_devise.Length - this.Engine.currencyLabel.Length) +
                                " " + this.Engine.currencyLabel;

            if (Globals.ParamPosMap["DIS_FINPAI7"] != "")
                dispFin += MercatorPos.Pos.Evaluate(Globals.ParamPosMap["DIS_FINPAI7"]);

            // A positive delta, rounded to the engine's decimals, adds a remaining line; otherwise
            // as many spaces as the width are added so the second line is blanked.
            if (Math.Round(this.DeltaValue, this.Engine.NDec) > 0)
            {
                string s_devise2 = _Divers.Iif_langue(Globals.Langue, "Reste ", "Resto ", "Rest ");
                dispFin += s_devise2 + Api.Transform(this.DeltaValue, this.Engine.DisplayFormat).PadLeft(NbCaractDisplay - 1 - s_devise2.Length - this.Engine.currencyLabel.Length) +
                                " " + this.Engine.currencyLabel;
            }
            else
            {
                dispFin += Api.Replicate(" ", NbCaractDisplay);
            }

            _Divers.DispatchCommand(dispFin);
        }

        #region Cash drawer

        /// <summary>
        /// Static, so one subscriber serves every payment panel; a handler sets Result to Failed to
        /// cancel, or to Done when it has opened the drawer itself.
        /// </summary>
        public static event BeforeOpenCashDrawerEventHandler BeforeOpenCashDrawer;
        public class BeforeOpenCashDrawerEventArgs : EventArgs
        {
            BeforeOpenCashDrawerResultEnum m_Result = BeforeOpenCashDrawerResultEnum._none;
            public BeforeOpenCashDrawerResultEnum Result
            {
                get { return m_Result; }
                set { this.m_Result = value; }
            }
            internal BeforeOpenCashDrawerEventArgs()
            {
            }
        }
        public delegate void BeforeOpenCashDrawerEventHandler(BeforeOpenCashDrawerEventArgs e);

        public enum BeforeOpenCashDrawerResultEnum
        {
            Failed,
            Done,
            _none
        }
        internal static void RaiseBeforeOpenCashDrawer(BeforeOpenCashDrawerEventArgs e)
        {
            if (Payments.BeforeOpenCashDrawer != null)
            {
                Payments.BeforeOpenCashDrawer(e);
            }
        }
        /// <summary>
        /// Opens the default drawer with an empty journal and the global cash-drawer value.
        /// </summary>
        public static string OpenCashDrawer()
        {
            return OpenCashDrawer("", Globals.CashDrawerValue);
        }
        /// <summary>
        /// Returns null when the command or port is unset, when a handler reports Failed, or when
        /// opening or tracing fails. On success it returns the trace identifier, or null when
        /// tracing is off, so a null result alone does not mean failure.
        /// </summary>
        public static string OpenCashDrawer(string journal, int tiroir)
        {
            if (Globals.ParamPosMap["TIROIR_COMMAND"] == "" || Globals.ParamPosMap["TIROIR_PORT"] == "")
                return null;

            Payments.BeforeOpenCashDrawerEventArgs e = new Payments.BeforeOpenCashDrawerEventArgs();
            RaiseBeforeOpenCashDrawer(e);
            if (e.Result == BeforeOpenCashDrawerResultEnum.Failed)
                return null;

            // Done from a handler skips all hardware work but still writes the trace row.
            if (e.Result != BeforeOpenCashDrawerResultEnum.Done)
            {
                // The direct command drives the native DLL; any other command text is sent through
                // the POS port with the evaluated port expression.
                if (Globals.ParamPosMap["TIROIR_COMMAND"].ToUpper() == Consts.COMOPEN)
                {
                    // le piloté en direct par l'ordi
                    if (Globals.IsMercator64bits)
                    {
                        Dialogs.Stop("\\MSPOS_USB.dll" + _Divers.Iif_langue(Globals.Langue, "Mercator 32bits ne prends pas en charge la commande directe de l'imprimante " +
                                                                                                    "pilotée directement en RS232 par l'interface.<br/>" +
                                                                                                    "Veuillez contacter votre distributeur - impossible de commander le tiroir-caisse",
                                                                                            "Mercator 32bits doesn't drive RS232 printers directly from OCX applications.<br/>" +
                                                                                                    "Please contact your distributor - Cash Drawer could not be opened",
                                                                                            "Mercator MSOFFICE 32bits wird die Drucker mit RS232 Anschluss nicht ansteuern." +
                                                                                                    "<br />Bitte wenden Sie sich an Ihren Lieferanten - Geldschublade kann nicht geöffnet werden."));
                        return null;
                    }
                    if (!System.IO.File.Exists(Globals.MainDirectory + "\\MSPOS_USB.dll"))
                    {
                        Dialogs.Stop("Mercator helper is not installed, cash-drawer cannot be run");
                        return null;
                    }
                    try
                    {
                        long drawerNumber = 0;
                        // An unparsable port value leaves the drawer number at 0; a zero handle
                        // from the DLL is reported as a drawer that is not ready.
                        long.TryParse(Globals.ParamPosMap["TIROIR_PORT"], out drawerNumber);
                        long drawerHandle = GetDrawerHandle(drawerNumber);
                        if (drawerHandle == 0)
                        {
                            Dialogs.Stop(String.Format("Cash Drawer #{0} not ready, or not installed", drawerNumber));
                            return null;
                        }
                        short toto = OpenDrawer(drawerHandle);
                        // The handle is released right after opening; the return codes of both
                        // calls are not checked.
                        short res = ReleaseDrawerHandle(drawerHandle);
                    }
                    catch (Exception exc)
                    {
                        Dialogs.Stop(exc.Message);
                        return null;
                    }
                }
                else
                {
                    // sinon, essaye de mener par les codes posdisplay
                    string stoptiroir = MercatorPos.Pos.Evaluate(Globals.ParamPosMap["TIROIR_PORT"]);
                    // An empty evaluated port, or a failed send, returns null before any trace is
                    // written.
                    if (string.IsNullOrEmpty(stoptiroir)) return null;

                    if (!MercatorPos.Pos.SendToPort(Globals.ParamPosMap["TIROIR_COMMAND"], stoptiroir, Globals.ParamPosMap["TIROIR_TIMEOUT"])) return null;
                }
            }

            string m_ident = null;
            // With tracing on, one row is inserted with a new identifier, today's date, the time
            // as HH:mm:ss in the invariant culture, the journal, the user id, the machine name and
            // the drawer number.
            if (Globals.ParamsMap["TRACE_Y0920160401"] == "1")
            {
                m_ident = Api.Ident();

                SqlCommand m_cmd = new SqlCommand(
                             @"insert into PO2_PYCT_PAYMENT_CASH_TRACE 
                                    (T_UID,
                                    T_DATE, T_HEURE, T_JOURNAL, 
                                    T_DOSSIER,  T_COMPUTER, T_CAISSE)
                                values
                                    (@UID,
                                    @t_date, @t_heure, @t_journal, 
                                    @t_dossier, @t_computer, @t_caisse)");
                try
                {
                    m_cmd.Parameters.AddWithValue("@UID", m_ident).SqlDbType = SqlDbType.Char;

                    SqlParameter o_t_date = m_cmd.Parameters.AddWithValue("@t_date", DateTime.Now.Date);
                    m_cmd.Parameters.AddWithValue("@t_heure", DateTime.Now.ToString("HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)).SqlDbType = SqlDbType.Char;

                    m_cmd.Parameters.AddWithValue("@t_journal", journal).SqlDbType = SqlDbType.Char;
                    m_cmd.Parameters.AddWithValue("@t_dossier", Globals.UserIdValue).SqlDbType = SqlDbType.Char;
                    m_cmd.Parameters.AddWithValue("@t_computer", System.Environment.MachineName).SqlDbType = SqlDbType.Char;
                    m_cmd.Parameters.AddWithValue("@t_caisse", tiroir);
                    // A failed insert returns null even though the drawer has already been opened.
                    if (!Api.SqlExec(Globals.RepDataValue, m_cmd))
                        return null;
                }
                finally
                {
                    if (m_cmd != null) ((IDisposable)m_cmd).Dispose();
                }
            }
            return m_ident;
        }
        #endregion

        #region IMovableControl

        /// <summary>
        /// Explicit interface members forward to the matching Control members, so both views share
        /// one state.
        /// </summary>
        string IMovableControl.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        bool IMovableControl.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        Control IMovableControl.Parent
        {
            get { return this.Parent; }
            set { this.Parent = value; }
        }

        bool IMovableControl.Focus()
        {
            return this.Focus();
        }

        #endregion

        #region Enumerations

        /// <summary>
        /// PreparePayment outcome: NotYetPrepared is the initial value, NoPayment means nothing to
        /// pay, Cancel means the installment dialog was cancelled, and Ok means payment may
        /// proceed.
        /// </summary>
        internal enum PrepareEnum
        {
            NoPayment,
            Cancel,
            Ok,
            NotYetPrepared
        }
        #endregion

    }
}

/*
 * Adapts a DevComponents double input into a form field bound by column name to a DataTable, whose
 * behaviour depends on the Source column name. Setting Source adds extras. C_TAXE1 gets a
 * statement button, FL_CONVERSION gets a rate-inversion button, tooltip and recalculation hooks,
 * and the limit and balance columns get a currency display format. The host form, stored in Form,
 * gets focus and leave notifications. Enter can jump to the next stop in the chain, and keystrokes
 * mark the value as edited until OnAfterRead clears the mark. Release undoes the bindings and the
 * per-source Leave hook.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

using System.Collections.Generic;

using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigObjects;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;


namespace RennoRio.MovableControls {
    /// <summary>
    /// Hidden from the designer and toolbox, so it is only created in code by forms that lay out
    /// movable controls.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("")]
    [System.ComponentModel.ToolboxItemAttribute(false)]
    public class MovableDoubleBox : DoubleInputReadOnlyPro,
        IMovableControlWithSource, IMovableControl,
        IMovableControlReadOnlyReadOnlyOri, IExecScript, IReleasableMovableControl, IMovableControlWithEnterStop
   {
        /// <summary>
        /// Column name used both for data binding and for choosing the per-source behaviour, so set
        /// it before MakeDataBindings.
        /// </summary>
        string _source = "";

        internal System.Windows.Forms.ToolTip toolTip;

        bool _execScript = false;
        internal RennoRio.Validators.ControlValidator _validator;
        int _xtype = 0;

        bool _readOnlyOri = false;
        /// <summary>
        /// Starts at -1 and is only stored and returned here.
        /// </summary>
        int niveau2Ori = -1;

        string dept2Ori = "";

        IFormForMovableControls _form;

        bool _userMode = false;

        /// <summary>
        /// Only stored and exposed through AfterDone here.
        /// </summary>
        internal bool afterDone = false;
        private List<MovableExpression> _expressionsToRefresh;
        private List<MovableInlineBrowser> _boundInlineBrowsers;

        bool _enterStop = false;
        RennoRio.MovableControls.Tools.EnterStopDescriptor _enterStopDescriptor = null;
        
        public MovableDoubleBox() {
            #region BackgroundStyle

            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

            // BeginInit/EndInit wrap these style changes so they apply as one batch; ShowUpDown
            // false hides the spin buttons.
            this.BackgroundStyle.Class = "TextBoxBorder";
            this.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ShowUpDown = false;

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

            #endregion BackgroundStyle
        }

            public string Source {
                get { return _source; }
                set {
                    _source = value;
                    // Handlers below are added each time a matching value is assigned.
                    if (_source == "C_TAXE1") {
                        this.ButtonCustom.Visible = true;
                        this.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
                        // Takes a copy of the embedded image into a new Bitmap so the stream and
                        // source image can be disposed right after.
                        using (Stream fileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Resources.show-table.png")) {
                            using (Image img = Image.FromStream(fileStream)) {
                                this.ButtonCustom.Image = new Bitmap(img);
                            }
                        }
                        this.ButtonCustomClick += new EventHandler(MovableDoubleBox_ButtonStatementClick);
                    }
                    else if (_source == "FL_CONVERSION") {
                        ButtonCustomClick += new EventHandler(MovableDoubleBox_ButtonConversionClick);
                        toolTip = new System.Windows.Forms.ToolTip();
                        toolTip.ShowAlways = true;

                        // ValueChanged keeps the tooltip current, and Validated recalculates the
                        // form's amounts once the entry is accepted.
                        ValueChanged += new EventHandler(MovableDoubleBox_ConversionValueChanged);
                        Validated += new EventHandler(MovableDoubleBox_ConversionValidated);
                    }
                    else if (_source == "C_LIMITE_DEBIT" || _source == "C_LIMITE_CREDIT" || _source == "C_SOLDE" ) {
                        // Puts "n2" at the front only when Globals.DEC_EURO is positive, then
                        // appends Api.Replicate("#", DEC_EURO).
                        DisplayFormat = "n" + (Globals.DEC_EURO > 0 ? "2" : "");
                        DisplayFormat += Api.Replicate("#", Globals.DEC_EURO);
                    }
                }
            }
                internal void updateToolTip() {
                    if (this.toolTip != null) {
                        // With the button hidden the tooltip is cleared rather than left showing a
                        // stale rate.
                        if (!this.ButtonCustom.Visible) {
                            toolTip.SetToolTip(this, null);
                            return;
                        }

                        // These two extracts are the same pair the conversion click swaps, so the
                        // tooltip always follows the current button text.
                        string devInv = Api.StrExtract(" " + this.ButtonCustom.Text, " ", " ");
                        string invDev = Api.StrExtract(this.ButtonCustom.Text + " ", " ", " ");

                        // Shows the rate both ways: for Value 0.8 the second line shows 1.25 in
                        // DisplayFormat; a value that rounds to zero at 10 decimals shows "n/a"
                        // instead of dividing by it.
                        toolTip.SetToolTip(this, String.Format("{0} = {1} {2}\r\n{2} = {3}", invDev, this.Value, devInv, (Math.Round(this.Value, 10) != 0 ? Api.Transform(1 / this.Value, DisplayFormat) : "n/a")));
                    }
                }

        public bool ExecScript {
            get { return _execScript; }
            set { _execScript = value; }
        }
        public RennoRio.Validators.ControlValidator Validator {
            get { return _validator; }
            set { _validator = value; }
        }
        public int Xtype { get { return _xtype; } set { _xtype = value; } }

        public bool ReadOnlyOri { get { return _readOnlyOri; } set { _readOnlyOri = value; } }
        public int Niveau2Ori  { get { return niveau2Ori; } set { niveau2Ori = value; } }

        public string Dept2Ori { get { return dept2Ori; } set { dept2Ori = value; } }

        public IFormForMovableControls Form {
            get { return _form; }
            set { _form = value; }
        }

        public bool UserMode {
            get { return _userMode; }
            set { _userMode = value; }
        }
        public bool AfterDone {
            get { return afterDone; }
            set { afterDone = value; }
        }
        public List<MovableExpression> ExpressionsToRefresh {
            get { return _expressionsToRefresh; }
            set { _expressionsToRefresh = value; }
        }
        public List<MovableInlineBrowser> BoundInlineBrowsers {
            get { return _boundInlineBrowsers; }
            set { _boundInlineBrowsers = value; }
        }
        public bool EnterStop {
            get { return _enterStop; }
            set { _enterStop = value; }
        }
        public RennoRio.MovableControls.Tools.EnterStopDescriptor EnterStopDescriptor {
            get { return _enterStopDescriptor; }
            set { _enterStopDescriptor = value; }
        }

        /// <summary>
        /// Always true; there is no setter.
        /// </summary>
        public bool DoNotUpdateAmbientProperties { get { return true; } }

        /// <summary>
        /// Set by keystrokes and cleared in OnAfterRead, so it marks user edits since the last
        /// record load.
        /// </summary>
        internal bool modifForValidator = false;

        #region Overriden methods

        /// <summary>
        /// Creates data bindings for this control
        /// </summary>
        /// <param name="dataSource">Datasource for data binding</param>
        /// <param name="updateMode">DataSourceUpdateMode</param>
        public void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode) {
            // Binds Value to the column named by Source without formatting; an empty or unknown
            // Source makes the binding fail.
            Binding binding = this.DataBindings.Add("Value", dataSource, this.Source, false, updateMode);
        }
        protected override void OnEnter(EventArgs e) {
            base.OnEnter(e);
            // Re-applies the validation highlight on entry, with ReadOnly passed in, before the
            // touch keyboard is requested.
            _Divers.ApplyValidationHighlight(this, _form, ReadOnly);
            MovableStatic.ShowTouchKeyboard(this);
        }
        protected override void OnLeave(EventArgs e) {
            base.OnLeave(e);
            // Expects Form to be set: the highlight is cleared first, then the form is told the
            // control was left.
            this._form.Highlighter.SetHighlightColor(this, DevComponents.DotNetBar.Validator.eHighlightColor.None);
            this._form.AfterLeaveControl(this);
        }
        protected override void OnKeyDown(KeyEventArgs e) {
            base.OnKeyDown(e);
            // Any key except Alt combinations and a lone Shift press counts as an edit.
            if (!e.Alt && !(e.Shift && e.KeyCode == Keys.ShiftKey)) modifForValidator = true;
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            if (this.EnterStopDescriptor != null) {
                if (this.Form == null || !(this.Form is SigForm) || !((SigForm)this.Form).FilterButton.Visible) {
                    // 0x100 is WM_KEYDOWN; Enter jumps to the next stop only when the form is not
                    // a SigForm with a visible filter button, and if FocusNextEnterStop returns
                    // false the key goes on to normal handling.
                    if (msg.Msg == 0x100 && keyData == Keys.Enter) {
                        if (this.EnterStopDescriptor.FocusNextEnterStop())
                            return true;
                    }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);

        }

        #endregion Overriden methods

        #region Events

            #region AfterRead
                /// Delegate for AfterRead event
                [Category("Torlevik"), Browsable(true),
                 Description("After reading current record value")]
                public event AfterReadHandler AfterRead;
                public delegate void AfterReadHandler(object sender, EventArgs e);
                /// <summary>
                /// Call this after read
                /// </summary>
                /// <param name="e">Event arguments</param>
                public virtual void OnAfterRead(EventArgs e) {
                    // Cleared before subscribers run, so a freshly loaded record starts as
                    // unedited.
                    this.modifForValidator = false;

                    if (_source == "C_TAXE1") {
                        // Requires Form.DataSource to have at least one row; the statement button
                        // works only when that row's TVA0 is not blank.
                        this.ButtonCustom.Enabled = (Form.DataSource.Rows[0]["TVA0"].ToString().Trim() != ""); 
                    }

                    if (AfterRead != null) {
                        AfterRead(this, e);
                    }

                }
            #endregion AfterRead
            #region BeforeWrite
                /// Delegate for BeforeWrite event
                [Browsable(true), Category("Torlevik"),
                 Description("Before writing current record value")]
                public event BeforeWriteHandler BeforeWrite;
                public delegate void BeforeWriteHandler(object sender, EventArgs e);
                /// <summary>
                /// Call this before write
                /// </summary>
                /// <param name="e">Event arguments</param>
                public virtual void OnBeforeWrite(EventArgs e) {
                    if (BeforeWrite != null) {
                        BeforeWrite(this, e);
                    }
                }
            #endregion BeforeWrite
            #region AfterWrite
                /// Delegate for AfterWrite event
                [Category("Torlevik"), Browsable(true),
                 Description("After writing current record value")]
                public event AfterWriteHandler AfterWrite;
                public delegate void AfterWriteHandler(object sender, EventArgs e);
                /// <summary>
                /// Call this after write
                /// </summary>
                /// <param name="e">Event arguments</param>
                public virtual void OnAfterWrite(EventArgs e) {
                    if (AfterWrite != null) {
                        AfterWrite(this, e);
                    }
                }
            #endregion AfterWrite

        #endregion Events

        #region IMovableControl ne member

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

        #endregion IMovableControl ne member
        #region IMovableControlReadOnlyReadOnlyOri ne member

        bool IMovableControlReadOnlyReadOnlyOri.ReadOnly {
            get { return this.ReadOnly; }
            set { this.ReadOnly = value; }
        }

        #endregion IMovableControlReadOnlyReadOnlyOri ne member

        #region IReleasable ne member

        /// <summary>
        /// Clears data bindings, then removes the VatAmount Leave handler for the three source
        /// columns; removing a handler that is not attached has no effect.
        /// </summary>
        public void Release() {
            this.DataBindings.Clear();

            switch (Source) {
                case "Y_PORT":
                case "Y_DEBOURS":
                case "L_PORT":
                    this.Leave -= RennoRio.Forms.Sig.SigObjects.VatAmount.HandleSourceChanged;
                    break;
            }
        }

        #endregion IReleasable ne member

        private void MovableDoubleBox_ButtonStatementClick(object sender, EventArgs e) {
            // Casts assume Form is a SigForm whose Sig is a SigCli; any other form throws
            // InvalidCastException.
            RennoRio.Sig.SigCli sig = (RennoRio.Sig.SigCli)((SigForm)Form).Sig;
            sig.RunStatement(Form);
        }

        #region Conversion

        /// <summary>
        /// Flips the rate direction on booking and billing forms; other form types are left
        /// untouched.
        /// </summary>
        private void MovableDoubleBox_ButtonConversionClick(object sender, EventArgs e) {
            if (_form is RennoRio.Forms.Booking.BookingForm) {
                RennoRio.Forms.Booking.BookingForm sig = (RennoRio.Forms.Booking.BookingForm)_form;
                // Sets the engine's converInv field to the negation of its ConverInv property.
                sig.BookingEngine.converInv = !sig.BookingEngine.ConverInv;

                // Rebuilds the button text from the two extracts updateToolTip reads, in the
                // opposite order.
                ButtonCustom.Text = Api.StrExtract(ButtonCustom.Text + " ", " ", " ") + " " + Api.StrExtract(" " + ButtonCustom.Text, " ", " ");

                // A rate of 0.8 becomes 1.25; a rate that rounds to zero at 10 decimals is left as
                // it is.
                if (Math.Round(this.Value, 10) != 0) this.Value = 1 / this.Value;

                // Line rows are inverted too, but only when the engine's line field list has
                // FL_CONVERSION, skipping rows whose rate rounds to zero.
                if (Globals.EngineCpta.FieldListLignes.ContainsKey("FL_CONVERSION")) {
                    foreach (DataRow row in sig.BookingEngine.LIGNES_C.Rows) {
                        double selValue = Convert.ToDouble(row["FL_CONVERSION"]);
                        if (Math.Round(selValue, 10) != 0) row["FL_CONVERSION"] = 1 / selValue;
                    }
                }
                
                updateToolTip();

                // EndCurrentEdit pushes the inverted Value into the data source before
                // UpdateAmounts recalculates, so the totals use the new rate.
                sig.BindingContext[sig.DataSource].EndCurrentEdit();
                Boolean b = sig.BookingEngine.UpdateAmounts();
            }
            else if (_form is RennoRio.Forms.Billing.BillingForm) {
                RennoRio.Forms.Billing.BillingForm sig = (RennoRio.Forms.Billing.BillingForm)_form;
                sig.BillingEngine.IsSimplified = !sig.BillingEngine.ConverInv;

                ButtonCustom.Text = Api.StrExtract(ButtonCustom.Text + " ", " ", " ") + " " + Api.StrExtract(" " + ButtonCustom.Text, " ", " ");

                // Same zero guard as the booking branch; no line rows are touched here.
                if (Math.Round(this.Value, 10) != 0) this.Value = 1 / this.Value;

                updateToolTip();
                
                sig.BindingContext[sig.DataSource].EndCurrentEdit();
                Boolean b = sig.BillingEngine.UpdateAmounts();
            }
        }
        /// <summary>
        /// Runs on every value change, including the inversion made by the button.
        /// </summary>
        private void MovableDoubleBox_ConversionValueChanged(object sender, EventArgs e) {
            updateToolTip();
        }
        private void MovableDoubleBox_ConversionValidated(object sender, EventArgs e) {
            // Recalculates through whichever engine the host form has; other form types are
            // ignored.
            if (_form is RennoRio.Forms.Booking.BookingForm) {
                RennoRio.Forms.Booking.BookingForm sig = (RennoRio.Forms.Booking.BookingForm)_form;

                Boolean b = sig.BookingEngine.UpdateAmounts();
            }
            else if (_form is RennoRio.Forms.Billing.BillingForm) {
                RennoRio.Forms.Billing.BillingForm sig = (RennoRio.Forms.Billing.BillingForm)_form;

                Boolean b = sig.BillingEngine.UpdateAmounts();
            }
        }

        #endregion Conversion
    }
}

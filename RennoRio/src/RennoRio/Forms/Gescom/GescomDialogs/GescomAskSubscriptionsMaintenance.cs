/*
 * Collects the settings for a batch operation on subscriptions of one document kind and hands them
 * back as a single result object. The constructor builds a localized title, creates the controls
 * and fills the document type combo. The Load handler matches the panel's colour and passes the
 * dialog to an optional customizer. On OK, the click handler validates the selections in a fixed
 * order, reads either the month or the week boxes according to the period kind, stores everything
 * in Result and closes with an OK result. Public properties expose the panel's controls to outside
 * code, and the nested class holds the values read at that moment.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    /// <summary>
    /// Adds a panel of subscription-specific controls below the inherited selection controls, and
    /// reuses the inherited sequence tree, where clause builder and sequence table when OK is
    /// clicked.
    /// </summary>
    public class GescomAskSubscriptionsMaintenance : GescomAskAutomaticProcedures
    {
        /// <summary>
        /// Internal, so only code in the same assembly reads it; it holds null on a freshly built
        /// dialog.
        /// </summary>
        internal GescomAskSubscriptionsMaintenanceRet Result;
        /// <summary>
        /// Set once in the constructor and returned by TypeVA; the same value is also passed to the
        /// base constructor, the title helper and LoadVatTypes.
        /// </summary>
        private RennoRio.Engine.Gescom.Billing.TypeVAEnum _typeVA;

        /// <summary>
        /// Monthly corresponds to period kind 1 in the period combo; every other value maps to
        /// Weekly.
        /// </summary>
        public enum SubscriptionsPeriodTypes
        {
            /// <summary>
            /// With no explicit values, Monthly is 0 and Weekly is 1, so these do not match the
            /// combo's period kind values: combo value 1 becomes Monthly (0) here.
            /// </summary>
            Monthly,
            Weekly
        }

        /// <summary>
        /// The title is computed by a static helper because it has to be passed to the base
        /// constructor before this instance exists.
        /// </summary>
        public GescomAskSubscriptionsMaintenance(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA)
                : base(typeVA, DocumentTitle(typeVA), 6, 0)
        {
            _typeVA = typeVA;
            // Text is cleared after InitializeComponent, which sets the form's Text to its class
            // name. The panel only exists after that call, so the document types are loaded
            // afterwards.
            this.InitializeComponent();
            this.Text = "";
            _gescomAskSubscriptionsMaintenancePanel.LoadVatTypes(typeVA);
        }

        /// <summary>
        /// These properties expose the panel's controls under stable names so that code working on
        /// the dialog as a whole, such as the load customizer, can reach them.
        /// </summary>
        public RennoRio._BaseClasses.ComboBoxExReadOnly ComboTypeDest
        {
            get
            {
                // Its selected value is converted to int and becomes DocumentType in the result.
                return _gescomAskSubscriptionsMaintenancePanel.comboVatType;
            }
        }

        public RennoRio._BaseClasses.ComboBoxExReadOnly ComboLabelPer
        {
            get
            {
                // A selected value of 1 makes OK read the month boxes; any other value makes it
                // read the week boxes.
                return _gescomAskSubscriptionsMaintenancePanel.comboPeriodKind;
            }
        }

        public RennoRio._BaseClasses.MonthYearTextBox MonthYearTextBox
        {
            get
            {
                // Read as PeriodStart only when the period kind value is 1.
                return _gescomAskSubscriptionsMaintenancePanel.monthPeriod1;
            }
        }

        public RennoRio._BaseClasses.MonthYearTextBox MonthYearTextBox2
        {
            get
            {
                // Read as PeriodEnd only when the period kind value is 1.
                return _gescomAskSubscriptionsMaintenancePanel.monthPeriod2;
            }
        }

        public RennoRio._BaseClasses.WeekYearTextBox WeekYearTextBox
        {
            get
            {
                // Read as PeriodStart when the period kind value is anything other than 1.
                return _gescomAskSubscriptionsMaintenancePanel.weekPeriod1;
            }
        }

        public RennoRio._BaseClasses.WeekYearTextBox WeekYearTextBox2
        {
            get
            {
                // Read as PeriodEnd when the period kind value is anything other than 1.
                return _gescomAskSubscriptionsMaintenancePanel.weekPeriod2;
            }
        }

        public RennoRio._BaseClasses.BindableCheckBox CheckBoxChangePrices
        {
            get
            {
                // Its Checked state becomes ChangePrices and is one of the three flags, at least
                // one of which must be set for OK to proceed.
                return _gescomAskSubscriptionsMaintenancePanel.ValueToggleCheckBox;
            }
        }

        public RennoRio._BaseClasses.DoubleInputReadOnlyPro DoubleInputIndex
        {
            get
            {
                // Its value becomes Index in the result.
                return _gescomAskSubscriptionsMaintenancePanel.DoubleValueInput;
            }
        }

        public RennoRio._BaseClasses.BindableCheckBox CheckBoxFromRecord
        {
            get
            {
                // Its Checked state becomes FromRecord in the result.
                return _gescomAskSubscriptionsMaintenancePanel.DependentCheckBox;
            }
        }

        public RennoRio._BaseClasses.BindableCheckBox CheckBoxRenew
        {
            get
            {
                // Its Checked state becomes Renew and is one of the three flags OK requires.
                return _gescomAskSubscriptionsMaintenancePanel.IntegerToggleCheckBox;
            }
        }

        public RennoRio._BaseClasses.BindableCheckBox CheckBoxReapplyDescription
        {
            get
            {
                // Its Checked state becomes ReapplyDescription and is one of the three flags OK
                // requires.
                return _gescomAskSubscriptionsMaintenancePanel.OptionCheckBox;
            }
        }

        public RennoRio._BaseClasses.IntegerInputReadOnlyPro IntegerInputPeriods
        {
            get
            {
                // Its value becomes RenewPeriods in the result.
                return _gescomAskSubscriptionsMaintenancePanel.IntegerValueInput;
            }
        }

        public Engine.Gescom.Billing.TypeVAEnum TypeVA
        {
            get
            {
                // Returns the constructor argument; nothing in this class changes it afterwards.
                return _typeVA;
            }
        }

        /// <summary>
        /// Sales (V) and the other document kind get different titles. Each is chosen among three
        /// language variants according to Globals.Langue.
        /// </summary>
        private static string DocumentTitle(Engine.Gescom.Billing.TypeVAEnum typeVA)
        {
            // Only Sale takes the first set of strings; every other TypeVAEnum value falls through
            // to the second set.
            if (typeVA == Engine.Gescom.Billing.TypeVAEnum.Sale)
                return _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(699475), StringTable.StringPool.GetString(699564), StringTable.StringPool.GetString(699631));
            return _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(699702), StringTable.StringPool.GetString(699791), StringTable.StringPool.GetString(699868));
        }

        /// <summary>
        /// The panel takes the form's background colour so it blends in. The customizer runs last,
        /// so it sees fully initialised controls and can override any of them.
        /// </summary>
        private void GescomAskSubscriptionsMaintenance_Load(object sender, EventArgs e)
        {
            _gescomAskSubscriptionsMaintenancePanel.BackColor = this.BackColor;
            // The customizer is optional. It is only called when it implements the dialog load
            // interface.
            if (Globals.MainInstance.Customizer != null &&
                Globals.MainInstance.Customizer is RennoRio.ICustomizers.IDialogLoadCustomizer)
            {
                // The cast follows the is test on the same object, so it does not throw.
                RennoRio.ICustomizers.IDialogLoadCustomizer customizer = (RennoRio.ICustomizers.IDialogLoadCustomizer)Globals.MainInstance.Customizer;
                customizer.DialogLoadCustomize(this);
            }

        }

        /// <summary>
        /// Validation stops at the first failure, focuses that control and leaves Result unchanged.
        /// For example, with all three action boxes unchecked the click returns before the where
        /// clause is even built.
        /// </summary>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // With none of the three actions (change prices, reapply description, renew) checked
            // there is nothing to do, so the click is ignored and the dialog stays open without
            // any message.
            if (!_gescomAskSubscriptionsMaintenancePanel.ValueToggleCheckBox.Checked &&
                !_gescomAskSubscriptionsMaintenancePanel.OptionCheckBox.Checked &&
                 !_gescomAskSubscriptionsMaintenancePanel.IntegerToggleCheckBox.Checked) return;

            // A null where clause means the sequence and range selection is incomplete. Focus goes
            // back to the origin sequence tree because it is checked first and is the first field
            // to correct.
            String whereClause = getWhereClause();

            if (whereClause == null)
            {
                _Divers.FocusError(OrigSequenceTree);
                return;
            }
            // Both combos must have a selection before a result is built, because their values are
            // converted to int below and Convert.ToInt32 on a missing selection would not give a
            // usable document type or period kind.
            if (_gescomAskSubscriptionsMaintenancePanel.comboVatType.SelectedValue == null)
            {
                _Divers.FocusError(_gescomAskSubscriptionsMaintenancePanel.comboVatType);
                return;
            }
            if (_gescomAskSubscriptionsMaintenancePanel.comboPeriodKind.SelectedValue == null)
            {
                _Divers.FocusError(_gescomAskSubscriptionsMaintenancePanel.comboPeriodKind);
                return;
            }

            // Finds the sequence row whose Ref matches the selection. UnquoteSql prepares the
            // value for the quoted filter string. Indexing [0] relies on the selected value being
            // present in dt_sequenc.
            DataRow originRow = dt_sequenc.Select("Ref = '" + MercatorApi.Api.UnquoteSql(OrigSequenceTree.SelectedValue.ToString()) + "'")[0];

            // The period kind value 1 means monthly; any other value is treated as weekly. Only
            // the text boxes matching the chosen kind are read, so the other pair's contents never
            // reach the result.
            if (Convert.ToInt32(_gescomAskSubscriptionsMaintenancePanel.comboPeriodKind.SelectedValue) == 1)
                Result = new GescomAskSubscriptionsMaintenanceRet(originRow, whereClause, Convert.ToInt32(_gescomAskSubscriptionsMaintenancePanel.comboVatType.SelectedValue), SubscriptionsPeriodTypes.Monthly,
                                                                _gescomAskSubscriptionsMaintenancePanel.monthPeriod1.Value, _gescomAskSubscriptionsMaintenancePanel.monthPeriod2.Value, _gescomAskSubscriptionsMaintenancePanel.ValueToggleCheckBox.Checked,
                                                                _gescomAskSubscriptionsMaintenancePanel.DoubleValueInput.Value, _gescomAskSubscriptionsMaintenancePanel.DependentCheckBox.Checked, _gescomAskSubscriptionsMaintenancePanel.OptionCheckBox.Checked,
                                                                _gescomAskSubscriptionsMaintenancePanel.IntegerToggleCheckBox.Checked, _gescomAskSubscriptionsMaintenancePanel.IntegerValueInput.Value);
            else
                Result = new GescomAskSubscriptionsMaintenanceRet(originRow, whereClause, Convert.ToInt32(_gescomAskSubscriptionsMaintenancePanel.comboVatType.SelectedValue), SubscriptionsPeriodTypes.Weekly,
                                                                _gescomAskSubscriptionsMaintenancePanel.weekPeriod1.Value, _gescomAskSubscriptionsMaintenancePanel.weekPeriod2.Value, _gescomAskSubscriptionsMaintenancePanel.ValueToggleCheckBox.Checked,
                                                                _gescomAskSubscriptionsMaintenancePanel.DoubleValueInput.Value, _gescomAskSubscriptionsMaintenancePanel.DependentCheckBox.Checked, _gescomAskSubscriptionsMaintenancePanel.OptionCheckBox.Checked,
                                                                _gescomAskSubscriptionsMaintenancePanel.IntegerToggleCheckBox.Checked, _gescomAskSubscriptionsMaintenancePanel.IntegerValueInput.Value);

            // Setting DialogResult closes the modal dialog. Result is only assigned on this path,
            // so callers should read it only after an OK result.
            this.DialogResult = DialogResult.OK;
            return;
        }

        /// <summary>
        /// Disposes the designer components container when it exists, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created at the start of InitializeComponent. The constructor's LoadVatTypes call, the
        /// property getters and both handlers all depend on that having happened.
        /// </summary>
        private GescomAskSubscriptionsMaintenancePanel _gescomAskSubscriptionsMaintenancePanel;

        /// <summary>
        /// Configures controls inherited from the base dialog along with the new panel. The
        /// BeginInit/EndInit pairs and SuspendLayout/ResumeLayout(false) hold back initialization
        /// and layout until all properties are set. It also wires ButtonOk.Click and Load, so
        /// neither handler runs unless this method has run. The destination sequence tree and its
        /// label are hidden and placed at negative x, outside the client area. Each
        /// SetChildIndex(..., 0) moves a control to the front. The last one called, buttonMaximise,
        /// therefore ends at index 0, and the panel ends behind every control moved after it.
        /// </summary>
        private void InitializeComponent()
        {
            this._gescomAskSubscriptionsMaintenancePanel = new GescomAskSubscriptionsMaintenancePanel();
            ((System.ComponentModel.ISupportInitialize)(this.DateEndPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateStartPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMaxInput)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Location = new System.Drawing.Point(246, 553);
            // 
            // ButtonOk
            // 
            this.ButtonOk.Location = new System.Drawing.Point(163, 553);
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // DateEndPicker
            // 
            this.DateEndPicker.BackgroundStyle.Class = "TextBoxBorder";
            this.DateEndPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.DateEndPicker.ButtonDropDown.Visible = true;
            // 
            // 
            // 
            this.DateEndPicker.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.DateEndPicker.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateEndPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateEndPicker.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateEndPicker.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateEndPicker.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            // 
            // DateStartPicker
            // 
            this.DateStartPicker.BackgroundStyle.Class = "TextBoxBorder";
            this.DateStartPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.DateStartPicker.ButtonDropDown.Visible = true;
            // 
            // 
            // 
            this.DateStartPicker.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.DateStartPicker.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateStartPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateStartPicker.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateStartPicker.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateStartPicker.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            // 
            // DocMinInput
            // 
            this.DocMinInput.Border.Class = "TextBoxBorder";
            this.DocMinInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // DocMaxInput
            // 
            this.DocMaxInput.Border.Class = "TextBoxBorder";
            this.DocMaxInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // textBoxTiers
            // 
            this.textBoxTiers.Border.Class = "TextBoxBorder";
            this.textBoxTiers.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // buttonMaximise
            // 
            this.buttonMaximise.Location = new System.Drawing.Point(446, 545);
            // 
            // OrigSequenceTree
            // 
            this.OrigSequenceTree.BackgroundStyle.Class = "TextBoxBorder";
            this.OrigSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.OrigSequenceTree.ButtonDropDown.Visible = true;
            // 
            // DestSequenceTree
            // 
            this.DestSequenceTree.BackgroundStyle.Class = "TextBoxBorder";
            this.DestSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.DestSequenceTree.ButtonDropDown.Visible = true;
            this.DestSequenceTree.Location = new System.Drawing.Point(-207, 553);
            this.DestSequenceTree.Visible = false;
            // 
            // labelSequencDest
            // 
            this.labelSequencDest.BackgroundStyle.Class = "";
            this.labelSequencDest.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelSequencDest.Location = new System.Drawing.Point(-53, 567);
            this.labelSequencDest.Visible = false;
            // 
            // _gescomAskSubscriptionsMaintenancePanel
            // 
            this._gescomAskSubscriptionsMaintenancePanel.Location = new System.Drawing.Point(55, 339);
            this._gescomAskSubscriptionsMaintenancePanel.Name = "_gescomAskSubscriptionsMaintenancePanel";
            this._gescomAskSubscriptionsMaintenancePanel.Size = new System.Drawing.Size(369, 201);
            this._gescomAskSubscriptionsMaintenancePanel.TabIndex = 12;
            // 
            // GescomAskSubscriptionsMaintenance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 589);
            this.Controls.Add(this._gescomAskSubscriptionsMaintenancePanel);
            this.DoubleBuffered = true;
            this.Name = "GescomAskSubscriptionsMaintenance";
            this.Text = "GescomAskSubscriptionsMaintenance";
            this.Load += new System.EventHandler(this.GescomAskSubscriptionsMaintenance_Load);
            this.Controls.SetChildIndex(this.labelSequencDest, 0);
            this.Controls.SetChildIndex(this.DestSequenceTree, 0);
            this.Controls.SetChildIndex(this._gescomAskSubscriptionsMaintenancePanel, 0);
            this.Controls.SetChildIndex(this.OrigSequenceTree, 0);
            this.Controls.SetChildIndex(this.ButtonOk, 0);
            this.Controls.SetChildIndex(this.ButtonCancel, 0);
            this.Controls.SetChildIndex(this.DateStartPicker, 0);
            this.Controls.SetChildIndex(this.DateEndPicker, 0);
            this.Controls.SetChildIndex(this.DocMinInput, 0);
            this.Controls.SetChildIndex(this.DocMaxInput, 0);
            this.Controls.SetChildIndex(this.textBoxTiers, 0);
            this.Controls.SetChildIndex(this.buttonMaximise, 0);
            ((System.ComponentModel.ISupportInitialize)(this.DateEndPicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateStartPicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMaxInput)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Immutable snapshot of the dialog's choices. Values are copied once at OK time, so later
        /// edits to the controls do not change it.
        /// </summary>
        public class GescomAskSubscriptionsMaintenanceRet
        {
            /// <summary>
            /// Holds a reference to the row found in dt_sequenc rather than a copy, so later
            /// changes to that row show through SequencOrig.
            /// </summary>
            private DataRow _sequencOrig;
            /// <summary>
            /// Holds whatever getWhereClause returned; the OK handler never passes null here
            /// because it returns earlier on a null clause.
            /// </summary>
            internal string whereClauseText;
            /// <summary>
            /// The comboVatType selected value after Convert.ToInt32.
            /// </summary>
            private int _documentType;
            /// <summary>
            /// Monthly when the period kind combo value was 1, otherwise Weekly.
            /// </summary>
            private SubscriptionsPeriodTypes _periodType;
            /// <summary>
            /// Period bounds are kept as the text values of the month or week boxes. How to read
            /// them depends on PeriodType.
            /// </summary>
            private string _periodStart;
            private string _periodEnd;
            /// <summary>
            /// When built by the OK handler, at least one of _changePrices, _reapplyDescription and
            /// _renew is true, since the handler returns earlier when all three boxes are
            /// unchecked.
            /// </summary>
            private bool _changePrices;
            /// <summary>
            /// Index, FromRecord and RenewPeriods are stored whatever the state of their
            /// checkboxes. Callers should consult ChangePrices and Renew before using them.
            /// </summary>
            private double _index;
            private bool _fromRecord;
            private bool _reapplyDescription;
            private bool _renew;
            private int _renewPeriods;

            /// <summary>
            /// Arguments are positional and several adjacent bools share a type, so the order must
            /// match the OK handler's calls exactly: changePrices, index, fromRecord,
            /// reapplyDescription, renew, renewPeriods.
            /// </summary>
            public GescomAskSubscriptionsMaintenanceRet(DataRow sequencOrig, string whereClause, int documentType, SubscriptionsPeriodTypes periodType, string periodStart, string periodEnd, bool changePrices, double index, bool fromRecord, bool reapplyDescription, bool renew, int renewPeriods)
            {
                _sequencOrig = sequencOrig;
                whereClauseText = whereClause;
                _documentType = documentType;
                _periodType = periodType;
                _periodStart = periodStart;
                _periodEnd = periodEnd;
                _changePrices = changePrices;
                _index = index;
                _fromRecord = fromRecord;
                _reapplyDescription = reapplyDescription;
                _renew = renew;
                _renewPeriods = renewPeriods;
            }

            /// <summary>
            /// Every property below is get-only and returns its stored field unchanged.
            /// </summary>
            public DataRow SequencOrig
            {
                get
                {
                    return _sequencOrig;
                }
            }

            public string WhereClause
            {
                get
                {
                    return whereClauseText;
                }
            }

            public int DocumentType
            {
                get
                {
                    return _documentType;
                }
            }

            public SubscriptionsPeriodTypes PeriodType
            {
                get
                {
                    return _periodType;
                }
            }

            public string PeriodStart
            {
                get
                {
                    return _periodStart;
                }
            }

            public string PeriodEnd
            {
                get
                {
                    return _periodEnd;
                }
            }

            public bool ChangePrices
            {
                get
                {
                    return _changePrices;
                }
            }

            public double Index
            {
                get
                {
                    return _index;
                }
            }

            public bool FromRecord
            {
                get
                {
                    return _fromRecord;
                }
            }

            public bool ReapplyDescription
            {
                get
                {
                    return _reapplyDescription;
                }
            }

            public bool Renew
            {
                get
                {
                    return _renew;
                }
            }

            public int RenewPeriods
            {
                get
                {
                    return _renewPeriods;
                }
            }
        }
    }
}

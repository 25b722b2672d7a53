/*
 * Collects the options for a purchase preparation on top of GescomAskAutomaticProcedures, adding a
 * panel of four check boxes and a quantity input. The destination sequence drives the origin list:
 * a destination whose groupOperatorEnum lists sequence ids widens the origin choices to those ids
 * plus the default origin sequence, and a destination without a group restores the default alone.
 * On OK the where clause and both selections are checked, then the matching dt_sequenc rows and
 * the panel values are packed into result. Callers should read result only after the dialog
 * returns OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


using RennoRio._BaseClasses;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    public class GescomAskPreparationsOrdering : GescomAskAutomaticProcedures
    {

        /// <summary>
        /// Stays null until buttonOk_Click passes every check, so a cancelled dialog leaves it
        /// null.
        /// </summary>
        internal GescomAskPreparationsOrderingRet result;

        /// <summary>
        /// True while the origin list shows a widened group filter; the else branch of
        /// DestSequenceTree_SelectedValueChanged uses it to reset the list once, not on every
        /// ungrouped destination.
        /// </summary>
        private bool flag_first_nav = false;

        /// <summary>
        /// InitializeComponent never assigns this container, so Dispose finds it null and only
        /// calls the base Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Created in InitializeComponent; the public properties below and buttonOk_Click read its
        /// controls by corner.
        /// </summary>
        private GescomAskPreparationsOrderingPanel panelCheck1;

        /// <summary>
        /// Static because it is evaluated as a base constructor argument before the instance
        /// exists; typeVA is ignored and only Globals.Langue picks the French or English title.
        /// </summary>
        private static string getTitle(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA)
        {
            return _Divers.Iif_langue(Globals.Langue, "Préparation des achats", "Buy preparation", "");
        }

        /// <summary>
        /// InitializeComponent assigns Text from the string pool, so clearing Text must come after
        /// that call or it would be overwritten.
        /// </summary>
        public GescomAskPreparationsOrdering(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA)
            : base(typeVA, getTitle(typeVA), 4, 3)
        {
            InitializeComponent();
            Text = "";
        }

        private void GescomAskOrdering_Load(object sender, EventArgs e)
        {
            // Copies the form's background colour onto the panel so it matches the dialog.
            panelCheck1.BackColor = BackColor;

            labelSequencDest.Text = _Divers.Iif_langue(Globals.Langue, "Trier les lignes suivant l'ordre", "Sort lines by order ", "");

            // The customizer runs last in Load so it sees the final label text and panel colour
            // and can override them.
            if (Globals.MainInstance.Customizer is RennoRio.ICustomizers.IDialogLoadCustomizer)
            {
                ((RennoRio.ICustomizers.IDialogLoadCustomizer)Globals.MainInstance.Customizer).DialogLoadCustomize(this);
            }

        }

        /// <summary>
        /// These properties expose the panel controls by purpose, so callers need not know which
        /// corner holds which option.
        /// </summary>
        public RennoRio._BaseClasses.DoubleInputReadOnlyPro DoubleInputMinimum
        {
            get
            {
                // Returns the live control rather than its value, so a caller can preset the
                // quantity before showing the dialog and buttonOk_Click reads what is in the
                // control at that moment.
                return panelCheck1.QuantityInput;
            }
        }

        public RennoRio._BaseClasses.BindableCheckBox CheckBoxWithoutQZero
        {
            get
            {
                return panelCheck1.CheckBoxBottomRight;
            }
        }

        public RennoRio._BaseClasses.BindableCheckBox CheckBoxInvoiceAccounts
        {
            get
            {
                return panelCheck1.CheckBoxBottomLeft;
            }
        }

        public RennoRio._BaseClasses.BindableCheckBox CheckBoxGroupSupplier
        {
            get
            {
                return panelCheck1.CheckBoxTopRight;
            }
        }

        public RennoRio._BaseClasses.BindableCheckBox CheckBoxGroupLines
        {
            get
            {
                return panelCheck1.CheckBoxTopLeft;
            }
        }

        /// <summary>
        /// Runs on every destination change and rebuilds the origin list's DataSource from
        /// dt_sequenc using the destination's group. The widened filter lists the default origin
        /// sequence first, then each group id.
        /// </summary>
        private void DestSequenceTree_SelectedValueChanged(object sender, EventArgs e)
        {
            string groupe = null;

            // A null SelectedValue leaves groupe null and takes the reset path, the same as a
            // destination without a group.
            if (DestSequenceTree.SelectedValue != null)
            {
                // Only the first row with a matching id_Number is read; if none match, groupe
                // stays null and the origin list falls back to the single default sequence below.
                DataRow[] rows = dt_sequenc.Select(String.Format("id_Number={0}", MercatorApi.Api.UnquoteSql(DestSequenceTree.SelectedValue.ToString())));

                if (rows.Length > 0)
                {
                    groupe = rows[0]["groupOperatorEnum"].ToString();
                }
            }

            if (!string.IsNullOrEmpty(groupe))
            {
                // groupOperatorEnum holds slash-separated sequence ids, e.g. "12/15/" gives two
                // ids, 12 and 15; empty parts from leading, trailing or doubled slashes are
                // dropped.
                string[] groupeItems = groupe.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                string[] items = groupeItems;

                StringBuilder buf = new StringBuilder();

                // A value made only of slashes yields no ids, so the filter matches id -1 and the
                // origin list ends up empty.
                if (items.Length == 0)
                {
                    buf.Append(" id_Number=-1 ");
                }
                else
                {
                    // The default origin sequence always stays selectable; with ids 12 and 15 the
                    // filter reads " id_Number=<orig> OR  id_Number=12 OR  id_Number=15 ".
                    buf.AppendFormat(" id_Number={0} OR ", _typeSequencOrig);

                    for (int i = 0; i < items.Length; i++)
                    {
                        if (i > 0)
                        {
                            buf.Append(" OR ");
                        }

                        // Each id is unquoted and trimmed, so "12/ 15" yields the terms
                        // id_Number=12 and id_Number=15.
                        buf.AppendFormat(" id_Number={0}", MercatorApi.Api.UnquoteSql(items[i]).Trim());
                    }

                    buf.Append(" ");
                }

                OrigSequenceTree.DataSource = MercatorApi.Api.DataTableFilter(dt_sequenc, buf.ToString());

                // Records that the origin list was widened, so a later destination without a group
                // restores the single-sequence filter only once.
                flag_first_nav = true;

                // Column widths are set again after each DataSource change; the second column
                // takes what remains of the control width after the 45-pixel first column and a
                // 35-pixel margin.
                OrigSequenceTree.AdvTree.Columns[0].Width.Absolute = 45;

                OrigSequenceTree.AdvTree.Columns[1].Width.Absolute = OrigSequenceTree.Width - OrigSequenceTree.AdvTree.Columns[0].Width.Absolute - 35;
            }
            else
            {
                // When the list was never widened it already shows the default sequence, so it is
                // left untouched.
                if (flag_first_nav)
                {
                    // Filters on _typeSequencOrig alone, undoing the widened list from a grouped
                    // destination.
                    OrigSequenceTree.DataSource = MercatorApi.Api.DataTableFilter(dt_sequenc, " id_Number=" + _typeSequencOrig);

                    flag_first_nav = false;

                    OrigSequenceTree.AdvTree.Columns[0].Width.Absolute = 45;

                    OrigSequenceTree.AdvTree.Columns[1].Width.Absolute = OrigSequenceTree.Width - OrigSequenceTree.AdvTree.Columns[0].Width.Absolute - 35;
                }
            }
        }

        /// <summary>
        /// Validates in order: where clause, then destination. Only then does it look up both
        /// sequence rows and build the result, so an early return leaves result unchanged.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {

            // A null where clause is taken as an unusable origin choice, so focus goes back to the
            // origin tree and the dialog stays open.
            string whereClause = getWhereClause();

            if (whereClause == null)
            {
                _Divers.FocusError(OrigSequenceTree);
                return;
            }

            // The destination is checked after the where clause, so an origin error is reported
            // first.
            if (DestSequenceTree.SelectedValue == null)
            {
                _Divers.FocusError(DestSequenceTree);
                return;
            }

            //construction result

            DataRow sequencOrig = dt_sequenc.Select(String.Format("id_Number={0}", MercatorApi.Api.UnquoteSql(OrigSequenceTree.SelectedValue.ToString())))[0];
            // Select(...)[0] assumes the chosen id is still present in dt_sequenc; no match throws
            // IndexOutOfRangeException.
            DataRow sequencDest = dt_sequenc.Select(String.Format("id_Number={0}", MercatorApi.Api.UnquoteSql(DestSequenceTree.SelectedValue.ToString())))[0];

            // Checkbox states are copied into the result at click time, so later changes to the
            // panel do not affect it.
            result = new GescomAskPreparationsOrderingRet(sequencOrig, sequencDest, whereClause, panelCheck1.CheckBoxTopLeft.Checked, panelCheck1.CheckBoxTopRight.Checked, panelCheck1.CheckBoxBottomLeft.Checked, panelCheck1.CheckBoxBottomRight.Checked, panelCheck1.QuantityInput.Value);

            // Setting DialogResult closes a modal dialog; result is only assigned on this path, so
            // callers must test for OK before reading it.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Standard designer disposal; base.Dispose runs whether or not the container exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Restyles and repositions controls inherited from the base dialog, adds panelCheck1, and
        /// wires the OK click, destination change and Load handlers. Each SetChildIndex(…, 0) moves
        /// a control to the front in turn, so the last one called, buttonMaximise, ends up on top.
        /// The BeginInit and EndInit pairs bracket the changes to the date pickers and document
        /// inputs.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCheck1 = new GescomAskPreparationsOrderingPanel();
            ((System.ComponentModel.ISupportInitialize)(this.DateEndPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateStartPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMaxInput)).BeginInit();
            this.SuspendLayout();
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.Location = new System.Drawing.Point(246, 486);
            // 
            // ButtonOk
            // 
            this.ButtonOk.Location = new System.Drawing.Point(163, 486);
            this.ButtonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // DateEndPicker
            // 
            this.DateEndPicker.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9244);
            this.DateEndPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.ButtonDropDown.Visible = true;
            this.DateEndPicker.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.DateEndPicker.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateEndPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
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
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            // 
            // DateStartPicker
            // 
            this.DateStartPicker.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9244);
            this.DateStartPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.ButtonDropDown.Visible = true;
            this.DateStartPicker.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.DateStartPicker.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateStartPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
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
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            // 
            // DocMinInput
            // 
            this.DocMinInput.Border.Class = Dialogs2.StringPool.GetString(9106);
            this.DocMinInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // DocMaxInput
            // 
            this.DocMaxInput.Border.Class = Dialogs2.StringPool.GetString(9106);
            this.DocMaxInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // textBoxTiers
            // 
            this.textBoxTiers.Border.Class = Dialogs2.StringPool.GetString(9106);
            this.textBoxTiers.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // buttonMaximise
            // 
            this.buttonMaximise.Location = new System.Drawing.Point(446, 478);
            // 
            // OrigSequenceTree
            // 
            this.OrigSequenceTree.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9106);
            this.OrigSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.OrigSequenceTree.ButtonDropDown.Visible = true;
            // 
            // DestSequenceTree
            // 
            this.DestSequenceTree.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9106);
            this.DestSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DestSequenceTree.ButtonDropDown.Visible = true;
            this.DestSequenceTree.Location = new System.Drawing.Point(135, 440);
            this.DestSequenceTree.SelectedValueChanged += new System.EventHandler(this.DestSequenceTree_SelectedValueChanged);
            // 
            // labelSequencDest
            // 
            this.labelSequencDest.BackgroundStyle.Class = "";
            this.labelSequencDest.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelSequencDest.Location = new System.Drawing.Point(-2, 437);
            // 
            // panelCheck1
            // 
            this.panelCheck1.Location = new System.Drawing.Point(55, 339);
            this.panelCheck1.Name = Dialogs2.StringPool.GetString(907018);
            this.panelCheck1.Size = new System.Drawing.Size(369, 95);
            this.panelCheck1.TabIndex = 12;
            // 
            // GescomAskPreparationsOrdering
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 522);
            this.Controls.Add(this.panelCheck1);
            this.DoubleBuffered = true;
            this.Name = Dialogs2.StringPool.GetString(907089);
            this.Text = Dialogs2.StringPool.GetString(907089);
            this.Load += new System.EventHandler(this.GescomAskOrdering_Load);
            this.Controls.SetChildIndex(this.labelSequencDest, 0);
            this.Controls.SetChildIndex(this.panelCheck1, 0);
            this.Controls.SetChildIndex(this.OrigSequenceTree, 0);
            this.Controls.SetChildIndex(this.DestSequenceTree, 0);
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

        /// <summary>
        /// Immutable snapshot of the dialog choices, built once when OK is accepted.
        /// </summary>
        public class GescomAskPreparationsOrderingRet
        {

            /// <summary>
            /// Rows taken from dt_sequenc by id; they are the table's own DataRow objects, so edits
            /// to that table show through them.
            /// </summary>
            private DataRow _sequencOrig;
            private DataRow _sequencDest;

            /// <summary>
            /// Internal rather than private, so code in the same assembly can replace it after
            /// construction; WhereClause then returns the new value.
            /// </summary>
            internal string whereClause;

            /// <summary>
            /// The three flags mirror the panel's top-left, top-right and bottom-left check boxes
            /// in that order.
            /// </summary>
            private bool _groupLines;
            private bool _groupSupplier;
            private bool _invoiceAccounts;

            /// <summary>
            /// Mirrors the panel's bottom-right check box.
            /// </summary>
            private bool _withoutQZero;
            /// <summary>
            /// Minimum is passed through as entered; no range is enforced here.
            /// </summary>
            private double _minimum;

            /// <summary>
            /// All four flags are bool, so a swapped argument still compiles; the order must match
            /// the call in buttonOk_Click: top-left, top-right, bottom-left, bottom-right, then the
            /// quantity.
            /// </summary>
            public GescomAskPreparationsOrderingRet(DataRow sequencOrig, DataRow sequencDest, string whereClause, bool groupLines, bool groupSupplier, bool invoiceAccounts, bool withoutQZero, double minimum)
            {
                this._sequencOrig = sequencOrig;
                this._sequencDest = sequencDest;

                this.whereClause = whereClause;

                this._groupLines = groupLines;
                this._groupSupplier = groupSupplier;
                this._invoiceAccounts = invoiceAccounts;

                this._withoutQZero = withoutQZero;
                this._minimum = minimum;
            }

            /// <summary>
            /// Returns the stored row, not a copy.
            /// </summary>
            public System.Data.DataRow SequencOrig
            {
                get
                {
                    return _sequencOrig;
                }
            }

            public System.Data.DataRow SequencDest
            {
                get
                {
                    return _sequencDest;
                }
            }

            /// <summary>
            /// Holds the where clause as returned by getWhereClause; buttonOk_Click only builds a
            /// result when that value is not null.
            /// </summary>
            public string WhereClause
            {
                get
                {
                    return whereClause;
                }
            }

            public bool GroupLines
            {
                get
                {
                    return _groupLines;
                }
            }

            public bool GroupSupplier
            {
                get
                {
                    return _groupSupplier;
                }
            }

            public bool InvoiceAccounts
            {
                get
                {
                    return _invoiceAccounts;
                }
            }

            public bool WithoutQZero
            {
                get
                {
                    return _withoutQZero;
                }
            }

            /// <summary>
            /// Taken from QuantityInput.Value at the moment OK was accepted.
            /// </summary>
            public double Minimum
            {
                get
                {
                    return _minimum;
                }
            }

        }
    }
}

/*
 * A Windows Forms dialog, built on the automatic-procedures base dialog, that asks which delivery
 * notes to invoice for either sales or purchases. On load it localizes a label, may disable the
 * line-grouping checkbox, and hands the form to an optional customizer. Choosing a destination
 * sequence narrows the origin sequence tree to the sequences whose state the destination accepts.
 * Choosing an origin enables one option only when that origin has a type. On OK, the inherited
 * where clause, both sequence rows and the panel options are packed into Result and the dialog
 * closes with OK.
 */
using MercatorApi;
using RennoRio.Engine.Gescom;
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
	public class GescomAskDeliveriesInvoicing : GescomAskAutomaticProcedures
	{
		/// <summary>
		/// Holds the user's choices for the caller to read after OK. buttonOk_Click is where it is
		/// built.
		/// </summary>
		public class GescomAskDeliveriesInvoicingRet
		{
			System.Data.DataRow _sequencOrig;
			System.Data.DataRow _sequencDest;
			/// <summary>
			/// This field is internal and not readonly, so code in the same assembly can replace
			/// the where clause after construction. The other fields are fixed once set.
			/// </summary>
			internal string whereClause;

			bool _groupLines;
			bool _groupCustNoVat;
			bool _invoiceAccounts;
			bool _withoutQZero;
			bool _dateAllLines;
			bool _noComment;
			double _minimum;

			/// <summary>
			/// Arguments are stored as given, with no checks. The order of the six booleans must
			/// match the checkbox order passed in buttonOk_Click.
			/// </summary>
			public GescomAskDeliveriesInvoicingRet(System.Data.DataRow sequencOrig, System.Data.DataRow sequencDest, string whereClause, bool groupLines, bool groupCustNoVat, bool invoiceAccounts, bool withoutQZero, bool dateAllLines, bool noComment, double minimum)
			{
				_sequencOrig = sequencOrig;
				_sequencDest = sequencDest;
				this.whereClause = whereClause;
				_groupLines = groupLines;
				_groupCustNoVat = groupCustNoVat;
				_invoiceAccounts = invoiceAccounts;
				_withoutQZero = withoutQZero;
				_dateAllLines = dateAllLines;
				_noComment = noComment;
				_minimum = minimum;
			}

			public System.Data.DataRow SequencOrig { get { return _sequencOrig; } }
			public System.Data.DataRow SequencDest { get { return _sequencDest; } }
			public string WhereClause { get { return whereClause; } }
			public bool GroupLines { get { return _groupLines; } }
			public bool GroupCustNoVat { get { return _groupCustNoVat; } }
			public bool InvoiceAccounts { get { return _invoiceAccounts; } }
			public bool WithoutQZero { get { return _withoutQZero; } }
			public bool DateAllLines { get { return _dateAllLines; } }
			public bool NoComment { get { return _noComment; } }
			public double Minimum { get { return _minimum; } }

		}

		/// <summary>
		/// Null until buttonOk_Click passes both of its checks and builds the result.
		/// </summary>
		internal GescomAskDeliveriesInvoicingRet Result;
		RennoRio.Engine.Gescom.Billing.TypeVAEnum _typeVA;
		private System.ComponentModel.IContainer components = null;
		private GescomAskDeliveriesInvoicingPanel _gescomAskDeliveriesInvoicingPanel1;

		/// <summary>
		/// Text is cleared after InitializeComponent, because that method sets it to the class
		/// name.
		/// </summary>
		public GescomAskDeliveriesInvoicing(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA) : base(typeVA, getTitle(typeVA), 2, 1)
		{
			_typeVA = typeVA;
			InitializeComponent();
			this.Text = "";
		}

		/// <summary>
		/// These wrappers pair each panel control with the same result field buttonOk_Click fills
		/// from it. For example, CheckBoxInvoiceAccounts reads DeliveryDatesCheckBox, which becomes
		/// InvoiceAccounts. Renaming one side means checking the other.
		/// </summary>
		public RennoRio._BaseClasses.DoubleInputReadOnlyPro DoubleInputMinimum { get { return this._gescomAskDeliveriesInvoicingPanel1.AmountInput; } }
		public RennoRio._BaseClasses.BindableCheckBox CheckBoxGroupLines { get { return this._gescomAskDeliveriesInvoicingPanel1.DeliveriesCheckBox; } }
		public RennoRio._BaseClasses.BindableCheckBox CheckBoxGroupCustNoVat { get { return this._gescomAskDeliveriesInvoicingPanel1.InvoicesCheckBox; } }
		public RennoRio._BaseClasses.BindableCheckBox CheckBoxInvoiceAccounts { get { return this._gescomAskDeliveriesInvoicingPanel1.DeliveryDatesCheckBox; } }
		public RennoRio._BaseClasses.BindableCheckBox CheckBoxWithoutQZero { get { return this._gescomAskDeliveriesInvoicingPanel1.InvoiceDatesCheckBox; } }
		public RennoRio._BaseClasses.BindableCheckBox CheckBoxDateAllLines { get { return this._gescomAskDeliveriesInvoicingPanel1.SubordinateCheckBox; } }
		public RennoRio._BaseClasses.BindableCheckBox CheckBoxNoComment { get { return this._gescomAskDeliveriesInvoicingPanel1.SubordinateDatesCheckBox; } }
		public RennoRio.Engine.Gescom.Billing.TypeVAEnum TypeVA { get { return this._typeVA; } }

		/// <summary>
		/// Any value other than Purchase gets the sales title. Iif_langue picks one of the three
		/// strings according to Globals.Langue.
		/// </summary>
		private static string getTitle(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA)
		{
			if (typeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
				return _Divers.Iif_langue(Globals.Langue, "Sélection des Bons d'achat à facturer", "Select purchase delivery notes to be invoiced", "Selección de albaranes a facturar");
			else
				return _Divers.Iif_langue(Globals.Langue, "Sélection des Bons de livraison à facturer",
																		  "Select the delivery notes to be invoiced to customers",
																		  "Selección de los albaranes a facturar");
		}

		private void GescomAskDeliveriesInvoicing_Load(object sender, EventArgs e)
		{
			_gescomAskDeliveriesInvoicingPanel1.BackColor = this.BackColor;

			labelSequencDest.Text = _Divers.Iif_langue(Globals.Langue, "Numérotation :", "Numbering :", "Numeración :");

			Engine.Gescom.Billing engineBilling;

			// Only Sale uses the sales engine, and every other type uses the purchase engine.
			if (_typeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
				engineBilling = Globals.EngineBillingV;
			else
				engineBilling = Globals.EngineBillingA;

			// When InsertPiedsOriSql holds text, the grouping checkbox is disabled. Its Checked
			// state is left unchanged, so a value set earlier still reaches Result.
			if (!String.IsNullOrEmpty(engineBilling.InsertPiedsOriSql))
				this._gescomAskDeliveriesInvoicingPanel1.DeliveriesCheckBox.Enabled = false;

			// The customizer hook runs last, so it sees the form with every load-time setting
			// already applied.
			if (Globals.MainInstance.Customizer != null)
			{
				if (Globals.MainInstance.Customizer is RennoRio.ICustomizers.IDialogLoadCustomizer)
				{
					RennoRio.ICustomizers.IDialogLoadCustomizer customizer = (RennoRio.ICustomizers.IDialogLoadCustomizer)Globals.MainInstance.Customizer;
					customizer.DialogLoadCustomize(this);
				}
			}
		}

		/// <summary>
		/// Records whether the origin tree currently shows the narrowed list, so that clearing the
		/// destination rebinds the plain origin-type list only once.
		/// </summary>
		bool _dtCategoryAlreadyFilteredByOrigin = false;

		private void comboBoxEditSequencOrig_SelectedValueChanged(object sender, EventArgs e)
		{
			string type_sequenc = null;
			// The selected key is looked up in dt_sequenc by num_comercial_primk, with quotes
			// escaped through UnquoteSql. No selection, no matching row or an empty type all leave
			// the checkbox disabled.
			if (this.OrigSequenceTree.SelectedValue != null)
			{
				DataRow[] rows = dt_sequenc.Select(String.Format("num_comercial_primk = '{0}'", Api.UnquoteSql(this.OrigSequenceTree.SelectedValue.ToString())));
				if (rows.Length > 0)
					type_sequenc = rows[0]["type_sequenc_enum"].ToString();
			}

			this._gescomAskDeliveriesInvoicingPanel1.InvoicesCheckBox.Enabled = !String.IsNullOrEmpty(type_sequenc);
			// A disabled checkbox is also unchecked, so a stale tick cannot be copied into Result.
			if (!this._gescomAskDeliveriesInvoicingPanel1.InvoicesCheckBox.Enabled)
				this._gescomAskDeliveriesInvoicingPanel1.InvoicesCheckBox.Checked = false;
		}

		private void comboBoxEditSequencDest_SelectedValueChanged(object sender, EventArgs e)
		{
			string etat_sequenc = null;
			if (this.DestSequenceTree.SelectedValue != null)
			{
				DataRow[] rows = dt_sequenc.Select(String.Format("num_comercial_primk = '{0}'", Api.UnquoteSql(this.DestSequenceTree.SelectedValue.ToString())));
				if (rows.Length > 0)
					etat_sequenc = rows[0]["etat_sequenc"].ToString();
			}

			if (!String.IsNullOrEmpty(etat_sequenc))
			{
				// Empty entries are dropped. For example, "A//B/" gives "type_sequenc = T and
				// (etat_sequenc = 'A' or etat_sequenc = 'B')", with T taken from _typeSequencOrig.
				// A value made only of slashes yields no entries, so the filter "type_sequenc =
				// -1" is used instead.
				string[] types_etat = etat_sequenc.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				string[] types_etat1 = types_etat;
				StringBuilder sbFilter = new StringBuilder();
				if (types_etat1.Length == 0)
					sbFilter.Append("type_sequenc = -1");
				else
				{
					sbFilter.AppendFormat("type_sequenc = {0} and (", _typeSequencOrig);
					for (int i = 0; i < types_etat1.Length; i++)
					{
						if (i > 0) sbFilter.Append(" or ");
						sbFilter.AppendFormat("etat_sequenc = '{0}'", Api.UnquoteSql(types_etat1[i]).Trim());
					}
					sbFilter.Append(")");
				}
				this.OrigSequenceTree.DataSource = Api.DataTableFilter(dt_sequenc, sbFilter.ToString());
				_dtCategoryAlreadyFilteredByOrigin = true;
				// Rebinding resets the columns, so widths are set again: 45 for the first, and for
				// the second the tree width less 45 and 35.
				this.OrigSequenceTree.AdvTree.Columns[0].Width.Absolute = 45;
				this.OrigSequenceTree.AdvTree.Columns[1].Width.Absolute = this.OrigSequenceTree.Width - this.OrigSequenceTree.AdvTree.Columns[0].Width.Absolute - 35;
			}
			else
			{
				// The destination has no state list, so the origin tree returns to every sequence
				// of the origin type, but only if it was narrowed before.
				if (_dtCategoryAlreadyFilteredByOrigin)
				{
					this.OrigSequenceTree.DataSource = Api.DataTableFilter(dt_sequenc, "type_sequenc = " + _typeSequencOrig.ToString());
					_dtCategoryAlreadyFilteredByOrigin = false;
					this.OrigSequenceTree.AdvTree.Columns[0].Width.Absolute = 45;
					this.OrigSequenceTree.AdvTree.Columns[1].Width.Absolute = this.OrigSequenceTree.Width - this.OrigSequenceTree.AdvTree.Columns[0].Width.Absolute - 35;
				}
			}

		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// A null where clause is treated as invalid origin input, so focus goes to the origin
			// tree and no result is built.
			string whereClause = getWhereClause();
			if (whereClause == null)
			{
				_Divers.FocusError(this.OrigSequenceTree);
				return;
			}

			if (this.DestSequenceTree.SelectedValue == null)
			{
				_Divers.FocusError(this.DestSequenceTree);
				return;
			}

			// Each key is looked up again and the first matching row is taken.
			DataRow sequencOrig = dt_sequenc.Select(String.Format("num_comercial_primk = '{0}'", Api.UnquoteSql(this.OrigSequenceTree.SelectedValue.ToString())))[0];
			DataRow sequencDest = dt_sequenc.Select(String.Format("num_comercial_primk = '{0}'", Api.UnquoteSql(this.DestSequenceTree.SelectedValue.ToString())))[0];
			this.Result = new GescomAskDeliveriesInvoicingRet(sequencOrig, sequencDest, whereClause, this._gescomAskDeliveriesInvoicingPanel1.DeliveriesCheckBox.Checked, this._gescomAskDeliveriesInvoicingPanel1.InvoicesCheckBox.Checked,
																this._gescomAskDeliveriesInvoicingPanel1.DeliveryDatesCheckBox.Checked, this._gescomAskDeliveriesInvoicingPanel1.InvoiceDatesCheckBox.Checked, this._gescomAskDeliveriesInvoicingPanel1.SubordinateCheckBox.Checked, this._gescomAskDeliveriesInvoicingPanel1.SubordinateDatesCheckBox.Checked,
																this._gescomAskDeliveriesInvoicingPanel1.AmountInput.Value);

			// Setting DialogResult on a modal form closes it and returns OK to ShowDialog.
			this.DialogResult = DialogResult.OK;

		}

		/// <summary>
		/// Releases designer components before the base form disposes its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup that places and styles the inherited controls and adds the options panel.
		/// It wires the Load, OK click and both SelectedValueChanged handlers, so none of these
		/// handlers run until this method has been called.
		/// </summary>
		private void InitializeComponent()
		{
			this._gescomAskDeliveriesInvoicingPanel1 = new GescomAskDeliveriesInvoicingPanel();
			((System.ComponentModel.ISupportInitialize)(this.DateEndPicker)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DateStartPicker)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DocMinInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DocMaxInput)).BeginInit();
			this.SuspendLayout();
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.Location = new System.Drawing.Point(246, 521);
			// 
			// ButtonOk
			// 
			this.ButtonOk.Location = new System.Drawing.Point(163, 521);
			this.ButtonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// DateEndPicker
			// 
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
			this.DocMinInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// DocMaxInput
			// 
			this.DocMaxInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// textBoxTiers
			// 
			this.textBoxTiers.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// buttonMaximise
			// 
			this.buttonMaximise.Location = new System.Drawing.Point(446, 513);
			// 
			// OrigSequenceTree
			// 
			this.OrigSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.OrigSequenceTree.ButtonDropDown.Visible = true;
			this.OrigSequenceTree.SelectedValueChanged += new System.EventHandler(this.comboBoxEditSequencOrig_SelectedValueChanged);
			// 
			// DestSequenceTree
			// 
			this.DestSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DestSequenceTree.ButtonDropDown.Visible = true;
			this.DestSequenceTree.Location = new System.Drawing.Point(135, 475);
			this.DestSequenceTree.SelectedValueChanged += new System.EventHandler(this.comboBoxEditSequencDest_SelectedValueChanged);
			// 
			// labelSequencDest
			// 
			this.labelSequencDest.BackgroundStyle.Class = "";
			this.labelSequencDest.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelSequencDest.Location = new System.Drawing.Point(-2, 472);
			// 
			// _gescomAskDeliveriesInvoicingPanel1
			// 
			this._gescomAskDeliveriesInvoicingPanel1.Location = new System.Drawing.Point(55, 339);
			this._gescomAskDeliveriesInvoicingPanel1.Name = "_gescomAskDeliveriesInvoicingPanel1";
			this._gescomAskDeliveriesInvoicingPanel1.Size = new System.Drawing.Size(369, 123);
			this._gescomAskDeliveriesInvoicingPanel1.TabIndex = 12;
			// 
			// GescomAskDeliveriesInvoicing
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(490, 557);
			this.Controls.Add(this._gescomAskDeliveriesInvoicingPanel1);
			this.DoubleBuffered = true;
			this.Name = "GescomAskDeliveriesInvoicing";
			this.Text = "GescomAskDeliveriesInvoicing";
			this.Load += new System.EventHandler(this.GescomAskDeliveriesInvoicing_Load);
			this.Controls.SetChildIndex(this.labelSequencDest, 0);
			this.Controls.SetChildIndex(this._gescomAskDeliveriesInvoicingPanel1, 0);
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
	}

}

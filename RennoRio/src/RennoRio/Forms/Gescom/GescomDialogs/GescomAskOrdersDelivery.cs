/*
 * Form that collects the settings for turning sale orders into deliveries and hands them back as
 * one object. It reuses the controls of GescomAskAutomaticProcedures (date pickers, sequence
 * trees) and adds a panel holding a minimum amount, two checkboxes and two combos. Picking a
 * destination sequence narrows the origin sequence tree to the sequences listed in that
 * destination's Col_Regroup value. On OK the form validates its inputs in a fixed order, fills
 * Result and sets DialogResult. The caller reads Result only after an OK close.
 */
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio._BaseClasses;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.ICustomizers;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
	/// <summary>
	/// The base constructor receives the order type, the sequence type string from _getTypeOrder,
	/// and the values 3 and 2.
	/// </summary>
	public class GescomAskOrdersDelivery : GescomAskAutomaticProcedures
	{

		#region Classe de retour
		/// <summary>
		/// Read-only snapshot of the dialog's choices, built once in ok_Click and exposed through
		/// Result.
		/// </summary>
		public class GescomAskOrdersDeliveryRet
		{
			private DataRow _sequencOrig;
			private DataRow _sequencDest;
			/// <summary>
			/// Unlike the other fields this one is internal, so code in the same assembly can
			/// replace it after construction; WhereClause returns whatever it currently holds.
			/// </summary>
			internal string whereClause;
			private bool _groupLines;
			private bool _simulation;
			/// <summary>
			/// Holds Convert.ToInt32 of the stock-check combo's SelectedValue.
			/// </summary>
			private int _checkStock;
			/// <summary>
			/// Holds the sort combo's SelectedValue as a string.
			/// </summary>
			private string _priority;
			private double _minimum;
			private DateTime _dateBegin;
			private DateTime _dateEnd;

			/// <summary>
			/// Stores every argument as given, with no checks; ok_Click does the validation before
			/// calling it.
			/// </summary>
			public GescomAskOrdersDeliveryRet(DataRow sequencOrig, DataRow sequencDest, string whereClause, bool groupLines, bool simulation, int checkStock, string priority, double minimum, DateTime dateBegin, DateTime dateEnd)
			{
				this._sequencOrig = sequencOrig;
				this._sequencDest = sequencDest;
				this.whereClause = whereClause;
				this._groupLines = groupLines;
				this._simulation = simulation;
				this._checkStock = checkStock;
				this._priority = priority;
				this._minimum = minimum;
				this._dateBegin = dateBegin;
				this._dateEnd = dateEnd;
			}

			public DataRow SequencOrig
			{
				get
				{
					return this._sequencOrig;
				}
			}

			public DataRow SequencDest
			{
				get
				{
					return this._sequencDest;
				}
			}

			public string WhereClause
			{
				get
				{
					return this.whereClause;
				}
			}

			public bool GroupLines
			{
				get
				{
					return this._groupLines;
				}
			}

			public bool Simulation
			{
				get
				{
					return this._simulation;
				}
			}

			public int CheckStock
			{
				get
				{
					return this._checkStock;
				}
			}

			public string Priority
			{
				get
				{
					return this._priority;
				}
			}

			public double Minimum
			{
				get
				{
					return this._minimum;
				}
			}

			public DateTime DateBegin
			{
				get
				{
					return this._dateBegin;
				}
			}

			public DateTime DateEnd
			{
				get
				{
					return this._dateEnd;
				}
			}

		}
		#endregion

		// Constructeur
		// ---------------------------------------------------------
		public GescomAskOrdersDelivery(TypeVAEnum typeVA)
			: base(typeVA, _getTypeOrder(typeVA), 3, 2)
		{
			// Runs after the base constructor, so the inherited controls it configures already
			// exist.
			InitializeComponent();

			Text = "";
		}

		#region Champs exposés
		// Champs exposé : DoubleInputMinimum
		// ---------------------------------------------------------
		public DoubleInputReadOnlyPro DoubleInputMinimum
		{
			// These properties forward to the panel's controls so outside code, such as a load
			// customizer, can reach them without knowing the panel type.
			get { return groupBoxPanelLibre1.AmountInput; }
		}

		// Champs exposé : CheckBoxGroupLines
		// ---------------------------------------------------------
		public BindableCheckBox CheckBoxGroupLines
		{
			get { return groupBoxPanelLibre1.FirstCheckBox; }
		}

		// Champs exposé : CheckBoxSimul
		// ---------------------------------------------------------
		public BindableCheckBox CheckBoxSimul
		{
			get { return groupBoxPanelLibre1.SecondCheckBox; }
		}

		// Champs exposé : ComboBoxVerifStock
		// ---------------------------------------------------------
		public ComboBoxEx ComboBoxVerifStock
		{
			get { return groupBoxPanelLibre1.DeliveryModeCombo; }
		}

		// Champs exposé : ComboBoxTri
		// ---------------------------------------------------------
		public ComboBoxEx ComboBoxTri
		{
			get { return groupBoxPanelLibre1.DeliveryDetailCombo; }
		}
		#region _getTypeOrder
		/// <summary>
		/// Retourne le type de seuquence pour les Order
		/// </summary>
		private static string _getTypeOrder(TypeVAEnum typeVA)
		{
			// Only Sale is handled. Any other type throws from the base constructor call, before
			// InitializeComponent runs, so the dialog is never built.
			if (typeVA == TypeVAEnum.Sale)
			{
				// Iif_langue picks one of the three strings according to Globals.Langue; the
				// result becomes the base class's sequence type.
				return _Divers.Iif_langue(Globals.Langue, "11//51", "11//52", "11//53");
			}
			else
			{
				throw new NotImplementedException();
			}
		}
		#endregion

		#endregion

		#region Ev
		// Evenement : Sur 1er affichage
		// ---------------------------------------------------------
		private void GescomAskOrdersDelivery_Load(object sender, EventArgs e)
		{
			// Gives the panel the form's background colour so it blends into the dialog.
			groupBoxPanelLibre1.BackColor = BackColor;

			labelSequencDest.Text = _Divers.Iif_langue(Globals.Langue, "Sequenc Dest.", "Dest. sequenc", "Sequenc Dest.");

			//
			// Apelle l'event customizer
			//
			if (Globals.MainInstance.Customizer != null)
			{
				// The customizer runs after the label text is set, so it can override anything
				// configured above.
				if (Globals.MainInstance.Customizer is IDialogLoadCustomizer)
				{
					IDialogLoadCustomizer strategy = (IDialogLoadCustomizer)Globals.MainInstance.Customizer;
					strategy.DialogLoadCustomize(this);
					
				}
			}
		}
		#endregion

		/// <summary>
		/// Checks the simulation box and disables it, so the user cannot clear it and
		/// Result.Simulation comes back true.
		/// </summary>
		internal void ForceSimulation()
		{
			groupBoxPanelLibre1.SecondCheckBox.Checked = true;
			groupBoxPanelLibre1.SecondCheckBox.Enabled = false;

		}

		#region Ev


		#region Evenement : Changer la sequence Dest
		/// <summary>
		/// True while OrigSequenceTree shows the list narrowed by a destination; the reset branch
		/// below runs only in that state.
		/// </summary>
		private bool IsVuSeq = false;
		private void comboBoxEditSequencDest_SelectedValueChanged(object sender, EventArgs e)
		{
			string sequencDest = null;

			if (DestSequenceTree.SelectedValue != null)
			{
				DataRow[] rows = dt_sequenc.Select(string.Format("Col_Valeur = '{0}'", Api.UnquoteSql(DestSequenceTree.SelectedValue.ToString())));
				if (rows.Length > 0)
				{
					sequencDest = rows[0]["Col_Regroup"].ToString();
				}
			}

			if (!string.IsNullOrEmpty(sequencDest))
			{
				// Example: Col_Regroup "A/B//C" gives A, B, C and the filter "(Col_Regroup LIKE
				// 'T') AND ( (Col_Valeur = 'A' ) OR (Col_Valeur = 'B' ) OR (Col_Valeur = 'C' ))",
				// with T being _typeSequencOrig; a value made only of slashes gives no items and
				// the filter "1=2", which matches no row.
				string[] regroupItems = sequencDest.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				string[] choix = regroupItems;
				StringBuilder parmsFilter = new StringBuilder();

				if (choix.Length == 0)
				{
					parmsFilter.Append("1=2");
				}
				else
				{
					parmsFilter.AppendFormat("(Col_Regroup LIKE '{0}') AND ( ", _typeSequencOrig);

					for (int i = 0; i < choix.Length; i++)
					{
						if (i > 0)
							parmsFilter.Append(" OR ");
						parmsFilter.AppendFormat("(Col_Valeur = '{0}' )", Api.UnquoteSql(choix[i]).Trim());
					}
					parmsFilter.Append(")");
				}
				OrigSequenceTree.DataSource = Api.DataTableFilter(dt_sequenc, parmsFilter.ToString());	// dt_sequenc

				IsVuSeq = true;
				// Column widths are set again after each DataSource change: column 0 is 45 wide
				// and column 1 takes the tree width minus 45 minus 35.
				OrigSequenceTree.AdvTree.Columns[0].Width.Absolute = 45;
				OrigSequenceTree.AdvTree.Columns[1].Width.Absolute = OrigSequenceTree.Width - OrigSequenceTree.AdvTree.Columns[0].Width.Absolute - 35;
			}
			else
			{
				// Reached when no destination is selected or it has no regroup list; the full list
				// of origin-type sequences comes back only if a narrowed list was showing.
				if (IsVuSeq)
				{
					OrigSequenceTree.DataSource = Api.DataTableFilter(dt_sequenc, "Col_Regroup LIKE '" + _typeSequencOrig.ToString() + "'");	// dt_sequenc
					IsVuSeq = false;
					OrigSequenceTree.AdvTree.Columns[0].Width.Absolute = 45;
					OrigSequenceTree.AdvTree.Columns[1].Width.Absolute = OrigSequenceTree.Width - OrigSequenceTree.AdvTree.Columns[0].Width.Absolute - 35;
				}
			}
		}
		#endregion

		#region Evenement : Bouton Valider
		private void ok_Click(object sender, EventArgs e)
		{
			// A null where clause counts as an invalid origin selection, so focus goes to the
			// origin tree.
			string whereClause = getWhereClause();

			if (whereClause == null)
			{
				_Divers.FocusError(OrigSequenceTree);
				return;
			}

			// Checks run in this order and stop at the first failure, which gets the focus; Result
			// is then left as it was and the dialog stays open.
			if (ComboBoxVerifStock.SelectedValue == null)
			{
				_Divers.FocusError(ComboBoxVerifStock);
				return;
			}

			if (ComboBoxTri.SelectedValue == null)
			{
				_Divers.FocusError(ComboBoxTri);
				return;
			}

			if (DestSequenceTree.SelectedValue == null)
			{
				_Divers.FocusError(DestSequenceTree);
				return;
			}


			// Both rows come from dt_sequenc by Col_Valeur, and the first match is used.
			DataRow sequencOrig = dt_sequenc.Select(string.Format("Col_Valeur = '{0}'", Api.UnquoteSql(OrigSequenceTree.SelectedValue.ToString())))[0];
			DataRow sequencDest = dt_sequenc.Select(string.Format("Col_Valeur = '{0}'", Api.UnquoteSql(DestSequenceTree.SelectedValue.ToString())))[0];



			// Result is assigned before DialogResult so it is ready when the modal call returns
			// OK.
			Result = new GescomAskOrdersDeliveryRet(sequencOrig,
													sequencDest,
													whereClause,
													groupBoxPanelLibre1.FirstCheckBox.Checked,
													groupBoxPanelLibre1.SecondCheckBox.Checked,
													Convert.ToInt32(ComboBoxVerifStock.SelectedValue),
													ComboBoxTri.SelectedValue.ToString(),
													groupBoxPanelLibre1.AmountInput.Value,
													DateStartPicker.Value,
													DateEndPicker.Value
													);

			// Setting DialogResult closes a dialog that was shown modally.
			DialogResult = DialogResult.OK;
		}
		#endregion
		#endregion

		#region Result
		/// <summary>
		/// Stays null until ok_Click succeeds, so it is still null after a cancel.
		/// </summary>
		internal GescomAskOrdersDeliveryRet Result;
		#endregion

		#region code généré par le concepteur de composants
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;


		/// <summary>
		/// Panel holding the minimum amount, the group-lines and simulation checkboxes, and the
		/// stock-check and sort combos.
		/// </summary>
		private GescomAskOrdersDeliveryPanel groupBoxPanelLibre1;

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are disposed only on an explicit Dispose, not from a finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region InitializeComponent
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			groupBoxPanelLibre1 = new GescomAskOrdersDeliveryPanel();
			((System.ComponentModel.ISupportInitialize)this.DateEndPicker).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.DateStartPicker).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.DocMinInput).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.DocMaxInput).BeginInit();
			this.SuspendLayout();
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.Location = new System.Drawing.Point(246, 514);
			// 
			// ButtonOk
			// 
			this.ButtonOk.Location = new System.Drawing.Point(163, 514);
			this.ButtonOk.Click += new System.EventHandler(this.ok_Click);
			// 
			// DateEndPicker
			// 
			// 
			// 
			// 
			this.DateEndPicker.BackgroundStyle.Class = "DateTimeInputBackground";
			this.DateEndPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DateEndPicker.ButtonDropDown.Visible = true;
			// 
			// 
			// 
			this.DateEndPicker.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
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
			this.DateEndPicker.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.DateEndPicker.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
			this.DateEndPicker.MonthCalendar.MarkedDates = new DateTime[0];
			this.DateEndPicker.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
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
			// 
			// 
			// 
			this.DateStartPicker.BackgroundStyle.Class = "DateTimeInputBackground";
			this.DateStartPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DateStartPicker.ButtonDropDown.Visible = true;
			// 
			// 
			// 
			this.DateStartPicker.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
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
			this.DateStartPicker.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.DateStartPicker.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
			this.DateStartPicker.MonthCalendar.MarkedDates = new DateTime[0];
			this.DateStartPicker.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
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
			this.buttonMaximise.Location = new System.Drawing.Point(446, 506);
			// 
			// OrigSequenceTree
			// 
			this.OrigSequenceTree.BackgroundStyle.Class = "TextBoxBorder";
			this.OrigSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.OrigSequenceTree.ButtonDropDown.Visible = true;
			// 
			// DestSequenceTree
			// 
			this.DestSequenceTree.BackgroundStyle.Class = "TextBoxBorder";
			this.DestSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DestSequenceTree.ButtonDropDown.Visible = true;
			this.DestSequenceTree.Location = new System.Drawing.Point(135, 468);
			this.DestSequenceTree.SelectedValueChanged += new System.EventHandler(this.comboBoxEditSequencDest_SelectedValueChanged);
			// 
			// labelSequencDest
			// 
			this.labelSequencDest.BackgroundStyle.Class = "";
			this.labelSequencDest.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelSequencDest.Location = new System.Drawing.Point(-2, 465);
			// 
			// groupBoxPanelLibre1
			// 
			this.groupBoxPanelLibre1.Location = new System.Drawing.Point(55, 339);
			this.groupBoxPanelLibre1.Name = "groupBoxPanelLibre1";
			this.groupBoxPanelLibre1.Size = new System.Drawing.Size(369, 127);
			this.groupBoxPanelLibre1.TabIndex = 12;
			// 
			// GescomAskOrdersDelivery
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(490, 550);
			this.Controls.Add(this.groupBoxPanelLibre1);
			this.DoubleBuffered = true;
			this.Name = "GescomAskOrdersDelivery";
			this.Text = "GescomAskOrdersDelivery";
			this.Load += new System.EventHandler(this.GescomAskOrdersDelivery_Load);
			this.Controls.SetChildIndex(this.labelSequencDest, 0);
			this.Controls.SetChildIndex(this.groupBoxPanelLibre1, 0);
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
			((System.ComponentModel.ISupportInitialize)this.DateEndPicker).EndInit();
			((System.ComponentModel.ISupportInitialize)this.DateStartPicker).EndInit();
			((System.ComponentModel.ISupportInitialize)this.DocMinInput).EndInit();
			((System.ComponentModel.ISupportInitialize)this.DocMaxInput).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

	}
}

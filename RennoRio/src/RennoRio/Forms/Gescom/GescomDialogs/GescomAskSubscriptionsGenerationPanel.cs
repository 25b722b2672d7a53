/*
 * A small panel that collects a billing type and a start period (and optionally an end period) as
 * month/year or week/year text. The constructor lays the week fields over the month fields,
 * prefills the next month and week and fills the period-kind list. The handler, attached last,
 * then shows the month or week field to match the chosen kind. The billing-type list stays empty
 * until the owner calls LoadVatTypes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;

using MercatorController;
using RennoRio._BaseClasses;
using static RennoRio.Engine.Gescom.Billing;
using MercatorApi;



namespace RennoRio.Forms.Gescom.GescomDialogs
{

    [ToolboxItem(false)]
    public class GescomAskSubscriptionsGenerationPanel : UserControl
    {
        /// <summary>
        /// Read only by the period-kind handler. The second-period fields start hidden, so while
        /// this is false they are never shown.
        /// </summary>
        protected bool showPeriods2 = false;

        private IContainer components;
        private LabelX labelX1;
        internal ComboBoxExReadOnly comboVatType;
        internal ComboBoxExReadOnly comboPeriodKind;
        internal MonthYearTextBox monthPeriod1;
        internal WeekYearTextBox weekPeriod1;
        internal WeekYearTextBox weekPeriod2;
        internal MonthYearTextBox monthPeriod2;

        // UserControl remplace Dispose pour nettoyer la liste des composants.
		#region UserControl overrides

        protected override void Dispose(bool disposing)
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#endregion
		
		#region Constructeur
		
		public GescomAskSubscriptionsGenerationPanel()
		{
			InitializeComponent();
			
			// In design mode only the designer layout runs. The repositioning, prefills and lists
			// below exist only at run time.
			if(!Globals.DesignModeFlag)
			{
			    // The designer places the week fields elsewhere; moving them onto the month fields
			    // lets the two kinds swap in the same spot, since only one of each pair is
			    // visible.
			    weekPeriod1.Location = monthPeriod1.Location;
			    weekPeriod2.Location = monthPeriod2.Location;
			
				// A fixed moment, when set, replaces today so the prefilled periods follow the
				// working date rather than the clock.
				DateTime month = Globals.MomentFixedValue == DateTime.MinValue ? DateTime.Today : Globals.MomentFixedValue.Date;
			    // Prefills the next month as MM/yyyy; from 2024-12-15 this gives 01/2025, because
			    // the year is taken after adding the month.
			    monthPeriod1.Text = month.AddMonths(1).Month.ToString().PadLeft(2, '0') + "/" + month.AddMonths(1).Year;
			    // The year comes from the date seven days on, not from the week itself, so around
			    // New Year the week number and year can disagree.
			    weekPeriod1.Text = Api.Week(month.AddDays(7)).ToString().PadLeft(2, '0') + "/" + month.AddDays(7).Year;
			    
				List<TorlevikComboItem> li = new List<TorlevikComboItem>();
				// Values start at 1 and follow the list order: 1 months, 2 weeks, 3 year.
				short i = 1;
				// The language-selected string is split on commas, so each label becomes one item.
				// The numbering depends on this order.
				foreach(string s in _Divers.Iif_langue(Globals.Langue, "Mois,Semaines,Année", "Months,Weeks,Year", "Месяц,Недели,Год").Split(','))
				{
					li.Add(new TorlevikComboItem(s, i));
					i++;
				}
				
			    comboPeriodKind.DisplayMember = "libelle";
			    comboPeriodKind.ValueMember = "valeur";
			    comboPeriodKind.DataSource = li;
			    comboPeriodKind.SelectedValue = (short)1;
			    // Subscribed after the initial selection, so setting value 1 here does not raise
			    // the handler.
			    comboPeriodKind.SelectedValueChanged += new EventHandler(periodeComboBox_SelectedValueChanged);
			}
		}
		
		#endregion
		
		#region Méthodes
		
		/// <summary>
		/// Builds four entries valued 1 to 4, each labelled by xLibTypeDoc from the enum name and
		/// index, and preselects 1. It also resets the label text, so calling it again simply
		/// rebuilds the same list.
		/// </summary>
		internal virtual void LoadVatTypes(TypeVAEnum typeVA)
		{
		    List<TorlevikComboItem> lic = new List<TorlevikComboItem>();
			for (short i = 1; i <= 4; i++)
			    lic.Add(new TorlevikComboItem(xFunctions.xLibTypeDoc(typeVA.ToString(), i, Globals.Langue), i));
			
			comboVatType.DisplayMember = "libelle";
		    comboVatType.ValueMember = "valeur";
		    comboVatType.DataSource = lic;
		    comboVatType.SelectedValue = (short)1;

			labelX1.Text = _Divers.Iif_langue(Globals.Langue, "Type de facturation", "Type de facturation", "Type de facturation");
		}
		
		#endregion
		
		#region Evènements
		
		private void periodeComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			// Without this return, Convert.ToInt16(null) would yield 0 and hide both fields.
			// Returning keeps the current fields visible.
			if(comboPeriodKind.SelectedValue == null)
				return;
			
			short selectedValue = Convert.ToInt16(comboPeriodKind.SelectedValue);
			
			// Value 3 (year) matches neither test, so both period fields are hidden and no period
			// is entered.
			monthPeriod1.Visible = selectedValue == 1;
            weekPeriod1.Visible = selectedValue == 2;
            
            // The second period fields react only when a subclass turns this flag on; otherwise
            // they stay hidden.
            if(showPeriods2)
            {
	           monthPeriod2.Visible = selectedValue == 1;
	           weekPeriod2.Visible = selectedValue == 2;
            }
		}

		#endregion

		#region Code généré par le concepteur

		/// <summary>
		/// The week fields are placed at (180,68) and (275,68) here. At run time the constructor
		/// moves them to the month fields' (126,57) and (221,57).
		/// </summary>
		private void InitializeComponent()
		{
			weekPeriod1 = new WeekYearTextBox();
			monthPeriod1 = new MonthYearTextBox();
			comboPeriodKind = new ComboBoxExReadOnly();
			comboVatType = new ComboBoxExReadOnly();
			labelX1 = new LabelX();
			weekPeriod2 = new WeekYearTextBox();
			monthPeriod2 = new MonthYearTextBox();
			this.SuspendLayout();
			// 
			// weekPeriod1
			// 
			weekPeriod1.BackgroundStyle.Class = StringTable.StringPool.GetString(9106);
			weekPeriod1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			weekPeriod1.CutCopyMaskFormat = MaskFormat.IncludeLiterals;
			weekPeriod1.InsertKeyMode = InsertKeyMode.Default;
			weekPeriod1.Location = new Point(180, 68);
			weekPeriod1.Mask = StringTable.StringPool.GetString(699085);
			weekPeriod1.Name = StringTable.StringPool.GetString(699100);
			weekPeriod1.Size = new Size(61, 20);
			weekPeriod1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			weekPeriod1.TabIndex = 4;
			weekPeriod1.Text = "";
			weekPeriod1.TextAlign = HorizontalAlignment.Left;
			weekPeriod1.TextMaskFormat = MaskFormat.IncludeLiterals;
			weekPeriod1.Visible = false;
			// 
			// monthPeriod1
			// 
			monthPeriod1.BackgroundStyle.Class = StringTable.StringPool.GetString(9106);
			monthPeriod1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			monthPeriod1.CutCopyMaskFormat = MaskFormat.IncludeLiterals;
			monthPeriod1.InsertKeyMode = InsertKeyMode.Default;
			monthPeriod1.Location = new Point(126, 57);
			monthPeriod1.Mask = StringTable.StringPool.GetString(699085);
			monthPeriod1.Name = StringTable.StringPool.GetString(699131);
			monthPeriod1.Size = new Size(61, 20);
			monthPeriod1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			monthPeriod1.TabIndex = 3;
			monthPeriod1.Text = "";
			monthPeriod1.TextAlign = HorizontalAlignment.Left;
			monthPeriod1.TextMaskFormat = MaskFormat.IncludeLiterals;
			// 
			// comboPeriodKind
			// 
			comboPeriodKind.DisplayMember = StringTable.StringPool.GetString(9748);
			comboPeriodKind.DrawMode = DrawMode.OwnerDrawFixed;
			comboPeriodKind.DropDownStyle = ComboBoxStyle.DropDownList;
			comboPeriodKind.FormattingEnabled = true;
			comboPeriodKind.ItemHeight = 14;
			comboPeriodKind.Location = new Point(13, 57);
			comboPeriodKind.Name = StringTable.StringPool.GetString(699164);
			comboPeriodKind.Size = new Size(103, 20);
			comboPeriodKind.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			comboPeriodKind.TabIndex = 2;
			// 
			// comboVatType
			// 
			comboVatType.DisplayMember = StringTable.StringPool.GetString(9748);
			comboVatType.DrawMode = DrawMode.OwnerDrawFixed;
			comboVatType.DropDownStyle = ComboBoxStyle.DropDownList;
			comboVatType.FormattingEnabled = true;
			comboVatType.ItemHeight = 14;
			comboVatType.Location = new Point(126, 21);
			comboVatType.Name = StringTable.StringPool.GetString(699191);
			comboVatType.Size = new Size(157, 20);
			comboVatType.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			comboVatType.TabIndex = 1;
			// 
			// labelX1
			// 
			labelX1.BackgroundStyle.Class = "";
			labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			labelX1.Location = new Point(30, 18);
			labelX1.Name = StringTable.StringPool.GetString(699218);
			labelX1.Size = new Size(90, 23);
			labelX1.TabIndex = 0;
			labelX1.Text = "Type de facturation";
			labelX1.TextAlignment = StringAlignment.Far;
			// 
			// weekPeriod2
			// 
			weekPeriod2.BackgroundStyle.Class = StringTable.StringPool.GetString(9106);
			weekPeriod2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			weekPeriod2.CutCopyMaskFormat = MaskFormat.IncludeLiterals;
			weekPeriod2.InsertKeyMode = InsertKeyMode.Default;
			weekPeriod2.Location = new Point(275, 68);
			weekPeriod2.Mask = StringTable.StringPool.GetString(699085);
			weekPeriod2.Name = StringTable.StringPool.GetString(699237);
			weekPeriod2.Size = new Size(61, 20);
			weekPeriod2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			weekPeriod2.TabIndex = 6;
			weekPeriod2.Text = "";
			weekPeriod2.TextAlign = HorizontalAlignment.Left;
			weekPeriod2.TextMaskFormat = MaskFormat.IncludeLiterals;
			weekPeriod2.Visible = false;
			// 
			// monthPeriod2
			// 
			monthPeriod2.BackgroundStyle.Class = StringTable.StringPool.GetString(9106);
			monthPeriod2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			monthPeriod2.CutCopyMaskFormat = MaskFormat.IncludeLiterals;
			monthPeriod2.InsertKeyMode = InsertKeyMode.Default;
			monthPeriod2.Location = new Point(221, 57);
			monthPeriod2.Mask = StringTable.StringPool.GetString(699085);
			monthPeriod2.Name = StringTable.StringPool.GetString(699270);
			monthPeriod2.Size = new Size(61, 20);
			monthPeriod2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			monthPeriod2.TabIndex = 5;
			monthPeriod2.Text = "";
			monthPeriod2.TextAlign = HorizontalAlignment.Left;
			monthPeriod2.TextMaskFormat = MaskFormat.IncludeLiterals;
			monthPeriod2.Visible = false;
			// 
			// GescomAskSubscriptionsGenerationPanel
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(weekPeriod2);
			this.Controls.Add(monthPeriod2);
			this.Controls.Add(weekPeriod1);
			this.Controls.Add(monthPeriod1);
			this.Controls.Add(comboPeriodKind);
			this.Controls.Add(comboVatType);
			this.Controls.Add(labelX1);
			this.Name = StringTable.StringPool.GetString(699305);
			this.Size = new Size(369, 91);
			this.ResumeLayout(false);
		}

		#endregion
    }
}

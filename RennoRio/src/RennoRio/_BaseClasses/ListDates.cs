/*
 * A WinForms user control that shows a list of named date ranges next to a year spinner. Picking
 * an entry computes a start date and an end date and writes them into two MercatorDateTimeInput
 * controls that are assigned from outside. The constructor fills the list from a comma-separated
 * label string that depends on the language. Both a selection change and a year change run the
 * same range computation. Each entry's range comes from its position in the list, anchored on
 * today shifted by the spinner year minus the current year.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Runtime.InteropServices;
using System.Management;



namespace RennoRio._BaseClasses
{
    public class ListDates : UserControl
	{
		/// <summary>
		/// Targets for the computed start and end dates; either may stay null, and then that date
		/// is not written.
		/// </summary>
		private MercatorDateTimeInput _MercatorDateTimeInput1;
		private MercatorDateTimeInput _MercatorDateTimeInput2;
		/// <summary>
		/// Upper bound for the all-dates range; any value on or before 1900-01-01 counts as unset,
		/// and that range then ends at 2099-12-31.
		/// </summary>
		private DateTime _MaxDateGeneral = new DateTime(1900, 1, 1);
		private System.ComponentModel.IContainer components = null;
		private DevComponents.DotNetBar.Controls.ListViewEx listViewEx1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private DevComponents.Editors.IntegerInput integerInput1;
        //===========================================================
        [Category("Appearance"), Description("Date 1 control")]
        public MercatorDateTimeInput MercatorDateTimeInput1
        {
            get { return this._MercatorDateTimeInput1; }
            set { this._MercatorDateTimeInput1 = value; }
        }
        //===========================================================
		[Category("Appearance"), Description("Date 2 control")]
        public MercatorDateTimeInput MercatorDateTimeInput2
        {
            get { return this._MercatorDateTimeInput2; }
            set { this._MercatorDateTimeInput2 = value; }
        }
		//===========================================================
		public DateTime MaxDateGeneral
		{
			get			{ return this._MaxDateGeneral; }
			set			{ this._MaxDateGeneral = value; }
		}
        //===========================================================
		public ListDates()
            : this(false)
        {
		}
        //===========================================================
		public ListDates(bool only1Date)
		{
			InitializeComponent();
            if (only1Date) 
            {
                this.listViewEx1.Height=46;
            }
			// Labels map to ranges only by their position in this string, so reordering or
			// inserting entries changes which range each item selects.
			string S1 = _Divers.Iif_langue(Globals.Langue, "Today,Perso#1,Day ,Dérouler ,Day#,Day#,Day#,Month#,Month#,Quarter#,Biannual#,Annual#,Monitoring ,All#", "Today,Perso#1,Day ,Dérouler ,Day#,Day#,Day#,Month#,Month#,Quarter#,Biannual#,Annual#,Monitoring ,All#", "Today,Personnel#1,Day ,Dérouler ,Jour#,Jour#,Jour#,Mois#,Mois#,Trimestritiel#,Semestritiel#,Annuel#,Depuis#,Toutes#");
			this.listViewEx1.BeginUpdate();
			int i = 0;
			foreach(string S in S1.Split(','))
			{
				i++;
				ListViewItem lvi=new ListViewItem(S);
				this.listViewEx1.Items.Add(lvi);
				// In single-date mode loading stops once two items have been added.
				if (i >= 2)
				{
					if (only1Date)
					{
						break; 
					}
				}
			}
			this.listViewEx1.EndUpdate(); 
			// This is set before the ValueChanged handler is attached, so setting the initial year
			// does not trigger a range computation.
			this.integerInput1.Value = DateTime.Now.Year;
			this.integerInput1.ValueChanged += new System.EventHandler(this.ListDate1_ValueChanged);
			this.listViewEx1.SizeChanged += new System.EventHandler(this.listViewEx1_SizeChanged);
		}
        //===========================================================
		private void ListDate1_ValueChanged(object sender, EventArgs e)
		{
			// Recomputes the range for the current selection with the new year; the handler does
			// not use its arguments.
			listViewEx1_SelectedIndexChanged(null, null);
		}
        //===========================================================
		private void listViewEx1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.listViewEx1.SelectedItems != null)
			{
				if (this.listViewEx1.SelectedItems.Count > 0)
				{
					DateTime DT1 = DateTime.Today;
					// Difference between the spinner year and the current year, e.g. spinner 2020
					// in 2024 gives -4 and anchors on today four years back; AddYears turns 29
					// February into 28 February in a non-leap year.
					int an = this.integerInput1.Value - DateTime.Now.Year;
					if (an != 0)
                        DT1 = DT1.AddYears(an);
					DateTime DT3 = DT1;
					DateTime DT2 = DT1;
					// Day of week numbered Monday=1 to Sunday=7, since DayOfWeek gives Sunday as
					// 0.
					int j8 = (DT1.DayOfWeek == 0) ? 7 : (int)DT1.DayOfWeek;
					int ii = this.listViewEx1.SelectedItems[0].Index + 1;
					if (ii == 1) { DT3 = DT1; DT2 = DT1; }
					else if (ii == 2) { DT3 = DT1.AddDays(-1); DT2 = DT1.AddDays(-1); }
					else if (ii == 3) { DT3 = DT1.AddDays(-j8 + 1); DT2 = DT1.AddDays(-j8 + 7); }
					else if (ii == 4) { DT3 = DT1.AddDays(-j8 - 6); DT2 = DT1.AddDays(-j8); }
					else if (ii == 5) 
					{ 
						DT3 = new DateTime(DT1.Year, DT1.Month, 1);
						if (DT1.Month < 12) { DT2 = new DateTime(DT1.Year, DT1.Month + 1, 1).AddDays(-1); }
						else { DT2 = new DateTime(DT1.Year + 1, 1, 1).AddDays(-1); }
					}
					else if (ii == 6)
					{
						// Previous month, rolling January back to December of the prior year; its
						// end is the day before the first of the following month.
						if (DT1.Month > 1) { DT3 = new DateTime(DT1.Year, DT1.Month - 1, 1); }
						else { DT3 = new DateTime(DT1.Year - 1, 12, 1); }
						if (DT3.Month < 12) { DT2 = new DateTime(DT3.Year, DT3.Month + 1, 1).AddDays(-1); }
						else { DT2 = new DateTime(DT3.Year + 1, 1, 1).AddDays(-1); }
					}
					else if (ii == 7)
					{
						// Quarter number 1-4; for August trim is 3, giving 1 July to 30 September.
						int trim = ((DT1.Month - 1) / 3) + 1;
						DT3 = new DateTime(DT1.Year, (3 * trim) - 2, 1);
						DateTime dt4 = DT3.AddMonths(3);
						DT2 = dt4.AddDays(-1);
					}
					else if (ii == 8)
					{
						// Half-year: months 1-6 map to January-June and months 7-12 to
						// July-December.
						int trim = ((DT1.Month - 1) / 6) + 1;
						DT3 = new DateTime(DT1.Year, (6 * trim) - 5, 1);
						DT2 = DT3.AddMonths(6).AddDays(-1);					
					}
					else if (ii == 9)
					{
						DT3 = new DateTime(DT1.Year, 1, 1);
						DT2 = new DateTime(DT1.Year, 12, 31);
					}
					else if (ii == 10)
					{
						DT3 = new DateTime(DT1.Year, 1, 1);
						DT2 = new DateTime(DT1.Year, 12, 31);
						if (Globals.FiscalYearOffset != 0)
						{
							// Fiscal year starts the month after the offset. With offset 3, mois2
							// wraps to 3 in the next year; a May date gives i3 0 and a range from
							// 1 April to the end of March next year, while a February date gives
							// i3 1 and shifts both ends back a year.
							int mois2 = 12 + Globals.FiscalYearOffset;
							int an2 = DT1.Year;
							if (mois2 > 12) { mois2 = mois2 - 12; an2++; }
							int i3 = (DT1.Month > Globals.FiscalYearOffset) ? 0 : 1;
							DT3 = new DateTime(DT1.Year - i3, Globals.FiscalYearOffset + 1, 1);
							DT2 = new DateTime(an2 - i3, mois2, MercatorApi.Api.MonthLength(mois2, an2 - i3));
						}
					}
					else if (ii == 11)
					{
						DT3 = new DateTime(1900, 1, 1);
						if (this._MaxDateGeneral <= new DateTime(1900, 1, 1))
                        {
							DT2 = new DateTime(2099, 12, 31);
						} 
						else 
						{
							DT2 = this._MaxDateGeneral;
						}
					}
					else
					{
						// Positions beyond 11 leave both target dates unchanged.
						return;
					}
					if (this._MercatorDateTimeInput1 != null)
					{
						this._MercatorDateTimeInput1.Value = DT3;
					}
					if (this._MercatorDateTimeInput2 != null)
					{
						this._MercatorDateTimeInput2.Value = DT2;
					}
				}
			}
		}
        //===========================================================
		private void listViewEx1_SizeChanged(object sender, EventArgs e)
		{
			// Win32 ShowScrollBar with wBar 0 (horizontal bar) and bShow 0 hides the horizontal
			// scrollbar whenever the list changes size.
			ShowScrollBar(this.listViewEx1.Handle, 0, 0);
		}
        //===========================================================
		private void listDates_Resize(object sender, EventArgs e)
		{
			// Keeps the list filling the control's height minus 4 pixels.
			this.listViewEx1.Height = this.Height - 4;
		}
		//===========================================================
		[DllImport("user32.dll")]
		public static extern int  ShowScrollBar(IntPtr handle, int wBar, int bShow);
        //===========================================================
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        //===========================================================
		private void InitializeComponent()
		{
			this.listViewEx1 = new DevComponents.DotNetBar.Controls.ListViewEx();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.integerInput1 = new DevComponents.Editors.IntegerInput();
			((System.ComponentModel.ISupportInitialize)(this.integerInput1)).BeginInit();
			this.SuspendLayout();
			// 
			// listViewEx1
			// 
			this.listViewEx1.Border.Class = StringTable.StringPool.GetString(23623);
			this.listViewEx1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.listViewEx1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1});
			this.listViewEx1.FullRowSelect = true;
			this.listViewEx1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewEx1.LabelWrap = false;
			this.listViewEx1.Location = new System.Drawing.Point(1, 1);
			this.listViewEx1.MultiSelect = false;
			this.listViewEx1.Name = StringTable.StringPool.GetString(693515);
			this.listViewEx1.ShowGroups = false;
			this.listViewEx1.Size = new System.Drawing.Size(128, 195);
			this.listViewEx1.TabIndex = 0;
			this.listViewEx1.UseCompatibleStateImageBehavior = false;
			this.listViewEx1.View = System.Windows.Forms.View.Details;
			this.listViewEx1.SelectedIndexChanged += new System.EventHandler(this.listViewEx1_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 126;
			// 
			// integerInput1
			// 
			this.integerInput1.BackgroundStyle.Class = StringTable.StringPool.GetString(9244);
			this.integerInput1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.integerInput1.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
			this.integerInput1.Location = new System.Drawing.Point(135, 1);
			this.integerInput1.MaxValue = 2999;
			this.integerInput1.MinValue = 1900;
			this.integerInput1.Name = StringTable.StringPool.GetString(23478);
			this.integerInput1.ShowUpDown = true;
			this.integerInput1.Size = new System.Drawing.Size(54, 20);
			this.integerInput1.TabIndex = 1;
			this.integerInput1.Value = 2011;
			// 
			// ListDates
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.integerInput1);
			this.Controls.Add(this.listViewEx1);
			this.Name = StringTable.StringPool.GetString(2288128);
			this.Size = new System.Drawing.Size(193, 199);
			this.Resize += new System.EventHandler(this.listDates_Resize);
			((System.ComponentModel.ISupportInitialize)(this.integerInput1)).EndInit();
			this.ResumeLayout(false);
		}
    }
	//=============================================================
	public class ListDate : ListDates
	{
		/// <summary>
		/// Single-date variant: passes true, so only the first two entries are loaded.
		/// </summary>
		public ListDate()
            : base(true)
		{
			// Setting Height raises Resize, which sets the list to 54 pixels and overrides the 46
			// set in the base constructor.
			this.Height = 58; 
		}
	}
}

/*
 * A dialog that asks for a year and month, and for a quarter with its year, prefilled with the
 * previous calendar month and the quarter that month falls in. Passing hideYearMonth hides the
 * year/month row and zeroes its values. The two clear buttons set their pair of inputs to 0, which
 * counts as left blank. OK checks only the visible, non-zero year fields and closes the dialog
 * only when each has exactly four digits.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using MercatorApi;
using DevComponents.DotNetBar;
namespace Dialogs2 {
	internal class MonthYearPickerForm : RennoRio._BaseClasses.BaseForm2007 {
		private System.ComponentModel.IContainer components;

		private DevComponents.DotNetBar.PanelEx messagePanel;

		private System.Windows.Forms.PictureBox iconPicture;
		/// <summary>
		/// Hides Form.CancelButton; InitializeComponent also assigns the button to
		/// base.CancelButton so Escape still triggers it.
		/// </summary>
		public new DevComponents.DotNetBar.ButtonX CancelButton;
		public DevComponents.DotNetBar.ButtonX OkButton;

		//-- mois / annee
		private DevComponents.DotNetBar.ButtonX clearQuarterButton;
		private DevComponents.DotNetBar.ButtonX clearYearMonthButton;
		private RennoRio._BaseClasses.TorlevikLabelX quarterLabel;
		private RennoRio._BaseClasses.TorlevikLabelX yearMonthLabel;
		internal BlankZeroIntegerInput EndYear;
		internal BlankZeroIntegerInput Quarter;
		internal BlankZeroIntegerInput StartYear;
		internal BlankZeroIntegerInput StartMonth;

 public MonthYearPickerForm(bool hideYearMonth)
        {
            InitializeComponent();

            iconPicture.Image = RennoRio._Divers.GetSystemImageQuestion();

            RennoRio._Divers.ChangeForeColor(messagePanel);

            messagePanel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Il y a peut-être un problème entre le serveur et les tables", "Si el problema persiste contacte con tu distribuidor especificando qué ocurre", "Temos aqui um probleminha e não sei bem onde está");

            CancelButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);

            int mMois;
            int mAnnee; //-- extraction de la date 
            // Takes the previous month: in January Month - 1 gives 0, so it wraps to 12 and the
            // year drops by one.
            mMois = System.DateTime.Today.Month - 1;
            mAnnee = System.DateTime.Today.Year;
            if (mMois == 0)
            {
                mMois = 12;
                mAnnee -= 1;
            }
            StartYear.Value = mAnnee;
            EndYear.Value = mAnnee;
            StartMonth.Value = mMois;
            // Integer division groups months by three: month 11 gives (11 - 1) / 3 = 3, so the
            // quarter is 4; month 1 gives quarter 1.
            Quarter.Value = 1 + (int)(Math.Truncate((decimal)(((mMois - 1) / 3))));
            if (hideYearMonth == true)
            {
                yearMonthLabel.Visible = false;
                StartYear.Value = 0;
                StartYear.Visible = false;
                StartMonth.Value = 0;
                StartMonth.Visible = false;
                clearYearMonthButton.Visible = false;
                // 29 pixels is the gap between the year/month row (Y 80) and the quarter row (Y
                // 109), so the buttons and form move up by one row.
                OkButton.Top = OkButton.Top - 29;
                CancelButton.Top = CancelButton.Top - 29;
                this.Height = this.Height - 29;

            }
        }

        private void ClearYearMonth_Click(object sender, System.EventArgs e)
        {
            StartMonth.Value = 0;
            StartYear.Value = 0;
        }

        private void ClearQuarter_Click(object sender, System.EventArgs e)
        {
            Quarter.Value = 0;
            EndYear.Value = 0;
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {
            // A year of 999 gives "999", length 3, so it is rejected. The method returns before
            // DialogResult is set and the dialog stays open with focus on that field.
            if (StartYear.Visible)
                if (StartYear.Value != 0)
                {
                    int startYearValue = StartYear.Value;
                    if (startYearValue.ToString().Length != 4)
                    {
                        RennoRio._Divers.FocusError(StartYear);
                        return;
                    } //-- longueur
                }
            if (EndYear.Visible)
                if (EndYear.Value != 0)
                {
                    int endYearValue = EndYear.Value;
                    if (endYearValue.ToString().Length != 4)
                    {
                        RennoRio._Divers.FocusError(EndYear);
                        return;
                    } //-- longueur
                }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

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
       /// MinValue 0 lets every input hold the blank value 0, while MaxValue caps month at 12,
       /// quarter at 4 and year at 2999.
       /// </summary>
       private void InitializeComponent()
        {
            this.messagePanel = new DevComponents.DotNetBar.PanelEx();
            this.iconPicture = new System.Windows.Forms.PictureBox();
            this.CancelButton = new DevComponents.DotNetBar.ButtonX();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this.clearQuarterButton = new DevComponents.DotNetBar.ButtonX();
            this.clearYearMonthButton = new DevComponents.DotNetBar.ButtonX();
            this.EndYear = new BlankZeroIntegerInput();
            this.Quarter = new BlankZeroIntegerInput();
            this.StartYear = new BlankZeroIntegerInput();
            this.StartMonth = new BlankZeroIntegerInput();
            this.quarterLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.yearMonthLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            ((System.ComponentModel.ISupportInitialize)(this.iconPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Quarter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonth)).BeginInit();
            this.SuspendLayout();
            this.messagePanel.AntiAlias = false;
            this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.messagePanel.Location = new System.Drawing.Point(55, 19);
            this.messagePanel.Name = "sfemblem1";
            this.messagePanel.Size = new System.Drawing.Size(304, 36);
            this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.messagePanel.Style.BorderWidth = 0;
            this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.messagePanel.Style.GradientAngle = 90;
            this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.messagePanel.Style.WordWrap = true;
            this.messagePanel.TabIndex = 0;
            this.iconPicture.BackColor = System.Drawing.Color.Transparent;
            this.iconPicture.Location = new System.Drawing.Point(12, 12);
            this.iconPicture.Name = "se180d6624f81f8768d3eb41395fae982";
            this.iconPicture.Size = new System.Drawing.Size(32, 32);
            this.iconPicture.TabIndex = 23;
            this.iconPicture.TabStop = false;
            this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(190, 166);
            this.CancelButton.Name = "scbe128e44992b71c50a0b0ffd3d16cf3";
            this.CancelButton.Size = new System.Drawing.Size(77, 24);
            this.CancelButton.TabIndex = 10;
            this.CancelButton.Text = "Annuler";
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.OkButton.Location = new System.Drawing.Point(107, 166);
            this.OkButton.Name = "sb5db586b63d12c3aeaeee25e3cb89b6d";
            this.OkButton.Size = new System.Drawing.Size(77, 24);
            this.OkButton.TabIndex = 9;
            this.OkButton.Text = "Confirmer";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            this.clearQuarterButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.clearQuarterButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.clearQuarterButton.Image = Resources2.tinyclose;
            this.clearQuarterButton.Location = new System.Drawing.Point(310, 109);
            this.clearQuarterButton.Name = "sc54189a9588178c66d8865a521022a20";
            this.clearQuarterButton.Size = new System.Drawing.Size(20, 20);
            this.clearQuarterButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.clearQuarterButton.TabIndex = 8;
            this.clearQuarterButton.TabStop = false;
            this.clearQuarterButton.Click += new System.EventHandler(this.ClearQuarter_Click);
            this.clearYearMonthButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.clearYearMonthButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.clearYearMonthButton.Image = Resources2.tinyclose;
            this.clearYearMonthButton.Location = new System.Drawing.Point(310, 80);
            this.clearYearMonthButton.Name = "s62c4ee3928c2e55c115086b7d4073e65";
            this.clearYearMonthButton.Size = new System.Drawing.Size(20, 20);
            this.clearYearMonthButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.clearYearMonthButton.TabIndex = 4;
            this.clearYearMonthButton.TabStop = false;
            this.clearYearMonthButton.Click += new System.EventHandler(this.ClearYearMonth_Click);
            this.EndYear.BackgroundStyle.Class = "";
            this.EndYear.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.EndYear.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.EndYear.Increment = 0;
            this.EndYear.Location = new System.Drawing.Point(241, 109);
            this.EndYear.MaxValue = 2999;
            this.EndYear.MinValue = 0;
            this.EndYear.Name = "s37a821280c34a4d49ffeb8412be568ed";
            this.EndYear.ShowUpDown = true;
            this.EndYear.Size = new System.Drawing.Size(58, 20);
            this.EndYear.TabIndex = 7;
            this.Quarter.BackgroundStyle.Class = "";
            this.Quarter.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Quarter.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.Quarter.Increment = 0;
            this.Quarter.Location = new System.Drawing.Point(191, 109);
            this.Quarter.MaxValue = 4;
            this.Quarter.MinValue = 0;
            this.Quarter.Name = "s812c72f44a9dac8f040717bdcfbcd9a8";
            this.Quarter.ShowUpDown = true;
            this.Quarter.Size = new System.Drawing.Size(41, 20);
            this.Quarter.TabIndex = 6;
            this.StartYear.BackgroundStyle.Class = "";
            this.StartYear.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.StartYear.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.StartYear.Increment = 0;
            this.StartYear.Location = new System.Drawing.Point(241, 80);
            this.StartYear.MaxValue = 2999;
            this.StartYear.MinValue = 0;
            this.StartYear.Name = "s94b83cbab28f4883f43721f268598d86";
            this.StartYear.ShowUpDown = true;
            this.StartYear.Size = new System.Drawing.Size(58, 20);
            this.StartYear.TabIndex = 3;
            this.StartMonth.BackgroundStyle.Class = "";
            this.StartMonth.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.StartMonth.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.StartMonth.Increment = 0;
            this.StartMonth.Location = new System.Drawing.Point(191, 80);
            this.StartMonth.MaxValue = 12;
            this.StartMonth.MinValue = 0;
            this.StartMonth.Name = "sf11d7dec99da71bb1131b7a0f7f6cc48";
            this.StartMonth.ShowUpDown = true;
            this.StartMonth.Size = new System.Drawing.Size(41, 20);
            this.StartMonth.TabIndex = 2;
            // 
            // quarterLabel
            // 
            this.quarterLabel.BackgroundStyle.Class = "";
            this.quarterLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.quarterLabel.Location = new System.Drawing.Point(43, 108);
            this.quarterLabel.Name = "s2ad2329c35e344628faa9f28b7efc3fa";
            this.quarterLabel.Size = new System.Drawing.Size(141, 23);
            this.quarterLabel.TabIndex = 5;
            this.quarterLabel.Text = "Quantième trimestre";
            this.quarterLabel.Text0 = "";
            this.quarterLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.quarterLabel.TextE = "EXERCICE";
            this.quarterLabel.TextN = "Quantième trimestre";
            // 
            // yearMonthLabel
            // 
            this.yearMonthLabel.BackgroundStyle.Class = "";
            this.yearMonthLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.yearMonthLabel.Location = new System.Drawing.Point(43, 79);
            this.yearMonthLabel.Name = "sf54350dbec489094826d4088edeab093";
            this.yearMonthLabel.Size = new System.Drawing.Size(141, 23);
            this.yearMonthLabel.TabIndex = 1;
            this.yearMonthLabel.Text = "Année / mois";
            this.yearMonthLabel.Text0 = "";
            this.yearMonthLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.yearMonthLabel.TextE = "PERIODE";
            this.yearMonthLabel.TextN = "ANNEE/MOIS";
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(371, 211);
            this.Controls.Add(this.clearQuarterButton);
            this.Controls.Add(this.clearYearMonthButton);
            this.Controls.Add(this.EndYear);
            this.Controls.Add(this.Quarter);
            this.Controls.Add(this.StartYear);
            this.Controls.Add(this.StartMonth);
            this.Controls.Add(this.quarterLabel);
            this.Controls.Add(this.yearMonthLabel);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.messagePanel);
            this.Controls.Add(this.iconPicture);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "s3bcaa099ba22e5706e8da8cbc58b3fd7";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.iconPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Quarter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartMonth)).EndInit();
            this.ResumeLayout(false);

        }
    }
}

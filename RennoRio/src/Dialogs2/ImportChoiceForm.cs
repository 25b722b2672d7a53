/*
 * A modal dialog asks the user to pick one of three import formats or cancel, and can show two
 * checkboxes beneath the buttons. The constructor picks which checkboxes show and where from a
 * tri-state value. ShowImportChoice fills the caption, message, icon and cancel text, then blocks
 * on ShowDialog. Each of the Yes, No and Always handlers stores its format in selectedFormat
 * before closing, and ShowImportChoice returns that field.
 */
namespace Dialogs2
{
	internal class ImportChoiceForm : RennoRio._BaseClasses.BaseForm2007
	{

		#region "Windows Form Designer generated code "

		internal ImportChoiceForm(System.Windows.Forms.CheckState checkState, bool showSecondCheckBox) : base()
		{
			
			//This call is required by the Windows Form Designer.
			InitializeComponent();
			MessagePanel.TabStop = false;

			// Indeterminate keeps the first checkbox hidden; if the second is also hidden, the
			// height of 149 trims the empty checkbox row.
			if (checkState == System.Windows.Forms.CheckState.Indeterminate)
			{
			    if (!showSecondCheckBox)
			    {
			        this.Height = 149;
			    }
			}
			else
			{
			    this.FirstCheckBox.Visible = true;
			    // Checked gives true and Unchecked gives false.
			    FirstCheckBox.Checked = checkState == System.Windows.Forms.CheckState.Checked;
			}

			if (showSecondCheckBox)
			{
			    this.SecondCheckBox.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, "affecter les URLs saisies à toutes les URLs de ce regroupement","assign URLs to match the ones filled in all the URLs of this grouping","affectar as URLs completadas para todas as URLs deste agrupamento");
			    this.SecondCheckBox.Visible = true;
			    SecondCheckBox.Checked = checkState == System.Windows.Forms.CheckState.Checked;
			    if (checkState == System.Windows.Forms.CheckState.Indeterminate)
			    {
			        // With the first checkbox hidden, the second moves left into its slot at x 26.
			        this.SecondCheckBox.Left = this.FirstCheckBox.Left;
			    }
			}

			
			
		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			YesButton = new DevComponents.DotNetBar.ButtonX();
			IconPictureBox = new System.Windows.Forms.PictureBox();
			MessagePanel = new DevComponents.DotNetBar.PanelEx();
			AlwaysButton = new DevComponents.DotNetBar.ButtonX();
			NoButton = new DevComponents.DotNetBar.ButtonX();
			AbortButton = new DevComponents.DotNetBar.ButtonX();
			FirstCheckBox = new RennoRio._BaseClasses.CheckBoxX();
			SecondCheckBox = new RennoRio._BaseClasses.CheckBoxX();
			((System.ComponentModel.ISupportInitialize)this.IconPictureBox).BeginInit();
			this.SuspendLayout();
			// 
			// YesButton
			// 
			this.YesButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.YesButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.YesButton.Location = new System.Drawing.Point(26, 85);
			this.YesButton.Name = "YesButton";
			this.YesButton.Size = new System.Drawing.Size(77, 24);
			this.YesButton.TabIndex = 0;
			this.YesButton.Text = "Oui";

			
			this.YesButton.Click += new System.EventHandler(this.YesButton_Click);
			// 
			// IconPictureBox
			// 
			this.IconPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.IconPictureBox.Location = new System.Drawing.Point(10, 10);
			this.IconPictureBox.Name = "IconPictureBox";
			this.IconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.IconPictureBox.TabIndex = 3;
			this.IconPictureBox.TabStop = false;
			// 
			// MessagePanel
			// 
			this.MessagePanel.AntiAlias = false;
			this.MessagePanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.MessagePanel.Location = new System.Drawing.Point(53, 19);
			this.MessagePanel.Name = "MessagePanel";
			this.MessagePanel.Size = new System.Drawing.Size(316, 53);
			this.MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.Raised;
			this.MessagePanel.Style.BorderWidth = 0;
			this.MessagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPanelText;
			this.MessagePanel.Style.GradientAngle = 90;
			this.MessagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.MessagePanel.Style.WordWrap = true;
			this.MessagePanel.TabIndex = 4;
			// 
			// AlwaysButton
			// 
			this.AlwaysButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.AlwaysButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.AlwaysButton.Location = new System.Drawing.Point(192, 85);
			this.AlwaysButton.Name = "AlwaysButton";
			this.AlwaysButton.Size = new System.Drawing.Size(77, 24);
			this.AlwaysButton.TabIndex = 2;
			this.AlwaysButton.Text = "Toujours";

			
			this.AlwaysButton.Click += new System.EventHandler(this.AlwaysButton_Click);
			// 
			// NoButton
			// 
			this.NoButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.NoButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.NoButton.Location = new System.Drawing.Point(109, 85);
			this.NoButton.Name = "NoButton";
			this.NoButton.Size = new System.Drawing.Size(77, 24);
			this.NoButton.TabIndex = 1;
			this.NoButton.Text = "Non";

			
			this.NoButton.Click += new System.EventHandler(this.NoButton_Click);
			// 
			// AbortButton
			// 
			this.AbortButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.AbortButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.AbortButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.AbortButton.Location = new System.Drawing.Point(275, 85);
			this.AbortButton.Name = "AbortButton";
			this.AbortButton.Size = new System.Drawing.Size(77, 24);
			this.AbortButton.TabIndex = 3;
			this.AbortButton.Text = "Annuler";

			
			// 
			// FirstCheckBox
			// 
			// 
			// 
			// 
			this.FirstCheckBox.BackgroundStyle.Class = "";
			this.FirstCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.FirstCheckBox.Location = new System.Drawing.Point(26, 128);
			this.FirstCheckBox.Name = "FirstCheckBox";
			this.FirstCheckBox.Size = new System.Drawing.Size(100, 23);
			this.FirstCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.FirstCheckBox.TabIndex = 5;
			this.FirstCheckBox.Text = "Ne plus me redemander";
			this.FirstCheckBox.Visible = false;
			// 
			// SecondCheckBox
			// 
			this.SecondCheckBox.AutoSize = true;
			// 
			// 
			// 
			this.SecondCheckBox.BackgroundStyle.Class = "";
			this.SecondCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.SecondCheckBox.Location = new System.Drawing.Point(192, 128);
			this.SecondCheckBox.Name = "SecondCheckBox";
			this.SecondCheckBox.Size = new System.Drawing.Size(71, 15);
			this.SecondCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.SecondCheckBox.TabIndex = 6;
			this.SecondCheckBox.Text = "affecter les URLs saisies à toutes les URLs de ce regroupement";
			this.SecondCheckBox.Visible = false;
			// 
			// frmLoadRegExpValidItemsCheck
			// 
			this.AcceptButton = this.YesButton;
			this.ClientSize = new System.Drawing.Size(381, 163);
			this.Controls.Add(this.SecondCheckBox);
			this.Controls.Add(this.FirstCheckBox);
			this.Controls.Add(this.AbortButton);
			this.Controls.Add(this.NoButton);
			this.Controls.Add(this.AlwaysButton);
			this.Controls.Add(this.MessagePanel);
			this.Controls.Add(this.IconPictureBox);
			this.Controls.Add(this.YesButton);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLoadRegExpValidItemsCheck";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)this.IconPictureBox).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.Windows.Forms.PictureBox IconPictureBox;
		private DevComponents.DotNetBar.ButtonX YesButton;
		private DevComponents.DotNetBar.ButtonX AlwaysButton;
		private DevComponents.DotNetBar.ButtonX NoButton;
		private DevComponents.DotNetBar.PanelEx MessagePanel;
		/// <summary>
		/// Written only by the three button handlers; returned by ShowImportChoice after the dialog
		/// closes.
		/// </summary>
		private MercatorImporter.ImporterFormats selectedFormat;
		private DevComponents.DotNetBar.ButtonX AbortButton;
		internal RennoRio._BaseClasses.CheckBoxX FirstCheckBox;
		internal RennoRio._BaseClasses.CheckBoxX SecondCheckBox;
	    private System.ComponentModel.IContainer components;

	    internal MercatorImporter.ImporterFormats ShowImportChoice(string message, string caption, System.Windows.Forms.MessageBoxIcon icon, string cancelText)
		{
			this.Text = caption;
			this.MessagePanel.Text = message;
			if (icon != System.Windows.Forms.MessageBoxIcon.None)
			{
				IconPictureBox.Image = RennoRio._Divers.GetSystemImage(icon);
			}
			else
			{
				IconPictureBox.Image = null;
				IconPictureBox.Visible = false;
			}
			this.AbortButton.Text = cancelText;
			RennoRio._Divers.ChangeForeColor(this.MessagePanel);
			System.Windows.Forms.DialogResult dialogResult = this.ShowDialog(RennoRio.Globals.ScreenWindow);
			// Cancel closes through AbortButton's DialogResult without setting selectedFormat, so
			// the field keeps whatever value it held before.
			return selectedFormat;
		}
		private void YesButton_Click(System.Object sender, System.EventArgs e)
		{
			// Yes
		    this.selectedFormat = MercatorImporter.ImporterFormats.Chargez;

		    Close();
		}
		private void NoButton_Click(System.Object sender, System.EventArgs e)
		{
			// No
			this.selectedFormat = MercatorImporter.ImporterFormats.ChargezOuVerifiez;
			
			Close();
		}
		private void AlwaysButton_Click(System.Object sender, System.EventArgs e)
		{
			// Yes all
			this.selectedFormat = MercatorImporter.ImporterFormats.Advanced;
			
			Close();
		}
		#endregion
	}
}

/*
 * A fixed-size modal dialog that asks for a month and year in a masked text box, beside a question
 * icon and a word-wrapping message panel. OK and Cancel close it with DialogResult.OK or Cancel,
 * and Enter and Escape press them. InfoPanel and MonthYearInput are internal, so other code in the
 * assembly can set the message and read the entry.
 */
using System.Windows.Forms;
using System.Drawing;
using RennoRio._BaseClasses;
using DevComponents.DotNetBar;
using RennoRio;

namespace Dialogs2
{
	internal class MonthYearDialog : BaseForm2007
	{

		private System.ComponentModel.IContainer components;
		private PictureBox IconPictureBox;
		internal PanelEx InfoPanel;
		/// <summary>
		/// The new modifier hides Form.CancelButton, so the designer assigns this button to
		/// base.CancelButton to keep Escape working.
		/// </summary>
		internal new ButtonX CancelButton;
		private ButtonX OkButton;
		internal MonthYearTextBox MonthYearInput;

		public MonthYearDialog()
		{

			//Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();

			//Ajoutez une initialisation quelconque après l'appel InitializeComponent()
			IconPictureBox.Image = _Divers.GetSystemImageQuestion();
			// This runs after InitializeComponent because InfoPanel must exist before its colours
			// change.
			_Divers.ChangeForeColor(InfoPanel);

		}

		//La méthode substituée Dispose du formulaire pour nettoyer la liste des composants.
		protected override void Dispose(bool disposing)
		{
			// The container is released only on an explicit Dispose, not from the finalizer path.
			if (disposing)
			{
				if ((components != null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//REMARQUE : la procédure suivante est requise par le Concepteur Windows Form
		//Elle peut être modifiée en utilisant le Concepteur Windows Form.  
		//Ne la modifiez pas en utilisant l'éditeur de code.
		private void InitializeComponent()
		{
			this.InfoPanel = new PanelEx();
			this.IconPictureBox = new PictureBox();
			this.CancelButton = new ButtonX();
			this.OkButton = new ButtonX();
			this.MonthYearInput = new MonthYearTextBox();
			((System.ComponentModel.ISupportInitialize)this.IconPictureBox).BeginInit();
			this.SuspendLayout();
			//InfoPanel
			this.InfoPanel.AntiAlias = false;
			this.InfoPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.InfoPanel.Location = new System.Drawing.Point(53, 17);
			this.InfoPanel.Name = StringPool.GetString(22087);
			this.InfoPanel.Size = new System.Drawing.Size(266, 53);
			this.InfoPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.InfoPanel.Style.BorderWidth = 0;
			this.InfoPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.InfoPanel.Style.GradientAngle = 90;
			this.InfoPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.InfoPanel.Style.WordWrap = true;
			this.InfoPanel.TabIndex = 4;
			//IconPictureBox
			this.IconPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.IconPictureBox.Location = new System.Drawing.Point(10, 10);
			this.IconPictureBox.Name = StringPool.GetString(22106);
			this.IconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.IconPictureBox.TabIndex = 7;
			this.IconPictureBox.TabStop = false;
			//CancelButton
			this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.Location = new System.Drawing.Point(168, 130);
			this.CancelButton.Name = StringPool.GetString(22157);
			this.CancelButton.Size = new System.Drawing.Size(77, 24);
			this.CancelButton.TabIndex = 3;
			this.CancelButton.Text = StringPool.GetString(8831);
			//OkButton
			this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.Location = new System.Drawing.Point(85, 130);
			this.OkButton.Name = StringPool.GetString(22179);
			this.OkButton.Size = new System.Drawing.Size(77, 24);
			this.OkButton.TabIndex = 2;
			this.OkButton.Text = StringPool.GetString(8863);
			//MonthYearInput
			this.MonthYearInput.BackgroundStyle.Class = StringPool.GetString(9106);
			this.MonthYearInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.MonthYearInput.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
			this.MonthYearInput.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Default;
			this.MonthYearInput.Location = new System.Drawing.Point(133, 76);
			this.MonthYearInput.Mask = StringPool.GetString(699085);
			this.MonthYearInput.Name = StringPool.GetString(1035513);
			this.MonthYearInput.Size = new System.Drawing.Size(66, 20);
			this.MonthYearInput.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.MonthYearInput.TabIndex = 0;
			this.MonthYearInput.Text = "";
			this.MonthYearInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.MonthYearInput.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
			//MonthYearDialog
			this.AcceptButton = this.OkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = this.CancelButton;
			this.ClientSize = new System.Drawing.Size(334, 170);
			this.Controls.Add(this.MonthYearInput);
			this.Controls.Add(this.InfoPanel);
			this.Controls.Add(this.IconPictureBox);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.OkButton);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringPool.GetString(1035548);
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)this.IconPictureBox).EndInit();
			this.ResumeLayout(false);
		}
	}
}

/*
 * A fixed-size modal dialog that asks for a 64-bit integer, shown with a question icon, a message
 * panel, and OK and Cancel buttons. The buttons close it with DialogResult.OK or Cancel, and Enter
 * and Escape press them. Its controls are internal, so other code in the assembly can set the
 * message and read NumericInput.
 */
using System.Windows.Forms;
using RennoRio;
using RennoRio._BaseClasses;
using DevComponents.DotNetBar;
using System.Drawing;

namespace Dialogs2
{
	internal class NumberInputDialog : BaseForm2007
	{

		private System.ComponentModel.IContainer components;
		private PictureBox IconPictureBox;
		protected internal ButtonX OkButton;
		/// <summary>
		/// The new modifier hides Form.CancelButton; assigning it to base.CancelButton keeps Escape
		/// bound to this button.
		/// </summary>
		protected internal new ButtonX CancelButton;
		protected internal PanelEx InfoPanel;
		/// <summary>
		/// The designer turns on its up-down arrows and binds F2 to its free-text button.
		/// </summary>
		internal Integer64InputReadOnlyPro NumericInput;

		public NumberInputDialog()
		{

			//Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();

			//Ajoutez une initialisation quelconque après l'appel InitializeComponent()
			IconPictureBox.Image = _Divers.GetSystemImageQuestion();
			// This must follow InitializeComponent, which creates InfoPanel.
			_Divers.ChangeForeColor(InfoPanel);

		}

		//La méthode substituée Dispose du formulaire pour nettoyer la liste des composants.
		protected override void Dispose(bool disposing)
		{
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
			this.NumericInput = new Integer64InputReadOnlyPro();
			((System.ComponentModel.ISupportInitialize)this.IconPictureBox).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.NumericInput).BeginInit();
			this.SuspendLayout();
			//InfoPanel
			this.InfoPanel.AntiAlias = false;
			this.InfoPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.InfoPanel.Location = new System.Drawing.Point(53, 17);
			this.InfoPanel.Name = StringPool.GetString(22087);
			this.InfoPanel.Size = new System.Drawing.Size(225, 53);
			this.InfoPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.InfoPanel.Style.BorderWidth = 0;
			this.InfoPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.InfoPanel.Style.GradientAngle = 90;
			this.InfoPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.InfoPanel.Style.WordWrap = true;
			this.InfoPanel.TabIndex = 8;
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
			this.CancelButton.Location = new System.Drawing.Point(148, 124);
			this.CancelButton.Name = StringPool.GetString(22157);
			this.CancelButton.Size = new System.Drawing.Size(77, 24);
			this.CancelButton.TabIndex = 2;
			this.CancelButton.Text = StringPool.GetString(8831);
			//OkButton
			this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.Location = new System.Drawing.Point(65, 124);
			this.OkButton.Name = StringPool.GetString(22179);
			this.OkButton.Size = new System.Drawing.Size(77, 24);
			this.OkButton.TabIndex = 1;
			this.OkButton.Text = StringPool.GetString(8863);
			//NumericInput
			this.NumericInput.BackgroundStyle.Class = StringPool.GetString(9244);
			this.NumericInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.NumericInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
			this.NumericInput.Location = new System.Drawing.Point(102, 76);
			this.NumericInput.Name = StringPool.GetString(23478);
			this.NumericInput.ShowUpDown = true;
			this.NumericInput.Size = new System.Drawing.Size(92, 20);
			this.NumericInput.TabIndex = 0;
			//NumberInputDialog
			this.AcceptButton = this.OkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = this.CancelButton;
			this.ClientSize = new System.Drawing.Size(288, 161);
			this.Controls.Add(this.NumericInput);
			this.Controls.Add(this.InfoPanel);
			this.Controls.Add(this.IconPictureBox);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.OkButton);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringPool.GetString(1035488);
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)this.IconPictureBox).EndInit();
			((System.ComponentModel.ISupportInitialize)this.NumericInput).EndInit();
			this.ResumeLayout(false);
		}
	}
}

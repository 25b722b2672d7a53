/*
 * A fixed-size dialog that shows a message next to a question icon, with two right-aligned number
 * boxes and OK and Annuler buttons. The message panel, both inputs and both buttons are protected
 * internal, so code in the assembly can set the message and read both values after ShowDialog. OK,
 * or Enter, closes it with DialogResult.OK; Annuler, or Esc, closes it with DialogResult.Cancel.
 */
using System.Windows.Forms;
using System.Drawing;
using RennoRio;
using RennoRio._BaseClasses;
using DevComponents.DotNetBar;

namespace Dialogs2 {
    internal class DoubleValueDialog : BaseForm2007 {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox QuestionPicture;
        protected internal RennoRio._BaseClasses.DoubleInputReadOnlyPro FirstValueInput;
        protected internal DevComponents.DotNetBar.ButtonX OkButton;
        protected internal DevComponents.DotNetBar.ButtonX CancelChoiceButton;
        protected internal DevComponents.DotNetBar.PanelEx MessagePanel;
        protected internal RennoRio._BaseClasses.DoubleInputReadOnlyPro SecondValueInput;

        public DoubleValueDialog():base(){

            //Cet appel est requis par le concepteur.
            InitializeComponent();

            // This must run after InitializeComponent, because QuestionPicture and MessagePanel
            // stay null until it creates them.
            QuestionPicture.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(this.MessagePanel);
        }

        //La méthode substituée Dispose du formulaire pour nettoyer la liste des composants.
        protected override void Dispose(bool disposing){
            if (disposing){
                if (components != null){
                    components.Dispose();
                }

            }
            base.Dispose(disposing);

        }


        //REMARQUE : la procédure suivante est requise par le Concepteur Windows Form
        //Elle peut être modifiée en utilisant le Concepteur Windows Form.
        //Ne la modifiez pas en utilisant l'éditeur de code.
        private void InitializeComponent() {
            this.MessagePanel = new DevComponents.DotNetBar.PanelEx();
            this.QuestionPicture = new System.Windows.Forms.PictureBox();
            this.CancelChoiceButton = new DevComponents.DotNetBar.ButtonX();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this.FirstValueInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            this.SecondValueInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            ((System.ComponentModel.ISupportInitialize)(this.QuestionPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FirstValueInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SecondValueInput)).BeginInit();
            this.SuspendLayout();
            // MessagePanel
            this.MessagePanel.AntiAlias = false;
            this.MessagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.MessagePanel.Location = new System.Drawing.Point(53, 17);
            this.MessagePanel.Name = "ccbe8f7f931ef2e07d6ac7c6cd3a37670";
            this.MessagePanel.Size = new System.Drawing.Size(302, 53);
            this.MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.MessagePanel.Style.BorderWidth = 0;
            this.MessagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.MessagePanel.Style.GradientAngle = 90;
            this.MessagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.MessagePanel.Style.WordWrap = true;
            this.MessagePanel.TabIndex = 0;
            // QuestionPicture
            this.QuestionPicture.BackColor = System.Drawing.Color.Transparent;
            this.QuestionPicture.Location = new System.Drawing.Point(10, 10);
            this.QuestionPicture.Name = "c9372c03d32980e151e55ddd6a404b856";
            this.QuestionPicture.Size = new System.Drawing.Size(32, 32);
            this.QuestionPicture.TabIndex = 7;
            this.QuestionPicture.TabStop = false;
            // CancelChoiceButton
            this.CancelChoiceButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelChoiceButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelChoiceButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelChoiceButton.Location = new System.Drawing.Point(193, 124);
            this.CancelChoiceButton.Name = "c3eda0ba028f828db9ebbce738cd5c4c7";
            this.CancelChoiceButton.Size = new System.Drawing.Size(77, 24);
            this.CancelChoiceButton.TabIndex = 4;
            this.CancelChoiceButton.Text = "Annuler";
            // OkButton
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(110, 124);
            this.OkButton.Name = "cb3dc123202e296storageCf0f8f801a89a23cd70e85427733d";
            this.OkButton.Size = new System.Drawing.Size(77, 24);
            this.OkButton.TabIndex = 3;
            this.OkButton.Text = "OK";
            // FirstValueInput
            this.FirstValueInput.Border.Class = "TextBoxBorder";
            this.FirstValueInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.FirstValueInput.Location = new System.Drawing.Point(61, 76);
            this.FirstValueInput.Name = "c2fc120162b8f85ad2e81715303cf4587";
            this.FirstValueInput.Size = new System.Drawing.Size(119, 20);
            this.FirstValueInput.TabIndex = 1;
            this.FirstValueInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // SecondValueInput
            this.SecondValueInput.Border.Class = "TextBoxBorder";
            this.SecondValueInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.SecondValueInput.Location = new System.Drawing.Point(198, 76);
            this.SecondValueInput.Name = "ccd8d262db80d8a9ba27e3a0349f9fdd8";
            this.SecondValueInput.Size = new System.Drawing.Size(119, 20);
            this.SecondValueInput.TabIndex = 2;
            this.SecondValueInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // DoubleValueDialog
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(06F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelChoiceButton;
            this.ClientSize = new System.Drawing.Size(376, 161);
            this.Controls.Add(this.SecondValueInput);
            this.Controls.Add(this.FirstValueInput);
            this.Controls.Add(this.MessagePanel);
            this.Controls.Add(this.QuestionPicture);
            this.Controls.Add(this.CancelChoiceButton);
            this.Controls.Add(this.OkButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "c5f436af0efcf7fcd805f93f43af9dcfa";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.QuestionPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FirstValueInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SecondValueInput)).EndInit();
            this.ResumeLayout(false);

        }

    }

}

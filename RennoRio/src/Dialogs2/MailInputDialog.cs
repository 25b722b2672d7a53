/*
 * Asks for one mail address in a fixed-size modal dialog. Cancel closes the form through its
 * DialogResult. OK has no DialogResult of its own, so its click handler closes the dialog only
 * when the box's validator passes. Otherwise it moves focus to the box and leaves the dialog open.
 */
namespace Dialogs2
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Data.OleDb;
    using System.Data;
    using System.Xml.Xsl;
    using DevComponents.DotNetBar;
    using RennoRio._BaseClasses;
    using RennoRio;

    internal class MailInputDialog : BaseForm2007
    {
        private System.ComponentModel.IContainer components;
        protected internal DevComponents.DotNetBar.ButtonX OkButton;
        protected internal new DevComponents.DotNetBar.ButtonX CancelButton;
        protected internal DevComponents.DotNetBar.PanelEx MessagePanel;
        internal System.Windows.Forms.PictureBox QuestionIcon;
        internal BindableTextBoxMail MailTextBox;

        public MailInputDialog()
        {
            InitializeComponent();

            QuestionIcon.Image = _Divers.GetSystemImageQuestion();

            _Divers.ChangeForeColor(MessagePanel);

            // InitializeComponent makes the custom button visible, with an image and a Ctrl+Enter
            // shortcut, so hiding it has to come after that call.
            MailTextBox.ButtonCustom.Visible = false;

        }

        /// <summary>
        /// Also reached through Enter, because OkButton is the AcceptButton; only setting
        /// DialogResult here ends the modal loop.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (MailTextBox.controlValidator.ValidateNow())
            {
                this.DialogResult = DialogResult.OK;
            }
            else _Divers.FocusError(MailTextBox);
        }

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                                                new System.ComponentModel.ComponentResourceManager(
                                                typeof(MailInputDialog));
            this.MessagePanel = new DevComponents.DotNetBar.PanelEx();
            this.QuestionIcon = new System.Windows.Forms.PictureBox();
            this.CancelButton = new DevComponents.DotNetBar.ButtonX();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this.MailTextBox =
                                                                    new BindableTextBoxMail();
            ((System.ComponentModel.ISupportInitialize)(this.QuestionIcon)).BeginInit();
            this.SuspendLayout();
            //
            // MessagePanel
            //
            this.MessagePanel.Anchor =
                                                ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top |
                                                System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.MessagePanel.AntiAlias = false;
            this.MessagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.MessagePanel.Location = new System.Drawing.Point(53, 17);
            this.MessagePanel.Name =
                                StringPool.GetString(0x5647);
            this.MessagePanel.Size = new System.Drawing.Size(294, 53);
            this.MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.MessagePanel.Style.BorderWidth = 0;
            this.MessagePanel.Style.ForeColor.ColorSchemePart =
                                                                DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.MessagePanel.Style.GradientAngle = 90;
            this.MessagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.MessagePanel.Style.WordWrap = true;
            this.MessagePanel.TabIndex = 8;
            //
            // QuestionIcon
            //
            this.QuestionIcon.BackColor = System.Drawing.Color.Transparent;
            this.QuestionIcon.Location = new System.Drawing.Point(10, 10);
            this.QuestionIcon.Name =
                            StringPool.GetString(0x565A);

            this.QuestionIcon.Size = new System.Drawing.Size(32, 32);
            this.QuestionIcon.TabIndex = 7;
            this.QuestionIcon.TabStop = false;
            //
            // CancelButton
            //
            this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelButton.DialogResult = DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(182, 124);
            this.CancelButton.Name =
                                StringPool.GetString(22157);
            this.CancelButton.Size = new System.Drawing.Size(77, 24);
            this.CancelButton.TabIndex = 2;
            this.CancelButton.Text =
                                                StringPool.GetString(0x227F);
            //
            // OkButton
            //
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OkButton.Location = new System.Drawing.Point(99, 124);
            this.OkButton.Name =
                                StringPool.GetString(22179);
            this.OkButton.Size = new System.Drawing.Size(77, 24);
            this.OkButton.TabIndex = 1;
            this.OkButton.Text =
                                                StringPool.GetString(0x229F);
            this.OkButton.Click +=
                                    new System.EventHandler(this.OkButton_Click);
            //
            // MailTextBox
            //
            this.MailTextBox.Border.Class =
                            StringPool.GetString(0x2392);

            this.MailTextBox.Border.CornerType =
                                                DevComponents.DotNetBar.eCornerType.Square;
            this.MailTextBox.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject(
                                                            StringPool.GetString(0x5A72))));
            this.MailTextBox.ButtonCustom.Shortcut =
                                            (DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter);
            this.MailTextBox.ButtonCustom.Visible = true;
            this.MailTextBox.Location = new System.Drawing.Point(65, 76);
            this.MailTextBox.Name =
                        StringPool.GetString(0x5AC1);
            this.MailTextBox.NameForMailControl = null;
            this.MailTextBox.Size = new System.Drawing.Size(231, 20);
            this.MailTextBox.TabIndex = 0;
            //
            // MailInputDialog
            //
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(357, 161);
            this.Controls.Add(this.MailTextBox);
            this.Controls.Add(this.MessagePanel);
            this.Controls.Add(this.QuestionIcon);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetString(0x5AEA);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.QuestionIcon)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

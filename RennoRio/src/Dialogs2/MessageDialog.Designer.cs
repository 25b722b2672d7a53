using System;
using System.Drawing;
using System.Windows.Forms;
using RennoRio;

namespace Dialogs2 {
    internal class MessageDialog : RennoRio._BaseClasses.BaseForm2007
    {
        protected int TopOffset;
        protected int WidthAdjust;
        internal string PendingMessage;
        internal bool KeyHandlingEnabled = false;

        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components;

        internal DevComponents.DotNetBar.PanelEx MessagePanel;
        private System.Windows.Forms.PictureBox pictureIcon;
        protected internal DevComponents.DotNetBar.ButtonX DismissButton;
        protected internal DevComponents.DotNetBar.ButtonX YesButton;
        protected internal RennoRio._BaseClasses.ButtonNoEnter OkButton;

        private bool showYes = true;
        private bool showNo = true;

        internal MessageDialog(string message, string okText, string yesText, string noText) {
            showYes = yesText != null;
            showNo = noText != null;
            InitializeComponent();
            if (okText == MercatorApi.Api.Iif_langue(Globals.Langue, 1) && yesText == null && noText == null) {
                pictureIcon.Image = _Divers.GetSystemImage(System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            else {
                pictureIcon.Image = _Divers.GetSystemImageQuestion();
            }
            _Divers.ChangeForeColor(MessagePanel);
            MessagePanel.Text = message;
            OkButton.Text = okText;
            if (YesButton != null)
            {
                YesButton.Text = yesText;
            }
            else
            {
                YesButton.Visible = false;
            }
            if (DismissButton != null)
            {
                DismissButton.Text = noText;
            }
            else
            {
                DismissButton.Visible = false;
            }
            string b = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
            string c = MercatorApi.Api.Iif_langue(Globals.Langue, 3);
            if (noText == b || noText == c)
            {
                base.CancelButton = DismissButton;
            }
            else if (yesText == b || yesText == c)
            {
                base.CancelButton = YesButton;
            }
            else if (okText == b || okText == c)
            {
                base.CancelButton = OkButton;
            }
            AdjustLayout();
        }

        private void MessageDialog_Load(object sender, System.EventArgs e)
        {
            AdjustLayout();
        }

        private void AdjustLayout()
        {
            System.Drawing.SizeF textSize = System.Drawing.Size.Empty;
            int spacing = 6;
            int margin = 40;
            int padding = 10;
            int buttonTop;
            if (pictureIcon.Image != null)
            {
                MessagePanel.Left = pictureIcon.Bounds.Right + 16;
            }
            else {
                MessagePanel.Left = pictureIcon.Left;
            }
            MessagePanel.Size = MessagePanel.GetAutoSize();
            int minWidth = 110;
            Rectangle workingArea = _Divers.GetWorkingArea();
            if (MessagePanel.Size.Width > workingArea.Width / 3) {
                MessagePanel.Size = MessagePanel.GetAutoSize(workingArea.Width / 3);
            }
            else {
                if (MessagePanel.Size.Width < minWidth) {
                    MessagePanel.Width = minWidth;
                }
            }
            if (this.Text.Length > 0)
            {
                System.Drawing.Font font = this.Font;
                Graphics graphics = this.CreateGraphics();
                textSize = graphics.MeasureString(this.Text, font);
                graphics.Dispose();
                textSize.Width = textSize.Width + 2f;
                textSize.Height += 2f;
                if (textSize.Width > (float)MessagePanel.Width) {
                    MessagePanel.Width = Convert.ToInt32(textSize.Width);
                }
            }
            int bottom = Math.Max(MessagePanel.Bounds.Bottom, pictureIcon.Bounds.Bottom);
            buttonTop = ((bottom + 16) + TopOffset);
            OkButton.Top = buttonTop;
            YesButton.Top = buttonTop;
            DismissButton.Top = buttonTop;
            int buttonsWidth = (OkButton.Width + (showYes ? (YesButton.Width + spacing) : 0)) + (showNo ? (DismissButton.Width + spacing) : 0);
            int formWidth = buttonsWidth + (margin * 2);
            if (buttonsWidth < MessagePanel.Bounds.Right + padding) {
                Rectangle bounds = MessagePanel.Bounds;
                formWidth = bounds.Right + padding;
            }
            else {
                MessagePanel.Width += ((formWidth - MessagePanel.Bounds.Right) - padding);
            }
            int left = ((formWidth - buttonsWidth) + WidthAdjust) / 2;
            OkButton.Left = left;
            left += OkButton.Width + spacing;
            if (showYes)
            {
                YesButton.Left = left;
                left += YesButton.Width + spacing;
            }
            if (showNo)
            {
                DismissButton.Left = left;
                left += DismissButton.Width + spacing;
            }
            YesButton.Visible = showYes;
            DismissButton.Visible = showNo;
            {
                Rectangle bounds2 = MessagePanel.Bounds;
                textSize = new System.Drawing.Size(((bounds2.Right + padding) + System.Windows.Forms.SystemInformation.FixedFrameBorderSize.Width * 2), (OkButton.Bounds.Bottom + padding + System.Windows.Forms.SystemInformation.FixedFrameBorderSize.Height * 2 + System.Windows.Forms.SystemInformation.CaptionHeight));
                this.Size = new System.Drawing.Size(Convert.ToInt32(textSize.Width) + WidthAdjust, Convert.ToInt32(textSize.Height));
                if (Globals.IsMajuroFlag) {
                    System.Windows.Forms.Form form = Globals.MainInstance.WonTopForm();
                    if (form != null && form.Width > this.Width) {
                        if (form.Height > this.Height) {
                            this.Location = new System.Drawing.Point(form.Left + (form.Width - this.Width) / 2, form.Top + (form.Height - this.Height) / 2);
                        }
                    }
                }
            }
        }

        private void OkButton_Click(object sender, System.EventArgs e)
        {
            if (OkButton.DialogResult == System.Windows.Forms.DialogResult.None) {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void MessageDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (KeyHandlingEnabled && e.KeyCode != System.Windows.Forms.Keys.Return)
            {
                if (OkButton.DialogResult != System.Windows.Forms.DialogResult.None)
                {
                    base.AcceptButton = null;
                    if (!showYes && !showNo)
                    {
                        base.CancelButton = OkButton;
                    }
                    OkButton.DialogResult = System.Windows.Forms.DialogResult.None;
                    OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
                    OkButton.BackColor = System.Drawing.Color.Red;
                    OkButton.ForeColor = System.Drawing.Color.White;
                    OkButton.Font = new System.Drawing.Font(OkButton.Font, System.Drawing.FontStyle.Bold);
                    OkButton.NoEnter = true;
                }
                if (!string.IsNullOrEmpty(PendingMessage))
                {
                    _Divers.PlaySoundFile(PendingMessage);
                    PendingMessage = null;
                }
            }
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            MessagePanel = new DevComponents.DotNetBar.PanelEx();
            pictureIcon = new System.Windows.Forms.PictureBox();
            DismissButton = new DevComponents.DotNetBar.ButtonX();
            YesButton = new DevComponents.DotNetBar.ButtonX();
            OkButton = new RennoRio._BaseClasses.ButtonNoEnter();
            ((System.ComponentModel.ISupportInitialize)pictureIcon).BeginInit();
            this.SuspendLayout();
            //
            // paneL1
            //
            MessagePanel.AntiAlias = false;
            MessagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            MessagePanel.Location = new System.Drawing.Point(53, 17);
            MessagePanel.Name = "paneL1";
            MessagePanel.Size = new System.Drawing.Size(225, 53);
            MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            MessagePanel.Style.BorderWidth = 0;
            MessagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            MessagePanel.Style.GradientAngle = 90;
            MessagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            MessagePanel.Style.WordWrap = true;
            MessagePanel.TabIndex = 0;
            //
            // pictureIcon
            //
            pictureIcon.BackColor = System.Drawing.Color.Transparent;
            pictureIcon.Location = new System.Drawing.Point(10, 10);
            pictureIcon.Name = "pictureIcon";
            pictureIcon.Size = new System.Drawing.Size(32, 32);
            pictureIcon.TabIndex = 9;
            pictureIcon.TabStop = false;
            //
            // buttonNo
            //
            DismissButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            DismissButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            DismissButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            DismissButton.Location = new System.Drawing.Point(192, 85);
            DismissButton.Name = "buttonNo";
            DismissButton.Size = new System.Drawing.Size(77, 24);
            DismissButton.TabIndex = 3;
            DismissButton.Text = "Non";
            //
            // buttonYes
            //
            YesButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            YesButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            YesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            YesButton.Location = new System.Drawing.Point(109, 85);
            YesButton.Name = "buttonYes";
            YesButton.Size = new System.Drawing.Size(77, 24);
            YesButton.TabIndex = 2;
            YesButton.Text = "Oui";
            //
            // buttonOk
            //
            OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            OkButton.Location = new System.Drawing.Point(26, 85);
            OkButton.Name = "buttonOk";
            OkButton.Size = new System.Drawing.Size(77, 24);
            OkButton.TabIndex = 1;
            OkButton.Text = "Ok";
            OkButton.Click += new System.EventHandler(OkButton_Click);
            //
            // DropDatabaseForm
            //
            base.AcceptButton = OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(290, 121);
            this.Controls.Add(DismissButton);
            this.Controls.Add(YesButton);
            this.Controls.Add(OkButton);
            this.Controls.Add(MessagePanel);
            this.Controls.Add(pictureIcon);
            this.DoubleBuffered = true;
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            this.Name = "DropDatabaseForm";
            base.ShowIcon = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            base.Load += new System.EventHandler(MessageDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(MessageDialog_KeyDown);
            ((System.ComponentModel.ISupportInitialize)pictureIcon).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

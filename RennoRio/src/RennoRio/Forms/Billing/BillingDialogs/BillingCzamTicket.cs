/*
 * Shows two ticket texts side by side in a WinForms dialog and lets the user print the second one
 * to a configured port, confirm with buttonGo or cancel. The constructor fills both panes, sets
 * the button captions by language and enables or disables the buttons from the ticket text, the
 * PRINT_CZAM flag, the FRANC_PORT setting and the ticket count. When the dialog is shown, focus
 * goes to the first usable printing button. FrancButton_Click builds the output from ParamPosMap
 * settings (pattern replacements, optional OEM conversion, headers, separator lines, footers) and
 * sends it to the port at least once. When the ticket count is positive and every send succeeds,
 * the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using MercatorPos;
using MercatorApi;
using MercatorTunnel;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Billing.BillingDialogs
{
    public class BillingCzamTicket : BaseForm2007
    {
        /// <summary>
        /// Holds nbre_tickets; FrancButton_Click uses it for the number of sends (at least one) and
        /// to decide whether a successful print closes the dialog.
        /// </summary>
        private int _francChecker = 0;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TextBox TextBoxResume1;
        private System.Windows.Forms.TextBox TextBoxResume2;
        protected internal ButtonX buttonCancel;
        protected internal ButtonX buttonGo;
        private ButtonX FrancButton;

        public BillingCzamTicket(string ticket1, string ticket2, int nbre_tickets, string PRINT_CZAM)
        {
            _francChecker = nbre_tickets;

            InitializeComponent();

            buttonGo.Text = _Divers.Iif_langue(Globals.Langue, "Imprimer ticket", "Drucke Ticket", "Print ticket");
            buttonCancel.Text = _Divers.Iif_langue(Globals.Langue, "Annuler le ticket", "Storniere Ticket", "Cancel ticket");

            StringBuilder s = new StringBuilder();
            foreach (char c in ticket1)
            {
                // Every control character below a space, including CR and tab, becomes a line
                // break (CR LF). "A\r\nB" therefore shows as "A", an empty line, then "B".
                if (c < ' ')
                    s.Append("\r\n");
                else
                    s.Append(c);
            }

            TextBoxResume1.Text = s.ToString();
            TextBoxResume2.Text = ticket2;
            // FrancButton is visible only when PRINT_CZAM is exactly "O".
            FrancButton.Visible = PRINT_CZAM == "O";

            // An empty second ticket disables both printing buttons; an empty FRANC_PORT does so
            // only when PRINT_CZAM is "O".
            if (ticket2 == "" || ((Globals.ParamPosMap["FRANC_PORT"] == "") && (PRINT_CZAM == "O")))
            {
                buttonGo.Enabled = false;
                FrancButton.Enabled = false;
            }

            // A positive ticket count also disables buttonGo and buttonCancel, leaving FrancButton
            // as the way to finish with OK.
            if (nbre_tickets > 0)
            {
                buttonGo.Enabled = false;
                buttonCancel.Enabled = false;
            }

            // Enter is bound to buttonGo only while it is enabled.
            if (buttonGo.Enabled)
            {
                this.AcceptButton = buttonGo;
            }
        }

        private void BillingCzamTicket_Load(object sender, EventArgs e)
        {
            splitContainer1.Panel1.BackColor = Globals.FormBackColorValue;
        }

        private void BillingCzamTicket_Shown(object sender, EventArgs e)
        {
            // FrancButton gets focus when it is visible and enabled; otherwise buttonGo does if
            // usable; otherwise focus is left as it is.
            if (this.FrancButton.Visible)
            {
                if (this.FrancButton.Enabled)
                {
                    this.FrancButton.Focus();
                    return;
                }
            }
            if (this.buttonGo.Visible && buttonGo.Enabled)
            {
                this.buttonGo.Focus();
                return;
            }
        }

        private void FrancButton_Click(object sender, EventArgs e)
        {
            string ticket = Pos.SuperTrim(TextBoxResume2.Text);

            // Each replacement runs only when both its start and end patterns are non-empty.
            if (Globals.ParamPosMap["FRANC_START_PATTERN"] != "")
            {
                if (Globals.ParamPosMap["FRANC_END_PATTERN"] != "")
                {
                    ticket = Pos.ReplaceInTicket(ticket, '@', Globals.ParamPosMap["FRANC_START_PATTERN"], Globals.ParamPosMap["FRANC_END_PATTERN"]);
                }
            }

            if (Globals.ParamPosMap["TICPRINT_START_PATTERN"] != "")
            {
                if (Globals.ParamPosMap["TICPRINT_END_PATTERN"] != "")
                {
                    ticket = Pos.ReplaceInTicket(ticket, '|', Globals.ParamPosMap["TICPRINT_START_PATTERN"], Globals.ParamPosMap["TICPRINT_END_PATTERN"]);
                }
            }

            if (Globals.ParamPosMap.ContainsKey("FRANC_CONV_UTF"))
            {
                if (Globals.ParamPosMap["FRANC_CONV_UTF"] == "OEM")
                {
                    ticket = Api.AnsiToOem(ticket);
                }
            }

            string charact;
            // The separator text defaults to "-" when the key is missing or empty.
            if (!Globals.ParamPosMap.ContainsKey("FRANC_CANCEL_CHAR") || Globals.ParamPosMap["FRANC_CANCEL_CHAR"] == "")
                charact = "-";
            else
                charact = Pos.Evaluate(Globals.ParamPosMap["FRANC_CANCEL_CHAR"]);

            if (Globals.ParamPosMap.ContainsKey("FRANC_HEADER1"))
            {
                if (Globals.ParamPosMap["FRANC_HEADER1"] != "")
                {
                    ticket = Pos.Evaluate(Globals.ParamPosMap["FRANC_HEADER1"]) + ticket;
                }
            }

            // HEADER2 is prepended after HEADER1, so it ends up above it: ticket "T", HEADER1 "A",
            // HEADER2 "B" gives "BAT".
            if (Globals.ParamPosMap.ContainsKey("FRANC_HEADER2"))
            {
                if (Globals.ParamPosMap["FRANC_HEADER2"] != "")
                {
                    ticket = Pos.Evaluate(Globals.ParamPosMap["FRANC_HEADER2"]) + ticket;
                }
            }

            // Adds one line per unit of size: size 3 with "-" appends "\n-\n-\n-"; size 0 adds
            // nothing.
            for (int d = 1; d <= Api.ValSafeInt(Globals.ParamPosMap["FRANC_TICKET_SEPARATOR_SIZE"]); d++)
                ticket = ticket + "\n" + charact;

            // FOOTER1 starts on a new line, while FOOTER2 below is joined directly to it with no
            // line break.
            ticket = ticket + "\n" + Pos.Evaluate(Globals.ParamPosMap["FRANC_FOOTER1"]);

            if (Globals.ParamPosMap.ContainsKey("FRANC_FOOTER2"))
            {
                if (Globals.ParamPosMap["FRANC_FOOTER2"] != "")
                {
                    ticket += Pos.Evaluate(Globals.ParamPosMap["FRANC_FOOTER2"]);
                }
            }


            bool ok = true;
            // Sends Max(1, _francChecker) copies: a count of 0 sends once, 3 sends three times. &=
            // does not short-circuit, so every send runs, and one failure makes ok false.
            for (int i = 1; i <= Api.Max(1, _francChecker); i++)
            {
                ok &= Pos.SendToPort(Globals.ParamPosMap["FRANC_PORT"], ticket, Globals.ParamPosMap["FRANC_TYPE"]);
            }

            // After a failure the dialog stays open. With a positive count, success closes it with
            // OK; with a count of 0, focus moves to buttonGo for confirmation.
            if (ok)
            {
                if (_francChecker > 0)
                {
                    this.DialogResult = DialogResult.OK;
                }
                else buttonGo.Focus();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here, and only on an explicit dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.FrancButton = new DevComponents.DotNetBar.ButtonX();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonGo = new DevComponents.DotNetBar.ButtonX();
            this.TextBoxResume1 = new System.Windows.Forms.TextBox();
            this.TextBoxResume2 = new System.Windows.Forms.TextBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.FrancButton);
            this.splitContainer1.Panel1.Controls.Add(this.buttonCancel);
            this.splitContainer1.Panel1.Controls.Add(this.buttonGo);
            this.splitContainer1.Panel1.Controls.Add(this.TextBoxResume1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.TextBoxResume2);
            this.splitContainer1.Size = new System.Drawing.Size(461, 374);
            this.splitContainer1.SplitterDistance = 203;
            this.splitContainer1.TabIndex = 0;
            // 
            // FrancButton
            // 
            this.FrancButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.FrancButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.FrancButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.FrancButton.Image = global::Dialogs2.Resources2.printer32;
            this.FrancButton.Location = new System.Drawing.Point(72, 195);
            this.FrancButton.Name = "FrancButton";
            this.FrancButton.Size = new System.Drawing.Size(54, 54);
            this.FrancButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.FrancButton.TabIndex = 1;
            this.FrancButton.Click += new System.EventHandler(this.FrancButton_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(104, 336);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(77, 24);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonGo
            // 
            this.buttonGo.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonGo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonGo.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonGo.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonGo.Location = new System.Drawing.Point(21, 336);
            this.buttonGo.Name = "buttonGo";
            this.buttonGo.Size = new System.Drawing.Size(77, 24);
            this.buttonGo.TabIndex = 2;
            this.buttonGo.Text = "OK";
            // 
            // TextBoxResume1
            // 
            this.TextBoxResume1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TextBoxResume1.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextBoxResume1.Location = new System.Drawing.Point(0, 0);
            this.TextBoxResume1.Multiline = true;
            this.TextBoxResume1.Name = "TextBoxResume1";
            this.TextBoxResume1.ReadOnly = true;
            this.TextBoxResume1.Size = new System.Drawing.Size(203, 174);
            this.TextBoxResume1.TabIndex = 0;
            // 
            // TextBoxResume2
            // 
            this.TextBoxResume2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TextBoxResume2.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TextBoxResume2.Location = new System.Drawing.Point(0, 0);
            this.TextBoxResume2.Multiline = true;
            this.TextBoxResume2.Name = "TextBoxResume2";
            this.TextBoxResume2.ReadOnly = true;
            this.TextBoxResume2.Size = new System.Drawing.Size(254, 374);
            this.TextBoxResume2.TabIndex = 0;
            // 
            // BillingCzamTicket
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(461, 374);
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "BillingCzamTicket";
            this.ShowIcon = false;
            this.Text = "Ticket";
            this.Load += new System.EventHandler(this.BillingCzamTicket_Load);
            this.Shown += new System.EventHandler(this.BillingCzamTicket_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}

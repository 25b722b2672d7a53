/*
 * A message window that has two modes, compose and view. An empty content argument opens it for
 * composing; otherwise it shows a received message read-only. In view mode the action button
 * switches the form into a reply, which reuses the same controls. In compose mode the button runs
 * the stored procedure INT_envoiMail once per recipient line, all inside one transaction, and
 * closes the form only if every call succeeds.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio._BaseClasses;
using TextBoxX = RennoRio._BaseClasses.TextBoxX;
using System.Data.SqlClient;

namespace RennoRio.Forms.Other
{
    public class MMailForm : BaseForm
    {
        /// <summary>
        /// The exp constructor argument, kept so that a reply can put it back as the sender.
        /// </summary>
        private string m_expediteur;
        /// <summary>
        /// True in compose mode. It decides what the action button does and which control gets
        /// focus.
        /// </summary>
        private bool m_isAnnonce;
        #region boutons
        private IContainer components;
        private LabelX txt_labelDe;
        private LabelX txt_labelA;
        private TextBoxX txt_message;
        private DevComponents.DotNetBar.ButtonX txt_Action;
        private TextBoxX txt_exp;
        private TextBoxX txt_destinataires;
        #endregion

        public MMailForm(string exp,string from, string[] to, string content, DateTime moment)
            :base("form.suivi.message")
        {
            // Must run first so the controls exist before the constructor sets their text.
            InitializeComponent();
            m_expediteur = exp;

            if (!Globals.DesignModeFlag)
            { MinimumSize = new Size(300, 330); }

            txt_labelDe.Text = Api.Iif_langue(Globals.Langue, "label.fiche.expe", "label.fiche.expe.italia", "label.fiche.expe.English", "De :");
            // A non-empty from replaces exp as the displayed sender. For example, exp "a" with
            // from "" shows "a".
            if (String.IsNullOrEmpty(from))
                txt_exp.Text = exp;
            else
                txt_exp.Text = from;
            txt_exp.ReadOnly = true;

            txt_labelA.Text = Api.Iif_langue(Globals.Langue, "label.suivi.message.a", "label.suivi.message.a.italia", "label.suivi.message.a.English", "A :");
            txt_destinataires.Lines = to;
            txt_destinataires.ReadOnly = true;

            txt_message.Text = content;
            if (string.IsNullOrEmpty(content))
            {
                txt_Action.Text = Api.Iif_langue(Globals.Langue, "label.suivi.message.cmd.nvCxt", "label.suivi.message.cmd.nvCxt.italia", "label.suivi.message.cmd.nvCxt.English", "OK");
                m_isAnnonce = true;
            }
            else
            {
                txt_Action.Text = Api.Iif_langue(Globals.Langue, "label.suivi.message.cmd.reponse", "label.suivi.message.cmd.reponse.italia", "label.suivi.message.cmd.reponse.English", "label.suivi.message.cmd.reponse.deutsch");
                m_isAnnonce = false;
                txt_message.ReadOnly = true;
                // Reply is allowed only when the displayed sender contains "<". For example, "Bob
                // <x>" enables the button and "Bob" disables it.
                txt_Action.Enabled = txt_exp.Text.Contains("<");
            }
            if (!m_isAnnonce)
            {
                // Only view mode appends the date and time to the title.
                Text += " " + moment.ToShortDateString() + " " + moment.ToShortTimeString();
            }
        }

        /// <summary>
        /// Hooked to FullInitialized in InitializeComponent.
        /// </summary>
        private void FrmChat_FullInitialized(object sender, EventArgs e)
        {
            if (m_isAnnonce)
                txt_message.Focus();
            else
                txt_Action.Focus();
        }

        private void txt_Action_Click(object sender, EventArgs e)
        {
            if (m_isAnnonce)
            {
                // A blank or whitespace-only message is refused, and nothing is sent.
                if (txt_message.Text.Trim() == "")
                {
                    _Divers.FocusError(txt_message);
                    return;
                }
            }

            if (!m_isAnnonce)
            {
                // This turns the view into a reply: the old sender becomes the recipient, exp
                // becomes the sender again, and the text is prefixed with "De: ". The return makes
                // this click send nothing.
                txt_destinataires.Text = txt_exp.Text;
                txt_exp.Text = m_expediteur;
                txt_message.Text = "De: " + txt_message.Text;

                txt_Action.Text = Api.Iif_langue(Globals.Langue, "label.suivi.message.cmd.nvCxt", "label.suivi.message.cmd.nvCxt.italia", "label.suivi.message.cmd.nvCxt.English", "OK");
                // Stays disabled until the first edit, which the handler subscribed below turns
                // back on.
                txt_Action.Enabled = false;
                txt_message.ReadOnly = false;
                txt_message.TextChanged += txt_message_TextChanged;
                m_isAnnonce = true;
                txt_message.Focus();
                txt_message.Select(0, 0);
                return;
            }
            else
            {
                using (MercatorSqlConnection conn = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    // With no connection the method returns silently and the form stays open.
                    if (conn.Connection == null)
                        return;
                    using (SqlTransaction tran = conn.Connection.BeginTransaction())
                    {
                        using (SqlCommand cmd = new SqlCommand("INT_envoiMail",conn.Connection,tran))
                        {
                            // Lines that are blank after TrimEnd are skipped. If every line is
                            // blank, the loop makes no call, then commits and closes.
                            foreach (string s in txt_destinataires.Lines)
                            {
                                if (s.TrimEnd() == "") continue;
                                // Cleared because the same command is reused for each recipient.
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@exp", txt_exp.Text).SqlDbType = SqlDbType.Char;
                                cmd.Parameters.AddWithValue("@dest", s).SqlDbType = SqlDbType.Char;
                                cmd.Parameters.AddWithValue("@cxt", txt_message.Text).SqlDbType = SqlDbType.Char;
                                // The first failure rolls back every insert already made and
                                // leaves the form open.
                                if (!Api.SqlExec(cmd)) { Api.SafeRollback(tran); return; };
                            }
                            Api.SafeCommit(tran);
                            Close();
                        }
                    }
                }
            }
        }

        private void txt_message_TextChanged(object sender, EventArgs e)
        {
            // Unsubscribes itself so that it runs for one edit only.
            txt_message.TextChanged -= txt_message_TextChanged;
            txt_Action.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// The "De :" and "A :" label texts set here are overwritten by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (MMailForm));
            txt_exp = new TextBoxX();
            txt_labelDe = new LabelX();
            txt_destinataires = new TextBoxX();
            txt_labelA = new LabelX();
            txt_message = new TextBoxX();
            txt_Action = new DevComponents.DotNetBar.ButtonX();
            SuspendLayout();
            // 
            // txt_exp
            // 
            txt_exp.Anchor = AnchorStyles.Top;
            txt_exp.Border.Class = "TextBoxBorder";
            txt_exp.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txt_exp.Location = new Point(88, 12);
            txt_exp.Name = "txt_exp";
            txt_exp.Size = new Size(193, 20);
            txt_exp.TabIndex = 1;
            // 
            // txt_labelDe
            // 
            txt_labelDe.Anchor = AnchorStyles.Top;
            txt_labelDe.BackgroundStyle.Class = "";
            txt_labelDe.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txt_labelDe.Location = new Point(-35, 9);
            txt_labelDe.Name = "txt_labelDe";
            txt_labelDe.Size = new Size(106, 23);
            txt_labelDe.TabIndex = 0;
            txt_labelDe.Text = "De :";
            txt_labelDe.TextAlignment = StringAlignment.Far;
            // 
            // txt_destinataires
            // 
            txt_destinataires.Anchor = AnchorStyles.Top;
            txt_destinataires.Border.Class = "TextBoxBorder";
            txt_destinataires.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txt_destinataires.Location = new Point(88, 41);
            txt_destinataires.Multiline = true;
            txt_destinataires.Name = "txt_destinataires";
            txt_destinataires.Size = new Size(193, 94);
            txt_destinataires.TabIndex = 3;
            // 
            // txt_labelA
            // 
            txt_labelA.Anchor = AnchorStyles.Top;
            txt_labelA.BackgroundStyle.Class = "";
            txt_labelA.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txt_labelA.Location = new Point(-35, 38);
            txt_labelA.Name = "txt_labelA";
            txt_labelA.Size = new Size(106, 23);
            txt_labelA.TabIndex = 2;
            txt_labelA.Text = "A :";
            txt_labelA.TextAlignment = StringAlignment.Far;
            // 
            // txt_message
            // 
            txt_message.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txt_message.Border.Class = "TextBoxBorder";
            txt_message.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            txt_message.Location = new Point(12, 141);
            txt_message.Multiline = true;
            txt_message.Name = "txt_message";
            txt_message.ScrollBars = ScrollBars.Vertical;
            txt_message.Size = new Size(336, 125);
            txt_message.TabIndex = 4;
            // 
            // txt_Action
            // 
            txt_Action.AccessibleRole = AccessibleRole.PushButton;
            txt_Action.Anchor = AnchorStyles.Bottom;
            txt_Action.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            txt_Action.Location = new Point(136, 275);
            txt_Action.Name = "txt_Action";
            txt_Action.Size = new Size(92, 24);
            txt_Action.TabIndex = 5;
            txt_Action.Text = "OK";
            txt_Action.Click += txt_Action_Click;
            // 
            // MMailForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(360, 308);
            Controls.Add(txt_Action);
            Controls.Add(txt_message);
            Controls.Add(txt_destinataires);
            Controls.Add(txt_labelA);
            Controls.Add(txt_exp);
            Controls.Add(txt_labelDe);
            Icon = ((Icon) (resources.GetObject("$this.Icon")));
            Name = "MMailForm";
            Text = "Message";
            FullInitialized += FrmChat_FullInitialized;
            ResumeLayout(false);
        }

        #endregion
    }
}

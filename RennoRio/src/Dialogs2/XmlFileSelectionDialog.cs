/*
 * Shows a modal list of XML file descriptors for the user to tick, together with a stored e-mail
 * address and a daily-execution flag. The constructor sets localized captions and list behaviour.
 * The Load handler adds one checked row per descriptor, attaches a check-all/clear-all context
 * menu, and reads the address and flag from the database in one batch. OK validates the address
 * and writes both settings back. It then copies each row's check state into the descriptor in its
 * Tag and closes with OK if any row is checked, else Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using IneoSmtp;
using MercatorApi;
using RennoRio;
using RennoRio.Forms.Accounting.AccountingClasses;

namespace Dialogs2
{
    using RennoRio._BaseClasses;
    
    internal class XmlFileSelectionDialog : BaseForm2007
    {
        /// <summary>
        /// Descriptor list given to the constructor; the list reference is kept, not copied, and is
        /// read only when the form loads.
        /// </summary>
        private List<XmlFileDescriptor> _listeClear;
        private IContainer components;
        public ButtonX cancelButton;
        public ButtonX okButton;
        private PanelEx panelEx1;
        private PictureBox pictureBox2;
        private ListViewEx listView1;
        private ColumnHeader ColumnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader ColumnHeader3;
        internal TextBoxX emailTextBox;
        private RennoRio._BaseClasses.LabelX labelX1;
        internal RennoRio._BaseClasses.CheckBoxX copyCheckBox;

        /// <summary>
        /// Only captions and list behaviour are set here; rows are added later by the Load handler.
        /// </summary>
        public XmlFileSelectionDialog(List<XmlFileDescriptor> listeClear)
        {
            InitializeComponent();
            _listeClear = listeClear;
            pictureBox2                            .Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(panelEx1);

            panelEx1                                        .Text    = RennoRio._Divers.Iif_langue(Globals.Langue, "File(s) to be sent", "Fichier(s) à soumettre", "Datei/en senden");
            cancelButton                                    .Text    = Api.Iif_langue(Globals.Langue, 1);
            ColumnHeader3                                   .Text    = RennoRio._Divers.Iif_langue(Globals.Langue, "File name", "Nom du fichier", "Datei der ");
            columnHeader2                                   .Text    = RennoRio._Divers.Iif_langue(Globals.Langue, "Description", "Description", "Beschreibung");


            labelX1.Text = RennoRio._Divers.Iif_langue(Globals.Langue, "Email address :", "Email address :", "E-Mail-Adresse:");
            copyCheckBox           .Text = RennoRio._Divers.Iif_langue(Globals.Langue, "Execute every day","Execute every day","Execute every day");
            listView1                                     .BeginUpdate();
            listView1                                     .View = View.Details;
            listView1                                     .UseCompatibleStateImageBehavior = false;
            listView1                                     .MultiSelect = false;
            // Check boxes give each row the selection state that OK copies into IsActive;
            // MultiSelect off limits highlighting only, not checking.
            listView1                                     .CheckBoxes = true;
            listView1                                     .FullRowSelect = true;
            listView1                                     .GridLines = true;
            listView1                                     .EndUpdate();
        }




        private void UploadFiles_Load(object sender, EventArgs deb)
        {
            listView1                                           .BeginUpdate();
            listView1                                           .Items.Clear();

           
            foreach (XmlFileDescriptor xmlFileIn in _listeClear)
            {
                // The first subitem is blank because column one is only the 20-pixel check box
                // column; the others show the account code and the result of JustStem on the file
                // path.
                ListViewItem item                                                =
                    new ListViewItem (new[] { "", xmlFileIn.AccountCode, Api.JustStem(xmlFileIn.FilePath)});
             
                  
                // Every row starts checked, so pressing OK without changes activates all
                // descriptors.
                item.Checked                                     = true;
                item.Tag                                         = xmlFileIn;

                ListViewItem x                                  = listView1.Items.Add(item);
            }
            listView1                                           .EndUpdate();


            
            listView1                                           .ContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem menuItemMarkAll                                   = new ToolStripMenuItem(RennoRio._Divers.Iif_langue(Globals.Langue, "Check all", "Cocher tout", "Alles markieren"));
            menuItemMarkAll                                                     .Name = @"bbde7a166f464ac2a2e9ea691b73e15b";
            // Both menu items share Menu_marquer, which tells them apart by their Name.
            menuItemMarkAll                                                     .Click += Menu_marquer;

            ToolStripMenuItem menuItemUnMarkAll                                 = new ToolStripMenuItem(RennoRio._Divers.Iif_langue(Globals.Langue, "Clear all", "Effacer tout", "Alles abwählen"));
            menuItemUnMarkAll.Name                                              = @"bbde7a2a2e9ea691b73ec852ecf8654a3";
            menuItemUnMarkAll.Click                                            += Menu_marquer;
            listView1.ContextMenuStrip.Items.AddRange(new ToolStripMenuItem[]{menuItemMarkAll, menuItemUnMarkAll});


            string       c_mail                               = @"";
            bool         c_chekbox                            = false;

            // One batch returns two result sets: Tables[0] carries the stored address in
            // c_commentaire_debug and Tables[1] the flag in env_journa; buttonX2_Click updates the
            // same rows.
            string sqlMail                                     =
                @"/*MAIL AM Drariro*/
                                select * from tcentral where corbill_rtc_id=4
                                /*chekbox*/
                                select env_journa from corbill_env where env_key=4712 and env_is_application=1
                            ";

            string connStr = Globals.RepDataValue;
            DataSet dsMail = Api.Zselect(connStr, sqlMail);
            // A null DataSet leaves the defaults, an empty address and an unchecked box.
            if (dsMail != null)
            {
                if (dsMail.Tables[0].Rows.Count > 0)
                {
                    c_mail           = dsMail.Tables[0].Rows[0]["c_commentaire_debug"].ToString().Trim();
                }
                if (dsMail.Tables[1].Rows.Count > 0)
                {
                    // Only the trimmed text "1" counts as checked; any other value, including
                    // empty, leaves the box off.
                    c_chekbox        = dsMail.Tables[1].Rows[0]["env_journa"].ToString().Trim() == "1";
                }
            }
            // With no stored address the field falls back to the EMAIL entry of
            // Globals.ParamIdentifMap.
            if (c_mail == "")
            {
                emailTextBox.Text = Globals.ParamIdentifMap["EMAIL"];
            }
            else
            {
                emailTextBox.Text =   c_mail;
            }

            copyCheckBox.Checked = c_chekbox;

           
        }
        void  Menu_marquer(object o, EventArgs e)
        {
            ToolStripMenuItem menu                          = (ToolStripMenuItem) o;
            // The clear-all item's Name contains "a2a2" and the check-all item's does not, so
            // clear-all unchecks every row and check-all checks every row.
            bool marquer                                    = !menu.Name.Contains(@"a2a2");
           
         
            foreach (ListViewItem item in listView1.Items)
            {
                item.Checked                                = marquer;
            }
            
        }



        private void buttonX2_Click(object sender, EventArgs e)
        {

            emailTextBox.Text = emailTextBox.Text.Trim();
            // An empty or rejected address keeps the dialog open, moves focus to the field and
            // saves nothing.
            if (emailTextBox.Text == "" || !Smtp.CheckEmails(emailTextBox.Text))
            {
                RennoRio._Divers.FocusError(emailTextBox);
                return;
            }

            // Settings are saved before the rows are read, so they persist even when the dialog
            // then ends with Cancel because no row is checked.
            string sql                                      = @"/*MAJDest*/ update dbo.tcentral set c_commentaire_debug=@Dest from tcentral where corbill_rtc_id=4
                                /*chekbox*/ update corbill_env set env_journa=@chkbx where env_key=4712 and env_is_application=1";



            using (SqlCommand cmd = new SqlCommand(sql))
            {
                cmd.Parameters.AddWithValue("@Dest", emailTextBox.Text).SqlDbType = SqlDbType.Char;
                // Stored as "1" or "0", matching the comparison in the Load handler.
                cmd.Parameters.AddWithValue("@chkbx", copyCheckBox.Checked ? "1" : "0").SqlDbType = SqlDbType.Char;
                Api.SqlExec(Globals.RepDataValue, cmd);
            }

          
           

            // Starts as Cancel and becomes OK once any row is checked; for example, three rows
            // with one checked give OK, and none checked give Cancel.
            DialogResult dr                 = DialogResult.Cancel;
            foreach (ListViewItem item in listView1.Items)
            {
                XmlFileDescriptor origin     = (XmlFileDescriptor)item.Tag;
                origin.IsActive              = item.Checked;
                if (item.Checked)
                {
                    dr                          = DialogResult.OK;
                }
            }
            // Setting the form's DialogResult closes a modal dialog; okButton has no DialogResult
            // of its own, so this line is what ends the dialog.
            DialogResult                                    = dr;
            
        }

        /// <summary>
        /// Disposes the designer container, if one was created, before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; cancelButton carries DialogResult.Cancel and is the form's
        /// CancelButton, so Esc or Cancel closes without saving, and Load is wired to
        /// UploadFiles_Load here.
        /// </summary>
        private void InitializeComponent()
        {
            cancelButton = new ButtonX();
            okButton = new ButtonX();
            panelEx1 = new PanelEx();
            pictureBox2 = new PictureBox();
            listView1 = new ListViewEx();
            ColumnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            ColumnHeader3 = new ColumnHeader();
            emailTextBox = new TextBoxX();
            labelX1 = new RennoRio._BaseClasses.LabelX();
            copyCheckBox = new RennoRio._BaseClasses.CheckBoxX();
            ((ISupportInitialize)pictureBox2).BeginInit();
            SuspendLayout();
            // 
            // cancelButton
            // 
            cancelButton.AccessibleRole = AccessibleRole.PushButton;
            cancelButton.ColorTable = eButtonColor.OrangeWithBackground;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(293, 397);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(77, 24);
            cancelButton.TabIndex = 6;
            cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            okButton.AccessibleRole = AccessibleRole.PushButton;
            okButton.ColorTable = eButtonColor.OrangeWithBackground;
            okButton.Location = new Point(210, 397);
            okButton.Name = "okButton";
            okButton.Size = new Size(77, 24);
            okButton.TabIndex = 5;
            okButton.Text = "OK";
            okButton.Click += buttonX2_Click;
            // 
            // panelEx1
            // 
            panelEx1.AntiAlias = false;
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.Location = new Point(55, 19);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(433, 36);
            panelEx1.Style.Border = eBorderType.SingleLine;
            panelEx1.Style.BorderWidth = 0;
            panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.Style.LineAlignment = StringAlignment.Near;
            panelEx1.Style.WordWrap = true;
            panelEx1.TabIndex = 0;
            // 
            // pictureBox2
            // 
            pictureBox2.BackColor = Color.Transparent;
            pictureBox2.Location = new Point(12, 12);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(32, 32);
            pictureBox2.TabIndex = 31;
            pictureBox2.TabStop = false;
            // 
            // listView1
            // 
            listView1.Border.Class = "ListViewBorder";
            listView1.Border.CornerType = eCornerType.Square;
            listView1.Columns.AddRange(new ColumnHeader[] { ColumnHeader1, columnHeader2, ColumnHeader3 });
            listView1.FullRowSelect = true;
            listView1.Location = new Point(89, 61);
            listView1.Name = "listView1";
            listView1.Size = new Size(442, 250);
            listView1.TabIndex = 1;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = View.Details;
            // 
            // ColumnHeader1
            // 
            ColumnHeader1.Text = "";
            ColumnHeader1.Width = 20;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Beschreibung";
            columnHeader2.Width = 140;
            // 
            // ColumnHeader3
            // 
            ColumnHeader3.Text = "Datei der ";
            ColumnHeader3.Width = 250;
            // 
            // emailTextBox
            // 
            emailTextBox.Border.Class = "TextBoxBorder";
            emailTextBox.Border.CornerType = eCornerType.Square;
            emailTextBox.Location = new Point(181, 326);
            emailTextBox.Name = "emailTextBox";
            emailTextBox.Size = new Size(209, 20);
            emailTextBox.TabIndex = 3;
            // 
            // labelX1
            // 
            labelX1.BackgroundStyle.Class = "";
            labelX1.BackgroundStyle.CornerType = eCornerType.Square;
            labelX1.Location = new Point(58, 323);
            labelX1.Name = "labelX1";
            labelX1.Size = new Size(106, 23);
            labelX1.TabIndex = 2;
            labelX1.Text = "E-Mail-Adresse:";
            labelX1.TextAlignment = StringAlignment.Far;
            // 
            // copyCheckBox
            // 
            copyCheckBox.BackgroundStyle.Class = "";
            copyCheckBox.BackgroundStyle.CornerType = eCornerType.Square;
            copyCheckBox.Location = new Point(89, 358);
            copyCheckBox.Name = "copyCheckBox";
            copyCheckBox.Size = new Size(371, 23);
            copyCheckBox.Style = eDotNetBarStyle.StyleManagerControlled;
            copyCheckBox.TabIndex = 4;
            copyCheckBox.Text = "Execute every day";
            // 
            // XmlFileSelectionDialog
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(556, 433);
            Controls.Add(copyCheckBox);
            Controls.Add(labelX1);
            Controls.Add(emailTextBox);
            Controls.Add(listView1);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(panelEx1);
            Controls.Add(pictureBox2);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "XmlFileSelectionDialog";
            ShowIcon = false;
            Load += UploadFiles_Load;
            ((ISupportInitialize)pictureBox2).EndInit();
            ResumeLayout(false);
        }
      
    }
}

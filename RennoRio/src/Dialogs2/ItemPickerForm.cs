/*
 * Shows a yes/no dialog asking whether a program may run, with up to nine drop-down lists whose
 * selections are written into a command template. The constructor fills each list from a
 * pipe-separated string, hides the unused ones and shortens the form. On OK, the click handler
 * replaces each ##Cn## marker in the template with the selected value of visible list n. The
 * rewritten text is left in the template field.
 */
namespace Dialogs2
{
    using MercatorApi;
    using DevComponents.DotNetBar.Controls;
    using RennoRio;
    using RennoRio._BaseClasses;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class ItemPickerForm : RennoRio._BaseClasses.BaseForm2007
    {
        /// <summary>
        /// Rewritten in place by OkButton_Click, so it holds the final command only after OK has
        /// been clicked.
        /// </summary>
        internal string template;
        /// <summary>
        /// Holds Choice1 to Choice9 in order, so index i serves the marker ##C(i+1)##.
        /// </summary>
        private ComboBoxEx[] choiceCombos;
        private System.ComponentModel.IContainer components;
        private PictureBox questionPicture;
        private DevComponents.DotNetBar.ButtonX okButton;
        internal DevComponents.DotNetBar.PanelEx messagePanel;
        internal ComboBoxEx Choice1;
        internal ComboBoxEx Choice2;
        internal ComboBoxEx Choice3;
        internal ComboBoxEx Choice4;
        private DevComponents.DotNetBar.ButtonX cancelButton;
        internal ComboBoxEx Choice8;
        internal ComboBoxEx Choice7;
        internal ComboBoxEx Choice6;
        internal ComboBoxEx Choice5;
        internal ComboBoxEx Choice9;

        /// <summary>
        /// choiceLists needs at least nine elements, because the loop below reads indexes 0 to 8.
        /// An empty string hides the matching list.
        /// </summary>
        public ItemPickerForm(string commandTemplate, string[] choiceLists,string otherPrograms)
        {
            template = commandTemplate;
            InitializeComponent();

            this.messagePanel.Text = 
                 _Divers.Iif_langue(Globals.Langue,
                   "Autorisez-vous l’exécution du programme suivant ?",
                   "Са програма да изведе следното?",
                    "Should the following program run?");


            // When other programs are named, every "?" in the message is replaced by the plural
            // question, a new line with the program names, and a closing "?".
            if (otherPrograms != "")
            {
                this.messagePanel.Text = this.messagePanel.Text.Replace("?", _Divers.Iif_langue(Globals.Langue, "Autorisez-vous l’exécution des programmes suivants ?", "Одобряват ли се следните програми?", "?Should the following program run") + "\n  " + otherPrograms + "?");
            }

            this.questionPicture.Image = _Divers.GetSystemImageQuestion();

            _Divers.ChangeForeColor(messagePanel);
           
            this.cancelButton.Text = Api.Iif_langue(Globals.Langue, 1);


            choiceCombos = new ComboBoxEx[]{Choice1 ,
                                    Choice2 ,
                                    Choice3,
                                    Choice4,
                                    Choice5,
                                    Choice6,
                                    Choice7,
                                    Choice8,
                                    Choice9,
                                    };

            // Ends as the index of the last non-empty list, or -1 when all nine are empty.
            int count = -1;

            for (int i = 0; i < 9; i++)
            {
                if (choiceLists[i] != "")
                {

                    List<TorlevikComboItem> li = new List<TorlevikComboItem>();

                    string[] values = choiceLists[i].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string s in values)
                    {
                        // IndexOf > 0 rejects a leading '#', and the next test rejects a trailing
                        // one. For example, "A1#Apple" gives Id "A1" and label "Apple", and
                        // "a#b#c" gives Id "a" and label "b#c". Any other entry uses its trimmed
                        // text as both Id and label.
                        if (s.IndexOf("#") > 0)
                        {
                            if (!s.StartsWith("#") && !s.EndsWith("#"))
                            {
                                int n = s.IndexOf("#");

                                li.Add(new TorlevikComboItem(s.Substring(0, n).Trim(), s.Substring(n + 1).Trim()));
                                continue;
                            }
                        }

                        li.Add(new TorlevikComboItem(s.Trim(), s.Trim()));
                    }



                    // Binding reads the Id and Libelle properties of each TorlevikComboItem, so
                    // SelectedValue later returns the Id.
                    choiceCombos[i].ValueMember = "Id";
                    choiceCombos[i].DisplayMember = "Libelle";
                    choiceCombos[i].DataSource = li;
                    if (li.Count > 0)
                    {
                        choiceCombos[i].SelectedValue = li[0].Id;
                    }

                    count = i;
                    choiceCombos[i].AutoCompleteSource = AutoCompleteSource.ListItems;
                    choiceCombos[i].AutoCompleteMode = AutoCompleteMode.Suggest;
                }
                else
                {
                    choiceCombos[i].Visible = false;
                }
            }

            // Rows are 26 px apart (tops at 76, 102, …). If count is 2, six rows are removed, 156
            // px. This is based on the last used index, so hidden lists before it keep their
            // space.
            this.Height = this.Height - (8 - count) * 26;
        }
        private void OkButton_Click(object sender, EventArgs e)
        {

            for (int i = 1; i <= 9; i++)
            {
                if(choiceCombos[i-1].Visible)
                {                

                // ToUpper also matches lowercase markers. Each marker is six characters long,
                // hence n + 6. The search repeats until no copy of the marker remains.
                int n = template.ToUpper().IndexOf("##C" + i.ToString() + "##");
                while (n >= 0)
                {
                    template = template.Substring(0, n) +
                         choiceCombos[i-1].SelectedValue.ToString() + template.Substring(n + 6, template.Length - n - 6);
                    n = template.ToUpper().IndexOf("##C" + i.ToString() + "##");
                }

                }
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != components)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        ///<summary>
        ///Requise pour la prise en charge du Concepteur - ne modifiez pas
        ///le contenu de cette méthode avec l\'éditeur de code.
        ///</summary>
        private void InitializeComponent()
        {
            this.messagePanel = new DevComponents.DotNetBar.PanelEx();
            this.questionPicture = new System.Windows.Forms.PictureBox();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.Choice1 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Choice2 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Choice3 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Choice4 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Choice8 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Choice7 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Choice6 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Choice5 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Choice9 = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            ((System.ComponentModel.ISupportInitialize)(this.questionPicture)).BeginInit();
            this.SuspendLayout();
            // messagePanel
            this.messagePanel.AntiAlias = false;
            this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.messagePanel.Location = new System.Drawing.Point(53, 17);
            this.messagePanel.Name = "panelEx1";
            this.messagePanel.Size = new System.Drawing.Size(418, 53);
            this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.BevelFlat;
            this.messagePanel.Style.BorderWidth = 0;
            this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.messagePanel.Style.GradientAngle = 90;
            this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.messagePanel.Style.WordWrap = true;
            this.messagePanel.TabIndex = 0;
            // questionPicture
            this.questionPicture.BackColor = System.Drawing.Color.Transparent;
            this.questionPicture.Location = new System.Drawing.Point(10, 10);
            this.questionPicture.Name = "questionPicture";
            this.questionPicture.Size = new System.Drawing.Size(32, 32);
            this.questionPicture.TabIndex = 7;
            this.questionPicture.TabStop = false;
            // cancelButton
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(252, 334);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(77, 24);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Non";
            // okButton
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(169, 334);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 10;
            this.okButton.Text = "Oui";
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // Choice1
            this.Choice1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Choice1.DisplayMember = "Text";
            this.Choice1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Choice1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Choice1.FormattingEnabled = true;
            this.Choice1.ItemHeight = 14;
            this.Choice1.Location = new System.Drawing.Point(118, 76);
            this.Choice1.Name = "Choice1";
            this.Choice1.Size = new System.Drawing.Size(285, 20);
            this.Choice1.TabIndex = 1;
            // Choice2
            this.Choice2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Choice2.DisplayMember = "Text";
            this.Choice2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Choice2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Choice2.FormattingEnabled = true;
            this.Choice2.ItemHeight = 14;
            this.Choice2.Location = new System.Drawing.Point(118, 102);
            this.Choice2.Name = "Choice2";
            this.Choice2.Size = new System.Drawing.Size(285, 20);
            this.Choice2.TabIndex = 2;
            // Choice3
            this.Choice3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Choice3.DisplayMember = "Text";
            this.Choice3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Choice3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Choice3.FormattingEnabled = true;
            this.Choice3.ItemHeight = 14;
            this.Choice3.Location = new System.Drawing.Point(118, 128);
            this.Choice3.Name = "Choice3";
            this.Choice3.Size = new System.Drawing.Size(285, 20);
            this.Choice3.TabIndex = 3;
            // Choice4
            this.Choice4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Choice4.DisplayMember = "Text";
            this.Choice4.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Choice4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Choice4.FormattingEnabled = true;
            this.Choice4.ItemHeight = 14;
            this.Choice4.Location = new System.Drawing.Point(118, 154);
            this.Choice4.Name = "Choice4";
            this.Choice4.Size = new System.Drawing.Size(285, 20);
            this.Choice4.TabIndex = 4;
            // Choice8
            this.Choice8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Choice8.DisplayMember = "Text";
            this.Choice8.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Choice8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Choice8.FormattingEnabled = true;
            this.Choice8.ItemHeight = 14;
            this.Choice8.Location = new System.Drawing.Point(118, 258);
            this.Choice8.Name = "Choice8";
            this.Choice8.Size = new System.Drawing.Size(285, 20);
            this.Choice8.TabIndex = 8;
            // Choice7
            this.Choice7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Choice7.DisplayMember = "Text";
            this.Choice7.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Choice7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Choice7.FormattingEnabled = true;
            this.Choice7.ItemHeight = 14;
            this.Choice7.Location = new System.Drawing.Point(118, 232);
            this.Choice7.Name = "Choice7";
            this.Choice7.Size = new System.Drawing.Size(285, 20);
            this.Choice7.TabIndex = 7;
            // Choice6
            this.Choice6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Choice6.DisplayMember = "Text";
            this.Choice6.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Choice6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Choice6.FormattingEnabled = true;
            this.Choice6.ItemHeight = 14;
            this.Choice6.Location = new System.Drawing.Point(118, 206);
            this.Choice6.Name = "Choice6";
            this.Choice6.Size = new System.Drawing.Size(285, 20);
            this.Choice6.TabIndex = 6;
            // Choice5
            this.Choice5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Choice5.DisplayMember = "Text";
            this.Choice5.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Choice5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Choice5.FormattingEnabled = true;
            this.Choice5.ItemHeight = 14;
            this.Choice5.Location = new System.Drawing.Point(118, 180);
            this.Choice5.Name = "Choice5";
            this.Choice5.Size = new System.Drawing.Size(285, 20);
            this.Choice5.TabIndex = 5;
            // Choice9
            this.Choice9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Choice9.DisplayMember = "Text";
            this.Choice9.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.Choice9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Choice9.FormattingEnabled = true;
            this.Choice9.ItemHeight = 14;
            this.Choice9.Location = new System.Drawing.Point(118, 284);
            this.Choice9.Name = "Choice9";
            this.Choice9.Size = new System.Drawing.Size(285, 20);
            this.Choice9.TabIndex = 9;
            // ItemPickerForm
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(496, 378);
            this.Controls.Add(this.Choice9);
            this.Controls.Add(this.Choice8);
            this.Controls.Add(this.Choice7);
            this.Controls.Add(this.Choice6);
            this.Controls.Add(this.Choice5);
            this.Controls.Add(this.Choice4);
            this.Controls.Add(this.Choice3);
            this.Controls.Add(this.Choice2);
            this.Controls.Add(this.Choice1);
            this.Controls.Add(this.messagePanel);
            this.Controls.Add(this.questionPicture);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "__panel8";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.questionPicture)).EndInit();
            this.ResumeLayout(false);

        }
    }
}

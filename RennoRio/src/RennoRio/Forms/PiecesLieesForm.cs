/*
 * Shows, in a small tool window, the linked items that xFunctions.xLiees returns for the type and
 * piece given to the constructor, with one list row per extracted line. The constructor only
 * stores those two values. The Load handler fills the list, then wires column resizing and, when
 * an option check passes, a double-click handler. Double-click reads two "<objet_id>" markers from
 * the selected row's text and passes the results to ReportActions.PickAndOpenFile with the stored
 * type.
 */
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using Dialogs2;

namespace RennoRio.Forms
{
    using System;
    using System.Windows.Forms;

    public class PiecesLieesForm : BaseForm
    {
        private string _type_VAC;
        private string _piece_liee;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel Panel1;
        private DevComponents.DotNetBar.Controls.ListViewEx LstViewLiees;
        internal DevComponents.DotNetBar.ButtonX OkButton;

        public PiecesLieesForm(string type_VAC, string piece_liee)
        {
            _type_VAC = type_VAC;
            _piece_liee = piece_liee;

            InitializeComponent();

            // In design mode Panel1 is added to BaseForm's TouchControls; the panel is then given
            // the form's back colour.
            if (Globals.DesignMode)
                this.TouchControls.Add(Panel1);

            this.Panel1.BackColor = this.BackColor;
        }

        private void PiecesLieesForm_Load(object sender, EventArgs e)
        {
            LstViewLiees.BeginUpdate();
            LstViewLiees.View = View.Details;
            LstViewLiees.UseCompatibleStateImageBehavior = false;
            LstViewLiees.MultiSelect = false;
            LstViewLiees.FullRowSelect = true;
            LstViewLiees.GridLines = true;
            LstViewLiees.HeaderStyle = ColumnHeaderStyle.None;

            // A single headerless column takes the list width less 18 pixels, and the SizeChanged
            // handler keeps the same margin.
            ColumnHeader hdr = LstViewLiees.Columns.Add("", LstViewLiees.Width - 18, HorizontalAlignment.Left);
            // A newline is put in front of the xLiees result so the first entry is also preceded
            // by the delimiter passed to StrExtract.
            string strLiees = "\n" + xFunctions.xLiees(_type_VAC, Globals.Langue, _piece_liee, true);
            int i = 1;
            string val = Api.StrExtract(strLiees, "\n", "\n", i);

            // One row is added per extracted value, counting from occurrence 1; the loop ends at
            // the first empty value, so nothing after it is listed.
            while (val != "")
            {
                ListViewItem newRow1 = new ListViewItem(val);
                ListViewItem item1 = LstViewLiees.Items.Add(newRow1);

                i++;
                val = Api.StrExtract(strLiees, "\n", "\n", i);
            }

            LstViewLiees.EndUpdate();
            LstViewLiees.SizeChanged += LstViewLiees_SizeChanged;

            // Double-click opening is wired only when OptionsValue contains "Rien" and the type is
            // not "PIE".
            if (Globals.OptionsValue.Contains("Rien"))
            {
                if (_type_VAC != "PIE")
                {
                    LstViewLiees.DoubleClick += LstViewLiees_DoubleClick;
                }
            }
        }

        private void LstViewLiees_SizeChanged(object sender, EventArgs e)
        {
            if (LstViewLiees.Columns.Count > 0)
                LstViewLiees.Columns[0].Width = (LstViewLiees.Width - 18);
        }

        private void LstViewLiees_DoubleClick(object sender, EventArgs e)
        {
            if (LstViewLiees.SelectedItems == null || LstViewLiees.SelectedItems.Count == 0)
            {
                return;
            }
            string rechercher = LstViewLiees.SelectedItems[0].Text;
            // The last marker gives the id and the one before it gives woapp: for
            // "Doc<objet_id>X<objet_id>42", objet_id is parsed from "<objet_id>42" and woapp is
            // "<objet_id>X". If either marker is missing, nothing is opened.
            int index = rechercher.LastIndexOf("<objet_id>");

            if (index == -1)
            {
                return;
            }

            long objet_id = Api.ValSafeInt64(rechercher.Substring(index));

            // The last marker is cut off so the next LastIndexOf finds the previous one.
            rechercher = rechercher.Substring(0, index);
            index = rechercher.LastIndexOf("<objet_id>");

            if (index == -1)
            {
                return;
            }

            string woapp = rechercher.Substring(index);

            ReportActions.PickAndOpenFile(_type_VAC, woapp, objet_id);
        }

        #region ControlsGenerated

        //Control overrides dispose to clean up the component list.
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

        private void InitializeComponent()
        {
            Panel1 = new System.Windows.Forms.Panel();
            OkButton = new DevComponents.DotNetBar.ButtonX();
            LstViewLiees = new DevComponents.DotNetBar.Controls.ListViewEx();
            Panel1.SuspendLayout();
            SuspendLayout();
            // 
            // Panel1
            // 
            Panel1.Controls.Add(OkButton);
            Panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            Panel1.Location = new System.Drawing.Point(0, 348);
            Panel1.Name = "Panel1";
            Panel1.Size = new System.Drawing.Size(284, 46);
            Panel1.TabIndex = 0;
            // 
            // OkButton
            // 
            OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            OkButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            OkButton.Location = new System.Drawing.Point(104, 11);
            OkButton.Name = "btnFermer";
            OkButton.Size = new System.Drawing.Size(77, 24);
            OkButton.TabIndex = 4;
            OkButton.Text = "&Fermer";
            // 
            // LstViewLiees
            // 
            LstViewLiees.Border.Class = "ListViewBorder";
            LstViewLiees.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LstViewLiees.Dock = System.Windows.Forms.DockStyle.Fill;
            LstViewLiees.Location = new System.Drawing.Point(0, 0);
            LstViewLiees.Name = "LstViewLiees";
            LstViewLiees.Size = new System.Drawing.Size(284, 348);
            LstViewLiees.TabIndex = 1;
            LstViewLiees.UseCompatibleStateImageBehavior = false;
            // 
            // PiecesLieesForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(284, 394);
            Controls.Add(LstViewLiees);
            Controls.Add(Panel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PiecesLieesForm";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Load += PiecesLieesForm_Load;
            Panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}

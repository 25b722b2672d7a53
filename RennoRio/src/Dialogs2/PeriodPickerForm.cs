/*
 * Lets the user pick an accounting year in one combo box and a period in a tree combo, for use as
 * a modal dialog with Ok and Cancel buttons. The constructor stores the requested period id and a
 * display flag, binds the year combo to a copy of the global years table and preselects the year
 * taken from the id. The year combo's SelectedIndexChanged handler then fills the period tree,
 * either with that year's periods or, for year 0, with all periods grouped by type. The stored
 * period id is applied once and then cleared. Delete or Backspace clears the selection, but only
 * when the flag is false.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using System.Data;

namespace Dialogs2
{
    internal class PeriodPickerForm : RennoRio._BaseClasses.BaseForm2007
    {
        private System.ComponentModel.IContainer components;

        internal DevComponents.DotNetBar.PanelEx InfoPanel;
        private System.Windows.Forms.PictureBox Picture1;
        internal DevComponents.DotNetBar.ButtonX CancelBtn;
        private DevComponents.DotNetBar.ButtonX ButtonOk;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboExercice;
        internal ComboTree PeriodTree;

        private string m_idPeriode;
        private bool m_bAfficheOuvreAPartirDe;


        public PeriodPickerForm(string idPeriode, bool bAfficheOuvreAPartirDe)
        {
            // Both fields are set before InitializeComponent and the data binding, because the
            // SelectedIndexChanged handler reads them.
            this.m_idPeriode = idPeriode;
            this.m_bAfficheOuvreAPartirDe = bAfficheOuvreAPartirDe;
            this.InitializeComponent();
            this.Picture1.Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(this.InfoPanel);

            this.comboExercice.ValueMember = "ID_EX";
            this.comboExercice.DisplayMember = "LIBELLE";
            this.comboExercice.DataSource = RennoRio.Globals.CptaExercicesTable.Copy();

            if (idPeriode != null)
            {
                byte exerciceID = 0;
                // The year is read from the first three characters of the period id, e.g. "12 "
                // trims to "12" and selects year 12.
                if (Byte.TryParse(idPeriode.Substring(0, 3).Trim(), out exerciceID))
                {
                    this.comboExercice.SelectedValue = exerciceID;
                }
                else
                {
                    // A period id whose prefix is not a byte is dropped, so the handler will not
                    // try to preselect it.
                    this.m_idPeriode = null;
                }
            }

        }

        #region Events

        // L'utilisateur a sélectionné un exercice
        private void comboExercice_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A null or zero year means no year is chosen and falls through to the all-periods
            // branch.
            if (this.comboExercice.SelectedValue != null && Convert.ToInt32(this.comboExercice.SelectedValue) != 0)
            {
                // Selectionner les périodes pour l'exercice sélectionné
                var periodesPourCetExercice = MercatorApi.Api.DataTableFilter(RennoRio.Globals.CptaPeriodesTable, "ID_EX = " + this.comboExercice.SelectedValue.ToString());
                // The copy is passed to InitComboPeriodes together with the filtered table. The
                // tree itself is bound to the filtered table.
                var periodes = periodesPourCetExercice.Copy();
                if (!this.m_bAfficheOuvreAPartirDe)
                {
                    RennoRio._Divers.InitComboPeriodes(periodesPourCetExercice, periodes);
                }

                this.PeriodTree.DataSource = periodesPourCetExercice;
                this.PeriodTree.ValueMember = "ID_EX";
                this.PeriodTree.DisplayMembers = "LIBELLE";
                // Periods of a single year are shown flat. The all-periods branch below groups
                // them by TYPE_PERIODE.
                this.PeriodTree.GroupingMembers = null;

                if (this.m_idPeriode != null)
                {
                    this.PeriodTree.SelectedValue = this.m_idPeriode;
                    // The requested period is applied only on the first fill, so later year
                    // changes use the default choice below.
                    this.m_idPeriode = null;
                }
                else
                {
                    // With more than one period the first row is preselected. Otherwise the
                    // selection is left empty.
                    if (periodesPourCetExercice.Rows.Count > 1)
                    {
                        this.PeriodTree.SelectedValue = periodesPourCetExercice.Rows[0]["ID_EX"].ToString();
                    }
                    else
                    {
                        this.PeriodTree.SelectedValue = "";
                    }
                }
            }
            else
            {
                var periodesPourCetExercice = RennoRio.Globals.CptaPeriodesTable.Copy();
                if (!this.m_bAfficheOuvreAPartirDe)
                {
                    RennoRio._Divers.InitComboPeriodes(periodesPourCetExercice, null);
                }

                this.PeriodTree.DataSource = periodesPourCetExercice;
                this.PeriodTree.ValueMember = "ID_EX";
                this.PeriodTree.DisplayMembers = "LIBELLE";
                this.PeriodTree.GroupingMembers = "TYPE_PERIODE";
            }
        }

        private void comboExercice_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Delete | e.KeyCode == Keys.Back))
            {
                if (!(this.m_bAfficheOuvreAPartirDe))
                {
                    // Year 0 stands for "no year", matching the all-periods branch of the
                    // selection handler.
                    this.comboExercice.SelectedValue = 0;
                    DataTable dtsPeriode = RennoRio.Globals.CptaPeriodesTable.Copy();
                    RennoRio._Divers.InitComboPeriodes(dtsPeriode, null);
                    this.PeriodTree.DataSource = dtsPeriode;
                    this.PeriodTree.SelectedValue = "";
                }
            }
        }

        private void comboPeriode_KeyUp(object sender, KeyEventArgs e)
        {
            // effacer les infos si retour arrière ou Delete
            if ((e.KeyCode == Keys.Delete | e.KeyCode == Keys.Back))
            {
                if (!(this.m_bAfficheOuvreAPartirDe))
                {
                    ComboTree cb = ((ComboTree)sender);
                    // The sender is the period tree, whose selection is cleared by setting an
                    // empty value.
                    cb.SelectedValue = "";
                }
            }
        }

        #endregion

        #region Code généré par le Concepteur Windows Form

        //Form remplace la méthode Dispose pour nettoyer la liste des composants.

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The bound data sources are released first, before the container disposes the
                // controls.
                this.comboExercice.DataSource = null;
                this.PeriodTree.DataSource = null;
            }

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //REMARQUEREMARQUE : la procédure suivante est requise par le Concepteur Windows Form
        //Elle peut être modifiée en utilisant le Concepteur Windows Form.  
        //Ne la modifiez pas en utilisant l'éditeur de code.

        private void InitializeComponent()
        {
            this.InfoPanel = new DevComponents.DotNetBar.PanelEx();
            this.Picture1 = new System.Windows.Forms.PictureBox();
            this.CancelBtn = new DevComponents.DotNetBar.ButtonX();
            this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
            this.PeriodTree = new DevComponents.DotNetBar.Controls.ComboTree();
            this.comboExercice = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            ((System.ComponentModel.ISupportInitialize)(this.Picture1)).BeginInit();
            this.SuspendLayout();
            // 
            // InfoPanel
            // 
            this.InfoPanel.AntiAlias = false;
            this.InfoPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.InfoPanel.Location = new System.Drawing.Point(53, 17);
            this.InfoPanel.Name = "Panel1";
            this.InfoPanel.Size = new System.Drawing.Size(306, 53);
            this.InfoPanel.Style.Border = DevComponents.DotNetBar.eBorderType.Single;
            this.InfoPanel.Style.BorderWidth = 0;
            this.InfoPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.InfoPanel.Style.GradientAngle = 90;
            this.InfoPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.InfoPanel.Style.WordWrap = true;
            this.InfoPanel.TabIndex = 0;
            // 
            // Picture1
            // 
            this.Picture1.BackColor = System.Drawing.Color.Transparent;
            this.Picture1.Location = new System.Drawing.Point(10, 10);
            this.Picture1.Name = "Picture1";
            this.Picture1.Size = new System.Drawing.Size(32, 32);
            this.Picture1.TabIndex = 7;
            this.Picture1.TabStop = false;
            // 
            // CancelBtn
            // 
            this.CancelBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(201, 155);
            this.CancelBtn.Name = "ButtonAnnuler";
            this.CancelBtn.Size = new System.Drawing.Size(77, 24);
            this.CancelBtn.TabIndex = 5;
            this.CancelBtn.Text = "Annuler";
            // 
            // ButtonOk
            // 
            this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOk.Location = new System.Drawing.Point(118, 155);
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.Size = new System.Drawing.Size(77, 24);
            this.ButtonOk.TabIndex = 4;
            this.ButtonOk.Text = "Ok";
            // 
            // PeriodTree
            // 
            this.PeriodTree.BackColor = System.Drawing.SystemColors.Window;
            // 
            // 
            // 
            this.PeriodTree.BackgroundStyle.Class = "DateTimeInputBackground";
            this.PeriodTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.PeriodTree.ButtonDropDown.Visible = true;
            this.PeriodTree.ColumnsVisible = false;
            this.PeriodTree.FormattingEnabled = true;
            this.PeriodTree.LicenseKey = "00000000-0000-0000-0000-000000000000";
            this.PeriodTree.Location = new System.Drawing.Point(131, 102);
            this.PeriodTree.Name = "comboPeriode";
            this.PeriodTree.Size = new System.Drawing.Size(130, 20);
            this.PeriodTree.TabIndex = 2;
            this.PeriodTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboPeriode_KeyUp);
            // 
            // comboExercice
            // 
            this.comboExercice.DisplayMember = "Text";
            this.comboExercice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboExercice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboExercice.FormattingEnabled = true;
            this.comboExercice.ItemHeight = 14;
            this.comboExercice.Location = new System.Drawing.Point(131, 76);
            this.comboExercice.Name = "comboExercice";
            this.comboExercice.Size = new System.Drawing.Size(130, 20);
            this.comboExercice.TabIndex = 1;
            this.comboExercice.SelectedIndexChanged += new System.EventHandler(this.comboExercice_SelectedIndexChanged);
            this.comboExercice.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboExercice_KeyUp);
            // 
            // PeriodPickerForm
            // 
            this.AcceptButton = this.ButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(371, 195);
            this.Controls.Add(this.PeriodTree);
            this.Controls.Add(this.comboExercice);
            this.Controls.Add(this.InfoPanel);
            this.Controls.Add(this.Picture1);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.ButtonOk);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CUIChoixPeriode";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.Picture1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

    }
}

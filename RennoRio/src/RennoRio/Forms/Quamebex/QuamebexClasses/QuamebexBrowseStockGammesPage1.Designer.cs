using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using _Divers = RennoRio._Divers;

namespace RennoRio.Forms.Quamebex.QuamebexClasses
{
    [ToolboxItem(false)]
    public class QuamebexBrowseStockGammesPage1 : RennoRio.Forms.Sig.SigClasses.SigBrowseStockGammesPage
    {
        public QuamebexBrowseStockGammesPage1()
        {
            InitializeComponent();
        }

        public DevComponents.DotNetBar.Controls.ComboBoxEx ComboBoxDepots
        {
            get { return comboBoxDepots; }
        }

        public DevComponents.DotNetBar.Controls.ComboBoxEx ComboBoxDispo
        {
            get { return comboBoxDispo; }
        }

        internal void BindDepotsAndDispo(DataTable dt, string DepotCode)
        {
            // On ajoute une ligne au début pour dire que l'on ne prend en compte aucun dépôt
            DataRow dr = dt.NewRow();
            dr["Code"] = "";
            dr["Nom"] = _Divers.Iif_langue(Globals.Langue, "(aucune banque de négoce)", "(no trading bank)", "(no negocante)");
            dt.Rows.Add(dr);

            comboBoxDepots.DisplayMember = "Nom";
            comboBoxDepots.ValueMember = "Code";
            comboBoxDepots.DataSource = dt;

            comboBoxDepots.SelectedValue = DepotCode;

            if (dt.Rows.Count <= 2)
            {
                gamBottomPanel.Visible = false;
            }
            
            // On remplit la combobox des disponibilités
            var items = new List<_BaseClasses.TorlevikComboItem>();
            items.Add(new _BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Date", "Date", "Date"), "0"));
            items.Add(new _BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "d-5", "d-5", "d-5"), "1"));
            items.Add(new _BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "d-4", "d-4", "d-4"), "2"));
            items.Add(new _BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "d-3", "d-3", "d-3"), "3"));
            items.Add(new _BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "d-2", "d-2", "d-2"), "4"));
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
            {
                items.Add(new _BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "d-5=", "d-5=", "d-5="), "6"));
                items.Add(new _BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "d-4=", "d-4=", "d-4="), "7"));
                items.Add(new _BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "d-3=", "d-3=", "d-3="), "8"));
            }
            comboBoxDispo.DisplayMember = "Text";
            comboBoxDispo.ValueMember = "Value";
            comboBoxDispo.DataSource = items;

            comboBoxDepots.SelectedValueChanged += comboBoxDepots_SelectedIndexChanged;
            comboBoxDispo.SelectedValueChanged += comboBoxDepots_SelectedIndexChanged;
        }

        void comboBoxDepots_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillWithData();
        }

        protected SigBrowseStockGammesEnum quamebexBrowseStockGammesEnum
        {
            get { return SigBrowseStockGammesEnum.Stock; }
        }

        internal string GetDispoValue()
        {
            if (comboBoxDispo.SelectedValue != null)
            {
                return comboBoxDispo.SelectedValue.ToString();
            }
            else
            {
                return "0";
            }
        }

        internal string GetDepotsValue()
        {
            if (comboBoxDepots.SelectedValue == null)
            {
                return "";
            }
            else
            {
                return comboBoxDepots.SelectedValue.ToString();
            }
        }

    

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Libérer les ressources utilisées.
        /// </summary>
        /// <param name="disposing">True si les ressources managées doivent être supprimées ; sinon, False.</param>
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

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.quamebexLabelX1 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.comboBoxDepots = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.comboBoxDispo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.gamBottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // gamBottomPanel
            // 
            this.gamBottomPanel.Controls.Add(this.comboBoxDispo);
            this.gamBottomPanel.Controls.Add(this.quamebexLabelX1);
            this.gamBottomPanel.Controls.Add(this.comboBoxDepots);
            // 
            // quamebexLabelX1
            // 
            // 
            // 
            // 
            this.quamebexLabelX1.BackgroundStyle.Class = "";
            this.quamebexLabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.quamebexLabelX1.Location = new System.Drawing.Point(12, 12);
            this.quamebexLabelX1.Name = "quamebexLabelX1";
            this.quamebexLabelX1.Size = new System.Drawing.Size(82, 23);
            this.quamebexLabelX1.TabIndex = 0;
            this.quamebexLabelX1.Text = "Banque n°1 :";
            this.quamebexLabelX1.Text0 = "";
            this.quamebexLabelX1.TextAlignment = StringAlignment.Far;
            this.quamebexLabelX1.TextE = "Agro Trading Bank:";
            this.quamebexLabelX1.TextN = "Negoce Bank n°1:";
            // 
            // comboBoxDepots
            // 
            this.comboBoxDepots.DisplayMember = "Text";
            this.comboBoxDepots.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxDepots.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDepots.FormattingEnabled = true;
            this.comboBoxDepots.ItemHeight = 14;
            this.comboBoxDepots.Location = new System.Drawing.Point(112, 15);
            this.comboBoxDepots.MaxDropDownItems = 99;
            this.comboBoxDepots.Name = "comboBoxDepots";
            this.comboBoxDepots.Size = new System.Drawing.Size(160, 20);
            this.comboBoxDepots.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxDepots.TabIndex = 1;
            // 
            // comboBoxDispo
            // 
            this.comboBoxDispo.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.comboBoxDispo.DisplayMember = "Text";
            this.comboBoxDispo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxDispo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDispo.FormattingEnabled = true;
            this.comboBoxDispo.ItemHeight = 14;
            this.comboBoxDispo.Location = new System.Drawing.Point(386, 15);
            this.comboBoxDispo.MaxDropDownItems = 99;
            this.comboBoxDispo.Name = "comboBoxDates";
            this.comboBoxDispo.Size = new System.Drawing.Size(160, 20);
            this.comboBoxDispo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxDispo.TabIndex = 2;
            // 
            // QuamebexBrowseStockGammesPage1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "QuamebexBrowseStockGammesPage1";
            this.gamBottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private RennoRio._BaseClasses.TorlevikLabelX quamebexLabelX1;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxDepots;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxDispo;
        #endregion
        #endregion

    }
}

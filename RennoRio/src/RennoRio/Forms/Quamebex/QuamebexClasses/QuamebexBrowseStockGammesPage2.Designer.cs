using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace RennoRio.Forms.Quamebex.QuamebexClasses
{
    [ToolboxItem(false)]
    public class QuamebexBrowseStockGammesPage2 : RennoRio.Forms.Sig.SigClasses.SigBrowseStockGammesPage
    {
        public QuamebexBrowseStockGammesPage2()
        {
            InitializeComponent();
        }

        public DevComponents.DotNetBar.Controls.ComboBoxEx ComboBoxPrix
        {
            get { return comboBoxPrix; }
        }

        internal void BindPrix(DataTable dt, int SelectedIndex)
        {
            comboBoxPrix.DisplayMember = "libelle";
            comboBoxPrix.ValueMember = "code_proprio";            
            comboBoxPrix.DataSource = dt;
            comboBoxPrix.SelectedIndex = SelectedIndex + 2;
            comboBoxPrix.SelectedValueChanged += comboBoxPrix_SelectedIndexChanged;
        }

        void comboBoxPrix_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillWithData();
        }

        internal string GetPrixValue()
        {
            if (comboBoxPrix.SelectedValue != null)
            {
                return comboBoxPrix.SelectedValue.ToString();
            }
            else
            {
                return "V";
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.comboBoxPrix = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.gamBottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // gamBottomPanel
            // 
            this.gamBottomPanel.Controls.Add(this.quamebexLabelX1);
            this.gamBottomPanel.Controls.Add(this.comboBoxPrix);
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
            this.quamebexLabelX1.TabIndex = 110;
            this.quamebexLabelX1.Text = "Type de prix :";
            this.quamebexLabelX1.Text0 = "";
            this.quamebexLabelX1.TextAlignment = StringAlignment.Far;
            this.quamebexLabelX1.TextE = "Price type";
            this.quamebexLabelX1.TextN = "Kind of price:";
            // 
            // comboBoxPrix
            // 
            this.comboBoxPrix.DisplayMember = "Text";
            this.comboBoxPrix.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxPrix.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrix.FormattingEnabled = true;
            this.comboBoxPrix.ItemHeight = 14;
            this.comboBoxPrix.Location = new System.Drawing.Point(112, 15);
            this.comboBoxPrix.MaxDropDownItems = 99;
            this.comboBoxPrix.Name = "comboBoxPrix";
            this.comboBoxPrix.Size = new System.Drawing.Size(160, 20);
            this.comboBoxPrix.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxPrix.TabIndex = 111;            
            // 
            // QuamebexBrowseStockGammesPage2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "QuamebexBrowseStockGammesPage2";
            this.gamBottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private RennoRio._BaseClasses.TorlevikLabelX quamebexLabelX1;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxPrix;

        #endregion
        #endregion
    }
}

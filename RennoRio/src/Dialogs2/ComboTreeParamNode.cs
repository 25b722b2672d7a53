/*
 * A parameter row whose value is picked from a drop-down tree combo; CurrentValue returns the
 * selected value as text, and the row is disabled when read-only. Only for the line "_CriterePR"
 * does the constructor fill the combo. It loads codes and labels from Organismes for
 * Globals.Langue and puts a blank row first. It shows two columns, code and label, and binds the
 * value to CodePR. ApplyChanges only moves focus to the combo.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using RennoRio;
using RennoRio.Forms.Param.ParamClasses;

namespace Dialogs2
{
    /// <summary>
    /// Classe des contrôles combobox
    /// </summary>
    [ToolboxItem(false)]
    class ComboTreeParamNode : ParamOptionsBaseNode
    {
        #region -- Code généré par le Concepteur de composants --

        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevComponents.DotNetBar.Controls.ComboTree comboTree;

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboTree = new DevComponents.DotNetBar.Controls.ComboTree();
            this.SuspendLayout();
            // comboTree
            this.comboTree.BackColor = System.Drawing.SystemColors.Window;
            this.comboTree.BackgroundStyle.Class = "TextBoxBorder";
            this.comboTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.comboTree.ButtonDropDown.Visible = true;
            this.comboTree.Location = new System.Drawing.Point(250, 2);
            this.comboTree.Name = "comboTree";
            this.comboTree.Size = new System.Drawing.Size(240, 20);
            this.comboTree.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboTree.TabIndex = 1;
            // ParamOptionsCombo
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.comboTree);
            this.Name = "ParamOptionsCombo";
            this.Controls.SetChildIndex(this.comboTree, 0);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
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
        #endregion

        /// <summary>
        /// Retourne la valeur sélectionnée
        /// </summary>
        internal override string CurrentValue
        {
            get
            {
                // With no selection the value is empty. Choosing the blank first row also yields
                // "", since its CodePR is "".
                if (this.comboTree.SelectedValue == null) return "";
                return this.comboTree.SelectedValue.ToString();
            }
        }

        /// <summary>
        /// Constructeur vide
        /// </summary>
        public ComboTreeParamNode() : this(null,"","","","",false)
        {
        }

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public ComboTreeParamNode(DevComponents.AdvTree.Node _node, string _ligne, string _des, string _aide,string _suffixe, bool _readonly)
            : base(_node,_ligne,_des,_aide,_suffixe)
        {
            // (InitializeComponent() est appelé à partir d'ici.
            this.InitializeComponent();

            // Desactive le controle si nécessaire
            this.comboTree.Enabled = _readonly != true;

            // Pour le _CriterePR les options possibles sont envoyées
            if (_ligne == "_CriterePR")
            {
              // Rows come for the current language only, sorted by CodePR. Both columns are
              // aliased to their own names so ValueMember and DisplayMembers below can refer to
              // them.
              DataSet dt = MercatorApi.Api.Zselect(Globals.RepData, string.Format("SELECT CodePR AS CodePR,LibellePR AS LibellePR  FROM Organismes WHERE CodeLangue={0} ORDER BY CodePR", Globals.Langue));
              // When no DataSet comes back, no data source is set, and the combo stays empty but
              // usable.
              if (dt != null)
              {
                MercatorApi.Api.TrimEndDataTable(dt.Tables[0]);
                // The blank row must be added before DataSource is assigned so it is part of the
                // bound table from the start.
                TableAddBlankLine(dt.Tables[0]);
                this.comboTree.ValueMember = "CodePR";
                this.comboTree.DisplayMembers = "CodePR,LibellePR";
                this.comboTree.DataSource = dt.Tables[0];
                this.comboTree.AdvTree.Columns[0].Width.Absolute = 60;
                // The label column takes the width left after the code column and a 30-pixel
                // margin: with the designer width of 240, that is 240 - 60 - 30 = 150.
                this.comboTree.AdvTree.Columns[1].Width.Absolute = this.comboTree.Width - this.comboTree.AdvTree.Columns[0].Width.Absolute - 30;
                this.comboTree.AdvTree.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Codigo");
                this.comboTree.AdvTree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, "Libellé", "Label", "Rotular");
              }
            }
        }

        /// <summary>
        /// Inserts an empty row so the user can clear the choice. The table must have CodePR and
        /// LibellePR columns, or the indexer assignments throw.
        /// </summary>
        private void TableAddBlankLine(DataTable table)
        {
          DataRow rowFooter = table.NewRow();

          rowFooter["CodePR"] = "";
          rowFooter["LibellePR"] = "";

          // An empty table gets the row appended; otherwise it goes to index 0 so the blank choice
          // is listed before all codes.
          if (table.Rows.Count == 0)
          {
            table.Rows.Add(rowFooter);
          }
          else
          {
            table.Rows.InsertAt(rowFooter, 0);
          }
        }

        /// <summary>
        /// Donne le focus sur le premier controle de la ligne
        /// </summary>
        internal override void ApplyChanges()
        {
            this.comboTree.Focus();
        }

    }
}

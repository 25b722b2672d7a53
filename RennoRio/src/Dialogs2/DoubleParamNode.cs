using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using RennoRio.Forms.Param.ParamClasses;

namespace Dialogs2
{
    /// <summary>
    /// Classe des contrôles numériques
    /// </summary>
    [ToolboxItem(false)]
    class DoubleParamNode : ParamOptionsBaseNode
    {
        #region -- Code généré par le Concepteur de composants --

        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevComponents.Editors.DoubleInput doubleInput;

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
          this.doubleInput = new DevComponents.Editors.DoubleInput();
          ((System.ComponentModel.ISupportInitialize)(this.doubleInput)).BeginInit();
          this.SuspendLayout();
          // doubleInput
          this.doubleInput.BackgroundStyle.Class = "TextBoxBorder";
          this.doubleInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
          this.doubleInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
          this.doubleInput.Location = new System.Drawing.Point(250, 2);
          this.doubleInput.Name = "doubleInput";
          this.doubleInput.ShowUpDown = false;
          this.doubleInput.Size = new System.Drawing.Size(88, 20);
          this.doubleInput.TabIndex = 1;
          // ParamOptionsNumeric
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.Controls.Add(this.doubleInput);
          this.Name = "ParamOptionsNumeric";
          this.Controls.SetChildIndex(this.doubleInput, 0);
          ((System.ComponentModel.ISupportInitialize)(this.doubleInput)).EndInit();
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
        /// Retourne la valeur saisie
        /// </summary>
        internal override string CurrentValue
        {
            get
            {
              // A zero value is returned as the original marker "" or "A" when valueKind holds it,
              // so an untouched row gives back its marker.
              if ((this.valueKind == "") && (this.doubleInput.Value == 0))
                return "";
              if ((this.valueKind == "A") && (this.doubleInput.Value == 0))
                return "A";
              // The marker "0.000000000001" goes with a displayed value of 1 and is returned
              // unchanged while the value is still 1.
              if ((this.valueKind == "0.000000000001") && (this.doubleInput.Value == 1))
                return "0.000000000001";

              // The current-culture text is used with its comma replaced by a dot, e.g. "2,5"
              // becomes "2.5".
              return this.doubleInput.Value.ToString().Replace(",", ".");
            }
        }

        /// <summary>
        /// Constructeur vide
        /// </summary>
        public DoubleParamNode()
          : this(null, "", "", "", 0,0, "A",false)
        {
        }

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public DoubleParamNode(DevComponents.AdvTree.Node _node,string _ligne,string _des,string _aide,double _min,double _max, string _suffixe, bool _readonly)
            : base(_node,_ligne,_des,_aide,_suffixe)
        {
            // (InitializeComponent() est appelé à partir d'ici.
            this.InitializeComponent();

            // Desactive le controle si nécessaire
            this.doubleInput.Enabled = _readonly != true;

            double LDouble = 0;
            // The parse uses the invariant culture, then the current culture; text that fails, such as "A" or "", leaves 0.
            if (!Double.TryParse(_suffixe, NumberStyles.Float, CultureInfo.InvariantCulture, out LDouble))
              Double.TryParse(_suffixe, out LDouble);

            // Value is set before MinValue and MaxValue.
            this.doubleInput.Value    = LDouble;
            this.doubleInput.MinValue = _min;
            this.doubleInput.MaxValue = _max;
        }

        /// <summary>
        /// Donne le focus sur le premier controle de la ligne
        /// </summary>
        internal override void ApplyChanges()
        {
            this.doubleInput.Focus();
        }

    }
}

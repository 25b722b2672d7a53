using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Dialogs2;
using MercatorApi;
using RennoRio;

namespace RennoRio.BoutonsPro
{
    [ToolboxItem(false)]
    public class NaviguerPro : UserControl
    {
        // Methods
        public NaviguerPro(ApiLangues langue)
        {
            this.InitializeComponent();
            this.PreviousButton.IsTextVisible = false;
            this.NextButton.IsTextVisible = false;
            this.PreviousButton.Tooltip = _Divers.Iif_langue(langue, this.PreviousButton.TextE, this.PreviousButton.TextN, this.PreviousButton.Text);
            this.NextButton.Tooltip = _Divers.Iif_langue(langue, this.NextButton.TextE, this.NextButton.TextN, this.NextButton.Text);
            this.PreviousButton.Text = "";
            this.NextButton.Text = "";
            this.PreviousButton.SubItemsExpandWidth = 12;
            this.NextButton.SubItemsExpandWidth = 12;
            this.TopItem.Text = _Divers.Iif_langue(langue, this.TopItem.TextE, this.TopItem.TextN, this.TopItem.Text);
            this.BottomItem.Text = _Divers.Iif_langue(langue, this.BottomItem.TextE, this.BottomItem.TextN, this.BottomItem.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        // Privates Methods
        private void InitializeComponent()
        {
            this.PreviousButton = new ButtonXPro();
            this.TopItem = new ButtonItemPro();
            this.NextButton = new ButtonXPro();
            this.BottomItem = new ButtonItemPro();
            base.SuspendLayout();
            this.PreviousButton.AccessibleRole = AccessibleRole.PushButton;
            this.PreviousButton.Config = false;
            this.PreviousButton.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.PreviousButton.IgnoreUpdateFromChild = true;
            this.PreviousButton.Image = Dialogs2.Resources2.go_prev32;
            this.PreviousButton.Location = new Point(0, 0);
            this.PreviousButton.Name = "BoutonRetour";
            this.PreviousButton.Size = new Size(60, 0x30);
            this.PreviousButton.SubItems.AddRange(new BaseItem[] { this.TopItem });
            this.PreviousButton.SubItemsExpandWidth = 0x10;
            this.PreviousButton.TabIndex = 0;
            this.PreviousButton.Text = "&Retour";
            this.PreviousButton.TextE = "&Back";
            this.PreviousButton.TextN = "&Toruiyl";
            this.TopItem.GlobalItem = false;
            this.TopItem.Image = Dialogs2.Resources2.go_top16;
            this.TopItem.Image32 = null;
            this.TopItem.Name = "popBoutonRetour";
            this.TopItem.Text = "Reto&ur à la version précédente";
            this.TopItem.TextE = "Go to the pre&vious version";
            this.TopItem.TextN = "&Toumliu ne winarats ual";
            this.NextButton.AccessibleRole = AccessibleRole.PushButton;
            this.NextButton.Config = false;
            this.NextButton.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.NextButton.IgnoreUpdateFromChild = true;
            this.NextButton.Image = Dialogs2.Resources2.go_next32;
            this.NextButton.Location = new Point(60, 0);
            this.NextButton.Name = "BoutonAvant";
            this.NextButton.Size = new Size(60, 0x30);
            this.NextButton.SubItems.AddRange(new BaseItem[] { this.BottomItem });
            this.NextButton.SubItemsExpandWidth = 0x10;
            this.NextButton.TabIndex = 1;
            this.NextButton.Text = "&Suivant";
            this.NextButton.TextE = "&Next";
            this.NextButton.TextN = "&Naqimeyn";
            this.BottomItem.GlobalItem = false;
            this.BottomItem.Image = Dialogs2.Resources2.go_bottom16;
            this.BottomItem.Image32 = null;
            this.BottomItem.Name = "popBoutonSuivant";
            this.BottomItem.Text = "Aller à la dernière &version";
            this.BottomItem.TextE = "Go to the last &version";
            this.BottomItem.TextN = "&Jetimat ual ne winawt";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.NextButton);
            base.Controls.Add(this.PreviousButton);
            base.Name = "PanelNaviguer";
            base.Size = new Size(120, 0x30);
            base.ResumeLayout(false);
        }

        // Fields
        private IContainer components;
        internal ButtonXPro PreviousButton;
        internal ButtonXPro NextButton;
        internal ButtonItemPro TopItem;
        internal ButtonItemPro BottomItem;
    }
}

using DevComponents.DotNetBar;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using Dialogs2;

namespace RennoRio.ButtonsForVfp
{
    [ToolboxItem(false)]
    public class naviguer : UserControl
    {
        private System.ComponentModel.IContainer components;
        internal MercatorButtonX prevButton;
        internal MercatorButtonX nextButton;
        internal TorlevikButtonItem topItem;
        internal TorlevikButtonItem bottomItem;

        public naviguer(string langue) : base()
        {
            this.InitializeComponent();

            this.prevButton.IsTextVisible = false;
            this.nextButton.IsTextVisible = false;

            this.prevButton.Tooltip = _Divers.Iif_langue(langue, this.prevButton.TextE, this.prevButton.TextN, this.prevButton.Text);
            this.nextButton.Tooltip = _Divers.Iif_langue(langue, this.nextButton.TextE, this.nextButton.TextN, this.nextButton.Text);

            this.prevButton.Text = "";
            this.nextButton.Text = "";

            this.prevButton.SubItemsExpandWidth = 12;
            this.nextButton.SubItemsExpandWidth = 12;

            this.topItem.Text = _Divers.Iif_langue(langue, this.topItem.TextE, this.topItem.TextN, this.topItem.Text);
            this.bottomItem.Text = _Divers.Iif_langue(langue, this.bottomItem.TextE, this.bottomItem.TextN, this.bottomItem.Text);

        }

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
            this.prevButton = new MercatorButtonX();
            this.topItem = new TorlevikButtonItem();
            this.nextButton = new MercatorButtonX();
            this.bottomItem = new TorlevikButtonItem();
            this.SuspendLayout();
            // 
            // prevButton
            // 
            this.prevButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.prevButton.BackColor = System.Drawing.Color.Transparent;
            this.prevButton.ColorTable = eButtonColor.OrangeWithBackground;
            this.prevButton.Config = false;
            this.prevButton.Image = Resources2.go_prev32;
            this.prevButton.Location = new System.Drawing.Point(0, 0);
            this.prevButton.Name = StringPool.GetString(21639);
            this.prevButton.Size = new System.Drawing.Size(60, 48);
            this.prevButton.SubItems.AddRange(new BaseItem[] { this.topItem });
            this.prevButton.SubItemsExpandWidth = 16;
            this.prevButton.TabIndex = 0;
            this.prevButton.Text = StringPool.GetString(21656);
            this.prevButton.TextE = StringPool.GetString(21689);
            this.prevButton.TextN = StringPool.GetString(21720);
            // 
            // topItem
            // 
            this.topItem.GlobalItem = false;
            this.topItem.Image = Resources2.go_top16;
            this.topItem.Image32 = null;
            this.topItem.ImagePaddingHorizontal = 8;
            this.topItem.Name = StringPool.GetString(21745);
            this.topItem.Text = StringPool.GetString(21768);
            this.topItem.TextE = StringPool.GetString(21797);
            this.topItem.TextN = StringPool.GetString(21822);
            // 
            // nextButton
            // 
            this.nextButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.nextButton.BackColor = System.Drawing.Color.Transparent;
            this.nextButton.ColorTable = eButtonColor.OrangeWithBackground;
            this.nextButton.Config = false;
            this.nextButton.Image = Resources2.go_next32;
            this.nextButton.Location = new System.Drawing.Point(60, 0);
            this.nextButton.Name = StringPool.GetString(21847);
            this.nextButton.Size = new System.Drawing.Size(60, 48);
            this.nextButton.SubItems.AddRange(new BaseItem[] { this.bottomItem });
            this.nextButton.SubItemsExpandWidth = 16;
            this.nextButton.TabIndex = 1;
            this.nextButton.Text = StringPool.GetString(21864);
            this.nextButton.TextE = StringPool.GetString(21893);
            this.nextButton.TextN = StringPool.GetString(21916);
            // 
            // bottomItem
            // 
            this.bottomItem.GlobalItem = false;
            this.bottomItem.Image = Resources2.go_bottom16;
            this.bottomItem.Image32 = null;
            this.bottomItem.ImagePaddingHorizontal = 8;
            this.bottomItem.Name = StringPool.GetString(21945);
            this.bottomItem.Text = StringPool.GetString(21968);
            this.bottomItem.TextE = StringPool.GetString(21997);
            this.bottomItem.TextN = StringPool.GetString(22020);
            // 
            // naviguer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.prevButton);
            this.Name = StringPool.GetString(703768);
            this.Size = new System.Drawing.Size(120, 48);
            this.ResumeLayout(false);
        }
    }
}

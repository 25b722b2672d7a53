namespace RennoRio.Forms.Gescom.GescomDialogs
{
    public partial class GescomAskPreparationsOrderingPanel
    {
        private System.ComponentModel.IContainer components;
        private RennoRio._BaseClasses.LabelX label_percentage;
        internal RennoRio._BaseClasses.DoubleInputReadOnlyPro QuantityInput;
        internal RennoRio._BaseClasses.BindableCheckBox CheckBoxBottomRight;
        internal RennoRio._BaseClasses.BindableCheckBox CheckBoxBottomLeft;
        internal RennoRio._BaseClasses.BindableCheckBox CheckBoxTopRight;
        internal RennoRio._BaseClasses.BindableCheckBox CheckBoxTopLeft;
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
            QuantityInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            label_percentage = new RennoRio._BaseClasses.LabelX();
            CheckBoxTopLeft = new RennoRio._BaseClasses.BindableCheckBox();
            CheckBoxTopRight = new RennoRio._BaseClasses.BindableCheckBox();
            CheckBoxBottomLeft = new RennoRio._BaseClasses.BindableCheckBox();
            CheckBoxBottomRight = new RennoRio._BaseClasses.BindableCheckBox();
            ((System.ComponentModel.ISupportInitialize)QuantityInput).BeginInit();
            SuspendLayout();
            // 
            // QuantityInput
            // 
            QuantityInput.Border.Class = "TextBoxBorder";
            QuantityInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            QuantityInput.Location = new System.Drawing.Point(166, 66);
            QuantityInput.Name = "tb_percentage";
            QuantityInput.Size = new System.Drawing.Size(108, 20);
            QuantityInput.TabIndex = 7;
            QuantityInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label_percentage
            // 
            label_percentage.BackgroundStyle.Class = "";
            label_percentage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            label_percentage.Location = new System.Drawing.Point(55, 63);
            label_percentage.Name = "label_percentage";
            label_percentage.Size = new System.Drawing.Size(90, 23);
            label_percentage.TabIndex = 6;
            label_percentage.Text = "Pourcentage :";
            label_percentage.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // CheckBoxBottomRight
            // 
            CheckBoxBottomRight.BackgroundStyle.Class = "";
            CheckBoxBottomRight.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            CheckBoxBottomRight.Location = new System.Drawing.Point(185, 32);
            CheckBoxBottomRight.Name = "check_marketBasket";
            CheckBoxBottomRight.Size = new System.Drawing.Size(127, 23);
            CheckBoxBottomRight.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            CheckBoxBottomRight.TabIndex = 3;
            CheckBoxBottomRight.Text = "Panier subst.";
            CheckBoxBottomRight.TextE = "MarketBasket";
            CheckBoxBottomRight.TextN = "MarketBasket";
            // 
            // CheckBoxBottomLeft
            // 
            CheckBoxBottomLeft.BackgroundStyle.Class = "";
            CheckBoxBottomLeft.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            CheckBoxBottomLeft.Location = new System.Drawing.Point(27, 32);
            CheckBoxBottomLeft.Name = "check_shippingGuide";
            CheckBoxBottomLeft.Size = new System.Drawing.Size(127, 23);
            CheckBoxBottomLeft.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            CheckBoxBottomLeft.TabIndex = 2;
            CheckBoxBottomLeft.Text = "Bon de Livraison";
            CheckBoxBottomLeft.TextE = "ShippingGuide";
            CheckBoxBottomLeft.TextN = "ShippingGuide";
            // 
            // CheckBoxTopRight
            // 
            CheckBoxTopRight.BackgroundStyle.Class = "";
            CheckBoxTopRight.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            CheckBoxTopRight.Location = new System.Drawing.Point(185, 3);
            CheckBoxTopRight.Name = "check_toPrepare";
            CheckBoxTopRight.Size = new System.Drawing.Size(170, 23);
            CheckBoxTopRight.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            CheckBoxTopRight.TabIndex = 1;
            CheckBoxTopRight.Text = "A preparer (facture)";
            CheckBoxTopRight.TextE = "ToPrepare";
            CheckBoxTopRight.TextN = "ToPrepare";
            // 
            // CheckBoxTopLeft
            // 
            CheckBoxTopLeft.BackgroundStyle.Class = "";
            CheckBoxTopLeft.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            CheckBoxTopLeft.Location = new System.Drawing.Point(27, 3);
            CheckBoxTopLeft.Name = "check_toPickUp";
            CheckBoxTopLeft.Size = new System.Drawing.Size(127, 23);
            CheckBoxTopLeft.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            CheckBoxTopLeft.TabIndex = 0;
            CheckBoxTopLeft.Text = "A ramasser";
            CheckBoxTopLeft.TextE = "ToPickUp";
            CheckBoxTopLeft.TextN = "ToPickUp";
            // 
            // GescomAskPreparationsOrderingPanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(QuantityInput);
            Controls.Add(label_percentage);
            Controls.Add(CheckBoxBottomRight);
            Controls.Add(CheckBoxBottomLeft);
            Controls.Add(CheckBoxTopRight);
            Controls.Add(CheckBoxTopLeft);
            Name = "GescomAskPreparationsOrderingPanel";
            Size = new System.Drawing.Size(369, 97);
            ((System.ComponentModel.ISupportInitialize)QuantityInput).EndInit();
            ResumeLayout(false);
        }
    }
}

using RennoRio._BaseClasses;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    public partial class GescomAskOrdersDeliveryPanel
    {
        private IContainer components;
        private LabelX lblIdStart;
        internal DoubleInputReadOnlyPro AmountInput;
        internal BindableCheckBox FirstCheckBox;
        internal BindableCheckBox SecondCheckBox;
        private TorlevikLabelX lblSource;
        private TorlevikLabelX lblState;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx DeliveryModeCombo;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx DeliveryDetailCombo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.AmountInput = new DoubleInputReadOnlyPro();
            this.lblIdStart = new LabelX();
            this.SecondCheckBox = new BindableCheckBox();
            this.FirstCheckBox = new BindableCheckBox();
            this.lblSource = new TorlevikLabelX();
            this.lblState = new TorlevikLabelX();
            this.DeliveryModeCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.DeliveryDetailCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            ((ISupportInitialize)(this.AmountInput)).BeginInit();
            this.SuspendLayout();
            // 
            // AmountInput
            // 
            this.AmountInput.Border.Class = StringTable.StringPool.GetString(9106);
            this.AmountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.AmountInput.Location = new Point(166, 95);
            this.AmountInput.Name = StringTable.StringPool.GetString(698163);
            this.AmountInput.Size = new Size(108, 20);
            this.AmountInput.TabIndex = 7;
            this.AmountInput.TextAlign = HorizontalAlignment.Right;
            // 
            // lblIdStart
            // 
            this.lblIdStart.BackgroundStyle.Class = "";
            this.lblIdStart.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblIdStart.Location = new Point(55, 92);
            this.lblIdStart.Name = StringTable.StringPool.GetString(698200);
            this.lblIdStart.Size = new Size(90, 23);
            this.lblIdStart.TabIndex = 6;
            this.lblIdStart.Text = StringTable.StringPool.GetString(698217);
            this.lblIdStart.TextAlignment = StringAlignment.Far;
            // 
            // SecondCheckBox
            // 
            this.SecondCheckBox.BackgroundStyle.Class = "";
            this.SecondCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.SecondCheckBox.Location = new Point(185, 3);
            this.SecondCheckBox.Name = StringTable.StringPool.GetString(904256);
            this.SecondCheckBox.Size = new Size(170, 23);
            this.SecondCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.SecondCheckBox.TabIndex = 1;
            this.SecondCheckBox.Text = StringTable.StringPool.GetString(904283);
            this.SecondCheckBox.TextE = StringTable.StringPool.GetString(904283);
            this.SecondCheckBox.TextN = StringTable.StringPool.GetString(904304);
            // 
            // FirstCheckBox
            // 
            this.FirstCheckBox.BackgroundStyle.Class = "";
            this.FirstCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.FirstCheckBox.Location = new Point(27, 3);
            this.FirstCheckBox.Name = StringTable.StringPool.GetString(902779);
            this.FirstCheckBox.Size = new Size(127, 23);
            this.FirstCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.FirstCheckBox.TabIndex = 0;
            this.FirstCheckBox.Text = StringTable.StringPool.GetString(902816);
            this.FirstCheckBox.TextE = StringTable.StringPool.GetString(902853);
            this.FirstCheckBox.TextN = StringTable.StringPool.GetString(902878);
            // 
            // lblSource
            // 
            this.lblSource.BackgroundStyle.Class = "";
            this.lblSource.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblSource.Location = new Point(27, 32);
            this.lblSource.Name = StringTable.StringPool.GetString(8926);
            this.lblSource.Size = new Size(118, 23);
            this.lblSource.TabIndex = 2;
            this.lblSource.Text = StringTable.StringPool.GetString(904323);
            this.lblSource.Text0 = "";
            this.lblSource.TextAlignment = StringAlignment.Far;
            this.lblSource.TextE = StringTable.StringPool.GetString(904358);
            this.lblSource.TextN = StringTable.StringPool.GetString(904387);
            // 
            // lblState
            // 
            this.lblState.BackgroundStyle.Class = "";
            this.lblState.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblState.Location = new Point(27, 61);
            this.lblState.Name = StringTable.StringPool.GetString(9022);
            this.lblState.Size = new Size(118, 23);
            this.lblState.TabIndex = 4;
            this.lblState.Text = StringTable.StringPool.GetString(904420);
            this.lblState.Text0 = "";
            this.lblState.TextAlignment = StringAlignment.Far;
            this.lblState.TextE = StringTable.StringPool.GetString(904441);
            this.lblState.TextN = StringTable.StringPool.GetString(904462);
            // 
            // DeliveryModeCombo
            // 
            this.DeliveryModeCombo.DisplayMember = StringTable.StringPool.GetString(9748);
            this.DeliveryModeCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.DeliveryModeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DeliveryModeCombo.FormattingEnabled = true;
            this.DeliveryModeCombo.ItemHeight = 14;
            this.DeliveryModeCombo.Location = new Point(166, 35);
            this.DeliveryModeCombo.Name = StringTable.StringPool.GetString(904483);
            this.DeliveryModeCombo.Size = new Size(174, 20);
            this.DeliveryModeCombo.TabIndex = 3;
            this.DeliveryModeCombo.SelectedValueChanged += new System.EventHandler(this.cmbSource_SelectedValueChanged);
            // 
            // DeliveryDetailCombo
            // 
            this.DeliveryDetailCombo.DisplayMember = StringTable.StringPool.GetString(9748);
            this.DeliveryDetailCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.DeliveryDetailCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DeliveryDetailCombo.FormattingEnabled = true;
            this.DeliveryDetailCombo.ItemHeight = 14;
            this.DeliveryDetailCombo.Location = new Point(166, 64);
            this.DeliveryDetailCombo.Name = StringTable.StringPool.GetString(904520);
            this.DeliveryDetailCombo.Size = new Size(174, 20);
            this.DeliveryDetailCombo.TabIndex = 5;
            // 
            // GescomAskOrdersDeliveryPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.DeliveryDetailCombo);
            this.Controls.Add(this.DeliveryModeCombo);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.lblSource);
            this.Controls.Add(this.AmountInput);
            this.Controls.Add(this.lblIdStart);
            this.Controls.Add(this.SecondCheckBox);
            this.Controls.Add(this.FirstCheckBox);
            this.Name = StringTable.StringPool.GetString(904543);
            this.Size = new Size(369, 126);
            ((ISupportInitialize)(this.AmountInput)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

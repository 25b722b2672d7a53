/*
 * Builds a fixed-size strip with three disabled drop-down lists placed left to right. The
 * constructor stores the owning form and grid, builds the controls and then applies the shared
 * background color. The lists are exposed as internal fields so other code can fill and enable
 * them.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace RennoRio.Forms.Sig.SigGrids
{
   [ToolboxItem(false)]
   public class GamBottomPanel : UserControl
   {
      private SigForm sigForm;
      private PriceDepotGrid gam;
      private System.ComponentModel.IContainer components;
      internal DevComponents.DotNetBar.Controls.ComboBoxEx ThirdCombo;
      internal DevComponents.DotNetBar.Controls.ComboBoxEx SecondCombo;
      internal DevComponents.DotNetBar.Controls.ComboBoxEx FirstCombo;

      public GamBottomPanel(SigForm sigForm, PriceDepotGrid gam)
      {
         this.sigForm = sigForm;
         this.gam = gam;
         this.InitializeComponent();
         this.BackColor = Globals.FormBackColorValue;
      }

      protected override void Dispose(bool disposing)
      {
         // Nothing in this class assigns components, so it stays null; the child combos are
         // released by the base disposal of the control collection.
         if (disposing && (this.components != null))
         {
            this.components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.ThirdCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
         this.SecondCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
         this.FirstCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
         this.SuspendLayout();
         // 
         // ThirdCombo
         // 
         this.ThirdCombo.DisplayMember = "Text";
         this.ThirdCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this.ThirdCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.ThirdCombo.Enabled = false;
         this.ThirdCombo.FormattingEnabled = true;
         this.ThirdCombo.ItemHeight = 14;
         this.ThirdCombo.Location = new System.Drawing.Point(385, 10);
         this.ThirdCombo.MaxDropDownItems = 99;
         this.ThirdCombo.Name = "args_Disconnected_Sigs";
         this.ThirdCombo.Size = new System.Drawing.Size(160, 20);
         this.ThirdCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this.ThirdCombo.TabIndex = 5;
         // 
         // SecondCombo
         // 
         this.SecondCombo.DisplayMember = "Text";
         this.SecondCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this.SecondCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.SecondCombo.Enabled = false;
         this.SecondCombo.FormattingEnabled = true;
         this.SecondCombo.ItemHeight = 14;
         this.SecondCombo.Location = new System.Drawing.Point(209, 10);
         this.SecondCombo.MaxDropDownItems = 99;
         this.SecondCombo.Name = "coalesce_Disconnected_Sigs";
         this.SecondCombo.Size = new System.Drawing.Size(160, 20);
         this.SecondCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this.SecondCombo.TabIndex = 4;
         // 
         // FirstCombo
         // 
         this.FirstCombo.DisplayMember = "Text";
         this.FirstCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this.FirstCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.FirstCombo.Enabled = false;
         this.FirstCombo.FormattingEnabled = true;
         this.FirstCombo.ItemHeight = 14;
         this.FirstCombo.Location = new System.Drawing.Point(30, 10);
         this.FirstCombo.MaxDropDownItems = 99;
         this.FirstCombo.Name = "if_Absent_Disconnected_Sigs";
         this.FirstCombo.Size = new System.Drawing.Size(160, 20);
         this.FirstCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this.FirstCombo.TabIndex = 3;
         // 
         // GamBottomPanel
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.ThirdCombo);
         this.Controls.Add(this.SecondCombo);
         this.Controls.Add(this.FirstCombo);
         this.Name = "GamBottomPanel";
         this.Size = new System.Drawing.Size(575, 40);
         this.ResumeLayout(false);

      }
   }
}

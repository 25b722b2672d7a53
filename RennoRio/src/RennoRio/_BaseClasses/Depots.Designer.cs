namespace RennoRio._BaseClasses
{
  using System.Drawing;
  using System.Windows.Forms;

	partial class Depots
	{

		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Composant Concepteur de composants

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
      this.adv_depots = new DevComponents.AdvTree.AdvTree();
      this.AllNode = new DevComponents.AdvTree.Node();
      this.nc_depots = new DevComponents.AdvTree.NodeConnector();
      this.Node_depots_style = new DevComponents.DotNetBar.ElementStyle();
      ((System.ComponentModel.ISupportInitialize)(this.adv_depots)).BeginInit();
      this.SuspendLayout();
      // 
      // adv_depots
      // 
      this.adv_depots.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
      this.adv_depots.AllowDrop = true;
      this.adv_depots.AllowUserToResizeColumns = false;
      this.adv_depots.BackColor = System.Drawing.SystemColors.Window;
      // 
      // 
      // 
      this.adv_depots.BackgroundStyle.Class = "TreeBorderKey";
      this.adv_depots.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.adv_depots.Dock = System.Windows.Forms.DockStyle.Fill;
      this.adv_depots.DragDropEnabled = false;
      this.adv_depots.DragDropNodeCopyEnabled = false;
      this.adv_depots.LicenseKey = "YOUR-LICENSE-KEY";
      this.adv_depots.Location = new System.Drawing.Point(0, 0);
      this.adv_depots.Name = "adv_depots";
      this.adv_depots.Nodes.AddRange(new DevComponents.AdvTree.Node[] {
            this.AllNode});
      this.adv_depots.NodesConnector = this.nc_depots;
      this.adv_depots.NodeStyle = this.Node_depots_style;
      this.adv_depots.PathSeparator = ";";
      this.adv_depots.Size = new System.Drawing.Size(150, 197);
      this.adv_depots.Styles.Add(this.Node_depots_style);
      this.adv_depots.TabIndex = 1;
      this.adv_depots.Text = "adv_depots";
      // 
      // AllNode
      // 
      this.AllNode.CheckBoxVisible = true;
      this.AllNode.Expanded = true;
      this.AllNode.Name = "AllNode";
      this.AllNode.Text = "All the depots";
      // 
      // nc_depots
      // 
      this.nc_depots.LineColor = System.Drawing.SystemColors.ControlText;
      // 
      // Node_depots_style
      // 
      this.Node_depots_style.Class = "";
      this.Node_depots_style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.Node_depots_style.Name = "Node_depots_style";
      this.Node_depots_style.TextColor = System.Drawing.SystemColors.ControlText;
      // 
      // Depots
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.adv_depots);
      this.Name = "Depots";
      this.Size = new System.Drawing.Size(150, 197);
      ((System.ComponentModel.ISupportInitialize)(this.adv_depots)).EndInit();
      this.ResumeLayout(false);

		}
    #endregion
    private DevComponents.AdvTree.AdvTree adv_depots;
    private DevComponents.AdvTree.Node AllNode;
    private DevComponents.AdvTree.NodeConnector nc_depots;
    private DevComponents.DotNetBar.ElementStyle Node_depots_style;
  }
}

/*
 * A side panel with one period dropdown bound to a copy of the accounting exercises table.
 * Changing the selection asks the owning Balance to refresh, but only while the panel has both a
 * parent and a Balance. Detach drops both links.
 */
namespace RennoRio.Forms.Sig.SigGrids
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using RennoRio;
			
	[ToolboxItem(false)]
	public class BalanceRightPanel 
		: UserControl
	{
		#region Variables
				
				Balance mBalance;
				
				#endregion
				
				#region Components d'interface
				
				private System.ComponentModel.IContainer components = null;
				internal DevComponents.DotNetBar.Controls.ComboBoxEx ComboBox;
				
				#endregion
				
				#region Constructeurs
				
		public BalanceRightPanel(Balance _balance)
				{
						mBalance = _balance;
						InitializeComponent();
						this.BackColor = RennoRio.Globals.FormBackColorValue;
						
						// Set before binding the data source, replacing the designer's "text"
						// display member.
						ComboBox.ValueMember = "pcharvar";
						ComboBox.DisplayMember = "nom";
						
						// Binding a copy keeps the dropdown apart from the shared global table.
						ComboBox.DataSource = Globals.CptaExercicesTable.Copy();

						_Divers.SelectDefaultPeriod(ComboBox);
						
				}
		
		#endregion
				
				#region Gestion des événements
				
				private void cboConvVar_SelectedValueChanged(object sender, System.EventArgs e)
				{
						// Parent is still null while the constructor binds and selects the default
						// period, so those changes refresh nothing.
						if(this.Parent != null)
						{
								if(mBalance != null)
								{
										mBalance.RefreshContent();
								}
						}
				}
				
				#endregion
				
				#region Méthodes publiques
				
		internal void Detach()
				{
						mBalance = null;
						ComboBox.DataSource = null;
				}

		#endregion

		#region Code généré par le Concepteur de composants

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
						{
								if(disposing)
								{
										if(components != null)
										{
												components.Dispose();
										}
								}
								base.Dispose(disposing);
						}
				
				private void InitializeComponent()
				{
						this.ComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
						this.SuspendLayout();
						//
						// ComboBox
						//
						this.ComboBox.DisplayMember = "text";
						this.ComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
						this.ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
						this.ComboBox.FormattingEnabled = true;
						this.ComboBox.ItemHeight = 14;
						this.ComboBox.Location = new System.Drawing.Point(5, 56);
						this.ComboBox.Name = "cboConvVar";
						this.ComboBox.Size = new System.Drawing.Size(100, 20);
						this.ComboBox.TabIndex = 0;
						this.ComboBox.SelectedValueChanged += new System.EventHandler(this.cboConvVar_SelectedValueChanged);
						//
						// BalanceRightPanel
						//
						this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
						this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
						this.Controls.Add(this.ComboBox);
						this.Name = "BalanceRightPanel";
						this.Size = new System.Drawing.Size(110, 150);
						this.ResumeLayout(false);

				}
				#endregion
		}
}

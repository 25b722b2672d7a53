using System;
using System.Data;
using System.Data.SqlClient;
using System.Management;
using System.Collections.Generic;
using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;

using Dialogs2;
using RennoRio.GridPro;
using RennoRio.BoutonsPro;

namespace RennoRio.Forms.Gescom
{
    public partial class GescomRestockForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IPrintableForm, RennoRio.Interfaces.IStandardPrintableForm
    {
		#region Code généré par le Concepteur Windows Form
		
		private void InitializeComponent()
		{
			components = new Container();
			
	
			DataGridViewCellStyle b = new DataGridViewCellStyle();
			ComponentResourceManager c = new ComponentResourceManager(typeof(GescomRestockForm));
			

			this.BlueBar = new RennoRio.BoutonsPro.BleuPro();
			this.magic = new RennoRio.BoutonsPro.ButtonXPro();
			this.annuler = new RennoRio.BoutonsPro.ButtonXPro();
			this.CancelCloseItem = new RennoRio.BoutonsPro.ButtonItemPro();
			this.CancelNoCloseItem = new RennoRio.BoutonsPro.ButtonItemPro();
			this.others = new RennoRio.BoutonsPro.ButtonXPro();
			this.PdaItem = new RennoRio.BoutonsPro.ButtonItemPro();
			this.OpenItem = new RennoRio.BoutonsPro.ButtonItemPro();
			this.SaveItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.AddButton = new RennoRio.BoutonsPro.ButtonXPro();
			this.AddItem = new RennoRio.BoutonsPro.ButtonItemPro();
			this.WinsItem = new RennoRio.BoutonsPro.ButtonItemPro();
			this.RemoveItem = new RennoRio.BoutonsPro.ButtonItemPro();
			this.DeleteItem = new RennoRio.BoutonsPro.ButtonItemPro();
			this.itemsGrid = new RennoRio.GridPro.DataGridViewXPro(components);
			this.BlueBar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.itemsGrid)).BeginInit();
			this.SuspendLayout();
            
			this.BlueBar.Controls.Add(this.magic);
			this.BlueBar.Controls.Add(this.annuler);
            this.BlueBar.Controls.Add(this.others);
			this.BlueBar.Controls.Add(this.AddButton);
			
			this.BlueBar.Dock = DockStyle.Bottom;
			this.BlueBar.Location = new Point(0, 266);
			this.BlueBar.MaximumSize = new Size(0, 0);
			this.BlueBar.MinimumSize = new Size(0, 0);
			this.BlueBar.Name = StringPool.GetString(352758);
			this.BlueBar.PrefUserName = null;
			this.BlueBar.Size = new Size(628, 58);
			this.BlueBar.TabIndex = 1;
			
			
			this.magic.AccessibleRole = AccessibleRole.PushButton;
			this.magic.Font = new Font(StringPool.GetString(21598), 8.25f, 
				FontStyle.Regular, GraphicsUnit.Point, 0);
			this.magic.Image = ((Image)(Resources2.magic32));
			this.magic.Location = new Point(494, 5);
			this.magic.Name = StringPool.GetString(935849);
			this.magic.Size = new Size(120, 48);
			this.magic.SubItemsExpandWidth = 16;
			this.magic.TabIndex = 5;
			this.magic.Text = StringPool.GetString(913545);
			this.magic.TextE = StringPool.GetString(913509);
			this.magic.TextN = StringPool.GetString(913526);
			this.magic.Click += new EventHandler(GenerateRestock);
			
			
			this.annuler.AccessibleRole = AccessibleRole.PushButton;
			this.annuler.Font = new Font(StringPool.GetString(21598), 8.25f, 
				FontStyle.Regular, GraphicsUnit.Point, 0);
			this.annuler.Image = ((Image)(Resources2.cancelclose32));
			this.annuler.Location = new Point(365, 5);
			this.annuler.Name = StringPool.GetString(876054);
			this.annuler.Size = new Size(120, 48);
			this.annuler.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {this.CancelCloseItem, this.CancelNoCloseItem});
			this.annuler.SubItemsExpandWidth = 16;
			this.annuler.TabIndex = 4;
			this.annuler.Text = StringPool.GetString(876069);
			this.annuler.TextE = StringPool.GetString(876104);
			this.annuler.TextN = StringPool.GetString(876137);
			
			this.CancelCloseItem.GlobalItem = false;
			this.CancelCloseItem.Image = ((Image)(Resources2.cancelclose16));
			this.CancelCloseItem.Image32 = Resources2.cancelclose32;
			this.CancelCloseItem.Name = StringPool.GetString(876178);
			this.CancelCloseItem.Text = StringPool.GetString(876069);
			this.CancelCloseItem.TextE = StringPool.GetString(876104);
			this.CancelCloseItem.TextN = StringPool.GetString(876137);
			this.CancelCloseItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(CloseForm);
			
			
			this.CancelNoCloseItem.GlobalItem = false;
			this.CancelNoCloseItem.Image = ((Image)(Resources2.cancelnoclose16));
			this.CancelNoCloseItem.Image32 = Resources2.cancelnoclose32;
			this.CancelNoCloseItem.Name = StringPool.GetString(876201);
			this.CancelNoCloseItem.Text = StringPool.GetString(876228);
			this.CancelNoCloseItem.TextE = StringPool.GetString(876279);
			this.CancelNoCloseItem.TextN = StringPool.GetString(876320);
			this.CancelNoCloseItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(RevertChanges);
			
            
			this.others.AccessibleRole = AccessibleRole.PushButton;
			this.others.Font = new Font(StringPool.GetString(21598), 8.25f, 
				FontStyle.Regular, GraphicsUnit.Point, 0);
			this.others.Image = ((Image)(Resources2.pda32));
			this.others.Location = new Point(153, 5);
            this.others.Name = StringPool.GetString(850835);
			this.others.Size = new Size(120, 48);
			this.others.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {this.PdaItem, this.OpenItem, this.SaveItem});
            this.others.SubItemsExpandWidth = 16;
            this.others.TabIndex = 1;
            this.others.Text = StringPool.GetString(850848);
            this.others.TextE = StringPool.GetString(850895);
            this.others.TextN = StringPool.GetString(850895);
			
			
			this.PdaItem.GlobalItem = false;
			this.PdaItem.Image = ((Image)(Resources2.pda16));
			this.PdaItem.Image32 = Resources2.pda32;
            this.PdaItem.Name = StringPool.GetString(850930);
            this.PdaItem.Text = StringPool.GetString(850848);
            this.PdaItem.TextE = StringPool.GetString(850895);
            this.PdaItem.TextN = StringPool.GetString(850895);
            
            
            this.OpenItem.GlobalItem = false;
            this.OpenItem.Image = ((Image)(Resources2.open16));
            this.OpenItem.Image32 = Resources2.open32;
            this.OpenItem.Name = StringPool.GetString(804467);
            this.OpenItem.Text = StringPool.GetString(935860);
            this.OpenItem.TextE = StringPool.GetString(935893);
            this.OpenItem.TextN = StringPool.GetString(935918);
            this.OpenItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(LoadRestockFile);
            
            
            this.SaveItem.GlobalItem = false;
            this.SaveItem.Image = ((Image)(Resources2.save16));
            this.SaveItem.Image32 = Resources2.save32;
            this.SaveItem.Name = StringPool.GetString(935955);
            this.SaveItem.Text = StringPool.GetString(935964);
            this.SaveItem.TextE = StringPool.GetString(936003);
            this.SaveItem.TextN = StringPool.GetString(936028);
            this.SaveItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(SaveRestockFile);
			
			
			this.AddButton.AccessibleRole = AccessibleRole.PushButton;
            this.AddButton.Font = new Font(StringPool.GetString(21598), 8.25f, 
				FontStyle.Regular, GraphicsUnit.Point, 0);
            this.AddButton.Image = ((Image)(Resources2.wadd32));
			this.AddButton.Location = new Point(12, 5);
            this.AddButton.Name = StringPool.GetString(876485);
            this.AddButton.Size = new Size(120, 48);
            this.AddButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {this.AddItem, this.WinsItem, this.RemoveItem, this.DeleteItem});
            this.AddButton.SubItemsExpandWidth = 16;
            this.AddButton.TabIndex = 0;
            this.AddButton.Text = StringPool.GetString(353153);
            this.AddButton.TextE = StringPool.GetString(352971);
            this.AddButton.TextN = StringPool.GetString(352988);
			
			
            this.AddItem.GlobalItem = false;
			this.AddItem.Image = ((Image)(Resources2.wadd16));
			this.AddItem.Image32 = Resources2.wadd32;
			this.AddItem.Name = StringPool.GetString(876498);
			this.AddItem.Text = StringPool.GetString(353153);
			this.AddItem.TextE = StringPool.GetString(352971);
			this.AddItem.TextN = StringPool.GetString(352988);
			this.AddItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(AddEmptyRow);
			
			
            this.WinsItem.GlobalItem = false;
			this.WinsItem.Image = ((Image)(Resources2.wins16));
			this.WinsItem.Image32 = Resources2.wins32;
			this.WinsItem.Name = StringPool.GetString(876517);
			this.WinsItem.Text = StringPool.GetString(713765);
			this.WinsItem.TextE = StringPool.GetString(713792);
			this.WinsItem.TextN = StringPool.GetString(713815);
			this.WinsItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(InsertRowAbove);
			
            
            this.RemoveItem.GlobalItem = false;
			this.RemoveItem.Image = ((Image)(Resources2.wrem16));
			this.RemoveItem.Image32 = Resources2.wrem32;
			this.RemoveItem.Name = StringPool.GetString(876542);
			this.RemoveItem.Text = StringPool.GetString(352940);
			this.RemoveItem.TextE = StringPool.GetString(353062);
			this.RemoveItem.TextN = StringPool.GetString(353085);
			this.RemoveItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(RemoveSelectedRow);
			
            
            this.DeleteItem.GlobalItem = false;
			this.DeleteItem.Image = ((Image)(Resources2.wdel16));
            this.DeleteItem.Image32 = Resources2.wdel32;
            this.DeleteItem.Name = StringPool.GetString(876567);
            this.DeleteItem.Text = StringPool.GetString(876592);
            this.DeleteItem.TextE = StringPool.GetString(876647);
            this.DeleteItem.TextN = StringPool.GetString(876680);
            this.DeleteItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(ClearAllRows);
			
			
			
			this.itemsGrid.AutoEnterPressedIgnoredColumns = null;
			this.itemsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.itemsGrid.ColumnWhereEnterSimulatesClick = null;
			b.Alignment = DataGridViewContentAlignment.MiddleLeft;
			b.BackColor = SystemColors.Window;
			b.Font = new Font(StringPool.GetString(21598), 8.25f, 
				System.Drawing.FontStyle.Regular, GraphicsUnit.Point, 0);
			b.ForeColor = SystemColors.ControlText;
			b.SelectionBackColor = SystemColors.Highlight;
			b.SelectionForeColor = SystemColors.ControlText;
			b.WrapMode = DataGridViewTriState.False;
			this.itemsGrid.DefaultCellStyle = b;
			this.itemsGrid.Dock = DockStyle.Fill;
			this.itemsGrid.GridColor = Color.FromArgb(208, 215, 229);
            this.itemsGrid.Location = new Point(0, 0);
            this.itemsGrid.Name = StringPool.GetString(318929);
			this.itemsGrid.PrefUserName = null;
			this.itemsGrid.Size = new Size(628, 266);
			this.itemsGrid.TabIndex = 0;
			
			
            this.AutoScaleDimensions = new SizeF(6, 13);
            this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(628, 324);
            this.Controls.Add(this.itemsGrid);
            this.Controls.Add(this.BlueBar);
			this.DoubleBuffered = true;
			this.Icon = ((Icon)(c.GetObject(StringPool.GetString(9451))));
			this.Name = StringPool.GetString(936067);
			this.Text = StringPool.GetString(919402);
			this.FormClosing += new FormClosingEventHandler(ConfirmClose);
			this.FormClosed += new FormClosedEventHandler(NotifyFormClosed);
			this.Load += new EventHandler(HandleFormLoad);
			this.BlueBar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.itemsGrid)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion Windows Form Designer generated code

		private static string ExtraTablesQuery()
		{
            return StringPool.GetString(935533);
		}

		private static void CloseConnection(SqlConnection connection)
		{
			if (connection != null)
			{
				try
				{
					connection.Close();
				}
				catch
				{}
				connection.Dispose();
			}
		}

		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		public class BeforeGenerateEventArgs : EventArgs
		{
			public bool CancelGenerate;
		}

		public class AfterGenerateEventArgs : EventArgs
		{
			private int generatedCount;
			private long minPiece;
			private long maxPiece;
			public bool DoNotShowDialogAndHistoric;

			public AfterGenerateEventArgs(int nrGenerated, long minPiece, long maxPiece)
			{
				this.generatedCount = nrGenerated;
				this.minPiece = minPiece;
				this.maxPiece = maxPiece;
			}

			public int NrGenerated
			{
				get
				{
					return this.generatedCount;
				}
			}

			public long MinPiece
			{
				get
				{
					return this.minPiece;
				}
			}

			public long MaxPiece
			{
				get
				{
					return this.maxPiece;
				}
			}
		}

		public partial class AfterInsertItemEventArgs : EventArgs
		{
			public bool CancelInsertItem;
		}
	}
}

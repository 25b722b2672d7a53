/*
 * A modal picker form with two lists. The left list holds entries split from a '|'-separated
 * string, or from an int array converted by JoinLines. The right list holds two-column code/text
 * rows read from a data table through the shared tunnel object. Once the form has loaded, choosing
 * a left entry sends a formatted command through the tunnel and refills the right list. OK or a
 * double-click copies the first column of the selected right row into SelectedValue. Callers
 * should set SourceName, EndLine, StartColumn, EndColumn and IsFlagged before the user changes the
 * left selection, because that handler reads them then.
 */
using System;
namespace Dialogs2
{
	internal class ItemPickerDialog : DevComponents.DotNetBar.Office2007Form
	{
		/// <summary>
		/// Set only at the very end of the Load handler, so the preselection made there does not
		/// send a tunnel command from lineList_SelectedIndexChanged.
		/// </summary>
		private bool isLoaded;
		internal int StartColumn;
		internal int EndLine;
		internal int EndColumn;
		/// <summary>
		/// Holds the selectedLine passed to the constructor and is sent again in every command.
		/// </summary>
		internal int Index;
		internal bool IsFlagged;

		/// <summary>
		/// Chosen in the constructor but only selected in the Load handler, while isLoaded is still
		/// false.
		/// </summary>
		private System.Windows.Forms.ListViewItem itemToSelect;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureBox;
		internal DevComponents.DotNetBar.PanelEx messagePanel;
		internal new DevComponents.DotNetBar.ButtonX CancelButton;
		private DevComponents.DotNetBar.ButtonX okButton;
		internal RennoRio._BaseClasses.TorlevikListViewEx DetailList;
		private RennoRio._BaseClasses.TorlevikListViewEx lineList;

		/// <summary>
		/// Converts the int array with JoinLines and then runs the string constructor.
		/// </summary>
		public ItemPickerDialog(int[] lines, int selectedLine) : this(JoinLines(lines), selectedLine)
		{
		}

		internal string SelectedValue = "";
		internal string SourceName = "";

		public ItemPickerDialog(string lines, int selectedLine)
		{
			this.Index = selectedLine;
			this.InitializeComponent();
			this.pictureBox.Image = RennoRio._Divers.GetSystemImageQuestion();
			RennoRio._Divers.ChangeForeColor(this.messagePanel);
			this.messagePanel.Text = RennoRio.Dialogs.CleanMessageText(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(131047), StringPool.GetString(131080), StringPool.GetString(131115)));
			this.CancelButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
			System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
			// The image list is 1 pixel wide and 16 pixels tall and is shared by both lists as
			// their SmallImageList; no item is given an image.
			imageList.ImageSize = new System.Drawing.Size(1, 16);
			this.lineList.BeginUpdate();
			this.lineList.View = System.Windows.Forms.View.Details;
			this.lineList.UseCompatibleStateImageBehavior = false;
			this.lineList.MultiSelect = false;
			this.lineList.FullRowSelect = true;
			this.lineList.GridLines = true;
			this.lineList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			System.Windows.Forms.ColumnHeader lineColumn = this.lineList.Columns.Add(StringPool.GetString(571984), this.lineList.Width - 8, System.Windows.Forms.HorizontalAlignment.Left);
			this.lineList.SmallImageList = imageList;
			// Empty segments are skipped, so "|3|7|" yields two rows, "3" and "7".
			string[] parts = lines.Split(new char[]{'|'});
			string[] lineParts = parts;
			for (int i = 0; i < lineParts.Length; i++)
			{
				string part = lineParts[i];
				if (part != "")
				{
					string[] values = new string[]{part};
					System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(values);
					System.Windows.Forms.ListViewItem addedItem = this.lineList.Items.Add(item);
				}
			}
			this.lineList.EndUpdate();
			// selectedLine is 1-based; with 3 rows, selectedLine 2 picks Items[1], while 0 or any
			// value above 3 preselects nothing.
			if (this.lineList.Items.Count > 0 && selectedLine > 0)
			{
				if (selectedLine <= this.lineList.Items.Count)
				{
					this.itemToSelect = this.lineList.Items[selectedLine - 1];
				}
			}
			// With zero or one entry there is nothing to switch to. A disabled list also makes the
			// Activated handler focus DetailList and makes Load skip ResetItemColors.
			if (this.lineList.Items.Count <= 1)
			{
				this.lineList.Enabled = false;
			}
			this.DetailList.BeginUpdate();
			this.DetailList.View = System.Windows.Forms.View.Details;
			this.DetailList.UseCompatibleStateImageBehavior = false;
			this.DetailList.MultiSelect = false;
			this.DetailList.FullRowSelect = true;
			this.DetailList.GridLines = true;
			this.DetailList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			System.Windows.Forms.ColumnHeader codeColumn = this.DetailList.Columns.Add(StringPool.GetString(24450), 50, System.Windows.Forms.HorizontalAlignment.Left);
			System.Windows.Forms.ColumnHeader textColumn = this.DetailList.Columns.Add(StringPool.GetString(24465), this.DetailList.Width - 10 - 50, System.Windows.Forms.HorizontalAlignment.Left);
			this.DetailList.SmallImageList = imageList;
			{
				// No command is sent before this first read, unlike in
				// lineList_SelectedIndexChanged.
				System.Data.DataTable table = RennoRio.Globals.TunnelInstance.DataTableFromXml(StringPool.GetString(758173));
				{
					System.Data.DataRow row = null;
					System.Collections.IEnumerator rows = table.Rows.GetEnumerator();
					try
					{
						while (rows.MoveNext())
						{
							row = ((System.Data.DataRow)rows.Current);
							// The first column of each row, trimmed, is the value that OK or a
							// double-click later copies into SelectedValue.
							System.Windows.Forms.ListViewItem detailItem = new System.Windows.Forms.ListViewItem(new string[]{row[table.Columns[StringPool.GetString(23601)].ColumnName].ToString().Trim(), row[table.Columns[StringPool.GetString(23616)].ColumnName].ToString().Trim()});
							this.DetailList.Items.Add(detailItem);
						}
					}
					finally
					{
						System.IDisposable disposable = rows as System.IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
					this.DetailList.EndUpdate();
					// The first row is preselected so OK yields a value without a click.
					if (this.DetailList.Items.Count > 0)
					{
						this.DetailList.Items[0].Selected = true;
					}
				}
			}
		}

		private void ItemPickerDialog_Load(object sender, System.EventArgs e)
		{
			// The constructor's column widths are applied again here using the same formulas.
			this.lineList.Columns[0].Width = this.lineList.Width - 8;
			this.DetailList.Columns[0].Width = 50;
			this.DetailList.Columns[1].Width = this.DetailList.Width - 10 - 50;
			if (this.itemToSelect != null)
			{
				this.itemToSelect.Selected = true;
				this.itemToSelect.Focused = true;
			}
			if (this.DetailList.Items.Count > 0)
			{
				if (this.lineList.Enabled)
				{
					this.DetailList.ResetItemColors();
				}
			}
			this.isLoaded = true;
			System.Windows.Forms.Cursor.Show();
		}

		private void ItemPickerDialog_Activated(object sender, System.EventArgs e)
		{
			if (this.lineList.Enabled)
			{
				bool lineFocused = this.lineList.Focus();
				return;
			}
			bool detailFocused = this.DetailList.Focus();
		}

		/// <summary>
		/// okButton has DialogResult.OK, so the form closes after this handler. With no selection,
		/// SelectedValue keeps its earlier value, which is "" if nothing was chosen before.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			if (this.DetailList.SelectedItems != null)
			{
				if (this.DetailList.SelectedItems.Count > 0)
				{
					this.SelectedValue = this.DetailList.SelectedItems[0].Text;
				}
			}
		}

		/// <summary>
		/// Closes the form without setting DialogResult, so callers should check SelectedValue
		/// rather than the dialog result.
		/// </summary>
		private void DetailList_DoubleClick(object sender, System.EventArgs e)
		{
			if (this.DetailList.SelectedItems == null || this.DetailList.SelectedItems.Count == 0)
			{
				return;
			}
			this.SelectedValue = this.DetailList.SelectedItems[0].Text;
			base.Close();
		}

		private void lineList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.isLoaded && this.lineList.SelectedIndices.Count > 0)
			{
				MercatorTunnel.Tunnel tunnel = RennoRio.Globals.TunnelInstance;
				// The row position is sent 1-based; picking the third row sends "3". IsFlagged
				// selects one of two pooled strings for the last argument.
				string command = string.Format(StringPool.GetString(2247832), new object[]{(this.lineList.SelectedIndices[0] + 1).ToString(), this.SourceName, this.EndLine.ToString(), this.StartColumn.ToString(), this.EndColumn.ToString(), this.Index.ToString(), MercatorApi.Api.Iif(this.IsFlagged, StringPool.GetString(1914052), StringPool.GetString(1914059))});
				tunnel.DoCmd(command);
				this.DetailList.BeginUpdate();
				// Old rows are cleared so the new table replaces them rather than adding to them.
				this.DetailList.Items.Clear();
				System.Data.DataTable table = RennoRio.Globals.TunnelInstance.DataTableFromXml(StringPool.GetString(758173));
				System.Data.DataRow row = null;
				System.Collections.IEnumerator rows = table.Rows.GetEnumerator();
				try
				{
					while (rows.MoveNext())
					{
						row = ((System.Data.DataRow)rows.Current);
						System.Windows.Forms.ListViewItem detailItem = new System.Windows.Forms.ListViewItem(new string[]{row[table.Columns[StringPool.GetString(23601)].ColumnName].ToString().Trim(), row[table.Columns[StringPool.GetString(23616)].ColumnName].ToString().Trim()});
						this.DetailList.Items.Add(detailItem);
					}
				}
				finally
				{
					System.IDisposable disposable = rows as System.IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
				this.DetailList.EndUpdate();
				if (this.DetailList.Items.Count > 0)
				{
					this.DetailList.Items[0].Selected = true;
					this.DetailList.ResetItemColors();
				}
			}
		}

		/// <summary>
		/// Writes the pooled separator first and again after every number, so {3, 7} becomes
		/// separator, 3, separator, 7, separator, and an empty array yields just one separator.
		/// </summary>
		private static string JoinLines(int[] lines)
		{
			string result = StringPool.GetString(2532);
			int[] array = lines;
			for (int i = 0; i < array.Length; i++)
			{
				int line = array[i];
				result += line.ToString();
				result += StringPool.GetString(2532);
			}
			return result;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// base.CancelButton is pointed at the field of the same name, which the field's "new"
		/// modifier hides. Escape therefore presses that button, and Enter presses okButton.
		/// </summary>
		private void InitializeComponent()
		{
			this.messagePanel = new DevComponents.DotNetBar.PanelEx();
			this.CancelButton = new DevComponents.DotNetBar.ButtonX();
			this.okButton = new DevComponents.DotNetBar.ButtonX();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.lineList = new RennoRio._BaseClasses.TorlevikListViewEx();
			this.DetailList = new RennoRio._BaseClasses.TorlevikListViewEx();
			((System.ComponentModel.ISupportInitialize)this.pictureBox).BeginInit();
			base.SuspendLayout();
			this.messagePanel.AntiAlias = false;
			this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.messagePanel.Location = new System.Drawing.Point(55, 17);
			this.messagePanel.Name = StringPool.GetString(22087);
			this.messagePanel.Size = new System.Drawing.Size(351, 23);
			this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.messagePanel.Style.BorderWidth = 0;
			this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.messagePanel.Style.GradientAngle = 90;
			this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.messagePanel.Style.WordWrap = true;
			this.messagePanel.TabIndex = 1;
			this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.Location = new System.Drawing.Point(211, 266);
			this.CancelButton.Name = StringPool.GetString(22157);
			this.CancelButton.Size = new System.Drawing.Size(77, 24);
			this.CancelButton.TabIndex = 4;
			this.CancelButton.Text = StringPool.GetString(8831);
			this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(128, 266);
			this.okButton.Name = StringPool.GetString(22179);
			this.okButton.Size = new System.Drawing.Size(77, 24);
			this.okButton.TabIndex = 3;
			this.okButton.Text = StringPool.GetString(8863);
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			this.pictureBox.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox.Location = new System.Drawing.Point(10, 10);
			this.pictureBox.Name = StringPool.GetString(22106);
			this.pictureBox.Size = new System.Drawing.Size(32, 32);
			this.pictureBox.TabIndex = 8;
			this.pictureBox.TabStop = false;
			this.lineList.Border.Class = StringPool.GetString(23623);
			this.lineList.Location = new System.Drawing.Point(55, 46);
			this.lineList.Name = StringPool.GetString(2247980);
			this.lineList.Size = new System.Drawing.Size(78, 207);
			this.lineList.TabIndex = 1;
			this.lineList.UseCompatibleStateImageBehavior = false;
			this.lineList.SelectedIndexChanged += new System.EventHandler(this.lineList_SelectedIndexChanged);
			this.DetailList.Border.Class = StringPool.GetString(23623);
			this.DetailList.Location = new System.Drawing.Point(139, 46);
			this.DetailList.Name = StringPool.GetString(693515);
			this.DetailList.Size = new System.Drawing.Size(235, 207);
			this.DetailList.TabIndex = 2;
			this.DetailList.UseCompatibleStateImageBehavior = false;
			this.DetailList.DoubleClick += new System.EventHandler(this.DetailList_DoubleClick);
			base.AcceptButton = this.okButton;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = this.CancelButton;
			base.ClientSize = new System.Drawing.Size(416, 302);
			base.Controls.Add(this.lineList);
			base.Controls.Add(this.DetailList);
			base.Controls.Add(this.messagePanel);
			base.Controls.Add(this.CancelButton);
			base.Controls.Add(this.okButton);
			base.Controls.Add(this.pictureBox);
			this.DoubleBuffered = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = StringPool.GetString(2248003);
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.ItemPickerDialog_Load);
			this.Activated += new System.EventHandler(this.ItemPickerDialog_Activated);
			((System.ComponentModel.ISupportInitialize)this.pictureBox).EndInit();
			base.ResumeLayout(false);
		}
	}
}

/*
 * A user control that lets the user enter quantities against a list of cuts and totals quantity
 * times value. LoadCuts builds or clears CutsTable, fills it from a '|'-separated list, and can
 * restore earlier quantities from a companion column on the row of an outside grid cell. Cell
 * validation recomputes the total into TotalInput. On OK, the total is written into that outside
 * cell and the quantities are written back as text into the companion column. The grid columns and
 * event handlers are attached only on the first LoadCuts call, so later calls just refill the
 * existing table.
 */
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using DevComponents.DotNetBar;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using MercatorApi;
using RennoRio.Forms;
namespace RennoRio.Forms.Gescom.GescomClasses
{
	[ToolboxItem(false)]public class CoupuresPanel : UserControl
	{
		/// <summary>
		/// The outside grid cell that receives the total on OK; it is null when LoadCuts was given
		/// no cell.
		/// </summary>
		private RennoRio.GridPro.DataGridViewDoubleTextBoxCell targetCell;
		/// <summary>
		/// Set by CutsGrid_CellValueChanged, which is attached only when the first LoadCuts call
		/// had no target cell.
		/// </summary>
		internal bool CellChanged;
		internal System.Data.DataTable CutsTable;
		/// <summary>
		/// True only while UpdateTotal assigns TotalInput.Value.
		/// </summary>
		internal bool UpdatingTotal;
		private System.ComponentModel.IContainer components;
		internal DevComponents.DotNetBar.ButtonX OkButton;
		private RennoRio.GridPro.DataGridViewXPro cutsGrid;
		private RennoRio._BaseClasses.MercatorLine separatorLine;
		internal System.Windows.Forms.Panel BottomPanel;
		internal RennoRio._BaseClasses.BindableDoubleInput TotalInput;
		internal RennoRio._BaseClasses.TorlevikLabelX TitleLabel;
		public CoupuresPanel()
		{
			InitializeComponent();
		}
		
		internal bool IsReadOnly
		{
			get
			{
				return cutsGrid.ReadOnly;
			}
			set
			{
				// The setter does nothing when the requested state matches the grid's current
				// state.
				if (value && cutsGrid.ReadOnly || !value && !cutsGrid.ReadOnly)
				{
					return;
				}
				if (value)
				{
					// Switching to read-only first resets every quantity to 0, then locks the grid
					// and greys that column.
					foreach (System.Data.DataRow row in CutsTable.Rows)
					{
						row[StringTable.StringPool.GetString(1450)] = 0;
					}
					cutsGrid.ReadOnly = true;
					cutsGrid.Columns[StringTable.StringPool.GetString(1450)].DefaultCellStyle.ForeColor = Color.Gray;
				}
				else
				{
					cutsGrid.ReadOnly = false;
					cutsGrid.Columns[StringTable.StringPool.GetString(1450)].DefaultCellStyle.ForeColor = Color.Black;
				}
			}
		}
		
		
		internal void LoadCuts(string cutsList, string currencyName, int decimals, RennoRio.GridPro.DataGridViewDoubleTextBoxCell cell)
		{
			targetCell = cell;
			// The title is a language-dependent prefix followed by the currency name inside two
			// pool strings.
			TitleLabel.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(847211), StringTable.StringPool.GetString(847222), StringTable.StringPool.GetString(847211)) + StringTable.StringPool.GetString(5243) + currencyName + StringTable.StringPool.GetString(518576);
			// A decimal point is added only when decimals > 0, followed by Api.Replicate("0",
			// decimals); with 0 decimals the format ends at the pool prefix.
			TotalInput.DisplayFormat = StringTable.StringPool.GetString(4717) + (decimals > 0 ? "." : "") + Api.Replicate("0", decimals);
			bool tableCreated;
			// The first call creates the four table columns; later calls reuse them, dropping the
			// current cell before clearing the rows.
			if (CutsTable == null)
			{
				CutsTable = new System.Data.DataTable();
				System.Data.DataColumn currencyColumn = CutsTable.Columns.Add(StringTable.StringPool.GetString(582888), typeof(string));
				System.Data.DataColumn rateColumn = CutsTable.Columns.Add(StringTable.StringPool.GetString(582906), typeof(double));
				CutsTable.Columns.Add(StringTable.StringPool.GetString(1450), typeof(double));
				System.Data.DataColumn amountColumn = CutsTable.Columns.Add(StringTable.StringPool.GetString(60299), typeof(double));
				// The last column is computed by a DataTable expression, so it is never written
				// directly.
				CutsTable.Columns[StringTable.StringPool.GetString(60299)].Expression = StringTable.StringPool.GetString(884541);
				tableCreated = true;
			}
			else
			{
				cutsGrid.CurrentCell = null;
				CutsTable.Rows.Clear();
				tableCreated = false;
			}
			string cutsText = cutsList;
			// Blank pieces are skipped, so "a||b|" yields two rows. Each row stores the trimmed
			// text, the value Api.ValSafeDouble reads from the untrimmed piece, and a quantity of
			// 0.
			foreach (string cut in cutsText.Split('|'))
			{
				if (cut.Trim() != "")
				{
					System.Data.DataRow row = CutsTable.Rows.Add(new object[]{cut.Trim(), Api.ValSafeDouble(cut), 0d});
				}
			}
			// Grid setup runs only with a new table; running it again would add duplicate columns
			// and subscribe the handlers a second time.
			if (tableCreated)
			{
				cutsGrid.AllowRupture = false;
				cutsGrid.AllowFilter = false;
				cutsGrid.AutoGenerateColumns = false;
				cutsGrid.AllowUserToAddRows = false;
				cutsGrid.DataSource = CutsTable;
				cutsGrid.RemoveDbNullBeforeValidated = true;
				cutsGrid.ColumnsSortable = false;
				cutsGrid.IgnoreAutoDim = true;
				cutsGrid.ColumnHeadersVisible = false;
				cutsGrid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
				cutsGrid.RowHeadersVisible = false;
				cutsGrid.AutoGrayReadOnlyColumns = true;
				cutsGrid.Columns.Add(StringTable.StringPool.GetString(582888), StringTable.StringPool.GetString(582888));
				cutsGrid.Columns[StringTable.StringPool.GetString(582888)].Width = 55;
				cutsGrid.Columns[StringTable.StringPool.GetString(582888)].DataPropertyName = StringTable.StringPool.GetString(582888);
				cutsGrid.Columns[StringTable.StringPool.GetString(582888)].ReadOnly = true;
				// The quantity column is the only one left editable, with a minimum of 0.
				RennoRio.GridPro.DataGridViewDoubleTextBoxColumn valueColumn = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
				valueColumn.Name = StringTable.StringPool.GetString(1450);
				valueColumn.Width = 55;
				valueColumn.DisplayFormat = StringTable.StringPool.GetString(884578);
				valueColumn.DataPropertyName = StringTable.StringPool.GetString(1450);
				valueColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
				valueColumn.Increment = 0;
				valueColumn.MinValue = 0;
				int valueColumnIndex = cutsGrid.Columns.Add(valueColumn);
				int amountColumnIndex = cutsGrid.Columns.Add(StringTable.StringPool.GetString(60299), StringTable.StringPool.GetString(60299));
				cutsGrid.Columns[StringTable.StringPool.GetString(60299)].Width = 75;
				cutsGrid.Columns[StringTable.StringPool.GetString(60299)].DataPropertyName = StringTable.StringPool.GetString(60299);
				cutsGrid.Columns[StringTable.StringPool.GetString(60299)].ReadOnly = true;
				cutsGrid.Columns[StringTable.StringPool.GetString(60299)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
				cutsGrid.Columns[StringTable.StringPool.GetString(60299)].DefaultCellStyle.Format = TotalInput.DisplayFormat;
				cutsGrid.OnStandardColumnsCreated();
				cutsGrid.CellValidated += new DataGridViewCellEventHandler(CutsGrid_CellValidated);
				cutsGrid.EnterPressed += new EnterPressedHandler(CutsGrid_EnterPressed);
				// The change flag is wired only when the first load has no target cell, and that
				// choice holds for every later load.
				if (cell == null)
				{
					cutsGrid.CellValueChanged += new DataGridViewCellEventHandler(CutsGrid_CellValueChanged);
				}
			}
			if (targetCell != null)
			{
				if (targetCell.DataGridView.Columns.Contains(StringTable.StringPool.GetString(578768)))
				{
					// Segments of the companion text are read by index until an empty one is
					// returned. Each segment's quoted text selects a row, and the number found
					// between two pool markers becomes that row's quantity.
					if (targetCell.DataGridView.Rows[targetCell.RowIndex].Cells[StringTable.StringPool.GetString(578768)].Value.ToString() != "")
					{
						int lineIndex = 1;
						string line = Api.StrExtract(targetCell.DataGridView.Rows[targetCell.RowIndex].Cells[StringTable.StringPool.GetString(578768)].Value.ToString(), "", StringTable.StringPool.GetString(759163), lineIndex);
						while (line != "")
						{
							// Only the first matching row is updated; a segment with no match or
							// an unparsable number leaves its quantity at 0.
							DataRow[] matchingRows = CutsTable.Select(string.Format("Monnaie = {0}", Api.UnquoteSql(Api.StrExtract(line, "\"", "\""))));
							if (matchingRows.Length > 0)
							{
								double count;
								if (Double.TryParse(Api.StrExtract(line, StringTable.StringPool.GetString(884636), StringTable.StringPool.GetString(884643)), out count))
								{
									matchingRows[0][StringTable.StringPool.GetString(1450)] = count;
								}
							}
							lineIndex++;
							line = Api.StrExtract(targetCell.DataGridView.Rows[targetCell.RowIndex].Cells[StringTable.StringPool.GetString(578768)].Value.ToString(), "", StringTable.StringPool.GetString(759163), lineIndex);
						}
					}
				}
			}
			// Focusing is handed to a TimerOneShot callback only when there is a row, because the
			// callback indexes Rows[0].
			if (CutsTable.Rows.Count > 0)
			{
				new TimerOneShot(new EventHandler(FocusTimer_Tick));
			}
		}
		
		private void CutsGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			CellChanged = true;
		}
		
		private void FocusTimer_Tick(object sender, System.EventArgs e)
		{
			bool focused = cutsGrid.Focus();
			cutsGrid.CurrentCell = cutsGrid.Rows[0].Cells[StringTable.StringPool.GetString(1450)];
		}
		
		private void CutsGrid_EnterPressed(object sender, RennoRio.GridPro.EnterPressedEventArgs e)
		{
			// Enter on a cut's text cell jumps to its quantity. Enter on a quantity moves down one
			// row; on the last row it moves focus to the host form's save button, or to OkButton
			// on other forms.
			if (cutsGrid.CurrentCell != null)
			{
				if (cutsGrid.Columns[cutsGrid.CurrentCell.ColumnIndex].Name == StringTable.StringPool.GetString(582888))
				{
					cutsGrid.CurrentCell = cutsGrid.CurrentRow.Cells[StringTable.StringPool.GetString(1450)];
					e.Handled = true;
				}
				else if (cutsGrid.Columns[cutsGrid.CurrentCell.ColumnIndex].Name == StringTable.StringPool.GetString(1450))
				{
					if (cutsGrid.CurrentCell.RowIndex < cutsGrid.Rows.Count - 1)
					{
						cutsGrid.CurrentCell = cutsGrid.Rows[cutsGrid.CurrentCell.RowIndex + 1].Cells[StringTable.StringPool.GetString(1450)];
					}
					else if (FindForm() is GescomCashOpeningClosingForm)
					{
						bool focused = ((GescomCashOpeningClosingForm)FindForm()).saveButton.Focus();
					}
					else if (FindForm() is GescomCashDepositBankRemittingForm)
					{
						bool focused = ((GescomCashDepositBankRemittingForm)FindForm()).saveButton.Focus();
					}
					else
					{
						bool focused = OkButton.Focus();
					}
					e.Handled = true;
				}
			}
		}
		
		private void CutsGrid_CellValidated(object sender, DataGridViewCellEventArgs e)
		{
			UpdateTotal();
		}
		
		private void UpdateTotal()
		{
			// In read-only mode the total is not recomputed, so TotalInput keeps its last value.
			if (IsReadOnly)
			{
				return;
			}
			double total = 0;
			foreach (System.Data.DataRow row in CutsTable.Rows)
			{
				// Example: rows with values 10 and 5 and quantities 3 and 2 give 3*10 + 2*5 = 40.
				total += System.Convert.ToDouble(row[StringTable.StringPool.GetString(1450)]) * System.Convert.ToDouble(row[StringTable.StringPool.GetString(582906)]);
			}
			UpdatingTotal = true;
			TotalInput.Value = total;
			UpdatingTotal = false;
		}
		
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// The total is recomputed before EndEdit commits the outside grid's edit; the total
			// and the cuts text are then written, and the hosting form is hidden.
			UpdateTotal();
			bool editEnded = targetCell.DataGridView.EndEdit();
			targetCell.Value = TotalInput.Value;
			targetCell.DataGridView.InvalidateCell(targetCell);
			if (targetCell.DataGridView.Columns.Contains(StringTable.StringPool.GetString(578768)))
			{
				targetCell.DataGridView.Rows[targetCell.RowIndex].Cells[StringTable.StringPool.GetString(578768)].Value = BuildCutsText();
			}
			FindForm().Hide();
		}
		
		internal string BuildCutsText()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			foreach (System.Data.DataRow row in CutsTable.Rows)
			{
				// The test uses Math.Round to 0 digits with .NET's default round-half-to-even, so
				// 0.4 and 0.5 are skipped and 0.6 is kept. A kept row writes its unrounded
				// quantity.
				if (Math.Round(System.Convert.ToDouble(row[StringTable.StringPool.GetString(1450)]), 0) != 0)
				{
					builder.AppendFormat(StringTable.StringPool.GetString(884652), row[StringTable.StringPool.GetString(582888)], row[StringTable.StringPool.GetString(1450)]);
				}
			}
			return builder.ToString();
		}
		/// <summary>
		/// Releases the designer component container when disposing, then defers to the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds the layout: the grid fills the area above a bottom panel that holds the title,
		/// the read-only total and the OK button, whose Click runs OkButton_Click.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			BottomPanel = new System.Windows.Forms.Panel();
			separatorLine = new RennoRio._BaseClasses.MercatorLine();
			TotalInput = new RennoRio._BaseClasses.BindableDoubleInput();
			TitleLabel = new RennoRio._BaseClasses.TorlevikLabelX();
			OkButton = new DevComponents.DotNetBar.ButtonX();
			cutsGrid = new RennoRio.GridPro.DataGridViewXPro(components);
			BottomPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)TotalInput).BeginInit();
			((System.ComponentModel.ISupportInitialize)cutsGrid).BeginInit();
			SuspendLayout();
			BottomPanel.BackColor = System.Drawing.Color.White;
			BottomPanel.Controls.Add(separatorLine);
			BottomPanel.Controls.Add(TotalInput);
			BottomPanel.Controls.Add(TitleLabel);
			BottomPanel.Controls.Add(OkButton);
			BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			BottomPanel.Location = new System.Drawing.Point(0, 210);
			BottomPanel.Name = "puPanCoupures";
			BottomPanel.Size = new System.Drawing.Size(189, 79);
			BottomPanel.TabIndex = 1;
			separatorLine.BackColor = System.Drawing.Color.White;
			separatorLine.Dock = System.Windows.Forms.DockStyle.Top;
			separatorLine.Location = new System.Drawing.Point(0, 0);
			separatorLine.Name = "line7";
			separatorLine.Orientation = RennoRio._BaseClasses.LineOrientation.Horiz;
			separatorLine.Size = new System.Drawing.Size(189, 1);
			separatorLine.TabIndex = 10;
			separatorLine.TabStop = false;
			separatorLine.Text = "line7";
			TotalInput.Anchor = System.Windows.Forms.AnchorStyles.Top;
			TotalInput.Border.Class = "TextBoxBorder";
			TotalInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			TotalInput.Location = new System.Drawing.Point(80, 10);
			TotalInput.Name = "m_chBcMontantObjectif";
			TotalInput.ReadOnly = true;
			TotalInput.Size = new System.Drawing.Size(104, 20);
			TotalInput.Source = StringTable.StringPool.GetString(181332);
			TotalInput.TabIndex = 9;
			TotalInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			TitleLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
			TitleLabel.BackColor = System.Drawing.Color.White;
			TitleLabel.BackgroundStyle.Class = "";
			TitleLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			TitleLabel.Location = new System.Drawing.Point(2, 7);
			TitleLabel.Name = "m_labCaToBc";
			TitleLabel.Size = new System.Drawing.Size(72, 23);
			TitleLabel.TabIndex = 8;
			TitleLabel.Text = "Coupures";

			TitleLabel.Text0 = "";
			TitleLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			TitleLabel.TextE = "Coupures";

			TitleLabel.TextN = "Stückelung";

			OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			OkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			OkButton.Location = new System.Drawing.Point(56, 46);
			OkButton.Name = "m_ckBcValider";
			OkButton.Size = new System.Drawing.Size(77, 24);
			OkButton.TabIndex = 0;
			OkButton.Text = "OK";

			OkButton.Click += new System.EventHandler(OkButton_Click);
			cutsGrid.AutoEnterPressedIgnoredColumns = null;
			cutsGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			cutsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			cutsGrid.ColumnWhereEnterSimulatesClick = null;
			cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			cellStyle.BackColor = System.Drawing.SystemColors.Window;
			cellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			cellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			cutsGrid.DefaultCellStyle = cellStyle;
			cutsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			cutsGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
			cutsGrid.Location = new System.Drawing.Point(0, 0);
			cutsGrid.Name = "puGrdCoupures";
			cutsGrid.PrefUserName = null;
			cutsGrid.Size = new System.Drawing.Size(189, 210);
			cutsGrid.TabIndex = 0;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			Controls.Add(cutsGrid);
			Controls.Add(BottomPanel);
			Name = "PanCoupures";
			Size = new System.Drawing.Size(189, 289);
			BottomPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)TotalInput).EndInit();
			((System.ComponentModel.ISupportInitialize)cutsGrid).EndInit();
			ResumeLayout(false);
		}
	}
}

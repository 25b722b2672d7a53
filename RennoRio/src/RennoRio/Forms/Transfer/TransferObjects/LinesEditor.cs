/*
 * Shows the transfer engine's lines table in an editable grid and turns what the user types into
 * document lines. The constructor takes the engine from the static form and binds the grid to its
 * LIGNES_D table. PrepareLines then builds one grid column per Column definition the current user
 * may see, and wires the grid's events, key shortcuts and context menu. Validating a cell is the
 * main path: a code typed in the stock code column is split into code, quantity and price,
 * resolved to a stock row and inserted through the engine, and the owning TransferForm then
 * recomputes its amounts. CellEnter saves previousValue and CellValueChanged records the changed
 * column; ValidateCell reads both and clears the column marker when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio._BaseClasses;
using FieldDescriptor = RennoRio.Engine.Gescom.Tools.FieldDescriptor;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.CommonObjects;
using RennoRio.Forms.Sig.SigGrids;
using MercatorApi;
using RennoRio.Engine.Gescom;
using RennoRio.Engine.Gescom.Tools;
using RennoRio.Forms.Transfer.TransferClasses;
using Dialogs2;

namespace RennoRio.Forms.Transfer.TransferObjects
{
	/// <summary>
	/// Movable-layout user control that wraps a single DataGridViewXPro. It implements the
	/// movable-control interfaces so the hosting form can place it, give it a form reference and
	/// move focus into it for Enter-stop navigation.
	/// </summary>
	[ToolboxItem(false)]
	public class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop 
	{
		/// <summary>
		/// Handler type for AfterRead. Both arguments are passed as received by OnAfterRead.
		/// </summary>
		public delegate void AfterReadHandler(object sender,EventArgs e);
		[Browsable(true)]
		[Category("Torlevik")]
		[Description("After reading current record value")]
		public event AfterReadHandler AfterRead;
		
		/// <summary>
		/// Raises AfterRead only when there is a subscriber, so calling it with no handler attached
		/// does nothing.
		/// </summary>
		public virtual void OnAfterRead(EventArgs e)
		{ 
			if(AfterRead!=null)
				 AfterRead(this,e);
		}
		
		/// <summary>
		/// Handler type for BeforeWrite, raised through OnBeforeWrite.
		/// </summary>
		public delegate void BeforeWriteHandler(object sender,EventArgs e);
		[Browsable(true)]
		[Category("Torlevik")]
		[Description("Before writing current record value")]
		public event BeforeWriteHandler BeforeWrite;
		
		/// <summary>
		/// Raises BeforeWrite if anyone subscribed; with no subscriber it does nothing.
		/// </summary>
		public virtual void OnBeforeWrite(EventArgs e)
		{ 
			if(BeforeWrite!=null)
				BeforeWrite(this,e);
		}
		
		/// <summary>
		/// Handler type for AfterWrite, raised through OnAfterWrite.
		/// </summary>
		public delegate void AfterWriteHandler(object sender,EventArgs e);
		[Browsable(true)]
		[Category("Torlevik")]
		[Description("After writing current record value")]
		public event AfterWriteHandler AfterWrite;
		
		/// <summary>
		/// Raises AfterWrite if anyone subscribed; with no subscriber it does nothing.
		/// </summary>
		public virtual void OnAfterWrite(EventArgs e)
		{ 
			if(AfterWrite!=null)
				AfterWrite(this,e);
		}

		#region IControlWithFocusForEnterStop implementation
		/// <summary>
		/// Gives the control focus for Enter-stop navigation. When the descriptor names a first
		/// stop column that exists in the grid, the cell move is put off through a TimerOneShot, so
		/// it runs after this call returns instead of inside it. With no descriptor, no column
		/// name, or a name the grid lacks, only Focus is called.
		/// </summary>
		public void FocusForEnterStop()
		{
			if(EnterStopDescriptor == null || EnterStopDescriptor.column1Name == null || !Grid.Columns.Contains(EnterStopDescriptor.column1Name))
			{
				Focus();
			}
			else
			{
				Focus();
				new TimerOneShot(new EventHandler(CurrencyManagerPositionChanged));
			}
		}
		
		/// <summary>
		/// Timer callback for FocusForEnterStop. It puts the current cell on the first Enter-stop
		/// column of the current row, or of row 0 when there is no current row. On an empty grid it
		/// changes nothing.
		/// </summary>
		void CurrencyManagerPositionChanged(object sender, EventArgs e)  
		{
				if(Grid.CurrentRow != null)
				{
					Grid.CurrentCell = Grid.CurrentRow.Cells[EnterStopDescriptor.column1Name];
				}
				else
				{
					if(Grid.Rows.Count > 0)
					{
						Grid.CurrentCell = Grid.Rows[0].Cells[EnterStopDescriptor.column1Name];
					}
				}
		}
		#endregion

		/// <summary>
		/// The engine that owns the lines table, the footer row and the item insertion logic.
		/// Almost every handler below goes through it.
		/// </summary>
		internal TransferEngine transferEngine;

		/// <summary>
		/// Order matters here. Font and row height are stored first because PrepareLines applies
		/// them. LIGNES must be set before PrepareLines binds the grid to it. gridColumns is
		/// assigned just before PrepareLines reads it.
		/// </summary>
		public LinesEditor(List<Column> gridColumns, Font font, int rowHeight, string id)
		{
			_font = font;
			_rowHeight = rowHeight;

			// The cast throws if the static form is not a TransferForm, so this control can only
			// be built inside a transfer form.
			transferEngine = ((TransferForm)MovableStatic.Form).TransferEngine;
			LIGNES = transferEngine.LIGNES_D;

			InitializeComponent();

			this.gridColumns = gridColumns;
			PrepareLines(id);
			
		}

		internal static bool AlwaysAllowed()
		{
			return true;
		}

		#region IMovableControl membres

		/// <summary>
		/// Write-once reference to the hosting form: once it holds a value, later assignments are
		/// ignored. _transferForm is derived from it, so until it is set, UpdateAmountsAfterEdit
		/// and the handlers that use _transferForm have no form to work with.
		/// </summary>
		public RennoRio.MovableControls.Interfaces.IFormForMovableControls Form 
		{
			get
			{
				return _form;
			}
			set
			{
				if(_form == null) _form = value; 
			}
		}

		public bool UserMode 
		{
			get
			{
				return _UserMode; 
			}
			set
			{
				_UserMode = value;
			}
		}

		/// <summary>
		/// Backed by afterDoneFlag, which is internal, so other code in the assembly can also set
		/// it directly.
		/// </summary>
		public bool AfterDone 
		{
			get
			{
				return afterDoneFlag; 
			}
			set
			{
				afterDoneFlag = value;
			}
		}
		/// <summary>
		/// Expressions the movable framework refreshes. The field is stored and returned as given.
		/// </summary>
		public List<MovableExpression> ExpressionsToRefresh 
		{
			get
			{
				return _expressionsToRefresh; 
			}
			set
			{
				_expressionsToRefresh = value;
			}
		}

		#endregion

		#region IMovableControlWithEnterStop membres

        /// <summary>
        /// Derived from the descriptor: true once PrepareLines has found at least one Enter-stop
        /// column. Assigning the property has no effect.
        /// </summary>
        public bool EnterStop
        {
            get
            {
                return EnterStopDescriptor != null;
            }
            set
            {
            }

        }

        /// <summary>
        /// Chain of Enter-stop columns that PrepareLines builds from the column definitions. When
        /// it is null, no Enter-stop handlers are wired.
        /// </summary>
        public EnterStopDescriptor EnterStopDescriptor 
		{
			get
			{
				return _enterStopDescriptor;
			}
			set
			{
				_enterStopDescriptor = value;
			}
		}

		#endregion

		/// <summary>
		/// Walks up the parent chain to the IMovableTabPage that hosts this control and returns its
		/// tab item. The page is four levels up inside an attached MovableRectangle, the detachable
		/// container's parent inside a detachable form, the direct parent, or the grandparent.
		/// Returns null when none of these shapes match. The cast throws if the page's TabItem is
		/// not a TransferTabItem.
		/// </summary>
		internal TransferTabItem ParentTabItem
		{
			get
			{
				if (Parent is MovableRectangle && !string.IsNullOrEmpty(((MovableRectangle)Parent).attachedRectangleId))
				{
					return (TransferTabItem)((IMovableTabPage)Parent.Parent.Parent.Parent).TabItem;
				}
				if (Parent is _BaseClasses.DetachableContainer.IDetachableForm)
				{
					return (TransferTabItem)((IMovableTabPage)((_BaseClasses.DetachableContainer.IDetachableForm)Parent).DetachableContainer.Parent).TabItem;
				}
				if (Parent is IMovableTabPage)
				{
					return (TransferTabItem)((IMovableTabPage)Parent).TabItem;
				}
				else if (Parent != null)
				{
					if (Parent.Parent is IMovableTabPage)
					{
						return (TransferTabItem)((IMovableTabPage)(Parent.Parent)).TabItem;
					}
				}
				return null;
			}

		}

		/// <summary>
		/// Asks the owning TransferForm to recompute document amounts. Does nothing while Form is
		/// unset or is not a TransferForm.
		/// </summary>
		void UpdateAmountsAfterEdit()
		{
			if (_transferForm != null)
			{
				_transferForm.UpdateAmountsAfterEdit();
			}
		}

		/// <summary>
		/// Appends a blank line at the end of LIGNES. The row is reset, then filled with defaults
		/// from NewRowDictionary. The grid is focused, amounts are recomputed, and the current cell
		/// moves to the first cell of the new last row.
		/// </summary>
		internal void AddLine(object sender, EventArgs e)
		{
			DataRow lRow = LIGNES.NewRow();
			MercatorApi.Api.DataRowResetContent(lRow);

			// The current row index lets NewRowDictionary copy per-line depot and project values
			// from that row. -1, used when there is no current row, limits it to footer values and
			// a fresh id.
			foreach (KeyValuePair<string, object> lKeyValuePair in NewRowDictionary(_lineControl.CurrentRow == null ? -1 : _lineControl.CurrentRow.Index))
			{
				lRow[lKeyValuePair.Key] = lKeyValuePair.Value;
			}
			LIGNES.Rows.Add(lRow);

			bool b = _lineControl.Focus();
			UpdateAmountsAfterEdit();
			try
			{
				// Grid rows and LIGNES rows share indexes because the grid has no user-added
				// placeholder row. Any exception from moving the current cell is swallowed, so the
				// line is still added when the move fails.
				_lineControl.CurrentCell = _lineControl.Rows[LIGNES.Rows.Count - 1].Cells[0];
			}
			catch
			{ }
		}

		/// <summary>
		/// Inserts a blank line above the current row. An empty table falls back to AddLine. When
		/// rows exist but there is no current row, nothing is inserted.
		/// </summary>
		internal void InsertLine(object sender, EventArgs e)
		{
			if (LIGNES.Rows.Count == 0)
			{ 
				AddLine(sender, e);
				return;
			}

			if(_lineControl.CurrentRow != null)
			if (_lineControl.CurrentRow.Index < LIGNES.Rows.Count)
			{
				DataRow lRow = LIGNES.NewRow();
				MercatorApi.Api.DataRowResetContent(lRow);

				// Defaults are copied from the row above the insertion point. On row 0 this is -1,
				// so only footer values and a new id are used.
				foreach (KeyValuePair<string, object> lKeyValuePair in NewRowDictionary(_lineControl.CurrentRow != null ? _lineControl.CurrentRow.Index - 1 : -1))
				{
					lRow[lKeyValuePair.Key] = lKeyValuePair.Value;
				}
				// InsertAt at the current index pushes the current line one place down.
				LIGNES.Rows.InsertAt(lRow, _lineControl.CurrentRow.Index);

				bool b = _lineControl.Focus();
				UpdateAmountsAfterEdit();
				_lineControl.CurrentCell = _lineControl.Rows[_lineControl.CurrentRow.Index - 1].Cells[0];
			}
		}

		/// <summary>
		/// Removes the line of the first selected cell. MultiSelect is false, so at most one cell
		/// is selected. Unlike DeleteSelectedLines, this can leave the table empty.
		/// </summary>
		internal void DeleteLine(object sender, EventArgs e)
		{
			if ((_lineControl.SelectedCells != null) &&(_lineControl.SelectedCells.Count > 0))
			{
				// Guards against a selected row index with no matching LIGNES row.
				if (_lineControl.SelectedCells[0].RowIndex < LIGNES.Rows.Count)
				{
					LIGNES.Rows.Remove(LIGNES.Rows[_lineControl.SelectedCells[0].RowIndex]);
					UpdateAmountsAfterEdit();
				}
			}
		}

		/// <summary>
		/// Deletes the rows that match the StringPool 140225 filter. When none match, it offers to
		/// delete every line instead. Both cases ask a yes/no question first, and answering no
		/// returns with nothing changed.
		/// </summary>
		internal void DeleteSelectedLines(object sender,EventArgs e)
		{
			DataRow[] dataR;
			dataR = LIGNES.Select(StringPool.GetString(140225));
			if (dataR.Length == 0)
			{
				if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(673889), StringPool.GetString(673940), StringPool.GetString(673981)))==false)
				{ 
					return;
				}
				dataR = LIGNES.Select();
			}
			else
			{ 
				if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(862441), StringPool.GetString(862510), StringPool.GetString(862575)))==false)
				{ 
					return;
				}
			}

			// The current cell is cleared before removal so the grid is not positioned in a row
			// that is about to disappear.
			_lineControl.CurrentCell = null;

			foreach (DataRow lRow in dataR)
			{
				LIGNES.Rows.Remove(lRow);
			}

			// After a delete-all, one blank line is added back so the grid never stays empty from
			// this action.
			if(LIGNES.Rows.Count == 0)
			{
				AddLine(null,null);
			}

			UpdateAmountsAfterEdit();
		}

		/// <summary>
		/// Releases the designer's component container before the base control disposes.
		/// </summary>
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

		#region Code généré par le Concepteur de composants Windows Forms

		/// <summary>
		/// Designer layout for the grid. PrepareLines later overrides several of these settings,
		/// such as the default font, filtering and the data source.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			this._lineControl = new DataGridViewXPro(this.components);
			((System.ComponentModel.ISupportInitialize)(this._lineControl)).BeginInit();
			this.SuspendLayout();
			// 
			// _lineControl
			// 
			this._lineControl.AllowFilter = false;
			this._lineControl.AllowRupture = false;
			this._lineControl.AllowUserToDeleteRows = false;
			this._lineControl.AllowUserToOrderColumns = true;
			this._lineControl.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this._lineControl.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
			this._lineControl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this._lineControl.DefaultCellStyle = dataGridViewCellStyle2;
			this._lineControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lineControl.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
			this._lineControl.Location = new System.Drawing.Point(0, 0);
			this._lineControl.MultiSelect = false;
			this._lineControl.Name = StringPool.GetString(948609);
			this._lineControl.NoColumnsClear = false;
			this._lineControl.PrefUserName = null;
			this._lineControl.Size = new System.Drawing.Size(448, 292);
			this._lineControl.TabIndex = 0;
			// 
			// LinesEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._lineControl);
			this.Name = StringPool.GetString(948624);
			this.Size = new System.Drawing.Size(448, 292);
			((System.ComponentModel.ISupportInitialize)(this._lineControl)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Exposes the inner grid. FocusForEnterStop reads its columns and rows through this
		/// property.
		/// </summary>
		public DataGridViewXPro Grid { get { return _lineControl; } }

		/// <summary>
		/// The hosting form as a TransferForm, or null when Form is unset or of another type.
		/// </summary>
		TransferForm _transferForm
		{
			get
			{
				return Form as TransferForm; 
			}
		}

		/// <summary>
		/// Binds the grid to LIGNES and builds its columns in definition order. Each definition is
		/// first chained for Enter-stop, skipped if it duplicates a plain column, marked read-only
		/// if its table column is, and filtered by user level and department. It then becomes one
		/// kind of grid column. After the loop, hidden id and hidden-flag columns are added, then
		/// cell painters, grid events, key shortcuts and the context menu are attached.
		/// </summary>
		void PrepareLines(string gridId)
		{
			_lineControl.AllowRupture = false;
			_lineControl.AllowFilter = false;
			// Turning off automatic columns means only the columns built below appear. LIGNES
			// columns with no definition are not shown.
			_lineControl.AutoGenerateColumns = false;
			// No placeholder new row. Handlers throughout index LIGNES.Rows with grid row indexes,
			// which only works while the grid has exactly one row per table row.
			_lineControl.AllowUserToAddRows = false;
			_lineControl.DataSource = LIGNES;
			_lineControl.RemoveDbNullBeforeValidated = true;
			_lineControl.ColumnsSortable = false;
			_lineControl.IgnoreAutoDim = true;
			_lineControl.DelKeyClearCell = true;

			// With a null font, the designer's default cell font stays in place.
			if(_font!=null) _lineControl.DefaultCellStyle.Font = _font;
			_lineControl.RowTemplate.Height = _rowHeight;

			// An empty or missing definition list is replaced by Column.DefaultColumns(false, 0).
			if(gridColumns == null || gridColumns.Count == 0)
				gridColumns = RennoRio.MovableControls.Column.DefaultColumns(false, 0);

			foreach(Column column in gridColumns)
			{
				#region EnterStop
				// Each Enter-stop column is linked to the first later entry in the list that has a
				// greater Index and is also an Enter-stop. The last one is linked to null. For
				// example, flagged Index values 1, 3 and 5 give the pairs (1,3), (3,5) and
				// (5,null). Because the search follows list order, an unsorted list may not link
				// to the nearest greater Index.
				if (column.EnterStop)
				{
					Column nextColumn = null;
					foreach (Column searchedColumn in gridColumns)
					{
						if (searchedColumn.Index > column.Index)
						{
							if (searchedColumn.EnterStop)
							{
								nextColumn = searchedColumn;
								break;
							}
						}
					}
					// The first Enter-stop column creates the descriptor. That also turns
					// EnterStop on and enables the Enter handlers wired at the end.
					if (EnterStopDescriptor == null)
					{
						EnterStopDescriptor = new EnterStopDescriptor(column, nextColumn);
					}
					else
					{
						EnterStopDescriptor.Add(column, nextColumn);
					}
				}
				#endregion

				// The source name is lowercased once. Grid column names, the duplicate check and
				// LIGNES lookups below all use this form.
				string source = column.Source.ToLower();

				// Duplicates are skipped only for plain columns, those with no formula and no
				// read-only source, whose source already names a grid column. Formula and
				// read-only-source definitions may repeat a source.
				if (string.IsNullOrEmpty(column.Formula))
				{
					if (string.IsNullOrEmpty(column.SourceReadOnly))
					{
						if (_lineControl.Columns.Contains(source))
						{
							continue;
						}
					}
				}

				// A table column marked read-only forces the definition read-only. This changes
				// the shared Column object itself, so the flag stays in gridColumns.
				if (source != "")
				{
					if (LIGNES.Columns.Contains(source))
					{
						if (LIGNES.Columns[source].ReadOnly)
						{
							column.ReadOnly = true;
						}
					}
				}

				// The definition is shown only when the user's level reaches Niveau and its Dept
				// is visible to the user; otherwise it is skipped without notice. Niveau2 and
				// Dept2 later decide whether a shown column can be edited.
				int intNiveauUser = Convert.ToInt32(Globals.CurrentUser[StringPool.GetString(24437)]);

				if (intNiveauUser >= column.Niveau)
				{
					string strUser = Globals.CurrentUser[StringPool.GetString(571266)].ToString();
					if (MercatorController.General.IsDeptVisible(strUser, column.Dept))
					{
						// Read-only source columns: when the source starts with the StringPool
						// 839079 prefix, the text after the first six characters is looked up in
						// the stock field list. A boolean field gets a check-box column and a byte
						// field gets an image column. Any other value falls back to a text column.
						if (!string.IsNullOrEmpty(column.SourceReadOnly))
						{
							bool readOnlySourceColumn = false;
							if (column.SourceReadOnly.StartsWith(StringPool.GetString(839079)))
							{
								if (sigStock.FieldList.ContainsKey(column.SourceReadOnly.Substring(6)))
								{
									if (sigStock.FieldList[column.SourceReadOnly.Substring(6)].IsBoolean)
									{
											_lineControl.Columns.Add(new LinesEditorReadOnlyColumnCheckBox(column));
											readOnlySourceColumn = true;
									}
								}
							}
							if (!readOnlySourceColumn && column.SourceReadOnly.StartsWith(StringPool.GetString(839079)))
							{
								if (sigStock.FieldList.ContainsKey(column.SourceReadOnly.Substring(6)))
								{
									if (sigStock.FieldList[column.SourceReadOnly.Substring(6)].IsBytes)
									{
											_lineControl.Columns.Add(new LinesEditorReadOnlyColumnBinaryImage(column));
											readOnlySourceColumn = true;
									}
								}
							}
							if (!readOnlySourceColumn)
							{
								_lineControl.Columns.Add(new LinesEditorReadOnlyColumnTextBox(column));
							}
							// Set when at least one read-only source column was added.
							hasReadOnlyColumns = true;
						}
						else if (!string.IsNullOrEmpty(column.Formula))
						{
							// Formula columns call compiled methods from a private assembly. The
							// error prefix is formatted with the formula text and reused by both
							// failure dialogs below.
							string formulaException = string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(948649), StringPool.GetString(948706), StringPool.GetString(948753)) + StringPool.GetString(5503), column.Formula);

							// The assembly is loaded on the first formula column and cached. If
							// that load fails, the field stays null, so the next formula column
							// tries to load it again.
							if (_privateAssembly == null)
							{
								// Finds the stored assembly for this form's module, padded to six
								// characters and unquoted for SQL, together with this grid's id.
								// If there is no such row, or its binary field is DBNull, the
								// column is skipped without a message.
								DataRow[] dataRows = MovableStatic.Form.Assemblies.Select(string.Format(StringPool.GetString(948814), MercatorApi.Api.UnquoteSql(MovableStatic.Form.Smodule.PadRight(6)), gridId));
								if (dataRows.Length == 0)
									continue;
								if (dataRows[0][StringPool.GetString(716787)] == DBNull.Value)
									continue;
								_privateAssemblyName = dataRows[0][StringPool.GetString(716804)].ToString();
								try
								{
									// Loads the assembly straight from the stored bytes. A failure
									// shows a stop dialog with the inner message, if there is one,
									// and skips only this column.
									_privateAssembly = System.Reflection.Assembly.Load((byte[])dataRows[0][StringPool.GetString(716787)]);
								}
								catch (Exception z1)
								{
									Dialogs.Stop(formulaException + z1.Message + (z1.InnerException != null ? StringPool.GetString(5503) + z1.InnerException.Message : ""));
									continue;
								}
							}
							MethodInfo assemblyMethodInfo = null;
							try
							{
								Type AssemblyType;
								// throwOnError is true, so a missing type raises an exception and
								// is reported through the catch below. The method name is a fixed
								// prefix plus Api.Xsha1 of the formula text, so each formula text
								// looks up its own method.
								AssemblyType = _privateAssembly.GetType(StringPool.GetString(948845) + _privateAssemblyName, true, false);
								assemblyMethodInfo = AssemblyType.GetMethod(StringPool.GetString(948940) + Api.Xsha1(column.Formula));
							}
							catch (Exception z2)
							{
								Dialogs.Stop(formulaException + z2.Message + (z2.InnerException != null ? StringPool.GetString(5503) + z2.InnerException.Message : ""));
								continue;
							}

							// The column name comes from Api.Ident() instead of the source. The
							// column is bound only when the source exists in LIGNES, and it is
							// always read-only.
							FormulaColumn dataGridViewColumnA = new FormulaColumn(column.Formula, assemblyMethodInfo);
							dataGridViewColumnA.Name = Api.Ident();
							dataGridViewColumnA.HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
							dataGridViewColumnA.Width = column.Width;
							dataGridViewColumnA.NumericFormat = column.InputMask;
							if (!string.IsNullOrEmpty(source) && LIGNES.Columns.Contains(source))
							{
								dataGridViewColumnA.DataPropertyName = source;
							}
							dataGridViewColumnA.DefaultCellStyle.Alignment = column.Alignment;
							dataGridViewColumnA.ReadOnly = true;

							_lineControl.Columns.Add(dataGridViewColumnA);
						}
						else if (source == StringPool.GetString(4567))
						{
							// The stock code column, the one ValidateCell treats as typed codes.
							// It gets an upper-case text editor, and its name and binding both use
							// StringPool 4567.
							DataGridViewUpperCaseTextBoxColumn dataGridViewTextBoxColumnA = new DataGridViewUpperCaseTextBoxColumn();
							dataGridViewTextBoxColumnA.Name = StringPool.GetString(4567);
							dataGridViewTextBoxColumnA.HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
							dataGridViewTextBoxColumnA.Width = column.Width;
							dataGridViewTextBoxColumnA.DataPropertyName = StringPool.GetString(4567);
							dataGridViewTextBoxColumnA.DefaultCellStyle.Alignment = column.Alignment;
							// Editable only when the definition is not read-only, the user's level
							// reaches Niveau2 and Dept2 is visible. For example, with Niveau 1,
							// Niveau2 5 and user level 3, the column is shown but locked.
							dataGridViewTextBoxColumnA.ReadOnly = column.ReadOnly || intNiveauUser < column.Niveau2 || !MercatorController.General.IsDeptVisible(strUser, column.Dept2);
							_lineControl.Columns.Add(dataGridViewTextBoxColumnA);
						}
						else
						{
							// Project-style code column: its grid name (948955) differs from the
							// LIGNES column it is bound to (139967). When the 58306 option is off,
							// the definition is dropped completely.
							if (source == StringPool.GetString(948955) && LIGNES.Columns.Contains(StringPool.GetString(139967)))
							{
								if (!Globals.OptionsValue.Contains(StringPool.GetString(58306)))
									continue;
								DataGridViewUpperCaseTextBoxColumn dataGridViewTextBoxColumnA = new DataGridViewUpperCaseTextBoxColumn();
								dataGridViewTextBoxColumnA.Name = StringPool.GetString(948955);
								dataGridViewTextBoxColumnA.HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
								dataGridViewTextBoxColumnA.Width = column.Width;
								dataGridViewTextBoxColumnA.DataPropertyName = StringPool.GetString(139967);
								dataGridViewTextBoxColumnA.DefaultCellStyle.Alignment = column.Alignment;
								dataGridViewTextBoxColumnA.ReadOnly = column.ReadOnly || intNiveauUser < column.Niveau2 || !MercatorController.General.IsDeptVisible(strUser, column.Dept2);
								_lineControl.Columns.Add(dataGridViewTextBoxColumnA);
								continue;
							}
							// Same pattern for the 948970 column bound to 139948, shown only when
							// the 58649 option is set.
							if (source == StringPool.GetString(948970) && LIGNES.Columns.Contains(StringPool.GetString(139948)))
							{
								if (!Globals.OptionsValue.Contains(StringPool.GetString(58649)))
									continue;
								DataGridViewUpperCaseTextBoxColumn dataGridViewTextBoxColumnA = new DataGridViewUpperCaseTextBoxColumn();
								dataGridViewTextBoxColumnA.Name = StringPool.GetString(948970);
								dataGridViewTextBoxColumnA.HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
								dataGridViewTextBoxColumnA.Width = column.Width;
								dataGridViewTextBoxColumnA.DataPropertyName = StringPool.GetString(139948);
								dataGridViewTextBoxColumnA.DefaultCellStyle.Alignment = column.Alignment;
								dataGridViewTextBoxColumnA.ReadOnly = column.ReadOnly || intNiveauUser < column.Niveau2 || !MercatorController.General.IsDeptVisible(strUser, column.Dept2);
								_lineControl.Columns.Add(dataGridViewTextBoxColumnA);
								continue;
							}
							// Button column for stock lookups. Its image is chosen per row in
							// dataGridViewButtonXColumnA_BeforeCellPaint. Removing the handler
							// before adding it keeps exactly one subscription.
							if (source == StringPool.GetString(573633))
							{ 
								DataGridViewHidableButtonXColumn dataGridViewButtonXColumnA = new DataGridViewHidableButtonXColumn();
								dataGridViewButtonXColumnA.Name = StringPool.GetString(573633);
								dataGridViewButtonXColumnA.HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
								dataGridViewButtonXColumnA.Image = Resources2._catch;
								dataGridViewButtonXColumnA.Width = column.Width;

								_lineControl.Columns.Add(dataGridViewButtonXColumnA);

								dataGridViewButtonXColumnA.BeforeCellPaint -= new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(dataGridViewButtonXColumnA_BeforeCellPaint);
								dataGridViewButtonXColumnA.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(dataGridViewButtonXColumnA_BeforeCellPaint);
							}
							else
							{
								// Project lookup button, added only when the 58306 option is set
								// and its bound LIGNES column exists. Clicks are handled in
								// _lineControl_CellSuperClick.
								if (Globals.OptionsValue.Contains(StringPool.GetString(58306)) && source == StringPool.GetString(948985) && LIGNES.Columns.Contains(StringPool.GetString(139967)))
								{
									DataGridViewHidableButtonXColumn dataGridViewButtonXColumnA = new DataGridViewHidableButtonXColumn();
									dataGridViewButtonXColumnA.Name = StringPool.GetString(948985);
									dataGridViewButtonXColumnA.HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
									dataGridViewButtonXColumnA.Image = Resources2._catch;
									dataGridViewButtonXColumnA.Width = column.Width;
									_lineControl.Columns.Add(dataGridViewButtonXColumnA);
									dataGridViewButtonXColumnA.BeforeCellPaint -= new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(dataGridViewButtonXColumnAProject_BeforeCellPaint);
									dataGridViewButtonXColumnA.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(dataGridViewButtonXColumnAProject_BeforeCellPaint);
									continue;
								}
								// Lookup button for the 948970 column, under the same rule with
								// the 58649 option and the 139948 LIGNES column.
								if (Globals.OptionsValue.Contains(StringPool.GetString(58649)) && source == StringPool.GetString(949004) && LIGNES.Columns.Contains(StringPool.GetString(139948)))
								{
									DataGridViewHidableButtonXColumn dataGridViewButtonXColumnA = new DataGridViewHidableButtonXColumn();
									dataGridViewButtonXColumnA.Name = StringPool.GetString(949004);
									dataGridViewButtonXColumnA.HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
									dataGridViewButtonXColumnA.Image = Resources2._catch;
									dataGridViewButtonXColumnA.Width = column.Width;
									_lineControl.Columns.Add(dataGridViewButtonXColumnA);
									dataGridViewButtonXColumnA.BeforeCellPaint -= new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(dataGridViewButtonXColumnADossier_BeforeCellPaint);
									dataGridViewButtonXColumnA.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(dataGridViewButtonXColumnADossier_BeforeCellPaint);
									continue;
								}
								// Label column shown next to the project code. It is bound by its
								// own name, read-only and greyed. ValidateCell and CellSuperClick
								// fill it whenever the code changes.
								if (Globals.OptionsValue.Contains(StringPool.GetString(58306)) && source == StringPool.GetString(213623) && LIGNES.Columns.Contains(source))
								{
									string columnName = StringPool.GetString(213623);
									_lineControl.Columns.Add(columnName, Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF));
									_lineControl.Columns[columnName].Width = column.Width;
									_lineControl.Columns[columnName].DataPropertyName = columnName;
									_lineControl.Columns[columnName].ReadOnly = true;
									_lineControl.Columns[columnName].DefaultCellStyle.ForeColor = Color.Gray;
									_lineControl.Columns[columnName].DefaultCellStyle.Alignment = column.Alignment;
									continue;
								}
								// Matching read-only label column for the 948970 code.
								if (Globals.OptionsValue.Contains(StringPool.GetString(58649)) && source == StringPool.GetString(213640) && LIGNES.Columns.Contains(source))
								{
									string columnName = StringPool.GetString(213640);
									_lineControl.Columns.Add(columnName, Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF));
									_lineControl.Columns[columnName].Width = column.Width;
									_lineControl.Columns[columnName].DataPropertyName = columnName;
									_lineControl.Columns[columnName].ReadOnly = true;
									_lineControl.Columns[columnName].DefaultCellStyle.ForeColor = Color.Gray;
									_lineControl.Columns[columnName].DefaultCellStyle.Alignment = column.Alignment;
									continue;
								}
								// Depot combo columns. Their list comes from a copy of the
								// engine's MAGASINS table, so later changes to MAGASINS do not
								// reach the combo. DropDownList stops free typing.
								if (source == StringPool.GetString(1909) || source == StringPool.GetString(1928))
								{ 
									DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn dataGridViewComboBoxExColumnA = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
									dataGridViewComboBoxExColumnA.Name = source;
									dataGridViewComboBoxExColumnA.HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
									dataGridViewComboBoxExColumnA.DataPropertyName = source;
									dataGridViewComboBoxExColumnA.DisplayMember = StringPool.GetString(17453);
									dataGridViewComboBoxExColumnA.ValueMember = StringPool.GetString(4610);
									dataGridViewComboBoxExColumnA.DataSource = transferEngine.MAGASINS.Copy();
									dataGridViewComboBoxExColumnA.Width = column.Width;
									dataGridViewComboBoxExColumnA.DropDownStyle = ComboBoxStyle.DropDownList;
									dataGridViewComboBoxExColumnA.ReadOnly = column.ReadOnly || intNiveauUser < column.Niveau2 || !MercatorController.General.IsDeptVisible(strUser, column.Dept2);
									_lineControl.Columns.Add(dataGridViewComboBoxExColumnA);
								}
								else if (source != "")
								{
									// Every other source gets a column only if it exists in
									// LIGNES. Sources with no matching table column produce
									// nothing.
									if (LIGNES.Columns.Contains(source))
									{
										FieldDescriptor fieldDescriptor = null;
										if (source != StringPool.GetString(4546))
										{
											// Every source except 4546 has its field descriptor
											// looked up by upper-cased name. For 4546 the
											// descriptor stays null, which sends it to the plain
											// CreateColumn call.
											fieldDescriptor = transferEngine.ExtraData.FieldListLignes[source.ToUpper()];
										}
										// The 539 column always takes the quantity mask
										// Globals.PictQ. This overwrites the definition's own
										// InputMask.
										if (source == StringPool.GetString(539))
										{
											column.InputMask = Globals.PictQ;
										}

										// UserDefined.CreateColumn receives the grid. It makes a
										// lookup column when a SQL query is set, a length-limited
										// column for string fields, and a plain column otherwise.
										// This code does not add the returned column; it only
										// configures it when it is not null.
										DataGridViewColumn dataGridViewC = null;
										if (!string.IsNullOrEmpty(column.SqlQuery) && fieldDescriptor != null)
											dataGridViewC = UserDefined.CreateColumn(_lineControl, LIGNES.Columns[source], column.InputMask, fieldDescriptor.Length, column.SqlQuery, fieldDescriptor.Xtype);
										else
										{
											if (fieldDescriptor != null && fieldDescriptor.IsString)
												dataGridViewC = UserDefined.CreateColumn(_lineControl, LIGNES.Columns[source], column.InputMask, fieldDescriptor.Length);
											else
												dataGridViewC = UserDefined.CreateColumn(_lineControl, LIGNES.Columns[source], column.InputMask);
										}
										if (dataGridViewC != null)
										{
											dataGridViewC.ReadOnly = column.ReadOnly || intNiveauUser < column.Niveau2 || !MercatorController.General.IsDeptVisible(strUser, column.Dept2);
											dataGridViewC.HeaderText = Api.Iif_langue(Globals.Langue, column.TextD, column.TextE, column.TextN, column.TextF);
											dataGridViewC.Width = column.Width;
											dataGridViewC.DefaultCellStyle.Alignment = column.Alignment;
										}
									}
								}
							}
						}
					}
				}
			}

			// Columns 15270 and 140156 are forced read-only after the loop, whatever their
			// definitions say.
			if (_lineControl.Columns.Contains(StringPool.GetString(15270)))
			{
				_lineControl.Columns[StringPool.GetString(15270)].ReadOnly = true;
			}

			if (_lineControl.Columns.Contains(StringPool.GetString(140156)))
			{
				_lineControl.Columns[StringPool.GetString(140156)].ReadOnly = true;
			}
			
			// A hidden id column bound to 4610 is always added. NewRowDictionary fills that field
			// with a fresh Api.Ident() for each new line.
			int indexColumnId = _lineControl.Columns.Add(StringPool.GetString(4610), StringPool.GetString(4610));
			_lineControl.Columns[StringPool.GetString(4610)].DataPropertyName = StringPool.GetString(4610);
			_lineControl.Columns[StringPool.GetString(4610)].Visible = false;

			// A hidden column bound to 25986 holds each line's hidden flag. The cell painter, the
			// context menu and the hide/unhide actions all read it by this name.
			_lineControl.Columns.Add(StringPool.GetString(25986), StringPool.GetString(25986));
			_lineControl.Columns[StringPool.GetString(25986)].DataPropertyName = StringPool.GetString(25986);
			_lineControl.Columns[StringPool.GetString(25986)].Visible = false;

			// Only grids that contain the stock code column hook the zero-hiding painter onto
			// every double text column.
			if (_lineControl.Columns.Contains(StringPool.GetString(4567)))
			{
				foreach (DataGridViewColumn column in _lineControl.Columns)
				{
					if (column is DataGridViewDoubleTextBoxColumn)
					{
						DataGridViewDoubleTextBoxColumn dataGridViewCodeSiteTextBoxColumnA = (DataGridViewDoubleTextBoxColumn)column;
						dataGridViewCodeSiteTextBoxColumnA.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(dataGridViewCodeSiteTextBoxColumnA_BeforeCellPaint);
					}
				}
			}
			#region Events
			// Handling DataError, even with an empty body, stops the grid from showing its default
			// error dialog for values it cannot convert.
			_lineControl.DataError += new DataGridViewDataErrorEventHandler(_lineControl_DataError);
			_lineControl.CellPainting += new DataGridViewCellPaintingEventHandler(_lineControl_CellPainting);
			_lineControl.CellEnter += new DataGridViewCellEventHandler(_lineControl_CellEnter);
			// CellValidated runs ValidateCell. With Enter-stop, the grid also calls ValidateCell
			// with Enter-aware arguments, so it can set BlockEnterStop.
			_lineControl.CellValidated += new DataGridViewCellEventHandler(ValidateCell);
			if (EnterStopDescriptor != null)
			{
				_lineControl.CellValidatedForEnterPressed = new DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(ValidateCell);
			}
			_lineControl.CellValueChanged += new DataGridViewCellEventHandler(_lineControl_CellValueChanged);
			_lineControl.CellSuperClick += new CellSuperClickHandler(_lineControl_CellSuperClick);
			_lineControl.Enter += new EventHandler(_lineControl_Enter);
			// Enter navigation is hooked only when the descriptor has a column map.
			if (EnterStopDescriptor != null && EnterStopDescriptor.dicoColumns != null)
			{
				_lineControl.EnterPressed += new EnterPressedHandler(_lineControl_EnterPressed);
			}
			_lineControl.SuperKeyDown += new KeyEventHandler(_lineControl_SuperKeyDown);
			_lineControl.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(_lineControl_EditingControlShowing);
			#endregion
			_lineControl.RightClickSelectCell = true;

			// The grid calls these for its own gestures: lastRowDownHandler adds a line,
			// ctrlMouseKeyHandler inserts one, ctrlBackspaceHandler deletes the current one and
			// ctrlYHandler deletes the filtered or all lines.
			_lineControl.lastRowDownHandler = new EventHandler(AddLine);
			_lineControl.ctrlMouseKeyHandler = new EventHandler(InsertLine);
			_lineControl.ctrlBackspaceHandler = new EventHandler(DeleteLine);
			_lineControl.ctrlYHandler = new EventHandler(DeleteSelectedLines);

			// Called once every column, including the two hidden ones, exists.
			_lineControl.OnStandardColumnsCreated();
			#region Hidden lines
			// Hidden-line menu. The toggle and hide-between items are kept in fields because the
			// Opening handler changes their text and enabled state each time; the other items
			// never change.
			_lineControl.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			toggleHiddenMenuItem = new ToolStripMenuItem(StringPool.GetString(861583));
			toggleHiddenMenuItem.Click += new EventHandler(toggleHidden_Click);
			ToolStripMenuItem hideAllMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(861614), StringPool.GetString(861647), StringPool.GetString(861692)));
			hideAllMenuItem.Click += new EventHandler(hideAll_Click);
			ToolStripMenuItem unhideAllMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(861753), StringPool.GetString(861790), StringPool.GetString(861839)));
			unhideAllMenuItem.Click += new EventHandler(unhideAll_Click);
			ToolStripMenuItem invertHiddenMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(861904), StringPool.GetString(861939), StringPool.GetString(861974)));
			invertHiddenMenuItem.Click += new EventHandler(invertHidden_Click);
			hideBetweenMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(862011), StringPool.GetString(862040), StringPool.GetString(862075)));
			hideBetweenMenuItem.Click += new EventHandler(hideBetween_Click);
			_lineControl.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] { toggleHiddenMenuItem, hideAllMenuItem, unhideAllMenuItem, invertHiddenMenuItem, hideBetweenMenuItem });
			#endregion
			#region Other
			_lineControl.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			// Copy and paste items exist only when VersionNumber is at least 860. Otherwise
			// pasteLinesMenuItem stays null and the Opening handler skips it.
			if (Globals.VersionNumber >= 860)
			{
				ToolStripMenuItem copyLinesMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(974937), StringPool.GetString(974958), StringPool.GetString(974989)));
				copyLinesMenuItem.Click += new EventHandler(copyLinesToDos_Click);
				pasteLinesMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(975016), StringPool.GetString(975039), StringPool.GetString(975068)));
				pasteLinesMenuItem.Click += new EventHandler(pasteLines_Click);
				_lineControl.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] { copyLinesMenuItem, pasteLinesMenuItem });
				_lineControl.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			}
			// The sort item's text is rebuilt on each opening to include the current column's
			// header.
			sortMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(949023), StringPool.GetString(949040), StringPool.GetString(949065)));
			sortMenuItem.Click += new EventHandler(sortByColumn_Click);
			_lineControl.ContextMenuStripGrid.Items.Add(sortMenuItem);
			_lineControl.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			ToolStripMenuItem printLabelsMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(862112), StringPool.GetString(862137), StringPool.GetString(862176)));
			printLabelsMenuItem.Click += new EventHandler(printLabels_Click);
			_lineControl.ContextMenuStripGrid.Items.Add(printLabelsMenuItem);
			// The lot item exists only with the 3193 option; otherwise showLotMenuItem stays null.
			if (Globals.OptionsValue.Contains(StringPool.GetString(3193)))
			{
				showLotMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(949086), StringPool.GetString(949107), StringPool.GetString(949136)));
				showLotMenuItem.Click += new EventHandler(showLot_Click);
				_lineControl.ContextMenuStripGrid.Items.Add(showLotMenuItem);
			}
			// Tag holds the localized base label. Opening adds a separator and the current header
			// to it, so the base text is never lost.
			goToLineMenuItem = new ToolStripMenuItem(StringPool.GetString(861527));
			goToLineMenuItem.Tag = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(861544), StringPool.GetString(861553), StringPool.GetString(861566));
			goToLineMenuItem.Click += new EventHandler(goToLine_Click);
			_lineControl.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
			_lineControl.ContextMenuStripGrid.Items.Add(goToLineMenuItem);
			_lineControl.ContextMenuStripGrid.Opening += new System.ComponentModel.CancelEventHandler(ContexteMenuStripGrid_Opening);
			#endregion
		}

		/// <summary>
		/// Updates the context menu for the current cell. The toggle item's text says hide or show
		/// depending on the current row's hidden flag, and the item is disabled when there is no
		/// current cell.
		/// </summary>
		void ContexteMenuStripGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (_lineControl.CurrentCell != null && !Convert.ToBoolean(_lineControl.Rows[_lineControl.CurrentCell.RowIndex].Cells[StringPool.GetString(25986)].Value))
			{
				toggleHiddenMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(864980), StringPool.GetString(865025), StringPool.GetString(865076));
				toggleHiddenMenuItem.Enabled = true;
			}
			else if (_lineControl.CurrentCell != null && Convert.ToBoolean(_lineControl.Rows[_lineControl.CurrentCell.RowIndex].Cells[StringPool.GetString(25986)].Value))
			{
				toggleHiddenMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(865133), StringPool.GetString(865182), StringPool.GetString(865237));
				toggleHiddenMenuItem.Enabled = true;
			}
			else
			{
				toggleHiddenMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(864980), StringPool.GetString(865025), StringPool.GetString(865076));
				toggleHiddenMenuItem.Enabled = false;
			}

			// Hide-between is enabled only when _Divers.GetSurroundingCheckedRows finds rows to
			// work with.
			hideBetweenMenuItem.Enabled = _Divers.GetSurroundingCheckedRows(_lineControl) != null;

			// Paste uses the same checks as pasteLines_Click: the document is editable, adding
			// lines is allowed, something has been copied, and the current cell is on a data row.
			if (pasteLinesMenuItem != null)
			{
				pasteLinesMenuItem.Enabled = !transferEngine.IsReadOnly
					&& _transferForm.addLineButton.Enabled
					&& Globals.EngineDiverseInstance.PrimaryTable != null
					&& _lineControl.CurrentCell != null
					&& _lineControl.CurrentCell.RowIndex > -1;
			}
			// Lot display is enabled only when the current line has a non-empty 4633 value.
			if (showLotMenuItem != null)
			{
				showLotMenuItem.Enabled =
					_lineControl.CurrentRow != null
					&&
					LIGNES.Rows[_lineControl.CurrentRow.Index][StringPool.GetString(4633)].ToString() != string.Empty;
			}
			// Sorting needs a bound current column and an editable document. With no usable
			// column, the plain label is shown and the item is disabled.
			if (_lineControl.CurrentCell != null && !string.IsNullOrEmpty(_lineControl.Columns[_lineControl.CurrentCell.ColumnIndex].DataPropertyName))
			{
				sortMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(949023), StringPool.GetString(949040), StringPool.GetString(949065))
					+ _lineControl.Columns[_lineControl.CurrentCell.ColumnIndex].HeaderText;
				sortMenuItem.Enabled = !transferEngine.IsReadOnly && _transferForm.addLineButton.Enabled;
			}
			else
			{
				sortMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(949023), StringPool.GetString(949040), StringPool.GetString(949065));
				sortMenuItem.Enabled = false;
			}
			// Go-to is enabled only for a current column that has both a header and a binding. The
			// early return keeps that text; every other case falls through to the disabled base
			// label.
			if (_lineControl.CurrentCell != null)
			{
				if (!string.IsNullOrEmpty(_lineControl.Columns[_lineControl.CurrentCell.ColumnIndex].HeaderText))
				{
					if (!string.IsNullOrEmpty(_lineControl.Columns[_lineControl.CurrentCell.ColumnIndex].DataPropertyName))
					{
						goToLineMenuItem.Enabled = true;
						goToLineMenuItem.Text = goToLineMenuItem.Tag.ToString()
							+ StringPool.GetString(5243)
							+ _lineControl.Columns[_lineControl.CurrentCell.ColumnIndex].HeaderText;
						return;
					}
				}
			}
			goToLineMenuItem.Enabled = false;
			goToLineMenuItem.Text = goToLineMenuItem.Tag.ToString();
		}

		/// <summary>
		/// Lets the grid prompt for a value and select the matching row of LIGNES_D, using the
		/// 102271 column.
		/// </summary>
		void goToLine_Click(object sender, EventArgs e)
		{
			_lineControl.PromptAndSelectRow(transferEngine.LIGNES_D, StringPool.GetString(102271));
		}

		/// <summary>
		/// Flips the current line's hidden flag. Moving focus to the bottom bar and back makes the
		/// grid leave the row, so the new value reaches the bound data row before the next step.
		/// </summary>
		void toggleHidden_Click(object sender, EventArgs e)
		{
			if (_lineControl.CurrentCell != null)
			{
				bool modified = transferEngine.IsModified;
				_lineControl.Rows[_lineControl.CurrentCell.RowIndex].Cells[StringPool.GetString(25986)].Value = !Convert.ToBoolean(_lineControl.Rows[_lineControl.CurrentCell.RowIndex].Cells[StringPool.GetString(25986)].Value);
				bool b = _transferForm.bottomBar.Focus();
				bool a = _lineControl.Focus();
				_lineControl.InvalidateRow(_lineControl.CurrentCell.RowIndex);
				// If the document had no pending changes before the toggle, they are accepted now,
				// so hiding a line does not mark the document modified. When changes were already
				// pending, nothing is accepted.
				if (!modified)
				{ 
					transferEngine.DocumentData.AcceptChanges();
					RefreshReadOnlyColumns();
				}
			}
		}

		/// <summary>
		/// Sets the hidden flag on every line that lacks it and repaints only the rows it changed.
		/// The focus round trip and the conditional AcceptChanges work as in toggleHidden_Click.
		/// </summary>
		void hideAll_Click(object sender, EventArgs e)
		{
			bool modified = transferEngine.IsModified;
			foreach (DataGridViewRow lRow in _lineControl.Rows)
			{
				if (!Convert.ToBoolean(lRow.Cells[StringPool.GetString(25986)].Value))
				{
					lRow.Cells[StringPool.GetString(25986)].Value = true;
					_lineControl.InvalidateRow(lRow.Index);
				}
			}
			bool b = _transferForm.bottomBar.Focus();
			_lineControl.Focus();
			if (!modified)
			{ 
				transferEngine.DocumentData.AcceptChanges();
				RefreshReadOnlyColumns();
			}
		}

		/// <summary>
		/// Clears the hidden flag on every flagged line and repaints only those rows. It then
		/// accepts changes when the document was unmodified before.
		/// </summary>
		void unhideAll_Click(object sender, EventArgs e)
		{
			bool modified = transferEngine.IsModified;
			foreach (DataGridViewRow lRow in _lineControl.Rows)
			{
				if (Convert.ToBoolean(lRow.Cells[StringPool.GetString(25986)].Value))
				{
					lRow.Cells[StringPool.GetString(25986)].Value = false;
					_lineControl.InvalidateRow(lRow.Index);
				}
			}
			_transferForm.bottomBar.Focus();
			_lineControl.Focus();
			if (!modified)
			{ 
				transferEngine.DocumentData.AcceptChanges();
				RefreshReadOnlyColumns();
			}
		}

		/// <summary>
		/// Flips the hidden flag on every line and repaints the grid once. Unlike the other hide
		/// actions it does not move focus before the conditional AcceptChanges.
		/// </summary>
		void invertHidden_Click(object sender, EventArgs e)
		{
			bool modified = transferEngine.IsModified;
			foreach (DataGridViewRow lRow in _lineControl.Rows)
			{
				lRow.Cells[StringPool.GetString(25986)].Value = !Convert.ToBoolean(lRow.Cells[StringPool.GetString(25986)].Value);
			}
			_lineControl.Invalidate();
			if (!modified)
			{ 
				transferEngine.DocumentData.AcceptChanges();
				RefreshReadOnlyColumns();
			}
		}

		/// <summary>
		/// Flags as hidden the visible rows strictly between the two rows GetSurroundingCheckedRows
		/// returns. The two bounding rows are left as they are. For example, bounds at rows 2 and 6
		/// flag rows 3, 4 and 5, skipping any that are not visible. A null result does nothing.
		/// </summary>
		void hideBetween_Click(object sender, EventArgs e)
		{
			DataGridViewRow[] rows = _Divers.GetSurroundingCheckedRows(_lineControl);
			if (rows == null) return;

			bool modified = transferEngine.IsModified;
			bool found = false;

			foreach (DataGridViewRow lRow in _lineControl.Rows)
			{
				if (!found && lRow == rows[0]) found = true;
				else if (found && lRow == rows[1]) break;
				else if (found && lRow.Visible)
				{
					if (!Convert.ToBoolean(lRow.Cells[StringPool.GetString(25986)].Value))
					{
						lRow.Cells[StringPool.GetString(25986)].Value = true;
					}
				}
			}
			_lineControl.Invalidate();
			if (!modified)
			{ 
				transferEngine.DocumentData.AcceptChanges();
				RefreshReadOnlyColumns();
			}
		}

		/// <summary>
		/// Copies lines into the shared EngineDiverseInstance for pasting. The current edit is
		/// committed first so the last typed value is included.
		/// </summary>
		void copyLinesToDos_Click(object sender, EventArgs e)
		{
			_lineControl.EndEditCurrentRow();
			if (LIGNES.Rows.Count == 0) return;

			DataTable tableLignes = null;
			// Copies only the rows matching the 140225 filter, sorted by 102271. When none match,
			// the whole table is copied.
			DataRow[] dataRowsCopied = LIGNES.Select(StringPool.GetString(140225), StringPool.GetString(102271));

			if(dataRowsCopied.Length > 0)
			{
				tableLignes = LIGNES.Clone();
				foreach (DataRow lRow in dataRowsCopied)
				{
					tableLignes.ImportRow(lRow);
				}
			}
			if (tableLignes == null)
				tableLignes = LIGNES.Copy();

			// A copy of the footer is stored with every column made writable, together with copies
			// of SEQUENC and the engine type. pasteLines_Click later reads from the same shared
			// instance.
			DataTable dataTableLignesPied = transferEngine.PIEDS_D.Table.Copy();
			foreach (DataColumn lDataColumn in dataTableLignesPied.Columns)
				lDataColumn.ReadOnly = false;

			Globals.EngineDiverseInstance.InitializeTables(dataTableLignesPied, tableLignes, transferEngine.SEQUENC.Table.Copy(), transferEngine.Type);
		}

		/// <summary>
		/// Inserts the copied lines above the current row. Each copied line first takes this
		/// document's defaults from NewRowDictionary, then goes into a new LIGNES row through
		/// Api.DataRowMerge. Each copied line gets its own NewRowDictionary call, so each one
		/// receives a fresh id.
		/// </summary>
		void pasteLines_Click(object sender, EventArgs e)
		{
			if (transferEngine.IsReadOnly) return;
			if (Globals.EngineDiverseInstance.PrimaryTable == null) return;
			if (_lineControl.CurrentCell == null || _lineControl.CurrentCell.RowIndex <= -1) return;

			DataTable copiedLines = Globals.EngineDiverseInstance.SecondaryTable.Copy();
			int currentRowIndex = _lineControl.CurrentRow != null ? _lineControl.CurrentRow.Index : -1;
			int insertedCount = 0;
			string depotColumn = StringPool.GetString(1909);
			string depot2Column = StringPool.GetString(1928);
			string depotFromLine = StringPool.GetString(1947);
			foreach (DataRow copiedRow in copiedLines.Rows)
			{
				foreach (KeyValuePair<string, object> lKeyValuePair in NewRowDictionary(currentRowIndex))
				{
					// Project and 139948 codes and their labels are kept from the source document
					// instead of being replaced.
					if (lKeyValuePair.Key == StringPool.GetString(139967)
						|| lKeyValuePair.Key == StringPool.GetString(213623)
						|| lKeyValuePair.Key == StringPool.GetString(139948)
						|| lKeyValuePair.Key == StringPool.GetString(213640))
						continue;
					// When a footer depot equals the StringPool 1947 value, the pasted line keeps
					// its own depot. Otherwise the footer depot is forced onto the line just
					// below.
					if (transferEngine.PIEDS_D[depotColumn].ToString() == depotFromLine && lKeyValuePair.Key == depotColumn)
						continue;
					if (transferEngine.PIEDS_D[depot2Column].ToString() == depotFromLine && lKeyValuePair.Key == depot2Column)
						continue;
					copiedRow[lKeyValuePair.Key] = lKeyValuePair.Value;
				}
				if (transferEngine.PIEDS_D[depotColumn].ToString() != depotFromLine && LIGNES.Columns.Contains(depotColumn))
				{
					copiedRow[depotColumn] = transferEngine.PIEDS_D[depotColumn].ToString();
				}
				if (transferEngine.PIEDS_D[depot2Column].ToString() != depotFromLine && LIGNES.Columns.Contains(depot2Column))
				{
					copiedRow[depot2Column] = transferEngine.PIEDS_D[depot2Column].ToString();
				}
				// Column 15270 is cleared and the hidden flag reset, so pasted lines start with an
				// empty 15270 value and are not hidden.
				copiedRow[StringPool.GetString(15270)] = "";
				if (LIGNES.Columns.Contains(StringPool.GetString(25986)))
				{
					copiedRow[StringPool.GetString(25986)] = false;
				}
				DataRow newRow = LIGNES.NewRow();
				MercatorApi.Api.DataRowMerge(newRow, copiedRow);
				if (currentRowIndex == -1)
				{
					LIGNES.Rows.Add(newRow);
				}
				else
				{
					LIGNES.Rows.InsertAt(newRow, currentRowIndex + insertedCount);
				}
				insertedCount++;
			}
			// After inserting, amounts and read-only columns are refreshed, and the engine raises
			// its pasted event with the copied table.
			transferEngine.TransferForm.UpdateAmountsAfterEdit();
			RefreshReadOnlyColumns();
			transferEngine.RaiseLinesPastedImported(TransferEngine.LinesPastedImportedEnum.Paste, copiedLines);
		}

		/// <summary>
		/// Starts label printing through the engine; the returned flag is not used.
		/// </summary>
		void printLabels_Click(object sender, EventArgs e)
		{
			bool b = transferEngine.PrintLabels(true);
		}

		/// <summary>
		/// Opens the lot of the current line, using its stock code and 4633 value, only when that
		/// value is not empty.
		/// </summary>
		void showLot_Click(object sender, EventArgs e)
		{
			if (_lineControl.CurrentRow != null)
			{
				DataRow lineRow = LIGNES.Rows[_lineControl.CurrentRow.Index];
				if (lineRow[StringPool.GetString(4633)].ToString() != string.Empty)
				{
					transferEngine.LotEngine.ShowLot(lineRow[StringPool.GetString(4567)].ToString(), lineRow[StringPool.GetString(4633)].ToString());
				}
			}
		}

		/// <summary>
		/// Sorts LIGNES by the current column's bound field. The current cell is cleared before the
		/// engine sorts, so the grid is not positioned in a row that moves.
		/// </summary>
		void sortByColumn_Click(object sender, EventArgs e)
		{
			if (_lineControl.CurrentCell != null)
			{
				if (!string.IsNullOrEmpty(_lineControl.Columns[_lineControl.CurrentCell.ColumnIndex].DataPropertyName))
				{
					string dataPropertyName = _lineControl.Columns[_lineControl.CurrentCell.ColumnIndex].DataPropertyName;
					_lineControl.CurrentCell = null;
					bool sorted = transferEngine.Sort(dataPropertyName);
					RefreshReadOnlyColumns();
				}
			}
		}

		/// <summary>
		/// Builds the field values for a new line. Three footer values and a fresh id are always
		/// included. rowIndex is the line to copy per-line values from; -1 means there is none.
		/// </summary>
		Dictionary<string, object> NewRowDictionary(int rowIndex)
		{
			Dictionary<string, object> newDico = new Dictionary<string, object>();
			newDico.Add(StringPool.GetString(281121), transferEngine.PIEDS_D[StringPool.GetString(281121)]);
			newDico.Add(StringPool.GetString(281134), transferEngine.PIEDS_D[StringPool.GetString(281134)]);
			newDico.Add(StringPool.GetString(26560), transferEngine.PIEDS_D[StringPool.GetString(26560)]);
			newDico.Add(StringPool.GetString(4610), MercatorApi.Api.Ident());

			string depotColumn = StringPool.GetString(1909);
			string depot2Column = StringPool.GetString(1928);
			string depotFromLine = StringPool.GetString(1947);
			// For each depot column, a footer value equal to the StringPool 1947 value means the
			// value is copied from the line at rowIndex. Any other footer value is used directly.
			// When the footer holds that value but there is no source line, the key is left out,
			// so the new row keeps its reset content.
			if (transferEngine.PIEDS_D[depotColumn].ToString() == depotFromLine && LIGNES.Columns.Contains(depotColumn) && rowIndex >= 0)
			{
				newDico.Add(depotColumn, LIGNES.Rows[rowIndex][depotColumn]);
			}
			else if (transferEngine.PIEDS_D[depotColumn].ToString() != depotFromLine)
			{
				newDico.Add(depotColumn, transferEngine.PIEDS_D[depotColumn]);
			}
			if (transferEngine.PIEDS_D[depot2Column].ToString() == depotFromLine && LIGNES.Columns.Contains(depot2Column) && rowIndex >= 0)
			{
				newDico.Add(depot2Column, LIGNES.Rows[rowIndex][depot2Column]);
			}
			else if (transferEngine.PIEDS_D[depot2Column].ToString() != depotFromLine)
			{
				newDico.Add(depot2Column, transferEngine.PIEDS_D[depot2Column]);
			}

			// Project code and label are copied from the source line only when the option is on,
			// both columns exist, a source line exists, and the 949163 parameter equals the 1878
			// value.
			if (Globals.OptionsValue.Contains(StringPool.GetString(58306)))
			{
				if (LIGNES.Columns.Contains(StringPool.GetString(139967)) && LIGNES.Columns.Contains(StringPool.GetString(213623)) && rowIndex >= 0)
				{
					if (Globals.ParamsMap[StringPool.GetString(949163)] == StringPool.GetString(1878))
					{
						newDico.Add(StringPool.GetString(139967), LIGNES.Rows[rowIndex][StringPool.GetString(139967)]);
						newDico.Add(StringPool.GetString(213623), LIGNES.Rows[rowIndex][StringPool.GetString(213623)]);
					}
				}
			}
			// Same rule for the 139948 code and its 213640 label, under the 58649 option and the
			// 949184 parameter.
			if (Globals.OptionsValue.Contains(StringPool.GetString(58649)))
			{
				if (LIGNES.Columns.Contains(StringPool.GetString(139948)) && LIGNES.Columns.Contains(StringPool.GetString(213640)) && rowIndex >= 0)
				{
					if (Globals.ParamsMap[StringPool.GetString(949184)] == StringPool.GetString(1878))
					{
						newDico.Add(StringPool.GetString(139948), LIGNES.Rows[rowIndex][StringPool.GetString(139948)]);
						newDico.Add(StringPool.GetString(213640), LIGNES.Rows[rowIndex][StringPool.GetString(213640)]);
					}
				}
			}
			return newDico;
		}

		/// <summary>
		/// Runs on the first entry only, because it unsubscribes itself first. On an empty,
		/// editable grid where adding is allowed, it adds a blank line. If the form was unmodified
		/// before, that line is accepted so it does not mark the document changed.
		/// </summary>
		void _lineControl_Enter(object sender, EventArgs e)
		{
			_lineControl.Enter -= new EventHandler(_lineControl_Enter);
			if (_lineControl.Rows.Count == 0)
			{
				if (!transferEngine.IsReadOnly)
				{
					if (_transferForm.addLineButton.Enabled)
					{
						bool b = _transferForm.IsModified;
						AddLine(null,null);
						if (!b)
						{ 
							transferEngine.DocumentData.AcceptChanges();
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles clicks on the three lookup buttons; header clicks are ignored. When the matching
		/// code cell is blank, a search dialog fills the line, unless the grid is read-only. When
		/// the cell holds a code, that record is shown instead.
		/// </summary>
		void _lineControl_CellSuperClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex > -1)
			{
				if (e.RowIndex > -1)
				{
					if (_lineControl.Columns[e.ColumnIndex].Name == StringPool.GetString(573633) && _lineControl.Columns.Contains(StringPool.GetString(4567)))
					{
						RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);

						if (_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString().Trim() == "")
						{
							if (_lineControl.ReadOnly)
							{
								return;
							}
							DataRow dataRowS = sig.Search2(sig.SearchDefaultWhereClause, (System.Windows.Forms.Form)_transferForm);
							// double.MinValue is passed as the quantity, the same value
							// ValidateCell uses when no quantity was typed. A failed insert
							// returns after repainting, with no amount update.
							bool success = transferEngine.InsertItem(dataRowS, LIGNES.Rows[e.RowIndex], double.MinValue);
							_lineControl.InvalidateRow(e.RowIndex);
							if (success == false)
							{
								return;
							}
							_lineControl.EndEditCurrentRow();
							UpdateAmountsAfterEdit();
							_Divers.CheckItemStock(dataRowS, LIGNES.Rows[e.RowIndex], transferEngine.MainDepot(LIGNES.Rows[e.RowIndex]));

							// When the engine reports a maxRowIndex, focus moves later through
							// OpenCurrentInNewTab; a negative value ends the handler.
							if (transferEngine.maxRowIndex < 0)
							{ return; }
							new TimerOneShot(new EventHandler(OpenCurrentInNewTab), transferEngine.maxRowIndex);
						}
						else
						{
							sig.Show(_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString().Trim());
						}
					}
					else if (_lineControl.Columns[e.ColumnIndex].Name == StringPool.GetString(948985) && _lineControl.Columns.Contains(StringPool.GetString(948955)))
					{
						RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.PROJ);

						if (_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value.ToString().Trim() == "")
						{
							if (_lineControl.ReadOnly)
							{
								return;
							}
							// A project found by the dialog fills the code and label. Closing the
							// dialog without a result clears both.
							DataRow dataRowS = sig.Search2("", (System.Windows.Forms.Form)_transferForm);
							DataRow dataRow = LIGNES.Rows[e.RowIndex];
							if (dataRowS != null)
							{
								Api.SmartReplace(dataRow, StringPool.GetString(139967), dataRowS[StringPool.GetString(949205)]);
								Api.SmartReplace(dataRow, StringPool.GetString(213623), dataRowS[StringPool.GetString(949214)]);
							}
							else
							{
								Api.SmartReplace(dataRow, StringPool.GetString(139967), "");
								Api.SmartReplace(dataRow, StringPool.GetString(213623), "");
							}
							_lineControl.InvalidateRow(e.RowIndex);
						}
						else
						{
							sig.Show(_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value.ToString().Trim());
						}
					}
					else if (_lineControl.Columns[e.ColumnIndex].Name == StringPool.GetString(949004) && _lineControl.Columns.Contains(StringPool.GetString(948970)))
					{
						RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.DEST);

						if (_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value.ToString().Trim() == "")
						{
							if (_lineControl.ReadOnly)
							{
								return;
							}
							// Same fill-or-clear rule for the 139948 code and 213640 label. This
							// search call does not get the form as owner.
							DataRow dataRowS = sig.Search2("");
							DataRow dataRow = LIGNES.Rows[e.RowIndex];
							if (dataRowS != null)
							{
								Api.SmartReplace(dataRow, StringPool.GetString(139948), dataRowS[StringPool.GetString(949225)]);
								Api.SmartReplace(dataRow, StringPool.GetString(213640), dataRowS[StringPool.GetString(949234)]);
							}
							else
							{
								Api.SmartReplace(dataRow, StringPool.GetString(139948), "");
								Api.SmartReplace(dataRow, StringPool.GetString(213640), "");
							}
							_lineControl.InvalidateRow(e.RowIndex);
						}
						else
						{
							sig.Show(_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value.ToString().Trim());
						}
					}
				}
			}
		}

		/// <summary>
		/// Left empty so that conversion errors are swallowed instead of shown.
		/// </summary>
		void _lineControl_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		/// <summary>
		/// Records the column of the last changed data cell. ValidateCell acts on the code, project
		/// and numeric columns only when this matches the validated column, so leaving an untouched
		/// cell does nothing.
		/// </summary>
		void _lineControl_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex > -1)
			{
				if (e.RowIndex > -1)
				{
					dataGridViewColumnEnteredInText = _lineControl.Columns[e.ColumnIndex];
				}
			}
		}

		/// <summary>
		/// Wraps plain validation arguments into Enter-aware ones so both grid callbacks share one
		/// path. A BlockEnterStop set on the wrapper stays inside this call.
		/// </summary>
		internal void ValidateCell(object sender, DataGridViewCellEventArgs e)
		{
			ValidateCell(sender, new DataGridViewCellEventArgsForEnterPressed(e.ColumnIndex, e.RowIndex));
		}        

		/// <summary>
		/// Central validation. EndEdit commits the editor first, so cell values are current. The
		/// branch is chosen by column name: stock code, project, the 948970 code, quantity, or any
		/// other numeric column.
		/// </summary>
		void ValidateCell(object sender, DataGridViewCellEventArgsForEnterPressed e)
		{
			if (e.ColumnIndex > -1)
			{
				if (e.RowIndex > -1)
				{
					_lineControl.EndEdit();

					int decimalNumberQty = Globals.N_DEC_Q;
					// The stock code branch runs only when the user actually changed that cell.
					if (_lineControl.Columns[e.ColumnIndex].Name == StringPool.GetString(4567) && dataGridViewColumnEnteredInText == _lineControl.Columns[e.ColumnIndex])
					{
						string strText = _lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString().TrimEnd();
						string priceColumn = StringPool.GetString(4628);
						string quantityColumn = StringPool.GetString(539);

						// Shortcut: a number followed by the 542 suffix, typed on a row whose
						// previous row has a code, sets that previous row's price. For example,
						// typing 12.5 with the suffix on row 3 sets row 2's price to 12.5 and
						// validates it again. Row 3's cell gets back its earlier value, and
						// Enter-stop is blocked so focus stays.
						if (strText.EndsWith(StringPool.GetString(542)) && strText.Length > 1)
						{
							if (Api.IsNumericOrDotStartingHyphenAllowed(strText.Substring(0, strText.Length - 1).Trim()) && e.RowIndex > 0)
							{
								if (_lineControl.Rows[e.RowIndex - 1].Cells[StringPool.GetString(4567)].Value.ToString().TrimEnd() != "")
								{
									if (_lineControl.Columns.Contains(priceColumn))
									{
										double doubleStrText;
										if (double.TryParse(strText.Substring(0, strText.Length - 1).Trim(), out doubleStrText))
										{
											// previousValue is swapped out so the nested
											// validation sees the old price as its previous value,
											// then restored for this cell.
											object tempValue = previousValue;
											previousValue = _lineControl.Rows[e.RowIndex - 1].Cells[priceColumn].Value;

											_lineControl.Rows[e.RowIndex - 1].Cells[priceColumn].Value = doubleStrText;

											dataGridViewColumnEnteredInText = _lineControl.Columns[priceColumn];
											ValidateCell(sender, new DataGridViewCellEventArgs(_lineControl.Columns[priceColumn].Index, e.RowIndex - 1));
											previousValue = tempValue;
											_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value = previousValue;

											e.BlockEnterStop = true;
											
											dataGridViewColumnEnteredInText = null;
											return;
										}
									}
								}
							}
						}

						// Same shortcut for quantity with the 5728 suffix. It applies only when
						// the engine has no CustomAmountMethod, which matches the quantity split
						// below.
						if (transferEngine.CustomAmountMethod == null && strText.EndsWith(StringPool.GetString(5728)))
						{
							if (strText.Length > 1)
							{
								if (e.RowIndex > 0)
								{
									if (_lineControl.Rows[e.RowIndex - 1].Cells[StringPool.GetString(4567)].Value.ToString().TrimEnd() != "")
									{
										if (_lineControl.Columns.Contains(quantityColumn))
										{
											double doubleStrText;
											if (double.TryParse(strText.Substring(0, strText.Length - 1).Trim(), out doubleStrText))
											{
												int previousRowIndex = e.RowIndex - 1;
												object tempValue = previousValue;
												previousValue = _lineControl.Rows[previousRowIndex].Cells[quantityColumn].Value;

												_lineControl.Rows[previousRowIndex].Cells[quantityColumn].Value = doubleStrText;

												dataGridViewColumnEnteredInText = _lineControl.Columns[quantityColumn];
												ValidateCell(sender, new DataGridViewCellEventArgs(_lineControl.Columns[quantityColumn].Index, previousRowIndex));
												previousValue = tempValue;
												_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value = previousValue;

												e.BlockEnterStop = true;

												dataGridViewColumnEnteredInText = null;
												return;
											}
										}
									}
								}
							}
						}

						// Cleared before the lookups, so TryFillCellFromRow below receives null
						// for the changed column.
						dataGridViewColumnEnteredInText = null;

						// The quantity suffix is split off first, then the price suffix. Each
						// split happens only if its column exists, and a value with no suffix
						// stays double.MinValue. originalText detects whether anything was split
						// off.
						string originalText = strText;
						double doubleLigneQuantity = double.MinValue;
						if (_lineControl.Columns.Contains(quantityColumn) && transferEngine.CustomAmountMethod == null)
						{
							_Divers.SplitSuffixValue(ref strText, StringPool.GetString(5728), out doubleLigneQuantity);
						}
						double doubleLignePrice = double.MinValue;
						if (_lineControl.Columns.Contains(priceColumn))
						{
							_Divers.SplitSuffixValue(ref strText, StringPool.GetString(542), out doubleLignePrice);
						}
						if(strText != "")
						{
							// Line functions are tried only when the text had no suffix. A
							// returned table is placed from this row on by AppendRowsFromTable,
							// and validation ends there.
							if (originalText == strText)
							{
								DataTable functionTable = _Divers.ExecuteLineFunction(strText);
								if (functionTable != null)
								{
									int insertedIndex = AppendRowsFromTable(functionTable, e.RowIndex, false);
									UpdateAmountsAfterEdit();
									_lineControl.Invalidate();
									return;
								}
							}
							
							DataRow dataRowA = null;
							bool notFound;

							// The engine's GammesEngine may handle the code completely, in which
							// case it returns true. It also returns a matching row and a not-found
							// flag, and may change the quantity.
							if (transferEngine.GammesEngine.ProcessEnteredCode(strText, out dataRowA, out notFound, ref doubleLigneQuantity, sigStock, _transferForm, e, LIGNES, _lineControl, false,
								new Delegates.GenericDelegateVoidNoParam(UpdateAmountsAfterEdit), new Delegates.GenericDelegateVoid1Int(SelectRowLater)))
							{
								return;
							}
							
							// The item row is resolved in this order: a serial match, when serials
							// are required and the 2630 parameter is on; then a lot match, only if
							// no serial matched; then the GammesEngine row, which overrides both.
							// The stock search dialog runs only when none of these found a row.
							DataRow dataRow = null;
							if (transferEngine.SerialsRequired)
							{
								if (Globals.ParamsMap[StringPool.GetString(2630)] == StringPool.GetString(1878))
								{
									DataRow dataRowB = transferEngine.serialEngine.FindSerialRow(
										strText,
										transferEngine.MainDepot(LIGNES.Rows[e.RowIndex], doubleLigneQuantity),
										LIGNES.Rows[e.RowIndex][StringPool.GetString(4610)].ToString());
									if (dataRowB != null)
									{
										dataRow = dataRowB;
									}
								}
							}
							if (transferEngine.LotsRequired)
							{
								if (Globals.ParamsMap[StringPool.GetString(3200)] == StringPool.GetString(1878) && dataRow == null)
								{
									DataRow dataRowB = transferEngine.LotEngine.FindItemByCode(
										strText,
										transferEngine.MainDepot(LIGNES.Rows[e.RowIndex]));
									if (dataRowB != null)
									{
										dataRow = dataRowB;
									}
								}
							}

							if (dataRowA != null)
							{
								dataRow = dataRowA;
							}
							else if (dataRow == null)
							{
								dataRow = sigStock.Search(strText, sigStock.SearchDefaultWhereClause, (System.Windows.Forms.Form)_transferForm);
							}

							// GammesEngine may finish the line itself from the found row; if so,
							// validation stops.
							if (transferEngine.GammesEngine.TryFillCellFromRow(StringPool.GetString(4567), notFound, dataRow, _lineControl.Rows[e.RowIndex], dataGridViewColumnEnteredInText, new DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(ValidateCell), e))
							{
								return;
							}

							// On a successful insert, a typed price is written after insertion so
							// it overrides the price set by the insert. Focus then moves later
							// when the engine reports a maxRowIndex.
							if (transferEngine.TryInsertItem(dataRow, LIGNES.Rows[e.RowIndex], strText, doubleLigneQuantity, false, false, null, false, null))
							{
								if (doubleLignePrice != double.MinValue)
								{
									LIGNES.Rows[e.RowIndex][priceColumn] = doubleLignePrice;
								}
								_lineControl.EndEditCurrentRow();
								UpdateAmountsAfterEdit();
								_Divers.CheckItemStock(dataRow, LIGNES.Rows[e.RowIndex], transferEngine.MainDepot(LIGNES.Rows[e.RowIndex]));
								if (transferEngine.maxRowIndex >= 0)
								{
									SelectRowLater(transferEngine.maxRowIndex);
								}
							}
							else
							{
								// On failure, a preview is shown only when no item row was found.
								// Enter-stop is always blocked so the user stays on the code.
								if (dataRow == null)
								{
									_Divers.ShowDocumentPreview();
								}
								e.BlockEnterStop = true;
							}
						}
						else
						{
							// An emptied code cell is passed to the engine with a null item row.
							bool inserted = transferEngine.InsertItem((DataRow)null, LIGNES.Rows[e.RowIndex]);
						}
						_lineControl.EndEditCurrentRow();
						UpdateAmountsAfterEdit();
						_lineControl.InvalidateRow(e.RowIndex);
					}
					else if (_lineControl.Columns[e.ColumnIndex].Name == StringPool.GetString(948955) && dataGridViewColumnEnteredInText == _lineControl.Columns[e.ColumnIndex])
					{
						// Project branch: a typed code is searched. A match fills the code and
						// label, a miss clears both and blocks Enter-stop, and an empty cell
						// clears both.
						string projectText = _lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value.ToString().TrimEnd();
						DataRow lineRow = LIGNES.Rows[e.RowIndex];
						if (projectText != "")
						{
							RennoRio.Sig.SigBase projectSig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.PROJ);
							DataRow projectRow = projectSig.Search(projectText, "", (System.Windows.Forms.Form)_transferForm);
							if (projectRow != null)
							{
								Api.SmartReplace(lineRow, StringPool.GetString(139967), projectRow[StringPool.GetString(949205)]);
								Api.SmartReplace(lineRow, StringPool.GetString(213623), projectRow[StringPool.GetString(949214)]);
							}
							else
							{
								Api.SmartReplace(lineRow, StringPool.GetString(139967), "");
								Api.SmartReplace(lineRow, StringPool.GetString(213623), "");
								e.BlockEnterStop = true;
							}
						}
						else
						{
							Api.SmartReplace(lineRow, StringPool.GetString(139967), "");
							Api.SmartReplace(lineRow, StringPool.GetString(213623), "");
						}
						_lineControl.EndEditCurrentRow();
						UpdateAmountsAfterEdit();
						_lineControl.InvalidateRow(e.RowIndex);
					}
					else if (_lineControl.Columns[e.ColumnIndex].Name == StringPool.GetString(948970) && dataGridViewColumnEnteredInText == _lineControl.Columns[e.ColumnIndex])
					{
						// Same fill, clear or block rule for the 948970 code, searched through the
						// DEST module.
						string dossierText = _lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value.ToString().TrimEnd();
						DataRow lineRow = LIGNES.Rows[e.RowIndex];
						if (dossierText != "")
						{
							RennoRio.Sig.SigBase dossierSig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.DEST);
							DataRow dossierRow = dossierSig.Search(dossierText, "", (System.Windows.Forms.Form)_transferForm);
							if (dossierRow != null)
							{
								Api.SmartReplace(lineRow, StringPool.GetString(139948), dossierRow[StringPool.GetString(949225)]);
								Api.SmartReplace(lineRow, StringPool.GetString(213640), dossierRow[StringPool.GetString(949234)]);
							}
							else
							{
								Api.SmartReplace(lineRow, StringPool.GetString(139948), "");
								Api.SmartReplace(lineRow, StringPool.GetString(213640), "");
								e.BlockEnterStop = true;
							}
						}
						else
						{
							Api.SmartReplace(lineRow, StringPool.GetString(139948), "");
							Api.SmartReplace(lineRow, StringPool.GetString(213640), "");
						}
						_lineControl.EndEditCurrentRow();
						UpdateAmountsAfterEdit();
						_lineControl.InvalidateRow(e.RowIndex);
					}
					else if (_lineControl.Columns[e.ColumnIndex].Name.ToLower() == StringPool.GetString(539)
						&& _lineControl.Columns.Contains(StringPool.GetString(4567))
						&& _lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString() != ""
						&& Math.Round(Convert.ToDouble(previousValue), decimalNumberQty) != Math.Round(Convert.ToDouble(_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(539)].Value), decimalNumberQty))
					{
						// Quantity branch: it runs only when the line has a code and the quantity
						// changed once both values are rounded to N_DEC_Q decimals. For example,
						// with 2 decimals, 1.004 to 1.001 rounds to 1.00 both times, so it is not
						// a change and falls through to the generic numeric branch.
						DataGridViewRow gridRow = _lineControl.Rows[e.RowIndex];
						if (_lineControl.Columns.Contains(StringPool.GetString(4546)))
						{
							if (transferEngine.LotsRequired)
							{
								if (transferEngine.LIGNES_D.Rows[e.RowIndex][StringPool.GetString(4633)].ToString() != "")
								{
									if (transferEngine.PIEDS_D[StringPool.GetString(1909)].ToString() != "")
									{
										// For lot lines with a footer depot, stock is checked for
										// the new quantity. The previous quantity is passed only
										// when the engine's Piece is non-zero. If the check fails,
										// the old value is restored and validation returns.
										if (!transferEngine.LotEngine.CheckStockAvailable(
											gridRow.Cells[StringPool.GetString(4546)].Value.ToString(),
											Convert.ToDouble(gridRow.Cells[StringPool.GetString(539)].Value),
											gridRow.Cells[StringPool.GetString(4567)].Value.ToString(),
											transferEngine.MainDepot(transferEngine.LIGNES_D.Rows[e.RowIndex]),
											transferEngine.LIGNES_D.Rows[e.RowIndex][StringPool.GetString(4633)].ToString(),
											transferEngine.Piece == 0L ? 0d : Convert.ToDouble(previousValue)))
										{
											gridRow.Cells[StringPool.GetString(539)].Value = previousValue;
											return;
										}
									}
								}
							}
						}
						_lineControl.EndEditCurrentRow();
						UpdateAmountsAfterEdit();
						_lineControl.InvalidateRow(e.RowIndex);
						// The old and new quantities are reported, and previousValue is then
						// updated. Validating the same cell again without re-entering it does not
						// report the same change twice.
						transferEngine.RaiseQtyChanged(Convert.ToDouble(previousValue), Convert.ToDouble(gridRow.Cells[StringPool.GetString(539)].Value), e.RowIndex, _lineControl);
						previousValue = gridRow.Cells[StringPool.GetString(539)].Value;
					}
					else
					{
						// Any other numeric bound column the user changed is committed and
						// triggers an amount update.
						if (!string.IsNullOrEmpty(_lineControl.Columns[e.ColumnIndex].DataPropertyName))
						{
							if (LIGNES.Columns.Contains(_lineControl.Columns[e.ColumnIndex].DataPropertyName))
							{
								if (MercatorApi.Api.TypeIsNumeric(LIGNES.Columns[_lineControl.Columns[e.ColumnIndex].DataPropertyName].DataType))
								{
									if (dataGridViewColumnEnteredInText == _lineControl.Columns[e.ColumnIndex])
									{
										_lineControl.EndEditCurrentRow();
										UpdateAmountsAfterEdit();
										_lineControl.InvalidateRow(e.RowIndex);
									}
								}
							}
						}
					}
				}
			}
            // Reset on every non-returning path so the next validation needs a fresh value change.
            dataGridViewColumnEnteredInText = null;
		}

		/// <summary>
		/// Places lines built from a table of source rows. The first line uses the line at rowIndex
		/// when it exists. Each later line is appended by the engine after dataRowMax, the last
		/// line placed. Returns the highest line index used, or -1 when nothing was placed.
		/// </summary>
		internal int AppendRowsFromTable(DataTable lineTable, int rowIndex, bool mainLineAlreadyInserted)
		{
			// With the 2608 parameter at 3, inserted lines get an empty 15270 value instead of the
			// source's.
			int multiViewMode = MercatorApi.Api.ValSafeInt(Globals.ParamsMap[StringPool.GetString(2608)]);
			int highestInsertedNewRowIndex = -1;
			DataRow dataRowMax = null;
			foreach (DataRow dataRow in lineTable.Rows)
			{
				int lineIndex;
				if (dataRowMax == null && rowIndex < LIGNES.Rows.Count)
				{
					lineIndex = rowIndex;
				}
				else
				{
					lineIndex = transferEngine.AppendLine(dataRowMax);
				}

				// Source rows with an empty 4670 value only carry their 4546 text to the line; no
				// item is inserted for them.
				if (dataRow[StringPool.GetString(4670)].ToString() == "")
				{
					LIGNES.Rows[lineIndex][StringPool.GetString(4546)] = dataRow[StringPool.GetString(4546)];
				}
				else
				{
					if (!transferEngine.TryInsertItem(dataRow, LIGNES.Rows[lineIndex], null, Convert.ToDouble(dataRow[StringPool.GetString(539)]), true, true, null, false, null))
					{
						// A failed insert removes a line appended for it. The line at rowIndex is
						// kept, so the next source row reuses it instead of the line below. Later
						// rows still append after dataRowMax, the last line that succeeded.
						if (dataRowMax != null || lineIndex != rowIndex) LIGNES.Rows.Remove(LIGNES.Rows[lineIndex]);
						continue;
					}
					LIGNES.Rows[lineIndex][StringPool.GetString(4546)] = dataRow[StringPool.GetString(4546)];
					if (multiViewMode == 3)
					{
						LIGNES.Rows[lineIndex][StringPool.GetString(15270)] = "";
					}
					else
					{
						LIGNES.Rows[lineIndex][StringPool.GetString(15270)] = dataRow[StringPool.GetString(15270)];
					}
					if (Globals.OptionsValue.Contains(StringPool.GetString(3193)))
					{
						LIGNES.Rows[lineIndex][StringPool.GetString(4633)] = dataRow[StringPool.GetString(4633)];
					}
				}
				// Tracks the furthest line placed, so later lines go after it and the caller can
				// select it.
				if (lineIndex > highestInsertedNewRowIndex)
				{
					highestInsertedNewRowIndex = lineIndex;
					dataRowMax = LIGNES.Rows[lineIndex];
				}
			}
			// The row is selected later only when more than one source row was given and the
			// caller has not already placed the main line itself.
			if (!mainLineAlreadyInserted && highestInsertedNewRowIndex >= 0)
			{
				if (lineTable.Rows.Count > 1)
				{
					SelectRowLater(highestInsertedNewRowIndex);
				}
			}
			return highestInsertedNewRowIndex;
		}

		/// <summary>
		/// Defers the row move to a TimerOneShot, passing the row index as the timer's tag.
		/// </summary>
		internal void SelectRowLater(int rowIndex)
		{
			new TimerOneShot(new EventHandler(OpenCurrentInNewTab), rowIndex);
		}

		/// <summary>
		/// Reads the row index from the timer's tag, lets the engine AppendLine after that row, and
		/// puts the current cell on the first cell of the index it returns.
		/// </summary>
		void OpenCurrentInNewTab(object sender, EventArgs e)
		{
			TimerOneShot timerOneShot = (TimerOneShot)sender;
			int insertedRowIndex = Convert.ToInt32(timerOneShot.Tag);
			int currentRowIndex = transferEngine.AppendLine(LIGNES.Rows[insertedRowIndex]);

			_lineControl.CurrentCell = _lineControl.Rows[currentRowIndex].Cells[0];
		}

		/// <summary>
		/// Chooses the stock button image before each cell is painted. A blank code shows the zoom
		/// image and enables the button unless the grid is read-only; a filled code shows the catch
		/// image. The column's Image is shared by all rows, so it is set again for every cell.
		/// </summary>
		void dataGridViewButtonXColumnA_BeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
		{
			DataGridViewHidableButtonXColumn dataGridViewButtonXColumnA = sender as DataGridViewHidableButtonXColumn;
			if (dataGridViewButtonXColumnA != null)
			{
				if (dataGridViewButtonXColumnA.Name == StringPool.GetString(573633))
				{
					if (_lineControl.Columns.Contains(StringPool.GetString(4567)))
					{
						if (_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value == null || _lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString().Trim() == "")
						{
							dataGridViewButtonXColumnA.Image = Resources2.zoom;
							dataGridViewButtonXColumnA.Enabled = !_lineControl.ReadOnly;
						}
						else
						{
							dataGridViewButtonXColumnA.Image = Resources2._catch;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same per-row image choice for the project button, based on the 948955 cell.
		/// </summary>
		void dataGridViewButtonXColumnAProject_BeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
		{
			DataGridViewHidableButtonXColumn dataGridViewButtonXColumnA = sender as DataGridViewHidableButtonXColumn;
			if (dataGridViewButtonXColumnA != null)
			{
				if (dataGridViewButtonXColumnA.Name == StringPool.GetString(948985))
				{
					if (_lineControl.Columns.Contains(StringPool.GetString(948955)))
					{
						if (_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value == null || _lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value.ToString().Trim() == "")
						{
							dataGridViewButtonXColumnA.Image = Resources2.zoom;
							dataGridViewButtonXColumnA.Enabled = !_lineControl.ReadOnly;
						}
						else
						{
							dataGridViewButtonXColumnA.Image = Resources2._catch;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same per-row image choice for the 948970 button.
		/// </summary>
		void dataGridViewButtonXColumnADossier_BeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
		{
			DataGridViewHidableButtonXColumn dataGridViewButtonXColumnA = sender as DataGridViewHidableButtonXColumn;
			if (dataGridViewButtonXColumnA != null)
			{
				if (dataGridViewButtonXColumnA.Name == StringPool.GetString(949004))
				{
					if (_lineControl.Columns.Contains(StringPool.GetString(948970)))
					{
						if (_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value == null || _lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value.ToString().Trim() == "")
						{
							dataGridViewButtonXColumnA.Image = Resources2.zoom;
							dataGridViewButtonXColumnA.Enabled = !_lineControl.ReadOnly;
						}
						else
						{
							dataGridViewButtonXColumnA.Image = Resources2._catch;
						}
					}
				}
			}
		}

        /// <summary>
        /// Paints data cells of lines with the hidden flag set in amber (255, 226, 140). The index
        /// checks keep header cells out.
        /// </summary>
        void _lineControl_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex > -1)
			{
				if (e.ColumnIndex > -1)
				{
					if (Convert.ToBoolean(_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(25986)].Value))
					{
						e.CellStyle.BackColor = Color.FromArgb(255, 226, 140);
					}
				}
			}
		}

		/// <summary>
		/// Stores the cell's value on entry. ValidateCell compares quantities against it and
		/// restores it when a shortcut or stock check rejects an edit.
		/// </summary>
		void _lineControl_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			previousValue = _lineControl.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
		}

		/// <summary>
		/// Moves focus along the Enter-stop chain and hands the descriptor AddLine for reaching the
		/// end. Any exception is swallowed, so a failed move leaves focus where it was.
		/// </summary>
		void _lineControl_EnterPressed(object sender, EnterPressedEventArgs e)
		{
			if(EnterStopDescriptor != null)
				try
			{
					EnterStopDescriptor.FocusInLinesEditor(_lineControl, e, new EventHandler(AddLine));
			}
			catch
			{}
		}

		/// <summary>
		/// Grid-level shortcuts. Ctrl+B toggles the hidden flag. Backspace or Delete on an editable
		/// combo that is not editing opens it and sends keys to its editor.
		/// </summary>
		void _lineControl_SuperKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.B && e.Modifiers == Keys.Control && _lineControl.CurrentCell != null)
			{
				toggleHidden_Click(null, null);
			}

			if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
			{
				if (_lineControl.CurrentCell != null)
				{
					if (_lineControl.CurrentCell.OwningColumn is DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn)
					{
						if (_lineControl.CurrentCell.OwningColumn.ReadOnly == false)
						{
							if (!_lineControl.CurrentCell.IsInEditMode)
							{
								e.Handled = true;
								bool success = _lineControl.BeginEdit(false);
								SendKeys.Send(StringPool.GetString(949245));
							}
						}
					}
				}
			}
			// Keypad + and - on a filled first-column cell are marked handled unless the 949262
			// parameter equals the 10951 value.
			if (e.KeyCode == Keys.Add)
			{
				if (!Globals.ParamsMap.ContainsKey(StringPool.GetString(949262)) || Globals.ParamsMap[StringPool.GetString(949262)] != StringPool.GetString(10951))
				{
					if (_lineControl.CurrentCell != null)
					{
						if (_lineControl.CurrentCell.ColumnIndex == 0)
						{
							if (_lineControl.CurrentCell.Value.ToString() != "")
							{
								e.Handled = true;
								StepCurrentValue(true);
							}
						}
					}
				}
			}

			if (e.KeyCode == Keys.Subtract)
			{
				if (!Globals.ParamsMap.ContainsKey(StringPool.GetString(949262)) || Globals.ParamsMap[StringPool.GetString(949262)] != StringPool.GetString(10951))
				{
					if (_lineControl.CurrentCell != null)
					{
						if (_lineControl.CurrentCell.ColumnIndex == 0)
						{
							if (_lineControl.CurrentCell.Value.ToString() != "")
							{
								e.Handled = true;
								StepCurrentValue(false);
							}
						}
					}
				}
			}

			// End with no modifiers commits the edit and hands the key to the form's EndKeyAction.
			if (e.KeyCode == Keys.End)
			{
				if (e.Modifiers == Keys.None)
				{
					e.Handled = true;
					bool b = _lineControl.EndEdit();
					_transferForm.EndKeyAction(e);
				}
			}

			// All keys are swallowed on columns whose names start with the 1892 prefix when the
			// line has a lot (with the 3193 option), or a 15270 value (when the 2608 parameter
			// equals 2627). EditingControlShowing locks the same cells.
			if ((Globals.OptionsValue.Contains(StringPool.GetString(3193))
					&& _lineControl.CurrentCell != null
					&& _lineControl.CurrentCell.OwningColumn.Name.StartsWith(StringPool.GetString(1892))
					&& LIGNES.Columns.Contains(StringPool.GetString(4633))
					&& _lineControl.CurrentCell.RowIndex < LIGNES.Rows.Count
					&& LIGNES.Rows[_lineControl.CurrentCell.RowIndex][StringPool.GetString(4633)].ToString() != "")
				|| (Globals.ParamsMap[StringPool.GetString(2608)] == StringPool.GetString(2627)
					&& _lineControl.CurrentCell != null
					&& _lineControl.CurrentCell.OwningColumn.Name.StartsWith(StringPool.GetString(1892))
					&& _lineControl.CurrentCell.RowIndex < LIGNES.Rows.Count
					&& LIGNES.Rows[_lineControl.CurrentCell.RowIndex][StringPool.GetString(15270)].ToString() != ""))
			{
				e.Handled = true;
			}
        }

        internal void StepCurrentValue(bool increase)
		{
		}

		/// <summary>
		/// Adjusts each editor as it appears. It locks the same 1892-prefixed cells as the key
		/// handler by disabling their combo editor.
		/// </summary>
		void _lineControl_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if ((Globals.OptionsValue.Contains(StringPool.GetString(3193))
					&& _lineControl.CurrentCell != null
					&& _lineControl.CurrentCell.OwningColumn.Name.StartsWith(StringPool.GetString(1892))
					&& LIGNES.Columns.Contains(StringPool.GetString(4633))
					&& _lineControl.CurrentCell.RowIndex < LIGNES.Rows.Count
					&& LIGNES.Rows[_lineControl.CurrentCell.RowIndex][StringPool.GetString(4633)].ToString() != "")
				|| (Globals.ParamsMap[StringPool.GetString(2608)] == StringPool.GetString(2627)
					&& _lineControl.CurrentCell != null
					&& _lineControl.CurrentCell.OwningColumn.Name.StartsWith(StringPool.GetString(1892))
					&& _lineControl.CurrentCell.RowIndex < LIGNES.Rows.Count
					&& LIGNES.Rows[_lineControl.CurrentCell.RowIndex][StringPool.GetString(15270)].ToString() != ""))
			{
				DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl rl;
				rl = (DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl)e.Control;
				rl.Enabled = false;
			}

			if (_lineControl.CurrentCell != null)
			{
				if (_lineControl.Columns.Contains(StringPool.GetString(4567)))
				{
					DataGridViewColumn dataGridViewColumn = _lineControl.Columns[_lineControl.CurrentCell.ColumnIndex];
					string strColumnName = dataGridViewColumn.DataPropertyName.ToUpper();
					// When the grid has a stock code column, the 136332 and 136335 number editors
					// are read-only on lines without a code. The 136332 editor is also read-only
					// when serials are required and the line has a 15270 value.
					if (!dataGridViewColumn.ReadOnly
						&& (strColumnName == StringPool.GetString(136332) || strColumnName == StringPool.GetString(136335))
						&& e.Control is DataGridViewDoubleTextBoxEditingControl)
					{
						DataGridViewDoubleTextBoxEditingControl dataGridViewDoubleTextBoxEditingControlA = (DataGridViewDoubleTextBoxEditingControl)e.Control;
						bool serialLocked = false;
						if (_lineControl.CurrentCell.OwningColumn.DataPropertyName.ToUpper() == StringPool.GetString(136332))
						{
							serialLocked = (transferEngine.SerialsRequired && LIGNES.Rows[_lineControl.CurrentCell.RowIndex][StringPool.GetString(15270)].ToString() != "");
						}
						dataGridViewDoubleTextBoxEditingControlA.ReadOnly = _lineControl.CurrentRow.Cells[StringPool.GetString(4567)].Value.ToString() == "" ? true : serialLocked;
					}
					else if (!dataGridViewColumn.ReadOnly
						&& strColumnName == StringPool.GetString(136311)
						&& e.Control is DataGridViewTextBoxEditingControl)
					{
						DataGridViewTextBoxEditingControl textBoxEditingControl = (DataGridViewTextBoxEditingControl)e.Control;
						textBoxEditingControl.ReadOnly = _lineControl.CurrentRow.Cells[StringPool.GetString(4567)].Value.ToString() != "";
					}
				}
			}

			if (_lineControl.CurrentCell != null)
			{
				// The grid reuses editing controls from cell to cell, so each handler is removed
				// before it is added. This prevents handlers from piling up. The depot value
				// handler is attached only when depotColumnName is set.
				if (_lineControl.CurrentCell.OwningColumn is DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn)
				{
					if (_lineControl.CurrentCell.OwningColumn.ReadOnly == false)
					{
						DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl dataGridViewComboBoxXL;
						dataGridViewComboBoxXL = (DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl)e.Control;
						dataGridViewComboBoxXL.KeyDown -= new KeyEventHandler(dataGridViewComboBoxXL_KeyDown);
						dataGridViewComboBoxXL.KeyDown += new KeyEventHandler(dataGridViewComboBoxXL_KeyDown);
						if (_lineControl.Columns[_lineControl.CurrentCell.ColumnIndex].Name == StringPool.GetString(1909)
							|| _lineControl.Columns[_lineControl.CurrentCell.ColumnIndex].Name == StringPool.GetString(1928))
						{
							if (depotColumnName != null)
							{
								dataGridViewComboBoxXL.SelectedValueChanged -= new EventHandler(dataGridViewComboBoxXL_SelectedValueChanged);
								dataGridViewComboBoxXL.SelectedValueChanged += new EventHandler(dataGridViewComboBoxXL_SelectedValueChanged);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Passes each depot choice to LinesEditorReadOnlyColumnStatic.changeDepotOneLine for the
		/// current line. A null selection is passed as an empty string.
		/// </summary>
		void dataGridViewComboBoxXL_SelectedValueChanged(object sender, EventArgs e)
		{
			DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl dataGridViewComboBoxXL_New = (DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl)sender;
			string cellValue = dataGridViewComboBoxXL_New.SelectedValue == null ? "" : dataGridViewComboBoxXL_New.SelectedValue.ToString();
			LinesEditorReadOnlyColumnStatic.changeDepotOneLine(_lineControl.CurrentRow, transferEngine, depotColumnName, cellValue);
		}

		/// <summary>
		/// Backspace or Delete resets the combo to a blank selection.
		/// </summary>
		void dataGridViewComboBoxXL_KeyDown(object sender, KeyEventArgs e)
		{
			DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl dataGridViewComboBoxXL_New = (DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl)sender;
			if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
			{ 
				ComboBoxExReadOnly.ResetBlankSelection(dataGridViewComboBoxXL_New);
			}
		}

        /// <summary>
        /// Hides zeros in number cells of lines that have no code. The 140156 column still shows
        /// its zeros when the line's 209494 flag is true. The cast relies on this handler being
        /// attached only to double text columns, which PrepareLines ensures.
        /// </summary>
        void dataGridViewCodeSiteTextBoxColumnA_BeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
		{
			if (e.ColumnIndex >= 0)
			{
				if (e.RowIndex >= 0)
				{
					DataGridViewDoubleTextBoxCell cell = (DataGridViewDoubleTextBoxCell)_lineControl.Rows[e.RowIndex].Cells[e.ColumnIndex];
					if (_lineControl.Columns[e.ColumnIndex].Name == StringPool.GetString(140156))
					{
						bool dirigi = Convert.ToBoolean(_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(209494)].Value);
						cell.HideZero = (_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString() == "" && !dirigi);
					}
					else
					{
						cell.HideZero = (_lineControl.Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString() == "");
					}
				}
			}
		}

		/// <summary>
		/// Recomputes the read-only columns on every line. Does nothing while readOnlyColumnsTag is
		/// null.
		/// </summary>
		public void RefreshReadOnlyColumns()
		{
			if (readOnlyColumnsTag != null)
			{
				LinesEditorReadOnlyColumnStatic.changeAllLines(_lineControl, transferEngine, readOnlyColumnsTag);
			}
		}

		#region private variables
		/// <summary>
		/// Set once through the Form property.
		/// </summary>
		RennoRio.MovableControls.Interfaces.IFormForMovableControls _form;
		bool _UserMode;
		/// <summary>
		/// Internal so code elsewhere in the assembly can set it without going through AfterDone.
		/// </summary>
		internal bool afterDoneFlag;
		List<MovableExpression> _expressionsToRefresh;
		EnterStopDescriptor _enterStopDescriptor;

		readonly Font _font;
		readonly int _rowHeight;

		/// <summary>
		/// The engine's own LIGNES_D table, not a copy. Lines added, removed or sorted here change
		/// the engine's document directly.
		/// </summary>
		DataTable LIGNES;

		private System.ComponentModel.IContainer components;
		private DataGridViewXPro _lineControl;

		/// <summary>
		/// The column definitions PrepareLines builds from. Some definitions are changed while the
		/// columns are built.
		/// </summary>
		internal List<Column> gridColumns;

		/// <summary>
		/// Menu items whose text or enabled state ContexteMenuStripGrid_Opening updates.
		/// pasteLinesMenuItem and showLotMenuItem stay null when their option or version check
		/// fails.
		/// </summary>
		ToolStripMenuItem toggleHiddenMenuItem;
		ToolStripMenuItem hideBetweenMenuItem;
		ToolStripMenuItem pasteLinesMenuItem;
		ToolStripMenuItem showLotMenuItem;
		ToolStripMenuItem sortMenuItem;
		ToolStripMenuItem goToLineMenuItem;

		/// <summary>
		/// Private formula assembly and its name, cached after the first successful load.
		/// </summary>
		Assembly _privateAssembly;
		string _privateAssemblyName;

		/// <summary>
		/// Internal state other code sets. depotColumnName decides whether depot combos push their
		/// changes, and readOnlyColumnsTag turns RefreshReadOnlyColumns on.
		/// </summary>
		internal bool hasReadOnlyColumns;
		internal string readOnlyColumnsTag;
		internal string lineSourceName;
		internal string lineTypeCode;
		internal string depotColumnName;

		/// <summary>
		/// Set by CellValueChanged and cleared when ValidateCell finishes.
		/// </summary>
		DataGridViewColumn dataGridViewColumnEnteredInText;
		/// <summary>
		/// Fetched when the control is created, before the constructor body runs. The cast requires
		/// the STOCK module to be a SigStock.
		/// </summary>
		RennoRio.Sig.SigStock sigStock = (RennoRio.Sig.SigStock)RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);

		/// <summary>
		/// Starts as DBNull until the first CellEnter stores a real value.
		/// </summary>
		object previousValue = System.DBNull.Value;
		#endregion
	}
}

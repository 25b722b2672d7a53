/*
 * Edits the Reps table in a grid. The constructor loads every row and the declared length of the
 * Nom column, binds the rows to the grid and adds a visible Nom column and a hidden Cleu column.
 * Add and delete act on the bound DataTable, and the keys of removed rows that already had one are
 * queued in toDeleteWrems. Saving runs one transaction that first deletes the queued keys, then
 * upserts each added or modified row with a non-blank name, then commits. MustValidate drives both
 * the OK button and the unsaved-changes prompt on closing, and an optional customizer can alter
 * the select, each upsert and the load and close steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using MercatorApi;

namespace RennoRio.Forms.Param
{
	public class ParamRepsForm : BaseForm, IExternalForm
	{
		/// <summary>
		/// Set only after a committed save, so the form's own Close call skips the unsaved-changes
		/// prompt.
		/// </summary>
		private bool _validationNotAsked;

		/// <summary>
		/// Checked for null and for the interface it implements before each of the four hooks that
		/// use it.
		/// </summary>
		private object theVvObject = _Divers.InstanciateObjectWithReflection("TorlevikApp", "AppSpecificCustomizer");

		public ParamRepsForm()
		{
			InitializeComponent();

			if (!Globals.DesignModeFlag)
			{
				this.MinimumSize = new System.Drawing.Size(433, 410);
			}

			this.Text = Globals.Langue.ToString() == "F" ? "Répertoires" : Globals.Langue.ToString() == "E" ? "Directories" : "Verzeichisse";

			// Two result sets in one batch: the second gives Nom's declared length for
			// MaxInputLength. The customizer may rewrite the whole text first.
			string newSelectStatement = "SELECT * FROM Reps;SELECT CHARACTER_MAXIMUM_LENGTH FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Reps' AND COLUMN_NAME = 'Nom'";
            if (theVvObject != null && theVvObject is IStringUpdater)
			{
                IStringUpdater theCustomizer = (IStringUpdater)theVvObject;
				newSelectStatement = theCustomizer.StringUpdate(newSelectStatement);
			}

			DataSet ds = Api.Zselect(Globals.RepData, newSelectStatement);
			// Without data, the grid keeps a null DataSource, so MustValidate returns false and
			// closing never prompts.
			if (ds == null)
			{
				panelButtons.Enabled = false;
				grid.Enabled = false;
				return;
			}

            // On nettoit la dataset pour pas que des chaînes se retrouvent avec des espaces à la fin!
            Api.TrimEndDataSet(ds);
			// Resets rows to Unchanged, so only edits made later in the grid count as Added or
			// Modified, which is what MustValidate and the save loop test.
			ds.Tables[0].AcceptChanges();

			grid.AutoGenerateColumns = false;
			// Overrides the designer's false, so rows can also be typed on the grid's new-row line
			// besides btnNew.
			grid.AllowUserToAddRows = true;
			grid.AllowFilter = false;
			grid.DataSource = ds.Tables[0];

			// colonne nom
			var theTextColumn = new DataGridViewTextBoxColumn();
			theTextColumn.Name = "Nom";
			theTextColumn.HeaderText = Globals.Langue.ToString() == "F" ? "Nom" : Globals.Langue.ToString() == "E" ? "Name" : "Name";
			theTextColumn.Width = 350;
			theTextColumn.DataPropertyName = "Nom";
			// Stops typing beyond the column's size, e.g. a length of 50 caps input at 50
			// characters.
			theTextColumn.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["CHARACTER_MAXIMUM_LENGTH"]);
			theTextColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

			grid.Columns.Add(theTextColumn);

			// colonne cleu cachée
			int index = grid.Columns.Add("Cleu", "Cleu");
			grid.Columns["Cleu"].DataPropertyName = "Cleu";
			grid.Columns["Cleu"].Visible = false;
		}

		public DataGridViewXPro Grid
		{
			get
			{
				return grid;
			}
		}

		#region formulaire

		private void ParamRepsForm_Resize(object sender, EventArgs e)
		{
			// Keeps both buttons near the right edge: at a width of 433, Cancel sits at 148 and OK
			// at 280, leaving 12 pixels after Cancel's 120-pixel width.
			btnCancel.Left = (this.Width - 20) - 265;  // panel =20
			btnOk.Left = (this.Width - 20) - 133;  // panel =20
		}

		/// <summary>
		/// Keys of removed rows that exist in the database. Rows without a key were never saved and
		/// are only dropped from the table.
		/// </summary>
		List<String> toDeleteWrems = new List<string>();

		private void btnNew_Click(object sender, EventArgs e)
		{
			DataTable theDataTable = (DataTable)grid.DataSource;

			// The new row starts with null Nom and Cleu; it gets a key only at save, and only if a
			// name was typed.
			theDataTable.Rows.Add(theDataTable.NewRow());
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			DataTable theDataTable = (DataTable)grid.DataSource;

			if (grid.SelectedCells != null)
				if (grid.SelectedCells.Count > 0)
				{
					// Skips a selection on the grid's new-row line, whose index equals Rows.Count
					// and has no DataRow.
					if (grid.SelectedCells[0].RowIndex < theDataTable.Rows.Count)
					{
						string keyOfRecordToDelete = "";
						if (theDataTable.Rows[grid.SelectedCells[0].RowIndex]["Cleu"] != System.DBNull.Value)
							keyOfRecordToDelete = theDataTable.Rows[grid.SelectedCells[0].RowIndex]["Cleu"].ToString();
						if (keyOfRecordToDelete != "")
							toDeleteWrems.Add(keyOfRecordToDelete);
						// Remove drops the row from the table entirely rather than marking it
						// Deleted, so the queued key is the only trace the save loop sees.
						theDataTable.Rows.Remove(theDataTable.Rows[grid.SelectedCells[0].RowIndex]);
					}
				}
		}

		#endregion


		#region OK--Cancel

		/// <summary>
		/// True when keys are queued for deletion or any row is Added or Modified. An added row
		/// left blank still counts, although the save loop skips it.
		/// </summary>
		private bool MustValidate()
		{
			if (_validationNotAsked) return false;
			if (!btnOk.Enabled) return false;
			if (grid.DataSource == null) return false;
			if (toDeleteWrems.Count > 0) return true;
			else
			{

				DataTable theTable = (DataTable)grid.DataSource;
				foreach (DataRow theRow in theTable.Rows)
				{
					if (theRow.RowState == DataRowState.Added || theRow.RowState == DataRowState.Modified)
						return true;
				}
			}

			return false;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			if (!MustValidate())
			{
				this.Close();
				return;
			}

			DataTable theDataTable = (DataTable)grid.DataSource;

			// If no connection is obtained, the form stays open with all pending changes.
			MercatorSqlConnection myConn = new MercatorSqlConnection(Globals.RepDataValue, true);
			if (myConn.Connection == null) return;
			using (SqlTransaction myTrans = myConn.Connection.BeginTransaction())
			{
				// enlever d'abord les modifiés qui ne sont plus utilisés
				using (SqlCommand myCmd = new SqlCommand("DELETE FROM Reps WHERE Cleu=@Cleu", myConn.Connection, myTrans))
				{
					// Parameters are added per key and cleared after each run, so the next Add
					// does not duplicate @Cleu.
					foreach (String s in toDeleteWrems)
					{
						// met a jour la source de donnée
						myCmd.Parameters.Add("@Cleu", System.Data.SqlDbType.Char, 10).Value = s;
						Api.ZstoperrorString2 = (Globals.Langue.ToString() == "F" ? "Élimination de l'enregistrement " : Globals.Langue.ToString() == "E" ? "Deleting record " : "Eliminazione disco ") + s;
						// On failure it rolls back and returns with the form open and the queue
						// intact, so saving can be retried.
						if (!Api.SqlExec(myCmd))
						{
							Api.SafeRollback(myTrans);
							myConn.Connection.Close();
							myConn.Connection.Dispose();
							return;
						}
						myCmd.Parameters.Clear();
					}
				}


				// One statement serves both cases: an existing key updates Nom, and an unknown one
				// inserts the row.
				string requestString = "IF EXISTS (SELECT Cleu FROM Reps WHERE Cleu=@Cleu) UPDATE Reps SET Nom=@Nom WHERE Cleu=@Cleu ELSE INSERT INTO Reps (Cleu,Nom) VALUES (@Cleu,@Nom)";

				// faire les modifications
				using (SqlCommand myCmd = new SqlCommand(requestString, myConn.Connection, myTrans))
				{
					// SOIT UPDATE, SOIT INSERT
					foreach (DataRow theRow in theDataTable.Rows)
					{
						// Rows whose Nom is null or only spaces are neither inserted nor updated.
						if (theRow["Nom"] != System.DBNull.Value)
							if (theRow["Nom"].ToString().Trim() != "")
								if (theRow.RowState == DataRowState.Added || theRow.RowState == DataRowState.Modified)
								{

									// A key assigned here stays in the row even after a rollback;
									// a retry reuses it and takes the insert branch.
									if (theRow["Cleu"] == System.DBNull.Value || theRow["Cleu"].ToString() == "")
									{
										// nouveau, faut un nouvelle clé
										theRow["Cleu"] = Api.Ident();
									}

									myCmd.Parameters.Add("@Cleu", System.Data.SqlDbType.Char, 10).Value = theRow["Cleu"];
									myCmd.Parameters.Add("@Nom", System.Data.SqlDbType.Char).Value = theRow["Nom"];

									// on laisse la possibilité aux appli spécifiques d'intervenir dans la commande si elle le désire
                                    if (theVvObject != null && theVvObject is ISqlCommandUpdater)
                                    {
                                        ISqlCommandUpdater theCustomizer = (ISqlCommandUpdater)theVvObject;
                                        // Runs after both parameters are set and before execution,
                                        // so the customizer sees the final values for this row.
                                        theCustomizer.SqlCommandUpdate(myCmd, this);
                                    }

									// met a jour la source de donnée
									Api.ZstoperrorString2 = (Globals.Langue.ToString() == "F" ? "Ajout ou modification de la ligne clé='" : Globals.Langue.ToString() == "E" ? "Insert or update key='" : "Ajout ou modification de la ligne clé='") + theRow["Nom"];
									if (!Api.SqlExec(myCmd))
									{
										Api.SafeRollback(myTrans);
										myConn.Connection.Close();
										myConn.Connection.Dispose();
										return;
									}
									myCmd.Parameters.Clear();
								}
					}
				}

				// Commits only after every delete and upsert succeeded. Row states are not reset,
				// so _validationNotAsked is what stops the closing prompt.
				myTrans.Commit();
				myConn.Connection.Close();
				myConn.Connection.Dispose();

				// Tells listeners that the Reps table changed.
				if (Globals.TunnelInstance != null)
					Globals.TunnelInstance.DoCmd("DataAppEvent TableQueryChanged Reps", true);

				_validationNotAsked = true;
				this.Close();

			} // TRANSACTION
		}

		private void ParamRepsForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Fires for Cancel, OK and the window's close box alike; answering No keeps the form
			// open with edits intact.
			if (MustValidate())
				if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
					e.Cancel = true;
		}

		#endregion


		private void ParamRepsForm_Load(object sender, EventArgs e)
		{
            if (theVvObject != null && theVvObject is IFormLoadCustomizer)
            {
                IFormLoadCustomizer theCustomizer = (IFormLoadCustomizer)theVvObject;
                theCustomizer.FormLoadCustomize(this);
            }
        }

		private void ParamRepsForm_FormClosed(object sender, FormClosedEventArgs e)
		{
            if (theVvObject != null)
            {
                if (theVvObject is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer theCustomizer = (IFormClosedCustomizer)theVvObject;
                    theCustomizer.FormClosedCustomize(this);
                }
            }
        }

        #region external API
        /// <summary>
        /// Goes through Form.Close, so an external close still raises FormClosing and its prompt.
        /// </summary>
        void IExternalForm.Close()
        {
            this.Close();
        }

        string IExternalForm.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }
        #endregion

		#region designer

		private System.ComponentModel.IContainer components = null;
		private BleuPro panelButtons;
		private ButtonXPro btnWrem;
		private ButtonItemPro btnNew;
		private ButtonItemPro btnDelete;
		private ButtonXPro btnOk;
		private ButtonXPro btnCancel;
		private DataGridViewXPro grid;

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
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamRepsForm));
			this.panelButtons = new BleuPro();
			this.btnOk = new ButtonXPro();
			this.btnCancel = new ButtonXPro();
			this.btnWrem = new ButtonXPro();
			this.btnDelete = new ButtonItemPro();
			this.btnNew = new ButtonItemPro();
			this.grid = new DataGridViewXPro(this.components);
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnOk);
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Controls.Add(this.btnWrem);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Location = new System.Drawing.Point(0, 316);
			this.panelButtons.MaximumSize = new System.Drawing.Size(0, 0);
			this.panelButtons.MinimumSize = new System.Drawing.Size(0, 0);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.PrefUserName = null;
			this.panelButtons.Size = new System.Drawing.Size(417, 58);
			this.panelButtons.TabIndex = 1;
			// 
			// btnOk
			// 
			this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnOk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnOk.Image = Dialogs2.Resources2.saveclose32;
			this.btnOk.Location = new System.Drawing.Point(278, 5);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(120, 48);
			this.btnOk.SubItemsExpandWidth = 16;
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = "Enregistrer";
			this.btnOk.TextE = "Save";
			this.btnOk.TextN = "Opslaan";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCancel.Image = Dialogs2.Resources2.cancelclose32;
			this.btnCancel.Location = new System.Drawing.Point(144, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(120, 48);
			this.btnCancel.SubItemsExpandWidth = 16;
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Annuler";
			this.btnCancel.TextE = "Cancel";
			this.btnCancel.TextN = "Annuleren";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnWrem
			// 
			this.btnWrem.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnWrem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnWrem.Image = Dialogs2.Resources2.wrem32;
			this.btnWrem.Location = new System.Drawing.Point(12, 5);
			this.btnWrem.Name = "btnWrem";
			this.btnWrem.Size = new System.Drawing.Size(120, 48);
			this.btnWrem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
			this.btnDelete,
			this.btnNew});
			this.btnWrem.SubItemsExpandWidth = 16;
			this.btnWrem.TabIndex = 1;
			this.btnWrem.Text = "Supprimer";
			this.btnWrem.TextE = "Add";
			this.btnWrem.TextN = "Toevoegen";
			// 
			// btnDelete
			// 
			this.btnDelete.GlobalItem = false;
			this.btnDelete.Image = Dialogs2.Resources2.wrem16;
			this.btnDelete.Image32 = Dialogs2.Resources2.wrem32;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Text = "Supprimer";
			this.btnDelete.TextE = "Delete";
			this.btnDelete.TextN = "Verwijderen";
			this.btnDelete.Execute += new ButtonItemPro.ExecuteHandler(this.btnDelete_Click);
			// 
			// btnNew
			// 
			this.btnNew.GlobalItem = false;
			this.btnNew.Image = Dialogs2.Resources2.wadd16;
			this.btnNew.Image32 = Dialogs2.Resources2.wadd32;
			this.btnNew.Name = "btnNew";
			this.btnNew.Text = "Ajouter";
			this.btnNew.TextE = "Add";
			this.btnNew.TextN = "Toevoegen";
			this.btnNew.Execute += new ButtonItemPro.ExecuteHandler(this.btnNew_Click);
			// 
			// grid
			// 
			this.grid.AllowFilter = false;
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.AllowUserToOrderColumns = true;
			this.grid.AutoEnterPressedIgnoredColumns = null;
			this.grid.BackgroundColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grid.ColumnWhereEnterSimulatesClick = null;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.grid.DefaultCellStyle = dataGridViewCellStyle2;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.MultiSelect = false;
			this.grid.Name = "grid";
			this.grid.PrefUserName = null;
			this.grid.Size = new System.Drawing.Size(417, 316);
			this.grid.TabIndex = 0;
			// 
			// ParamRepsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(417, 374);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.panelButtons);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ParamRepsForm";
			this.Text = "Verzeichisse";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParamRepsForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ParamRepsForm_FormClosed);
			this.Load += new System.EventHandler(this.ParamRepsForm_Load);
			this.Resize += new System.EventHandler(this.ParamRepsForm_Resize);
			this.panelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
    }
}

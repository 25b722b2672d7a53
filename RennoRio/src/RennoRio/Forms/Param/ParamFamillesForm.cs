/*
 * Edits the T_FAMILLE table in a grid and saves the changes back in one transaction. The
 * constructor runs one batched query that returns three result sets: the families, one row of
 * column lengths, and the list of possible parents. It builds the grid columns from these and
 * binds the first set. Removing a row moves an existing key into a deferred delete list, and the
 * copy item appends a blank row. OK runs the deletes, then an insert-or-update for each added or
 * modified row, and rolls everything back at the first failure. An object created by reflection
 * may rewrite the query text, add SQL parameters, and react to load and close.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using System.Data;
using MercatorApi;

namespace RennoRio.Forms.Param
{
	public class ParamFamillesForm : _BaseClasses.BaseForm, Interfaces.IExternalForm
	{
		/// <summary>
		/// Set only after a successful commit, so CanWeContinue reports no pending changes and
		/// Form_Closing does not ask for confirmation.
		/// </summary>
		private bool closealreadydone = false;
		private System.ComponentModel.IContainer components;
		private BoutonsPro.BleuPro barre_bouton;
		private BoutonsPro.ButtonXPro btnExportGrid;
		private BoutonsPro.ButtonItemPro buttonItemCopy;
		private BoutonsPro.ButtonItemPro buttonItemRemove;
		private BoutonsPro.ButtonXPro btnOKPro;
		private BoutonsPro.ButtonXPro btnCancelPro;
		private GridPro.DataGridViewXPro dgdFamilles;
		/// <summary>
		/// Idents of rows that already existed in the database when the user removed them. Removal
		/// takes these rows out of the DataTable entirely, so this list is the only record of them
		/// until OK runs the DELETEs.
		/// </summary>
		private List<string> DeletedList = new List<string>();
		/// <summary>
		/// May be null. Each use tests it against a different customizer interface, so it can
		/// implement any subset of them.
		/// </summary>
		private object CustomizerClass = _Divers.InstanciateObjectWithReflection("TunnelWinForm.Config", "Init");

		public ParamFamillesForm ()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			// Redim && Recentrage
			if (!Globals.DesignModeFlag)
				this.MinimumSize = new Size(433, 410);
			// On purge le texte du formulaire selon la langue en cours
			this.Text = _Divers.Iif_langue(Globals.Langue, "Familles d'articles", "Article families", "Artikelfamilie");

            // Three tables: the families, the column lengths, and the parent list.
            StringBuilder sb = new StringBuilder("SELECT FML_IDENT AS Ident, ISNULL(FML_IDENTPARFML,'') AS IdentParFml, FML_COD AS Cod, FML_LIB FROM T_FAMILLE ORDER BY FML_COD ");
            // Second result set: a single row giving FML_COD_L plus FML_LIB_L_<language> for every
            // ApiLangues value. These lengths later become the MaxInputLength of the grid columns.
            sb.Append("SELECT COL_LENGTH('T_FAMILLE','FML_COD') AS FML_COD_L");
            foreach (ApiLangues langue in Enum.GetValues(typeof(ApiLangues)))
            {
                sb.AppendFormat(", COL_LENGTH('T_FAMILLE','FML_LIB_{0}') AS FML_LIB_L_{0}", langue);
            }
            // Keeps this statement apart from the next SELECT in the batch text.
            sb.Append(" ");
            // Third result set: the choices for the parent combo, as Ident and Cod only.
            sb.Append("SELECT FML_IDENT AS Ident, FML_COD AS Cod FROM T_FAMILLE ORDER BY FML_COD ");

            // on utilise un customizer pour modifier la string 
            string sqlstring = sb.ToString();
            // The customizer receives the whole three-statement batch, and the code below still
            // reads Tables[0], [1] and [2] by position.
            if (CustomizerClass != null && CustomizerClass is RennoRio.ICustomizers.IStringUpdater)
            {
                ICustomizers.IStringUpdater CustomizerClassObject = (ICustomizers.IStringUpdater)CustomizerClass;
                sqlstring = CustomizerClassObject.StringUpdate(sqlstring);
            }

            // A null DataSet disables the button bar and the grid and stops construction, so no
            // columns are built.
            DataSet ds = Api.Zselect(Globals.RepData, sqlstring);
			if (ds == null) // Impossible de se connecter à la table famille
			{
				//on indique que le bouton save est inactif et il n' apparait pas.
				barre_bouton.Enabled = false;
				dgdFamilles.Enabled = false;
				return;
			}

            Api.TrimEndDataSet(ds);

            // on cree la ligne vide
            DataRow newrow = ds.Tables[2].NewRow();
            // An empty parent entry that matches the '' produced by ISNULL in the first query and
            // the "" set by DefaultValuesNeeded. Without it, families that have no parent would
            // hold a value missing from the combo's list.
            newrow["Ident"] = "";
            newrow["Cod"] = "";

            if (ds.Tables[2].Rows.Count > 0)
            {
                // Inserted at position 0 so that "no parent" is the first choice in the drop-down.
                ds.Tables[2].Rows.InsertAt(newrow, 0);
            }
            else
            {
                ds.Tables[2].Rows.Add(newrow);
            }

            // Marks every loaded family as Unchanged. After this, only the user's edits show up as
            // Added or Modified to CanWeContinue and the save loop.
            ds.Tables[0].AcceptChanges();

            // Binding
            dgdFamilles.AutoGenerateColumns = false;
            // Overrides the designer's false, so the grid shows its new-row line.
            dgdFamilles.AllowUserToAddRows = true;
            dgdFamilles.AllowFilter = false;
            // AutoGenerateColumns is turned off first, so only the columns added below appear.
            dgdFamilles.DataSource = ds.Tables[0];

            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn gridColumn = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            gridColumn.DropDownStyle = ComboBoxStyle.DropDownList;
            gridColumn.Name = "IdentParFml";
            gridColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Famille mère", "Famille mère", "Famille mère");
            gridColumn.DataPropertyName = "IdentParFml";
            gridColumn.DataSource = ds.Tables[2];
            gridColumn.DisplayMember = "Cod";
            // The cell stores the parent's Ident but displays its Cod. The parent list comes from
            // the same table, so a family can be offered as its own parent.
            gridColumn.ValueMember = "Ident";
            gridColumn.Width = 150;
            gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            int gridColumnId = dgdFamilles.Columns.Add(gridColumn);

            // Libellé code
            DataGridViewTextBoxColumn tempColumn = new DataGridViewTextBoxColumn();
            tempColumn.Name = "Cod";
            tempColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code famille", "Family code", "Artikelfamilie");
            tempColumn.Width = 150;
            tempColumn.DataPropertyName = "Cod";
            // Limits typing to the database column width read from the second result set.
            tempColumn.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["FML_COD_L"]);
            tempColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            int tempColumnId = dgdFamilles.Columns.Add(tempColumn);

            foreach (ApiLangues langue in Enum.GetValues(typeof(ApiLangues)))
            {
                // A language column is built only when the first result set has a column named
                // Lib_ followed by that language name. The base query returns FML_LIB under that
                // name, so these columns appear only if the query text is changed.
                if (ds.Tables[0].Columns.Contains("Lib_" + langue.ToString()))
                {
                        tempColumn = new DataGridViewTextBoxColumn();
                        tempColumn.Name = "Lib_" + langue.ToString();
                        tempColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code famille", "Family code", "Artikelfamilie") + " " + langue.ToString();
                        tempColumn.Width = 150;
                        tempColumn.DataPropertyName = "Lib_" + langue.ToString();
                        // Each language column gets the width of its matching FML_LIB_<language>
                        // column.
                        tempColumn.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["FML_LIB_L_" + langue.ToString()]);
                        tempColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

                        int tempColumnId2 = dgdFamilles.Columns.Add(tempColumn);
                   
                }

            }

            // Ident
            dgdFamilles.Columns.Add("Ident", "Ident");
            dgdFamilles.Columns["Ident"].DataPropertyName = "Ident";
            dgdFamilles.Columns["Ident"].Visible = false;

            dgdFamilles.DefaultValuesNeeded += new DataGridViewRowEventHandler(dgdLignes_DefaultValuesNeeded);

            _Divers.FitFormToGridWidth(this, dgdFamilles);
		}

		public GridPro.DataGridViewXPro Grid
		{ get { return ( dgdFamilles ); } }

		private void dgdLignes_DefaultValuesNeeded( object sender, DataGridViewRowEventArgs e )
		{
			// A new grid row starts with the empty parent entry, which always exists in the combo
			// list.
			e.Row.Cells[ "IdentParFml" ].Value = "";
		}

		// Redim && Recentrage
		private void Form_Resize(object sender, EventArgs e)
		{
			// Calage boutons
			btnCancelPro.Left = this.Width - 285;
			// Keeps both buttons pinned to the right edge. For example, a form 500 pixels wide
			// puts Cancel at 215 and OK at 347.
			btnOKPro.Left = this.Width - 153;
		}

		/// <summary>
		/// The copy item only appends a blank row, in Added state, to the bound table. Nothing is
		/// copied from the selected row.
		/// </summary>
		private void gridPro1_NewRowNeeded(object sender, EventArgs e)
		{
			DataTable table = ( DataTable ) dgdFamilles.DataSource;
			table.Rows.Add( table.NewRow() );
		}

		/// <summary>
		/// Acts on the row of the first selected cell. The row-count check skips the grid's new-row
		/// line, which has no DataTable row behind it.
		/// </summary>
		private void buttonItemPro2_Execute(object sender, EventArgs e)
		{
			// On purge la table si on supprime une ligne existante
			DataTable table = ( DataTable ) dgdFamilles.DataSource;
			if ( dgdFamilles.SelectedCells != null )
			{
				if ( dgdFamilles.SelectedCells.Count > 0 )
				{
					if ( dgdFamilles.SelectedCells[0].RowIndex < table.Rows.Count )
					{
						string todelete = "";
						// A row added in this session and never saved has an empty Ident, so it is
						// simply dropped with nothing queued for deletion.
						if (table.Rows[dgdFamilles.SelectedCells[0].RowIndex]["Ident"] != System.DBNull.Value)
							todelete = table.Rows[dgdFamilles.SelectedCells[0].RowIndex]["Ident"].ToString();
						// donnée existante en base => Suppression différée
						if (todelete != "")
							DeletedList.Add(todelete);
						// sinon Suppression directe car pas encore sauvegardée
						table.Rows.Remove(table.Rows[dgdFamilles.SelectedCells[0].RowIndex]); 
					}
				}
			}
		}

		/// <summary>
		/// True when there is work to save: at least one pending delete, or any row in Added or
		/// Modified state. Returns false after a completed save, while OK is disabled, or when
		/// nothing is bound.
		/// </summary>
		private bool CanWeContinue()
		{
			if ( closealreadydone || ! btnOKPro.Enabled )
				return false;
			if ( dgdFamilles.DataSource == null )
				return false;
			if ( DeletedList.Count > 0 )
				return true;
			DataTable table = ( DataTable ) dgdFamilles.DataSource;
			foreach ( DataRow row in table.Rows )
			   if ( ( row.RowState == DataRowState.Added ) || ( row.RowState == DataRowState.Modified ) )
					return true;
			return false;
		}

		private void buttonItemPro3_Execute(object sender, EventArgs e)
		{
			Close();
		}

		private void btnOKPro_Execute(object sender, EventArgs e)
		{
			// With no pending changes, OK just closes the form.
			if ( ! CanWeContinue() )
			{
				Close();
				return;
			}

			DataTable table = ( DataTable ) dgdFamilles.DataSource;

			MercatorApi.MercatorSqlConnection mysqlconnection = new MercatorApi.MercatorSqlConnection( Globals.RepDataValue, true );
			// If no connection is available, the method returns and the form stays open with the
			// edits kept.
			if ( mysqlconnection.Connection == null )
				return;
			using ( SqlTransaction tr = mysqlconnection.Connection.BeginTransaction() )
			{
				// Suppression des lignes supprimées
				using ( SqlCommand mycommand = new SqlCommand( "DELETE FROM T_FAMILLE WHERE FML_IDENT=@Ident", mysqlconnection.Connection, tr ) )
				{
					foreach ( string todelete in DeletedList )
					{
						// One command is reused for all deletes. Parameters.Clear after each
						// execution stops @Ident from being added twice.
						mycommand.Parameters.Add( "@Ident", SqlDbType.Char, 10 ).Value = todelete;
						// Set before each execution, so the text names the key of the statement
						// about to run.
						Api.ZstoperrorString2 = _Divers.Iif_langue( Globals.Langue, "Impossible de détruire la ligne dont la clef de base est : ", "Can't delete the line whose base key is: ", "F&A" ) + todelete;
						if ( ! Api.SqlExec( mycommand ) ) 
						{
							// On any failure, the whole transaction is rolled back and the method
							// returns. DeletedList and the table are left as they are, so the user
							// can retry.
							Api.SafeRollback( tr );
							mysqlconnection.Connection.Close();
							mysqlconnection.Connection.Dispose();
							return;
						}
						mycommand.Parameters.Clear();
					}
				}

				// Mise à jour des lignes modifiées ou insertion de nouvelles lignes 
                StringBuilder sb = new StringBuilder("IF NOT EXISTS(SELECT 1 FROM T_FAMILLE WHERE FML_IDENT=@Ident) INSERT INTO T_FAMILLE(FML_IDENT,FML_COD,FML_IDENTPARFML) VALUES(@Ident,@Cod,@IdentParFml) ELSE UPDATE T_FAMILLE SET FML_COD=@Cod,FML_IDENTPARFML=@IdentParFml WHERE FML_IDENT=@Ident");
                // For each language column present, FML_LIB_<language> is spliced in just before
                // FML_IDENTPARFML in the SET clause, the column list and the VALUES list. For
                // languages A then B, SET becomes
                // FML_COD=@Cod,FML_LIB_A=@LibA,FML_LIB_B=@LibB,FML_IDENTPARFML=@IdentParFml.
                foreach (ApiLangues langue in Enum.GetValues(typeof(ApiLangues)))
                {
                    if (table.Columns.Contains("Lib_" + langue.ToString()))
                    {
                        sb.Replace(",FML_IDENTPARFML=@IdentParFml", ",FML_LIB_" + langue.ToString() + "=@Lib" + langue.ToString() + ",FML_IDENTPARFML=@IdentParFml");
                        sb.Replace(",FML_IDENTPARFML)", ",FML_LIB_" + langue.ToString() + ",FML_IDENTPARFML)");
                        sb.Replace(",@IdentParFml)", ",@Lib" + langue.ToString() + ",@IdentParFml)");
                    }
                }

                using ( SqlCommand mycommand = new SqlCommand( sb.ToString() , mysqlconnection.Connection, tr ) )
                {
                    // Applies only to the upsert command. The delete command keeps its default
                    // timeout.
                    mycommand.CommandTimeout = Globals.SqlTimeoutSeconds;

                    foreach (DataRow row in table.Rows)
                    {
                        // Rows whose Cod is null or blank are never written, and no error is shown
                        // for them.
                        if (row["Cod"] != System.DBNull.Value)
                        {
                            if (row["Cod"].ToString().Trim() != "")
                            {
                                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                                {
                                    // The generated key is written back into the row, so the
                                    // parameter on the next line uses that same value.
                                    if (row["Ident"] == System.DBNull.Value || row["Ident"].ToString() == "")
                                        row["Ident"] = Api.Ident();
                                    mycommand.Parameters.Add("@Ident", SqlDbType.Char, 10).Value = (row["Ident"] == System.DBNull.Value || row["Ident"].ToString() == "" ? Api.Ident() : row["Ident"].ToString());

                                    mycommand.Parameters.Add("@Cod", SqlDbType.Char).Value = row["Cod"];
                                    mycommand.Parameters.Add("@IdentParFml", SqlDbType.Char).Value = row["IdentParFml"];
                                    foreach (ApiLangues langue in Enum.GetValues(typeof(ApiLangues)))
                                    {
                                        if (table.Columns.Contains("Lib_" + langue.ToString()))
                                        {
                                            // A null label is sent as an empty string.
                                            mycommand.Parameters.Add("@Lib" + langue.ToString(), SqlDbType.Char).Value = (row[("Lib_" + langue.ToString())]==System.DBNull.Value?"":row["Lib_" + langue.ToString()].ToString());
                                        }
                                    }
                                    // on demande au customizer s'il a des parametres SQL additionnels a passer
                                    if (CustomizerClass != null && CustomizerClass is RennoRio.ICustomizers.ISqlCommandUpdater)
                                    {
                                        ICustomizers.ISqlCommandUpdater CustomizerClassObject = (ICustomizers.ISqlCommandUpdater)CustomizerClass;
                                        // Runs after the standard parameters are added, so the
                                        // customizer can add to or change them before execution.
                                        CustomizerClassObject.SqlCommandUpdate(mycommand, this);
                                    }
                                    Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Impossible d'ajouter ou de modifier la ligne de label : ", "Can't add or change the line whose text is: ", "F&A") + row["Cod"].ToString();
                                    if (!Api.SqlExec(mycommand))
                                    {
                                        Api.SafeRollback(tr);
                                        mysqlconnection.Connection.Close();
                                        mysqlconnection.Connection.Dispose();
                                        return;
                                    }
                                    // Cleared before the next row, which adds the same parameter
                                    // names again.
                                    mycommand.Parameters.Clear();
                                }
                            }

                        }
                    }
                }

                // Commit happens only after every delete and every upsert has succeeded.
                tr.Commit();
                mysqlconnection.Connection.Close();
                mysqlconnection.Connection.Dispose();

                if ( Globals.TunnelInstance != null )
                {
                    string thestring = "dbo.LoadDesignFiche";
                    // Runs only when a tunnel instance exists, and only after the commit.
                    Globals.TunnelInstance.DoCmd( thestring, true );
                }

                // Must be set before Close, so that Form_Closing finds no pending changes and does
                // not prompt.
                closealreadydone = true;

                Close();
            }
		}

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			// Any close with pending changes, including the Cancel button, asks yes/no using
			// message number 8. Answering no cancels the close.
			if ( CanWeContinue() )
				if ( ! Dialogs.AnswerYesNo( MercatorApi.Api.Iif_langue( Globals.Langue, 8 ) ) )
					e.Cancel = true;
		}

		private void FormParamFamilles_Load( object sender, EventArgs e )
		{
			// Gives the customizer the fully built form once it loads.
			if ( CustomizerClass != null && CustomizerClass is RennoRio.ICustomizers.IFormLoadCustomizer )
			{
				RennoRio.ICustomizers.IFormLoadCustomizer CustomizerClassObject = ( RennoRio.ICustomizers.IFormLoadCustomizer ) CustomizerClass;
				CustomizerClassObject.FormLoadCustomize( this );
			}
		}

		private void FormParamFamilles_Closed( object sender, FormClosedEventArgs e )
		{
			if ( CustomizerClass != null )
			{
				if ( CustomizerClass is RennoRio.ICustomizers.IFormClosedCustomizer )
				{
					RennoRio.ICustomizers.IFormClosedCustomizer CustomizerClassObject = ( RennoRio.ICustomizers.IFormClosedCustomizer ) CustomizerClass;
					CustomizerClassObject.FormClosedCustomize( this );
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamFamillesForm));
            this.barre_bouton = new RennoRio.BoutonsPro.BleuPro();
            this.btnOKPro = new RennoRio.BoutonsPro.ButtonXPro();
            this.btnCancelPro = new RennoRio.BoutonsPro.ButtonXPro();
            this.btnExportGrid = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonItemRemove = new RennoRio.BoutonsPro.ButtonItemPro();
            this.buttonItemCopy = new RennoRio.BoutonsPro.ButtonItemPro();
            this.dgdFamilles = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.barre_bouton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgdFamilles)).BeginInit();
            this.SuspendLayout();
            // 
            // barre_bouton
            // 
            this.barre_bouton.Controls.Add(this.btnOKPro);
            this.barre_bouton.Controls.Add(this.btnCancelPro);
            this.barre_bouton.Controls.Add(this.btnExportGrid);
            this.barre_bouton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barre_bouton.Location = new System.Drawing.Point(0, 316);
            this.barre_bouton.MaximumSize = new System.Drawing.Size(0, 0);
            this.barre_bouton.MinimumSize = new System.Drawing.Size(0, 0);
            this.barre_bouton.Name = "barre_bouton";
            this.barre_bouton.PrefUserName = null;
            this.barre_bouton.Size = new System.Drawing.Size(467, 58);
            this.barre_bouton.TabIndex = 1;
            // 
            // btnOKPro
            // 
            this.btnOKPro.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOKPro.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOKPro.Image = global::Dialogs2.Resources2.saveclose32;
            this.btnOKPro.Location = new System.Drawing.Point(334, 5);
            this.btnOKPro.Name = "btnOKPro";
            this.btnOKPro.Size = new System.Drawing.Size(120, 48);
            this.btnOKPro.SubItemsExpandWidth = 16;
            this.btnOKPro.TabIndex = 4;
            this.btnOKPro.Text = "&OK <font color=\"#6666FF\"size=\"-2\"><b>[F1]</b></font>";
            this.btnOKPro.TextE = "&OK [F1]";
            this.btnOKPro.TextN = "&OK <font color=\"#6666FF\"size=\"-2\"><b>[F1]</b></font>";
            this.btnOKPro.Click += new System.EventHandler(this.btnOKPro_Execute);
            // 
            // btnCancelPro
            // 
            this.btnCancelPro.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancelPro.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelPro.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancelPro.Image = global::Dialogs2.Resources2.cancelclose32;
            this.btnCancelPro.Location = new System.Drawing.Point(200, 5);
            this.btnCancelPro.Name = "btnCancelPro";
            this.btnCancelPro.Size = new System.Drawing.Size(120, 48);
            this.btnCancelPro.SubItemsExpandWidth = 16;
            this.btnCancelPro.TabIndex = 3;
            this.btnCancelPro.Text = "&Annuler <font color=\"#6666FF\"size=\"-2\"><b></b></font>";
            this.btnCancelPro.TextE = "&Cancel ";
            this.btnCancelPro.TextN = "&Annuler <font color=\"#6666FF\"size=\"-2\"><b></b></font>";
            this.btnCancelPro.Click += new System.EventHandler(this.buttonItemPro3_Execute);
            // 
            // btnExportGrid
            // 
            this.btnExportGrid.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnExportGrid.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExportGrid.Image = global::Dialogs2.Resources2.wrem32;
            this.btnExportGrid.Location = new System.Drawing.Point(12, 5);
            this.btnExportGrid.Name = "btnExportGrid";
            this.btnExportGrid.Size = new System.Drawing.Size(120, 48);
            this.btnExportGrid.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemRemove,
            this.buttonItemCopy});
            this.btnExportGrid.SubItemsExpandWidth = 16;
            this.btnExportGrid.TabIndex = 1;
            this.btnExportGrid.Text = "&Actions";
            this.btnExportGrid.TextE = "&Actions";
            this.btnExportGrid.TextN = "&Actions";
            // 
            // buttonItemRemove
            // 
            this.buttonItemRemove.GlobalItem = false;
            this.buttonItemRemove.Image = global::Dialogs2.Resources2.wrem16;
            this.buttonItemRemove.Image32 = global::Dialogs2.Resources2.wrem32;
            this.buttonItemRemove.Name = "buttonItemRemove";
            this.buttonItemRemove.Text = "&Actions";
            this.buttonItemRemove.TextE = "&Actions";
            this.buttonItemRemove.TextN = "&Actions";
            this.buttonItemRemove.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.buttonItemPro2_Execute);
            // 
            // buttonItemCopy
            // 
            this.buttonItemCopy.GlobalItem = false;
            this.buttonItemCopy.Image = global::Dialogs2.Resources2.wadd16;
            this.buttonItemCopy.Image32 = global::Dialogs2.Resources2.wadd32;
            this.buttonItemCopy.Name = "buttonItemCopy";
            this.buttonItemCopy.Text = "&Copier";
            this.buttonItemCopy.TextE = "&Actions";
            this.buttonItemCopy.TextN = "&Actions";
            this.buttonItemCopy.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.gridPro1_NewRowNeeded);
            // 
            // dgdFamilles
            // 
            this.dgdFamilles.AllowFilter = false;
            this.dgdFamilles.AllowUserToAddRows = false;
            this.dgdFamilles.AllowUserToDeleteRows = false;
            this.dgdFamilles.AllowUserToOrderColumns = true;
            this.dgdFamilles.AutoEnterPressedIgnoredColumns = null;
            this.dgdFamilles.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgdFamilles.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgdFamilles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgdFamilles.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgdFamilles.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgdFamilles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgdFamilles.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.dgdFamilles.Location = new System.Drawing.Point(0, 0);
            this.dgdFamilles.MultiSelect = false;
            this.dgdFamilles.Name = "dgdFamilles";
            this.dgdFamilles.PrefUserName = null;
            this.dgdFamilles.Size = new System.Drawing.Size(467, 316);
            this.dgdFamilles.TabIndex = 0;
            // 
            // ParamFamillesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(467, 374);
            this.Controls.Add(this.dgdFamilles);
            this.Controls.Add(this.barre_bouton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamFamillesForm";
            this.Text = "Artikelfamilie";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormParamFamilles_Closed);
            this.Load += new System.EventHandler(this.FormParamFamilles_Load);
            this.Resize += new System.EventHandler(this.Form_Resize);
            this.barre_bouton.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgdFamilles)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Forwards to Form.Close, so closes from outside raise Form_Closing and get the same
		/// unsaved-changes prompt.
		/// </summary>
		void RennoRio.Interfaces.IExternalForm.Close()
		{
			this.Close();
		}
		string RennoRio.Interfaces.IExternalForm.Name
		{
			get { return ( this.Name ); }
			set { this.Name = value; }
		}



	}
}

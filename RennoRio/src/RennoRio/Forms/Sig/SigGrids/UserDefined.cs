/*
 * Runs a user-written SQL query for the current record and shows its rows in a grid that can also
 * be edited and used to filter records. FillWithData binds each keyword column from
 * PreFillWithData as an @NAME parameter, lets BeforeFillWithData handlers change the parameters or
 * query, and binds the result. When TableToUpdate has ID, RI_RECORD and NU_<module> columns and
 * the form is a SigForm, it also unlocks the columns tagged #NAME# in the query and creates the
 * GridButtons panel. Write saves the grid by deleting the record's rows in TableToUpdate and
 * inserting every grid row again, inside the caller's transaction. IsModified, Write and Filtrable
 * depend on that panel, on the header's visibility switch and on _lastIdFilled, which
 * NewRecordSupport updates. FilterPrepare and Filter reuse the same grid to collect criteria and
 * turn them into a subquery, with the static CreateColumn and BuildFilterClause helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using Dialogs2;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using MercatorApi;

namespace RennoRio.Forms.Sig.SigGrids
{
	// Classe pour la grille "user_defined_sigpage" qui permet de faire de la saisie libre de données dans des tables utilisateurs tout en gérant les mots-clefs de la fiche

	[ToolboxItem(false)]
	public partial class UserDefined : MovableGrid, IMovableGridWithNewRecordSupport, IMovableControlReadOnlyReadOnlyOri
	{
		public UserDefined()
		{
		}
		public GridHeaderText Header => HeaderControl;
		/// <summary>
		/// Stays null until FillWithData creates a header. A header whose getVisibility() returns
		/// false makes FillWithData, IsModified and Write treat the grid as switched off.
		/// </summary>
		internal GridHeaderText HeaderControl;

		/// <summary>
		/// Creates the header if needed, then loads the data and builds every column read-only.
		/// Only the #NAME#-tagged columns are unlocked, and only when the target table has the
		/// three key columns.
		/// </summary>
		public override void FillWithData()
		{
			// Header handling only runs from this version number on; below it the grid always goes
			// straight to loading data.
			if (Globals.VersionNumber >= 850)
			{
				// With Always visibility and no Text, no header is created, and later calls reach
				// this branch again without creating one.
				if (Visibility == GridVisibilityEnum.Always && HeaderControl == null)
				{
					// En mode aperçu, on crée un en-tête texte uniquement s'il est renseigné dans l'onglet (développement)
					if (!string.IsNullOrEmpty(Text))
					{
						HeaderControl = new GridHeaderText(this);
						HeaderControl.Dock = DockStyle.Top;
						Controls.Add(HeaderControl);
						OnHeaderCreated();
					}
				}

				else if (Visibility != GridVisibilityEnum.Always && HeaderControl == null)
				{
					// En mode édition, on met obligatoirement un bandeau avec le switch de visibilité
					HeaderControl = new GridHeaderVisibilitySwitch(this);
					HeaderControl.Dock = DockStyle.Top;
					Controls.Add(HeaderControl);
					OnHeaderCreated();

					// A manually hidden grid gets its switch header but no data, so the query is
					// not run until the switch is turned on.
					if (Visibility == GridVisibilityEnum.ManualHidden)
						return;

				}
				else if (HeaderControl != null)
				{
					// On later calls, a switched-off header stops the reload, and the grid keeps
					// whatever DataSource it already had.
					if (HeaderControl.getVisibility() == false)
					{ 
						return;
					}
				} 
			}

			// Its columns are the record's keywords and its first row holds their values; Rows[0]
			// is read below, so a row must be present.
			var Temp = PreFillWithData();  // Exécution du code PreFillWithData

			// Without a query nothing is bound, and the button panel is not created.
			if (SqlQuery == "")
				return;

			var listSp = new List<MercatorSqlParam>();
			// On reconstitue la liste des mots-clefs

			foreach (DataColumn colname in Temp.Columns) // Tous les mots-clefs
			{
				// The match ignores case, and every keyword found is bound as @NAME in upper case.
				// String keywords are bound as Char; other types are passed without an explicit
				// SqlDbType.
				if (SqlQuery.ToUpper().Contains("@" + colname.ColumnName.ToUpper()))
					// Si jamais le mot-clef est présent dans la requête
					listSp.Add(colname.DataType == typeof (string)
									? new MercatorSqlParam("@" + colname.ColumnName.ToUpper(), Temp.Rows[0][colname], SqlDbType.Char)
									: new MercatorSqlParam("@" + colname.ColumnName.ToUpper(), Temp.Rows[0][colname]));
			}

			// Déclenchement de l'événement BeforeFillWithData s'il a été implémenté
			// Pour récupérer/écraser la liste de MercatorSqlParam
			if (BeforeFillWithData != null)
			{
				// ListSqlParams returns this same list object, so handlers can add, remove or edit
				// parameters in place. Any new ReqSql replaces SqlQuery, and that new text is also
				// used later for the #NAME# tags in Write and Filter.
				var bUfw = new BeforeFillWithDataEventArgs(listSp, SqlQuery);
				BeforeFillWithData(this, bUfw);
				// Dans le cas où on a changé la requête avec le code client pour lui donner une autre valeur
				// issue d'un code client plus complexe
				SqlQuery = bUfw.ReqSql;
			}

			// The query text goes in as the last argument of the stored procedure; the argument
			// before it depends on DateMdyFlag.
			DataSet ds = Api.Zselect(Globals.RepDataValue, "[dbo].[z_sqlQueryForGrids] " + Api.Iif(Globals.DateMdyFlag, "'hors_sig3'", "''") + ", " + SqlQuery, listSp, true);

			// With no result the grid keeps its previous DataSource and no buttons are created.
			if (ds == null || ds.Tables.Count < 1) return;
			Api.TrimEndDataTable(ds.Tables[0], true);

			_grid.BlockCtrlArrows = true;
			_grid.AllowRupture = false;
			// Automatic column generation is off, so the grid has only the columns built by the
			// CreateColumn loop below.
			_grid.AutoGenerateColumns = false;
			_grid.DataSource = ds.Tables[0];


			foreach (DataColumn colname in ds.Tables[0].Columns)
			// En mode grille on ajoute uniquement des entêtes de colonnes basiques, sans format, donc on met PalCnm à vide
			{
				DataGridViewColumn t = CreateColumn(_grid, colname, "");
				_grid.Columns[colname.ColumnName].ReadOnly = true;
			}

			// Gestion des tables utilisateurs qui se mettent à jour elles-mêmes
			if (TableToUpdate != "")
				{
					// Editing needs these three columns, because Write inserts them and deletes by
					// NU_<module>.
					if (Api.ZfieldsExist(TableToUpdate, "ID", "RI_RECORD", "NU_" + Form.Smodule))
					{
						if (Form is SigForm)
						{	
							_grid.ReadOnly = false;

							// If this control is ReadOnly, every column stays locked from the loop
							// above even though the grid itself is editable.
							if (!ReadOnly)
							{
								foreach (DataGridViewColumn dgvc in _grid.Columns)
									// La colonne n'est modifiable que si elle est balisée dans la requête
									dgvc.ReadOnly = ReadOnly ||
													SqlQuery.ToUpper().IndexOf("#" + dgvc.Name.ToUpper() + "#") == -1;
									// si dans la query on a pas #Sic# alors la colonne Sic est non modifiable
							}

							// Key columns stay in the table so Write can insert them, but they are
							// hidden from the user.
							_grid.Columns["ID"].Visible = false;
							_grid.Columns["RI_RECORD"].Visible = false;
							_grid.Columns["NU_" + Form.Smodule].Visible = false;

							// The panel is created once and reused on later fills. New rows are
							// seeded with NU_<module> set to the record id from the "<first letter
							// of module>_id" column, for example "C_id" for a module starting with
							// C.
							if (buttons == null)
							{
								var thisForm = (SigForm) Form;
								var dico = new Dictionary<string, object>();
								dico.Add("NU_" + Form.Smodule, thisForm.DataSourceRow[thisForm.Sig.Module.ToString().Substring(0, 1) + "_id"]);
								buttons = new GridButtons(thisForm, this, "user_defined_sigpage", dico); 
								buttons.Dock = DockStyle.Bottom;
								Controls.Add(buttons); 
								OnAssociatedPanelCreated(buttons); 
							}
						}

					}
				}
			OnAfterColumnsCreated();
		}

		/// <summary>
		/// Reports a change only for the record that was filled or renumbered last, only when the
		/// button panel exists and only when the header is not switched off.
		/// </summary>
		public override bool IsModified
		{
			get
			{
				// The id column name is built from the first letter of Smodule; for "CLI" it reads
				// Rows[0]["C_id"].
				if (_lastIdFilled == null || _lastIdFilled != Form.DataSource.Rows[0][Form.Smodule.Substring(0, 1) + "_id"].ToString()) 
					return false;

				if (buttons == null) // Si aucun droit d'écriture
				{
					return false;
				}

				if (HeaderControl != null && HeaderControl.getVisibility() == false)
				{	// Header visibilty switch... 
					return false;
				}
				return GetIsModified();
			}
		}

		/// <summary>
		/// Runs on the caller's connection and transaction and returns false at the first failed
		/// statement, leaving rollback to the caller. The cases with nothing to write return true.
		/// </summary>
		public override bool Write(SqlConnection connection, SqlTransaction transaction)
		{
			if (!IsModified) return true;

			if (TableToUpdate == "")
				return true;  // Cas où l'on est en lecture seule sur cette table

			if (HeaderControl != null && HeaderControl.getVisibility() == false)
				return true;	// Bandeau masqué : rien à écrire
			var thisForm = (SigForm) Form;
			var dt = (DataTable) _grid.DataSource;
			// Every stored row of the record is removed first. Rows deleted in the grid therefore
			// disappear, and the rows that remain are inserted again with new numbers.
			using (var cmd = new SqlCommand("DELETE FROM [" + TableToUpdate + "] WHERE NU_" + Form.Smodule + " = @id"))
			{
				cmd.Connection = connection;
				cmd.Transaction = transaction;
				cmd.Parameters.AddWithValue("@id", Form.DataSource.Rows[0][Form.Smodule.Substring(0, 1) + "_id"]);

				if (!Api.SqlExec(cmd)) return false;
			}


			// Ce qui n'est pas un mot clef est forcément une colonne ajoutée par le développeur

			var mcb = new[] { "ID", "RI_RECORD", "NU_"+ Form.Smodule};
			// Sequence number written into NU_RECORD, counting from 1 in the table's row order.
			int cpt = 1;
			string queryFields = "";

			// Only columns tagged #NAME# in the query and the three key columns are inserted. For
			// ID, RI_RECORD, NU_CLI and a tagged QTY this builds ",@ID,@RI_RECORD,@NU_CLI,@QTY".
			foreach (DataColumn colname in dt.Columns)
			{
				if (SqlQuery.ToUpper().IndexOf("#" + colname.ColumnName.ToUpper()+ "#") > -1 || // pour ceux qui ont un alias #PostalCodeFrom#
				    Api.StringArrayContains(mcb, colname.ColumnName.ToUpper())) // ou pour les colonnes qui sont en dur (pas en param sql)
				{
					    queryFields = queryFields + ",@" + colname.ColumnName;
				}
			}
			queryFields = queryFields.Substring(1, queryFields.Length - 1);
			// Continuing the example: INSERT INTO [T] (ID,RI_RECORD,NU_CLI,QTY)
			// VALUES(@ID,@RI_RECORD,@NU_CLI,@QTY). NU_RECORD is not a key column here, so its
			// value is stored only if the query tags #NU_RECORD#.
			string InsQuery = "INSERT INTO [" + TableToUpdate + "] (" +
			                  queryFields.Replace("@", "") + ") VALUES(" + queryFields + ")";

			var rows = InsQuery;
			Api.DataTableForSql(dt);
			foreach (DataRow row in dt.Rows)
			{
				// Each row is stamped with the current record id, taken from the same source as
				// the button panel's seed value.
				row["NU_" + Form.Smodule] = thisForm.DataSourceRow[thisForm.Sig.Module.ToString().Substring(0, 1) + "_id"];
				row["NU_RECORD"] = cpt++;

				// A new command is built for each row from the same INSERT text, with parameters
				// bound from that row's values.
				using (var cmd = new SqlCommand(rows))
				{
					cmd.Connection = connection;
					cmd.Transaction = transaction;

					foreach (DataColumn colname in dt.Columns)
					{
						if (SqlQuery.ToUpper().Contains("#" + colname.ColumnName.ToUpper() + "#") || // ceux avec alias, sic#, prix#from etc
						    Api.StringArrayContains(mcb, colname.ColumnName.ToUpper())) // colonnes codées en dur
						{
							// Strings are bound as Char, the same way FillWithData binds keyword
							// parameters.
							if (colname.DataType == typeof (string))
							{
								cmd.Parameters.AddWithValue("@" + colname.ColumnName, row[colname]).SqlDbType = SqlDbType.Char;
							}
							else
							{
								cmd.Parameters.AddWithValue("@" + colname.ColumnName, row[colname]);
							}
						}
					}
					if (!Api.SqlExec(cmd)) return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Filtering is offered only when FillWithData set up an editable table with its button
		/// panel.
		/// </summary>
		public override bool Filtrable => buttons != null;

		/// <summary>
		/// Turns the grid into a blank criteria form: it loads the columns if needed, removes all
		/// rows and unlocks the #NAME#-tagged columns whatever ReadOnly is.
		/// </summary>
		public override void FilterPrepare()
		{ 
			if (_grid.DataSource == null)
				FillWithData();

			// Still null after filling, for example with an empty query, so there is no grid to
			// type criteria into.
			if (_grid.DataSource == null)
				return;

			DataTable dt = (DataTable) _grid.DataSource;
			if (dt.Rows.Count > 0)
				dt.Clear();
			// Marks the emptied table as unchanged, so the cleared rows are not left as pending
			// edits.
			dt.AcceptChanges();

			_grid.ReadOnly = false;

			foreach (DataGridViewColumn dgvc in _grid.Columns)
				dgvc.ReadOnly = SqlQuery.ToUpper().IndexOf("#" + dgvc.Name.ToUpper() + "#") == -1;
		}


		/// <summary>
		/// Each criteria row becomes a group of conditions joined by AND, and the groups are joined
		/// by OR. An empty string means no filter.
		/// </summary>
		public override string Filter()
		{
			if (_grid.DataSource == null) 
				return "";

			string queryText = "";
			var dt = (DataTable) _grid.DataSource;

			foreach (DataRow dr in dt.Rows)
			{
				var queryCriterias = new StringBuilder();
				foreach (DataColumn dc in dt.Columns)
				{
					// exclure les champs de contrôle
					if 	(dc.ColumnName.ToUpper().StartsWith("TMP_"))
						continue;

					if 	(dc.ColumnName.ToUpper() == "CD_S_CREATE_DATE")
						continue;

					if (dc.ColumnName.ToUpper() == "ID")
						continue;

					if (dc.ColumnName.ToUpper() == "RI_RECORD")
						continue;

					if (dc.ColumnName.ToUpper() == "NU_" + Form.Smodule)
						continue;

					// ne pas prendre en compte les colonnes de la base de donnés pour lesquelles aucun mot clé spécial n'est implémenté dans la query
					if (!(SqlQuery.ToUpper().IndexOf("#" + dc.ColumnName.ToUpper() + "#") == -1))   
						queryCriterias.Append(BuildFilterClause(dr, dc));          
				}

				// A row with no usable value is skipped rather than producing an empty group that
				// would match everything.
				if (queryCriterias.Length == 0) 
					continue;

				// Drops the leading " AND " (five characters) that BuildFilterClause puts before
				// every condition: " AND QTY = 3 AND NAME LIKE '%x%'" becomes "QTY = 3 AND NAME
				// LIKE '%x%'".
				queryCriterias = queryCriterias.Remove(0, 5);
				queryText = queryText + (queryText == "" ? "" : " OR") + " (" + queryCriterias + ")";
			}

			// For Smodule "CLI" this gives: s_CLI.C_id IN (SELECT NU_CLI FROM [T] WHERE (QTY = 3)
			// OR (NAME LIKE '%x%')).
			if (queryText != "") 
				queryText = "s_" + Form.Smodule.ToUpper() + "." + Form.Smodule.Substring(0, 1) + "_id IN (SELECT NU_" + Form.Smodule +
					" FROM [" + TableToUpdate + "] WHERE " + queryText + ")";

			return queryText;
		}

		/// <summary>
		/// Once the record has a new id, existing rows, the IsModified check and the seed for new
		/// rows all switch to that id, so the next Write saves under it.
		/// </summary>
		public void NewRecordSupport(string newId)
		{
			if (_grid.DataSource == null || TableToUpdate == "")
				return;

			var dt = (DataTable) _grid.DataSource;
			if (!dt.Columns.Contains("NU_" + Form.Smodule))
				return;

			foreach (DataRow row in dt.Rows)
				row["NU_" + Form.Smodule] = newId;

			_lastIdFilled = newId;

			if (buttons != null)
				buttons.DicoForNewRow["NU_" + Form.Smodule] = newId;
		}

		/// <summary>
		/// Uses the DataColumn's MaxLength as the width, with no list and xtype 0, so the column
		/// type follows the data type.
		/// </summary>
		internal static DataGridViewColumn CreateColumn(DataGridViewXPro dgv, DataColumn dc, string PalCnm)
		{
			return (CreateColumn(dgv, dc, PalCnm, dc.MaxLength, null, 0));
		}

		internal static DataGridViewColumn CreateColumn(DataGridViewXPro dgv, DataColumn dc, string PalCnm, int width)
		{
			return (CreateColumn(dgv, dc, PalCnm, width, null, 0));
		}

		/// <summary>
		/// Builds a drop-down column when cols_list is given, otherwise a column chosen by data
		/// type, and returns null for other types. Name and DataPropertyName are the DataColumn
		/// name, so lookups by name such as _grid.Columns["ID"] find it.
		/// </summary>
		internal static DataGridViewColumn CreateColumn(DataGridViewXPro dgv, DataColumn dc, string PalCnm, int width,  string cols_list, int xtype)
				// xtype is the SQL column xtype: allows to add checks, 175 = Char etc.
				// cols_list is either a fixed list or a query returning the items of the list
		{
			// Cas listes déroulantes
			if (!string.IsNullOrEmpty(cols_list))
			{	
				// The first item is blank, with a value of the type used below: string for 175,
				// short for 52 and byte for 48. Other xtypes get no blank item.
				BindingList <TorlevikComboItem> bcem = new BindingList<TorlevikComboItem>();

				// We start with an empty element matching the xtype
				if (xtype == 175)
					bcem.Add(new TorlevikComboItem("", ""));
				else if (xtype == 52)
					bcem.Add(new TorlevikComboItem("", (short)0));
				else if (xtype == 48)
					bcem.Add(new TorlevikComboItem("", (byte)0));

				// Takes the text between the /FIXLIST[ and ]/FIXLIST markers; if it is empty,
				// cols_list is run as a query instead.
				string fixlist = Api.StrExtract(cols_list, "/FIXLIST[", "]/FIXLIST");

				if (fixlist != "")
				{ 
					// Plain comma list: for a numeric xtype "Red,Green" gives Red=1 and Green=2 by
					// position; otherwise each value equals its label.
					if (fixlist.IndexOf("[id]=")== -1)
					{
						short theIlist = 1;

						foreach (string fixlistitem in fixlist.Split(','))
						{
							if (Api.IsXtypeNumeric(xtype))
							{
								bcem.Add(new TorlevikComboItem(fixlistitem, theIlist));
								theIlist++;
							}
							else 
								bcem.Add(new TorlevikComboItem(fixlistitem, fixlistitem));
						}
					}
					else
					{
						// Reads the nth [id]=…[lib]= pair on each pass and stops at the first
						// missing id; the ids stay strings.
						var theIlist = 1;
						var leId = Api.StrExtract(fixlist, "[id]=", "[lib]=", theIlist);
						var leLib = Api.StrExtract(fixlist, "[lib]=", "[id]=", theIlist);
						while (leId != "")
						{
							bcem.Add(new TorlevikComboItem(leLib, leId));
							theIlist++;
							leId = Api.StrExtract(fixlist, "[id]=", "[lib]=", theIlist);
							leLib = Api.StrExtract(fixlist, "[lib]=", "[id]=", theIlist);
						}
					}
				}
				else
				{
					// Query source: column 0 supplies the label and column 1, when present, the
					// value.
					DataSet ds = Api.Zselect(Globals.RepDataValue, cols_list);
				
					if (ds != null)
					{
						Api.TrimEndDataTable(ds.Tables[0]);
						short theIlist = 1;
						foreach (DataRow dr in ds.Tables[0].Rows)
						{
							// For 48, a numeric second column is converted to byte; otherwise the
							// item is numbered by position. theIlist grows on every row, so a
							// positional value always equals the row number from 1.
							if	(xtype == 48)
							{
								if (ds.Tables[0].Columns.Count >= 2 && Api.TypeIsNumeric(ds.Tables[0].Columns[1].DataType))
								{	bcem.Add(new TorlevikComboItem(dr[0].ToString(), Convert.ToByte(dr[1])));
									theIlist++;
									continue;
								}
							}
							if	(xtype == 48)	// Cas où l'id de la colonne récupérée n'est pas une valeur numérique : on numérote les éléments
								bcem.Add(new TorlevikComboItem(dr[0].ToString(), (byte)theIlist));
							else
							{
								if (Api.IsXtypeNumeric(xtype))
								{
									if (ds.Tables[0].Columns.Count >= 2 && Api.TypeIsNumeric(ds.Tables[0].Columns[1].DataType))
									{	bcem.Add(new TorlevikComboItem(dr[0].ToString(), Convert.ToInt16(dr[1])));
										theIlist++;
										continue;
									}
								}
								if (Api.IsXtypeNumeric(xtype))
									bcem.Add(new TorlevikComboItem(dr[0].ToString(), theIlist));
								else
									if (ds.Tables[0].Columns.Count >= 2)
									bcem.Add(new TorlevikComboItem(dr[0].ToString(), dr[1].ToString()));
									else
           							bcem.Add(new TorlevikComboItem(dr[0].ToString(), dr[0].ToString()));
 							}
							theIlist++;
						}
					}
				}

				DataGridViewComboBoxExColumn col = new DataGridViewComboBoxExColumn();
				{
					col.Name = dc.ColumnName;
					col.HeaderText = Api.Proper(dc.ColumnName);
					col.DataPropertyName = dc.ColumnName;
					col.DisplayMember = "DM";

					// The value member matches the item values added above: byte for 48, string
					// for non-numeric xtypes and the VM_i member for other numeric ones.
					if (xtype == 48)
						col.ValueMember = "VM_b";
					else if (!Api.IsXtypeNumeric(xtype))
						col.ValueMember = "VM_s";
					else
						col.ValueMember = "VM_i";

					col.DataSource = bcem;
					// Width is in characters at 8 pixels each, so 20 gives 160. Zero, negative
					// (MaxLength is -1 when unset) or Int32.MaxValue widths give 100.
					col.Width = width > 0 && width < Int32.MaxValue ? width * 8 : 100;
					col.DropDownStyle = ComboBoxStyle.DropDownList;
					dgv.Columns.Add(col);
					return col;
				}
			}


			if (dc.DataType == typeof (string))
			{
				// The "gridMaj" setting equal to "1" selects the upper-case text column; any other
				// value gives a plain text column.
				if (Globals.ParamsMap["gridMaj"] == "1")
				{	DataGridViewUpperCaseTextBoxColumn col = new DataGridViewUpperCaseTextBoxColumn();
					col.Name = dc.ColumnName;
					col.HeaderText = Api.Proper(dc.ColumnName);
					col.Width = width > 0 && width < Int32.MaxValue ? width * 8 : 100;
					col.DataPropertyName = dc.ColumnName;
					int filtyp = dgv.Columns.Add(col);
					if (width > 0)
						col.MaxInputLength = width; // column.MaxLength marche pas dans la grille 
					return col;
				}
				else 
				{	DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
					col.Name = dc.ColumnName;
					col.HeaderText = Api.Proper(dc.ColumnName);
					col.Width = width > 0 && width < Int32.MaxValue ? width * 8 : 100;
					col.DataPropertyName = dc.ColumnName;
					int filtyp = dgv.Columns.Add(col);
					if (width > 0)
						col.MaxInputLength = width; // column.MaxLength marche pas dans la grille 
					return col;
				} 
			}
			if (dc.DataType == typeof (bool))
			{
				CheckBoxColumn col = new CheckBoxColumn();
				col.Name = dc.ColumnName;
				col.HeaderText = Api.Proper(dc.ColumnName);
				col.Width = 50;
				col.CheckValueChecked = true;
				col.CheckValueUnchecked = false;
				col.DataPropertyName = dc.ColumnName;
				int filtyp = dgv.Columns.Add(col);
				return col;
			}
			// The 1900-01-01 lower bound matches BuildFilterClause, which only filters on dates
			// after that day.
			if (dc.DataType == typeof (DateTime))
			{
				DataGridViewDateTimeInputColumn col = new DataGridViewDateTimeInputColumn();
				col.Name = dc.ColumnName;
				col.Format = eDateTimePickerFormat.Short; 
				col.MinDate = new DateTime( 1900, 1, 1 );
				col.HeaderText = Api.Proper(dc.ColumnName);
				col.Width = 91;
				col.DataPropertyName = dc.ColumnName;
				col.ButtonDropDown.Visible = true;
				col.AutoAdvance = true;
				col.HideDatesBeforeJan1st1900 = true;
				int filtyp = dgv.Columns.Add(col);
				return col;
			}
			// PalCnm is used as the display format for floating-point columns; FillWithData passes
			// "" here, which leaves the default format.
			if (dc.DataType == typeof (Single)
				|| dc.DataType == typeof (decimal)
				|| dc.DataType == typeof (Double))
			{
				DataGridViewDoubleTextBoxColumn col = new DataGridViewDoubleTextBoxColumn();
				col.Name = dc.ColumnName;
				col.HeaderText = Api.Proper(dc.ColumnName);
				col.Width = 100;
				col.DataPropertyName = dc.ColumnName;
				col.Increment = 0;
				if (PalCnm != "")
				{
					col.DisplayFormat = PalCnm;
				}
				int filtyp = dgv.Columns.Add(col);
				return col;
				}
			// Types not listed in any branch fall through to null.
			if (dc.DataType == typeof (Int16)
				|| dc.DataType == typeof (Int32)
				|| dc.DataType == typeof (Int64)
				|| dc.DataType == typeof (byte))
			{
				DataGridViewIntegerInputColumn col = new DataGridViewIntegerInputColumn();
				col.Name = dc.ColumnName;
				col.HeaderText = Api.Proper(dc.ColumnName);
				col.Width = 60;
				col.DataPropertyName = dc.ColumnName;
				if (PalCnm != "")
				{
					col.DisplayFormat = PalCnm;
				}
				int filtyp = dgv.Columns.Add(col);
				return col;
			}
			else
				return null;
		}

		/// <summary>
		/// Defaults to partial matching for strings.
		/// </summary>
		internal static string BuildFilterClause(DataRow dr, DataColumn dc)
		{
			return BuildFilterClause(dr, dc, false);
		}

		// Génère le critère " AND ..." correspondant à la valeur saisie dans la cellule
		internal static string BuildFilterClause(DataRow dr, DataColumn dc, bool exactMatch)
		{
			var sb = new StringBuilder();
			if (dc.DataType == typeof (string))
			{
				string value = dr[dc].ToString().Trim();
				if (exactMatch && value != "")
				{
					sb.AppendFormat(" AND {0} = '{1}'", dc.ColumnName, Api.UnquoteSql(value));
				}
				else if (value.StartsWith("*"))
				{
					string likeValue = value.Substring(1, value.Length - 1) + "%";
					sb.AppendFormat(" AND {0} LIKE '{1}'", dc.ColumnName, Api.UnquoteSql(likeValue));
				}
				else if (value.IndexOf("...") > -1)
				{
					string first = value.Substring(0, value.IndexOf("..."));
					string last = value.Substring(value.IndexOf("...") + 3, value.Length - value.IndexOf("...") - 3);
					sb.AppendFormat(" AND {0} BETWEEN '{1}' AND '{2}'", dc.ColumnName, Api.UnquoteSql(first), Api.UnquoteSql(last));
				}
				else if (value != "")
				{
					string likeValue = "%" + value + "%";
					sb.AppendFormat(" AND {0} LIKE '{1}'", dc.ColumnName, Api.UnquoteSql(likeValue));
				}
			}
			else if (dc.DataType == typeof (bool))
			{
				// Only a checked box adds a condition, so an unchecked box means no criterion
				// rather than = 0.
				if (Convert.ToBoolean(dr[dc]))
					sb.AppendFormat(" AND {0} = 1", dc.ColumnName);
			}
			else if (dc.DataType == typeof (DateTime))
			{
				DateTime date = Convert.ToDateTime(dr[dc]);
				if (date > new DateTime(1900, 1, 1))
					sb.AppendFormat(" AND {0} = {1}", dc.ColumnName, Api.DateTimeSqlString(date));
			}
			else if (dc.DataType == typeof (Double)
				|| dc.DataType == typeof (decimal)
				|| dc.DataType == typeof (Single))
			{
				// Zero means no criterion. The invariant culture writes 2.5 as '2.5' whatever the
				// user's locale is.
				double number = Convert.ToDouble(dr[dc]);
				if (number != 0)
					sb.AppendFormat(" AND {0} = '{1}'", dc.ColumnName, number.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			else if (dc.DataType == typeof (Int16)
				|| dc.DataType == typeof (Int32)
				|| dc.DataType == typeof (Int64))
			{
				// Zero means no criterion, so a filter for exactly 0 cannot be entered.
				int number = Convert.ToInt32(dr[dc]);
				if (number != 0)
					sb.AppendFormat(" AND {0} = {1}", dc.ColumnName, number);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Raised in FillWithData after the keyword parameters are built and before the query runs.
		/// </summary>
		public event BeforeFillWithDataEventHandler BeforeFillWithData;
        // Permet de récupérer la liste de MercatorSqlParam juste avant d'exécuter le SqlQuery avec les paramètres sigpages
		public class BeforeFillWithDataEventArgs : EventArgs
		{
			/// <summary>
			/// The same list instance that FillWithData passes to the query, so changes made by
			/// handlers are used directly.
			/// </summary>
			private List<MercatorSqlParam> _listSqlParams;

			private string _reqSql;

			public BeforeFillWithDataEventArgs(List<MercatorSqlParam> listSqlParams, string reqSql)
			{
				_listSqlParams = listSqlParams;
				_reqSql = reqSql;
			}


			public List<MercatorSqlParam> ListSqlParams { get { return _listSqlParams; } }

            /// <summary>
            /// Settable so that handlers can replace the query; FillWithData copies this value back
            /// into SqlQuery.
            /// </summary>
            public string ReqSql { get { return _reqSql; } set { _reqSql = value; } }

		}

		public delegate void BeforeFillWithDataEventHandler(object sender, BeforeFillWithDataEventArgs e);
	}
}

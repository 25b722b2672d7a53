/*
 * Loads into a tree a folder hierarchy stored in SQL rows for the path given to BasePath, and
 * offers column sorting, icon-size choice, read-only mode and saving. The BasePath setter runs one
 * query, turns each directory row into a node placed under its nearest ancestor and attaches each
 * file row to the last directory seen, then marks the root node as virtual and reapplies the
 * active sort. Every change of path raises BasePathChanged after deleting the local temp files
 * listed in SelectedPaths. Write checks IsModified first and saves through SaveToDatabase, either
 * in its own transaction or in one the caller supplies.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Collections;
using System.Collections.Generic;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.AdvTree;
using MercatorApi;
using System.Data.SqlClient;

using System.Data.SqlTypes;
using System.ComponentModel;
using Dialogs2;

namespace RennoRio._BaseClasses
{
	/// <summary>
	/// Contrôle permettant d'affocher des arborescences de fichier stockés en base SQL
	/// </summary>
	public partial class SqlFileView : System.Windows.Forms.UserControl, IPieceFolderView
	{
		#region Propriétés / évènements
		public string BasePath
		{
			get { return basePath; }
			set
			{
				// In design mode the value is only stored, with no query and no event.
				if (Globals.DesignModeFlag)
				{
					basePath = value;
					return;
				}
				// The reload is skipped only when the new value equals the current path with a
				// trailing separator added.
				if (Api.AddBS(basePath) != value)
				{
					// An empty path clears the tree, disables the control and still raises
					// BasePathChanged.
					if (String.IsNullOrEmpty(value))
					{
						this.FileTree.Nodes.Clear();
						this.FileTree.HasChanges = false;
						basePath = value;
						this.Enabled = false;
						this.OnBasePathChanged();
					}
					else
					{
						value = Api.AddBS(value);
						if (!Api.IsPathForSqlFileView(value))
							throw new ApplicationException("Path incorrect");

						// True when the path starts with SqlMainFileChar followed by the Standard
						// root name; this also shows the hidden column and picks the richer query
						// and node constructor.
						IsLoading = value.StartsWith(Api.SqlMainFileChar + Api.SqlFilePathRoots.Standard.ToString());
						HiddenColumn.Visible = IsLoading;
	
						// récupérer la liste des fichiers
 						string sql;
						if (IsLoading)
							sql = "select 1 to_sort,post_i_son,post_vue_sql,post_donnees " +
								   "from cu_poste";
						else
							sql = "select 0";

						// This clause is added only when the InstallMainInBase parameter is "1"
						// and noFilter is false, and hasFilterWarning records that it was applied.
						if (Globals.ParamsMap.ContainsKey("InstallMainInBase") && (string)Globals.ParamsMap["InstallMainInBase"] == "1" && !noFilter)
						{
							sql += " or (p_livrable = 1 and p_valide = 1 and (post_i_son = '*' or post_i_son like @servName + '%'))";
							hasFilterWarning = true;
						}

						if (noFilter)
							sql += " and p_hide = 0";
						else if (filesMasks != null && filesMasks.Length > 0)
						{
							// Each mask becomes one literal in a union list; for masks "a" and "b"
							// this gives " and vue_sql in (select 'a' union select 'b')" once the
							// trailing " union select " is cut off.
							sql += " and vue_sql in (select ";
							foreach (string path in filesMasks)
								sql += string.Format("'{0}' union select ", Api.UnquoteSql(path.Replace("\\", Api.SqlMainFileChar.ToString()).Replace("/", "//")));
							sql = sql.Substring(0, sql.Length - " union select ".Length) + ")";
						}
						
						sql += ") select * from tmp order by to_sort,vue_sql";

						// The second result set is requested only while the combo box is unbound,
						// so a second table means first load and the size handler is subscribed
						// only once.
						if (comboBoxPieces.DataSource == null)
							sql += string.Format(";select vue_mode from cu_NomenclatureFichier where login = '{0}'", Api.UnquoteSql(Globals.UserIdValue));

						MercatorSqlParam param = new MercatorSqlParam("@path", (object) value, SqlDbType.VarChar);
						DataSet ds = Api.Zselect(Globals.RepDataValue, sql, param);
						
						// A failed query leaves the tree and basePath as they were.
						if (ds == null)
							return;
							
						Api.TrimEndDataSet(ds, false, true);

						if (ds.Tables.Count == 2)
						{
							// Configurer la combobox affichant les tailles d'icones
							List<TorlevikComboItem> lst = new List<TorlevikComboItem>();
							lst.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Petites icônes", "Small icones", "Piccole icone"), (short) 1));
							lst.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Grosses icônes", "Large icones", "Grande icone"), (short) 2));												
							this.comboBoxPieces.DisplayMember = "DisplayMember";
							this.comboBoxPieces.ValueMember = "ValueMember";
							this.comboBoxPieces.DataSource = lst;
							if (ds.Tables[1].Rows.Count > 0)
							{
								this.comboBoxPieces.SelectedValue = Convert.ToInt16(ds.Tables[1].Rows[0]["vue_mode"]);
								if (Convert.ToInt16(ds.Tables[1].Rows[0]["vue_mode"]) == 2)
									FileTree.IconSize2 = IconSize.Large;
							}
							else
								this.comboBoxPieces.SelectedValue = (short)1;

							this.comboBoxPieces.SelectedValueChanged+=new EventHandler(OnIconSizeChanged);
						}

						// With no rows, a single row holding only the path is added; its null
						// fichier makes it a directory, so the root node always exists.
						if (ds.Tables[0].Rows.Count == 0)
						{
							DataRow row = ds.Tables[0].NewRow();
							row["vue_sql"] = value;
							ds.Tables[0].Rows.Add(row);
						}
							
						/* Remplissage de l'arbre */
						SqlFileNode lastNode = null;
						this.FileTree.BeginUpdate();
						this.FileTree.Nodes.Clear();
						this.FileTree.HasChanges = false;
						string authorRequest = null;

						
						foreach (DataRow row in ds.Tables[0].Rows)
						{
							string vue_sql = row["vue_sql"].ToString();
							if (row["fichier"] == DBNull.Value) // Répertoire
							{
								// A directory row whose path repeats the previous directory's path
								// is not added as a node; it triggers an update of cu_Fichier for
								// that id instead, with Api.IsWeb forced to true and then
								// restored.
								if (row["vue_sql"].ToString() == authorRequest)
								{
									bool dbWasWeb = MercatorApi.Api.IsWeb;
									MercatorApi.Api.IsWeb = true;
									using (SqlCommand cmd = new SqlCommand("UPDATE cu_Fichier set p_soumis = tf_utilGlobal_gUtiId() FROM tf_pathToIds(@path)"))
									{
										cmd.Parameters.AddWithValue("@path", row["id"]).SqlDbType = SqlDbType.UniqueIdentifier;
										bool ok = MercatorApi.Api.SqlExec(Globals.RepDataValue, cmd);
									}
									MercatorApi.Api.IsWeb = dbWasWeb;
								}
								else // Répertoire normal
								{
									authorRequest = row["vue_sql"].ToString();
									SqlFileNode node = new SqlFileNode(row["id"] == DBNull.Value ? null : row["id"].ToString(), vue_sql);	
							
									// Rows come ordered by to_sort then vue_sql, so a folder's
									// parent has already been created and lies on the chain above
									// lastNode.
									SqlFileNode foundParent = FindParentNode(vue_sql, lastNode);
									if (foundParent != null)
										foundParent.Nodes.Add(node);
									else
										FileTree.Nodes.Add(node);

									lastNode = node;
								}
							}
							else // Fichier
							{
								string fich_nom = row["fichier"].ToString();
								SqlFileNode sqlnm;
								if (IsLoading)
									sqlnm = new SqlFileNode(row["id"].ToString(), vue_sql, fich_nom, Convert.ToInt64(row["p_taille"]), Convert.ToDateTime(row["p_modif"]),
										row["STANDARD_FILE_ASSEMB_VERSION"] == DBNull.Value ? null : new Version(row["STANDARD_FILE_ASSEMB_VERSION"].ToString()),
										(string)null);
								else 
									sqlnm = new SqlFileNode(row["id"].ToString(), vue_sql, fich_nom, Convert.ToInt64(row["p_taille"]), Convert.ToDateTime(row["p_modif"]), (string)null);
									
								// A file row goes under the most recent directory node, so its
								// directory row must come before it in the ordering.
								lastNode.Nodes.Add(sqlnm);
							}
						}
						this.Enabled = true;

						/* Afficher le premier groupe qui ne peut pas être supprimé */
						FileTree.Nodes[0].Expand();
						// The root node cannot be renamed and always shows the localized "My
						// files" label, whatever its stored path.
						FileTree.Nodes[0].Cells[0].Editable = false;
						FileTree.Nodes[0].Cells[0].Text = _Divers.Iif_langue(Globals.Langue, "Mes fichiers", "My files", "Mes fichiers");
						if (hideContextMenu)
							FileTree.Nodes[0].ContextMenu = null;

						SqlFileNode sqlNode = (SqlFileNode) FileTree.Nodes[0];
						sqlNode.IsVirtual = true;
						sqlNode.Image = FileTree.IconSize2 == IconSize.Small ? sqlNode.LargeIcon : sqlNode.SmallIcon;

						// Only a descending name sort, or any date or size sort, is reapplied
						// after loading, and only when MercatorVersion is at least 860.
						if (Globals.MercatorVersion >= 860)
						{
							if (NameColumn.SortDirection == eSortDirection.Descending)
								SortNodes(FileTree.Nodes[0].Nodes, new NameComparer(true));
							else if (DateColumn.SortDirection != eSortDirection.None)
								SortNodes(FileTree.Nodes[0].Nodes, new SqlFileModifComparer(DateColumn.SortDirection == eSortDirection.Descending));
							else if (SizeColumn.SortDirection != eSortDirection.None)
								SortNodes(FileTree.Nodes[0].Nodes, new SizeComparer(SizeColumn.SortDirection == eSortDirection.Descending));
						}

						FileTree.EndUpdate();
						// basePath is assigned only after the tree is built; an invalid path
						// throws before this, so the previous value is kept.
						basePath = value;
						this.OnBasePathChanged();
					}
				}


			}

		}

		public event EventHandler BasePathChanged
		{
			add { basePathHandlers += value; }
			remove { basePathHandlers -= value; }
		}

		/// <summary>
		/// Temp files are removed before listeners run, so handlers see an empty SelectedPaths.
		/// </summary>
		private void OnBasePathChanged()
		{
			this.DeleteTempFiles();
			if (basePathHandlers != null)
				basePathHandlers(this, new EventArgs());
		}

		/// <summary>
		/// Deletes each listed path that exists on disk, ignores delete failures, then empties the
		/// list.
		/// </summary>
		private void DeleteTempFiles()
		{
			if (SelectedPaths.Count != 0)
			{
				string s;
				foreach (string ss in SelectedPaths)
				{
					s = ss;
					if (File.Exists(s))
					{
						try
						{
							File.Delete(s);
						}
						catch { }
					}
				}
				SelectedPaths.Clear();
			}
		}

		/// <summary>
		/// Autoriser ou non la modification des fichiers
		/// </summary>
		public bool ReadOnly
		{
			// Derived from CellEdit, so setting CellEdit elsewhere changes ReadOnly too.
			get { return !this.FileTree.CellEdit; }
			set
			{
				this.FileTree.CellEdit = !value;
				this.FileTree.AllowDrop = !value;	
				this.FileTree.DragDropEnabled = !value;
				this.ActionButton.Enabled = !value;
				this.AddButton.Visible = !value; 
			}
		}

		/// <summary>
		///  Retourne vrai si l'arbre ou un fichier est marqué comme étant modifié
		/// </summary>
		public bool IsModified
		{
			get
			{
                // True when the tree structure changed or any file node has a modified local copy;
                // folders are only walked into.
                if (this.FileTree.HasChanges)
					return true;
				bool flag = false;
				HasModifiedNodes(ref flag, this.FileTree.Nodes);
				return flag;
			}
		}

		/// <summary>
		/// Parcours toutes les lignes et passent à vrai le flag dès qu'un fichier est modifié
		/// </summary>
		private void HasModifiedNodes(ref bool flag, NodeCollection col)
		{
			foreach (Node node in col)
			{
				if (node is SqlFileNode)
				{
					SqlFileNode nnn = (SqlFileNode)node;
					if (!nnn.IsFolder)
						if (nnn.IsLocalCopyModified)
						{
							flag = true;
							return;
						}
					// Child collections are searched recursively, and once the flag is true it
					// never goes back to false.
					HasModifiedNodes(ref flag, nnn.Nodes);
				}
			}
		}

		/// <summary>
		/// Stores the chosen mode for the current login in cu_NomenclatureFichier, then applies it:
		/// 2 gives large icons, any other value small.
		/// </summary>
		private void OnIconSizeChanged(object sender, EventArgs e)
		{
			using (SqlCommand cmd = new SqlCommand("update cu_NomenclatureFichier set vue_mode = @mode where login = @login"))
			{
				cmd.Parameters.AddWithValue("@login", Globals.UserIdValue).SqlDbType = System.Data.SqlDbType.Char;
				SqlParameter param = cmd.Parameters.AddWithValue("@mode", comboBoxPieces.SelectedValue);
				bool ok = MercatorApi.Api.SqlExec(Globals.RepDataValue, cmd);
			}

			if (Convert.ToInt16(comboBoxPieces.SelectedValue) == 2)
				FileTree.IconSize2 = IconSize.Large;
			else
				FileTree.IconSize2 = IconSize.Small;

		}

		/// <summary>
		/// Retourne le premier noeud parent dont le chemin est le début du chemin donné
		/// </summary>
		/// <param name="path">Chemin</param>
		/// <param name="seqParentNode">Noeud père</param>
		private SqlFileNode FindParentNode(string path, SqlFileNode seqParentNode)
		{
			// Walks up from the last created node and returns the first ancestor whose FilePath2
			// is a prefix of the path; with lastNode "A\B\" and path "A\C\", B fails, A matches,
			// so the new folder becomes A's sibling of B; null means the node goes at top level.
			while (seqParentNode != null)
			{
				if (path.StartsWith(seqParentNode.FilePath2))
					return seqParentNode;
				seqParentNode = (SqlFileNode)seqParentNode.Parent;
			}
			return null;
		}

		/// <summary>
		/// Each click toggles the name sort between ascending and descending and clears the date
		/// and size sorts, so only one column is active; the next two handlers do the same for
		/// their own column.
		/// </summary>
		private void OnNameSortClicked(object sender, EventArgs e)
		{
			if (NameColumn.SortDirection != eSortDirection.Ascending)
				NameColumn.SortDirection = eSortDirection.Ascending;
			else
				NameColumn.SortDirection = eSortDirection.Descending;
			
			DateColumn.SortDirection = eSortDirection.None;
			SizeColumn.SortDirection = eSortDirection.None;
			
			if (FileTree.Nodes.Count > 0)
				SortNodes(FileTree.Nodes[0].Nodes, new NameComparer(NameColumn.SortDirection == eSortDirection.Descending));
		}

		private void OnModifiedSortClicked(object sender, EventArgs e)
		{
			if (DateColumn.SortDirection != eSortDirection.Ascending)
				DateColumn.SortDirection = eSortDirection.Ascending;
			else
				DateColumn.SortDirection = eSortDirection.Descending;

			NameColumn.SortDirection = eSortDirection.None;
			SizeColumn.SortDirection = eSortDirection.None;

			if (FileTree.Nodes.Count > 0)
				SortNodes(FileTree.Nodes[0].Nodes, new SqlFileModifComparer(DateColumn.SortDirection == eSortDirection.Descending));
		}

		private void OnVersionSortClicked(object sender, EventArgs e)
		{
			if (SizeColumn.SortDirection != eSortDirection.Ascending)
				SizeColumn.SortDirection = eSortDirection.Ascending;
			else
				SizeColumn.SortDirection = eSortDirection.Descending;
			
			NameColumn.SortDirection = eSortDirection.None;
			DateColumn.SortDirection = eSortDirection.None;
			
			if (FileTree.Nodes.Count > 0)
				SortNodes(FileTree.Nodes[0].Nodes, new SizeComparer(SizeColumn.SortDirection == eSortDirection.Descending));
		}
		
		/// <summary>
		/// Méthode de tri récursif
		/// </summary>
		/// <param name="nodes"> Noeuds à trier</param>
		/// <param name="comparer">Comparateur</param>
		private void SortNodes(NodeCollection nodes, System.Collections.IComparer comparer)
		{
			nodes.Sort(comparer);
		
			foreach (SqlFileNode n in nodes)
			{
				if (n.IsDirectory)
					// appel de la méthode de récursivité
					SortNodes(n.Nodes, comparer);
			}
		}
		
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
		
			if (NameColumn != null)
			{
				if (IconColumn != null && DateColumn != null)
				{
					// Gives the name column the width left after the fixed columns and a 42-pixel
					// margin: width 600 with icon 24, date 120, size 80 gives 334, minus 62 more
					// if a 60-wide hidden column is visible, never below 20.
					int size = this.Width
						- IconColumn.Width.Absolute 
						- DateColumn.Width.Absolute
						- SizeColumn.Width.Absolute
						- 42
						- (HiddenColumn.Visible ? HiddenColumn.Width.Absolute + 2 : 0);
						
					NameColumn.Width.Absolute = Api.Max(size, 20);					
				}
			}
		}
		#endregion

		#region Méthodes publiques
		/// <summary>
		/// Ecrire les arbres dans Sql
		/// </summary>
		public bool Write()
		{
			// Nothing modified means nothing to write, which counts as success.
			if (!IsModified)
				return true;
			using (MercatorSqlConnection cnx = new MercatorSqlConnection(Globals.RepDataValue, true))
			{
				if (cnx.Connection == null)
					return false;

				// The transaction is committed only when SaveToDatabase succeeds and rolled back
				// otherwise; it is disposed in every case.
				SqlTransaction trans = cnx.Connection.BeginTransaction();
				try
				{
					bool ok = SaveToDatabase(cnx.Connection, trans, true);
					if (!ok)
					{
						Api.SafeRollback(trans);
						return false;
					}
					else
					{
						trans.Commit();
						return true;
					}
				}
				finally
				{
					if (trans != null)
						trans.Dispose();
				}
			}
		}
		
		/// <summary>
		/// The caller owns the connection and transaction and must commit or roll back; this
		/// overload passes false to SaveToDatabase and skips the IsModified check.
		/// </summary>
		public bool Write(SqlConnection connection, SqlTransaction transac)
		{
			return SaveToDatabase(connection, transac, false);
		}		
		#endregion
	}//class
}//ns

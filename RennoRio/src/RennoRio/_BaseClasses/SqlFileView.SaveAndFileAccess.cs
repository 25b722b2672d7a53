/*
 * Saves the control's file tree to SQL Server inside a caller-supplied transaction, and also looks
 * up and imports files in that same tree. SaveToDatabase runs a first command, flattens the tree
 * into an in-memory DataTable through the recursive CollectNodeRows, bulk-copies that table, and
 * then runs a second command with the base path and a flag. Only after all of these succeed does
 * it write cached write times and ids back onto the nodes and clear the tree's change flag.
 * GetFileNames and GetFile walk the tree from its first root node, one backslash-separated folder
 * at a time, through FindNode. Importing scans into a fresh temporary folder and adds each
 * resulting file as a new node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevComponents.AdvTree;
using MercatorApi;
using Dialogs2;

namespace RennoRio._BaseClasses
{
	public partial class SqlFileView : UserControl, IPieceFolderView
	{
		/// <summary>
		/// Returns true without touching the database when nothing is modified, unless empty forces
		/// the full write. Each failing step returns false at once; this method never commits or
		/// rolls back tran, so that is left to the caller.
		/// </summary>
		bool SaveToDatabase(SqlConnection sqlCon, SqlTransaction tran, bool empty)
		{
			if (!empty && !IsModified)
			{
				return true;
			}

			// The first command runs before any rows are built, and if it fails nothing else is
			// done.
			string cmd = StringPool.GetString(1807641);
			using (SqlCommand sqlCom = new SqlCommand(cmd, sqlCon, tran))
			{
				if (!Api.SqlExec(sqlCom))
				{
					return false;
				}
			}

			/*write the datatable*/
			DataColumn Col1, Col3, Col4, Col5, Col6, Col7, Col9, Col10;
			// The first column holds the SqlFileNode itself so rows can be mapped back to nodes
			// after the save. It gets no bulk-copy mapping, so it never reaches the server. Column
			// order must match the argument order of every Rows.Add call in CollectNodeRows.
			DataTable data = new DataTable(StringPool.GetString(1808203));
			Col1 = data.Columns.Add(StringPool.GetString(1808234), typeof(SqlFileNode));
			Col3 = data.Columns.Add(StringPool.GetString(33219), typeof(Guid));
			Col4 = data.Columns.Add(StringPool.GetString(1806638), typeof(string));
			Col5 = data.Columns.Add(StringPool.GetString(1806655), typeof(string));
			Col6 = data.Columns.Add(StringPool.GetString(1808243), typeof(byte[]));
			Col7 = data.Columns.Add(StringPool.GetString(115245), typeof(DateTime));
			Col9 = data.Columns.Add(StringPool.GetString(1806754), typeof(string));
			Col10 = data.Columns.Add(StringPool.GetString(1808266), typeof(bool));

			// Holds the new write time of each file whose newer local copy is uploaded. These are
			// applied to the nodes only after the final command succeeds, so a failed save leaves
			// their CachedWriteTime unchanged.
			Dictionary<SqlFileNode, DateTime> dicoSqlFileNodeLastUpdated = new Dictionary<SqlFileNode, DateTime>();
			// A false here means CollectNodeRows has already shown a message; the partly filled
			// table is simply dropped.
			if (!CollectNodeRows(FileTree.Nodes, basePath, data, dicoSqlFileNodeLastUpdated))
			{
				return false;
			}

			// The bulk copy joins tran, so its rows commit or roll back together with the
			// surrounding commands. Its timeout is three times the global command timeout.
			using (SqlBulkCopy sbc = new SqlBulkCopy(sqlCon, SqlBulkCopyOptions.Default, tran))
			{
				sbc.DestinationTableName = StringPool.GetString(1808277);
				sbc.BulkCopyTimeout = Globals.TimeOutSqlCommands * 3;

				// Mapping by name sends only the seven listed columns, so the destination table
				// must have columns with these exact names.
				SqlBulkCopyColumnMapping Col3Mapping = sbc.ColumnMappings.Add(StringPool.GetString(33219), StringPool.GetString(33219));
				SqlBulkCopyColumnMapping Col4Mapping = sbc.ColumnMappings.Add(StringPool.GetString(1806638), StringPool.GetString(1806638));
				sbc.ColumnMappings.Add(StringPool.GetString(1806655), StringPool.GetString(1806655));
				SqlBulkCopyColumnMapping Col6Mapping = sbc.ColumnMappings.Add(StringPool.GetString(1808243), StringPool.GetString(1808243));
				SqlBulkCopyColumnMapping Col7Mapping = sbc.ColumnMappings.Add(StringPool.GetString(115245), StringPool.GetString(115245));
				SqlBulkCopyColumnMapping Col9Mapping = sbc.ColumnMappings.Add(StringPool.GetString(1806754), StringPool.GetString(1806754));
				sbc.ColumnMappings.Add(StringPool.GetString(1808266), StringPool.GetString(1808266));

				// Both handlers append the inner exception's message when there is one, and return
				// false before any node is updated.
				try
				{
					sbc.WriteToServer(data.CreateDataReader());
				}
				catch (SqlException ex)
				{
					Dialogs.Stop(StringPool.GetString(537624) + ex.Message + (ex.InnerException != null ? StringPool.GetString(5503) + ex.InnerException.Message : ""));
					return false;
				}
				catch (Exception ex)
				{
					Dialogs.Stop(StringPool.GetString(537679) + ex.Message + (ex.InnerException != null ? StringPool.GetString(5503) + ex.InnerException.Message : ""));
					return false;
				}
			}

			/*update the info*/
			using (
				SqlCommand sqlCom =
					new SqlCommand(string.Format(StringPool.GetString(1808310), Globals.DatabaseNameValue), sqlCon, tran))
			{
				// The path is sent as VarChar rather than the NVarChar that AddWithValue infers
				// for a string.
				sqlCom.Parameters.AddWithValue(StringPool.GetString(1808423), basePath).SqlDbType = SqlDbType.VarChar;
				SqlParameter param = sqlCom.Parameters.AddWithValue(StringPool.GetString(1808444), hasFilterWarning);
				if (!Api.SqlExec(sqlCom))
				{
					return false;
				}

				// Reached only after the final command succeeded, so nodes and database stay in
				// step.
				foreach (KeyValuePair<SqlFileNode, DateTime> kvp in dicoSqlFileNodeLastUpdated)
				{
					kvp.Key.CachedWriteTime = kvp.Value;
				}

				// Nodes without a FileId were written with their Name as id and true in the last
				// column. Setting FileId to Name makes the next save write false in that column
				// for them.
				foreach (DataRow dr in data.Rows)
				{
					SqlFileNode sfn = (SqlFileNode) dr[StringPool.GetString(1808234)];
					if (sfn.FileId == null)
					{
						sfn.FileId = sfn.Name;
					}
				}

				FileTree.HasChanges = false;
				return true;
			}
		}

		/// <summary>
		/// Depth-first walk that adds one row per node, each parent before its children. The
		/// basePath parameter shadows the field and carries the folder path down the recursion. On
		/// the first failure it shows a message and returns false, leaving rows already added in
		/// the table.
		/// </summary>
		bool CollectNodeRows(NodeCollection nodes, string basePath, DataTable data, Dictionary<SqlFileNode, DateTime> dicoSqlFileNodeLastUpdated)
		{
			foreach (SqlFileNode sfni in nodes)
			{
				// if rootfolder
				if (sfni == FileTree.Nodes[0])
				{
					// The root row always uses the field this.basePath rather than the parameter.
					// Root and folder rows leave the name, content, date and version columns null.
					string basePathRoot = this.basePath;
					DataRow var = data.Rows.Add(sfni, (sfni.FileId != null) ? sfni.FileId : sfni.Name, basePathRoot, null, null, null, null, sfni.FileId == null);
					if (!CollectNodeRows(sfni.Nodes, basePathRoot, data, dicoSqlFileNodeLastUpdated))
					{
						return false;
					}
				}
				// if folder
				else if (sfni.IsFolder)
				{
					// The folder's text is appended to Api.AddBS(basePath), followed by the pooled
					// suffix, and the result becomes the basePath for this folder's children.
					string virtualBasePath = Api.AddBS(basePath) + sfni.Text + StringPool.GetString(24849);
					DataRow var = data.Rows.Add(sfni, (sfni.FileId != null) ? sfni.FileId : sfni.Name, virtualBasePath, null, null, null, null, sfni.FileId == null);
					if (!CollectNodeRows(sfni.Nodes, virtualBasePath, data, dicoSqlFileNodeLastUpdated))
					{
						return false;
					}
				}
				// else, if not rootFolder nor folder
				else if (sfni.LocalCopyPath != null)
				{
					try
					{
						// A node whose local copy has vanished aborts the whole save, not just
						// this file.
						if (!File.Exists(sfni.LocalCopyPath))
						{
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(5122), StringPool.GetString(5155), StringPool.GetString(5202)
								) + StringPool.GetString(5243) + sfni.LocalCopyPath + StringPool.GetString(268));
							return false;
						}

						// A local copy not flagged IsDownloaded2 is always sent in full, with the
						// node's stored date and version.
						if (!sfni.IsDownloaded2)
						{
							DataRow var = data.Rows.Add(sfni, (sfni.FileId != null) ? sfni.FileId : sfni.Name, basePath, sfni.Text, File.ReadAllBytes(sfni.LocalCopyPath), sfni.ModifiedDate, sfni.fileVersion, sfni.FileId == null);
						}
						else
						{
							FileInfo fileInfo = new FileInfo(sfni.LocalCopyPath);
							// A copy flagged IsDownloaded2 is re-sent only when the file on disk
							// is newer than CachedWriteTime and the user answers yes. A no still
							// writes the row, but without content. The question is asked once per
							// such file, in the middle of the save.
							if (fileInfo.LastWriteTime > sfni.CachedWriteTime
								&& Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1808479), StringPool.GetString(1808683), StringPool.GetString(1808885)), sfni.Text)))
							{
								Version version = null;
								// The version is read from the file only while IsLoading and only
								// if the file has a version string; otherwise null goes into the
								// row.
								if (IsLoading)
								{
									FileVersionInfo FileVersion = FileVersionInfo.GetVersionInfo(sfni.LocalCopyPath);
									if (!String.IsNullOrEmpty(FileVersion.FileVersion))
									{
										version = new Version(FileVersion.FileMajorPart, FileVersion.FileMinorPart, FileVersion.FileBuildPart, FileVersion.FilePrivatePart);
									}
								}

								DataRow var = data.Rows.Add(sfni, (sfni.FileId != null) ? sfni.FileId : sfni.Name, basePath, sfni.Text, File.ReadAllBytes(sfni.LocalCopyPath), fileInfo.LastWriteTime, version, sfni.FileId == null);
								dicoSqlFileNodeLastUpdated.Add(sfni, fileInfo.LastWriteTime);
							}
							else
							{
								// Unchanged or declined file: its metadata is written with no
								// content.
								DataRow var = data.Rows.Add(sfni, (sfni.FileId != null) ? sfni.FileId : sfni.Name, basePath, sfni.Text, null, sfni.ModifiedDate, sfni.fileVersion, sfni.FileId == null);
							}
						}
					}
					catch (Exception ex)
					{
						// Any exception while reading the file or its version info is reported
						// with the path and stops the walk.
						string str = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1809113), StringPool.GetString(1809174), StringPool.GetString(1809247)
							) + StringPool.GetString(5243) + sfni.LocalCopyPath + StringPool.GetString(1809324) + ex.Message;
						Dialogs.Stop(str);
						return false;
					}
				}
				else
				{
					// A file node with no local copy only has its metadata written.
					DataRow var = data.Rows.Add(sfni, (sfni.FileId != null) ? sfni.FileId : sfni.Name, basePath, sfni.Text, null, sfni.ModifiedDate, sfni.fileVersion, sfni.FileId == null);
				}
			}

			return true;
		}

		/// <summary>
		/// When called off the UI thread with a main form available, the change is queued through
		/// BeginInvoke, so BasePath may still hold the old value when this returns. With no main
		/// form, it is set directly on the calling thread.
		/// </summary>
		public void SetCurrentFolder(string currentFolder)
		{
			if (ComInteropSharedThead.Tools.ThreadMainForm != null && InvokeRequired)
			{
				ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(new FolderChangedHandler(SetBasePath), currentFolder);
			}
			else
			{
				SetBasePath(currentFolder);
			}
		}

		void SetBasePath(string currentFolder)
		{
			BasePath = currentFolder;
		}

		void OnImportClicked(object sender, EventArgs e)
		{
			// An empty tree has no root to import into, so nothing happens.
			if (FileTree.Nodes.Count == 0) return;

			// Each import gets its own temporary folder named by a new id.
			string tmpFolder = Api.TmpDirectory() + Api.NewId();
			try
			{
				Directory.CreateDirectory(tmpFolder);
			}
			catch (Exception ex)
			{
				string str = StringPool.GetString(1809335) + tmpFolder + StringPool.GetString(5496) + ex.Message + (ex.InnerException != null ? StringPool.GetString(5503) + ex.InnerException.Message : "");
				Dialogs.Stop(str);
				return;
			}

			// Uses the selected node if it is a folder; a selected file or no selection falls back
			// to the root.
			SqlFileNode currentFolder = (SqlFileNode) FileTree.Nodes[0];
			if (FileTree.SelectedNode != null)
			{
				if (((SqlFileNode) FileTree.SelectedNode).IsFolder)
				{
					currentFolder = (SqlFileNode) FileTree.SelectedNode;
				}
			}

			// The dialog result is ignored: whatever files the folder holds afterwards are
			// imported, so a cancel that leaves no files adds nothing.
			using (ScanToFileForm form = new ScanToFileForm(tmpFolder))
			{
				DialogResult dialogResult = form.ShowDialog(Globals.ScreenWindow);
			}

			foreach (string folder in Api.GetFiles(tmpFolder))
			{
				FileInfo fileInfo = new FileInfo(folder);
				long length = (long) Math.Round((double) (fileInfo.Length/1024), 0);
				// Each file becomes a new node with a null id, so the next save sends it as a new
				// row. HasChanges marks the tree for that save.
				SqlFileNode node = new SqlFileNode(
					null,
					"",
					Api.JustFName(folder),
					length,
					fileInfo.LastWriteTime,
					folder);
				currentFolder.Nodes.Add(node);
				FileTree.HasChanges = true;
			}
		}

		/// <summary>
		/// The path is kept in a local, then BasePath is cleared and set again, forcing a reload
		/// even though the value is unchanged.
		/// </summary>
		public void UpdateContent()
		{
			string basePath = this.basePath;
			BasePath = null;
			BasePath = basePath;
		}

		void OnRefreshRequested(object sender, EventArgs e)
		{
			UpdateContent();
		}

		/// <summary>
		/// Compares Text case-insensitively through ToUpper, only among direct children whose
		/// IsFolder equals folderRequired. The first match wins, and null means none was found, so
		/// a file and a folder with the same name are told apart.
		/// </summary>
		SqlFileNode FindNode(NodeCollection nodes, string folderName, bool folderRequired)
		{
			foreach (SqlFileNode sfni in nodes)
			{
				if (sfni.IsFolder == folderRequired)
				{
					if (sfni.Text.ToUpper() == folderName.ToUpper())
					{
						return sfni;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// For "A\B" it walks root, then A, then B, and returns B's direct file names without
		/// subfolders. A blank path lists the root's files, and any missing folder gives an empty
		/// array.
		/// </summary>
		public string[] GetFileNames(string fullPathInSqlFileView)
		{
			SqlFileNode sfn = (SqlFileNode) FileTree.Nodes[0];

			if (fullPathInSqlFileView.Trim() != "")
			{
				string[] folderHierarchy = fullPathInSqlFileView.Split('\\');
				foreach (string folder in folderHierarchy)
				{
					sfn = FindNode(sfn.Nodes, folder, true);
					if (sfn == null)
					{
						return new string[0];
					}
				}
			}

			List<string> fileNames = new List<string>();
			foreach (SqlFileNode sfni in sfn.Nodes)
			{
				if (!sfni.IsFolder)
				{
					fileNames.Add(sfni.Text);
				}
			}

			return fileNames.ToArray();
		}

		public string GetFile(string fileFullPathInSqlFileView)
		{
			string folderFullPathInSqlFileView = Api.JustPath(fileFullPathInSqlFileView);
			// Trailing suffix is cut by one character so that splitting does not yield an empty
			// last segment.
			if (folderFullPathInSqlFileView.EndsWith(StringPool.GetString(24849)))
			{
				folderFullPathInSqlFileView = folderFullPathInSqlFileView.Substring(0, folderFullPathInSqlFileView.Length - 1);
			}

			SqlFileNode sfn = (SqlFileNode) FileTree.Nodes[0];

			if (folderFullPathInSqlFileView.Trim() != "")
			{
				string[] folderHierarchy = folderFullPathInSqlFileView.Split('\\');
				foreach (string folder in folderHierarchy)
				{
					sfn = FindNode(sfn.Nodes, folder, true);
					if (sfn == null)
					{
						return null;
					}
				}
			}

			SqlFileNode selectedNode = FindNode(sfn.Nodes, Api.JustFName(fileFullPathInSqlFileView), false);
			if (selectedNode == null)
			{
				return null;
			}

			// Description holds the file content returned. If it is not loaded yet, the node
			// downloads it first, and a failed download returns null, just as a missing folder or
			// file does.
			if (selectedNode.Description == null)
			{
				if (!selectedNode.Download(true))
				{
					return null;
				}
			}

			return selectedNode.Description;
		}

		/// <summary>
		/// Accessors forward to a private delegate field, which the internal method below invokes.
		/// </summary>
		public event FileNodeDoubleClickedEventHandler FileNodeDoubleClicked
		{
			add
			{
				fileNodeDoubleClicked += value;
			}
			remove
			{
				fileNodeDoubleClicked -= value;
			}
		}

		internal void OnFileNodeDoubleClicked(FileNodeDoubleClickedEventArgs e)
		{
			// Raised synchronously on the caller's thread, and only when at least one handler is
			// attached.
			if (fileNodeDoubleClicked != null) fileNodeDoubleClicked(this, e);
		}

		public event FileNodeMouseDownEventHandler FileNodeMouseDown
		{
			add
			{
				fileNodeMouseDown += value;
			}
			remove
			{
				fileNodeMouseDown -= value;
			}
		}

		internal void OnFileNodeMouseDown(FileNodeMouseDownEventArgs e)
		{
			// Same pattern as the double-click event: no subscribers means no call.
			if (fileNodeMouseDown != null) fileNodeMouseDown(this, e);
		}
	}
}

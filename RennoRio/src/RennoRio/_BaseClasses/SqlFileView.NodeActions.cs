/*
 * Provides the menu and keyboard actions of the nodes in a file tree whose file contents are
 * stored in a database: importing, removing, opening, running jobs, copying, saving and showing
 * file properties. Most actions need a local copy first, so they check LocalCopyPath and otherwise
 * call Download(true). Download reads the file bytes by FileId, either at once or through a
 * background worker, and ExtractTempFile writes them to a temporary folder for the node, then sets
 * LocalCopyPath, CachedWriteTime and IsDownloaded2. Removals and moves set the tree's HasChanges,
 * and Dispose deletes the downloaded copy. Interop structs, an icon size enum and delegates are
 * declared as well.
 */
#region Using directives

using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

using MercatorApi;
using MercatorController;
using RennoRio.Forms.Other;
using RennoRio.Wait;
using DevComponents.AdvTree;
using Dialogs2;

#endregion

namespace RennoRio._BaseClasses
{  
	public partial class SqlFileView : System.Windows.Forms.UserControl, IPieceFolderView
	{
		#region nodes

		public partial class SqlFileNode : Node
		{
			private void ImportFile(object sender, EventArgs e)
			{
				string sFile = Dialogs.GetFile(StringPool.GetString(1471250), "", Globals.RepData, false, Globals.Langue, Globals.MercatorVersion, "");
				if (!string.IsNullOrEmpty(sFile))
				{
					// Wraps the chosen path in a one-element array so the tree's multi-file import
					// can add it under this node.
					bool xOK = ((SqlFileTree)TreeControl).AddFilesToNode(new string[1]
					{
						sFile
					}, this);
				}
			}

			private void ConfirmRemove(object sender, EventArgs e)
			{
				if (TreeControl.SelectedNodes != null)
				{
					// With several nodes selected the whole selection is removed after one batch
					// confirmation; otherwise only this node is removed.
					if (TreeControl.SelectedNodes.Count > 1)
					{
						ConfirmRemoveSelected();
						return;
					}
				}
				if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Supprimer cette référence de fichier ?", "Remove this file reference ?", "Dieser Dateiverweis löschen ?")))
				{
					((SqlFileTree)TreeControl).HasChanges = true;
					Remove();
				}
			}

			private void DownloadToVirtualUi(object sender, EventArgs e)
			{
				// The short-circuit downloads only when there is no local copy yet, and
				// forceInMainThread makes the copy exist before VirtualUI is called.
				if (LocalCopyPath != null || Download(true))
				{
					if (Globals.VirtualUI != null)
					{
						Globals.VirtualUI.DownloadFile(this.LocalCopyPath, this.DisplayName);
					}
				}
			}

			internal void OpenFile(object sender, EventArgs e)
			{
				if (!IsFolder)
				{
					if (DisplayName != null)
					{
						// Job files ending in ".mqb.htm" open in the jobs editor instead of the
						// associated application, but only when a jobs instance exists.
						if (DisplayName.EndsWith(".mqb.htm") && Globals.MainJobsInstance != null)
						{
							// Looks up the job name by FileId with trailing spaces trimmed, and
							// falls back to DisplayName when the result is empty.
							string sJobName = xFunctions.xLookUpString(StringPool.GetString(1810613), StringPool.GetString(4610), FileId, StringPool.GetString(803157)).TrimEnd();
							if (sJobName == "")
							{
								sJobName = DisplayName;
							}
							// The third argument is true unless FilePath2 starts with the
							// JobsForJobQueueProcessus root name.
							Globals.MainJobsInstance.ShowJobsEditorForm(FilePath2 + sJobName, false, !FilePath2.StartsWith("" + Api.SqlFilePathRoots.JobsForJobQueueProcessus.ToString()));
							return;
						}
					}
					if (LocalCopyPath == null)
					{
						if (!Download(true))
						{
							return;
						}
					}
					if (File.Exists(LocalCopyPath))
					{
						Process xProcess = Process.Start(LocalCopyPath);
					}
				}
			}

			private void RunSqlJobs(object sender, EventArgs e)
			{
				SqlFileViewForm frm = (SqlFileViewForm) TreeControl.FindForm();
				// Jobs run only after the hosting form's ConfirmClose returns true.
				if (frm.ConfirmClose())
				{
					Globals.MainJobsInstance.RunJobs(FilePath2 + DisplayName, 2, true);
				}
			}

			private void ShowProperties(object sender, EventArgs e)
			{
				if (LocalCopyPath == null)
				{
					if (!Download(true))
					{
						return;
					}
				}
				if (File.Exists(LocalCopyPath))
				{
					Api.ShowFileProperties(LocalCopyPath);
				}
			}
			
			private void SaveCopyAs(object sender, EventArgs e)
			{
				if (LocalCopyPath == null)
				{
					if (!Download(true))
					{
						return;
					}
				}
				if (File.Exists(LocalCopyPath))
				{
					string sExt = Api.JustExt(LocalCopyPath, true);
					// The dialog filter is built from the extension in the form
					// Proper(ext)@ext[ext], with a pooled string used when there is no extension.
					String sInitialPath = sExt != "" ? Api.Proper(sExt) + "@" + sExt.ToLower() + "[" + sExt.ToLower() + "]" : StringPool.GetString(1471250);
					string sAsFile = Dialogs.PutFile(sInitialPath, "", StringPool.GetString(9177), Api.JustFName(this.Description), Globals.Langue, 999999, "");
					if (sAsFile != "")
					{
						try
						{
							// An existing target is deleted first because File.Copy without
							// overwrite throws when the destination exists.
							if (File.Exists(sAsFile))
							{
								File.Delete(sAsFile);
							}
							// The copy source is Description, the same path that Dispose deletes
							// for downloaded nodes.
							File.Copy(this.Description, sAsFile);
						}
						catch (Exception err)
						{
							Dialogs.Stop(err.Message + (err.InnerException != null ? "\r\n Inner Exception: " + err.InnerException.Message : ""));
						}
					}
				}
			}

			private void CopyToClipboard(object sender, EventArgs e)
			{
				StringCollection xFiles = new StringCollection();
				// Only SqlFileNode entries whose local copy exists or can be downloaded at once
				// are added. Other nodes and failed downloads are skipped.
				foreach (Node xNode in TreeControl.SelectedNodes)
				{
					if (xNode is SqlFileNode)
					{
						SqlFileNode xSqlNode = (SqlFileNode)xNode;
						if (xSqlNode.LocalCopyPath != null || xSqlNode.Download(true))
						{
							if (File.Exists(xSqlNode.LocalCopyPath))
							{
								int istr = xFiles.Add(xSqlNode.LocalCopyPath);
							}
						}
					}
				}
				if (xFiles.Count > 0)
				{
					try
					{
						Clipboard.SetFileDropList(xFiles);
					}
					catch (Exception err)
					{
						Dialogs.Stop(err.Message + (err.InnerException != null ? "\r\n Inner Exception: " + err.InnerException.Message : ""));
					}

				}
			}

			private string GetLeafName(string xFileToZip)
			{
				// One trailing backslash is removed, so "C:\a\b\" gives "b". A path with no
				// backslash is returned unchanged.
				if (xFileToZip.EndsWith("\\"))
				{
					xFileToZip = xFileToZip.Substring(0, xFileToZip.Length - 1);
				}
				if (xFileToZip.Contains("\\"))
				{
					return xFileToZip.Substring(xFileToZip.LastIndexOf("\\") + 1);
				}
				return xFileToZip;
			}

			override protected void OnParentChanged()
			{
				// mettre l'icone normale
				// mettre le cell style
				base.OnParentChanged();
				// isEditable works as a one-time flag. On the first attach the node gets its icon,
				// an editable first cell and tool styles. Later re-parenting, such as a move, only
				// marks the tree as changed.
				if (Parent != null)
				{
					if (isEditable)
					{
						isEditable = false;
						SqlFileTree xSqlTree = ((SqlFileTree) TreeControl);
						if (xSqlTree.IconSize2 == IconSize.Small)
						{
							this.Image = SmallIcon;
						}
						else
						{
							this.Image = LargeIcon;
						}
						this.Cells[0].Editable = true;
						// Cells 3 and 4 get the tool style only when they exist.
						if (this.Cells.Count >= 4)
						{
							this.Cells[3].StyleNormal = TreeControl.Styles["ToolStyle"];
						}
						if (this.Cells.Count >= 5)
						{
							this.Cells[4].StyleNormal = TreeControl.Styles["ToolStyle"];
						}
						// The tree's parent is expected to be the SqlFileView, whose
						// hideContextMenu setting removes this node's menu.
						if (((SqlFileView) xSqlTree.Parent).hideContextMenu)
						{
							ContextMenu = null;
						}
					}
					else
					{
						if (Parent != null)
						{
							SqlFileTree xSqlTree = (SqlFileTree) TreeControl;
							xSqlTree.HasChanges = true;
						}
					}
				}
			}

			override protected void OnKeyDown(KeyEventArgs e)
			{
				base.OnKeyDown(e);
				if (e.KeyCode == Keys.Delete)
				{
					// Delete acts only on nodes whose name cell is editable. A single selection
					// deletes a folder or confirms removal of a file, and any other count goes
					// through the batch confirmation.
					if (Cells[0].Editable)
					{
						if (TreeControl.SelectedNodes != null)
						{
							if (TreeControl.SelectedNodes.Count == 1)
							{
								if (IsFolder)
								{
									OnDeleteClick(null, null);
									return;
								}
								ConfirmRemove(null, null);
								return;
							}
							ConfirmRemoveSelected();
						}
					}
				}
			}

			private void ConfirmRemoveSelected()
			{
				if (!Dialogs.AnswerYesNo(String.Format(_Divers.Iif_langue(Globals.Langue, "Supprimer ces {0} références de fichiers ?", "Remove those {0} file references ?", "Die {0} Dateiverweisungen löschen ?"), TreeControl.SelectedNodes.Count)))
				{
					return;
				}
				// The selection is copied first because removing nodes changes SelectedNodes while
				// it is being enumerated.
				Node[] xCopyNodes = new Node[TreeControl.SelectedNodes.Count];
				TreeControl.SelectedNodes.CopyTo(xCopyNodes, 0);
				((SqlFileTree)TreeControl).HasChanges = true;
				foreach (Node xNode in xCopyNodes)
				{
					xNode.Remove();
				}
			}

			protected override void Dispose(bool disposing)
			{
				base.Dispose(disposing);
				// Only copies created by ExtractTempFile are deleted, followed by their folder.
				// Errors are ignored, for example when Directory.Delete finds the folder not
				// empty.
				if (IsDownloaded2)
				{
					if (Description != null)
					{
						if (File.Exists(Description))
						{
							try
							{
								File.Delete(Description);
								Directory.Delete(Api.JustPath(Description));
							}
							catch
							{

							}
						}
					}
				}
			}

			protected override void OnExpandChanging(bool expanded, eTreeAction action)
			{
				base.OnExpandChanging(expanded, action);
				// Open-folder icons are used while expanded and closed-folder icons while
				// collapsed. The small or large one is chosen by the tree's IconSize2, or small
				// when there is no tree.
				if (expanded)
				{
					SmallIcon = Resources2.folderOpen16;
					LargeIcon = Resources2.folderOpen32;
				}
				else
				{
					SmallIcon = Resources2.folderClosed16;
					LargeIcon = Resources2.folderClosed32;
				}
				IconSize xIconSize;
				if (TreeControl != null)
				{
					xIconSize = ((SqlFileTree)TreeControl).IconSize2;
				}
				else
				{
					xIconSize = IconSize.Small;
				}
				if (xIconSize == IconSize.Small)
				{
					Image = SmallIcon;
				}
				else
				{
					Image = LargeIcon;
				}
			}

			public bool Download()
			{
				return Download(false);
			}

			public bool Download(bool forceInMainThread)
			{
				// Download may run only once per node and only for a file with a FileId, so
				// callers check LocalCopyPath before calling it.
				if (IsDownloaded2)
				{
					throw new ApplicationException("triying to download a file a second time");
				}
				if (this.LocalCopyPath != null)
				{
					throw new ApplicationException("path already binded");
				}
				if (this.IsFolder)
				{
					throw new ApplicationException("digested already binded");
				}
				if (this.FileId == null)
				{
					throw new ApplicationException("Unknown reference");
				}

				// The wait window stays open until ExtractTempFile clears it on every path it
				// takes.
				WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Téléchargement du fichier ", "Transferring file ", "Das Übertragen der Datei ") + Text + StringPool.GetString(4518));
				if (forceInMainThread)
				{
					// FileId must be a valid GUID string, otherwise the Guid constructor throws.
					DataSet xds = Api.Zselect(Globals.RepDataValue, StringPool.GetString(1811240), new MercatorSqlParam(StringPool.GetString(30963), new Guid(this.FileId), SqlDbType.UniqueIdentifier));
					return ExtractTempFile(xds);
				}
				// On the background path this returns true before the file exists. LocalCopyPath
				// is set only later, when OnDataLoaded runs, which is why callers that use the
				// file right away pass true.
				ExclusiveBackgroundWorker wc = new ExclusiveBackgroundWorker(null, new DoWorkEventHandler(LoadDataInBackground), null, new RunWorkerCompletedEventHandler(OnDataLoaded), TreeControl.FindForm());
				return true;
			}

			private void LoadDataInBackground(object sender, DoWorkEventArgs e)
			{
				ExclusiveBackgroundWorker wc = (ExclusiveBackgroundWorker) sender;
				wc.TagDataSet = Api.Zselect(Globals.RepDataValue, StringPool.GetString(1811240), new MercatorSqlParam(StringPool.GetString(30963), new Guid(this.FileId), SqlDbType.UniqueIdentifier));
			}

			private void OnDataLoaded(object sender, RunWorkerCompletedEventArgs e)
			{
				ExclusiveBackgroundWorker wc = (ExclusiveBackgroundWorker) sender;
				bool ok = ExtractTempFile(wc.TagDataSet);
			}

			/// <summary>
			/// Returns false for a null DataSet or an empty result, showing a message for the empty
			/// case. Otherwise it writes the "Bytes" column of the first row.
			/// </summary>
			private bool ExtractTempFile(DataSet ds)
			{
				if (ds == null)
				{
					WaitStatic.WaitClear();
					return false;
				}
				if (ds.Tables[0].Rows.Count == 0)
				{
					WaitStatic.WaitClear();
					Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
					return false;
				}
				// The folder is TmpDirectory() with Name appended directly, so Name "n1" and
				// DisplayName "a.pdf" give TmpDirectory()+"n1\a.pdf".
				string newTempDir = Api.TmpDirectory() + this.Name;
				try
				{
					Directory.CreateDirectory(newTempDir);
					File.WriteAllBytes(newTempDir + @"\" + DisplayName, (byte[]) ds.Tables[0].Rows[0]["Bytes"]);
				}
				catch (Exception exc)
				{
					WaitStatic.WaitClear();
					Dialogs.Stop(exc.Message + (exc.InnerException != null ? "\r\n Inner Exception: " + exc.InnerException.Message : ""));
					return false;
				}
				// The write is checked again by testing that the file exists before its path is
				// recorded.
				if (!File.Exists(newTempDir + @"\" + this.DisplayName))
				{
					WaitStatic.WaitClear();
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible de télécharger ", "Unable to download ", "Nicht zum Herunterladen ") + '"' + "...\\" + newTempDir + @"\" + this.DisplayName + '"');
					return false;
				}
				this.LocalCopyPath = newTempDir + @"\" + this.DisplayName;
				FileInfo info = new FileInfo(LocalCopyPath);
				// The file's write time is recorded right after download.
				this.CachedWriteTime = info.LastWriteTime;
				this.IsDownloaded2 = true;
				WaitStatic.WaitClear();
				return true;
			}

		}
		#endregion


		/// <summary>
		/// Mirrors the shell FILEDESCRIPTOR layout with a 260-character name, so the field order
		/// must not change for marshaling.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		private struct FileDescriptor
		{
			public uint Flags;

			public Guid Token;

			public Size Extent;

			public Point Origin;

			public uint Reserved;

			public System.Runtime.InteropServices.ComTypes.FILETIME CreatedAt;

			public System.Runtime.InteropServices.ComTypes.FILETIME AccessedAt;

			public System.Runtime.InteropServices.ComTypes.FILETIME ModifiedAt;

			/// <summary>
			/// The file size is split into high and low 32-bit halves. For example 5 GiB
			/// (0x140000000) gives SizeHigh 1 and SizeLow 0x40000000.
			/// </summary>
			public uint SizeHigh;

			public uint SizeLow;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string FileName2;
		}


		/// <summary>
		/// In OnExpandChanging, Small selects the 16-pixel folder images and Large the 32-pixel
		/// ones.
		/// </summary>
		public enum IconSize
		{
			Large = 0,
			Small = 1
		}

		#region Delegates/Events

		private delegate void FolderChangedHandler(string currentFolder);
		public delegate void FileNodeDoubleClickedEventHandler(object sender, FileNodeDoubleClickedEventArgs e);
		public delegate void FileNodeMouseDownEventHandler(object sender, FileNodeMouseDownEventArgs e);

		/// <summary>
		/// Uses sequential field order with fixed-length strings of 260 and 80 characters for the
		/// path and title.
		/// </summary>
		private struct NativeBrowseInfo
		{
			public IntPtr OwnerHandle;
			public IntPtr RootHandle;
			public uint Options;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string DisplayPath;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string Title;
		}
		#endregion
	}
}

/*
 * Lets a tree of stored files take files by drag and drop and keeps the node list, icons and
 * rename edits consistent. A drop arrives either as plain file paths or as a custom
 * "RenPrivateItems" format whose attached streams are first written to the temp directory. Either
 * way the paths go to AddFilesToNode, which resolves a folder target and places each file through
 * InsertNodeSorted. Renaming goes through the cell editor: the original text is kept in the
 * editor's Tag, so the Leave handler can revert, refresh icons or rename the local copy. The
 * comparers order SqlFileNode items by text, size or modified date, and SqlFileNode builds folder
 * nodes together with their localized context menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.AdvTree;
using MercatorApi;

namespace RennoRio._BaseClasses
{
    public partial class SqlFileView : UserControl, Dialogs2.IPieceFolderView
    {
        public partial class SqlFileTree : AdvTree
        {
            /// <summary>
            /// Collects the dropped paths, then picks a target cell and hands the paths to
            /// AddFilesToNode; it does nothing when no paths were found or the tree has no nodes.
            /// </summary>
            private void HandleDragDrop(object sender,
                DragEventArgs e)
            {
                string[] files = null;
                // A plain file drop already carries full paths, so no temp copies are needed in
                // this branch.
                if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
                {
                    files = (string[]) e.Data.GetData(DataFormats.FileDrop);
                }
                else
                {
                    // For the custom format, names come from "FileGroupDescriptor" and contents
                    // from "FileContents"; the two arrays are paired by index, so the i-th stream
                    // belongs to the i-th name.
                    if (e.Data.GetDataPresent("RenPrivateItems"))
                    {
                        MercatorOutlook.OutlookDataObject outlookData =
                            new MercatorOutlook.OutlookDataObject(e.Data);
                        try
                        {
                            files = (string[]) outlookData.GetData("FileGroupDescriptor");
                        }
                        catch
                        {
                            // If the name list cannot be read, the whole drop is ignored without
                            // any message.
                            return;
                        }
                        MemoryStream[] streams = (MemoryStream[]) outlookData.GetData("FileContents");
                        for (int i = 0; i < files.Length; i++)
                        {
                            string fileName =
                                Path.GetFileName(files[i]);
                            MemoryStream stream =
                                streams[i];
                            // The content is saved under its bare file name in the temp directory;
                            // File.Create overwrites an existing temp file with the same name.
                            string tempPath = Api.AddBS(Api.TmpDirectory()) +
                                              fileName;
                            FileStream fs = File.Create(tempPath);
                            // The entry is replaced with the temp path so that AddFilesToNode sees
                            // a real file on disk instead of the descriptor name.
                            files[i] = tempPath;
                            stream.WriteTo(fs);
                            fs.Close();
                            stream.Close();
                            ((SqlFileView) Parent).SelectedPaths.Add(
                                tempPath);
                        }
                    }
                }

                if (files != null)
                {
                    // The drop position arrives in screen coordinates and is converted to client
                    // coordinates before the hit test.
                    Cell cell = GetCellAt(PointToClient(new Point(e.X,
                        e.Y)));
                    if (cell == null)
                    {
                        // Dropping on empty space falls back to the first cell of the first root
                        // node, so the files land at the top level.
                        if (Nodes.Count > 0)
                        {
                            cell = Nodes[0].Cells[0];
                        }
                    }
                    if (cell != null)
                    {
                        // The cell's Parent is assumed to be a SqlFileNode; AddFilesToNode moves
                        // the target up to the parent folder when it is a file.
                        SqlFileNode sqlFileNode = (SqlFileNode) cell.Parent;
                        AddFilesToNode(files,
                            sqlFileNode);
                    }
                }
            }

            /// <summary>
            /// Adds each existing file, and when not loading each directory with its files, under a
            /// folder node. Returns false as soon as a path is neither, or is a directory during
            /// loading; nodes added before that point stay in the tree.
            /// </summary>
            internal bool AddFilesToNode(string[] paths,
                SqlFileNode targetNode)
            {
                if (!targetNode.IsFolder)
                {
                    // A file node cannot hold children, so its parent folder becomes the target.
                    targetNode = (SqlFileNode) targetNode.Parent;
                }

                // Set before the loop, so HasChanges stays true even when the method later returns
                // false.
                HasChanges = true;
                foreach (string path in
                    paths)
                {
                    if (File.Exists(path))
                    {
                        FileInfo fi = new FileInfo(path);

                        Version version = null;
                        // While the view is loading, a file's version is read from its version
                        // resource, and files with an empty FileVersion are skipped entirely.
                        if (((SqlFileView) Parent).IsLoading)
                        {
                            FileVersionInfo versionInfo =FileVersionInfo.GetVersionInfo(
                                path);
                            if (string.IsNullOrEmpty(versionInfo.FileVersion))
                            {
                                continue;
                            }
                            version =
                                new Version(versionInfo.FileMajorPart, versionInfo.FileMinorPart,
                                            versionInfo.FileBuildPart, versionInfo.FilePrivatePart);
                        }
                        // fi.Length/1024 is integer division done before the cast, so the fraction
                        // is already dropped: 1536 bytes gives 1, and 1000 bytes gives 0.
                        long sizeKb =
                            (long) Math.Round((double) (fi.Length/1024));
                        SqlFileNode fileNode = new SqlFileNode(null, "",
                            Api.JustFName(path),
                            sizeKb, fi.LastWriteTime, version,
                            path);
                        InsertNodeSorted(targetNode.Nodes,
                            fileNode);


                        // A file with the same name and a ".ree" extension is treated as a
                        // companion and is listed next to the main file.
                        string companionPath = Api.ForceExt(path, ".ree");

                        if (File.Exists(companionPath))
                        {
                            FileInfo fi2 = new FileInfo(companionPath);
                            // The companion is added only when both write times lie less than 5
                            // seconds apart in either direction: 10:00:00 against 10:00:04
                            // qualifies, 10:00:00 against 10:00:05 does not.
                            if (Math.Abs(fi.LastWriteTime.Subtract(fi2.LastWriteTime).TotalSeconds) < 5)
                            {
                                sizeKb = (long) Math.Round((double) (fi2.Length/1024));
                                SqlFileNode companionNode = new SqlFileNode(null, "",
                                    Api.JustFName(companionPath),
                                    sizeKb, fi2.LastWriteTime, version,
                                    companionPath);
                                InsertNodeSorted(targetNode.Nodes,
                                                 companionNode);
                            }
                        }
                    }
                    else if (Directory.Exists(path) && !((SqlFileView) Parent).IsLoading)
                    {
                        // A dropped directory becomes a folder node, appended after any existing
                        // children rather than placed through InsertNodeSorted.
                        SqlFileNode folderNode =
                            new SqlFileNode(null, path);
                        int index =
                            targetNode.Nodes.Add(
                                folderNode);
                        // Each file returned for the directory becomes a child node without a
                        // version, and the folder is expanded once it has at least one child.
                        string[] folderFiles = Api.GetFiles(path);
                        foreach (string file in
                            folderFiles)
                        {
                            FileInfo fi = new FileInfo(file);
                            long sizeKb =
                                (long) Math.Round((double) (fi.Length/1024));
                            SqlFileNode childNode =
                                new SqlFileNode(null, "", Api.JustFName(file),
                                                sizeKb, fi.LastWriteTime,
                                                file);
                            InsertNodeSorted(
                                folderNode.Nodes, childNode);
                            if (!folderNode.Expanded)
                            {
                                folderNode.Expand();
                            }
                        }
                    }
                    else
                    {
                        // This return ends the whole call, so any later paths in the array are not
                        // processed.
                        return false;
                    }

                    // The target is expanded after each accepted path so that the new nodes become
                    // visible.
                    if (!targetNode.Expanded)
                    {
                        targetNode.Expand();
                    }
                }
                return true;
            }

            /// <summary>
            /// Places file nodes ahead of folder nodes: the node goes to the index of the first
            /// folder child, or is appended when there is none. Among files, order is insertion
            /// order and is not sorted by name.
            /// </summary>
            private void
                InsertNodeSorted(NodeCollection nodes,
                                 SqlFileNode node)
            {
                if (nodes.Count == 0)
                {
                    int addedIndex = nodes.Add(
                        node);
                    return;
                }
                int position = 0;
                foreach (SqlFileNode existing in
                    nodes)
                {
                    // Inserting at the first folder's index pushes that folder and all later nodes
                    // down by one.
                    if (existing.IsFolder)
                    {
                        nodes.Insert(
                            position, node);
                        return;
                    }
                    position++;
                }
                int lastIndex = nodes.Add(
                    node);
            }

            /// <summary>
            /// Walks the whole subtree recursively and swaps each node's Image between its stored
            /// small and large icons, so neither icon has to be looked up again.
            /// </summary>
            private void
                ApplyIconSize(NodeCollection nodes,
                              IconSize size)
            {
                foreach (SqlFileNode node in nodes)
                {
                    if (size == IconSize.Small)
                    {
                        node.Image = node.SmallIcon;
                    }
                    else
                    {
                        node.Image = node.LargeIcon;
                    }
                    if (node.Nodes.Count > 0)
                    {
                        ApplyIconSize(node.Nodes, size);
                    }
                }
            }


            /// <summary>
            /// Shifts the text box down by 10 pixels for large icons or 2 pixels for small ones to
            /// line it up with the cell, and fixes its height at 13.
            /// </summary>
            protected override void OnPrepareCellEditorControl(PrepareCellEditorEventArgs
                                                                   e)
            {
                base.OnPrepareCellEditorControl(e);
                TextBox textBox = (TextBox) e.Editor;
                if (IconSize2 == IconSize.Large)
                {
                    textBox.Top += 10;
                }
                else
                {
                    textBox.Top += 2;
                }
                textBox.Height = 13;
                // The text before editing is stored in Tag; OnEditorLeave relies on it to restore
                // an emptied name and to detect a real change.
                textBox.Tag = textBox.Text;
                // The Leave handler is attached to every editor instance, and OnEditorDisposed
                // detaches it again so the tree is not kept referenced by disposed editors.
                textBox.Leave +=
                    OnEditorLeave;
                textBox.Disposed +=
                    OnEditorDisposed;
            }

            private void OnEditorDisposed(object sender,
                                          EventArgs
                                              e)
            {
                TextBox textBox = (TextBox) sender;
                textBox.Leave -=
                    OnEditorLeave;
                textBox.Disposed -=
                    OnEditorDisposed;
            }

            /// <summary>
            /// Cleans the edited name and reverts it to the original when it becomes empty. If the
            /// extension changed, it refreshes the icons, and if the name changed, it marks the
            /// view changed and renames the local copy. It acts on SelectedNode, so the node being
            /// edited is expected to be the selected one.
            /// </summary>
            private void OnEditorLeave(object sender,
                                       EventArgs
                                           e)
            {
                TextBox textBox = (TextBox) sender;
                textBox.Text =
                    Api.CleanRep(textBox.Text.Trim(), true);
                // An empty name after trimming and cleaning is not accepted, so the text from
                // before editing is restored.
                if (textBox.Text == "")
                {
                    textBox.Text =
                        textBox.Tag.ToString();
                }
                SqlFileNode node = SelectedNode as SqlFileNode;
                if (node != null)
                {
                    if (
                        Api.JustExt(textBox.Text) !=
                        Api.JustExt(textBox.Tag.ToString()))
                    {
                        // An empty temp file with the new extension is created only so the icon
                        // registered for that extension can be read; it is deleted right after.
                        string tempFile = Api.TmpFilename(Api.JustExt(textBox.Text, true));
                        Api.StrToFile("", tempFile);
                        node.SmallIcon =
                            GetIconForFile(
                                           tempFile, IconSize.Small).ToBitmap();
                        node.LargeIcon =
                            GetIconForFile(
                                           tempFile, IconSize.Large).ToBitmap();
                        // A failed deletion of the temp file is ignored, because the icons have
                        // already been read.
                        try
                        {
                            File.Delete(tempFile);

                        }
                        catch
                        {
                        }
                        // The displayed image follows the iconSize field, so the new icon matches
                        // the size currently in use.
                        if (iconSize == IconSize.Small)
                        {
                            node.Image = node.SmallIcon;
                        }
                        else
                        {
                            node.Image = node.LargeIcon;
                        }
                    }
                }
                // Changing only letters still counts as a change, because the comparison with the
                // original text is case-sensitive.
                if (textBox.Text !=
                    textBox.Tag.ToString())
                {
                    HasChanges = true;
                    if (node != null)
                    {
                        if (node.LocalCopyPath != null)
                        {
                            bool moveFailed = false;
                            // The new path keeps the old directory and uses the edited text as the
                            // complete file name, extension included.
                            string newPath =
                                Api.AddBS(Api.JustPath(node.LocalCopyPath)) +
                                textBox.Text;
                            try
                            {
                                File.Move(node.LocalCopyPath, newPath);
                            }
                            catch
                            {
                                moveFailed = true;
                            }

                            // When the move fails, LocalCopyPath keeps the old path while the node
                            // shows the new name, and no error is shown.
                            if (!moveFailed)
                            {
                                node.LocalCopyPath = newPath;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Orders SqlFileNode items by their Text using string.CompareTo; any other item type makes
        /// the cast throw.
        /// </summary>
        internal class NameComparer : IComparer
        {
            protected bool IsReverse;

            public NameComparer(bool isReverse)
            {
                IsReverse = isReverse;
            }

            public int Compare(object x, object y)
            {
                SqlFileNode nodeX = (SqlFileNode) x;
                string textX = nodeX.Text;

                SqlFileNode nodeY = (SqlFileNode) y;
                string textY = nodeY.Text;
                if (!IsReverse)
                {
                    // Reverse order is obtained by swapping the operands instead of negating the
                    // result.
                    return textX.CompareTo(textY);
                }
                return textY.CompareTo(textX);
            }
        }

        /// <summary>
        /// Orders nodes by FileSize; because folder nodes start with a size of -1, ascending order
        /// puts them before any file, even a 0 KB one.
        /// </summary>
        internal class SizeComparer : IComparer
        {
            protected bool IsReverse;

            public SizeComparer(bool isReverse)
            {
                IsReverse = isReverse;
            }

            public int Compare(object x, object y)
            {
                SqlFileNode nodeX = (SqlFileNode) x;
                long sizeX =
                    nodeX.FileSize;

                SqlFileNode nodeY = (SqlFileNode) y;
                long sizeY =
                    nodeY.FileSize;
                if (!IsReverse)
                {
                    return sizeX.CompareTo(sizeY);
                }
                return sizeY.CompareTo(sizeX);
            }
        }

        /// <summary>
        /// Orders nodes by ModifiedDate; folder nodes keep their 1900-01-01 default, so they sort
        /// as the oldest items in ascending order.
        /// </summary>
        public class SqlFileModifComparer : IComparer
        {
            protected bool _isReverse;

            public SqlFileModifComparer(bool isReverse)
            {
                _isReverse = isReverse;
            }

            public int Compare(object x, object y)
            {
                SqlFileNode nodeX = (SqlFileNode) x;
                DateTime dateX =
                    nodeX.ModifiedDate;

                SqlFileNode nodeY = (SqlFileNode) y;
                DateTime dateY =
                    nodeY.ModifiedDate;
                if (!_isReverse)
                {
                    return dateX.CompareTo(dateY);
                }
                return dateY.CompareTo(dateX);
            }
        }

        public partial class SqlFileNode : Node
        {
            internal string FileId;
            internal string FilePath2;
            /// <summary>
            /// Holds the size in whole kilobytes as computed by AddFilesToNode; -1 marks a folder.
            /// </summary>
            internal long FileSize;
            internal DateTime ModifiedDate;
            internal Version fileVersion;
            internal string Description;
            internal DateTime CachedWriteTime;
            internal bool IsDownloaded2;
            internal bool IsFolder;
            internal System.Drawing.Image SmallIcon;
            internal System.Drawing.Image LargeIcon;
            internal bool IsVirtual;
            private bool isEditable;

            /// <summary>
            /// Builds a folder node for path, which must not be null because GetLeafName and
            /// StartsWith are called on it. Without a fileId, a new id from Api.NewId becomes the
            /// node Name while FileId stays null.
            /// </summary>
            internal SqlFileNode(string
                                     fileId, string
                                                 path)
            {
                FileSize = -1;
                // Both dates start at 1900-01-01 so that folders have a fixed value when compared
                // by date.
                ModifiedDate = new DateTime(1900, 1, 1);
                CachedWriteTime = new DateTime(1900, 1, 1);
                isEditable = true;
                if (fileId == null)
                {
                    Name = Api.NewId();
                }
                else
                {
                    Name = fileId;
                }
                FileId = fileId;
                FilePath2 = path;
                IsFolder = true;
                SmallIcon = Dialogs2.Resources2.folderClosed16;
                LargeIcon = Dialogs2.Resources2.folderClosed32;
                DragDropEnabled = true;
                Text = GetLeafName(path);
                ContextMenuStrip menu = new ContextMenuStrip();
                // Each menu label is chosen by Globals.Langue from a French, English and German
                // variant.
                ToolStripMenuItem selectAllItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                                                                                  "Tout sélectionner",
                                                                                  "Select All", "Alle wählen"),
                                                               Dialogs2.Resources2.
                                                                   contextmenu_clear, new EventHandler(
                                                                                          OnDeleteClick));
                selectAllItem.Name = "selectAllToolStripMenuItem";
                ToolStripMenuItem deselectAllItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                                                                                  "Tout désélectionner",
                                                                                  "Deselect All",
                                                                                  "Alle de-wählen"),
                                                                null, new EventHandler(OnNewItemClick));
                deselectAllItem.Name = "deselectAllToolStripMenuItem";
                ToolStripMenuItem openInEditorItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                                                                                      "Ouvrir dans un éditeur", "Open in", "Öffne"),
                                                                   null, new EventHandler(OnPasteClick));
                openInEditorItem.Name = "openInEditorToolStripMenuItem";
                // When Globals.VirtualUI is set, the open-in-editor and load-from-file items are
                // hidden and the separator before the file items is not added.
                if (Globals.VirtualUI != null)
                {
                    openInEditorItem.Visible = false;
                }
                ToolStripMenuItem loadFromFileItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                                                                                    "Charger depuis un fichier",
                                                                                    "Load from file", "Lade von datei"), Dialogs2.Resources2.download16,
                                                                 new EventHandler(
                                                                     OnImportFolderClick));
                if (Globals.VirtualUI != null)
                {
                    loadFromFileItem.Visible = false;
                }
                ToolStripMenuItem saveToFileItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                                                                                   "Sauver vers fichier",
                                                                                   "Save to file", "Speichere in Datei"), Dialogs2.Resources2.upload16,
                                                                new EventHandler(ImportFile));
                menu.Items.AddRange(new ToolStripMenuItem[] {selectAllItem, deselectAllItem, openInEditorItem});
                if (Globals.VirtualUI == null)
                {
                    menu.Items.Add(new ToolStripSeparator());
                }
                menu.Items.AddRange(new ToolStripMenuItem[] {loadFromFileItem, saveToFileItem});
                // The extra item for saving a tab is added only for paths under the DatabaseTree
                // root and only when Globals.MainJobsInstance exists.
                if (FilePath2.StartsWith("sql:" + Api.SqlFilePathRoots.DatabaseTree.ToString()) && Globals.MainJobsInstance != null)
                {
                    ToolStripMenuItem saveTabItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                                                                                    "Sauver l'onglet dans l'arbre SQL", "Save tab to SQL Tree", "Sichern die Registerkarte in den SQL-Baum"),
                                                                   null, new EventHandler(OnCreateJobClick));
                    ToolStripSeparator separator = new ToolStripSeparator();
                    menu.Items.Add(separator);
                    menu.Items.Add(saveTabItem);
                }
                // UpdateEditMenuItems runs each time the menu opens, so item states can reflect
                // the current selection at that moment.
                menu.Opening += new System.ComponentModel.CancelEventHandler(UpdateEditMenuItems);
                ContextMenu = menu;
            }

            /// <summary>
            /// Creates a file node without a version by forwarding every argument to the fuller
            /// constructor, with null as the version.
            /// </summary>
            internal SqlFileNode(string
                                     fileId, string
                                                 path, string
                                                           fileName,
                                 long
                                     fileSize, DateTime
                                                   modifiedDate,
                                 string
                                     localPath) : this(fileId,
                                                       path,
                                                       fileName,
                                                       fileSize,
                                                       modifiedDate, null,
                                                       localPath)
            {
            }
        }
    }
}

/*
 * Builds and drives tree nodes for files and folders kept in a SQL-backed file store. Each node
 * holds server metadata, an optional local copy path, shell icons, display cells and a localized
 * context menu. The constructor fills that state and attaches the menu, and the menu's Opening
 * event re-checks which items are enabled from the tree's edit mode, the local copy and the
 * hosting form. The local copy path lives in the node's Description, and its on-disk write time is
 * compared with a cached date to detect local edits. The handlers add subfolders or job files,
 * paste clipboard content through the tree's AddFilesToNode, and export a subtree to disk,
 * downloading files that have no local copy.
 */
using System;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Globalization;
using System.Drawing.Imaging;
using MercatorApi;
using MercatorTunnel;
using MercatorOutlook;
using MercatorHtml;

namespace RennoRio._BaseClasses
{
    public	partial	class	SqlFileView:System.Windows.Forms.UserControl,Dialogs2.IPieceFolderView
    {
        #region Nested public classes

        /// <summary>
        /// Represents a node corresponding to a file (or directory) in an SqlFileView instance.
        /// </summary>
        public	partial	class	SqlFileNode:DevComponents.AdvTree.Node
        {
                #region Constructor
                /// <param name="id">File ID on the server</param>
                /// <param name="filePath">Path of the parent directory on the server</param>
                /// <param name="fileName">Name of the file</param>
                /// <param name="fileLength">File size (0 for directories)</param>
                /// <param name="modif">Last modification date and time</param>
                /// <param name="version">Version number (files only)</param>
                /// <param name="localFileName">Path of a local copy - if any (files only)</param>
                internal	SqlFileNode(string id,string filePath,string fileName,long fileLength,DateTime modif,Version version,string localFileName)
                {
                        // With no id the node still gets a unique Name from Api.NewId(), but
                        // FileId below keeps the null, so Id reports an unsaved node as null.
                        if(id==null)
                        {
                                Name=MercatorApi.Api.NewId();
                        }
                        else
                        {
                                Name=id;
                        }
                        // FilePath2 is the parent directory path; OnNewItemClick, OnCreateJobClick
                        // and the locate item's visibility all build on it.
                        FileId=id;
                        FilePath2=filePath;
                        IsFolder=false;
                        FileSize=fileLength;
                        ModifiedDate=modif;
                        fileVersion=version;
                        // Description doubles as the local copy path: LocalCopyPath,
                        // LocalFileName, IsLocalCopyModified and ContextMenuOpening all read it
                        // from here.
                        Description=localFileName;
                        // CachedWriteTime is seeded with the server modification date only when a
                        // local copy is given; IsLocalCopyModified later compares the file's
                        // LastWriteTime against it.
                        if(localFileName!=null)
                        {
                                CachedWriteTime=modif;
                        }

                        string filenameForIcon;
                        bool deleteTempFile;
                        // The shell icon needs a real file, so an existing local copy is used
                        // directly; otherwise a blank temp file is written, with a name built from
                        // the extension taken from fileName, so that "report.xlsx" still gets the
                        // icon registered for its type.
                        if(localFileName!=null && File.Exists(localFileName))
                        {
                                filenameForIcon=localFileName;
                                deleteTempFile=false;
                        }
                        else
                        {
                                filenameForIcon=Api.TmpFilename(Api.JustExt(fileName,true));
                                Api.StrToFile(Properties.Resources.blank,filenameForIcon);
                                deleteTempFile=true;
                        }
                        SmallIcon=SqlFileView.GetIconForFile(filenameForIcon,IconSize.Small).ToBitmap();
                        LargeIcon=SqlFileView.GetIconForFile(filenameForIcon,IconSize.Large).ToBitmap();
                        // Only the temp file created above is deleted, never the local copy, and a
                        // failed delete is ignored so node construction still completes.
                        if(deleteTempFile)
                        {
                                try
                                {
                                        File.Delete(filenameForIcon);
                                }
                                catch
                                {
                                }
                        }

                        this.DragDropEnabled=true;

                        // Cell 0 holds the name, and DisplayName reads it back from Cells[0].Text.
                        // The empty cell added next becomes Cells[1], which hosts the indicator
                        // picture that LocalCopyPath swaps later.
                        Text=fileName;
                        int nameIndex=Cells.Add(new DevComponents.AdvTree.Cell(""));
                        PictureBox localIndicator=new	PictureBox();
                        // The hard-disk image marks a node with a local copy path and the database
                        // image marks a server-only file; the LocalCopyPath setter keeps the same
                        // mapping.
                        localIndicator.Image=localFileName==null?Dialogs2.Resources2.database16:Dialogs2.Resources2.harddisk16;
                        localIndicator.Size=new System.Drawing.Size(16,16);
                        localIndicator.BackColor=Color.Transparent;
                        Cells[1].HostedControl=localIndicator;
                        // Columns follow the order name, indicator, modification date and time,
                        // and size, with a version column added only when a version is given.
                        int modifIndex=Cells.Add(new DevComponents.AdvTree.Cell(modif.ToShortDateString()+" - "+modif.ToShortTimeString()));
                        // "#,#" inserts the current culture's group separator, so 1234567 becomes
                        // "1,234,567" under an en-US culture; TrimStart strips any leading
                        // whitespace.
                        string fl=fileLength.ToString("#,#").TrimStart();
                        if(fl=="0")
                        {
                                fl=Properties.Resources.sql_file_link;
                        }
                        int lengthIndex=Cells.Add(new DevComponents.AdvTree.Cell(fl));
                        if(version!=null)
                        {
                                int versionIndex=Cells.Add(new DevComponents.AdvTree.Cell(version.ToString()));
                        }

                        // Items that ContextMenuOpening looks up later are given Names here,
                        // because it finds them by key in cms.Items.
                        ContextMenuStrip	cms=new ContextMenuStrip();
                        ToolStripMenuItem	download=new ToolStripMenuItem(
                                _Divers.Iif_langue(
                                        Globals.Langue,
                                        "Downl&oad",									// "en"
                                        "&Télécharger",									// "fr"
                                        "&Herunterladen"),								// "de"
                                Dialogs2.Resources2.contextmenu_clear,
                                new EventHandler(ConfirmRemove));
                        download.Name="toolstripmenuitemDownload";
                        ToolStripMenuItem	copylocal=new ToolStripMenuItem(
                                _Divers.Iif_langue(
                                        Globals.Langue,
                                        "Copy to local &file",							// "en"
                                        "Faire une copie sur un fichier &local",		// "fr"
                                        "Kopie einer Datei auf eine &lokale Platte"),	// "de"
                                Dialogs2.Resources2.download16,
                                new EventHandler(DownloadToVirtualUi));
                        copylocal.Name="toolstripmenuitemCopyLocal";
                        ToolStripMenuItem	open=new ToolStripMenuItem(
                                _Divers.Iif_langue(
                                        Globals.Langue,
                                        "&Execute",										// "en"
                                        "&Forcer l'exécution",							// "fr"
                                        "Ausf&ühren"),									// "de"
                                null,
                                new EventHandler(OpenFile));
                        open.Font=new System.Drawing.Font(open.Font,System.Drawing.FontStyle.Bold);
                        // Execute is hidden whenever Globals.VirtualUI is set. The new-subfolder,
                        // remove and refresh items and the separator before refresh follow the
                        // same rule.
                        open.Visible=Globals.VirtualUI==null;
                        ToolStripMenuItem	locate=new ToolStripMenuItem(
                                _Divers.Iif_langue(
                                        Globals.Langue,
                                        "Move to a server &directory",					// "en"
                                        "Délocaliser (déplacer vers un r&épertoire serveur)",	// "fr"
                                        "Auf einen Server-Ordner verschieben"),			// "de"
                                null,
                                new EventHandler(RunSqlJobs));
                        // The move-to-server item shows only when a jobs instance exists and
                        // FilePath2 starts with two backslashes followed by the Jobs root name,
                        // for example a path beginning with "\\Jobs".
                        locate.Visible=(Globals.MainJobsInstance!=null && FilePath2.StartsWith("\\\\"+MercatorApi.Api.SqlFilePathRoots.Jobs.ToString()));
                        locate.Name="toolstripmenuitemLocate";
                        ToolStripMenuItem	directory=new ToolStripMenuItem(
                                _Divers.Iif_langue(
                                        Globals.Langue,
                                        "Add a new subfolder",							// "en"
                                        "Nouveau sous-répertoire",						// "fr"
                                        "Neuer Unterordner"),							// "de"
                                null,
                                new EventHandler(SaveCopyAs));
                        directory.Visible=Globals.VirtualUI==null;
                        ToolStripMenuItem	remove=new ToolStripMenuItem(
                                _Divers.Iif_langue(
                                        Globals.Langue,
                                        "&Remove",										// "en"
                                        "Retira&r",										// "fr"
                                        "&Löschen"),									// "de"
                                null,
                                new EventHandler(CopyToClipboard));
                        remove.Visible=Globals.VirtualUI==null;
                        ToolStripMenuItem	refresh=new ToolStripMenuItem(
                                _Divers.Iif_langue(
                                        Globals.Langue,
                                        "Refresh",										// "en"
                                        "Actualiser",									// "fr"
                                        "Aktualisieren"),								// "de"
                                null,
                                new EventHandler(ShowProperties));
                        refresh.Visible=Globals.VirtualUI==null;
                        // Final order is download, separator, the five items copy-local, execute,
                        // locate, new subfolder and remove, then an optional separator, then
                        // refresh.
                        int downloadindex=cms.Items.Add(download);
                        cms.Items.Add(new ToolStripSeparator());
                        cms.Items.AddRange(new ToolStripMenuItem[]{copylocal,open,locate,directory,remove});
                        if(Globals.VirtualUI==null)
                        {
                                int	separatorindex=cms.Items.Add(new ToolStripSeparator());
                        }
                        int refreshindex=cms.Items.Add(refresh);
                        // Enablement depends on state that changes after construction, such as
                        // edit mode or the presence of a local copy, so it is re-checked each time
                        // the menu opens instead of once here.
                        cms.Opening+=new System.ComponentModel.CancelEventHandler(ContextMenuOpening);
                        ContextMenu=cms;
                } // end SqlFileNode constructor

                #endregion

                #region	Public properties
                /// <summary>
                /// Returns FileId, which stays null for nodes created without an id, while Name
                /// always has a value.
                /// </summary>
                public	string	Id
                {
                        get
                        {
                                return FileId;
                        }
                }

                public	string	FilePath
                {
                        get
                        {
                                return FilePath2;
                        }
                }

                /// <summary>
                /// Null for folders; otherwise the name shown in the first cell. FileName returns
                /// the same value.
                /// </summary>
                internal	string	DisplayName
                {
                        get
                        {
                                if(IsFolder)
                                {
                                        return null;
                                }
                                return Cells[0].Text;
                        }
                }
                public	string	FileName
                {
                        get
                        {
                                return DisplayName;
                        }
                }

                public	long	FileLength
                {
                        get
                        {
                                return FileSize;
                        }
                }

                public	DateTime Modif
                {
                        get
                        {
                                return ModifiedDate;
                        }
                }

                public	Version	Version
                {
                        get
                        {
                                return fileVersion;
                        }
                }

                /// <summary>
                /// The setter replaces the indicator image only when the path actually changes, and
                /// relies on Cells[1] hosting the PictureBox created in the constructor.
                /// </summary>
                internal	string	LocalCopyPath
                {
                        get
                        {
                                return Description;
                        }
                        set
                        {
                                if(value!=Description)
                                {
                                        Description=value;
                                        PictureBox	pb=(PictureBox)Cells[1].HostedControl;
                                        if(Description==null)
                                        {
                                                pb.Image=Dialogs2.Resources2.database16;
                                        }
                                        else
                                        {
                                                pb.Image=Dialogs2.Resources2.harddisk16;
                                        }
                                }
                        }
                }
                public	string	LocalFileName
                {
                        get
                        {
                                return Description;
                        }
                }

                public	DateTime LocalModif
                {
                        get
                        {
                                return CachedWriteTime;
                        }
                }

                /// <summary>
                /// True only when a local path is set, the file still exists and it was written
                /// after CachedWriteTime. For example, a cached time of 10:00 with a last write at
                /// 10:05 gives true, while a missing file gives false rather than an error.
                /// </summary>
                public	bool	IsLocalCopyModified
                {
                        get
                        {
                                if(Description==null)
                                {
                                        return false;
                                }
                                if(File.Exists(Description)==false)
                                {
                                        return false;
                                }
                                System.IO.FileInfo	fi=new FileInfo(Description);
                                return fi.LastWriteTime>CachedWriteTime;
                        }
                }

                public	bool	IsDownloaded
                {
                        get
                        {
                                return IsDownloaded2;
                        }
                }

                public bool	IsDirectory
                {
                        get
                        {
                                return IsFolder;
                        }
                }

                /// <summary>
                /// Reports the IsVirtual flag of the node.
                /// </summary>
                public	bool	IsRootFolder
                {
                        get
                        {
                                return IsVirtual;
                        }
                }
                #endregion

                #region Event handlers

                /// <summary>
                /// Download is enabled only while the tree allows cell editing, and copy-local only
                /// when there is no local copy yet. Locate is enabled only for a file whose name
                /// ends in ".sql", matched case-sensitively, and whose tree sits on a
                /// SqlFileViewForm.
                /// </summary>
                private void	ContextMenuOpening(object	sender,System.ComponentModel.CancelEventArgs e)
                {
                        ContextMenuStrip cms=((ContextMenuStrip)ContextMenu);
                        ((ToolStripItem)cms.Items["toolstripmenuitemDownload"]).Enabled=this.TreeControl.CellEdit;
                        ((ToolStripItem)cms.Items["toolstripmenuitemCopyLocal"]).Enabled=Description==null;			// Pas de copie locale sur un fichier déjà local
                        cms.Items["toolstripmenuitemLocate"].Enabled=DisplayName!=null && DisplayName.EndsWith(".sql") && (this.TreeControl.FindForm() is Forms.Other.SqlFileViewForm);
                }

                /// <summary>
                /// Alternate enablement routine. Paste is enabled in edit mode when the clipboard
                /// holds a file drop list, an image or Outlook items. The whole menu is disabled
                /// while the parent SqlFileView is loading, and the cast requires the tree to be
                /// hosted directly in a SqlFileView.
                /// </summary>
                private void	UpdateEditMenuItems(object	sender,System.ComponentModel.CancelEventArgs e)
                {
                        ContextMenuStrip cms=((ContextMenuStrip)ContextMenu);
                        ((ToolStripItem)cms.Items["toolstripmenuitemDownload"]).Enabled=this.TreeControl.CellEdit && IsVirtual==false;
                        cms.Items["toolstripmenuitemRemove"].Enabled=this.TreeControl.CellEdit;
                        cms.Items["toolstripmenuitemPaste"].Enabled=this.TreeControl.CellEdit && ((Clipboard.GetFileDropList().Count>0) || (Clipboard.ContainsImage()==true) || GetClipboardOutlookItemCount()!=0);

                        if(((SqlFileView)this.TreeControl.Parent).IsLoading)
                        {
                                cms.Enabled=false;
                        }
                }

                /// <summary>
                /// Outlook items are detected by the "FileGroupDescriptor" clipboard format. The
                /// method returns 0 when that format is absent or when reading the descriptor
                /// throws, and otherwise returns the number of names in the descriptor.
                /// </summary>
                internal int	GetClipboardOutlookItemCount()
                {
                        bool	filesAreInOutlook=Clipboard.GetDataObject().GetDataPresent("FileGroupDescriptor");
                        if(filesAreInOutlook==true)
                        {
                                OutlookDataObject	dataObject=new OutlookDataObject(Clipboard.GetDataObject());

                                string[]	filenames=null;
                                try
                                {
                                        filenames=(string[])dataObject.GetData("FileGroupDescriptor");
                                }
                                catch
                                {
                                        return 0;
                                }
                                return filenames.Length;
                        }
                        return 0;
                }

                /// <summary>
                /// With more than one node selected, removal is handed to ConfirmRemoveSelected.
                /// Otherwise the user confirms, and the tree is flagged as changed before this node
                /// is removed.
                /// </summary>
                private void	OnDeleteClick(object	sender,System.EventArgs e)
                {
                        if(this.TreeControl.SelectedNodes!=null && this.TreeControl.SelectedNodes.Count>1)
                        {
                                ConfirmRemoveSelected();
                        }
                        else
                        {
                                if(Dialogs.AnswerYesNo(
                                        _Divers.Iif_langue(
                                                Globals.Langue,
                                                "Confirm the removal of the selected item from the manager?",	// "en"
                                                "Confirmez-vous le retrait de l'élément sélectionné du gestionnaire?",	// "fr"
                                                "Soll der ausgewählte Eintrag gelöscht werden?")))				// "de"
                                {
                                        ((SqlFileTree)this.TreeControl).HasChanges=true;
                                        this.Remove();
                                }
                        }
                }

                /// <summary>
                /// The new folder path is this node's path, then "/", then a localized default
                /// name. The node goes at the top of the children, or is simply added when there
                /// are none, and the tree is flagged as changed.
                /// </summary>
                private void	OnNewItemClick(object	sender,System.EventArgs e)
                {
                        SqlFileNode	currentItem=new SqlFileNode(null,this.FilePath2+"/"+_Divers.Iif_langue(Globals.Langue,"New dir","Nouveau répert","Neuer Ordner"));
                        if(this.Nodes.Count==0)
                        {
                                int	index=Nodes.Add(currentItem);
                        }
                        else
                        {
                                this.Nodes.Insert(0,currentItem);
                        }
                        ((SqlFileTree)this.TreeControl).HasChanges=true;
                }

                /// <summary>
                /// Creates a job file node, opens it in the jobs editor, then looks for a matching
                /// t_sqlfile row. The node keeps the row's id when one is found and is taken back
                /// out of the tree when none is found. Globals.MainJobsInstance is used without a
                /// check here.
                /// </summary>
                private void	OnCreateJobClick(object	sender,System.EventArgs e)
                {
                        string		now=_Divers.Iif_langue(Globals.Langue,"New dir","Nouveau répert","Neuer Ordner");
                        // With the invariant culture, the pattern always comes out the same,
                        // whatever the user's regional settings.
                        string		filename=now+" "+DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss",DateTimeFormatInfo.InvariantInfo)+".sql";
                        SqlFileNode	currentItem=new SqlFileNode(Api.NewId(),this.FilePath2,filename,0,DateTime.Now,(string)null);
                        if(this.Nodes.Count==0)
                        {
                                this.Nodes.Add(currentItem);
                        }
                        else
                        {
                                this.Nodes.Insert(0,currentItem);
                        }
                        // The editor receives FilePath2 and filename joined with no separator
                        // between them.
                        Globals.MainJobsInstance.ShowJobsEditorForm(this.FilePath2+filename,true,false);
                        // The lookup matches on the parent path and on the node's Text, which
                        // holds the generated file name.
                        DataSet	ds=Api.Zselect
                                (
                                        Globals.RepDataValue,
                                        @"	select top 1 sqf_id 
													from t_sqlfile 
													where sqf_path=@p1 
													and sqf_file=@p2",
                                        new	MercatorApi.MercatorSqlParam("@p1",FilePath2		,SqlDbType.Char),
                                        new	MercatorApi.MercatorSqlParam("@p2",currentItem.Text	,SqlDbType.Char)
                                );
                        if(ds!=null && ds.Tables[0].Rows.Count>0)
                        {
                                // Trailing spaces are trimmed because fixed-length char columns
                                // pad stored values.
                                currentItem.FileId=ds.Tables[0].Rows[0]["sqf_id"].ToString().TrimEnd();
                        }
                        else
                        {
                                Nodes.Remove(currentItem);
                        }
                }

                /// <summary>
                /// Clipboard sources are tried in a fixed priority: file drop list first, then an
                /// image, then Outlook items. Each path ends in AddFilesToNode with this node as
                /// the target, and any exception is reported through Dialogs.Stop instead of
                /// propagating.
                /// </summary>
                private void	OnPasteClick(object	sender,System.EventArgs e)
                {
                        try
                        {
                                if(System.Windows.Forms.Clipboard.GetFileDropList().Count>0)
                                {
                                        // The clipboard's StringCollection is copied into a plain
                                        // array because AddFilesToNode takes string[].
                                        string[]	filenameList=new string[System.Windows.Forms.Clipboard.GetFileDropList().Count];
                                        int	index=0;
                                        foreach(string	filename in System.Windows.Forms.Clipboard.GetFileDropList())
                                        {
                                                filenameList[index]=filename;
                                                index++;
                                        }
                                        bool	b=((SqlFileTree)this.TreeControl).AddFilesToNode(filenameList,this);
                                }
                                else if(System.Windows.Forms.Clipboard.ContainsImage()==true)
                                {
                                        Image	im=System.Windows.Forms.Clipboard.GetImage();
                                        // The image is saved as PNG under a fixed localized name
                                        // in the temp directory, so a later paste overwrites the
                                        // earlier file. The path is also recorded in the parent
                                        // view's SelectedPaths.
                                        string	tmpFilename=Api.AddBS(Api.TmpDirectory())+_Divers.Iif_langue(Globals.Langue,"pasted","collé","eingefügt")+".png";
                                        im.Save(tmpFilename,ImageFormat.Png);
                                        (	(SqlFileView)this.TreeControl.Parent	).SelectedPaths.Add(tmpFilename);
                                        bool	b=((SqlFileTree)this.TreeControl).AddFilesToNode(new string[]{tmpFilename},this);
                                }
                                else
                                {
                                        int	nb=GetClipboardOutlookItemCount();
                                        if(nb>0)
                                        {
                                                OutlookDataObject	dataObject=new OutlookDataObject(Clipboard.GetDataObject());

                                                string[]	filenames=null;
                                                try
                                                {
                                                        // A failed descriptor read ends the paste silently,
                                                        // with nothing added.
                                                        filenames=(string[])dataObject.GetData("FileGroupDescriptor");
                                                }
                                                catch
                                                {
                                                        return;
                                                }
                                                // FileContents streams line up by index with the
                                                // descriptor names, so entry z of each array
                                                // describes the same attachment.
                                                MemoryStream[]	filestreams=(MemoryStream[])dataObject.GetData("FileContents");
                                                for(int	z=0;z<filenames.Length;z++)
                                                {
                                                        // Only the bare file name is kept, so each
                                                        // attachment lands directly in the temp directory.
                                                        // An existing temp file with the same name is
                                                        // replaced by File.Create.
                                                        string	filename=Path.GetFileName(filenames[z]);
                                                        MemoryStream	data=filestreams[z];
                                                        string	destFilename=Api.AddBS(Api.TmpDirectory())+filename;
                                                        FileStream		fileStream=File.Create(destFilename);
                                                        // The entry is overwritten with the temp path, so
                                                        // AddFilesToNode receives real local paths instead
                                                        // of Outlook names.
                                                        filenames[z]=destFilename;
                                                        data.WriteTo(fileStream);
                                                        fileStream.Close();
                                                        data.Close();
                                                        (	(SqlFileView)this.TreeControl.Parent	).SelectedPaths.Add(destFilename);
                                                }
                                                bool	b=((SqlFileTree)this.TreeControl).AddFilesToNode(filenames,this);
                                        }
                                }
                        }
                        catch(System.Exception exc)
                        {
                                Dialogs.Stop(exc.Message+(exc.InnerException!=null?"\r\n"+exc.InnerException.Message:""));
                        }
                }

                /// <summary>
                /// An empty string from the directory dialog means the user cancelled. The chosen
                /// path goes through Api.AddBS before use because ExportNodesTo appends child names
                /// directly to it.
                /// </summary>
                private void	OnImportFolderClick(object	sender,System.EventArgs e)
                {
                        string	local=Dialogs.GetDir("",_Divers.Iif_langue(Globals.Langue,"Select a target directory","Sélectionnez un répertoire de destination","Zielverzeichnis auswählen"),true);
                        if(local=="")
                        {
                                return;
                        }
                        local=Api.AddBS(local);

                        ExportNodesTo(local,this.Nodes);
                }

                /// <summary>
                /// Recursive export. Each child is cast to SqlFileNode. Folders become local
                /// directories and are recursed into, and files are copied from their local copy,
                /// being downloaded first when they have none.
                /// </summary>
                private void	ExportNodesTo(string	localdir,DevComponents.AdvTree.NodeCollection	nc)
                {
                        foreach(SqlFileNode	sfn in nc)
                        {
                                // The local name comes from the node's Text, so the exported file
                                // keeps its displayed name.
                                string	localfullname=localdir+sfn.Text;
                                if(sfn.IsFolder)
                                {
                                        try
                                        {
                                                if(Directory.Exists(localfullname)==false)
                                                {
                                                        Directory.CreateDirectory(localfullname);
                                                }
                                        }
                                        catch(System.Exception ex)
                                        {
                                                // A failed directory creation is reported but does
                                                // not stop the loop; the check below then skips
                                                // recursion into a directory that does not exist.
                                                Dialogs.Stop(localfullname+"\r\n"+ex.Message+(ex.InnerException!=null?"\r\n"+ex.InnerException.Message:""));
                                        }
                                        if(Directory.Exists(localfullname))
                                        {
                                                // A backslash is appended so that child names join
                                                // correctly at the next level.
                                                ExportNodesTo(localfullname+@"\",sfn.Nodes);
                                        }
                                        continue;
                                }

                                // A file with no local copy is downloaded first. When Download
                                // returns false the file is skipped and the export moves on to its
                                // siblings.
                                if(sfn.LocalCopyPath==null)
                                {
                                        if(sfn.Download(true)==false)
                                        {
                                                continue;
                                        }
                                }
                                try
                                {
                                        // Any existing target is deleted first because File.Copy
                                        // without an overwrite flag fails when the destination
                                        // exists.
                                        if(File.Exists(localfullname))
                                        {
                                                File.Delete(localfullname);
                                        }
                                        File.Copy(sfn.LocalCopyPath,localfullname);
                                }
                                catch(System.Exception ex)
                                {
                                        Dialogs.Stop(localfullname+"\r\n"+ex.Message+(ex.InnerException!=null?"\r\n"+ex.InnerException.Message:""));
                                }
                        }
                } // end of ExportNodesTo()


                #endregion
        }

        #endregion

} // end of	SqlFileView
}

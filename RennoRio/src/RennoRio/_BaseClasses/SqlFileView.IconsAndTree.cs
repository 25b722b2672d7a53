/*
 * Supplies the file view's shell icons, its designer layout, its event argument types and the
 * nested tree that drags files in and out. GetIconForFile asks the shell for an icon and keeps one
 * cached icon per size, keyed by extension. When a file node is dragged out, OnMouseDown or
 * OnDragLeave makes sure the node has a local copy and takes a FileSnapshot of it. That snapshot
 * is turned into a descriptor stream and a contents stream, which are placed on a DataObject.
 * Drops inside the tree go through HandleBeforeNodeDrop, which refuses same-parent drops and moves
 * onto files and carries out copies itself.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Dialogs2;

namespace RennoRio._BaseClasses
{
	public partial class SqlFileView : System.Windows.Forms.UserControl, IPieceFolderView
	{
		/// <summary>
		/// Releases a shell icon handle once it has been cloned into a managed Icon; without this
		/// call each shell lookup would leave a handle allocated.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "DestroyIcon")]
		private static extern bool DestroyShellIcon(IntPtr handle);

		/// <summary>
		/// The icon comes from one of three sources: bundled resources for one special extension,
		/// the cached icon for that size if its extension matches, or a fresh SHGetFileInfo call.
		/// For example, two small .txt requests in a row call the shell once, but .txt, then .pdf,
		/// then .txt call it three times, because only the latest extension is kept for each size.
		/// </summary>
		public static Icon GetIconForFile(string filename, SqlFileView.IconSize size)
		{
			string extension = MercatorApi.Api.JustExt(filename, true);
			// The special-case check lowercases the extension, but the cache checks below compare
			// it as returned, so extensions that differ only in case are cached separately.
			if (extension.ToLower() == StringPool.GetString(1809368))
			{
				if (size == SqlFileView.IconSize.Small)
				{
					return Resources2.docmjobssmall;
				}
				return Resources2.docmsjobslarge;
			}
			// fileIconName holds the extension of the cached small icon and folderIconName that of
			// the cached large icon; they are static and shared by every caller.
			if (fileIconName == extension && size == SqlFileView.IconSize.Small)
			{
				return cachedSmallIcon;
			}
			if (folderIconName == extension && size == SqlFileView.IconSize.Large)
			{
				return cachedLargeIcon;
			}
			try
			{
				// NativeBrowseInfo receives the shell's answer; its OwnerHandle carries the icon
				// handle that has to be destroyed after cloning.
				NativeBrowseInfo info = new NativeBrowseInfo();
				uint flags;
				if (size == SqlFileView.IconSize.Small)
				{
					flags = 257u;
				}
				else
				{
					flags = FileFlagHigh;
				}
				SHGetFileInfo(filename, 0u, ref info, (uint)Marshal.SizeOf(info), flags);
				if (size == SqlFileView.IconSize.Small)
				{
					// The returned Icon is an owned copy of the shell handle. The cached icon is
					// replaced on the next lookup for a different extension.
					cachedSmallIcon = (Icon)Icon.FromHandle(info.OwnerHandle).Clone();
					// The clone is taken before the handle is destroyed, so the cached Icon stays
					// usable afterward.
					DestroyShellIcon(info.OwnerHandle);
					fileIconName = extension;
					return cachedSmallIcon;
				}
				cachedLargeIcon = (Icon)Icon.FromHandle(info.OwnerHandle).Clone();
				DestroyShellIcon(info.OwnerHandle);
				folderIconName = extension;
				return cachedLargeIcon;
			}
			catch
			{
				// Any exception in the lookup yields a bundled fallback icon of the requested size
				// instead of propagating.
				if (size == SqlFileView.IconSize.Small)
				{
					return Resources2.docquestionsmall;
				}
				return Resources2.docquestionlarge;
			}
		}

		/// <summary>
		/// Builds a 4-byte count of one followed by the raw marshaled bytes of one FileDescriptor,
		/// which gives the file's name, time and size.
		/// </summary>
		private static MemoryStream CreateFileDescriptorStream(FileSnapshot snapshot)
		{
			MemoryStream stream = new MemoryStream();
			stream.Write(BitConverter.GetBytes(1), 0, 4);
			FileDescriptor descriptor = new FileDescriptor();
			descriptor.FileName2 = snapshot.FileName;
			// Each 64-bit value is split into the two 32-bit halves the descriptor stores. The
			// mask keeps the low half, so a length of 5,000,000,000 gives a SizeLow of
			// 705,032,704, and the shift by HalfBitWidth supplies the high half.
			long fileTime = snapshot.Timestamp.ToFileTimeUtc();
			descriptor.ModifiedAt.dwHighDateTime = (int)(fileTime >> HalfBitWidth);
			descriptor.ModifiedAt.dwLowDateTime = (int)(fileTime & 0xFFFFFFFFL);
			descriptor.SizeHigh = (uint)(snapshot.Length >> HalfBitWidth);
			descriptor.SizeLow = (uint)(snapshot.Length & 0xFFFFFFFFL);
			descriptor.Flags = 0x4060u;
			int size = Marshal.SizeOf(descriptor);
			// The struct is marshaled into unmanaged memory and copied back out so the stream
			// holds its native layout; the finally block frees the buffer even if marshaling
			// throws.
			IntPtr buffer = Marshal.AllocHGlobal(size);
			byte[] bytes = new byte[size];
			try
			{
				Marshal.StructureToPtr(descriptor, buffer, true);
				Marshal.Copy(buffer, bytes, 0, size);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
			stream.Write(bytes, 0, bytes.Length);
			return stream;
		}

		/// <summary>
		/// Reads the whole local copy into memory, sized by the length captured in the snapshot
		/// rather than by the file's current length.
		/// </summary>
		private static MemoryStream CreateFileContentsStream(FileSnapshot snapshot)
		{
			MemoryStream stream = new MemoryStream();
			using (BinaryReader reader = new BinaryReader(File.OpenRead(snapshot.FullPath)))
			{
				byte[] contents = new byte[snapshot.Length];
				reader.Read(contents, 0, (int)snapshot.Length);
				// An empty file is sent as a single zero byte, so the contents stream is never
				// empty.
				if (contents.Length == 0)
				{
					contents = new byte[1];
				}
				stream.Write(contents, 0, contents.Length);
			}
			return stream;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Temporary files are deleted only on an explicit Dispose, not on the finalizer path,
			// and before the designer components are released.
			if (disposing)
			{
				DeleteTempFiles();
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			this.ContentPanel = new System.Windows.Forms.Panel();
			this.HiddenCombo = new ComboBoxExReadOnly();
			this.AddButton = new DevComponents.DotNetBar.ButtonX();
			this.ActionButton = new DevComponents.DotNetBar.ButtonX();
			this.comboBoxPieces = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.FileTree = new RennoRio._BaseClasses.SqlFileView.SqlFileTree();
			this.nodeConnector = new DevComponents.AdvTree.NodeConnector();
			this.nodeStyle = new DevComponents.DotNetBar.ElementStyle();
			this.ContentPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.FileTree)).BeginInit();
			this.SuspendLayout();
			// 
			// ContentPanel
			// 
			this.ContentPanel.Controls.Add(this.HiddenCombo);
			this.ContentPanel.Controls.Add(this.AddButton);
			this.ContentPanel.Controls.Add(this.ActionButton);
			this.ContentPanel.Controls.Add(this.comboBoxPieces);
			this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ContentPanel.Location = new System.Drawing.Point(0, 0);
			this.ContentPanel.Name = "panel1";
			this.ContentPanel.Size = new System.Drawing.Size(318, 36);
			this.ContentPanel.TabIndex = 0;
			// 
			// HiddenCombo
			// 
			this.HiddenCombo.DisplayMember = "Text";
			this.HiddenCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.HiddenCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.HiddenCombo.FormattingEnabled = true;
			this.HiddenCombo.ItemHeight = 14;
			this.HiddenCombo.Location = new System.Drawing.Point(219, 9);
			this.HiddenCombo.Name = "cboRegistered";
			this.HiddenCombo.Size = new System.Drawing.Size(135, 20);
			this.HiddenCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.HiddenCombo.TabIndex = 2;
			this.HiddenCombo.Visible = false;
			// 
			// AddButton
			// 
			this.AddButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.AddButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.AddButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.AddButton.Image = global::Dialogs2.Resources2.refresh16;
			this.AddButton.Location = new System.Drawing.Point(274, 4);
			this.AddButton.Name = "btnRefresh";
			this.AddButton.Size = new System.Drawing.Size(30, 30);
			this.AddButton.TabIndex = 3;
			this.AddButton.Visible = false;
			// AddButton starts hidden, and its click raises OnRefreshRequested.
			this.AddButton.Click += new System.EventHandler(this.OnRefreshRequested);
			// 
			// ActionButton
			// 
			this.ActionButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.ActionButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.ActionButton.Image = global::Dialogs2.Resources2.scanner24;
			this.ActionButton.Location = new System.Drawing.Point(168, 4);
			this.ActionButton.Name = "btnShowRegistered";
			this.ActionButton.Size = new System.Drawing.Size(30, 30);
			this.ActionButton.TabIndex = 1;
			this.ActionButton.Tooltip = "Show watched files";
			this.ActionButton.Click += new System.EventHandler(this.OnImportClicked);
			// 
			// comboBoxPieces
			// 
			this.comboBoxPieces.DisplayMember = "Text";
			this.comboBoxPieces.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxPieces.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPieces.FormattingEnabled = true;
			this.comboBoxPieces.ItemHeight = 14;
			this.comboBoxPieces.Location = new System.Drawing.Point(14, 9);
			this.comboBoxPieces.Name = "cboWatchedFolders";
			this.comboBoxPieces.Size = new System.Drawing.Size(135, 20);
			this.comboBoxPieces.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.comboBoxPieces.TabIndex = 0;
			// 
			// FileTree
			// 
			this.FileTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
			this.FileTree.AllowDrop = true;
			this.FileTree.BackColor = System.Drawing.SystemColors.Window;
			this.FileTree.BackgroundStyle.Class = "TreeBorderKey";
			this.FileTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.FileTree.CellEdit = true;
			this.FileTree.Dock = System.Windows.Forms.DockStyle.Fill;
			// The tree's default size is already Small, so the setter sees no change and reapplies
			// no icons.
			this.FileTree.IconSize2 = RennoRio._BaseClasses.SqlFileView.IconSize.Small;
			this.FileTree.IgnoreDrawDragDropMarker = true;
			this.FileTree.LicenseKey = "YOUR-LICENSE-KEY";
			this.FileTree.Location = new System.Drawing.Point(0, 36);
			this.FileTree.MultiSelect = true;
			this.FileTree.Name = "tvFiles";
			this.FileTree.NodesConnector = this.nodeConnector;
			this.FileTree.NodeStyle = this.nodeStyle;
			this.FileTree.PathSeparator = ";";
			this.FileTree.Size = new System.Drawing.Size(318, 209);
			this.FileTree.Styles.Add(this.nodeStyle);
			this.FileTree.TabIndex = 1;
			this.FileTree.Text = "advTree1";
			// 
			// nodeConnector
			// 
			this.nodeConnector.LineColor = System.Drawing.SystemColors.ControlText;
			// 
			// nodeStyle
			// 
			this.nodeStyle.Class = "";
			this.nodeStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.nodeStyle.Name = "elementStyle1";
			this.nodeStyle.TextColor = System.Drawing.SystemColors.ControlText;
			// 
			// SqlFileView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			// The fill-docked tree is added before the top-docked panel, so the panel claims the
			// top strip first and the tree fills the rest.
			this.Controls.Add(this.FileTree);
			this.Controls.Add(this.ContentPanel);
			// The view starts disabled and stays unusable until Enabled is set.
			this.Enabled = false;
			this.Name = "FileView";
			this.Size = new System.Drawing.Size(318, 245);
			this.ContentPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.FileTree)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Raised before the tree opens a double-clicked node; a handler that sets Cancel stops the
		/// node from being opened.
		/// </summary>
		public class FileNodeDoubleClickedEventArgs : EventArgs
		{
			public bool Cancel;
			private SqlFileNode node;

			public FileNodeDoubleClickedEventArgs(SqlFileNode node)
			{
				this.node = node;
			}

			public SqlFileNode Node
			{
				get { return node; }
			}
		}

		/// <summary>
		/// Raised when the mouse goes down while a non-folder node is selected; setting Cancel
		/// stops the tree from preparing a drag-out for that press.
		/// </summary>
		public class FileNodeMouseDownEventArgs : EventArgs
		{
			public bool Cancel;
			private SqlFileNode node;

			public FileNodeMouseDownEventArgs(SqlFileNode node)
			{
				this.node = node;
			}

			public SqlFileNode Node
			{
				get { return node; }
			}
		}

		/// <summary>
		/// Captures what the drag-out streams need from a local file. FileInfo.Length throws if the
		/// path does not exist. Timestamp records when the snapshot was taken, not the file's write
		/// time.
		/// </summary>
		internal struct FileSnapshot
		{
			public string FileName;
			public string FullPath;
			public DateTime Timestamp;
			public long Length;

			public FileSnapshot(string path)
			{
				FileName = Path.GetFileName(path);
				FullPath = path;
				Timestamp = DateTime.Now;
				Length = new FileInfo(path).Length;
			}
		}

		[DesignerCategory("")]
		[ToolboxItem(false)]
		public partial class SqlFileTree : DevComponents.AdvTree.AdvTree
		{
			/// <summary>
			/// HasChanges is set whenever a copy drop adds nodes. lastDragged remembers the node
			/// whose drag-out was last started, so the same drag is not started again.
			/// </summary>
			internal bool HasChanges;
			private SqlFileNode lastDragged;
			private SqlFileView.IconSize iconSize = SqlFileView.IconSize.Small;

			internal SqlFileTree()
			{
				this.AllowDrop = true;
				this.CellEdit = true;
				this.MultiNodeDragDropAllowed = true;
				this.MultiSelect = true;
				this.AutoScroll = false;
				DevComponents.DotNetBar.ElementStyle style = new DevComponents.DotNetBar.ElementStyle();
				style.Name = StringPool.GetString(1809632);
				style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
				this.Styles.Add(style);
				this.DragEnter += new DragEventHandler(HandleDragEnter);
				this.DragDrop += new DragEventHandler(HandleDragDrop);
				// Double-click opening is wired only when Globals.VirtualUI is null; otherwise
				// double-clicks neither raise the view's event nor open files.
				if (Globals.VirtualUI == null)
				{
					this.NodeDoubleClick += new DevComponents.AdvTree.TreeNodeMouseEventHandler(HandleNodeDoubleClick);
				}
				this.BeforeNodeDrop += new DevComponents.AdvTree.TreeDragDropEventHandler(HandleBeforeNodeDrop);
			}

			internal SqlFileView.IconSize IconSize2
			{
				get { return iconSize; }
				set
				{
					if (iconSize != value)
					{
						iconSize = value;
						ApplyIconSize(this.Nodes, iconSize);
					}
				}
			}

			private void HandleBeforeNodeDrop(object sender, DevComponents.AdvTree.TreeDragDropEventArgs e)
			{
				// Any drop back into the same parent is refused, whether copy or move, so nodes
				// cannot be reordered within one folder.
				if (e.NewParentNode == e.OldParentNode)
				{
					e.Cancel = true;
					return;
				}
				if (e.IsCopy)
				{
					// A copy cancels the tree's built-in drop and adds fresh SqlFileNode instances
					// instead. Folders in the selection are skipped, so copying a folder adds
					// nothing.
					e.Cancel = true;
					foreach (DevComponents.AdvTree.Node node in e.Nodes)
					{
						SqlFileNode source = (SqlFileNode)node;
						if (!source.IsFolder)
						{
							SqlFileNode copy = new SqlFileNode(null, source.FilePath2, source.DisplayName, source.FileSize, source.ModifiedDate, source.LocalCopyPath);
							// An InsertPosition of -1 means no explicit slot, so the copy is
							// inserted in sorted order; a null new parent means the root level.
							if (e.InsertPosition == -1)
							{
								InsertNodeSorted(e.NewParentNode != null ? e.NewParentNode.Nodes : this.Nodes, copy);
							}
							else
							{
								(e.NewParentNode != null ? e.NewParentNode.Nodes : this.Nodes).Insert(e.InsertPosition, copy);
							}
							HasChanges = true;
						}
					}
					return;
				}
				// A move onto a file node is refused; moves onto folders, onto the root or onto
				// parents that are not SqlFileNode go ahead.
				if (e.NewParentNode is SqlFileNode && !((SqlFileNode)e.NewParentNode).IsFolder)
				{
					e.Cancel = true;
				}
			}

			private void HandleNodeDoubleClick(object sender, DevComponents.AdvTree.TreeNodeMouseEventArgs e)
			{
				SqlFileNode node = (SqlFileNode)e.Node;
				// Inside a SqlFileView, the view's handlers can veto opening; in any other parent,
				// the node opens directly.
				if (this.Parent is SqlFileView)
				{
					SqlFileView view = (SqlFileView)this.Parent;
					FileNodeDoubleClickedEventArgs args = new FileNodeDoubleClickedEventArgs(node);
					view.OnFileNodeDoubleClicked(args);
					if (args.Cancel)
					{
						return;
					}
				}
				node.OpenFile(null, null);
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				// A new press with a node selected clears lastDragged, so the same node can be
				// dragged out again.
				if (this.SelectedNode != null)
				{
					lastDragged = null;
				}
				if (this.Parent is SqlFileView)
				{
					SqlFileView view = (SqlFileView)this.Parent;
					if (this.SelectedNode != null && !((SqlFileNode)this.SelectedNode).IsFolder)
					{
						FileNodeMouseDownEventArgs args = new FileNodeMouseDownEventArgs((SqlFileNode)this.SelectedNode);
						view.OnFileNodeMouseDown(args);
						if (args.Cancel)
						{
							return;
						}
					}
					// When the view disables drag-out, the drag setup below is skipped.
					if (view.disableDragOut)
					{
						return;
					}
				}
				// Re-enables in-tree dragging, which HandleDragEnter switches off while an outside
				// file drag is over the tree.
				if (!this.DragDropEnabled)
				{
					this.DragDropEnabled = true;
				}
				// With cell editing off, the drag-out starts right away on mouse down, through a
				// call to OnDragLeave with null arguments.
				if (!this.CellEdit)
				{
					OnDragLeave(null);
				}
			}

			protected override void OnDragLeave(EventArgs e)
			{
				base.OnDragLeave(e);
				// Null arguments mark the call from OnMouseDown. With cell editing off, a real
				// drag-leave is ignored; with it on, leaving the control with a file selected
				// starts the drag-out.
				if (!this.CellEdit && e != null)
				{
					return;
				}
				if (this.SelectedNode == null)
				{
					return;
				}
				SqlFileNode node = (SqlFileNode)this.SelectedNode;
				if (node.IsFolder)
				{
					return;
				}
				// A node without a local copy is downloaded first; if the download fails, no drag
				// starts.
				if (node.LocalCopyPath == null && !node.Download(true))
				{
					return;
				}
				if (lastDragged == node)
				{
					return;
				}
				lastDragged = node;
				DataObject data = new DataObject();
				FileSnapshot snapshot = new FileSnapshot(node.LocalCopyPath);
				// DoDragDrop blocks until the drop finishes, so the using blocks keep both streams
				// alive for the whole drag and dispose of them afterward.
				using (MemoryStream descriptor = CreateFileDescriptorStream(snapshot))
				{
					using (MemoryStream contents = CreateFileContentsStream(snapshot))
					{
						data.SetData(StringPool.GetString(1809486), descriptor);
						data.SetData(StringPool.GetString(1809527), contents);
						data.SetData(StringPool.GetString(1809552), null);
						this.DoDragDrop(data, DragDropEffects.All);
					}
				}
			}

			private void HandleDragEnter(object sender, DragEventArgs e)
			{
				// Only file drops or the other pooled format are accepted. Turning off
				// DragDropEnabled stops the tree's own node dragging while the outside drag is
				// present, and OnMouseDown turns it back on.
				if (e.Data.GetDataPresent(DataFormats.FileDrop, false) || e.Data.GetDataPresent(StringPool.GetString(1809593)))
				{
					if (this.DragDropEnabled)
					{
						this.DragDropEnabled = false;
					}
					e.Effect = DragDropEffects.Copy | DragDropEffects.Scroll;
				}
			}
		}
	}
}

/*
 * Builds a file-and-folder tree control rooted at a base path and turns the selected tree node
 * back into a slash-separated path string. The constructor creates five columns and adds them to
 * FileTree inside one BeginUpdate/EndUpdate block, unless the control is in design mode.
 * SelectedFileNode and SelectedFolderNode both climb from the selected node through its parents
 * until they reach a parent flagged as virtual, joining each name with "/", and then prefix
 * basePath. FilesMasks, OnlyDir and HideContextMenus can only be set while basePath is still
 * empty, so they have to be set before a directory is loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Data.SqlTypes;
using DevComponents.AdvTree;
using ColumnHeader = DevComponents.AdvTree.ColumnHeader;

namespace RennoRio._BaseClasses;

/// <summary>
/// Control shwoing the file system.
/// </summary>
public partial class SqlFileView : UserControl, Dialogs2.IPieceFolderView {
    private const uint FileFlagHigh = 256u;
    private const uint FileFlagNone = 0u;
    private const uint FileFlagEnabled = 1u;
    internal const string PreferredDropEffectFormat = "Preferred DropEffect";
    internal const string PerformedDropEffectFormat = "Performed DropEffect";
    internal const string FileGroupDescriptorFormat = "FileGroupDescriptorW";
    internal const string FileContentsFormat = "FileContents";
    internal const int HalfBitWidth = 32;
    internal const int ItemFlagMid = 64;
    internal const int ItemFlagHigh = 16384;

    private ColumnHeader NameColumn;
    private ColumnHeader IconColumn;
    private ColumnHeader DateColumn;
    private ColumnHeader SizeColumn;
    private ColumnHeader HiddenColumn;

    private IContainer components;
    internal Panel ContentPanel;
    private NodeConnector nodeConnector;
    private DevComponents.DotNetBar.ElementStyle nodeStyle;
    private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxPieces;
    internal DevComponents.DotNetBar.ButtonX ActionButton;
    internal SqlFileTree FileTree;
    internal DevComponents.DotNetBar.ButtonX AddButton;
    internal ComboBoxExReadOnly HiddenCombo;

    [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
    private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref NativeBrowseInfo psfi, uint cbFileInfo, uint uFlags);

    internal List<string> SelectedPaths = new();
    private string basePath = "";
    private string[] filesMasks;
    private bool disableDragOut;
    private bool noFilter;
    private bool hideContextMenu;
    internal bool IsLoading;
    private bool hasFilterWarning;
    private EventHandler basePathHandlers;
    private FileNodeDoubleClickedEventHandler fileNodeDoubleClicked;
    private FileNodeMouseDownEventHandler fileNodeMouseDown;
    private static string fileIconName;
    private static Icon cachedSmallIcon;
    private static string folderIconName;
    private static Icon cachedLargeIcon;

    /// <summary>
    /// Constructor
    /// </summary>
    public SqlFileView() {
        InitializeComponent();
        // In design mode the constructor stops right after InitializeComponent, so the column
        // fields stay null and no tree styling, tooltip or button state is applied.
        if (Globals.DesignModeFlag) {
            return;
        }

        // define columns
        NameColumn = new ColumnHeader();
        NameColumn.Name = "columnHeader1";
        NameColumn.Text = _Divers.Iif_langue(Globals.Langue, "Répertoires", "Directories", "Directories");
        // The name column gets whatever width the other columns leave, with a floor of 20 pixels:
        // a control 300 wide gives 88, and one 200 wide gives 20.
        NameColumn.Width.Absolute = MercatorApi.Api.Max(Width - 212, 20);
        NameColumn.Editable = true;
        // The header click handlers are only attached when MercatorVersion is 860 or higher, so on
        // older versions clicking these headers does nothing extra.
        if (Globals.MercatorVersion >= 860) {
            NameColumn.SortDirection = eSortDirection.Ascending;
            NameColumn.Click += OnNameSortClicked;
        }

        IconColumn = new ColumnHeader();
        IconColumn.Name = "columnHeader2";
        IconColumn.Text = "";
        IconColumn.Width.Absolute = 18;

        DateColumn = new ColumnHeader();
        DateColumn.Name = "columnHeader3";
        DateColumn.Text = _Divers.Iif_langue(Globals.Langue, "Taille", "Size", "Size");
        DateColumn.Width.Absolute = 90;
        if (Globals.MercatorVersion >= 860) {
            DateColumn.Click += OnModifiedSortClicked;
        }

        SizeColumn = new ColumnHeader();
        SizeColumn.Name = "columnHeader4";
        SizeColumn.Text = _Divers.Iif_langue(Globals.Langue, "Modifié", "Modified", "Modified");
        SizeColumn.Width.Absolute = 60;
        if (Globals.MercatorVersion >= 860) {
            SizeColumn.Click += OnVersionSortClicked;
        }

        HiddenColumn = new ColumnHeader();
        HiddenColumn.Name = "columnHeader5";
        HiddenColumn.Text = _Divers.Iif_langue(Globals.Langue, "Créé", "Created", "Créé");
        HiddenColumn.Width.Absolute = 60;
        // This column is still added to the tree with the others, but it starts hidden.
        HiddenColumn.Visible = false;

        // prepare treeview
        FileTree.BeginUpdate();
        FileTree.BackColor = SystemColors.Window;
        FileTree.BackgroundStyle.Class = "TreeBorderKey";
        FileTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        FileTree.Columns.Add(NameColumn);
        FileTree.Columns.Add(IconColumn);
        FileTree.Columns.Add(DateColumn);
        FileTree.Columns.Add(SizeColumn);
        FileTree.Columns.Add(HiddenColumn);
        FileTree.ExpandButtonType = eExpandButtonType.Triangle;
        FileTree.ExpandWidth = 14;
        FileTree.HotTracking = true;
        FileTree.LicenseKey = "00000000-0000-0000-0000-000000000000";
        FileTree.Location = new Point(4, 4);
        FileTree.NodeStyle = nodeStyle;
        FileTree.PathSeparator = "/";
        FileTree.Styles.Add(nodeStyle);
        FileTree.TabIndex = 0;
        // Built-in header sorting is turned off on all five columns added above, including the
        // name column that was given a SortDirection.
        foreach (ColumnHeader c in FileTree.Columns) {
            c.SortingEnabled = false;
        }

        FileTree.EndUpdate();

        // prepare tooltips
        AddButton.Tooltip = _Divers.Iif_langue(Globals.Langue, "Tri ascendant/descendant", "Ascending/descending sort", "Ascending/descending sort");

        // disable tasks
        ActionButton.Enabled = !ReadOnly;

        ContentPanel.BackColor = Globals.FormBackColorValue;
    }

    /// <summary>
    /// Returns the tree
    /// </summary>
    public SqlFileTree Tree => FileTree;

    /// <summary>
    /// Returns the combo box
    /// </summary>
    public ComboBoxExReadOnly ComboBoxPieceLiees => HiddenCombo;

    /// <summary>
    /// Returns the current file name (starting with "/")
    /// </summary>
    /// <value>String</value>
    /// <returns>
    /// Current file name, nothing if not existing
    /// </returns>
    public string SelectedFileNode {
        get {
            // With no selection the property returns null instead of a path.
            if (FileTree.SelectedNode == null) {
                return null;
            }

            var name = FileTree.SelectedNode.Text;
            // The cast requires every node in the tree to be a SqlFileNode; any other node type
            // throws InvalidCastException.
            var node = (SqlFileNode)FileTree.SelectedNode;
            if (node.IsFolder) return null;

            // The loop stops at the first parent flagged IsVirtual and leaves that parent's name
            // out of the path. For example, file "a.txt" in folder "img" under a virtual parent,
            // with basePath "/docs/", gives "/docs/img/a.txt". A node whose chain never reaches a
            // virtual parent would end on a null parent and throw.
            while (!((SqlFileNode)node.Parent).IsVirtual) {
                node = (SqlFileNode)node.Parent;
                name = node.Text + '/' + name;
            }

            return basePath + name;
        }
    }

    /// <summary>
    /// Returns the current directory name (starting with "/" or null
    /// </summary>
    /// <value>String</value>
    /// <returns>
    /// Current directory name
    /// </returns>
    public string SelectedFolderNode {
        get {
            if (FileTree.SelectedNode == null) {
                return null;
            }

            var node = (SqlFileNode)FileTree.SelectedNode;
            if (!node.IsFolder) {
                return null;
            }

            // The first root node stands for the base folder itself, so it returns basePath
            // without its last character, for example "/docs/" becomes "/docs".
            if (node == FileTree.Nodes[0]) {
                return basePath.Substring(0, basePath.Length - 1);
            }

            var name = FileTree.SelectedNode.Text;

            // This is the same upward walk as SelectedFileNode, so a folder "img" under a virtual
            // parent, with basePath "/docs/", gives "/docs/img".
            while (!((SqlFileNode)node.Parent).IsVirtual) {
                node = (SqlFileNode)node.Parent;
                name = node.Text + '/' + name;
            }

            return basePath + name;
        }
    }

    /// <summary>
    /// Definep the masks applied to the directory. Default value: all files
    /// </summary>
    /// <value>Array of string, example {"*.gif", "*.jpg"}</value>
    public string[] FilesMasks {
        get => filesMasks;
        set {
            // A non-empty basePath means a directory has already been loaded. Changing the masks
            // after that throws instead of filtering the tree again.
            if (basePath != "") {
                throw new ApplicationException("SetFilesMasks must be done before loading directory");
            }

            filesMasks = value;
        }
    }

    /// <summary>
    /// Specifies if files can be dragged out from tree. Default is false, i.e not disabled
    /// </summary>
    /// <value>Boolean</value>
    [DefaultValue(typeof(bool), "False")]
    public bool DisableDragOut {
        get => disableDragOut;
        // Unlike the filter settings, this flag has no basePath check, so it can be changed after
        // loading.
        set => disableDragOut = value;
    }

    /// <summary>
    /// Specifies if only folders must be displayed. Default is false, i.e files are aldo displayed
    /// </summary>
    /// <value>Boolean</value>
    [DefaultValue(typeof(bool), "False")]
    public bool OnlyDir {
        get => noFilter;
        set {
            // Same guard as FilesMasks: switching to folders-only after a directory is loaded
            // throws, because the tree has already been filled.
            if (basePath != "") {
                throw new ApplicationException("SetFilesMasks must be done before loading directory");
            }

            noFilter = value;
        }
    }


    /// <summary>
    /// Specifies if context menus must be hidden
    /// </summary>
    /// <value>Boolean</value>
    [DefaultValue(typeof(bool), "False")]
    public bool HideContextMenus {
        get => hideContextMenu;
        set {
            // The context-menu setting is also locked once basePath has been set, so it has to be
            // chosen before the directory is loaded.
            if (basePath != "") {
                throw new ApplicationException("HideContextMenus must be done before loading directory");
            }

            hideContextMenu = value;
        }
    }
}

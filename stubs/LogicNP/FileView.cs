// Stand-in for LogicNP's FileView control (namespace LogicNP.FileViewControl), which no registry serves:
// a details list of one folder's subfolders and files, with folder navigation and the shell-command hook
// that the callers use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace LogicNP.FileViewControl
{
  public enum ViewStyles { LargeIcons, SmallIcons, List, Details }

  public enum ShellCommands { Open }

  public delegate void CurrentFolderChangedEventHandler(object sender, EventArgs e);

  public delegate void BeforeShellCommandExecuteHandler(object sender, BeforeShellCommandExecuteEventArgs e);

  public class BeforeShellCommandExecuteEventArgs : CancelEventArgs
  {
    public BeforeShellCommandExecuteEventArgs(ShellCommands command, string commandStr)
    {
      Command = command;
      CommandStr = commandStr;
    }

    public ShellCommands Command { get; }
    public string CommandStr { get; }
  }

  /// <summary>One file or folder shown in the view.</summary>
  public class ListItem : ListViewItem
  {
    public ListItem(string path, bool isFolder) : base(System.IO.Path.GetFileName(path.TrimEnd('\\', '/')))
    {
      Path = path;
      IsFolder = isFolder;
    }

    public string Path { get; }
    public bool IsFolder { get; }
  }

  /// <summary>The culture used for the view's texts (column titles, dates).</summary>
  public class StringResources
  {
    internal event EventHandler CultureChanged;
    public CultureInfo Culture { get; private set; } = CultureInfo.CurrentUICulture;

    public void SetCulture(CultureInfo culture)
    {
      Culture = culture;
      CultureChanged?.Invoke(this, EventArgs.Empty);
    }
  }

  public class FileView : ListView
  {
    private string currentFolder;

    public FileView()
    {
      View = View.Details;
      FullRowSelect = true;
      Columns.Add("Name", 220);
      Columns.Add("Size", 80, HorizontalAlignment.Right);
      Columns.Add("Modified", 130);
      StringResources.CultureChanged += (s, e) => Fill();
    }

    public event CurrentFolderChangedEventHandler CurrentFolderChanged;
    public event BeforeShellCommandExecuteHandler BeforeShellCommandExecute;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public StringResources StringResources { get; } = new StringResources();

    public ViewStyles ViewStyle
    {
      get => (ViewStyles)(View == View.LargeIcon ? 0 : View == View.SmallIcon ? 1 : View == View.List ? 2 : 3);
      set => View = value == ViewStyles.LargeIcons ? View.LargeIcon : value == ViewStyles.SmallIcons ? View.SmallIcon : value == ViewStyles.List ? View.List : View.Details;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string CurrentFolder
    {
      get => currentFolder;
      set
      {
        currentFolder = value;
        Fill();
        CurrentFolderChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    public new List<ListItem> SelectedItems
    {
      get
      {
        List<ListItem> items = new List<ListItem>();
        foreach (ListViewItem item in base.SelectedItems) items.Add((ListItem)item);
        return items;
      }
    }

    /// <summary>Shows the parent of the current folder; does nothing at a root.</summary>
    public void GoUp()
    {
      if (string.IsNullOrEmpty(currentFolder)) return;
      DirectoryInfo parent = Directory.GetParent(currentFolder.TrimEnd('\\', '/'));
      if (parent != null) CurrentFolder = parent.FullName + Path.DirectorySeparatorChar;
    }

    private void Fill()
    {
      BeginUpdate();
      Items.Clear();
      try
      {
        if (!string.IsNullOrEmpty(currentFolder) && Directory.Exists(currentFolder))
        {
          CultureInfo culture = StringResources.Culture;
          foreach (DirectoryInfo d in new DirectoryInfo(currentFolder).GetDirectories())
          {
            ListItem item = new ListItem(d.FullName, true);
            item.SubItems.Add("");
            item.SubItems.Add(d.LastWriteTime.ToString("g", culture));
            Items.Add(item);
          }
          foreach (FileInfo f in new DirectoryInfo(currentFolder).GetFiles())
          {
            ListItem item = new ListItem(f.FullName, false);
            item.SubItems.Add(((f.Length + 1023) / 1024).ToString("N0", culture) + " KB");
            item.SubItems.Add(f.LastWriteTime.ToString("g", culture));
            Items.Add(item);
          }
        }
      }
      catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>A folder opens in the view; a file is opened by the shell unless a handler cancels it.</summary>
    protected override void OnItemActivate(EventArgs e)
    {
      base.OnItemActivate(e);
      List<ListItem> selected = SelectedItems;
      if (selected.Count == 1 && selected[0].IsFolder)
      {
        CurrentFolder = selected[0].Path + Path.DirectorySeparatorChar;
        return;
      }
      BeforeShellCommandExecuteEventArgs args = new BeforeShellCommandExecuteEventArgs(ShellCommands.Open, "open");
      BeforeShellCommandExecute?.Invoke(this, args);
      if (args.Cancel) return;
      foreach (ListItem item in selected)
      {
        try { Process.Start(item.Path); }
        catch (Exception ex) when (ex is Win32Exception || ex is InvalidOperationException || ex is FileNotFoundException) { }
      }
    }
  }
}

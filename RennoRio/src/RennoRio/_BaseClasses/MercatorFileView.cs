/*
 * Builds a folder browser: a top panel with an up button, a scanner button and two hidden combo
 * boxes, above a file view that fills the rest. When the control is disabled, a placeholder
 * rectangle replaces the file view. The first folder assigned to CurrentFolder becomes the base
 * folder, and the up button stays enabled only while the view is somewhere other than that base.
 * SetCurrentFolder may be called from any thread: it resets the base and routes the assignment to
 * the main form's thread when needed. Open commands on files can be intercepted and run with
 * Process.Start on a background worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MercatorApi;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Keyboard;
using DevComponents.Editors;
using System.Drawing;
using System.Data.OleDb;
using System.IO;
using DevComponents.DotNetBar.Controls;
using System.Drawing.Drawing2D;
using System.Runtime.Remoting;
using RennoRio.MovableControls;
using System.Diagnostics;
using System.Management;
using System.Globalization;
using LogicNP.FileViewControl;
using Dialogs2;


namespace RennoRio._BaseClasses
{
  [DesignerCategory("")]
  [ToolboxItem(false)]
  public class MercatorFileView : Control, IPieceFolderView
  {
    private Panel panelTop;
    internal ButtonX UpButton;
    private FileView fileView1;
    private ComboBoxEx comboBoxPieceLiees;
    internal ButtonX ScannerButton;
    private MercatorRectangle mercatorRectangle1;
    internal ComboBoxExReadOnly pieceLinkComboBox;
    private string BaseFolder;

    public MercatorFileView()
    {

      panelTop = new Panel();
      comboBoxPieceLiees = new ComboBoxEx();
      ScannerButton = new ButtonX();
      UpButton = new ButtonX();
      pieceLinkComboBox = new ComboBoxExReadOnly();
      mercatorRectangle1 = new MercatorRectangle();
      fileView1 = new FileView();
      // Layout stays suspended while children are configured and added, then resumes once at the
      // end.
      panelTop.SuspendLayout();
      SuspendLayout();
      //
      // panelTop
      //
      panelTop.Controls.Add(pieceLinkComboBox);
      panelTop.Controls.Add(comboBoxPieceLiees);
      panelTop.Controls.Add(ScannerButton);
      panelTop.Controls.Add(UpButton);
      panelTop.Dock = DockStyle.Top;
      panelTop.Location = new Point(0, 0);
      panelTop.Name = "panelTop";
      panelTop.Size = new Size(477, 36);
      panelTop.TabIndex = 0;
      //
      // comboBoxPieceLiees
      //
      comboBoxPieceLiees.DisplayMember = "Text";
      comboBoxPieceLiees.DrawMode = DrawMode.OwnerDrawFixed;
      comboBoxPieceLiees.FormattingEnabled = true;
      comboBoxPieceLiees.ItemHeight = 14;
      comboBoxPieceLiees.Location = new Point(309, 10);
      comboBoxPieceLiees.Name = "comboBoxPieceLiees";
      comboBoxPieceLiees.Size = new Size(156, 20);
      comboBoxPieceLiees.TabIndex = 2;
      comboBoxPieceLiees.Visible = false;
      //
      // ScannerButton
      //
      ScannerButton.AccessibleRole = AccessibleRole.PushButton;
      ScannerButton.ColorTable = eButtonColor.OrangeWithBackground;
      ScannerButton.Enabled = false;
      ScannerButton.Location = new Point(50, 4);
      ScannerButton.Name = "ButtonScanner";
      ScannerButton.Size = new Size(30, 30);
      ScannerButton.TabIndex = 1;
      ScannerButton.Image = Resources2.scanner24;
      ScannerButton.Tooltip = "Scanner dans le répertoire courant";
      ScannerButton.Click += new EventHandler(ButtonScanner_Click);
      //
      // pieceLinkComboBox
      //
      pieceLinkComboBox.DisplayMember = "Text";
      pieceLinkComboBox.DrawMode = DrawMode.OwnerDrawFixed;
      pieceLinkComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      pieceLinkComboBox.FormattingEnabled = true;
      pieceLinkComboBox.ItemHeight = 14;
      // Placed relative to the scanner button, so with Left at 50 the combo box starts at x = 102.
      pieceLinkComboBox.Location = new Point(ScannerButton.Left + 52, 9);
      pieceLinkComboBox.Name = "comboBoxPieceLiees";
      pieceLinkComboBox.Size = new Size(135, 20);
      pieceLinkComboBox.Style = eDotNetBarStyle.StyleManagerControlled;
      pieceLinkComboBox.TabIndex = 2;
      pieceLinkComboBox.Visible = false;
      //
      // UpButton
      //
      UpButton.AccessibleRole = AccessibleRole.PushButton;
      UpButton.ColorTable = eButtonColor.OrangeWithBackground;
      UpButton.Enabled = false;
      UpButton.Location = new Point(0, 4);
      UpButton.Name = "ButtonPrevious";
      UpButton.Size = new Size(30, 30);
      UpButton.TabIndex = 0;
      UpButton.Click += new EventHandler(ButtonPrevious_Click);
      UpButton.Image = Resources2.folder_previous24;
      //
      // mercatorRectangle1
      //
      mercatorRectangle1.Visible = false;
      mercatorRectangle1.Dock = DockStyle.Fill;
      mercatorRectangle1.Location = new Point(0, 36);
      mercatorRectangle1.Name = "fileView";
      mercatorRectangle1.Size = new Size(477, 228);
      //
      // fileView1
      //
      fileView1.Dock = DockStyle.Fill;
      fileView1.Location = new Point(0, 36);
      fileView1.Name = "fileView";
      fileView1.Size = new Size(477, 228);
      fileView1.TabIndex = 1;
      fileView1.Text = "fileView";
      fileView1.ViewStyle = ViewStyles.Details;
      fileView1.CurrentFolderChanged += new CurrentFolderChangedEventHandler(fileView1_CurrentFolderChanged_1);
      fileView1.BeforeShellCommandExecute += new BeforeShellCommandExecuteHandler(fileView1_BeforeShellCommandExecute_1);
      fileView1.Visible = false;
      // Picks the file view's string culture from the application language; any other language
      // keeps the component's default strings.
      if (Globals.Langue == ApiLangues.F)
      {
        fileView1.StringResources.SetCulture(new System.Globalization.CultureInfo("fr-FR"));
      }
      else if (Globals.Langue == ApiLangues.S)
      {
        fileView1.StringResources.SetCulture(new System.Globalization.CultureInfo("es-ES"));
      }
      else if (Globals.Langue == ApiLangues.P)
      {
        fileView1.StringResources.SetCulture(new System.Globalization.CultureInfo("pt-BR"));
      }

      Controls.Add(mercatorRectangle1);
      Controls.Add(fileView1);
      // Added last, so docking handles the top panel first and the two Fill children take the
      // space below it.
      Controls.Add(panelTop);
      panelTop.ResumeLayout(false);
      ResumeLayout(false);
    }

    public string CurrentFolder { get => fileView1.CurrentFolder; set{
      // Only the first assignment after a reset sets the base folder. It is stored upper-cased so
      // the later comparison in fileView1_CurrentFolderChanged_1 ignores case.
      if (BaseFolder == null) BaseFolder = Api.AddBS(value).ToUpper();
        // Assigning the folder the view already shows does nothing, so the view is not hidden and
        // reloaded.
        if (fileView1.CurrentFolder != Api.AddBS(value))
        {

          // The view is hidden before the folder is checked. If the check fails, it stays hidden
          // and the scanner stays disabled.
          fileView1.Visible = false;
          try
          {
            // Creates the folder if it is missing. An error here, such as a bad path or no access,
            // is reported to the user rather than thrown.
            DirectoryInfo d = Directory.CreateDirectory(value);
          }
          catch (Exception Ex)
          {
            Dialogs.Stop("Impossible d'accéder dans '" + value + "' : " + Ex.Message);
            ScannerButton.Enabled = false;
            return;
          }
          fileView1.CurrentFolder = Api.AddBS(value);
          if (!fileView1.Visible) fileView1.Visible = true;
          ScannerButton.Enabled = true;
        }
      }
    }

    public ComboBoxExReadOnly ComboBoxPieceLiees
    {
      get { return pieceLinkComboBox; }
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);
      // Only one of the two Fill children is visible at a time: the file view when enabled, the
      // rectangle when disabled.
      fileView1.Visible = Enabled;
      mercatorRectangle1.Visible = !Enabled;
    }


    private void ButtonScanner_Click(object sender, EventArgs e)
    {
      // The scan dialog is modal, targets the folder currently shown, and is disposed when the
      // method returns.
      using var ScannerForm = new ScanToFileForm(fileView1.CurrentFolder);
      DialogResult rc = ScannerForm.ShowDialog(Globals.ScreenWindow);
    }

    public void ResetBaseFolder()
    {
      BaseFolder = null;
    }


    private void fileView1_CurrentFolderChanged_1(object sender, EventArgs e)
    {
      // Example: with base "C:\DATA\", moving into a subfolder enables the button, and going back
      // up to "c:\data" disables it again.
      UpButton.Enabled = Api.AddBS(fileView1.CurrentFolder).ToUpper() != BaseFolder;
    }

    private void fileView1_BeforeShellCommandExecute_1(object sender, BeforeShellCommandExecuteEventArgs arg)
    {
      // A command with numeric value -1 is matched by its text, and "new" in any letter case is
      // cancelled, so that command never runs from this view.
      if ((int)arg.Command == -1)
      {
        if (arg.CommandStr.ToLower() == "new") arg.Cancel = true;
      }

      if (arg.Command == ShellCommands.Open)
      {
        // Only when Globals.TunnelInstance is null is the component's own open cancelled. The
        // selected paths are then collected and started on the worker.
        if (Globals.TunnelInstance == null)
        {
          arg.Cancel = true;
          List<string> paths = new List<string>();
          foreach (ListItem item in fileView1.SelectedItems)
          {
            paths.Add(item.Path);
          }
          // The path list goes to the worker as its argument, and LocalBackgroundWorker_DoWork
          // reads it back. An empty selection starts nothing.
          if (paths.Count > 0) new ExclusiveBackgroundWorker(paths, LocalBackgroundWorker_DoWork, FindForm());
        }
      }
    }


    private void LocalBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      List<string> paths = (List<string>)e.Argument;
      foreach (string path in paths)
      {
        try
        {
          // Each path is started separately. A failure is ignored, so one file that cannot be
          // opened does not stop the rest.
          Process.Start(path);
        }
        catch { }
      }
    }


    private void ButtonPrevious_Click(object sender, EventArgs e)
    {
     fileView1.GoUp();
    }

    private delegate void SetCurrentFolderDelegate(string currentFolder);
    public void SetCurrentFolder(string currentFolder)
    {
      // The thread is checked on this control, but the call is queued on the main form.
      // BeginInvoke does not wait, so the folder changes after this method returns.
      if (RennoRio.ComInteropSharedThead.Tools.ThreadMainForm != null)
      {
        if (InvokeRequired)
        {
          SetCurrentFolderDelegate d = new SetCurrentFolderDelegate(Handler_SetCurrentFolder);
          RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(d, new object[] { currentFolder });
        }
        else
        {
          Handler_SetCurrentFolder(currentFolder);
        }
      }
      else
      {
        Handler_SetCurrentFolder(currentFolder);
      }
    }

    private void Handler_SetCurrentFolder(string currentFolder)
    {
      // The base is cleared first, so the folder set here becomes the new base. Any exception from
      // the setter is swallowed.
      ResetBaseFolder();
      try
      {
        CurrentFolder = currentFolder;
      }
      catch { }
    }
  }
}

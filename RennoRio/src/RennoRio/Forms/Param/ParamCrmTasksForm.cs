/*
 * Edits the CRM task column layout and the note content stored in Crm_Parameters through a
 * property grid. The constructor reads both values, keeps their original strings, and hands parsed
 * copies to a TasksPropExposer shown in SettingsGrid. Save compares the exposer's values against
 * those originals, writes them back in the same brace or parenthesis format it reads, and closes
 * the form. Closing by any other path asks for confirmation when the values differ.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;
using DevComponents.DotNetBar;

using MercatorApi;
using RennoRio;
using RennoRio.Interfaces;
using RennoRio.Forms.Action.ActionClasses;
using RennoRio.MovableControls;

namespace RennoRio.Forms.Param
{
  public class ParamCrmTasksForm : RennoRio._BaseClasses.BaseForm, IExternalForm
  {
    private string _listTasksColumnsOriginal;

    private string _noteSourceOriginal;

    private string _noteSqlExprOriginal;

    private TasksPropExposer _tasksPropExposer;

    /// <summary>
    /// Set only after Save succeeds or finds nothing to save, so the closing prompt is skipped.
    /// </summary>
    private bool _dataChanged;

    private System.ComponentModel.IContainer components;

    private RennoRio.BoutonsPro.BleuPro PanelButtons;

    private RennoRio.BoutonsPro.ButtonXPro BtnSave;

    private RennoRio.BoutonsPro.ButtonXPro BtnCancel;

    private AdvPropertyGrid SettingsGrid;

    public ParamCrmTasksForm()
    {
      InitializeComponent();

      DataSet ds = Api.Zselect(Globals.RepDataValue, "SELECT tasksListColumns,tasksNoteContent FROM Crm_Parameters");
      // With no data the buttons are disabled and _tasksPropExposer stays null; _IsDataChanged
      // tests PanelButtons.Enabled first, so it never reads the exposer.
      if (ds == null)
      {
        PanelButtons.Enabled = false;
        return;
      }

      // List of columns
      if (ds.Tables[0].Rows.Count == 0)
        _listTasksColumnsOriginal = "";
      else
        _listTasksColumnsOriginal = ds.Tables[0].Rows[0]["tasksListColumns"].ToString().TrimEnd();

      List<TasksColumn> listTasksColumns;

      // An empty stored value yields default columns, which compare as changed if they serialize
      // to a non-empty string.
      if (string.IsNullOrEmpty(_listTasksColumnsOriginal))
        listTasksColumns = TasksColumn.CreateDefaultColumns();
      else
        listTasksColumns = TasksColumn.ParseColumns(_listTasksColumnsOriginal);

      // Note content
      if (ds.Tables[0].Rows.Count == 0)
      {
        // The single SELECT returns one table; with no row the note
        // defaults to the phoneNotes source.
        _noteSourceOriginal = "*phoneNotes";
      }
      else
      {
        // The note is stored as "{source}" or "(sql)", matching what BtnSave_Click writes; a saved
        // "{}" reads back as both empty and gets the default below.
        string full = ds.Tables[0].Rows[0]["tasksNoteContent"].ToString();
        _noteSourceOriginal = Api.StrExtract(full, "{", "}").TrimEnd();
        _noteSqlExprOriginal = Api.StrExtract(full, "(", ")").TrimEnd();

        // Si tout est vide c'est une nouvelle donnée, on met un défaut
        if (_noteSourceOriginal == "" && _noteSqlExprOriginal == "")
          _noteSourceOriginal = "*phoneNotes";
      }

      Text = _Divers.Iif_langue(Globals.Langue,
        "Setting the Phone Call Wrap Up",
        "Renseigner le compte rendu d'appel",
        "Renseigner le compte rendu d'appel");

      _tasksPropExposer = new TasksPropExposer(listTasksColumns, _noteSourceOriginal, _noteSqlExprOriginal);
      SettingsGrid.SelectedObject = _tasksPropExposer;

      // Placement des boutons
      BtnSettingsForm_Resize(null, null);
    }

    #region Fonctions

    private bool _IsDataChanged()
    {
      if (!PanelButtons.Enabled)
        return false;

      if (TasksColumn.SerializeColumns(_tasksPropExposer.ListTasksColumns) != _listTasksColumnsOriginal)
        return true;
      if (_tasksPropExposer.NoteSource != _noteSourceOriginal)
        return true;
      if (_tasksPropExposer.NoteSqlExpr != _noteSqlExprOriginal)
        return true;
      return false;
    }

    #endregion

    #region Evenements

    private void BtnSettingsForm_Resize(object sender, EventArgs e)
    {
      // These offsets keep both buttons at a fixed distance from the right edge; the constructor
      // calls this once to place them.
      BtnCancel.Left = Width - 285;
      BtnSave.Left = Width - 153;
    }

    private void BtnSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // A close that follows Cancel or the window's close box leaves _dataChanged false, so
      // unsaved edits still trigger the prompt.
      if (!_dataChanged)
      {
        if (_IsDataChanged())
        {
          // Données modifiées : il faut confirmer
          if (!(Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8))))
            e.Cancel = true;
        }
      }
    }

    private void BtnCancel_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void BtnSave_Click(object sender, EventArgs e)
    {
      // With no change the UPDATE is skipped, but the form still closes.
      if (_IsDataChanged())
      {
        using (SqlCommand sqlComm = new SqlCommand())
        {
          sqlComm.CommandText = "UPDATE Crm_Parameters SET tasksListColumns = @v1, tasksNoteContent = @v2";

          sqlComm.Parameters.AddWithValue("@v1", TasksColumn.SerializeColumns(_tasksPropExposer.ListTasksColumns)).SqlDbType = System.Data.SqlDbType.VarChar;

          // NoteSource takes precedence; for example, NoteSource "X" stores "{X}", and NoteSqlExpr
          // "Y" alone stores "(Y)".
          if (!string.IsNullOrEmpty(_tasksPropExposer.NoteSource))
            sqlComm.Parameters.AddWithValue("@v2", "{" + _tasksPropExposer.NoteSource + "}").SqlDbType = System.Data.SqlDbType.VarChar;
          else if (!string.IsNullOrEmpty(_tasksPropExposer.NoteSqlExpr))
            sqlComm.Parameters.AddWithValue("@v2", "(" + _tasksPropExposer.NoteSqlExpr + ")").SqlDbType = System.Data.SqlDbType.VarChar;
          else
            sqlComm.Parameters.AddWithValue("@v2", "{}").SqlDbType = System.Data.SqlDbType.VarChar;

          // On failure the form stays open with the edits and _dataChanged stays false.
          if (!Api.SqlExec(Globals.RepDataValue, sqlComm))
            return;
        }
      }

      _dataChanged = true;
      Close();
    }

    #endregion
    #region Designer

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamCrmTasksForm));
      PanelButtons = new RennoRio.BoutonsPro.BleuPro();
      BtnSave = new RennoRio.BoutonsPro.ButtonXPro();
      BtnCancel = new RennoRio.BoutonsPro.ButtonXPro();
      SettingsGrid = new AdvPropertyGrid();
      PanelButtons.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)SettingsGrid).BeginInit();
      SuspendLayout();
      // 
      // PanelButtons
      // 
      PanelButtons.Controls.Add(BtnSave);
      PanelButtons.Controls.Add(BtnCancel);
      PanelButtons.Dock = DockStyle.Bottom;
      PanelButtons.Location = new System.Drawing.Point(0, 249);
      PanelButtons.MaximumSize = new System.Drawing.Size(0, 0);
      PanelButtons.MinimumSize = new System.Drawing.Size(0, 0);
      PanelButtons.Name = "PanelButtons";
      PanelButtons.PrefUserName = null;
      PanelButtons.Size = new System.Drawing.Size(448, 58);
      PanelButtons.TabIndex = 1;
      // 
      // BtnSave
      // 
      BtnSave.AccessibleRole = AccessibleRole.PushButton;
      BtnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
      BtnSave.Image = Dialogs2.Resources2.saveclose32;
      BtnSave.Location = new System.Drawing.Point(297, 6);
      BtnSave.Name = "BtnSave";
      BtnSave.Size = new System.Drawing.Size(120, 48);
      BtnSave.SubItemsExpandWidth = 16;
      BtnSave.TabIndex = 3;
      BtnSave.Text = "Save";
      BtnSave.TextE = "Save";
      BtnSave.TextN = "Save";
      BtnSave.Click += new EventHandler(BtnSave_Click);
      // 
      // BtnCancel
      // 
      BtnCancel.AccessibleRole = AccessibleRole.PushButton;
      BtnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
      BtnCancel.Image = Dialogs2.Resources2.cancelclose32;
      BtnCancel.Location = new System.Drawing.Point(165, 6);
      BtnCancel.Name = "BtnCancel";
      BtnCancel.Size = new System.Drawing.Size(120, 48);
      BtnCancel.SubItemsExpandWidth = 16;
      BtnCancel.TabIndex = 2;
      BtnCancel.Text = "Cancel";
      BtnCancel.TextE = "Cancel";
      BtnCancel.TextN = "Cancel";
      BtnCancel.Click += new EventHandler(BtnCancel_Click);
      // 
      // SettingsGrid
      // 
      SettingsGrid.Dock = DockStyle.Fill;
      SettingsGrid.GridLinesColor = System.Drawing.Color.WhiteSmoke;
      SettingsGrid.Location = new System.Drawing.Point(0, 0);
      SettingsGrid.Name = "SettingsGrid";
      SettingsGrid.SearchBoxVisible = false;
      SettingsGrid.Size = new System.Drawing.Size(448, 249);
      SettingsGrid.TabIndex = 0;
      SettingsGrid.ToolbarVisible = false;
      // 
      // ParamCrmTasksForm
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(448, 307);
      Controls.Add(SettingsGrid);
      Controls.Add(PanelButtons);
      Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ParamCrmTasksForm";
      FormClosing += new FormClosingEventHandler(BtnSettingsForm_FormClosing);
      Resize += new EventHandler(BtnSettingsForm_Resize);
      PanelButtons.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)SettingsGrid).EndInit();
      ResumeLayout(false);
    }

    #endregion
    #region IExternalForm

    /// <summary>
    /// Explicit implementations forward the interface's Close and Name to the form's own members.
    /// </summary>
    void IExternalForm.Close()
    {
      Close();
    }

    string IExternalForm.Name
    {
      get { return base.Name; }
      set { base.Name = value; }
    }

    #endregion
  }
}

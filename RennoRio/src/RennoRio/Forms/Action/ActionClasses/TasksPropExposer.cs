/*
 * Lists the field names that a property grid may offer for an action column, and wraps the task
 * column list and the note source settings in one object for that grid. The converter builds its
 * pick list from the engine's action fields, leaving out cbMarq and byte fields, then adds three
 * fixed tokens. The exposer's two note setters clear each other, so at most one of them holds a
 * value after any edit made through the grid.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections.Generic;

using MercatorApi;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls;

namespace RennoRio.Forms.Action.ActionClasses
{
  #region Convertisseurs

  public class TasksColumnSourceSourceConverter : StringConverter
  {
    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
      // Exclusive means the grid accepts only the listed values and does not allow free text.
      return true;
    }

    public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
      List<string> listFields = new List<string>();
      // The list is rebuilt on every call, so it follows the current contents of FieldListActions.
      foreach (KeyValuePair<string, RennoRio.Engine.Crm.Tools.FieldDescriptor> item in RennoRio.Globals.EngineCrmInstance.FieldListActions)
      {
        if (item.Key != "cbMarq")
        {
          if (!item.Value.IsBytes)
            listFields.Add(item.Key);
        }
      }
      // The three tokens are always appended after the fields, so they are offered even when no
      // field qualifies.
      listFields.Add("###GUID###");
      listFields.Add("###RECNUM###");
      listFields.Add("###USERID###");

      return new TypeConverter.StandardValuesCollection(listFields);
    }
  }


  #endregion
  #region TasksPropExposer

  public class TasksPropExposer
  {
    /// <summary>
    /// The constructor skips the setters: it stores the caller's list reference unchanged and does
    /// not apply the mutual clearing to the two notes.
    /// </summary>
    public TasksPropExposer(List<TasksColumn> listTasksColumns, string noteSource, string noteSqlExpr)
    {
      _listTasksColumns = listTasksColumns;
      _noteSource = noteSource;
      _noteSqlExpr = noteSqlExpr;
    }

    private List<TasksColumn> _listTasksColumns;
    [MovableControlsCategory("Layout")]
    [Description("Columns")]
    [Editor(typeof(Dialogs2.TasksColumnCollectionEditor), typeof(UITypeEditor))]
    public List<TasksColumn> ListTasksColumns
    {
      get { return _listTasksColumns; }
      set { _listTasksColumns = value; }
    }

    private string _noteSource = "";
    [MovableControlsCategory("Data")]
    [TypeConverter(typeof(NoteSourceColumnSourceSourceConverter))]
    public string NoteSource
    {
      get { return _noteSource; }
      set
      {
        _noteSource = Api.IsNull(value, "");
        // Only a non-empty value clears NoteSqlExpr; assigning an empty one leaves it, so both can
        // end up empty.
        if (!string.IsNullOrEmpty(value))
        {
          if (!string.IsNullOrEmpty(_noteSqlExpr))
            _noteSqlExpr = "";
        }
      }
    }

    private string _noteSqlExpr = "";
    [MovableControlsCategory("Data")]
    [Description("SQL Expression used as source")]
    [DefaultValue("")]
    public string NoteSqlExpr
    {
      get { return _noteSqlExpr; }
      set
      {
        _noteSqlExpr = Api.IsNull(value, "");
        // Mirrors NoteSource: a non-empty SQL expression clears the source column.
        if (!string.IsNullOrEmpty(value))
        {
          if (!string.IsNullOrEmpty(_noteSource))
            _noteSource = "";
        }
      }
    }
  }


  #endregion
}

/*
 * Abstract base for a grid control placed on a movable-control form, wrapping a DataGridViewXPro
 * docked to fill it. Subclasses supply filling, writing, filtering and the modified flag, while
 * this class keeps the read-only state and applies it to the grid, an optional user control and
 * the buttons. The buttons follow the grid through its ReadOnlyChanged event, which the
 * constructor hooks and Release unhooks. PreFillWithData records the record id that OnAfterRead
 * later compares against, and the after-read and after-write hooks call AcceptChanges on the bound
 * DataTable so that GetIsModified only sees edits made since then.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RennoRio.Forms.Sig;
using RennoRio.GridPro;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using DataGridViewXPro=RennoRio.GridPro.DataGridViewXPro;
namespace RennoRio.MovableControls
{
 [System.ComponentModel.DesignerCategory("")]
 [System.ComponentModel.ToolboxItem(false)]
 public abstract class MovableGrid : _BaseClasses.MercatorRectangle, IMovableControl, IWritableMovableControl, IReleasableMovableControl, IFillWhenVisible
 {
  public abstract void FillWithData();
  /// <summary>
  /// Sql Query to get grid data...
  /// </summary>
  public string SqlQuery;
  public string StandardGridId;
  /// <summary>
  /// Table(s) to update in SqlQuery results.
  /// "FilUse;Tablette::EstCle;NomChampSql"...
  /// </summary>
  public string TableToUpdate;
  /// <summary>
  /// Its Enabled state is kept as the inverse of the ReadOnly flag, by both its own setter and the
  /// ReadOnly setter.
  /// </summary>
  private UserControl _userControlToDisableWhenReadOnly;
  public GridVisibilityEnum Visibility;
  /// <summary>
  /// When true, GetIsModified reports a change even if no row is Added or Modified; PreFillWithData
  /// resets it to false.
  /// </summary>
  internal bool ModifDeleted = false;
  /// <summary>
  /// Created at field initialisation, so the grid exists before the constructor body adds and docks
  /// it.
  /// </summary>
  internal DataGridViewXPro _grid = new DataGridViewXPro();
  private IFormForMovableControls _form;
  private bool _userMode;
  internal bool afterDone = false;
  private List<MovableExpression> _expressionsToRefresh;
  private bool _readOnly = false;
  /// <summary>
  /// Backs ReadOnlyOri; while true, the ReadOnly setter leaves the grid's own ReadOnly untouched.
  /// </summary>
  private bool _readOnly2;
  private int niveau2Ori;
  private string dept2Ori="";
  public abstract bool IsModified { get; }
  public abstract bool Write(System.Data.SqlClient.SqlConnection connection, System.Data.SqlClient.SqlTransaction transaction);
  internal GridButtons buttons;
  
  public abstract bool Filtrable { get; }
  
  public abstract void FilterPrepare();
  public abstract string Filter();
  /// <summary>
  /// The handler hooked here keeps buttons in step with the grid; Release removes it again.
  /// </summary>
  public MovableGrid()
  {
   Controls.Add(_grid);
   _grid.Dock=DockStyle.Fill;
   _grid.ReadOnlyChanged+=new EventHandler(this.grid_ReadOnlyChanged);
  }
  internal UserControl userControlToDisableWhenReadOnly
  {
   get
   {
    return _userControlToDisableWhenReadOnly;
   }
   set
   {
    _userControlToDisableWhenReadOnly=value;
    // Applied at once, so a control assigned after ReadOnly was set still matches the current
    // state.
    if(value!=null) _userControlToDisableWhenReadOnly.Enabled=!_readOnly;
   }
  }
  /// <summary>
  /// Data record where movable control is attached to
  /// </summary>
  public IFormForMovableControls Form
  {
   get{return _form;}
   set{_form=value;}
  }
  /// <summary>
  /// True if control must be enabled to user
  /// </summary>
  public bool UserMode
  {
   get{return _userMode;}
   set{_userMode=value;}
  }
  public bool AfterDone
  {
   get{return afterDone;}
   set{afterDone=value;}
  }
  public List<MovableExpression> ExpressionsToRefresh
  {
   get{return _expressionsToRefresh;}
   set{_expressionsToRefresh=value;}
  }
  [System.ComponentModel.DefaultValue(typeof(bool), "False")]
  public bool ReadOnly
  {
   get{return _readOnly;}
   set
   {
    // _readOnly always changes, but the grid only does when ReadOnlyOri is false; e.g. with
    // ReadOnlyOri true, setting ReadOnly to false enables the user control while the grid keeps
    // its own ReadOnly value.
    _readOnly=value;
    if(_grid!=null)
     if(!ReadOnlyOri)
      _grid.ReadOnly=value;
    if(userControlToDisableWhenReadOnly!=null) userControlToDisableWhenReadOnly.Enabled=!value;
   }
  }

  public bool ReadOnlyOri
  {
   get { return _readOnly2; }
   set { _readOnly2 = value; }
  }

  public int Niveau2Ori
  {
   get { return niveau2Ori; }
   set { niveau2Ori = value; }
  }

  public string Dept2Ori
  {
   get { return dept2Ori; }
   set { dept2Ori = value; }
  }

  public DataGridViewXPro Grid
  {
   get { return _grid; }
  }

  private void grid_ReadOnlyChanged(object sender, EventArgs e)
  {
   // Buttons follow the grid's actual ReadOnly value, not _readOnly, so they also reflect changes
   // made directly on the grid.
   if(buttons!=null) buttons.Enabled=!_grid.ReadOnly;
  }
  /// <summary>
  /// Id of the record the grid was last filled for; set only by PreFillWithData.
  /// </summary>
  internal string _lastIdFilled; 
  public string LastIdFilled
  {
   get{return _lastIdFilled;}
  }
  /// <summary>
  /// Requires Form to be a SigForm and its SourceTable to have at least one row. The id column is
  /// the first letter of Smodule plus "_Id", e.g. Smodule "Client" reads column "C_Id" of row 0.
  /// </summary>
  internal System.Data.DataTable PreFillWithData()
  {
   ModifDeleted=false;
   SigForm sigForm=(SigForm)Form;
   System.Data.DataTable dataSource =sigForm.SourceTable;
   _lastIdFilled=dataSource.Rows[0][sigForm.Smodule.Substring(0,1)+"_Id"].ToString();   
   return dataSource;
  }
  /// <summary>
  /// When true, OnAfterRead skips FillWithData for a visible parent but still raises AfterRead.
  /// </summary>
  internal bool doNotFillWithDataInAfterRead;
  /// <summary>
  /// Returns false for a read-only grid or one with no data source; otherwise the data source must
  /// be a DataTable. Deleted rows are not checked here and count only through ModifDeleted.
  /// </summary>
  public bool GetIsModified()
  {
   if(ReadOnly || _grid.DataSource==null) return false;
   if(ModifDeleted) return true;
   System.Data.DataTable dt=(System.Data.DataTable)_grid.DataSource;
   foreach(System.Data.DataRow dr in dt.Rows)
    if(dr.RowState==System.Data.DataRowState.Added||dr.RowState==System.Data.DataRowState.Modified)
     return true;
   return false;
  }

  /// <summary>
  /// Returns the parent when it is a tab page; otherwise the grandparent is cast to
  /// IMovableTabPage.
  /// </summary>
  private IMovableTabPage GetParentPage()
  {
   if(Parent==null) return null;
   if(Parent is IMovableTabPage) return (IMovableTabPage)Parent;
   if(Parent.Parent!=null) return (IMovableTabPage)Parent.Parent;
   return null;
  }
  #region events
  #region OnAfterRead
  public delegate void AfterReadHandler(object sender,System.EventArgs e);
  [System.ComponentModel.Description("After reading current record value")]
  [System.ComponentModel.Browsable(true)]
  [System.ComponentModel.Category("Torlevik")]
  public event AfterReadHandler AfterRead;
  /// <summary>
  /// Only with a hidden parent, and only when the current record id differs from _lastIdFilled,
  /// pending changes are accepted, so edits of the previous record stop counting in GetIsModified.
  /// The id here is read from Form.DataSource, while PreFillWithData reads SigForm.SourceTable.
  /// With no parent, neither branch runs and only the event is raised.
  /// </summary>
  public virtual void OnAfterRead(EventArgs e)
  {
   if(Parent!=null && !Parent.Visible)
    if(_grid!=null)
     if(_grid.DataSource!=null)
      if(_grid.DataSource is System.Data.DataTable)
       if(_lastIdFilled!=Form.DataSource.Rows[0][Form.Smodule.Substring(0,1)+"_Id"].ToString())
        ((System.Data.DataTable)_grid.DataSource).AcceptChanges();
   if(Parent!=null && Parent.Visible && ! doNotFillWithDataInAfterRead)FillWithData();
   if(AfterRead!=null)AfterRead(this,e);
  }
  #endregion
  #region OnBeforeWrite
  public delegate void BeforeWriteHandler(object sender,System.EventArgs e);
  [System.ComponentModel.Description("Before writing current record value")]
  [System.ComponentModel.Browsable(true)]
  [System.ComponentModel.Category("Torlevik")]
  public event BeforeWriteHandler BeforeWrite;
  public virtual void OnBeforeWrite(EventArgs e)
  {
   if(BeforeWrite!=null)BeforeWrite(this,e);
  }
  #endregion OnBeforeWrite
  #region OnAfterWrite
  public delegate void AfterWriteHandler(object sender,System.EventArgs e);
  [System.ComponentModel.Description("After writing current record value")]
  [System.ComponentModel.Browsable(true)]
  [System.ComponentModel.Category("Torlevik")]
  public event AfterWriteHandler AfterWrite;
  /// <summary>
  /// AcceptChanges marks every row Unchanged, so GetIsModified returns false after a save unless
  /// ModifDeleted is still set, because it is not reset here.
  /// </summary>
  public virtual void OnAfterWrite(System.EventArgs e)
  {
   if(_grid!=null)
    if(_grid.DataSource!=null)
     if(_grid.DataSource is System.Data.DataTable)
      ((System.Data.DataTable)_grid.DataSource).AcceptChanges();
   if(AfterWrite!=null)AfterWrite(this,e);
  }
  #endregion OnAfterWrite
  #region OnAfterColumnsCreated
  public delegate void AfterColumnsCreatedHandler(object sender,System.EventArgs e);
  [System.ComponentModel.Description("After all columns have been created")]
  [System.ComponentModel.Browsable(true)]
  [System.ComponentModel.Category("Torlevik")]
  public event AfterColumnsCreatedHandler AfterColumnsCreated;
  /// <summary>
  /// Subscribers run before the grid's OnStandardColumnsCreated.
  /// </summary>
  internal virtual void OnAfterColumnsCreated()
  {
   if (AfterColumnsCreated != null) AfterColumnsCreated(this, new EventArgs());
   _grid.OnStandardColumnsCreated();
  }
  #endregion
  #region OnAssociatedPanelCreated
  public delegate void AssociatedPanelCreatedHandler(object sender,AssociatedPanelCreatedEventArgs e);
  [System.ComponentModel.Description("After the panel associated to the grid has been created")]
  [System.ComponentModel.Browsable(true)]
  [System.ComponentModel.Category("Torlevik")]
  public event AssociatedPanelCreatedHandler AssociatedPanelCreated;
  internal virtual void OnAssociatedPanelCreated(UserControl associatedPanel)
  {
   if(AssociatedPanelCreated!=null) AssociatedPanelCreated(this, new AssociatedPanelCreatedEventArgs(associatedPanel));
  }
  public class AssociatedPanelCreatedEventArgs : System.EventArgs
  {
   private UserControl _associatedPanel;
   public AssociatedPanelCreatedEventArgs(UserControl associatedPanel)
   {
    _associatedPanel=associatedPanel;
   }
   public UserControl AssociatedPanel
   {
    get{return _associatedPanel;}
   }
  }
  #endregion
  #region OnHeaderCreated
  public delegate void HeaderCreatedHandler(object sender,HeaderCreatedEventArgs e);
  [System.ComponentModel.Description("After the header associated to the grid has been created")]
  [System.ComponentModel.Browsable(true)]
  [System.ComponentModel.Category("Torlevik")]
  public event HeaderCreatedHandler HeaderCreated;
  internal virtual void OnHeaderCreated()
  {
   if(HeaderCreated!=null) HeaderCreated(this, new HeaderCreatedEventArgs());
  }
  public class HeaderCreatedEventArgs : System.EventArgs
  {
   public HeaderCreatedEventArgs()
   {
   }
  }
  #endregion
  #endregion
  /// <summary>
  /// Detaches the handler hooked in the constructor; ReadOnly changes on the grid no longer reach
  /// the buttons afterwards.
  /// </summary>
  public void Release()
  {
   if(_grid!=null)
    _grid.ReadOnlyChanged-=new EventHandler(this.grid_ReadOnlyChanged);
  }
  #region IMovableControl Members

  /// <summary>
  /// The explicit interface members below only forward to the inherited Control members of the same
  /// name.
  /// </summary>
  string IMovableControl.Name
  {
   get
   {
    return Name;
   }
   set
   {
    Name=value;
   }
  }

  bool IMovableControl.Enabled
  {
   get
   {
    return Enabled;
   }
   set
   {
    Enabled=value;
   }
  }

  Control IMovableControl.Parent
  {
   get
   {
    return Parent;
   }
   set
   {
    Parent=value;
   }
  }

  bool IMovableControl.Focus()
  {
   return Focus();
  }

  #endregion

 }//end class
}//end namespace

/*
 * Wraps the file browser from MercatorFileView so it can be placed as a movable control on a form.
 * It keeps a reference to its hosting form, a user-mode flag, an AfterDone flag and a list of
 * expressions, and it exposes the AfterRead, BeforeWrite and AfterWrite events through overridable
 * On methods. The IMovableControl members are implemented explicitly and pass straight through to
 * the inherited Control members. When the host is a SigForm, reading a record also turns the
 * control on or off.
 */
using MercatorApi;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;

namespace RennoRio.MovableControls
{
  [ToolboxItem(false)]
  [DesignerCategory("")]
  public class MovableFileView : MercatorFileView, IMovableControl, IDisposable
  {
    private RennoRio.MovableControls.Interfaces.IFormForMovableControls _form;
    private bool _userMode;
    internal bool afterDone;
    private List<MovableExpression> _expressionsToRefresh;

    public MovableFileView()
    {
    }
    #region _baseClass interface

    public RennoRio.MovableControls.Interfaces.IFormForMovableControls Form
    {
      get
      {
        return _form;
      }
      set
      {
        _form = value;
      }
    }

    public bool UserMode
    {
      get
      {
        return _userMode;
      }
      set
      {
        _userMode = value;
      }
    }

    public bool AfterDone
    {
      get
      {
        return afterDone;
      }
      set
      {
        afterDone = value;
      }
    }

    public List<MovableExpression> ExpressionsToRefresh
    {
      get { return _expressionsToRefresh; }
      set
      {
        _expressionsToRefresh = value;
      }
    }

    #endregion
    #region Event AfterRead
    public delegate void AfterReadHandler(object sender, EventArgs e);
    [Category("Mercator")]
    [Description("After reading current record value")]
    [Browsable(true)]
    public event AfterReadHandler AfterRead;
    public virtual void OnAfterRead(EventArgs e)
    {
      // On a SigForm the control is enabled only when the current row's column named Letter1
      // followed by "LETTRO" is not blank after trimming. Changing Enabled makes the base class
      // swap the file view for its placeholder rectangle. This happens before AfterRead handlers
      // run, so they see the updated state.
      if (Form is RennoRio.Forms.Sig.SigForm f)
      {
        Enabled = f.DataSourceRow[f.Sig.Letter1 + "LETTRO"].ToString().Trim() != "";
      }
      AfterRead?.Invoke(this, e);
    }
    #endregion

    #region Event BeforeWrite

    public delegate void BeforeWriteHandler(object sender, EventArgs e);
    [Category("Mercator")]
    [Description("Before writing current record value")]
    [Browsable(true)]
    public event BeforeWriteHandler BeforeWrite;
    public virtual void OnBeforeWrite(EventArgs e)
    {
      BeforeWrite?.Invoke(this, e);
    }


    #endregion
    #region Event AfterWrite

    public delegate void AfterWriteHandler(object sender, EventArgs e);
    [Category("Mercator")]
    [Description("After writing current record value")]
    [Browsable(true)]
    public event AfterWriteHandler AfterWrite;
    public virtual void OnAfterWrite(EventArgs e)
    {
      AfterWrite?.Invoke(this, e);
    }

    #endregion


    #region IMovableControl interface
    /// <summary>
    /// Explicit implementations so callers that hold an IMovableControl reach the same Name,
    /// Enabled, Parent and Focus as the Control base.
    /// </summary>
    string IMovableControl.Name
    {
      get { return Name; }
      set { Name = value; }
    }

    bool IMovableControl.Enabled
    {
      get { return Enabled; }
      set { Enabled = value; }
    }


    Control IMovableControl.Parent
    {
      get { return Parent; }
      set { Parent = value; }
    }

    bool IMovableControl.Focus()
    {
      return Focus();
    }


    #endregion
  }
}

/*
 * Provides an HTML editor that a movable form can host, bind to a data column, validate, and make
 * read-only. The constructor puts the editor in design mode with its toolbar and hooks key and
 * highlight handlers. Page Down, Page Up and End are caught in ProcessCmdKey and fed to the same
 * handler that KeyDown uses. That handler hands Page Down and Page Up to the form's tab navigation
 * and End to the form's EndKeyAction. Assigning Source to one of nine pooled strings adds a note
 * combo unless the box is read-only, and OnReadOnlyChanged keeps that combo's visibility in step.
 * Entering the box applies the validation highlight and leaving it clears the highlight.
 * AfterRead, BeforeWrite and AfterWrite are raised only when a caller invokes the matching On
 * method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MercatorHtml;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Validators;

namespace RennoRio.MovableControls
{
    #region MovableHtmlBox
    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer toolbox. The explicit interface
    /// members at the end route IMovableControl calls to the control's own inherited members.
    /// </summary>
    [ToolboxItem(false)]                    //paramétrages visuels ici
    [DesignerCategory("")]
    public class MovableHtmlBox : MercatorHtml.HtmlEditor, IMovableControlWithSource, IMovableControlReadOnlyReadOnlyOri, IExecScript, IReleasableMovableControl
    {
        /// <summary>
        /// Win32 key-down message id. ProcessCmdKey uses it so that other messages arriving there,
        /// such as system key-downs, skip the custom routing.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;

        #region Implementation
            #region Source

                private String _source = "";

                /* <summary>       
                 * Récupère ou affecte le champ source du contrôle
                 * </summary>   
                 */
                public String Source
                {
                    get { return _source; }
                    set
                    {
                        // The value is stored before the comparison, so the early return still
                        // keeps it. A note combo is added only when Source equals one of the nine
                        // pooled strings and the box is not ReadOnly.
                        _source = value;

                        //Ajout d'une image note
                        if ((_source != StringTable.StringPool.GetString(1812205)) &&
                            (_source != StringTable.StringPool.GetString(1812216)) &&
                            (_source != StringTable.StringPool.GetString(1812227)) &&
                            (_source != StringTable.StringPool.GetString(1812238)) &&
                            (_source != StringTable.StringPool.GetString(1812249)) &&
                            (_source != StringTable.StringPool.GetString(1812260)) &&
                            (_source != StringTable.StringPool.GetString(1812271)) &&
                            (_source != StringTable.StringPool.GetString(1812282)) &&
                            (_source != StringTable.StringPool.GetString(1812293))) return;
                        if (!ReadOnly)
                            MovableStatic.addNoteComboToControl(this);
                    }
                }

            #endregion
            #region ExecScript
                private bool _execScript;

                public bool ExecScript
                {
                    get { return _execScript; }
                    set { _execScript = value; }
                }
            #endregion
            #region Validator
            ControlValidator _validator;

            public ControlValidator Validator
            {
                get { return _validator; }
                set { _validator = value; }
            }
            #endregion
            #region Xtype
                private int _xtype; 
                /* <summary>       
                 * Xtype
                 * </summary>   
                 */
                public int Xtype
                {
                    get { return _xtype; }
                    set { _xtype = value; }
                }
            #endregion
            #region ReadOnlyOri

                private bool _readOnlyOri;

                public bool ReadOnlyOri
                {
                    get { return _readOnlyOri; }
                    set { _readOnlyOri = value; }

                }
            #endregion
            #region Niveau2Ori
                /// <summary>
                /// new int() is 0, so the original level starts at zero.
                /// </summary>
                private int niveau2Ori = new int();

                public int Niveau2Ori
                {
                    get { return niveau2Ori; }
                    set { niveau2Ori = value; }
                }
            #endregion
            #region Dept2Ori
                private String dept2Ori = "";

                public String Dept2Ori
                {
                    get { return dept2Ori; }
                    set { dept2Ori = value; }
                }
            #endregion
            #region Form
                private IFormForMovableControls _form;

                public IFormForMovableControls Form
                {
                    get { return _form; }
                    set { _form = value; }
                }
            #endregion
            #region UserMode

                private bool _userMode = false;

                public bool UserMode
                {
                    get { return _userMode; }
                    set
                    {
                        _userMode = value;
                    }
                }
            #endregion
            #region AfterDone

                internal bool afterDone;

                public bool AfterDone
                {
                    get { return afterDone; }
                    set
                    {
                        afterDone = value;
                    }
                }
            #endregion
            #region Tag1
                internal string _tag1 = "";
                public string Tag1
                {
                    get { return _tag1; }
                    set { _tag1 = value; }
                }
            #endregion
            #region Tag2

            internal string _tag2 = "";
            public string Tag2
            {
                get { return _tag2; }
                set { _tag2 = value; }
            }
            #endregion

            #region ExpressionsToRefresh
                private List<MovableExpression> _expressionsToRefresh;

                public List<MovableExpression> ExpressionsToRefresh
                {
                    get { return _expressionsToRefresh; }
                    set { _expressionsToRefresh = value; }
                }
            #endregion

            #region BoundInlineBrowsers
                private List<MovableInlineBrowser> _boundInlineBrowsers;

                public List<MovableInlineBrowser> BoundInlineBrowsers
                {
                    get { return _boundInlineBrowsers; }
                    set { _boundInlineBrowsers = value; }
                }
            #endregion

            /// <summary>
            /// OnReadOnlyChanged checks this for null, so boxes that never receive a note combo are
            /// handled.
            /// </summary>
            internal ComboBoxNote comboBoxNote;
        #endregion
        #region ctor
            /// <summary>
            /// The document fields and the font list are cleared and HtmlText is set to empty, so a
            /// later data binding starts from a blank editor with the toolbar shown and design mode
            /// on.
            /// </summary>
            public MovableHtmlBox()
            {
                this.BorderWidth = 1;
                this.BorderStyle = BorderStyle.FixedSingle;
                this.DocumentHTML = null;
                this.DocumentText = null;
                this.EditToolbarVisible = true;
                this.Fonts = null;
                this.HTMLDesignMode = true;
                this.RenderMode = ToolStripRenderMode.Professional;
                this.HtmlText = "";
                this.KeyDown += new System.Windows.Forms.KeyEventHandler(MovableHtmlBox_KeyDown);
                this.CheckHighlighter += new EventHandler(MovableHtmlBox_CheckHighlighter);

            }

            /// <summary>
            /// Raised by the editor. The highlight is applied only when a form and its Highlighter
            /// are both assigned.
            /// </summary>
            private void MovableHtmlBox_CheckHighlighter(object sender, EventArgs e)
            {
                if (_form != null)
                {
                    if (_form.Highlighter != null)
                    {
                        _Divers.ApplyValidationHighlight(this, _form, ReadOnly);
                    }
                }
            }

            /// <summary>
            /// Page Down is sent to InterceptPageDown only when the form has a tab strip with more
            /// than one tab and a selected tab. With a single tab, the key falls through the
            /// remaining checks, matches none, and nothing happens here.
            /// </summary>
            private void MovableHtmlBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Next)
                {
                    if (_form != null)
                        if (_form.TabStrip != null)
                            if (_form.TabStrip.Tabs.Count > 1)
                                if (_form.TabStrip.SelectedTab != null)
                                {
                                    MovableStatic.InterceptPageDown(_form, e);
                                    return;
                                }
                }
                // Page Up follows the same conditions, but goes to InterceptPageUp.
                if (e.KeyCode == System.Windows.Forms.Keys.Prior)
                {
                    if (_form != null)
                        if (_form.TabStrip != null)
                            if (_form.TabStrip.Tabs.Count > 1)
                                if (_form.TabStrip.SelectedTab != null)
                                {
                                    MovableStatic.InterceptPageUp(_form, e);
                                    return;
                                }
                }
                // End is passed to the form's EndKeyAction only when a form is assigned.
                if (e.KeyCode == System.Windows.Forms.Keys.End)
                {
                    if (_form != null)
                        _form.EndKeyAction(e);
                    // The return runs whether or not a form is assigned, so End never reaches
                    // later code in this handler.
                    return;
                }
            }

            /// <summary>
            /// Processes a command key.
            /// </summary>
            /// <param name="msg">A  <see cref="T:System.Windows.Forms.Message" />, passed by reference, that represents the Win32 message to process.</param>
            /// <param name="keyData">One of the  <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.</param>
            /// <returns>
            /// <c>true</c> if the character was processed by the control; otherwise, <c>false</c>.
            /// </returns>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                // Only plain key-downs are routed. A key with modifiers, such as Shift+Page Down,
                // produces keyData that differs from Keys.Next and goes straight to the base.
                if (msg.Msg == WM_KEYDOWN)
                {
                    if (keyData == Keys.Next || keyData == Keys.Prior || keyData == Keys.End)
                    {
                        // The handler is called directly with a null sender and a fresh
                        // KeyEventArgs. If the interceptors or EndKeyAction set Handled, returning
                        // true stops the base from also processing the key.
                        KeyEventArgs Ev = new KeyEventArgs(keyData);
                        this.MovableHtmlBox_KeyDown(null, Ev);
                        if (Ev.Handled)
                            return true;
                    }
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }
        #endregion
        #region Methods
            #region <MakeDataBindings>
                /* <summary>
                 * Fait la liaison du champ source avec le dataTable dataSource
                 * </summary>        
                 * <param name="dataSource">Le dataTable avec lequel faire la liaison</param>
                 */
                public void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode)
                {
                    // HtmlText is bound to the column whose name is Source, with formatting
                    // disabled, so Source must be set before this is called. The update mode
                    // decides when edits are pushed back to the table.
                    Binding binding = this.DataBindings.Add("HtmlText", dataSource, this.Source, false, updateMode);
                }
            #endregion
            #region <OnEnter>
                protected override void OnEnter(EventArgs e)
                {
                    base.OnEnter(e);
                    // This is the counterpart of OnLeave: the highlight is applied on entry and
                    // cleared on exit.
                    _Divers.ApplyValidationHighlight(this, _form, ReadOnly);
                }
            #endregion
            #region <OnLeave>
                protected override void OnLeave(EventArgs e)
                {
                    base.OnLeave(e);
                    // Clears the highlight set on entry, when both the form and its
                    // Highlighter are assigned.
                    if (_form != null && _form.Highlighter != null)
                        _form.Highlighter.SetHighlightColor(this, DevComponents.DotNetBar.Validator.eHighlightColor.None);
                }
            #endregion

            protected override void OnReadOnlyChanged()
            {
                base.OnReadOnlyChanged();
                // The note combo is visible exactly when the box is editable, which matches the
                // Source setter that adds it only when the box is not ReadOnly.
                if (comboBoxNote != null) comboBoxNote.Visible = !ReadOnly;
            }
        #endregion
        #region Events Handles
            #region AfterRead
                /// <summary>
                /// Each of the three events is raised through its On method, and the null check
                /// skips raising when there are no subscribers.
                /// </summary>
                public delegate void AfterReadHandler(object sender, EventArgs e);
                [Category("Mercator")]
                [Description("After reading current record value")]
                [Browsable(true)]
                public event AfterReadHandler AfterRead;
    
                public virtual void OnAfterRead(EventArgs e)
                {
                    if (AfterRead != null)  // if event has subscribers
                        AfterRead(this, e);    // call subscribed event handlers
                }
            #endregion
            #region BeforeWrite
                public delegate void BeforeWriteHandler(object sender, EventArgs e);
                [Category("Mercator")]
                [Description("Before writing current record value")]
                [Browsable(true)]
                public event BeforeWriteHandler BeforeWrite;

                public virtual void OnBeforeWrite(EventArgs e)
                {
                    if (BeforeWrite != null)  // if event has subscribers
                        BeforeWrite(this, e);    // call subscribed event handlers
                }
            #endregion
            #region AfterWrite
                public delegate void AfterWriteHandler(object sender, EventArgs e);

                [Category("Mercator")]
                [Browsable(true)]
                [Description("After writing current record value")]
                public event AfterWriteHandler AfterWrite;

                public virtual void OnAfterWrite(EventArgs e)
                {
                    if (AfterWrite != null)  // if event has subscribers
                        AfterWrite(this, e);    // call subscribed event handlers
                }
            #endregion
            
            #region doCheckSnapshotBeforeWrite
                internal void doCheckSnapshotBeforeWrite()
                {
                   
                }
		#endregion
   
        #endregion

        #region IMovableControlCommon membres
               
           #region Name
            /// <summary>
            /// The explicit interface members forward to base members, so callers using the
            /// interfaces reach the editor's own name, enabled state, parent and read-only flag.
            /// </summary>
            string IMovableControl.Name
            {
                get
                {
                    return base.Name;
                }
                set
                {
                    base.Name = value;
                }
            }
            #endregion

            #region Enabled
    
            bool IMovableControl.Enabled
            {
                get
                {
                    return base.Enabled;
                }
                set
                {
                    base.Enabled = value;
                }
            }
            #endregion

            #region Parent
            System.Windows.Forms.Control IMovableControl.Parent
            {
                get
                {
                    return this.Parent;
                }

                set
                {
                    this.Parent = value;
                }
            }

            /// <summary>
            /// An explicit interface member cannot be called through this, so this.Focus() resolves
            /// to the control's Focus method rather than recursing into this member.
            /// </summary>
            bool IMovableControl.Focus()
            {
                return this.Focus();
            }

            #endregion
            #region ReadOnly
            /// <summary>
            /// Setting ReadOnly through the interface assigns base.ReadOnly, the same flag that
            /// OnReadOnlyChanged and the Source setter read.
            /// </summary>
            bool IMovableControlReadOnlyReadOnlyOri.ReadOnly
            {
                get
                {
                    return base.ReadOnly;
                }
                set
                {
                    base.ReadOnly = value;
                }
            }
            #endregion
            #region Release
            /// <summary>
            /// As with Focus, this.Release() resolves to the class's accessible Release member, not
            /// back to this explicit implementation.
            /// </summary>
            void IReleasableMovableControl.Release()
            {
                this.Release();
            }
            #endregion
        #endregion
    }
    #endregion
}

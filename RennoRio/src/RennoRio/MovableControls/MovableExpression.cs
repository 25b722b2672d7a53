/*
 * Shows, in a read-only multiline box, the text returned by a compiled expression class.
 * OnAfterRead calls Evaluate, which finds this control's row in the form's Assemblies table, loads
 * the stored assembly bytes and invokes the static Evaluate method of the type named
 * "ExpressionControl_" plus the row's guid. The guid and type are cached, so the lookup runs at
 * most once per instance after a matching row is found. The result goes to Text and, when Source
 * names a string column, into the first data row. Load or call errors are kept in assemblyError
 * and shown when the box is clicked.
 */
using System;
using System.Windows.Forms;
using LogicNP;
using DevComponents.DotNetBar.Controls;
using System.Reflection;
using System.Reflection.Emit;
using System.ComponentModel;
using DevComponents.DotNetBar.Validator;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// Also called "simple fileview")
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    public class MovableExpression : TextBoxX, Interfaces.IMovableControl, Interfaces.IReleasableMovableControl
    {
        #region Constructor

        public MovableExpression()
        {
            // The text is always produced by Evaluate, and OnEnter passes this flag on to the
            // validation highlight.
            this.ReadOnly = true;

            this.Border.Class = "TextBoxBorder";
            this.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;

            this.PreventEnterBeep = true;
            this.Multiline = true;

            // The menu holds one Copy item, and ContextMenu_Popup relies on it being at index 0.
            this.ContextMenu = new ContextMenu(new MenuItem[]{new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "&Copier", "&Copy", "&Cópia"), new EventHandler(mi_Copy), Dialogs2.Resources2.contextmenu_copy)});
            // Release unsubscribes this handler before it disposes the menu.
            this.ContextMenu.Popup += new EventHandler(ContextMenu_Popup);
        }
        #endregion

        /// <summary>
        /// OnLeave and Evaluate use this without a null check, so it must be set before the control
        /// gets focus or is evaluated.
        /// </summary>
        private Interfaces.IFormForMovableControls _form;	public Interfaces.IFormForMovableControls Form	{ get{ return _form;} set{_form=value; }}

        # region Primary Properties

        private bool _userMode;		public bool UserMode	{ get { return _userMode; } set { _userMode = value; }}

        /// <summary>
        /// AfterDone flag
        /// </summary>
        public bool AfterDone           { get { return afterDone; } set { afterDone = value; }}
        internal bool afterDone;

        /// <summary>
        /// Liste des contrôles à recalculer quand le contrôle quitte le record
        /// </summary>
        public System.Collections.Generic.List<MovableExpression> ExpressionsToRefresh { get { return _expressionsToRefresh; } set { _expressionsToRefresh = value; } }
        private System.Collections.Generic.List<MovableExpression> _expressionsToRefresh;
        #endregion

        # region Extended properties

        /// <summary>
        /// Only its emptiness is tested here: an empty code makes doEvaluate return "" without any
        /// assembly lookup.
        /// </summary>
        private string _code = "";      public string Code         { get { return _code; } set { _code = value; } }
        private string[] _refreshedBy;  public string [] RefreshedBy { get { return _refreshedBy; } set { _refreshedBy = value; } }
        /// <summary>
        /// Names a column of the form's DataSource that receives the result; an empty value turns
        /// the write-back off.
        /// </summary>
        private string _source = "";    public string Source { get { return _source; } set { _source = value; } }

        #endregion

        public bool DoNotUpdateAmbientProperties { get { return true; } }

        private void ContextMenu_Popup(object sender, EventArgs e)
        {
            // Copy is enabled only while some text is selected.
            this.ContextMenu.MenuItems[0].Enabled = (this.SelectionLength > 0);
        }
        private void mi_Copy(object sender, EventArgs e)
        {
            this.Copy();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            RennoRio._Divers.ApplyValidationHighlight(this, _form, this.ReadOnly);
        }
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Clears the highlight set in OnEnter before the form is told that focus has left.
            _form.Highlighter.SetHighlightColor(this, eHighlightColor.None);
            _form.AfterLeaveControl(this);
        }

        #region MovableSqlFileView events

        /// <summary>
        /// Custom event that will be raised when the current record value is done reading
        /// </summary>
        /// <param name="sender">The Code object</param>
        /// <param name="e">Event parameters</param>
        public delegate void AfterReadHandler(object sender, EventArgs e);

        /// <summary>
        /// ON READ DONE Event
        /// </summary>
        [Category("Mercator")]
        [Browsable(true)]
        [Description("After reading current record value")]
        public event AfterReadHandler AfterRead;

        /// <summary>
        /// Method that will call the event
        /// </summary>
        /// <param name="e">Event parameter</param>
        public virtual void OnAfterRead(EventArgs e)
        {
            // Text is replaced before handlers run, so AfterRead subscribers see the new value.
            this.Text = this.Evaluate();
            if (AfterRead != null) AfterRead(this, e);
        }
        public string Evaluate()
        {
            // A null table means no assemblies were loaded; Text then becomes "".
            if (this.Form.Assemblies == null) return "";

            // The assembly-resolve hook is added only for the duration of the load and call in
            // doEvaluate.
            RennoRio._Divers.AssemblyResolveSet();
            string res = doEvaluate();
            RennoRio._Divers.AssemblyResolveRemove();

            // The write-back needs a non-empty Source, a data source with at least one row, and an
            // existing column of type string. Only row 0 is updated.
            if (!string.IsNullOrEmpty(this._source))
                if (this._form.DataSource != null)
                    if (this._form.DataSource.Rows.Count > 0)
                        if (this._form.DataSource.Columns.Contains(this._source))
                            if (this._form.DataSource.Columns[this._source].DataType == typeof(string))
                                MercatorApi.Api.SmartReplace(this._form.DataSource.Rows[0], this._source, res.TrimEnd()); // replace = réécriture éventuelle du champ calculé, trimend pour garder la finalité (de longueur variable normalement), sinon le champ est mis à jour avec des espaces en fin et la requête n'est jamais résolue

            // The caller gets the untrimmed result; only the stored copy is trimmed.
            return res;
        }
        /// <summary>
        /// Stays null until a matching Assemblies row is found, and while null the row lookup is
        /// repeated on each call.
        /// </summary>
        internal string Guid;
        /// <summary>
        /// Stays null when the stored bytes are empty or loading fails, which makes later calls
        /// return "".
        /// </summary>
        internal Type type;
        /// <summary>
        /// A non-empty value is shown to the user in OnClick.
        /// </summary>
        internal string assemblyError = "";
        private string doEvaluate()
        {
            // Cleared first so that a successful evaluation drops an earlier error.
            assemblyError = "";

            System.Data.DataRow[] drs;
            if (_code != "")
                if (Guid == null)
                {
                    // Matches NameAssembly against a pooled prefix, the quote-stripped short
                    // module name and this control's Name. Only the first matching row is used.
                    drs = this.Form.Assemblies.Select(string.Format("NameAssembly = '{0}'", Dialogs2.StringPool.GetString(1433291) + MercatorApi.Api.UnquoteSql(Tools.MovableStatic.ShortModuleForAssemblies(this.Form.Smodule)) + base.Name));

                    // Guid stays null here, so the next evaluation retries the lookup.
                    if (drs.Length == 0) return MercatorApi.Api.Iif_langue(Globals.Langue, 7); // la liste a été chargée, mais l'id est introuvable
                    byte[] assemblyZs = (byte[])drs[0]["Assembly"];
                    // Guid is set before loading is tried, so a failed load is not retried on
                    // later calls.
                    Guid = drs[0]["guid"].ToString();

                    // With an empty byte array, type stays null and the method falls through to
                    // return "".
                    if (assemblyZs.Length > 0)
                    {
                        try
                        {
                            Assembly assembly1 = Assembly.Load(assemblyZs);
                            // throwOnError is true and the match is case-sensitive, so a missing
                            // type ends in the catch below.
                            type = assembly1.GetType("ExpressionControl_" + Guid, true, false);
                        }
                        catch (Exception vErr)
                        {
                            // The message joins a localized prefix, the exception message and, if
                            // present, the inner exception's message.
                            assemblyError = _Divers.Iif_langue(Globals.Langue, "L'assemblage nommé './AssemblyName/' a une erreur :\r\n\r\n", "The assembly named '", "O término dobrado nomeado '") + "\r\n\r\n" + vErr.Message + (vErr.InnerException != null ? "\r\n\r\n" + vErr.InnerException.Message : "");
                            return "(error)";
                        }
                    }
                }

            if (_code != "" && Guid != null && type != null)
            {
                try
                {
                    // Looks for a static overload that takes a MovableExpression. If there is
                    // none, methodInfo1 is null and the next line throws into the catch below.
                    MethodInfo methodInfo1 = type.GetMethod("Evaluate", new Type[] { typeof(MovableExpression) });
                    // The target is null because the method is static; the control itself is
                    // passed so the compiled code can read it and its form.
                    object otext = methodInfo1.Invoke(null, new object[] { this });

                    return otext.ToString();
                }
                catch (Exception vErr)
                {
                    // Invoke wraps exceptions thrown by the compiled code in a
                    // TargetInvocationException, so that code's own message is in InnerException.
                    assemblyError = _Divers.Iif_langue(Globals.Langue, "L'assemblage nommé './AssemblyName/' a une erreur :\r\n\r\n", "The assembly named '", "O término dobrado nomeado '") + "\r\n\r\n" + vErr.Message + (vErr.InnerException != null ? "\r\n\r\n" + vErr.InnerException.Message : "");
                    return "(error)";
                }

            }
            // Reached when Code is empty or no type could be loaded.
            return "";
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Shows the details behind an "(error)" result.
            if (assemblyError != "") RennoRio.Dialogs.Stop(this.assemblyError);
        }

        /// <summary>
        /// RELEASE RESSOURCES
        /// </summary>
        public void Release()
        {
            // The null check makes a second Release call do nothing.
            if (this.ContextMenu != null)
            {
                // A new delegate built on the same method and instance compares equal, so this
                // removes the handler added in the constructor.
                this.ContextMenu.Popup -= new EventHandler(ContextMenu_Popup);
                this.ContextMenu.Dispose();
                this.ContextMenu = null;
            }
        }

        /// <summary>
        /// Custom event that will occur right before the current record value is written
        /// </summary>
        /// <param name="sender">The Code object</param>
        /// <param name="e">Event parameters</param>
        public delegate void BeforeWriteHandler(object sender, EventArgs e);

        /// <summary>
        /// BEFORE FIELDS WRITTEN
        /// </summary>
        [Category("Mercator")]
        [Browsable(true)]
        [Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;

        /// <summary>
        /// Method that will call the event
        /// </summary>
        /// <param name="e">Event parameter</param>
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null) BeforeWrite(this, e);
        }

        /// <summary>
        /// Custom event that will occur right after the current record value has been written
        /// </summary>
        /// <param name="sender">The Code object</param>
        /// <param name="e">Event parameters</param>
        public delegate void AfterWriteHandler(object sender, EventArgs e);

        /// <summary>
        /// AFTER FIELDS WRITTEN
        /// </summary>
        [Category("Mercator")]
        [Browsable(true)]
        [Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;

        /// <summary>
        /// Method that will call the event
        /// </summary>
        /// <param name="e">Event parameter</param>
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null) AfterWrite(this, e);
        }
        #endregion


        #region IMovableControl members

        /// <summary>
        /// The explicit interface members below forward to the inherited Control members.
        /// </summary>
        string Interfaces.IMovableControl.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        bool Interfaces.IMovableControl.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        Control Interfaces.IMovableControl.Parent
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

        bool Interfaces.IMovableControl.Focus()
        {
            return this.Focus();
        }
        #endregion
    }
}

/*
 * A movable form button that runs code compiled into an assembly kept in the form's Assemblies
 * table. On the first click with non-empty Code, doClick finds the row for this form module and
 * button name. It loads the stored bytes and caches Guid and type from them. Every click then
 * invokes a static method of that type, passing the button, and shows errors in a localized
 * message box. The remaining members implement IMovableControl and raise the read and write events
 * for callers.
 */
using System.Data;
using System.Reflection;

namespace RennoRio.MovableControls
{
    [System.ComponentModel.DesignerCategory(""), System.ComponentModel.ToolboxItem(false)]
    public partial class MovableButton
        : System.Windows.Forms.Button, Interfaces.IMovableControl
    {
        #region "Delegate(s)"
	
        /// <summary>
        /// The three delegates share the standard sender and EventArgs shape.
        /// </summary>
        public delegate void AfterReadHandler(System.Object sender, System.EventArgs e);
	
        public delegate void BeforeWriteHandler(System.Object sender, System.EventArgs e);
	
        public delegate void AfterWriteHandler(System.Object sender, System.EventArgs e);

        #endregion

        #region "Variable(s)"

        /// <summary>
        /// Host form that supplies Assemblies and Smodule for the lookup in doClick.
        /// </summary>
        private Interfaces.IFormForMovableControls _form;
        private bool _userMode;
        internal bool afterDone;
        /// <summary>
        /// Starts empty. doClick does nothing until Code is set to a non-empty value.
        /// </summary>
        private string _code = "";
        private System.Collections.Generic.List<MovableExpression> _expressionsToRefresh;

        /// <summary>
        /// Stays null until a matching Assemblies row is found. Once set, the lookup is never
        /// repeated.
        /// </summary>
        internal string Guid;
        /// <summary>
        /// Type loaded from the stored assembly. It stays null if the bytes are empty or loading
        /// failed.
        /// </summary>
        internal System.Type type;

        #endregion

        #region "Constructor(s)"

        public MovableButton()
            : base()
        {
            // Flat style is applied only when Globals.StyleName equals one of two pooled strings.
            if (Globals.StyleName == Dialogs2.StringPool.GetString(5658) || Globals.StyleName == Dialogs2.StringPool.GetString(5669))
            {
                this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            }
        }

        #endregion

        #region "Event(s)"

        [System.ComponentModel.Description("After reading current record value"), System.ComponentModel.Category("Mercator"), System.ComponentModel.Browsable(true)]
        public event AfterReadHandler AfterRead;

        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Mercator"), System.ComponentModel.Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;

        [System.ComponentModel.Category("Mercator"), System.ComponentModel.Browsable(true), System.ComponentModel.Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;

        #endregion

        #region "Event(s) method(s)"

        /// <summary>
        /// The On... raisers are public so other code can fire these events. Each does nothing when
        /// no handler is attached.
        /// </summary>
        public virtual void OnAfterRead(System.EventArgs e)
        {
            if (AfterRead != null)
            {
                AfterRead(this, e);
            }
        }

        public virtual void OnBeforeWrite(System.EventArgs e)
        {
            if (BeforeWrite != null)
            {
                BeforeWrite(this, e);
            }
        }

        public virtual void OnAfterWrite(System.EventArgs e)
        {
            if (AfterWrite != null)
            {
                AfterWrite(this, e);
            }
        }

        #endregion

        #region "Method(s)"

        /// <summary>
        /// Click handlers run first, then the stored code. doClick is called between
        /// _Divers.AssemblyResolveSet and AssemblyResolveRemove.
        /// </summary>
        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
            _Divers.AssemblyResolveSet();
            this.doClick();
            _Divers.AssemblyResolveRemove();
        }

        /// <summary>
        /// Works in two phases. It first resolves Guid and type once, then invokes on every click
        /// where both are known.
        /// </summary>
        private void doClick()
        {
            if (_code != "")
            {
                // Form must be set here, because Form.Assemblies is read without a null check.
                if (Guid == null)
                {
                    if (this.Form.Assemblies != null)
                    {
                        // Filters Assemblies with a pooled format string. The value combines a
                        // pooled prefix, the quoted short module name of Form.Smodule and this
                        // button's Name.
                        System.Data.DataRow[] DR = this.Form.Assemblies.Select(string.Format(Dialogs2.StringPool.GetString(72234), Dialogs2.StringPool.GetString(1433282) + MercatorApi.Api.UnquoteSql(RennoRio.MovableControls.Tools.MovableStatic.ShortModuleForAssemblies(this.Form.Smodule)) + this.Name));
                        // With no row, a message is shown and Guid stays null, so the next click
                        // searches again.
                        if (DR.Length == 0)
                        {
                            Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                            return;
                        }

                        byte[] B = (byte[])DR[0][Dialogs2.StringPool.GetString(716787)];
                        // Guid is assigned before loading. After this, the lookup is skipped even
                        // if the bytes are empty or the load fails, leaving type null and the
                        // invocation below skipped.
                        this.Guid = DR[0][Dialogs2.StringPool.GetString(716804)].ToString();
                        if (B.Length > 0)
                        {
                            try
                            {
                                System.Reflection.Assembly ass = System.Reflection.Assembly.Load(B);
                                // GetType is asked to throw rather than return null and to match
                                // case exactly. A missing type therefore lands in the catch.
                                this.type = ass.GetType(Dialogs2.StringPool.GetString(1784958) + this.Guid, true, false);
                            }
                            catch (System.Exception ex)
                            {
                                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1191751), Dialogs2.StringPool.GetString(1191798), Dialogs2.StringPool.GetString(1191837)) + Dialogs2.StringPool.GetString(5503) + ex.Message + (ex.InnerException != null ? Dialogs2.StringPool.GetString(5503) + ex.InnerException.Message : ""));
                                return;
                            }
                        }
                    }
                }
            }

            if (_code != "" && this.Guid != null && this.type != null)
            {
                try
                {
                    // Finds a method with one MovableButton parameter and calls it with a null
                    // target, so it must be static. Its return value is ignored.
                    System.Reflection.MethodInfo mi = this.type.GetMethod(Dialogs2.StringPool.GetString(1629159), new System.Type[] { typeof(MovableButton) });
                    object B = mi.Invoke(null, new object[] { this });
                }
                catch (System.Exception ex)
                {
                    // If the method is missing, mi is null and the error ends here. For exceptions
                    // thrown inside the invoked code, the inner exception carries the real
                    // message.
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1191751), Dialogs2.StringPool.GetString(1191798), Dialogs2.StringPool.GetString(1191837)) + Dialogs2.StringPool.GetString(5503) + ex.Message + (ex.InnerException != null ? Dialogs2.StringPool.GetString(5503) + ex.InnerException.Message : ""));
                }
            }
        }

        #endregion

        #region "Implementation of Interfaces"

        /// <summary>
        /// The explicit interface members forward to the Control members of the same name.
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

        System.Windows.Forms.Control Interfaces.IMovableControl.Parent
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

        /// <summary>
        /// Only checked for being non-empty here. Its content is not read by this class.
        /// </summary>
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }

        /// <summary>
        /// Set by the host before clicks. Both the Assemblies lookup and the module name come from
        /// it.
        /// </summary>
        public Interfaces.IFormForMovableControls Form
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

        /// <summary>
        /// Stored for the interface only and not read in this class.
        /// </summary>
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

        /// <summary>
        /// Public view of the internal afterDone field, which other code in the assembly can also
        /// set directly.
        /// </summary>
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

        public bool DoNotUpdateAmbientProperties
        {
            // Always true for this control.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Holds whatever list is assigned, and is null until one is.
        /// </summary>
        public System.Collections.Generic.List<MovableExpression> ExpressionsToRefresh
        {
            get
            {
                return _expressionsToRefresh;
            }
            set
            {
                _expressionsToRefresh = value;
            }
        }

        #endregion
    }
}

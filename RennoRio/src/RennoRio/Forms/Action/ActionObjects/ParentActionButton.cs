/*
 * A button that opens the parent action of the action shown in the current actions form. The
 * static IsInstanciable check decides whether the control may be offered at all, and the
 * constructor binds it to the active ActionForm and disables it when no parent action can be read.
 * On click it reads PARENT_ACTION, type_sig and texte_sig from the engine's ACTIONS record and
 * passes them to Globals.MainInstance.OpenActionForm.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

#endregion

namespace RennoRio.Forms.Action.ActionObjects
{
    /// <summary>
    /// Bouton permettant d'ouvrir une fiche via les propriétés de l'action en cours.
    /// </summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class ParentActionButton : ButtonX , IMovableControl
    {


        #region property

        /// <summary>
        /// Assigned only in the constructor, from MovableStatic.Form. OnClick reads CurrentEngine
        /// through it at click time, not at construction.
        /// </summary>
        private ActionForm _ActionForm;

        private IFormForMovableControls _Form;
        public IFormForMovableControls Form
        {
            get { return _Form; }
            // Write-once while the field is null: after a non-null value is stored, later
            // assignments are silently ignored.
            set { if (_Form == null) _Form = value; }
        }

        private bool _UserMode;
        public bool UserMode
        {
            get { return _UserMode; }
            set { _UserMode = value; }
        }

        /// <summary>
        /// Internal backing field for AfterDone, so code in the same assembly can set it without
        /// the property.
        /// </summary>
        internal bool afterDone;
        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        private List<MovableExpression> _ExpressionsToRefresh;
        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return _ExpressionsToRefresh; }
            set { _ExpressionsToRefresh = value; }
        }

        /// <summary>
        /// retourne vrai si le controle peut être instancié en fonction du Form source ou de la version
        /// </summary>
        public static bool IsInstanciable()
        {
            // All checks must pass. The version must be at least 860, the option and the module
            // must both be present, and the form's data source must contain the three columns that
            // OnClick reads.
            if (Globals.VersionNumber < 860)
                return false;
            if (!Globals.OptionsValue.Contains("EXPTORLEVIK"))
                return false;
            if (!_Divers.IsModuleSelnora("EXPTORLEVIK"))
                return false;
            if (!MovableStatic.Form.DataSource.Columns.Contains("PARENT_ACTION"))
                return false;
            if (!MovableStatic.Form.DataSource.Columns.Contains("type_sig"))
                return false;
            if (!MovableStatic.Form.DataSource.Columns.Contains("texte_sig"))
                return false;
            return true;
        }




        #endregion property


        #region Event

        public delegate void AfterReadHandler(object sender, EventArgs e);

        public delegate void BeforeWriteHandler(object sender, EventArgs e);

        public delegate void AfterWriteHandler(object sender, EventArgs e);

        /// <summary>
        /// Each On… method below raises its event only when a handler is attached. Nothing in this
        /// class calls them itself.
        /// </summary>
        [

            Category(@"Torlevik"),
            Browsable(true),
            Description(@"After reading current record value")]
        public event AfterReadHandler AfterRead;
        public virtual void OnAfterRead(EventArgs e)
        {
            if (AfterRead != null)
                AfterRead(this, e);
        }

        [

            Category(@"Torlevik"),
            Browsable(true),
            Description(@"Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null)
                BeforeWrite(this, e);
        }

        [

            Category(@"Torlevik"),
            Browsable(true),
            Description(@"After writing current record value")]
        public event AfterWriteHandler AfterWrite;
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null)
                AfterWrite(this, e);
        }

        #endregion

        #region constructor

        public ParentActionButton()
        {
            #region AccesibleRole

            AccessibleRole = AccessibleRole.PushButton;

            #endregion

            #region Color

            ColorTable = eButtonColor.BlueWithBackground;

            #endregion

            #region Text

            Text = _Divers.Iif_langue(Globals.Langue, "Action parente", "Parent action", "Acción parente");

            #endregion

            // Construction fails with ApplicationException unless the active movable-control form
            // is an ActionForm. This also guarantees that _ActionForm is set for later use.
            if (MovableStatic.Form is ActionForm frm)
            {
                _ActionForm = frm;
                // The button starts disabled when there is no engine, or when PARENT_ACTION
                // converts to an empty string, meaning there is no parent to open. This is checked
                // only once, here.
                if (frm.CurrentEngine == null)
                    Enabled = false;
                else
                {
                    if (frm.CurrentEngine.ACTIONS["PARENT_ACTION"].ToString() == "")
                        Enabled = false;
                }
            }
            else
                throw new ApplicationException("This control could only be instanciate in an actions form.");
        }


        #endregion

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            RennoRio.Sig._SigEnum sgEnum;
            // An empty type_sig maps to _none. Any other text is parsed as a _SigEnum name or
            // numeric value, and text that matches neither makes Enum.Parse throw.
            if (_ActionForm.CurrentEngine.ACTIONS["type_sig"].ToString() == "")
                sgEnum = RennoRio.Sig._SigEnum._none;
            else
                sgEnum = (RennoRio.Sig._SigEnum)Enum.Parse(typeof(RennoRio.Sig._SigEnum), _ActionForm.CurrentEngine.ACTIONS["type_sig"].ToString());

            // Opens the parent action using its identifier, the parsed sig type and the texte_sig
            // text. The remaining arguments are passed as null, false, null.
            Globals.MainInstance.OpenActionForm(
                _ActionForm.CurrentEngine.ACTIONS["PARENT_ACTION"].ToString(),
                sgEnum,
                _ActionForm.CurrentEngine.ACTIONS["texte_sig"].ToString(),
                null, false, null);

        }

        /// <summary>
        /// These explicit IMovableControl members only forward to the inherited Control members of
        /// the same name.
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

        System.Windows.Forms.Control IMovableControl.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        bool IMovableControl.Focus()
        {
            return Focus();
        }
    }
}

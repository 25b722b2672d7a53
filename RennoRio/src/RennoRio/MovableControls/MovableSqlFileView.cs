using System;
using System.ComponentModel;
using LogicNP;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// Reprsents a movable FileView Control
    /// </summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class MovableSqlFileView : _BaseClasses.SqlFileView, Interfaces.IMovableControl, Interfaces.IMovableControlReadOnlyReadOnlyOri, Interfaces.IMovableObjectWithIsModified, Interfaces.IWritableMovableControl
    {
        # region Private fields and properties

        private Interfaces.IFormForMovableControls _form;
        private bool _userMode;
        /// <summary>
        /// This field backs AfterDone. It is internal so code in the same assembly can set it
        /// without going through the property.
        /// </summary>
        internal bool afterDone;
        /// <summary>
        /// These are the expressions to recalculate when this control leaves the record. The list
        /// is only stored here and may be null.
        /// </summary>
        private System.Collections.Generic.List<MovableExpression> _expressionsToRefresh;

        /// <summary>
        /// This keeps the original read-only state so it can be restored after a temporary change.
        /// </summary>
        private bool _readOnlyOri;	public bool ReadOnlyOri { get { return _readOnlyOri; } set { _readOnlyOri = value; }}

        private int niveau2Ori;		public int Niveau2Ori { get { return niveau2Ori; } set { niveau2Ori = value; }}
        private string dept2Ori = "";	public string Dept2Ori { get { return dept2Ori; } set { dept2Ori = value; }}
        # endregion

        # region Constructor
        /// <summary>
        ///  Default constructor
        /// </summary>
        public MovableSqlFileView()
            : base()
        {
        }
        # endregion

        # region Interface implementation (from IMovableControl and IMovableControlWithHeader)

        public Interfaces.IFormForMovableControls Form
        {
            get { return _form; }
            set { _form = value; }
        }

        public bool UserMode
        {
            get { return _userMode; }
            set { _userMode = value; }
        }
        #endregion

        /// <summary>
        /// AfterDone flag
        /// </summary>
        public bool AfterDone
        {
            get { return this.afterDone; }
            set { this.afterDone = value; }
        }

        /// <summary>
        /// Liste des contrôles à recalculer quand le contrôle quitte le record
        /// </summary>
        public System.Collections.Generic.List<MovableExpression>  ExpressionsToRefresh
        {
            get { return _expressionsToRefresh; }
            set { _expressionsToRefresh = value; }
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
            // Only a SigForm exposes the current row and the letter used to build the
            // "<letter>_path" column name, so other forms skip the enable check.
            if (Form is Forms.Sig.SigForm)
            {
                RennoRio.Forms.Sig.SigForm sig = (Forms.Sig.SigForm)Form;
                // Calling ToString() first keeps this working when the column holds a non-string
                // value, so the control is enabled only when the record has a non-blank storage
                // path.
                this.Enabled = (sig.DataSourceRow[sig.Sig.Letter1 + "_path"].ToString().Trim() != ""); // Modif 14/03/2011 : Ajouté .ToString() car pour les modules non installés, X_path est de type Boleen et lève une exception.
                // When the control is disabled, the base path is cleared so no path is computed
                // for a record that has none.
                if (!(this.Enabled) && this.BasePath != null)
                    this.BasePath = null; // Réinitialiser la source pour éviter le calcul du chemin quand le filtre filname n'est pas posé et entraine une exception.
            }

            // The subscribers run after Enabled and BasePath are set, so handlers see the state
            // for the new record.
            if (AfterRead != null) AfterRead(this, e);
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

        string Interfaces.IMovableControl.Name
        {
            get
            {
                // Each explicit interface member forwards to the Control member of the same name,
                // so callers using the interface get the normal control behaviour.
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
        
        #endregion
    }
}

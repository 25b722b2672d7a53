/*
 * Serves as the base for widgets: a 148-pixel square, font-scaled user control with a single
 * border. It stores four layout flags for its host and exposes Shown and Destroy events, which the
 * host raises through OnShown and OnDestroy.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace RennoRio.Widgets
{
    public class WidgetBaseControl : UserControl
    {
        #region Public Events

        public event EventHandler Shown;
        public event DestroyEventHandler Destroy;

        #endregion

        #region Public Classes

        /// <summary>
        /// Handlers may set Cancel. Because OnDestroy passes the caller's own instance, the caller
        /// can read Cancel after the call.
        /// </summary>
        public class DestroyEventArgs : EventArgs
        {
            public bool Cancel;

            DestroyReasons _destroyReason;
            public DestroyEventArgs(DestroyReasons destroyReason)
            {
                this._destroyReason = destroyReason;
            }

            public DestroyReasons DestroyReason
            {
                get { return _destroyReason; }
            }
        }

        public delegate void DestroyEventHandler(object sender, DestroyEventArgs e);

        public enum DestroyReasons
        {
            SessionClose,
            UserRequest
        }

        #endregion

        #region Private Fields

        bool _sizable            = true;
        bool _closable           = true;
        bool _fill               = false;
        bool _saveSize           = false;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Public Properties

        /// <summary>
        /// The DefaultValue attributes match the field initialisers, so the designer treats
        /// unchanged values as defaults and does not serialise them.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool Sizable
        {
            get { return _sizable; }
            set { _sizable = value; }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool Closable
        {
            get { return _closable; }
            set { _closable = value; }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool Fill
        {
            get { return _fill; }
            set { _fill = value; }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool SaveSize
        {
            get { return _saveSize; }
            set { _saveSize = value; }
        }

        #endregion

        #region Constructors

        public WidgetBaseControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Raises Shown with empty arguments, and does nothing when no handler is attached.
        /// </summary>
        public void OnShown()
        {
            if (Shown!=null)
                Shown(this, new EventArgs());
        }

        public void OnDestroy(DestroyEventArgs e)
        {
            if (Destroy != null)
                Destroy(this, e);
        }

        #endregion     

        /// <summary>
        /// Disposes the designer components container, when one exists, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while size, border and scaling are set, then resumed without an
        /// immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Name = StringTable.StringPool.GetString(989639);
            this.Size = new Size(148, 148);
            this.ResumeLayout(false);
        }
    }
}

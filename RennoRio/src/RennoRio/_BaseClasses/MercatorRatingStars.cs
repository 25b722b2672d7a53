/*
 * Extends RatingStar with a bindable integer Value from -1 to 5, where -1 means cleared. A cleared
 * value shows zero stars with a horizontal line drawn across them. The Value setter clamps its
 * input and mirrors it into the base Rating while a loading flag is set, so OnRatingChanged does
 * not feed the value back. User clicks come back in through OnRatingChanged into Value. Each
 * change raises PropertyChanged and commits the current binding edit, except while an
 * IEditableObject edit is in progress. A two-item context menu clears the value or sets it to
 * zero, and ReadOnly disables both items.
 */
using System;
using System.ComponentModel;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.Validators;
using Dialogs2;


namespace RennoRio._BaseClasses
{
    [System.ComponentModel.ToolboxItem(false), DesignerCategory("")]
    [ComplexBindingProperties("DataSource", "DataMember")]
    public class MercatorRatingStars : RatingStar, INotifyPropertyChanged, IEditableObject
    {
        bool _ReadOnly = false;
        int _Value = 0;
        /// <summary>
        /// Backing delegate for the explicit add and remove accessors of the PropertyChanged event.
        /// </summary>
        PropertyChangedEventHandler m_PropertyChanged;
        /// <summary>
        /// Set only while the setter writes base.Rating, so the OnRatingChanged it triggers is
        /// ignored.
        /// </summary>
        bool loading = false;
        bool editing = false;
        int editingValue = 0;
        IContainer components;
        public MercatorRatingStars()
        {
            InitializeComponent();

            // The menu text is chosen by Iif_langue from Globals.Langue. The order of the two
            // items matters, because ReadOnly addresses them by index 0 and 1.
            System.Windows.Forms.MenuItem menuitem1 =
                new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Clear Value", "Effacer", "Effacer"), new System.EventHandler(contextmenu_clear_Click),
                          (Image)Resources2.contextmenu_clear);
            menuitem1.Enabled = !_ReadOnly;

            MenuItem menuitem2 = new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Set to 0 Star", "Mettre à 0 Etoile", "Mettre à 0 Etoile"), new EventHandler(contextmenu_std_Click));
            menuitem2.Enabled = !_ReadOnly;

            this.ContextMenu = new ContextMenu(new System.Windows.Forms.MenuItem[] {
                    menuitem1, 
                    menuitem2});
            
        }

        [DefaultValue(typeof(bool), "False")]
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set
            {
                _ReadOnly = value;
                this.ContextMenu.MenuItems[0].Enabled = !value;
                this.ContextMenu.MenuItems[1].Enabled = !value;
            }
        }

        [DefaultValue(typeof(int), "0")]
        public int Value
        {
            get { return _Value; }
            set
            {
                int oldvalue = _Value;
                // Clamps to the range -1 through 5. For example, 7 becomes 5, and -3 becomes -1,
                // which shows base.Rating as 0.
                if (value < -1)
                    _Value = -1;
                else
                    if (value > 5)
                    _Value = 5;
                else
                    _Value = value;

                loading = true;
                if (_Value == -1)
                    base.Rating = 0;
                else
                    base.Rating = _Value;
                loading = false;

                // Repaints only when the value crosses into or out of -1, because that is when
                // OnPaint adds or removes the line.
                if (_Value == -1 && oldvalue > -1 || oldvalue == -1 && _Value > -1)
                    this.Invalidate();

                OnPropertyChanged("Value");
                
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { m_PropertyChanged += value; }
            remove { m_PropertyChanged -= value; }
        }
        protected void OnPropertyChanged(string propertyName)
        {
            if (m_PropertyChanged != null)
                m_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

            // Commits the pending edit on the binding manager that BindingContext returns for this
            // control, unless an IEditableObject edit is in progress.
            if (this.BindingContext != null && !editing)
                this.BindingContext[this].EndCurrentEdit();
        }

        private void contextmenu_clear_Click(object Sender, System.EventArgs es)
        {
            // Skips the assignment when the value is already cleared, so no redundant property
            // change is raised. The zero handler below does the same for 0.
            if (_Value != -1)
                Value = -1;
        }

        private void contextmenu_std_Click(object Sender, System.EventArgs es)
        {
            if (_Value != 0)
                Value = 0;
        }

        protected override void OnRatingChanged(EventArgs eventArgs )
        {
            base.OnRatingChanged(eventArgs );
            if (!loading)
            {
                // A user click arrives here with loading false, so the new rating becomes Value
                // and goes through the clamping and commit.
                this.Value = base.Rating;
                OnPropertyChanged("Value");
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Draws the cleared-value marker over the empty stars painted by the base control.
            if (_Value == -1)
            {
                Graphics g = e.Graphics;
                using (Pen p = new Pen(Color.Black))
                {
                    g.DrawLine(p, new Point(0, 11), new Point(65, 11));
                }
            }
        }

        #region IEditableObject Members

        void IEditableObject.BeginEdit()
        {
            // A second BeginEdit is ignored, so the first snapshot is kept until CancelEdit or
            // EndEdit.
            if (!editing)
            {
                editingValue = Value;
                editing = true;
            }
        }
        void IEditableObject.CancelEdit()
        {
            if (editing)
            {
                Value = editingValue;
                editing = false;
            }
        }
        void IEditableObject.EndEdit()
        {
            // Keeps the current Value and discards the snapshot. Commits from OnPropertyChanged
            // resume from then on.
            if (editing)
            {
                editingValue = 0;
                editing = false;
            }
        }

        #endregion
        /// <summary>
        /// Disposes the container created in InitializeComponent before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);

        }

        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            
           
        }
    }

}

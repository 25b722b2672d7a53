/*
 * Lets code that holds the booking form as IFormForMovableControls act on the real window: each
 * explicit member forwards to the form's own inherited property or method.
 */
using System.Windows.Forms;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Booking
{
    public partial class BookingForm : RennoRio._BaseClasses.BaseForm, IFormForMovableControls, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit
    {
        string IFormForMovableControls.Name { get => Name; set => Name = value; }
        bool IFormForMovableControls.Enabled { get => Enabled; set => Enabled = value; }
        /// <summary>
        /// With only a getter, interface users can change the controls in this collection but
        /// cannot swap in another collection.
        /// </summary>
        Control.ControlCollection IFormForMovableControls.Controls { get => Controls; }
        void IFormForMovableControls.Close() => Close();
        void IFormForMovableControls.SuspendLayout() => SuspendLayout();
        void IFormForMovableControls.ResumeLayout(bool performLayout) => ResumeLayout(performLayout);
    }
}

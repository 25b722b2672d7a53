/*
 * A tab page used on the booking form, built on MovablePage with its parameter mode passed
 * straight to the base. Every IMovableTabPage member is implemented explicitly and forwards to the
 * control's own property or method of the same name, so movable-control tooling can place, show
 * and lay out the page through the interface. The page also keeps the BookingForm it was created
 * for.
 */
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.Forms.Booking.BookingClasses
{
	/// <summary>
	/// Keeps the page out of the designer toolbox; it is created in code with its owning form.
	/// </summary>
	[System.ComponentModel.ToolboxItem( false )]
    public class BookingPage : MovablePage , IMovableTabPage
	{
		#region Private properties
			#region Classes properties
				/// <summary>
				/// Set once in the constructor and exposed read-only through BookingForm.
				/// </summary>
				private BookingForm _bookingForm;
			#endregion Classes properties
		#endregion Private properties

		#region Public methods
			#region Instance
				#region Constructors
				public BookingPage( BookingForm bookingForm , bool isParamMode )
					: base( isParamMode )
				{
					_bookingForm = bookingForm;
				}
				#endregion Constructors
                /// <summary>
                /// Explicit implementations keep these forwarding members off the page's public
                /// surface; callers reach them only through an IMovableTabPage reference.
                /// </summary>
                Point IMovableTabPage.Location
                {
                    get
                    {
                        return this.Location;
                    }
                    set
                    {
                        this.Location = value;
                    }
                }

                Size IMovableTabPage.Size
                {
                    get
                    {
                        return this.Size;
                    }
                    set
                    {
                        this.Size = value;
                    }
                }

                bool IMovableTabPage.Visible
                {
                    get
                    {
                        return this.Visible;
                    }
                    set
                    {
                        this.Visible = value;
                    }
                }

                string IMovableTabPage.Name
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

                System.Windows.Forms.Control.ControlCollection IMovableTabPage.Controls
                {
                    get
                    {
                        return this.Controls;
                    }
                }
                
                /// <summary>
                /// SuspendLayout and ResumeLayout should be called in pairs through the interface,
                /// as with any WinForms control, so batched child changes lay out once.
                /// </summary>
                void IMovableTabPage.SuspendLayout()
                {
                    this.SuspendLayout();
                }
                void IMovableTabPage.BringToFront()
                {
                    this.BringToFront();
                }

                void IMovableTabPage.ResumeLayout( bool performLayout )
                {
                    this.ResumeLayout( performLayout );
                }

			#endregion Instance
		
			#region Properties
				public BookingForm BookingForm
				{
					get
					{
						return _bookingForm;
					}
				}
			#endregion Properties
		#endregion Public methods
	}
}

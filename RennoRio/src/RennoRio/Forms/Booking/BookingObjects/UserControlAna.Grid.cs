namespace RennoRio.Forms.Booking.BookingObjects
{
    using System.Linq;
    using System.Windows.Forms;
    using RennoRio.GridPro;

    public partial class UserControlAna
    {
        /// <summary>The grid of the level shown (the first level when none is selected), null without levels.</summary>
        internal DataGridViewXPro _grid
        {
            get
            {
                TabPage page = levels.SelectedTab ?? levels.TabPages.Cast<TabPage>().FirstOrDefault();
                return page == null ? null : page.Controls.OfType<DataGridViewXPro>().FirstOrDefault();
            }
        }
    }
}

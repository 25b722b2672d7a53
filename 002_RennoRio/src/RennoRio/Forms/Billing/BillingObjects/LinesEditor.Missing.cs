using RennoRio.GridPro;

namespace RennoRio.Forms.Billing.BillingObjects
{
    public partial class LinesEditor
    {
        /// <summary>
        /// The grid that shows the lines.
        /// </summary>
        public DataGridViewXPro Grid
        {
            get { return grid; }
        }

        /// <summary>
        /// The billing form whose engine this editor works on (the comparison editor shares it).
        /// </summary>
        internal BillingForm OwnerForm
        {
            get { return Engine.BillingForm; }
        }
    }
}

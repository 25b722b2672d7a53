using System.Data;

namespace Dialogs2
{
    internal partial class BookingLedger
    {
        /// <summary>
        /// Currency of the matched amounts; nothing here sets it, so it stays null until set.
        /// </summary>
        internal string CURRENCY;

        /// <summary>
        /// The VAT code held by the reference 91 line (the matching dialog stores it there in
        /// place of an account); null when there is no such line.
        /// </summary>
        internal string DefaultVatType
        {
            get
            {
                DataRow[] rows = table == null ? new DataRow[0] : table.Select("reference = 91");
                return rows.Length == 0 ? null : rows[0]["Compte"].ToString().TrimEnd();
            }
        }
    }
}

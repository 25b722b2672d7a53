using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace MercatorLegacyAccConnector
{
    /// <summary>
    /// Bridge to the legacy external accounting program, which runs in the given screen area of the
    /// main window and exchanges customers, suppliers, balances, statements and postings with it.
    /// That program is not installed here, so the connector never starts:
    /// IsIntanciated stays false and the callers stop there; the exchange members answer nothing.
    /// </summary>
    public class LegacyAccConnector : IDisposable
    {
        public LegacyAccConnector(string program, string mainDir, string userId, string paramAlias, string title, bool isOs64bits,
            Rectangle area, int ownerHandle, bool postMode, string multiProfile, Form owner)
        {
        }

        /// <summary>True once the accounting program runs; never here.</summary>
        public bool IsIntanciated { get; private set; }

        /// <summary>Raised when the connector is disposed.</summary>
        public event EventHandler Disposing;

        public void ExportCustomers() { }

        public void ExportSuppliers() { }

        public void CustomerBalances() { }

        /// <summary>Statement of the customer given; false when the program did not produce it.</summary>
        public bool CustomerStatement(string customer) { return false; }

        /// <summary>A cursor of the program as a table; null when there is none.</summary>
        public DataTable CursorToDataTable(string cursor) { return null; }

        /// <summary>The program's accounts, analytic and VAT code tables by name; null when not read.</summary>
        public Dictionary<string, DataTable> GetAccountingAccountingInfos() { return null; }

        /// <summary>Posts the documents of the period; false when nothing was posted.</summary>
        public bool PostIntoAccounting(DateTime from, DateTime to) { return false; }

        public void Dispose()
        {
            Disposing?.Invoke(this, EventArgs.Empty);
        }
    }
}

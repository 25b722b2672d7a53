/*
 * Passes the stored cuts, currency label, decimal count and cell to the docked CoupuresPanel
 * through LoadCuts, on Load and again on each BindCoupures call. Pressing End with no modifier
 * clicks the panel's enabled OK button.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace RennoRio.Forms.Gescom.GescomClasses
{
    public partial class CoupuresPopup : _BaseClasses.PopupForm
    {
        private string coupures;
        private string lib_dev;
        private int n_dec;
        private GridPro.DataGridViewDoubleTextBoxCell _cell;

        public CoupuresPopup(string coupures, string lib_dev, int n_dec, GridPro.DataGridViewDoubleTextBoxCell cell)
            : base()
        {
            this.coupures = coupures;
            this.lib_dev = lib_dev;
            this.n_dec = n_dec;
            _cell = cell;
            InitializeComponent();
        }

        private void CoupuresPopup_Load(object sender, EventArgs e)
        {
            // Uses the values the constructor stored, since Load runs only when the form is first
            // shown.
            coupuresPanel.LoadCuts(coupures, lib_dev, n_dec, _cell);
        }

        internal void BindCoupures(DataRow row, string coupures, string libDev, int nDec, GridPro.DataGridViewDoubleTextBoxCell cell)
        {
            this.coupures = coupures;
            lib_dev = libDev;
            n_dec = nDec;
            _cell = cell;

            // Reloads at once, so an already loaded popup can be rebound to another cell.
            coupuresPanel.LoadCuts(this.coupures, lib_dev, n_dec, _cell);
        }

        private void CoupuresPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.End)
            {
                if (e.Modifiers == Keys.None)
                    if (coupuresPanel.OkButton.Enabled)
                    {
                        // Marks the key handled so End goes no further.
                        e.Handled = true;
                        coupuresPanel.OkButton.Focus();
                        coupuresPanel.OkButton.PerformClick();
                    }
            }
        }
    }
}

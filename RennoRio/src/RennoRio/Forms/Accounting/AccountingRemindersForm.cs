/*
 * Builds a form from a caller's DataSet. The constructor creates the controls, picks the title and
 * checkbox text for Globals.Langue, and greys the checkbox for three profile values. It then reads
 * a label from the fourth table's first row and removes that table. The remaining data is exposed
 * through DataSet.
 */
#region Using Directives
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MercatorTunnel;
#endregion

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingRemindersForm : RennoRio._BaseClasses.BaseForm
    {
        #region Private Fields

        private DataSet reminderData;
        private string reportLabel;
        private bool committed = false;
        private bool hasGenerated = false;
        private bool isInitialized = false;
        private AccountingRemindersForm.SendingMailEventHandler sendingMailHandler;
        private AccountingRemindersForm.AfterGenerateEventHandler afterGenerateHandler;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Construction

        /// <summary>
        /// Constructeur.
        /// </summary>
        public AccountingRemindersForm(DataSet ds)
            : base(StringTable.StringPool.GetString(1265092))
        {
            // This is the caller's DataSet reference, so the table removal below also changes the
            // caller's object.
            this.reminderData = ds;

            // Must run before reminderCheckBox is touched below, since it creates the controls.
            InitializeComponent();

            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new Size(700, 400);
            }

            this.Text = _Divers.Iif_langue(Globals.Langue,
                StringTable.StringPool.GetString(1265119),
                StringTable.StringPool.GetString(1265138),
                StringTable.StringPool.GetString(1265077));

            reminderCheckBox.Text = _Divers.Iif_langue(Globals.Langue,
                StringTable.StringPool.GetString(1265161),
                StringTable.StringPool.GetString(1265176),
                StringTable.StringPool.GetString(1265003));

            // Only the text colour changes for these profiles; the checkbox is not disabled here.
            if (_Divers.Profile == StringTable.StringPool.GetString(21283)
                || (_Divers.Profile == StringTable.StringPool.GetString(5658)
                    || _Divers.Profile == StringTable.StringPool.GetString(5669)))
            {
                reminderCheckBox.TextColor = Color.DarkGray;
            }

            // Needs at least four tables and a row in table 3, or the indexing throws. It must run
            // before the removal.
            reportLabel = ds.Tables[3].Rows[0][StringTable.StringPool.GetString(1072093)].ToString();
            // After removal, DataSet exposes only the first three tables.
            ds.Tables.Remove(ds.Tables[3]);
        }

        #region Properties

        public DataSet DataSet
        {
            get { return reminderData; }
        }

        public RennoRio.GridPro.MasterDetailsGrids MasterDetailsGrids
        {
            get { return masterDetailsGrid; }
        }

        #endregion

        #endregion
    }
}

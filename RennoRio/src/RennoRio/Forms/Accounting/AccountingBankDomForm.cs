/*
 * Window for one bank record, built from a caller-supplied DataSet. The constructor takes the
 * title, decimal count and reference from the first rows of tables 0, 3 and 4. It then removes
 * tables 4 and 3 from the same DataSet. The DataSet property hands that trimmed DataSet back to
 * callers.
 */
using Dialogs2;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using RennoRio.BoutonsPro;
using System.ComponentModel;
using System.Data;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankDomForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        private DataSet dataSet;
        private int decimalPlaces;
        private string dialogCaption;
        private string bankReference;
        private bool isInitialized;
        private bool isModified;
        private bool isPrintRequested;
        private BeforeGenerateEventHandler beforeGenerateHandler;
        private IContainer components;
        private BleuPro blueButton;
        private ButtonXPro saveButton;
        private ButtonXPro actionButtonTwo;
        private ButtonXPro actionButtonThree;
        private ButtonXPro actionButtonFour;
        private DoubleInputReadOnlyPro amountInput;
        private TransparentLabel amountLabel;
        private MasterDetailsGrids detailGrids;

        /// <summary>
        /// The DataSet must hold at least five tables, with a first row in tables 0, 3 and 4;
        /// otherwise the row lookups below throw.
        /// </summary>
        public AccountingBankDomForm(DataSet ds) : base(StringPool.GetString(1071983))
        {
            this.dataSet = ds;
            this.InitializeComponent();
            if (!Globals.DesignModeFlag)
            {
                base.MinimumSize = new Size(700, 400);
            }
            // The title joins a language-chosen prefix, a field from row 0 of table 0 and a date
            // from that row in the current culture's short date format.
            base.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1072006), StringPool.GetString(1072033), StringPool.GetString(1072064)) + StringPool.GetString(9625) + ds.Tables[0].Rows[0][StringPool.GetString(360879)].ToString() + StringPool.GetString(5243) + Convert.ToDateTime(ds.Tables[0].Rows[0][StringPool.GetString(1056368)]).ToShortDateString();
            this.decimalPlaces = Convert.ToInt32(ds.Tables[3].Rows[0][StringPool.GetString(70284)]);
            // With decimalPlaces 2 this is the prefix, one separator and the repeated string
            // twice; with 0 it is the prefix alone.
            this.dialogCaption = StringPool.GetString(806656) + Api.Iif((this.decimalPlaces > 0), StringPool.GetString(4744), "") + Api.Replicate(StringPool.GetString(4747), this.decimalPlaces);
            this.bankReference = ds.Tables[4].Rows[0][StringPool.GetString(1072093)].ToString();
            // Table 4 goes first because removing table 3 first would shift indexes, so Tables[4]
            // would then miss or throw.
            ds.Tables.Remove(ds.Tables[4]);
            ds.Tables.Remove(ds.Tables[3]);
            this.amountLabel.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(847211), StringPool.GetString(847222), StringPool.GetString(847211));
        }

        /// <summary>
        /// This is the constructor's argument, now holding only its former tables 0 to 2 and any
        /// beyond the fifth.
        /// </summary>
        public DataSet DataSet
        {
            get
            {
                return this.dataSet;
            }
        }

        public MasterDetailsGrids MasterDetailsGrids
        {
            get
            {
                return this.detailGrids;
            }
        }
    }
}

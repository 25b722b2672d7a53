/*
 * Footer panel of a cash-deposit bank remittance form. The constructor fills the cash-register
 * combo from a GESCAISSES query, falling back to a one-row table when the query returns null.
 * BindData must then be called with a DataSet holding a FOOTER table. It binds every bindable
 * child control to that table and re-raises date or time validation as BindingValidated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar.Controls;
using MercatorController;

namespace RennoRio.Forms.Gescom.GescomClasses
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class GescomCashDepositBankRemittingPied : System.Windows.Forms.UserControl
    {
        private DataSet ReminderDataSet;
        internal event EventHandler BindingValidated;

        internal void BindData(DataSet dataSet, bool showCashId)
        {
            // The controls are removed before the binding loop, so when showCashId is false they
            // are never bound to FOOTER.
            if (!showCashId)
            {
                this.Controls.Remove(errorLabel);
                this.Controls.Remove(CountInput);
            }

            this.ReminderDataSet = dataSet;
            foreach (Control control in this.Controls)
            {
                if (control is RennoRio.Interfaces.IBindableControl)
                {
                    ((RennoRio.Interfaces.IBindableControl)control).CreateBinding(dataSet.Tables["FOOTER"]);
                }
            }

            DateBox.Validated += OnControlValidated;
            TimeBox.Validated += OnControlValidated;
        }

        private void OnControlValidated(object sender, EventArgs e)
        {
            if (BindingValidated != null) BindingValidated(this, new EventArgs());
        }

        public GescomCashDepositBankRemittingPied()
        {
            InitializeComponent();
            // An empty DEPOT_ID adds no WHERE clause, so every register is listed. Otherwise
            // single quotes in the id are doubled before being put into the SQL literal.
            string cmd = "SELECT NO_CAISSE AS Value, NO_CAISSE AS Text FROM GESCAISSES " + MercatorApi.Api.Iif(Globals.CurrentUser["DEPOT_ID"].ToString() != "", "WHERE MAGASIN='" + Globals.CurrentUser["DEPOT_ID"].ToString().Replace("'", "''") + "'", "") + " ORDER BY NO_CAISSE";
            DataSet ddDepot = MercatorApi.Api.Zselect(Globals.RepDataValue, cmd);
            DataTable cashTable;

            // The fallback row has Value set to the default depot. Its Text is the LIBELLE looked
            // up in GESDEPOTS when the custom default differs from the default, and the default
            // depot name otherwise.
            if (ddDepot == null)
            {
                cashTable = new DataTable();
                var valueColumn = cashTable.Columns.Add("Value", typeof(string));
                cashTable.Columns.Add("Text", typeof(string));
                var defaultRow = cashTable.Rows.Add(new string[] { Globals.DepotDefault, (Globals.DepotDefCustom != Globals.DepotDefault ? MercatorController.xFunctions.xLookUpString("LIBELLE", "GESDEPOTS", Globals.DepotDefCustom, "CODE_DEPOT") : Globals.DepotDefaultName)});
            }
            else
            {
                cashTable = ddDepot.Tables[0];
                MercatorApi.Api.TrimEndDataTable(cashTable);
            }

            // Both members are set before DataSource, so the combo uses the Value and Text columns
            // when the table is attached.
            caisseComboBox.DisplayMember = "Text";
            caisseComboBox.ValueMember = "Value";
            caisseComboBox.DataSource = cashTable; 
        }
    }
}

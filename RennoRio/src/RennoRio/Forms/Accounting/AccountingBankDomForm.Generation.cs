/*
 * Turns the checked direct-debit lines of the form into pending bank orders and one accounting
 * booking. GenerateClick first validates the grid, offers to uncheck customers listed more than
 * once and asks for a bank account. Inside a single SQL transaction it then deletes the pending
 * C_Pied rows of journal BM0 and inserts new ones from dataSet table 0 (masters) and table 1
 * (details), while collecting every inserted order in a local orders table. It also updates
 * mandate data and increments the journal counter. The orders table then feeds BookingEngine,
 * which builds and saves the booking before the transaction commits, the form closes and
 * AccountingBankDomicilForm is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Engine.Cpta;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio.Validators;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankDomForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// The work runs in a fixed order: checks, then order inserts, then mandate and expiry
        /// updates, then the journal counter, then bookings, then commit. Once the transaction is
        /// open, every failing step hands the transaction and connection to ResetAndRollback, or to
        /// SafeRollback after the first delete, and returns before the single Commit, so nothing
        /// from that run is committed.
        /// </summary>
        private void GenerateClick(object sender, EventArgs e)
        {
            // Subscribers to beforeGenerateHandler receive a fresh BeforeGenerateEventArgs and can
            // stop generation by setting CancelGenerate, before anything is checked or written.
            if (this.beforeGenerateHandler != null)
            {
                var beforeGenerateEventArgs = new AccountingBankDomForm.BeforeGenerateEventArgs();
                this.beforeGenerateHandler(this, beforeGenerateEventArgs);
                if (beforeGenerateEventArgs.CancelGenerate)
                {
                    return;
                }
            }
            // An open, non-historic AccountingBankDomicilForm has to be closed first. The loop
            // stops at the first match: if that form is no longer visible after Close, generation
            // goes on; if it stays visible, generation is abandoned.
            foreach (Form form in Application.OpenForms)
            {
                if (form is AccountingBankDomicilForm && !((AccountingBankDomicilForm)form).IsHistoric)
                {
                    form.BringToFront();
                    form.Close();
                    if (!form.Visible)
                    {
                        break;
                    }
                    return;
                }
            }
            // Only grid rows whose X cell is true are validated. The first failing row becomes the
            // current cell, a stop message is shown in Globals.Langue and nothing further happens.
            foreach (DataGridViewRow gridRow in this.detailGrids.GridMaster.Rows)
            {
                if ((gridRow.Cells["domiciliation"].Value.ToString() == "" || gridRow.Cells["rum"].Value.ToString() == "") && Convert.ToBoolean(gridRow.Cells["X"].Value))
                {
                    this.detailGrids.GridMaster.CurrentCell = gridRow.Cells["domiciliation"];
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Domiciliation non renseignée", "Domiciliation not detailed", "Domiciliationsangabe nicht ausgefüllt"));
                    return;
                }
                // An IBAN fails when it is empty, consists only of spaces, or is rejected by
                // ControlValidator.CheckIbanBic.
                if ((string.IsNullOrEmpty(gridRow.Cells["Iban"].Value.ToString()) || gridRow.Cells["Iban"].Value.ToString().Replace(" ", "").Trim() == "" || !ControlValidator.CheckIbanBic(gridRow.Cells["Iban"].Value.ToString())) && Convert.ToBoolean(gridRow.Cells["X"].Value))
                {
                    this.detailGrids.GridMaster.CurrentCell = gridRow.Cells["Iban"];
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "IBAN non renseigné", "IBAN not detailed", "IBAN-Angabe nicht ausgefüllt"));
                    return;
                }
            }
            // Duplicate check over masters with from_menu=0: the details that have the same
            // parent_id and an Id equal to the master ID_Pers_1 are counted by their X flag.
            List<DataRow> duplicateLines = new List<DataRow>();
            List<DataRow> duplicateMasters = new List<DataRow>();
            foreach (DataRow masterRow in this.dataSet.Tables[0].Select("from_menu=0"))
            {
                int checkedCount = 0;
                foreach (DataRow detailRow in this.dataSet.Tables[1].Select(string.Format("parent_id = {0} AND Id = {1}", masterRow["parent_id"], Api.UnquoteSql(masterRow["ID_Pers_1"].ToString()))))
                {
                    if (Convert.ToBoolean(detailRow["X"]))
                    {
                        checkedCount++;
                    }
                    // Once a second checked detail has been seen, that row and every later row of
                    // the group are collected, and the master is recorded once. For example, with
                    // three checked details, the second and third go into duplicateLines.
                    if (checkedCount > 1)
                    {
                        duplicateLines.Add(detailRow);
                        if (!duplicateMasters.Contains(masterRow))
                        {
                            duplicateMasters.Add(masterRow);
                        }
                    }
                }
            }
            if (duplicateLines.Count > 0)
            {
                int answer = Dialogs.Answer3Buttons(_Divers.Iif_langue(Globals.Langue, "Il y a des clients plusieurs fois présents. Souhaitez-vous les exclure pour éviter les doubles imputations?", "Some customers are present severals times. Do you want to exclude them to avoid double bookings?", "Es gibt Kunden, die mehrmals vorhanden sind. Möchten Sie sie ausschließen? Doppelbuchungen zu vermeiden?"), _Divers.Iif_langue(Globals.Langue, "Oui", "Yes", "Ja"), _Divers.Iif_langue(Globals.Langue, "Non", "No", "Nein"), Api.Iif_langue(Globals.Langue, 1));
                // Answer 3 leaves without touching the data. Any other answer unchecks the
                // collected lines and all details of each duplicate master, then recomputes the
                // master totals. Answer 2 stops after that, and the other answers go on to
                // generate.
                if (answer == 3)
                {
                    return;
                }
                foreach (DataRow duplicateLine in duplicateLines)
                {
                    duplicateLine["X"] = false;
                }
                foreach (DataRow duplicateMaster in duplicateMasters)
                {
                    foreach (DataRow duplicateDetail in this.dataSet.Tables[1].Select(string.Format("parent_id = {0} AND Id = {1}", duplicateMaster["parent_id"], Api.UnquoteSql(duplicateMaster["ID_Pers_1"].ToString()))))
                    {
                        duplicateDetail["X"] = false;
                    }
                }
                this.RecalculateMasterTotals();
                if (answer == 2)
                {
                    return;
                }
            }
            // Bank accounts are the T_Pers IDs starting with BANQUE, or with BAN when the Country
            // entry of Globals.ParamsMap is FRANCE.
            string sql = "SELECT ID AS Code, Nom AS Description FROM T_Pers WHERE ID LIKE 'BANQUE%'";
            if (Globals.ParamsMap["Country"] == "FRANCE")
            {
                sql = sql.Replace("BANQUE%", "BAN%");
            }
            // A null DataSet from Api.Zselect ends the method without a message, while an empty
            // result shows one.
            DataSet bankAccounts = Api.Zselect(Globals.RepDataValue, sql);
            if (bankAccounts == null)
            {
                return;
            }
            if (bankAccounts.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucun compte de banque trouvé.", "No bank account found.", "Kein Bankkonto gefunden."));
                return;
            }
            Api.TrimEndDataTable(bankAccounts.Tables[0]);
            // The first bank code is offered as the default. An empty answer from AskList cancels
            // the whole run.
            string bankCode = Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, "Choix du compte de banque", "Bank account selection", "Auswahl des benutzerkontos"), bankAccounts.Tables[0].Rows[0]["Code"].ToString(), bankAccounts.Tables[0]);
            if (string.IsNullOrEmpty(bankCode))
            {
                return;
            }
            // anyOrder becomes true at the first C_Pied insert. It decides the closing messages
            // and whether AccountingBankDomicilForm is opened at the end.
            bool anyOrder = false;
            var connection = new MercatorSqlConnection(Globals.RepDataValue, true);
            if (connection.Connection == null)
            {
                return;
            }
            // orders collects one row per inserted C_Pied order and is the only input of the
            // booking phase. Its column order must match the object arrays later passed to
            // Rows.Add.
            var orders = new DataTable();
            orders.Columns.Add("CLIENT", typeof(string));
            var idcColumn = orders.Columns.Add("IDC", typeof(string));
            var parentColumn = orders.Columns.Add("parent_id", typeof(int));
            var accountColumn = orders.Columns.Add("ID_Pers_1", typeof(string));
            var amountColumn = orders.Columns.Add("MONTANT", typeof(double));
            orders.Columns.Add("messageInvoice", typeof(string));
            var recurrentColumn = orders.Columns.Add("recurrentPayment", typeof(bool));
            var dueDateColumn = orders.Columns.Add("dueDate", typeof(DateTime));
            // skipped accumulates the client and reference pairs whose group total was not
            // positive, for the message shown after the commit.
            var skipped = new StringBuilder();
            using (SqlTransaction transaction = connection.Connection.BeginTransaction())
            {
                // All pending BM0 rows of C_Pied are deleted first, so each run replaces the
                // previous order set instead of adding to it. The same command object is reused
                // for every later statement of this phase.
                using (SqlCommand command = new SqlCommand("Delete from C_Pied where code_journal = 'BM0' ", connection.Connection, transaction))
                {
                    if (!Api.SqlExec(command))
                    {
                        Api.SafeRollback(transaction);
                        connection.Connection.Close();
                        connection.Connection.Dispose();
                        return;
                    }
                    string pieceNumber = null;
                    using (SqlCommand lastNumCommand = new SqlCommand(string.Format("SELECT Last_Num FROM T_Journaux WHERE Compte = 'BM0' AND Id_OwnerSite={0}", Globals.DatabaseNameValue)))
                    {
                        DataSet lastNum = Api.Zselect(connection.Connection, lastNumCommand, new List<MercatorSqlParam>(), transaction);
                        if (lastNum == null)
                        {
                            this.ResetAndRollback(transaction, connection.Connection);
                            return;
                        }
                        // Last_Num is read once and zero-padded to eight characters, so 42 becomes
                        // 00000042. Every order and the booking of this run share this piece
                        // number.
                        pieceNumber = lastNum.Tables[0].Rows[0]["Last_Num"].ToString().PadLeft(8, '0');
                    }
                    SigBase customerSig = _SigsStatic.SigByModule(_SigEnum.CLI);
                    // The customer module signature decides whether the UTOCOLISSuffix column is
                    // used. Further on, it also decides whether the TFOC_05 field allows expiry
                    // dates to be written.
                    bool hasSuffix = customerSig.FieldList.ContainsKey("UTOCOLISSuffix");
                    // The progress bar is sized by the masters with X=1 and advances once per
                    // checked master, whatever that master's from_site is.
                    int selectedCount = this.dataSet.Tables[0].Select("X=1").Length;
                    Progress.ProgressCreate(selectedCount);
                    foreach (DataRow master in this.dataSet.Tables[0].Rows)
                    {
                        if (Convert.ToBoolean(master["X"]))
                        {
                            Progress.ProgressIncrement(1);
                            int fromSite = Convert.ToInt32(master["from_site"]);
                            int parentId = Convert.ToInt32(master["parent_id"]);
                            string accountId = master["ID_Pers_1"].ToString();
                            // from_site 2 produces one separate C_Pied order for each qualifying
                            // detail of the master.
                            if (fromSite == 2)
                            {
                                foreach (DataRow detail in this.dataSet.Tables[1].Rows)
                                {
                                    var mandateLines = new StringBuilder();
                                    var invoiceLines = new StringBuilder();
                                    double amount = Convert.ToDouble(detail["MONTANT"]);
                                    // A detail qualifies when it is checked, has the master's
                                    // parent_id and ID_Pers_1, and its amount rounded to
                                    // decimalPlaces is positive. With two decimals, an amount of
                                    // 0.004 rounds to zero and is left out.
                                    if (Convert.ToBoolean(detail["X"]) && Convert.ToInt32(detail["parent_id"]) == parentId && !(detail["ID_Pers_1"].ToString() != accountId) && !(Math.Round(amount, this.decimalPlaces) <= 0.0))
                                    {
                                        // A due date in the past is moved to today, so no order is
                                        // dated before the day of generation.
                                        DateTime dueDate = Convert.ToDateTime(detail["dueDate"]);
                                        if (dueDate < DateTime.Today)
                                        {
                                            dueDate = DateTime.Today;
                                        }
                                        if (detail["MDN_POID"].ToString() != "")
                                        {
                                            // Both buffers are created per detail, so each order
                                            // carries only its own line. The mandate line is ID,
                                            // then MDN_POID padded right to 5, then Ref padded
                                            // left to 10. For example, MDN_POID "M1" and Ref "77"
                                            // give "M1" plus three spaces and eight spaces plus
                                            // "77". The invoice line drops ID and appends Intitule
                                            // padded right to 10; the booking phase reads it back
                                            // by these offsets.
                                            mandateLines.Append(detail["ID"].ToString() + detail["MDN_POID"].ToString().PadRight(5) + detail["Ref"].ToString().PadLeft(10) + "\r\n");
                                            invoiceLines.Append(detail["MDN_POID"].ToString().PadRight(5) + detail["Ref"].ToString().PadLeft(10) + detail["Intitule"].ToString().PadRight(10) + "\r\n");
                                        }
                                        if (Math.Round(amount, this.decimalPlaces) > 0.0)
                                        {
                                            anyOrder = true;
                                            // The text is rebuilt for every insert because the
                                            // command is shared. The column list ends with
                                            // UTOCOLISSuffix for parent_id 2 when the customer
                                            // signature has that field, and with UTOCOLIS
                                            // otherwise.
                                            command.CommandText = "INSERT INTO C_Pied (Code_journal, Date_Ope, Date_Piece, Num_Piece, Type_mvt, Code_banque";
                                            if (hasSuffix && parentId == 2)
                                            {
                                                command.CommandText += ", UTOCOLISSuffix";
                                            }
                                            else
                                            {
                                                command.CommandText += ", UTOCOLIS";
                                            }
                                            command.CommandText += ")";
                                            // The parameters params0 to params19 are, in order:
                                            // bank code, due date, today, master fields, amount,
                                            // currency, reference, parent id, account, suffix,
                                            // transfer mode, the two IBAN parts, the two line
                                            // buffers and the piece number.
                                            command.Parameters.Add(new SqlParameter("params0", bankCode)).SqlDbType = SqlDbType.Char;
                                            command.Parameters.Add(new SqlParameter("params1", dueDate));
                                            command.Parameters.Add(new SqlParameter("params2", DateTime.Today));
                                            command.Parameters.Add(new SqlParameter("params3", master["Cfb_POID"])).SqlDbType = SqlDbType.Char;
                                            command.Parameters.Add(new SqlParameter("params4", master["domiciliation"])).SqlDbType = SqlDbType.Char;
                                            command.Parameters.Add(new SqlParameter("params5", master["Iban"])).SqlDbType = SqlDbType.Char;
                                            command.Parameters.Add(new SqlParameter("params6", master["rum"]));
                                            command.Parameters.Add(new SqlParameter("params7", master["recurrentPayment"]));
                                            command.Parameters.Add(new SqlParameter("params8", amount));
                                            // The currency is taken from the first master row for
                                            // every order, not from the current master.
                                            command.Parameters.Add(new SqlParameter("params9", this.dataSet.Tables[0].Rows[0]["compte"])).SqlDbType = SqlDbType.Char;
                                            command.Parameters.Add(new SqlParameter("params10", master["Ref"])).SqlDbType = SqlDbType.Char;
                                            command.Parameters.Add(new SqlParameter("params11", parentId));
                                            command.Parameters.Add(new SqlParameter("params12", accountId)).SqlDbType = SqlDbType.Char;
                                            command.Parameters.Add(new SqlParameter("params13", master["SuffixUTO"]));
                                            command.Parameters.Add(new SqlParameter("params14", detail["ModeTransfertDebiteur"]));
                                            // When the detail has a debtor transfer mode, both
                                            // IBAN parts are sent empty. Otherwise, the detail
                                            // IBAN is split into two pieces of up to 15
                                            // characters.
                                            if (detail["ModeTransfertDebiteur"].ToString() != "")
                                            {
                                                command.Parameters.Add(new SqlParameter("params15", "")).SqlDbType = SqlDbType.Char;
                                                command.Parameters.Add(new SqlParameter("params16", "")).SqlDbType = SqlDbType.Char;
                                            }
                                            else
                                            {
                                                command.Parameters.Add(new SqlParameter("params15", Api.Left(detail["Iban"].ToString(), 15))).SqlDbType = SqlDbType.Char;
                                                // The second piece starts at position 15 of the IBAN
                                                // padded with 50 spaces, so Substring cannot run
                                                // past the end. A 20-character IBAN leaves its last
                                                // 5 characters here. An IBAN of 15 characters or
                                                // fewer leaves only spaces, which TrimEnd turns into
                                                // an empty string.
                                                command.Parameters.Add(new SqlParameter("params16", (detail["Iban"].ToString() + Api.Space(50)).Substring(15, 15).TrimEnd(new char[0]))).SqlDbType = SqlDbType.Char;
                                            }
                                            command.Parameters.Add(new SqlParameter("params17", mandateLines.ToString())).SqlDbType = SqlDbType.Char;
                                            command.Parameters.Add(new SqlParameter("params18", invoiceLines.ToString())).SqlDbType = SqlDbType.Char;
                                            command.Parameters.Add(new SqlParameter("params19", pieceNumber)).SqlDbType = SqlDbType.Char;
                                            // A failed insert goes through ResetAndRollback and
                                            // leaves before any commit.
                                            if (!Api.SqlExec(command))
                                            {
                                                this.ResetAndRollback(transaction, connection.Connection);
                                                return;
                                            }
                                            // The parameters are cleared because the same command
                                            // is reused; otherwise the next statement would
                                            // receive a second set named params0 and onward.
                                            command.Parameters.Clear();
                                            // printed marks the detail for the mandate update that
                                            // runs after the master loop.
                                            detail["printed"] = true;
                                            // Values follow the orders column order: the bank code
                                            // goes into CLIENT and the piece number into IDC, then
                                            // parent id, account, amount, invoice lines,
                                            // recurrence flag and due date.
                                            orders.Rows.Add(new object[]
                                            {
                                                bankCode,
                                                pieceNumber,
                                                parentId,
                                                accountId,
                                                amount,
                                                invoiceLines.ToString(),
                                                master["recurrentPayment"],
                                                dueDate
                                            });
                                        }
                                        else
                                        {
                                            detail["X"] = false;
                                            if (!skipped.ToString().Contains("Client: " + master["ID_Pers_1"].ToString() + "\r\nRef:" + master["Ref"].ToString()))
                                            {
                                                skipped.Append("Client: " + master["ID_Pers_1"].ToString() + "\r\nRef:" + master["Ref"].ToString());
                                            }
                                        }
                                    }
                                }
                                // continue skips the from_site 3 test. A checked master with any
                                // other from_site value gets no order, only a progress step.
                                continue;
                            }
                            if (fromSite == 3)
                            {
                                // For from_site 3, all checked details of the master are merged
                                // into one order: amounts are summed, the latest due date is kept
                                // and the mandate and invoice lines are concatenated. Details of
                                // 10.50 and 4.25 give one order of 14.75. Unlike from_site 2,
                                // non-positive amounts are added too, so a negative detail lowers
                                // the total.
                                double total = 0.0;
                                // Starting at MinValue lets the first detail date win. If no
                                // detail matches, the value stays MinValue and is then raised to
                                // today.
                                DateTime lastDueDate = DateTime.MinValue;
                                var mandateLines = new StringBuilder();
                                var invoiceLines = new StringBuilder();
                                var ibanLines = new StringBuilder();
                                foreach (DataRow detail in this.dataSet.Tables[1].Rows)
                                {
                                    if (Convert.ToBoolean(detail["X"]))
                                    {
                                        if (Convert.ToInt32(detail["parent_id"]) == parentId)
                                        {
                                            if (!(detail["ID_Pers_1"].ToString() != accountId))
                                            {
                                                total += Convert.ToDouble(detail["MONTANT"]);
                                                DateTime rowDueDate = Convert.ToDateTime(detail["dueDate"]);
                                                if (rowDueDate > lastDueDate)
                                                {
                                                    lastDueDate = rowDueDate;
                                                }
                                                ibanLines.Append((ibanLines.Length != 0 ? "\r\nRef:" : "") + detail["Iban"].ToString());
                                                if (detail["MDN_POID"].ToString() != "")
                                                {
                                                    mandateLines.Append(detail["ID"].ToString() + detail["MDN_POID"].ToString().PadRight(5) + detail["Ref"].ToString().PadLeft(10) + "\r\n");
                                                    invoiceLines.Append(detail["MDN_POID"].ToString().PadRight(5) + detail["Ref"].ToString().PadLeft(10) + detail["Intitule"].ToString().PadRight(10) + "\r\n");
                                                }
                                            }
                                        }
                                    }
                                }
                                if (lastDueDate < DateTime.Today)
                                {
                                    lastDueDate = DateTime.Today;
                                }
                                // The order is inserted only when the total, rounded to
                                // decimalPlaces, is positive. The else branch unchecks the whole
                                // group.
                                if (Math.Round(total, this.decimalPlaces) > 0.0)
                                {
                                    anyOrder = true;
                                    command.CommandText = "INSERT INTO C_Pied (Code_journal, Date_Ope, Date_Piece, Num_Piece, Type_mvt, Code_banque";
                                    if (hasSuffix && parentId == 2)
                                    {
                                        command.CommandText += ", UTOCOLISSuffix";
                                    }
                                    else
                                    {
                                        command.CommandText += ", UTOCOLIS";
                                    }
                                    command.CommandText += ")";
                                    command.Parameters.Add(new SqlParameter("params0", bankCode)).SqlDbType = SqlDbType.Char;
                                    command.Parameters.Add(new SqlParameter("params1", lastDueDate));
                                    command.Parameters.Add(new SqlParameter("params2", DateTime.Today));
                                    command.Parameters.Add(new SqlParameter("params3", master["Cfb_POID"])).SqlDbType = SqlDbType.Char;
                                    command.Parameters.Add(new SqlParameter("params4", master["domiciliation"])).SqlDbType = SqlDbType.Char;
                                    command.Parameters.Add(new SqlParameter("params5", master["Iban"])).SqlDbType = SqlDbType.Char;
                                    command.Parameters.Add(new SqlParameter("params6", master["rum"]));
                                    command.Parameters.Add(new SqlParameter("params7", master["recurrentPayment"]));
                                    command.Parameters.Add(new SqlParameter("params8", total));
                                    command.Parameters.Add(new SqlParameter("params9", this.dataSet.Tables[0].Rows[0]["compte"])).SqlDbType = SqlDbType.Char;
                                    command.Parameters.Add(new SqlParameter("params10", master["Ref"])).SqlDbType = SqlDbType.Char;
                                    command.Parameters.Add(new SqlParameter("params11", parentId));
                                    command.Parameters.Add(new SqlParameter("params12", accountId)).SqlDbType = SqlDbType.Char;
                                    command.Parameters.Add(new SqlParameter("params13", master["SuffixUTO"]));
                                    // Here the two IBAN parts come from the master row instead of
                                    // the detail, and no params14 transfer-mode parameter is
                                    // added.
                                    command.Parameters.Add(new SqlParameter("params15", Api.Left(master["Iban"].ToString(), 15))).SqlDbType = SqlDbType.Char;
                                    command.Parameters.Add(new SqlParameter("params16", (master["Iban"].ToString() + Api.Space(50)).Substring(15, 15).TrimEnd(new char[0]))).SqlDbType = SqlDbType.Char;
                                    command.Parameters.Add(new SqlParameter("params17", mandateLines.ToString())).SqlDbType = SqlDbType.Char;
                                    command.Parameters.Add(new SqlParameter("params18", invoiceLines.ToString())).SqlDbType = SqlDbType.Char;
                                    command.Parameters.Add(new SqlParameter("params19", pieceNumber)).SqlDbType = SqlDbType.Char;
                                    if (!Api.SqlExec(command))
                                    {
                                        this.ResetAndRollback(transaction, connection.Connection);
                                        return;
                                    }
                                    command.Parameters.Clear();
                                    // The master stays checked and all its matching details are
                                    // flagged printed, for the mandate update.
                                    master["X"] = true;
                                    foreach (DataRow detail in this.dataSet.Tables[1].Rows)
                                    {
                                        if (Convert.ToBoolean(detail["X"]) && Convert.ToInt32(detail["parent_id"]) == parentId && !(detail["ID_Pers_1"].ToString() != accountId))
                                        {
                                            detail["printed"] = true;
                                        }
                                    }
                                    orders.Rows.Add(new object[]
                                    {
                                        bankCode,
                                        pieceNumber,
                                        parentId,
                                        accountId,
                                        total,
                                        invoiceLines.ToString(),
                                        master["recurrentPayment"],
                                        lastDueDate
                                    });
                                }
                                else
                                {
                                    // A group whose total is zero or negative is unchecked
                                    // together with its matching details, so it no longer shows as
                                    // selected.
                                    master["X"] = false;
                                    foreach (DataRow detail in this.dataSet.Tables[1].Rows)
                                    {
                                        if (Convert.ToBoolean(detail["X"]) && Convert.ToInt32(detail["parent_id"]) == parentId && !(detail["ID_Pers_1"].ToString() != accountId))
                                        {
                                            detail["X"] = false;
                                        }
                                    }
                                    // The Contains test keeps the same client and reference pair
                                    // from being listed twice in skipped.
                                    if (!skipped.ToString().Contains("Client: " + master["ID_Pers_1"].ToString() + "\r\nRef:" + master["Ref"].ToString()))
                                    {
                                        skipped.Append("Client: " + master["ID_Pers_1"].ToString() + "\r\nRef:" + master["Ref"].ToString());
                                    }
                                }
                            }
                        }
                    }
                    // -1 means no expiry day count. The DaysForSignedOrdersList setting, when
                    // present, is read through Api.ValSafeInt.
                    int daysForSignedOrders = -1;
                    if (Globals.ParamsMap.ContainsKey("DaysForSignedOrdersList"))
                    {
                        daysForSignedOrders = Api.ValSafeInt(Globals.ParamsMap["DaysForSignedOrdersList"]);
                    }
                    // Expiry dates are computed only when a day count of zero or more is set and
                    // the customer signature has a TFOC_05 field. Otherwise the expiry pass clears
                    // the date.
                    bool updateExpiration = daysForSignedOrders > -1 && customerSig.FieldList.ContainsKey("TFOC_05");
                    // The command is reused for the mandate update of each detail that either was
                    // printed in this run or has MANDATE_SIGN_V3 equal to -1, provided its
                    // MDN_POID is not empty.
                    command.CommandText = "UPDATE C_Pied set MDN_POID = @MDN_POID where Code_journal = 'BM0' and ID_Pers_0 = @ID_Pers_0 ";
                    foreach (DataRow detail in this.dataSet.Tables[1].Rows)
                    {
                        int mandateSign = Convert.ToInt32(detail["MANDATE_SIGN_V3"]);
                        if (Convert.ToBoolean(detail["printed"]) || mandateSign == -1)
                        {
                            if (detail["MDN_POID"].ToString() != "")
                            {
                                command.Parameters.Add(new SqlParameter("params0", detail["Site"])).SqlDbType = SqlDbType.TinyInt;
                                command.Parameters.Add(new SqlParameter("params1", detail["MDN_POID"])).SqlDbType = SqlDbType.Char;
                                command.Parameters.Add(new SqlParameter("params2", detail["Ref"]));
                                command.Parameters.Add(new SqlParameter("params3", detail["Intitule"])).SqlDbType = SqlDbType.Char;
                                // Any value other than 1 is replaced by 1, so the fifth parameter
                                // is 1 for every row updated here.
                                if (mandateSign != 1)
                                {
                                    mandateSign = 1;
                                }
                                command.Parameters.Add(new SqlParameter("params4", mandateSign));
                                if (!Api.SqlExec(command))
                                {
                                    this.ResetAndRollback(transaction, connection.Connection);
                                    return;
                                }
                                command.Parameters.Clear();
                            }
                        }
                    }
                    if (Globals.VersionNumber >= 830)
                    {
                        // The expiry pass runs only when Globals.VersionNumber is at least 830 and
                        // the utoRegenerateExpirationDate setting is "1".
                        if (Globals.ParamsMap.ContainsKey("utoRegenerateExpirationDate") && Globals.ParamsMap["utoRegenerateExpirationDate"] == "1")
                        {
                            // It touches only orders with parent_id 2 that are not recurrent.
                            // Without updateExpiration, Date_Expir_Mandat is set to NULL. With it,
                            // the date becomes the order's due date plus the configured days; for
                            // example, 30 days after a due date that was raised to today.
                            if (!updateExpiration)
                            {
                                command.CommandText = "update T_Pers set Date_Expir_Mandat = NULL where ID = @ID";
                            }
                            else
                            {
                                command.CommandText = "update T_Pers set Date_Expir_Mandat = @DateExpirMandat where ID = @ID";
                            }
                            foreach (DataRow order in orders.Rows)
                            {
                                if (Convert.ToInt32(order["parent_id"]) == 2 && !Convert.ToBoolean(order["recurrentPayment"]))
                                {
                                    command.Parameters.Add(new SqlParameter("@ID", order["ID_Pers_1"])).SqlDbType = SqlDbType.Char;
                                    if (updateExpiration)
                                    {
                                        var dueDate = Convert.ToDateTime(order["dueDate"]);
                                        command.Parameters.Add(new SqlParameter("@DateExpirMandat", dueDate.AddDays(daysForSignedOrders)));
                                    }
                                    if (!Api.SqlExec(command))
                                    {
                                        this.ResetAndRollback(transaction, connection.Connection);
                                        return;
                                    }
                                    command.Parameters.Clear();
                                }
                            }
                        }
                    }
                    // The journal counter is raised once per run, after all orders used the same
                    // pieceNumber. This happens inside the transaction, so a rollback in the
                    // booking phase also undoes it.
                    command.CommandText = "UPDATE T_Journaux set last_num = last_num + 1 where code = 'BM0'";
                    if (!Api.SqlExec(command))
                    {
                        this.ResetAndRollback(transaction, connection.Connection);
                        return;
                    }
                    // The progress display ends here, before the bookings are built.
                    Progress.ProgressDestroy();
                }
                int bookingCount = 0;
                // Orders are grouped by distinct CLIENT and IDC. Because every order carries the
                // same bank code and piece number, this gives one row when any order exists and
                // none otherwise, so at most one booking is made per run.
                DataTable accounts = new DataView(orders).ToTable(true, new string[]
                {
                    "CLIENT",
                    "IDC"
                });
                foreach (DataRow account in accounts.Rows)
                {
                    string client = account["CLIENT"].ToString();
                    string idc = account["IDC"].ToString();
                    // Table 2 is searched by the bank code. A bank without a row, or with an empty
                    // bank or central post, gets no booking and no message, yet the orders are
                    // still committed.
                    DataRow[] clientRows = this.dataSet.Tables[2].Select(string.Format("ID = {0}", Api.UnquoteSql(client)));
                    if (clientRows.Length != 0)
                    {
                        string bankPost = clientRows[0]["POSTE_COMPTABLE_BAN"].ToString();
                        string centralPost = clientRows[0]["POSTE_COMPTABLE_CENS"].ToString();
                        if (!(bankPost == "") && !(centralPost == ""))
                        {
                            // OpenBooking works on bankPost and joins the open transaction. A
                            // non-empty errorMessage right after opening rolls back, and the
                            // message shown is the post, a slash, then the engine text.
                            using (BookingEngine bookingEngine = BookingEngine.OpenBooking(4, bankPost, false, "", BookingEngine.ContextEnum.BankMO, transaction))
                            {
                                if (!string.IsNullOrEmpty(bookingEngine.errorMessage))
                                {
                                    this.ResetAndRollback(transaction, connection.Connection);
                                    Dialogs.Stop(bankPost + "/" + bookingEngine.errorMessage);
                                    return;
                                }
                                string posteCode;
                                // When the country is FRANCE and the bank code passes
                                // HasValidCheckDigit, the code is turned into an IBAN by
                                // xIbanFromBban. Otherwise, the code is used unchanged.
                                if (Globals.ParamsMap["Country"] == "FRANCE" && ControlValidator.HasValidCheckDigit(client))
                                {
                                    posteCode = MercatorController.xFunctions.xIbanFromBban(client);
                                }
                                else
                                {
                                    posteCode = client;
                                }
                                // IDC is the post code and the eight-digit piece number joined by
                                // a slash, for example BANQUE01/00000042.
                                bookingEngine.PIEDS_C["IDC"] = posteCode + "/" + idc;
                                string currency = this.dataSet.Tables[0].Rows[0]["compte"].ToString();
                                // When the currency differs from the default, the entry carries
                                // the currency, its rate and the decimal count. Inverted mode
                                // stores the inverse rate, so a rate of 0.8 is stored as 1.25.
                                if (currency != Globals.ParamsMap["DEF_DEVISE_C"])
                                {
                                    bookingEngine.PIEDS_C["compte"] = currency;
                                    if (bookingEngine.converInv)
                                    {
                                        bookingEngine.PIEDS_C["cours"] = 1.0 / MercatorController.xFunctions.xCours(currency, Convert.ToDateTime(bookingEngine.PIEDS_C["Date_Piece"]));
                                    }
                                    else
                                    {
                                        bookingEngine.PIEDS_C["cours"] = MercatorController.xFunctions.xCours(currency, Convert.ToDateTime(bookingEngine.PIEDS_C["Date_Piece"]));
                                    }
                                    bookingEngine.PIEDS_C["DECV"] = this.decimalPlaces;
                                }
                                double totalAmount = 0.0;
                                // One credit line is appended per order of this group. Its account
                                // type comes from SigByAccountType of the order's parent_id, and
                                // totalAmount sums these credits for the counterpart line.
                                foreach (DataRow order in orders.Select(string.Format("CLIENT = {0} AND IDC = {1}", Api.UnquoteSql(client), Api.UnquoteSql(idc))))
                                {
                                    int lineIndex = bookingEngine.AppendLine();
                                    SigBase accountSig = _SigsStatic.SigByAccountType(Convert.ToInt32(order["parent_id"]));
                                    bookingEngine.InsertAccount(accountSig, order["ID_Pers_1"].ToString(), bookingEngine.LIGNES_C.Rows[lineIndex]);
                                    if (!string.IsNullOrEmpty(bookingEngine.errorMessage))
                                    {
                                        this.ResetAndRollback(transaction, connection.Connection);
                                        Dialogs.Stop(bookingEngine.errorMessage);
                                        return;
                                    }
                                    bookingEngine.LIGNES_C.Rows[lineIndex]["Cr"] = order["MONTANT"];
                                    bookingEngine.LIGNES_C.Rows[lineIndex]["Type_mvt"] = "C";
                                    totalAmount += Convert.ToDouble(order["MONTANT"]);
                                    // A line whose SuffixUTO flag is set, and whose order has
                                    // invoice text, also saves its invoice references to T_Sauve
                                    // in one batch script.
                                    if (Convert.ToBoolean(bookingEngine.LIGNES_C.Rows[lineIndex]["SuffixUTO"]))
                                    {
                                        if (order["messageInvoice"].ToString() != "")
                                        {
                                            var script = new StringBuilder();
                                            var scriptParameters = new List<SqlParameter>();
                                            int invoiceNumber = 0;
                                            long notFound = 0L;
                                            // Not_Found is 1 minus the count of matching T_Sauve
                                            // rows, converted to BIT: 1 when no such row exists
                                            // and 0 when exactly one does. The script's first
                                            // statement runs under IF (0=@NotFound), and its last
                                            // statement deletes that row under IF (@NotFound=1).
                                            using (SqlCommand checkCommand = new SqlCommand("Select Not_Found = CONVERT( BIT, 1 - (Select Count(N_Sauve) from " + Globals.DatabaseNameValue + ".dbo.T_Sauve where Param_Type = 'Utopia HR' AND Param_ID = '0'))"))
                                            {
                                                checkCommand.Transaction = transaction;
                                                DataSet checkResult = Api.Zselect(connection.Connection, checkCommand);
                                                if (checkResult == null)
                                                {
                                                    this.ResetAndRollback(transaction, connection.Connection);
                                                    return;
                                                }
                                                notFound = Convert.ToInt64(checkResult.Tables[0].Rows[0]["Not_Found"]);
                                            }
                                            script.AppendLine("IF (0=@NotFound) BEGIN");
                                            script.AppendLine("REPLACE INTO dbo.T_Sauve (N_Sauve,Param_Type, Param_ID, Param_Value)\r\nVALUES (N'Bookings', @BANKPID_first, N'0', @first)\r\nEND");
                                            script.AppendLine("REPLACE INTO dbo.T_Sauve (N_Sauve, Param_Type, Param_ID, Param_Value) \r\nVALUES (N'Bookings', @BANKPID_first, @Param_ID_first, @value_first)");
                                            // replaceFormat fills {0} with Globals.SpIdValue, {4}
                                            // with the invoice counter that suffixes the parameter
                                            // names, and {5} with notFound as a literal. The other
                                            // arguments are not referenced. The first use has
                                            // counter 0, so it names @BANKPID_0 and @Param_ID_0.
                                            string replaceFormat = "REPLACE INTO [{0}].dbo.T_Sauve (N_Sauve, Param_Type, Param_ID, Param_Value) \r\nVALUES (N'Bookings', @BANKPID_{4},  @Param_ID_{4}, {5}) ";
                                            script.AppendFormat(replaceFormat, new object[]
                                            {
                                                Globals.SpIdValue,
                                                bookingEngine.EngineIdentifier + bookingEngine.LIGNES_C.Rows[lineIndex]["Intitule"].ToString(),
                                                bankPost,
                                                0,
                                                invoiceNumber,
                                                notFound
                                            });
                                            // Invoice text is split into lines and empty pieces are
                                            // skipped; each piece is read as a five-character
                                            // code, a ten-character reference, and for foreign
                                            // currencies a ten-character heading starting at
                                            // position 15.
                                            string[] invoices = order["messageInvoice"].ToString().Split(new char[]
                                            {
                                                '\r',
                                                '\n'
                                            });
                                            foreach (string invoice in invoices)
                                            {
                                                if (invoice != "")
                                                {
                                                    invoiceNumber++;
                                                    // Each non-empty line raises the counter first, so
                                                    // the lines get suffixes 1, 2, 3 after the first
                                                    // statement's 0. PadRight and PadLeft never
                                                    // truncate, so the fixed offsets hold only when
                                                    // MDN_POID has at most five characters and Ref at
                                                    // most ten.
                                                    script.AppendFormat(replaceFormat, new object[]
                                                    {
                                                        Globals.SpIdValue,
                                                        bookingEngine.EngineIdentifier + bookingEngine.LIGNES_C.Rows[lineIndex]["Intitule"].ToString(),
                                                        invoice.Substring(0, 5),
                                                        invoice.Substring(5, 10).Trim(),
                                                        invoiceNumber,
                                                        notFound
                                                    });
                                                    if (this.dataSet.Tables[0].Rows[0]["compte"].ToString() != Globals.ParamsMap["DEF_DEVISE_C"].ToString())
                                                    {
                                                        // With a foreign currency, each line adds a
                                                        // statement with its own parameters, such as @Pid2,
                                                        // @Ref2 and @Int2 for the second line, plus one
                                                        // statement on @BANKPID, @Param_ID, @num and
                                                        // @Montant. Substring(15, 10) needs at least 25
                                                        // characters, which the invoice line padding
                                                        // provides.
                                                        script.AppendFormat("REPLACE INTO dbo.T_Sauve (N_Sauve, Param_Type, Param_ID, Param_Value) VALUES (N'Bookings', @Pid{0},  LEFT(@Ref{0} + @num, 10), @Int{0})", invoiceNumber);
                                                        scriptParameters.Add(new SqlParameter("@Pid" + invoiceNumber, invoice.Substring(0, 5)));
                                                        scriptParameters.Add(new SqlParameter("@Ref" + invoiceNumber, invoice.Substring(5, 10).Trim()));
                                                        scriptParameters.Add(new SqlParameter("@Int" + invoiceNumber, invoice.Substring(15, 10)));
                                                        script.AppendLine("REPLACE INTO dbo.T_Sauve (N_Sauve, Param_Type, Param_ID, Param_Value) VALUES (N'Bookings', @BANKPID,  LEFT(@Param_ID + @num , 10), @Montant)");
                                                    }
                                                }
                                            }
                                            script.AppendLine("IF (@NotFound=1) BEGIN DELETE FROM dbo.T_Sauve where N_Sauve='Bookings' and Param_Type='Utopia HR' and Param_ID=0 END");
                                            DataSet saved = null;
                                            using (SqlCommand saveCommand = new SqlCommand(script.ToString()))
                                            {
                                                saveCommand.Transaction = transaction;
                                                saveCommand.Parameters.AddRange(scriptParameters.ToArray());
                                                saved = Api.Zselect(connection.Connection, saveCommand);
                                            }
                                            // The script runs through Api.Zselect on the open
                                            // transaction, and a null result is handled as a
                                            // failure with a rollback.
                                            if (saved == null)
                                            {
                                                this.ResetAndRollback(transaction, connection.Connection);
                                                return;
                                            }
                                            // Montant keeps the order amount, and Montant_Dev
                                            // keeps its conversion rounded to Globals.DEC_DEV_C; a
                                            // factor of 1.1 on 100 gives 110 with two decimals.
                                            // N_suivi stores notFound.
                                            double conversion = bookingEngine.GetConversion(lineIndex);
                                            bookingEngine.LIGNES_C.Rows[lineIndex]["N_suivi"] = notFound;
                                            bookingEngine.LIGNES_C.Rows[lineIndex]["Montant"] = Convert.ToDouble(order["MONTANT"]);
                                            bookingEngine.LIGNES_C.Rows[lineIndex]["Montant_Dev"] = Math.Round(conversion * Convert.ToDouble(order["MONTANT"]), Globals.DEC_DEV_C);
                                            double enteredAmount = 0.0;
                                            if (orders.Columns.Contains("output8"))
                                            {
                                                if (Math.Round(Convert.ToDouble(order["output8"]), this.decimalPlaces) != 0.0)
                                                {
                                                    bookingEngine.LIGNES_C.Rows[lineIndex]["Montant_Dev_Saisie"] = Convert.ToDouble(order["output8"]);
                                                    enteredAmount = Math.Round(conversion * Convert.ToDouble(order["output8"]), Globals.DEC_DEV_C);
                                                    bookingEngine.LIGNES_C.Rows[lineIndex]["Montant_Dev"] = enteredAmount;
                                                    bookingEngine.LIGNES_C.Rows[lineIndex]["MotifRefus"] = string.Format("{0}/{1}/{2}/0", notFound.ToString().PadLeft(10), Globals.ParamsMap["DEF_DEVISE_C"].PadRight(10), Api.Transform(enteredAmount, "999999999999.99").PadLeft(15));
                                                }
                                            }
                                            // Montant245 comes from the first row returned by the
                                            // script and is compared with the line amount below.
                                            double savedAmount = Convert.ToDouble(saved.Tables[0].Rows[0]["Montant245"]);
                                            if (this.dataSet.Tables[0].Rows[0]["compte"].ToString() != Globals.ParamsMap["DEF_DEVISE_C"].ToString())
                                            {
                                                bookingEngine.UpdateAmounts();
                                                // For a foreign currency, the amounts are recomputed
                                                // and the line MONTANT is compared with the saved
                                                // amount plus enteredAmount at DEC_DEV_C decimals.
                                                // Any gap is added to Montant_Dev; for example,
                                                // MONTANT 100.00 against a saved 99.98 gives a gap
                                                // of 0.02.
                                                if (Math.Round(Convert.ToDouble(bookingEngine.LIGNES_C.Rows[lineIndex]["MONTANT"]), Globals.DEC_DEV_C) != Math.Round(savedAmount + enteredAmount, Globals.DEC_DEV_C))
                                                {
                                                    double difference = Math.Round(Convert.ToDouble(bookingEngine.LIGNES_C.Rows[lineIndex]["MONTANT"]) - (savedAmount + enteredAmount), Globals.DEC_DEV_C);
                                                    bookingEngine.LIGNES_C.Rows[lineIndex]["Montant_Dev"] = Convert.ToDouble(bookingEngine.LIGNES_C.Rows[lineIndex]["Montant_Dev"]) + difference;
                                                    // A positive gap uses POS_DIFF_DEVISE_POS, and a
                                                    // zero or negative one uses POS_DIFF_DEVISE_NEG.
                                                    string diffPost = Math.Round(difference, Globals.DEC_DEV_C) > 0.0 ? Globals.ParamsMap["POS_DIFF_DEVISE_POS"] : Globals.ParamsMap["POS_DIFF_DEVISE_NEG"];
                                                    // MotifRefus holds slash-separated fields: notFound
                                                    // padded to 10, the post padded to 10, the amount
                                                    // formatted by Api.Transform and padded to 15, and
                                                    // 0. If a value is already present, the post, the
                                                    // amount and 0 are appended to it.
                                                    if (bookingEngine.LIGNES_C.Rows[lineIndex]["MotifRefus"].ToString() == "")
                                                    {
                                                        bookingEngine.LIGNES_C.Rows[lineIndex]["MotifRefus"] = string.Format("{0}/{1}/{2}/0", notFound.ToString().PadLeft(10), diffPost.PadRight(10), Api.Transform(difference, "999999999999.99").PadLeft(15));
                                                    }
                                                    else
                                                    {
                                                        bookingEngine.LIGNES_C.Rows[lineIndex]["MotifRefus"] = bookingEngine.LIGNES_C.Rows[lineIndex]["MotifRefus"].ToString() + string.Format("/{0}/{1}/0", diffPost.PadRight(10), Api.Transform(difference, "999999999999.99").PadLeft(15));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // The counterpart line goes to the general-ledger account
                                // centralPost with the rounded sum and Type_mvt D, while the order
                                // lines carry C. Credits of 14.75 and 20.00 give 34.75, and the
                                // line is skipped when the sum rounds to zero.
                                if (Math.Round(totalAmount, this.decimalPlaces) != 0.0)
                                {
                                    int lineIndex = bookingEngine.AppendLine();
                                    SigBase generalSig = _SigsStatic.SigByModule(_SigEnum.GEN);
                                    bookingEngine.InsertAccount(generalSig, centralPost, bookingEngine.LIGNES_C.Rows[lineIndex]);
                                    if (!string.IsNullOrEmpty(bookingEngine.errorMessage))
                                    {
                                        Dialogs.Stop(bookingEngine.errorMessage);
                                        this.ResetAndRollback(transaction, connection.Connection);
                                        return;
                                    }
                                    bookingEngine.LIGNES_C.Rows[lineIndex]["Cr"] = Math.Round(totalAmount, this.decimalPlaces);
                                    bookingEngine.LIGNES_C.Rows[lineIndex]["Type_mvt"] = "D";
                                }
                                bookingEngine.UpdateAmounts();
                                // UpdateAmounts runs before ValidateAndSave. A failed save shows
                                // the post code and any engine error, then rolls back.
                                if (!bookingEngine.ValidateAndSave(false, false, connection, transaction, false))
                                {
                                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur lors de la validation de l'écriture", "Error while validating the booking", "Fehler beim Bestätigen der Buchung") + "\r\n" + posteCode + (string.IsNullOrEmpty(bookingEngine.errorMessage) ? "" : "\r\n" + bookingEngine.errorMessage));
                                    this.ResetAndRollback(transaction, connection.Connection);
                                    return;
                                }
                                // After a successful save, the engine is closed with the same
                                // connection and transaction, and the count feeds the closing
                                // message.
                                bookingCount++;
                                bookingEngine.Close(connection, transaction);
                            }
                        }
                    }
                }
                // This is the only commit. It is reached only after every insert, mandate update,
                // counter increment and booking has succeeded.
                transaction.Commit();
                connection.Connection.Close();
                connection.Connection.Dispose();
                this.isInitialized = true;
                // Messages come after the commit: one when no order was inserted, the booking
                // count when at least one booking was saved, and the list of skipped clients and
                // references.
                if (!anyOrder)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucun ordre de domiciliation de valide.", "No valid direct debit submitted.", "Keine gültige Lastschrift eingereicht."));
                }
                if (bookingCount > 0)
                {
                    Dialogs.Stop(string.Concat(new object[]
                    {
                        _Divers.Iif_langue(Globals.Langue, "Ecritures de domiciliation créées des clients choisis: ", "Direct debit records created for chosen customers: ", "Bank-Datensätze für ausgewählte Kunden erstellt: "),
                        bookingCount,
                        "."
                    }));
                }
                if (skipped.Length > 0)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Ecritures non effectuées car customers sans délégation", "Bookings not executed because of custumers without delegation", "Wegen Kundenangecarries ohne Buchungen nicht vorgenommen") + skipped.ToString());
                }
                // The form closes after the commit in every case. The domiciliation form is opened
                // only when at least one order was inserted.
                this.Close();
                if (anyOrder)
                {
                    AccountingBankDomicilForm.ShowStatic(false);
                }
            }
        }
    }
}

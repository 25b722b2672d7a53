/*
 * Handles part of a billing document's life on the engine: attaching a delivery customer,
 * switching currency, closing the engine, and building pricing info for an article handled per
 * serial number. ApplyDeliveryAddress and the two-argument ChangeCurrency share a guard.
 * WorkingData must hold PEDS and the PEDI table for the current typeVa, and the engine must not be
 * closed; otherwise they set lastError to E_CRICHE or E_CHCLOSE and return false. Close runs SQL
 * taken from the string table, on a supplied connection and transaction or on the default data
 * connection. It then raises its events, disposes held commands, notifies the customizer and sets
 * isClosed, which makes the guarded methods refuse later work. PIEDS, the document footer row, is
 * the shared state most methods write into.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Text;
using RennoRio.Interfaces;
using MercatorController;
using MercatorApi;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, MercatorController.IBillingEngine
    {
        /// <summary>
        /// Drops the WorkingData table named after the signature's module; nothing happens when no
        /// such table exists.
        /// </summary>
        private void RemoveModuleTable()
        {
            if (WorkingData.Tables.Contains(signature.Module.ToString()))
                WorkingData.Tables.Remove(signature.Module.ToString());
        }

        /// <summary>
        /// Discount is reset to 0 first, so it stays 0 on every path that finds no DOCLOCK row.
        /// With SearchOnly true, only Discount is computed and PIEDS is never written.
        /// </summary>
        private void UpdatePriceColumn(bool SearchOnly)
        {
            bool DisplayDialog = false;

            Discount = 0;

            if (typeVa == Billing.TypeVAEnum.Sale)
            {
                if (Client != null)
                {
                    if (Client.Table.Columns.Contains("ID_REGLT") && Client["ID_REGLT"].ToString() != "")
                    {
                        // The BON_CADRE column is checked on Globals.VatRatesTable, not on the
                        // client row. CONDITION_QTE must convert to an integer, and only the value
                        // 1 continues.
                        if (Globals.VatRatesTable.Columns.Contains("BON_CADRE") && Convert.ToInt32(Client["CONDITION_QTE"]) == 1)
                        {
                            if (PIEDS.Table.Columns.Contains("BON_CADRE"))
                            {
                                // REMISE is a percentage turned into a price multiplier: REMISE 15
                                // gives 1 - 15/100 = 0.85. The lookup is keyed on the client's
                                // ID_REGLT, and only the first returned row is used.
                                DataSet sqlDs = Api.Zselect(Globals.RepDataValue, "SELECT (1-REMISE/100) AS REMISE,REF_BC FROM DOCLOCK WHERE ID_CLI=@ID_CLI_LIV",
                                    new MercatorSqlParam("@ID_CLI_LIV", Client["ID_REGLT"], System.Data.SqlDbType.Char));

                                if (sqlDs != null)
                                {
                                    if (sqlDs.Tables[0].Rows.Count > 0)
                                    {
                                        Discount = Convert.ToDouble(sqlDs.Tables[0].Rows[0]["REMISE"]);
                                        if (!SearchOnly) Api.SmartReplace(PIEDS, "BON_CADRE", sqlDs.Tables[0].Rows[0]["REF_BC"].ToString().TrimEnd());
                                        // DisplayDialog only records that a DOCLOCK row matched;
                                        // below, it decides whether BON_CADRE gets cleared.
                                        DisplayDialog = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (!DisplayDialog)
            {
                // With no match, BON_CADRE is emptied so a reference written for an earlier client
                // does not stay on the document.
                if (PIEDS.Table.Columns.Contains("BON_CADRE") && !SearchOnly) Api.SmartReplace(PIEDS, "BON_CADRE", "");
            }
        
        }

        /// <summary>
        /// Passes a null row, so the delivery customer is looked up by id and the before-event gets
        /// a chance to cancel it.
        /// </summary>
        public bool ApplyCliLiv(string id_cli_liv)
        {
            return ApplyDeliveryAddress(id_cli_liv, null);
        }

        internal bool ApplyDeliveryAddress(string id_cli_liv, DataRow CLI)
        {
            lastError = null;
            hasError = false;

            if (WorkingData == null || !WorkingData.Tables.Contains("PEDI" + typeVa.ToString()) || !WorkingData.Tables.Contains("PEDS")) // Clean base envirenement please !
            {
                lastError = "E_CRICHE";
                return false;
            }

            if (isClosed)
            {
                lastError = "E_CHCLOSE";
                return false;
            }

            // When CLI is null, id_cli_liv must not be null, because it is trimmed directly.
            if (CLI == null)
            {
                id_cli_liv = id_cli_liv.TrimEnd();
                if (id_cli_liv != "")
                {
                    BeforeApplyCliLivEventArgs AC = new BeforeApplyCliLivEventArgs(id_cli_liv);
                    OnBeforeApplyCliLiv(AC);
                    // A cancelled apply becomes an empty id. That path removes the CLI_LIV table
                    // and still returns true, so cancelling is not reported as a failure.
                    if (AC.CancelApplyCliLiv) id_cli_liv = "";
                }
            }

            DataTable dtbl_cli = null;

            if (CLI == null)
            {
                DataSet dssql = null;
                if (id_cli_liv != "")
                {
                    dssql = Api.Zselect(Globals.RepDataValue, "SELECT * FROM CLI_LIV WITH(READUNCOMMITTED) WHERE ID_CLI_LIV=@PID",
                        new MercatorSqlParam("@PID", id_cli_liv));
                    // A null DataSet means the query itself failed, and lastError takes the API's
                    // error text.
                    if (dssql == null)
                    {
                        lastError = Api.GetLastError();
                        return false;
                    }

                    if (dssql.Tables[0].Rows.Count == 0)
                    {
                        // An unknown id returns false and leaves any CLI_LIV table already in
                        // WorkingData in place.
                        lastError = "W_NOCLILIV";
                        return false;
                    }

                    Api.TrimEndDataTable(dssql.Tables[0]);

                    dtbl_cli = dssql.Tables[0];
                }
            }
            else
            {
                // With a row supplied, no event is raised and no query runs; the later non-empty
                // branch writes nothing for this case and just returns true.
                dtbl_cli = CLI.Table;
                id_cli_liv = CLI["ID_CLI_LIV"].ToString();
            }

            if (id_cli_liv != "")
            {
                if (CLI == null)
                {
                    // The loaded table is renamed so its copy can be found as CLI_LIV. Any older
                    // CLI_LIV is removed first, because a DataSet rejects two tables with the same
                    // name.
                    dtbl_cli.TableName = "CLI_LIV";
                    if (WorkingData.Tables.Contains("CLI_LIV"))
                        WorkingData.Tables.Remove("CLI_LIV");

                    // A copy is added because dtbl_cli already belongs to dssql, and a DataTable
                    // can belong to only one DataSet.
                    WorkingData.Tables.Add(dtbl_cli.Copy());

                    Api.SmartReplace(PIEDS, "ID_CLI", dtbl_cli.Rows[0]["ID_CLI_LIV"]);

                    OnAfterApplyCliLiv(id_cli_liv);

                    // The delivery address is filled only when PIEDS.ID_ADR_LIV is empty and the
                    // customer has an ADR_1. Without a form, ApplyCustomerSupplier receives ADR_1.
                    // With a form, ADR_1 is typed into each movable text box bound to
                    // PEDS.ID_ADR_LIV, and the field-leave handler then runs the form's own
                    // processing.
                    if (PIEDS["ID_ADR_LIV"].ToString() == "")
                        if (dtbl_cli.Rows[0]["ADR_1"].ToString() != "")
                            if (billingForm == null)
                            {
                                ApplyCustomerSupplier(dtbl_cli.Rows[0]["ADR_1"].ToString());
                            }
                            else
                                foreach (Control c in billingForm.FindMovableControlsBySource("PEDS.ID_ADR_LIV"))
                                    if (c is MovableControls.MovableTextBox)
                                    {
                                        c.Text = dtbl_cli.Rows[0]["ADR_1"].ToString();
                                        billingForm.OnBillingFieldLeave(c, null);
                                    }
                }
                return true;
            }
            else
            {
                // An empty id, whether given or produced by a cancel, removes CLI_LIV;
                // PIEDS.ID_CLI is not touched here.
                if (WorkingData.Tables.Contains("CLI_LIV"))
                    WorkingData.Tables.Remove("CLI_LIV");
            }

            return true;
        }

        public bool ChangeCurrency(string id_dev)
        {
            lastError = null;
            hasError = false;

            string dev;
            // An empty label from xDev is taken to mean an unknown currency, and the method
            // returns false with W_UNKNDO before PIEDS is touched.
            dev = MercatorController.xFunctions.xDev(id_dev);
            if (dev == "")
            {
                lastError = String.Format("W_UNKNDO", id_dev);
                return false;
            }

            return ChangeCurrency(id_dev, dev);
        }

        /// <summary>
        /// Without a form, the currency's rate and rounding are written directly into PIEDS. With a
        /// form, only currencyLabel is set from lib_dev.
        /// </summary>
        public bool ChangeCurrency(string id_dev, string lib_dev)
        {
            lastError = null;
            hasError = false;

            if (WorkingData == null || !WorkingData.Tables.Contains("PEDI" + typeVa.ToString()) || !WorkingData.Tables.Contains("PEDS")) // Clean base envirenement please !
            {
                lastError = "E_CRICHE";
                return false;
            }

            if (isClosed)
            {
                lastError = "E_CHCLOSE";
                return false;
            }

            if (billingForm == null)
            {
                PIEDS["ID_DEV"] = id_dev;

                {
                    // The lookup returns fixed-width text with three 10-character fields in the
                    // order requested: characters 0-9 hold TAUX, 10-19 MONNAIE_DEV and 20-29
                    // ARRONDI_GEN. Substring(10, 10) needs at least 20 characters.
                    string tmp = MercatorController.xFunctions.xLookUpString("dev", "ID_DEV", id_dev, "TAUX,MONNAIE_DEV,ARRONDI_GEN");

                    PIEDS["VALEUR_DEV"] = MercatorApi.Api.ValSafeInt(MercatorApi.Api.Left(tmp, 10));
                    currencyLabel = tmp.Substring(10, 10).TrimEnd();
                    PIEDS["ARRONDI_DEV"] = MercatorApi.Api.ValSafeInt(MercatorApi.Api.Right(tmp, 10));
                }
            }
            else
            {
                // With a form, PIEDS is left unchanged and only the label is stored.
                currencyLabel = lib_dev;
            }
            return true;
        }

        /// <summary>
        /// Closes on the default data connection with no transaction.
        /// </summary>
        public void Close()
        {
            Close(null, null);
        }

        /// <summary>
        /// Runs at most once, because isClosed is set at the end and checked at the start. The SQL
        /// steps run on connectionToUse and transacToUse when these are given, and otherwise on the
        /// default data connection.
        /// </summary>
        public void Close(MercatorApi.MercatorSqlConnection connectionToUse, SqlTransaction transacToUse)
        {
            // A second call returns at once, so the SQL steps and events below never repeat.
            if (isClosed) return;

            lastError = null;
            hasError = false;

            if (WorkingData == null || !WorkingData.Tables.Contains("PEDI" + typeVa.ToString()) || !WorkingData.Tables.Contains("PEDS")) // Clean base envirenement please !
            {
                // Unlike in the other guarded methods, this only records E_CRICHE, and closing
                // continues.
                lastError = "E_CRICHE";
            }

            OnBeforeClose();

            // The statement runs once per PIEDS2 row, and only when the document is writable and
            // not blocked. Each row gets a 25-character key made of ID_ART padded right to 10,
            // LOT_ART padded right to 5 and NO_SERIE padded left to 10. For example, "AB", "L1"
            // and "7" give "AB" plus 8 spaces, "L1" plus 3 spaces, then 9 spaces and "7".
            if (PIEDS2 != null)
            {
                if (!isReadOnly)
                {
                    if (!IsBlocked)
                    {
                        // The format arguments are the database-qualified DLIGNE name and typeVa.
                        // A single command is reused, and its parameters are cleared on each row
                        // so names don't repeat.
                        using (SqlCommand cmd = new SqlCommand(String.Format(Resources2.StringTable.GetString(142479), Globals.DatabaseNameValue + "..DLIGNE", typeVa)))
                        {
                            if (transacToUse != null)
                                cmd.Transaction = transacToUse;

                            foreach (DataRow r in PIEDS2)
                            {
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@SERIAL", (r["ID_ART"].ToString().PadRight(10) + r["LOT_ART"].ToString().PadRight(5) + r["NO_SERIE"].ToString().PadLeft(10))).SqlDbType = SqlDbType.Char;
                                cmd.Parameters.AddWithValue("@USER", Globals.SpIdValue);
                                if (connectionToUse == null)
                                {
                                    Api.SqlExec(Globals.RepDataValue, cmd);
                                }
                                else
                                {
                                    Api.SqlExec(connectionToUse, cmd);
                                }
                            }
                        }
                    }
                }
            }

            // This runs regardless of IsBlocked, but only when the document is not read-only. It
            // runs first with DocLockIdent, then once per PIEDS2 row with the same 25-character
            // key, always with the session id as @ODBCLOGIN.
            if (Globals.OptionsValue.Contains("BT_UTLDEPOT") && !isReadOnly)
            {
                using (SqlCommand cmd = new SqlCommand(Resources2.StringTable.GetString(152666)))
                {
                    if (transacToUse != null) cmd.Transaction = transacToUse;
                    cmd.Parameters.AddWithValue("@SERIAL", DocLockIdent).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue("@ODBCLOGIN", Globals.SessionIdValue).SqlDbType = SqlDbType.Char;
                    if (connectionToUse == null)
                    {
                        Api.SqlExec(Globals.RepDataValue, cmd);
                    }
                    else
                    {
                        Api.SqlExec(connectionToUse, cmd);
                    }

                    if (PIEDS2 != null)
                    {
                        foreach (DataRow r in PIEDS2)
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@SERIAL", (r["ID_ART"].ToString().PadRight(10) + r["LOT_ART"].ToString().PadRight(5) + r["NO_SERIE"].ToString().PadLeft(10))).SqlDbType = SqlDbType.Char;
                            cmd.Parameters.AddWithValue("@ODBCLOGIN", Globals.SessionIdValue).SqlDbType = SqlDbType.Char;
                            if (connectionToUse == null)
                            {
                                Api.SqlExec(Globals.RepDataValue, cmd);
                            }
                            else
                            {
                                Api.SqlExec(connectionToUse, cmd);
                            }
                        }
                    }
                }
            }

            // For line types up to 2, the template is formatted once per LIGNES row with
            // MODIFIED_INC=1, using its rowguid, and the concatenated batch is sent as one
            // command. Nothing is sent when no row matches.
            if (Globals.ParamsMap["gscom_validelivraison"] == "L")
            {
                if (LIGNES != null && Type <= 2)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (DataRow r in LIGNES.Select("MODIFIED_INC=1"))
                        sb.AppendFormat(Resources2.StringTable.GetString(152838), r["rowguid"]);

                    if (sb.Length > 0)
                    {
                        using (SqlCommand cmd = new SqlCommand(sb.ToString()))
                        {
                            if (transacToUse != null) cmd.Transaction = transacToUse;
                            if (connectionToUse == null)
                            {
                                Api.SqlExec(Globals.RepDataValue, cmd);
                            }
                            else
                            {
                                Api.SqlExec(connectionToUse, cmd);
                            }
                        }
                    }
                }
            }

            // OnAfterClose runs after all SQL but before the form and commands are released, so
            // handlers can still reach them.
            OnAfterClose();

            billingForm = null;
            if (CommandForFinalTransaction != null)
            {
                CommandForFinalTransaction.Dispose();
                CommandForFinalTransaction = null;
            }

            if (LockCommand != null)
            {
                LockCommand.Dispose();
                LockCommand = null;
            }

            // The customizer is called after the commands are disposed but before billing is
            // cleared, so it still sees billing set.
            if (customizer != null && customizer is RennoRio.ICustomizers.IBillingEngineClosed)
            {
                RennoRio.ICustomizers.IBillingEngineClosed bec = (RennoRio.ICustomizers.IBillingEngineClosed)customizer;
                bec.BillingEngineClosed(this);
            }
            billing = null;
            // isClosed makes later calls on this engine return E_CHCLOSE or do nothing.
            isClosed = true;
        }

        public PricingInfosA GetPricingInfosA(string id_article, double q)
        {
            // A failed query returns null with the API's error. An article whose first row has
            // GEREPARSERIE false returns null with W_ARTNOTACCEPT.
            lastError = null;
            hasError = false;

            string cmdTxt = Resources2.StringTable.GetString(153018);
            DataSet dssql;

            dssql = Api.Zselect(Globals.RepDataValue, cmdTxt, new MercatorSqlParam("@ID_ART", id_article, SqlDbType.Char));
            if (dssql == null)
            {
                lastError = Api.GetLastError();
                return null;
            }

            if (!Convert.ToBoolean(dssql.Tables[0].Rows[0]["GEREPARSERIE"]))
            {
                lastError = string.Format("W_ARTNOTACCEPT", id_article);
                return null;
            }
            else
            {
                // NewRow builds a detached row with the LIGNES schema, so LIGNES itself gains no
                // row. ID_ART and the quantity column are set before the row overload computes the
                // pricing.
                DataRow r = LIGNES.NewRow();
                Api.DataRowResetContent(r);
                r["ID_ART"] = id_article.TrimEnd();
                r[this.quantityColumn] = q;

                return GetPricingInfosA(r);
            }
        }
    }
}

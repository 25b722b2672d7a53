/*
 * Applies a customer or supplier code to the booking being edited. It first checks the engine
 * state, then gets the party record either by querying the database for the code or by copying a
 * supplied row. The record is stored in Data under the signature's module name, and the party's
 * code is written into the footer row PIEDS_C. From that record it derives the journal code, the
 * VAT code, the default payment account and, when the option is on, the Istat defaults. In
 * interactive mode it also updates the footer's regime, currency and Istat fields and raises
 * events when they change. A code that ends up empty, whether from input, cancellation, an unknown
 * code or a refused prompt, resets the state instead.
 */
using System;
using System.Windows.Forms;
using System.Data;

using System.Data.SqlClient;
using System.Linq;

using MercatorApi;
using MercatorTunnel;
using MercatorController;

using RennoRio.Interfaces;
using RennoRio.Sig;


using RennoRio.Engine;
using System.Windows.Forms;

namespace RennoRio.Engine.Cpta
{
    /// <summary>
    /// Moteur de gestion de la saisie des écritures comptable. Moteur de la Fse_Booking.
    /// </summary>
    public partial class BookingEngine : RennoRio.Interfaces.IEngine, System.IDisposable
    {
        /// <summary>
        /// Returns false when Data lacks either required table, the engine is closed, the party
        /// query fails or no journal code can be found. Otherwise it returns true, even when the
        /// code ends up empty and the state is reset. errorMessage can therefore be set on a true
        /// return, for an unknown code or a refused prompt, so callers should read it as well as
        /// the result. keepCurrency matters only on the interactive path, and it is ignored when a
        /// row is supplied or silent is true.
        /// </summary>
        internal bool ApplyCustomerSupplier2(string code, bool silent, DataRow row, bool keepCurrency)
        {
            // Both outputs are cleared first so that a message or flag left by an earlier call is
            // never read as the result of this one.
            errorMessage = null;
            InsertFailed = false;

            if (Data == null || !Data.Tables.Contains(StringTable.StringPool.GetString(26596)) || !Data.Tables.Contains(StringTable.StringPool.GetString(26678)))
            {
                errorMessage = StringTable.StringPool.GetString(30030);
                return false;
            }

            if (IsClosed)
            {
                errorMessage = StringTable.StringPool.GetString(30157);
                return false;
            }

            // Code value check and BeforeApplyCustomerSupplier event raise
            if (row == null)
            {
                // Trimming happens only when no row is given. For example, "C01  " becomes "C01",
                // so the emptiness tests, the event argument and the query parameter all use the
                // trimmed code.
                code = code.TrimEnd();

                // The before event is raised only in interactive mode and only for a non-empty
                // code. A handler that sets CancelApplyCustomerSupplier blanks the code, which
                // ends in a reset and a true return rather than a failure.
                if (!silent)
                {
                    if (code != "")
                    {
                        RennoRio.Engine.Cpta.BookingEngine.BeforeApplyCustomerSupplierEventArgs args = new RennoRio.Engine.Cpta.BookingEngine.BeforeApplyCustomerSupplierEventArgs(code);
                        RaiseBeforeApplyCustomerSupplier(args);

                        if (args.CancelApplyCustomerSupplier == true)
                        {
                            code = "";
                        }
                    }
                }
            }

            // This genre drives every customer/supplier choice below. Value 1 selects the customer
            // signature and columns. Any other value selects the supplier ones, but some
            // supplier-only steps further down test for 2 explicitly.
            int nGenre_local = Convert.ToInt32(SEQUENC[StringTable.StringPool.GetString(9782)]);

            PartyVatCode = null;
            // cbLocal stays null when no query runs. It is read only under code != "", and that
            // cannot hold on that path.
            DataTable cbLocal = null;

            // Select customer or supplier chosen
            if (row == null)
            {
                // The signature chosen here supplies the table name, the letter used to prefix
                // party columns and the field list used by the query and the regime and currency
                // reads.
                SignatureObject = (nGenre_local == 1) ? RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI) : RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);

                DataSet dstemp = null;
                if (code != "")
                {
                    // The query text is built from a format string filled with the external
                    // database prefix and module name, the signature letter and a field list. A
                    // fixed list is used when externalDb is non-empty, otherwise the signature's
                    // own list. The code itself is passed as a parameter, not placed in the text.
                    dstemp = MercatorApi.Api.Zselect(Globals.RepData, string.Format(StringTable.StringPool.GetString(30872), externalDb + SignatureObject.Module.ToString(), SignatureObject.Letter1, (!string.IsNullOrEmpty(externalDb) ? StringTable.StringPool.GetString(5728) : SignatureObject.FieldsListForSelectRtrimNoBytes)), new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(30963), code));

                    // A null data set means the query failed. The API's last error is returned as
                    // the message.
                    if (dstemp == null)
                    {
                        errorMessage = MercatorApi.Api.GetLastError();
                        return false;
                    }

                    // An unknown code does not stop the method. The message is set and the code
                    // blanked, so the call finishes in the reset branch with a true result.
                    if (dstemp.Tables[0].Rows.Count == 0)
                    {
                        errorMessage = ((nGenre_local == 1) ? StringTable.StringPool.GetString(30987) : StringTable.StringPool.GetString(30970)) + StringTable.StringPool.GetString(31004);
                        code = "";
                    }

                    // Trailing blanks are trimmed from the fetched values before they are shown in
                    // prompts or copied into Data and PIEDS_C.
                    MercatorApi.Api.TrimEndDataTable(dstemp.Tables[0]);

                    // Confirmation prompts are shown only for customers, outside the web mode and
                    // in interactive calls. Rows[0] is safe here because a non-empty code means
                    // the query found a row.
                    if (nGenre_local == 1 && Api.IsWeb == false && silent == false)
                    {
                        if (code != "")
                        {
                            if (dstemp.Tables[0].Columns.Contains(StringTable.StringPool.GetString(31029)))
                            {
                                // The first prompt needs both the flag column and the extra text
                                // column. The text is appended after a separator only when it is
                                // non-empty. Answering no sets the message and blanks the code.
                                if (dstemp.Tables[0].Columns.Contains(StringTable.StringPool.GetString(31046)))
                                {

                                    if (Convert.ToBoolean(dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(31029)]) == true)
                                    {
                                        if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(31063), StringTable.StringPool.GetString(31142), StringTable.StringPool.GetString(31223)), dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(30426)]) + ((dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(31046)].ToString() != "") ? StringTable.StringPool.GetString(5503) + dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(31046)].ToString() : "") + StringTable.StringPool.GetString(5503) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(31294), StringTable.StringPool.GetString(31315), StringTable.StringPool.GetString(31342))) == false)
                                        {
                                            errorMessage = StringTable.StringPool.GetString(31365);
                                            code = "";
                                        }
                                    }

                                }
                            }

                            // The second prompt runs only if the first did not blank the code. Its
                            // flag column is checked on its own, and a no answer has the same
                            // effect as before.
                            if (code != "" && dstemp.Tables[0].Columns.Contains(StringTable.StringPool.GetString(31384)))
                            {
                                if (Convert.ToBoolean(dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(31384)]) == true)
                                {
                                    if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(31405), StringTable.StringPool.GetString(31484), StringTable.StringPool.GetString(31563)), dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(30426)]) + StringTable.StringPool.GetString(5503) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(31294), StringTable.StringPool.GetString(31315), StringTable.StringPool.GetString(31342))) == false)
                                    {
                                        errorMessage = StringTable.StringPool.GetString(31365);
                                        code = "";
                                    }
                                }
                            }

                        }
                    }

                    // Suppliers get a single prompt of the same shape. Because this tests for
                    // genre 2, a genre other than 1 or 2 gets the supplier signature but no
                    // prompt.
                    if (nGenre_local == 2 && Api.IsWeb == false && silent == false)
                    {
                        if (code != "")
                        {
                            if (dstemp.Tables[0].Columns.Contains(StringTable.StringPool.GetString(31668)))
                            {
                                if (dstemp.Tables[0].Columns.Contains(StringTable.StringPool.GetString(31685)))
                                {

                                    if (Convert.ToBoolean(dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(31668)]) == true)
                                    {
                                        if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(31702), StringTable.StringPool.GetString(31781), StringTable.StringPool.GetString(31874)), dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(30437)]) + ((dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(31685)].ToString() != "") ? StringTable.StringPool.GetString(5503) + dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(31685)].ToString() : "") + StringTable.StringPool.GetString(5503) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(31294), StringTable.StringPool.GetString(31315), StringTable.StringPool.GetString(31342))) == false)
                                        {
                                            errorMessage = StringTable.StringPool.GetString(31365);
                                            code = "";
                                        }
                                    }

                                }
                            }

                        }
                    }

                }

                // cbLocal is set whenever the query ran, even to an empty table. The code test
                // below decides whether it is used.
                if (dstemp != null)
                {
                    cbLocal = dstemp.Tables[0];
                }
            }
            else
            {
                // With a row supplied, SignatureObject is not chosen again here and keeps its
                // current value. The row is copied into a new table of the same shape, so later
                // changes never touch the caller's table. This path skips the confirmation prompts, the regime and
                // currency updates and the after event.
                cbLocal = row.Table.Clone();
                cbLocal.ImportRow(row);
                // The code is read from the row's code column for the genre. DBNull converts to an
                // empty string, so a row without a code leads to the reset branch.
                code = row[(nGenre_local == 1) ? StringTable.StringPool.GetString(31964) : StringTable.StringPool.GetString(31955)].ToString();
            }

            if (code != "")
            {
                // The table is named after the module so it can replace any party table already
                // held in Data under that name.
                cbLocal.TableName = SignatureObject.Module.ToString();

                // Removing first is required because DataTableCollection.Add throws when a table
                // with the same name already exists.
                if (Data.Tables.Contains(SignatureObject.Module.ToString()))
                {
                    Data.Tables.Remove(SignatureObject.Module.ToString());
                }

                // A copy is added so that Data owns its own table, while cbLocal stays available
                // for the reads below.
                Data.Tables.Add(cbLocal.Copy());

                // The party's code is written into the footer column for the genre, taken from the
                // stored record rather than from the argument.
                MercatorApi.Api.SmartReplace(PIEDS_C, (nGenre_local == 1) ? StringTable.StringPool.GetString(30987) : StringTable.StringPool.GetString(30970), cbLocal.Rows[0][(nGenre_local == 1) ? StringTable.StringPool.GetString(31964) : StringTable.StringPool.GetString(31955)]);

                // Both values are cleared before the payment-account lookup so that a previous
                // party's account cannot carry over.
                AccountCode = null;
                accountLibDefault = null;

                string TypeReglt;
                if (nGenre_local == 1)
                {
                    // The journal comes from the party's own column when that column exists and is
                    // non-blank. Otherwise the default from externalLabels is used.
                    if (cbLocal.Columns.Contains(StringTable.StringPool.GetString(31973)))
                    {
                        if (cbLocal.Rows[0][StringTable.StringPool.GetString(31973)].ToString() != "")
                        {
                            JournalCode = cbLocal.Rows[0][StringTable.StringPool.GetString(31973)].ToString();
                        }
                        else
                        {
                            JournalCode = Accounting.externalLabels[StringTable.StringPool.GetString(31992)];
                        }
                    }
                    else
                    {
                        JournalCode = Accounting.externalLabels[StringTable.StringPool.GetString(31992)];
                    }

                    // TypeReglt holds the name of the party column that carries the payment
                    // account. It is used by the lookup further down.
                    TypeReglt = StringTable.StringPool.GetString(32013);
                    // An empty journal after the fallback is a hard failure. The state is reset
                    // and false is returned.
                    if (JournalCode.TrimEnd() == "")
                    {
                        errorMessage = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(32032), StringTable.StringPool.GetString(32121), StringTable.StringPool.GetString(32206));
                        ResetState();
                        return false;
                    }

                    if (cbLocal.Columns.Contains(StringTable.StringPool.GetString(32293)))
                    {
                        if (cbLocal.Rows[0][StringTable.StringPool.GetString(32293)].ToString() != "")
                        {
                            // PartyVatCode is only ever set here from a non-blank column.
                            // Otherwise it stays null, as cleared at the start.
                            PartyVatCode = cbLocal.Rows[0][StringTable.StringPool.GetString(32293)].ToString();
                        }
                    }
                }
                else
                {
                    // This mirrors the customer branch with the supplier's journal column and its
                    // own default label.
                    if (cbLocal.Columns.Contains(StringTable.StringPool.GetString(32310)))
                    {
                        if (cbLocal.Rows[0][StringTable.StringPool.GetString(32310)].ToString() != "")
                        {
                            JournalCode = cbLocal.Rows[0][StringTable.StringPool.GetString(32310)].ToString();
                        }
                        else
                        {
                            JournalCode = Accounting.externalLabels[StringTable.StringPool.GetString(32329)];
                        }
                    }
                    else
                    {
                        JournalCode = Accounting.externalLabels[StringTable.StringPool.GetString(32329)];
                    }

                    TypeReglt = StringTable.StringPool.GetString(32350);
                    // The same hard failure applies to suppliers when neither the party nor the
                    // default gives a journal.
                    if (JournalCode.TrimEnd() == "")
                    {
                        errorMessage = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(32369), StringTable.StringPool.GetString(32458), StringTable.StringPool.GetString(32553));
                        ResetState();
                        return false;
                    }

                    // The supplier's VAT column is read under the same rule as the customer's.
                    if (cbLocal.Columns.Contains(StringTable.StringPool.GetString(32650)))
                    {
                        if (cbLocal.Rows[0][StringTable.StringPool.GetString(32650)].ToString() != "")
                        {
                            PartyVatCode = cbLocal.Rows[0][StringTable.StringPool.GetString(32650)].ToString();
                        }
                    }
                }

                // This signature is used only for its FieldList, to pick which label column the
                // account lookup reads.
                RennoRio.Sig.SigGen sigTemp = (RennoRio.Sig.SigGen)RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);

                if (cbLocal.Columns.Contains(TypeReglt))
                {
                    // The lookup runs only when the party has a payment account and a booking form
                    // is attached. Without a form, AccountCode and accountLibDefault stay null.
                    if (cbLocal.Rows[0][TypeReglt].ToString() != "" && BookingFormInstance != null)
                    {
                        string sModCol = "";
                        // A label column suffixed with the current language is used when the field
                        // list holds one, otherwise the base column.
                        if (sigTemp.FieldList.ContainsKey(StringTable.StringPool.GetString(32667) + ((object)Globals.Langue).ToString()))
                        {
                            sModCol = string.Format(StringTable.StringPool.GetString(32678), Globals.Langue);
                        }
                        else
                        {
                            sModCol = StringTable.StringPool.GetString(32667);
                        }

                        // The account is looked up by the party's value, passed as a parameter.
                        // The external database prefix fills the format string.
                        DataSet dstemp = MercatorApi.Api.Zselect(Globals.RepData, string.Format(StringTable.StringPool.GetString(32781) + sModCol + StringTable.StringPool.GetString(32812), externalDb), new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(30963), cbLocal.Rows[0][TypeReglt].ToString()));

                        if (dstemp != null)
                        {
                            if (dstemp.Tables[0].Rows.Count > 0)
                            {
                                // AccountCode and its defaults are set only when the lookup finds a
                                // row. A failed query leaves them null, or leaves accountSigDefault
                                // unchanged.
                                AccountCode = cbLocal.Rows[0][TypeReglt].ToString();
                                accountLibDefault = dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(23616)].ToString().TrimEnd();
                                accountSigDefault = dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(32899)].ToString().TrimEnd();
                            }
                        }
                    }
                }

                // The default Istat code applies only to customers and suppliers (values 1 and 2)
                // and only when the option is on.
                if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(32914)) && nGenre_local <= 2)
                {
                    if (cbLocal.Columns.Contains((nGenre_local == 1) ? StringTable.StringPool.GetString(32946) : StringTable.StringPool.GetString(32925)))
                    {
                        // A DBNull value converts to an empty string and is handled by the blank
                        // branch below.
                        istatCodeDefault = cbLocal.Rows[0][(nGenre_local == 1) ? StringTable.StringPool.GetString(32946) : StringTable.StringPool.GetString(32925)].ToString();
                        // All three values are cleared together whenever the Istat code is
                        // blank, unknown, or the query fails. istatLibDefault and istatQDefault
                        // therefore never outlive their code.
                        if (istatCodeDefault == "")
                        {
                            istatCodeDefault = null;
                            istatLibDefault = null;
                            istatQDefault = false;
                        }
                        else
                        {
                            // The label and flag are read from the value repository, with the
                            // current language built into the query text and the code passed as a
                            // parameter.
                            DataSet dstemp = MercatorApi.Api.Zselect(Globals.RepDataValue, string.Format(StringTable.StringPool.GetString(32967) + ((object)Globals.Langue).ToString() + StringTable.StringPool.GetString(32990), externalDb), new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(33120), istatCodeDefault));

                            if (dstemp != null)
                            {
                                if (dstemp.Tables[0].Rows.Count > 0)
                                {
                                    istatLibDefault = dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(23616)].ToString().TrimEnd();
                                    // The flag is converted with Convert.ToBoolean, so it becomes
                                    // istatQDefault directly.
                                    istatQDefault = Convert.ToBoolean(dstemp.Tables[0].Rows[0][StringTable.StringPool.GetString(33131)]);
                                }
                                else
                                {
                                    istatCodeDefault = null;
                                    istatLibDefault = null;
                                    istatQDefault = false;
                                }
                            }
                            else
                            {
                                istatCodeDefault = null;
                                istatLibDefault = null;
                                istatQDefault = false;
                            }
                        }
                    }
                }

                // The remaining footer updates and the after event happen only for interactive
                // calls that had no row. Silent calls and supplied rows return true right after
                // the defaults above.
                if (silent == false && row == null)
                {
                    DataRow cbCol = cbLocal.Rows[0];

                    // Regime modification event
                    int oldModRegLTemp = Convert.ToInt32(PIEDS_C[StringTable.StringPool.GetString(26779)]);
                    // The regime is read from the party column prefixed by the signature letter.
                    // Value 6 is stored as 1 and any other value is copied. For example, an old
                    // regime of 1 with a party regime of 6 gives a new value of 1, so no event is
                    // raised.
                    PIEDS_C[StringTable.StringPool.GetString(26779)] = Convert.ToInt16(cbCol[SignatureObject.Letter1.ToString() + StringTable.StringPool.GetString(33152)]) == 6 ? (object)1 : cbCol[SignatureObject.Letter1.ToString() + StringTable.StringPool.GetString(33152)];
                    int newModRegLTemp = Convert.ToInt32(PIEDS_C[StringTable.StringPool.GetString(26779)]);

                    // The regime event fires only when the value actually changed and a handler is
                    // attached.
                    if (oldModRegLTemp != newModRegLTemp && regimeChangedByCustomerSupplierHandler != null)
                    {
                        regimeChangedByCustomerSupplierHandler(this, new RennoRio.Engine.Cpta.BookingEngine.RegimeChangedByCustomerSupplierEventArgs(oldModRegLTemp, newModRegLTemp));
                    }

                    // Currency modification event
                    if (keepCurrency == false)
                    {
                        // The old currency is kept as text so it can be compared after the footer
                        // is overwritten.
                        string confLocalOld = PIEDS_C[StringTable.StringPool.GetString(33167)].ToString();
                        PIEDS_C[StringTable.StringPool.GetString(33167)] = cbCol[SignatureObject.Letter1.ToString() + StringTable.StringPool.GetString(33180)];

                        // The rate comes from xCours for the party's currency at the footer's
                        // date. With ConverInv set, the reciprocal is stored, so a rate of 2
                        // becomes 0.5.
                        if (ConverInv == false)
                        {
                            PIEDS_C[StringTable.StringPool.GetString(29513)] = MercatorController.xFunctions.xCours(cbCol[SignatureObject.Letter1.ToString() + StringTable.StringPool.GetString(33180)].ToString(), Convert.ToDateTime(PIEDS_C[StringTable.StringPool.GetString(33195)]));
                        }
                        else
                        {
                            PIEDS_C[StringTable.StringPool.GetString(29513)] = 1d / MercatorController.xFunctions.xCours(cbCol[SignatureObject.Letter1.ToString() + StringTable.StringPool.GetString(33180)].ToString(), Convert.ToDateTime(PIEDS_C[StringTable.StringPool.GetString(33195)]));
                        }

                        string confLocal = PIEDS_C[StringTable.StringPool.GetString(33167)].ToString();

                        if (confLocalOld != confLocal)
                        {
                            // Only on a currency change, an integer looked up for the new currency
                            // is written into another footer column.
                            PIEDS_C[StringTable.StringPool.GetString(26571)] = MercatorController.xFunctions.xLookUpInt(StringTable.StringPool.GetString(33204), StringTable.StringPool.GetString(33219), confLocal, StringTable.StringPool.GetString(33224));
                        }

                        if (confLocalOld != confLocal && BookingFormInstance != null)
                        {
                            // The form is told to refresh through its selection handler, called
                            // with null arguments.
                            BookingFormInstance.OnComboSelectedValueChanged(null, null);
                        }

                        if (confLocalOld != confLocal && currencyChangedByCustomerSupplierHandler != null)
                        {
                            // The currency event carries both the old and the new currency text.
                            currencyChangedByCustomerSupplierHandler(this, new RennoRio.Engine.Cpta.BookingEngine.CurrencyChangedByCustomerSupplierEventArgs(confLocalOld, confLocal));
                        }
                    }

                    if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(32914)))
                    {
                        // Istat footer fields are copied only when the option is on, both footer
                        // columns exist and a form is attached. Customers and suppliers read
                        // different party columns.
                        if (PIEDS_C.Table.Columns.Contains(StringTable.StringPool.GetString(33231)))
                        {
                            if (PIEDS_C.Table.Columns.Contains(StringTable.StringPool.GetString(33242)) && BookingFormInstance != null)
                            {
                                if (nGenre_local == 1)
                                {
                                    PIEDS_C[StringTable.StringPool.GetString(33231)] = cbCol[StringTable.StringPool.GetString(33255)];
                                    PIEDS_C[StringTable.StringPool.GetString(33242)] = cbCol[StringTable.StringPool.GetString(33270)];

                                    // A third column is copied only from version 850 on, and only
                                    // when both the footer and the party table have it.
                                    if (Globals.VersionNumber >= 850)
                                    {
                                        if (PIEDS_C.Table.Columns.Contains(StringTable.StringPool.GetString(33287)))
                                        {
                                            if (cbCol.Table.Columns.Contains(StringTable.StringPool.GetString(33302)))
                                            {
                                                PIEDS_C[StringTable.StringPool.GetString(33287)] = cbCol[StringTable.StringPool.GetString(33302)];
                                            }
                                        }
                                    }
                                }

                                // This tests for genre 2, so a genre other than 1 or 2 copies no
                                // Istat fields.
                                if (nGenre_local == 2)
                                {
                                    PIEDS_C[StringTable.StringPool.GetString(33231)] = cbCol[StringTable.StringPool.GetString(33321)];
                                    PIEDS_C[StringTable.StringPool.GetString(33242)] = cbCol[StringTable.StringPool.GetString(33336)];

                                    if (Globals.VersionNumber >= 850)
                                    {
                                        if (PIEDS_C.Table.Columns.Contains(StringTable.StringPool.GetString(33287)))
                                        {
                                            if (cbCol.Table.Columns.Contains(StringTable.StringPool.GetString(33353)))
                                            {
                                                PIEDS_C[StringTable.StringPool.GetString(33287)] = cbCol[StringTable.StringPool.GetString(33353)];
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }

                    // The after event receives the final code, after any trimming.
                    RaiseAfterApplyCustomerSupplier(code);
                }

                return true;
            }
            else
            {
                // An empty code clears the applied state and still returns true. errorMessage may
                // hold the reason, such as an unknown code or a refused prompt.
                ResetState();
                return true;
            }
        }
    }
}

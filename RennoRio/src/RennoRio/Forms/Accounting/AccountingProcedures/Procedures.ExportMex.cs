/*
 * Loads the tables of a DataSet into the accounting database inside one SQL transaction. It first
 * checks the dataset's name and required tables, and checks that one entry of Globals.OptionsValue
 * agrees with the presence of an optional table. It then asks the user, through AccountingAskMex,
 * which rows to take for each part. Six PostRows calls each handle one source table. Each row of
 * one further table is then matched to a period from Globals.CptaComboPeriodes, checked for
 * existence, written with a parameterised statement and followed by bulk copies of its line rows.
 * Failures go into a shared lSbDebug builder instead of stopping the run, and a non-empty lSbDebug
 * at the end rolls everything back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using MercatorApi;
using RennoRio.Wait;
using RennoRio.Engine.Cpta.Tools;
using RennoRio.Forms.Accounting.AccountingDialogs;
using Dialogs2;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// Importe les données d'un fichier mex en base de données
        /// </summary>
        /// <param name="pDataSet">Le dataset résultant de l'import du fichier mex</param>
        internal static void ImportAccountingData(DataSet pDataSet)
        {
            // Structural check before any dialog or connection: the dataset name must match, eight
            // tables must be present, and the first checked table must hold at least one row. The
            // other seven tables may be empty. If any condition fails, the user gets a stop
            // message and nothing else happens.
            if (!(pDataSet.DataSetName == StringPool.GetString(138162) &&
                pDataSet.Tables.Contains(StringPool.GetString(138435)) && pDataSet.Tables[StringPool.GetString(138435)].Rows.Count != 0 &&
                pDataSet.Tables.Contains(StringPool.GetString(26596)) &&
                pDataSet.Tables.Contains(StringPool.GetString(26611)) &&
                pDataSet.Tables.Contains(StringPool.GetString(104453)) &&
                pDataSet.Tables.Contains(StringPool.GetString(26582)) &&
                pDataSet.Tables.Contains(StringPool.GetString(26589)) &&
                pDataSet.Tables.Contains(StringPool.GetString(26693)) &&
                pDataSet.Tables.Contains(StringPool.GetString(26678))))
            {
                // _Divers.Iif_langue receives Globals.Langue and three message variants, and its
                // result is shown. The same three-variant pattern is used for every user-facing
                // text in this method.
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891)));
                return;
            }

            // This block and the next one together require agreement between the option and the
            // dataset. If the entry is absent from Globals.OptionsValue but the dataset carries
            // the table of that name, the import stops. If the entry is present but the table is
            // missing, the import also stops. Only matching cases reach the dialog.
            if (!Globals.OptionsValue.Contains(StringPool.GetString(46543)))
            {
                if (pDataSet.Tables.Contains(StringPool.GetString(46543)))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(525725), StringPool.GetString(525897), StringPool.GetString(526055)));
                    return;
                }
            }

            if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
            {
                if (!pDataSet.Tables.Contains(StringPool.GetString(46543)))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(526215), StringPool.GetString(526288), StringPool.GetString(526393)));
                    return;
                }
            }

            // The dialog must return an entry for each of the seven MexPart keys read below: Gen,
            // Analytical, Customer, Supplier, VatCodes, Sequenc and Bookings. Each indexer lookup
            // needs its key to be present.
            Dictionary<MexRadioControl.MexPart, MexRadioControl.MexRadioValues> lAskVals=null;
            // Any result other than OK returns before a connection is opened, so cancelling leaves
            // the database untouched. The reference to partRadioValues is taken before the using
            // block disposes the dialog.
            using (AccountingAskMex lAccountingAskMex=new AccountingAskMex(pDataSet))
            {
                lAccountingAskMex.ShowDialog(Globals.ScreenWindow);
                if (lAccountingAskMex.DialogResult != DialogResult.OK)
                {
                    return;
                }

                lAskVals=lAccountingAskMex.partRadioValues;
            }

            // lSbDebug collects every error message, and its length is the only failure signal at
            // the end: any text in it causes a rollback. lSbExport collects the success report,
            // which is shown only when the transaction is committed.
            StringBuilder lSbDebug=new StringBuilder();
            StringBuilder lSbExport=new StringBuilder();
            lSbExport.AppendLine(_Divers.Iif_langue(Globals.Langue, 
                StringPool.GetString(526476), StringPool.GetString(526563), StringPool.GetString(526650)));
            lSbExport.AppendLine();

            // lAccInserted is passed by ref to PostRows so those calls can set it, and the row
            // loop below also sets it. With no errors and lAccInserted still false, the
            // transaction is rolled back and an "nothing done" style message number 7 is shown.
            bool lAccInserted=false;
            bool lExecOk=false;

            // The connection is built from Globals.RepDataValue. If it yields no Connection, the
            // method returns silently and shows no message.
            using (MercatorSqlConnection lSqlConnection=new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (lSqlConnection.Connection == null)
                {
                    return;
                }

                // A single transaction covers every PostRows call, the preliminary statement and
                // all per-row writes. One logged error anywhere therefore undoes rows that were
                // written successfully earlier.
                using (SqlTransaction lSqlTransaction=lSqlConnection.Connection.BeginTransaction())
                {
                    // The progress total is the sum of the row counts of seven tables. The
                    // optional table is counted only when the dataset contains it. For example,
                    // six tables with 4 rows each and the optional table absent give a total of
                    // 24. The row loop below adds one step per row of its table.
                    Progress.ProgressCreate(pDataSet.Tables[StringPool.GetString(104453)].Rows.Count 
                        + pDataSet.Tables[StringPool.GetString(26582)].Rows.Count 
                        + pDataSet.Tables[StringPool.GetString(26589)].Rows.Count 
                        + pDataSet.Tables[StringPool.GetString(26693)].Rows.Count 
                        + pDataSet.Tables[StringPool.GetString(26596)].Rows.Count 
                        + pDataSet.Tables[StringPool.GetString(26678)].Rows.Count  
                        + (pDataSet.Tables.Contains(StringPool.GetString(46543)) ? pDataSet.Tables[StringPool.GetString(46543)].Rows.Count : 0) );

                    // One SqlCommand, bound to the transaction, is reused for every statement that
                    // follows. Each step therefore clears Parameters and sets a new CommandText
                    // before running, so no earlier parameter leaks into the next statement.
                    using (SqlCommand lSqlCommand=new SqlCommand("", lSqlConnection.Connection, lSqlTransaction))
                    {
                        // Each PostRows call gets the same kinds of arguments: a source table, a
                        // destination, a default value, a list of source columns, the user's
                        // choice for that part and a caption. It also gets the shared command, the
                        // dataset, both builders and the inserted flag. The calls run in this
                        // order: Gen, Analytical, Customer, Supplier, VatCodes, Sequenc.
                        string lTablePiedSource = StringPool.GetString(104453);
                        string lTablePiedDestination = StringPool.GetString(104460);
                        string lValeurParDefaut = StringPool.GetString(32667);
                        string[] lColonnesSource = {StringPool.GetString(526725), StringPool.GetString(526740) };

                        PostRows(lTablePiedSource, lTablePiedDestination, lValeurParDefaut, lColonnesSource,
                            lAskVals[MexRadioControl.MexPart.Gen], _Divers.Iif_langue(Globals.Langue, StringPool.GetString(526761), StringPool.GetString(526796), StringPool.GetString(526833)),
                            lSqlCommand, pDataSet, lSbDebug, lSbExport, ref lAccInserted);

                        // The Analytical part reads the optional table. The call is made whatever
                        // the option says. The checks at the top only guarantee that the option
                        // and the dataset's tables agree.
                        lTablePiedSource = StringPool.GetString(46543);
                        lTablePiedDestination = StringPool.GetString(526864);
                        lValeurParDefaut = StringPool.GetString(60498);
                        lColonnesSource = new string[] {StringPool.GetString(526873) };

                        PostRows(lTablePiedSource, lTablePiedDestination, lValeurParDefaut, lColonnesSource,
                            lAskVals[MexRadioControl.MexPart.Analytical], _Divers.Iif_langue(Globals.Langue, StringPool.GetString(526888), StringPool.GetString(526931), StringPool.GetString(526972)),
                            lSqlCommand, pDataSet, lSbDebug, lSbExport, ref lAccInserted);

                        lTablePiedSource = StringPool.GetString(26582);
                        lTablePiedDestination = StringPool.GetString(31964);
                        lValeurParDefaut = StringPool.GetString(30426);
                        lColonnesSource = new string[] {StringPool.GetString(527009), StringPool.GetString(152586), StringPool.GetString(527024) };

                        PostRows(lTablePiedSource, lTablePiedDestination, lValeurParDefaut, lColonnesSource,
                            lAskVals[MexRadioControl.MexPart.Customer], _Divers.Iif_langue(Globals.Langue, StringPool.GetString(527043), StringPool.GetString(527062), StringPool.GetString(527075)),
                            lSqlCommand, pDataSet, lSbDebug, lSbExport, ref lAccInserted);

                        lTablePiedSource = StringPool.GetString(26589);
                        lTablePiedDestination = StringPool.GetString(31955);
                        lValeurParDefaut = StringPool.GetString(30437);
                        lColonnesSource = new string[] {StringPool.GetString(527090), StringPool.GetString(527105), StringPool.GetString(527126) };

                        PostRows(lTablePiedSource, lTablePiedDestination, lValeurParDefaut, lColonnesSource,
                            lAskVals[MexRadioControl.MexPart.Supplier], _Divers.Iif_langue(Globals.Langue, StringPool.GetString(527145), StringPool.GetString(527164), StringPool.GetString(527189)),
                            lSqlCommand, pDataSet, lSbDebug, lSbExport, ref lAccInserted);

                        lTablePiedSource = StringPool.GetString(26693);
                        lTablePiedDestination = StringPool.GetString(33219);
                        // For this part and the next one, the default value is built by appending
                        // a Globals.ParamsMap entry to a fixed prefix. The column list is empty
                        // for both.
                        lValeurParDefaut = StringPool.GetString(527214) + Globals.ParamsMap[StringPool.GetString(27538)];
                        lColonnesSource = new string[] {};

                        PostRows(lTablePiedSource, lTablePiedDestination, lValeurParDefaut, lColonnesSource,
                            lAskVals[MexRadioControl.MexPart.VatCodes], _Divers.Iif_langue(Globals.Langue, StringPool.GetString(527225), StringPool.GetString(527244), StringPool.GetString(527263)),
                            lSqlCommand, pDataSet, lSbDebug, lSbExport, ref lAccInserted);

                        lTablePiedSource = StringPool.GetString(26678);
                        lTablePiedDestination = StringPool.GetString(94174);
                        lValeurParDefaut = StringPool.GetString(527282) + Globals.ParamsMap[StringPool.GetString(27538)];
                        lColonnesSource = new string[] {};
                        PostRows(lTablePiedSource, lTablePiedDestination, lValeurParDefaut, lColonnesSource,
                            lAskVals[MexRadioControl.MexPart.Sequenc], _Divers.Iif_langue(Globals.Langue, StringPool.GetString(527291), StringPool.GetString(527310), StringPool.GetString(527327)),
                            lSqlCommand, pDataSet, lSbDebug, lSbExport, ref lAccInserted);

                        #region réaménagement des données de la table DomFac pour pouvoir les insérer telles quelles dans la base de données

                        // The count check below runs only when the lower-cased
                        // Globals.NomUtilValue contains both substrings.
                        string lPgmNum = Globals.NomUtilValue.ToLower();
                        if ((lPgmNum.Contains(StringPool.GetString(63063)) && lPgmNum.Contains(StringPool.GetString(63072)))
                            || (lPgmNum.Contains(StringPool.GetString(63063)) && lPgmNum.Contains(StringPool.GetString(63072))))
                        {
                            lSqlCommand.Parameters.Clear();
                            lSqlCommand.CommandText = StringPool.GetString(527344);

                            // Each Api call in this method is wrapped by setting Api.IsWeb to true
                            // just before it and back to false just after. Keep that pair around
                            // any Api call you add here.
                            Api.IsWeb = true;
                            // This query runs inside the transaction. A null result means the
                            // query failed; the Api error text is then logged, and that blocks all
                            // later steps and leads to a rollback.
                            DataSet lDsNaturesNumero=Api.Zselect(lSqlConnection.Connection, lSqlCommand, new List<MercatorSqlParam>(), lSqlTransaction);
                            Api.IsWeb = false;
                            
                            if (lDsNaturesNumero == null)
                            {
                                lSbDebug.AppendLine(StringPool.GetString(527459) + Api.GetLastError());
                            }
                            else
                            {
                                // Reads one column of the first row of the first result table, so
                                // the query must return at least one row. For a value of 51, a
                                // message is logged and the import is rolled back; for 50,
                                // processing continues.
                                if (Convert.ToInt32(lDsNaturesNumero.Tables[0].Rows[0][StringPool.GetString(527554)]) > 50)
                                {
                                    lSbDebug.AppendLine(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(68302), 
                                        StringPool.GetString(68383), StringPool.GetString(68466)));
                                }
                            }
                        }

                        // The preliminary statement runs only if nothing has been logged so far.
                        // Its text gets an extra fragment when Globals.MercatorOptions contains
                        // the entry. That is a different collection from the Globals.OptionsValue
                        // tested elsewhere.
                        if (lSbDebug.Length == 0)
                        {
                            lSqlCommand.Parameters.Clear();
                            lSqlCommand.CommandText = StringPool.GetString(527567);

                            if (Globals.MercatorOptions.Contains(StringPool.GetString(46543)))
                            {
                                lSqlCommand.CommandText += StringPool.GetString(415999);
                            }

                            Api.IsWeb = true;
                            lExecOk = Api.SqlExec(lSqlCommand);
                            Api.IsWeb = false;
                            if (!lExecOk)
                            {
                                lSbDebug.AppendLine(StringPool.GetString(528503) + Api.GetLastError());
                            }
                        }

                        // Row-by-row processing starts only when all six PostRows calls and the
                        // earlier statements logged nothing.
                        if (lSbDebug.Length == 0)
                        {
                            // lVarTexte is built once for all rows. The first Replace swaps one
                            // pool string for another. The second Replace turns a fragment
                            // followed by nine copies of that replacement back into the bare
                            // fragment. Then up to two prefixes are added; when both options are
                            // set, the prefix added last ends up first in the text.
                            string lVarTexte = StringPool.GetString(528560).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 9), StringPool.GetString(5503));

                            if (Globals.OptionsValue.Contains(StringPool.GetString(32914)))
                            {
                                lVarTexte = StringPool.GetString(530084) + lVarTexte;
                            }

                            if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
                            {
                                lVarTexte = StringPool.GetString(530270) + lVarTexte;
                            }

                            // BuildSelectColumns produces column text for this table with an empty
                            // exclusion list. Before each row is inserted, the text is adapted by
                            // a Replace.
                            string lSqlSelectDomfac = BuildSelectColumns(pDataSet, StringPool.GetString(26596), new string[]{});

                            // Rows are walked with an explicit enumerator. Field values are
                            // changed during the walk, but no rows are added or removed. A
                            // continue moves on to the next row. Work already sent for the current
                            // row stays in the transaction, which is rolled back when the continue
                            // followed a logged error.
                            IEnumerator lDomFacEnum=pDataSet.Tables[StringPool.GetString(26596)].Rows.GetEnumerator();
                            while (lDomFacEnum.MoveNext())
                            {
                                DataRow lTableDomfacRow=(DataRow)lDomFacEnum.Current;

                                // The progress step is taken first, so rows that are skipped or
                                // that fail still advance the bar.
                                Progress.ProgressIncrement(1);

                                // The filter for Globals.CptaComboPeriodes is formatted from two
                                // date columns of the row. Both columns go through
                                // Convert.ToDateTime, so they must hold values convertible to
                                // DateTime. If several periods match, the first one is used.
                                DataRow[] foundRows=Globals.CptaComboPeriodes.Select(
                                    string.Format(StringPool.GetString(530456),
                                                    Api.DateTimeSelectString(Convert.ToDateTime(lTableDomfacRow[StringPool.GetString(70202)])),
                                                    Api.DateTimeSelectString(Convert.ToDateTime(lTableDomfacRow[StringPool.GetString(70232)])) )
                                                );

                                // A row without a matching period is logged with its two key
                                // values. The loop then goes on, so the report lists every such
                                // row. The logged text still forces a rollback at the end.
                                if (foundRows.Length == 0)
                                {
                                    lSbDebug.AppendLine(lTableDomfacRow[StringPool.GetString(23601)].ToString() + StringPool.GetString(10948) 
                                        + lTableDomfacRow[StringPool.GetString(26560)].ToString() + StringPool.GetString(5496)
                                        + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(530515),
                                                            StringPool.GetString(530548),
                                                            StringPool.GetString(530587)));
                                }
                                else
                                {
                                    // The period number is replaced here, but the old one is kept
                                    // in pOlderPeriod because the line rows in the dataset still
                                    // carry it and are selected by it below. For example, a row
                                    // carrying period 3 whose dates match a period numbered 7
                                    // becomes 7. Its lines are then found with 3 and rewritten to
                                    // 7. Another column is reset to 0.
                                    lTableDomfacRow[StringPool.GetString(70151)] = foundRows[0][StringPool.GetString(74378)];
                                    int pNewPeriod=Convert.ToInt32(foundRows[0][StringPool.GetString(26547)]);
                                    int pOlderPeriod=Convert.ToInt32(lTableDomfacRow[StringPool.GetString(26547)]);
                                    lTableDomfacRow[StringPool.GetString(26547)] = pNewPeriod;
                                    lTableDomfacRow[StringPool.GetString(530626)] = 0;

                                    // This existence query takes four parameters: the new period
                                    // as TinyInt, so values above 255 cannot be sent; a Char(5)
                                    // key; a second key typed from its value; and a Char(10)
                                    // column.
                                    lSqlCommand.CommandText = StringPool.GetString(530643);
                                    lSqlCommand.Parameters.Clear();
                                    lSqlCommand.Parameters.AddWithValue(StringPool.GetString(58931), pNewPeriod).SqlDbType = SqlDbType.TinyInt;
                                    lSqlCommand.Parameters.Add(StringPool.GetString(58946), SqlDbType.Char, 5).Value = lTableDomfacRow[StringPool.GetString(23601)];
                                    lSqlCommand.Parameters.AddWithValue(StringPool.GetString(58963), lTableDomfacRow[StringPool.GetString(26560)]);
                                    lSqlCommand.Parameters.Add(StringPool.GetString(530969), SqlDbType.Char, 10).Value = lTableDomfacRow[StringPool.GetString(360879)];

                                    Api.IsWeb = true;
                                    DataSet lDsDomfacBefore=Api.Zselect(lSqlConnection.Connection, lSqlCommand);
                                    Api.IsWeb = false;

                                    // A failed query is logged with the row's keys, and the row is
                                    // skipped.
                                    if (lDsDomfacBefore == null)
                                    {
                                        lSbDebug.AppendLine(string.Format(StringPool.GetString(530986),
                                                                    lTableDomfacRow[StringPool.GetString(23601)], lTableDomfacRow[StringPool.GetString(26560)]) + Api.GetLastError());
                                        continue;
                                    }

                                    // Existence is read from the first result table. The Bookings
                                    // choice OnlyNew skips rows that already exist, and
                                    // OnlyExisting skips new ones; any other value processes both.
                                    // Rows skipped here log nothing and do not set lAccInserted.
                                    bool lDejaExiste = lDsDomfacBefore.Tables[0].Rows.Count > 0;
                                    if ((lAskVals[MexRadioControl.MexPart.Bookings] == MexRadioControl.MexRadioValues.OnlyNew && lDejaExiste) 
                                        || (lAskVals[MexRadioControl.MexPart.Bookings] == MexRadioControl.MexRadioValues.OnlyExisting && !lDejaExiste))
                                    {
                                        continue;
                                    }

                                    // The batch is rebuilt for every row from the engine's field
                                    // lists. Each field adds one formatted fragment chosen by its
                                    // type (boolean or numeric, string, datetime), and fields of
                                    // any other type add nothing. The batch runs with no
                                    // parameters, since they are cleared here and never re-added.
                                    lSqlCommand.Parameters.Clear();

                                    StringBuilder lSbRequeteMajDomfac=new StringBuilder();
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(531105));
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(2123));
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(531194));
                                    foreach (KeyValuePair<string, FieldDescriptor> lFieldPied in Globals.EngineCptaInstance.FieldListPieds)
                                    {
                                        if (lFieldPied.Value.IsBoolean || lFieldPied.Value.IsNumeric)
                                        {
                                            lSbRequeteMajDomfac.AppendFormat(StringPool.GetString(531319), lFieldPied.Key);
                                        }
                                        else if (lFieldPied.Value.IsString)
                                        {
                                            lSbRequeteMajDomfac.AppendFormat(StringPool.GetString(531430), lFieldPied.Key);
                                        }
                                        else if (lFieldPied.Value.IsDatetime)
                                        {
                                            lSbRequeteMajDomfac.AppendFormat(StringPool.GetString(531543), lFieldPied.Key);
                                        }
                                    }
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(2278));
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(45122));
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(531677));
                                    lSbRequeteMajDomfac.AppendLine();
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(531734));
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(2123));
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(531825));
                                    foreach (KeyValuePair<string, FieldDescriptor> lFieldLigne in Globals.EngineCptaInstance.FieldListLignes)
                                    {
                                        // Three line fields, named by their keys, are left out of
                                        // the second block.
                                        if (lFieldLigne.Key != StringPool.GetString(78909) && lFieldLigne.Key != StringPool.GetString(78922)
                                            && lFieldLigne.Key != StringPool.GetString(78935))
                                        {
                                            if (lFieldLigne.Value.IsBoolean || lFieldLigne.Value.IsNumeric)
                                            {
                                                lSbRequeteMajDomfac.AppendFormat(StringPool.GetString(531955), lFieldLigne.Key);
                                            }
                                            else if (lFieldLigne.Value.IsString)
                                            {
                                                lSbRequeteMajDomfac.AppendFormat(StringPool.GetString(532068), lFieldLigne.Key);
                                            }
                                            else if (lFieldLigne.Value.IsDatetime)
                                            {
                                                lSbRequeteMajDomfac.AppendFormat(StringPool.GetString(532183), lFieldLigne.Key);
                                            }
                                        }
                                    }
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(2278));
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(45122));
                                    lSbRequeteMajDomfac.AppendLine(StringPool.GetString(532319));
                                    lSbRequeteMajDomfac.AppendLine();
                                    // The third block, built over FieldListLignesAna, is added
                                    // only when the option is present. This matches the condition
                                    // for the analytic bulk copy further down.
                                    if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
                                    {
                                        lSbRequeteMajDomfac.AppendLine(StringPool.GetString(532378));
                                        lSbRequeteMajDomfac.AppendLine(StringPool.GetString(2123));
                                        lSbRequeteMajDomfac.AppendLine(StringPool.GetString(532477));
                                        foreach (KeyValuePair<string, FieldDescriptor> lFieldLigneAna in Globals.EngineCptaInstance.FieldListLignesAna)
                                        {
                                            if (lFieldLigneAna.Value.IsBoolean || lFieldLigneAna.Value.IsNumeric)
                                            {
                                                lSbRequeteMajDomfac.AppendFormat(StringPool.GetString(532623), lFieldLigneAna.Key);
                                            }
                                            else if (lFieldLigneAna.Value.IsString)
                                            {
                                                lSbRequeteMajDomfac.AppendFormat(StringPool.GetString(532744), lFieldLigneAna.Key);
                                            }
                                            else if (lFieldLigneAna.Value.IsDatetime)
                                            {
                                                lSbRequeteMajDomfac.AppendFormat(StringPool.GetString(532867), lFieldLigneAna.Key);
                                            }
                                        }
                                        lSbRequeteMajDomfac.AppendLine(StringPool.GetString(2278));
                                        lSbRequeteMajDomfac.AppendLine(StringPool.GetString(45122));
                                        lSbRequeteMajDomfac.AppendLine(StringPool.GetString(533011));
                                        lSbRequeteMajDomfac.AppendLine();
                                    }

                                    lSqlCommand.CommandText = lSbRequeteMajDomfac.ToString();

                                    Api.IsWeb = true;
                                    Api.SqlExec(lSqlCommand);
                                    Api.IsWeb = false;

                                    // The existence query must return a second result table. When
                                    // that table has a row, its value for one column is copied
                                    // into the dataset row as a string, and so it becomes part of
                                    // the insert below.
                                    if (lDsDomfacBefore.Tables[1].Rows.Count > 0)
                                    {
                                        lTableDomfacRow[StringPool.GetString(33167)] = lDsDomfacBefore.Tables[1].Rows[0][StringPool.GetString(33167)].ToString();
                                    }

                                    // lAccInserted is set before the remaining writes for this
                                    // row. If a later step fails, lSbDebug is filled as well, so
                                    // the commit is still prevented.
                                    WaitStatic.WaitWindow(string.Format(StringPool.GetString(533078), lTableDomfacRow[StringPool.GetString(23601)], lTableDomfacRow[StringPool.GetString(26560)]));
                                    lAccInserted = true;

                                    // For a row that already exists, lVarTexte runs first with the
                                    // period and the two keys, but without the Char(10) parameter.
                                    // If it fails, the row is logged and skipped before anything
                                    // is inserted.
                                    if (lDejaExiste)
                                    {
                                        lSqlCommand.CommandText = lVarTexte;
                                        lSqlCommand.Parameters.Clear();
                                        lSqlCommand.Parameters.AddWithValue(StringPool.GetString(58931), pNewPeriod).SqlDbType = SqlDbType.TinyInt;
                                        lSqlCommand.Parameters.Add(StringPool.GetString(58946), SqlDbType.Char, 5).Value = lTableDomfacRow[StringPool.GetString(23601)];
                                        lSqlCommand.Parameters.AddWithValue(StringPool.GetString(58963), lTableDomfacRow[StringPool.GetString(26560)]);

                                        Api.IsWeb = true;
                                        lExecOk=Api.SqlExec(lSqlCommand);
                                        Api.IsWeb = false;
                                        if (!lExecOk)
                                        {
                                            lSbDebug.AppendLine(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(533099), StringPool.GetString(533114), StringPool.GetString(533135)) +
                                                String.Format(StringPool.GetString(533162), lTableDomfacRow[StringPool.GetString(23601)], lTableDomfacRow[StringPool.GetString(26560)]) + StringPool.GetString(5496) + Api.GetLastError());
                                            continue;
                                        }
                                    }

                                    // The insert takes one parameter per column of the dataset
                                    // table, each named as a fixed prefix plus the column name.
                                    // The Replace-adapted text must therefore name every column
                                    // with that prefix.
                                    lSqlCommand.CommandText = lSqlSelectDomfac.Replace(StringPool.GetString(84108), StringPool.GetString(84147));
                                    lSqlCommand.Parameters.Clear();

                                    foreach (DataColumn lTableDomfacColumn in pDataSet.Tables[StringPool.GetString(26596)].Columns)
                                    {
                                        if (lTableDomfacColumn.DataType == typeof(string))
                                        {
                                            // A null string value is sent as a Char(1) DBNull.
                                            // Other string values use Char sized to the value's
                                            // length, with a minimum of 1 through Api.Max: "AB"
                                            // gets Char(2), and an empty string gets Char(1).
                                            // Non-string columns let AddWithValue infer the SQL
                                            // type.
                                            if (lTableDomfacRow[lTableDomfacColumn] == DBNull.Value)
                                            {
                                                lSqlCommand.Parameters.Add(StringPool.GetString(84286) + lTableDomfacColumn.ColumnName, SqlDbType.Char, 1).Value = DBNull.Value;
                                                continue;
                                            }
                                        }

                                        if (lTableDomfacColumn.DataType == typeof(string))
                                        {
                                            lSqlCommand.Parameters.Add(
                                                StringPool.GetString(84286) + lTableDomfacColumn.ColumnName, SqlDbType.Char, 
                                                Api.Max(lTableDomfacRow[lTableDomfacColumn].ToString().Length, 1)
                                                ).Value = lTableDomfacRow[lTableDomfacColumn];
                                        }
                                        else
                                        {
                                            lSqlCommand.Parameters.AddWithValue(StringPool.GetString(84286) + lTableDomfacColumn.ColumnName, lTableDomfacRow[lTableDomfacColumn]);
                                        }
                                        
                                    }
                                    
                                    Api.IsWeb = true;
                                    lExecOk=Api.SqlExec(lSqlCommand);
                                    Api.IsWeb = false;
                                    if (!lExecOk)
                                    {
                                        lSbDebug.AppendLine(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(533177), StringPool.GetString(533192), StringPool.GetString(533211)) +
                                            String.Format(StringPool.GetString(533162), lTableDomfacRow[StringPool.GetString(23601)], lTableDomfacRow[StringPool.GetString(26560)]) + StringPool.GetString(5496) + Api.GetLastError());
                                            continue;
                                    }

                                    // lDtFacturesDav exists only when Globals.ParamsMap has the
                                    // key with that exact value. When it is null, every step that
                                    // collects or uses its pairs is skipped.
                                    DataTable lDtFacturesDav=null;
                                    if (Globals.ParamsMap.ContainsKey(StringPool.GetString(533226)))
                                    {
                                        if (Globals.ParamsMap[StringPool.GetString(533226)] == StringPool.GetString(1878))
                                        {
                                            lDtFacturesDav=new DataTable();

                                            lDtFacturesDav.Columns.Add(StringPool.GetString(27911), typeof(string));
                                            lDtFacturesDav.Columns.Add(StringPool.GetString(27796), typeof(Int64));
                                        }
                                    }

                                    // Clone copies only the schema. The Select uses the old period
                                    // and the row's two keys, with UnquoteSql applied to the text
                                    // key for the filter literal. The matched rows are changed in
                                    // the source dataset itself before ImportRow copies them, so
                                    // pDataSet keeps the new values after the method ends.
                                    DataTable lTableDomligInsert = pDataSet.Tables[StringPool.GetString(26611)].Clone();
                                    foreach (DataRow lDomLigRow in pDataSet.Tables[StringPool.GetString(26611)].Select(string.Format(StringPool.GetString(533247),
                                                pOlderPeriod, Api.UnquoteSql(lTableDomfacRow[StringPool.GetString(23601)].ToString()), lTableDomfacRow[StringPool.GetString(26560)])) )
                                    {
                                        if (lDtFacturesDav != null)
                                        {
                                            // Pairs with a nonzero value are captured before that
                                            // column is reset to 0 just below; swapping the two
                                            // steps would leave nothing to capture.
                                            if (Convert.ToInt64(lDomLigRow[StringPool.GetString(27796)]) != 0)
                                            {
                                                lDtFacturesDav.Rows.Add(new object[]{lDomLigRow[StringPool.GetString(27911)],Convert.ToInt64 (lDomLigRow[StringPool.GetString(27796)])});
                                            }
                                        }

                                        lDomLigRow[StringPool.GetString(26547)]=pNewPeriod;
                                        lDomLigRow[StringPool.GetString(27796)]=0;
                                        lDomLigRow[StringPool.GetString(24437)] = 0;
                                        lDomLigRow[StringPool.GetString(27839)] = "";
                                        lDomLigRow[StringPool.GetString(27860)] = 0;
                                        lDomLigRow[StringPool.GetString(27871)] = 0;
                                        lTableDomligInsert.ImportRow(lDomLigRow);
                                    }

                                    // The bulk copy runs only when lines were found, and it
                                    // enlists in the same transaction with three times the usual
                                    // timeout. Only columns whose upper-cased name is a key of
                                    // FieldListLignes are mapped, to that field's
                                    // NameCaseSensitive name; unmapped columns are not sent.
                                    if (lTableDomligInsert.Rows.Count > 0)
                                    {
                                        using (SqlBulkCopy lSqlBulkCopyDomlig = new SqlBulkCopy(lSqlConnection.Connection, SqlBulkCopyOptions.Default, lSqlTransaction))
                                        {
                                            lSqlBulkCopyDomlig.DestinationTableName = StringPool.GetString(533344);
                                            lSqlBulkCopyDomlig.BulkCopyTimeout = Globals.TimeOutSqlCommands * 3;

                                            foreach (DataColumn lColumn in lTableDomligInsert.Columns)
                                            {
                                                if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey(lColumn.ColumnName.ToUpper()))
                                                {
                                                    lSqlBulkCopyDomlig.ColumnMappings.Add(lColumn.ColumnName,
                                                        Globals.EngineCptaInstance.FieldListLignes[lColumn.ColumnName.ToUpper()].NameCaseSensitive);
                                                }
                                            }

                                            try
                                            {
                                                // CreateDataReader streams the cloned table. Any
                                                // exception is logged with its inner message, and
                                                // the row is skipped before the analytic lines and
                                                // the follow-up batch.
                                                lSqlBulkCopyDomlig.WriteToServer(lTableDomligInsert.CreateDataReader());
                                            }
                                            catch (SqlException e)
                                            {
                                                lSbDebug.AppendLine(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(533371), StringPool.GetString(533384), StringPool.GetString(533399)) +
                                                String.Format(StringPool.GetString(533162), lTableDomfacRow[StringPool.GetString(23601)], lTableDomfacRow[StringPool.GetString(26560)]) + StringPool.GetString(5496) + e.Message + (e.InnerException != null ? StringPool.GetString(5503) + e.InnerException.Message : "") );
                                                continue;
                                            }
                                            catch (Exception e)
                                            {
                                                lSbDebug.AppendLine(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(533371), StringPool.GetString(533384), StringPool.GetString(533399)) +
                                                String.Format(StringPool.GetString(533162), lTableDomfacRow[StringPool.GetString(23601)], lTableDomfacRow[StringPool.GetString(26560)]) + StringPool.GetString(5496) + e.Message + (e.InnerException != null ? StringPool.GetString(5503) + e.InnerException.Message : "") );
                                                continue;
                                            }
                                        }
                                    }

                                    // Analytic lines are copied only when the option is present
                                    // and the dataset has that table. Only their period is
                                    // rewritten; none of the resets applied to ordinary lines are
                                    // done here.
                                    if (Globals.OptionsValue.Contains(StringPool.GetString(46543)) && pDataSet.Tables.Contains(StringPool.GetString(26628)))
                                    {
                                        DataTable lTableDomligAnaInsert=pDataSet.Tables[StringPool.GetString(26628)].Clone();
                                        foreach (DataRow lDomLigAnaRow in pDataSet.Tables[StringPool.GetString(26628)].Select(string.Format(StringPool.GetString(533247),
                                                    pOlderPeriod, Api.UnquoteSql(lTableDomfacRow[StringPool.GetString(23601)].ToString()), lTableDomfacRow[StringPool.GetString(26560)])) )
                                        {
                                            lDomLigAnaRow[StringPool.GetString(26547)]=pNewPeriod;
                                            lTableDomligAnaInsert.ImportRow(lDomLigAnaRow);
                                        }

                                        if (lTableDomligAnaInsert.Rows.Count > 0)
                                        {
                                            using (SqlBulkCopy lSqlBulkCopyDomliganaRow = new SqlBulkCopy(lSqlConnection.Connection, SqlBulkCopyOptions.Default, lSqlTransaction))
                                            {
                                                // As for ordinary lines, only columns found in
                                                // FieldListLignesAna are mapped, and a failure logs
                                                // the row's keys and skips it.
                                                lSqlBulkCopyDomliganaRow.DestinationTableName = StringPool.GetString(533414);
                                                lSqlBulkCopyDomliganaRow.BulkCopyTimeout = Globals.TimeOutSqlCommands * 3;

                                                foreach (DataColumn lColumn in lTableDomligAnaInsert.Columns)
                                                {
                                                    if (Globals.EngineCptaInstance.FieldListLignesAna.ContainsKey(lColumn.ColumnName.ToUpper()))
                                                    {
                                                        lSqlBulkCopyDomliganaRow.ColumnMappings.Add(lColumn.ColumnName,
                                                            Globals.EngineCptaInstance.FieldListLignesAna[lColumn.ColumnName.ToUpper()].NameCaseSensitive);
                                                    }
                                                }

                                                try
                                                {
                                                    lSqlBulkCopyDomliganaRow.WriteToServer(lTableDomligAnaInsert.CreateDataReader());
                                                }
                                                catch (SqlException e)
                                                {
                                                    lSbDebug.AppendLine(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(533449), StringPool.GetString(533470), StringPool.GetString(533493)) +
                                                    String.Format(StringPool.GetString(533162), lTableDomfacRow[StringPool.GetString(23601)], lTableDomfacRow[StringPool.GetString(26560)]) + StringPool.GetString(5496) 
                                                        + e.Message + (e.InnerException != null ? StringPool.GetString(5503) + e.InnerException.Message : "") );
                                                    continue;
                                                }
                                                catch (Exception e)
                                                {
                                                    lSbDebug.AppendLine(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(533449), StringPool.GetString(533470), StringPool.GetString(533493)) +
                                                    String.Format(StringPool.GetString(533162), lTableDomfacRow[StringPool.GetString(23601)], lTableDomfacRow[StringPool.GetString(26560)]) + StringPool.GetString(5496) 
                                                        + e.Message + (e.InnerException != null ? StringPool.GetString(5503) + e.InnerException.Message : "") );
                                                    continue;
                                                }
                                            }
                                        }

                                    }

                                    // The follow-up batch reuses the same three key parameters.
                                    // Its text is formatted with Globals.DatabaseNameValue, the
                                    // new period, the unquoted text key, the second key and 20
                                    // spaces.
                                    lSqlCommand.Parameters.Clear();
                                    lSqlCommand.Parameters.AddWithValue(StringPool.GetString(58931), pNewPeriod).SqlDbType = SqlDbType.TinyInt;
                                    lSqlCommand.Parameters.Add(StringPool.GetString(58946), SqlDbType.Char, 5).Value = lTableDomfacRow[StringPool.GetString(23601)];
                                    lSqlCommand.Parameters.AddWithValue(StringPool.GetString(58963), lTableDomfacRow[StringPool.GetString(26560)]);

                                    StringBuilder lSbRequeteMajDomfacAvance=new StringBuilder();
                                    lSbRequeteMajDomfacAvance.AppendLine(StringPool.GetString(533516));
                                    lSbRequeteMajDomfacAvance.AppendFormat(StringPool.GetString(533672), Globals.DatabaseNameValue, pNewPeriod, Api.UnquoteSql(lTableDomfacRow[StringPool.GetString(23601)].ToString()),
                                        lTableDomfacRow[StringPool.GetString(26560)], Api.Space(20));
                                    
                                    // Every captured value is made absolute before two kinds of
                                    // fragments are built: one per captured pair, then one per
                                    // distinct value. For example, -12, 12 and 15 become 12, 12
                                    // and 15. That gives three per-pair fragments and, through
                                    // ToTable with distinct set to true, two fragments for 12 and
                                    // 15.
                                    if (lDtFacturesDav != null)
                                    {
                                        if (lDtFacturesDav.Rows.Count > 0)
                                        {
                                            lSbRequeteMajDomfacAvance.AppendLine();
                                            foreach (DataRow lDavRow in lDtFacturesDav.Rows)
                                            {
                                                lDavRow[StringPool.GetString(27796)]=Math.Abs(Convert.ToInt64(lDavRow[StringPool.GetString(27796)]));
                                                lSbRequeteMajDomfacAvance.AppendFormat(StringPool.GetString(533773), lDavRow[StringPool.GetString(27796)], Api.UnquoteSql(lDavRow[StringPool.GetString(27911)].ToString() ));
                                            }
                                            lSbRequeteMajDomfacAvance.AppendLine();
                                            DataView lDtFacturesDavView=new DataView(lDtFacturesDav);
                                            foreach (DataRow lDavSumRow in lDtFacturesDavView.ToTable(true, StringPool.GetString(27796)).Rows)
                                            {
                                                lSbRequeteMajDomfacAvance.AppendFormat(StringPool.GetString(534013), Globals.DatabaseNameValue, lDavSumRow[StringPool.GetString(27796)]);
                                            }
                                        }
                                    }

                                    lSqlCommand.CommandText = lSbRequeteMajDomfacAvance.ToString();

                                    Api.IsWeb = true;
                                    lExecOk=Api.SqlExec(lSqlCommand);
                                    Api.IsWeb = false;
                                    // A failure here is logged with the row's keys. The row then
                                    // gets no success line in the report.
                                    if (!lExecOk)
                                    {
                                        lSbDebug.AppendLine(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(534096), StringPool.GetString(534111)
                                            , StringPool.GetString(534128)) + 
                                            String.Format(StringPool.GetString(533162), lTableDomfacRow[StringPool.GetString(23601)], lTableDomfacRow[StringPool.GetString(26560)]) + StringPool.GetString(5496) + Api.GetLastError());
                                        continue;
                                    }

                                    // The success line names the row's keys and picks one of two
                                    // wordings depending on whether the row already existed.
                                    lSbExport.AppendLine(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(534151), StringPool.GetString(534168), StringPool.GetString(534185)) +
                                                        String.Format(StringPool.GetString(534204), lTableDomfacRow[StringPool.GetString(23601)], lTableDomfacRow[StringPool.GetString(26560)], (lDejaExiste ? _Divers.Iif_langue(Globals.Langue, StringPool.GetString(534274), StringPool.GetString(534289), StringPool.GetString(534308)) : _Divers.Iif_langue(Globals.Langue, StringPool.GetString(534231), StringPool.GetString(534246), StringPool.GetString(534263))) ) );
                                }
                            }
                        }

                        #endregion

                    }

                    // The wait window and progress bar are cleared once the command is disposed,
                    // before the transaction is decided.
                    WaitStatic.WaitClear();
                    Progress.ProgressDestroy();

                    // There are three outcomes. With no errors and nothing inserted, the
                    // transaction is rolled back and message 7 is shown. With no errors, it is
                    // committed, message 14 is shown and the export report is opened. Otherwise it
                    // is rolled back and the collected error text is opened.
                    if (lSbDebug.Length == 0 && !lAccInserted)
                    {
                        Api.SafeRollback(lSqlTransaction);
                        Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                    }
                    else if (lSbDebug.Length == 0)
                    {
                        Api.SafeCommit(lSqlTransaction);
                        Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
                        _Divers.OpenTextAsFile(lSbExport);
                    }
                    else
                    {
                        Api.SafeRollback(lSqlTransaction);
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(534331),
                                    StringPool.GetString(534368),
                                    StringPool.GetString(534417)));
                        _Divers.OpenTextAsFile(lSbDebug);
                    }
                }
            }
        }
    }
}

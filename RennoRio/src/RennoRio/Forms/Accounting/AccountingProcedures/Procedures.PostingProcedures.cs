/*
 * Posts billing accounting records into accounting through static helpers that share one billing
 * connection and one command object, and each helper resets the command's text, connection,
 * transaction and parameters before using it. RunScriptWithWait clears the IsPosted marker on the
 * table named by Globals.DatabaseNameValue unless an option and parameter pair says to skip it.
 * RunPerRowPostingProcedure can first rebuild and run SQL scripts loaded for an engine prefix,
 * then selects records in a date range and runs one statement per record, each in its own
 * transaction. PostPendingBookings loads each booking through the booking engine, validates and
 * saves it, and writes failures into a text buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using MercatorApi;
using System.Data;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
   public static partial class Procedures
   {
      /// <summary>
      /// Skips the update only when all three nested checks pass: the options string contains a
      /// pooled value, the params map has a pooled key, and that key maps to one pooled value. Any
      /// other combination runs the reset.
      /// </summary>
      internal static void RunScriptWithWait(MercatorSqlConnection SqlConnectionBilling
         , SqlCommand SqlCommandBilling)
      {
         if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(181304)))
            if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(563390)))
               if (Globals.ParamsMap[StringTable.StringPool.GetString(563390)] == StringTable.StringPool.GetString(10951))
                  return;

         // Iif_langue picks one of three texts by Globals.Langue, and the two picked texts are
         // joined and followed by a pooled suffix to form the wait message.
         Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue
            , "Controlling records in progress..."
            , "Contrôle des enregistrements en cours..."
            , "Optlerung l?uft...")
            +
            _Divers.Iif_langue(Globals.Langue
            , "Deleting source of entries in progress..."
            , "Suppression des enregistrements sources en cours..."
            , "Summieren l?uft..")
           + StringTable.StringPool.GetString(4518));

         // Sets every non-empty IsPosted back to an empty string, and rows that are already empty
         // are not touched.
         SqlCommandBilling.CommandText =
            "update " + Globals.DatabaseNameValue + " set IsPosted = '' where IsPosted <> '' ";
         SqlCommandBilling.Connection = SqlConnectionBilling.Connection;
         // The shared command may still hold a transaction or parameters from an earlier call, so
         // both are cleared before this parameterless statement runs.
         SqlCommandBilling.Transaction = null;
         SqlCommandBilling.Parameters.Clear();
         bool ok = Api.SqlExec(SqlCommandBilling);
         // The wait window is cleared whether or not the update succeeded.
         Wait.WaitStatic.WaitClear();
      }

      /// <summary>
      /// Returns false when either select returns null. Otherwise it returns true unless some
      /// per-row statement fails, and in that case the remaining rows are still processed before it
      /// returns false. With an empty engine prefix the script step is skipped and each row's
      /// statement targets Globals.DatabaseNameValue instead of the prefix.
      /// </summary>
      private static bool RunPerRowPostingProcedure(DateTime DateValueFrom, DateTime DateValueTo
         , String EngineBillingSqlDatabasePrefix
         , MercatorSqlConnection SqlConnectionBilling, SqlCommand SqlCommandBilling
         , bool PrintEntryWasDone, bool GenerateEmptyAccountingRecord, String CustomerName)
      {
         if (EngineBillingSqlDatabasePrefix != "")
         {
            SqlCommandBilling.Transaction = null;
            SqlCommandBilling.Connection = SqlConnectionBilling.Connection;
            SqlCommandBilling.Parameters.Clear();
            SqlCommandBilling.CommandText = StringTable.StringPool.GetString(563560);
            // The select is expected to return two tables: table 0 holds fragments of the record
            // script and table 1 holds fragments of the line script.
            DataSet EngineAccountingRecord = Api.Zselect(SqlConnectionBilling.Connection, SqlCommandBilling);
            if (EngineAccountingRecord == null)
               return false;

            StringBuilder BodyAccountingRecord = new StringBuilder();
            StringBuilder BodyAccountingRecordLine = new StringBuilder();

            // Each row's Z column is turned from bytes into text with "ObjetGen" removed, and the
            // fragments are joined in row order.
            foreach (DataRow r in EngineAccountingRecord.Tables[0].Rows)
            {
               BodyAccountingRecord.Append(Api.BytesToString((Byte[])r["Z"]).Replace("ObjetGen", ""));
            }

            // Pooled placeholders in the record script are replaced with names built from
            // Globals.DatabaseNameValue, in upper case for the first and lower case for the
            // others.
            BodyAccountingRecord.Replace(StringTable.StringPool.GetString(564026), StringTable.StringPool.GetString(564067) + Globals.DatabaseNameValue.ToUpper());
            BodyAccountingRecord.Replace(StringTable.StringPool.GetString(564120), Globals.DatabaseNameValue.ToLower() + StringTable.StringPool.GetString(564135));
            BodyAccountingRecord.Replace(StringTable.StringPool.GetString(564160), Globals.DatabaseNameValue.ToLower() + StringTable.StringPool.GetString(564169));
            BodyAccountingRecord.Replace(StringTable.StringPool.GetString(564188)
               , "BillingTableFieldListZOI" + Globals.DatabaseNameValue.ToLower() + StringTable.StringPool.GetString(564240));

            foreach (DataRow r in EngineAccountingRecord.Tables[1].Rows)
            {
               BodyAccountingRecordLine.Append(Api.BytesToString((Byte[])r["Z"]).Replace("ObjetGen", ""));
            }
            BodyAccountingRecordLine.Replace(StringTable.StringPool.GetString(564257), StringTable.StringPool.GetString(564298) + Globals.DatabaseNameValue.ToUpper());
            BodyAccountingRecordLine.Replace(StringTable.StringPool.GetString(564351), Globals.DatabaseNameValue.ToLower() + StringTable.StringPool.GetString(564366));
            // These two replacements act on the line builder after it was filled, completing
            // the line script's replacements.
            BodyAccountingRecordLine.Replace(StringTable.StringPool.GetString(564391), Globals.DatabaseNameValue.ToLower() + StringTable.StringPool.GetString(564400));
            BodyAccountingRecordLine.Replace(StringTable.StringPool.GetString(564419)
               , "BillingTableFieldListZOI" + Globals.DatabaseNameValue.ToLower() + StringTable.StringPool.GetString(564448));

            // Api.IsWeb is saved and forced to true while the scripts run, and it is restored
            // after the last one.
            bool IsWeb = Api.IsWeb;
            Api.IsWeb = true;

            // The six statements run in a fixed order: pooled text with the engine prefix, pooled
            // text with the database name, the record script, more pooled text with the database
            // name, the line script, and then the first pooled text again with the database name.
            // SqlExec results are not checked, so later steps still run after one fails.
            SqlCommandBilling.CommandText =
               StringTable.StringPool.GetString(564465) + EngineBillingSqlDatabasePrefix;

            Api.SqlExec(SqlCommandBilling);

            SqlCommandBilling.CommandText =
               StringTable.StringPool.GetString(564474) + Globals.DatabaseNameValue.ToUpper();

            Api.SqlExec(SqlCommandBilling);

            SqlCommandBilling.CommandText = BodyAccountingRecord.ToString();

            Api.SqlExec(SqlCommandBilling);

            SqlCommandBilling.CommandText =
               StringTable.StringPool.GetString(564557) + Globals.DatabaseNameValue.ToUpper();

            Api.SqlExec(SqlCommandBilling);

            SqlCommandBilling.CommandText = BodyAccountingRecordLine.ToString();

            Api.SqlExec(SqlCommandBilling);

            SqlCommandBilling.CommandText =
               StringTable.StringPool.GetString(564465) + Globals.DatabaseNameValue;

            Api.SqlExec(SqlCommandBilling);

            Api.IsWeb = IsWeb;
         }

         // The select text is built from flags. With both flags true it joins 564640, an optional
         // part, 2525, 565317 and 565334. With only GenerateEmptyAccountingRecord true it is
         // 565334 alone, and with both false it stays empty.
         SqlCommandBilling.CommandText = "";

         if (PrintEntryWasDone)
         {
            // The middle piece is added only when the engine's FieldListPieds contains the pooled
            // key.
            SqlCommandBilling.CommandText +=
               StringTable.StringPool.GetString(564640)
               + (Globals.EngineBillingV.FieldListPieds.ContainsKey(StringTable.StringPool.GetString(151525)) ? StringTable.StringPool.GetString(565284) : "")
               + StringTable.StringPool.GetString(2525);
            if (GenerateEmptyAccountingRecord)
            {
               SqlCommandBilling.CommandText +=
               StringTable.StringPool.GetString(565317);
            }
         }

         if (GenerateEmptyAccountingRecord)
         {
            SqlCommandBilling.CommandText +=
               StringTable.StringPool.GetString(565334);
         }

         // Apostrophes in the customer name are doubled before the name is formatted into the
         // pooled template that replaces the placeholder, and an empty name leaves the text
         // unchanged.
         if (CustomerName != "")
         {
            SqlCommandBilling.CommandText =
               SqlCommandBilling.CommandText.Replace(
               StringTable.StringPool.GetString(565978)
               , string.Format(StringTable.StringPool.GetString(566031), CustomerName.Replace("'", "''"))
               );
         }

         SqlCommandBilling.Parameters.Clear();
         // The date range reaches the select only through the @DateStart and @DateEnd parameters.
         SqlParameter DateStartParam = SqlCommandBilling.Parameters.AddWithValue("@DateStart", DateValueFrom);
         SqlParameter DateEndParam = SqlCommandBilling.Parameters.AddWithValue("@DateEnd", DateValueTo);

         DataSet AccountingRecords =
            Api.Zselect(SqlConnectionBilling.Connection, SqlCommandBilling);

         if (AccountingRecords == null)
            return false;

         // Table 0 goes through Api.TrimEndDataTable before its values are read into messages and
         // parameters.
         Api.TrimEndDataTable(AccountingRecords.Tables[0]);

         // The progress bar is sized by the number of selected records and advances by one per
         // record.
         Progress.ProgressCreate(AccountingRecords.Tables[0].Rows.Count);
         bool ReturnResult = true;
         foreach (DataRow AccountingRecord in AccountingRecords.Tables[0].Rows)
         {
            Progress.ProgressIncrement(1);
            Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue
               , "Copying AccountingRecord : "
               , "Copie de l'enregistrement compta : "
               , "Enregistrement compta : ") + String.Format("Document:{0}-{1}", AccountingRecord[StringTable.StringPool.GetString(23601)], AccountingRecord[StringTable.StringPool.GetString(26560)]));


            // Each record gets its own transaction. Success commits only that record, while
            // failure rolls it back through SafeRollback, marks the result false and moves on to
            // the next record. The finally block disposes the transaction on every path.
            SqlTransaction SqlTransaction = SqlConnectionBilling.Connection.BeginTransaction();
            try
            {
               SqlCommandBilling.Transaction = SqlTransaction;

               // With no engine prefix the target is Globals.DatabaseNameValue plus a pooled
               // suffix. With a prefix it is the prefix plus another suffix, and a pooled piece
               // with the upper-case database name is also appended. A value from the row is
               // concatenated directly into the text.
               SqlCommandBilling.CommandText =
               StringTable.StringPool.GetString(566220)
               + (EngineBillingSqlDatabasePrefix == "" ? Globals.DatabaseNameValue + StringTable.StringPool.GetString(26478) : EngineBillingSqlDatabasePrefix + StringTable.StringPool.GetString(566708))
               + StringTable.StringPool.GetString(566713)
               + AccountingRecord[StringTable.StringPool.GetString(114985)].ToString()
               + (EngineBillingSqlDatabasePrefix == "" ? "" : StringTable.StringPool.GetString(566752) + Globals.DatabaseNameValue.ToUpper())
               + StringTable.StringPool.GetString(566765)
               ;

               SqlCommandBilling.Parameters.Clear();
               // ClientCode and InvoiceType are sent as Char, and the type of InvoiceNumber is
               // inferred by AddWithValue from the row value.
               SqlCommandBilling.Parameters.AddWithValue("@ClientCode", AccountingRecord["ClientCode"]).SqlDbType = System.Data.SqlDbType.Char;
               SqlCommandBilling.Parameters.AddWithValue("@InvoiceType", AccountingRecord[StringTable.StringPool.GetString(23601)]).SqlDbType = System.Data.SqlDbType.Char;
               SqlParameter InvoiceNumberParam 
                  = SqlCommandBilling.Parameters.AddWithValue("@InvoiceNumber", AccountingRecord[StringTable.StringPool.GetString(26560)]);

               if (Api.SqlExec(SqlCommandBilling))
               {
                  SqlTransaction.Commit();
               }
               else
               {
                  Api.SafeRollback(SqlTransaction);
                  ReturnResult = false;
               }
            }
            finally
            {
               if (SqlTransaction != null)
                  SqlTransaction.Dispose();
            }
            // The disposed transaction is detached and the parameters are cleared, so the next
            // record or a later caller starts with a clean command.
            SqlCommandBilling.Transaction = null;
            SqlCommandBilling.Parameters.Clear();
         }
         Progress.ProgressDestroy();
         Wait.WaitStatic.WaitClear();
         return ReturnResult;
      }

      /// <summary>
      /// For each entry line it loads a booking by Sequence, by Total and by the "SqlDatabaseName"
      /// entry of the dictionary, which must exist. A load error or a failed ValidateAndSave adds a
      /// formatted line to PrintCommunication and skips to the next entry. Nothing is returned, so
      /// callers learn of failures only from that buffer.
      /// </summary>
      private static void PostPendingBookings(
         String EngineBillingSqlDatabasePrefix
         , MercatorSqlConnection SqlConnectionBilling, SqlCommand SqlCommandBilling
         , List<BookingOutcome> EntryLines
         , IDictionary<string,string> EngineAccountingRecord
         , StringBuilder PrintCommunication)
      {
         Progress.ProgressCreate(EntryLines.Count);
         foreach (BookingOutcome EntryLine in EntryLines)
         {
            Progress.ProgressIncrement(1);
            Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue
               , "Booking AccountingRecord : "
               , "Comptabilisation de l'enregistrement compta : "
               , "Enregistrement compta : ") + EngineAccountingRecord["SqlDatabaseName"] + "-" + EntryLine.Total.ToString() + StringTable.StringPool.GetString(4518));

            // Api.IsWeb is forced to true for loading and saving, and it is restored on both skip
            // paths and at the end of a normal pass.
            bool IsWeb = Api.IsWeb;
            Api.IsWeb = true;

            Engine.Cpta.BookingEngine accountingRecord1 =
            Engine.Cpta.BookingEngine.LoadBooking(4, EntryLine.Sequence
               , EngineAccountingRecord["SqlDatabaseName"]
               , EntryLine.Total
               , OpenModeEnum.Undefined, EngineBillingSqlDatabasePrefix
               , Engine.Cpta.BookingEngine.ContextEnum.PostIntoAccounting);

            try
            {
               if (!String.IsNullOrEmpty(accountingRecord1.errorMessage))
               {
                  // The label is the localized text with a pooled fragment removed, followed by
                  // the entry's Total and the engine's error message.
                  PrintCommunication.AppendFormat(StringTable.StringPool.GetString(548165)
                  , _Divers.Iif_langue(Globals.Langue
                  , "Booking AccountingRecord : "
                  , "Comptabilisation de l'enregistrement compta : "
                  , "Enregistrement compta : ").Replace(StringTable.StringPool.GetString(5496), "")
                  , EntryLine.Total
                  , accountingRecord1.errorMessage);

                  Api.IsWeb = IsWeb;
                  continue;
               }

               // When the save fails, the message reports whatever errorMessage ValidateAndSave
               // left behind.
               if (!accountingRecord1.ValidateAndSave(false, false, null, null, false))
               {
                  PrintCommunication.AppendFormat(StringTable.StringPool.GetString(549673)
                  , _Divers.Iif_langue(Globals.Langue
                  , "Booking AccountingRecord : "
                  , "Comptabilisation de l'enregistrement compta : "
                  , "Enregistrement compta : ").Replace(StringTable.StringPool.GetString(5496), "")
                  , EntryLine.Total
                  , accountingRecord1.errorMessage);

                  Api.IsWeb = IsWeb;
                  continue;
               }
            }
            finally
            {
               // The finally block disposes the booking before the loop continues, including after
               // a skip.
               if (accountingRecord1 != null)
                  ((IDisposable)accountingRecord1).Dispose();
            }

            Api.IsWeb = IsWeb;
         }
         // The progress bar and wait window are removed once every entry line has been tried.
         Progress.ProgressDestroy();
         Wait.WaitStatic.WaitClear();
      }
   }
}

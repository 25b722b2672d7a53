/*
 * Drives a banking client session through the PluginProxy wrapper. It opens and probes a session
 * handle, sends command scripts written to temporary files, and reads back a delimited reply whose
 * status decides success. GetAccounts and GetContractInfo turn replies into DataTables. Download
 * and Upload use those tables to match database rows or files to an account and a contract, then
 * send batches of at most 20 files per service call. All state is static and shared: the wrapper,
 * the session handle and user number, the install folder, the DLL-path flag and the cached key
 * list. BeginSession, or CheckSession offering to call it, must succeed before any wrapper call,
 * and EndSession releases the handle and drops the wrapper.
 */
namespace RennoRio.Forms.Accounting.AccountingIsaGo
{
    using Dialogs2;
    using MercatorApi;
    using RennoRio.Forms.Accounting.AccountingClasses;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Globalization;
    using System.Text;
    using System.Windows.Forms;

    public static class IsaGo
    {
        /// <summary>
        /// Created lazily by BeginSession, then disposed and set to null by EndSession. Every call
        /// that passes _hSession goes through it, so it must be non-null whenever _hSession is
        /// non-zero.
        /// </summary>
        private static PluginProxy _wrapper;
        /// <summary>
        /// Win32 call that adds a folder to the process DLL search path. BeginSession calls it with
        /// _isabelInstallDir, and a false return ends BeginSession with a message.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);
        /// <summary>
        /// Zero means no session. BeginSession sets it from GetHandle. CheckSession and EndSession
        /// reset it to zero when a probe fails or a release completes or fails.
        /// </summary>
        private static IntPtr _hSession = IntPtr.Zero;
        /// <summary>
        /// User number read from the session by BeginSession. CheckAllowedUser compares it with the
        /// accepted keys, and ShowPki displays it. It is cleared when CheckSession finds the
        /// session dead.
        /// </summary>
        private static string _userNumber = "";
        /// <summary>
        /// Computed once, when the type is first touched, so the checks and the registry read in
        /// GetIsabelInstallDir run before any member of this class is used and are never repeated.
        /// A null value means the client is not usable.
        /// </summary>
        private static string _isabelInstallDir = GetIsabelInstallDir();
        /// <summary>
        /// Filled by CheckAllowedUser on first use and then kept for the life of the process. It
        /// stays null after a failed query, so the next check retries the load.
        /// </summary>
        internal static List<string> acceptedKeys = null;
        /// <summary>
        /// Makes SetDllDirectory run at most once per process. It is set only after that call has
        /// succeeded.
        /// </summary>
        private static bool _dllLoaded = false;

        /// <summary>
        /// Value sent as the company part of every URL and batch script. It picks one of two pooled
        /// strings depending on whether Globals.ParamsMap holds a given key.
        /// </summary>
        internal static string CompanyCode
        {
            get
            {
                if (Globals.ParamsMap.ContainsKey(StringPool.GetString(999004)))
                    return StringPool.GetString(999027);
                else
                    return StringPool.GetString(999078);
            }
        }

        /// <summary>
        /// True only when an install folder was found at type initialisation and Globals.VirtualUI
        /// is null.
        /// </summary>
        public static bool IsIsabelInstalled
        {
            get { return _isabelInstallDir != null && Globals.VirtualUI == null; }
        }

        /// <summary>
        /// Returns null unless the module, the accounting component and an option value are all
        /// present. It also returns null unless the registry key under HKLM exists, holds a
        /// non-empty value, and that value names an existing folder.
        /// </summary>
        private static string GetIsabelInstallDir()
        {
            if (!_Divers.IsModuleSelnora(StringPool.GetString(60805)) ||
                    !Globals.MercatorComptaAvailable ||
                    !Globals.OptionsValue.Contains(StringPool.GetString(986191)))
                return null;

            string key;
            // The registry path depends on the bitness of the operating system; both paths are
            // pooled strings.
            if (Globals.IsOs64bits)
                key = StringPool.GetString(999129);
            else
                key = StringPool.GetString(999192);

            // OpenSubKey returns null for an absent key, and that case is mapped to a null result
            // rather than an exception.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(key);
            if (regKey == null)
                return null;
            object val = regKey.GetValue(StringPool.GetString(999231));
            if (val == null || val.ToString() == "")
                return null;
            if (!Directory.Exists(val.ToString()))
                return null;
            // Passed through Api.AddBS, the same step Download applies to a folder before
            // appending a file name to it.
            return Api.AddBS(val.ToString());
        }

        /// <summary>
        /// Needs only a live session. Declining the CheckSession prompt returns without any
        /// message.
        /// </summary>
        public static void ShowPki()
        {
            if (!CheckSession(false))
                return;
            Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "The following PKI contract could be used from Isabel 6 : {0}", "The following PKI contract could be used from Isabel 6 : {0}", "Die folgenden PKI Verträge können mit Isabel 6 verwendet werden : {0}"), _userNumber));
        }

        /// <summary>
        /// Fetches the account list through CallService and flattens it into an eight-column string
        /// table, one row per account block in the reply. Returns null when no session is available
        /// or the call fails. When showTable is true, the table is also displayed before being
        /// returned.
        /// </summary>
        public static DataTable GetAccounts(bool showTable)
        {
            if (!CheckSession(false))
                return null;

            // The company code is the only value placed into this URL.
            string url = string.Format(StringPool.GetString(999515), CompanyCode);

            string xml = CallService(url);
            if (xml == null)
                return null;

            DataTable dt = new DataTable(StringPool.GetString(1000405));
            DataColumn dcIban = dt.Columns.Add(StringPool.GetString(1000434), typeof(string));
            dt.Columns.Add(StringPool.GetString(1000445), typeof(string));
            DataColumn dcCurrency = dt.Columns.Add(StringPool.GetString(1000460), typeof(string));
            DataColumn dcName = dt.Columns.Add(StringPool.GetString(1000495), typeof(string));
            DataColumn dcBalance = dt.Columns.Add(StringPool.GetString(1000532), typeof(string));
            dt.Columns.Add(StringPool.GetString(1000545), typeof(string));
            DataColumn dcAvailableBalance = dt.Columns.Add(StringPool.GetString(1000562), typeof(string));
            DataColumn dcClearingNumber = dt.Columns.Add(StringPool.GetString(1000599), typeof(string));

            // First pass: each account block is searched for a detail whose value equals a fixed
            // string, and the paired code is kept in sReponse. The block is then replaced in xml
            // by a new pair of delimiters holding that code. The next StrExtract therefore finds
            // the following block, and the loop ends when no block is left.
            string compte = Api.StrExtract(xml, StringPool.GetString(1000608), StringPool.GetString(1000643));
            while (compte != "")
            {
                string sReponse = null;

                // Detail codes and values are read pairwise with the same occurrence index i, so
                // the i-th code belongs with the i-th value inside the block.
                int i = 1;

                string balanceDetailCode = Api.StrExtract(compte, StringPool.GetString(1000680), StringPool.GetString(1000699), i);
                string balanceDetailValue = Api.StrExtract(compte, StringPool.GetString(1000720), StringPool.GetString(1000747), i);
                // Stops at the first matching value or when no further code occurrence exists; an
                // empty extraction marks the end.
                while (sReponse == null && balanceDetailCode != "")
                {
                    if (balanceDetailValue == StringPool.GetString(1000776))
                    {
                        sReponse = balanceDetailCode;
                        break;
                    }
                    i++;
                    balanceDetailCode = Api.StrExtract(compte, StringPool.GetString(1000680), StringPool.GetString(1000699), i);
                    balanceDetailValue = Api.StrExtract(compte, StringPool.GetString(1000720), StringPool.GetString(1000747), i);
                }
                // Replace rewrites every identical copy of the block at once. When no detail
                // matched, Api.IsNull turns the null into an empty string, so the account still
                // gets an empty wrapped value.
                xml = xml.Replace(StringPool.GetString(1000608) + compte + StringPool.GetString(1000643), StringPool.GetString(1000785) + Api.IsNull(sReponse, "") + StringPool.GetString(1000798));

                compte = Api.StrExtract(xml, StringPool.GetString(1000608), StringPool.GetString(1000643));
            }

            // Second pass: j counts occurrences of the account delimiter in the rewritten xml.
            // With three accounts, j = 1, 2 and 3 fill three rows, and j = 4 returns empty and
            // stops.
            int j = 1;

            string oneAccount = Api.StrExtract(xml, StringPool.GetString(1000680), StringPool.GetString(1000699), j);
            while (oneAccount != "")
            {
                // Values are positional and must follow the column order above. The last one reads
                // the wrapper written by the first pass, so it carries the code selected there.
                DataRow row = dt.Rows.Add(new string[]{ 
					Api.StrExtract(oneAccount, StringPool.GetString(1000813), StringPool.GetString(1000828)),
					Api.StrExtract(oneAccount, StringPool.GetString(1000845), StringPool.GetString(1000864)),
					Api.StrExtract(oneAccount, StringPool.GetString(1000885), StringPool.GetString(1000924)),
					Api.StrExtract(oneAccount, StringPool.GetString(1000965), StringPool.GetString(1001006)),
					Api.StrExtract(oneAccount, StringPool.GetString(1001049), StringPool.GetString(1001066)),
					Api.StrExtract(oneAccount, StringPool.GetString(1001085), StringPool.GetString(1001106)),
					Api.StrExtract(oneAccount, StringPool.GetString(1001129), StringPool.GetString(1001170)),
					Api.StrExtract(oneAccount, StringPool.GetString(1000785), StringPool.GetString(1000798))});
                j++;
                oneAccount = Api.StrExtract(xml, StringPool.GetString(1000680), StringPool.GetString(1000699), j);
            }

            // The caption is a fixed prefix followed by a title chosen by Globals.Langue.
            if (showTable)
                _Divers.ViewData(dt, false, StringPool.GetString(1001213) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1001232), StringPool.GetString(1001267), StringPool.GetString(1001320)));

            return dt;
        }

        /// <summary>
        /// Same pattern as GetAccounts, applied to the contract list: one row per contract block,
        /// eight string columns plus a boolean. Returns null on a missing session or a failed call.
        /// </summary>
        public static DataTable GetContractInfo(bool showTable)
        {
            if (!CheckSession(false))
                return null;

            string url = string.Format(StringPool.GetString(1001369), CompanyCode);

            string xml = CallService(url);
            if (xml == null)
                return null;

            DataTable dt = new DataTable(StringPool.GetString(1002297));
            DataColumn dcContract = dt.Columns.Add(StringPool.GetString(1002334), typeof(string));
            DataColumn dcName = dt.Columns.Add(StringPool.GetString(1000495), typeof(string));
            DataColumn dcAddress = dt.Columns.Add(StringPool.GetString(1002363), typeof(string));
            dt.Columns.Add(StringPool.GetString(1000532), typeof(string));
            DataColumn dcCity = dt.Columns.Add(StringPool.GetString(1000545), typeof(string));
            dt.Columns.Add(StringPool.GetString(1002394), typeof(string));
            DataColumn dcLanguage = dt.Columns.Add(StringPool.GetString(1002419), typeof(string));
            dt.Columns.Add(StringPool.GetString(1002434), typeof(string));
            dt.Columns.Add(StringPool.GetString(1002461), typeof(bool));

            // j is the occurrence index of contract blocks; the first empty extraction ends the
            // table.
            int j = 1;

            string oneBankInfo = Api.StrExtract(xml, StringPool.GetString(1002500), StringPool.GetString(1002529), j);
            while (oneBankInfo != "")
            {
                // The ninth value is a bool: the extracted text, lower-cased, compared with a
                // fixed string. Any other text, or an absent element, yields false.
                DataRow row = dt.Rows.Add(new object[]{ 
					Api.StrExtract(oneBankInfo, StringPool.GetString(1002560), StringPool.GetString(1002593)),
					Api.StrExtract(oneBankInfo, StringPool.GetString(1000965), StringPool.GetString(1001006)),
					Api.StrExtract(oneBankInfo, StringPool.GetString(1002628), StringPool.GetString(1002663)),
					Api.StrExtract(oneBankInfo, StringPool.GetString(1001049), StringPool.GetString(1001066)),
					Api.StrExtract(oneBankInfo, StringPool.GetString(1001085), StringPool.GetString(1001106)),
					Api.StrExtract(oneBankInfo, StringPool.GetString(1002700), StringPool.GetString(1002729)),
					Api.StrExtract(oneBankInfo, StringPool.GetString(1002760), StringPool.GetString(1002779)),
					Api.StrExtract(oneBankInfo, StringPool.GetString(1002800), StringPool.GetString(1002831)),
					Api.StrExtract(oneBankInfo, StringPool.GetString(1002864), StringPool.GetString(15361)).ToLower() == StringPool.GetString(1003034)});
                j++;
                oneBankInfo = Api.StrExtract(xml, StringPool.GetString(1002500), StringPool.GetString(1002529), j);
            }

            if (showTable)
                _Divers.ViewData(dt, false, StringPool.GetString(1001213) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1003043), StringPool.GetString(1003082), StringPool.GetString(1003131)));

            return dt;
        }

        /// <summary>
        /// Lists stored bank movements between two dates the user picks. PrepareDatabase must
        /// succeed first, and cancelling the date dialog or a failed query returns silently.
        /// </summary>
        internal static void ShowMovements()
        {
            if (!PrepareDatabase())
                return;
            DateTime[] dates = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1003180), StringPool.GetString(1003247), StringPool.GetString(1003340)));
            if (dates == null)
                return;
            // The upper bound is the day after the second date. For 1 to 31 March, the query
            // receives 1 March and 1 April, so the whole last day can fall inside the range.
            DataSet ds = Api.Zselect(Globals.RepDataValue, StringPool.GetString(1003443), new MercatorSqlParam(StringPool.GetString(1003669), dates[0]), new MercatorSqlParam(StringPool.GetString(244822), dates[1].AddDays(1d)));
            if (ds == null)
                return;
            Api.TrimDataTable(ds.Tables[0]);
            ds.Tables[0].TableName = StringPool.GetString(1003682);
            // Three columns are renamed to captions picked by Globals.Langue before the table is
            // displayed.
            ds.Tables[0].Columns[StringPool.GetString(30407)].ColumnName = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(318636), StringPool.GetString(318655), StringPool.GetString(318676));
            ds.Tables[0].Columns[StringPool.GetString(1003717)].ColumnName = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1003734), StringPool.GetString(1003734), StringPool.GetString(1003753)).Replace(StringPool.GetString(518576), "");
            ds.Tables[0].Columns[StringPool.GetString(129810)].ColumnName = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1003776), StringPool.GetString(1003776), StringPool.GetString(1003776));
            // The title is the localized caption followed by both dates in short date format, each
            // preceded by the same separator.
            string title = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1003789), StringPool.GetString(1003810), StringPool.GetString(1003849)) + StringPool.GetString(5243) + dates[0].ToShortDateString() + StringPool.GetString(5243) + dates[1].ToShortDateString();
            _Divers.ViewData(ds.Tables[0], false, title);
        }

        /// <summary>
        /// Returns true when the session's user number is among the accepted keys. Otherwise it
        /// asks for confirmation through IsaGoLoginForm and returns true only on OK. The key list
        /// is read from the database the first time and cached in acceptedKeys.
        /// </summary>
        private static bool CheckAllowedUser()
        {
            if (acceptedKeys == null)
            {
                // The query is expected to yield two tables. The first row of the first table
                // holds the key list, and the first row of the second table holds a checksum over
                // it.
                DataSet ds = Api.Zselect(Globals.RepDataValue, StringPool.GetString(1003882));
                if (ds == null)
                    return false;
                // The list is created only after a successful query, so a null DataSet leaves
                // acceptedKeys null and the load is attempted again next time.
                acceptedKeys = new List<string>();
                string keys = "";
                if (ds.Tables[0].Rows.Count > 0)
                    keys = ds.Tables[0].Rows[0][StringPool.GetString(1450)].ToString().TrimEnd();
                string checksum = "";
                if (ds.Tables[1].Rows.Count > 0)
                    checksum = ds.Tables[1].Rows[0][StringPool.GetString(1450)].ToString().TrimEnd();
                // If the stored checksum differs from Api.Xsha1 of the keys wrapped in two fixed
                // strings, the keys are discarded and a fixed SQL command runs. This leaves an
                // empty accepted list for the rest of the process.
                if (checksum != Api.Xsha1(StringPool.GetString(992274) + keys + StringPool.GetString(992287)))
                {
                    keys = "";
                    using (SqlCommand cmd = new SqlCommand(StringPool.GetString(1004138)))
                    {
                        Api.SqlExec(Globals.RepDataValue, cmd);
                    }
                }
                // Keys are the successive delimited values in the string; an empty string yields
                // an empty list.
                int i = 1;
                string val = Api.StrExtract(keys, StringPool.GetString(992250), StringPool.GetString(992261), i);
                while (val != "")
                {
                    acceptedKeys.Add(val);
                    i++;
                    val = Api.StrExtract(keys, StringPool.GetString(992250), StringPool.GetString(992261), i);
                }
            }

            if (acceptedKeys.Contains(_userNumber))
                return true;

            // An OK result is not added to acceptedKeys, so the form appears again on every later
            // check for the same user.
            using (IsaGoLoginForm frm = new IsaGoLoginForm(_userNumber))
            {
                frm.ShowDialog(Globals.ScreenWindow);
                return frm.DialogResult == DialogResult.OK;
            }
        }

        /// <summary>
        /// Runs one SQL script against the data repository and reports whether it succeeded.
        /// ShowMovements and Upload refuse to continue when it fails.
        /// </summary>
        private static bool PrepareDatabase()
        {
            // The script text is adjusted before use. One token is replaced by another, then a
            // separator followed by five copies of that second token is collapsed back to the
            // separator alone.
            string sql = StringPool.GetString(1004231).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 5), StringPool.GetString(5503));
            using (SqlCommand cmd = new SqlCommand(sql))
            {
                return Api.SqlExec(Globals.RepDataValue, cmd);
            }
        }

        /// <summary>
        /// Downloads bank files for the accounts listed in the database. Rows are matched to the
        /// bank's accounts and contracts, and the user picks a period and then the files. The
        /// service fetches them in batches of up to 20 per account, and each file is moved into the
        /// account's folder. Downloads may then be confirmed back to the bank.
        /// </summary>
        public static void Download()
        {
            DataSet ds = Api.Zselect(Globals.RepDataValue, StringPool.GetString(1005879));
            if (ds == null)
                return;
            // An empty query result ends here, before any session or service call is made.
            if (ds.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "There's nothing to be downloaded.", "Es gibt nichts zum Downloaden.", "Il n'y a rien à charger."));
                return;
            }
            // Trailing spaces are removed so the values can be matched against the bank tables and
            // used in paths.
            Api.TrimEndDataTable(ds.Tables[0]);

            // Both lookups run before CheckAllowedUser. Each one opens a session through
            // CheckSession if needed, and a null result from either stops the download.
            DataTable dtAccounts = GetAccounts(false);
            if (dtAccounts == null)
                return;
            DataTable dtContracts = GetContractInfo(false);
            if (dtContracts == null)
                return;

            if (!CheckAllowedUser())
                return;

            List<DataRow> rowsToRemove = new List<DataRow>();
            foreach (DataRow oneRow in ds.Tables[0].Rows)
            {
                // The stored value is cut to its first 14 characters and converted by
                // xIbanFromBban, so the lookup below compares it in the same form as the bank
                // list. The folder goes through Api.AddBS so a file name can be appended later.
                oneRow[StringPool.GetString(27826)] = MercatorController.xFunctions.xIbanFromBban(oneRow[StringPool.GetString(27826)].ToString().Substring(0, 14));
                oneRow[StringPool.GetString(1006624)] = Api.AddBS(oneRow[StringPool.GetString(1006624)].ToString());
                // A row whose account is missing from the bank list, or whose dcName value has no
                // contract row, is queued for removal.
                DataRow[] rows = dtAccounts.Select(string.Format(StringPool.GetString(1006637), oneRow[StringPool.GetString(27826)]));
                if (rows.Length == 0)
                    rowsToRemove.Add(oneRow);
                else
                {
                    // A matched row takes the dcName value from the account table and the contract
                    // value from the contract table; both are later sent in each request for this
                    // account.
                    oneRow[StringPool.GetString(1000495)] = rows[0][StringPool.GetString(1000495)];
                    rows = dtContracts.Select(string.Format(StringPool.GetString(1006658), oneRow[StringPool.GetString(1000495)]));
                    if (rows.Length == 0)
                        rowsToRemove.Add(oneRow);
                    else
                        oneRow[StringPool.GetString(1002334)] = rows[0][StringPool.GetString(1002334)];
                }
            }

            // Removal happens after the loop because a DataRowCollection cannot be changed while
            // it is being enumerated.
            foreach (DataRow oneRow in rowsToRemove)
                ds.Tables[0].Rows.Remove(oneRow);

            // Checked again because every row may have been removed by the matching above.
            if (ds.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "There's nothing to be downloaded.", "Es gibt nichts zum Downloaden.", "Il n'y a rien à charger."));
                return;
            }

            // Cancelling the range dialog ends the download. The period is the combo's selected
            // value and is sent unchanged in each URL.
            DateTime startDate;
            DateTime endDate;
            string period;
            using (DateRangeForm frm = new DateRangeForm())
            {
                frm.ShowDialog(Globals.ScreenWindow);
                if (frm.DialogResult != DialogResult.OK)
                    return;
                startDate = frm.StartDate.Value;
                endDate = frm.EndDate.Value;
                period = frm.PeriodCombo.SelectedValue.ToString();
            }

            // One row per file offered by the bank. The last four bool columns start as true,
            // false, false, false. The second is set when a file joins a download batch, the third
            // when the file has been moved into place, and the fourth when it has been included in
            // a confirmation batch.
            DataTable dtFiles = new DataTable(StringPool.GetString(1006707));
            dtFiles.Columns.Add(StringPool.GetString(1006734), typeof(string));
            dtFiles.Columns.Add(StringPool.GetString(995426), typeof(string));
            dtFiles.Columns.Add(StringPool.GetString(995534), typeof(int));
            dtFiles.Columns.Add(StringPool.GetString(995485), typeof(string));
            dtFiles.Columns.Add(StringPool.GetString(995458), typeof(DateTime));
            dtFiles.Columns.Add(StringPool.GetString(1000532), typeof(string));
            dtFiles.Columns.Add(StringPool.GetString(30407), typeof(string));
            dtFiles.Columns.Add(StringPool.GetString(1006747), typeof(string));
            dtFiles.Columns.Add(StringPool.GetString(1002334), typeof(string));
            dtFiles.Columns.Add(StringPool.GetString(1000495), typeof(string));
            dtFiles.Columns.Add(StringPool.GetString(1006624), typeof(string));
            dtFiles.Columns.Add(StringPool.GetString(25986), typeof(bool));
            dtFiles.Columns.Add(StringPool.GetString(118072), typeof(bool));
            dtFiles.Columns.Add(StringPool.GetString(1006776), typeof(bool));
            dtFiles.Columns.Add(StringPool.GetString(1006797), typeof(bool));

            // Distinct triples of dcName value, contract and folder. The filter below is formatted
            // with the row's account and contract values, and more than one match stops the whole
            // download before any file is fetched.
            DataTable dtDistinct = new DataView(ds.Tables[0]).ToTable(true, new string[] { StringPool.GetString(1000495), StringPool.GetString(1002334), StringPool.GetString(1006624) });
            foreach (DataRow oneAccount in dtDistinct.Rows)
            {
                if (dtDistinct.Select(string.Format(StringPool.GetString(1006814), oneAccount[StringPool.GetString(1000495)], oneAccount[StringPool.GetString(1002334)])).Length > 1)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1006921), StringPool.GetString(1007091), StringPool.GetString(1007297)));
                    return;
                }
                // The session is checked again for each account, because earlier service calls may
                // have left it unusable. Declining the prompt stops the download.
                if (!CheckSession(false))
                    return;

                // Both dates use the same invariant pooled format that is also used to parse each
                // file's date below, so request and reply agree regardless of the user's culture.
                string url = string.Format(StringPool.GetString(1007525), new object[] { CompanyCode, oneAccount[StringPool.GetString(1002334)], oneAccount[StringPool.GetString(1000495)], startDate.ToString(StringPool.GetString(752199), DateTimeFormatInfo.InvariantInfo), endDate.ToString(StringPool.GetString(752199), DateTimeFormatInfo.InvariantInfo), period });
                string xml = CallService(url);
                if (xml != null)
                {
                    int j = 1;
                    string oneFile = Api.StrExtract(xml, StringPool.GetString(1008951), StringPool.GetString(1008964), j);
                    while (oneFile != "")
                    {
                        // Each file block gives an id, a name, an integer, a string, a date and
                        // three more strings. These are followed by the account's contract, dcName
                        // value and folder, and then the four initial flags.
                        dtFiles.Rows.Add(new object[] {
                            Api.StrExtract(oneFile, StringPool.GetString(1008979), StringPool.GetString(1008996)),
                            Api.StrExtract(oneFile, StringPool.GetString(1009015), StringPool.GetString(1009036)),
                            int.Parse(Api.StrExtract(oneFile, StringPool.GetString(1009059), StringPool.GetString(1009080))),
                            Api.StrExtract(oneFile, StringPool.GetString(1009103), StringPool.GetString(1009128)),
                            DateTime.ParseExact(Api.StrExtract(oneFile, StringPool.GetString(1009155), StringPool.GetString(1009186)), StringPool.GetString(752199), DateTimeFormatInfo.InvariantInfo),
                            Api.StrExtract(oneFile, StringPool.GetString(1001049), StringPool.GetString(1001066)),
                            Api.StrExtract(oneFile, StringPool.GetString(1009219), StringPool.GetString(1009242)),
                            Api.StrExtract(oneFile, StringPool.GetString(1009267), StringPool.GetString(1009300)),
                            oneAccount[StringPool.GetString(1002334)],
                            oneAccount[StringPool.GetString(1000495)],
                            oneAccount[StringPool.GetString(1006624)],
                            true, false, false, false });
                        j++;
                        oneFile = Api.StrExtract(xml, StringPool.GetString(1008951), StringPool.GetString(1008964), j);
                    }
                }
            }

            // No file from any account means there is nothing to offer, so the selection dialog is
            // skipped.
            if (dtFiles.Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1009335), StringPool.GetString(1009376), StringPool.GetString(1009431)));
                return;
            }

            // Sorted on the date column before the selection dialog shows it.
            Api.DataTableSort(dtFiles, StringPool.GetString(995458));
            bool saveChoice = false;
            using (AccountingAskIsaGoDownloadFiles frm = new AccountingAskIsaGoDownloadFiles(dtFiles))
            {
                frm.ShowDialog(Globals.ScreenWindow);
                if (frm.DialogResult != DialogResult.OK)
                    return;
                saveChoice = frm.saveChoiceCheckBox.Checked;
            }

            // Rows matching a fixed filter are removed once the dialog closes. The distinct list
            // is then rebuilt from what remains, so an account with no file left is not contacted.
            foreach (DataRow oneRow in dtFiles.Select(StringPool.GetString(537527)))
                dtFiles.Rows.Remove(oneRow);

            dtDistinct = new DataView(dtFiles).ToTable(true, new string[] { StringPool.GetString(1000495), StringPool.GetString(1002334), StringPool.GetString(1006624) });
            foreach (DataRow oneAccount in dtDistinct.Rows)
            {
                // Repeats while the filter built from this account's contract and dcName value
                // matches any row. Each pass sets the batch flag on the rows it sends in one
                // script.
                while (dtFiles.Select(string.Format(StringPool.GetString(1010567), oneAccount[StringPool.GetString(1002334)], oneAccount[StringPool.GetString(1000495)])).Length > 0)
                {
                    int fileCounter = 0;
                    StringBuilder batch = new StringBuilder();
                    batch.AppendLine(StringPool.GetString(1009494));
                    batch.AppendLine(StringPool.GetString(1009571));
                    batch.AppendLine(StringPool.GetString(1009636));
                    batch.AppendLine(StringPool.GetString(1009735));
                    batch.AppendLine(StringPool.GetString(1009840));
                    batch.AppendLine(StringPool.GetString(1009955));
                    batch.AppendLine(StringPool.GetString(1010109));
                    batch.AppendFormat(StringPool.GetString(1010186), CompanyCode);
                    batch.AppendLine(StringPool.GetString(1010269));
                    batch.AppendFormat(StringPool.GetString(1010350), oneAccount[StringPool.GetString(1002334)]);
                    batch.AppendFormat(StringPool.GetString(1010437), oneAccount[StringPool.GetString(1000495)]);
                    batch.AppendLine(StringPool.GetString(1010540));
                    // Each pass lists at most 20 file ids. When the counter reaches 20 the loop
                    // breaks, and the remaining rows are left for a later pass.
                    foreach (DataRow oneFile in dtFiles.Select(string.Format(StringPool.GetString(1010567), oneAccount[StringPool.GetString(1002334)], oneAccount[StringPool.GetString(1000495)])))
                    {
                        fileCounter++;
                        oneFile[StringPool.GetString(118072)] = true;
                        batch.AppendFormat(StringPool.GetString(1010701), oneFile[StringPool.GetString(1006734)]);
                        if (fileCounter >= 20)
                            break;
                    }
                    batch.AppendLine(StringPool.GetString(1010764));
                    batch.AppendLine(StringPool.GetString(1010793));

                    // The reply lists the ids of the files actually returned. They are collected
                    // in reply order because GetStringAt below is indexed in that same order.
                    string batchResult = CallService(batch.ToString());
                    if (batchResult != null)
                    {
                        List<string> fileIds = new List<string>();
                        int fileCount = 1;
                        string fileId = Api.StrExtract(batchResult, StringPool.GetString(1008979), StringPool.GetString(1008996), fileCount);
                        while (fileId != "")
                        {
                            fileIds.Add(fileId);
                            fileCount++;
                            fileId = Api.StrExtract(batchResult, StringPool.GetString(1008979), StringPool.GetString(1008996), fileCount);
                        }

                        // step names the wrapper call in progress, so the catch can say which call
                        // failed.
                        string step = null;
                        try
                        {
                            step = StringPool.GetString(998575);
                            // GetSize reports how many result files the wrapper holds. On a
                            // mismatch with the id count, both numbers are shown and continue
                            // moves straight to the next pass of the while loop, so none of these
                            // files is moved.
                            int resultCount = _wrapper.GetSize(_hSession);
                            if (resultCount != fileIds.Count)
                            {
                                Dialogs.Stop(string.Format(StringPool.GetString(1010860), resultCount, fileIds.Count));
                                continue;
                            }
                            int index = 0;
                            foreach (string oneFileId in fileIds)
                            {
                                // Index and id advance together, so the n-th wrapper result is
                                // taken as the file for the n-th id in the reply.
                                string resultFile = _wrapper.GetStringAt(_hSession, index);
                                index++;
                                // An id that no dtFiles row carries is reported and its result
                                // file is left where the wrapper put it.
                                DataRow[] rows = dtFiles.Select(string.Format(StringPool.GetString(1011086), oneFileId));
                                if (rows.Length == 0)
                                    Dialogs.Stop(string.Format(StringPool.GetString(1011111), oneFileId));
                                else
                                {
                                    // The destination is the folder value, which went through
                                    // Api.AddBS, followed by the file name from the bank's list.
                                    string destination = rows[0][StringPool.GetString(1006624)].ToString() + rows[0][StringPool.GetString(995426)].ToString();
                                    // File.Move throws when the destination already exists, so an
                                    // older copy is deleted first and the new file replaces it.
                                    if (File.Exists(destination))
                                        File.Delete(destination);
                                    File.Move(resultFile, destination);
                                    // The moved flag is set only after the move succeeds. An
                                    // exception jumps to the catch and leaves the later files of
                                    // this batch unmoved.
                                    rows[0][StringPool.GetString(1006776)] = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A non-zero wrapper code is shown with its label from
                            // ConvertErrorCodeToLabel. A zero code falls back to the exception
                            // type and message.
                            string msg = _wrapper.GetTitle(_hSession);
                            int code = _wrapper.GetCount(_hSession);
                            if (code != 0)
                                Dialogs.Stop(step + StringPool.GetString(5496) + msg + StringPool.GetString(5503) + ConvertErrorCodeToLabel(code));
                            else
                                Dialogs.Stop(step + StringPool.GetString(5496) + ex.GetType().ToString() + StringPool.GetString(5496) + ex.Message);
                        }
                    }
                }

                if (saveChoice)
                {
                    // Runs only when the user ticked the save choice: rows of this account
                    // matching a fixed filter are sent back in confirmation batches.
                    DataRow[] rowsToConfirm = dtFiles.Select(string.Format(StringPool.GetString(1011421), oneAccount[StringPool.GetString(1002334)], oneAccount[StringPool.GetString(1000495)]));
                    if (rowsToConfirm.Length > 0)
                    {
                        // needMore becomes false once the last row of rowsToConfirm is added. With
                        // 45 rows the passes hold 20, 20 and 5. With exactly 20 rows, the first
                        // pass both adds the last row and reaches the cap.
                        bool needMore = true;
                        while (needMore)
                        {
                            int fileCounter = 0;
                            StringBuilder batch = new StringBuilder();
                            batch.AppendLine(StringPool.GetString(1009494));
                            batch.AppendLine(StringPool.GetString(1011567));
                            batch.AppendLine(StringPool.GetString(1009636));
                            batch.AppendLine(StringPool.GetString(1009735));
                            batch.AppendLine(StringPool.GetString(1009840));
                            batch.AppendLine(StringPool.GetString(1009955));
                            batch.AppendLine(StringPool.GetString(1010109));
                            batch.AppendFormat(StringPool.GetString(1010186), CompanyCode);
                            batch.AppendLine(StringPool.GetString(1010269));
                            batch.AppendFormat(StringPool.GetString(1010350), oneAccount[StringPool.GetString(1002334)]);
                            batch.AppendFormat(StringPool.GetString(1010437), oneAccount[StringPool.GetString(1000495)]);
                            batch.AppendLine(StringPool.GetString(1010540));
                            // Rows already flagged in the fourth bool column are skipped, so each
                            // pass continues where the previous one stopped.
                            foreach (DataRow oneFile in rowsToConfirm)
                            {
                                if (!Convert.ToBoolean(oneFile[StringPool.GetString(1006797)]))
                                {
                                    fileCounter++;
                                    batch.AppendFormat(StringPool.GetString(1010701), oneFile[StringPool.GetString(1006734)]);
                                    oneFile[StringPool.GetString(1006797)] = true;
                                    // Comparison is by reference to the last element of the array,
                                    // which is the same DataRow object being iterated.
                                    if (oneFile == rowsToConfirm[rowsToConfirm.Length - 1])
                                        needMore = false;
                                    if (fileCounter == 20)
                                        break;
                                }
                            }
                            batch.AppendLine(StringPool.GetString(1010764));
                            batch.AppendLine(StringPool.GetString(1011628));
                            // The reply is not examined here, and CallService shows any error
                            // itself.
                            CallService(batch.ToString());
                        }
                    }
                }
            }

            // The count reported to the user comes from a fixed filter over dtFiles. The movements
            // form opens only when that count is above zero.
            int downloadedCount = dtFiles.Select(StringPool.GetString(1011691)).Length;
            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1011716), StringPool.GetString(1011789), StringPool.GetString(1011868)) + downloadedCount.ToString() + StringPool.GetString(268));
            if (downloadedCount > 0)
                AccountingBankCodaForm.ShowStatic();
        }

        /// <summary>
        /// Maps a wrapper error code to a readable label with its first letter upper-cased and the
        /// code appended. For -1003 the result is "Credentials are incorrect (bad contract number
        /// or password) (error code -1003)". Codes not listed give "Code unknown".
        /// </summary>
        private static string ConvertErrorCodeToLabel(int code)
        {
            string erreur;
            if (code == -1)
                erreur = "generic failure";
            else if (code == -2)
                erreur = "no more memory";
            else if (code == -3)
                erreur = "fatal send error. May be bank/ISIS server or internet communications';";
            else if (code == -4)
                erreur = "broken internet. Try connect to other server or check if the interruption is made by firewall";
            else if (code == -5)
                erreur = "Low lewel session problem. May be not a fatal problem, call again.";
            else if (code == -100)
                erreur = "incorrect session handle: injured, corrupted or freed session instance";
            else if (code == -1001)
                erreur = "bank HTTP server error occurred -> see bank errlog";
            else if (code == -1002)
                erreur = "bank: a bad root element of loaded file";
            else if (code == -1003)
                erreur = "credentials are incorrect (bad contract number or password)";
            else if (code == -1004)
                erreur = "webfileformat not fetched / not set";
            else if (code == -1005)
                erreur = "signer DLL not found";
            else if (code == -1006)
                erreur = "login rejected (see server errlog)";
            else if (code == -1007)
                erreur = "way to server not found / not specified";
            else if (code == -1008)
                erreur = "internet socket error / firewall config / IE config";
            else if (code == -1009)
                erreur = "webfileformat is not supported";
            else if (code == -1010)
                erreur = "transaction attempt error (open, exec, commit...)";
            else if (code == -1011)
                erreur = "software version number missing or unsupported";
            else if (code == -1012)
                erreur = "no signer module found";
            else if (code == -1013)
                erreur = "ourversion (obsolete) (replaced by -1019)";
            else if (code == -1014)
                erreur = "bankproblem (bad or missing response to HITRANSADS/T300)";
            else if (code == -1015)
                erreur = "infofile (BankName_HTML.m): not fetchedfile,not configured webfileformat,bankerr,";
            else if (code == -1016)
                erreur = "fatal http internet error (<=-300)";
            else if (code == -1017)
                erreur = "no proper compressor available xp?xpx";
            else if (code == -1018)
                erreur = "other compression exception";
            else if (code == -1019)
                erreur = "bank signalled bad version number, refusing processing. Software upgrade or DLL version upgrade needed.";
            else if (code == -1020)
                erreur = "you are not teached ponctual signatures.";
            else if (code == -1021)
                erreur = "you are not teached advanced signatures";
            else if (code == -1022)
                erreur = "more detailed bank response available. call IGGetDetailedBankResp after compose response.";
            else if (code == -1023)
                erreur = "will need mutation attestations. you may call IGNumberOfMissingAttestations.";
            else if (code == -2000)
                erreur = "contract not correctly configured locally";
            else if (code == -2001)
                erreur = "password is not given";
            else if (code == -2002)
                erreur = "ENI material not found or not accessible (netset.nst, eni.sec)";
            else if (code == -2003)
                erreur = "memory deallocation error. always occurs, generally harmless. needs DLL bug fix.";
            else if (code == -2004)
                erreur = "SSIv1 software simulation error (simulated -1004)";
            else if (code == -2005)
                erreur = "bank not specified";
            else if (code == -2006)
                erreur = "no url";
            else if (code == -2007)
                erreur = "bad contract # or pwd";
            else if (code == -2008)
                erreur = "SSIv1 software simulation error (simulated -1008)";
            else if (code == -2009)
                erreur = "signalled authentication error, see D_DOWNLOAD_TEXT";
            else if (code == -2100)
                erreur = "not set signer function wrapper";
            else if (code == -2102)
                erreur = "no ufkey in netset.nst found";
            else if (code == -2103)
                erreur = "no pki account; see difference between \"CONTRACT NUMBER\" and \"PKI number\"";
            else if (code == -2104)
                erreur = "specific key not founded, bad password ?";
            else if (code == -2105)
                erreur = "sigver 0 not simulatable";
            else if (code == -2106)
                erreur = "generic error simulated by a clown";
            else if (code == -2110)
                erreur = "file signature authority too long (bad file type)";
            else if (code == -2111)
                erreur = "message data too long";
            else if (code == -2199)
                erreur = "internal error. function called without contract in session (only for multicontract functions)";
            else if (code == -2198)
                erreur = "contract already exist. overwrite impossible, must delete antecedent first";
            else if (code == -2197)
                erreur = "certificate info not found for given algmap or cert type";
            else if (code == -2196)
                erreur = "error occured during IGInstallCertificate";
            else if (code == -2195)
                erreur = "contract not found. or PKI certificate missing/invalid";
            else if (code == -2201)
                erreur = "invalid session handle";
            else if (code == -2202)
                erreur = "unknown argument";
            else if (code == -2203)
                erreur = "contract already exists";
            else if (code == -2205)
                erreur = "dll download disabled";
            else if (code == -2206)
                erreur = "no net set crypto available";
            else if (code == -2207)
                erreur = "dll not present (or other file missing)";
            else if (code == -2218)
                erreur = "generic banking error";
            else if (code == -2222)
                erreur = "parser error";
            else if (code == -2223)
                erreur = "the SSIBrowse helper didn't terminate before maximum waiting time";
            else if (code == -2226)
                erreur = "specified contract/user/pwd not found";
            else if (code == -2227)
                erreur = "specified contract/user/pwd not activated";
            else if (code == -2228)
                erreur = "contract already exists";
            else if (code == -2233)
                erreur = "download not completly done";
            else if (code == -2234)
                erreur = "adhoc internal error";
            else if (code == -2235)
                erreur = "certificate not downloaded";
            else if (code == -2236)
                erreur = "no bank crypto certificate is currently valid (expired or not yet valid)";
            else if (code == -2237)
                erreur = "api argument missing";
            else if (code == -2238)
                erreur = "error from installed driver / helper";
            else if (code == -2239)
                erreur = "the user did not confirm the information displayed in the signing dialog box (Vista TSL)";
            else if (code == -2240)
                erreur = "the bank certificate fetched cannot be trusted";
            else if (code == -2241)
                erreur = "callback mechanism failed (internal error)";
            else if (code == -2242)
                erreur = "bad contents in callback mechanism stream";
            else if (code == -2243)
                erreur = "callback mechanism accomplished stream XML validation but XML not valid";
            else if (code == -2245)
                erreur = "unsupported message type";
            else if (code == -2247)
                erreur = "web server unreachable";
            else if (code == -2248)
                erreur = "web internal server error";
            else if (code == -2249)
                erreur = "generic fault sent by bank";
            else if (code == -2251)
                erreur = "download of SSP certificate failed";
            else if (code == -2252)
                erreur = "identification attempt failed (SSP)";
            else if (code == -2253)
                erreur = "OTP not used for a long time";
            else if (code == -2254)
                erreur = "OTS not fetched yet";
            else if (code == -2255)
                erreur = "no more healing attempt possible (OTS too old)";
            else if (code == -2256)
                erreur = "certificate error";
            else if (code == -2257)
                erreur = "removed programmatically from config";
            else if (code == -2258)
                erreur = "PIN pad, no PKI key";
            else if (code == -2259)
                erreur = "HSM, error on HSM";
            else if (code == -2260)
                erreur = "partners reject file or fail";
            else if (code == -2261)
                erreur = "content signature mismatch";
            else if (code == -2262)
                erreur = "bad content hmac";
            else if (code == -2263)
                erreur = "origin content hmac not available";
            else if (code == -2265)
                erreur = "user not authorized to download file";
            else if (code == -2266)
                erreur = "too many files requested per request";
            else if (code == -2267)
                erreur = "file already downloaded";
            else if (code == -2603)
                erreur = "unsupported bank protocol";
            else if (code == -2700)
                erreur = "other Gemini internal error";
            else
                erreur = "code unknown";

            // Substring(0, 1) relies on every label being non-empty, which holds for all branches
            // above.
            return erreur.Substring(0, 1).ToUpper() + erreur.Substring(1) + " (" + _Divers.Iif_langue(Globals.Langue, "error code", "error code", "error code") + " " + code.ToString() + ")";
        }

        /// <summary>
        /// Maps a status code from a service reply to a label. Several codes share one label, and a
        /// code not listed is returned unchanged.
        /// </summary>
        private static string GetIntLogLabel(string intLog)
        {
            string resultat;
            if (intLog == StringPool.GetString(1018391))
                resultat = StringPool.GetString(1018472);
            else if (intLog == StringPool.GetString(1018642))
                resultat = StringPool.GetString(1018723);
            else if (intLog == StringPool.GetString(1018935))
                resultat = StringPool.GetString(1019004);
            else if (intLog == StringPool.GetString(1019202))
                resultat = StringPool.GetString(1019307);
            else if (intLog == StringPool.GetString(1019601))
                resultat = StringPool.GetString(1019722);
            else if (intLog == StringPool.GetString(1019948))
                resultat = StringPool.GetString(1020011);
            else if (intLog == StringPool.GetString(1020096))
                resultat = StringPool.GetString(1020177);
            else if (intLog == StringPool.GetString(1020343))
                resultat = StringPool.GetString(1020426);
            else if (intLog == StringPool.GetString(1021004))
                resultat = StringPool.GetString(1020426);
            else if (intLog == StringPool.GetString(1021085))
                resultat = StringPool.GetString(1021154);
            else if (intLog == StringPool.GetString(1021269))
                resultat = StringPool.GetString(1021352);
            else if (intLog == StringPool.GetString(1021500))
                resultat = StringPool.GetString(1021597);
            else if (intLog == StringPool.GetString(1021747))
                resultat = StringPool.GetString(1021818);
            else if (intLog == StringPool.GetString(1021911))
                resultat = StringPool.GetString(1021998);
            else if (intLog == StringPool.GetString(1022214))
                resultat = StringPool.GetString(1022305);
            else if (intLog == StringPool.GetString(1022606))
                resultat = StringPool.GetString(1022681);
            else if (intLog == StringPool.GetString(1022748))
                resultat = StringPool.GetString(1022847);
            else if (intLog == StringPool.GetString(1022936))
                resultat = StringPool.GetString(1023019);
            else if (intLog == StringPool.GetString(1023092))
                resultat = StringPool.GetString(1023179);
            else if (intLog == StringPool.GetString(1023292))
                resultat = StringPool.GetString(1023373);
            else if (intLog == StringPool.GetString(1023688))
                resultat = StringPool.GetString(1023801);
            else if (intLog == StringPool.GetString(1023882))
                resultat = StringPool.GetString(1023965);
            else if (intLog == StringPool.GetString(1024076))
                resultat = StringPool.GetString(1024169);
            else if (intLog == StringPool.GetString(1024268))
                resultat = StringPool.GetString(1024355);
            else if (intLog == StringPool.GetString(1024485))
                resultat = StringPool.GetString(1024580);
            else if (intLog == StringPool.GetString(1024695))
                resultat = StringPool.GetString(1024768);
            else if (intLog == StringPool.GetString(1024837))
                resultat = StringPool.GetString(1024924);
            else if (intLog == StringPool.GetString(1025084))
                resultat = StringPool.GetString(1025161);
            else if (intLog == StringPool.GetString(1025258))
                resultat = StringPool.GetString(1025351);
            else if (intLog == StringPool.GetString(1025414))
                resultat = StringPool.GetString(1025537);
            else if (intLog == StringPool.GetString(1025679))
                resultat = StringPool.GetString(1025770);
            else if (intLog == StringPool.GetString(1026309))
                resultat = StringPool.GetString(1026414);
            else if (intLog == StringPool.GetString(1026503))
                resultat = StringPool.GetString(1026592);
            else if (intLog == StringPool.GetString(1026711))
                resultat = StringPool.GetString(1026810);
            else if (intLog == StringPool.GetString(1026933))
                resultat = StringPool.GetString(1027020);
            else if (intLog == StringPool.GetString(1027156))
                resultat = StringPool.GetString(1027263);
            else if (intLog == StringPool.GetString(1027393))
                resultat = StringPool.GetString(1027474);
            else if (intLog == StringPool.GetString(1027678))
                resultat = StringPool.GetString(1023965);
            else if (intLog == StringPool.GetString(1027745))
                resultat = StringPool.GetString(1027820);
            else if (intLog == StringPool.GetString(1027911))
                resultat = StringPool.GetString(1027988);
            else if (intLog == StringPool.GetString(1028093))
                resultat = StringPool.GetString(1028178);
            else if (intLog == StringPool.GetString(1028320))
                resultat = StringPool.GetString(1028405);
            else if (intLog == StringPool.GetString(1028619))
                resultat = StringPool.GetString(1028688);
            else if (intLog == StringPool.GetString(1028838))
                resultat = StringPool.GetString(1028919);
            else
                resultat = intLog;

            return resultat;
        }

        /// <summary>
        /// Shorthand for the full overload with no attached files, as a first attempt.
        /// </summary>
        private static string CallService(string command)
        {
            return CallService(command, null, false);
        }

        /// <summary>
        /// Same as the full overload on a first attempt; Upload uses it to pass the files of a
        /// batch.
        /// </summary>
        private static string CallService(string command, List<string> files)
        {
            return CallService(command, files, false);
        }

        /// <summary>
        /// Runs one command script through the wrapper and returns the reply text, or shows a
        /// message and returns null. The script is written to a temporary file, and the wrapper is
        /// given its path and any extra files. The reply is read from the file the wrapper names,
        /// then checked for four required fields and a success status.
        /// </summary>
        private static string CallService(string command, List<string> files, bool isRetry)
        {
            // A fixed placeholder is replaced by a fresh GUID between two fixed strings, so each
            // script differs. On a retry, the command already carries the earlier replacement.
            command = command.Replace(StringPool.GetString(1029087), StringPool.GetString(1029160) + Api.GetGuid() + StringPool.GetString(1029195));
            // The message title is the text between a fixed prefix and a separator, with its first
            // letter upper-cased. A title of one character or none is left unchanged.
            string title = Api.StrExtract(command, StringPool.GetString(1029232), StringPool.GetString(5243));
            if (title.Length > 1)
                title = title.Substring(0, 1).ToUpper() + title.Substring(1);

            // The script goes to a temporary file. If that file was not written, the call ends
            // before touching the session.
            string scriptFile = Api.TmpFilename();
            Api.StrToFile(command, scriptFile);
            if (!File.Exists(scriptFile))
            {
                Dialogs.Stop(title + StringPool.GetString(5496) + string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(10958), StringPool.GetString(11033), StringPool.GetString(11116)), scriptFile));
                return null;
            }

            string step = null;
            string resultFile = null;
            try
            {
                step = StringPool.GetString(998659);
                // Call order matters: first the script path, then each extra file numbered from 1,
                // then GetIndex, and finally GetDescription, which returns the path of the reply
                // file.
                _wrapper.FindIndex(_hSession, scriptFile);
                if (files != null)
                {
                    int fileNumber = 1;
                    foreach (string oneFile in files)
                    {
                        step = StringPool.GetString(1029241) + fileNumber.ToString();
                        _wrapper.InvokeWithText(_hSession, oneFile);
                        fileNumber++;
                    }
                }
                step = StringPool.GetString(998407);
                _wrapper.GetIndex(_hSession);
                step = StringPool.GetString(998620);
                resultFile = _wrapper.GetDescription(_hSession);
            }
            catch (Exception ex)
            {
                // The script is removed before the error is reported; a failed delete is ignored.
                try
                {
                    File.Delete(scriptFile);
                }
                catch
                {
                }
                string msg = _wrapper.GetTitle(_hSession);
                int code = _wrapper.GetCount(_hSession);
                // GetTitle and GetCount are read after the failure to describe it. A zero code
                // means the wrapper set no code, and the .NET exception is shown instead.
                if (code != 0)
                {
                    // For code -1018 on a first attempt, the session is rebuilt with force, which
                    // skips the probe and asks to start a new session. The call is then made once
                    // more with isRetry true, so this recursion happens at most once.
                    if (!isRetry && code == -1018 && CheckSession(false, true))
                        return CallService(command, files, true);
                    Dialogs.Stop(title + StringPool.GetString(5496) + step + StringPool.GetString(5496) + msg + StringPool.GetString(5503) + ConvertErrorCodeToLabel(code));
                }
                else
                    Dialogs.Stop(title + StringPool.GetString(5496) + step + StringPool.GetString(5496) + ex.GetType().ToString() + StringPool.GetString(5496) + ex.Message);
                return null;
            }

            // The script file is removed on success too. Deletion errors are ignored here and in
            // the other cleanup blocks.
            try
            {
                File.Delete(scriptFile);
            }
            catch
            {
            }

            // An empty or missing reply path ends the call. A null path is shown as a fixed text
            // in place of the name.
            if (string.IsNullOrEmpty(resultFile) || !File.Exists(resultFile))
            {
                Dialogs.Stop(title + StringPool.GetString(5496) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(5122), StringPool.GetString(5155), StringPool.GetString(5202)) + StringPool.GetString(5243) + (resultFile == null ? StringPool.GetString(940290) : resultFile) + StringPool.GetString(268));
                return null;
            }

            // The reply is read into memory before its file is deleted, so only the string is
            // kept.
            string result = Api.FileToStr(resultFile);
            try
            {
                File.Delete(resultFile);
            }
            catch
            {
            }

            // A fixed string is stripped from the reply, then four elements are read. If any of
            // them is empty after trimming, the reply counts as malformed.
            result = result.Replace(StringPool.GetString(1029272), "");
            string field1 = Api.StrExtract(result, StringPool.GetString(1029291), StringPool.GetString(1029324)).Trim();
            string field2 = Api.StrExtract(result, StringPool.GetString(1029359), StringPool.GetString(1029394)).Trim();
            string status = Api.StrExtract(result, StringPool.GetString(1029431), StringPool.GetString(1029456)).Trim();
            string statusCode = Api.StrExtract(result, StringPool.GetString(1029483), StringPool.GetString(1029514)).Trim();
            if (field1 == "" || field2 == "" || status == "" || statusCode == "")
            {
                Dialogs.Stop(title + StringPool.GetString(5496) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1029547), StringPool.GetString(1029662), StringPool.GetString(1029773)));
                return null;
            }
            // The status must equal one fixed value. Otherwise, the status code is translated by
            // GetIntLogLabel for the message and null is returned.
            if (status != StringPool.GetString(8863))
            {
                Dialogs.Stop(title + StringPool.GetString(5496) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1029866), StringPool.GetString(1029949), StringPool.GetString(1030040)) + StringPool.GetString(5503) + GetIntLogLabel(statusCode));
                return null;
            }
            return result;
        }

        /// <summary>
        /// Opens a session and stores its handle and user number, returning whether a non-zero
        /// handle was obtained. It refuses under a 64-bit process build and fails when the DLL
        /// folder cannot be set.
        /// </summary>
        public static bool BeginSession()
        {
            if (Globals.IsMercator64bits)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Isabel 6 does not support 64 bits Mercator versions at this time.\r\n\r\nPlease use mercator-5000.exe, if available, to transmit or receive banking files.", "Isabel 6 does not support 64 bits Mercator versions at this time.\r\n\r\nPlease use mercator-5000.exe, if available, to transmit or receive banking files.", "Isabel 6 does not support 64 bits Mercator versions at this time.\r\n\r\nPlease use mercator-5000.exe, if available, to transmit or receive banking files."));
                return false;
            }

            // SetDllDirectory runs only until it first succeeds. A failed call leaves _dllLoaded
            // false, so the next BeginSession tries again.
            if (!_dllLoaded)
            {
                if (!SetDllDirectory(_isabelInstallDir))
                {
                    Dialogs.Stop(StringPool.GetString(1030711) + _isabelInstallDir);
                    return false;
                }

                _dllLoaded = true;
            }

            // When hosted in VFP, an overlay form is shown while the wrapper works. It is closed
            // afterwards whether or not an exception occurred.
            OverlayForm frm = null;
            if (Globals.HostedInVfpFlag)
            {
                frm = new OverlayForm();
                frm.Show(Globals.ScreenWindow);
            }
            try
            {
                // The wrapper is reused across sessions until EndSession disposes it.
                if (_wrapper == null)
                    _wrapper = new PluginProxy();
                // GetName is called only for a non-zero handle. An exception from either call is
                // shown, and _hSession keeps whatever value it held at that point.
                _hSession = _wrapper.GetHandle();
                if (_hSession != IntPtr.Zero)
                    _userNumber = _wrapper.GetName(_hSession);
            }
            catch (Exception ex)
            {
                Dialogs.Stop(StringPool.GetString(1030760) + ex.Message +
                    (ex.InnerException != null ? StringPool.GetString(5503) + ex.InnerException.Message : ""));
            }
            if (frm != null)
            {
                frm.Close();
                frm.Dispose();
            }
            return _hSession != IntPtr.Zero;
        }

        /// <summary>
        /// Releases the session and then disposes the wrapper, even when no session was open. With
        /// silent true, a failing release shows nothing.
        /// </summary>
        public static void EndSession(bool silent)
        {
            if (_hSession != IntPtr.Zero && _wrapper != null)
            {
                try
                {
                    _wrapper.Release(_hSession);
                    // Reset only after Release succeeds. The catch resets it too, after the error
                    // has been read using the still-set handle.
                    _hSession = IntPtr.Zero;
                }
                catch (Exception ex)
                {
                    if (!silent)
                    {
                        string msg = _wrapper.GetTitle(_hSession);
                        int code = _wrapper.GetCount(_hSession);
                        if (code != 0)
                            Dialogs.Stop(StringPool.GetString(1030789) + msg + StringPool.GetString(5503) + ConvertErrorCodeToLabel(code));
                        else
                            Dialogs.Stop(StringPool.GetString(1030789) + ex.GetType().ToString() + StringPool.GetString(5496) + ex.Message);
                    }
                    _hSession = IntPtr.Zero;
                }
            }
            // Disposing and clearing the wrapper means the next BeginSession builds a new
            // PluginProxy.
            if (_wrapper != null)
            {
                _wrapper.Dispose();
                _wrapper = null;
            }
        }

        /// <summary>
        /// Non-forcing form used by most callers.
        /// </summary>
        public static bool CheckSession(bool silent)
        {
            return CheckSession(silent, false);
        }

        /// <summary>
        /// Returns true when a session is already usable. With force false, a non-zero handle is
        /// probed with GetName, and an exception marks it dead, clearing the handle and user
        /// number. With force true, the handle is not probed and a new session is requested. When
        /// one is needed, silent returns false at once; otherwise the user is asked and
        /// BeginSession decides.
        /// </summary>
        public static bool CheckSession(bool silent, bool force)
        {
            bool needBegin = true;
            if (_hSession != IntPtr.Zero)
            {
                if (!force)
                {
                    needBegin = false;
                    try
                    {
                        string name = _wrapper.GetName(_hSession);
                    }
                    catch
                    {
                        needBegin = true;
                        _hSession = IntPtr.Zero;
                        _userNumber = "";
                    }
                }
            }
            if (!needBegin)
                return true;
            if (silent)
                return false;
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "No active IsaGo session available.\r\n\r\nTo answer your request, Mercator needs to use IsaGo.\r\n\r\nWould you like Mercator to start a new session using IsaGo ?",
                    "", "No active IsaGo session available.\r\n\r\nTo answer your request, Mercator needs to use IsaGo.\r\n\r\nWould you like Mercator to start a new session using IsaGo ?")))
                return false;
            return BeginSession();
        }

        /// <summary>
        /// Collects payment files to send from the folders listed by a query. In each existing
        /// folder, files matching a pattern are kept when their content contains either of two
        /// markers and a non-empty identifier. Kept files are typed XMLCT when the first marker is
        /// present and XMLDD otherwise, then passed to Upload(list).
        /// </summary>
        public static void Upload()
        {
            string sql = StringPool.GetString(1031296);
            DataSet ds = Api.Zselect(Globals.RepDataValue, sql);
            if (ds == null)
                return;
            List<XmlFileDescriptor> filesToUpload = new List<XmlFileDescriptor>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string path = row[StringPool.GetString(1031704)].ToString().TrimEnd();
                // A folder that does not exist is skipped without a message.
                if (Directory.Exists(path))
                {
                    string[] listOfFiles = Api.GetFiles(path, StringPool.GetString(17209));
                    foreach (string oneFile in listOfFiles)
                    {
                        string contents = Api.FileToStr(oneFile);
                        // A file is skipped only when it contains neither marker.
                        if (!contents.Contains(StringPool.GetString(1031719)))
                            if (!contents.Contains(StringPool.GetString(1031754)))
                                continue;
                        // The identifier between two fixed strings is required; a file without it
                        // is skipped.
                        string pmtInfId = Api.StrExtract(contents, StringPool.GetString(1031789), StringPool.GetString(1031802));
                        if (pmtInfId == "")
                            continue;
                        filesToUpload.Add(new XmlFileDescriptor(oneFile, pmtInfId, contents.Contains(StringPool.GetString(1031719)) ? XmlFileDescriptor.XmlFileFormat.XMLCT : XmlFileDescriptor.XmlFileFormat.XMLDD));
                    }
                }
            }

            // Reported here so the overload is not entered with an empty list.
            if (filesToUpload.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "There's nothing to upload to the bank.", "There's nothing to upload to the bank.", "Il n'y a rien à charger à la banque."));
                return;
            }
            Upload(filesToUpload);
        }

        /// <summary>
        /// Sends the given files to the bank in batches of up to 20. Each file is checked against
        /// the upload history, the bank's account list and the contract list, and the user then
        /// confirms a selection. Successful batches are recorded in the history table by bulk copy,
        /// and their files are renamed.
        /// </summary>
        public static void Upload(List<XmlFileDescriptor> filesToUpload)
        {
            // Order of checks: database script, session, account and contract tables, then the
            // user check. Any failure ends the upload.
            if (!PrepareDatabase())
                return;
            if (!CheckSession(false))
                return;

            DataTable dtAccounts = GetAccounts(false);
            if (dtAccounts == null)
                return;
            DataTable dtContracts = GetContractInfo(false);
            if (dtContracts == null)
                return;

            if (!CheckAllowedUser())
                return;

            StringBuilder sbMessages = new StringBuilder();
            List<XmlFileDescriptor> wrongFilesIgnored = new List<XmlFileDescriptor>();
            foreach (XmlFileDescriptor oneFile in filesToUpload)
            {
                string cartouche = Api.JustStem(oneFile.FilePath);
                // A file whose stem is already in the history table is reported and marked
                // ignored, but it still goes through the account checks below.
                if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(1031940), StringPool.GetString(69911), cartouche, StringPool.GetString(69911)).TrimEnd() != "")
                {
                    string msg = string.Format(_Divers.Iif_langue(Globals.Langue, "{0} is already in ISIS folder", "{0} is already in ISIS folder", "{0} est dans le dossier ISIS"), cartouche);
                    // A message is added only if the builder does not already contain it, so
                    // several files with the same problem produce one line.
                    if (!sbMessages.ToString().Contains(msg))
                        sbMessages.AppendLine(msg);
                    wrongFilesIgnored.Add(oneFile);
                }

                // Same lookups as in Download: the file's account must be in the bank list, and
                // the account's dcName value must have a contract row.
                DataRow[] rows = dtAccounts.Select(string.Format(StringPool.GetString(1006637), oneFile.AccountCode));
                if (rows.Length == 0)
                {
                    string msg = oneFile.AccountCode + StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue, "This account is unknown by the bank", "This account is unknown by the bank", "Ce compte est inconnu à la banque");
                    if (!sbMessages.ToString().Contains(msg))
                        sbMessages.AppendLine(msg);
                    wrongFilesIgnored.Add(oneFile);
                    continue;
                }

                DataRow[] rows2 = dtContracts.Select(string.Format(StringPool.GetString(1006658), rows[0][StringPool.GetString(1000495)]));
                if (rows2.Length == 0)
                {
                    string msg = rows[0][StringPool.GetString(1000495)].ToString() + StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue, "This contract number is not fitted with necessary information", "This contract number is not fitted with necessary information", "Le numéro de contrat indiqué n'est pas doté des informations nécessaires");
                    if (!sbMessages.ToString().Contains(msg))
                        sbMessages.AppendLine(msg);
                    wrongFilesIgnored.Add(oneFile);
                    continue;
                }
                else
                {
                    // Journal takes the account's dcName value and Period takes the contract
                    // value; both are written into the file's block of the batch.
                    oneFile.Journal = rows[0][StringPool.GetString(1000495)].ToString();
                    oneFile.Period = rows2[0][StringPool.GetString(1002334)].ToString();
                }
            }

            // When any message was collected, the user sees all of them and chooses whether to
            // send the rest. Declining ends the upload, and accepting removes the ignored files
            // from the list.
            if (sbMessages.Length != 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Isabel 6 + Mercator / Fmessages", "Isabel 6 + Mercator / Fmessages", "Isabel 6 + Mercator / Fmessages") + StringPool.GetString(1835) + sbMessages.ToString());
                // The question ends with the number of ignored entries placed between two fixed
                // strings.
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Do you wish to upload onto the bank all the other files ?", "Do you wish to upload onto the bank all the other files ?", "Voulez-vous envoyer à la banque tous les autres fichiers ?") + StringPool.GetString(16805) + wrongFilesIgnored.Count.ToString() + StringPool.GetString(16911)))
                    return;

                foreach (XmlFileDescriptor oneFile in wrongFilesIgnored)
                    filesToUpload.Remove(oneFile);
            }

            if (filesToUpload.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "There's nothing to upload to the bank.", "There's nothing to upload to the bank.", "Il n'y a rien à charger à la banque."));
                return;
            }

            string nonConsumedIban = "";
            bool showInExternal = false;
            // The dialog returns two choices used for every batch. The text of emailTextBox is
            // written into each script header, and copyCheckBox is written into each file block.
            using (XmlFileSelectionDialog frm = new XmlFileSelectionDialog(filesToUpload))
            {
                frm.ShowDialog(Globals.ScreenWindow);
                if (frm.DialogResult != DialogResult.OK)
                    return;
                nonConsumedIban = frm.emailTextBox.Text;
                showInExternal = frm.copyCheckBox.Checked;
            }

            // Files that are not active after the dialog are dropped before batching. They are
            // collected first and removed afterwards, because a List cannot be changed while a
            // foreach runs over it.
            List<XmlFileDescriptor> filesWithMaxLimitWarning = new List<XmlFileDescriptor>();

            foreach (XmlFileDescriptor oneFile in filesToUpload)
            {
                if (!oneFile.IsActive)
                    filesWithMaxLimitWarning.Add(oneFile);
            }

            foreach (XmlFileDescriptor oneFile in filesWithMaxLimitWarning)
            {
                filesToUpload.Remove(oneFile);
            }

            // Upload history rows: the file stem plus a value of at most 20 characters taken from
            // the reply, bulk-copied after all batches have run.
            DataTable dtContent = new DataTable();
            dtContent.Columns.Add(StringPool.GetString(69911), typeof(string));
            DataColumn colFullPath = dtContent.Columns.Add(StringPool.GetString(1033276), typeof(string));
            // Each pass takes up to 20 files not yet exported. For 45 files the passes hold 20, 20
            // and 5, and HasPendingFiles then ends the loop.
            while (HasPendingFiles(filesToUpload))
            {
                int fileCounter = 0;
                StringBuilder batch = new StringBuilder();
                batch.AppendLine(StringPool.GetString(1009494));
                batch.AppendLine(StringPool.GetString(1033293));
                batch.AppendLine(StringPool.GetString(1033332));
                batch.AppendLine(StringPool.GetString(1009735));
                batch.AppendLine(StringPool.GetString(1009840));
                batch.AppendLine(StringPool.GetString(1033427));
                batch.AppendLine(StringPool.GetString(1010109));
                batch.AppendFormat(StringPool.GetString(1010186), CompanyCode);
                batch.AppendLine(StringPool.GetString(1010269));
                batch.AppendFormat(StringPool.GetString(1033573), nonConsumedIban);

                // One header line is chosen by Globals.Langue, with a default line for any other
                // language.
                if (Globals.Langue == ApiLangues.F)
                    batch.AppendLine(StringPool.GetString(1033664));
                else if (Globals.Langue == ApiLangues.D)
                    batch.AppendLine(StringPool.GetString(1033717));
                else if (Globals.Langue == ApiLangues.N)
                    batch.AppendLine(StringPool.GetString(1033770));
                else
                    batch.AppendLine(StringPool.GetString(1033823));

                List<string> _names = new List<string>();
                foreach (XmlFileDescriptor oneFile in filesToUpload)
                {
                    if (!oneFile.IsExported)
                    {
                        fileCounter++;
                        // The flag is set before the call, so a batch that CallService rejects is
                        // never sent again; its files are only left out of the history table.
                        oneFile.IsExported = true;

                        batch.AppendLine(StringPool.GetString(1033876));
                        batch.AppendFormat(StringPool.GetString(1033907), oneFile.Period);
                        batch.AppendFormat(StringPool.GetString(1034002), oneFile.Journal);
                        batch.AppendLine(StringPool.GetString(1034113));
                        batch.AppendFormat(StringPool.GetString(1034162), oneFile.FilePath);
                        batch.AppendFormat(StringPool.GetString(1034261), oneFile.Format);
                        batch.AppendFormat(StringPool.GetString(1034348), Api.JustStem(oneFile.FilePath));
                        batch.AppendLine(StringPool.GetString(1034431));
                        batch.AppendFormat(StringPool.GetString(1034500), showInExternal);
                        batch.AppendLine(StringPool.GetString(1034619));
                        batch.AppendLine(StringPool.GetString(1034670));
                        _names.Add(oneFile.FilePath);
                        if (fileCounter == 20)
                            break;
                    }
                }

                batch.AppendLine(StringPool.GetString(1034703));

                // The file paths are passed as extra files, so CallService hands each one to the
                // wrapper after the script.
                string batchResult = CallService(batch.ToString(), _names);

                if (batchResult != null)
                {
                    int fileCount = 1;
                    foreach (string oneName in _names)
                    {
                        // Names and extracted values pair by position: the n-th file gets the n-th
                        // occurrence in the reply, cut to 20 characters.
                        dtContent.Rows.Add(new string[] { 
                            Api.JustStem(oneName), 
                            Api.Left(Api.StrExtract(batchResult, StringPool.GetString(1034744), StringPool.GetString(1034775), fileCount), 20)});
                        fileCount++;
                        try
                        {
                            // Each sent file is renamed with a new extension through Api.ForceExt.
                            // A failed rename is ignored and leaves the file as it was.
                            File.Move(oneName, Api.ForceExt(oneName, StringPool.GetString(118072)));
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // The bulk copy goes into the same table the already-sent check reads, using three
            // times the usual command timeout. Errors are shown but do not stop the final message.
            if (dtContent.Rows.Count > 0)
            {
                using (MercatorSqlConnection c = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    if (c.Connection != null)
                    {
                        using (SqlBulkCopy sqlBulkCopy = new SqlBulkCopy(c.Connection))
                        {
                            sqlBulkCopy.DestinationTableName = StringPool.GetString(1031940);
                            sqlBulkCopy.BulkCopyTimeout = Globals.TimeOutSqlCommands * 3;
                            try
                            {
                                // CreateDataReader streams the two columns in order, so they map
                                // to the destination columns by position.
                                sqlBulkCopy.WriteToServer(dtContent.CreateDataReader());
                            }
                            catch (SqlException ex)
                            {
                                Dialogs.Stop(StringPool.GetString(537624) + ex.Message + (ex.InnerException != null ? StringPool.GetString(5503) + ex.InnerException.Message : ""));
                            }
                            catch (Exception ex)
                            {
                                Dialogs.Stop(StringPool.GetString(537679) + ex.Message + (ex.InnerException != null ? StringPool.GetString(5503) + ex.InnerException.Message : ""));
                            }
                        }
                    }
                }
            }

            // The count shown is the number of history rows, one per file sent in a successful
            // batch.
            if (dtContent.Rows.Count > 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "The following batch(es) have been successfully uploaded onto the bank",
                    "The following batch(es) have been successfully uploaded onto the bank",
                    "Le(s) lot(s) suivant(s) ont bien été chargés à la banque") + dtContent.Rows.Count.ToString());
            }
            else
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "There's nothing to upload to the bank.",
                    "There's nothing to upload to the bank.",
                    "Il n'y a pas de fichier à envoyer à la banque."));
            }
        }

        /// <summary>
        /// True while any file still has IsExported false. An empty list gives false, so the batch
        /// loop in Upload does not run.
        /// </summary>
        private static bool HasPendingFiles(List<XmlFileDescriptor> filesToUpload)
        {
            foreach (XmlFileDescriptor oneFile in filesToUpload)
            {
                if (!oneFile.IsExported)
                    return true;
            }
            return false;
        }
    }
}

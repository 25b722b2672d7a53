/*
 * Opens an existing commercial document into a TransferEngine, or starts a new one through
 * InitNew. OpenDocument runs a chain of guards that stop the engine with a message and return it.
 * It then sends one multi-statement SQL batch, stores the named result tables in DocumentData,
 * derives header fields from the lines, and may take a database lock before ReloadLines.
 * InitializeRows snapshots the header row into BoundRows and the lines into AuxiliaryTable, with
 * OnListChanged trimming a column from each added row's table. OpenDocument always returns an
 * engine, and failure shows through its stopped state or lastError.
 */
using MercatorApi;
using MercatorController;
using MercatorTunnel;
using RennoRio;
using RennoRio.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Engine.Gescom
{
    public partial class TransferEngine : IEngineGescom, IEngine, IDisposable
    {
        /// <summary>
        /// The type must lie in 0..4. The where and rowid arguments only become SQL parameters.
        /// When fromBonCommande is true, no lock is attempted. Every exit path returns the engine
        /// instead of null, so callers must check its state.
        /// </summary>
        internal static TransferEngine OpenDocument(int type, string where, long rowid, bool fromBonCommande, TransferEngine.ContextEnum context)
        {
            TransferEngine transferEngine = new TransferEngine(false, context);
            // ExtraData and both of its labels are required before anything else, because
            // ExtraData.FieldListLignes is read later when the query is adjusted.
            if (transferEngine.ExtraData == null || transferEngine.ExtraData.firstLabel == null || transferEngine.ExtraData.secondLabel == null)
            {
                transferEngine.StopWithMessage(Resources2.StringTable.GetString(308665));
                return transferEngine;
            }
            // Example: type 5 or -1 stops here, before any database access.
            if (type < 0 || type > 4)
            {
                transferEngine.StopWithMessage(Resources2.StringTable.GetString(33551));
                return transferEngine;
            }
            // Either flag blocks access: a general one, or one whose key is a base key with the
            // type number appended (type 2 reads base key + "2").
            if (Convert.ToBoolean(Globals.CurrentUser[Resources2.StringTable.GetString(308764)]) || Convert.ToBoolean(Globals.CurrentUser[Resources2.StringTable.GetString(308781) + type.ToString()]))
            {
                transferEngine.StopWithMessage(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(180456), Resources2.StringTable.GetString(180543), Resources2.StringTable.GetString(180650)));
                return transferEngine;
            }
            if (Globals.NomSiteValue == Resources2.StringTable.GetString(23992))
            {
                transferEngine.StopWithMessage(Resources2.StringTable.GetString(308796));
                return transferEngine;
            }
            // Each AppendLine adds one statement of the batch. The order matters, because the
            // result tables are later addressed by index 0 to 4.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(Resources2.StringTable.GetString(34756) + Globals.EngineDiverseInstance.FieldsListPiedsForSelectRtrim + Resources2.StringTable.GetString(308895));
            stringBuilder.AppendLine(Resources2.StringTable.GetString(34756) + Globals.EngineDiverseInstance.FieldsListLignesForSelectRtrim + Resources2.StringTable.GetString(309157));
            // The option chooses which closing fragment follows the helper value in the third
            // statement.
            if (!Globals.OptionsValue.Contains(Resources2.StringTable.GetString(3193)))
            {
                stringBuilder.AppendLine(Resources2.StringTable.GetString(34756) + Globals.HelperInstance[Resources2.StringTable.GetString(26678)] + Resources2.StringTable.GetString(309695));
            }
            else
            {
                stringBuilder.AppendLine(Resources2.StringTable.GetString(34756) + Globals.HelperInstance[Resources2.StringTable.GetString(26678)] + Resources2.StringTable.GetString(310699));
            }
            // When the user's value under this key is empty, nothing is inserted. Otherwise the
            // value goes through UnquoteSql and is formatted into the statement.
            stringBuilder.AppendLine(Resources2.StringTable.GetString(284149) + ((Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString() == "") ? "" : string.Format(Resources2.StringTable.GetString(284232), MercatorApi.Api.UnquoteSql(Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString()))) + Resources2.StringTable.GetString(284293));
            if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(3193)))
            {
                stringBuilder.AppendLine(Resources2.StringTable.GetString(178320));
            }
            else
            {
                stringBuilder.AppendLine(Resources2.StringTable.GetString(178381));
            }
            // Replace acts on the whole batch text. If both option blocks apply, this one runs
            // first, so the second block only changes text that still matches its search strings.
            if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(58306)) && transferEngine.ExtraData.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(58315)))
            {
                stringBuilder.Replace(Resources2.StringTable.GetString(178444), Resources2.StringTable.GetString(284328));
                stringBuilder.Replace(Resources2.StringTable.GetString(284453), Resources2.StringTable.GetString(284498));
            }
            if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(58649)) && transferEngine.ExtraData.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(58658)))
            {
                stringBuilder.Replace(Resources2.StringTable.GetString(178444), Resources2.StringTable.GetString(178831));
                stringBuilder.Replace(Resources2.StringTable.GetString(284453), Resources2.StringTable.GetString(284660));
            }
            // type, where (typed as Char) and rowid are bound as named parameters rather than
            // concatenated into the SQL.
            DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, stringBuilder.ToString(), new MercatorApi.MercatorSqlParam(Resources2.StringTable.GetString(1439), type), new MercatorApi.MercatorSqlParam(Resources2.StringTable.GetString(285092), where, SqlDbType.Char), new MercatorApi.MercatorSqlParam(Resources2.StringTable.GetString(58963), rowid));
            // A null result means the query failed. Only lastError is recorded here, and no stop
            // message is shown.
            if (dataSet == null)
            {
                transferEngine.lastError = MercatorApi.Api.GetLastError();
                return transferEngine;
            }
            // An empty second result set means the document was not found.
            if (dataSet.Tables[1].Rows.Count == 0)
            {
                transferEngine.StopWithMessage(MercatorApi.Api.Iif_langue(Globals.Langue, 10));
                return transferEngine;
            }
            MercatorApi.Api.TrimEndDataSet(dataSet);
            // Naming the tables lets the rest of the method look them up by name instead of by
            // position.
            dataSet.Tables[0].TableName = Resources2.StringTable.GetString(267708);
            dataSet.Tables[1].TableName = Resources2.StringTable.GetString(267723);
            dataSet.Tables[2].TableName = Resources2.StringTable.GetString(26678);
            dataSet.Tables[3].TableName = Resources2.StringTable.GetString(142680);
            // The fifth result is dropped when it carries this column. Otherwise it is kept under
            // its own name.
            if (dataSet.Tables[4].Columns.Contains(Resources2.StringTable.GetString(180192)))
            {
                dataSet.Tables.RemoveAt(4);
            }
            else
            {
                dataSet.Tables[4].TableName = Resources2.StringTable.GetString(150100);
            }
            transferEngine.DocumentData = dataSet;
            // The third statement's result must contain rows. The stop message includes the
            // requested type number.
            if (dataSet.Tables[Resources2.StringTable.GetString(26678)].Rows.Count == 0)
            {
                transferEngine.StopWithMessage(Resources2.StringTable.GetString(58976) + type + Resources2.StringTable.GetString(17223));
                return transferEngine;
            }
            // The document needs a minimum user level. Example: a user value of 3 against a
            // required 5 stops, while 5 against 5 passes.
            if (Convert.ToInt32(Globals.CurrentUser[Resources2.StringTable.GetString(60823)]) < Convert.ToInt32(transferEngine.SEQUENC[Resources2.StringTable.GetString(60823)]))
            {
                transferEngine.StopWithMessage(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(180456), Resources2.StringTable.GetString(180543), Resources2.StringTable.GetString(180650)));
                return transferEngine;
            }
            transferEngine.DocumentData = dataSet;
            DataRow dataRow;
            // When no header row was returned, one is built from the first line row: its content
            // is reset, the line row is merged in, and the owner column is computed with xUser
            // from another column. An existing header supplies documentOwner instead.
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                dataRow = dataSet.Tables[0].NewRow();
                MercatorApi.Api.DataRowResetContent(dataRow);
                MercatorApi.Api.DataRowMerge(dataRow, dataSet.Tables[1].Rows[0]);
                dataRow[Resources2.StringTable.GetString(60267)] = xFunctions.xUser(dataRow[Resources2.StringTable.GetString(70291)].ToString());
                dataSet.Tables[0].Rows.Add(dataRow);
            }
            else
            {
                transferEngine.documentOwner = transferEngine.PIEDS_D[Resources2.StringTable.GetString(60267)].ToString();
            }
            // Each view filters and sorts the lines, and ToTable(true, ...) keeps the distinct
            // values of a single column.
            DataTable dataTable = new DataView(transferEngine.LIGNES_D, Resources2.StringTable.GetString(311773), Resources2.StringTable.GetString(1909), DataViewRowState.CurrentRows).ToTable(true, new string[]
            {
                Resources2.StringTable.GetString(1909)
            });
            DataTable dataTable2 = dataTable;
            DataTable dataTable3 = new DataView(transferEngine.LIGNES_D, Resources2.StringTable.GetString(311790), Resources2.StringTable.GetString(1928), DataViewRowState.CurrentRows).ToTable(true, new string[]
            {
                Resources2.StringTable.GetString(1928)
            });
            DataTable dataTable4 = dataTable3;
            // The distinct values collapse into one header field. With none it is empty, with
            // exactly one it takes that value, and with several it takes a fixed marker. Example:
            // A, A gives A, while A, B gives the marker.
            if (dataTable2.Rows.Count == 0)
            {
                transferEngine.PIEDS_D[Resources2.StringTable.GetString(1909)] = "";
            }
            else if (dataTable2.Rows.Count > 1)
            {
                transferEngine.PIEDS_D[Resources2.StringTable.GetString(1909)] = Resources2.StringTable.GetString(1947);
            }
            else
            {
                transferEngine.PIEDS_D[Resources2.StringTable.GetString(1909)] = dataTable2.Rows[0][Resources2.StringTable.GetString(1909)];
            }
            if (dataTable4.Rows.Count == 0)
            {
                transferEngine.PIEDS_D[Resources2.StringTable.GetString(1928)] = "";
            }
            else if (dataTable4.Rows.Count > 1)
            {
                transferEngine.PIEDS_D[Resources2.StringTable.GetString(1928)] = Resources2.StringTable.GetString(1947);
            }
            else
            {
                transferEngine.PIEDS_D[Resources2.StringTable.GetString(1928)] = dataTable4.Rows[0][Resources2.StringTable.GetString(1928)];
            }
            // The owner column has served its purpose and is removed, so the header copy made in
            // InitializeRows does not carry it.
            transferEngine.PIEDS_D.Table.Columns.Remove(Resources2.StringTable.GetString(60267));
            // Users with a non-empty restriction value may open only documents whose lines all
            // pass HasUnlistedLine's test.
            if (Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString() != "" && transferEngine.HasUnlistedLine())
            {
                transferEngine.StopWithMessage(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(285145), Resources2.StringTable.GetString(285260), Resources2.StringTable.GetString(285396)));
                return transferEngine;
            }
            // Rows matching the second filter are removed only when the first distinct set is
            // non-empty. Select returns an array, so removing rows inside the loop does not
            // disturb the iteration.
            if (dataTable2.Rows.Count > 0)
            {
                foreach (DataRow dataRow2 in transferEngine.LIGNES_D.Select(Resources2.StringTable.GetString(311790)))
                {
                    transferEngine.LIGNES_D.Rows.Remove(dataRow2);
                }
            }
            // Every remaining line gets one column overwritten with the value of another.
            foreach (object obj in transferEngine.LIGNES_D.Rows)
            {
                DataRow dataRow3 = (DataRow)obj;
                dataRow3[Resources2.StringTable.GetString(539)] = dataRow3[Resources2.StringTable.GetString(140145)];
            }
            // A non-empty header field holds XML. Its parsed rows are appended to the lines table.
            // The field is cleared even when parsing returns null.
            if (dataSet.Tables[Resources2.StringTable.GetString(267708)].Rows[0][Resources2.StringTable.GetString(285517)].ToString() != "")
            {
                DataSet dataSet2 = MercatorApi.Api.DataSetFromXmlString(dataSet.Tables[Resources2.StringTable.GetString(267708)].Rows[0][Resources2.StringTable.GetString(285517)].ToString());
                dataSet.Tables[Resources2.StringTable.GetString(267708)].Rows[0][Resources2.StringTable.GetString(285517)] = "";
                if (dataSet2 != null)
                {
                    // This records whether the lines table was empty before appending, so sorting
                    // runs only when parsed rows are mixed with existing lines.
                    bool flag = dataSet.Tables[Resources2.StringTable.GetString(267723)].Rows.Count == 0;
                    foreach (object obj2 in dataSet2.Tables[0].Rows)
                    {
                        DataRow dataRow4 = (DataRow)obj2;
                        DataRow dataRow5 = dataSet.Tables[Resources2.StringTable.GetString(267723)].NewRow();
                        MercatorApi.Api.DataRowResetContent(dataRow5);
                        MercatorApi.Api.DataRowMerge(dataRow5, dataRow4);
                        dataSet.Tables[Resources2.StringTable.GetString(267723)].Rows.Add(dataRow5);
                    }
                    if (!flag)
                    {
                        MercatorApi.Api.DataTableSort(dataSet.Tables[Resources2.StringTable.GetString(267723)], Resources2.StringTable.GetString(102271));
                    }
                }
            }
            // The snapshot is taken only after every adjustment above, so BoundRows and
            // AuxiliaryTable see the final header and lines.
            InitializeRows(transferEngine, dataSet.Tables[0], dataSet.Tables[1]);
            // flag2 decides whether to lock. It is cleared when the document comes from a bon de
            // commande, when the user flag is set, or when the user level is below a second
            // SEQUENC threshold.
            bool flag2 = !fromBonCommande;
            if (flag2 && (Convert.ToBoolean(Globals.CurrentUser[Resources2.StringTable.GetString(311807)]) || Convert.ToInt32(Globals.CurrentUser[Resources2.StringTable.GetString(60823)]) < Convert.ToInt32(transferEngine.SEQUENC[Resources2.StringTable.GetString(60836)])))
            {
                flag2 = false;
            }
            if (flag2)
            {
                // The database name is concatenated into the format string, while the lock
                // identity and the session id are passed as parameters.
                string sql_txt = string.Format(Resources2.StringTable.GetString(285986), Globals.DatabaseNameValue + Resources2.StringTable.GetString(26478));
                SqlCommand sqlCommand = new SqlCommand(sql_txt);
                try
                {
                    sqlCommand.Parameters.AddWithValue(Resources2.StringTable.GetString(26489), transferEngine.DocLockIdent).SqlDbType = SqlDbType.Char;
                    sqlCommand.Parameters.AddWithValue(Resources2.StringTable.GetString(26502), Globals.SpIdValue);
                    // IsWeb is forced true only around SqlExec, and its previous value is then put
                    // back.
                    bool isWeb = MercatorApi.Api.IsWeb;
                    MercatorApi.Api.IsWeb = true;
                    // A failed lock leaves flag2 false. An error text containing a specific
                    // fragment also marks the document as locked by another user.
                    if (!MercatorApi.Api.SqlExec(Globals.RepDataValue, sqlCommand))
                    {
                        flag2 = false;
                        if (MercatorApi.Api.GetLastError().Contains(Resources2.StringTable.GetString(61711)))
                        {
                            transferEngine.isMultiUserLocked = true;
                        }
                    }
                    MercatorApi.Api.IsWeb = isWeb;
                }
                finally
                {
                    if (sqlCommand != null)
                    {
                        ((IDisposable)sqlCommand).Dispose();
                    }
                }
                // This is set whenever the lock branch runs, whatever SqlExec returned. flag2
                // alone carries the outcome into ReloadLines.
                transferEngine.documentLocked = true;
            }
            // ReloadLines is told whether a lock is held.
            transferEngine.ReloadLines(flag2);
            return transferEngine;
        }

        /// <summary>
        /// Each line's column value plus a fixed suffix must appear as a substring of the user's
        /// restriction value. The test is textual containment, not a parsed list. The first failing
        /// line returns true, and a document with no lines returns false.
        /// </summary>
        private bool HasUnlistedLine()
        {
            string txt = Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString();
            foreach (DataRow dataRow in LIGNES_D.Rows)
            {
                if (!txt.Contains(dataRow[Resources2.StringTable.GetString(1892)].ToString() + Resources2.StringTable.GetString(2532)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only additions matter. The added row is taken as the last element, which holds for
        /// BindingList.Add since it appends. If the row's table carries the column, the column is
        /// removed from that whole table.
        /// </summary>
        private static void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                BindingList<DataRow> bindingList = (BindingList<DataRow>)sender;
                if (bindingList[bindingList.Count - 1].Table.Columns.Contains(Resources2.StringTable.GetString(138305)))
                {
                    bindingList[bindingList.Count - 1].Table.Columns.Remove(bindingList[bindingList.Count - 1].Table.Columns[Resources2.StringTable.GetString(138305)]);
                }
            }
        }

        /// <summary>
        /// Each call makes a new list. The handler is attached before Add so that the first added
        /// row is already trimmed. headerTable needs at least one row, or Rows[0] throws. Both
        /// tables are copies, so edits through BoundRows or AuxiliaryTable do not reach
        /// DocumentData.
        /// </summary>
        internal static void InitializeRows(TransferEngine engine, DataTable headerTable, DataTable linesTable)
        {
            engine.BoundRows = new BindingList<DataRow>();
            engine.BoundRows.ListChanged += OnListChanged;
            engine.BoundRows.Add(headerTable.Copy().Rows[0]);
            engine.AuxiliaryTable = linesTable.Copy();
        }

        /// <summary>
        /// A version number below 830, or a missing option, yields a stopped engine in the Other
        /// context. Otherwise construction is delegated to Create.
        /// </summary>
        public static TransferEngine InitNew(int type)
        {
            if (Globals.VersionNumber < 830)
            {
                TransferEngine transferEngine = new TransferEngine(false, TransferEngine.ContextEnum.Other);
                transferEngine.StopWithMessage(Resources2.StringTable.GetString(286065));
                return transferEngine;
            }
            if (!Globals.OptionsValue.Contains(Resources2.StringTable.GetString(171249)))
            {
                TransferEngine transferEngine2 = new TransferEngine(false, TransferEngine.ContextEnum.Other);
                transferEngine2.StopWithMessage(Resources2.StringTable.GetString(171258));
                return transferEngine2;
            }
            return Create(type, TransferEngine.ContextEnum.Other);
        }
    }
}

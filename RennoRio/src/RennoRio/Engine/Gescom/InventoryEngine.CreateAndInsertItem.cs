/*
 * Creates an inventory engine for one of two document types and adds items to its lines. Create
 * runs a chain of checks: configuration labels, the type, three user flags, and the user's level
 * against two thresholds read from the database. On any failure it returns the engine with a
 * message or lastError set instead of throwing. When the checks pass, it loads a four-table
 * DataSet, builds one fresh header row, may ask for a responsible id on desktop, adds
 * option-driven columns to LIGNES_D and ends with Reload. The InsertItem overloads reach
 * TryInsertItem, either with a stock row the caller already holds or after looking the item up by
 * id.
 */
using MercatorApi;
using System;
using System.Data;
using System.Text;

namespace RennoRio.Engine.Gescom
{
    public partial class InventoryEngine : IEngineGescom
    {
        /// <summary>
        /// Always returns an engine, so callers must inspect its message, lastError and
        /// WorkingDataSet. WorkingDataSet is assigned before the later checks, so an engine
        /// rejected at the row-count or level check still carries data, while the responsible-id
        /// failures clear it.
        /// </summary>
        internal static InventoryEngine Create(int type, InventoryEngine.ContextEnum context)
        {
            InventoryEngine engine = new InventoryEngine(true, context);
            // Checked first because DiversData.FieldListPieds is read later to size the
            // responsible-id prompt.
            if (engine.DiversData == null || engine.DiversData.firstLabel == null || engine.DiversData.secondLabel == null)
            {
                engine.SetMessage(Resources2.StringTable.GetString(282610));
                return engine;
            }
            // Only 0 and 1 pass. The type is appended to a user key below and added to 7 for the
            // SQL parameter, so type 0 sends 7 and type 1 sends 8.
            if (type < 0 || type > 1)
            {
                engine.SetMessage(Resources2.StringTable.GetString(33551));
                return engine;
            }
            // Any one of the three user flags blocks creation; the third key is built by appending
            // the type, giving a separate flag per type.
            if (Convert.ToBoolean(Globals.CurrentUser[Resources2.StringTable.GetString(282711)]) || Convert.ToBoolean(
                    Globals.CurrentUser[Resources2.StringTable.GetString(285555)])
                || Convert.ToBoolean(Globals.CurrentUser[Resources2.StringTable.GetString(282728) + type.ToString()])
            )
            {
                engine.SetMessage(Resources2.StringTable.GetString(115934));
                return engine;
            }
            // The query text is assembled in four lines; the fourth adds a formatted fragment only
            // when the user's field is non-empty, and otherwise adds nothing between its fixed
            // parts.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(Resources2.StringTable.GetString(286112));
            sb.AppendLine(Resources2.StringTable.GetString(286193));
            sb.AppendLine(Resources2.StringTable.GetString(34756) + Globals.HelperInstance[Resources2.StringTable.GetString(26678)] + Resources2.StringTable.GetString(286355));
            sb.AppendLine(Resources2.StringTable.GetString(284149) + (Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString() == "" ? "" : String.Format(Resources2.StringTable.GetString(284232), Api.UnquoteSql(Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString()))) + Resources2.StringTable.GetString(284293));
            // The result must hold at least four tables in this order, since they are named by
            // position right after.
            DataSet ds = Api.Zselect(Globals.RepDataValue, sb.ToString(), new MercatorSqlParam(Resources2.StringTable.GetString(1439), 7 + type));
            if (ds == null)
            {
                engine.lastError = Api.GetLastError();
                return engine;
            }
            Api.TrimEndDataSet(ds);
            // Naming the tables lets all later code, including InsertItem's guard, reach them by
            // name instead of index.
            ds.Tables[0].TableName = Resources2.StringTable.GetString(267708);
            ds.Tables[1].TableName = Resources2.StringTable.GetString(267723);
            ds.Tables[2].TableName = Resources2.StringTable.GetString(26678);
            ds.Tables[3].TableName = Resources2.StringTable.GetString(142680);
            engine.WorkingDataSet = ds;
            // No row in this table for the requested type stops creation, with the type number
            // placed inside the message.
            if (ds.Tables[Resources2.StringTable.GetString(26678)].Rows.Count == 0)
            {
                engine.SetMessage(Resources2.StringTable.GetString(58976) + type + Resources2.StringTable.GetString(17223));
                return engine;
            }
            // The user's value must reach both thresholds in the first row; for example, a user
            // value of 3 against thresholds 2 and 5 is rejected because 3 < 5.
            if (Convert.ToInt32(Globals.CurrentUser[Resources2.StringTable.GetString(24437)]) < Convert.ToInt32(
                    ds.Tables[Resources2.StringTable.GetString(26678)].Rows[0][Resources2.StringTable.GetString(24437)])
                || Convert.ToInt32(Globals.CurrentUser[Resources2.StringTable.GetString(24437)]) < Convert.ToInt32(ds.Tables[Resources2.StringTable.GetString(26678)].Rows[0][Resources2.StringTable.GetString(68565)])
            )
            {
                engine.SetMessage(Resources2.StringTable.GetString(59980));
                return engine;
            }
            String idResponsable = "";
            // On the web no prompt is shown and idResponsable stays empty.
            if (!Api.IsWeb)
            {
                if (Convert.ToBoolean(ds.Tables[Resources2.StringTable.GetString(26678)].Rows[0][Resources2.StringTable.GetString(69735)]))
                {
                    // The prompt's maximum length comes from the matching entry of
                    // DiversData.FieldListPieds, so the typed id fits that field.
                    idResponsable = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(69840), Resources2.StringTable.GetString(69863), Resources2.StringTable.GetString(69888)), "", false, engine.DiversData.FieldListPieds[Resources2.StringTable.GetString(69911)].Length, true);
                    // A null answer means the prompt was dismissed; WorkingDataSet is cleared so
                    // the returned engine cannot be used.
                    if (idResponsable == null)
                    {
                        engine.lastError = Resources2.StringTable.GetString(69720);
                        engine.WorkingDataSet = null;
                        return engine;
                    }
                    if (Convert.ToBoolean(ds.Tables[Resources2.StringTable.GetString(26678)].Rows[0][Resources2.StringTable.GetString(69930)]))
                    {
                        // When the lookup for this id returns a non-blank value, the id is refused
                        // with a stop dialog and the engine is made unusable as for a dismissed
                        // prompt.
                        if (MercatorController.xFunctions.xLookUpString(Resources2.StringTable.GetString(267708), Resources2.StringTable.GetString(69911), idResponsable, Resources2.StringTable.GetString(286789), Resources2.StringTable.GetString(286802)).TrimEnd(new char[0]) != "")
                        {
                            string s1 = _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(69951), Resources2.StringTable.GetString(70014), Resources2.StringTable.GetString(70061));
                            Dialogs.Stop(s1);
                            engine.lastError = Resources2.StringTable.GetString(69720);
                            engine.WorkingDataSet = null;
                            return engine;
                        }
                    }
                }
            }
            // Reshapes the first table into the header: one column dropped, one renamed, then a
            // single row added.
            ds.Tables[Resources2.StringTable.GetString(267708)].Columns.Remove(Resources2.StringTable.GetString(285107));
            ds.Tables[Resources2.StringTable.GetString(267708)].Columns[Resources2.StringTable.GetString(285126)].ColumnName = Resources2.StringTable.GetString(138604);
            ds.Tables[Resources2.StringTable.GetString(267708)].Rows.Add(ds.Tables[Resources2.StringTable.GetString(267708)].NewRow());
            // The header row is read back as Rows[0], so this relies on the first table holding no
            // rows before the Add.
            DataRow dr = ds.Tables[Resources2.StringTable.GetString(267708)].Rows[0];
            // Content is reset before the fields are set, so any column not assigned below keeps
            // the reset value.
            Api.DataRowResetContent(dr);
            dr[Resources2.StringTable.GetString(9782)] = type;
            dr[Resources2.StringTable.GetString(281134)] = Resources2.StringTable.GetString(281211);
            dr[Resources2.StringTable.GetString(281121)] = Api.Ident();
            dr[Resources2.StringTable.GetString(70291)] = Globals.UserIdValue;
            // The global default depot is kept only if the fourth table contains it; otherwise the
            // depot field is left blank.
            bool hasDefaultDepot = ds.Tables[Resources2.StringTable.GetString(142680)].Select(String.Format(Resources2.StringTable.GetString(72234), Api.UnquoteSql(Globals.DepotDef))).Length > 0;
            dr[Resources2.StringTable.GetString(1892)] = (hasDefaultDepot ? Globals.DepotDef : "");
            dr[Resources2.StringTable.GetString(30407)] = idResponsable;
            DateTime dateTime;
            // A fixed moment, marked by anything other than DateTime.MinValue, replaces the clock
            // for both date and time. The time is stored as two-digit hour and minute joined by a
            // separator string, so 9:05 gives "09", the separator, then "05".
            if (Globals.MomentFixedValue != DateTime.MinValue)
            {
                dateTime = Globals.MomentFixedValue.Date;
                dr[Resources2.StringTable.GetString(70131)] = "" + Globals.MomentFixedValue.Hour.ToString().PadLeft(2, '0') + Resources2.StringTable.GetString(70254) + Globals.MomentFixedValue.Minute.ToString().PadLeft(2, '0');
            }
            else
            {
                dateTime = DateTime.Today;
                dr[Resources2.StringTable.GetString(70131)] = "" + DateTime.Now.Hour.ToString().PadLeft(2, '0') + Resources2.StringTable.GetString(70254) + DateTime.Now.Minute.ToString().PadLeft(2, '0');
            }
            dr[Resources2.StringTable.GetString(33195)] = dateTime;
            engine.EnsureUniqueConstraint();

            // Each option adds its string column to LIGNES_D only when a related column already
            // exists, and fills every current row with "" so none holds DBNull.
            if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(58306)))
            {
                if (engine.LIGNES_D.Columns.Contains(Resources2.StringTable.GetString(58315)))
                {
                    DataColumn dc = engine.LIGNES_D.Columns.Add(Resources2.StringTable.GetString(70350), typeof(string));
                    foreach (DataRow dr2 in engine.LIGNES_D.Rows)
                    {
                        dr2[Resources2.StringTable.GetString(70350)] = "";
                    }
                }
            }

            if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(58649)))
            {
                if (engine.LIGNES_D.Columns.Contains(Resources2.StringTable.GetString(58658)))
                {
                    DataColumn dc = engine.LIGNES_D.Columns.Add(Resources2.StringTable.GetString(70367), typeof(string));
                    foreach (DataRow dr3 in engine.LIGNES_D.Rows)
                    {
                        dr3[Resources2.StringTable.GetString(70367)] = "";
                    }
                }
            }

            // Unlike the two blocks above, this column is added whenever the option is present,
            // with no check on other columns.
            if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(3193)))
            {
                DataColumn dc = engine.LIGNES_D.Columns.Add(Resources2.StringTable.GetString(286841), typeof(string));
                foreach (DataRow dr4 in engine.LIGNES_D.Rows)
                {
                    dr4[Resources2.StringTable.GetString(286841)] = "";
                }
            }

            // userName is taken from the current user and must be set before Reload.
            engine.userName = Globals.CurrentUser[Resources2.StringTable.GetString(17453)].ToString();
            // Reload comes last, after the header row, the added columns and userName are all in
            // place.
            engine.Reload(true);
            return engine;
        }

        /// <summary>
        /// The overloads without a quantity pass double.MinValue as defaultQ, and those without the
        /// flag pass false for ignoreDispoOk.
        /// </summary>
        public bool InsertItem(string idItem, DataRow dr_ligne)
        {
            return InsertItem(idItem, dr_ligne, double.MinValue);
        }

        /// <summary>
        /// An index outside LIGNES_D.Rows throws here instead of returning false.
        /// </summary>
        public bool InsertItem(string idItem, int rowIndexLigne)
        {
            return InsertItem(idItem, LIGNES_D.Rows[rowIndexLigne], double.MinValue);
        }

        public bool InsertItem(string idItem, DataRow dr_ligne, double defaultQ)
        {
            return InsertItem(idItem, dr_ligne, defaultQ, false);
        }

        public bool InsertItem(string idItem, int rowIndexLigne, double defaultQ)
        {
            return InsertItem(idItem, LIGNES_D.Rows[rowIndexLigne], defaultQ, false);
        }
        public bool InsertItem(string idItem, DataRow dr_ligne, double defaultQ, bool ignoreDispoOk)
        {
            // Clearing the error state first makes a false result describe this call only.
            lastError = null;
            ErrorRaised = false;
            // Both named tables set by Create must exist; a dataset cleared by a failed Create is
            // rejected here.
            if (WorkingDataSet == null || (!WorkingDataSet.Tables.Contains(Resources2.StringTable.GetString(267708)) || !WorkingDataSet.Tables.Contains(Resources2.StringTable.GetString(26678))))
            {
                lastError = Resources2.StringTable.GetString(281404);
                return false;
            }
            if (isClosed)
            {
                lastError = Resources2.StringTable.GetString(281540);
                return false;
            }
            // Insertion requires a sig for the STOCK module; without one the call fails before any
            // database access.
            RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
            if (sig == null)
            {
                lastError = Resources2.StringTable.GetString(70384);
                return false;
            }
            // A null idItem would throw on TrimEnd; a blank id gets a message in the current
            // language.
            if (idItem.TrimEnd((char[])null) == "")
            {
                lastError = _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(208706),
                    Resources2.StringTable.GetString(286856),
                    Resources2.StringTable.GetString(208798)
                );
                return false;
            }
            String query = Resources2.StringTable.GetString(208845);
            // The id is sent as a Char parameter of length 10.
            DataSet ds = Api.Zselect(Globals.RepDataValue, query, new MercatorSqlParam(Resources2.StringTable.GetString(30963), idItem, SqlDbType.Char, 10));
            if (ds == null)
            {
                lastError = Api.GetLastError();
                return false;
            }
            else if (ds.Tables[0].Rows.Count == 0)
            {
                // The not-found message wraps the trimmed id in the string at 15361 on both sides
                // and appends a further string.
                lastError = string.Format(
                    _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(208932), Resources2.StringTable.GetString(208969), Resources2.StringTable.GetString(209020)),
                    Resources2.StringTable.GetString(15361) + idItem.Trim() + Resources2.StringTable.GetString(15361)
                ) + Resources2.StringTable.GetString(268);
                return false;
            }
            Api.TrimEndDataTable(ds.Tables[0]);
            // Only the first returned row is used. The stock row and line row are passed with
            // defaultQ and ignoreDispoOk, and null or false for the remaining arguments.
            return TryInsertItem(ds.Tables[0].Rows[0], dr_ligne, null, defaultQ, ignoreDispoOk, false, null, false, null);
        }

        /// <summary>
        /// Uses the caller's stock row directly, skipping the dataset, closed-state, sig and id
        /// checks of the id-based overload.
        /// </summary>
        public bool InsertItem(DataRow dr_stock, DataRow dr_ligne)
        {
            return TryInsertItem(dr_stock, dr_ligne, null, double.MinValue, false, false, null, false, null);
        }

        public bool InsertItem(DataRow dr_stock, DataRow dr_ligne, double defaultQ)
        {
            return TryInsertItem(dr_stock, dr_ligne, null, defaultQ, false, false, null, false, null);
        }
    }
}

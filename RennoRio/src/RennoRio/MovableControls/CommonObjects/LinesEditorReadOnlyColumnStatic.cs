/*
 * Fills the grid's read-only columns (those implementing ILinesEditorReadOnlyColumn) with values
 * read by SQL. init walks the columns once and builds four query texts from each column's
 * SqlMember and Name. It returns them in a retInit, and at the same time fills every line by
 * bulk-copying the grid's lines into a session temp table and joining on it. Callers hand the
 * returned texts back to afterAfterInsertItem, changeAllLines and changeDepotOneLine to refresh
 * lines after an item insert or a depot change. Each fill records a column's value type and
 * numeric format the first time a type is seen, and addColumnsToDataTable relies on that type to
 * copy values into a printable table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;
using RennoRio.GridPro;
using MercatorApi;
using RennoRio.Engine;
using RennoRio.Engine.Gescom;
using RennoRio.Sig;

namespace RennoRio.MovableControls.CommonObjects
{
    /// <summary>
    /// Holds no state of its own: every member is static, and what persists lives in the grid's
    /// columns and in the retInit that init returns.
    /// </summary>
    class LinesEditorReadOnlyColumnStatic
    {
        /// <summary>
        /// Query texts built once by init and passed back by the caller to the refresh methods
        /// below.
        /// </summary>
        internal class retInit
        {
            /// <summary>
            /// Always set by init; contains a {LIGNES_TMP} placeholder that must be replaced by a
            /// temp table name before execution.
            /// </summary>
            internal string reqSqlAllColumns;
            /// <summary>
            /// Stays null when every read-only column's SqlMember starts with STOCK;
            /// afterAfterInsertItem then stops after filling the STOCK columns.
            /// </summary>
            internal string reqSqlAfterInsertItem;
            /// <summary>
            /// Stays null, like reqSqlChangeDepotOneLine, when no read-only column has
            /// RefreshWhenDepotChange set; it keeps the {LIGNES_TMP} placeholder for
            /// changeAllLines.
            /// </summary>
            internal string reqSqlChangeDepotAllLines;
            internal string reqSqlChangeDepotOneLine;
        }

        #region init and fill with data, few utiles
        /// <summary>
        /// grid.DataSource must be a DataTable because of the cast below. If the connection or the
        /// bulk copy fails, the query texts are still built and returned, and the cells keep their
        /// current values.
        /// </summary>
        internal static retInit init(IEngineGescom engine, DataGridViewXPro grid)
        {
            retInit ret = new retInit();

            StringBuilder sysbAllColumns = new StringBuilder();
            StringBuilder sysbAfterInsertItem = new StringBuilder();
            StringBuilder sysbChangeDepotAllLines = new StringBuilder();
            foreach (DataGridViewColumn dgc in grid.Columns)
            {
                if (dgc is ILinesEditorReadOnlyColumn)
                {
                    ILinesEditorReadOnlyColumn readOnlyCol = (ILinesEditorReadOnlyColumn)dgc;

                    // Each @ID_DEPOT token in the member becomes the letter S here, while the
                    // after-insert list below keeps it as a parameter bound at run time. Aliasing
                    // by the column Name is what lets the fill loops find the grid column from a
                    // result column name.
                    sysbAllColumns.Append(", " + readOnlyCol.SqlMember.Replace("@ID_DEPOT", "S") + " as " + readOnlyCol.Name);

                    // STOCK-prefixed members are read from the stock row given to
                    // afterAfterInsertItem, so they stay out of the after-insert query.
                    if (!readOnlyCol.SqlMember.StartsWith("STOCK"))
                    {
                        // A comma is added only between items because the later prefix "SELECT
                        // L.ID_LIGNES, " already ends with one.
                        sysbAfterInsertItem.Append(sysbAfterInsertItem.Length != 0 ? ", " : "");
                        sysbAfterInsertItem.Append(readOnlyCol.SqlMember + " as " + readOnlyCol.Name);
                    }

                    if (readOnlyCol.RefreshWhenDepotChange)
                        sysbChangeDepotAllLines.Append(", " + readOnlyCol.SqlMember.Replace("@ID_DEPOT", "S") + " as " + readOnlyCol.Name);
                }
            }

            // The same ident names the # temp table; a # table is session-local in SQL Server, so
            // it exists only on the connection opened below.
            string ident = Api.Ident();


            // Example: one column with SqlMember S.X and Name C1 gives "SELECT L.ID_LIGNES, S.X as
            // C1 FROM LIGNES L  LEFT JOIN STOCK S ON (...)", then a new line with the INNER JOIN
            // on the placeholder.
            sysbAllColumns.Insert(0, "SELECT L.ID_LIGNES");
            sysbAllColumns.Append(" FROM LIGNES L ");
            // The STOCK join is added only when some member text contains "S.", so lines-only
            // columns avoid it.
            if (sysbAllColumns.ToString().Contains("S."))
                sysbAllColumns.Append(" LEFT JOIN STOCK S ON (S.ID_ARTICLE = L.ID_ARTICLE AND S.ID_DEPOT = L.ID_DEPOT) ");
            sysbAllColumns.AppendLine();
            sysbAllColumns.Append("    INNER JOIN {LIGNES_TMP} temp"
                                + "        on L.ID_ARTICLE = temp.ID_ARTICLE AND L.ID_DEPOT = temp.ID_DEPOT");

            // Saved before the placeholder is replaced, so the returned text stays reusable with a
            // fresh temp table name.
            ret.reqSqlAllColumns = sysbAllColumns.ToString();


            sysbAllColumns.Replace("{LIGNES_TMP}", "#" + ident);
            DataTable LIGNES = (DataTable)(grid.DataSource);

            using (MercatorSqlConnection sqlConn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (sqlConn.Connection != null)
                {
                    if (bulkLignesTmp(engine, LIGNES, "#" + ident, sqlConn.Connection))
                    {
                        DataSet ds = Api.Zselect(sqlConn, sysbAllColumns.ToString());
                        if (ds != null)
                        {
                            Api.TrimDataTable(ds.Tables[0]);
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                // A discount engine keys its lines by ID_DETAIL, any other engine
                                // by ID_LIGNES; both are compared to the ID_LIGNES the query
                                // returned.
                                DataRow[] rows = LIGNES.Select(string.Format("{0} = {1}", 
                                    engine.LignesType == EngineLignesEnum.Discount ? "ID_DETAIL" : "ID_LIGNES",
                                    Api.UnquoteSql(dr["ID_LIGNES"].ToString())));
                                if (rows.Length > 0)
                                {
                                    DataGridViewRow dgr_grid = Api.DataGridViewRowFromDataRow(grid, rows[0]);
                                    if (dgr_grid != null)
                                    {
                                        // i starts at 1 to skip L.ID_LIGNES. Every other result
                                        // column is aliased by a grid column name, so the lookup
                                        // by name and the cast find a read-only column.
                                        for (int i = 1; i < ds.Tables[0].Columns.Count; i++)
                                        {
                                            dgr_grid.Cells[ds.Tables[0].Columns[i].ColumnName].Value = dr[i];
                                            ILinesEditorReadOnlyColumn readOnlyCol = (ILinesEditorReadOnlyColumn)grid.Columns[ds.Tables[0].Columns[i].ColumnName];
                                            adaptTypeAndMaskIfNotYetDone(readOnlyCol, ds.Tables[0].Columns[i].DataType);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (sysbAfterInsertItem.Length > 0)
            {
                // With the example above this gives "SELECT L.ID_LIGNES, S.X as C1 FROM LIGNES L"
                // plus the optional STOCK join and the WHERE on @ID_HG_STOCK and @ID_DEPOT.
                sysbAfterInsertItem.Insert(0, "SELECT L.ID_LIGNES, ");

                sysbAfterInsertItem.Append(@" FROM LIGNES L ");

                if (sysbAfterInsertItem.ToString().Contains("S."))
                    sysbAfterInsertItem.Append(@" LEFT JOIN STOCK S ON (S.ID_ARTICLE = L.ID_ARTICLE AND S.ID_DEPOT = L.ID_DEPOT) ");
                sysbAfterInsertItem.Append(@" WHERE L.ID_HG_STOCK = @ID_HG_STOCK AND L.ID_DEPOT = @ID_DEPOT");


                ret.reqSqlAfterInsertItem = sysbAfterInsertItem.ToString();
            }

            // cha,gement de dépôt en masse_________________________________________
            if (sysbChangeDepotAllLines.Length > 0)
            {
                ret.reqSqlChangeDepotAllLines =
                        "SELECT L.ID_LIGNES"
                        + sysbChangeDepotAllLines.ToString().Replace(", STOCK S ON ", ", LIGNES L ON ").Replace("ON ID_ARTICLE", "ON L.ID_ARTICLE") +
                      " INNER JOIN {LIGNES_TMP} LIGNES_TMP" +
                      " on L.ID_ARTICLE = LIGNES_TMP.ID_ARTICLE AND L.ID_DEPOT = LIGNES_TMP.ID_DEPOT";
            }

            // cha,gement de dépôt pour une ligne
            if (sysbChangeDepotAllLines.Length > 0)
            {
                // This block changes the builder itself, so it must stay after the all-lines block
                // that reads it unchanged; Remove drops the leading comma.
                sysbChangeDepotAllLines.Remove(0, 1);
                ret.reqSqlChangeDepotOneLine = "SELECT L.ID_LIGNES, "
                               + sysbChangeDepotAllLines.ToString().Replace(", STOCK S ON ", " @ID_ARTICLE LIGNES L ON ")
                                                         .Replace("ON ID_ARTICLE", "ON L.ID_ARTICLE")
                                                         .Replace("ID_DEPOT", "@ID_DEPOT")
                               + " WHERE ID_LIGNES = @id_ligne";
            }
            return ret;
        }


        /// <summary>
        /// Copies the non-empty lines of LIGNES into the temp table named sqlTableName through conn
        /// and returns the bulk copy's result. The table must be read on that same connection.
        /// </summary>
        private static bool bulkLignesTmp(IEngineGescom engine, DataTable LIGNES, string sqlTableName, SqlConnection conn)
        {
            DataTable dt = new DataTable();

            // The three columns are filled by position in the Rows.Add call below, so their order
            // must match that call; each is limited to 10 characters.
            DataColumn dc1 = dt.Columns.Add("ART_CF", typeof(string));
            dt.Columns["ART_CF"].MaxLength = 10;
            DataColumn dc2 = dt.Columns.Add("ID_LIGNES", typeof(string));
            dt.Columns["ID_LIGNES"].MaxLength = 10;
            dt.Columns.Add("ID_DEPOT_PRINCIPAL", typeof(string));
            dt.Columns["ID_DEPOT_PRINCIPAL"].MaxLength = 10;

            Dictionary<string, string> collations = new Dictionary<string, string>();
            // Collations are taken from the engine's own line field definitions: discount fields
            // for a discount engine, otherwise sale or purchase billing fields depending on
            // TypeVA.
            if (engine.LignesType == EngineLignesEnum.Discount)
            {
                collations.Add("ID_ARTICLE", Globals.EngineDiverseInstance.FieldListLignes["ART_DF"].Collation);
                collations.Add("ID_DEPOT", Globals.EngineDiverseInstance.FieldListLignes["DEPOT_DF"].Collation);
            }
            else
            {
                // Any engine that is not a discount engine must be a BillingEngine, or this cast
                // throws InvalidCastException.
                if (((BillingEngine)engine).TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
                {
                    collations.Add("ID_ARTICLE", Globals.EngineBillingVInstance.FieldListLignes["ID_ARTICLE"].Collation);
                    collations.Add("ID_DEPOT", Globals.EngineBillingVInstance.FieldListLignes["ID_DEPOT"].Collation);
                }
                else
                {
                    collations.Add("ID_ARTICLE", Globals.EngineBillingAInstance.FieldListLignes["ID_ARTICLE"].Collation);
                    collations.Add("ID_DEPOT", Globals.EngineBillingAInstance.FieldListLignes["ID_DEPOT"].Collation);
                }
            }

            SigStock sigstock = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
            collations.Add("ID_DEPOT_PRINCIPAL", sigstock.DispoFields["ID_DEPOT"].Collation);


            // Lines with an empty article code are skipped. The discount filter tests ART_DF but
            // copies ID_ARTICLE, while the other engines test and copy ART_CF.
            foreach (DataRow dr in LIGNES.Select(engine.LignesType == EngineLignesEnum.Discount ? "ART_DF <> ''" : "ART_CF <> ''"))
            {
                dt.Rows.Add(
                    dr[engine.LignesType == EngineLignesEnum.Discount ? "ID_ARTICLE" : "ART_CF"]
                    , dr[engine.LignesType == EngineLignesEnum.Discount ? "ID_DETAIL" : "ID_LIGNES"]
                    , engine.MainDepot(dr)
                    );
            }

            return Api.BulkDataTable(dt, sqlTableName, conn, null, collations);

        }

        /// <summary>
        /// Records the column's value type only the first time; once ValueType is set the method
        /// returns at once, so the first result type seen wins.
        /// </summary>
        private static void adaptTypeAndMaskIfNotYetDone(ILinesEditorReadOnlyColumn readOnlyCol, Type type)
        {
            if (readOnlyCol.ValueType == null)
                readOnlyCol.ValueType = type;
            else
                return;

            // Only floating and decimal types get a format, and only when none is set yet: S.
            // members use Globals.PictQ, others the standard numeric format "N".
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
            {
                if (String.IsNullOrEmpty(readOnlyCol.DefaultCellStyle.Format))
                {
                    if (readOnlyCol.SqlMember.StartsWith("S."))
                        readOnlyCol.DefaultCellStyle.Format = Globals.PictQ;
                    else
                        readOnlyCol.DefaultCellStyle.Format = "N";
                }
            }
        }

        /// <summary>
        /// Refreshes one new line after an item insert. STOCK columns are read from dataRowStock,
        /// then the others by running the after-insert query for that stock row and the line's main
        /// depot.
        /// </summary>
        internal static void afterAfterInsertItem(DataRow dataRowStock, DataRow dataRowLignes, DataGridViewXPro grid,
                                                       IEngineGescom engine, string reqSqlAfterInsertItemForReadOnlyColumns)
        {
            DataGridViewRow dgr_grid = Api.DataGridViewRowFromDataRow(grid, dataRowLignes);
            if (dgr_grid == null)
                return;
            foreach (DataGridViewColumn dgc in grid.Columns)
            {
                if (dgc is ILinesEditorReadOnlyColumn)
                {
                    ILinesEditorReadOnlyColumn readOnlyCol = (ILinesEditorReadOnlyColumn)dgc;
                    if (readOnlyCol.SqlMember.StartsWith("STOCK"))
                    {
                        // Substring(6) drops the "STOCK" prefix and the one separator after it, so
                        // a member STOCK.X reads column X of the stock row.
                        dgr_grid.Cells[readOnlyCol.Index].Value = dataRowStock[readOnlyCol.SqlMember.Substring(6)];
                        if (String.IsNullOrEmpty(readOnlyCol.DefaultCellStyle.Format))
                        {
                            Type type = dataRowStock.Table.Columns[readOnlyCol.SqlMember.Substring(6)].DataType;
                            adaptTypeAndMaskIfNotYetDone(readOnlyCol, type);
                        }

                    }
                }
            }
            // Null when init found no non-STOCK read-only column, and then nothing is left to
            // query.
            if (reqSqlAfterInsertItemForReadOnlyColumns == null)
                return;
            // Both parameters are sent as char(10) to match the query's @ID_HG_STOCK and
            // @ID_DEPOT.
            DataSet ds = Api.Zselect(Globals.RepDataValue, reqSqlAfterInsertItemForReadOnlyColumns,
                                                                    new MercatorSqlParam("@ID_HG_STOCK", dataRowStock["ID_HG_STOCK"], SqlDbType.Char, 10),
                                                                    new MercatorSqlParam("@ID_DEPOT", engine.MainDepot(dataRowLignes), SqlDbType.Char, 10));
            // With no result row the non-STOCK cells keep their previous values; with several rows
            // only the first is used.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
                return;

            Api.TrimDataTable(ds.Tables[0]);
            foreach (DataGridViewColumn dgc in grid.Columns)
            {
                if (dgc is ILinesEditorReadOnlyColumn)
                {
                    ILinesEditorReadOnlyColumn readOnlyCol = (ILinesEditorReadOnlyColumn)dgc;
                    if (!readOnlyCol.SqlMember.StartsWith("STOCK"))
                    {
                        dgr_grid.Cells[readOnlyCol.Index].Value = ds.Tables[0].Rows[0][readOnlyCol.Name];
                        adaptTypeAndMaskIfNotYetDone(readOnlyCol, ds.Tables[0].Columns[readOnlyCol.Name].DataType);
                    }
                }
            }
        }

        // changment de dépot pour toutes les lignes
        internal static void changeAllLines(DataGridViewXPro grid, IEngineGescom engine, string reqSqlChangeAllLines)
        {
            // Same temp-table path as init's initial fill, but with the depot-change query, so
            // only columns with RefreshWhenDepotChange are rewritten.
            string ident = Api.Ident();
            DataTable LIGNES = (DataTable)(grid.DataSource);

            using (MercatorSqlConnection sqlConn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (sqlConn.Connection == null)
                    return;

                // Nothing is refreshed when the connection or the bulk copy fails; the temp table
                // ends with the connection.
                if (bulkLignesTmp(engine, LIGNES, "#" + ident, sqlConn.Connection))
                {
                    DataSet ds = Api.Zselect(sqlConn, reqSqlChangeAllLines.Replace("{LIGNES_TMP}", "#" + ident));
                    if (ds != null)
                    {
                        Api.TrimDataTable(ds.Tables[0]);
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            DataRow[] rows = LIGNES.Select(string.Format("{0} = {1}",
                                                    engine.LignesType == EngineLignesEnum.Discount ? "ID_DETAIL" : "ID_LIGNES",
                                                    Api.UnquoteSql(dr["ID_LIGNES"].ToString())));
                            if (rows.Length > 0)
                            {
                                DataGridViewRow dgr_grid = Api.DataGridViewRowFromDataRow(grid, rows[0]);
                                if (dgr_grid == null)
                                    continue;
                                // i starts at 1 to skip L.ID_LIGNES, as in init.
                                for (int i = 1; i < ds.Tables[0].Columns.Count; i++)
                                {
                                    dgr_grid.Cells[ds.Tables[0].Columns[i].ColumnName].Value = dr[i];
                                    ILinesEditorReadOnlyColumn readOnlyCol = (ILinesEditorReadOnlyColumn)grid.Columns[ds.Tables[0].Columns[i].ColumnName];
                                    adaptTypeAndMaskIfNotYetDone(readOnlyCol, ds.Tables[0].Columns[i].DataType);
                                }
                            }
                        }
                    }
                }
            }
        }

        // changment de dépot pour une ligne
        internal static void changeDepotOneLine(DataGridViewRow dgr, IEngineGescom engine, string reqSqlChangeDepotOneLine, string id_depot)
        {
            // The article code (ID_ARTICLE for discount engines, ART_CF otherwise) is bound as
            // @ID_HG_STOCK, and the new depot as @ID_DEPOT.
            DataSet ds = Api.Zselect(Globals.RepDataValue, reqSqlChangeDepotOneLine,
                                                                    new MercatorSqlParam("@ID_HG_STOCK", dgr.Cells[engine.LignesType == EngineLignesEnum.Discount ? "ID_ARTICLE" : "ART_CF"].Value, SqlDbType.Char, 10),
                                                                    new MercatorSqlParam("@ID_DEPOT", id_depot, SqlDbType.Char, 10));
            if (ds == null || ds.Tables[0].Rows.Count == 0)
                return;

            Api.TrimDataTable(ds.Tables[0]);
            // Unlike the other fill loops this starts at 0, so the first result column is also
            // written to the grid cell of the same name; only the first result row is used.
            for (int i = 0; i < ds.Tables[0].Columns.Count; i++)
            {
                dgr.Cells[ds.Tables[0].Columns[i].ColumnName].Value = ds.Tables[0].Rows[0][i];
                ILinesEditorReadOnlyColumn readOnlyCol = (ILinesEditorReadOnlyColumn)dgr.DataGridView.Columns[ds.Tables[0].Columns[i].ColumnName];
                adaptTypeAndMaskIfNotYetDone(readOnlyCol, ds.Tables[0].Columns[i].DataType);
            }

        }

        /// <summary>
        /// Clears every read-only cell of the grid row bound to dr_ligne; does nothing if that row
        /// is not shown in the grid.
        /// </summary>
        internal static void reset_ligne(DataGridViewXPro grid, DataRow dr_ligne)
        {
            DataGridViewRow dgr_grid = Api.DataGridViewRowFromDataRow(grid, dr_ligne);
            if (dgr_grid != null)
            {
                foreach (DataGridViewColumn dgc in grid.Columns)
                {
                    if (dgc is ILinesEditorReadOnlyColumn)
                    {
                        dgr_grid.Cells[dgc.Index].Value = null;
                    }
                }
            }
        }

        #endregion

        #region extern Interface IPrintableGrid part
        /// <summary>
        /// Appends one column per read-only column to dt_copy, named by its Text, then copies each
        /// line's cell values into the matching dt_copy row.
        /// </summary>
        internal static void addColumnsToDataTable(DataTable dt_copy, IEngineGescom engine, DataGridViewXPro grid)
        {
            DataTable LIGNES = (DataTable)(grid.DataSource);
            // Adding columns to the grid's own table would change the grid's data, so the same
            // table is refused.
            if (dt_copy == LIGNES)
                throw new ApplicationException("Erreur interne. Le DataTable servant d'init pour recopie ne peut etre identique à celui de la grille.");

            foreach (DataGridViewColumn dgc in grid.Columns)
            {
                if (dgc is ILinesEditorReadOnlyColumn)
                {
                    ILinesEditorReadOnlyColumn readOnlyCol = (ILinesEditorReadOnlyColumn)dgc;
                    // A column whose type was never recorded by a fill becomes an Object column
                    // and is never filled below, so it stays DBNull.
                    if (readOnlyCol.ValueType != null)
                        dt_copy.Columns.Add(readOnlyCol.Text, readOnlyCol.ValueType);
                    else
                        dt_copy.Columns.Add(readOnlyCol.Text, typeof(Object));
                }
            }
            foreach (DataGridViewRow dgr in grid.Rows)
            {
                // Each grid row's article cell must hold a value, since it is converted to a
                // string here; rows with an empty code are skipped.
                if (dgr.Cells[engine.LignesType == EngineLignesEnum.Discount ? "ID_ARTICLE" : "ART_CF"].Value.ToString() != "")
                {
                    DataRow[] rows = dt_copy.Select(string.Format("{0} = {1}",
                                            engine.LignesType == EngineLignesEnum.Discount ? "ID_DETAIL" : "ID_LIGNES",
                                            Api.UnquoteSql(dgr.Cells[engine.LignesType == EngineLignesEnum.Discount ? "ID_DETAIL" : "ID_LIGNES"].Value.ToString())));
                    if (rows.Length > 0)
                    {
                        foreach (DataGridViewColumn dgc in grid.Columns)
                        {
                            if (dgc is ILinesEditorReadOnlyColumn)
                            {
                                ILinesEditorReadOnlyColumn readOnlyCol = (ILinesEditorReadOnlyColumn)dgc;
                                if (readOnlyCol.ValueType != null)
                                {
                                    // Null cells are not copied, leaving the target field at its
                                    // default.
                                    if (dgr.Cells[dgc.Index].Value != null)
                                        rows[0][readOnlyCol.Text] = dgr.Cells[dgc.Index].Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the SqlMember of each read-only column, in grid column order.
        /// </summary>
        static internal List<string> getNameColumnsReadOnly(IEngineGescom engine, DataGridViewXPro grid)
        {
            List<string> lstNames = new List<string>();
            foreach (DataGridViewColumn dgc in grid.Columns)
            {
                if (dgc is ILinesEditorReadOnlyColumn)
                {
                    ILinesEditorReadOnlyColumn readOnlyCol = (ILinesEditorReadOnlyColumn)dgc;
                    lstNames.Add(readOnlyCol.SqlMember);
                }
            }
            return lstNames;
        }
        #endregion
    }
}

/*
 * Prepares the engine's working line rows and parameter table, and returns pricing information for
 * an article, either from an article id and a quantity or from a prepared line row. The id path
 * queries the data repository, checks a flag in the first result row, builds a reset line row and
 * passes it to the row-based overloads, which call GetPricingInfos with or without a price row.
 * When a row is added to the line list, its table's columns are adjusted.
 */
using System;
using System.ComponentModel;
using System.Data;
using MercatorApi;
using MercatorController;
using RennoRio.Interfaces;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
    {
        /// <summary>
        /// Acts only on ItemAdded and treats the last list element as the new row, so it relies on
        /// Add appending to the end.
        /// </summary>
        private static void OnRowsListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                BindingList<DataRow> b = (BindingList<DataRow>) sender;
                if (!b[b.Count - 1].Table.Columns.Contains(Resources2.StringTable.GetString(182134)))
                {
                    // Only the added row is set to false; other rows already in that table keep
                    // the new column's default.
                    DataColumn x = b[b.Count - 1].Table.Columns.Add(Resources2.StringTable.GetString(182134), typeof (bool));
                    b[b.Count - 1][Resources2.StringTable.GetString(182134)] = false;
                }
                if (!b[b.Count - 1].Table.Columns.Contains(Resources2.StringTable.GetString(182149)))
                {
                    DataColumn dv = b[b.Count - 1].Table.Columns.Add(Resources2.StringTable.GetString(182149), typeof (bool));
                    b[b.Count - 1][Resources2.StringTable.GetString(182149)] = false;
                }
                if (b[b.Count - 1].Table.Columns.Contains(Resources2.StringTable.GetString(138305)))
                {
                    b[b.Count - 1].Table.Columns.Remove(b[b.Count - 1].Table.Columns[Resources2.StringTable.GetString(138305)]);
                }
            }
        }
        
        internal static void InitializeRows(BillingEngine engine, DataTable linesTable, DataTable paramTable)
        {
            engine.LineRows = new BindingList<DataRow>();
            // The handler is attached before the first Add so that the copied row's table gets the
            // column changes.
            engine.LineRows.ListChanged += OnRowsListChanged;
            // Copy detaches the row from the caller's table; an empty linesTable throws here.
            engine.LineRows.Add(linesTable.Copy().Rows[0]);
            engine.LineRows[0].AcceptChanges();
            engine.LineTable = paramTable.Copy();
            engine.LineTable.AcceptChanges();
        }
        
        public PricingInfosV GetPricingInfosV(string id_article, double q)
        {
            // Each failure below sets lastError and returns null rather than throwing.
            lastError = null;
            hasError = false;
            string query = Resources2.StringTable.GetString(153018);
            DataSet dataSet = Api.Zselect(Globals.RepDataValue, query, new MercatorSqlParam(Resources2.StringTable.GetString(153306), id_article, SqlDbType.Char));
            if (dataSet == null)
            {
                lastError = Api.GetLastError();
                return null;
            }
            // Reads only the first row of the first table, so an empty result throws instead of
            // returning null.
            if (!Convert.ToBoolean(dataSet.Tables[0].Rows[0][Resources2.StringTable.GetString(107352)]))
            {
                lastError = string.Format(Resources2.StringTable.GetString(153329), id_article);
                return null;
            }
            DataRow dataRow = LIGNES.NewRow();
            Api.DataRowResetContent(dataRow);
            // TrimEnd with an empty array trims trailing whitespace.
            dataRow[Resources2.StringTable.GetString(4525)] = id_article.TrimEnd(new char[0]);
            dataRow[quantityColumn] = q;
            return GetPricingInfosV(dataRow);
        }
        
        public PricingInfosV GetPricingInfosV(DataRow dr_lignes)
        {
            return GetPricingInfos(dr_lignes, null);
        }

        public PricingInfosV GetPricingInfosV(DataRow dr_lignes, DataRow dr_prices)
        {
            return GetPricingInfos(dr_lignes, dr_prices);
        }
    }
}

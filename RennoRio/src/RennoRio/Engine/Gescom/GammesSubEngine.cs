/*
 * Resolves a code typed into a grid line through sigStock.SearchGammesInternal and fills the lines
 * from the entries it returns. Each entry pairs an item key with a quantity. The engine runs in
 * one of two modes, chosen by the constructor: through a parent IEngineGescom, or through three
 * caller-supplied delegates that clear, append and insert lines. ProcessEnteredCode runs first.
 * Its gammeResolved and stockRow outputs are then passed to TryFillCellFromRow, which writes a
 * stock value into the cell only when no single entry was resolved. TryFillCellFromRow then
 * replays the grid's Enter-stop handling.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Delegates;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Billing.BillingObjects;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using RennoRio.Sig;

namespace RennoRio.Engine.Gescom
{
    public class GammesSubEngine
    {
        #region Instance variables

        /// <summary>
        /// Set only by the first constructor; the delegate constructor leaves it null, which
        /// ProcessEnteredCode also treats as the sign of delegate mode.
        /// </summary>
        private IEngineGescom parentEngine;
        /// <summary>
        /// The three handlers below are set only by the second constructor. When a handler is
        /// non-null it is used in place of the matching parentEngine call.
        /// </summary>
        private InsertItemDelegate insertItemHandler;
        private AppendLineDelegate appendLineHandler;
        private ClearItemDelegate clearItemHandler;

        #endregion

        #region Constructors

        /// <summary>
        /// Parent-engine mode: clearing, appending and inserting lines all go through parentEngine.
        /// </summary>
        public GammesSubEngine(IEngineGescom parentEngine)
        {
            this.parentEngine = parentEngine;
        }

        /// <summary>
        /// Delegate mode: parentEngine stays null, so ParentEngine returns null for engines built
        /// this way.
        /// </summary>
        public GammesSubEngine(InsertItemDelegate insertItemHandler, AppendLineDelegate appendLineHandler, ClearItemDelegate clearItemHandler)
        {
            this.insertItemHandler = insertItemHandler;
            this.appendLineHandler = appendLineHandler;
            this.clearItemHandler = clearItemHandler;
        }

        #endregion

        #region Accessors

        public IEngineGescom ParentEngine
        {
            get { return parentEngine; }
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Returns false when the item is rejected for the given line. ProcessEnteredCode then
        /// skips the entry and deletes the line if it appended that line itself.
        /// </summary>
        public delegate bool InsertItemDelegate(string idItem, DataRow dr_ligne, double defaultQ, bool ignoreDispoOk);
        /// <summary>
        /// Returns the index in the lines table of the row it created after afterThisRow. That
        /// index is used directly to address linesTable.Rows.
        /// </summary>
        public delegate int AppendLineDelegate(DataRow afterThisRow);
        public delegate void ClearItemDelegate(DataRow dr_ligne);

        #endregion

        #region ManageLinesEx

        /// <summary>
        /// Returns true when the lookup consumed the code: either no entries came back (the line is
        /// cleared) or several did (one line per entry). It returns false for an empty code, a null
        /// lookup result, or exactly one entry. In the one-entry case gammeResolved is true, and
        /// code and quantity are updated, so the caller continues with stockRow.
        /// </summary>
        internal bool ProcessEnteredCode (string code ,
                                          out DataRow stockRow ,
                                          out bool gammeResolved ,
                                          ref double quantity ,
                                          SigStock sigStock ,
                                          Form ownerForm ,
                                          DataGridViewCellEventArgsForEnterPressed enterArgs ,
                                          DataTable linesTable ,
                                          DataGridViewXPro grid ,
                                          bool ignoreDispoOk ,
                                          GenericDelegateVoidNoParam afterUpdate ,
                                          GenericDelegateVoid1Int focusRow)
        {
            gammeResolved = false;
            stockRow = null;

            // An empty code skips the lookup entirely, leaving gammeResolved false and stockRow
            // null.
            if (code != "")
            {
                // True only when neither a parent engine nor an append handler exists, meaning
                // this engine cannot add lines itself.
                var standalone = appendLineHandler == null && parentEngine == null;

                var gammes = sigStock.SearchGammesInternal (code , ownerForm , standalone);
                if (gammes != null)
                {
                    // No matching entries: the edited line is emptied, editing is ended, the
                    // caller refreshes, and the Enter args are flagged with BlockEnterStop before
                    // reporting the code as handled.
                    if (gammes.Count == 0)
                    {
                        if (clearItemHandler != null)
                        {
                            clearItemHandler.Invoke(linesTable.Rows[enterArgs.RowIndex]);
                        }
                        else
                        {
                            parentEngine.ClearItem(linesTable.Rows[enterArgs.RowIndex]);
                        }

                        grid.EndEditCurrentRow();

                        afterUpdate.Invoke();

                        enterArgs.BlockEnterStop = true;

                        return true;
                    }
                    else if (gammes.Count == 1)
                    {
                        // Only the first entry is read; the loop exists just to reach it and
                        // breaks at once.
                        foreach (var entry in gammes)
                        {
                            gammeResolved = true;
                            code = entry.Key;
                            // double.MinValue means the entry carries no quantity. For example, an
                            // entry value of 5 sets quantity to 5, while MinValue keeps whatever
                            // the caller passed in.
                            quantity = (entry.Value == double.MinValue ? quantity : entry.Value);

                            // The stock row is fetched by the entry key. If the query returns no
                            // rows, stockRow stays null even though gammeResolved is already true.
                            var dataSet = Api.Zselect (Globals.RepDataValue, StringTable.StringPool.GetString ( 297926 ),
                                                       new MercatorSqlParam(StringTable.StringPool.GetString ( 298025 ), entry.Key, SqlDbType.Char));
                            if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
                            {
                                Api.TrimDataTable(dataSet.Tables[0]);

                                stockRow = dataSet.Tables[0].Rows[0];
                            }

                            break;
                        }
                    }
                    else
                    {
                        // lastRowIndex and lastRow track the most recent line that accepted an
                        // item. Both stay at -1/null until the first successful insert.
                        var lastRowIndex = -1;
                        DataRow lastRow = null;
                        foreach (var entry in gammes)
                        {
                            int rowIndex;
                            if (lastRow == null)
                            {
                                // Until an item is accepted, the line being edited is reused. Each
                                // later item gets a new line appended after the previous successful one.
                                rowIndex = enterArgs.RowIndex;
                            }
                            else
                            {
                                // The append handler takes precedence over the parent engine. The
                                // new line is placed after the last accepted one.
                                rowIndex = appendLineHandler == null ? parentEngine.AppendLine (lastRow) : appendLineHandler.Invoke (lastRow);
                            }

                            // The parent insert and the handler insert below run in sequence. With
                            // the shown constructors only one of them is set. On rejection, an
                            // appended line is removed, but the original edited line is kept so
                            // the next entry can reuse it.
                            if (parentEngine != null)
                                if (!parentEngine.InsertItem (entry.Key , linesTable.Rows[rowIndex] , entry.Value , ignoreDispoOk))
                                {
                                    if (lastRow != null)
                                        linesTable.Rows.Remove (linesTable.Rows[rowIndex]);
                                    continue;
                                }

                            if (insertItemHandler != null)
                            {
                                if (!insertItemHandler.Invoke(entry.Key , linesTable.Rows[rowIndex] , entry.Value , ignoreDispoOk))
                                {
                                    if (lastRow != null)
                                        linesTable.Rows.Remove (linesTable.Rows[rowIndex]);
                                    continue;
                                }
                            }

                            // This keeps the highest accepted index. For example, if the edited
                            // row is 4 and rows 5 and 6 are appended and accepted, focus later
                            // goes to row 6.
                            if (rowIndex > lastRowIndex)
                            {
                                lastRowIndex = rowIndex;

                                lastRow = linesTable.Rows[rowIndex];
                            }
                        }

                        // If every entry was rejected, no row is focused and no refresh runs, yet
                        // the method still returns true.
                        if (lastRowIndex >= 0)
                        {
                            focusRow.Invoke (lastRowIndex);

                            grid.EndEditCurrentRow();

                            afterUpdate.Invoke();
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region DatagridCommandSearch

        /// <summary>
        /// Same as the full overload with no LinesEditor, so no canEdit toggling takes place.
        /// </summary>
        internal bool TryFillCellFromRow (string columnName , bool gammeResolved , DataRow stockRow , DataGridViewRow gridRow , DataGridViewColumn column ,
                                          DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop enterStopHandler , DataGridViewCellEventArgsForEnterPressed enterArgs)
        {
            return TryFillCellFromRow (columnName , gammeResolved , stockRow , gridRow , column ,
                                       enterStopHandler , enterArgs , null);
        }

        /// <summary>
        /// Acts only when gammeResolved is false and stockRow exists. A global parameter must also
        /// equal the expected value, and both checked columns must exist and be non-empty. When all
        /// of this holds, one stock column value is written into the cell and the Enter-stop
        /// handler is run. Returns false otherwise, leaving the caller to handle the cell.
        /// </summary>
        internal bool TryFillCellFromRow (string columnName , bool gammeResolved , DataRow stockRow , DataGridViewRow gridRow , DataGridViewColumn column ,
                                          DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop enterStopHandler , DataGridViewCellEventArgsForEnterPressed enterArgs , LinesEditor linesEditor)
        {
            if (!gammeResolved)
            {
                if (stockRow != null)
                {
                    if (Globals.ParamsMap[StringTable.StringPool.GetString ( 298044 )] == StringTable.StringPool.GetString ( 1878 ))
                    {
                        if (stockRow.Table.Columns.Contains (StringTable.StringPool.GetString ( 298065 )))
                        {
                            if (stockRow.Table.Columns.Contains (StringTable.StringPool.GetString ( 298086 )))
                            {
                                if (stockRow[StringTable.StringPool.GetString ( 298065 )].ToString() != "")
                                {
                                    if (stockRow[StringTable.StringPool.GetString ( 298086 )].ToString() != "")
                                    {
                                        if (stockRow[StringTable.StringPool.GetString ( 20081 )].ToString() != "")
                                        {
                                            gridRow.Cells[columnName].Value = stockRow[StringTable.StringPool.GetString ( 20081 )].ToString();

                                            column = gridRow.DataGridView.Columns[columnName];

                                            // canEdit is raised only for the duration of the
                                            // Enter-stop handler call and lowered straight after
                                            // it.
                                            if (linesEditor != null)
                                            {
                                                linesEditor.canEdit = true;
                                            }

                                            enterStopHandler.Invoke(gridRow.DataGridView, enterArgs);

                                            if (linesEditor != null)
                                            {
                                                linesEditor.canEdit = false;
                                            }

                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        #endregion
    }
}

/*
 * Shows a read-only ledger of entries for the record open in the owning SigForm, with a
 * LedgerRightPanel docked on the right that supplies the option boxes, the period filters and the
 * ledger filter. FillWithData builds a SQL text from pooled fragments by marker substitution and
 * runs it. It then adds euro-converted columns, caches three balance texts and rebuilds the grid
 * columns. The first fill also wires the formatting and click handlers and adds a context menu
 * with three mutually exclusive currency views, plus a matching item for CLI, FOU and GEN records.
 * FillWithData, CurrencyMenuItem_Click and Grid_CellFormatting share state: the Checked flags of
 * the currency items and the cached balance texts decide column bindings, the balance row text and
 * number formats. Clicks on the button columns open booking or billing forms or dispatch a
 * formatted command text, and Release tears down the panel and the menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio.Forms.Booking;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Sig;
using Dialogs2;

namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer toolbox. The grid is display-only:
    /// it reports no modifications, writes nothing and offers no filter.
    /// </summary>
    [ToolboxItem(false)]
    public class Ledger : MovableGrid, IRefreshContent, INextPrevProvider, IReleasableMovableControl
    {
        /// <summary>
        /// Created lazily by the first FillWithData and set back to null by Release, so a fill
        /// after Release builds a fresh panel. Its two check boxes, two period trees and ledger
        /// selector shape the query.
        /// </summary>
        internal LedgerRightPanel rightPanel;
        /// <summary>
        /// Exists only if the first fill ran on a CLI, FOU or GEN record. For GEN records it is
        /// re-enabled or disabled on every fill from the record's flag column.
        /// </summary>
        private ToolStripMenuItem matchingMenuItem;
        /// <summary>
        /// The three currency items form a radio group that CurrencyMenuItem_Click maintains. All
        /// three are null until the first fill, and every test of the form "item != null &amp;&amp;
        /// item.Checked" falls through to the current-currency binding in that case.
        /// </summary>
        private ToolStripMenuItem accountingCurrencyMenuItem;
        private ToolStripMenuItem euroMenuItem;
        private ToolStripMenuItem currentCurrencyMenuItem;
        /// <summary>
        /// The three balance texts are filled from the second result table on each successful
        /// query. They let a currency switch rewrite the balance row without querying again, and
        /// they stay empty when the first table has no rows.
        /// </summary>
        private string accountingBalanceText = "";
        private string currencyBalanceText = "";
        private string euroBalanceText = "";
        private string euroNumberPicture = string.Concat(StringPool.GetString(806656), Api.Iif(Globals.DEC_EURO > 0, StringPool.GetString(4744), ""), Api.Replicate(StringPool.GetString(4747), Globals.DEC_EURO));
        /// <summary>
        /// Derived from Globals.CptaBasePict. One pooled token becomes a digit placeholder,
        /// followed by a separator and DEC_EURO more placeholders only when DEC_EURO is positive.
        /// Two other tokens become Globals.DebitSign and Globals.CreditSign. With DEC_EURO = 2 the
        /// token turns into one placeholder, the separator and two placeholders; with 0 it becomes
        /// the single placeholder.
        /// </summary>
        private string euroBalancePicture = Globals.CptaBasePict.Replace(StringPool.GetString(78356), string.Concat(StringPool.GetString(4747), Api.Iif(Globals.DEC_EURO <= 0, "", string.Concat(StringPool.GetString(4744), Api.Replicate(StringPool.GetString(4747), Globals.DEC_EURO))))).Replace(StringPool.GetString(30349), Globals.DebitSign).Replace(StringPool.GetString(29574), Globals.CreditSign);

        /// <summary>
        /// All setup is deferred to FillWithData, which needs the owning form and its data row.
        /// </summary>
        public Ledger()
        { }
        
        /// <summary>
        /// Returns true only when Globals.MercatorComptaAvailable is set and the current user's
        /// flag under the pooled key converts to true. FillWithData tests just the user flag, not
        /// the availability flag.
        /// </summary>
        internal static bool IsAccountingAllowed(SigBase sig)
        {
            if (Globals.MercatorComptaAvailable)
            {
                return Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(739805)]);
            }
            return false;
        }

        /// <summary>
        /// Runs the whole refresh in this order: permission check, panel setup, query build, query
        /// execution, computed columns, balance texts, column rebuild, layout restore and, on the
        /// first fill only, handler and menu wiring. Each step depends on the one before: the
        /// columns bind to fields that the computed-column step adds, and the layout string is read
        /// before the columns change.
        /// </summary>
        public override void FillWithData()
        {
            // A user without the permission flag gets no query and no panel, and the grid keeps
            // whatever it showed before.
            if (!Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(739805)]))
            {
                return;
            }
            PreFillWithData();
            SigForm sigForm = (SigForm)(object)(Form);
            // The layout is captured before any column is added and handed back to
            // ApplyColumnLayout after the rebuild, so the arrangement the user had survives a
            // refresh.
            string columnLayout = _grid.BuildColumnLayoutString();
            // The panel is built once, docked right and announced through
            // OnAssociatedPanelCreated. Later fills only call UpdateOptionStates, and only for GEN
            // records.
            if (rightPanel == null)
            {
                rightPanel = new LedgerRightPanel(this);
                rightPanel.Dock = DockStyle.Right;
                Controls.Add((Control)rightPanel);
                OnAssociatedPanelCreated(rightPanel);
            }
            else if (sigForm.Sig.Module == _SigEnum.GEN)
            {
                rightPanel.UpdateOptionStates();
            }
            // Captures the panel's current inputs. A missing selection becomes an empty string for
            // the period trees and 0 for the ledger selector, and the tests below treat those
            // values as "not set".
            bool flag = rightPanel.optionOneCheck.Checked;
            bool flag2 = rightPanel.optionTwoCheck.Checked;
            string text = (rightPanel.periodTree.SelectedValue == null) ? "" : rightPanel.periodTree.SelectedValue.ToString();
            string text2 = (rightPanel.detailPeriodTree.SelectedValue == null) ? "" : rightPanel.detailPeriodTree.SelectedValue.ToString();
            int num = (((ListControl)rightPanel.ledgerSelector).SelectedValue == null) ? 0 : Convert.ToInt32(((ListControl)rightPanel.ledgerSelector).SelectedValue);
            StringBuilder stringBuilder = new StringBuilder();
            // Starts the query from pooled fragments, with the same constant date inserted twice
            // and the same ParamsMap entry inserted twice. The text carries markers that the
            // following Replace calls fill in or remove.
            StringBuilder stringBuilder2 = stringBuilder.Append(StringPool.GetString(1721475) + Api.DateTimeSqlString(new DateTime(2999, 12, 31)) + StringPool.GetString(1726339) + Api.DateTimeSqlString(new DateTime(2999, 12, 31)) + StringPool.GetString(1727643) + Globals.ParamsMap[StringPool.GetString(78664)] + StringPool.GetString(1727664) + Globals.ParamsMap[StringPool.GetString(78664)] + StringPool.GetString(1728504));
            // The option boxes shape the query only for modules other than IMM and ANA, and for
            // GEN only when the record's pooled flag column is true. The same test later decides
            // whether an extra numeric column is added.
            if (sigForm.SigData.Module != _SigEnum.IMM && sigForm.SigData.Module != _SigEnum.ANA && (sigForm.SigData.Module != _SigEnum.GEN || Convert.ToBoolean(sigForm.DataSourceRow[StringPool.GetString(72217)])))
            {
                // With neither box checked, one fragment fills the marker; with only the second
                // box checked, another one does. When the first box is checked, this block changes
                // nothing.
                if (!flag && !flag2)
                {
                    stringBuilder.Replace(StringPool.GetString(1728581), StringPool.GetString(1728592));
                }
                else if (!flag && flag2)
                {
                    stringBuilder.Replace(StringPool.GetString(1728581), StringPool.GetString(1728657));
                }
            }
            // StringBuilder.Replace substitutes every occurrence of the marker. This and each
            // later substitution of the same marker therefore has an effect only while the marker
            // is still present in the text, for instance when an earlier inserted fragment
            // contains it again.
            if (!flag2)
            {
                StringBuilder stringBuilder3 = stringBuilder.Replace(StringPool.GetString(1728581), StringPool.GetString(1728762));
            }
            // Period values pass through Api.UnquoteSql before insertion. The main period and the
            // detail period each wrap their value in their own clause fragment.
            if (text.Trim() != "")
            {
                stringBuilder.Replace(StringPool.GetString(1728581), StringPool.GetString(1728831) + Api.UnquoteSql(text.ToString()) + StringPool.GetString(69811));
            }
            if (text2.Trim() != "")
            {
                StringBuilder stringBuilder4 = stringBuilder.Replace(StringPool.GetString(1728581), StringPool.GetString(1728890) + Api.UnquoteSql(text2.ToString()) + StringPool.GetString(69811));
            }
            // The ledger selector counts only when both periods are empty. For example, periods ""
            // and "" with ledger 3 insert 3, while any chosen period makes the selector ignored.
            if (text.Trim() == "" && text2.Trim() == "" && num != 0)
            {
                StringBuilder stringBuilder5 = stringBuilder.Replace(StringPool.GetString(1728581), StringPool.GetString(1728949) + num.ToString() + StringPool.GetString(16911));
            }

            // Removes any marker still left, so no unfilled marker reaches the server.
            StringBuilder stringBuilder6 = stringBuilder.Replace(StringPool.GetString(1728581), "");
            // Inserts the module name in lower case into a pooled fragment; module CLI, for
            // instance, contributes cli.
            StringBuilder stringBuilder7 = stringBuilder.Replace(StringPool.GetString(1729002), StringPool.GetString(1729031) + sigForm.SigData.Module.ToString().ToLower() + StringPool.GetString(1714648));

            // ANA records get a fixed series of substitutions, some of which delete a fragment by
            // replacing it with an empty string.
            if (sigForm.SigData.Module == _SigEnum.ANA)
            {
                StringBuilder stringBuilder8 = stringBuilder.Replace(StringPool.GetString(1729040), StringPool.GetString(1729071));
                StringBuilder stringBuilder9 = stringBuilder.Replace(StringPool.GetString(1729094), StringPool.GetString(1729129));
                stringBuilder.Replace(StringPool.GetString(1729156), StringPool.GetString(1729308));
                StringBuilder stringBuilder11 = stringBuilder.Replace(StringPool.GetString(1729365), StringPool.GetString(1729382));
                stringBuilder.Replace(StringPool.GetString(1729407), "");
                stringBuilder.Replace(StringPool.GetString(1729428), StringPool.GetString(1729527));
                StringBuilder stringBuilder13 = stringBuilder.Replace(StringPool.GetString(1729620), StringPool.GetString(1729707));
                StringBuilder stringBuilder14 = stringBuilder.Replace(StringPool.GetString(1729788), StringPool.GetString(1729952));
            }
            // The appended format fragment receives sigForm.Sig.Module, whereas the branches
            // around it test sigForm.SigData.Module.
            stringBuilder.AppendFormat(StringPool.GetString(1730005), sigForm.Sig.Module);
            // For GEN records a value is looked up using the record's pooled key column. If it is
            // non-empty and differs from the ParamsMap entry, two more substitutions rewrite the
            // query, one of them injecting the looked-up value after UnquoteSql.
            if (sigForm.SigData.Module == _SigEnum.GEN)
            {
                string text3 = MercatorController.xFunctions.xLookUpString(StringPool.GetString(26678), StringPool.GetString(27813), sigForm.DataSourceRow[StringPool.GetString(71954)].ToString(), StringPool.GetString(1542576)).TrimEnd();
                if (text3 != "")
                {
                    if (text3 != Globals.ParamsMap[StringPool.GetString(67324)])
                    {
                        stringBuilder.Replace(StringPool.GetString(60286), StringPool.GetString(1730056));
                        StringBuilder stringBuilder16 = stringBuilder.Replace(StringPool.GetString(1730163), StringPool.GetString(1730234) + Api.UnquoteSql(text3) + StringPool.GetString(1730313));
                    }
                }
            }
            // The whole builder text is used as a composite format string, so any literal brace in
            // the fragments has to be doubled or string.Format throws. {0} receives the record key
            // padded to ten characters and unquoted, and {1} receives a language-dependent pooled
            // string.
            string text4 = string.Format(stringBuilder.ToString(), Api.UnquoteSql(sigForm.DataSourceRow[sigForm.SigData.Letter1 + StringPool.GetString(716470)].ToString().PadRight(10)), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(23982), StringPool.GetString(703053), StringPool.GetString(23982)));
            // A customizer implementing IStringUpdater gets the last word and may rewrite the
            // finished SQL.
            if (sigForm.Sig.customizer != null)
            {
                if (sigForm.Sig.customizer is IStringUpdater)
                {
                    text4 = ((IStringUpdater)sigForm.Sig.customizer).StringUpdate(text4);
                }
            }
            // A date-format prefix chosen by Globals.DateMdyFlag is prepended to the query, which
            // then runs against Globals.RepData.
            DataSet dataSet = Api.Zselect(Globals.RepData, StringPool.GetString(937743) + Api.Iif(Globals.DateMdyFlag, StringPool.GetString(937774), StringPool.GetString(937781)) + StringPool.GetString(5503) + text4);
            // When nothing comes back, the method stops here; columns, bindings and balance texts
            // keep their previous state.
            if (dataSet == null || dataSet.Tables.Count < 1)
            {
                return;
            }
            Api.TrimEndDataTable(dataSet.Tables[0]);
            // Adds three computed columns to the first table: a string holding the same ParamsMap
            // value on every row, and two doubles holding the two amount columns divided by
            // Globals.TAUX_EUR and rounded to Globals.DEC_EURO decimals. Math.Round rounds halves
            // to even: 100 / 8 = 12.5 with DEC_EURO 0 gives 12. These fields are what the euro
            // view binds to.
            DataColumn dataColumn = dataSet.Tables[0].Columns.Add(StringPool.GetString(1667215), typeof(string));
            DataColumn dataColumn2 = dataSet.Tables[0].Columns.Add(StringPool.GetString(1692040), typeof(double));
            DataColumn dataColumn3 = dataSet.Tables[0].Columns.Add(StringPool.GetString(1692059), typeof(double));
            foreach (DataRow dataRow in dataSet.Tables[0].Rows)
            {
                dataRow[StringPool.GetString(1667215)] = Globals.ParamsMap[StringPool.GetString(568036)];
                dataRow[StringPool.GetString(1692040)] = Math.Round(Convert.ToDouble(dataRow[StringPool.GetString(356393)]) / Globals.TAUX_EUR, Globals.DEC_EURO);
                dataRow[StringPool.GetString(1692059)] = Math.Round(Convert.ToDouble(dataRow[StringPool.GetString(26513)]) / Globals.TAUX_EUR, Globals.DEC_EURO);
            }
            // The balance texts are cleared before they are recomputed, so an empty first table
            // leaves all three empty.
            this.accountingBalanceText = "";
            this.currencyBalanceText = "";
            this.euroBalanceText = "";
            // The balances come from the first row of the second result table, so the query has to
            // return that table whenever the first has rows. The euro balance uses the same
            // division and rounding as the row amounts, but is formatted with euroBalancePicture.
            if (dataSet.Tables[0].Rows.Count > 0)
            {
                this.accountingBalanceText = Api.Transform(Convert.ToDouble(dataSet.Tables[1].Rows[0][StringPool.GetString(457709)]), Globals.PictCptaDC);
                this.euroBalanceText = Api.Transform(Math.Round(Convert.ToDouble(dataSet.Tables[1].Rows[0][StringPool.GetString(457709)]) / Globals.TAUX_EUR, Globals.DEC_EURO), this.euroBalancePicture);
                // The row's decimal count shapes the currency picture. With 0, the token becomes
                // one digit placeholder; with 2, it becomes a pooled prefix followed by two
                // placeholders.
                int num2 = Convert.ToInt32(dataSet.Tables[1].Rows[0][StringPool.GetString(26571)]);
                this.currencyBalanceText = Api.Transform(Convert.ToDouble(dataSet.Tables[1].Rows[0][StringPool.GetString(1692167)]), Globals.CptaBasePict.Replace(StringPool.GetString(78356), (num2 == 0) ? StringPool.GetString(4747) : (StringPool.GetString(1730388) + Api.Replicate(StringPool.GetString(4747), num2))));
                // The last row carries the balance in its text field. It gets the accounting
                // balance when that view is checked and the currency balance text otherwise.
                // CurrencyMenuItem_Click rewrites the same cell later.
                if (this.accountingCurrencyMenuItem != null && this.accountingCurrencyMenuItem.Checked)
                {
                    dataSet.Tables[0].Rows[dataSet.Tables[0].Rows.Count - 1][StringPool.GetString(30386)] = this.accountingBalanceText;
                }
                else
                {
                    dataSet.Tables[0].Rows[dataSet.Tables[0].Rows.Count - 1][StringPool.GetString(30386)] = this.currencyBalanceText;
                }
            }
            // A null DataSource means this is the first fill, and the one-time wiring further down
            // depends on this flag read before DataSource is assigned.
            bool flag3 = _grid.DataSource == null;
            _grid.BlockCtrlArrows = true;
            // Turning off AutoGenerateColumns means only the columns added explicitly below
            // appear. AllowRupture enables the grouping that the
            // RupturableDataGridViewTextBoxColumn columns and the rupture sums rely on.
            _grid.AutoGenerateColumns = false;
            _grid.AllowRupture = true;
            _grid.DataSource = dataSet.Tables[0];
            _grid.ReadOnly = true;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The visible columns are added in display order, each bound by DataPropertyName to a
            // field of the query result. The column names are reused by the click and formatting
            // handlers to recognise columns.
            int num3 = _grid.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(70151), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1150092), StringPool.GetString(1150105), StringPool.GetString(1150120))));
            _grid.Columns[StringPool.GetString(70151)].Width = 90;
            _grid.Columns[StringPool.GetString(70151)].DataPropertyName = StringPool.GetString(70151);
            int num4 = _grid.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(23601), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(847130), StringPool.GetString(1730393), StringPool.GetString(694330))));
            _grid.Columns[StringPool.GetString(23601)].Width = 64;
            _grid.Columns[StringPool.GetString(23601)].DataPropertyName = StringPool.GetString(23601);
            int num5 = _grid.Columns.Add(StringPool.GetString(26560), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(847154), StringPool.GetString(847154), StringPool.GetString(847163)));
            _grid.Columns[StringPool.GetString(26560)].Width = 75;
            _grid.Columns[StringPool.GetString(26560)].DataPropertyName = StringPool.GetString(26560);
            _grid.Columns[StringPool.GetString(26560)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            int num6 = _grid.Columns.Add(StringPool.GetString(33195), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(235054), StringPool.GetString(707964), StringPool.GetString(235054)));
            _grid.Columns[StringPool.GetString(33195)].Width = 68;
            _grid.Columns[StringPool.GetString(33195)].DataPropertyName = StringPool.GetString(33195);
            // Uses the same Globals.DateMdyFlag switch as the query prefix, so dates display in
            // the order the query was prepared for.
            _grid.Columns[StringPool.GetString(33195)].DefaultCellStyle.Format = Api.Iif(Globals.DateMdyFlag, StringPool.GetString(446004), StringPool.GetString(445983));
            _grid.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(30407), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(848020), StringPool.GetString(848020), StringPool.GetString(848029))));
            _grid.Columns[StringPool.GetString(30407)].Width = 149;
            // Display column 30407 is bound to data field 30386, the field that receives the
            // balance text on the last row.
            _grid.Columns[StringPool.GetString(30407)].DataPropertyName = StringPool.GetString(30386);
            _grid.Columns.Add(StringPool.GetString(356393), Api.Iif_langue(Globals.Langue, 44));
            _grid.Columns[StringPool.GetString(356393)].Width = 100;
            // Each amount column binds to one of three prepared fields depending on the currency
            // view. On the first fill the items are still null, so the current-currency fields are
            // bound, matching the current item that starts checked.
            if (this.accountingCurrencyMenuItem != null && this.accountingCurrencyMenuItem.Checked)
            {
                _grid.Columns[StringPool.GetString(356393)].DataPropertyName = StringPool.GetString(356393);
            }
            else if (this.euroMenuItem != null && this.euroMenuItem.Checked)
            {
                _grid.Columns[StringPool.GetString(356393)].DataPropertyName = StringPool.GetString(1692040);
            }
            else
            {
                _grid.Columns[StringPool.GetString(356393)].DataPropertyName = StringPool.GetString(1239099);
            }
            _grid.Columns[StringPool.GetString(356393)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // PictCpta is only the default format: Grid_CellFormatting replaces it row by row
            // unless the accounting view is checked.
            _grid.Columns[StringPool.GetString(356393)].DefaultCellStyle.Format = Globals.PictCpta;
            int num7 = _grid.Columns.Add(StringPool.GetString(26513), Api.Iif_langue(Globals.Langue, 45));
            _grid.Columns[StringPool.GetString(26513)].Width = 100;
            if (this.accountingCurrencyMenuItem != null && this.accountingCurrencyMenuItem.Checked)
            {
                _grid.Columns[StringPool.GetString(26513)].DataPropertyName = StringPool.GetString(26513);
            }
            else if (this.euroMenuItem != null && this.euroMenuItem.Checked)
            {
                _grid.Columns[StringPool.GetString(26513)].DataPropertyName = StringPool.GetString(1692059);
            }
            else
            {
                _grid.Columns[StringPool.GetString(26513)].DataPropertyName = StringPool.GetString(1239116);
            }
            _grid.Columns[StringPool.GetString(26513)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            _grid.Columns[StringPool.GetString(26513)].DefaultCellStyle.Format = Globals.PictCpta;
            // This narrow, unheaded column also follows the currency view and is passed to both
            // rupture sums below.
            int num8 = _grid.Columns.Add(StringPool.GetString(734175), "");
            _grid.Columns[StringPool.GetString(734175)].Width = 32;
            if (this.accountingCurrencyMenuItem != null && this.accountingCurrencyMenuItem.Checked)
            {
                _grid.Columns[StringPool.GetString(734175)].DataPropertyName = StringPool.GetString(1239165);
            }
            else if (this.euroMenuItem != null && this.euroMenuItem.Checked)
            {
                _grid.Columns[StringPool.GetString(734175)].DataPropertyName = StringPool.GetString(1667215);
            }
            else
            {
                _grid.Columns[StringPool.GetString(734175)].DataPropertyName = StringPool.GetString(360879);
            }
            // Image button column that Grid_CellSuperClick treats as the entry-detail button.
            DataGridViewHidableButtonXColumn dataGridViewHidableButtonXColumn = new DataGridViewHidableButtonXColumn();
            dataGridViewHidableButtonXColumn.Name = StringPool.GetString(1667364);
            dataGridViewHidableButtonXColumn.Image = (Image)Resources2.ecriture;
            int num9 = _grid.Columns.Add(dataGridViewHidableButtonXColumn);
            _grid.Columns[StringPool.GetString(1667364)].Width = 34;
            _grid.Columns[StringPool.GetString(1667364)].HeaderText = "";
            // Text button column whose caption comes from UseColumnTextForButtonValue. Its font
            // size is 5 for ApiLangues.D and 6 otherwise.
            DataGridViewHidableButtonXColumn dataGridViewHidableButtonXColumn2 = new DataGridViewHidableButtonXColumn();
            dataGridViewHidableButtonXColumn2.Name = StringPool.GetString(1667470);
            DataGridViewButtonColumn dataGridViewButtonColumn = dataGridViewHidableButtonXColumn2;
            dataGridViewButtonColumn.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(353499), StringPool.GetString(353506), StringPool.GetString(85732));
            dataGridViewHidableButtonXColumn2.DefaultCellStyle.Font = new Font(StringPool.GetString(710522), (float)((Globals.Langue == ApiLangues.D) ? 5 : 6));
            dataGridViewButtonColumn.UseColumnTextForButtonValue = true;
            int num10 = _grid.Columns.Add(dataGridViewHidableButtonXColumn2);
            _grid.Columns[StringPool.GetString(1667470)].Width = 34;
            _grid.Columns[StringPool.GetString(1667470)].HeaderText = "";
            // Always added. Its header is empty when Globals.ApplicationKind has its default
            // value.
            DataGridViewHidableButtonXColumn dataGridViewHidableButtonXColumn3 = new DataGridViewHidableButtonXColumn();
            dataGridViewHidableButtonXColumn3.Name = StringPool.GetString(1730404);
            DataGridViewHidableButtonXColumn dataGridViewHidableButtonXColumn4 = dataGridViewHidableButtonXColumn3;
            dataGridViewHidableButtonXColumn4.HeaderText = (Globals.ApplicationKind == default(MercatorAppl)) ? "" : _Divers.Iif_langue(Globals.Langue, StringPool.GetString(12802), StringPool.GetString(703053), StringPool.GetString(29574));
            dataGridViewHidableButtonXColumn3.Image = (Image)Resources2._catch;
            _grid.Columns.Add(dataGridViewHidableButtonXColumn3);
            _grid.Columns[StringPool.GetString(1730404)].Width = 34;
            // Added only when ApplicationKind is not the default, the user's second permission
            // flag is true and the module is CLI or FOU. The handlers match this column by name,
            // so for other records its branches never run.
            if (Globals.ApplicationKind != default(MercatorAppl) && Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(739792)]))
            {
                    if (sigForm.SigData.Module == _SigEnum.CLI || sigForm.SigData.Module == _SigEnum.FOU)
                    {
                    DataGridViewHidableButtonXColumn dataGridViewHidableButtonXColumn5 = new DataGridViewHidableButtonXColumn();
                    dataGridViewHidableButtonXColumn5.Name = StringPool.GetString(1730427);
                    DataGridViewHidableButtonXColumn dataGridViewHidableButtonXColumn6 = dataGridViewHidableButtonXColumn5;
                    dataGridViewHidableButtonXColumn6.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(577152), StringPool.GetString(29574), StringPool.GetString(909757));
                        dataGridViewHidableButtonXColumn5.Image = (Image)Resources2._catch;
                        int num11 = _grid.Columns.Add(dataGridViewHidableButtonXColumn5);
                        _grid.Columns[StringPool.GetString(1730427)].Width = 34;
                    }
            }
            // Same test as the query options above. The column's cells are coloured by
            // Grid_CellFormatting: green bold when positive, italic when negative, blank when
            // zero.
            if (sigForm.SigData.Module != _SigEnum.IMM && sigForm.SigData.Module != _SigEnum.ANA && (sigForm.SigData.Module != _SigEnum.GEN || Convert.ToBoolean(sigForm.DataSourceRow[StringPool.GetString(72217)])))
            {
                int num12 = _grid.Columns.Add(StringPool.GetString(27796), Api.Iif_langue(Globals.Langue, StringPool.GetString(1421755), StringPool.GetString(1421772), StringPool.GetString(1421791)));
                _grid.Columns[StringPool.GetString(27796)].Width = 85;
                _grid.Columns[StringPool.GetString(27796)].DataPropertyName = StringPool.GetString(27796);
                _grid.Columns[StringPool.GetString(27796)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                _grid.Columns[StringPool.GetString(27796)].DefaultCellStyle.Format = StringPool.GetString(1730450);
            }
            // Added only when Globals.MercatorOptions contains the pooled option code and the
            // module is GEN, FOU or CLI.
            if (Globals.MercatorOptions.IndexOf(StringPool.GetString(986191)) > -1 && (sigForm.SigData.Module == _SigEnum.GEN || sigForm.SigData.Module == _SigEnum.FOU || sigForm.SigData.Module == _SigEnum.CLI))
            {
                _grid.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(1730501), ""));
                _grid.Columns[StringPool.GetString(1730501)].Width = 22;
                _grid.Columns[StringPool.GetString(1730501)].DataPropertyName = StringPool.GetString(1730501);
                _grid.Columns[StringPool.GetString(1730501)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            // Hidden columns carry data the handlers read from the row. 26547 is the row marker
            // whose value 254 triggers special handling, 45518 feeds the billing lookup, 26571 is
            // the decimal count used in formats, and 9782 and 27911 feed the booking form. Column
            // 723120 is bound to a differently named field.
            _grid.Columns.Add(StringPool.GetString(26547), StringPool.GetString(26547));
            _grid.Columns[StringPool.GetString(26547)].Visible = false;
            _grid.Columns[StringPool.GetString(26547)].DataPropertyName = StringPool.GetString(26547);
            int num13 = _grid.Columns.Add(StringPool.GetString(45518), StringPool.GetString(45518));
            _grid.Columns[StringPool.GetString(45518)].Visible = false;
            _grid.Columns[StringPool.GetString(45518)].DataPropertyName = StringPool.GetString(45518);
            int num14 = _grid.Columns.Add(StringPool.GetString(26571), StringPool.GetString(26571));
            _grid.Columns[StringPool.GetString(26571)].Visible = false;
            _grid.Columns[StringPool.GetString(26571)].DataPropertyName = StringPool.GetString(26571);
            int num15 = _grid.Columns.Add(StringPool.GetString(723120), StringPool.GetString(723120));
            _grid.Columns[StringPool.GetString(723120)].Visible = false;
            _grid.Columns[StringPool.GetString(723120)].DataPropertyName = StringPool.GetString(1730510);
            _grid.Columns.Add(StringPool.GetString(9782), StringPool.GetString(9782));
            _grid.Columns[StringPool.GetString(9782)].Visible = false;
            _grid.Columns[StringPool.GetString(9782)].DataPropertyName = StringPool.GetString(9782);
            int num16 = _grid.Columns.Add(StringPool.GetString(27911), StringPool.GetString(27911));
            _grid.Columns[StringPool.GetString(27911)].Visible = false;
            _grid.Columns[StringPool.GetString(27911)].DataPropertyName = StringPool.GetString(27911);
            // A new list replaces any earlier one. It makes both amount columns summed per group,
            // each paired with column 734175 and the decimal column 26571.
            _grid.RuptureCalculationColumnsList = new List<DataGridViewColumnForRuptureCalculation>();
            _grid.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(_grid.Columns[StringPool.GetString(356393)], RuptureCalculations.Sum, _grid.Columns[StringPool.GetString(734175)], _grid.Columns[StringPool.GetString(26571)]));
            _grid.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(_grid.Columns[StringPool.GetString(26513)], RuptureCalculations.Sum, _grid.Columns[StringPool.GetString(734175)], _grid.Columns[StringPool.GetString(26571)]));
            _grid.DataError += new DataGridViewDataErrorEventHandler(Grid_DataError);
            // The saved layout is applied only after all columns exist, and the base hook runs
            // after that.
            _grid.ApplyColumnLayout(columnLayout);
            OnAfterColumnsCreated();
            // One-time wiring, guarded by the first-fill flag so that handlers and menu items are
            // not added twice on later fills.
            if (flag3)
            {
                _grid.PrefUserName = StringPool.GetString(1730531) + Api.Proper(sigForm.SigData.Module.ToString());
                _grid.CellFormatting += new DataGridViewCellFormattingEventHandler(Grid_CellFormatting);
                _grid.CellSuperClick += new CellSuperClickHandler(Grid_CellSuperClick);
                _grid.ContextMenuStripGrid.Items.Add((ToolStripItem)new ToolStripSeparator());
                // The current-currency view starts checked, consistent with the bindings chosen
                // above while the items were null.
                this.currentCurrencyMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1238821), StringPool.GetString(1238854), StringPool.GetString(1238883)));
                this.currentCurrencyMenuItem.Name = StringPool.GetString(1671431);
                this.currentCurrencyMenuItem.Checked = true;
                this.currentCurrencyMenuItem.Click += new EventHandler(CurrencyMenuItem_Click);
                int num18 = _grid.ContextMenuStripGrid.Items.Add((ToolStripItem)this.currentCurrencyMenuItem);
                this.accountingCurrencyMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1232309), StringPool.GetString(1232336), StringPool.GetString(1232361)));
                this.accountingCurrencyMenuItem.Name = StringPool.GetString(1671452);
                this.accountingCurrencyMenuItem.Click += new EventHandler(CurrencyMenuItem_Click);
                int num19 = _grid.ContextMenuStripGrid.Items.Add((ToolStripItem)this.accountingCurrencyMenuItem);
                this.euroMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1232390), StringPool.GetString(1232427), StringPool.GetString(1232454)));
                this.euroMenuItem.Name = StringPool.GetString(1671471);
                this.euroMenuItem.Click += new EventHandler(CurrencyMenuItem_Click);
                int num20 = _grid.ContextMenuStripGrid.Items.Add((ToolStripItem)this.euroMenuItem);
                // The matching item is offered only for CLI, FOU and GEN records, behind its own
                // separator.
                if (sigForm.SigData.Module == _SigEnum.CLI || sigForm.SigData.Module == _SigEnum.FOU || sigForm.SigData.Module == _SigEnum.GEN)
                {
                    _grid.ContextMenuStripGrid.Items.Add((ToolStripItem)new ToolStripSeparator());
                    this.matchingMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1730546), StringPool.GetString(1730557), StringPool.GetString(1730574)));
                    this.matchingMenuItem.Name = StringPool.GetString(1730589);
                    this.matchingMenuItem.Click += new EventHandler(MatchingMenuItem_Click);
                    int num21 = _grid.ContextMenuStripGrid.Items.Add((ToolStripItem)this.matchingMenuItem);
                }
            }
            // Re-evaluated on every fill because the open record, and so its flag column, can
            // change between fills.
            if (this.matchingMenuItem != null && sigForm.SigData.Module == _SigEnum.GEN)
            {
                this.matchingMenuItem.Enabled = Convert.ToBoolean(sigForm.DataSourceRow[StringPool.GetString(72217)]);
            }
        }

        /// <summary>
        /// Maps the module to a category id: 2 for CLI, 3 for FOU, and 1 otherwise, which among the
        /// modules that get this item means GEN.
        /// </summary>
        private void MatchingMenuItem_Click(object sender, EventArgs e)
        {
            SigForm sigForm = (SigForm)(object)(Form);
            int catId = 1;
            if (sigForm.SigData.Module == _SigEnum.CLI)
            {
                catId = 2;
            }
            else if (sigForm.SigData.Module == _SigEnum.FOU)
            {
                catId = 3;
            }
            // When the pooled module check passes, the matching form opens directly; otherwise a
            // command text is formatted.
            if (_Divers.IsModuleSelnora(StringPool.GetString(60805)))
            {
                BookingMatchingForm.ShowStatic(catId, sigForm.DataSourceRow[sigForm.SigData.Letter1 + StringPool.GetString(716470)].ToString(), null, 0L);
                return;
            }
            // The command receives the category id, the record key escaped with Api.UnquoteFox and
            // the form's Letter1.
            string text = string.Format(StringPool.GetString(1730606), catId, Api.UnquoteFox(sigForm.DataSourceRow[sigForm.SigData.Letter1 + StringPool.GetString(716470)].ToString()), sigForm.SigData.Letter1);
            if (Globals.TunnelInstance != null)
            {
                // UseBeginInvoke is set before DoCmd on the tunnel. Without a tunnel the command
                // text is only displayed through Dialogs.Stop.
                Globals.TunnelInstance.UseBeginInvoke = true;
                Globals.TunnelInstance.DoCmd(text);
            }
            else
            {
                Dialogs.Stop(text);
            }
        }

        /// <summary>
        /// The items are created without CheckOnClick, whose default is false, so Click does not
        /// toggle them and this handler sets the exclusive check itself. Clicking the already
        /// checked item, or a sender that is none of the three, changes nothing.
        /// </summary>
        private void CurrencyMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
            if (toolStripMenuItem.Checked)
            {
                return;
            }
            if (toolStripMenuItem == this.currentCurrencyMenuItem)
            {
                this.currentCurrencyMenuItem.Checked = true;
                this.accountingCurrencyMenuItem.Checked = false;
                this.euroMenuItem.Checked = false;
            }
            else if (toolStripMenuItem == this.accountingCurrencyMenuItem)
            {
                this.currentCurrencyMenuItem.Checked = false;
                this.accountingCurrencyMenuItem.Checked = true;
                this.euroMenuItem.Checked = false;
            }
            else if (toolStripMenuItem == this.euroMenuItem)
            {
                this.currentCurrencyMenuItem.Checked = false;
                this.accountingCurrencyMenuItem.Checked = false;
                this.euroMenuItem.Checked = true;
            }
            else
            {
                return;
            }
            // DataSource is the DataTable assigned in FillWithData. Switching views only rebinds
            // the two amount columns and column 734175 to the prepared fields and rewrites the
            // last row's balance text, with no new query. The number format follows on repaint
            // through Grid_CellFormatting.
            DataTable dataTable = (DataTable)_grid.DataSource;
            // The return statements inside these branches merely end the method; no work follows
            // the if/else chain.
            if (this.accountingCurrencyMenuItem.Checked)
            {
                _grid.Columns[StringPool.GetString(356393)].DataPropertyName = StringPool.GetString(356393);
                _grid.Columns[StringPool.GetString(26513)].DataPropertyName = StringPool.GetString(26513);
                _grid.Columns[StringPool.GetString(734175)].DataPropertyName = StringPool.GetString(1239165);
                if (dataTable.Rows.Count > 0)
                {
                    dataTable.Rows[dataTable.Rows.Count - 1][StringPool.GetString(30386)] = this.accountingBalanceText;
                    return;
                }
            }
            else if (this.euroMenuItem.Checked)
            {
                _grid.Columns[StringPool.GetString(356393)].DataPropertyName = StringPool.GetString(1692040);
                _grid.Columns[StringPool.GetString(26513)].DataPropertyName = StringPool.GetString(1692059);
                _grid.Columns[StringPool.GetString(734175)].DataPropertyName = StringPool.GetString(1667215);
                if (dataTable.Rows.Count > 0)
                {
                    dataTable.Rows[dataTable.Rows.Count - 1][StringPool.GetString(30386)] = this.euroBalanceText;
                    return;
                }
            }
            else
            {
                _grid.Columns[StringPool.GetString(356393)].DataPropertyName = StringPool.GetString(1239099);
                _grid.Columns[StringPool.GetString(26513)].DataPropertyName = StringPool.GetString(1239116);
                _grid.Columns[StringPool.GetString(734175)].DataPropertyName = StringPool.GetString(360879);
                if (dataTable.Rows.Count > 0)
                {
                    dataTable.Rows[dataTable.Rows.Count - 1][StringPool.GetString(30386)] = this.currencyBalanceText;
                }
            }
        }

        /// <summary>
        /// Reacts only to body cells. Rows whose marker column holds 254 are skipped, and so are
        /// rows whose 722719 cell is not a Bitmap tagged with the pooled value; the cast and the
        /// Tag read assume such a bitmap whenever the cell is non-null. The column name then
        /// decides which action runs.
        /// </summary>
        private void Grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex >= 0)
                {
                    if (!_grid.Columns.Contains(StringPool.GetString(26547)) || (_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value == DBNull.Value || Convert.ToInt32(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value) != 254))
                    {
                        if (_grid.Rows[e.RowIndex].Cells[StringPool.GetString(722719)].Value != DBNull.Value)
                        {
                            if (_grid.Rows[e.RowIndex].Cells[StringPool.GetString(722719)].Value != null)
                            {
                                if (((Bitmap)_grid.Rows[e.RowIndex].Cells[StringPool.GetString(722719)].Value).Tag.ToString() == StringPool.GetString(722843))
                                {
                                    // text stays empty when a form was opened directly. Only a
                                    // non-empty text is dispatched at the end.
                                    string text = "";
                                    if (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(1730404))
                                    {
                                        if (_Divers.IsModuleSelnora(StringPool.GetString(60805)))
                                        {
                                            Main mainForm = Globals.MainInstance;
                                            int catCodeId = Convert.ToInt32(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(9782)].Value);
                                            int recordTag = Convert.ToInt32(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value);
                                            // The grid's RuptureChar is stripped from the
                                            // operation number, which is then padded to five
                                            // characters; "12" becomes "12" followed by three
                                            // spaces. The same normalisation is repeated in every
                                            // branch below.
                                            string operationNumber = _grid.Rows[e.RowIndex].Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5);
                                            long operationDate = Convert.ToInt64(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26560)].Value);
                                            string operationDescription = _grid.Rows[e.RowIndex].Cells[StringPool.GetString(27911)].Value.ToString();
                                            // The caller string is built from pooled pieces around
                                            // the owning form's name and this control's name.
                                            string caller = StringPool.GetString(773342) + Form.Name + StringPool.GetString(571275) + Name + StringPool.GetString(571278);
                                            mainForm.ShowBookingExisting(catCodeId, recordTag, operationNumber, operationDate, operationDescription, caller);
                                        }
                                        else
                                        {
                                            text = string.Format(StringPool.GetString(1621405), _grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value, _grid.Rows[e.RowIndex].Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), _grid.Rows[e.RowIndex].Cells[StringPool.GetString(26560)].Value, _grid.Rows[e.RowIndex].Cells[StringPool.GetString(27911)].Value, StringPool.GetString(773342) + Form.Name + StringPool.GetString(571275) + Name + StringPool.GetString(571278));
                                        }
                                    }
                                    else if (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(1730427) && _grid.Rows[e.RowIndex].Cells[StringPool.GetString(45518)].Value != DBNull.Value && _grid.Rows[e.RowIndex].Cells[StringPool.GetString(45518)].Value.ToString() != "")
                                    {
                                        // For FOU records one token of the lookup query is swapped
                                        // for another before it runs.
                                        string text2 = StringPool.GetString(1730693);
                                        if (((SigForm)(object)(Form)).SigData.Module == _SigEnum.FOU)
                                        {
                                            text2 = text2.Replace(StringPool.GetString(564120), StringPool.GetString(564351));
                                        }
                                        // The 45518 value is split into its first 5 characters,
                                        // passed as Char, and its last 10, passed as Decimal. For
                                        // "ABCDE0000012345" that gives "ABCDE" and "0000012345".
                                        // The 33195 date is passed as a third parameter.
                                        DataSet dataSet = Api.Zselect(Globals.RepDataValue, text2, new MercatorSqlParam(StringPool.GetString(58946), Api.Left(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(45518)].Value.ToString(), 5), SqlDbType.Char), new MercatorSqlParam(StringPool.GetString(58963), Api.Right(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(45518)].Value.ToString(), 10), SqlDbType.Decimal), new MercatorSqlParam(StringPool.GetString(94209), _grid.Rows[e.RowIndex].Cells[StringPool.GetString(33195)].Value));
                                        // Finding no matching document ends the click silently.
                                        if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
                                        {
                                            return;
                                        }
                                        if (_Divers.IsModuleSelnora(StringPool.GetString(811452)))
                                        {
                                            // The document kind passed to ShowBillingExisting
                                            // depends only on whether the record is FOU.
                                            Globals.MainInstance.ShowBillingExisting(((SigForm)(object)(Form)).SigData.Module == _SigEnum.FOU ? StringPool.GetString(12802) : StringPool.GetString(113909), Convert.ToInt32(dataSet.Tables[0].Rows[0][StringPool.GetString(9782)]), dataSet.Tables[0].Rows[0][StringPool.GetString(4610)].ToString(), dataSet.Tables[0].Rows[0][StringPool.GetString(23601)].ToString(), Convert.ToInt64(dataSet.Tables[0].Rows[0][StringPool.GetString(26560)]));
                                        }
                                        else
                                        {
                                            // The last two format arguments are always empty
                                            // strings.
                                            text = string.Format(StringPool.GetString(1720619), new object[]
                                            {
                                                dataSet.Tables[0].Rows[0][StringPool.GetString(4610)],
                                                dataSet.Tables[0].Rows[0][StringPool.GetString(23601)],
                                                dataSet.Tables[0].Rows[0][StringPool.GetString(26560)],
                                                "",
                                                ""
                                            });
                                        }
                                    }
                                    else if (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(1667364))
                                    {
                                        // Entry-detail button: it opens BookingDetailsForm when
                                        // the pooled module check passes and otherwise builds a
                                        // command from marker, operation number and date.
                                        if (_Divers.IsModuleSelnora(StringPool.GetString(60805)))
                                        {
                                            BookingDetailsForm.ShowStatic(Convert.ToInt32(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value), _grid.Rows[e.RowIndex].Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), Convert.ToInt64(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26560)].Value));
                                            return;
                                        }
                                        else
                                        {
                                            text = string.Format(StringPool.GetString(1668008), _grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value, _grid.Rows[e.RowIndex].Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), _grid.Rows[e.RowIndex].Cells[StringPool.GetString(26560)].Value);
                                        }
                                    }
                                    else if (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(1667470))
                                    {
                                        // Second detail button, using BookingDetailsVatForm or its
                                        // own command format with the same three values.
                                        if (_Divers.IsModuleSelnora(StringPool.GetString(60805)))
                                        {
                                            BookingDetailsVatForm.ShowStatic(Convert.ToInt32(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value), _grid.Rows[e.RowIndex].Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), Convert.ToInt64(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26560)].Value));
                                            return;
                                        }
                                        else
                                        {
                                            text = string.Format(StringPool.GetString(1668081), _grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value, _grid.Rows[e.RowIndex].Cells[StringPool.GetString(23601)].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5), _grid.Rows[e.RowIndex].Cells[StringPool.GetString(26560)].Value);
                                        }
                                    }

                                    // With a tunnel the command goes through
                                    // _Divers.DoCmdWithOpenVfpForm; without one the text is only
                                    // displayed.
                                    if (text != "")
                                    {
                                        if (Globals.TunnelInstance != null)
                                        {
                                            _Divers.DoCmdWithOpenVfpForm(text);
                                        }
                                        else
                                        {
                                            Dialogs.Stop(text);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Having any DataError subscriber stops DataGridView from showing its default error
        /// dialog; this handler takes no further action.
        /// </summary>
        private void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        { }

        /// <summary>
        /// Works in two independent passes per cell. The first styles rows whose marker column
        /// holds 254; the second styles other rows that pass the same bitmap-tag test as
        /// Grid_CellSuperClick.
        /// </summary>
        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The Contains check guards against a grid whose columns are not yet built.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && _grid.Columns.Contains(StringPool.GetString(26547)))
            {
                if (_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value != DBNull.Value)
                {
                    if (Convert.ToInt32(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value) == 254)
                    {
                        if (_grid.Columns[e.ColumnIndex].Name != StringPool.GetString(356393))
                        {
                            if (_grid.Columns[e.ColumnIndex].Name != StringPool.GetString(26513))
                            {
                                if (_grid.Columns[e.ColumnIndex].Name != StringPool.GetString(734175))
                                {
                                    if (_grid.Columns[e.ColumnIndex].Name != StringPool.GetString(30407))
                                    {
                                        if (_grid.Columns[e.ColumnIndex].Name != StringPool.GetString(722719))
                                        {
                                            if (_grid.Columns[e.ColumnIndex].Name != StringPool.GetString(1667470))
                                            {
                                                if (_grid.Columns[e.ColumnIndex].Name != StringPool.GetString(1730427))
                                                {
                                                    if (_grid.Columns[e.ColumnIndex].Name != StringPool.GetString(1667364))
                                                    {
                                                        if (_grid.Columns[e.ColumnIndex].Name != StringPool.GetString(1730404))
                                                        {
                                                            // On marker-254 rows every cell is blanked except
                                                            // the amount columns, column 734175, the text
                                                            // column, the 722719 column and the four button
                                                            // columns.
                                                            e.Value = "";
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // On these rows the amounts and the text column are underlined, and the
                        // text column is right-aligned.
                        if (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(356393) || (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(26513) || _grid.Columns[e.ColumnIndex].Name == StringPool.GetString(30407)))
                        {
                            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Underline);
                        }
                        if (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(30407))
                        {
                            e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        }
                        // Buttons are hidden on marker-254 rows, matching the click handler, which
                        // ignores those rows.
                        if (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(1667364) || (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(1667470) || (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(1730404) || _grid.Columns[e.ColumnIndex].Name == StringPool.GetString(1730427))))
                        {
                            DataGridViewHidableButtonXCell dataGridViewHidableButtonXCell = (DataGridViewHidableButtonXCell)(object)_grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                            dataGridViewHidableButtonXCell.Hide = true;
                        }
                    }
                }
            }
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex >= 0)
                {
                    // The second pass uses the same entry conditions as Grid_CellSuperClick, so
                    // styling applies exactly to the rows that respond to clicks.
                    if (!_grid.Columns.Contains(StringPool.GetString(26547)) || (_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value == DBNull.Value || Convert.ToInt32(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26547)].Value) != 254))
                    {
                        if (_grid.Rows[e.RowIndex].Cells[StringPool.GetString(722719)].Value != DBNull.Value)
                        {
                            if (_grid.Rows[e.RowIndex].Cells[StringPool.GetString(722719)].Value != null)
                            {
                                if (((Bitmap)_grid.Rows[e.RowIndex].Cells[StringPool.GetString(722719)].Value).Tag.ToString() == StringPool.GetString(722843))
                                {
                                    // The billing button is disabled only when 45518 holds an
                                    // empty string; a DBNull value leaves it enabled.
                                    if (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(1730427))
                                    {
                                        if (_grid.Rows[e.RowIndex].Cells[StringPool.GetString(45518)].Value != DBNull.Value)
                                        {
                                            if (_grid.Rows[e.RowIndex].Cells[StringPool.GetString(45518)].Value.ToString() == "")
                                            {
                                                DataGridViewHidableButtonXCell dataGridViewHidableButtonXCell = (DataGridViewHidableButtonXCell)(object)_grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                                                dataGridViewHidableButtonXCell.Disable = true;
                                            }
                                        }
                                    }
                                    // The numeric column 27796 is shown green and bold when
                                    // positive, italic when negative, and blank when zero; DBNull
                                    // values are left alone.
                                    if (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(27796))
                                    {
                                        if (_grid.Rows[e.RowIndex].Cells[StringPool.GetString(27796)].Value != DBNull.Value)
                                        {
                                            long num = Convert.ToInt64(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(27796)].Value);
                                            if (num > 0L)
                                            {
                                                e.CellStyle.ForeColor = Color.FromArgb(0, 128, 0);
                                                e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold);
                                            }
                                            else if (num < 0L)
                                            {
                                                e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Italic);
                                            }
                                            else
                                            {
                                                e.Value = "";
                                            }
                                        }
                                    }
                                    // For the amount columns, the accounting view keeps
                                    // Globals.PictCpta. Every other view builds a format from the
                                    // row's decimal count: with 2 that is the pooled prefix, a
                                    // separator and two digit placeholders; with 0 it is the
                                    // prefix alone.
                                    if (_grid.Columns[e.ColumnIndex].Name == StringPool.GetString(356393) && _grid.Rows[e.RowIndex].Cells[StringPool.GetString(356393)].Value != DBNull.Value || _grid.Columns[e.ColumnIndex].Name == StringPool.GetString(26513) && _grid.Rows[e.RowIndex].Cells[StringPool.GetString(26513)].Value != DBNull.Value)
                                    {
                                        if (this.accountingCurrencyMenuItem != null)
                                        {
                                            if (this.accountingCurrencyMenuItem.Checked)
                                            {
                                                e.CellStyle.Format = Globals.PictCpta;
                                                return;
                                            }
                                        }
                                        int num2 = Convert.ToInt32(_grid.Rows[e.RowIndex].Cells[StringPool.GetString(26571)].Value);
                                        e.CellStyle.Format = StringPool.GetString(392015) + Api.Iif(num2 > 0, StringPool.GetString(4744), "") + Api.Replicate(StringPool.GetString(4747), num2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Satisfies IRefreshContent with a full refill, including the query.
        /// </summary>
        public void RefreshContent()
        {
            FillWithData();
        }

        /// <summary>
        /// Captures grid state keyed on the marker, operation number, date and description columns,
        /// refills, and then reapplies that state to the rebuilt rows. The key columns must
        /// therefore still exist after the refill.
        /// </summary>
        internal void RefreshSnapshot()
        {
            _grid.SnapshotTake(new string[]
            {
                StringPool.GetString(26547),
                StringPool.GetString(23601),
                StringPool.GetString(26560),
                StringPool.GetString(27911)
            });
            FillWithData();
            _grid.SnapshotApply();
        }

        /// <summary>
        /// The ledger never holds edits, so this is always false.
        /// </summary>
        public override bool IsModified
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Nothing is persisted: the method returns true without using the connection or the
        /// transaction.
        /// </summary>
        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            return true;
        }

        /// <summary>
        /// Filtering is switched off; FilterPrepare does nothing and Filter returns an empty
        /// string.
        /// </summary>
        public override bool Filtrable
        {
            get
            {
                return false;
            }
        }

        public override void FilterPrepare()
        { }

        public override string Filter()
        {
            return "";
        }

        /// <summary>
        /// Delegates navigation to the grid and returns an empty string when there is no grid.
        /// </summary>
        public string NextPrev(NextPrevDir dir, string[] columnNames)
        {
            if (_grid != null)
            {
                return _grid.NextPrev(dir, columnNames);
            }
            return "";
        }

        /// <summary>
        /// Releases the panel's data, removes and disposes the panel and nulls it so the next fill
        /// rebuilds it. It also detaches the matching handler and disposes the grid's context menu,
        /// setting it to null.
        /// </summary>
        public void Release()
        {
            if (this.rightPanel != null)
            {
                this.rightPanel.ReleaseData();
                Controls.Remove(this.rightPanel);
                this.rightPanel.Dispose();
                this.rightPanel = null;
            }
            if (this.matchingMenuItem != null)
            {
                this.matchingMenuItem.Click -= new EventHandler(this.MatchingMenuItem_Click);
            }
            if (_grid != null)
            {
                if (_grid.ContextMenuStripGrid != null)
                {
                    _grid.ContextMenuStripGrid.Dispose();
                    _grid.ContextMenuStripGrid = null;
                }
            }
        }
    }
}

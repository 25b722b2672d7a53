/*
 * Event wiring and handlers for the allowances form. A print handler numbers the rows of Dt,
 * builds the text of a label routine from them and passes it to ReportingTools.RunLabel. Three
 * targeting controls (the target text box, CategoryComboBox and ReferenceComboBox) clear one
 * another when one is set, and write the chosen value into every row of Dt. They then call
 * UpdateColumnVisibility, which shows the related grid columns only while none of the three holds
 * a value. Barcode import wraps the terminal's processing in temporary row lists, which exist only
 * while an after-import subscriber is attached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Dialogs2;
using RennoRio._BaseClasses;
using RennoRio.BarcodeTerm;
using RennoRio.Engine;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Reporting.ReportingClasses;
using RennoRio.Forms.Reporting.ReportingDialogs;
using RennoRio.ICustomizers;
using RennoRio.Sig;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Gescom
{
    public partial class GescomAllowancesForm
    {
        #region Events

        #region special events

        /// <summary>
        /// Each event uses explicit add/remove accessors that combine subscribers into a private
        /// delegate field, so class code can test that field for null and invoke it directly, as
        /// ImportFromBarcodeTerm does with afterImportItemsHandler.
        /// </summary>
        public event NewRowFilledEventHandler NewRowFilled { add { NewRowFilledHandler += value; } remove { NewRowFilledHandler -= value; } }
        public event AfterInsertItemEventHandler AfterInsertItem { add { afterInsertItemHandler += value; } remove { afterInsertItemHandler -= value; } }
        public event AfterImportItemsEventHandler AfterImportItems { add { afterImportItemsHandler += value; } remove { afterImportItemsHandler -= value; } }
        public event BeforeSaveEventHandler BeforeSave { add { beforeSaveHandler += value; } remove { beforeSaveHandler -= value; } }
        #endregion

        #region Private functions

        /// <summary>
        /// Asks for label options through AskLabel, writes a sequence number into every row of Dt,
        /// then builds the routine text one filtered row at a time and runs it against the row
        /// picked in the dialog.
        /// </summary>
        private void PrintAllowancesReport(object sender, EventArgs e)
        {
            int numDec = Globals.N_DEC_Q;
            var sigStock = _SigsStatic.SigByModule(_SigEnum.STOCK);
            // True only when the stock field list has the pooled key and that field is numeric;
            // this flag and whether the dialog returned Yes together choose one of four text
            // branches per row.
            var hasQuantityNumeric = sigStock.FieldList.ContainsKey(StringPool.GetString(140212)) && sigStock.FieldList[StringPool.GetString(140212)].IsNumeric;
            using (AskLabel a = new AskLabel(sigStock, false, true, true))
            {
                // When the dialog has no rows to offer, the method returns before the dialog is
                // ever shown.
                if (a.ReportTable == null || a.ReportTable.Rows.Count == 0)
                    return;
                a.ShowDialog(Globals.ScreenWindow);
                // Both OK and Yes continue; only Yes leads to the quantity typed into the dialog
                // being used.
                if (a.DialogResult == DialogResult.OK || a.DialogResult == DialogResult.Yes)
                {
                    var rowSelected = a.GetSelectedRow();
                    if (rowSelected == null)
                        return;

                    // Writes a 1-based number, left-padded with zeros to ten characters, into
                    // every row in table order, so the third row gets 0000000003; the routine text
                    // reads this value back from each row further down.
                    int i = 1;
                    foreach (DataRow dr in Dt.Rows)
                    {
                        MercatorApi.Api.SmartReplace(dr, StringPool.GetString(4610), i.ToString().PadLeft(10, '0'));
                        i++;
                    }
                    var strAux = new StringBuilder();
                    // The first placeholder of the header format is filled with the result of
                    // ZCollation applied to two pooled strings.
                    strAux.AppendFormat(StringPool.GetString(865298), MercatorApi.Api.ZCollation(StringPool.GetString(138199), StringPool.GetString(1989)));
                    strAux.AppendLine(StringPool.GetString(140414));
                    if (hasQuantityNumeric)
                        strAux.AppendLine(StringPool.GetString(140457));
                    int i2 = 0;
                    string allowancesFilter = "";
                    // From version 860 on, an extra pooled clause is appended to the row filter
                    // only if the pooled select matches at least one row; otherwise the loop uses
                    // the base filter alone.
                    if (Globals.VersionNumber >= 860)
                    {
                        DataRow[] readonlyAllowances = Dt.Select(StringPool.GetString(865470));
                        if (readonlyAllowances.Length > 0)
                            allowancesFilter = StringPool.GetString(851067);
                    }
                    foreach (DataRow dr in Dt.Select(StringPool.GetString(865519) + allowancesFilter))
                    {
                        i2++;
                        // Yes with a numeric quantity field uses the row value and the dialog
                        // quantity; Yes without it uses only the dialog quantity; OK without it
                        // uses a fixed quantity of 1; OK with it writes the longest block, which
                        // also names the depot chosen in the dialog.
                        if (a.DialogResult == DialogResult.Yes && hasQuantityNumeric)
                        {
                            
                                strAux.AppendFormat(StringPool.GetString(140506), MercatorApi.Api.UnquoteSql(dr[StringPool.GetString(4580)].ToString()));
                                strAux.AppendFormat(StringPool.GetString(140660), a.QuantityInput.Value);
                                strAux.AppendLine(StringPool.GetString(45122));
                                strAux.AppendLine(StringPool.GetString(140705));
                        }
                        else if (a.DialogResult == DialogResult.Yes && !hasQuantityNumeric)
                        {
                            strAux.AppendFormat(StringPool.GetString(140740), a.QuantityInput.Value);
                        }
                        else if (!hasQuantityNumeric)
                        {
                            strAux.AppendFormat(StringPool.GetString(140740), 1);
                        }
                        else
                        {
                            strAux.AppendLine(StringPool.GetString(140790));
                            strAux.AppendFormat(StringPool.GetString(140823), MercatorApi.Api.UnquoteSql(dr[StringPool.GetString(4580)].ToString()));
                            strAux.AppendLine(StringPool.GetString(140946));
                            strAux.AppendLine(StringPool.GetString(140979));
                            strAux.AppendLine(StringPool.GetString(140705));
                            strAux.AppendLine(StringPool.GetString(141052));
                            strAux.AppendLine(StringPool.GetString(141077));
                            strAux.AppendLine(StringPool.GetString(141112));
                            // The row value and the selected depot are both passed through
                            // UnquoteSql before being placed into the format.
                            strAux.AppendFormat(
                                StringPool.GetString(865544),
                                MercatorApi.Api.UnquoteSql(dr[StringPool.GetString(4580)].ToString()),
                                MercatorApi.Api.UnquoteSql(a.DepotCombo.SelectedValue.ToString()));
                        }
                        strAux.AppendLine(StringPool.GetString(141149));
                        // Closes the row's entry with three arguments: the row value, the running
                        // counter i2 and the ten-digit sequence number written at the start.
                        strAux.AppendFormat(StringPool.GetString(865641), MercatorApi.Api.UnquoteSql(dr[StringPool.GetString(4580)].ToString()), i2, MercatorApi.Api.UnquoteSql(dr[StringPool.GetString(4610)].ToString()));
                        i2++;
                    }
                    // The footer embeds TypeVA, so the finished text carries the current allowance
                    // type.
                    strAux.Append(StringPool.GetString(865843) + TypeVA.ToString() + StringPool.GetString(866343));
                    object objRotine;
                    // A customizer that implements IStringUpdater may rewrite the whole routine
                    // before it runs; without one, the text is used as built.
                    if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
                        objRotine = ((IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(strAux.ToString());
                    else
                        objRotine = strAux.ToString();
                    // The last argument is true only when the dialog returned Yes and the entered
                    // quantity is exactly 1.
                    ReportingTools.RunLabel(rowSelected, (string)objRotine, a.DialogResult == DialogResult.Yes && a.QuantityInput.Value == 1);
                }
            }
        }

        /// <summary>
        /// visiblePeriods is true only when the target box is empty, the category is null or 0, and
        /// the reference is null or empty; choosing category 3, for example, makes it false and
        /// hides the columns.
        /// </summary>
        private void UpdateColumnVisibility()
        {
            var visiblePeriods = (string.IsNullOrEmpty(this.TargetSigTextBox.Text) && (CategoryComboBox.SelectedValue == null || Convert.ToInt16(CategoryComboBox.SelectedValue) == 0) && (this.ReferenceComboBox.SelectedValue == null || String.IsNullOrEmpty(this.ReferenceComboBox.SelectedValue.ToString())));
            // The Purchase branch toggles five columns, including the one OnStatusComboChanged
            // fills from the category combo; other types toggle four columns.
            if (vaType == TypeVAEnum.Purchase)
            {
                this.grid.Columns[StringPool.GetString(83528)].Visible = visiblePeriods;
                this.grid.Columns[StringPool.GetString(862407)].Visible = visiblePeriods;
                this.grid.Columns[StringPool.GetString(151688)].Visible = visiblePeriods;
                this.grid.Columns[StringPool.GetString(861264)].Visible = visiblePeriods;
                this.grid.Columns[StringPool.GetString(139225)].Visible = visiblePeriods;
            }
            else
            {
                this.grid.Columns[StringPool.GetString(83541)].Visible = visiblePeriods;
                this.grid.Columns[StringPool.GetString(862424)].Visible = visiblePeriods;
                this.grid.Columns[StringPool.GetString(136190)].Visible = visiblePeriods;
                this.grid.Columns[StringPool.GetString(861354)].Visible = visiblePeriods;
            }
        }

        /// <summary>
        /// Adapter with the EventHandler signature, so UpdateColumnVisibility can be attached to
        /// control events.
        /// </summary>
        private void RefreshColumnVisibility(object sender, EventArgs e)
        {
            UpdateColumnVisibility();
        }

        /// <summary>
        /// After a successful target lookup, clears the reference and category combos, then writes
        /// the target id and one field of its DataRowSig into every row and blanks the reference
        /// column; purchase rows also get category 0.
        /// </summary>
        private void OnSuccessSearch(object sender, BindableTextBoxTargetSig.SuccessSearchEventArgs e)
        {
            // The nested checks come in order because calling ToString on a null SelectedValue
            // would throw, and the value is reset only when one is actually set.
            if (ReferenceComboBox.DataSource != null)
                if (ReferenceComboBox.SelectedValue != null)
                    if (ReferenceComboBox.SelectedValue.ToString() != "")
                        ReferenceComboBox.SelectedValue = "";
            // A category of 0 means none is chosen, so the combo is reset to a short 0 only when
            // it holds a non-zero value.
            if (CategoryComboBox.DataSource != null && CategoryComboBox.SelectedValue != null)
                if (Convert.ToInt16(CategoryComboBox.SelectedValue) != 0)
                    CategoryComboBox.SelectedValue = (short)0;
            foreach (DataRow dr in Dt.Rows)
            {
                if (vaType == TypeVAEnum.Purchase)
                {
                    dr[StringPool.GetString(83528)] = e.IdSig;
                    dr[StringPool.GetString(151688)] = e.DataRowSig[StringPool.GetString(151688)];
                    dr[StringPool.GetString(861264)] = "";
                    dr[StringPool.GetString(139225)] = 0;
                }
                else
                {
                    dr[StringPool.GetString(83541)] = e.IdSig;
                    dr[StringPool.GetString(136190)] = e.DataRowSig[StringPool.GetString(136190)];
                    dr[StringPool.GetString(861354)] = "";
                }
            }
        }

        /// <summary>
        /// Handles the category combo: a non-zero category clears the target box and the reference,
        /// stamps the category into every row and blanks the columns that the Purchase branch of
        /// UpdateColumnVisibility toggles. A null or zero category changes no rows, but visibility
        /// is recomputed either way.
        /// </summary>
        private void OnStatusComboChanged(object sender, EventArgs e)
        {
            if (CategoryComboBox.SelectedValue != null)
                if (Convert.ToInt16(CategoryComboBox.SelectedValue) != 0)
                {
                    if (this.TargetSigTextBox.Text != "")
                    {
                        this.TargetSigTextBox.Text = "";
                        // The lookup is also applied with an empty key, so it follows the cleared
                        // text and not just the displayed value.
                        this.TargetSigTextBox.ApplyLookup("");
                    }

                    if (ReferenceComboBox.DataSource != null && ReferenceComboBox.SelectedValue != null)
                        if (ReferenceComboBox.SelectedValue.ToString() != "")
                            ReferenceComboBox.SelectedValue = "";

                    foreach (DataRow dr in Dt.Rows)
                    {
                        dr[StringPool.GetString(139225)] = CategoryComboBox.SelectedValue;
                        dr[StringPool.GetString(83528)] = "";
                        dr[StringPool.GetString(151688)] = "";
                        dr[StringPool.GetString(861264)] = "";
                    }
                }
            UpdateColumnVisibility();
        }

        /// <summary>
        /// Handles ReferenceComboBox: a non-empty reference clears the target box and resets the
        /// category to 0, then writes the reference into every row and blanks the target columns;
        /// an empty reference changes no rows.
        /// </summary>
        private void OnCategoryComboChanged(object sender, EventArgs e)
        {
            if (ReferenceComboBox.SelectedValue != null)
                if (ReferenceComboBox.SelectedValue.ToString() != "")
                {
                    if (this.TargetSigTextBox.Text != "")
                    {
                        this.TargetSigTextBox.Text = "";
                        this.TargetSigTextBox.ApplyLookup("");
                    }
                    if (CategoryComboBox.DataSource != null && CategoryComboBox.SelectedValue != null)
                        if (Convert.ToInt16(CategoryComboBox.SelectedValue) != 0)
                            CategoryComboBox.SelectedValue = (short)0;
                    foreach (DataRow dr in Dt.Rows)
                    {
                        // The column written depends on vaType, matching the column pair that
                        // UpdateColumnVisibility toggles for each type.
                        dr[vaType == TypeVAEnum.Purchase ? StringPool.GetString(861264) : StringPool.GetString(861354)] = ReferenceComboBox.SelectedValue;
                        if (vaType == TypeVAEnum.Purchase)
                        {
                            dr[StringPool.GetString(151688)] = "";
                            dr[StringPool.GetString(83528)] = "";
                            dr[StringPool.GetString(139225)] = 0;
                        }
                        else
                        {
                            dr[StringPool.GetString(136190)] = "";
                            dr[StringPool.GetString(83541)] = "";
                        }
                    }
                }
            UpdateColumnVisibility();
        }

        /// <summary>
        /// The sub-category column is hidden while a sub-category is chosen, since every row is
        /// then given that same value, and shown again when the combo is empty.
        /// </summary>
        private void OnFilterComboChanged(object sender, EventArgs e)
        {
            grid.Columns[StringPool.GetString(1892)].Visible = !(SubCategoryComboBox.SelectedValue != null && SubCategoryComboBox.SelectedValue.ToString() != "");
            foreach (DataRow dr in Dt.Rows)
                dr[StringPool.GetString(1892)] = SubCategoryComboBox.SelectedValue;
        }

        /// <summary>
        /// The row lists are created before ProcessImportItems runs and only when there is an
        /// after-import subscriber. They are passed to that subscriber as arrays afterwards; with
        /// no subscriber they are never touched.
        /// </summary>
        private void ImportFromBarcodeTerm(BarcodeTerm.BarcodeTerm barcodeTerm)
        {
            if (afterImportItemsHandler != null)
            {
                this.SelectedRows = new List<DataRow>();
                this.PendingRows = new List<DataRow>();
            }
            barcodeTerm.ProcessImportItems(this);
            if (afterImportItemsHandler != null)
            {
                afterImportItemsHandler(this, new AfterImportItemsEventArgs(ImportItemsMode.FromBarcodeTerm, this.SelectedRows.ToArray(), this.PendingRows.ToArray()));
                // Both lists are set to null after the event is raised, so they last only for this
                // one import.
                this.SelectedRows = null;
                this.PendingRows = null;
            }
        }

        #endregion

        #endregion

    }
}

/*
 * Keeps the billing lines grid's VAT and tariff choices consistent with the document footer held
 * in engine.PIEDS, and reacts to combo and tab events on the billing form. LoadVatCombo builds the
 * VAT column's list in one of two ways: in edit mode from the codes that match the footer's regime
 * and date, clearing line codes that no longer match; in read-only mode from the codes already
 * used on the lines. Price-related events may ask the user first and then rerun the engine's
 * pricing over the lines, followed by CommitEdits. The type handler enables or disables tariff
 * items and resets line tariffs that no longer fit the selected type. Tab changes set the action
 * button, record which lines editor is active through ActiveEditor, and may append a new line and
 * focus it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using MercatorApi;
using MercatorHtml;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio.Engine.Gescom;
using RennoRio._BaseClasses;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Forms.Billing.BillingObjects;
using RennoRio.MovableControls.CommonObjects;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Billing
{
    public partial class BillingForm : BaseForm, IFormForMovableControls,
        IEditMenuNewDuplicateDelete, IExchangeEmit
    {
        /// <summary>
        /// In edit mode the list is always rebuilt and the method returns early; in read-only mode
        /// it is rebuilt only when refreshReadOnly is true, otherwise the column keeps its current
        /// list.
        /// </summary>
        void LoadVatCombo(bool refreshReadOnly)
        {
            List<TorlevikComboItem> items = new List<TorlevikComboItem>();
            // The grid column is looked up by the same pooled name used for the VAT code field of
            // LIGNES. If no such column exists, vatColumn is null and assigning its DataSource
            // later throws.
            DataGridViewComboBoxExColumn vatColumn = (DataGridViewComboBoxExColumn)linesEditor.Grid.Columns[StringTable.StringPool.GetString(219492)];
            if (!engine.ReadOnly)
            {
                int vatRegime = System.Convert.ToInt32(engine.PIEDS[StringTable.StringPool.GetString(26779)]);
                string filter;
                // There are two filter templates. When COD_TVA has the regime column, the filter
                // uses both the regime and the footer date, with a footer regime of 6 passed as 1.
                // Otherwise the filter uses only the footer date.
                if (engine.COD_TVA.Columns.Contains(StringTable.StringPool.GetString(26779)))
                {
                    filter = string.Format(StringTable.StringPool.GetString(1348788), vatRegime == 6 ? 1 : vatRegime,
                        Api.DateTimeSelectString(System.Convert.ToDateTime(engine.PIEDS[StringTable.StringPool.GetString(33195)])));
                }
                else
                {
                    filter = string.Format(StringTable.StringPool.GetString(1348889),
                        Api.DateTimeSelectString(System.Convert.ToDateTime(engine.PIEDS[StringTable.StringPool.GetString(33195)])));
                }
                // A line whose code is not found among the codes matching the filter gets an empty
                // code, so it never keeps a value that the rebuilt list would not contain.
                foreach (DataRow line in engine.LIGNES.Select(StringTable.StringPool.GetString(1348956)))
                {
                    // The line's code goes through UnquoteSql before it is appended to the filter
                    // text.
                    DataRow[] codes = engine.COD_TVA.Select(filter + string.Format(StringTable.StringPool.GetString(1348979),
                        Api.UnquoteSql(line[StringTable.StringPool.GetString(219492)].ToString())));
                    if (codes.Length == 0)
                        line[StringTable.StringPool.GetString(219492)] = "";
                }
                // The combo items are the filtered codes sorted by a pooled column, each built
                // from two pooled COD_TVA columns.
                foreach (DataRow code in engine.COD_TVA.Select(filter + StringTable.StringPool.GetString(1349014), StringTable.StringPool.GetString(23616)))
                {
                    items.Add(new TorlevikComboItem(code[StringTable.StringPool.GetString(23616)].ToString(), code[StringTable.StringPool.GetString(107768)].ToString()));
                }
                vatColumn.DataSource = items;
                return;
            }
            if (refreshReadOnly)
            {
                // In read-only mode, CurrentRows leaves out deleted lines, and ToTable(true, ...)
                // returns each VAT code used by the selected lines only once, even if several
                // lines share it.
                DataTable usedCodes = new DataView(engine.LIGNES, StringTable.StringPool.GetString(1348956), "", DataViewRowState.CurrentRows)
                    .ToTable(true, new string[] { StringTable.StringPool.GetString(219492) });
                foreach (DataRow usedCode in usedCodes.Rows)
                {
                    string vatCode = usedCode[StringTable.StringPool.GetString(219492)].ToString();
                    DataRow[] codes = engine.COD_TVA.Select(string.Format(StringTable.StringPool.GetString(180749), Api.UnquoteSql(vatCode)));
                    // A code missing from COD_TVA still gets an item, built from the code plus a
                    // pooled suffix, so existing lines keep an entry to show.
                    if (codes.Length == 0)
                        items.Add(new TorlevikComboItem(vatCode + StringTable.StringPool.GetString(254179), vatCode));
                    else
                        items.Add(new TorlevikComboItem(codes[0][StringTable.StringPool.GetString(23616)].ToString(), codes[0][StringTable.StringPool.GetString(107768)].ToString()));
                }
                // An empty item goes last so that lines with a blank code also match an entry.
                items.Add(new TorlevikComboItem("", ""));
                vatColumn.DataSource = items;
            }
        }

        /// <summary>
        /// Runs after a combo's selection has been validated, and can also be called with a null
        /// sender. In that case the dialog's third button label is passed as null, and comboBox
        /// stays null.
        /// </summary>
        internal void OnSelectedValueChangedAfterValidated(object sender,
            ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e)
        {
            MovableComboBox comboBox = null;
            if (sender != null)
            {
                comboBox = (MovableComboBox)sender;
                if (comboBox.ReadOnly)
                    return;
            }
            // Nothing happens when the footer's MODIF is 0 or no tariff id is set.
            if (System.Convert.ToInt32(engine.PIEDS["MODIF"]) == 0 ||
                engine.PIEDS["id_tarif"].ToString() == "")
                return;
            // Only when the Ask_Change_Price parameter exists and equals "1" is the user asked. In
            // every other case the lines keep their current prices.
            if (Globals.ParamsMap.ContainsKey("Ask_Change_Price"))
                if (Globals.ParamsMap["Ask_Change_Price"] == "1")
                {
                    // The chosen button decides what happens next: 2 leaves the prices unchanged,
                    // 3 puts the combo's previous value back, and any other result reprices the
                    // lines.
                    int resultA = Dialogs.Answer3Buttons(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1345028),
                        StringTable.StringPool.GetString(1345059), StringTable.StringPool.GetString(1345096)),
                        Api.Iif_langue(Globals.Langue, 2), Api.Iif_langue(Globals.Langue, 3),
                        sender == null ? null : Api.Iif_langue(Globals.Langue, 1));
                    if (resultA == 2) return;
                    if (resultA == 3)
                    {
                        comboBox.SelectedValue = e.SelectedValueBeforeChange;
                        return;
                    }
                    // An empty filter makes DataTable.Select return every row of LIGNES, so all
                    // eligible lines are repriced.
                    ApplyPricingToLines("");
                }
        }

        /// <summary>
        /// Lines are repriced one by one through the engine. A line is skipped when it has no
        /// article id or when any of three pooled boolean flags is true.
        /// </summary>
        void ApplyPricingToLines(string filter)
        {
            foreach (DataRow line in engine.LIGNES.Select(filter))
            {
                if (line["ID_ARTICLE"].ToString() == "") 
                    continue;
                if (System.Convert.ToBoolean(line[StringTable.StringPool.GetString(209494)]) == true)
                    continue;
                if (System.Convert.ToBoolean(line[StringTable.StringPool.GetString(210498)]) == true)
                    continue;
                if (System.Convert.ToBoolean(line[StringTable.StringPool.GetString(140034)]) == true)
                    continue;
                engine.ApplyPricingInfos(line);
            }
            // Edits are committed once after the loop, then the grid is invalidated so it repaints
            // with the new values.
            CommitEdits();
            if (linesEditor != null)
                linesEditor.Grid.Invalidate();
        }

        /// <summary>
        /// The id is compared after trimming trailing spaces, so a result that differs only by
        /// padding changes nothing. A new id is stored both in currentUniqueId and in the footer's
        /// id_sig.
        /// </summary>
        void OnSignatureSearchSucceeded(object sender,
            BindableTextBoxTargetSig.SuccessSearchEventArgs e)
        {
            if (e.IdSig.TrimEnd() != currentUniqueId)
            {
                currentUniqueId = e.IdSig.TrimEnd();
                engine.PIEDS["id_sig"] = currentUniqueId;
                // Only lines with a non-zero Modif are offered for repricing, and they are
                // repriced only if the user answers yes.
                DataRow[] modifiedLines = engine.LIGNES.Select("Modif <> 0");
                if (modifiedLines.Length > 0)
                {
                    if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1345028), StringTable.StringPool.GetString(1345059), StringTable.StringPool.GetString(1345096))))
                    {
                        foreach (DataRow line in modifiedLines)
                        {
                            var pricing = engine.ApplyPricingInfosV(line);
                        }
                        CommitEdits();
                    }
                }
            }
        }

        void LockReadOnlyCombos(object sender, System.EventArgs e)
        {
            // The combo is locked when lot tracking applies or when the label model matches with
            // serials active; the selected value is stored as cachedValue so it can be held there.
            if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193))
                && engine.LIGNES.Columns.Contains(StringTable.StringPool.GetString(4633))
                && engine.lotEngine.HasLots
                ||
                (Globals.ParamsMap["Modele_Etiquettes"] == StringTable.StringPool.GetString(2627)
                && engine.SerialEngine.HasSerials))
            {
                // The sender must be a MovableComboBox, otherwise the cast throws. Storing
                // cachedValue right after setting ReadOnly records the value shown at lock time.
                var comboBox = (RennoRio.MovableControls.MovableComboBox)sender;
                comboBox.ReadOnly = true;
                comboBox.cachedValue = comboBox.SelectedValue;

            }
        }

        /// <summary>
        /// Tariff filtering applies only to sale documents. A tariff is enabled when its
        /// id_tarif_type is empty or contains the selected type value as a substring, so "AB"
        /// allows both "A" and "B".
        /// </summary>
        void RefreshTariffAvailability(object sender,
            ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e)
        {
            MovableComboBox typeComboBox = (MovableComboBox)sender;

            if (engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
            {
                var tariffControls = FindMovableControlsBySource("id_tarif");
                foreach (Control control in tariffControls)
                {
                    if (control is MovableComboBox)
                    {
                        var tariffComboBox = (MovableComboBox)control;
                        var comboItems = (BindingList<TorlevikComboItem>)tariffComboBox.DataSource;
                        int index = 0;
                        // Combo items are matched to TARIFS rows by position: row 2 drives
                        // comboItems[2]. The item list must therefore follow the same order as
                        // TARIFS and have at least as many entries.
                        foreach (DataRow tariff in engine.TARIFS.Rows)
                        {
                            comboItems[index].Enabled =
                                tariff["id_tarif_type"].ToString() == "" ||
                                tariff["id_tarif_type"].ToString().Contains(typeComboBox.SelectedValue.ToString());
                            if (comboItems[index].Enabled == false)
                            {
                                // If the selected tariff's ShortNumber matches an item that has
                                // just been disabled, the selection falls back to Int16 0.
                                if (System.Convert.ToInt16(tariffComboBox.SelectedValue) == comboItems[index].ShortNumber)
                                    tariffComboBox.SelectedValue = System.Convert.ToInt16(0);
                            }
                            index++;
                        }
                    }
                }
                if (linesEditor != null)
                {
                    if (linesEditor.Grid.Columns.Contains("ID_TARIF"))
                    {
                        // Only the GridPro combo column type has its items filtered; any other
                        // ID_TARIF column type is left as it is.
                        if (linesEditor.Grid.Columns["ID_TARIF"] is RennoRio.GridPro.DataGridViewComboBoxColumn)
                        {
                            var tariffColumn = (RennoRio.GridPro.DataGridViewComboBoxColumn)linesEditor.Grid.Columns["ID_TARIF"];
                            var columnItems = (BindingList<TorlevikComboItem>)tariffColumn.DataSource;
                            int columnIndex = 0;
                            foreach (DataRow tariff in engine.TARIFS.Rows)
                            {
                                columnItems[columnIndex].Enabled =
                                    tariff["id_tarif_type"].ToString() == "" ||
                                    tariff["id_tarif_type"].ToString().Contains(typeComboBox.SelectedValue.ToString());
                                columnIndex++;
                            }
                            // Deleted rows are skipped because reading their fields throws. A line
                            // whose tariff is missing from TARIFS, or whose tariff has an empty
                            // type list, keeps its ID_TARIF.
                            foreach (DataRow line in engine.LIGNES.Rows)
                            {
                                if (line.RowState == DataRowState.Deleted)
                                    continue;
                                DataRow[] lineTariffs = 
                                    engine.TARIFS
                                    .Select("id_tarif = "+line["ID_TARIF"].ToString());
                                if (lineTariffs.Length > 0)
                                {
                                    if (lineTariffs[0]["id_tarif_type"].ToString() != "")
                                    {
                                        // For example, with the type "B" selected, a line using a
                                        // tariff typed "A" gets ID_TARIF set to 0.
                                        if (!lineTariffs[0]["id_tarif_type"].ToString().Contains(typeComboBox.SelectedValue.ToString()))
                                            line["ID_TARIF"] = System.Convert.ToInt16(0);
                                    }
                                }
                            }
                        }
                    }
                }

            }

            // This runs for every document type, not only sales, whenever the editor has an error
            // message. The grid, engine and message are passed on for all lines.
            if (linesEditor != null && linesEditor.errorMessage != null)
                LinesEditorReadOnlyColumnStatic.changeAllLines(linesEditor.Grid, 
                    engine, linesEditor.errorMessage);
        }

        /// <summary>
        /// The select-all sign is shown on the active editor's grid and hidden on the other. It is
        /// toggled only when the value really changes, and each grid is touched only if its editor
        /// exists.
        /// </summary>
        internal BillingFormActiveLinesEditor ActiveEditor
        {
            get { return activeLinesEditor; }
            set
            {
                var changed = !(activeLinesEditor == value);
                activeLinesEditor = value;
                if (changed)
                {
                    if (value == BillingFormActiveLinesEditor.Comparison && linesEditor != null)
                        linesEditor.Grid.SelectAllSignVisible = false;
                    if (value == BillingFormActiveLinesEditor.Standard && comparison != null)
                        comparison.Editor.Grid.SelectAllSignVisible = false;
                    if (value == BillingFormActiveLinesEditor.Comparison && comparison != null)
                        comparison.Editor.Grid.SelectAllSignVisible = true;
                    if (value == BillingFormActiveLinesEditor.Standard && linesEditor != null)
                        linesEditor.Grid.SelectAllSignVisible = true;
                }
            }
        }
        /// <summary>
        /// Gives outside callers read-only access to the same field that ActiveEditor sets.
        /// </summary>
        public BillingFormActiveLinesEditor ActiveLinesEditor
        {
            get { return activeLinesEditor; }
        }

        void OnTabChanged(object sender,
            DevComponents.DotNetBar.TabStripTabChangedEventArgs e)
        {
            if (linesEditor != null)
            {
                if (comparison == null)
                {
                    // With no comparison editor, the button is enabled only on the standard
                    // editor's own tab, and only when the document is not read-only and the editor
                    // is enabled. The standard editor is always marked active.
                    actionButton.Enabled = 
                        (linesEditor.OwningTab == e.NewTab) 
                        && !engine.isReadOnly
                        && linesEditor.Enabled;
                    ActiveEditor = BillingFormActiveLinesEditor.Standard;
                }
                else
                {
                    // On the comparison tab, the action button requires the standard editor to own
                    // that same tab; on any other tab it requires the standard editor to own it.
                    if (comparison.Editor.OwningTab == e.NewTab)
                    {
                        actionButton.Enabled = !engine.isReadOnly
                            && linesEditor.OwningTab == e.NewTab
                            && linesEditor.Enabled;
                        // The active editor follows the comparison tab regardless of whether the
                        // button ends up enabled.
                        ActiveEditor = BillingFormActiveLinesEditor.Comparison;
                    }
                    else
                    {
                        actionButton.Enabled = !engine.isReadOnly
                            && linesEditor.OwningTab == e.NewTab
                            && linesEditor.Enabled;
                        ActiveEditor = BillingFormActiveLinesEditor.Standard;
                    }
                }
            }
            // A line is appended automatically only when VersionNumber is 860 or higher,
            // Auto_Add_Lines is set, the standard editor's tab becomes current, and the engine is
            // not ReadOnly.
            if (linesEditor != null 
                && Globals.VersionNumber >= 860)
            {
                if (System.Convert.ToBoolean(BillingEngine.SEQUENC["Auto_Add_Lines"])
                    && linesEditor.OwningTab == e.NewTab)
                {
                    if (!engine.ReadOnly)
                    {
                        // No line is appended when the user comes from the comparison editor's
                        // tab, so switching between the two editors does not add a blank line each
                        // time.
                        if (comparison == null
                            || comparison.Editor == null
                            || comparison.Editor.OwningTab == null
                            || comparison.Editor.OwningTab != e.OldTab)
                        {
                            engine.AppendLine(true);
                            // The current cell moves to the first cell of the last grid row; the
                            // guard skips this on an empty grid.
                            if (linesEditor.Grid.Rows.Count > 0)
                                linesEditor.Grid.CurrentCell = linesEditor.Grid.Rows[linesEditor.Grid.Rows.Count - 1].Cells[0];
                            // Focus is given later by FocusGridAfterDelay, which gets the grid
                            // from the timer's Tag, rather than inside this tab change handler.
                            new TimerOneShot(FocusGridAfterDelay, linesEditor.Grid);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The sender must be the TimerOneShot created in OnTabChanged, with the grid stored in its
        /// Tag.
        /// </summary>
        void FocusGridAfterDelay(object sender, EventArgs e)
        {
            TimerOneShot timer = (TimerOneShot)sender;
            DataGridViewXPro grid = (DataGridViewXPro)timer.Tag;
            grid.Focus();
        }

        /// <summary>
        /// Opens the preview mode of the shared print routine.
        /// </summary>
        void OnPrintPreviewClick(object sender, EventArgs e)
        {
            PrintPrev(PrintPrevEnum.Preview);
        }
    }
}

/*
 * Sets up each editing control the lines grid hands out and reacts to what the user does in it.
 * GridEditingControlShowing runs whenever a cell enters edit mode. It enables or disables the
 * depot combo, decides whether the code and provider-time text boxes are read-only, and for stock
 * items that need extra input it prepares a provider-time or measurement popup and hooks the text
 * box's Enter event. The Enter handlers then place and show that popup and unhook themselves. The
 * combo handlers clear a combo on Back or Delete, or push a newly chosen depot onto the current
 * line.
 */
#region Using
using System;


using System.Data;
using System.Data.SqlClient;

using System.Windows.Forms;



using System.ComponentModel;




using RennoRio.Engine.Gescom;

using MercatorApi;

using RennoRio.MovableControls.Interfaces;
#endregion

namespace RennoRio.Forms.Billing.BillingObjects
{
    /// <summary>
    /// Class modèle pour les dataGrids de saisie des élements de billing
    /// </summary>
    public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
    {
        #region Private Methods
        #region Follow

        /// <summary>
        /// Runs each time a grid cell starts editing, receiving the editing control in e.Control.
        /// The grid reuses editing control instances across cells, so every property or handler set
        /// here must also be reset for cells where it should not apply; that is why each branch
        /// below either sets or clears Enabled, ReadOnly and event subscriptions.
        /// </summary>
        private void GridEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The depot cell is locked in two cases: the option is on, the table has MVT_ID and
            // the row's MVT_ID is non-empty; or the depot choice parameter is "Wms" and the row's
            // KMVMCOD is non-empty. The RowIndex < Rows.Count check keeps the grid's new-row
            // placeholder, which has no LinesTable row yet, out of the row lookups.
            if ((Globals.OptionsValue.Contains("BillingOrderLineEditor.CanChangeDepotOnLine") && grid.CurrentCell != null && grid.CurrentCell.OwningColumn.Name == "zDepot" && LinesTable.Columns.Contains("MVT_ID") && grid.CurrentCell.RowIndex < LinesTable.Rows.Count && LinesTable.Rows[grid.CurrentCell.RowIndex]["MVT_ID"].ToString() != "")
                || (Globals.ParamsMap["BillingOrderLineEditor.CanChangeDepotOnLine.Choice"] == "Wms" && grid.CurrentCell != null && grid.CurrentCell.OwningColumn.Name == "zDepot" && grid.CurrentCell.RowIndex < LinesTable.Rows.Count && LinesTable.Rows[grid.CurrentCell.RowIndex]["KMVMCOD"].ToString() != ""))
            {
                // When either lock condition holds, the control is cast directly to the combo
                // editing control, because the zDepot column is expected to produce that editor.
                DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl depotCombo = (DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl)e.Control;
                // Disabling the combo, rather than marking the column read-only, leaves the value
                // visible but prevents picking another depot for this line only.
                depotCombo.Enabled = false;
            }
            else if (e.Control is DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl)
            {
                ((DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl)e.Control).Enabled = true;
            }



            // The second stage below only applies when there is a current cell to inspect.
            if (grid.CurrentCell != null)
            {
                // Read-only handling of the code and time text boxes needs the "charnum" column,
                // which holds the stock code used for every lookup below.
                if (grid.Columns.Contains("charnum"))
                {
                    DataGridViewColumn column = grid.Columns[grid.CurrentCell.ColumnIndex];

                    // Upper-casing lets the comparisons below match the uppercase literals
                    // whatever the case of the bound property name.
                    String propertyName = column.DataPropertyName.ToUpper();

                    // Tracks whether this stage already decided the text box's ReadOnly value, so
                    // the fallback at the end does not overwrite it.
                    bool readOnlySet = false;

                    // Columns marked read-only are left alone; only editable columns get a per-row
                    // decision.
                    if (!column.ReadOnly)
                    {
                        // Only the product or article code, provider time, one string-pool
                        // property and any CARACTERISTIQUE… column get per-row rules; other
                        // editable columns fall through to the reset below.
                        if (propertyName == "PRODUITID" || propertyName == "ARTICLEID" || propertyName == "TEMPSPROVIDER" || propertyName == Dialogs2.StringPool.GetString(1358219) || propertyName.StartsWith("CARACTERISTIQUE"))
                        {
                            // The rules only apply to the custom double text box editor; other
                            // editor types skip to the combo stage.
                            if (e.Control is RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl)
                            {
                                RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl textBox = (RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl)e.Control;

                                // Provider time is read-only when the current user's
                                // GSAU_InputTime flag is false.
                                bool timeReadOnly = propertyName == "TEMPSPROVIDER" && !Convert.ToBoolean(Globals.CurrentUser["GSAU_InputTime"]);
                                // A true "pss" cell on the current row overrides that and makes
                                // provider time editable even without the user right. Example:
                                // GSAU_InputTime false and pss true gives timeReadOnly false.
                                if (timeReadOnly && grid.Columns.Contains("pss"))
                                {
                                    if (Convert.ToBoolean(grid.CurrentRow.Cells["pss"].Value)) { timeReadOnly = false; }
                                }

                                // Starts as editable and is switched to true by the serial rule or
                                // by either popup branch.
                                bool codeReadOnly = false;
                                // Records that the provider-time popup took over this cell, so the
                                // measurement branch is skipped.
                                bool providerChecked = false;

                                // The serial rule is tested from the current cell's own column,
                                // which here is the same column as propertyName.
                                if (grid.CurrentCell.OwningColumn.DataPropertyName.ToUpper() == "PRODUITID" ||
                                 grid.CurrentCell.OwningColumn.DataPropertyName.ToUpper() == "ARTICLEID")
                                {
                                    // With serial numbers required by the engine and the row's PSS
                                    // flag true, the code cannot be typed. For example,
                                    // SerialsRequired true and PSS true gives codeReadOnly true,
                                    // and neither popup is prepared.
                                    codeReadOnly = Engine.SerialsRequired &&
                                        Convert.ToBoolean(LinesTable.Rows[grid.CurrentCell.RowIndex]["PSS"]);
                                }

                                // The provider-time popup is only considered for code columns
                                // whose code is not already locked.
                                if (propertyName == "PRODUITID" || propertyName == "ARTICLEID")
                                {
                                    if (!codeReadOnly)
                                    {
                                        // The whole provider path depends on the
                                        // ColumnsWithDetailGrid option.
                                        if (Globals.OptionsValue.Contains("BillingOrderLineEditor.ColumnsWithDetailGrid"))
                                        {
                                            // It also needs the SEQUENC record's ACTIF flag to be
                                            // true.
                                            if (Convert.ToBoolean(Engine.SEQUENC["ACTIF"]))
                                            {
                                                // Without a GSAU_Type parameter the provider path is
                                                // skipped entirely.
                                                if (Globals.ParamsMap.ContainsKey("GSAU_Type"))
                                                {
                                                    // "ZK" accepts any engine Type up to 2; any other
                                                    // value is parsed as an integer and must equal
                                                    // Engine.Type. Example: "ZK" with Type 1 passes; "3"
                                                    // with Type 2 fails.
                                                    if (Globals.ParamsMap["GSAU_Type"] == "ZK" ? Engine.Type <= 2 : Engine.Type == Api.ValSafeInt(Globals.ParamsMap["GSAU_Type"]))
                                                    {
                                                        // These checks confirm that the stock signature and
                                                        // the engine's lines table expose the fields the
                                                        // provider popup works with before any query is run.
                                                        if (SignatureStock.FieldList.ContainsKey("SK_SerialMask"))
                                                        {
                                                            if (Engine.LIGNES.Columns.Contains("MVT_ID"))
                                                            {
                                                                if (Engine.LIGNES.Columns.Contains("LGL_QteStockUV"))
                                                                {
                                                                    if (Engine.LIGNES.Columns.Contains("UV_Id"))
                                                                    {
                                                                        // Fetches the stock record for the row's code
                                                                        // through the Billing_AppSigStock procedure, passing
                                                                        // the charnum value as a Char parameter.
                                                                        DataSet result = Api.Zselect(
                                                                                Globals.RepDataValue,
                                                                                "adsp_grd579685AA&Billing_AppSigStock",
                                                                                new MercatorApi.MercatorSqlParam("@code", grid.CurrentRow.Cells["charnum"].Value, SqlDbType.Char)

                                                                            );
                                                                        // A null result or an empty first table means the
                                                                        // code matched no stock record, and the cell stays
                                                                        // as it is.
                                                                        if (result != null && result.Tables[0].Rows.Count > 0)
                                                                        {
                                                                            // Trailing padding is trimmed from the returned
                                                                            // values before they reach the popup; Char columns
                                                                            // come back padded.
                                                                            Api.TrimEndDataTable(result.Tables[0]);
                                                                            // Only the first returned row is used.
                                                                            DataRow stockRow = result.Tables[0].Rows[0];
                                                                            // Items with provider time tracking lock the code
                                                                            // cell and route input through the provider-time
                                                                            // popup instead.
                                                                            if (Convert.ToBoolean(stockRow["SK_Suivi_Temps_Provider"]))
                                                                            {
                                                                                codeReadOnly = true;
                                                                                // Set only once the provider popup takes over, so the
                                                                                // measurement lookup below still runs otherwise.
                                                                                providerChecked = true;

                                                                                // One popup instance is kept per editor: the first
                                                                                // time it is built for the current line and cell,
                                                                                // and later it is only reloaded.
                                                                                if (ProviderPopup == null)
                                                                                {
                                                                                    ProviderPopup = new RennoRio.Forms.Billing.BillingClasses.ProviderTimePopup(Engine,
                                                                                        stockRow,
                                                                                        LinesTable.Rows[grid.CurrentRow.Index],
                                                                                        (RennoRio.GridPro.DataGridViewDoubleTextBoxCell)grid.CurrentCell);
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Reload rebinds the existing popup to the engine,
                                                                                    // this stock row, the current line's LinesTable row
                                                                                    // and the cell being edited.
                                                                                    ProviderPopup.Reload(Engine,
                                                                                        stockRow,
                                                                                        LinesTable.Rows[grid.CurrentRow.Index],
                                                                                        (RennoRio.GridPro.DataGridViewDoubleTextBoxCell)grid.CurrentCell);
                                                                                }

                                                                                // Removing before adding keeps a single subscription
                                                                                // even when the same reused text box is configured
                                                                                // again. A fresh delegate for the same method and
                                                                                // target compares equal, so the removal matches an
                                                                                // earlier subscription.
                                                                                textBox.Enter -= new EventHandler(ProviderTimeFieldEntered);
                                                                                textBox.Enter += new EventHandler(ProviderTimeFieldEntered);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The measurement lookup runs only when the provider branch did
                                // not already lock the code.
                                if (!codeReadOnly && !providerChecked)
                                {
                                    // The measurement path repeats the column checks and applies
                                    // only to code columns.
                                    if (!column.ReadOnly)
                                    {
                                        if (propertyName == "PRODUITID" || propertyName == "ARTICLEID")
                                        {
                                            // An empty code has nothing to look up, so no
                                            // measurement popup is prepared.
                                            if (grid.CurrentRow.Cells["charnum"].Value.ToString() != "")
                                            {
                                                // This chain confirms that the stock signature
                                                // defines every measurement field with the expected
                                                // type: three string criteria, three boolean fields,
                                                // four numeric fields, SK_Type as a string and the
                                                // mode field for the current TypeVA. If any one is
                                                // missing or has another type, the lookup is
                                                // skipped.
                                                if (SignatureStock.FieldList.ContainsKey("CritereMesure1"))
                                                {
                                                    if (SignatureStock.FieldList["CritereMesure1"].IsString)
                                                    {
                                                        if (SignatureStock.FieldList.ContainsKey("CritereMesure2"))
                                                        {
                                                            if (SignatureStock.FieldList["CritereMesure2"].IsString)
                                                            {
                                                                if (SignatureStock.FieldList.ContainsKey("CritereMesure3"))
                                                                {
                                                                    if (SignatureStock.FieldList["CritereMesure3"].IsString)
                                                                    {
                                                                        if (SignatureStock.FieldList.ContainsKey(Dialogs2.StringPool.GetString(210662)))
                                                                        {
                                                                            if (SignatureStock.FieldList[Dialogs2.StringPool.GetString(210662)].IsBoolean)
                                                                            {
                                                                                if (SignatureStock.FieldList.ContainsKey(Dialogs2.StringPool.GetString(210681)))
                                                                                {
                                                                                    if (SignatureStock.FieldList[Dialogs2.StringPool.GetString(210681)].IsBoolean)
                                                                                    {
                                                                                        if (SignatureStock.FieldList.ContainsKey(Dialogs2.StringPool.GetString(210700)))
                                                                                        {
                                                                                            if (SignatureStock.FieldList[Dialogs2.StringPool.GetString(210700)].IsBoolean)
                                                                                            {
                                                                                                if (SignatureStock.FieldList.ContainsKey(Dialogs2.StringPool.GetString(210719)))
                                                                                                {
                                                                                                    if (SignatureStock.FieldList[Dialogs2.StringPool.GetString(210719)].IsNumeric)
                                                                                                    {
                                                                                                        if (SignatureStock.FieldList.ContainsKey(Dialogs2.StringPool.GetString(210738)))
                                                                                                        {
                                                                                                            if (SignatureStock.FieldList[Dialogs2.StringPool.GetString(210738)].IsNumeric)
                                                                                                            {
                                                                                                                if (SignatureStock.FieldList.ContainsKey(Dialogs2.StringPool.GetString(210757)))
                                                                                                                {
                                                                                                                    if (SignatureStock.FieldList[Dialogs2.StringPool.GetString(210757)].IsNumeric)
                                                                                                                    {
                                                                                                                        if (SignatureStock.FieldList.ContainsKey(Dialogs2.StringPool.GetString(210776)))
                                                                                                                        {
                                                                                                                            if (SignatureStock.FieldList[Dialogs2.StringPool.GetString(210776)].IsNumeric)
                                                                                                                            {
                                                                                                                                if (SignatureStock.FieldList.ContainsKey(Dialogs2.StringPool.GetString(210793)))
                                                                                                                                {
                                                                                                                                    if (SignatureStock.FieldList[Dialogs2.StringPool.GetString(210793)].IsNumeric)
                                                                                                                                    {
                                                                                                                                        if (SignatureStock.FieldList.ContainsKey("SK_Type"))
                                                                                                                                        {
                                                                                                                                            if (SignatureStock.FieldList["SK_Type"].IsString)
                                                                                                                                            {
                                                                                                                                                // The mode field name is built from the engine's
                                                                                                                                                // TypeVA. For example, TypeVA 2 looks for
                                                                                                                                                // "MesureMode2".
                                                                                                                                                if (SignatureStock.FieldList.ContainsKey("MesureMode" + Engine.TypeVA.ToString()))
                                                                                                                                                {
                                                                                                                                                    if (SignatureStock.FieldList["MesureMode" + Engine.TypeVA.ToString()].IsString)
                                                                                                                                                    {
                                                                                                                                                        // The same stock query as the provider path, run
                                                                                                                                                        // again for this code.
                                                                                                                                                        DataSet result = Api.Zselect(
                                                                                                                                                                Globals.RepDataValue,
                                                                                                                                                                "adsp_grd579685AA&Billing_AppSigStock",
                                                                                                                                                                new MercatorApi.MercatorSqlParam("@code", grid.CurrentRow.Cells["charnum"].Value, SqlDbType.Char)

                                                                                                                                                            );
                                                                                                                                                        // As in the provider path, a null result or no rows
                                                                                                                                                        // leaves the cell unchanged.
                                                                                                                                                        if (result != null)
                                                                                                                                                        {
                                                                                                                                                            if (result.Tables[0].Rows.Count > 0)
                                                                                                                                                            {
                                                                                                                                                                Api.TrimEndDataTable(result.Tables[0]);
                                                                                                                                                                DataRow stockRow = result.Tables[0].Rows[0];
                                                                                                                                                                // The measurement popup applies when the row's mode
                                                                                                                                                                // value for this TypeVA equals its SK_Type. For
                                                                                                                                                                // example, MesureMode2 "M" and SK_Type "M" match,
                                                                                                                                                                // while "M" against "L" does not.
                                                                                                                                                                if (stockRow["MesureMode" + Engine.TypeVA.ToString()].ToString() == stockRow["SK_Type"].ToString())
                                                                                                                                                                {
                                                                                                                                                                    // An empty SK_Type would also equal an empty mode
                                                                                                                                                                    // value; this check keeps that pair from triggering
                                                                                                                                                                    // the popup.
                                                                                                                                                                    if (stockRow["SK_Type"].ToString() != "")
                                                                                                                                                                    {
                                                                                                                                                                        // The code becomes read-only because values are
                                                                                                                                                                        // entered through the measurement popup.
                                                                                                                                                                        codeReadOnly = true;

                                                                                                                                                                        // Like the provider popup, the measurement popup is
                                                                                                                                                                        // built once and refreshed with UpdateData
                                                                                                                                                                        // afterwards.
                                                                                                                                                                        if (MeasurementPopup == null)
                                                                                                                                                                        {
                                                                                                                                                                            MeasurementPopup =
                                                                                                                                                                                new RennoRio.Forms.Billing.BillingClasses.MeasurementCriteriaPopup(Engine,
                                                                                                                                                                                    stockRow,
                                                                                                                                                                                    LinesTable.Rows[grid.CurrentRow.Index],
                                                                                                                                                                                    (RennoRio.GridPro.DataGridViewDoubleTextBoxCell)grid.CurrentCell);
                                                                                                                                                                        }
                                                                                                                                                                        else
                                                                                                                                                                        {
                                                                                                                                                                            MeasurementPopup.UpdateData(Engine,
                                                                                                                                                                                    stockRow,
                                                                                                                                                                                    LinesTable.Rows[grid.CurrentRow.Index],
                                                                                                                                                                                    (RennoRio.GridPro.DataGridViewDoubleTextBoxCell)grid.CurrentCell);
                                                                                                                                                                        }

                                                                                                                                                                        // Same remove-then-add pattern, so the reused text
                                                                                                                                                                        // box holds at most one MeasurementFieldEntered
                                                                                                                                                                        // subscription.
                                                                                                                                                                        textBox.Enter -= new EventHandler(MeasurementFieldEntered);
                                                                                                                                                                        textBox.Enter += new EventHandler(MeasurementFieldEntered);
                                                                                                                                                                    }
                                                                                                                                                                }
                                                                                                                                                            }
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Provider time and code cells use different flags but share the
                                // empty-code rule.
                                if (propertyName == "TEMPSPROVIDER")
                                {
                                    // With no stock code the time cannot be entered; otherwise the
                                    // user-right result from above decides.
                                    textBox.ReadOnly = (grid.CurrentRow.Cells["charnum"].Value.ToString() == "" ? true : timeReadOnly);
                                }
                                else
                                {
                                    // With no stock code the code cell is also locked; otherwise
                                    // the serial or popup result decides.
                                    textBox.ReadOnly = (grid.CurrentRow.Cells["charnum"].Value.ToString() == "" ? true : codeReadOnly);
                                }
                                // Marks that this cell's ReadOnly was decided, so the reset below
                                // leaves it alone.
                                readOnlySet = true;
                            }
                        }
                    }



                    // Any other editable cell using the double text box editor gets ReadOnly
                    // cleared. This undoes a read-only state left on the reused control by a
                    // previously edited code or time cell.
                    if (!readOnlySet && !column.ReadOnly && e.Control is RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl)
                    {
                        RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl textBox = (RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl)e.Control;
                        textBox.ReadOnly = false;
                    }
                }
            }


            // The third stage wires key and depot handlers onto combo editors.
            if (grid.CurrentCell != null)
            {
                // Only DataGridViewComboBoxExColumn cells are handled, so the cast below matches
                // their editor.
                if (grid.CurrentCell.OwningColumn is DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn)
                {
                    // Read-only combo columns get no handlers.
                    if (!grid.CurrentCell.OwningColumn.ReadOnly)
                    {

                        DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl combo = (DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl)e.Control;

                        // ComboKeyDown is detached and reattached so a reused combo keeps exactly
                        // one subscription.
                        combo.KeyDown -= new KeyEventHandler(ComboKeyDown);
                        combo.KeyDown += new KeyEventHandler(ComboKeyDown);

                        // The depot handler is always detached first, so a combo reused in another
                        // column does not keep changing depots.
                        combo.SelectedValueChanged -= new EventHandler(DepotComboSelectedValueChanged);
                        // It is attached again only for the zDepot column, and only when
                        // DepotColumn is set, because the handler passes that column on.
                        if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "zDepot" && DepotColumn != null)
                        {
                            combo.SelectedValueChanged += new EventHandler(DepotComboSelectedValueChanged);
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Applies a newly selected depot to the grid's current row by passing the row, engine,
        /// DepotColumn and the depot code to the shared changeDepotOneLine helper.
        /// </summary>
        void DepotComboSelectedValueChanged(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.Controls.ComboBoxEx combo = (DevComponents.DotNetBar.Controls.ComboBoxEx)sender;
            string depot;
            // No selection, for example after the combo was cleared by Back or Delete, is passed
            // on as an empty depot code.
            if (combo.SelectedValue == null)
            {
                depot = "";
            }
            else
            {
                depot = combo.SelectedValue.ToString();

            }
            RennoRio.MovableControls.CommonObjects.LinesEditorReadOnlyColumnStatic.changeDepotOneLine(grid.CurrentRow, Engine, DepotColumn, depot);
        }

        /// <summary>
        /// Shows the provider-time popup when the prepared text box gains focus.
        /// </summary>
        void ProviderTimeFieldEntered(object sender, EventArgs e)
        {
            RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl editingControl = (RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl)sender;
            // The handler detaches itself, so the popup opens only on the first entry after
            // GridEditingControlShowing hooked it; the next edit session hooks it again.
            editingControl.Enter -= new EventHandler(ProviderTimeFieldEntered);
            // The popup is placed next to the editor before it is shown or raised.
            ProviderPopup.PositionNearControl(editingControl);

            // A hidden popup is shown with the main screen window as its owner; one already
            // visible is only brought to the front.
            if (!ProviderPopup.Visible)
            {
                ProviderPopup.Show(Globals.ScreenWindow);
            }
            else
            {
                ProviderPopup.BringToFront();
            }
        }

        /// <summary>
        /// Same sequence as the provider-time handler, for the measurement popup.
        /// </summary>
        void MeasurementFieldEntered(object sender, EventArgs e)
        {
            RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl editingControl = (RennoRio.GridPro.DataGridViewDoubleTextBoxEditingControl)sender;
            // Detaching here means each hook made in GridEditingControlShowing opens the popup at
            // most once.
            editingControl.Enter -= new EventHandler(MeasurementFieldEntered);
            MeasurementPopup.PositionNearControl(editingControl);

            if (!MeasurementPopup.Visible)
            {
                MeasurementPopup.Show(Globals.ScreenWindow);
            }
            else
            {
                MeasurementPopup.BringToFront();
            }
        }

        /// <summary>
        /// Gives editable combo cells a keyboard way to empty their value.
        /// </summary>
        void ComboKeyDown(object sender, KeyEventArgs e)
        {
            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl combo = (DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl)sender;

            // Only Back and Delete clear the combo; other keys keep the combo's normal behaviour.
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
            {
                // For the depot column, clearing may raise SelectedValueChanged, and
                // DepotComboSelectedValueChanged then applies an empty depot code.
                _BaseClasses.ComboBoxExReadOnly.ClearComboBoxEx(combo);
            }
        }


        #endregion
        #endregion
    }
}

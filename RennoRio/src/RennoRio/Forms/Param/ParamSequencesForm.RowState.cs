/*
 * RefreshRowState updates the controls for the sequence row under the binding source's current
 * position, reading the row's numeric mode columns (OMetho, BModeCrea, OModeUtil) and flag
 * columns, mostly from sequenceTable and partly from Globals options and parameters. Kind C gets
 * its own layout. Every other kind also clears values from inputs it disables, applies and then
 * clears currentCode, and reloads codeComboBox from a query with a billing fallback. Both branches
 * finish with attachment/file visibility and the two button-state handlers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Billing;
using RennoRio.GridPro;
using RennoRio.Sig;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;


namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
    {
        #region --------------- INIT FORM ---------------

        internal void RefreshRowState()
        {
            // Both flags are reset before the early return, so they are cleared even when no row
            // is current.
            forceCodeUpdate = false;
            forceLabelUpdate = false;
            // The CurrencyManager position is used directly as an index into sequenceTable.Rows,
            // so the binding source must list the table's rows in the same order.
            var cur = (CurrencyManager)BindingContext[bindingSource];
            int position = cur.Position;
            // A position of -1 means the list has no current item; every control keeps its present
            // state.
            if (position == -1) { return; }
            // Convert.ToInt32 throws on DBNull, so these three columns must hold values.
            int iOMetho = Convert.ToInt32(sequenceTable.Rows[position]["OMetho"]);
            int iBModeCrea = Convert.ToInt32(sequenceTable.Rows[position]["BModeCrea"]);
            int iOModeUtil = Convert.ToInt32(sequenceTable.Rows[position]["OModeUtil"]);

            if (sequenceKind == SequencesEnum.C)
            {
                bool MonoPays = Convert.ToBoolean(sequenceTable.Rows[position]["BPyMono"]);
                // The three combos split the modes: 1 or 2 shows comboBoxPrimary, 4 shows
                // typeComboBox, any other value shows comboBoxOther, so exactly one is visible
                // (mode 3 shows comboBoxOther).
                comboBoxPrimary.Visible = iBModeCrea == 1 || iBModeCrea == 2;
                typeComboBox.Visible = iBModeCrea == 4;
                comboBoxOther.Visible = ((iBModeCrea != 1 && iBModeCrea != 2) && iBModeCrea != 4);
                // Enabled only in mode 3 when neither BPyMono nor BCdePays is set.
                targetSigTextBox.Enabled = (iBModeCrea == 3 && !MonoPays && Convert.ToBoolean(sequenceTable.Rows[position]["BCdePays"]) == false);
                referenceTextBox.Enabled = iBModeCrea == 3;
                comboBoxSecondary.Enabled = iBModeCrea == 3;
                checkBoxStepB.Enabled = iBModeCrea == 3;
                typeComboBox.Enabled = !MonoPays;
                comboBoxPrimary.Enabled = !MonoPays;
                // Outside mode 4 only BPyMono matters; in mode 4 OModeUtil must also be 1.
                activeCheckBox.Enabled = iBModeCrea != 4 ? !MonoPays : (iOModeUtil == 1 && !MonoPays);
                comboBoxHidden.Enabled = iBModeCrea == 3;
                comboBoxLocked.Enabled = comboBoxHidden.Enabled;
                checkBoxHidden.Visible = iBModeCrea == 4 && iOModeUtil == 1;
                comboBoxAltPrimary.Enabled = iBModeCrea == 4 && iOModeUtil == 1 && Convert.ToBoolean(sequenceTable.Rows[position]["BClientPartage"]);
                // Can only be enabled when comboBoxAltPrimary is.
                comboBoxAltEnabled.Enabled = comboBoxAltPrimary.Enabled && Convert.ToBoolean(sequenceTable.Rows[position]["BClientPartage"]);
                comboBoxHidden.Visible = iBModeCrea != 4;
                comboBoxLocked.Visible = iBModeCrea != 4;
                comboBoxAltPrimary.Visible = iBModeCrea == 4;
                comboBoxAltEnabled.Visible = iBModeCrea == 4;
                // The cast expects a List<TorlevikComboItem> with at least five items; entries 2
                // to 4 stay selectable only in modes 1 and 2.
                var C13Consos = ((List<TorlevikComboItem>)alignmentComboBox.DataSource);
                C13Consos[2].Enabled = iBModeCrea <= 2;
                C13Consos[3].Enabled = iBModeCrea <= 2;
                C13Consos[4].Enabled = iBModeCrea <= 2;
                checkBoxRange.Enabled = iBModeCrea <= 2;
                // Together with checkBoxRange this splits the modes: up to 2 enables the range
                // box, 3 and above enables this one.
                approvedCheckBox.Enabled = iBModeCrea >= 3;

                checkBoxStepA.Enabled = !Convert.ToBoolean(sequenceTable.Rows[position]["BCdePays"]);
                autoNumberCheckBox.Enabled = !Convert.ToBoolean(sequenceTable.Rows[position]["BCdePays"]);
            }
            else
            {
                // Outside version 860+ with kind 0, comboBoxExtra keeps whatever state it had.
                if (Globals.VersionNumber >= 860 && sequenceKind == 0)
                {
                    comboBoxExtra.Enabled = iBModeCrea == 3;
                }
                // These checks use substring matches on Globals.OptionsValue.
                checkBoxAllowed.Enabled = Globals.NomSiteValue != "G" && !Globals.OptionsValue.Contains("CT");
                checkBoxMatched.Enabled =  Globals.OptionsValue.Contains("CT");
                checkBoxTargetB.Enabled = Globals.OptionsValue.Contains("AL") && iBModeCrea != 5;
                checkBoxTargetA.Enabled = Globals.OptionsValue.Contains("AD");
                checkBoxTargetC.Enabled = Globals.OptionsValue.Contains("IN");
                checkBoxTargetE.Enabled = Globals.OptionsValue.Contains("EQ");
                historyFormatTextBox.Enabled = iBModeCrea == 1 && Globals.ApplicationKind != MercatorAppl.MCD && Globals.ApplicationKind != MercatorAppl.MFD && Globals.AnyComptaAvailable && sequenceKind != SequencesEnum.P;
                // A disabled field is emptied; the write happens only when there is text to clear.
                if (historyFormatTextBox.Enabled == false) { if (historyFormatTextBox.Text.Trim() != "") { historyFormatTextBox.Text = ""; }; }
                checkBoxOptionalFlag.Enabled = iBModeCrea != 5;
                if (sequenceKind == 0)
                {
                    RennoRio.Sig.SigBase SigCompta = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI);
                    // The attach box needs the field to exist in the CLI module's FieldList and be
                    // a string, and the mode to be at most 4; other kinds check FATTACH in FOU.
                    checkBoxSignField.Enabled = iBModeCrea <= 4 && SigCompta.FieldList.ContainsKey("ZCTATTACH") && SigCompta.FieldList["ZCTATTACH"].IsString;
                }
                else
                {
                    RennoRio.Sig.SigBase SigCompta = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
                    checkBoxSignField.Enabled = iBModeCrea <= 4 && SigCompta.FieldList.ContainsKey("FATTACH") && SigCompta.FieldList["FATTACH"].IsString;
                }
                if (iOMetho == 1)
                {
                    // The mode ceiling is 3 when TPerAsTrim is "1", else 2; e.g. mode 3 enables
                    // the box only with "1".
                    checkBoxTargetD.Enabled = Globals.OptionsValue.Contains("CO") && !(iBModeCrea > (Globals.ParamsMap["TPerAsTrim"] == "1" ? 3 : 2));
                }
                else
                {
                    checkBoxTargetD.Enabled = Globals.OptionsValue.Contains("CO") && !(iBModeCrea > (Globals.ParamsMap["TPerAsTrim"] == "1" ? 3 : 2));
                }
                historyRetentionInput.Enabled = iBModeCrea == 1;
                if (!historyRetentionInput.Enabled)
                {
                    if (historyRetentionInput.Value > 0)
                    {
                        // Retention is only editable in mode 1; elsewhere any positive value is
                        // reset to 0.
                        historyRetentionInput.Value = 0;
                    }
                }

                directoryTextBox.Enabled = Convert.ToBoolean(sequenceTable.Rows[position]["BEnCours"]) && Globals.OptionsValue.Contains("AD");
                if (!directoryTextBox.Enabled) { if (directoryTextBox.Text != "") { directoryTextBox.Text = ""; } }
                // Depends on directoryTextBox's state just computed, so this line must stay after
                // it.
                indexInput.Enabled = directoryTextBox.Enabled && allowSubfolders;
                if (!indexInput.Enabled)
                {
                    if (indexInput.Value != 0)
                    {
                        indexInput.Value = 0;
                    }
                }
                // Unchecks every disabled BindableCheckBox that is a direct child of advancedTab,
                // not ones nested in containers. It runs after the enable states above so none
                // stays checked while disabled.
                foreach (Control item in advancedTab.Controls)
                {
                    if (item is BindableCheckBox)
                    {
                        var chk = (BindableCheckBox)item;
                        if (!chk.Enabled)
                        {
                            if (chk.Checked) chk.Checked = false;
                        }
                    }
                }
                scheduleTargetTextBox.ApplyLookup(currentCode);
                // The pending code is applied once and cleared, so a later refresh does not
                // reapply it.
                currentCode = null;
                // CENTIEME 2 selects radioButtonSecond, 3 selects dailyRadioButton, any other
                // value selects amountRadioButton.
                int CENTIEME = Convert.ToInt32(sequenceTable.Rows[position]["CENTIEME"]);
                if (CENTIEME == 2)
                {
                    radioButtonSecond.Checked = true;
                }
                else if (CENTIEME == 3)
                {
                    dailyRadioButton.Checked = true;
                }
                else
                {
                    amountRadioButton.Checked = true;
                }
                int BAN_INo = Convert.ToInt32(sequenceTable.Rows[position]["BAN_INo"]);
                UpdateLevelInputState(BAN_INo);
                amountRadioButton.Enabled = iBModeCrea == 2 || iBModeCrea == 3;
                radioButtonSecond.Enabled = iBModeCrea == 2 || iBModeCrea == 3;
                dailyRadioButton.Enabled = iBModeCrea == 2 || iBModeCrea == 3;
                // Editable only when the amount option is chosen and the mode is 2 or 3.
                amountInput.Enabled = amountRadioButton.Checked && (iBModeCrea == 2 || iBModeCrea == 3);
                checkBoxOptionalRule.Enabled = iBModeCrea < 5;
                if (!checkBoxOptionalRule.Enabled) { if (checkBoxOptionalRule.Checked) { checkBoxOptionalRule.Checked = false; } }
                // With I_MODEAGT "O" the box shows for modes up to 2; otherwise the parameter is
                // parsed as an integer and must equal the mode, e.g. "3" shows it only in mode 3.
                // int.Parse throws on a non-numeric value.
                checkBoxVisibleRule.Visible = Globals.OptionsValue.Contains("SY") && (Globals.ParamsMap["I_MODEAGT"] == "O" ? iBModeCrea <= 2 : iBModeCrea == int.Parse(Globals.ParamsMap["I_MODEAGT"]));
                dataGrid.Enabled = iBModeCrea != 4 && iBModeCrea != 6;
                actionsPanel.Enabled = dataGrid.Enabled;
                if (Globals.OptionsValue.Contains("CO"))
                {
                    // The key is COPROPIMM for kind 0, else COPROPPDTG; "O" raises the mode
                    // ceiling from 2 to 3.
                    lFormulaTextBox.Enabled = iBModeCrea <= (Globals.Params["COPROP" + (sequenceKind == 0 ? "IMM" : "PDTG")] == "O" ? 3 : 2);
                }

                string strSelect = string.Format("SELECT ZRUBNO_Va, ZRUBNO From TJCOANAFAMILLESV WHERE ZLANGUE = '{0}' ORDER BY ZRUBNO_Va", Globals.Langue);
                // The ZCbRubNOIN_C parameter is the kind's prefix followed by the row's ZCSeqCode.
                DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, strSelect, new MercatorApi.MercatorSqlParam("ZCbRubNOIN_C", (sequenceKind == 0 ? "COA_DesIndivisRUBNOIN_" : "COL_LesDesRUBNOIN_") + sequenceTable.Rows[position]["ZCSeqCode"].ToString(), SqlDbType.Char));
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        // When the query returns no rows, LoadBillingData is asked with the mode
                        // and the row's BScan, BModel and ZFaitParCOM flags; it may return null.
                        ds = BillingForm.LoadBillingData(iBModeCrea, (sequenceKind == 0 ? "COA_DesIndivisRUBNOIN_" : "COL_LesDesRUBNOIN_") + sequenceTable.Rows[position]["ZCSeqCode"].ToString(), strSelect, Convert.ToBoolean(sequenceTable.Rows[position]["BScan"]), Convert.ToBoolean(sequenceTable.Rows[position]["BModel"]), Convert.ToBoolean(sequenceTable.Rows[position]["ZFaitParCOM"]));
                    }
                    if (ds != null)
                    {
                        MercatorApi.Api.TrimDataTable(ds.Tables[0]);
                        // A blank row lets the combo show no choice; selecting "" picks it.
                        ds.Tables[0].Rows.Add("", "");
                        // The data source is cleared first so DisplayMember and ValueMember are
                        // set before rebinding.
                        codeComboBox.DataSource = null;
                        codeComboBox.DisplayMember = "ZRUBNO_Va";
                        codeComboBox.ValueMember = "ZRUBNO";
                        codeComboBox.DataSource = ds.Tables[0];
                        codeComboBox.Enabled = true;
                        // The stored code is selected only if it exists in the loaded list;
                        // otherwise the blank entry is chosen.
                        if (ds.Tables[0].Select(string.Format("ZRUBNO = '{0}'", sequenceTable.Rows[position]["ZCbRubNOIN_C"])).Length > 0)
                        {
                            codeComboBox.SelectedValue = sequenceTable.Rows[position]["ZCbRubNOIN_C"];
                        }
                        else
                        {
                            codeComboBox.SelectedValue = "";
                        }
                    }
                }
                // Covers a null result from either Zselect or the fallback: the combo is emptied
                // and disabled.
                if (ds == null)
                {
                    codeComboBox.DataSource = null;
                    codeComboBox.Enabled = false;
                }
            }
            // BFraisProches makes these two boxes mutually exclusive, for every sequence kind.
            attachmentNameTextBox.Visible = Convert.ToBoolean(sequenceTable.Rows[position]["BFraisProches"]);
            fileTextBox.Visible = !Convert.ToBoolean(sequenceTable.Rows[position]["BFraisProches"]);
            checkBoxVisibleRow.Enabled = Convert.ToBoolean(sequenceTable.Rows[position]["BDateRefChaque"]);
            // Both handlers are called with null sender and arguments, so they must not rely on
            // either.
            UpdateFileButtonState(null, null);
            UpdateNameButtonState(null, null);
        }
        #endregion
    }
}

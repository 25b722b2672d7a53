/*
 * Validates and compiles the current sequence row, detects unsaved edits, and handles the form's
 * closing. ValidateCurrentRow writes the tax-application radio choice and the combo selection into
 * the bound row. For each of three formula columns that changed, belongs to a new row or is
 * forced, it either clears the compiled bytes and GUID or stores the output of CompileFormula.
 * CompileFormula wraps the formula in a resource template after a script prelude built from a data
 * table, and on failure shows the source and errors. HasUnsavedChanges feeds HandleFormClosing's
 * confirmation prompt, and HandleFormClosed detaches handlers and runs the customizer hook.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete,
        IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
    {
        /// <summary>
        /// Edits the current row in place and returns false only when a formula fails to compile,
        /// after focusing its text box; with no current row (position -1) there is nothing to check
        /// and it returns true.
        /// </summary>
        private bool ValidateCurrentRow()
        {
            var currencyManager = (CurrencyManager) BindingContext[bindingSource];
            var position = currencyManager.Position;
            if (position == -1) return true;
            // Kinds C and P skip taxapplied; any other kind stores 2 for the second radio button,
            // 3 for daily and 1 otherwise.
            if (sequenceKind != SequencesEnum.C
                && sequenceKind != SequencesEnum.P)
            {
                if (radioButtonSecond.Checked)
                    Api.SmartReplace(sequenceTable.Rows[position], "taxapplied", (short) 2);
                else if (dailyRadioButton.Checked)
                    Api.SmartReplace(sequenceTable.Rows[position], "taxapplied", (short) 3);
                else
                    Api.SmartReplace(sequenceTable.Rows[position], "taxapplied", (short) 1);
            }

            if (sequenceKind != SequencesEnum.C)
            {
                // A null selection becomes an empty string so the ToString comparison cannot
                // throw; the column is written only when the text differs, so an unchanged row is
                // not marked Modified.
                if (codeComboBox.SelectedValue == null) codeComboBox.SelectedValue = "";
                if (sequenceTable.Rows[position]["schemeandordertypestrict"].ToString()
                    != codeComboBox.SelectedValue.ToString())
                    sequenceTable.Rows[position]["schemeandordertypestrict"] = codeComboBox.SelectedValue;
                // Short-circuiting means the Original version is read only for rows that are not
                // Added, which have one; reading Original on an Added row would throw.
                if (forceCodeUpdate
                    || sequenceTable.Rows[position].RowState == DataRowState.Added
                    || sequenceTable.Rows[position]["formulaq"].ToString()
                    != sequenceTable.Rows[position]["formulaq", DataRowVersion.Original].ToString())
                {
                    // A blank or whitespace-only formula clears the compiled bytes and GUID so no
                    // assembly stays paired with an empty formula.
                    if (sequenceTable.Rows[position]["formulaq"].ToString().Trim() == "")
                    {
                        sequenceTable.Rows[position]["formulaq_"] = new byte[0];
                        sequenceTable.Rows[position]["formulaq_guid"] = "";
                    }
                    else
                    {
                        // Each compilation gets a new GUID, which is baked into the compiled
                        // source and stored next to the bytes.
                        var guid = Api.GetGuidForAssemblies();
                        var assembly = CompileFormula(guid, false, FormulaEnum.Zero,
                            sequenceTable.Rows[position]["formulaq"].ToString());
                        if (assembly == null)
                        {
                            sequenceTable.Rows[position]["formulaq_"] = new byte[0];
                            _Divers.FocusError(qFormulaTextBox);
                            return false;
                        }

                        sequenceTable.Rows[position]["formulaq_"] = assembly;
                        sequenceTable.Rows[position]["formulaq_guid"] = guid;
                    }
                }

                // Same pattern for formulat, compiled as FormulaEnum.One, with errors focusing
                // optionTextBox.
                if (forceLabelUpdate
                    || sequenceTable.Rows[position].RowState == DataRowState.Added
                    || sequenceTable.Rows[position]["formulat"].ToString()
                    != sequenceTable.Rows[position]["formulat", DataRowVersion.Original].ToString())
                {
                    if (sequenceTable.Rows[position]["formulat"].ToString().Trim() == "")
                    {
                        sequenceTable.Rows[position]["formulat_"] = new byte[0];
                        sequenceTable.Rows[position]["formulat_guid"] = "";
                    }
                    else
                    {
                        var guid = Api.GetGuidForAssemblies();
                        var assembly = CompileFormula(guid, false, FormulaEnum.One,
                            sequenceTable.Rows[position]["formulat"].ToString());
                        if (assembly == null)
                        {
                            sequenceTable.Rows[position]["formulat_"] = new byte[0];
                            _Divers.FocusError(optionTextBox);
                            return false;
                        }

                        sequenceTable.Rows[position]["formulat_"] = assembly;
                        sequenceTable.Rows[position]["formulat_guid"] = guid;
                    }
                }

                // Same pattern for formulal as FormulaEnum.Two; without the payment option
                // CompileFormula returns null, so any non-blank formula here then fails
                // validation.
                if (forceDescriptionUpdate
                    || sequenceTable.Rows[position].RowState == DataRowState.Added
                    || sequenceTable.Rows[position]["formulal"].ToString()
                    != sequenceTable.Rows[position]["formulal", DataRowVersion.Original].ToString())
                {
                    if (sequenceTable.Rows[position]["formulal"].ToString().Trim() == "")
                    {
                        sequenceTable.Rows[position]["formulal_"] = new byte[0];
                        sequenceTable.Rows[position]["formulal_guid"] = "";
                    }
                    else
                    {
                        var guid = Api.GetGuidForAssemblies();
                        var assembly = CompileFormula(guid, false, FormulaEnum.Two,
                            sequenceTable.Rows[position]["formulal"].ToString());
                        if (assembly == null)
                        {
                            sequenceTable.Rows[position]["formulal_"] = new byte[0];
                            _Divers.FocusError(lFormulaTextBox);
                            return false;
                        }

                        sequenceTable.Rows[position]["formulal_"] = assembly;
                        sequenceTable.Rows[position]["formulal_guid"] = guid;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the compiled assembly bytes, or null on failure; ValidateCurrentRow calls it
        /// with showSuccess false, so no success dialog appears during validation.
        /// </summary>
        private byte[] CompileFormula(string paramGuid, bool showSuccess,
            FormulaEnum formulaType, string formula)
        {
            if (formulaType == FormulaEnum.Two)
            {
                if (!Globals.OptionsValue.Contains("payment")) return null;
            }

            // A semicolon is added only when the text lacks a trailing one and contains no return,
            // e.g. "a+b" becomes "a+b;" while "x=1; return x" is left as is.
            if (!formula.EndsWith(";"))
            {
                if (!formula.Contains("return"))
                {
                    formula += ";";
                }
            }

            string code;
            // Formula type Two takes its prelude from auditTable; types Zero and One take it from
            // formulaTable.
            var scriptRet = formulaType != FormulaEnum.Two
                ? Api.DataTableToScript(formulaTable)
                : Api.DataTableToScript(auditTable);
            code = scriptRet.ScriptBegin;
            // Example: formula "a+b" gives the prelude followed by " \nreturn a+b; \n", so the
            // formula must be an expression that can follow return.
            code = code + " \nreturn " + formula + " \n";
            string template;
            // Zero uses the q template, Two the l template, and every other value, One included,
            // the t template.
            switch (formulaType)
            {
                case FormulaEnum.Zero:
                    template = Resources2.class_billing_formule_q;
                    break;
                case FormulaEnum.Two:
                    template = Resources2.class_billing_formule_l;
                    break;
                default:
                    template = Resources2.class_billing_formule_t;
                    break;
            }

            var source = "";
            using (var reader = new System.IO.StringReader(template))
            {
                source = reader.ReadToEnd();
            }

            // The [PARAM_GUID] placeholder becomes the start of a string constant holding the
            // GUID; [CODE] receives the prelude plus the return statement.
            source = source.Replace("[PARAM_GUID]", "public const string PARAM_GUID = \"" + paramGuid);
            source = source.Replace("[CODE]", code);
            var result = MercatorCompiler.MercatorCompiler.CompileToBytes(source, "");
            if (result.IsOk)
            {
                if (showSuccess)
                {
                    Dialogs.Stop(StringPool.GetString(708129));
                }

                return result.Assembly;
            }

            // On a compile failure the results form is created by reflection; if that yields null,
            // the method returns null with no message shown.
            object instance = _Divers.InstanciateObjectWithReflection("RennoRio", "Forms.Param.EditorResultsForm");
            if (instance != null)
            {
                var resultsForm = (RennoRio.Interfaces.IEditorResultsForm) instance;
                resultsForm.PassParam(source, result.MsgErrors);
                ((RennoRio.Interfaces.IExternalModalForm)resultsForm).ShowDialog(Globals.ScreenWindow);
                resultsForm.Dispose();
            }

            return null;
        }

        /// <summary>
        /// Reports false at once when the form is committed or saving is disabled; otherwise it
        /// ends pending edits first so RowState reflects what the user typed.
        /// </summary>
        private bool HasUnsavedChanges()
        {
            if (IsCommitted || !saveButton.Enabled) return false;
            BindingContext[bindingSource].EndCurrentEdit();
            if (detailBindingSource != null) BindingContext[detailBindingSource].EndCurrentEdit();
            // Pending code deletions count as changes even when no row is Modified or Added.
            if (deletedCodes.Count > 0)
                return true;
            if (sequenceTable == null) return false;
            foreach (DataRow row in sequenceTable.Rows)
            {
                if (row.RowState == DataRowState.Modified
                    || row.RowState == DataRowState.Added)
                {
                    return true;
                }
            }

            if (gridTable != null)
            {
                // Grid deletions and grid rows are checked only when gridTable exists.
                if (deletedKeys.Count > 0) 
                    return true;
                foreach (DataRow row in gridTable.Rows)
                {
                    if (row.RowState == DataRowState.Modified
                        || row.RowState == DataRowState.Added)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The close is cancelled only when there are unsaved changes and the user answers no to
        /// the prompt.
        /// </summary>
        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            if (HasUnsavedChanges())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        private void HandleFormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribing drops this form's handler from the booking form before the reference
            // is cleared.
            if (bookingForm != null)
            {
                bookingForm.FormClosed -= OnBookingFormClosed;
                bookingForm = null;
            }

            if (customizer != null)
            {
                // Only customizers implementing IFormClosedCustomizer receive the closed
                // notification.
                if (customizer is ICustomizers.IFormClosedCustomizer)
                {
                    var formClosedCustomizer = (ICustomizers.IFormClosedCustomizer) customizer;
                    formClosedCustomizer.FormClosedCustomize(this);
                }
            }

            // UseBeginInvoke is set before the command is sent; the booking module is requested
            // only when a tunnel exists, the application kind is nonzero and the user's value
            // converts to true.
            if (Globals.TunnelInstance != null && Globals.ApplicationKind != 0
                                                && System.Convert.ToBoolean(Globals.CurrentUser["value"]))
            {
                Globals.TunnelInstance.UseBeginInvoke = true;
                Globals.TunnelInstance.DoCmd("API_SHOW_BOOKING_MODULE");
            }
        }

        private void HandleCloseClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}

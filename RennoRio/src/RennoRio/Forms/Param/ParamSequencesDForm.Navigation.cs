/*
 * Checks and compiles the current record's three formula texts before any move through the
 * records, and handles the events that pick, create and edit the script a record points to, either
 * as a file under Globals.MainDirectory or as a code stored in the pscript table.
 * ValidateAndEncodeRows runs before the First, Previous, Next and Last buttons move
 * bindingSource's CurrencyManager, and a failed compile keeps the form on the current record.
 * ReadTemplate gives new scripts their starting text, both when a file is created and when a new
 * database code is entered. The editor is reached through _Divers.GetPromptEditorForm, and each
 * path stops quietly when it returns null.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Resources;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Rendering;


using MercatorApi;
using MercatorHtml;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesDForm : BaseForm, IExternalForm
    {
        /// <summary>
        /// Returns false to block navigation when a formula fails to build. The three formulas are
        /// handled in order, so a failure in the second or third leaves the earlier formulas' new
        /// bytes and guids already written to the row.
        /// </summary>
        bool ValidateAndEncodeRows()
        {
            // Position -1 means there is no current row, for example an empty table, so there is
            // nothing to check.
            CurrencyManager currencyManager = (CurrencyManager)BindingContext[bindingSource];
            int position = currencyManager.Position;
            if (position == -1) return true;

            // A formula is rebuilt only when its force flag is set, the row is new, or its text
            // differs from the original version. The Added test must come before the Original
            // lookup, because an added row has no original version to read. Example: an unchanged
            // row with all three force flags off rebuilds nothing.
            if (forceFirstFormulaRewrite ||
                sequenceTable.Rows[position].RowState == DataRowState.Added ||
                sequenceTable.Rows[position]["c1c058a9ea6c334e5833336c5e164bca8"].ToString() != sequenceTable.Rows[position]["c1c058a9ea6c334e5833336c5e164bca8", DataRowVersion.Original].ToString()
                )
            {
                // Blank or whitespace-only source clears the compiled bytes to an empty array and
                // the guid to an empty string instead of compiling.
                if (sequenceTable.Rows[position]["c1c058a9ea6c334e5833336c5e164bca8"].ToString().Trim() == "")
                {
                    sequenceTable.Rows[position]["c4e04386caef355077bace519099f549b"] = new byte[0];
                    sequenceTable.Rows[position]["cb5c690cdbd17648d5edb45c15d5b939e"] = "";
                }
                else
                {
                    // Each build gets a fresh guid, and that guid is stored with the bytes only
                    // when the build succeeds.
                    string guid = MercatorApi.Api.GetGuidForAssemblies();
                    byte[] assemblyBytes = BuildFormulaAssembly(guid, false, FormulaEnum.FirstFormula, sequenceTable.Rows[position]["c1c058a9ea6c334e5833336c5e164bca8"].ToString());
                    // On a failed build the compiled bytes are emptied but the guid column keeps
                    // its previous value. Focus moves to the box holding the faulty formula.
                    if (assemblyBytes == null)
                    {
                        sequenceTable.Rows[position]["c4e04386caef355077bace519099f549b"] = new byte[0];
                        _Divers.FocusError(firstBox);
                        return false;
                    }

                    sequenceTable.Rows[position]["c4e04386caef355077bace519099f549b"] = assemblyBytes;
                    sequenceTable.Rows[position]["cb5c690cdbd17648d5edb45c15d5b939e"] = guid;
                }
            }
            // The second formula follows the same rule as the first, with limitTextBox receiving
            // focus on failure.
            if (forceSecondFormulaRewrite ||
                sequenceTable.Rows[position].RowState == DataRowState.Added ||
                sequenceTable.Rows[position]["c975a51beb0832e68a09da4bdda659201"].ToString() != sequenceTable.Rows[position]["c975a51beb0832e68a09da4bdda659201", DataRowVersion.Original].ToString()
                )
            {
                if (sequenceTable.Rows[position]["c975a51beb0832e68a09da4bdda659201"].ToString().Trim() == "")
                {
                    sequenceTable.Rows[position]["c5e5f00db0f83e72bbc469ab6b0307b9e"] = new byte[0];
                    sequenceTable.Rows[position]["c40bb7f93e579750ac6db96319f0bee39"] = "";
                }
                else
                {
                    string guid = MercatorApi.Api.GetGuidForAssemblies();
                    byte[] assemblyBytes = BuildFormulaAssembly(guid, false, FormulaEnum.SecondFormula, sequenceTable.Rows[position]["c975a51beb0832e68a09da4bdda659201"].ToString());
                    if (assemblyBytes == null)
                    {
                        sequenceTable.Rows[position]["c5e5f00db0f83e72bbc469ab6b0307b9e"] = new byte[0];
                        _Divers.FocusError(limitTextBox);
                        return false;
                    }

                    sequenceTable.Rows[position]["c5e5f00db0f83e72bbc469ab6b0307b9e"] = assemblyBytes;
                    sequenceTable.Rows[position]["c40bb7f93e579750ac6db96319f0bee39"] = guid;
                }
            }
            // The third formula follows the same rule, with noteTextBox receiving focus on
            // failure.
            if (forceThirdFormulaRewrite ||
                sequenceTable.Rows[position].RowState == DataRowState.Added ||
                sequenceTable.Rows[position]["cd02aa03444a3dc470271e1e49c34b843"].ToString() != sequenceTable.Rows[position]["cd02aa03444a3dc470271e1e49c34b843", DataRowVersion.Original].ToString()
                )
            {
                if (sequenceTable.Rows[position]["cd02aa03444a3dc470271e1e49c34b843"].ToString().Trim() == "")
                {
                    sequenceTable.Rows[position]["cfef4a6a1d6647bbe27afa88c519136b6"] = new byte[0];
                    sequenceTable.Rows[position]["c63ba90d6f9b293146880a34689f3c4cc"] = "";
                }
                else
                {
                    string guid = MercatorApi.Api.GetGuidForAssemblies();
                    byte[] assemblyBytes = BuildFormulaAssembly(guid, false, FormulaEnum.ThirdFormula, sequenceTable.Rows[position]["cd02aa03444a3dc470271e1e49c34b843"].ToString());
                    if (assemblyBytes == null)
                    {
                        sequenceTable.Rows[position]["cfef4a6a1d6647bbe27afa88c519136b6"] = new byte[0];
                        _Divers.FocusError(noteTextBox);
                        return false;
                    }

                    sequenceTable.Rows[position]["cfef4a6a1d6647bbe27afa88c519136b6"] = assemblyBytes;
                    sequenceTable.Rows[position]["c63ba90d6f9b293146880a34689f3c4cc"] = guid;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the embedded template script as text. When CurrentId is 7 or more, one token in it
        /// is replaced with another; below 7 the replacement is the same string, so the text comes
        /// back unchanged.
        /// </summary>
        string ReadTemplate()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio._99_Descripteurs." + "Export_David" + ".cs"))
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd()
                             .Replace("c28f10579c6ba0f0c94ed11190957625d", CurrentId >= 7 ? "z9f10579c6ba0f0c94ed11190957625d" : "c28f10579c6ba0f0c94ed11190957625d");
        }

        #region - Events -

        /// <summary>
        /// The check box can be enabled only when formulaCombo has a non-null, non-empty selected
        /// value. Disabling it also clears its check, so a checked but disabled state is never left
        /// behind.
        /// </summary>
        private void UpdateCheckEnabled(object sender, EventArgs e)
        {
            enableCheck.Enabled = formulaCombo.SelectedValue == null ? false : formulaCombo.SelectedValue.ToString() != "";
            if (!enableCheck.Enabled) if (enableCheck.Checked) enableCheck.Checked = false;
        }
        /// <summary>
        /// Shows altPathTextBox when the box is checked and fileBox otherwise. On the switch, a
        /// value ending in _DAT (case-insensitive) is cleared from altPathTextBox, while fileBox
        /// keeps only a value ending in _DAT; for example "ABC_DAT" survives in fileBox but is
        /// cleared from altPathTextBox.
        /// </summary>
        private void ToggleFileFields(object sender, CheckBoxXChangeEventArgs e)
        {
            altPathTextBox.Visible = e.NewChecked.Checked;
            fileBox.Visible = !e.NewChecked.Checked;

            if (e.NewChecked.Checked) if (altPathTextBox.Text.ToUpper().EndsWith("_DAT")) altPathTextBox.Text = "";
            if (!e.NewChecked.Checked) if (!fileBox.Text.ToUpper().EndsWith("_DAT")) fileBox.Text = "";
        }
        /// <summary>
        /// With an empty file box, asks for a new file name, writes the template into it and fills
        /// the box. In every case it then opens the box's file in the editor.
        /// </summary>
        private void OnFileBrowseClick(object sender, EventArgs e)
        {
            bool fileCreated = false;
            fileBox.Text = fileBox.Text.Trim();
            if (fileBox.Text == "")
            {
                string fileTitle = _Divers.Iif_langue(Globals.Langue,
                       "c6e36ea7d4c5b554b8b590a266f612de3",
                       "c9e7b3d7ea902b343dd4e97638938c63f",
                       "cebec3c2d9843c70306ad61c9f272b2cb"
                       ).Replace("c195c0ad8f38704d7247fa415279b429a", "c1c058a9ea6c334e5833336c5e164bca8");
                var fileName = Dialogs.PutFile(Dialogs2.StringPool.GetString(958669), fileTitle, Globals.MainDirectory, "", Globals.Langue, Globals.VersionNumber, "");
                // An empty name from the dialog means it was cancelled, so no file is written.
                if (fileName == "") return;

                MercatorApi.Api.StrToFile(ReadTemplate(), fileName);

                // A path under MainDirectory is stored relative to it, compared
                // case-insensitively; for example MainDirectory "C:\M\" and "c:\m\x\a.cs" give
                // "x\a.cs".
                if (fileName.ToUpper().StartsWith(Globals.MainDirectory.ToUpper()))
                    fileName = fileName.Substring(Globals.MainDirectory.Length, fileName.Length - Globals.MainDirectory.Length);

                fileBox.Text = MercatorApi.Api.ForceExt(fileName, "c7e543ae29fc85311bf9346aa46ea0a5c");
                fileCreated = true;
            }
            IPromptEditorForm editor = _Divers.GetPromptEditorForm();
            // Without an editor, a name set by this click is taken back out of the box; the file
            // written above stays on disk.
            if (editor == null) { if (fileCreated) fileBox.Text = ""; return; }
            editor.PassFile("c1c058a9ea6c334e5833336c5e164bca8", MercatorApi.Api.ForceExt(fileBox.Text, "c85bab26d90067218f21d37a22a3010f9"));
        }
        /// <summary>
        /// The second custom button gets one caption when the box is empty and is then always
        /// enabled. Otherwise it gets another caption and is enabled only if the file exists,
        /// either as given or relative to MainDirectory.
        /// </summary>
        private void UpdateFileButton(object sender, EventArgs e)
        {
            if (fileBox.Text.Trim() == "")
            {
                fileBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "ce168dc55b91b614a19a0d340005eef37", "c7823e68b263786d11db877d0ed501b57", "c60f624584d0eed7a3932b3501127e8e8");
                fileBox.ButtonCustom2.Enabled = true;
                return;
            }
            fileBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "c2e1c72ee147cf33fcfa32766e82c4739", "c446915eb4ffff5beaacaebbb2bdb3a85", "c364ac1696b478d5e20d54846ce3334d5");
            fileBox.ButtonCustom2.Enabled = System.IO.File.Exists(MercatorApi.Api.ForceExt(fileBox.Text, "c85bab26d90067218f21d37a22a3010f9")) ||
                                            System.IO.File.Exists(Globals.MainDirectory + MercatorApi.Api.ForceExt(fileBox.Text, "c85bab26d90067218f21d37a22a3010f9"));
        }
        /// <summary>
        /// A non-empty code is first checked against pscript rows whose source file name matches
        /// it. If no row matches, the code is cleared so the flow falls into the code-entry path
        /// below.
        /// </summary>
        private void OnDbBrowseClick(object sender, EventArgs e)
        {
            altPathTextBox.Text = altPathTextBox.Text.TrimEnd();
            if (altPathTextBox.Text != "")
            {
                DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, string.Format("select t.{0} from pscript t where {0}_soucefilename=@soucefilename",
                    CurrentId >= 7 ? "z9f10579c6ba0f0c94ed11190957625d" : "c28f10579c6ba0f0c94ed11190957625d"),
                    new MercatorApi.MercatorSqlParam("soucefilename", altPathTextBox.Text, SqlDbType.Char));
                // A null result from the query stops the handler without touching the text box or
                // the editor.
                if (dataSet == null) return;
                if (dataSet.Tables[0].Rows.Count == 0)
                    altPathTextBox.Text = "";
            }
            if (altPathTextBox.Text == "")
            {
                using (Dialogs2.CodeEntryForm form = new Dialogs2.CodeEntryForm(CurrentId >= 7 ? "z9f10579c6ba0f0c94ed11190957625d" : "c28f10579c6ba0f0c94ed11190957625d"))
                {
                    DialogResult dialogResult = form.ShowDialog(Globals.iw);
                    // The text box is updated only when the dialog returns OK with a result and an
                    // editor is available. A new code gets the template as its starting content,
                    // and an existing one gets an empty string.
                    if (form.DialogResult == System.Windows.Forms.DialogResult.OK && form.result != null)
                    {
                        IPromptEditorForm editor = _Divers.GetPromptEditorForm();
                        if (editor == null) return;
                        altPathTextBox.Text = form.result.Code;
                        editor.PassDbContent("c1c058a9ea6c334e5833336c5e164bca8", (CurrentId >= 7 ? "z9f10579c6ba0f0c94ed11190957625d" : "c28f10579c6ba0f0c94ed11190957625d") + form.result.Code, form.result.IsNew ? ReadTemplate() : "");
                    }
                }
            }
            else
            {
                // An existing code opens in the editor with an empty content argument, prefixed by
                // the same CurrentId-dependent token used in the query.
                IPromptEditorForm editor = _Divers.GetPromptEditorForm();
                if (editor == null) return;
                editor.PassDbContent("c1c058a9ea6c334e5833336c5e164bca8", (
                    CurrentId >= 7 ? "z9f10579c6ba0f0c94ed11190957625d" : "c28f10579c6ba0f0c94ed11190957625d")
                    + altPathTextBox.Text, "");
            }
        }
        /// <summary>
        /// Lists every pscript row with a constant id column, 16 when CurrentId is 7 or more and 15
        /// otherwise. The chosen value, with trailing spaces trimmed, goes into altPathTextBox.
        /// </summary>
        private void OnDbPickClick(object sender, EventArgs e)
        {
            DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, string.Format("select {0} id, t.{1} from pscript t", CurrentId >= 7 ? 16 : 15, CurrentId >= 7 ? "z9f10579c6ba0f0c94ed11190957625d" : "c28f10579c6ba0f0c94ed11190957625d"));
            if (dataSet != null)
            {
                // An empty table shows a stop message and no list. An empty or null selection
                // leaves the text box as it was.
                if (dataSet.Tables[0].Rows.Count == 0) { Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7)); return; }
                var selected = Dialogs.AskList(
                     _Divers.Iif_langue(Globals.Langue, "c5f4f8ce4bd72ab9e1c4c3dfe7b9066a2", "c96e1a53b19b8d0edfb178dc38cfa83cb", "c8ed3cd6c009048175733abdf1e67f1e3"),
                     "", Globals.Langue.ToString(), "", null, dataSet.Tables[0], false, true);
                if (string.IsNullOrEmpty(selected)) return;

                altPathTextBox.Text = selected.TrimEnd();
            }
        }
        /// <summary>
        /// Only the caption changes here. Unlike UpdateFileButton, the button's enabled state is
        /// never touched.
        /// </summary>
        private void UpdateDbButton(object sender, EventArgs e)
        {
            if (altPathTextBox.Text.Trim() == "")
            {
                altPathTextBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "ce168dc55b91b614a19a0d340005eef37", "c7823e68b263786d11db877d0ed501b57", "c60f624584d0eed7a3932b3501127e8e8");
                return;
            }
            altPathTextBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "c2e1c72ee147cf33fcfa32766e82c4739", "c446915eb4ffff5beaacaebbb2bdb3a85", "c364ac1696b478d5e20d54846ce3334d5");
        }

        /// <summary>
        /// Each navigation handler first validates the current row and does not move when that
        /// fails. RefreshCurrentRow runs even when the position doesn't change.
        /// </summary>
        private void OnFirstClick(object sender, EventArgs e)
        {
            if (!ValidateAndEncodeRows()) return;

            CurrencyManager currencyManager = (CurrencyManager)BindingContext[bindingSource];
            // The Count check keeps Position from being set on an empty list.
            if (currencyManager.Count != 0) currencyManager.Position = 0;
            RefreshCurrentRow();
        }
        private void OnPreviousClick(object sender, EventArgs e)
        {
            if (!ValidateAndEncodeRows()) return;

            CurrencyManager currencyManager = (CurrencyManager)BindingContext[bindingSource];
            // Already at the first row, Position stays put.
            if (currencyManager.Position > 0) currencyManager.Position--;
            RefreshCurrentRow();
        }
        private void OnNextClick(object sender, EventArgs e)
        {
            if (!ValidateAndEncodeRows()) return;

            CurrencyManager currencyManager = (CurrencyManager)BindingContext[bindingSource];
            // The upper bound is Count - 1, so pressing Next on the last row leaves the position
            // unchanged.
            if (currencyManager.Position < currencyManager.Count - 1) currencyManager.Position++;
            RefreshCurrentRow();
        }
        private void OnLastClick(object sender, EventArgs e)
        {
            if (!ValidateAndEncodeRows()) return;

            CurrencyManager currencyManager = (CurrencyManager)BindingContext[bindingSource];
            // Jumps to the last row only when the list has rows.
            if (currencyManager.Count != 0) currencyManager.Position = currencyManager.Count - 1;
            RefreshCurrentRow();
        }
        /// <summary>
        /// The browse dialog shares this form's CurrencyManager, so choosing a row there moves this
        /// form's current record. The fields are refreshed only when the dialog returns OK.
        /// </summary>
        private void OnBrowseClick(object sender, EventArgs e)
        {
            var dataGridViewColumns = BuildBrowseColumns();
            using (BrowseForm form = new BrowseForm(null, (CurrencyManager)BindingContext[bindingSource], dataGridViewColumns))
            {
                DialogResult dialogResult = form.ShowDialog(Globals.iw);
                if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    RefreshCurrentRow();
                }
            }
        }

        #endregion - Events -

        #region - DataGridView -

        /// <summary>
        /// Builds the single grid column for the browse dialog, 250 pixels wide and bound by
        /// DataPropertyName. The same header string is passed for all three languages, so the
        /// header text does not vary with Globals.Langue.
        /// </summary>
        System.Windows.Forms.DataGridViewColumn[] BuildBrowseColumns()
        {
            System.Windows.Forms.DataGridViewTextBoxColumn column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            column.HeaderText = _Divers.Iif_langue(Globals.Langue, "c970214e26cfd570ac7931bab81127a9b", "c970214e26cfd570ac7931bab81127a9b", "c970214e26cfd570ac7931bab81127a9b");
            column.Width = 250;
            column.DataPropertyName = "c227a2057ecf2cc37e02cd12da3a8f439";
            System.Windows.Forms.DataGridViewColumn[] columns = { column };
            return columns;
        }

        #endregion - DataGridView -
    }
}

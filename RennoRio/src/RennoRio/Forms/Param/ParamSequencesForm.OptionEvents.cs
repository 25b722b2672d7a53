/*
 * Handlers in this partial form keep the editing controls for the current sequence row consistent
 * with each other and with the bound tables. Most of them read the position of the CurrencyManager
 * behind bindingSource, return early at -1, and then read TYPE, OLD_TYPE or GLOBALE from
 * sequenceTable at that position to decide which controls are enabled; disabling a control usually
 * clears its value too. A check box chooses whether a script comes from a file on disk or from a
 * named catalog entry, and both paths open it through the prompt editor form, seeding new scripts
 * from an embedded text resource. Other helpers build SQL filter fragments by sequence kind and
 * add grid rows tied to the current key.
 */
using System;
using DevComponents.DotNetBar;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;
using System.Data;
using MercatorApi;
using System.Windows.Forms;

namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
    {
        /// <summary>
        /// Returns true when some TARGET_KEY equals name ignoring case but differs in exact case:
        /// stored "Abc" with name "ABC" gives true, stored "ABC" alone gives false, and an empty
        /// table gives false.
        /// </summary>
        private bool HasCaseMismatchedName(string name)
        {
            foreach (DataRow row in sequenceTable.Rows)
            {
                if (row["TARGET_KEY"].ToString().ToUpper() == name.ToUpper())
                {
                    if (row["TARGET_KEY"].ToString() != name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Copies into the current sequence row's TARGET_VALUE the TARGET_VALUE of the first
        /// detailTable row whose TARGET_KEY matches the filter combo selection; no selection sets
        /// it to an empty string, and no matching detail row leaves it unchanged.
        /// </summary>
        private void OnParentSelectionChanged(object sender, ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e)
        {
            CurrencyManager cm = (CurrencyManager)this.BindingContext[this.bindingSource];

            if (cm.Position == -1) { return; }

            if (filterComboBox.SelectedValue == null)
            {
                Api.SmartReplace(sequenceTable.Rows[cm.Position], "TARGET_VALUE", "");
                return;
            }

            // The selected value goes through Api.UnquoteSql before it is placed inside the quoted
            // Select expression.
            DataRow[] rowsthis = detailTable.Select(String.Format("TARGET_KEY = '{0}'", Api.UnquoteSql(filterComboBox.SelectedValue.ToString())));

            if (rowsthis.Length > 0)
            {
                Api.SmartReplace(sequenceTable.Rows[cm.Position], "TARGET_VALUE", rowsthis[0]["TARGET_VALUE"]);
                // The edit is ended only on this branch; the empty-selection branch above returns
                // without ending it.
                this.BindingContext[this.bindingSource].EndCurrentEdit();
            }
        }
        /// <summary>
        /// Shows exactly one of the two boxes. Switching to name mode clears a name ending in .AC4
        /// (any case); switching to file mode clears a file name that does not end in .AC4, so each
        /// box keeps only text that fits its mode.
        /// </summary>
        private void OnSourceModeChanged(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            attachmentNameTextBox.Visible = e.NewChecked.Checked;
            fileTextBox.Visible = !e.NewChecked.Checked;

            if (e.NewChecked.Checked)
            {
                if (attachmentNameTextBox.Text.ToUpper().EndsWith(".AC4"))
                {
                    attachmentNameTextBox.Text = "";
                }
            }

            if (!e.NewChecked.Checked)
            {
                if (!fileTextBox.Text.ToUpper().EndsWith(".AC4"))
                {
                    fileTextBox.Text = "";
                }
            }
        }

        /// <summary>
        /// Empty or whitespace text enables the button; otherwise it is enabled only when the name,
        /// with its extension forced to AC4, exists as given or appended to Globals.MainDirectory,
        /// the two strings being joined with no separator added.
        /// </summary>
        private void UpdateFileButtonState(object sender, System.EventArgs e)
        {
            if (fileTextBox.Text.Trim() == "")
            {
                fileTextBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "0", "1", "2");
                fileTextBox.ButtonCustom2.Enabled = true;
                return;
            }
            fileTextBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "3", "4", "5");
            fileTextBox.ButtonCustom2.Enabled = System.IO.File.Exists(Api.ForceExt(fileTextBox.Text, "AC4")) ||
                                      System.IO.File.Exists(Globals.MainDirectory + Api.ForceExt(fileTextBox.Text, "AC4"));
        }

        /// <summary>
        /// Same caption switch as for the file box, but this button's Enabled state is not changed
        /// here.
        /// </summary>
        private void UpdateNameButtonState(object sender, System.EventArgs e)
        {
            if (attachmentNameTextBox.Text.Trim() == "")
            {
                attachmentNameTextBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "0", "1", "2");
                return;
            }
            attachmentNameTextBox.ButtonCustom2.Text = _Divers.Iif_langue(Globals.Langue, "3", "4", "5");
        }
        /// <summary>
        /// Reads the embedded template from the executing assembly. Kind C returns it as is; any
        /// other kind replaces every uppercase "C" in the whole text with "S". Both stream and
        /// reader are disposed by the using blocks.
        /// </summary>
        private string ReadEmbeddedTemplate()
        {
            using (System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.Forms.Param.Template.txt"))
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                {
                    if (sequenceKind == SequencesEnum.C)
                    {
                        return reader.ReadToEnd();
                    }
                    return reader.ReadToEnd().Replace("C", "S");
                }
            }
        }
        /// <summary>
        /// Builds a fragment beginning with " and " for a WHERE clause. The kind picks the TYPE
        /// list: C gives 4, V gives 8, A gives 7, P gives 0,3,4, and any other kind gives 1,3,4.
        /// </summary>
        private string GetSequenceTypeName(SequencesEnum kind)
        {
            string filter;

            if (kind == SequencesEnum.C)
            {
                filter = " and TYPE IN(4)";
            }
            else if (kind == SequencesEnum.V)
            {
                filter = " and TYPE IN(8)";
            }
            else if (kind == SequencesEnum.A)
            {
                filter = " and TYPE IN(7)";
            }
            else if (kind == SequencesEnum.P)
            {
                filter = " and TYPE IN(0,3,4)";
            }
            else
            {
                filter = " and TYPE IN(1,3,4)";
            }

            // The suffix is added only for kind V, after the TYPE condition is
            // chosen.
            if (kind == SequencesEnum.V)
            {
                AppendSuffix(ref filter);
            }

            // For kind P without the ZMULI option the result is " and TYPE IN(0,3,4) and
            // substring(TARGET_VALUE,2,1) != '8'"; kind C never gets this exclusion.
            if (kind != SequencesEnum.C && !Globals.OptionsValue.Contains("ZMULI"))
            {
                filter += " and substring(TARGET_VALUE,2,1) != '8'";
            }

            return filter;
        }
        /// <summary>
        /// For site name "TraiterEnregistrerEtat" exactly one of the first two branches applies,
        /// chosen by POST_STD, and it returns, so the HR_ITEM check is reached only for other site
        /// names. When no condition applies, filter is left unchanged.
        /// </summary>
        internal static void AppendSuffix(ref string filter)
        {
            if (Globals.NomSiteValue == "TraiterEnregistrerEtat")
            {
                if (!Globals.OptionsValue.Contains("POST_STD"))
                {
                    // Besides the second-character test, this excludes four literal values and
                    // requires the first character to be one of two given characters.
                    filter = filter + " and substring(TARGET_VALUE,2,1) != '5' and TARGET_VALUE not in ('\".PTT@\"','-i','-iva','-rva') AND LEFT(TARGET_VALUE,1) IN ('®','«')";
                    return;
                }
            }

            if (Globals.NomSiteValue == "TraiterEnregistrerEtat")
            {
                if (Globals.OptionsValue.Contains("POST_STD"))
                {
                    filter = filter + " and substring(TARGET_VALUE,2,1) != '5'";
                    return;
                }
            }

            if (Globals.OptionsValue.Contains("HR_ITEM"))
            {
                filter = filter + " and substring(TARGET_VALUE,2,1) in ('-','v')";
            }
        }

        /// <summary>
        /// With an empty file box, asks for a new file, writes the template into it, and shortens
        /// the name relative to MainDirectory when it starts with it, compared case-insensitively:
        /// MainDirectory "D:\M\" and chosen "d:\m\seq\a.x" give "seq\a.x". The editor then receives
        /// the name forced to AC4.
        /// </summary>
        private void OnFileBrowseClick(object sender, System.EventArgs e)
        {
            bool createdNew = false;
            fileTextBox.Text = fileTextBox.Text.Trim();
            string fileName;
            int length;

            if (fileTextBox.Text == "")
            {
                fileName = Dialogs.PutFile("AKs4p", _Divers.Iif_langue(Globals.Langue, "6", "7", "8").Replace("*ID", "X"), Globals.MainDirectory, "", Globals.Langue, Globals.VersionNumber, "");

                // An empty name from the dialog means nothing was chosen, so no file is written
                // and the box stays empty.
                if (fileName == "")
                {
                    return;
                }

                Api.StrToFile(ReadEmbeddedTemplate(), fileName);
                if (fileName.ToUpper().StartsWith(Globals.MainDirectory.ToUpper()))
                {
                    length = Globals.MainDirectory.Length;
                    fileName = fileName.Substring(length, fileName.Length - length);
                }
                // The stored name is forced to extension "X", while the editor below always
                // receives it forced to AC4.
                fileTextBox.Text = Api.ForceExt(fileName, "X");
                createdNew = true;
            }

            IPromptEditorForm editor = _Divers.GetPromptEditorForm();
            if (editor == null)
            {
                // Without an editor form, a name filled in by this call is cleared again, though
                // the template file already written stays on disk.
                if (createdNew) { fileTextBox.Text = ""; }
                return;
            }
            editor.PassFile("X", Api.ForceExt(fileTextBox.Text, "AC4"));
        }
        /// <summary>
        /// Lists wRtPrivateCatalog entries with CATALOG_TYPE of 10 or more, formatting the "C" or
        /// "S" prefix into the end of the WHERE text. A null data set returns silently, an empty
        /// one shows a stop message, and the picked value is end-trimmed into the name box.
        /// </summary>
        private void OnPickFromListClick(object sender, System.EventArgs e)
        {
            string prefix;
            if (sequenceKind == SequencesEnum.C)
            {
                prefix = "C";
            }
            else
            {
                prefix = "S";
            }

            DataSet dsx = Api.Zselect(Globals.RepDataValue,
                                    String.Format(@"SELECT 'CatalogId' = PRIVATE_CATALOG_ID
                                    ,'Nom' = NAME
                                    FROM wRtPrivateCatalog
                                    WHERE CATALOG_TYPE >= 10 {0}", prefix));

            if (dsx == null) { return; }

            if (dsx.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }

            string selected = Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, "9", "10", "11"),
                                                               "",
                                                               Globals.Langue.ToString(),
                                                               "",
                                                               null,
                                                               dsx.Tables[0],
                                                               false,
                                                               true);
            if (String.IsNullOrEmpty(selected)) { return; }
            attachmentNameTextBox.Text = (selected).TrimEnd();
        }
        /// <summary>
        /// A non-empty name is looked up by PRIVATE_CATALOG_ID as a Char parameter; if it is not
        /// found the box is cleared, so control falls into the code-entry path below. A null data
        /// set aborts the whole handler.
        /// </summary>
        private void OnNameButtonClick(object sender, System.EventArgs e)
        {
            string prefix;
            if (sequenceKind == SequencesEnum.C)
            {
                prefix = "C";
            }
            else
            {
                prefix = "S";
            }
            attachmentNameTextBox.Text = attachmentNameTextBox.Text.TrimEnd();
            if (attachmentNameTextBox.Text != "")
            {
                DataSet dsx = Api.Zselect(Globals.RepDataValue,
                                String.Format(@"SELECT
                                'CatalogId' = PRIVATE_CATALOG_ID,
                                'SuiteId' = -1
                                from wRtPrivateCatalog
                                where PRIVATE_CATALOG_ID = @privatecatalogid
                                {0}", prefix),
                                new MercatorSqlParam("@privatecatalogid", attachmentNameTextBox.Text, SqlDbType.Char));
                if (dsx == null) { return; }

                if (dsx.Tables[0].Rows.Count == 0)
                {
                    attachmentNameTextBox.Text = "";
                }
            }

            if (attachmentNameTextBox.Text == "")
            {
                // On OK with a result the code is stored and the editor opens prefix plus code,
                // receiving the template as content only when the result is flagged new, otherwise
                // an empty string.
                using (Dialogs2.CodeEntryForm x = new Dialogs2.CodeEntryForm(prefix))
                {
                    DialogResult result = x.ShowDialog(Globals.iw);
                    if (x.DialogResult == DialogResult.OK && x.result != null)
                    {
                        IPromptEditorForm editor = _Divers.GetPromptEditorForm();
                        // The editor is checked before the box is set, so a missing editor leaves
                        // the box unchanged.
                        if (editor == null) { return; }
                        attachmentNameTextBox.Text = x.result.Code;
                        editor.PassDbContent("X", prefix + x.result.Code, x.result.IsNew ? ReadEmbeddedTemplate() : "");
                    }
                }
            }
            else
            {
                IPromptEditorForm editor = _Divers.GetPromptEditorForm();
                if (editor == null) { return; }
                editor.PassDbContent("X", prefix + attachmentNameTextBox.Text, "");
            }
        }
        /// <summary>
        /// checkBoxVisibleRow is enabled only while this option is checked; unchecking also clears
        /// it.
        /// </summary>
        private void OnOptionOneChanged(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            checkBoxVisibleRow.Enabled = e.NewChecked.Checked;
            if (!e.NewChecked.Checked)
            {
                if (checkBoxVisibleRow.Checked) { checkBoxVisibleRow.Checked = false; }
            }
        }
        /// <summary>
        /// Checking disables and clears checkBoxStepA and autoNumberCheckBox and empties the target
        /// box; unchecking re-enables them, but the target box is enabled only when the row's TYPE
        /// is 3 and GLOBALE is false.
        /// </summary>
        private void OnRowCheckChanged(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            CurrencyManager cm = (CurrencyManager)this.BindingContext[this.bindingSource];
            int c = cm.Position;
            if (c == -1) { return; }
            int type = Convert.ToInt32(sequenceTable.Rows[c]["TYPE"]);
            checkBoxStepA.Enabled = !e.NewChecked.Checked;
            if (e.NewChecked.Checked)
            {
                if (checkBoxStepA.Checked) { checkBoxStepA.Checked = false; }
            }

            targetSigTextBox.Enabled = (!e.NewChecked.Checked && (type == 3) && !Convert.ToBoolean(sequenceTable.Rows[c]["GLOBALE"]));
            if (e.NewChecked.Checked)
            {
                if (targetSigTextBox.Text != "")
                {
                    targetSigTextBox.Text = "";
                    // ApplyLookup runs only when the text actually changed from non-empty to
                    // empty.
                    targetSigTextBox.ApplyLookup();
                }
            }

            autoNumberCheckBox.Enabled = !e.NewChecked.Checked;
            if (e.NewChecked.Checked)
            {
                if (autoNumberCheckBox.Checked) { autoNumberCheckBox.Checked = false; }
            }
        }
        private void OnSecondaryOptionChanged(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            CurrencyManager cm = (CurrencyManager)this.BindingContext[this.bindingSource];
            int c = cm.Position;
            if (c == -1) { return; }
            int type = Convert.ToInt32(sequenceTable.Rows[c]["TYPE"]);
            int oldType = Convert.ToInt32(sequenceTable.Rows[c]["OLD_TYPE"]);
            // Both combos can be enabled only for a row with TYPE 4 and OLD_TYPE 1, then following
            // the new checked state; TYPE 4 with OLD_TYPE 3 disables both regardless.
            comboBoxAltPrimary.Enabled = (type == 4 && oldType == 1) ? e.NewChecked.Checked : false;
            comboBoxAltEnabled.Enabled = comboBoxAltPrimary.Enabled ? e.NewChecked.Checked : false;
        }
        /// <summary>
        /// The amount is editable only while its radio button is both enabled and checked. When
        /// disabled, the value is reset to 0 unless it rounds to 0 at five decimals, so 0.000001 is
        /// kept.
        /// </summary>
        private void OnAmountRadioChanged(object sender, System.EventArgs e)
        {
            amountInput.Enabled = (amountRadioButton.Enabled && amountRadioButton.Checked) ? true : false;
            if (!amountInput.Enabled)
            {
                if (Math.Round(amountInput.Value, 5) != 0)
                {
                    amountInput.Value = 0;
                }
            }
        }
        private void ScheduleParentRefresh(object sender, System.EventArgs e)
        {
            // Defers the refresh through a one-shot timer that calls OnParentRefreshTick; the
            // timer object is not stored here.
            new TimerOneShot(OnParentRefreshTick);
        }
        private void OnParentRefreshTick(object sender, System.EventArgs e)
        {
            // No parent selection maps to level -1, which disables the discount input unless
            // isValidated is set.
            int level = -1;

            if (parentComboBox.SelectedValue != null)
            {
                level = Convert.ToInt32(parentComboBox.SelectedValue);
            }

            UpdateLevelInputState(level);
        }
        /// <summary>
        /// When isValidated is set the discount input is always enabled and keeps its value;
        /// otherwise only levels 2 and 4 enable it, and a disabled input is reset to 0.
        /// </summary>
        private void UpdateLevelInputState(int level)
        {
            if (isValidated)
            {
                discountInput.Enabled = true;
                return;
            }

            discountInput.Enabled = (level == 2) || (level == 4);
            if (!discountInput.Enabled && discountInput.Value != 0)
            {
                discountInput.Value = 0;
            }
        }
        /// <summary>
        /// Builds a gridTable row carrying the current sequence row's TARGET_KEY, or an empty key
        /// with no current row, GROUP 0 as a short, empty value and text, and a new IDENT from
        /// Api.Ident. The row is not added here; AddNewRowClick adds it.
        /// </summary>
        private DataRow CreateNewRow()
        {
            CurrencyManager cm = (CurrencyManager)this.BindingContext[bindingSource];
            int c = cm.Position;
            DataRow dr4 = gridTable.NewRow();
            dr4["TARGET_KEY"] = (c == -1) ? "" : sequenceTable.Rows[c]["TARGET_KEY"];
            dr4["GROUP"] = (short)0;
            dr4["TARGET_VALUE"] = "";
            dr4["TARGET_TEXTE"] = "";
            dr4["IDENT"] = Api.Ident();
            return dr4;
        }
        private void AddNewRowClick(object sender, System.EventArgs e)
        {
            gridTable.Rows.Add(CreateNewRow());
        }
    }
}

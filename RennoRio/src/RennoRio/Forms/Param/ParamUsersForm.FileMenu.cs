/*
 * Exports and imports the rows of the form's bound dataTable. Export copies the table, drops
 * internal columns and writes the copy in a format the user picks. Import runs in three steps: it
 * checks the file's columns against dataTable, validates every row into a staging table, and
 * merges rows into dataTable only if no error was found. Both actions first require CanMoveToRow,
 * and import also requires no pending changes. A separate pair of handlers shares IsSaving:
 * MarkValidationPending sets it, and ConfirmDuplicateName uses it and then clears it.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;

using MercatorApi;
using MercatorExporter;
using MercatorImporter;
using RennoRio.BoutonsPro;
using RennoRio._BaseClasses;
using RennoRio.Wait;

namespace RennoRio.Forms.Param
{
    public partial class ParamUsersForm : BaseForm, Interfaces.IExternalForm, Interfaces.IEditMenuNew, Interfaces.IEditMenuDuplicate, Interfaces.IEditMenuDelete, Interfaces.IEditMenuNewDuplicateDelete, Interfaces.IFileMenuExport, Interfaces.IFileMenuImport
    {
        #region Gestion des Menus

        public void FileMenuExport()
        {
            // Leaves if the current row can't be left, so the user must settle the current record
            // before anything is written out.
            if (!CanMoveToRow())
                return;

            string _sTitre = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1048770), StringTable.StringPool.GetString(1048797), StringTable.StringPool.GetString(1048832));

            // INCONNU is what the dialog returns when no format was chosen; in that case nothing
            // else happens.
            ExporterFormats _ExportFormat = Dialogs.AskExportFormat(_sTitre);
            if (_ExportFormat != ExporterFormats.INCONNU)
            {
                string _sExtension = Exporter.DefaultExtension(_ExportFormat);
                // The file filter is built from the format's default extension, shown once in
                // Proper case and used twice in lower case.
                string _sFileName = Api.Proper(_sExtension) + StringTable.StringPool.GetString(15476) + _sExtension.ToLower() + StringTable.StringPool.GetString(15495) + _sExtension.ToLower() + StringTable.StringPool.GetString(15504);
                string _sFilter = _sFileName;
                string _sExport = Dialogs.PutFile(_sFilter, _sTitre, StringTable.StringPool.GetString(9177), "", Globals.Langue, 999999, "");
                // An empty path means the save dialog was cancelled.
                if (_sExport != "")
                {
                    WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(726711), StringTable.StringPool.GetString(1547053), StringTable.StringPool.GetString(726783)));
                    // Export works on a copy so the bound table keeps the columns that are removed
                    // next.
                    DataTable _dtExport = dataTable.Copy();

                    // These three columns are removed without a check, so each must exist in
                    // dataTable or Remove throws; the fourth column is removed only when present.
                    _dtExport.Columns.Remove(StringTable.StringPool.GetString(60248));
                    _dtExport.Columns.Remove(StringTable.StringPool.GetString(350468));
                    _dtExport.Columns.Remove(StringTable.StringPool.GetString(1571251));
                    if (_dtExport.Columns.Contains(StringTable.StringPool.GetString(138305)))
                        _dtExport.Columns.Remove(StringTable.StringPool.GetString(138305));

                    bool _bExportSucceed = Exporter.Export(_dtExport, _ExportFormat, _sExport);
                    // The wait window is cleared before the result is checked, so it also closes
                    // when the export fails.
                    WaitStatic.WaitClear();
                    if (_bExportSucceed)
                    {
                        if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(357062), StringTable.StringPool.GetString(357147), StringTable.StringPool.GetString(357240))))
                        {
                            try
                            {
                                // Opens the written file with its associated program. A failure to
                                // start it is shown to the user and does not undo the export.
                                Process _Process = Process.Start(_sExport);
                            }
                            catch (Exception _Exception)
                            {
                                Dialogs.Stop(_Exception.Message);
                            }
                        }
                    }
                }
            }
        }

        public void FileMenuImport()
        {
            // Import also refuses to run while edits are pending, because imported rows are merged
            // straight into dataTable.
            if (!CanMoveToRow() || IsDataChanged)
                return;


            ImporterFormats _ImportFormat = 0;
            // The helper reports the chosen format through the ref argument and returns null when
            // nothing was imported.
            _Divers.ImportTableWithMercatorImporterRet _ImportTableWithMercatorImporterRet = _Divers.ImportTableWithMercatorImporter(ref _ImportFormat);
            if (_ImportTableWithMercatorImporterRet == null)
                return;

            DataTable _dtImport = _ImportTableWithMercatorImporterRet.ImportedTable;

            Api.TrimEndDataTable(_dtImport);

            StringBuilder _sbMandatoryError = new StringBuilder();

            // First check: every column in the file must exist in dataTable. Each unknown name is
            // appended after a separator, and they are reported together in one message.
            foreach (DataColumn _dcImportColumn in _dtImport.Columns)
            {
                if (!dataTable.Columns.Contains(_dcImportColumn.ColumnName))
                    _sbMandatoryError.Append(StringTable.StringPool.GetString(926735) + _dcImportColumn.ColumnName);
            }
            if (_sbMandatoryError.Length > 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1152764), StringTable.StringPool.GetString(1152817), StringTable.StringPool.GetString(1152872)) + _sbMandatoryError.ToString());
                return;
            }
            StringBuilder _sbDontSupportColumnError = new StringBuilder();
            // Second check, in the other direction: every column of dataTable must come from the
            // file. The exception is a few columns matched by upper-cased name or by prefix, which
            // are filled or computed here.
            foreach (DataColumn _dcDestinationColumn in dataTable.Columns)
            {
                string _sColumnName = _dcDestinationColumn.ColumnName.ToUpper();
                if (_sColumnName == StringTable.StringPool.GetString(1547092) || _sColumnName == StringTable.StringPool.GetString(1574887) || _sColumnName == StringTable.StringPool.GetString(1574900))
                {
                    //'spécifique.
                }
                else if (_sColumnName.StartsWith(StringTable.StringPool.GetString(1547153)))
                {
                    //'spécifique.
                }
                else
                {
                    if (!_dtImport.Columns.Contains(_dcDestinationColumn.ColumnName))
                        _sbDontSupportColumnError.Append(StringTable.StringPool.GetString(926735) + _dcDestinationColumn.ColumnName);
                }
            }
            if (_sbDontSupportColumnError.Length > 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1152927), StringTable.StringPool.GetString(1152970), StringTable.StringPool.GetString(1153021)) + _sbDontSupportColumnError.ToString());
                return;
            }

            StringBuilder _sbErrorMessage = new StringBuilder();

            int _nImportLine = 0;
            if (_ImportFormat == ImporterFormats.EXCEL_2003 || _ImportFormat == ImporterFormats.EXCEL_2007)
                _nImportLine = 1; //'Excel compté la ligne de titre qui ne fait pas partie de l'import.



            // The staging table is a schema-only clone of dataTable without the up-to-three
            // columns that the file doesn't supply.
            DataTable _dtUsersToAdd = dataTable.Clone();

            if (_dtUsersToAdd.Columns.Contains(StringTable.StringPool.GetString(138305)))
                _dtUsersToAdd.Columns.Remove(StringTable.StringPool.GetString(138305));
            if (_dtUsersToAdd.Columns.Contains(StringTable.StringPool.GetString(350468)))
                _dtUsersToAdd.Columns.Remove(StringTable.StringPool.GetString(350468));
            if (_dtUsersToAdd.Columns.Contains(StringTable.StringPool.GetString(1571251)))
                _dtUsersToAdd.Columns.Remove(StringTable.StringPool.GetString(1571251));

            // Every row is checked and copied even after earlier errors, so one pass gathers all
            // problems for the report.
            foreach (DataRow _dr in _dtImport.Rows)
            {
                _nImportLine++;
                //Contrôles
                if (_dr[StringTable.StringPool.GetString(33219)].ToString() == "")
                    _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(5496) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1547237), StringTable.StringPool.GetString(1547262), StringTable.StringPool.GetString(1547285)).TrimStart());

                if (_dr[StringTable.StringPool.GetString(716895)].ToString() == "")
                    _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(5496) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1574913), StringTable.StringPool.GetString(1574942), StringTable.StringPool.GetString(1574969)).TrimStart());

                // Resolves sLaguageCode through lookupTable from the quoted value of a row column.
                // An empty result is an error, and the value is stored in the new row further
                // down.
                string sLaguageCode = MercatorController.xFunctions.xLookupLocalString(lookupTable, string.Format(StringTable.StringPool.GetString(72234), Api.UnquoteSql(_dr[StringTable.StringPool.GetString(138604)].ToString())), StringTable.StringPool.GetString(17453));
                if (sLaguageCode == "")
                    _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1547323) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));


                // This value is optional; when it is given, xRep must resolve it to a non-empty
                // result.
                if (_dr[StringTable.StringPool.GetString(151768)].ToString() != "")
                {
                    if (MercatorController.xFunctions.xRep(_dr[StringTable.StringPool.GetString(151768)].ToString()) == "")
                        _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1574990) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                }

                if (_dr[StringTable.StringPool.GetString(741488)].ToString() != "")
                {
                    if (MercatorController.xFunctions.xLookUpString(StringTable.StringPool.GetString(26678), StringTable.StringPool.GetString(23601), _dr[StringTable.StringPool.GetString(741488)].ToString(), StringTable.StringPool.GetString(23601)) == "")
                        _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1575009) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                }
                // The column tested here may hold a value only when OptionsValue contains the
                // given option name. If the option is absent, any value is an error. If it is
                // present, a value must exist in the looked-up table, and an empty value is
                // accepted.
                if (Globals.OptionsValue.IndexOf(StringTable.StringPool.GetString(179126)) == -1 && _dr[StringTable.StringPool.GetString(189192)].ToString() != "")
                {
                    _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1575030) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                }
                else if (Globals.OptionsValue.IndexOf(StringTable.StringPool.GetString(179126)) > -1)
                {
                    if (_dr[StringTable.StringPool.GetString(189192)].ToString() != "")
                    {
                        if (MercatorController.xFunctions.xLookUpString(StringTable.StringPool.GetString(179126), StringTable.StringPool.GetString(1575055), _dr[StringTable.StringPool.GetString(189192)].ToString(), StringTable.StringPool.GetString(1575055)) == "")
                            _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1575030) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                    }
                }
                try
                {
                    // The value only has to parse as an ApiLangues member; the parsed result is
                    // discarded. Empty text or an unknown name throws and is recorded as an error.
                    ApiLangues _ = (ApiLangues)Enum.Parse(typeof(ApiLangues), _dr[StringTable.StringPool.GetString(12464)].ToString());
                }
                catch
                {
                    _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1575064) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                }
                short _nAutomaticLogoutMinutes = 0;
                try
                {
                    // If conversion fails, the exception message is recorded and the value stays
                    // 0. The range test then passes, so a text such as "abc" gives one error line,
                    // not two.
                    _nAutomaticLogoutMinutes = Convert.ToInt16(_dr[StringTable.StringPool.GetString(24437)]);
                }
                catch (Exception _Exception)
                {
                    _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1575083) + _Exception.Message);
                }
                // Allowed range is 0 to 99 inclusive. For example, 120 converts fine but is
                // reported here.
                if (_nAutomaticLogoutMinutes < 0 || _nAutomaticLogoutMinutes > 99)
                    _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1575104) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));

                double _AutomaticLogoutMinutes = 0;
                try
                {
                    _AutomaticLogoutMinutes = Convert.ToDouble(_dr[StringTable.StringPool.GetString(983874)]);
                }
                catch (Exception _Exception)
                {
                    _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1575123) + _Exception.Message);
                }
                // Allowed range here is 0 to 100 inclusive, using the double value.
                if (_AutomaticLogoutMinutes < 0 || _AutomaticLogoutMinutes > 100)
                    _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1575152) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));

                short _nAlowInputHour = 0;
                try
                {
                    _nAlowInputHour = Convert.ToInt16(_dr[StringTable.StringPool.GetString(1570690)]);
                }
                catch (Exception _Exception)
                {
                    _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1575179) + _Exception.Message);
                }
                // Allowed range is 0 to 5 inclusive, so 6 is reported.
                if (_nAlowInputHour < 0 || _nAlowInputHour > 5)
                    _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(1575206) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));

                DataRow _drNew = _dtUsersToAdd.NewRow();
                // Resets the new row's content before any file values are copied in, so columns
                // the file leaves out start from the reset values.
                Api.DataRowResetContent(_drNew);

                foreach (DataColumn _dcSupported in _dtImport.Columns)
                {
                    // Only columns known to dataTable are copied. A column that exists there but
                    // was removed from the staging clone makes the assignment throw, and that is
                    // recorded against this line.
                    if (dataTable.Columns.Contains(_dcSupported.ColumnName))
                    {
                        try
                        {
                            _drNew[_dcSupported.ColumnName] = _dr[_dcSupported.ColumnName];
                        }
                        catch (Exception _Exception)
                        {
                            _sbErrorMessage.AppendLine(_nImportLine.ToString() + StringTable.StringPool.GetString(5496) + _dcSupported.ColumnName + StringTable.StringPool.GetString(5243) + _Exception.Message);
                        }
                    }
                }
                //'calculs ou spécifiques
                _drNew[StringTable.StringPool.GetString(60248)] = sLaguageCode;
                try
                {
                    // A clone keeps the constraints of dataTable, so Add can throw, for example on
                    // a repeated key. That message is recorded without a line number.
                    _dtUsersToAdd.Rows.Add(_drNew);
                }
                catch (Exception _Exception)
                {
                    _sbErrorMessage.AppendLine(_Exception.Message);
                }
            }
            // With any error, the whole report is opened as text and nothing is merged, so
            // dataTable is untouched.
            if (_sbErrorMessage.Length > 0)
            {
                _Divers.OpenTextAsFile(_sbErrorMessage);
                return;
            }
            int _nImports = 0;
            int _nUpdates = 0;


            // Values are trimmed again after validation and before keys are computed for matching.
            Api.TrimDataTable(_dtUsersToAdd);
            foreach (DataRow _dr in _dtUsersToAdd.Rows)
            {
                // Key values are stored upper-cased and trimmed, and an empty key gets a fresh
                // value from Api.Ident. Example: " abc " becomes "ABC" before the lookup.
                _dr[StringTable.StringPool.GetString(4610)] = _dr[StringTable.StringPool.GetString(4610)].ToString().ToUpper().TrimEnd();
                if (_dr[StringTable.StringPool.GetString(4610)].ToString() == "")
                    _dr[StringTable.StringPool.GetString(4610)] = Api.Ident();

                _dr[StringTable.StringPool.GetString(107768)] = _dr[StringTable.StringPool.GetString(107768)].ToString().ToUpper();

                // Looks up an existing row with the same key. With no match, the row is imported
                // as a new row. With a match, only the first matching row is merged with the
                // imported values and counted as an update.
                DataRow[] _drPKs = dataTable.Select(String.Format(StringTable.StringPool.GetString(72234), Api.UnquoteSql(_dr[StringTable.StringPool.GetString(4610)].ToString())));
                if (_drPKs.Length == 0)
                {
                    dataTable.ImportRow(_dr);
                    _nImports++;
                }
                else
                {
                    Api.DataRowMerge(_drPKs[0], _dr);
                    _nUpdates++;
                }
            }
            // Enables CloseButton and rebuilds the bindings once, when something was added or
            // updated and the button was still disabled.
            if (_nUpdates + _nImports > 0 && !CloseButton.Enabled)
            {
                CloseButton.Enabled = true;
                CreateBindings();
            }
            // Reports the number of added rows first and the number of updated rows second.
            Api.Stop(String.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1547866), StringTable.StringPool.GetString(1548018), StringTable.StringPool.GetString(1548192)), _nImports, _nUpdates, StringTable.StringPool.GetString(814370)));
        }
        #endregion

        #region Gestion des Contrôles Visuels

        private void RevealPassword(object sender, EventArgs e)
        {
            // A PasswordChar of '\0' makes the text box show its content as plain text.
            LoginTextBox.PasswordChar = '\0'; 
        }
        #endregion

        #region Gestion des Données

        #region gestion

        /// <summary>
        /// Validating handler. It checks only when IsSaving was set by MarkValidationPending, and
        /// it always clears the flag at the end, so each mark covers one validation.
        /// </summary>
        private void ConfirmDuplicateName(object sender, CancelEventArgs e)
        {
            if (IsSaving)
            {
                // Finds every row whose login matches the text box. The text is quoted first, so
                // apostrophes don't break the filter.
                DataRow[] _drLogins = dataTable.Select(String.Format(StringTable.StringPool.GetString(1575231), Api.UnquoteSql(LoginTextBox.Text)));
                if (_drLogins.Length > 0)
                {
                    CurrencyManager _Binding = (CurrencyManager)BindingContext[dataTable];
                    StringBuilder _sbErrorLogins = new StringBuilder();
                    foreach (DataRow _dr in _drLogins)
                    {
                        // Compares against the current row of the form's CurrencyManager, so the
                        // record being edited is not counted as its own duplicate.
                        if (_dr != ((DataRowView)_Binding.Current).Row)
                        {
                            // Each other row is listed by one column's value, and a second
                            // column's value is added in separators only when it is not empty.
                            _sbErrorLogins.AppendLine(StringTable.StringPool.GetString(1127773) + _dr[StringTable.StringPool.GetString(17453)].ToString() + (_dr[StringTable.StringPool.GetString(60248)].ToString() != "" ? StringTable.StringPool.GetString(16805) + _dr[StringTable.StringPool.GetString(60248)].ToString() + StringTable.StringPool.GetString(16911) : ""));
                        }
                    }
                    if (_sbErrorLogins.Length != 0)
                    {
                        // Answering No cancels validation, so the duplicate login is not accepted;
                        // Yes lets it through.
                        e.Cancel = !Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1575256), StringTable.StringPool.GetString(1575317), StringTable.StringPool.GetString(1575372)) + StringTable.StringPool.GetString(5503) + _sbErrorLogins.ToString() + StringTable.StringPool.GetString(5503) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(31294), StringTable.StringPool.GetString(31315), StringTable.StringPool.GetString(31342)));
                    }
                }
            }
            IsSaving = false;
        }

        /// <summary>
        /// Must run before ConfirmDuplicateName; without it the duplicate check is skipped.
        /// </summary>
        private void MarkValidationPending(object sender, EventArgs e)
        {
            IsSaving = true;
        }

        #endregion
        #endregion
    }
}

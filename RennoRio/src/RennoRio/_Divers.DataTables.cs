/*
 * Helpers on the shared _Divers class that do five jobs: build initial DataTables with fresh
 * identifiers from an XML resource, report whether the current workstation is authorized for a
 * login, widen a form to fit its grid, run an interactive file import, and send text or tables to
 * a temp file, the clipboard or an export. The only static state is lastDeviceCheck, which
 * GetDeviceStatus reads and overwrites so repeated checks skip the database. The import path runs
 * in a fixed order: format dialog, file dialog, wait window, import, validation of the result, and
 * an optional preview that can still cancel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Data;
using RennoRio.Wait;
using RennoRio.Forms.Other;
using System.Diagnostics;
using MercatorApi;
using MercatorExporter;
using MercatorImporter;

namespace RennoRio
{
    /// <summary>
    /// Diverses fonctions d'accés
    /// </summary>
    public partial class _Divers
    {
        /// <summary>
        /// Cache of the last database device check: the key is the login padded to ten characters
        /// followed by the device id, and the value is the allowed flag from the query. The default
        /// key is null, so the first check always queries.
        /// </summary>
        internal static KeyValuePair<string, bool> lastDeviceCheck;

        #region DataSets
        /// <summary>
        /// Retourne la table initiale avec de nouveaux identifiants
        /// </summary>
        internal static DataTable BuildTableWithNewIds(int copyMode)
        {
            // The initial layout comes from an XML resource; if it cannot be turned into a DataSet
            // the caller gets null and nothing else runs.
            DataSet dsInitialize = Globals.MainResourcesInstance.XmlToDataSet(StringTable.StringPool.GetString(2277116));
            if (dsInitialize == null)
            {
                return null;
            }

            // Only the first table of the loaded DataSet is used and returned; it stays attached
            // to that DataSet.
            DataTable dtInitialize = dsInitialize.Tables[0];
            // Each required field that the resource lacks is added, typed from the runtime type of
            // its default value, and every existing row is filled with that default. Columns
            // already present keep their stored values.
            foreach (var p in MovableControls.Tools.MovableStatic.DicoMissingFields())
            {
                if (!dtInitialize.Columns.Contains(p.Key))
                {
                    DataColumn dc = dtInitialize.Columns.Add(p.Key, p.Value.GetType());
                    foreach (DataRow dr in dtInitialize.Rows)
                    {
                        dr[p.Key] = p.Value;
                    }
                }
            }
            foreach (DataRow dr in dtInitialize.Rows)
            {
                // Only rows whose type column holds one of three values get a copy-mode dependent
                // value. copyMode 0 to 3 each pick a different string, and any other copyMode
                // leaves the column unchanged.
                if (dr[StringTable.StringPool.GetString(1845548)].ToString() == StringTable.StringPool.GetString(975112)
                    || dr[StringTable.StringPool.GetString(1845548)].ToString() == StringTable.StringPool.GetString(975095)
                    || dr[StringTable.StringPool.GetString(1845548)].ToString() == StringTable.StringPool.GetString(975131))
                {
                    if (copyMode == 0)
                        dr[StringTable.StringPool.GetString(2276862)] = StringTable.StringPool.GetString(2277145);
                    else if (copyMode == 1)
                        dr[StringTable.StringPool.GetString(2276862)] = StringTable.StringPool.GetString(2277166);
                    else if (copyMode == 2)
                        dr[StringTable.StringPool.GetString(2276862)] = StringTable.StringPool.GetString(2277185);
                    else if (copyMode == 3)
                        dr[StringTable.StringPool.GetString(2276862)] = StringTable.StringPool.GetString(2277204);
                }
                //******************** générer un nouveau Ident
                string tmpStr = dr[StringTable.StringPool.GetString(4610)].ToString();
                // Each row gets its own new identifier, written to two columns. A third column
                // receives a fixed prefix plus the mode digit, so copyMode 2 yields that prefix
                // followed by "2".
                string newIdent = Api.Ident();
                dr[StringTable.StringPool.GetString(4610)] = newIdent;
                dr[StringTable.StringPool.GetString(270815)] = newIdent;
                dr[StringTable.StringPool.GetString(114985)] = StringTable.StringPool.GetString(1856924) + copyMode.ToString();

                // Rows refer to each other by identifier, so every row, including the current one,
                // is scanned to replace the old identifier. A substring replace is done in one
                // column. When the current row has the first type value, any row whose other
                // column ends with the old identifier keeps its first two characters and gets the
                // new identifier appended, e.g. "AB"+old becomes "AB"+new.
                foreach (DataRow dr1 in dtInitialize.Rows)
                {
                    if (dr1[StringTable.StringPool.GetString(1433267)].ToString().Contains(tmpStr))
                    {
                        dr1[StringTable.StringPool.GetString(1433267)] = dr1[StringTable.StringPool.GetString(1433267)].ToString().Replace(tmpStr, newIdent);
                    }
                    if (dr[StringTable.StringPool.GetString(1845548)].ToString() == StringTable.StringPool.GetString(975112))
                    {
                        if (dr1[StringTable.StringPool.GetString(1815547)].ToString().EndsWith(tmpStr))
                        {
                            dr1[StringTable.StringPool.GetString(1815547)] = dr1[StringTable.StringPool.GetString(1815547)].ToString().Substring(0, 2) + newIdent;
                        }
                    }
                }
            }
            // Rows were renumbered in table order, so references to later rows are rewritten when
            // those rows are reached in the outer loop.
            return dtInitialize;
        }

        /// <summary>
        /// Retourne la seconde table initiale avec de nouveaux identifiants
        /// </summary>
        internal static DataTable BuildTableWithNewIdsAlt(int copyMode)
        {
            // Works like BuildTableWithNewIds but uses a different resource and a different
            // prefix. Only copyMode 0 and 1 set the copy-mode column here.
            DataSet dsInitialize = Globals.MainResourcesInstance.XmlToDataSet(StringTable.StringPool.GetString(2277215));
            if (dsInitialize == null)
            {
                return null;
            }

            DataTable dtInitialize = dsInitialize.Tables[0];
            foreach (var p in MovableControls.Tools.MovableStatic.DicoMissingFields())
            {
                if (!dtInitialize.Columns.Contains(p.Key))
                {
                    DataColumn dc = dtInitialize.Columns.Add(p.Key, p.Value.GetType());
                    foreach (DataRow dr in dtInitialize.Rows)
                    {
                        dr[p.Key] = p.Value;
                    }
                }
            }
            foreach (DataRow dr in dtInitialize.Rows)
            {
                if (dr[StringTable.StringPool.GetString(1845548)].ToString() == StringTable.StringPool.GetString(975112)
                    || dr[StringTable.StringPool.GetString(1845548)].ToString() == StringTable.StringPool.GetString(975095)
                    || dr[StringTable.StringPool.GetString(1845548)].ToString() == StringTable.StringPool.GetString(975131))
                {
                    if (copyMode == 0)
                        dr[StringTable.StringPool.GetString(2276862)] = StringTable.StringPool.GetString(2277244);
                    else if (copyMode == 1)
                        dr[StringTable.StringPool.GetString(2276862)] = StringTable.StringPool.GetString(2277267);
                }
                //******************** générer un nouveau Ident
                string tmpStr = dr[StringTable.StringPool.GetString(4610)].ToString();
                string newIdent = Api.Ident();
                dr[StringTable.StringPool.GetString(4610)] = newIdent;
                dr[StringTable.StringPool.GetString(270815)] = newIdent;
                dr[StringTable.StringPool.GetString(114985)] = StringTable.StringPool.GetString(1856937) + copyMode.ToString();

                foreach (DataRow dr1 in dtInitialize.Rows)
                {
                    if (dr1[StringTable.StringPool.GetString(1433267)].ToString().Contains(tmpStr))
                    {
                        dr1[StringTable.StringPool.GetString(1433267)] = dr1[StringTable.StringPool.GetString(1433267)].ToString().Replace(tmpStr, newIdent);
                    }
                    if (dr[StringTable.StringPool.GetString(1845548)].ToString() == StringTable.StringPool.GetString(975112))
                    {
                        if (dr1[StringTable.StringPool.GetString(1815547)].ToString().EndsWith(tmpStr))
                        {
                            dr1[StringTable.StringPool.GetString(1815547)] = dr1[StringTable.StringPool.GetString(1815547)].ToString().Substring(0, 2) + newIdent;
                        }
                    }
                }
            }
            return dtInitialize;
        }

        /// <summary>
        /// Retourne l'état d'autorisation du poste pour l'utilisateur
        /// </summary>
        internal static string GetDeviceStatus(string login, bool useMovableDevice)
        {
            // With no device table loaded, device control is not in use and an empty status is
            // returned.
            if (Globals.Devices == null || Globals.Devices.Rows.Count == 0)
            {
                return "";
            }
            if (!useMovableDevice)
            {
                // Without a device id the workstation cannot be matched and the refusal text is
                // returned.
                if (string.IsNullOrEmpty(Globals.IdDevice))
                {
                    return StringTable.StringPool.GetString(1837812);
                }

                // Example: login "ABC" with device "D1" gives "ABC       D1". A login longer than
                // ten characters is not truncated.
                string key = login.PadRight(10) + Globals.IdDevice;
                // A cached result for the same login and device is reused without a query: a
                // negative entry returns the refusal text, and a positive one returns the
                // formatted status with the device id.
                if (lastDeviceCheck.Key == key)
                {
                    if (!lastDeviceCheck.Value)
                    {
                        return StringTable.StringPool.GetString(1837812);
                    }
                }
                if (lastDeviceCheck.Key == key && lastDeviceCheck.Value)
                {
                    return string.Format(StringTable.StringPool.GetString(2277278), Globals.IdDevice);
                }

                // on vérifie que ce poste peut appliquer le login.
                string query = StringTable.StringPool.GetString(1836256);
                // The login and device id are passed as Char parameters to the pooled query, whose
                // first cell must convert to a boolean.
                DataSet ds = Api.Zselect(Globals.RepDataValue,
                    query,
                    new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(115690), login, System.Data.SqlDbType.Char),
                    new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(1836576), Globals.IdDevice, System.Data.SqlDbType.Char));
                // A failed query counts as a refusal and is not cached, so the next call queries
                // again.
                if (ds == null)
                {
                    return StringTable.StringPool.GetString(1837812);
                }

                // The answer replaces the cache for this key, so later calls with the same login
                // and device skip the query.
                lastDeviceCheck = new KeyValuePair<string, bool>(key, Convert.ToBoolean(ds.Tables[0].Rows[0][0]));
                if (!lastDeviceCheck.Value)
                {
                    return StringTable.StringPool.GetString(1837812);
                }

                return string.Format(StringTable.StringPool.GetString(2277278), Globals.IdDevice);
            }
            // In movable-device mode the status comes from the movable device id alone: null gives
            // an empty status, one specific value gives the refusal text, and anything else gives
            // the formatted status.
            if (MovableControls.Tools.MovableStatic.idDevice == null)
            {
                return "";
            }
            if (MovableControls.Tools.MovableStatic.idDevice == StringTable.StringPool.GetString(1836122))
            {
                return StringTable.StringPool.GetString(1837812);
            }
            return string.Format(StringTable.StringPool.GetString(2277278), MovableControls.Tools.MovableStatic.idDevice);
        }

        /// <summary>
        /// Assure une largeur minimum au formulaire pour permettre l'affichage des colonnes.
        /// </summary>
        internal static void FitFormToGridWidth(Form form, DataGridView grid)
        {
            // Same as the three-argument form with no extra width outside the grid.
            FitFormToGridWidth(form, grid, 0);
        }

        /// <summary>
        /// Assure une largeur minimum au formulaire pour permettre l'affichage des colonnes.
        /// </summary>
        internal static void FitFormToGridWidth(Form form, DataGridView grid, int withOutsideGrid)
        {
            // Only visible columns count toward the width the grid needs.
            int gridWidth = 0;
            foreach (DataGridViewColumn c in grid.Columns)
            {
                if (c.Visible)
                {
                    gridWidth += c.Width;
                }
            }
            // A grid with no visible width leaves the form untouched.
            if (gridWidth > 0)
            {
                // The required width is the column total plus 80 plus the extra width. It is
                // compared with the form's minimum width, and when it is larger the form width is
                // set to exactly that value.
                if (gridWidth + 80 + withOutsideGrid > form.MinimumSize.Width)
                {
                    int width = form.Width;
                    form.Width = gridWidth + 80 + withOutsideGrid;
                    // The form is shifted by half the width change so it stays centred. Example:
                    // 600 to 800 moves Left back by 100.
                    form.Left -= (form.Width - width) / 2;
                }
            }
        }

        public static ImportTableWithMercatorImporterRet ImportTableWithMercatorImporter(ref ImporterFormats format)
        {
            // The caption checkbox state starts Indeterminate and is passed by reference; the
            // state chosen in the dialog is discarded by this overload.
            CheckState cs = CheckState.Indeterminate;
            return ImportTableCore(ref format, ref cs, false);
        }

        public static ImportTableWithMercatorImporterRet ImportTableWithMercatorImporter(ref ImporterFormats format, bool showViewDataCheckBox)
        {
            CheckState cs = CheckState.Indeterminate;
            // Passing true shows the view-data checkbox, which enables a preview before the table
            // is returned.
            return ImportTableCore(ref format, ref cs, showViewDataCheckBox);
        }

        internal static ImportTableWithMercatorImporterRet ImportTableCore(ref ImporterFormats format, ref CheckState firstRowContainCaptions, bool showViewDataCheckBox)
        {
            string tx = Iif_langue(Globals.Langue,
                StringTable.StringPool.GetString(1048770),
                StringTable.StringPool.GetString(1048797),
                StringTable.StringPool.GetString(1048832));
            // Unchecked shows the preview checkbox to the user and Indeterminate does not. The
            // preview below only runs when the final state is Checked.
            CheckState cs = showViewDataCheckBox ? CheckState.Unchecked : CheckState.Indeterminate;
            // The chosen format is written back to the caller even when the dialog is cancelled.
            // Unknown means cancel and the method returns null.
            format = Dialogs.AskImportFormat(tx, ref firstRowContainCaptions, ref cs);
            if (format == ImporterFormats.Unknown)
                return null;

            // The file filter and dialog title are built from the default extension of the chosen
            // format; the title's placeholder is replaced by the upper-case extension.
            string ext = Importer.DefaultExtension(format);
            string pattern = Api.Proper(ext) + StringTable.StringPool.GetString(15476) + ext.ToLower() + StringTable.StringPool.GetString(15495) + ext.ToLower() + StringTable.StringPool.GetString(15504);
            string filter = pattern;
            string openFile = Dialogs.GetFile(
                filter,
                Iif_langue(Globals.Langue,
                StringTable.StringPool.GetString(1265951),
                StringTable.StringPool.GetString(1265984),
                StringTable.StringPool.GetString(1266021))
                .Replace(StringTable.StringPool.GetString(9659), ext.ToUpper()),
                StringTable.StringPool.GetString(9177),
                false,
                Globals.Langue,
                Globals.MercatorVersion,
                Globals.RepData);
            // An empty path means the file dialog was cancelled.
            if (openFile == "")
            {
                return null;
            }
            // The wait window covers only the import call and is cleared before any error message
            // is shown.
            Wait.WaitStatic.WaitWindow(Iif_langue(Globals.Langue, StringTable.StringPool.GetString(14570), StringTable.StringPool.GetString(14595), StringTable.StringPool.GetString(14642)));

            ImporterResults xls = Importer.Import(format, openFile);

            Wait.WaitStatic.WaitClear();
            // A null result, an error text, a table with no columns, or a table with no rows each
            // show a message and return null, so callers only receive non-empty tables.
            if (xls == null)
            {
                Dialogs.Stop(Iif_langue(Globals.Langue, StringTable.StringPool.GetString(15654), StringTable.StringPool.GetString(15703), StringTable.StringPool.GetString(15758)));
                return null;
            }
            if (xls.LastError != "")
            {
                Dialogs.Stop(xls.LastError);
                return null;
            }
            DataTable dtExcel = xls.Result;
            if (dtExcel.Columns.Count == 0)
            {
                Dialogs.Stop(StringTable.StringPool.GetString(2277323));
                return null;
            }
            if (dtExcel.Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return null;
            }
            // The viewer takes a DataSet, so a detached table is wrapped in a new one; a table
            // that already belongs to a DataSet is shown with its siblings.
            if (showViewDataCheckBox && cs == CheckState.Checked)
            {
                DataSet ds;
                if (dtExcel.DataSet == null)
                {
                    ds = new DataSet();
                    ds.Tables.Add(dtExcel);
                }
                else
                {
                    ds = dtExcel.DataSet;
                }
                DataSetViewerForm frm = new DataSetViewerForm(ds, true);
                try
                {
                    // Closing the preview with anything other than OK abandons the import.
                    if (frm.ShowDialog(Globals.ScreenWindow) != DialogResult.OK)
                    {
                        return null;
                    }
                }
                finally
                {
                    // The viewer is disposed in every case, including the early return above.
                    if (frm != null)
                        frm.Dispose();
                }
            }

            // Both the table and the path of the imported file are returned.
            return new ImportTableWithMercatorImporterRet(dtExcel, openFile);
        }

        #endregion

        #region Misc
        /// <summary>
        /// Écrit le texte dans un fichier temporaire et l'ouvre dans un éditeur.
        /// </summary>
        /// <param name="sb">Texte à afficher</param>
        internal static void OpenTextAsFile(System.Text.StringBuilder sb)
        {
            // The text is written to a new temporary file before it is shown.
            string fn = Api.TmpFilename();

            Api.StrToFile(sb.ToString(), fn);

            // ici si c'est du virtuel
            if (Globals.VirtualUI != null)
            {
                // charge le fichier.
                Globals.VirtualUI.DownloadFile(fn, Api.JustFName(fn), StringTable.StringPool.GetString(1633108));
            }
            else
            {
                // When there is no virtual UI, the file is opened with an external program and
                // deleted when that program exits. In the virtual branch the file is downloaded to
                // the client and not deleted here.
                Process process = new Process();
                try
                {
                    process.StartInfo = new ProcessStartInfo(StringTable.StringPool.GetString(2277346), fn);
                    // Exited only fires when EnableRaisingEvents is set, so without this line the
                    // temporary file would never be removed.
                    process.EnableRaisingEvents = true;
                    process.Exited += new EventHandler(OnViewerProcessExited);
                    process.Start();
                }
                catch (Exception e)
                {
                    // If the program cannot start, the exception text is shown and the temporary
                    // file remains on disk.
                    Dialogs.Stop(StringTable.StringPool.GetString(2277369) + e.Message);
                }
            }
        }

        /// <summary>
        /// Procedure de suppression de fichiers temporaires
        /// </summary>
        internal static void OnViewerProcessExited(object o, EventArgs e)
        {
            // The file path is read back from the process arguments, which OpenTextAsFile set to
            // the bare file name.
            Process p = (Process)o;
            p.EnableRaisingEvents = true;
            // The handler is detached so the process no longer refers to it.
            p.Exited -= new EventHandler(OnViewerProcessExited);
            if (File.Exists(p.StartInfo.Arguments))
            {
                try
                {
                    // Deletion errors are swallowed so the exit handler never throws.
                    File.Delete(p.StartInfo.Arguments);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Envoie un DataTable dans le Clipboard 
        /// </summary>
        /// <param name="dt">Table à exporter</param>
        public static void CopyDataTableToClipBoard(DataTable dt)
        {
            // Every cell is followed by the pooled separator, including the last cell of a row,
            // and each row ends with the pooled line terminator. An empty table gives an empty
            // string.
            string txt = "";
            foreach (DataRow dr in dt.Rows)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    Type t = dc.DataType;
                    // For numeric column types one pooled string is removed from the text and
                    // another is replaced by the application's decimal separator before the value
                    // is appended; all other types are copied as ToString gives them.
                    if (t == typeof(short)
                        || t == typeof(int)
                        || t == typeof(long)
                        || t == typeof(byte)
                        || t == typeof(float)
                        || t == typeof(double)
                        || t == typeof(decimal))
                    {
                        txt += dr[dc].ToString().
                            Replace(StringTable.StringPool.GetString(5243), "").
                            Replace(StringTable.StringPool.GetString(4744), Globals.DecimalSeparator) + StringTable.StringPool.GetString(113282);
                    }
                    else
                    {
                        txt += dr[dc].ToString() + StringTable.StringPool.GetString(113282);
                    }
                }
                txt += StringTable.StringPool.GetString(5503);
            }
            // met en clipboard données et format
            try
            {
                // Text is placed on the clipboard in plain text format; a clipboard failure is
                // shown to the user instead of being thrown.
                Clipboard.SetData(DataFormats.Text, txt);
            }
            catch (Exception ex)
            {
                Dialogs.Stop(ex.Message);
            }
        }

        /// <summary>
        /// Exporter vers un csv les données pour excel et autre
        /// </summary>
        /// <param name="dt">Le datatable à exporter</param>
        public static void ExportDataTableToFile(DataTable dt)
        {
            // Defaults to the comma-separated format.
            ExportDataTableToFile(dt, ExporterFormats.CommaSeparated);
        }

        /// <summary>
        /// Exporter vers un csv les données pour excel et autre
        /// </summary>
        /// <param name="dt">Le datatable à exporter</param>
        /// <param name="format">Le format voulu</param>
        public static void ExportDataTableToFile(DataTable dt, ExporterFormats format)
        {
            // Delegates to the three-argument overload, passing a pooled string as its third
            // argument.
            ExportDataTableToFile(dt, format, StringTable.StringPool.GetString(1283));
        }
        #endregion
    }
}

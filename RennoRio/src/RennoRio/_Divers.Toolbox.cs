/*
 * Holds static helpers used across the application for exporting tables, validating selections,
 * numbering orders, handling file paths, closing forms and parsing shortcut strings. Exporting
 * asks for a format when none is given, then either writes a temporary file and sends it to the
 * web client or saves to a user-chosen path, and always restores the shared exporter delimiter
 * afterwards. The two GetNextNumber overloads share the same year-rollover logic, and the dataRow
 * overload adds a date check before it. Form closing works on a copied list of open forms, then
 * scans again to report whether any matching visible form survived.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DevComponents.AdvTree;
using System.Diagnostics;
using System.Management;

using MercatorApi;
using MercatorExporter;

using RennoRio._BaseClasses;
using RennoRio.Forms.Billing;

namespace RennoRio
{
    public partial class _Divers
    {

        /// <summary>
        /// Exports the data table to a file.
        /// </summary>
        /// <param name="dt">The dt.</param>
        public static void ExportDataTableToFile(DataTable dt, ExporterFormats format, string asciiDelimiter)
        {
            string prompt = Iif_langue(Globals.Langue, "Export la table au format", "Export the table in terms of", "Exporta la tabla en términos de");

            // Unknown means the caller left the choice to the user; the dialog can return Unknown
            // again if the user cancels, which the next test treats as "do nothing".
            if (format == ExporterFormats.Unknown)
            {
                format = Dialogs.AskExportFormat(prompt);
            }

            if (format != ExporterFormats.Unknown)
            {
                // A non-null VirtualUI means the app runs in web mode, so the file is built in a
                // temporary location and downloaded by the client instead of being saved through a
                // local dialog.
                if (Globals.VirtualUI != null)
                {
                    // On est en mode Web, pas d'export local... On envoi les données vers le client
                    string tfile = Api.TmpFilename(Exporter.DefaultExtension(format));
                    Wait.WaitStatic.WaitWindow(Iif_langue(Globals.Langue, "Création du fichier d'export...", "Create export file...", "Creación de archivo de exportación..."));
                    // AsciiDelimiter is static state on Exporter, so it is set just for this
                    // export and reset to the pooled default right after, so later exports do not
                    // inherit the caller's delimiter.
                    Exporter.AsciiDelimiter = asciiDelimiter;
                    Exporter.Export(dt, format, tfile);
                    Exporter.AsciiDelimiter = StringTable.StringPool.GetString(1283);
                    Wait.WaitStatic.WaitClear();
                    // The client receives only the bare file name, with the MIME type matching the
                    // chosen format.
                    Globals.VirtualUI.DownloadFile(tfile, Api.JustFName(tfile), Exporter.MimeType(format));
                }
                else
                {
                    string de = Exporter.DefaultExtension(format);
                    // Builds the save-dialog default from the format's extension, using its
                    // proper-cased and lower-cased forms joined by pooled strings.
                    string nomDef = Api.Proper(de) + StringTable.StringPool.GetString(15476) + de.ToLower() + StringTable.StringPool.GetString(15495) + de.ToLower() + StringTable.StringPool.GetString(15504);

                    string nom = Dialogs.PutFile(nomDef, prompt, StringTable.StringPool.GetString(9177), "", Globals.Langue, 999999, "");

                    // An empty name means the save dialog was cancelled, so nothing is exported.
                    if (nom != "")
                    {
                        Wait.WaitStatic.WaitWindow(Iif_langue(Globals.Langue, "Création du fichier d'export...", "Create export file...", "Creación de archivo de exportación..."));
                        Exporter.AsciiDelimiter = asciiDelimiter;
                        bool bOk = Exporter.Export(dt, format, nom);
                        Exporter.AsciiDelimiter = StringTable.StringPool.GetString(1283);
                        Wait.WaitStatic.WaitClear();

                        // The user is only offered to open the result when Export reported
                        // success.
                        if (bOk)
                        {
                            if (Dialogs.AnswerYesNo(Iif_langue(Globals.Langue, "Have you seen export file result?", "Have you seen export file result?", "Have you seen export file result?"), Globals.StyleName, Globals.Langue))
                            {
                                try
                                {
                                    // Starting the saved file opens it with the application the
                                    // system associates with its extension; any launch error is
                                    // shown to the user rather than thrown.
                                    Process p = Process.Start(nom);
                                }
                                catch (Exception ex)
                                {
                                    Dialogs.Stop(ex.Message);
                                }
                            }

                        }
                    }
                }
            }
        }




        #region Validation
        /// <summary>
        /// Returns false and shows a stop message when CptaExercicesTable has no rows, otherwise
        /// true.
        /// </summary>
        internal static bool ValidateHasRows()
        {
            if (Globals.CptaExercicesTable.Rows.Count == 0)
            {
                Dialogs.Stop(Iif_langue(Globals.Langue,
                    "Pas de fournisseur sélectionné.\r\nLa génération de code à barres ne peut s'effectuer", 
                    "Not provider selected.\r\nBarcode generation can not be executed.",
                    "No hay proveedor seleccionado.\r\nCodigo de barra no puede ser ejecutado."));

                return false;
            }
            

            return true;
        }
        internal static bool ValidateSelection(string orderType, bool paye)
        {
            
            // Because && binds tighter than ||, this rejects any type other than IN, TIN or DIN,
            // and also rejects DIN when paye is true; for example "TIN" with paye true passes,
            // "DIN" with paye true fails.
            if (orderType != "IN" && orderType != "TIN" && orderType != "DIN" || (orderType == "DIN" && paye == true))
            {
                // Two stop messages are shown in sequence, the first naming the rejected order
                // type, before returning false.
                Dialogs.Stop(string.Format(Iif_langue(Globals.Langue, "'{0}' n'est pas un type de commande valide !\r\nOrdre InProvider n'est possible quaux types IN/TIN", "'{0}' is not a valid Order Type !\r\nOrdre InProvider can only be accomplished with IN/TIN orders", "'{0}' no es un tipo valido de orden.\r\nOrden InProvider solo esta posible con ordenes IN/TIN"),orderType));
                Dialogs.Stop(Iif_langue(Globals.Langue, "ATTENTION: la commande doit être SAISIE puis FACTURÉE par le pharmacien",
                    "WARNING: order must be DONE and BILLED by the pharmacy",
                    "Advertencia: pedido debe ser realizado y tal modo facturado por la farmacia"));
                return false;
            }
            return true;
        }
        #endregion

        #region Libellés et numérotation
        internal static string GetLocalizedLabel(DataRow dataRow)
        {
            // Looks for a language-specific column built as "NAME_" plus the current language
            // value; when it exists and is non-empty the label becomes "NAME -- localized name",
            // otherwise just NAME.
            if (dataRow.Table.Columns.Contains("NAME_" + Globals.Langue.ToString()))
            {
                if (dataRow["NAME_" + Globals.Langue.ToString()].ToString() != "")
                {
                    return dataRow["NAME"] + " -- " + dataRow["NAME_" + Globals.Langue.ToString()].ToString();
                }
            }

            return dataRow["NAME"].ToString();
        }

        internal static long GetNextNumber(DataRow dataRow, DateTime commandeDate)
        {
            // When today is already past PARTIAL_SYSDATE and the order date falls on or before it,
            // the next number comes from the ORDERS column instead of ORD, and the year-rollover
            // logic below is skipped.
            if (DateTime.Today > Convert.ToDateTime(dataRow["PARTIAL_SYSDATE"]))
            {
                if (commandeDate <= Convert.ToDateTime(dataRow["PARTIAL_SYSDATE"]))
                {
                    return Convert.ToInt64(dataRow["ORDERS"]) + 1;
                }
            }

            long l = Convert.ToInt64(dataRow["ORD"]);
            // Four-digit-year form: if ORD starts with the previous year, the order falls in the
            // first fiscal month, ORD has more than five digits and the pooled parameter matches,
            // numbering restarts for the new year. Example: ORD 202300123 (9 digits), order in
            // month 1 + FiscalYearOffset of 2024 gives "2024" + 4 repetitions of a pooled string +
            // "00001".
            if (commandeDate.Year >= 2000)
            {
                if (Api.Left(l.ToString(), 4) == Convert.ToString(commandeDate.Year - 1))
                {
                    if (commandeDate.Month == 1 + Globals.FiscalYearOffset)
                    {
                        if (l.ToString().Length > 5)
                        {
                            if (Globals.ParamsMap[StringTable.StringPool.GetString(81408)] == StringTable.StringPool.GetString(10951))
                            {
                                return long.Parse(commandeDate.Year.ToString() + Api.Replicate(StringTable.StringPool.GetString(4747), l.ToString().Length - 5) + "00001");
                            }
                        }
                    }
                }
            }

            // Two-digit-year form of the same rollover, comparing the first two digits with the
            // previous year minus 2000. Example: ORD 23000045 (8 digits), order date in 2024, "23"
            // matches, result is "24" + 5 repetitions of the pooled string + "00001".
            if (Api.Left(l.ToString(), 2) == Convert.ToString(commandeDate.Year - 2000 - 1))
            {
                if (commandeDate.Month == 1 + Globals.FiscalYearOffset)
                {
                    if (l.ToString().Length > 3)
                    {
                        if (Globals.ParamsMap[StringTable.StringPool.GetString(81408)] == StringTable.StringPool.GetString(10951))
                        {
                            return long.Parse(Convert.ToString(commandeDate.Year - 2000) + Api.Replicate(StringTable.StringPool.GetString(4747), l.ToString().Length - 3) + "00001");
                        }
                    }
                }
            }

            // When no rollover applies, the number is simply ORD + 1.
            return Convert.ToInt64(dataRow["ORD"]) + 1;
        }

        /// <summary>
        /// Same rollover rules as the dataRow overload, applied to a number the caller supplies,
        /// without the PARTIAL_SYSDATE/ORDERS shortcut.
        /// </summary>
        internal static long GetNextNumber(long ordNum, DateTime commandeDate)
        {
            if (commandeDate.Year >= 2000)
            {
                if (Api.Left(ordNum.ToString(), 4) == Convert.ToString(commandeDate.Year - 1))
                {
                    if (commandeDate.Month == 1 + Globals.FiscalYearOffset)
                    {
                        if (ordNum.ToString().Length > 5)
                        {
                            if (Globals.ParamsMap[StringTable.StringPool.GetString(81408)] == StringTable.StringPool.GetString(10951))
                            {
                                return long.Parse(commandeDate.Year.ToString() + Api.Replicate(StringTable.StringPool.GetString(4747), ordNum.ToString().Length - 5) + "00001");
                            }
                        }
                    }
                }
            }

            if (Api.Left(ordNum.ToString(), 2) == Convert.ToString(commandeDate.Year - 2000 - 1))
            {
                if (commandeDate.Month == 1 + Globals.FiscalYearOffset)
                {
                    if (ordNum.ToString().Length > 3)
                    {
                        if (Globals.ParamsMap[StringTable.StringPool.GetString(81408)] == StringTable.StringPool.GetString(10951))
                        {
                            return long.Parse(Convert.ToString(commandeDate.Year - 2000) + Api.Replicate(StringTable.StringPool.GetString(4747), ordNum.ToString().Length - 3) + "00001");
                        }
                    }
                }
            }

            // Outside a year change, or when the parameter does not match, the number just
            // increments by one.
            return ordNum + 1;
        }


        #endregion

        #region Répertoires
        /// <summary>
        /// Resolves a relative path by checking for an existing file under MainDir first, then
        /// under PathOnC; if neither exists the input is returned unchanged.
        /// </summary>
        internal static string ResolveFilePath(string sPointA)
        {
            if (File.Exists(Globals.MainDir + sPointA))
            {
                return Globals.MainDir + sPointA;
            }
            else if (File.Exists(Globals.PathOnC + sPointA))
            {
                return Globals.PathOnC + sPointA;
            }
            else
            {
                return sPointA;
            }
        }

        /// <summary>
        /// Reverses ResolveFilePath by removing a MainDir or PathOnC prefix, compared
        /// case-insensitively; MainDir is tried first. The path must be strictly longer than the
        /// base, so a path equal to the base itself is returned unchanged.
        /// </summary>
        internal static string StripBasePath(string sPointD)
        {
            if (sPointD.Length > Globals.MainDir.Length)
            {
                if (sPointD.Substring(0, Globals.MainDir.Length).ToUpper() == Globals.MainDir.ToUpper())
                {
                    return sPointD.Substring(Globals.MainDir.Length, sPointD.Length - Globals.MainDir.Length);
                }
            }

            if (sPointD.Length > Globals.PathOnC.Length)
            {
                if (sPointD.Substring(0, Globals.PathOnC.Length).ToUpper() == Globals.PathOnC.ToUpper())
                {
                    return sPointD.Substring(Globals.PathOnC.Length, sPointD.Length - Globals.PathOnC.Length);
                }
            }


            return sPointD;
        }

        /// <summary>
        /// Returns true if the directory already exists or Api.DirectoryCreate reports it was
        /// created, otherwise false.
        /// </summary>
        internal static bool EnsureDirectory(string sPointD)
        {
            if (Directory.Exists(sPointD))
            {
                return true;
            }
            else if (Api.DirectoryCreate(sPointD))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region toolbox
        /// <summary>
        /// Adds the cells to node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="count">The count.</param>
        public static void AddCellsToNode(Node node, int count)
        {
            // Appends count empty cells to the node; zero or a negative count adds nothing.
            for (int i = 0; i < count; i++)
            {
                int index = node.Cells.Add(new Cell());
            }
        }


        /// <summary>
        /// Closes all open forms.
        /// </summary>
        /// <returns></returns>
        public static bool CloseAllForms()
        {
            // Iterates a copied list rather than Application.OpenForms, because closing a form
            // removes it from that collection while the loop is running.
            foreach (Form f in OpenForms())
            {
                f.Activate();
                f.Close();
            }

            // A form can refuse to close, so any BaseForm or BaseForm2007 still visible makes the
            // method return false.
            foreach (Form f in Application.OpenForms)
            {
                if (f is BaseForm || f is BaseForm2007)
                {
                    if (f.Visible == true) return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Closes all open forms by their type.
        /// </summary>
        /// <param name="typeOfForm">Type type of form to close</param>
        public static bool CloseAllFormsByType(Type typeOfForm)
        {
            return CloseAllFormsByType(typeOfForm, null);
        }


        /// <summary>
        /// Closes all open forms by type and a filter
        /// </summary>
        /// <param name="typeOfForm">Type of form to close.</param>
        /// <param name="extraFilter">The extra filter to match the let close the form.</param>
        /// <returns>true if all forms could be closed.</returns>
        public static bool CloseAllFormsByType(Type typeOfForm, string extraFilter)
        {
            // Matching uses the exact runtime type, so subclasses of typeOfForm are not closed; a
            // null or empty filter closes every form of that type.
            foreach (Form f in OpenFormsByType(typeOfForm))
            {
                if (string.IsNullOrEmpty(extraFilter))
                {
                    f.Activate();
                    f.Close();
                }
                else
                {
                    if (MatchesBillingType(f, extraFilter))
                    {
                        f.Activate();
                        f.Close();
                    }
                }       
            }

            // Re-checks with the same type and filter rules, returning false if any matching form
            // is still visible after the close attempts.
            foreach (Form f in Application.OpenForms)
            {
                if (f.GetType() == typeOfForm && f.Visible == true && (string.IsNullOrEmpty(extraFilter) || (MatchesBillingType(f, extraFilter))))
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Determines whether [is matching extra filter] [the specified form].
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="extraFilter">The extra filter.</param>
        /// <returns>
        /// 	<c>true</c> if [is matching extra filter] [the specified form]; otherwise, <c>false</c>.
        /// </returns>
        private static bool MatchesBillingType(Form form, string extraFilter)
        {
            // Only a BillingForm with a non-null BillingEngine can match; its TypeVA as a string
            // must equal the filter exactly, and every other form gives false.
            if (form is BillingForm)
            {
                BillingForm bf = (BillingForm)form;
                if (bf.BillingEngine != null)
                {
                    return bf.BillingEngine.TypeVA.ToString() == extraFilter;
                }
            }

            return false;
        }


        /// <summary>
        /// Opens the forms by their type.
        /// </summary>
        /// <param name="typeOfForm">Type type of form to search for</param>
        /// <returns>list of open forms</returns>
        public static List<Form> OpenFormsByType(Type typeOfForm)
        {
            // Collects forms whose runtime type equals typeOfForm exactly, into a new list that
            // stays valid after forms close.
            List<Form> output = new List<Form>();
            foreach (Form f in Application.OpenForms)
            {
                if (f.GetType() == typeOfForm)
                {
                    output.Add(f);
                }
            }

            return output;
        }

        /// <summary>
        /// Opens the forms.
        /// </summary>
        /// <returns>Form collection</returns>
        public static List<Form> OpenForms()
        {
            List<Form> output = new List<Form>();
            foreach (Form f in Application.OpenForms)
            {
                // Unlike OpenFormsByType, this uses "is", so forms derived from BaseForm or
                // BaseForm2007 are included as well.
                if (!(f is BaseForm || f is BaseForm2007)) continue;
                output.Add(f);
            }

            return output;
        }


        /// <summary>
        /// Converts a shortcut string to its 
        /// equivalent <see cref="Keys"/> value.
        /// </summary>
        /// <param name="s">The shortcut to convert</param>
        /// <returns>equivalent <see cref="Keys"/> value.</returns>
        internal static Keys ParseKeys(string s)
        {
            return ParseKeys(s, false);
        }

        /// <summary>
        /// Converts a shortcut string to its 
        /// equivalent <see cref="Keys"/> value.
        /// </summary>
        /// <param name="s">The shortcut to convert</param>
        /// <returns>equivalent <see cref="Keys"/> value.</returns>
        internal static Keys ParseKeys(string s, bool doNotShowErrorBox)
        {
            // Strips a pooled separator token and upper-cases the text so the modifier tokens and
            // key names below compare in a single case.
            s = s.Replace(StringTable.StringPool.GetString(5243), "").ToUpper();
            // Each modifier token is detected and then removed, leaving only the base key name for
            // the lookup; the flags are OR-ed back in at the end.
            bool ctrl = s.Contains(StringTable.StringPool.GetString(5906));
            if (ctrl) s = s.Replace(StringTable.StringPool.GetString(5906), "");

            bool shft = s.Contains(StringTable.StringPool.GetString(2277982));
            if (shft) s = s.Replace(StringTable.StringPool.GetString(2277982), "");

            bool alt = s.Contains(StringTable.StringPool.GetString(2277995));
            if (alt) s = s.Replace(StringTable.StringPool.GetString(2277995), "");


            Keys k = Keys.None;
            // Three pooled strings map directly to OEM keys that a name lookup would not produce;
            // one of them already includes Shift.
            if (s == StringTable.StringPool.GetString(703090))
                k = Keys.OemQuotes;
            else if (s == StringTable.StringPool.GetString(1677177))
                k = Keys.OemQuotes | Keys.Shift;
            else if (s == StringTable.StringPool.GetString(542))
                k = Keys.OemSemicolon;
            else
                try
                {
                    // Enum.Parse also accepts numeric values and comma-separated names; any name
                    // it cannot parse shows a localized stop message and returns Keys.None without
                    // any modifiers.
                    k = (Keys)Enum.Parse(typeof(Keys), s);
                }
                catch
                {
                    Dialogs.Stop(Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2278004), StringTable.StringPool.GetString(2278057), StringTable.StringPool.GetString(2278106) + s + StringTable.StringPool.GetString(17223)));
                    return Keys.None;
                }



            // Modifiers are combined with the parsed key by bitwise OR, so the order in which they
            // appeared in the text does not matter.
            if (ctrl) k = k | Keys.Control;
            if (alt) k = k | Keys.Alt;
            if (shft) k = k | Keys.Shift;

            return  k;
        }
        
        /// <summary>
        /// Converts the same kind of shortcut text into a DotNetBar eShortcut by rewriting the
        /// modifier tokens into eShortcut's naming and parsing the result.
        /// </summary>
        public static DevComponents.DotNetBar.eShortcut ToShortcut(string s)
        {

            // An empty string maps to 0, which is also what any unparseable text returns.
            if (s == "") return 0;

            s = s.Replace(StringTable.StringPool.GetString(5243), "").ToUpper();
            // Unlike ParseKeys, the modifier tokens are rewritten in place rather than collected
            // as flags, because eShortcut encodes the modifiers inside the member name.
            if (s.Contains(StringTable.StringPool.GetString(5906)))
                s = s.Replace(StringTable.StringPool.GetString(5906), StringTable.StringPool.GetString(2278181));

            if (s.Contains(StringTable.StringPool.GetString(2277982)))
                s = s.Replace(StringTable.StringPool.GetString(2277982), "");

            if (s.Contains(StringTable.StringPool.GetString(2277995)))
                s = s.Replace(StringTable.StringPool.GetString(2277995), StringTable.StringPool.GetString(2278190));

            DevComponents.DotNetBar.eShortcut sc = 0;

            try
            {
                sc = (DevComponents.DotNetBar.eShortcut)Enum.Parse(typeof(DevComponents.DotNetBar.eShortcut), s);
            }
            catch
            {
                // Parse failures are silent here: 0 is returned and no message is shown.
                return 0;
            }

            return sc;

        }
        #endregion
    }
}

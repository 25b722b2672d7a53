using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using MercatorApi;

namespace RennoRio
{
    public partial class _Divers
    {
        /// <summary>
        /// True when the module runs in this process (its forms open here); otherwise its commands
        /// go to the host. Only the modules the host listed in Globals.ModulesSelnora count.
        /// </summary>
        public static bool IsModuleSelnora(string module)
        {
            return module != null && Globals.ModulesSelnora.Contains(module.Trim());
        }

        /// <summary>The system image of a message box icon; null for MessageBoxIcon.None.</summary>
        public static Image GetSystemImage(MessageBoxIcon icon)
        {
            Icon systemIcon;
            switch (icon)
            {
                case MessageBoxIcon.Hand: systemIcon = SystemIcons.Error; break;
                case MessageBoxIcon.Question: systemIcon = SystemIcons.Question; break;
                case MessageBoxIcon.Exclamation: systemIcon = SystemIcons.Warning; break;
                case MessageBoxIcon.Asterisk: systemIcon = SystemIcons.Information; break;
                default: return null;
            }
            return systemIcon.ToBitmap();
        }

        public static Image GetSystemImageQuestion()
        {
            return GetSystemImage(MessageBoxIcon.Question);
        }

        /// <summary>The style (colour profile) last applied by ChangeStyle.</summary>
        public static string Profile = "";

        /// <summary>Applies a style: remembers it as the profile and repaints the open forms.</summary>
        public static void ChangeStyle(string style)
        {
            Profile = style ?? "";
            foreach (Form form in Application.OpenForms)
                form.Invalidate(true);
        }

        /// <summary>
        /// Sends a command to the host through the tunnel. While a modal host form is open the
        /// command cannot run there, so the user is told and nothing is sent.
        /// </summary>
        internal static void DoCmdWithOpenVfpForm(string command)
        {
            if (Globals.TunnelInstance == null) return;
            if (Globals.ModalVfpBusyFlag)
            {
                Dialogs.Stop(Iif_langue(Globals.Langue, "Veuillez d'abord fermer la fenêtre ouverte.", "Please close the open window first.", "Bitte schließen Sie zuerst das offene Fenster."));
                return;
            }
            Globals.TunnelInstance.DoCmd(command);
        }

        /// <summary>The working area of the screen the program's main window is on.</summary>
        public static Rectangle GetWorkingArea()
        {
            if (Globals.ScreenHandle != IntPtr.Zero)
                return Screen.FromHandle(Globals.ScreenHandle).WorkingArea;
            if (Globals.StarterMainFormInstance != null)
                return Screen.FromHandle(Globals.StarterMainFormInstance.Handle).WorkingArea;
            return Screen.PrimaryScreen.WorkingArea;
        }

        /// <summary>Centres the form on the given screen area (x, y, width, height).</summary>
        internal static void CenterFormOnScreen(Form form, int x, int y, int width, int height)
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(x + (width - form.Width) / 2, y + (height - form.Height) / 2);
        }

        /// <summary>
        /// Centres the form on an area: in screen coordinates when inScreenCoordinates is set (the
        /// host window), otherwise in the Majuro starter's client coordinates (its hublot).
        /// </summary>
        internal static void CenterFormOnScreen(Form form, Rectangle area, bool inScreenCoordinates = false)
        {
            Point origin = area.Location;
            if (!inScreenCoordinates && Globals.StarterMainFormInstance != null)
                origin = Globals.StarterMainFormInstance.PointToScreen(origin);
            CenterFormOnScreen(form, origin.X, origin.Y, area.Width, area.Height);
        }

        /// <summary>Shows the tables of a data set in a grid dialog.</summary>
        internal static void ViewData(DataSet ds, bool modal)
        {
            if (ds == null) return;
            foreach (DataTable dt in ds.Tables)
                ViewData(dt, modal, dt.TableName);
        }

        /// <summary>Shows a table in a read-only grid window titled with the given text.</summary>
        internal static void ViewData(DataTable dt, bool modal, string title = "")
        {
            if (dt == null) return;
            Form form = new Form { Text = title, Width = 800, Height = 500, StartPosition = FormStartPosition.CenterScreen };
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, DataSource = dt, AllowUserToAddRows = false };
            form.Controls.Add(grid);
            if (modal)
            {
                form.ShowDialog(Globals.ScreenWindow);
                form.Dispose();
            }
            else
                form.Show(Globals.ScreenWindow);
        }

        /// <summary>
        /// The label of a scanner hotkey in the given language: the key names of the hotkey text
        /// are given their German names for "D"; other languages keep them.
        /// </summary>
        internal static string clean_Hotkey(string hotkey, string langue)
        {
            string label = hotkey.Trim().ToUpper();
            if (Api.ApiLangueParse(langue) == ApiLangues.D)
                label = label.Replace("CTRL", "STRG").Replace("SHIFT", "UMSCHALT");
            return label;
        }

        /// <summary>
        /// Reads the settings file of an accounting alias (data folder + alias + ".ini") as
        /// key=value pairs; sections and comments are skipped, a missing file gives no pairs.
        /// </summary>
        internal static IDictionary<string, string> ParamsToDico(string alias)
        {
            IDictionary<string, string> dico = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string path = Globals.RepDataValue + alias + ".ini";
            if (!File.Exists(path)) return dico;
            foreach (string line in File.ReadAllLines(path))
            {
                string l = line.Trim();
                int eq = l.IndexOf('=');
                if (l == "" || l.StartsWith(";") || l.StartsWith("[") || eq < 1) continue;
                dico[l.Substring(0, eq).Trim()] = l.Substring(eq + 1).Trim();
            }
            return dico;
        }

        /// <summary>The prompt (script) editor window, loaded from the editor library; null when absent.</summary>
        internal static Interfaces.IPromptEditorForm GetPromptEditorForm()
        {
            return InstanciateObjectWithReflection("ScintillaEditor.dll", "ScintillaEditor.PromptEditorForm") as Interfaces.IPromptEditorForm;
        }

        /// <summary>
        /// Removes a trailing "suffix + number" from text and returns the number (negated when
        /// negate is set); without such a suffix text is unchanged and value is double.MinValue.
        /// </summary>
        internal static void SplitSuffixValue(ref string text, string suffix, bool negate, out double value)
        {
            value = double.MinValue;
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(suffix)) return;
            int pos = text.LastIndexOf(suffix, StringComparison.OrdinalIgnoreCase);
            if (pos < 0) return;
            string number = text.Substring(pos + suffix.Length).Trim().Replace(',', '.');
            double d;
            if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return;
            value = negate ? -d : d;
            text = text.Substring(0, pos).TrimEnd();
        }

        internal static void SplitSuffixValue(ref string text, string suffix, out double value)
        {
            SplitSuffixValue(ref text, suffix, false, out value);
        }

        /// <summary>The plug-in (customizer) library path: MercatorCustomizer.dll in the main folder.</summary>
        internal static string GetMercatorPluginPath()
        {
            return Globals.MainDirectory + "MercatorCustomizer.dll";
        }

        /// <summary>True when the operating system is 64-bit (also for a 32-bit process under WOW64).</summary>
        internal static bool IsOS64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>True when the 3D look is on (Globals.Theme3D).</summary>
        internal static bool IsThreeDThemeUsed()
        {
            return Globals.Theme3DEnabled;
        }

        /// <summary>An image embedded in this assembly under the given resource name; null when absent.</summary>
        internal static Image ImageFromResource(string resourceName)
        {
            using (Stream s = typeof(_Divers).Assembly.GetManifestResourceStream(resourceName))
                return s == null ? null : new Bitmap(Image.FromStream(s));
        }

        /// <summary>The user's application data folder.</summary>
        internal static string AppData
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); }
        }

        /// <summary>Line break inserted between two sentences of a message.</summary>
        internal const string CharRetourLigne = "\r\n";

        /// <summary>
        /// In Majuro, shows the starter's menu bar so the session can be worked with; false when
        /// there is no starter window or bar.
        /// </summary>
        internal static bool BarShowOperational()
        {
            if (Globals.StarterMainFormInstance == null || Globals.StarterMainFormInstance.Mainmenu == null)
                return false;
            Globals.StarterMainFormInstance.Mainmenu.Visible = true;
            return true;
        }

        /// <summary>After the fixed moment changed, the starter refreshes what it shows of the globals.</summary>
        internal static void MomentFixedInitEx()
        {
            if (Globals.IsMajuroFlag && Globals.StarterMainFormInstance != null)
                Globals.StarterMainFormInstance.MajuroUpdateGlobals(false);
        }

        /// <summary>Ending of the five-character sources that hold a date.</summary>
        internal const string sDate = "DATE";
        /// <summary>Joins a file name and its full path in a message.</summary>
        internal const string V2 = " : ";
        /// <summary>An ampersand of a button text is doubled so it shows instead of marking a hotkey.</summary>
        internal const string STR_OF_PLACE = "&";
        internal const string STR_OF_PLACE_3 = "&&";
        /// <summary>Column suffixes (after the signature letter) of the reference and the designation.</summary>
        internal const string STRFIELD_REF = "_ID";
        internal const string STRFIELD_DESIGN = "_MODELE";
        /// <summary>Accounting module name.</summary>
        internal const string AppCpta = "CPTA";

        /// <summary>Default title of the list selection dialog, in the current language.</summary>
        internal static string Mil_langue_Code
        {
            get { return Iif_langue(Globals.Langue, "Sélection", "Selection", "Auswahl"); }
        }

        /// <summary>Registry subkey (under Software) that keeps the remembered folders of an installation folder.</summary>
        internal static string RegistrySubKeyForFolder(string directory)
        {
            return Globals.AppName + "\\" + directory.Replace(":", "").Replace("\\", "_").Trim('_');
        }

        /// <summary>Label of a barcode terminal kind: its name (no translation is held for it).</summary>
        internal static string BarcodeTermKindLabel(string name, string langue)
        {
            return name;
        }

        /// <summary>True when the signed-in user is an administrator, who may stop other sessions.</summary>
        internal static bool DoesAdminRightForStopSessions()
        {
            return Globals.CurrentUser != null && Convert.ToBoolean(Globals.CurrentUser[StrTab.admin]);
        }

        /// <summary>
        /// After an item was put on a line: warns when the item is flagged unavailable
        /// (S_DISPO false) for the line's depot.
        /// </summary>
        internal static void CheckItemStock(DataRow item, DataRow line, string depot)
        {
            if (item == null || !item.Table.Columns.Contains("S_DISPO") || item["S_DISPO"] == DBNull.Value) return;
            if (!Convert.ToBoolean(item["S_DISPO"]))
                Dialogs.Stop(Iif_langue(Globals.Langue, "Article non disponible", "Item not available", "Artikel nicht verfügbar") + " : " + item["S_ID"].ToString().Trim() + " (" + depot + ")");
        }

        /// <summary>Lines a typed text expands into; none are defined here, so null (the text is an item code).</summary>
        internal static DataTable ExecuteLineFunction(string text)
        {
            return null;
        }

        /// <summary>Lines a barcode expands into; none are defined here, so null (the text is an item code).</summary>
        internal static DataTable BarcodeToLines(string barcode)
        {
            return null;
        }

        /// <summary>Lookup entries of the barcode terminals; none are configured, so empty.</summary>
        internal static string BarcodeTermLookupSql()
        {
            return "";
        }

        /// <summary>Text number n of this class's text resource (HolderTexts).</summary>
        internal static string Chaine(int n)
        {
            return HolderTexts.Get(typeof(_Divers), "Chaine" + n.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Language key of the culture last set by SetCultureFromLangue.</summary>
        private static string CurrentCultureKey = "";

        /// <summary>File name (without extension, in the temporary folder) of the header image the host shows.</summary>
        internal static string BackgroundFileName = "HeaderBackground";

        [System.Runtime.InteropServices.DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled")]
        private static extern int DwmIsCompositionEnabledNative(out bool enabled);

        /// <summary>True when desktop composition is on; false where the system has no such service.</summary>
        private static bool DwmIsCompositionEnabled()
        {
            try
            {
                bool enabled;
                return DwmIsCompositionEnabledNative(out enabled) == 0 && enabled;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Checks again that the licence values secured at start have not been changed.</summary>
        internal static void VerifyIntegrity()
        {
            if (Globals.MainInstance != null)
                Globals.MainInstance.CheckLicence("");
        }

        /// <summary>The periodic check: the licence values are checked again.</summary>
        internal static void RunPeriodicCheck()
        {
            VerifyIntegrity();
        }
    }
}

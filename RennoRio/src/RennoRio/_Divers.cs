/*
 * Gathers static helpers for a WinForms UI built on DotNetBar. They pick text and background
 * colors from a style name or from whether desktop composition is on, build cultures with fixed
 * separators and date order, open account web pages unless a parameter turns them off, and load
 * plug-in assemblies at run time. Each InstanciateObjectWithReflection overload ends in the full
 * overload, which attaches an AssemblyResolve handler, calls LoadAndCreateInstance and then
 * detaches the handler. LoadAndCreateInstance first tries an assembly stored as bytes in the
 * ConfigurationMultiItems table, then searches several directories for a ".zip" file. State is
 * shared through Globals and through CurrentCultureKey, which stops SetCultureFromLangue from
 * rebuilding the same culture twice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MercatorApi;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls;
using DevComponents.DotNetBar.Rendering;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Validator;
using RennoRio.Forms;
using DevComponents.DotNetBar.Metro.ColorTables;

namespace RennoRio {
    /// <summary>Class pour divers</summary>
    public partial class _Divers {

        #region construction image

        /// <summary>
        /// Always records the canvas color as the form back color. Only when hosted in VFP, with a
        /// background file name set and no such ".jpg" yet in the temp directory, it draws a
        /// 2000×58 gradient from the lighter to the light canvas shade and saves it under that
        /// name. The 90° angle makes the gradient run top to bottom. Because an existing file is
        /// kept as it is, the image is drawn once per file name.
        /// </summary>
        private static void SaveCanvasGradientImage(MetroColorTable metroTable) {
            Globals.FormBackColorValue = metroTable.CanvasColor;
            if (Globals.HostedInVfpFlag) {
                if (!string.IsNullOrEmpty(BackgroundFileName)) {
                    if (!System.IO.File.Exists(Globals.StaticDirectoryTemp + BackgroundFileName + ".jpg")) {
                        //create background image
                        Rectangle newRectangle1;
                        newRectangle1 = new Rectangle(0, 0, 2000, 58);
                        using (Bitmap newBitmap1 = new Bitmap(2000, 58)) {
                            using (Graphics newGraphics = Graphics.FromImage(newBitmap1)) {
                                using (LinearGradientBrush newLinearGradientBrush2 = new LinearGradientBrush(newRectangle1, metroTable.CanvasColorShadeLighter, metroTable.CanvasColorShadeLight, 90f)) {
                                    newGraphics.FillRectangle(newLinearGradientBrush2, newRectangle1);
                                    newBitmap1.Save(Globals.StaticDirectoryTemp + BackgroundFileName + ".jpg");
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>Change la couleur de la police du texte en fonction du thème Windows</summary>
        /// <param name="c">Control à traiter</param>
        public static void ChangeForeColor(System.Windows.Forms.Control c) {
            // Only Label and PanelEx are handled, and any other control is left unchanged. With
            // composition on, the system ControlText color is used. Otherwise the color comes from
            // the global renderer's color table, and the cast there requires that renderer to be
            // an Office2007Renderer.
            if (c is Label) {
                var o = (Label)c;
                if (IsCompositionEnabled) {o.ForeColor = System.Drawing.SystemColors.ControlText;} else {var ctOffice = ((Office2007Renderer)GlobalManager.Renderer).ColorTable;o.ForeColor = ctOffice.Form.TextColor;}
            } else if (c is PanelEx) {
                var o = (PanelEx)c;
                // With mnemonics off, an '&' in the panel text is shown as a literal character and
                // not as an underline marker.
                o.Style.UseMnemonic = false;
                if (IsCompositionEnabled) {o.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;o.Style.ForeColor.Color = System.Drawing.SystemColors.ControlText;} else {var ctOffice = ((Office2007Renderer)GlobalManager.Renderer).ColorTable;o.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;o.Style.ForeColor.Color = ctOffice.Form.TextColor;}
            }
        }

        /// <summary>
        /// Silver and White/Black return fixed colors without touching the renderer. For any other
        /// style the renderer must be an Office2007Renderer, because its color table is read before
        /// the Blue test. Blue gets a fixed HTML color, and every other name gets the start color
        /// of the ribbon panel's bottom background.
        /// </summary>
        public static Color GetBackLegacyColor(string style) {
            if (style=="Silver") return Color.FromArgb(113,113,113);
            if (style=="White" || style=="Black") return Color.White;
            Office2007Renderer rdrOffice = GlobalManager.Renderer as Office2007Renderer;
            Office2007ColorTable ctOffice = rdrOffice.ColorTable;
            return style=="Blue" ?  System.Drawing.ColorTranslator.FromHtml("#DAE6F7") : ctOffice.RibbonControl.PanelBottomBackground.Start;
        }

        #region UR

        #region OpenWebPageOnce
        /// <summary>
        /// Navigation is skipped only when the UrCreateAccount parameter exists, equals exactly
        /// "no" and mustOpen is false. A missing key or any other value opens the page.
        /// </summary>
        internal static void OpenWebPageOnce(bool mustOpen) {
            if (Globals.ParamsMap.ContainsKey("UrCreateAccount")) {
                if (Globals.ParamsMap["UrCreateAccount"] == "no" && !mustOpen) {return;}
            }

            Api.WebNavigate("http://www.accounts.example/urs/create-account/");
        }
        #endregion

        #region OpenSecondaryWebPageOnce
        /// <summary>
        /// Uses the same UrCreateAccount rule as OpenWebPageOnce, so one parameter controls both
        /// pages.
        /// </summary>
        internal static void OpenSecondaryWebPageOnce(bool mustOpen) {
            if (Globals.ParamsMap.ContainsKey("UrCreateAccount")) {
                if (Globals.ParamsMap["UrCreateAccount"] == "no" && !mustOpen) {return;}
            }

            Api.WebNavigate("http://www.accounts.example/urs/forgot-password/");

        }
        #endregion
        #endregion


        /// <summary>Calcul le gradiant blue de la couleur indiquée</summary>
        /// <param name="style">Style de la couleur</param>
        /// <returns>Couleur recalculée</returns>
        public static Color GetBlueColor(string style) {
            // Style names are matched exactly and case-sensitively. "Black" shares White's result
            // here, and any unlisted name gets the final dark default.
            Color clr;
            if (style == "Silver") {clr = Color.FromArgb(113, 113, 113);
            } else if (style == "White" || style == "Black") {clr = Color.White;
            } else if (style == "Blue") {clr = System.Drawing.ColorTranslator.FromHtml("#A8B7CE");
            } else if (style == "VistaGlass") {clr = System.Drawing.ColorTranslator.FromHtml("#949494");
            } else {clr = System.Drawing.ColorTranslator.FromHtml("#404040");}
            return clr;
        }

        /// <summary>Calcul à la couleur indiquée la clause pour l'éclaircir</summary>
        /// <param name="style">Style de la couleur</param>
        /// <returns>Couleur recalculée</returns>
        public static Color GetLightColor(string style) {
            // The names differ from GetBlueColor's: "Vista" is tested here and "VistaGlass" is
            // not. "Black" is not listed either, so it falls to the default grey.
            Color clr;
            if (style == "Silver") {clr = Color.FromArgb(201, 201, 201);
            } else if (style == "Blue") {clr = Color.FromArgb(188, 199, 216);
            } else if (style == "White") {clr = Color.FromArgb(210, 210, 210);
            } else if (style == "Vista") {clr = Color.FromArgb(147, 174, 201);
            } else {clr = Color.FromArgb(165, 165, 165);}
            return clr;
        }

        /// <summary>
        /// Adds 255 × factor to each channel, caps it at 255 and truncates to int, keeping alpha.
        /// For example, R=100 with factor 0.1 gives 125 (125.5 truncated), and R=220 with 0.2 gives
        /// 271, capped to 255. Only the upper bound is capped, and Color.FromArgb rejects values
        /// below 0, so a negative factor must not push a channel under 0.
        /// </summary>
        public static Color LightenColor(Color color, double factor) {
            return Color.FromArgb(color.A, (int)Math.Min(255, color.R + 255 * factor), (int)Math.Min(255, color.G + 255 * factor), (int)Math.Min(255, color.B + 255 * factor));
        }

        public static void SetCultureFromLangue(ApiLangues langue, bool dateMDY) {
                // The key joins the language with an "MDY" suffix, e.g. "F" or "FMDY";
                // a repeat call with the same pair does nothing, so the thread culture is not
                // rebuilt.
                if (CurrentCultureKey == langue.ToString() + (dateMDY ? "MDY" : "")) {return;}
                CurrentCultureKey = langue.ToString() + (dateMDY ? "MDY" : "");
                // Only the calling thread's culture changes here, so the caller's thread is the
                // one that gets the new formats.
                System.Threading.Thread.CurrentThread.CurrentCulture = _Divers.CultureFromLangue(langue, dateMDY);
            // When the shared UI thread helper exists, it receives the same culture, which keeps
            // its formatting in step with the calling thread.
            if (RennoRio.ComInteropSharedThead.Tools.Instance != null && RennoRio.ComInteropSharedThead.Tools.Instance.uiThread != null) {
                RennoRio.ComInteropSharedThead.Tools.Instance.uiThread.SetCulture(System.Threading.Thread.CurrentThread.CurrentCulture);
            }
        }

        /// <summary>
        /// Maps none to en-US, F to fr-FR and S to es-ES; any other ApiLangues value gets ja-JP. A
        /// CultureInfo created with new is writable, which is why its formats can be overridden
        /// below. For every language, numbers use '.' for decimals and a plain space for grouping,
        /// so 1234.5 formatted with "N1" gives "1 234.5".
        /// </summary>
        public static System.Globalization.CultureInfo CultureFromLangue(ApiLangues langue, bool dateMDY) {
            System.Globalization.CultureInfo oCulture = default(System.Globalization.CultureInfo);
            if (langue == ApiLangues.none) {
                oCulture = new System.Globalization.CultureInfo("en-US");
            } else if (langue == ApiLangues.F) {
                oCulture = new System.Globalization.CultureInfo("fr-FR");
            } else if (langue == ApiLangues.S) {
                oCulture = new System.Globalization.CultureInfo("es-ES");
            } else {
                oCulture = new System.Globalization.CultureInfo("ja-JP");
            }

            // fr-FR and es-ES use ',' for decimals by default, and it is replaced here.
            if (oCulture.NumberFormat.NumberDecimalSeparator != ".") {
                oCulture.NumberFormat.NumberDecimalSeparator = ".";
            }

            // The plain ASCII space replaces the culture's own group separator, such as ',' in
            // en-US.
            if (oCulture.NumberFormat.NumberGroupSeparator != " ") {
                oCulture.NumberFormat.NumberGroupSeparator = " ";
            }

            if (oCulture.DateTimeFormat.DateSeparator != "/") {
                oCulture.DateTimeFormat.DateSeparator = "/";
            }

            // true gives month-first short dates, e.g. 03/04/2024 read as March 4; false reads the
            // same text as 3 April.
            if (dateMDY == true) {
                oCulture.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
            } else {
                oCulture.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
            }

            return oCulture;
        }

        #region utility for InstanciateObjectWithReflection

        /// <summary>Créé une instance d'un objet en fonction de la dll en paramètre et de son nom de classe + une instance MercatorSqlConnection</summary>
        /// <param name="dll">Dll name</param>
        /// <param name="className">Class name</param>
        /// <returns>object instanciate</returns>
        public static object InstanciateObjectWithReflection(string dll, string className) {
            // Passing null for the connection, customizer name and args means a database
            // customizer opens its own connection, derives its name from the class name and is
            // built with the parameterless constructor.
            return InstanciateObjectWithReflection(dll, className, null, null, null);
        }

        /// <summary>Créé une instance d'un objet en fonction de la dll en paramètre et de son nom de classe + une instance MercatorSqlConnection</summary>
        /// <param name="dll">Dll name</param>
        /// <param name="className">Class name</param>
        /// <param name="args">object argument used by the constructor</param>
        /// <returns>object instanciate</returns>
        public static object InstanciateObjectWithReflection(string dll, string className, object[] args) {
            // args are passed to the constructor that matches them; the connection and customizer
            // name are left to their defaults.
            return InstanciateObjectWithReflection(dll, className, null, null, args);
        }

        /// <summary>Créé une instance d'un objet en fonction de la dll en paramètre et de son nom de classe + une instance MercatorSqlConnection</summary>
        /// <param name="dll">Dll name</param>
        /// <param name="className">Class name</param>
        /// <param name="customizerName">Nom du customizer</param>
        /// <returns>object instanciate</returns>
        public static object InstanciateObjectWithReflection(string dll, string className, string customizerName) {
            // A given customizer name skips deriving it from the class name; an empty one skips
            // the database lookup entirely.
            return InstanciateObjectWithReflection(dll, className, null, customizerName, null);
        }

        /// <summary>Créé une instance d'un objet en fonction de la dll en paramètre et de son nom de classe + une instance MercatorSqlConnection</summary>
        /// <param name="dll">Dll name</param>
        /// <param name="className">Class name</param>
        /// <param name="oConn">Connexion à utiliser</param>
        /// <returns>object instanciate</returns>
        public static object InstanciateObjectWithReflection(string dll, string className, MercatorSqlConnection oConn) {
            // A caller-supplied connection is used for the lookup and is not closed by the loader.
            return InstanciateObjectWithReflection(dll, className, oConn, null, null);
        }

        /// <summary>Créé une instance d'un objet en fonction de la dll en paramètre et de son nom de classe + une instance MercatorSqlConnection</summary>
        /// <param name="dll">Dll name</param>
        /// <param name="className">Class name</param>
        /// <param name="oConn">Connexion à utiliser</param>
        /// <param name="customizerName">Nom du customizer</param>
        /// <param name="args">object argument used by the constructor</param>
        /// <returns>object instanciate</returns>
        public static object InstanciateObjectWithReflection(string dll, string className, MercatorSqlConnection oConn, string customizerName, object[] args) {

            // The resolve handler is active only while the assembly loads and the instance is
            // built, so its dependencies can be found under PathOnC. It is detached afterwards so
            // other loads are not affected.
            AssemblyResolveSet();
            object oo = LoadAndCreateInstance(dll, className, oConn, customizerName, args);
            AssemblyResolveRemove();
            return oo;
        }


        /// <summary>
        /// Returns the created object, or null when nothing is found, creation fails or the
        /// assembly targets runtime 1.1. The database path runs only for a class name ending in
        /// ".dll" that is not the application's own dll, when a data directory is set. An empty
        /// byte array, no matching row or a null result set falls through to the file search, but a
        /// connection or creation failure returns null at once.
        /// </summary>
        private static object LoadAndCreateInstance(string dll, string className, MercatorSqlConnection oConn, string customizerName, object[] args) {

            object oo = null;
            System.Reflection.Assembly oobj = null;
            bool lclose;
            DataSet oDSet1;
            byte[] bytFile;

            // On regarde si on est sur un customizer en DB
            if (className.EndsWith(".dll")) {
                if (className != Globals.AppName + ".dll") {
                    if (Globals.RepDataValue != "") {
                        if (customizerName == null) {
                            // When no name is given, the customizer name is taken from the class
                            // name through Api.StrExtract.
                            customizerName = Api.StrExtract("." + className, ".", ".");
                        }

                        if (customizerName != "") {
                            // lclose records ownership: only a connection opened here is closed
                            // after the query.
                            lclose = false;
                            if (oConn == null) {
                                oConn = new MercatorSqlConnection(Globals.RepDataValue);
                                if (oConn.Connection == null) {
                                    // On a failed connection, the API's last error is shown when
                                    // there is one, otherwise a generic message, and no file
                                    // search follows.
                                    if (!string.IsNullOrEmpty(Api.GetLastError())) {
                                        Dialogs.Stop(Api.GetLastError());
                                    } else {
                                        Dialogs.Stop("Unable to load the customizer.");
                                    }

                                    oConn = null;
                                    return null;
                                }
                                lclose = true;
                            }

                            // Looks up rows with type key 4 whose first key name is
                            // "Exec.Customers." plus the customizer name. Only the first row
                            // returned is used.
                            oDSet1 = Api.Zselect(oConn, "select cmi_KeyItem, cmi_File from ConfigurationMultiItems where (cmi_TypeKey = 4) and (cmi_KeyName1 = @cmi_KeyName1)", new MercatorSqlParam("@cmi_KeyName1", "Exec.Customers." + customizerName, SqlDbType.Char));
                            // Any error while closing the owned connection is swallowed, so the
                            // lookup result is still used.
                            if (lclose) {
                                try {
                                    oConn.Connection.Close();
                                    oConn.Connection.Dispose();
                                } catch {
                                }
                            }

                            if (oDSet1 != null) {
                                if (oDSet1.Tables[0].Rows.Count > 0) {
                                    // The type name searched in the loaded assembly gets " v" and
                                    // the row's key item appended. For example, "Foo.dll" with key
                                    // item 3 becomes "Foo.dll v3".
                                    className = className + " v" + oDSet1.Tables[0].Rows[0]["cmi_KeyItem"].ToString();

                                    bytFile = (byte[])oDSet1.Tables[0].Rows[0]["cmi_File"];
                                    string version = oDSet1.Tables[0].Rows[0]["cmi_KeyItem"].ToString();

                                    if (bytFile.Length > 0) {
                                        try {
                                            // Loads the assembly straight from the stored bytes,
                                            // without any file on disk.
                                            oobj = System.Reflection.Assembly.Load(bytFile);
                                            // With no args, CreateInstance uses the public
                                            // parameterless constructor. With args, it picks the
                                            // constructor matching them under invariant culture.
                                            // In both cases the type name is matched ignoring
                                            // case, and CreateInstance returns null when no type
                                            // matches.
                                            if (args == null) {
                                                oo = oobj.CreateInstance(className, true);
                                            } else {
                                                oo = oobj.CreateInstance(className, true, System.Reflection.BindingFlags.CreateInstance, null, args, System.Globalization.CultureInfo.InvariantCulture, null);
                                            }
                                        } catch (Exception er) {
                                            // Shows the customizer name, the message and any inner
                                            // message, then returns null without trying the file
                                            // search.
                                            Dialogs.Stop(customizerName + ": " + er.Message + (er.InnerException != null ? "(" + er.InnerException.Message : ""));
                                            return null;
                                        }

                                        if (oo != null) {
                                            // An instance whose assembly's image runtime version
                                            // starts with "v1.1." is rejected and null is
                                            // returned.
                                            if (oo.GetType().Assembly.ImageRuntimeVersion.StartsWith("v1.1.")) {
                                                return null;
                                            }
                                        }
                                        return oo;
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // Searches in this order and keeps the first hit: RepDataValue\Customers\dll.zip, then
            // PathOnCValue + dll.zip when PathOnCValue is set, then MainDirectory + dll.zip. Last
            // comes dll + ".zip" when dll itself contains ":\". PathOnCValue and MainDirectory are
            // joined without a separator, so they must already end with one.
            string dllFile = "";
            if (System.IO.File.Exists(Globals.RepDataValue + @"\Customers\" + dll + ".zip")) {
                dllFile = Globals.RepDataValue + @"\Customers\" + dll + ".zip";
            } else {
                if (Globals.PathOnCValue != "" && System.IO.File.Exists(Globals.PathOnCValue + dll + ".zip")) {
                    dllFile = Globals.PathOnCValue + dll + ".zip";
                } else if (System.IO.File.Exists(Globals.MainDirectory + dll + ".zip")) {
                    dllFile = Globals.MainDirectory + dll + ".zip";
                } else if (dll.IndexOf(@":\") > -1) {
                    // c'est un path complet qu'on aurais du recevoir...
                    if (System.IO.File.Exists(dll + ".zip")) {
                        dllFile = dll + ".zip";
                    }
                }
            }

            // When no candidate file exists, null is returned without any message.
            if (dllFile != "") {
                try {
                    // The ".zip" file is loaded directly as an assembly by LoadFrom.
                    oobj = System.Reflection.Assembly.LoadFrom(dllFile);
                    if (args == null) {
                        oo = oobj.CreateInstance(className, true);
                    } else {
                        oo = oobj.CreateInstance(className, true, System.Reflection.BindingFlags.CreateInstance, null, args, System.Globalization.CultureInfo.InvariantCulture, null);
                    }

                } catch (Exception er) {
                    // Shows the file path with the message and any inner message, and the null
                    // result is returned.
                    Dialogs.Stop(dllFile + ": " + er.Message + (er.InnerException != null ? "(" + er.InnerException.Message : ""));
                    oo = null;
                }

                if (oo != null) {
                    if (oo.GetType().Assembly.ImageRuntimeVersion.StartsWith("v1.1.")) {
                        return null;
                    }
                }
                return oo;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Builds the instance with the two-argument overload, so no connection, customizer name or
        /// constructor args are passed. A null instance does nothing here, because the loader has
        /// already reported its errors or found nothing.
        /// </summary>
        public static void ExecObjectWithReflection(string dll, string className) {


            var oinstance = InstanciateObjectWithReflection(dll, className);
            if (oinstance != null) {
                // Only IExec implementations are run. Exceptions thrown by Main are caught and
                // shown, not passed to the caller.
                if (oinstance is RennoRio.Interfaces.IExec) {
                    RennoRio.Interfaces.IExec oexec = (RennoRio.Interfaces.IExec)oinstance;
                    try {
                        oexec.Main();
                    } catch (Exception er) {
                        Dialogs.Stop(er.Message + (er.InnerException != null ? "(" + er.InnerException.Message : ""));
                    }
                } else {
                    // Iif_langue gets the English, French and Spanish texts of the message and is
                    // given Globals.Langue.
                    Dialogs.Stop(Iif_langue(Globals.Langue, "Unable to proceed this function.", "Impossible de traiter cette fonction.", "No se puede llevar a cabo la función."));
                }
            }
        }

        private static System.Reflection.Assembly ResolveAssemblyFromPath(object sender, ResolveEventArgs args) {

            if (args.Name.Contains(".resources")) return null;
            if (args.Name.EndsWith("Tools.dll")) return null;

            string dll = Globals.PathOnC + args.Name.Substring(0, args.Name.IndexOf(",")) + ".zip";
            if (!System.IO.File.Exists(dll)) {
                throw new System.ApplicationException("Impossible to find the referenced DLL to load: " + dll + ".");
            }
            return System.Reflection.Assembly.LoadFrom(dll);

        }

        /// <summary>
        /// Windows versions before major version 6 have no Desktop Window Manager, so false is
        /// returned there without calling DwmIsCompositionEnabled.
        /// </summary>
        internal static bool IsCompositionEnabled {
            get {
                if (System.Environment.OSVersion.Version.Major < 6) return false;
                return DwmIsCompositionEnabled();
            }
        }

        /// <summary>
        /// Walks a snapshot list of the menu items and returns the zero-based index of the first
        /// item whose Name matches exactly. A name that is not found also yields 0, the same as a
        /// match on the first item.
        /// </summary>
        internal static int FindMenuItemIndex(ContextMenuStrip popupMenu, string Name) {
            int i = 0;
            foreach (ToolStripItem item in new List<ToolStripItem>(popupMenu.Items.Cast<ToolStripItem>())) {
                if (item.Name == Name) {return i;}
                i = i + 1;
            }
           
            return 0;
        }

        /// <summary>
        /// The handler is attached only when IsMajuro is set and PathOnC is not empty.
        /// AssemblyResolveRemove tests the same conditions, so the two calls pair up.
        /// </summary>
        public static void AssemblyResolveSet() {
            if (Globals.IsMajuro) {
                if (!string.IsNullOrEmpty(Globals.PathOnC)) {
                    AppDomain.CurrentDomain.AssemblyResolve += ResolveAssemblyFromPath;
                }
            }
        }

        /// <summary>
        /// Removing a handler that is not attached has no effect on the event.
        /// </summary>
        public static void AssemblyResolveRemove() {
            if (Globals.IsMajuro) {
                if (!string.IsNullOrEmpty(Globals.PathOnC)) {
                    AppDomain.CurrentDomain.AssemblyResolve -= ResolveAssemblyFromPath;
                }
            }
        }

        /// <summary>
        /// A null form does nothing; otherwise the form's own Highlighter is used.
        /// </summary>
        internal static void ApplyValidationHighlight(Control control, IFormForMovableControls form, bool useCustomColors) {
            if (form != null) {
                ApplyValidationHighlight(control, form.Highlighter, useCustomColors);
            }
        }

        /// <summary>
        /// A null control, a control with no parent or a null highlighter makes this a no-op, since
        /// the highlighter needs the parent as its container.
        /// </summary>
        internal static void ApplyValidationHighlight(Control control, Highlighter highlighter, bool useCustomColors) {
            if (control == null || control.Parent == null || highlighter == null) {
                return;
            }

            // The container is reassigned only when it differs, pointing the highlighter at the
            // control's current parent.
            if (highlighter.ContainerControl != control.Parent) {
                highlighter.ContainerControl = control.Parent;
            }

            if (useCustomColors) {
                // CustomHighlightColors is replaced on the whole highlighter, so every control it
                // shows with Custom gets these light blue colors.
                highlighter.CustomHighlightColors = new Color[] {
                Color.LightBlue,
                Color.LightBlue,
                Color.LightBlue
                };
                highlighter.SetHighlightColor(control, eHighlightColor.Custom);
                return;
            }

            highlighter.SetHighlightColor(control, eHighlightColor.Blue);
        }
        #endregion


    }
}

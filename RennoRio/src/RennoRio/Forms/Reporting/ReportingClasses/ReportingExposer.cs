/*
 * Exposes the columns of one DataRow as typed, categorized properties so two property grids can
 * edit one report definition. The constructor binds both grids to this object, and callers then
 * assign Record; until then every getter returns an empty or default value and every setter does
 * nothing. Most properties copy straight to a column of the same name. Others reshape the data:
 * the titles mirror into a shared Title column, lists and colors are stored as pipe-joined text,
 * and Module is stored as a code but shown as a caption. The Type and V8 setters also drive the
 * grids, hiding the Frx2Xls category and swapping which grid is visible.
 */
using System;
using System.Data;
using DevComponents.DotNetBar;
using Dialogs2;
using System.Drawing.Design;

namespace RennoRio.Forms.Reporting.ReportingClasses
{
    /// <summary>
    /// One instance is selected into both grids, so both show the same Record and share the side
    /// effects of these setters.
    /// </summary>
    class ReportingExposer
    {
        /// <summary>
        /// Grid shown while V8 is false. The Type setter changes only this grid's ignored
        /// categories and refreshed values.
        /// </summary>
        private _BaseClasses.TorlevikPropertyGrid propertyGrid1;
        /// <summary>
        /// Grid shown while V8 is true. The V8 setter swaps visibility between this grid and
        /// propertyGrid1.
        /// </summary>
        private _BaseClasses.TorlevikPropertyGrid propertyGrid2;

        /// <summary>
        /// When this is anything but _none, the Module setter ignores the chosen caption and stores
        /// this module instead.
        /// </summary>
        internal RennoRio.Sig._SigEnum defaultModule;
        /// <summary>
        /// Row being edited, assigned by callers after construction. While it is null, getters
        /// return "", 0, false or null and setters are no-ops. Getters that pass a column through
        /// Convert throw if that column holds DBNull, so those columns must hold values.
        /// </summary>
        internal DataRow Record;
        internal ReportingForm reportingForm;

        /// <summary>
        /// Both grids must be non-null because they are dereferenced at once.
        /// </summary>
        public ReportingExposer(RennoRio.Sig._SigEnum DefaultModule, ReportingForm ReportingForm, _BaseClasses.TorlevikPropertyGrid PropertyGrid1, _BaseClasses.TorlevikPropertyGrid PropertyGrid2)
        {
            defaultModule = DefaultModule;
            reportingForm = ReportingForm;
            propertyGrid1 = PropertyGrid1;
            propertyGrid2 = PropertyGrid2;

            // When Globals.OptionsValue does not contain the text "Windows", V8 is added to both
            // grids' ignored properties, so it cannot be toggled there. This happens before
            // SelectedObject is assigned.
            if (Globals.OptionsValue.IndexOf("Windows") == -1)
            {
                propertyGrid1.IgnoredProperties = MercatorApi.Api.StringArrayAdd(propertyGrid1.IgnoredProperties, "V8");
                propertyGrid2.IgnoredProperties = MercatorApi.Api.StringArrayAdd(propertyGrid2.IgnoredProperties, "V8");
            }

            // An edit made in either grid writes to the same Record.
            propertyGrid1.SelectedObject = this;
            propertyGrid2.SelectedObject = this;
        }

        /// <summary>
        /// Computed once, when the class is first used. All three language arguments are the same
        /// text that the xl_ properties use as their ReportingCategory, so the Type setter can hide
        /// exactly that category by this name.
        /// </summary>
        internal static string FrxToXlsCategory = _Divers.Iif_langue(Globals.Langue, "Frx2Xls", "Frx2Xls", "Frx2Xls");

        /// <summary>
        /// Each of the four title properties stores its own language column. When the running
        /// language (Globals.Langue) matches that column, it also copies the text into Title.
        /// Example: with Langue N, setting TitleN to "Omzet" writes "Omzet" to both TitleN and
        /// Title, while setting TitleF to "Chiffre" changes TitleF only.
        /// </summary>
        [LocalizedDisplayName("TitleF"), ReportingCategory("Appearance"), System.ComponentModel.DefaultValue("Nouveau")]
        public string TitleF
        {
            get
            {
                if (Record == null) return "";

                return Record["TitleF"].ToString();
            }
            set
            {
                if (Record != null)
                {
                    Record["TitleF"] = MercatorApi.Api.IsNull(value, "");
                    // Title follows a language column only for the current language, so it holds
                    // the title in the language the program runs in.
                    if(Globals.Langue == MercatorApi.ApiLangues.F)
                        Record["Title"] = Record["TitleF"];
                }
            }
        }

        [LocalizedDisplayName("TitleN"), ReportingCategory("Appearance"), System.ComponentModel.DefaultValue("Nieuw")]
        public string TitleN
        {
            get
            {
                if (Record == null) return "";

                return Record["TitleN"].ToString();
            }
            set
            {
                if (Record != null)
                {
                    Record["TitleN"] = MercatorApi.Api.IsNull(value, "");

                    // Same rule as TitleF: Title is updated only when the current language is N.
                    if(Globals.Langue == MercatorApi.ApiLangues.N)
                        Record["Title"] = Record["TitleN"];

                }
            }
        }

        [LocalizedDisplayName("TitleE"), ReportingCategory("Appearance"), System.ComponentModel.DefaultValue("New")]
        public string TitleE
        {
            get
            {
                if (Record == null) return "";

                return Record["TitleE"].ToString();
            }
            set
            {
                if (Record != null)
                {
                    Record["TitleE"] = MercatorApi.Api.IsNull(value, "");

                    // Same rule: Title is updated only when the current language is E.
                    if(Globals.Langue == MercatorApi.ApiLangues.E)
                        Record["Title"] = Record["TitleE"];

                }
            }
        }

        [LocalizedDisplayName("TitleD"), ReportingCategory("Appearance"), System.ComponentModel.DefaultValue("Neu")]
        public string TitleD
        {
            get
            {
                if (Record == null) return "";

                return Record["TitleD"].ToString();
            }
            set
            {
                if (Record != null)
                {
                    Record["TitleD"] = MercatorApi.Api.IsNull(value, "");

                    // Same rule: Title is updated only when the current language is D.
                    if(Globals.Langue == MercatorApi.ApiLangues.D)
                        Record["Title"] = Record["TitleD"];

                }
            }
        }

        /// <summary>
        /// The attribute gives the grid an integer editor bounded 0 to 99. The setter itself writes
        /// whatever value it receives.
        /// </summary>
        [LocalizedDisplayName("Niveau"), ReportingCategory("Visibility"), PropertyIntegerEditor(0, 99)]
        public int Niveau
        {
            get
            {
                if (Record == null) return 0;

                return Convert.ToInt32(Record["Niveau"]);
            }
            set
            {
                if (Record != null)
                {
                    Record["Niveau"] = value;
                }
            }
        }

        [LocalizedDisplayName("Dept"), ReportingCategory("Visibility")]
        public string Dept
        {
            get
            {
                if (Record == null) return "";

                return Record["Dept"].ToString();
            }
            set
            {
                if (Record != null)
                {
                    Record["Dept"] = MercatorApi.Api.IsNull(value, "");
                }
            }
        }

        /// <summary>
        /// Module is stored as a code but displayed as a caption: the getter maps the stored code
        /// to its caption in the current language.
        /// </summary>
        [LocalizedDisplayName("Module"), ReportingCategory("Visibility"), System.ComponentModel.TypeConverter(typeof(PropertyGridModulesConverter))]
        public string Module
        {
            get
            {
                if (Record == null) return "";

                return RennoRio.Sig._SigsStatic.SigCaptionBySmodule(Record["Module"].ToString(), Globals.Langue);
            }
            set
            {
                if (Record != null)
                {
                    // With no default module, the chosen caption is mapped back to an enum and its
                    // name is stored. Otherwise the incoming value is ignored and defaultModule's
                    // name is stored, so the grid cannot move the report to another module.
                    if (defaultModule == RennoRio.Sig._SigEnum._none)
                    {
                        RennoRio.Sig._SigEnum l = RennoRio.Sig._SigsStatic.SigModuleBycaption(value, Globals.Langue);
                        Record["Module"] = l.ToString();
                    }
                    else
                        Record["Module"] = defaultModule.ToString();

                    // Modulec takes the caption of the code just stored, in the current language.
                    // It is derived from Record["Module"] rather than from value, so it also
                    // reflects a forced default.
                    Record["Modulec"] = RennoRio.Sig._SigsStatic.SigCaptionBySmodule(Record["Module"].ToString(), Globals.Langue);
                }
            }
        }

        /// <summary>
        /// Stored as a plain integer. PropertyGridWebviewConverter governs how the grid presents
        /// it.
        /// </summary>
        [LocalizedDisplayName("WebView"), ReportingCategory("Visibility"), System.ComponentModel.TypeConverter(typeof(PropertyGridWebviewConverter))]
        public int WebView
        {
            get
            {
                if (Record == null) return 0;

                return Convert.ToInt32(Record["WebView"]);
            }
            set
            {
                if (Record != null)
                    Record["WebView"] = value;
            }
        }

        /// <summary>
        /// Tri1 to Tri5 each map one-to-one to a text column of the same name in the "Sorting
        /// Criteria" category, with no checks or side effects.
        /// </summary>
        [LocalizedDisplayName("Tri1"), ReportingCategory("Sorting Criteria")]
        public string Tri1
        {
            get
            {
                if (Record == null) return "";

                return Record["Tri1"].ToString();
            }
            set
            {
                if (Record != null)
                {
                    Record["Tri1"] = MercatorApi.Api.IsNull(value, "");
                }
            }
        }

        [LocalizedDisplayName("Tri2"), ReportingCategory("Sorting Criteria")]
        public string Tri2
        {
            get
            {
                if (Record == null) return "";

                return Record["Tri2"].ToString();
            }
            set
            {
                if (Record != null)
                {
                    Record["Tri2"] = MercatorApi.Api.IsNull(value, "");
                }
            }
        }

        [LocalizedDisplayName("Tri3"), ReportingCategory("Sorting Criteria")]
        public string Tri3
        {
            get
            {
                if (Record == null) return "";

                return Record["Tri3"].ToString();
            }
            set
            {
                if (Record != null)
                {
                    Record["Tri3"] = MercatorApi.Api.IsNull(value, "");
                }
            }
        }

        [LocalizedDisplayName("Tri4"), ReportingCategory("Sorting Criteria")]
        public string Tri4
        {
            get
            {
                if (Record == null) return "";

                return Record["Tri4"].ToString();
            }
            set
            {
                if (Record != null)
                {
                    Record["Tri4"] = MercatorApi.Api.IsNull(value, "");
                }
            }
        }

        [LocalizedDisplayName("Tri5"), ReportingCategory("Sorting Criteria")]
        public string Tri5
        {
            get
            {
                if (Record == null) return "";

                return Record["Tri5"].ToString();
            }
            set
            {
                if (Record != null)
                {
                    Record["Tri5"] = MercatorApi.Api.IsNull(value, "");
                }
            }
        }

        /// <summary>
        /// Combo1 to Combo9 each store a string array as one pipe-joined text column.
        /// </summary>
        [LocalizedDisplayName("Combo1"), ReportingCategory("Dropdown Lists")]
        public string[] Combo1
        {
            get
            {
                if (Record == null) return null;

                // RemoveEmptyEntries drops empty items. A stored "" therefore reads as an empty
                // array rather than one empty string, and "A||B" reads back as {"A","B"}.
                string[] l = Record["Combo1"].ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                return l;
            }
            set
            {
                if (Record != null)
                {
                    // The joined text is built by hand, adding a separator only once s is
                    // non-empty. Example: {"A","","B"} goes "A", then "A|", then "A||B". A leading
                    // "" adds nothing, so {"","B"} gives "B". An item containing '|' comes back as
                    // several items on the next read. A null array stores "".
                    string s = "";
                    if (value != null)
                        foreach (string s1 in value)
                        {
                            s += (s == "" ? "" : "|") + s1;
                        }

                    Record["Combo1"] = s;
                }
            }
        }

        [LocalizedDisplayName("Combo2"), ReportingCategory("Dropdown Lists")]
        public string[] Combo2
        {
            get
            {
                if (Record == null) return null;

                // Same split and join as Combo1, on the Combo2 column; Combo3 to Combo9 repeat it
                // on their own columns.
                string[] l = Record["Combo2"].ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                return l;
            }
            set
            {
                if (Record != null)
                {
                    string s = "";
                    if (value != null)
                        foreach (string s1 in value)
                        {
                            s += (s == "" ? "" : "|") + s1;
                        }

                    Record["Combo2"] = s;
                }
            }
        }

        [LocalizedDisplayName("Combo3"), ReportingCategory("Dropdown Lists")]
        public string[] Combo3
        {
            get
            {
                if (Record == null) return null;

                string[] l = Record["Combo3"].ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                return l;
            }
            set
            {
                if (Record != null)
                {
                    string s = "";
                    if (value != null)
                        foreach (string s1 in value)
                        {
                            s += (s == "" ? "" : "|") + s1;
                        }

                    Record["Combo3"] = s;
                }
            }
        }

        [LocalizedDisplayName("Combo4"), ReportingCategory("Dropdown Lists")]
        public string[] Combo4
        {
            get
            {
                if (Record == null) return null;

                string[] l = Record["Combo4"].ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                return l;
            }
            set
            {
                if (Record != null)
                {
                    string s = "";
                    if (value != null)
                        foreach (string s1 in value)
                        {
                            s += (s == "" ? "" : "|") + s1;
                        }

                    Record["Combo4"] = s;
                }
            }
        }

        [LocalizedDisplayName("Combo5"), ReportingCategory("Dropdown Lists")]
        public string[] Combo5
        {
            get
            {
                if (Record == null) return null;

                string[] l = Record["Combo5"].ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                return l;
            }
            set
            {
                if (Record != null)
                {
                    string s = "";
                    if (value != null)
                        foreach (string s1 in value)
                        {
                            s += (s == "" ? "" : "|") + s1;
                        }

                    Record["Combo5"] = s;
                }
            }
        }

        [LocalizedDisplayName("Combo6"), ReportingCategory("Dropdown Lists")]
        public string[] Combo6
        {
            get
            {
                if (Record == null) return null;

                string[] l = Record["Combo6"].ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                return l;
            }
            set
            {
                if (Record != null)
                {
                    string s = "";
                    if (value != null)
                        foreach (string s1 in value)
                        {
                            s += (s == "" ? "" : "|") + s1;
                        }

                    Record["Combo6"] = s;
                }
            }
        }

        [LocalizedDisplayName("Combo7"), ReportingCategory("Dropdown Lists")]
        public string[] Combo7
        {
            get
            {
                if (Record == null) return null;

                string[] l = Record["Combo7"].ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                return l;
            }
            set
            {
                if (Record != null)
                {
                    string s = "";
                    if (value != null)
                        foreach (string s1 in value)
                        {
                            s += (s == "" ? "" : "|") + s1;
                        }

                    Record["Combo7"] = s;
                }
            }
        }

        [LocalizedDisplayName("Combo8"), ReportingCategory("Dropdown Lists")]
        public string[] Combo8
        {
            get
            {
                if (Record == null) return null;

                string[] l = Record["Combo8"].ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                return l;
            }
            set
            {
                if (Record != null)
                {
                    string s = "";

                    if (value != null)
                        foreach (string s1 in value)
                        {
                            s += (s == "" ? "" : "|") + s1;
                        }

                    Record["Combo8"] = s;
                }
            }
        }

        [LocalizedDisplayName("Combo9"), ReportingCategory("Dropdown Lists")]
        public string[] Combo9
        {
            get
            {
                if (Record == null) return null;

                string[] l = Record["Combo9"].ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                return l;
            }
            set
            {
                if (Record != null)
                {
                    string s = "";

                    if (value != null)
                        foreach (string s1 in value)
                        {
                            s += (s == "" ? "" : "|") + s1;
                        }

                    Record["Combo9"] = s;
                }
            }
        }

        /// <summary>
        /// Shares the display name "Layout" with the Layout property. This one holds a file path,
        /// edited through LocalizedFileNameEditor.
        /// </summary>
        [LocalizedDisplayName("Layout"), ReportingCategory("Output"), System.ComponentModel.Editor(typeof(LocalizedFileNameEditor), typeof(UITypeEditor))]
        public string Fichier
        {
            get
            {
                if (Record == null) return "";

                return Record["Fichier"].ToString();
            }
            set
            {
                string s = MercatorApi.Api.IsNull(value, "");

                // Paths under Globals.MainDirectory are stored relative to it, and the prefix test
                // ignores case. Example: with MainDirectory "C:\App\", the value
                // "c:\app\Reports\sales.frx" is stored as "Reports\sales.frx". Paths elsewhere are
                // stored unchanged. The stripping runs before the Record check.
                if (s.ToUpper().StartsWith(Globals.MainDirectory.ToUpper()))
                {
                    // Keeps everything after the prefix. A value equal to the directory itself
                    // becomes "".
                    s = s.Substring(Globals.MainDirectory.Length, s.Length - Globals.MainDirectory.Length);
                }

                if (Record != null)
                {
                    Record["Fichier"] = s;
                }
            }
        }

        /// <summary>
        /// Plain text column with no checks or side effects.
        /// </summary>
        [LocalizedDisplayName("TextConst"), ReportingCategory("Output")]
        public string TextConst
        {
            get
            {
                if (Record == null) return "";

                return Record["TextConst"].ToString();
            }
            set
            {
                if (Record != null)
                    Record["TextConst"] = MercatorApi.Api.IsNull(value, "");
            }
        }

        /// <summary>
        /// The getter never returns the stored layout text. It returns "" when the column is empty
        /// and otherwise a fixed placeholder in the current language, so the grid shows only
        /// whether edits exist.
        /// </summary>
        [LocalizedDisplayName("Layout"), ReportingCategory("Output"), System.ComponentModel.Editor(typeof(LayoutEditor), typeof(UITypeEditor))]
        public string Layout
        {
            get
            {
                if (Record == null) return "";

                if (Record["Layout"].ToString() == "") return "";

                return _Divers.Iif_langue(Globals.Langue, "[déjà éditée...]", "[reeds gewijzigd...]", "[already edited...]");
            }
            set
            {
                if (Record != null)
                {
                    // Only an empty value acts: after a yes/no confirmation, the stored layout is
                    // cleared. A non-empty value leaves the column unchanged, and so does
                    // answering no.
                    if (MercatorApi.Api.IsNull(value) == "")
                    {
                        if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                            "Effacer les éditions faites\n(pour remettre à défaut le formulaire) ?",
                            "Verwijder de uitgevoerde wijzigingen\n(om het formulier te herstellen in de oorspronkelijke toestand) ?",
                            "Remove any edits ?")))
                        {
                            Record["Layout"] = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the output type, then brings dependent settings in line. Each dependent change is
        /// guarded, so the grid is touched only when something actually changes.
        /// </summary>
        [LocalizedDisplayName("Type"), ReportingCategory("Output"), System.ComponentModel.TypeConverter(typeof(PropertyGridTypeConverter))]
        public int Type
        {
            get
            {
                if (Record == null) return 0;

                return Convert.ToInt32(Record["Type"]);
            }
            set
            {
                if (Record != null)
                {
                    Record["Type"] = value;

                    // Excel and Chart outputs clear Fichier through its own setter.
                    // UpdatePropertyValue then makes propertyGrid1 show the cleared value.
                    if (value == (int)Sig.sigreportingboxoutput.Excel || value == (int)Sig.sigreportingboxoutput.Chart)
                    {
                        if (Fichier != "")
                        {
                            Fichier = "";
                            propertyGrid1.UpdatePropertyValue("Fichier");
                        }
                    }

                    // Any output other than Chart resets TypeChart to Bar, so only Chart output
                    // keeps a chosen chart type.
                    if (value != (int)Sig.sigreportingboxoutput.Chart)
                    {
                        if (TypeChart != (int)Sig.sigreportingtypechart.Bar)
                        {
                            TypeChart = (int)Sig.sigreportingtypechart.Bar;
                            propertyGrid1.UpdatePropertyValue("TypeChart");
                        }
                    }

                    // For every type except Xls2, the Frx2Xls category is hidden, but only when
                    // propertyGrid1 ignores no categories yet; an existing list is left as is.
                    // Choosing Xls2 clears the whole ignored list, which shows the xl_ properties
                    // again. RefreshProperties rebuilds the grid after each change to the list.
                    if (value != (int)Sig.sigreportingboxoutput.Xls2)
                    {
                        if (propertyGrid1.IgnoredCategories == null || propertyGrid1.IgnoredCategories.Length == 0)
                        {
                            propertyGrid1.IgnoredCategories = new string[] { FrxToXlsCategory };
                            propertyGrid1.RefreshProperties();
                        }
                    }
                    else
                    {
                        if (propertyGrid1.IgnoredCategories != null)
                        {
                            if (propertyGrid1.IgnoredCategories.Length > 0)
                            {
                                propertyGrid1.IgnoredCategories = null;
                                propertyGrid1.RefreshProperties();
                            }
                        }
                    }
                }
            }
        }

        [ReportingCategory("Output"), System.ComponentModel.Editor(typeof(TextBlockEditor), typeof(UITypeEditor))]
        public string Customizer
        {
            get
            {
                // Returns "" for DBNull. It also returns "" when CodeClient starts with "#", which
                // hides the stored text for those rows without altering it.
                if (Record == null || Record["Customizer"] == DBNull.Value) return "";

                if (Record["CodeClient"].ToString().StartsWith("#")) return "";

                return Record["Customizer"].ToString();
            }
            set
            {
                if (Record != null)
                {
                    // Text is trimmed before it is stored. When the result is empty, Customizer1
                    // is set to DBNull, and the check skips that write if the column is already
                    // DBNull.
                    string s = MercatorApi.Api.IsNull(value, "").Trim();
                    Record["Customizer"] = s;
                    if (s == "")
                    {
                        if (Record["Customizer1"] != DBNull.Value)
                            Record["Customizer1"] = DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Set from the grid, and reset to Bar by the Type setter for any output other than Chart.
        /// </summary>
        [LocalizedDisplayName("TypeChart"), ReportingCategory("Output"), System.ComponentModel.TypeConverter(typeof(PropertyGridTypechartConverter))]
        public int TypeChart
        {
            get
            {
                if (Record == null) return 0;

                return Convert.ToInt32(Record["TypeChart"]);
            }
            set
            {
                if (Record != null)
                    Record["TypeChart"] = value;
                }
        }

        /// <summary>
        /// Plain boolean column with no side effects.
        /// </summary>
        [LocalizedDisplayName("LabelV8"), ReportingCategory("Output")]
        public bool LabelV8
        {
            get
            {
                if (Record == null) return false;

                return Convert.ToBoolean(Record["LabelV8"]);
            }
            set
            {
                if (Record != null)
                    Record["LabelV8"] = value;
            }
        }

        /// <summary>
        /// Colors are stored as pipe-joined integers after ArgbToRgb and read back through
        /// RgbToArgb, one integer per color.
        /// </summary>
        [LocalizedDisplayName("ChartColors"), ReportingCategory("Output")]
        public System.Drawing.Color[] ChartColors
        {
            get
            {
                if (Record == null) return null;

                System.Drawing.Color[] l = null;

                string[] ll = Record["ChartColors"].ToString().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                // An empty column skips this block, leaving l null, so the grid receives null
                // rather than an empty array.
                if (ll.Length != 0)
                {
                    l = new System.Drawing.Color[ll.Length];
                    int i = 0;
                    foreach (string s in ll)
                    {
                        int argb = 0;

                        // TryParse sets argb to 0 when an entry is not a number. Such an entry
                        // still yields a color, the one built from RgbToArgb(0), so the array
                        // length equals the number of entries.
                        bool b = int.TryParse(s, out argb);

                        l[i] = System.Drawing.Color.FromArgb(MercatorApi.Api.RgbToArgb(argb));
                        i++;
                    }
                }

                return l;
            }
            set
            {
                if (Record != null)
                {
                    // A null value clears the column. An empty array also ends as "" because the
                    // loop appends nothing.
                    if (value == null)
                    {
                        Record["ChartColors"] = "";
                        return;
                    }

                    string s = "";
                    foreach (System.Drawing.Color c in value)
                    {
                        int argb = MercatorApi.Api.ArgbToRgb(c.ToArgb());
                        s += (s == "" ? "" : "|") + argb.ToString();
                    }

                    Record["ChartColors"] = s;
                }
            }
        }

        /// <summary>
        /// xl_output, xl_orient and xl_multiws sit in the Frx2Xls category, which the Type setter
        /// shows only for Xls2 output. Their values stay in the row whatever the output type.
        /// </summary>
        [LocalizedDisplayName("xl_output"), ReportingCategory("Frx2Xls"), System.ComponentModel.TypeConverter(typeof(PropertyGridExceloutputConverter))]
        public int xl_output
        {
            get
            {
                if (Record == null) return 0;

                return Convert.ToInt32(Record["xl_output"]);
            }
            set
            {
                if (Record != null)
                    Record["xl_output"] = value;
            }
        }

        [LocalizedDisplayName("xl_orient"), ReportingCategory("Frx2Xls"), System.ComponentModel.TypeConverter(typeof(PropertyGridExcelorientConverter))]
        public int xl_orient
        {
            get
            {
                if (Record == null) return 0;

                return Convert.ToInt32(Record["xl_orient"]);
            }
            set
            {
                if (Record != null)
                    Record["xl_orient"] = value;
            }
        }

        [LocalizedDisplayName("xl_multiws"), ReportingCategory("Frx2Xls")]
        public bool xl_multiws
        {
            get
            {
                if (Record == null) return false;

                return Convert.ToBoolean(Record["xl_multiws"]);
            }
            set
            {
                if (Record != null)
                    Record["xl_multiws"] = value;
            }
        }

        /// <summary>
        /// Chooses which grid edits the row. Turning it on clears Fichier; turning it off leaves
        /// Fichier as it was.
        /// </summary>
        [LocalizedDisplayName("V8"), ReportingCategory("Version")]
        public bool V8
        {
            get
            {
                if (Record == null) return false;

                return Convert.ToBoolean(Record["V8"]);
            }
            set
            {
                if (Record != null)
                {
                    Record["V8"] = value;

                    // Vidange du nom de fichier, pour les frx V8
                    if (value)
                        Record["Fichier"] = "";

                    // On shows propertyGrid2 and hides propertyGrid1, and off does the reverse.
                    // Each visibility check skips the refresh when the wanted grid is already
                    // shown. The newly shown grid is refreshed before the other is hidden.
                    if (value && !propertyGrid2.Visible)
                    {
                        propertyGrid2.Visible = true;
                        propertyGrid2.RefreshProperties();
                        propertyGrid1.Visible = false;

                    }
                    else if (!value)
                    {
                        if (!propertyGrid1.Visible)
                        {
                            propertyGrid1.Visible = true;
                            propertyGrid1.RefreshProperties();
                            propertyGrid2.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the ID column. The empty setter discards every assignment, so the value changes
        /// only through Record itself.
        /// </summary>
        [ReportingCategory("Data"), System.ComponentModel.Description("Id in Docum (read-only property)")]
        public string Id
        {
            get {
                if (Record == null) return "";

                return Record["ID"].ToString();
            }
            set
            {

            }
        }

    }
}

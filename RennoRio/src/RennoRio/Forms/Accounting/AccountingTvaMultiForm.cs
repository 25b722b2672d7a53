/*
 * Collects VAT declaration files from several dossiers into a grid and merges them into one XML
 * report for a Luxembourg ("LU") or Belgian ("BE") filing. The grid is bound to DT_Fichs, which
 * the Load handler creates. Rows arrive in two ways. The user can pick files one at a time, each
 * checked by testSourceFile. Or btnGenerateList_Click can scan every row of
 * Globals.MultiDossiersTable, where add2ListFile, add2ListBE and add2ListLU search the dossier's
 * document folder and pass matching files to add2List. export rejects duplicate paths and checks
 * the identification parameters. It then pulls a fragment from each listed file, wraps the
 * fragments in a header built from global parameters, writes the result under
 * Globals.MainDirectory and closes the form unless a check returned early.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using System.Globalization;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// Every branch of scanning, checking and exporting is chosen by the pair (_legislat, _type),
    /// which is fixed by the constructor.
    /// </summary>
    public class AccountingTvaMultiForm : BaseForm
    {
        /// <summary>
        /// Legislation code compared with "LU" and "BE" throughout. Any other value matches no scan
        /// or export branch.
        /// </summary>
        private string _legislat;
        /// <summary>
        /// Selects which Belgian listing is collected and exported. The "LU" branches of
        /// testSourceFile, btnGenerateList_Click and export never read it.
        /// </summary>
        private TvaMultiEnum _type;

        /// <summary>
        /// btnGenerateList_Click appends _type.ToString() to each dossier path, so a Belgian
        /// INTERVAT scan searches a folder named "INTERVAT", and renaming a member changes the
        /// folder searched. ShowStatic builds the value with Enum.Parse, so caller strings must
        /// match these names exactly.
        /// </summary>
        public enum TvaMultiEnum
        {
            /// <summary>
            /// Set by ShowStatic for an empty type string. With "BE", no branch of testSourceFile,
            /// the scan or export accepts it.
            /// </summary>
            _none,
            INTERVAT,
            VATLIST,
            VATINTRA
        }

        /// <summary>
        /// Grid source with the four string columns FICH, PORTE_ET7, the period column (named from
        /// StringPool) and FICHIER. FICHIER holds the full path that the cell click, testSourceFile
        /// and export read. It stays null until the Load handler runs.
        /// </summary>
        private System.Data.DataTable DT_Fichs;

        private System.ComponentModel.IContainer components;
        private BleuPro tableLayoutPanel1;
        /// <summary>
        /// Wired to btnGenerateList_Click in InitializeComponent. The constructor enables it only
        /// when Globals.MultiDossiersTable is not null, because the scan iterates that table.
        /// </summary>
        private ButtonXPro btnEditPorte;
        private ButtonXPro btnSources;
        private ButtonItemPro btnRemSourceFile;
        private ButtonItemPro btnAddSourceFile;
        private ButtonItemPro btnClearAll;
        private ButtonXPro btnExport;
        private DataGridViewXPro fields;

        #region Constructeurs

        /// <summary>
        /// Fenêtre de génération des listing de différentes déclarations à la TVA
        /// </summary>
        public AccountingTvaMultiForm(string legislat, TvaMultiEnum type)
            : base(StringPool.GetString(1272177))
        {
            this._legislat = legislat;
            this._type = type;

            InitializeComponent();

            // The base title is set in the user's language first. The following lines append the
            // foreign legislation and then a suffix for the type.
            this.Text = _Divers.Iif_langue(Globals.Langue, "Intervat -> Déclaration des Opérations Intracommunautaires", "Intervat -> Aangifte van intracommunautaire handelingen", StringPool.GetString(1272144));
            // The legislation is shown only when it differs from the configured LEG_CODE. For
            // example, LEG_CODE "BE" with legislat "LU" appends "/LU".
            if (legislat != Globals.ParamsMap["LEG_CODE"])
                this.Text += "/" + legislat;

            // _none adds no suffix. Each other type adds a label in the user's language followed
            // by a closing string from StringPool.
            if (type == TvaMultiEnum.INTERVAT)
                this.Text += " (" + _Divers.Iif_langue(Globals.Langue, "Intervat", "Intervat", "Intervat") + StringPool.GetString(16911);
            else if (type == TvaMultiEnum.VATINTRA)
                this.Text += " (" + _Divers.Iif_langue(Globals.Langue, "TVA Intra.", "BTW Intra", "EU VAT list") + StringPool.GetString(16911);
            else if (type == TvaMultiEnum.VATLIST)
                this.Text += StringPool.GetString(1272476) + _Divers.Iif_langue(Globals.Langue, "Listing à la TVA", "Aangifte van de BTW", "VAT declaration list") + StringPool.GetString(16911);

            btnEditPorte.Enabled = Globals.MultiDossiersTable != null;
        }
        #endregion

        #region Structure des données
        /// <summary>
        /// Builds DT_Fichs and the grid columns. Every button handler dereferences DT_Fichs, so
        /// this must run before any of them.
        /// </summary>
        private void PicEtv1Form_Load(object sender, EventArgs e)
        {
            //forceer layout voor velden
            tableLayoutPanel1.AutomateLayout();

            DT_Fichs = new System.Data.DataTable();
            System.Data.DataColumn c1 = DT_Fichs.Columns.Add("FICH", typeof(string));
            System.Data.DataColumn c2 = DT_Fichs.Columns.Add("PORTE_ET7", typeof(string));
            // The period column's name comes from StringPool.GetString(70151). The grid column and
            // add2List use the same call, so all three stay in step.
            System.Data.DataColumn c3 = DT_Fichs.Columns.Add(StringPool.GetString(70151), typeof(string));
            System.Data.DataColumn c4 = DT_Fichs.Columns.Add("FICHIER", typeof(string));

            fields.AllowRupture = false;
            fields.AllowFilter = false;
            // With automatic generation off, only the columns added below appear. Each is bound to
            // the table column of the same name through DataPropertyName.
            fields.AutoGenerateColumns = false;
            fields.AllowUserToAddRows = false;
            fields.DataSource = DT_Fichs;
            fields.IgnoreAutoDim = true;
            fields.ReadOnly = true;
            int col1 = fields.Columns.Add("FICH", _Divers.Iif_langue(Globals.Langue, "Fichier", "Bestand", "Bestand"));
            fields.Columns["FICH"].Width = 90;
            fields.Columns["FICH"].DataPropertyName = "FICH";
            int col2 = fields.Columns.Add("PORTE_ET7", _Divers.Iif_langue(Globals.Langue, "Porte-avion", "Draagvliegtuig", "Source document"));
            fields.Columns["PORTE_ET7"].Width = 190;
            fields.Columns["PORTE_ET7"].DataPropertyName = "PORTE_ET7";
            fields.Columns.Add(StringPool.GetString(70151),
                _Divers.Iif_langue(Globals.Langue, "Période", "Periode", "Period"));
            fields.Columns[StringPool.GetString(70151)].Width = 70;
            fields.Columns[StringPool.GetString(70151)].DataPropertyName = StringPool.GetString(70151);
            int col3 = fields.Columns.Add("FICHIER", _Divers.Iif_langue(Globals.Langue, "Fichier", "Bestand", "File"));
            fields.Columns["FICHIER"].Width = 450;
            fields.Columns["FICHIER"].DataPropertyName = "FICHIER";

            // Unbound button column. fields_CellSuperClick recognises clicks on it by the name
            // "COL_BUT".
            DataGridViewHidableButtonXColumn colBut = new DataGridViewHidableButtonXColumn();
            colBut.Name = "COL_BUT";
            colBut.HeaderText = "";
            colBut.Image = Resources2._catch;
            colBut.Width = 34;
            int col4 = fields.Columns.Add(colBut);

            // Subscribed only after all columns exist, so the handler can look columns up by name.
            fields.CellSuperClick += new RennoRio.GridPro.CellSuperClickHandler(fields_CellSuperClick);

            fields.OnStandardColumnsCreated();
        }
        #endregion

        #region fonctions

        /// <summary>
        /// Opens the listed file through Api.WebNavigate only if four checks pass. The click must
        /// be on a data row and a real column (header clicks carry index -1). The column must be
        /// COL_BUT. The FICHIER cell must not be DBNull, and the file must still exist on disk.
        /// </summary>
        void fields_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
                if (e.ColumnIndex > -1)
                    if (fields.Columns[e.ColumnIndex].Name == "COL_BUT")
                        if (fields.Rows[e.RowIndex].Cells["FICHIER"].Value != System.DBNull.Value)
                            if (System.IO.File.Exists(fields.Rows[e.RowIndex].Cells["FICHIER"].Value.ToString()))
                                Api.WebNavigate(fields.Rows[e.RowIndex].Cells["FICHIER"].Value.ToString());
        }

        /// <summary>
        /// Verification si un fichier est le bon type de declaration
        /// </summary>
        private bool testSourceFile(string fileSource, string period)
        {
            string strFileSource = Api.FileToStr(fileSource);
            // For "LU", the first marker must be present and the result then depends on the second
            // marker. If the first marker is absent, control falls through to the "BE" tests,
            // which cannot match, so the result is false.
            if (_legislat == "LU")
            {
                if (strFileSource.Contains(StringPool.GetString(1265379)))
                    return strFileSource.Contains(StringPool.GetString(1265408));
            }
            if (_legislat == "BE" && _type == TvaMultiEnum.INTERVAT)
            {
                if (strFileSource.Contains(StringPool.GetString(1265525)))
                    return true;
            }
            // A Belgian VATINTRA file with a period must contain both the period number and the
            // year, each framed by fixed strings. A mismatch returns false immediately.
            if (_legislat == "BE" && _type == TvaMultiEnum.VATINTRA)
            {
                if (strFileSource.Contains(StringPool.GetString(1265564)))
                {
                    if (period != "")
                    {
                        // A 6-character period is treated as the quarterly form built by
                        // btnGenerateList_Click. For example, "2024-1" gives quarter "1" from the
                        // right and year "2024" from the left.
                        if (period.Length == 6)
                        {
                            string quarter = Api.Right(period, 1);
                            string year = Api.Left(period, 4);
                            if (strFileSource.Contains(StringPool.GetString(1265607) + quarter + StringPool.GetString(1265634)))
                                return strFileSource.Contains(StringPool.GetString(1265663) + year + StringPool.GetString(1265684));
                            else
                                return false;
                        }
                        else
                        {
                            // The monthly form has 7 characters, such as "2024-03". The last two
                            // characters are taken, and the first of them is dropped when it
                            // begins with the StringPool prefix. The year is the first four
                            // characters.
                            string month2 = Api.Right(period, 2);
                            if (month2.StartsWith(StringPool.GetString(4747)))
                                month2 = month2.Substring(1);
                            string year2 = Api.Left(period, 4);
                            if (strFileSource.Contains(StringPool.GetString(1265707) + month2 + StringPool.GetString(1265730)))
                                return strFileSource.Contains(StringPool.GetString(1265663) + year2 + StringPool.GetString(1265684));
                            else
                                return false;
                        }
                    }
                }
            }
            // Reached for VATINTRA when the period is empty, as in btnAddSourceFile_Click. Here
            // the declaration marker alone is enough.
            if (_legislat == "BE" && _type == TvaMultiEnum.VATINTRA)
            {
                if (strFileSource.Contains(StringPool.GetString(1265564)))
                    return true;
            }
            // For a Belgian VATLIST, the period is the bare year string from
            // btnGenerateList_Click, such as "2023", and it must appear between two fixed strings.
            if (_legislat == "BE" && _type == TvaMultiEnum.VATLIST)
            {
                if (strFileSource.Contains(StringPool.GetString(1265755)) && period != "")
                    return strFileSource.Contains(StringPool.GetString(1265814) + period + StringPool.GetString(1265839));
            }
            // Same fallback for VATLIST: with an empty period, the declaration marker alone
            // accepts the file.
            if (_legislat == "BE" && _type == TvaMultiEnum.VATLIST)
            {
                if (strFileSource.Contains(StringPool.GetString(1265755)))
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Ajouter un fichier source à la liste
        /// </summary>
        private void btnAddSourceFile_Click(object sender, EventArgs e)
        {
            string sf = Dialogs.GetFile("Source",
                _Divers.Iif_langue(Globals.Langue, "Fichiers source|*.xml;*.pdf|Tous|*.*",
                "Bronbestanden|*.xml;*.pdf|Alle|*.*", StringPool.GetString(1266021)),
                StringPool.GetString(9177), false, Globals.Langue, Globals.VersionNumber, "");

            // An empty string from the dialog means nothing was chosen.
            if (sf == "")
                return;
            if (testSourceFile(sf, "") == false)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le fichier sélectionné ne correspond pas à la déclaration",
                    "Het geselecteerde bestand komt niet overeen met de aangifte", "Prob. with the source file"));
                return;
            }

            System.Data.DataRow row = DT_Fichs.NewRow();
            row["FICH"] = "";
            row["PORTE_ET7"] = "";
            row[StringPool.GetString(70151)] = "";
            row["FICHIER"] = sf;
            DT_Fichs.Rows.Add(row);
        }
        /// <summary>
        /// Supprimer un fichier source de la liste
        /// </summary>
        private void btnRemSourceFile_Click(object sender, EventArgs e)
        {
            if (fields.CurrentRow != null)
                DT_Fichs.Rows.RemoveAt(Api.DataGridViewCurrentRowToDataTableRowIndex(fields));
        }

        /// <summary>
        /// Supprimer tout
        /// </summary>
        private void btnClearAll_Click(object sender, EventArgs e)
        {
            // An empty table skips the question and returns at the next check. Otherwise the list
            // is cleared only after the user answers yes.
            if (DT_Fichs.Rows.Count == 0 || Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                "Souhaitez-vous vider la liste des fichiers sources pour pouvoir en choisir d'autres ?",
                "Wilt u de lijst van bronbestanden wissen om andere te kunnen kiezen?",
                "Do you want to clear the list of the source files to be able to select others?")))
            {
                if (DT_Fichs.Rows.Count == 0)
                    return;
                // The current cell is cleared before the rows are removed, so the grid holds no
                // current row pointing into the table as it empties.
                fields.CurrentCell = null;
                DT_Fichs.Rows.Clear();
            }
        }

        /// <summary>
        /// Créer automatiquement la liste des fichiers
        /// </summary>
        private void btnGenerateList_Click(object sender, EventArgs e)
        {
            //reset list
            if (DT_Fichs.Rows.Count > 0)
                btnClearAll_Click(null, null);

            // year serves the VATLIST listing, year1/month1 the monthly period and year2/quarter2
            // the quarterly period. A value of 0 means that part was not chosen, and the loops
            // below skip it.
            int year = 0;
            int year1 = 0; int month1 = 0;
            int year2 = 0; int quarter2 = 0;
            if (_legislat == "BE" && _type == TvaMultiEnum.VATLIST)
            {
                // Defaults to last year and accepts 1900 to 2999. Cancelling returns int.MinValue,
                // which ends the scan before anything is searched.
                year = Dialogs.AskInt(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1266233), StringPool.GetString(1266300), StringPool.GetString(1266353)),
                    DateTime.Today.Year - 1, 1900, 2999);
                if (year == int.MinValue)
                    return;
            }
            else
            {
                // Every other case asks for a month and a quarter in one dialog. Any result other
                // than OK ends the scan.
                using (MonthYearPickerForm f = new MonthYearPickerForm(false))
                {
                    DialogResult dr0 = f.ShowDialog(Globals.ScreenWindow);
                    if (f.DialogResult != System.Windows.Forms.DialogResult.OK)
                        return;
                    year1 = f.StartYear.Value;
                    year2 = f.EndYear.Value;
                    month1 = f.StartMonth.Value;
                    quarter2 = f.Quarter.Value;
                }
            }

            //rechercher les fichiers dans les kits
            foreach (System.Data.DataRow row in Globals.MultiDossiersTable.Rows)
            {
                // Each dossier row must provide FICH and PORTE_ET7. They are copied unchanged into
                // every row this dossier contributes.
                string FICH = row["FICH"].ToString();
                string PORTE_ET7 = row["PORTE_ET7"].ToString();
                string path;
                // The folder comes from a non-empty FILES_PATH column when the table has one.
                // Otherwise it is read as PATH_FOR_DOCS_IN from the dossier's parameter file. A
                // dossier with no parameter file, a missing file or an empty path is skipped.
                if (Globals.MultiDossiersTable.Columns.Contains("FILES_PATH") && row["FILES_PATH"].ToString() != "")
                {
                    //prendre le chemin depuis la db
                    path = row["FILES_PATH"].ToString();
                }
                else
                {
                    //on prend le chemin depuis le ini
                    string paramsFile = row[StringPool.GetString(1266412)].ToString();
                    if (paramsFile == "" || !System.IO.File.Exists(paramsFile))
                        continue;
                    path = Api.ParamsReadValue(paramsFile, "PATH_FOR_DOCS_IN").TrimEnd();
                }

                if (path == "")
                    continue;
                // A trailing backslash is ensured before the folder name is appended. For example,
                // "D:\Docs" becomes "D:\Docs\" + "INTERVAT".
                path = Api.AddBS(path);

                if (_legislat == "BE" && _type == TvaMultiEnum.INTERVAT)
                {
                    // Each of the four name prefixes is searched once for the monthly pattern and
                    // once for the quarterly pattern. Every matching file that passes
                    // testSourceFile with its period is added, so one dossier can contribute
                    // several rows.
                    string[] intervats = new string[] { "ETXIN", "POVIN", "LOYIN", "OPEXIN" };
                    foreach (string s in intervats)
                    {
                        // The period is "year-month" with a two-digit month, such as 2024 and 3
                        // giving "2024-03". The quarterly form below gives "2024-1" for quarter 1.
                        // Those lengths (7 and 6) are what testSourceFile relies on.
                        if (year1 > 0)
                            add2ListFile(FICH, PORTE_ET7, path + _type.ToString(),
                                s + StringPool.GetString(115331) + year1.ToString() + StringPool.GetString(115331) + month1.ToString().PadLeft(2, '0') + StringPool.GetString(1266469),
                                year1.ToString() + "-" + month1.ToString().PadLeft(2, '0'));
                        if (year2 > 0)
                            add2ListFile(FICH, PORTE_ET7, path + _type.ToString(),
                                s + StringPool.GetString(115331) + year2.ToString() + StringPool.GetString(115331) + quarter2.ToString() + StringPool.GetString(1266469),
                                year2.ToString() + "-" + quarter2.ToString());
                    }
                }
                else if (_legislat == "BE" && _type == TvaMultiEnum.VATINTRA)
                {
                    // Belgian VATINTRA keeps at most one file per dossier and period, because
                    // add2ListBE considers only the last match.
                    if (year1 > 0)
                        add2ListBE(FICH, PORTE_ET7, path + _type.ToString(), StringPool.GetString(17209), year1.ToString() + "-" + month1.ToString().PadLeft(2, '0'));
                    if (year2 > 0)
                        add2ListBE(FICH, PORTE_ET7, path + _type.ToString(), StringPool.GetString(17209), year2.ToString() + "-" + quarter2.ToString());
                }
                else if (_legislat == "BE" && _type == TvaMultiEnum.VATLIST)
                {
                    // The listing period is the year alone, such as "2023".
                    add2ListBE(FICH, PORTE_ET7, path + _type.ToString(), StringPool.GetString(17209), year.ToString());
                }
                else if (_legislat == "LU")
                {
                    // Luxembourg always searches the PIC_ETV1 folder whatever _type is. add2ListLU
                    // works out each file's period from its content.
                    add2ListLU(FICH, PORTE_ET7, path + "PIC_ETV1", StringPool.GetString(17209), year1, month1, year2, quarter2);
                }
            }
        }
        /// <summary>
        /// Ajouter à la liste
        /// </summary>
        private void add2List(string FICH, string PORTE_ET7, string period, string path)
        {
            System.Data.DataRow row = DT_Fichs.NewRow();
            row["FICH"] = FICH;
            row["PORTE_ET7"] = PORTE_ET7;
            row[StringPool.GetString(70151)] = period;
            row["FICHIER"] = path;
            DT_Fichs.Rows.Add(row);
        }
        /// <summary>
        /// Ajouter à la liste tous les fichiers correspondants
        /// </summary>
        private void add2ListFile(string FICH, string PORTE_ET7, string path, string filespattern, string period)
        {
            // Directory.GetFiles throws for a missing folder or an invalid pattern. The exception
            // is caught, so that dossier simply contributes nothing.
            string[] files = null;
            try
            {
                files = System.IO.Directory.GetFiles(path, filespattern);
            }
            catch
            {
                return;
            }
            foreach (string file in files)
            {
                // Each file is checked against the requested period, and only files that pass are
                // listed.
                if (testSourceFile(file, period))
                    add2List(FICH, PORTE_ET7, period, file);
            }
        }
        /// <summary>
        /// Like add2ListFile, but only the last entry of the array returned by Directory.GetFiles
        /// is examined. If that entry fails testSourceFile, earlier files are not tried.
        /// </summary>
        private void add2ListBE(string FICH, string PORTE_ET7, string path, string filespattern, string period)
        {
            string[] files = null;
            try
            {
                files = System.IO.Directory.GetFiles(path, filespattern);
            }
            catch
            {
                return;
            }
            // An empty result must return here, before files[files.Length - 1] is indexed.
            if (files.Length == 0)
                return;
            //seul le dernier fichier est pris
            if (testSourceFile(files[files.Length - 1], period))
            {
                add2List(FICH, PORTE_ET7, period, files[files.Length - 1]);
            }
        }

        /// <summary>
        /// Files are first checked as Luxembourg declarations with an empty period, then read again
        /// to find which module and period they hold. The three month modules are tried before the
        /// three quarter modules. The first match sets the period, prefixed with that module's
        /// label. A file matching no module for the chosen year and period is skipped.
        /// </summary>
        private void add2ListLU(string FICH, string PORTE_ET7, string path, string filespattern, int year1, int month1, int year2, int quarter2)
        {
            string[] files = null;
            try
            {
                files = System.IO.Directory.GetFiles(path, filespattern);
            }
            catch
            {
                return;
            }
            string[] monthModules = new string[] { StringPool.GetString(1266491), StringPool.GetString(1266590), StringPool.GetString(1266644) };
            string[] monthPrefixes = new string[] { StringPool.GetString(1266585), StringPool.GetString(1266637), StringPool.GetString(1266691) };
            string[] quarterModules = new string[] { StringPool.GetString(1266698), StringPool.GetString(1266748), StringPool.GetString(1266802) };
            string[] quarterPrefixes = new string[] { StringPool.GetString(1266743), StringPool.GetString(1266795), StringPool.GetString(1266849) };
            string strFileSource;
            string period;
            foreach (string file in files)
            {
                if (testSourceFile(file, ""))
                {
                    strFileSource = Api.FileToStr(file);
                    period = "";
                    // The loop runs only when a month was chosen (year1 > 0). It stops at the
                    // first module whose marker, year and month all appear.
                    for (int k = 0; k < monthModules.Length && period == "" && year1 > 0; k++)
                    {
                        if (strFileSource.Contains(monthModules[k])
                            && strFileSource.Contains(StringPool.GetString(1266536) + year1.ToString() + StringPool.GetString(1192754))
                            && strFileSource.Contains(StringPool.GetString(1266549) + month1.ToString() + StringPool.GetString(1266566)))
                        {
                            // For example, the module prefix followed by "2024-03". The prefix
                            // keeps periods from different modules distinct in the grid.
                            period = monthPrefixes[k] + year1.ToString() + "-" + month1.ToString().PadLeft(2, '0');
                        }
                    }
                    // Quarters are tried only when no month module matched, so a file is never
                    // listed twice.
                    for (int k = 0; k < quarterModules.Length && period == "" && year2 > 0; k++)
                    {
                        if (strFileSource.Contains(quarterModules[k])
                            && strFileSource.Contains(StringPool.GetString(1266536) + year2.ToString() + StringPool.GetString(1192754))
                            && strFileSource.Contains(StringPool.GetString(1266549) + quarter2.ToString() + StringPool.GetString(1266566)))
                        {
                            period = quarterPrefixes[k] + year2.ToString() + "-" + quarter2.ToString();
                        }
                    }

                    if (period != "")
                    {
                        add2List(FICH, PORTE_ET7, period, file);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for an empty list. Otherwise it checks for duplicates, checks the
        /// identification data and the output folder, and then writes the report for the active
        /// legislation and type.
        /// </summary>
        private void export()
        {
            if (DT_Fichs.Rows.Count == 0)
                return;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Compares every row with every other row by FICHIER path. Each duplicated path is
            // recorded once as ", path". For rows A, B, A the result is ", A", and any duplicate
            // stops the export.
            foreach (System.Data.DataRow row in DT_Fichs.Rows)
            {
                foreach (System.Data.DataRow row2 in DT_Fichs.Rows)
                {
                    if (row != row2)
                        if (row["FICHIER"].ToString() == row2["FICHIER"].ToString())
                            if (!sb.ToString().Contains(", " + row["FICHIER"].ToString()))
                                sb.Append(", " + row["FICHIER"].ToString());
                }
            }
            if (sb.Length > 0)//fichier en double
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible de regrouper ces fichiers, il y a un problème avec les porte-avions qui sont dupliqués",
                    "Kan deze bestanden niet groeperen, er is een probleem met de draagvliegtuigen die worden gedupliceerd",
                    "Can not group these files, there is a problem with the aircraft carriers that duplicates") + sb.ToString());
                return;
            }
            //verification d'identifkit
            if (_legislat == "BE")
            {
                if (Globals.ParamIdentifMap[StringPool.GetString(808658)] == "")
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le N° d'identification n'a pas été trouvé ou est incomplet",
                        "Het N° identificatienummer kon niet worden gevonden of is onvolledig",
                        "The identification N° was not found or is incomplete") + ".\n" +
                        _Divers.Iif_langue(Globals.Langue, "Veuillez le renseigner dans la gestion de l'enregistrement",
                    "Voer dit in op het registratiebeheer", "Veuillez le renseigner dans la gestion de l'enregistrement") + StringPool.GetString(16911));
                    return;
                }
            }

            // The common output folder must exist or be creatable. Otherwise the export stops and
            // the form stays open.
            if (!_Divers.EnsureDirectory(Globals.MainDirectory + StringPool.GetString(1267318)))
                return;

            //extraire infos et creer le rapport global
            if (_legislat == "LU")
            {
                if (!_Divers.EnsureDirectory(Globals.MainDirectory + StringPool.GetString(1267337)))
                    return;
                string key1 = StringPool.GetString(1267366);
                string key2 = StringPool.GetString(1267391);
                string key3 = StringPool.GetString(1267418);
                // All three identification keys must exist and be non-empty before they are read.
                // The indexers below would fail on a missing key.
                if (!Globals.ParamIdentif.ContainsKey(key1) || !Globals.ParamIdentif.ContainsKey(key2) || !Globals.ParamIdentif.ContainsKey(key3)
                    || Globals.ParamIdentif[key1] == "" || Globals.ParamIdentif[key2] == "" || Globals.ParamIdentif[key3] == "")
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1267441), StringPool.GetString(1267496), StringPool.GetString(1267551)));
                    return;
                }
                // A 16-digit stamp in the invariant culture. The first 8 characters give the date
                // part of the file name and the rest give hour, minute, second and hundredths.
                string DATEKK = DateTime.Now.ToString("yyyyMMddHHmmssff", DateTimeFormatInfo.InvariantInfo);
                string nfich = Globals.MainDirectory + StringPool.GetString(1267616) + Globals.ParamIdentif[key1] + StringPool.GetString(115331)
                    + Api.Left(DATEKK, 8) + StringPool.GetString(115331) + DATEKK.Substring(8) + ".xml";
                System.Text.StringBuilder sb_source = new System.Text.StringBuilder();
                sb_source.AppendLine(StringPool.GetString(1267647));
                sb_source.AppendLine(StringPool.GetString(1265408));
                sb_source.AppendLine(StringPool.GetString(1267734) + Globals.ParamIdentif[key1] + StringPool.GetString(115331) + Api.Left(DATEKK, 8)
                    + StringPool.GetString(115331) + DATEKK.Substring(8) + StringPool.GetString(1267767));
                sb_source.AppendLine(StringPool.GetString(1267800));
                // The stamp is re-split by position: 0-4 year, 4-6 month, 6-8 day, 8-10 hour,
                // 10-12 minute, 12-14 second. The hundredths are not used here.
                sb_source.AppendLine(StringPool.GetString(1267847) + Api.Left(DATEKK, 4) + StringPool.GetString(100433) + DATEKK.Substring(4, 2)
                    + StringPool.GetString(100433) + DATEKK.Substring(6, 2) + StringPool.GetString(741726) + DATEKK.Substring(8, 2)
                    + StringPool.GetString(70254) + DATEKK.Substring(10, 2) + StringPool.GetString(70254) + DATEKK.Substring(12, 2) + StringPool.GetString(1267870));
                sb_source.AppendLine(StringPool.GetString(1267893));
                sb_source.AppendLine(StringPool.GetString(1267966) + Globals.ParamIdentif[key2] + StringPool.GetString(1268009));
                sb_source.AppendLine(StringPool.GetString(1268052));
                sb_source.AppendLine(StringPool.GetString(1268077));
                sb_source.AppendLine(StringPool.GetString(1268156));
                // The major.minor version and the build number are read from a file in
                // Globals.MainDirectory and written into the header.
                System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Globals.MainDirectory + StringPool.GetString(1268235));
                sb_source.AppendLine(StringPool.GetString(1268260) + versionInfo.FileMajorPart.ToString() + StringPool.GetString(4744) + versionInfo.FileMinorPart.ToString() + StringPool.GetString(1268299));
                sb_source.AppendLine(StringPool.GetString(1268336) + versionInfo.FileBuildPart + StringPool.GetString(1268377));
                sb_source.AppendLine(StringPool.GetString(1268416));
                sb_source.AppendLine(StringPool.GetString(1268483));
                sb_source.AppendLine(StringPool.GetString(1268570));
                sb_source.AppendLine(StringPool.GetString(1268671));
                sb_source.AppendLine(StringPool.GetString(1268698));
                sb_source.AppendLine(StringPool.GetString(1268715) + Globals.ParamIdentif[key3] + StringPool.GetString(28133));
                sb_source.AppendLine(StringPool.GetString(1268728) + Api.NumOnly(Globals.ParamIdentif[StringPool.GetString(138563)]) + StringPool.GetString(1268749));
                sb_source.AppendLine(StringPool.GetString(1268768) + Api.TransfXml(Globals.ParamsMap[StringPool.GetString(741130)].ToUpper(), 255) + StringPool.GetString(1268799));
                sb_source.AppendLine(StringPool.GetString(1268828) + Api.TransfXml(Globals.ParamIdentif[StringPool.GetString(361476)], 30) + StringPool.GetString(1268855));
                sb_source.AppendLine(StringPool.GetString(1268880));
                sb_source.AppendLine(StringPool.GetString(1268899));
                // Each listed file contributes the text between two markers, followed by a
                // separator, in table row order.
                foreach (System.Data.DataRow row in DT_Fichs.Rows)
                {
                    string declaration = Api.StrExtract(Api.FileToStr(row["FICHIER"].ToString()), StringPool.GetString(1265379), StringPool.GetString(1268930));
                    sb_source.Append(declaration + StringPool.GetString(5503));
                }
                sb_source.AppendLine(StringPool.GetString(1194359));
                sb_source.AppendLine(StringPool.GetString(1268961));
                // Success is judged only by the file existing after the write. If it is missing,
                // an error naming the path is shown and the form stays open.
                Api.StrToFile(sb_source.ToString(), nfich);
                if (!System.IO.File.Exists(nfich))
                {
                    Dialogs.Stop(String.Format(StringPool.GetString(762085), nfich));
                    return;
                }
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1194392), StringPool.GetString(1194457), StringPool.GetString(1268998))
                    + StringPool.GetString(5503) + nfich);
                _Divers.OpenSecondaryWebPageOnce(false);
            }
            else if (_legislat == "BE" && _type == TvaMultiEnum.INTERVAT)
            {
                if (!_Divers.EnsureDirectory(Globals.MainDirectory + StringPool.GetString(1269055)))
                    return;
                // The file name is a language-specific part followed by the full 16-digit stamp.
                string DATEKK = DateTime.Now.ToString("yyyyMMddHHmmssff", DateTimeFormatInfo.InvariantInfo);
                string nfich = Globals.MainDirectory + StringPool.GetString(1269092)
                    + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1269131), StringPool.GetString(1269146), StringPool.GetString(1269157))
                    + DATEKK + ".xml";
                System.Text.StringBuilder sb_source = new System.Text.StringBuilder();
                sb_source.AppendLine(StringPool.GetString(1269168));
                // The header carries the number of listed files, counting rows whose extraction
                // may come back empty.
                sb_source.AppendLine(StringPool.GetString(1269279) + DT_Fichs.Rows.Count.ToString() + StringPool.GetString(1193526));
                sb_source.AppendLine(StringPool.GetString(1269559));
                // The identification value goes in as its first two characters and its digits-only
                // form from Api.NumOnly.
                sb_source.AppendLine(StringPool.GetString(1269602) + Api.Left(Globals.ParamIdentifMap[StringPool.GetString(138563)], 2) + StringPool.GetString(1193526)
                    + Api.NumOnly(Globals.ParamIdentifMap[StringPool.GetString(138563)]) + StringPool.GetString(1269715));
                sb_source.AppendLine(StringPool.GetString(1269754) + Api.TransfXml(Globals.ParamsMap[StringPool.GetString(741130)].ToUpper()) + StringPool.GetString(1269771));
                sb_source.AppendLine(StringPool.GetString(1269786) + Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361385)].ToUpper()) + StringPool.GetString(1269807));
                sb_source.AppendLine(StringPool.GetString(1269826) + Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361400)].ToUpper()) + StringPool.GetString(1269851));
                sb_source.AppendLine(StringPool.GetString(1269874) + Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361413)].ToUpper()) + StringPool.GetString(1269891));
                sb_source.AppendLine(StringPool.GetString(1269906) + _legislat + StringPool.GetString(1269937));
                sb_source.AppendLine(StringPool.GetString(1269966) + Globals.ParamIdentifMap[StringPool.GetString(808658)] + StringPool.GetString(1269999));
                sb_source.AppendLine(StringPool.GetString(1270030) + Globals.ParamIdentifMap[StringPool.GetString(361476)] + StringPool.GetString(1270049));
                sb_source.AppendLine(StringPool.GetString(1270066));

                // i numbers the fragments from 1 in table row order. A fixed string in each
                // fragment is replaced by a numbered one built with String.Format.
                int i = 1;
                foreach (System.Data.DataRow row in DT_Fichs.Rows)
                {
                    string declaration = Api.StrExtract(Api.FileToStr(row["FICHIER"].ToString()), StringPool.GetString(1270111), StringPool.GetString(1270152));
                    // Only non-empty fragments are wrapped: a fixed opening string is put before
                    // them and the closing marker after.
                    if (declaration != "")
                        declaration = StringPool.GetString(1270195) + declaration + StringPool.GetString(1270152);
                    sb_source.Append(declaration.Replace(StringPool.GetString(1270238), String.Format(StringPool.GetString(1270275), i)) + StringPool.GetString(5503));
                    i++;
                }
                sb_source.AppendLine(StringPool.GetString(1270316));
                Api.StrToFile(sb_source.ToString(), nfich);
                if (!System.IO.File.Exists(nfich))
                {
                    Dialogs.Stop(String.Format(StringPool.GetString(762085), nfich));
                    return;
                }
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Exportation du fichier rapport terminé dans",
                "Export van het rapportbestand voltooid in", "Export of file report completed in") + StringPool.GetString(5503) + nfich);
                _Divers.OpenWebPageOnce(false);
            }
            else if (_legislat == "BE" && _type == TvaMultiEnum.VATINTRA)
            {
                if (!_Divers.EnsureDirectory(Globals.MainDirectory + StringPool.GetString(1270568)))
                    return;
                // The next sequence number comes from the last file listed in the output folder.
                // Its name, lowercased like the directory, has the prefix and ".xml" removed and
                // is parsed. If parsing fails, TryParse leaves 0. For example, a last number of 7
                // produces "0008".
                int ix = 0;
                string sp;
                string[] flist = Api.GetFiles(Globals.MainDirectory + StringPool.GetString(1270605), StringPool.GetString(1270644));
                if (flist.Length > 0)
                {
                    sp = Api.StrExtract(flist[flist.Length - 1].ToLower(), Globals.MainDirectory.ToLower() + StringPool.GetString(1270671), ".xml");
                    int.TryParse(sp, out ix);
                }
                string nfich = Globals.MainDirectory + StringPool.GetString(1270726) + (ix + 1).ToString().PadLeft(4, '0') + ".xml";

                System.Text.StringBuilder sb_source = new System.Text.StringBuilder();
                sb_source.AppendLine(StringPool.GetString(1269168));
                sb_source.AppendLine(StringPool.GetString(1270781) + DT_Fichs.Rows.Count.ToString() + StringPool.GetString(1193526));
                sb_source.AppendLine(StringPool.GetString(1269559));
                sb_source.AppendLine(StringPool.GetString(1269602) + Api.Left(Globals.ParamIdentifMap[StringPool.GetString(138563)], 2) + StringPool.GetString(1193526)
                    + Api.NumOnly(Globals.ParamIdentifMap[StringPool.GetString(138563)]) + StringPool.GetString(1269715));
                sb_source.AppendLine(StringPool.GetString(1269754) + Api.TransfXml(Globals.ParamsMap[StringPool.GetString(741130)].ToUpper()) + StringPool.GetString(1269771));
                sb_source.AppendLine(StringPool.GetString(1269786) + Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361385)].ToUpper()) + StringPool.GetString(1269807));
                sb_source.AppendLine(StringPool.GetString(1269826) + Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361400)].ToUpper()) + StringPool.GetString(1269851));
                sb_source.AppendLine(StringPool.GetString(1269874) + Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361413)].ToUpper()) + StringPool.GetString(1269891));
                sb_source.AppendLine(StringPool.GetString(1269906) + _legislat + StringPool.GetString(1269937));
                sb_source.AppendLine(StringPool.GetString(1269966) + Globals.ParamIdentifMap[StringPool.GetString(808658)] + StringPool.GetString(1269999));
                sb_source.AppendLine(StringPool.GetString(1270030) + Globals.ParamIdentifMap[StringPool.GetString(361476)] + StringPool.GetString(1270049));
                sb_source.AppendLine(StringPool.GetString(1270066));

                int i = 1;
                foreach (System.Data.DataRow row in DT_Fichs.Rows)
                {
                    // Same assembly as the INTERVAT branch, but each file's listing fragment is
                    // taken between a different pair of markers and numbered from 1.
                    string listing = Api.StrExtract(Api.FileToStr(row["FICHIER"].ToString()), StringPool.GetString(1271065), StringPool.GetString(1271102));
                    if (listing != "")
                        listing = StringPool.GetString(1271141) + listing + StringPool.GetString(1271102);
                    sb_source.Append(listing.Replace(StringPool.GetString(1271180), String.Format(StringPool.GetString(1271221), i)) + StringPool.GetString(5503));
                    i++;
                }
                sb_source.AppendLine(StringPool.GetString(1271266));
                Api.StrToFile(sb_source.ToString(), nfich);
                if (!System.IO.File.Exists(nfich))
                {
                    Dialogs.Stop(String.Format(StringPool.GetString(762085), nfich));
                    return;
                }
                Api.StrToFile(sb_source.ToString(), nfich);
                if (!System.IO.File.Exists(nfich))
                {
                    Dialogs.Stop(String.Format(StringPool.GetString(762085), nfich));
                    return;
                }
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Exportation du fichier rapport terminé dans",
                "Export van het rapportbestand voltooid in", "Export of file report completed in") + StringPool.GetString(5503) + nfich);
                _Divers.OpenWebPageOnce(false);
            }
            else if (_legislat == "BE" && _type == TvaMultiEnum.VATLIST)
            {
                if (!_Divers.EnsureDirectory(Globals.MainDirectory + StringPool.GetString(1271313)))
                    return;

                // Numbering works as in VATINTRA but in its own folder and prefix, so the two
                // series are counted separately.
                int ix = 0;
                string sp;
                string[] flist = Api.GetFiles(Globals.MainDirectory + StringPool.GetString(1271348), StringPool.GetString(1271385));
                if (flist.Length > 0)
                {
                    sp = Api.StrExtract(flist[flist.Length - 1].ToLower(), Globals.MainDirectory.ToLower() + StringPool.GetString(1271410), ".xml");
                    int.TryParse(sp, out ix);
                }
                string nfich = Globals.MainDirectory + StringPool.GetString(1271461) + (ix + 1).ToString().PadLeft(4, '0') + ".xml";

                System.Text.StringBuilder sb_source = new System.Text.StringBuilder();
                sb_source.AppendLine(StringPool.GetString(1269168));
                sb_source.AppendLine(StringPool.GetString(1271512) + DT_Fichs.Rows.Count.ToString() + StringPool.GetString(1193526));
                sb_source.AppendLine(StringPool.GetString(1269559));
                sb_source.AppendLine(StringPool.GetString(1269602) + Api.Left(Globals.ParamIdentifMap[StringPool.GetString(138563)], 2) + StringPool.GetString(1193526)
                    + Api.NumOnly(Globals.ParamIdentifMap[StringPool.GetString(138563)]) + StringPool.GetString(1269715));
                sb_source.AppendLine(StringPool.GetString(1269754) + Api.TransfXml(Globals.ParamsMap[StringPool.GetString(741130)].ToUpper()) + StringPool.GetString(1269771));
                sb_source.AppendLine(StringPool.GetString(1269786) + Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361385)].ToUpper()) + StringPool.GetString(1269807));
                sb_source.AppendLine(StringPool.GetString(1269826) + Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361400)].ToUpper()) + StringPool.GetString(1269851));
                sb_source.AppendLine(StringPool.GetString(1269874) + Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361413)].ToUpper()) + StringPool.GetString(1269891));
                sb_source.AppendLine(StringPool.GetString(1269906) + _legislat + StringPool.GetString(1269937));
                sb_source.AppendLine(StringPool.GetString(1269966) + Globals.ParamIdentifMap[StringPool.GetString(808658)] + StringPool.GetString(1269999));
                sb_source.AppendLine(StringPool.GetString(1270030) + Globals.ParamIdentifMap[StringPool.GetString(361476)] + StringPool.GetString(1270049));
                sb_source.AppendLine(StringPool.GetString(1270066));

                int i = 1;
                foreach (System.Data.DataRow row in DT_Fichs.Rows)
                {
                    // The VATLIST fragment is cut between its own markers. The numbered
                    // replacement uses the same strings as VATINTRA.
                    string listing = Api.StrExtract(Api.FileToStr(row["FICHIER"].ToString()), StringPool.GetString(1271830), StringPool.GetString(1271869));
                    if (listing != "")
                        listing = StringPool.GetString(1271910) + listing + StringPool.GetString(1271869);
                    sb_source.Append(listing.Replace(StringPool.GetString(1271180), String.Format(StringPool.GetString(1271221), i)) + StringPool.GetString(5503));
                    i++;
                }
                sb_source.AppendLine(StringPool.GetString(1271951));
                Api.StrToFile(sb_source.ToString(), nfich);
                if (!System.IO.File.Exists(nfich))
                {
                    Dialogs.Stop(String.Format(StringPool.GetString(762085), nfich));
                    return;
                }
                Api.StrToFile(sb_source.ToString(), nfich);
                if (!System.IO.File.Exists(nfich))
                {
                    Dialogs.Stop(String.Format(StringPool.GetString(762085), nfich));
                    return;
                }
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Exportation du fichier rapport terminé dans",
                "Export van het rapportbestand voltooid in", "Export of file report completed in") + StringPool.GetString(5503) + nfich);
                _Divers.OpenWebPageOnce(false);
            }
            // Reached after a successful write, and also when no branch matches the legislation
            // and type. Every failed check above returns first, leaving the form open.
            this.Close();
        }
        #endregion

        #region Statics & tools

        /// <summary>
        /// Entry point from other code. An empty type gives _none. Any other string goes through
        /// Enum.Parse, which throws for a name not in TvaMultiEnum. The form is shown modeless,
        /// owned by Globals.ScreenWindow.
        /// </summary>
        public static void ShowStatic(string legislat, string stype)
        {
            TvaMultiEnum type;
            if (stype == "")
                type = TvaMultiEnum._none;
            else
                type = (TvaMultiEnum)System.Enum.Parse(typeof(TvaMultiEnum), stype);

            AccountingTvaMultiForm f = new AccountingTvaMultiForm(legislat, type);
            f.Show(Globals.ScreenWindow);
        }

        #endregion

        /// <summary>
        /// The single entry to export from the UI.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            this.export();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires btnEditPorte to btnGenerateList_Click. The three source actions are sub-items of
        /// btnSources and fire through Execute. Load is wired to PicEtv1Form_Load. The grid fills
        /// the area above the bottom-docked button panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingTvaMultiForm));
            this.tableLayoutPanel1 = new BleuPro();
            this.btnExport = new ButtonXPro();
            this.btnEditPorte = new ButtonXPro();
            this.btnSources = new ButtonXPro();
            this.btnAddSourceFile = new ButtonItemPro();
            this.btnRemSourceFile = new ButtonItemPro();
            this.btnClearAll = new ButtonItemPro();
            this.fields = new DataGridViewXPro(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fields)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Controls.Add(this.btnExport);
            this.tableLayoutPanel1.Controls.Add(this.btnEditPorte);
            this.tableLayoutPanel1.Controls.Add(this.btnSources);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 453);
            this.tableLayoutPanel1.Name = StringPool.GetString(352758);
            this.tableLayoutPanel1.PrefUserName = null;
            this.tableLayoutPanel1.Size = new System.Drawing.Size(879, 58);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // btnExport
            // 
            this.btnExport.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnExport.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExport.Image = Resources2.save32;
            this.btnExport.Location = new System.Drawing.Point(270, 5);
            this.btnExport.Name = StringPool.GetString(675186);
            this.btnExport.Size = new System.Drawing.Size(120, 48);
            this.btnExport.SubItemsExpandWidth = 16;
            this.btnExport.TabIndex = 4;
            this.btnExport.Text = StringPool.GetString(1091076);
            this.btnExport.TextE = StringPool.GetString(1091107);
            this.btnExport.TextN = StringPool.GetString(1091134);
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnEditPorte
            // 
            this.btnEditPorte.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnEditPorte.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEditPorte.Image = Resources2.magic32;
            this.btnEditPorte.Location = new System.Drawing.Point(141, 5);
            this.btnEditPorte.Name = StringPool.GetString(1054500);
            this.btnEditPorte.Size = new System.Drawing.Size(120, 48);
            this.btnEditPorte.SubItemsExpandWidth = 16;
            this.btnEditPorte.TabIndex = 3;
            this.btnEditPorte.Text = StringPool.GetString(1272014);
            this.btnEditPorte.TextE = StringPool.GetString(1272041);
            this.btnEditPorte.TextN = StringPool.GetString(1272068);
            this.btnEditPorte.Click += new System.EventHandler(this.btnGenerateList_Click);
            // 
            // btnSources
            // 
            this.btnSources.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSources.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSources.Image = Resources2.wadd32;
            this.btnSources.Location = new System.Drawing.Point(12, 5);
            this.btnSources.Name = StringPool.GetString(352907);
            this.btnSources.Size = new System.Drawing.Size(120, 48);
            this.btnSources.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnAddSourceFile,
            this.btnRemSourceFile,
            this.btnClearAll});
            this.btnSources.SubItemsExpandWidth = 16;
            this.btnSources.TabIndex = 2;
            this.btnSources.Text = StringPool.GetString(353153);
            this.btnSources.TextE = StringPool.GetString(352971);
            this.btnSources.TextN = StringPool.GetString(352988);
            // 
            // btnAddSourceFile
            // 
            this.btnAddSourceFile.GlobalItem = false;
            this.btnAddSourceFile.Image = Resources2.wadd16;
            this.btnAddSourceFile.Image32 = Resources2.wadd32;
            this.btnAddSourceFile.Name = StringPool.GetString(353114);
            this.btnAddSourceFile.Text = StringPool.GetString(353153);
            this.btnAddSourceFile.TextE = StringPool.GetString(352971);
            this.btnAddSourceFile.TextN = StringPool.GetString(352988);
            this.btnAddSourceFile.Execute += new ButtonItemPro.ExecuteHandler(this.btnAddSourceFile_Click);
            // 
            // btnRemSourceFile
            // 
            this.btnRemSourceFile.GlobalItem = false;
            this.btnRemSourceFile.Image = Resources2.wrem16;
            this.btnRemSourceFile.Image32 = Resources2.wrem32;
            this.btnRemSourceFile.Name = StringPool.GetString(353017);
            this.btnRemSourceFile.Text = StringPool.GetString(352940);
            this.btnRemSourceFile.TextE = StringPool.GetString(353062);
            this.btnRemSourceFile.TextN = StringPool.GetString(353085);
            this.btnRemSourceFile.Execute += new ButtonItemPro.ExecuteHandler(this.btnRemSourceFile_Click);
            // 
            // btnClearAll
            // 
            this.btnClearAll.GlobalItem = false;
            this.btnClearAll.Image = Resources2.wdel16;
            this.btnClearAll.Image32 = Resources2.wdel32;
            this.btnClearAll.Name = StringPool.GetString(880208);
            this.btnClearAll.Text = StringPool.GetString(876592);
            this.btnClearAll.TextE = StringPool.GetString(876647);
            this.btnClearAll.TextN = StringPool.GetString(876680);
            this.btnClearAll.Execute += new ButtonItemPro.ExecuteHandler(this.btnClearAll_Click);
            // 
            // fields
            // 
            this.fields.AllowUserToAddRows = false;
            this.fields.AllowUserToDeleteRows = false;
            this.fields.AllowUserToOrderColumns = true;
            this.fields.AutoEnterPressedIgnoredColumns = null;
            this.fields.BackgroundColor = System.Drawing.Color.White;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.fields.ColumnHeadersDefaultCellStyle = headerStyle;
            this.fields.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.fields.ColumnWhereEnterSimulatesClick = null;
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.fields.DefaultCellStyle = cellStyle;
            this.fields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fields.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.fields.Location = new System.Drawing.Point(0, 0);
            this.fields.MultiSelect = false;
            this.fields.Name = StringPool.GetString(318929);
            this.fields.PrefUserName = null;
            this.fields.Size = new System.Drawing.Size(879, 453);
            this.fields.TabIndex = 4;
            // 
            // AccountingTvaMultiForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(879, 511);
            this.Controls.Add(this.fields);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(9451))));
            this.Name = StringPool.GetString(1272099);
            this.Text = StringPool.GetString(1272144);
            this.Load += new System.EventHandler(this.PicEtv1Form_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fields)).EndInit();
            this.ResumeLayout(false);
        }

    }
}

/*
 * Builds a yearly customer VAT listing from mFrais invoice rows and turns it into a report, a
 * declaration text file or a layout-based listing. ShowStatic loads comptoir rows and the
 * parameter VAT number, and opens the form. The Load handler fills in defaults and creates an
 * in-memory table of imported amounts. CreateListingTVATable merges that table into a per-customer
 * query and applies the MAXAMOUNT threshold. The FRZ and XML buttons first run the Dalco handler
 * with a null sender, and go on only when it sets _IS_OK_TO_CONTINUE. When the form closes, the
 * header number is written back to FRAIS.
 */
using DevComponents.DotNetBar;
using Dialogs2;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Reporting;
using RennoRio.Validators;
using MercatorZipper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// The form implements IPreviousFiduString with a plain backing field and no extra logic. The
    /// rest of its state is held in the fields below and shared by the click handlers.
    /// </summary>
    public class AccoutingListingForm : BaseForm, IPreviousFiduString
    {
        /// <summary>
        /// Starts as an empty string, so the getter returns a non-null value until a caller assigns
        /// null.
        /// </summary>
        private string _previousFiduString = "";
        public string PreviousFiduString
        {
            get { return _previousFiduString; }
            set { _previousFiduString = value; }
        }

        /// <summary>
        /// Threshold applied in three places: the filter after the merge in CreateListingTVATable, the per-row filter when
        /// writing the declaration, and the import filter. Change all three together, or the totals
        /// and the line count will disagree.
        /// </summary>
        const int MAXAMOUNT = 250;
        /// <summary>
        /// The comptoir result passed in by ShowStatic. Only its first table's first row is read,
        /// in the Load handler, to find the local VAT number.
        /// </summary>
        DataSet _ds = null;
        /// <summary>
        /// The parameter VAT number given to the constructor. Only its digits, through Api.NumOnly,
        /// go into the Dalco filter and the NUMERO_TVA_BE tag.
        /// </summary>
        string _local_tva = null;
        /// <summary>
        /// Created in the Load handler, so it exists only once the form has loaded. The import and
        /// merge code both depend on it, and the grid is bound to it.
        /// </summary>
        DataTable _ds_ListingTVA = null;
        /// <summary>
        /// Set only by the Dalco handler. It becomes true only when that query returns no rows; in
        /// every other case it stays false.
        /// </summary>
        bool _IS_OK_TO_CONTINUE = false;
        /// <summary>
        /// A copy of the country prefix taken when the form is built. It is used in the closing
        /// UPDATE, the NOM_FICHIER_ORIGINE tag and the XML layout file name, while other code reads
        /// Statics.TVAIntracom directly.
        /// </summary>
        string _tvaIntracom = Statics.TVAIntracom;

        private IContainer components = null;
        private TabControlClassic _tabcrtl;
        private System.Windows.Forms.TabPage _tabcrtlTVA;
        private System.Windows.Forms.TabPage _uiTab_tableFRZ;
        private BlankZeroIntegerInput _uiNUD_year;
        private TorlevikLabelX _uiLabel_Year;
        private BindableDateTimeBox _uiDTP_Date;
        private BindableTextBoxMail _uiTb_LocalTVA;
        private BindableComboBox _uiComboLangue;
        private TorlevikLabelX _uiLabel_LocalTVA;
        private TorlevikLabelX _uiLabel_Langue;
        private TorlevikLabelX _uiLabel_Date;
        private System.Windows.Forms.CheckBox _uiChk_UseNewLayoutEditor;
        private ButtonX _uiButtonQ_CreerFichierFRZ;
        private ButtonX _uiButtonQ_CreerFichierXML;
        private ButtonX _uiButtonQ_CreerFichierDalco;
        private RennoRio.BoutonsPro.BleuPro _uiPanelBottom;
        private RennoRio.BoutonsPro.ButtonXPro _uiButtonX_Table;
        private System.Windows.Forms.TabPage _uiTab_tableBelgo;
        private RennoRio.GridPro.DataGridViewXPro _uiTableTVA;
        private RennoRio.BoutonsPro.ButtonItemPro _uiButtonItem4_ImportTable;
        private RennoRio.BoutonsPro.ButtonItemPro _uiButtonItem5_EmptyTable;

        /// <summary>
        /// The constructor stores its arguments before InitializeComponent runs. It then replaces
        /// the designer captions with text in Globals.Langue. Year, date and language defaults are
        /// not set here; the Load handler sets them.
        /// </summary>
        public AccoutingListingForm(DataSet ds, string num_tva)
            : base("FrmListin_Title")
        {
            _ds = ds;
            _local_tva = num_tva;

            InitializeComponent();
            if (!Globals.DesignMode)
                TouchControls.AddRange(new Control[] { _tabcrtlTVA, _uiTab_tableBelgo, _uiTab_tableFRZ });

            Text = _Divers.Iif_langue(Globals.Langue, "Déclaration client TVA", "Exempt clients VAT declaration", "Aanvraag klanten BTW");
            _tabcrtlTVA.Text = _Divers.Iif_langue(Globals.Langue, "&Ajout de l'entête", "Add &header", "Toevoegen van &header");
            _uiTab_tableFRZ.Text = _Divers.Iif_langue(Globals.Langue, "&Ventilation listing-TVA-France", "Ventilation listing-&VAT-France", "Ventilation listing-BTW-&France");

            _uiButtonQ_CreerFichierDalco.Text = _Divers.Iif_langue(Globals.Langue, "Créer le fichier ASCII-&DALCO", "Create ASCII-&DALCO file", "Creeren van de ASCII-&DALCO file");
            _uiButtonQ_CreerFichierXML.Text = _Divers.Iif_langue(Globals.Langue, "Créer le fichier XML-&Belgo", "Create XML-&Belgo", "Creeren van de XML-&Belgo file");

            // The layout-editor switch is shown only when a RunningMode parameter exists. With it
            // checked, the report handlers save the edited layout instead of printing.
            _uiChk_UseNewLayoutEditor.Visible = Globals.ParamsMap.ContainsKey("RunningMode");
        }

        /// <summary>
        /// Disposing the components container also disposes the grid, because the grid is created
        /// with that container in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region UiEvents

        /// <summary>
        /// InitializeComponent wires this handler to the form's Load event, so it runs once when
        /// the form first loads. It overwrites the designer's default year of 2000 and builds the
        /// imported-amounts table and its grid columns.
        /// </summary>
        private void _uiDTP_Year_SelectionChanged(object sender, EventArgs e)
        {
            // The listing covers a closed year, so the year defaults to the previous calendar
            // year.
            _uiNUD_year.Value = DateTime.Today.Year - 1;
            // A fixed moment, when one is set (anything other than DateTime.MinValue), supplies
            // the date part. Otherwise today is used. This value reaches the XML report as
            // DateValid.
            _uiDTP_Date.Value = Globals.MomentFixedValue != DateTime.MinValue ? Globals.MomentFixedValue.Date : DateTime.Today;

            var list = new List<TorlevikComboItem>() { };
            // The configured value is put first because the combo selects list[0] below.
            if (Globals.ParamsMap["DALCO_RS_FROM_CLIENT"] == "10197")
            {
                list.Add(new TorlevikComboItem("10197", "10197"));
                list.Add(new TorlevikComboItem("10194", "10194"));
            }
            else
            {
                list.Add(new TorlevikComboItem("10194", "10194"));
                list.Add(new TorlevikComboItem("10197", "10197"));
            }

            // The display and value members point at the items' Name and Id, replacing the
            // designer's "Text". The selected Id is later passed to the XML report as Langue.
            _uiComboLangue.DisplayMember = "Name";
            _uiComboLangue.ValueMember = "Id";
            _uiComboLangue.DataSource = list;
            _uiComboLangue.SelectedValue = list[0].Id;

            string transporteur = null;
            // With no comptoir row and no ADRESSES.TXT, the number box stays empty. The FRZ
            // declaration then refuses to run until the user types a number.
            if (_ds.Tables[0].Rows.Count > 0)
            {
                transporteur = _ds.Tables[0].Rows[0]["TRANSPORTEUR"].ToString();
                // The local VAT number is the text between "En tant que " and "/" in the first
                // row's TRANSPORTEUR.
                _uiTb_LocalTVA.Text = Api.StrExtract(transporteur, "En tant que ", "/");
            }
            else if (File.Exists(Globals.RepDataValue + "\\ADRESSES.TXT"))
            {
                _uiTb_LocalTVA.Text = Api.MemFileReadString(Globals.RepDataValue + "\\ADRESSES.TXT", "TVA:");
            }

            // Rows here come only from the import command. They are merged into the query result
            // when a report or declaration is built, and they live only as long as the form.
            _ds_ListingTVA = new DataTable("TVA_LISTING");
            // These column names and types match the aliases of the query in
            // CreateListingTVATable. That match lets ImportRow copy an imported row into the query
            // result by column name.
            DataColumn dataColumn1 = _ds_ListingTVA.Columns.Add("CODE_TVA", typeof(string));
            DataColumn dataColumn2 = _ds_ListingTVA.Columns.Add("MONTANT", typeof(double));
            DataColumn dataColumn3 = _ds_ListingTVA.Columns.Add("TVA", typeof(double));

            // The grid never adds rows and is read-only, so rows enter this table only through the
            // import command.
            _uiTableTVA.AutoGenerateColumns = false;
            _uiTableTVA.AllowUserToAddRows = false;
            _uiTableTVA.AllowFilter = false;
            _uiTableTVA.DataSource = _ds_ListingTVA;
            _uiTableTVA.ColumnsSortable = false;
            _uiTableTVA.ReadOnly = true;

            // Columns are bound by DataPropertyName to the three table columns, because
            // AutoGenerateColumns is off.
            int columnName = _uiTableTVA.Columns.Add(new RennoRio.GridPro.DataGridViewUpperCaseTextBoxColumn()
            {
                Name = "CODE_TVA",
                HeaderText = _Divers.Iif_langue(Globals.Langue, "Code TVA", "Code VAT", "BTW-code"),
                Width = 180,
                DataPropertyName = "CODE_TVA",
                SortMode = DataGridViewColumnSortMode.NotSortable,
            });

            int columnHT = _uiTableTVA.Columns.Add(new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn()
            {
                Name = "MONTANT",
                HeaderText = _Divers.Iif_langue(Globals.Langue, "Montant hors TVA", "Amount w.o. VAT", "Bedrag zonder BTW"),
                Width = 85,
                DataPropertyName = "MONTANT",
                Increment = 0,
                DisplayFormat = Globals.PictCpta,
                DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleRight }
            });

            int column1 = _uiTableTVA.Columns.Add(new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn()
            {
                Name = "TVA",
                HeaderText = _Divers.Iif_langue(Globals.Langue, "TVA", "VAT", "BTW"),
                Width = 85,
                DataPropertyName = "TVA",
                Increment = 0,
                DisplayFormat = Globals.PictCpta,
                DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleRight }
            });

            // Called once, after all three columns have been added.
            _uiTableTVA.OnStandardColumnsCreated();
        }
        /// <summary>
        /// This handler runs whenever the form closes. The trimmed box text is sent as a parameter,
        /// so an empty box writes an empty string into NUM_TVA_LISTING on the matching rows.
        /// </summary>
        private void _frmListing_FormClosing(object sender, FormClosingEventArgs e)
        {
            // On close, the number typed in the header tab is stored on FRAIS rows whose num_tva
            // equals the country prefix. If no connection can be opened, it is not saved and no
            // message is shown.
            string sql = String.Format("UPDATE FRAIS SET NUM_TVA_LISTING = @NumTVALocal WHERE num_tva = '{0}'", _tvaIntracom);
            string sqlb = String.Format("{0}", (_uiTb_LocalTVA.Text.Trim()));

            using (var cnn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // Leaving the using block disposes the connection wrapper on both the early return
                // and the normal path.
                if (cnn.Connection == null)
                    return;

                using (SqlCommand cmd = new SqlCommand(sql, cnn.Connection))
                {
                    SqlParameter AFacturableParameter = cmd.Parameters.Add(new SqlParameter("@NumTVALocal", sqlb));
                    // The result of Api.SqlExec is not inspected, so a failed update passes
                    // silently as well.
                    Api.SqlExec(cnn, cmd);
                }
            }
        }
        /// <summary>
        /// The designer starts the table button disabled with the first tab selected. The button
        /// therefore stays off until the import tab is chosen, and turns off again when the user
        /// leaves that tab.
        /// </summary>
        private void _uiTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Import and empty act on the imported-amounts table, so they are enabled only while
            // its tab is shown.
            _uiButtonX_Table.Enabled = (_tabcrtl.SelectedTab == _uiTab_tableBelgo);
        }
        /// <summary>
        /// The click handler prints the yearly report of validated, non-deleted mFrais rows for the
        /// local number. It also serves as the pre-check for the FRZ and XML handlers. Resetting
        /// the flag first makes every early return report "do not continue".
        /// </summary>
        private void _uiButtonQ_CreerFichierDalco_Click(object sender, EventArgs e)
        {
            // Callers pass a null sender to run this as a check. In that case the "no invoice"
            // dialog is suppressed, and the flag tells them whether to go on.
            _IS_OK_TO_CONTINUE = false;

            // The pattern has no wildcard, so LIKE matches only NUM_TVA values equal to the prefix
            // followed by the digits of the local number. It is passed as a Char parameter.
            string numTva = Statics.TVAIntracom + Api.NumOnly(_local_tva);
            // Empty, null, '/' and '0' responsibility codes are mapped to 0, so they pass.
            // Appending 'e0' makes ISNUMERIC reject values that only convert as money or already
            // hold an exponent. The Replace calls collapse the tab indentation, and any run of six
            // spaces, into single spaces.
            string req = @"SELECT *
											FROM mFrais 
											WHERE RECOMMANDATION_VALIDEE IN (1,3)
											AND NUM_TVA LIKE @DynamicParam1
											AND STATUT<>'D' 
											AND DATE_VALID BETWEEN @bd AND @ed
											AND ISNUMERIC(case when RESPTVA = '' THEN 0 WHEN RESPTVA IS NULL THEN 0 
												WHEN RESPTVA = '/' THEN 0 WHEN RESPTVA='0' THEN 0 else RESPTVA end
												+'e0') = 1
												ORDER BY RED_NOM, DATE_VALID DESC".Replace("\t", " ").Replace(" " + Api.Replicate(" ", 5), " ");
            // The period is the whole selected year, from 1 January to 31 December.
            var dsc = Api.Zselect(Globals.RepDataValue, req, new MercatorSqlParam("@DynamicParam1", numTva, SqlDbType.Char), new MercatorSqlParam("@bd", new DateTime(_uiNUD_year.Value, 01, 01)), new MercatorSqlParam("@ed", new DateTime(_uiNUD_year.Value, 12, 31)));

            // When the query fails, the handler returns with the flag still false, so the FRZ and
            // XML handlers stop too.
            if (dsc == null)
                return;

            if (dsc.Tables[0].Rows.Count == 0)
            {
                if (sender != null)
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucune facture pour ce trimestre", "No invoice for this periode", "Geen factuur voor dit kwartaal"));
                // Reached only when no invoice matched. This is the only path that lets the FRZ
                // and XML handlers continue. When rows exist, the report is shown and the flag
                // stays false.
                _IS_OK_TO_CONTINUE = true;
                return;
            }

            // The report layout is LstTVA.pdf, and the dataset is prepared under that file's stem
            // before it is run or edited.
            var modpath = Globals.MainDir + "\\reporting\\XlsResources\\LstTVA.pdf";
            ReportingStatic.FillDataset(dsc, Api.JustStem(modpath));
            // The caption joins the form title, the selected year and a "quarter" word, giving for
            // example "Exempt clients VAT declaration - <year> - Quarter".
            Dictionary<string, object> dic = new Dictionary<string, object>() { { "FormCaption", Text + " - " + _uiNUD_year.Value.ToString() + " - " + _Divers.Iif_langue(Globals.Langue, "Trimestre", "Quarter", "Trimester") } };


            // Opens the layout editor and overwrites the layout file with the result. Nothing is
            // printed.
            if (_uiChk_UseNewLayoutEditor.Checked)
            {
                var newLayout = ReportingStatic.Reporting.EditLayout(Api.JustStem(modpath), Api.FileToStr(modpath), dsc, dic);
                Api.StrToFile(newLayout, modpath);
            }
            else
            {
                // The report is first previewed, then printed.
                var descrs = new List<OutputDescriptor>();
                descrs.Add(new OutputDescriptorPreview());
                descrs.Add(new OutputDescriptorPrint());
                bool success = ReportingStatic.Reporting.RunReport(_Divers.Iif_langue(Globals.Langue, "Ventilation listing-TVA", "Ventilation listing-VAT", "Ventilation listing-BTW"), modpath, dsc, descrs, dic);
            }
        }
        /// <summary>
        /// The method returns the query result for the selected year, grouped by NUM_TVA, with
        /// imported amounts merged in and low totals removed. It returns null when the query fails.
        /// Unlike the Dalco query, it keeps every status except 'D', whatever the recommendation
        /// flag.
        /// </summary>
        private DataSet CreateListingTVATable()
        {
            // Only customers whose yearly total excluding VAT is at least MAXAMOUNT come back. For
            // example, 180 plus 90 gives 270, which is kept; 249.99 is dropped.
            string req = @"SELECT NUM_TVA AS CODE_TVA, SUM(TOT_HTVA) AS MONTANT, SUM(TOT_TVA) AS TVA
											FROM mFrais
											WHERE STATUT<>'D'
											AND DATE_VALID BETWEEN @bd AND @ed
											GROUP BY NUM_TVA
											ORDER BY NUM_TVA".Replace("\t", " ").Replace(" " + Api.Replicate(" ", 5), " ");
            var dsc = Api.Zselect(Globals.RepDataValue, req, new MercatorSqlParam("@maxamount", MAXAMOUNT), new MercatorSqlParam("@bd", new DateTime(_uiNUD_year.Value, 01, 01)), new MercatorSqlParam("@ed", new DateTime(_uiNUD_year.Value, 12, 31)));
            if (dsc == null)
                return null;

            // Imported rows are added on top of the query. A code already present has its amount
            // and VAT added to the existing row. A code absent from the query is imported as a row
            // of its own.
            foreach (DataRow rw in _ds_ListingTVA.Rows)
            {
                // The match is on the exact CODE_TVA text. An imported code merges with a query
                // row only when NUM_TVA is stored in the same form that CheckVatNo left for the
                // import. A code in any other form becomes a row of its own.
                DataRow[] found = dsc.Tables[0].Select(String.Format(@"CODE_TVA = '{0}'", rw["CODE_TVA"]));
                if (found.Length == 0)
                {
                    // ImportRow copies the values into the query's table by column name. The
                    // imported-amounts table itself is left unchanged.
                    dsc.Tables[0].ImportRow(rw);
                }
                else
                {
                    found[0]["MONTANT"] = Api.ConvertToDouble(found[0]["MONTANT"]) + Api.ConvertToDouble(rw["MONTANT"]);
                    found[0]["TVA"] = Api.ConvertToDouble(found[0]["TVA"]) + Api.ConvertToDouble(rw["TVA"]);
                }
            }

            // The loop runs backwards so that RemoveAt never shifts the rows not yet visited.
            // Removing row 3 of 5, for example, leaves rows 0 to 2 at the same indexes.
            for (int i = dsc.Tables[0].Rows.Count - 1; i >= 0; i--)
            {
                // Totals are compared here without rounding, after the merge. A merged total of
                // 249.996 is therefore already removed before the declaration writer's rounded
                // check sees it.
                if (Api.ConvertToDouble(dsc.Tables[0].Rows[i]["MONTANT"]) < MAXAMOUNT)
                    dsc.Tables[0].Rows.RemoveAt(i);
            }

            return dsc;
        }
        private void _uiButtonQ_CreerFichierFRZ_Click(object sender, EventArgs e)
        {
            // The Dalco check runs first with a null sender so that its dialog stays quiet. The
            // declaration is written only when that check sets the flag.
            this._uiButtonQ_CreerFichierDalco_Click(null, null);
            if (!_IS_OK_TO_CONTINUE)
                return;

            // Reached only after the Dalco pre-check has set the flag.
            this._uiButtonH_CreerDEBFrz_Click();
        }
        /// <summary>
        /// Despite its name, this is not an event handler. The FRZ click handler calls it once the
        /// pre-check passes. It writes a numbered declaration text file, copies it to the temp
        /// folder, zips it into the mail folder and records the fidu action.
        /// </summary>
        private void _uiButtonH_CreerDEBFrz_Click()
        {
            // The header number goes into NOM_ETABLISSEMENT, so the header tab is shown and the
            // file is not written while it is empty.
            if (_uiTb_LocalTVA.Text.Trim() == "")
            {
                _tabcrtl.SelectedTab = _tabcrtlTVA;
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Veuillez entrer votre numéro d'identification", "Please enter your VAT identification number", "Please enter your VAT identification number") + ".");
                _uiTb_LocalTVA.Focus();
                return;
            }

            string _envoiMail;
            // When the RunningMode parameter is "AresDcr__", the output folder is the fixed
            // C:\Mercator\ENVOIMAI. Every other case, with or without that parameter, uses
            // ENVOIMAI under the data folder.
            if (Globals.ParamsMap.ContainsKey("RunningMode"))
				if (Globals.Params["RunningMode"] == "AresDcr__")
					_envoiMail = @"C:\Mercator\ENVOIMAI";
				else
					_envoiMail = Globals.RepDataValue + "\\ENVOIMAI";
			else
				_envoiMail = Globals.RepDataValue + "\\ENVOIMAI";

            // If the folder cannot be ensured, the method stops before any file is numbered or
            // written.
            if (!_Divers.EnsureDirectory(_envoiMail)) return;

            int nNum = 0;
            string[] refFiles = Api.GetFiles(_envoiMail, "*.zip");
            if (refFiles.Length > 0)
            {
                // The sequence is read from the last zip name returned, between "lstfrz" and
                // ".zip". If that name does not match, TryParse leaves 0. For example,
                // lstfrz0007.zip gives LSTFRZ0008.TXT, and no match gives LSTFRZ0001.TXT.
                string num = Api.StrExtract(Api.JustFName(refFiles[refFiles.Length - 1]).ToLower(), "lstfrz", ".zip");
                Int32.TryParse(num, out nNum);
            }
            string file_dst = _envoiMail + "\\" + "LSTFRZ" + (nNum + 1).ToString().PadLeft(4, '0') + ".TXT";

            // If the query fails, the method returns before anything is written, so the sequence
            // number is not used up.
            var dsc = CreateListingTVATable();
            if (dsc == null)
                return;

            // Totals add the unrounded amounts, although the filter below compares rounded ones.
            double total_HT = 0;
            double total_TVA = 0;
            int nbclients = 0;

            // First pass over the rows: it computes the header totals and the line count. It must
            // skip exactly the rows the writing loop below skips, so that NB_LIGNES_LISTING
            // matches the number of LIGNE_LISTING blocks.
            foreach (DataRow rw in dsc.Tables[0].Rows)
            {
                if (rw["CODE_TVA"].ToString() == "")
                    continue;
                // The amount is rounded to the configured decimals before the comparison. At 2
                // decimals, 249.996 rounds to 250.00 and is kept, while 249.994 is dropped.
                if (Math.Round(Api.ConvertToDouble(rw["MONTANT"]), Globals.DEC_DEV_C) < MAXAMOUNT)
                    continue;

                total_HT += Api.ConvertToDouble(rw["MONTANT"]);
                total_TVA += Api.ConvertToDouble(rw["TVA"]);
                nbclients++;
            }

            StringBuilder result = new StringBuilder();

            // The declaration is built tag by tag in a fixed order: header totals, identifiers,
            // year, then one block per customer. Explicit "\r\n" endings match the line breaks
            // that AppendLine adds.
            result.AppendLine("<DECLARATION_DEB>");
            result.AppendLine(@"<TYPE>1</TYPE>");
            // Amounts are written with two decimals through the same "0.00" format used for each
            // line.
            result.AppendFormat("<TOTAL_TVA>{0}</TOTAL_TVA>\r\n<TOTAL_HTVA>{1}</TOTAL_HTVA>\r\n<NB_LIGNES_LISTING>{2}</NB_LIGNES_LISTING>\r\n", Api.Transform(total_TVA, "0.00"), Api.Transform(total_HT, "0.00"), nbclients);
            result.AppendLine("<SENS_FACTURE>1</SENS_FACTURE>");
            // Only the digits of the local number are written here, while the typed header number
            // goes into NOM_ETABLISSEMENT.
            result.AppendLine("<NUMERO_TVA_BE>" + Api.NumOnly(_local_tva) + "</NUMERO_TVA_BE>");
            result.AppendLine("<NUMERO_TVA_FR>" + Api.TransfXml(Globals.ParamsMap["REGISTRE_DE_COMMERCE"]).ToUpper() + "</NUMERO_TVA_FR>");
            result.AppendLine("<NUMERO_TVA_EL>" + Api.TransfXml(Globals.ParamIdentifMap["VAT_FRZ"]).ToUpper() + "</NUMERO_TVA_EL>");
            result.AppendLine("<NOM_DECLARANT>" + Api.TransfXml(Globals.ParamIdentifMap["NOM"]).ToUpper() + "</NOM_DECLARANT>");
            result.AppendLine("<ADRESSE_DECLARANT>" + Api.TransfXml(Globals.ParamIdentifMap["ADRESSE"]).ToUpper() + "</ADRESSE_DECLARANT>");
            // The country prefix itself is written here, not a file name.
            result.AppendLine("<NOM_FICHIER_ORIGINE>" + _tvaIntracom + "</NOM_FICHIER_ORIGINE>");
            result.AppendLine("<NOM_ETABLISSEMENT>" + _uiTb_LocalTVA.Text.Trim() + "</NOM_ETABLISSEMENT>");
            result.AppendLine(@"<PERIODE>0</PERIODE>");

            result.AppendLine("<YEAR>" + _uiNUD_year.Value.ToString() + "</YEAR>");

            // Line numbers start at 1 and count only the rows that are written, not the rows that
            // are skipped.
            int cur = 1;

            foreach (DataRow rw in dsc.Tables[0].Rows)
            {
                if (rw["CODE_TVA"].ToString() == "")
                    continue;
                if (Math.Round(Api.ConvertToDouble(rw["MONTANT"]), Globals.DEC_DEV_C) < MAXAMOUNT)
                    continue;

                StringBuilder ligne = result.AppendFormat("<LIGNE_LISTING>{0}</LIGNE_LISTING>\r\n", cur);
                // Drops the first two characters and removes dots, spaces and dashes. For example,
                // "BE 0123.456-789" becomes "0123456789". Codes shorter than two characters would
                // throw here; empty codes are skipped above.
                result.AppendFormat("<NUMERO_TVA_CLIENT>{0}</NUMERO_TVA_CLIENT>\r\n", rw["CODE_TVA"].ToString().Substring(2).Replace(".", "").Replace(" ", "").Replace("-", ""));
                // REF carries the customer's amount excluding VAT, and TOTAL_TVA its VAT, both in
                // the same "0.00" format as the header totals.
                result.AppendFormat("<REF>{0}</REF>\r\n", Api.Transform(Convert.ToDouble(rw["MONTANT"]), "0.00"));
                result.AppendFormat("<TOTAL_TVA>{0}</TOTAL_TVA>\r\n", Api.Transform(Convert.ToDouble(rw["TVA"]), "0.00"));
                result.AppendLine("<FIN_LIGNE_LISTING></FIN_LIGNE_LISTING>");

                cur++;
            }

            // The closing tag is followed by an <EOF> line, so the file ends with that marker.
            result.AppendLine("</DECLARATION_DEB>");
            result.AppendLine("<EOF>");

            // The write is checked by the file's existence, because StrToFile gives no result.
            Api.StrToFile(result.ToString(), file_dst);
            if (!Api.FileExists(file_dst))
            {
                Dialogs.Stop(String.Format("ERREUR, Fichier {0} non créé, Veuillez contacter le Service Informatique.", file_dst));
                return;
            }

            // The flag records either a false result from Api.FileCopy or an exception during the
            // delete or copy. Both cases stop the method before the zip step.
            bool error = false;
            try
            {
                // The file is copied under a fixed name in the temp folder so that the zip entry
                // is always LSTFRZ.TXT, whatever the sequence number. A leftover copy is removed
                // first.
                if (File.Exists(Api.TmpDirectory() + "\\LSTFRZ.TXT"))
                    File.Delete(Api.TmpDirectory() + "\\LSTFRZ.TXT");
                error = !Api.FileCopy(file_dst, Api.TmpDirectory() + "\\LSTFRZ.TXT");
            }
            catch (Exception ex)
            {
                error = true;
                Dialogs.Stop(Api.TmpDirectory() + "\\LSTFRZ.TXT --- " + ex.Message);
            }

            if (error)
                return;

            // The zip name is fixed, so each run targets the same archive in the mail folder. A
            // failed zip only shortens the message below.
            bool success = MercatorZipper.Zipper.ZipFile(Api.TmpDirectory() + "\\LSTFRZ.TXT", _envoiMail + "\\ENVOIMAIL-LISTING TVA FRZ.ZIP", true);
            // Failure to remove the temporary copy is ignored; the declaration and the zip are
            // already written.
            try { File.Delete(Api.TmpDirectory() + "\\LSTFRZ.TXT"); }
            catch { }

            // When the zip succeeds, the zip file name is appended to the message after the
            // declaration path.
            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le fichier XML-EDIDEB a été crée", "The XML-EDIDEB file has been created", "Het XML-EDIDEB bestand werd aangemaakt") + " " + file_dst + (success ? "\\ENVOIMAIL-LISTING TVA FRZ.ZIP" : ""));
            _Divers.OpenWebPageOnce(false);

            // The fidu action is recorded only after the file is written.
            MultiStatic.ProcessFiduAction(this, FiduActionTypes.LISTIN_TVA);
        }
        /// <summary>
        /// Like the FRZ handler, this handler depends on the Dalco pre-check. It then renders the
        /// merged listing through a layout chosen by country prefix. The imported rows stay in
        /// their table, so they are merged again on every run.
        /// </summary>
        private void _uiButtonQ_CreerFichierXML_Click(object sender, EventArgs e)
        {
            this._uiButtonQ_CreerFichierDalco_Click(null, null);
            if (!_IS_OK_TO_CONTINUE)
                return;

            DataSet dsc = CreateListingTVATable();
            if (dsc == null)
                return;

            // The layout file is chosen per country prefix.
            var modpath = Globals.MainDir + "\\reporting\\XlsResources\\Listing TVA interne " + _tvaIntracom + ".pdf";
            ReportingStatic.FillDataset(dsc, Api.JustStem(modpath));

            // These values go to the layout as named parameters. Langue is the selected combo Id,
            // such as "10194", and NumTvaLocal is the box text untrimmed.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("Caption", Text);
            dic.Add("Year", _uiNUD_year.Value);
            dic.Add("Langue", _uiComboLangue.SelectedValue);
            dic.Add("DateValid", _uiDTP_Date.Value);
            dic.Add("NumTvaLocal", _uiTb_LocalTVA.Text);

            if (_uiChk_UseNewLayoutEditor.Checked)
            {
                var newLayout = ReportingStatic.Reporting.EditLayout(Api.JustStem(modpath), Api.FileToStr(modpath), dsc, dic);
                Api.StrToFile(newLayout, modpath);
            }
            else
            {
                var descrs = new List<OutputDescriptor>();
                descrs.Add(new OutputDescriptorPreview());
                descrs.Add(new OutputDescriptorPrint());
                bool success = ReportingStatic.Reporting.RunReport(Text, modpath, dsc, descrs, dic);

                // The fidu action is recorded only when the report is run, not after a layout
                // edit.
                MultiStatic.ProcessFiduAction(this, FiduActionTypes.LISTIN_TVA);
            }
        }
        /// <summary>
        /// Reads a table through the shared importer and folds the accepted rows into the
        /// imported-amounts table. Rows are summed per normalized code, and invalid codes are
        /// reported together after the loop. A null result from the importer ends the command
        /// without any message.
        /// </summary>
        private void _uiButtonItem4_ImportTable_Click(object sender, EventArgs e)
        {
            MercatorImporter.ImporterFormats format = default(MercatorImporter.ImporterFormats);
            var imported = _Divers.ImportTableWithMercatorImporter(ref format);
            if (imported == null)
                return;

            DataTable dt = imported.ImportedTable;
            // Values are trimmed before the column type checks and the per-row filters.
            Api.TrimDataTable(dt);
            // The import needs at least three columns: a code as text, then two numeric columns
            // for the amount and the VAT. M1 to M4 tell which check failed.
            if (dt.Columns.Count < 3)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Format de fichier non conforme", "Format of file is not valid", "Format van bestand is niet valide") + ".\nM1.");
                return;
            }

            if (dt.Columns[0].DataType != typeof(string))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Format de fichier non conforme", "Format of file is not valid", "Format van bestand is niet valide") + ".\nM2.");
                return;
            }

            if (!Api.TypeIsNumeric(dt.Columns[1].DataType))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Format de fichier non conforme", "Format of file is not valid", "Format van bestand is niet valide") + ".\nM3.");
                return;
            }

            if (!Api.TypeIsNumeric(dt.Columns[2].DataType))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Format de fichier non conforme", "Format of file is not valid", "Format van bestand is niet valide") + ".\nM4.");
                return;
            }

            StringBuilder errors = new StringBuilder();
            // Rows with an empty code, an amount below MAXAMOUNT, or VAT of zero or less are
            // skipped without any message.
            foreach (DataRow rw in dt.Rows)
            {
                // The DBNull check comes first so that ToString never runs on a missing code.
                if (rw[0] == DBNull.Value)
                    continue;
                if (rw[0].ToString() == "")
                    continue;
                // The threshold is applied per imported row, before any summing. Two lines of 150
                // for the same code are both skipped, even though they would total 300.
                if (Api.ConvertToDouble(rw[1]) < MAXAMOUNT)
                    continue;
                // A VAT of 0 or less drops the row. An amount of 300 with VAT 0, for example, is
                // ignored.
                if (Api.ConvertToDouble(rw[2]) <= 0)
                    continue;

                string tvaIntra = rw[0].ToString();
                // Codes must carry the country prefix and pass CheckVatNo. That method takes the
                // code by ref, and whatever form it leaves is the one stored and matched. Rejected
                // codes are listed together after the loop.
                if (!tvaIntra.StartsWith(Statics.TVAIntracom) || !ControlValidator.CheckVatNo(ref tvaIntra))
                {
                    errors.Append("\n" + tvaIntra);
                    continue;
                }

                // A code imported more than once is summed into one row, not added twice.
                DataRow[] found = _ds_ListingTVA.Select(String.Format(@"CODE_TVA = '{0}'", tvaIntra));
                if (found.Length == 0)
                {
                    DataRow nw = _ds_ListingTVA.NewRow();
                    nw["CODE_TVA"] = tvaIntra;
                    nw["MONTANT"] = Api.ConvertToDouble(rw[1]);
                    nw["TVA"] = Api.ConvertToDouble(rw[2]);
                    _ds_ListingTVA.Rows.Add(nw);
                }
                else
                {
                    found[0]["MONTANT"] = Convert.ToDouble(found[0]["MONTANT"]) + Api.ConvertToDouble(rw[1]);
                    found[0]["TVA"] = Convert.ToDouble(found[0]["TVA"]) + Api.ConvertToDouble(rw[2]);
                }
            }

            // Accepted rows are kept even when some codes are rejected. The message lists each
            // rejected code on its own line.
            if (errors.Length > 0)
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Les numéros suivants ne sont pas au format belge || Les numéros doivent commencer par BE", "The following VAT numbers are not of Belgian type || VAT number must begin by BE", "The following VAT numbers are not of Belgian type || Het BTW-nummer moet beginnen met BE") + errors.ToString());
        }
        /// <summary>
        /// Clears the imported amounts after confirmation. Query rows are not touched, because
        /// CreateListingTVATable fetches them again on every run.
        /// </summary>
        private void _uiButtonItem5_EmptyTable_Click(object sender, EventArgs e)
        {
            // Nothing is asked when the list is already empty.
            if (_ds_ListingTVA.Rows.Count == 0 || !Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Etes-vous certain de vouloir vider la liste? || Cette opération est irréversible", "Are you sure you want to empty the listing ? || This operation is irreversible", "Are you sure you want to empty the listing ? || This operation is irreversible")))
                return;

            // The current cell is cleared before the rows are removed, so the grid does not keep a
            // current cell on a deleted row.
            _uiTableTVA.CurrentCell = null;
            // After this, later reports and declarations use only the query totals until rows are
            // imported again.
            _ds_ListingTVA.Rows.Clear();
        }

        #endregion

        #region Static

        /// <summary>
        /// The static entry point opens the form. It returns without opening anything when
        /// _Divers.ValidateHasRows is false, when the comptoir query fails, or when the parameter
        /// number lacks the country prefix.
        /// </summary>
        public static void ShowStatic()
        {
            if (!_Divers.ValidateHasRows())
                return;

            // Loads the comptoir rows whose VAT number starts with the country prefix. When none
            // exist, the form falls back to ADRESSES.TXT for the local number.
            DataSet ds = Api.Zselect(Globals.RepDataValue, String.Format(@"select [name],num_tva,adr,cp,city,pays,adec,courrier,telephone,fax, TRANSPORTEUR, '{0}' AS tc from comptoir where num_tva like '{0}%'", Statics.TVAIntracom));
            // A failed query returns null, and no form is created. An empty result still opens the
            // form.
            if (ds == null)
                return;

            string local_tva = MercatorController.xFunctions.xNumTva(Statics.TVAIntracom);
            // The local number from the parameters must start with the country prefix. Otherwise
            // the form is not opened.
            if (!local_tva.StartsWith(Statics.TVAIntracom))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur fichier Paramètre! Numéro TVA incorrect", "Parameter file error! Incorrect VAT number", "Fout in parameterbestand! Verkeerd BTW-nummer") + " - " + local_tva + ".");
                return;
            }

            // The form is shown without blocking and owned by the main screen window. This method
            // returns right away and does not wait for the form to close.
            AccoutingListingForm _fm = new AccoutingListingForm(ds, local_tva);
            _fm.Show(Globals.ScreenWindow);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Builds the controls and wires the Load, FormClosing, tab change, button and menu events.
        /// The Dutch captions set here are replaced by the constructor. The year input accepts 2000
        /// to 2999, and the Load handler's previous-year default falls inside that range.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AccoutingListingForm));
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            _tabcrtl = new TabControlClassic();
            _tabcrtlTVA = new System.Windows.Forms.TabPage();
            _uiDTP_Date = new BindableDateTimeBox();
            _uiTb_LocalTVA = new BindableTextBoxMail();
            _uiComboLangue = new BindableComboBox();
            _uiLabel_LocalTVA = new TorlevikLabelX();
            _uiLabel_Langue = new TorlevikLabelX();
            _uiLabel_Date = new TorlevikLabelX();
            _uiNUD_year = new BlankZeroIntegerInput();
            _uiLabel_Year = new TorlevikLabelX();
            _uiTab_tableBelgo = new System.Windows.Forms.TabPage();
            _uiTableTVA = new RennoRio.GridPro.DataGridViewXPro(components);
            _uiTab_tableFRZ = new System.Windows.Forms.TabPage();
            _uiChk_UseNewLayoutEditor = new System.Windows.Forms.CheckBox();
            _uiButtonQ_CreerFichierFRZ = new ButtonX();
            _uiButtonQ_CreerFichierXML = new ButtonX();
            _uiButtonQ_CreerFichierDalco = new ButtonX();
            _uiPanelBottom = new RennoRio.BoutonsPro.BleuPro();
            _uiButtonX_Table = new RennoRio.BoutonsPro.ButtonXPro();
            _uiButtonItem4_ImportTable = new RennoRio.BoutonsPro.ButtonItemPro();
            _uiButtonItem5_EmptyTable = new RennoRio.BoutonsPro.ButtonItemPro();
            _tabcrtl.SuspendLayout();
            _tabcrtlTVA.SuspendLayout();
            ((ISupportInitialize)_uiDTP_Date).BeginInit();
            ((ISupportInitialize)_uiNUD_year).BeginInit();
            _uiTab_tableBelgo.SuspendLayout();
            ((ISupportInitialize)_uiTableTVA).BeginInit();
            _uiTab_tableFRZ.SuspendLayout();
            _uiPanelBottom.SuspendLayout();
            SuspendLayout();
            // 
            // _tabcrtl
            // 
            _tabcrtl.Controls.Add(_tabcrtlTVA);
            _tabcrtl.Controls.Add(_uiTab_tableBelgo);
            _tabcrtl.Controls.Add(_uiTab_tableFRZ);
            _tabcrtl.Dock = DockStyle.Fill;
            _tabcrtl.Location = new Point(0, 0);
            _tabcrtl.Name = "_tabcrtl";
            _tabcrtl.SelectedIndex = 0;
            _tabcrtl.Size = new Size(604, 334);
            _tabcrtl.TabIndex = 0;
            _tabcrtl.SelectedIndexChanged += new EventHandler(_uiTabControl_SelectedIndexChanged);
            // 
            // _tabcrtlTVA
            // 
            _tabcrtlTVA.Controls.Add(_uiDTP_Date);
            _tabcrtlTVA.Controls.Add(_uiTb_LocalTVA);
            _tabcrtlTVA.Controls.Add(_uiComboLangue);
            _tabcrtlTVA.Controls.Add(_uiLabel_LocalTVA);
            _tabcrtlTVA.Controls.Add(_uiLabel_Langue);
            _tabcrtlTVA.Controls.Add(_uiLabel_Date);
            _tabcrtlTVA.Controls.Add(_uiNUD_year);
            _tabcrtlTVA.Controls.Add(_uiLabel_Year);
            _tabcrtlTVA.Location = new Point(4, 22);
            _tabcrtlTVA.Name = "_tabcrtlTVA";
            _tabcrtlTVA.Padding = new Padding(3);
            _tabcrtlTVA.Size = new Size(596, 308);
            _tabcrtlTVA.TabIndex = 0;
            _tabcrtlTVA.Text = "Toevoegen van &header";
            _tabcrtlTVA.UseVisualStyleBackColor = true;
            // 
            // _uiDTP_Date
            // 
            _uiDTP_Date.AutoAdvance = true;
            _uiDTP_Date.BackgroundStyle.Class = "DateTimeInputBackground";
            _uiDTP_Date.BackgroundStyle.CornerType = eCornerType.Square;
            _uiDTP_Date.ButtonDropDown.Shortcut = eShortcut.AltDown;
            _uiDTP_Date.ButtonDropDown.Visible = true;
            _uiDTP_Date.IsPopupCalendarOpen = false;
            _uiDTP_Date.Location = new Point(101, 48);
            _uiDTP_Date.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            _uiDTP_Date.MonthCalendar.BackgroundStyle.Class = "";
            _uiDTP_Date.MonthCalendar.BackgroundStyle.CornerType = eCornerType.Square;
            _uiDTP_Date.MonthCalendar.ClearButtonVisible = true;
            _uiDTP_Date.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = eColorSchemePart.BarBackground2;
            _uiDTP_Date.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            _uiDTP_Date.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = eColorSchemePart.BarBackground;
            _uiDTP_Date.MonthCalendar.CommandsBackgroundStyle.BorderTop = eStyleBorderType.Solid;
            _uiDTP_Date.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = eColorSchemePart.BarDockedBorder;
            _uiDTP_Date.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            _uiDTP_Date.MonthCalendar.CommandsBackgroundStyle.Class = "";
            _uiDTP_Date.MonthCalendar.CommandsBackgroundStyle.CornerType = eCornerType.Square;
            _uiDTP_Date.MonthCalendar.DisplayMonth = new DateTime(2012, 3, 1, 0, 0, 0, 0);
            _uiDTP_Date.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
            _uiDTP_Date.MonthCalendar.MarkedDates = new DateTime[0];
            _uiDTP_Date.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            _uiDTP_Date.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            _uiDTP_Date.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            _uiDTP_Date.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = eColorSchemePart.PanelBackground;
            _uiDTP_Date.MonthCalendar.NavigationBackgroundStyle.Class = "";
            _uiDTP_Date.MonthCalendar.NavigationBackgroundStyle.CornerType = eCornerType.Square;
            _uiDTP_Date.MonthCalendar.TodayButtonVisible = true;
            _uiDTP_Date.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
            _uiDTP_Date.Name = "_uiDTP_Date";
            _uiDTP_Date.Size = new Size(86, 20);
            _uiDTP_Date.Style = eDotNetBarStyle.StyleManagerControlled;
            _uiDTP_Date.TabIndex = 3;
            // 
            // _uiTb_LocalTVA
            // 
            _uiTb_LocalTVA.Border.Class = "TextBoxBorder";
            _uiTb_LocalTVA.Border.CornerType = eCornerType.Square;
            _uiTb_LocalTVA.ButtonCustom.Image = (Image)resources.GetObject("_uiTb_LocalTVA.ButtonCustom.Image");
            _uiTb_LocalTVA.ButtonCustom.Shortcut = eShortcut.CtrlEnter;
            _uiTb_LocalTVA.ButtonCustom.Visible = true;
            _uiTb_LocalTVA.Location = new Point(101, 107);
            _uiTb_LocalTVA.Name = "_uiTb_LocalTVA";
            _uiTb_LocalTVA.NameForMailControl = null;
            _uiTb_LocalTVA.Size = new Size(243, 20);
            _uiTb_LocalTVA.TabIndex = 7;
            // 
            // _uiComboLangue
            // 
            _uiComboLangue.DisplayMember = "Text";
            _uiComboLangue.DrawMode = DrawMode.OwnerDrawFixed;
            _uiComboLangue.FormattingEnabled = true;
            _uiComboLangue.ItemHeight = 14;
            _uiComboLangue.Location = new Point(101, 77);
            _uiComboLangue.Name = "_uiComboLangue";
            _uiComboLangue.Size = new Size(38, 20);
            _uiComboLangue.Style = eDotNetBarStyle.StyleManagerControlled;
            _uiComboLangue.TabIndex = 5;
            // 
            // _uiLabel_LocalTVA
            // 
            _uiLabel_LocalTVA.BackgroundStyle.Class = "";
            _uiLabel_LocalTVA.BackgroundStyle.CornerType = eCornerType.Square;
            _uiLabel_LocalTVA.Location = new Point(-47, 106);
            _uiLabel_LocalTVA.Name = "_uiLabel_LocalTVA";
            _uiLabel_LocalTVA.Size = new Size(141, 23);
            _uiLabel_LocalTVA.TabIndex = 6;
            _uiLabel_LocalTVA.Text = "N° TVA / ID";
            _uiLabel_LocalTVA.Text0 = "";
            _uiLabel_LocalTVA.TextAlignment = StringAlignment.Far;
            _uiLabel_LocalTVA.TextE = "N° TVA / ID";
            _uiLabel_LocalTVA.TextN = "N° TVA / ID";
            // 
            // _uiLabel_Langue
            // 
            _uiLabel_Langue.BackgroundStyle.Class = "";
            _uiLabel_Langue.BackgroundStyle.CornerType = eCornerType.Square;
            _uiLabel_Langue.Location = new Point(-47, 74);
            _uiLabel_Langue.Name = "_uiLabel_Langue";
            _uiLabel_Langue.Size = new Size(141, 23);
            _uiLabel_Langue.TabIndex = 4;
            _uiLabel_Langue.Text = "Langue";
            _uiLabel_Langue.Text0 = "";
            _uiLabel_Langue.TextAlignment = StringAlignment.Far;
            _uiLabel_Langue.TextE = "Language";
            _uiLabel_Langue.TextN = "Taal";
            // 
            // _uiLabel_Date
            // 
            _uiLabel_Date.BackgroundStyle.Class = "";
            _uiLabel_Date.BackgroundStyle.CornerType = eCornerType.Square;
            _uiLabel_Date.Location = new Point(-47, 45);
            _uiLabel_Date.Name = "_uiLabel_Date";
            _uiLabel_Date.Size = new Size(141, 23);
            _uiLabel_Date.TabIndex = 2;
            _uiLabel_Date.Text = "Date";
            _uiLabel_Date.Text0 = "";
            _uiLabel_Date.TextAlignment = StringAlignment.Far;
            _uiLabel_Date.TextE = "Date";
            _uiLabel_Date.TextN = "Datum";
            // 
            // _uiNUD_year
            // 
            _uiNUD_year.BackgroundStyle.Class = "DateTimeInputBackground";
            _uiNUD_year.BackgroundStyle.CornerType = eCornerType.Square;
            _uiNUD_year.ButtonFreeText.Shortcut = eShortcut.F2;
            _uiNUD_year.Increment = 0;
            _uiNUD_year.Location = new Point(101, 17);
            _uiNUD_year.MaxValue = 2999;
            _uiNUD_year.MinValue = 2000;
            _uiNUD_year.Name = "_uiNUD_year";
            _uiNUD_year.ShowUpDown = true;
            _uiNUD_year.Size = new Size(58, 20);
            _uiNUD_year.TabIndex = 1;
            _uiNUD_year.Value = 2000;
            // 
            // _uiLabel_Year
            // 
            _uiLabel_Year.BackgroundStyle.Class = "";
            _uiLabel_Year.BackgroundStyle.CornerType = eCornerType.Square;
            _uiLabel_Year.Location = new Point(-47, 16);
            _uiLabel_Year.Name = "_uiLabel_Year";
            _uiLabel_Year.Size = new Size(141, 23);
            _uiLabel_Year.TabIndex = 0;
            _uiLabel_Year.Text = "Année";
            _uiLabel_Year.Text0 = "";
            _uiLabel_Year.TextAlignment = StringAlignment.Far;
            _uiLabel_Year.TextE = "Year";
            _uiLabel_Year.TextN = "Jaar";
            // 
            // _uiTab_tableBelgo
            // 
            _uiTab_tableBelgo.Controls.Add(_uiTableTVA);
            _uiTab_tableBelgo.Location = new Point(4, 22);
            _uiTab_tableBelgo.Name = "_uiTab_tableBelgo";
            _uiTab_tableBelgo.Padding = new Padding(3);
            _uiTab_tableBelgo.Size = new Size(596, 308);
            _uiTab_tableBelgo.TabIndex = 2;
            _uiTab_tableBelgo.Text = "Import";
            _uiTab_tableBelgo.UseVisualStyleBackColor = true;
            // 
            // _uiTableTVA
            // 
            _uiTableTVA.AllowUserToAddRows = false;
            _uiTableTVA.AllowUserToDeleteRows = false;
            _uiTableTVA.AllowUserToOrderColumns = true;
            _uiTableTVA.AutoEnterPressedIgnoredColumns = null;
            _uiTableTVA.BackgroundColor = Color.White;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            _uiTableTVA.ColumnHeadersDefaultCellStyle = headerStyle;
            _uiTableTVA.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _uiTableTVA.ColumnWhereEnterSimulatesClick = null;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            _uiTableTVA.DefaultCellStyle = cellStyle;
            _uiTableTVA.Dock = DockStyle.Fill;
            _uiTableTVA.GridColor = Color.FromArgb(208, 215, 229);
            _uiTableTVA.Location = new Point(3, 3);
            _uiTableTVA.MultiSelect = false;
            _uiTableTVA.Name = "_uiTableTVA";
            _uiTableTVA.PrefUserName = null;
            _uiTableTVA.ReadOnly = true;
            _uiTableTVA.Size = new Size(590, 302);
            _uiTableTVA.TabIndex = 0;
            // 
            // _uiTab_tableFRZ
            // 
            _uiTab_tableFRZ.Controls.Add(_uiChk_UseNewLayoutEditor);
            _uiTab_tableFRZ.Controls.Add(_uiButtonQ_CreerFichierFRZ);
            _uiTab_tableFRZ.Controls.Add(_uiButtonQ_CreerFichierXML);
            _uiTab_tableFRZ.Controls.Add(_uiButtonQ_CreerFichierDalco);
            _uiTab_tableFRZ.Location = new Point(4, 22);
            _uiTab_tableFRZ.Name = "_uiTab_tableFRZ";
            _uiTab_tableFRZ.Padding = new Padding(3);
            _uiTab_tableFRZ.Size = new Size(596, 308);
            _uiTab_tableFRZ.TabIndex = 1;
            _uiTab_tableFRZ.Text = "Ventilation listing-BTW-&France";
            _uiTab_tableFRZ.UseVisualStyleBackColor = true;
            // 
            // _uiChk_UseNewLayoutEditor
            // 
            _uiChk_UseNewLayoutEditor.AutoSize = true;
            _uiChk_UseNewLayoutEditor.Location = new Point(8, 6);
            _uiChk_UseNewLayoutEditor.Name = "_uiChk_UseNewLayoutEditor";
            _uiChk_UseNewLayoutEditor.Size = new Size(94, 17);
            _uiChk_UseNewLayoutEditor.TabIndex = 10;
            _uiChk_UseNewLayoutEditor.Text = "Layout editor";
            _uiChk_UseNewLayoutEditor.UseVisualStyleBackColor = true;
            _uiChk_UseNewLayoutEditor.Visible = false;
            // 
            // _uiButtonQ_CreerFichierFRZ
            // 
            _uiButtonQ_CreerFichierFRZ.AccessibleRole = AccessibleRole.PushButton;
            _uiButtonQ_CreerFichierFRZ.Anchor = AnchorStyles.Top;
            _uiButtonQ_CreerFichierFRZ.ColorTable = eButtonColor.OrangeWithBackground;
            _uiButtonQ_CreerFichierFRZ.Location = new Point(113, 162);
            _uiButtonQ_CreerFichierFRZ.Name = "_uiButtonQ_CreerFichierFRZ";
            _uiButtonQ_CreerFichierFRZ.Size = new Size(362, 40);
            _uiButtonQ_CreerFichierFRZ.Style = eDotNetBarStyle.StyleManagerControlled;
            _uiButtonQ_CreerFichierFRZ.TabIndex = 9;
            _uiButtonQ_CreerFichierFRZ.Text = "Creeren van de &elektronische bestand (DEB)";
            _uiButtonQ_CreerFichierFRZ.Click += new EventHandler(_uiButtonQ_CreerFichierFRZ_Click);
            // 
            // _uiButtonQ_CreerFichierXML
            // 
            _uiButtonQ_CreerFichierXML.AccessibleRole = AccessibleRole.PushButton;
            _uiButtonQ_CreerFichierXML.Anchor = AnchorStyles.Top;
            _uiButtonQ_CreerFichierXML.ColorTable = eButtonColor.OrangeWithBackground;
            _uiButtonQ_CreerFichierXML.Location = new Point(113, 104);
            _uiButtonQ_CreerFichierXML.Name = "_uiButtonQ_CreerFichierXML";
            _uiButtonQ_CreerFichierXML.Size = new Size(362, 40);
            _uiButtonQ_CreerFichierXML.Style = eDotNetBarStyle.StyleManagerControlled;
            _uiButtonQ_CreerFichierXML.TabIndex = 8;
            _uiButtonQ_CreerFichierXML.Text = "Creeren van de XML-&Belgo file";
            _uiButtonQ_CreerFichierXML.Click += new EventHandler(_uiButtonQ_CreerFichierXML_Click);
            // 
            // _uiButtonQ_CreerFichierDalco
            // 
            _uiButtonQ_CreerFichierDalco.AccessibleRole = AccessibleRole.PushButton;
            _uiButtonQ_CreerFichierDalco.Anchor = AnchorStyles.Top;
            _uiButtonQ_CreerFichierDalco.ColorTable = eButtonColor.OrangeWithBackground;
            _uiButtonQ_CreerFichierDalco.Location = new Point(113, 48);
            _uiButtonQ_CreerFichierDalco.Name = "_uiButtonQ_CreerFichierDalco";
            _uiButtonQ_CreerFichierDalco.Size = new Size(362, 40);
            _uiButtonQ_CreerFichierDalco.Style = eDotNetBarStyle.StyleManagerControlled;
            _uiButtonQ_CreerFichierDalco.TabIndex = 7;
            _uiButtonQ_CreerFichierDalco.Text = "Creeren van de ASCII-&DALCO file";
            _uiButtonQ_CreerFichierDalco.Click += new EventHandler(_uiButtonQ_CreerFichierDalco_Click);
            // 
            // _uiPanelBottom
            // 
            _uiPanelBottom.Controls.Add(_uiButtonX_Table);
            _uiPanelBottom.Dock = DockStyle.Bottom;
            _uiPanelBottom.Location = new Point(0, 334);
            _uiPanelBottom.Name = "_uiPanelBottom";
            _uiPanelBottom.PrefUserName = null;
            _uiPanelBottom.Size = new Size(604, 58);
            _uiPanelBottom.TabIndex = 1;
            // 
            // _uiButtonX_Table
            // 
            _uiButtonX_Table.AccessibleRole = AccessibleRole.PushButton;
            _uiButtonX_Table.Enabled = false;
            _uiButtonX_Table.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _uiButtonX_Table.Image = Resources2.import32;
            _uiButtonX_Table.Location = new Point(12, 5);
            _uiButtonX_Table.Name = "_uiButtonX_Table";
            _uiButtonX_Table.Size = new Size(120, 48);
            _uiButtonX_Table.SubItems.AddRange(new BaseItem[] { _uiButtonItem4_ImportTable, _uiButtonItem5_EmptyTable });
            _uiButtonX_Table.SubItemsExpandWidth = 16;
            _uiButtonX_Table.TabIndex = 0;
            _uiButtonX_Table.Text = "Importer";
            _uiButtonX_Table.TextE = "Import";
            _uiButtonX_Table.TextN = "Importeren";
            // 
            // _uiButtonItem4_ImportTable
            // 
            _uiButtonItem4_ImportTable.GlobalItem = false;
            _uiButtonItem4_ImportTable.Image = Resources2.import16;
            _uiButtonItem4_ImportTable.Image32 = Resources2.import32;
            _uiButtonItem4_ImportTable.Name = "_uiButtonItem4_ImportTable";
            _uiButtonItem4_ImportTable.Text = "Importer";
            _uiButtonItem4_ImportTable.TextE = "Import";
            _uiButtonItem4_ImportTable.TextN = "Importeren";
            _uiButtonItem4_ImportTable.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(_uiButtonItem4_ImportTable_Click);
            // 
            // _uiButtonItem5_EmptyTable
            // 
            _uiButtonItem5_EmptyTable.GlobalItem = false;
            _uiButtonItem5_EmptyTable.Image = Resources2.wdel16;
            _uiButtonItem5_EmptyTable.Image32 = Resources2.wdel32;
            _uiButtonItem5_EmptyTable.Name = "_uiButtonItem5_EmptyTable";
            _uiButtonItem5_EmptyTable.Text = "Vider la liste";
            _uiButtonItem5_EmptyTable.TextE = "Empty the list";
            _uiButtonItem5_EmptyTable.TextN = "Lijst leegmaken";
            _uiButtonItem5_EmptyTable.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(_uiButtonItem5_EmptyTable_Click);
            // 
            // AccoutingListingForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(604, 392);
            Controls.Add(_tabcrtl);
            Controls.Add(_uiPanelBottom);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "AccoutingListingForm";
            Text = "Aanvraag klanten BTW";
            FormClosing += new FormClosingEventHandler(_frmListing_FormClosing);
            Load += new EventHandler(_uiDTP_Year_SelectionChanged);
            _tabcrtl.ResumeLayout(false);
            _tabcrtlTVA.ResumeLayout(false);
            ((ISupportInitialize)_uiDTP_Date).EndInit();
            ((ISupportInitialize)_uiNUD_year).EndInit();
            _uiTab_tableBelgo.ResumeLayout(false);
            ((ISupportInitialize)_uiTableTVA).EndInit();
            _uiTab_tableFRZ.ResumeLayout(false);
            _uiTab_tableFRZ.PerformLayout();
            _uiPanelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}

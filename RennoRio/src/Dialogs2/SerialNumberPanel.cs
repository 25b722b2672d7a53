/*
 * Hosts the serial-number entry area of a serial dialog and turns what the user enters into a
 * result for that dialog. Initialize must run first: it reads the required serial length, creates
 * the importedSerials table behind the grid, and assigns barcode terminals to buttons. The user
 * either types one serial in serialTextBox, or fills the grid by typing, importing a file,
 * generating a range or reading a barcode terminal. Each of those grid sources ends in
 * manualEntryButton_Click, which sets manualMode. BuildResult reads from whichever source
 * manualMode selects, then checks length, duplicates and existing use before returning.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Dialogs2
{
    /// <summary>
    /// Kept out of the designer toolbox; the control only works after its owner calls Initialize
    /// with the dialog's data.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    internal class SerialNumberPanel : System.Windows.Forms.UserControl
    {


        #region Private
        RennoRio.Forms.Gescom.GescomDialogs.GescomAskSerial parentDialog;//parent
        /// <summary>
        /// Serials already known to the caller; BuildResult filters it on a num_serie column, and
        /// any match is treated as a conflict.
        /// </summary>
        System.Data.DataTable existingSerials;
        /// <summary>
        /// Single string column "serial" bound to serialGrid; import, generator and barcode
        /// handlers append to it, and BuildResult reads it only in manual mode.
        /// </summary>
        System.Data.DataTable importedSerials;
        string supplierCode;
        /// <summary>
        /// False means BuildResult reads serialTextBox; nothing in this class sets it back once the
        /// grid has been shown.
        /// </summary>
        bool manualMode = false;
        /// <summary>
        /// -1 means no length rule; only a positive value from serial_length is enforced.
        /// </summary>
        int serialLength = -1;
        #endregion Private



        #region Construction

        /// <summary>
        /// Only builds the designer controls; Initialize must follow before any button or
        /// BuildResult is used.
        /// </summary>
        public SerialNumberPanel()
        {
            InitializeComponent();
        }


        internal void Initialize(RennoRio.Forms.Gescom.GescomDialogs.GescomAskSerial parent, System.Data.DataTable serialInfo, System.Data.DataTable existing, string supplier, bool editable)
        {

            parentDialog = parent;
            existingSerials = existing;
            supplierCode = supplier;

            // With no rows in serialInfo, serialLength stays -1 and no length check is made
            // anywhere.
            if (serialInfo.Rows.Count > 0)
            {
                serialLength = System.Convert.ToInt32(serialInfo.Rows[0]["serial_length"]);
            }


            // Copies the dialog's background so the panel and its inner containers match the host.
            this.BackColor = parent.BackColor;
            choicePanel.BackColor = parent.BackColor;
            generatorGroupBox.BackColor = parent.BackColor;


            // Iif_langue picks one of the three texts according to Globals.Langue.
            importFileButton.Tooltip = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Importer les numéros de série depuis un fichier", "Import serial numbers from file (xls or txt)", "Importar los números de serie de un archivo");
            manualEntryButton.Tooltip = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Passer en mode \"clavier et souris\" afin de saisir manuellement les numéros de série", "Toggle \"keyboard and mouse entry\" to enter the serial numbers manually", "Cambiar a un modo de \"teclado y ratón\" para escribir los números de serie manualmente");
            generateButton.Tooltip = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Générer une plage de numéro de série", "Generate a range of serial numbers", "Generar una gama de números de serie");
            generatorGroupBox.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Générateur de numéro de série", "Serial number generator", "Generador de números de serie");

            // Created here, not in the constructor, so every handler that adds rows depends on
            // Initialize having run.
            importedSerials = new System.Data.DataTable("impSerials");
            System.Data.DataColumn dc = importedSerials.Columns.Add("serial", typeof(string));

            serialGrid.AllowRupture = false;
            serialGrid.AllowFilter = false;
            // Without automatic columns only the uppercase column added below appears in the grid.
            serialGrid.AutoGenerateColumns = false;
            // Overrides the designer's false so the user can type new serials in the blank last
            // row.
            serialGrid.AllowUserToAddRows = true;
            serialGrid.DataSource = importedSerials;
      
   
            serialGrid.RemoveDbNullBeforeValidated = true;
            serialGrid.ColumnsSortable = false;

            serialGrid.IgnoreAutoDim = true;
            serialGrid.DelKeyClearCell = true;

            serialGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
          
      

            // Bound to the table's "serial" column; its width follows the panel width minus 100,
            // the same rule SerialNumberPanel_Resize applies.
            RennoRio.GridPro.DataGridViewUpperCaseTextBoxColumn serialColumn = new RennoRio.GridPro.DataGridViewUpperCaseTextBoxColumn();
            serialColumn.Name = "serial";
            serialColumn.Width = this.Width - 100;
            serialColumn.DataPropertyName = "serial";

            serialGrid.Columns.Add(serialColumn);


            
            // Disables every way of filling the grid; serialTextBox and the grid itself are left
            // enabled.
            if (!editable)
            {
                importFileButton.Enabled = false;
                manualEntryButton.Enabled = false;
                barcodeButton1.Enabled = false;
                barcodeButton2.Enabled = false;
                barcodeButton3.Enabled = false;
                generateButton.Enabled = false;
                generatorGroupBox.Enabled = false;

            }

            // Stops typing past the required length; a shorter serial is still rejected in
            // BuildResult.
            if (serialLength > 0)
            {
                serialTextBox.MaxLength = serialLength;
            }




            // Each terminal is stored in a button's Tag, which barcodeButton_Click reads back;
            // unused buttons are hidden and generateButton is moved 45 px left per hidden button,
            // the spacing between buttons.
            List<RennoRio.BarcodeTerm.BarcodeTerm> barList = RennoRio.Globals.BarcodeTerms;

            if (barList.Count == 3)
            {
                barcodeButton1.Tooltip = string.Format(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importar los números de serie desde la pistola código de barras y cancelar el último código de barras ({0})"), barList[0].Text);
                barcodeButton1.Tag = barList[0];

                barcodeButton2.Tooltip = string.Format(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importar los números de serie desde la pistola código de barras y cancelar el último código de barras ({0})"), barList[1].Text);
                barcodeButton2.Tag = barList[1];


                barcodeButton3.Tooltip = string.Format(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importar los números de serie desde la pistola código de barras y cancelar el último código de barras ({0})"), barList[2].Text);
                barcodeButton3.Tag = barList[2];

                // These returns end Initialize, so any code added after the barcode blocks runs
                // only when the terminal count is neither 1, 2 nor 3.
                return;
            }


            if (barList.Count == 2)
            {
                barcodeButton1.Tooltip = string.Format(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importar los números de serie desde la pistola código de barras y cancelar el último código de barras ({0})"), barList[0].Text);
                barcodeButton1.Tag = barList[0];

                barcodeButton2.Tooltip = string.Format(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importar los números de serie desde la pistola código de barras y cancelar el último código de barras ({0})"), barList[1].Text);
                barcodeButton2.Tag = barList[1];

                barcodeButton3.Visible = false;

                // One hidden button: generateButton moves from x 240 to 195, the slot
                // barcodeButton3 held.
                generateButton.Left -= 45;
                return;
            }

            if (barList.Count == 1)
            {
                barcodeButton1.Tooltip = string.Format(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importer les numéros de série depuis la pistolet code-barres et annuler le dernier code-barres affecté ({0})", "Importar los números de serie desde la pistola código de barras y cancelar el último código de barras ({0})"), barList[0].Text);
                barcodeButton1.Tag = barList[0];

                barcodeButton2.Visible = false;
                barcodeButton3.Visible = false;

                // Two hidden buttons: generateButton moves from 240 to 150.
                generateButton.Left -= 90;
                return;
            }

            // No terminal: barcodeButton1 stays visible but disabled, the other two are hidden and
            // generateButton moves to 150.
            if (barList.Count == 0)
            {
                barcodeButton3.Visible = false;
                barcodeButton2.Visible = false;
                barcodeButton1.Enabled = false;
                generateButton.Left -= 90;
            }
        }



        /// <summary>
        /// Lets the owning dialog put the cursor in the single-serial box.
        /// </summary>
        internal void FocusSerialInput()
        {
            serialTextBox.Focus();
        }

        #endregion Construction



        #region Close


        /// <summary>
        /// Quand la fenêtre se ferme
        /// </summary>
        internal RennoRio.Forms.Gescom.GescomDialogs.GescomAskSerial.RetGescomAskSerial BuildResult()
        {



            // Returns null when nothing was entered, a result with Cancelled set after showing a
            // message when a check fails, and otherwise a result holding the serials. The trim is
            // written back so the box shows the cleaned value; an empty box in single mode means
            // nothing entered.
            serialTextBox.Text = serialTextBox.Text.Trim();
            if (!manualMode)
            {
                if (serialTextBox.Text == "")
                    return null;
            }


            RennoRio.Forms.Gescom.GescomDialogs.GescomAskSerial.RetGescomAskSerial ret = new RennoRio.Forms.Gescom.GescomDialogs.GescomAskSerial.RetGescomAskSerial();

            ret.SerialDescriptors = new List<RennoRio.Engine.Gescom.Tools.SerialDescriptor>();

            if (!manualMode)
            {
                if (serialLength > 0)
                {
                    // Example: with serialLength 10, "AB123" has length 5, so the message is shown
                    // and Cancelled is returned.
                    if (serialTextBox.Text.Length != serialLength)
                    {
                        RennoRio.Dialogs.Stop(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Le(s) numéro(s) de série suivant(s) ne respecte(nt) pas le format : ", "The following serial number(s) does not respect the format: ", "Los siguientes números de serie (s) no cumple con el formato: ") + serialTextBox.Text);
                        ret.Cancelled = true;
                        return ret;
                    }
                }

                ret.SerialDescriptors.Add(new RennoRio.Engine.Gescom.Tools.SerialDescriptor(serialTextBox.Text, false));//à false mais impossible à savoir avec cette methode
            }
            else
            {

                //On ajoute les numéros de série non vides dans la liste

                StringBuilder sb = new StringBuilder();

                // Skips DBNull and blank rows, writes each remaining serial back trimmed and
                // uppercased so the grid shows the normalized text, and records serials whose
                // length breaks the rule in sb.
                foreach (System.Data.DataRow dr in importedSerials.Rows)
                {
                    if (dr["serial"] != System.DBNull.Value)
                    {
                        if (dr["serial"].ToString().Trim() != "")
                        {
                            dr["serial"] = dr["serial"].ToString().Trim().ToUpper();

                            if (serialLength > 0)
                            {
                                if (dr["serial"].ToString().Length != serialLength)
                                {
                                    sb.Append("\r\n" + dr["serial"].ToString());
                                }
                            }

                            ret.SerialDescriptors.Add(new RennoRio.Engine.Gescom.Tools.SerialDescriptor( dr["serial"].ToString().Trim(), false));//a false mais impossible de savoir avec cette methode
                        }
                    }



                    if (sb.Length > 0)
                    {
                        RennoRio.Dialogs.Stop(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Le(s) numéro(s) de série suivant(s) ne respecte(nt) pas le format : ", "The following serial number(s) does not respect the format: ", "Los siguientes números de serie (s) no cumple con el formato: ") + sb.ToString());
                        ret.Cancelled = true;
                        return ret;
                    }

                }

                // A grid with only empty rows gives null, as an empty text box does.
                if (ret.SerialDescriptors.Count == 0) //Aucun code trouvé
                    return null;

            }

            //Vérification de existence des codes-barres
            //Cas: doublons et ceux en mouvement
            //On sort des autres cas
            StringBuilder ssq = new StringBuilder();
            // Offending serials go into ls from three sources: repeats inside the list, matches in
            // existingSerials, and rows this query returns from other suppliers' purchases.
            ssq.AppendLine("select num_serie, nom_client");
            ssq.AppendLine("from com_achat, prd_article, gt_tier where num_serie IN (");


            List<string> ls = new List<string>();
            
            foreach (RennoRio.Engine.Gescom.Tools.SerialDescriptor d in ret.SerialDescriptors)
            {
                bool doublon = false;

                //Controle doublon dans le dataTable d'import
                foreach (RennoRio.Engine.Gescom.Tools.SerialDescriptor d2 in ret.SerialDescriptors)
                {
                    if (d != d2)
                        if (d.NumSerie == d2.NumSerie)
                        {
                            doublon = true;
                            break;
                        }
                }

                // A repeated serial makes each of its copies find the other; the Contains test
                // keeps it once in ls.
                if (doublon)
                {
                    if (!ls.Contains(d.NumSerie))
                        ls.Add(d.NumSerie);
                }

                // The serial passes through UnquoteSql before being placed in the filter
                // expression and in the SQL IN list below.
                System.Data.DataRow[] drs = existingSerials.Select(string.Format("num_serie='{0}'", MercatorApi.Api.UnquoteSql(d.NumSerie)));
                if (drs.Length > 0)
                {
                    if (!ls.Contains(d.NumSerie))
                        ls.Add(d.NumSerie);
                }
                // Each value is written with a trailing comma.
                ssq.AppendFormat("'{0}',", MercatorApi.Api.UnquoteSql(d.NumSerie));
            }

            // The final '' closes the list after the last comma: serials A1 and B2 give IN
            // ('A1','B2','').
            ssq.Append("'') and com_achat.supplier = gt_tier.code_tier and com_achat.supplier <> @fpc and code_article = ref_article");
            // The supplier code goes in as a Char parameter; a null DataSet makes BuildResult
            // return Cancelled without a message of its own.
            System.Data.DataSet dsx = MercatorApi.Api.Zselect(RennoRio.Globals.RepDataValue, ssq.ToString(), new MercatorApi.MercatorSqlParam("fpc", supplierCode, System.Data.SqlDbType.Char));
            if (dsx == null)
            {
                ret.Cancelled = true;
                return ret;
            }

            List<string> sss = new List<string>();
            // Returned serials are trimmed before merging so they compare equal to entries already
            // in ls.
            foreach (System.Data.DataRow drx in dsx.Tables[0].Rows)
            {
                sss.Add(drx["num_serie"].ToString().Trim());
            }

            foreach (string a in sss)
            {
                if (!ls.Contains(a))
                    ls.Add(a);
            }

            // All conflicts are shown in one message, one serial per line, and the whole result is
            // cancelled.
            if (ls.Count > 0)
            {
                StringBuilder sb = new StringBuilder();

                foreach (string s in ls)
                {
                    sb.Append("\r\n" + s);
                }

                RennoRio.Dialogs.Stop(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue,
                    "Le(s) numéro(s) de série suivant(s) sono en doublon ou deja en mouvement dans une autre commande fournisseur : ",
                    "Duplicate and existing serials numbers in a purchase order: ",
                    "Los números de serie duplicados o existentes en una orden de compra : ") + sb.ToString());

                ret.Cancelled = true;
                return ret;
            }

            // Reaching here means every check passed; Cancelled keeps its default.
            return ret;
        }



        #endregion Close






        #region Evenement


        private void SerialNumberPanel_Resize(object sender, EventArgs e)
        {
            // Same width rule as Initialize, keeping the serial column inside the vertical-scroll
            // grid as the panel resizes.
            serialGrid.Columns[0].Width= this.Width-100;
        }


        /// <summary>
        /// Pour le manuel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void manualEntryButton_Click(object sender, EventArgs e)
        {
            // Swaps the choice panel for the grid; from now on BuildResult reads the grid rows and
            // ignores serialTextBox. Also called directly by the import, generator and barcode
            // handlers.
            choicePanel.Visible = false;
            serialGrid.Visible = true;
            manualMode = true;
            bool retf = serialGrid.Focus();
        }

        /// <summary>
        /// Pour l'import
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void importFileButton_Click(object sender, EventArgs e)
        {
            // imf is passed by reference to the importer. A null result or a table with no columns
            // leaves everything unchanged.
            MercatorImporter.ImporterFormats imf = MercatorImporter.ImporterFormats.none;
            RennoRio._Divers.ImportTableWithMercatorImporterRet r = RennoRio._Divers.ImportTableWithMercatorImporter(ref  imf);

            if (r == null || r.ImportedTable.Columns.Count == 0)
                return;


            // Only the first column of each imported row is used, trimmed and uppercased, and rows
            // are appended after any already in the grid.
            foreach (System.Data.DataRow dr in r.ImportedTable.Rows)
            {
                importedSerials.Rows.Add(new object[] { dr[0].ToString().Trim().ToUpper() });
            }

            manualEntryButton_Click(null, null);
        }

        /// <summary>
        /// Prefix and suffix are required; start and end are reduced with NumOnly and must parse as
        /// long, otherwise FocusError marks the field and nothing is added.
        /// </summary>
        private void generateButton_Click(object sender, EventArgs e)
        {
            prefixTextBox.Text = prefixTextBox.Text.Trim();
            startTextBox.Text = MercatorApi.Api.NumOnly(startTextBox.Text.Trim());
            endTextBox.Text = MercatorApi.Api.NumOnly(endTextBox.Text.Trim());
            suffixTextBox.Text = suffixTextBox.Text.Trim();


            if (prefixTextBox.Text == "")
            {
                RennoRio._Divers.FocusError(prefixTextBox);
                return;
            }

            long num1;

            if (!long.TryParse(startTextBox.Text, out num1))
            {
                RennoRio._Divers.FocusError(startTextBox);
                return;
            }


            long num2;

            if (!long.TryParse(endTextBox.Text, out num2))
            {
                RennoRio._Divers.FocusError(endTextBox);
                return;
            }

            if (suffixTextBox.Text == "")
            {
                RennoRio._Divers.FocusError(suffixTextBox);
                return;
            }


            // Inclusive range, zero-padded to the length of the end text: prefix SN, start 8, end
            // "010", suffix X gives SN008X, SN009X, SN010X. If start exceeds end no row is added,
            // but the grid is still shown.
            for (long i = num1; i <= num2; i++)
            {
                //On compléte avec des 0 pour arriver à la longueur du numéro de fin
                System.Data.DataRow dr = importedSerials.Rows.Add(new string[] { prefixTextBox.Text + i.ToString().PadLeft(endTextBox.Text.Length, '0') + suffixTextBox.Text });
            }

            manualEntryButton_Click(null, null);

        }


        private void barcodeButton_Click(object sender, EventArgs e)
        {

            DevComponents.DotNetBar.ButtonX button = (DevComponents.DotNetBar.ButtonX)sender;
            // The Tag holds the terminal Initialize assigned to this button.
            RennoRio.BarcodeTerm.BarcodeTerm barcodeTerm = (RennoRio.BarcodeTerm.BarcodeTerm)button.Tag;

            // The terminal fills importedSerials itself; the grid is shown only when it reports
            // success.
            if (barcodeTerm.ProcessImportSerials(importedSerials))
            {
                manualEntryButton_Click(null, null);
            }
        }






        #endregion Evenement



        #region Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel choicePanel;
        private DevComponents.DotNetBar.ButtonX importFileButton;
        private DevComponents.DotNetBar.ButtonX manualEntryButton;
        private DevComponents.DotNetBar.ButtonX barcodeButton1;
        private DevComponents.DotNetBar.ButtonX generateButton;
        private System.Windows.Forms.GroupBox generatorGroupBox;
        private DevComponents.DotNetBar.Controls.TextBoxX serialTextBox;
        private DevComponents.DotNetBar.Controls.TextBoxX suffixTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX suffixLabel;
        private RennoRio._BaseClasses.TorlevikLabelX rangeLabel;
        private RennoRio._BaseClasses.TorlevikLabelX prefixLabel;
        private DevComponents.DotNetBar.Controls.TextBoxX endTextBox;
        private DevComponents.DotNetBar.Controls.TextBoxX startTextBox;
        private DevComponents.DotNetBar.Controls.TextBoxX prefixTextBox;
        internal RennoRio.GridPro.DataGridViewXPro serialGrid;
        private DevComponents.DotNetBar.ButtonX barcodeButton3;
        private DevComponents.DotNetBar.ButtonX barcodeButton2;

        /// <summary>
        /// Disposes the designer container, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: choicePanel fills the control and serialGrid starts hidden under it.
        /// The bottom buttons sit at x 15, 60, 105, 150, 195 and 240, 45 px apart, which the shifts
        /// in Initialize rely on. The group box's caption set here is replaced in Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.serialGrid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.choicePanel = new System.Windows.Forms.Panel();
            this.barcodeButton3 = new DevComponents.DotNetBar.ButtonX();
            this.barcodeButton2 = new DevComponents.DotNetBar.ButtonX();
            this.serialTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.generatorGroupBox = new System.Windows.Forms.GroupBox();
            this.endTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.startTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.prefixTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.suffixTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.suffixLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.rangeLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.prefixLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.generateButton = new DevComponents.DotNetBar.ButtonX();
            this.barcodeButton1 = new DevComponents.DotNetBar.ButtonX();
            this.manualEntryButton = new DevComponents.DotNetBar.ButtonX();
            this.importFileButton = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.serialGrid)).BeginInit();
            this.choicePanel.SuspendLayout();
            this.generatorGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // serialGrid
            // 
            this.serialGrid.AllowUserToAddRows = false;
            this.serialGrid.AllowUserToDeleteRows = false;
            this.serialGrid.AllowUserToOrderColumns = true;
            this.serialGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.serialGrid.AutoEnterPressedIgnoredColumns = null;
            this.serialGrid.BackgroundColor = System.Drawing.Color.White;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.serialGrid.ColumnHeadersDefaultCellStyle = headerStyle;
            this.serialGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.serialGrid.ColumnHeadersVisible = false;
            this.serialGrid.ColumnWhereEnterSimulatesClick = null;
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.serialGrid.DefaultCellStyle = cellStyle;
            this.serialGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.serialGrid.Location = new System.Drawing.Point(15, 16);
            this.serialGrid.MultiSelect = false;
            this.serialGrid.Name = StringPool.GetString(318929);
            this.serialGrid.PrefUserName = null;
            this.serialGrid.Size = new System.Drawing.Size(411, 258);
            this.serialGrid.TabIndex = 0;
            this.serialGrid.Visible = false;
            // 
            // choicePanel
            // 
            this.choicePanel.Controls.Add(this.barcodeButton3);
            this.choicePanel.Controls.Add(this.barcodeButton2);
            this.choicePanel.Controls.Add(this.serialTextBox);
            this.choicePanel.Controls.Add(this.generatorGroupBox);
            this.choicePanel.Controls.Add(this.generateButton);
            this.choicePanel.Controls.Add(this.barcodeButton1);
            this.choicePanel.Controls.Add(this.manualEntryButton);
            this.choicePanel.Controls.Add(this.importFileButton);
            this.choicePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.choicePanel.Location = new System.Drawing.Point(0, 0);
            this.choicePanel.Name = StringPool.GetString(578646);
            this.choicePanel.Size = new System.Drawing.Size(442, 288);
            this.choicePanel.TabIndex = 1;
            // 
            // barcodeButton3
            // 
            this.barcodeButton3.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.barcodeButton3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.barcodeButton3.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.barcodeButton3.Image = Resources2.pda16;
            this.barcodeButton3.Location = new System.Drawing.Point(195, 248);
            this.barcodeButton3.Name = StringPool.GetString(914229);
            this.barcodeButton3.Size = new System.Drawing.Size(26, 26);
            this.barcodeButton3.TabIndex = 7;
            this.barcodeButton3.Click += new System.EventHandler(this.barcodeButton_Click);
            // 
            // barcodeButton2
            // 
            this.barcodeButton2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.barcodeButton2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.barcodeButton2.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.barcodeButton2.Image = Resources2.pda16;
            this.barcodeButton2.Location = new System.Drawing.Point(150, 248);
            this.barcodeButton2.Name = StringPool.GetString(914250);
            this.barcodeButton2.Size = new System.Drawing.Size(26, 26);
            this.barcodeButton2.TabIndex = 6;
            this.barcodeButton2.Click += new System.EventHandler(this.barcodeButton_Click);
            // 
            // serialTextBox
            // 
            this.serialTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.serialTextBox.Border.Class = StringPool.GetString(9106);
            this.serialTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.serialTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.serialTextBox.Location = new System.Drawing.Point(15, 21);
            this.serialTextBox.Name = StringPool.GetString(914271);
            this.serialTextBox.Size = new System.Drawing.Size(413, 20);
            this.serialTextBox.TabIndex = 0;
            // 
            // generatorGroupBox
            // 
            this.generatorGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.generatorGroupBox.Controls.Add(this.endTextBox);
            this.generatorGroupBox.Controls.Add(this.startTextBox);
            this.generatorGroupBox.Controls.Add(this.prefixTextBox);
            this.generatorGroupBox.Controls.Add(this.suffixTextBox);
            this.generatorGroupBox.Controls.Add(this.suffixLabel);
            this.generatorGroupBox.Controls.Add(this.rangeLabel);
            this.generatorGroupBox.Controls.Add(this.prefixLabel);
            this.generatorGroupBox.Location = new System.Drawing.Point(60, 84);
            this.generatorGroupBox.Name = StringPool.GetString(914286);
            this.generatorGroupBox.Size = new System.Drawing.Size(318, 138);
            this.generatorGroupBox.TabIndex = 1;
            this.generatorGroupBox.TabStop = false;
            this.generatorGroupBox.Text = "Generador de números de serie";
            // 
            // endTextBox
            // 
            this.endTextBox.Border.Class = StringPool.GetString(9106);
            this.endTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.endTextBox.Location = new System.Drawing.Point(192, 72);
            this.endTextBox.Name = StringPool.GetString(914319);
            this.endTextBox.Size = new System.Drawing.Size(60, 20);
            this.endTextBox.TabIndex = 4;
            // 
            // startTextBox
            // 
            this.startTextBox.Border.Class = StringPool.GetString(9106);
            this.startTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.startTextBox.Location = new System.Drawing.Point(126, 72);
            this.startTextBox.Name = StringPool.GetString(914340);
            this.startTextBox.Size = new System.Drawing.Size(60, 20);
            this.startTextBox.TabIndex = 3;
            // 
            // prefixTextBox
            // 
            this.prefixTextBox.Border.Class = StringPool.GetString(9106);
            this.prefixTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.prefixTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.prefixTextBox.Location = new System.Drawing.Point(86, 42);
            this.prefixTextBox.Name = StringPool.GetString(914365);
            this.prefixTextBox.Size = new System.Drawing.Size(100, 20);
            this.prefixTextBox.TabIndex = 1;
            // 
            // suffixTextBox
            // 
            this.suffixTextBox.Border.Class = StringPool.GetString(9106);
            this.suffixTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.suffixTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.suffixTextBox.Location = new System.Drawing.Point(192, 101);
            this.suffixTextBox.Name = StringPool.GetString(914392);
            this.suffixTextBox.Size = new System.Drawing.Size(100, 20);
            this.suffixTextBox.TabIndex = 6;
            // 
            // suffixLabel
            // 
            this.suffixLabel.BackgroundStyle.Class = "";
            this.suffixLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.suffixLabel.Location = new System.Drawing.Point(15, 98);
            this.suffixLabel.Name = StringPool.GetString(9387);
            this.suffixLabel.Size = new System.Drawing.Size(65, 23);
            this.suffixLabel.TabIndex = 5;
            this.suffixLabel.Text = StringPool.GetString(914419);
            this.suffixLabel.Text0 = "";
            this.suffixLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.suffixLabel.TextE = StringPool.GetString(914438);
            this.suffixLabel.TextN = StringPool.GetString(914455);
            // 
            // rangeLabel
            // 
            this.rangeLabel.BackgroundStyle.Class = "";
            this.rangeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.rangeLabel.Location = new System.Drawing.Point(15, 69);
            this.rangeLabel.Name = StringPool.GetString(9022);
            this.rangeLabel.Size = new System.Drawing.Size(65, 23);
            this.rangeLabel.TabIndex = 2;
            this.rangeLabel.Text = StringPool.GetString(914474);
            this.rangeLabel.Text0 = "";
            this.rangeLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.rangeLabel.TextE = StringPool.GetString(914493);
            this.rangeLabel.TextN = StringPool.GetString(914512);
            // 
            // prefixLabel
            // 
            this.prefixLabel.BackgroundStyle.Class = "";
            this.prefixLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.prefixLabel.Location = new System.Drawing.Point(15, 39);
            this.prefixLabel.Name = StringPool.GetString(8926);
            this.prefixLabel.Size = new System.Drawing.Size(65, 23);
            this.prefixLabel.TabIndex = 0;
            this.prefixLabel.Text = StringPool.GetString(914531);
            this.prefixLabel.Text0 = "";
            this.prefixLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.prefixLabel.TextE = StringPool.GetString(914550);
            this.prefixLabel.TextN = StringPool.GetString(914565);
            // 
            // generateButton
            // 
            this.generateButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.generateButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.generateButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.generateButton.Image = Resources2.generateserial16;
            this.generateButton.Location = new System.Drawing.Point(240, 248);
            this.generateButton.Name = StringPool.GetString(914582);
            this.generateButton.Size = new System.Drawing.Size(26, 26);
            this.generateButton.TabIndex = 5;
            this.generateButton.Click += new System.EventHandler(this.generateButton_Click);
            // 
            // barcodeButton1
            // 
            this.barcodeButton1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.barcodeButton1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.barcodeButton1.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.barcodeButton1.Image = Resources2.pda16;
            this.barcodeButton1.Location = new System.Drawing.Point(105, 248);
            this.barcodeButton1.Name = StringPool.GetString(914611);
            this.barcodeButton1.Size = new System.Drawing.Size(26, 26);
            this.barcodeButton1.TabIndex = 4;
            this.barcodeButton1.Click += new System.EventHandler(this.barcodeButton_Click);
            // 
            // manualEntryButton
            // 
            this.manualEntryButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.manualEntryButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.manualEntryButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.manualEntryButton.Image = Resources2.grid16;
            this.manualEntryButton.Location = new System.Drawing.Point(60, 248);
            this.manualEntryButton.Name = StringPool.GetString(914630);
            this.manualEntryButton.Size = new System.Drawing.Size(26, 26);
            this.manualEntryButton.TabIndex = 3;
            this.manualEntryButton.Click += new System.EventHandler(this.manualEntryButton_Click);
            // 
            // importFileButton
            // 
            this.importFileButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.importFileButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.importFileButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.importFileButton.Image = Resources2.open16;
            this.importFileButton.Location = new System.Drawing.Point(15, 248);
            this.importFileButton.Name = StringPool.GetString(671848);
            this.importFileButton.Size = new System.Drawing.Size(26, 26);
            this.importFileButton.TabIndex = 2;
            this.importFileButton.Click += new System.EventHandler(this.importFileButton_Click);
            // 
            // SerialNumberPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.choicePanel);
            this.Controls.Add(this.serialGrid);
            this.Name = StringPool.GetString(914651);
            this.Size = new System.Drawing.Size(442, 288);
            this.Resize += new System.EventHandler(this.SerialNumberPanel_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.serialGrid)).EndInit();
            this.choicePanel.ResumeLayout(false);
            this.generatorGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Designer

    }

}

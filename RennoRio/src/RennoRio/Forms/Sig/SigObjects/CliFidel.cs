/*
 * Shows a client's loyalty slots from the current record of a SigForm in an editable grid with a
 * running total, and offers a server sync and two ways to print the card. OnAfterRead copies each
 * numbered pair of fidelsrv and fidelvalue columns from the form's current row into the private
 * _FidelBuffer table, which the grid is bound to, and edits there mark rows Modified.
 * SaveModifiedRows writes those rows back to the same columns, and OnAfterWrite accepts the
 * changes so they are not reported again. The sync button overwrites buffer values with the
 * server's. The print buttons either run the ANO_FID report, send a script to the tunnel instance,
 * or let the user pick a stored card file to send to the POS printer or open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Tools;
using RennoRio.Interfaces;
using DevComponents.DotNetBar.Controls;
using System.ComponentModel;
using DevComponents.DotNetBar;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using MercatorPos;
using RennoRio.GridPro;
using MercatorApi;
using RennoRio.Reporting;

namespace RennoRio.Forms.Sig.SigObjects
{
    [ToolboxItem(false)]
    public partial class CliFidel : UserControl, IMovableControl, IMovableControlReadOnlyReadOnlyOri, IControlWithGridPrefUserSave
    {
        public CliFidel()
        {
            InitializeComponent();
            this.BackColor = Globals.FormBackColorValue;
            _ButtonXSync.Tooltip = _Divers.Iif_langue(Globals.Langue, "Synchroniser avec le serveur de fidélité", "Sincronizar com o servidor de fidelização", "Sincronizar con el servidor de fidelización");
            _ButtonXPrintA4.Tooltip = _Divers.Iif_langue(Globals.Langue, "Imprimer la fiche", "Imprimir a ficha", "Imprimir la ficha");
            _ButtonXPrintOnPos.Tooltip = _Divers.Iif_langue(Globals.Langue, "Réimprimer une fiche", "Reimprimir uma ficha", "Reimprimir una ficha");
            // Without a loyalty connector the sync button is hidden and the two print buttons
            // slide left by one slot. The print-on-POS button must take the A4 button's position
            // before the A4 button moves to the sync button's, otherwise both would end up in the
            // same place.
            if (Globals.FidelConnector == null)
            {
                _ButtonXSync.Visible = false;
                _ButtonXPrintOnPos.Left = _ButtonXPrintA4.Left;
                _ButtonXPrintA4.Left = _ButtonXSync.Left;
            }
            SigForm sigForm = (SigForm)MovableStatic.Form;
            // Holds one row per loyalty slot: Key is the slot number N, and recup_d and Montant
            // mirror the record's fidelsrvN and fidelvalueN columns.
            _FidelBuffer = new DataTable("FidelBuffer");
            _FidelBuffer.Columns.Add("Key", typeof(int));
            _FidelBuffer.Columns.Add("recup_d", typeof(DateTime));
            _FidelBuffer.Columns.Add("Montant", typeof(double));
            _Grid.AllowRupture = false;
            _Grid.DataSource = _FidelBuffer;
            _Grid.Columns.Add("Key", "");
            _Grid.Columns["Key"].Width = 40;
            _Grid.Columns["Key"].DataPropertyName = "Key";
            _Grid.Columns["Key"].ReadOnly = true;
            _Grid.Columns["Key"].SortMode = DataGridViewColumnSortMode.NotSortable;
            _Grid.Columns["Key"].DefaultCellStyle.ForeColor = Color.Gray;
            DataGridViewDateTimeInputColumn dateColumn = new DataGridViewDateTimeInputColumn();
            dateColumn.Name = "recup_d";
            dateColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dateColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "datejour", "Data", "datejour");
            dateColumn.Width = 85;
            dateColumn.DataPropertyName = "recup_d";
            // The date format follows the global month-first setting, so 5 March 2024 shows as
            // 03/05/2024 with it and 05/03/2024 without.
            if (Globals.DateMDY)
                dateColumn.CustomFormat = "MM/dd/yyyy";
            else
                dateColumn.CustomFormat = "dd/MM/yyyy";
            dateColumn.MinDate = new DateTime(1900, 1, 1);
            dateColumn.AutoAdvance = true;
            dateColumn.HideDatesBeforeJan1st1900 = true;
            dateColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            _Grid.Columns.Add(dateColumn);
            DataGridViewDoubleTextBoxColumn amountColumn = new DataGridViewDoubleTextBoxColumn();
            amountColumn.Name = "Montant";
            amountColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            amountColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Valeur", "Montante", "Importe");
            amountColumn.Width = 110;
            amountColumn.Increment = 0d;
            amountColumn.DataPropertyName = "Montant";
            amountColumn.DisplayFormat = Globals.PictBase;
            amountColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            _Grid.Columns.Add(amountColumn);
            // Re-totals whenever a cell is validated; the handler itself ignores every column but
            // Montant.
            _Grid.CellValidated += new DataGridViewCellEventHandler(Grid_CellValidated);
            // Set after every column is added and followed by OnStandardColumnsCreated;
            // DoPrefUserSave later saves this grid's column layout.
            _Grid.PrefUserName = "CliFidelGrid";
            _Grid.OnStandardColumnsCreated();
        }

        #region Proprietes
        private IFormForMovableControls _Form;
        /// <summary>
        /// The setter assigns only while no form is held, so the first non-null value sticks and
        /// later assignments are ignored.
        /// </summary>
        public IFormForMovableControls Form {
            get { return _Form; }
            set { if (_Form == null) _Form = value; }
        }

        private bool _UserMode;
        public bool UserMode
        {
            get { return _UserMode; }
            set { _UserMode = value; }
        }

        internal bool afterDoneFlag;
        public bool AfterDone
        {
            get { return afterDoneFlag; }
            set { afterDoneFlag = value; }
        }

        private List<MovableExpression> _ExpressionsToRefresh;
        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return _ExpressionsToRefresh; }
            set { _ExpressionsToRefresh = value; }
        }

        [DefaultValue(typeof(bool), "False")]
        public bool ReadOnly
        {
            // ReadOnly lives on the grid rather than in a field and reads as false while no grid
            // exists; CheckModifications treats a read-only control as having nothing to save.
            get { if (_Grid != null)return _Grid.ReadOnly; return false; }
            set { if (_Grid != null) _Grid.ReadOnly = value; }
        }

        private bool _ReadOnlyOri;
        public bool ReadOnlyOri
        {
            get { return _ReadOnlyOri; }
            set { _ReadOnlyOri = value; }
        }

        private int _Niveau2Ori;
        public int Niveau2Ori
        {
            get { return _Niveau2Ori; }
            set { _Niveau2Ori = value; }
        }

        private string _Dept2Ori = "";
        public string Dept2Ori
        {
            get { return _Dept2Ori; }
            set { _Dept2Ori = value; }
        }
        #endregion
        
        /// <summary>
        /// Grants access only when all three hold: the application kind is not MNONE, the current
        /// user's "drivers" value converts to true, and the "fidelkeys" parameter parses to a
        /// number above zero. A non-numeric fidelkeys value makes int.Parse throw instead of
        /// returning false.
        /// </summary>
        internal static bool HasFidelAccess()
        {
            if (Globals.ApplicationKind != MercatorAppl.MNONE
             && Convert.ToBoolean(Globals.CurrentUser["drivers"])
             && int.Parse(Globals.ParamsMap["fidelkeys"]) > 0
               ) return true;
            return false;
        }

        /// <summary>
        /// Bound to the grid, filled by OnAfterRead and read by SaveModifiedRows, the sync and the
        /// tunnel print. Its row states are what CheckModifications uses to detect edits.
        /// </summary>
        private DataTable _FidelBuffer;

        private void Grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, which holds no value to total.
            if (e.RowIndex == -1) return;
            if (_Grid.Columns[e.ColumnIndex].Name == "Montant")
            {
                RecalcSum();
            }
        }

        /// <summary>
        /// Sums Montant over every buffer row and shows it in the total box with the global number
        /// format; values 12.5 and 7.5 show as 20 in that format, and an empty buffer gives 0.
        /// </summary>
        private void RecalcSum()
        {
            double dSum = 0;
            foreach (DataRow dr in _FidelBuffer.Rows)
                dSum += Convert.ToDouble(dr["Montant"]);
            _TextBoxXTotal.Text = dSum.ToString(Globals.PictBase);
        }

        [Browsable(true)]
        [Description("After reading current record value")]
        [Category("Torlevik")]
        public event AfterReadHandler AfterRead;

        /// <summary>
        /// Rebuilds the buffer from the form's current record. Slots run from 1 to the fidelkeys
        /// parameter, and a slot is skipped when either its fidelsrvN or fidelvalueN column is
        /// missing from the data source, so keys can have gaps: with fidelkeys 3 and columns only
        /// for 1 and 3, the grid shows keys 1 and 3.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            _FidelBuffer.Rows.Clear();
            for (int i = 1; i <= int.Parse(Globals.ParamsMap["fidelkeys"]); i++)
            {
                SigForm f = (SigForm)Form;
                if (!f.DataSource.Columns.Contains("fidelsrv" + i.ToString())) continue;
                if (!f.DataSource.Columns.Contains("fidelvalue" + i.ToString())) continue;
                DataRow dr = _FidelBuffer.NewRow();
                dr["Key"] = i;
                dr["recup_d"] = f.DataSourceRow["fidelsrv" + i.ToString()];
                dr["Montant"] = f.DataSourceRow["fidelvalue" + i.ToString()];
                _FidelBuffer.Rows.Add(dr);
            }
            // AcceptChanges marks every loaded row Unchanged, so only later edits by the user or
            // the sync show up as Modified in CheckModifications and SaveModifiedRows.
            _FidelBuffer.AcceptChanges();
            RecalcSum();
            // Subscribers run after the buffer and the total are up to date.
            if (AfterRead != null) AfterRead(this, e);
        }

        [Description("Before writing current record value")]
        [Browsable(true)]
        [Category("Torlevik")]
        public event BeforeWriteHandler BeforeWrite;

        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null) BeforeWrite(this, e);
        }

        [Category("Torlevik")]
        [Description("After writing current record value")]
        [Browsable(true)]
        public event AfterWriteHandler AfterWrite;

        /// <summary>
        /// Accepts changes on the grid's bound table, which is the buffer, so rows written by
        /// SaveModifiedRows go back to Unchanged and are not saved again; AfterWrite fires
        /// afterwards.
        /// </summary>
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (_Grid != null)
            {
                if (_Grid.DataSource != null)
                {
                    if (_Grid.DataSource is DataTable)
                    {
                        ((DataTable)_Grid.DataSource).AcceptChanges();
                    }
                }
            }
            if (AfterWrite != null) AfterWrite(this, e);
        }
        #region Changement d'utilisateur
        /// <summary>
        /// Returns true when the control is editable and at least one buffer row is Modified. Rows
        /// are only added in OnAfterRead before AcceptChanges, and the grid does not let the user
        /// add or delete rows, so Modified is the only state checked.
        /// </summary>
        private bool CheckModifications()
        {
            if (ReadOnly) return false;
            foreach (DataRow dr in _FidelBuffer.Rows)
                if (dr.RowState == DataRowState.Modified)
                    return true;
            return false;
        }

        /// <summary>
        /// Copies each Modified row back into the form's current record, using the row's Key to
        /// pick the columns: a row with Key 2 writes recup_d to fidelsrv2 and Montant to
        /// fidelvalue2. It returns false without touching the record when CheckModifications finds
        /// nothing. The rows stay Modified until AcceptChanges runs, as in OnAfterWrite or the next
        /// OnAfterRead.
        /// </summary>
        internal bool SaveModifiedRows()
        {
            if (!CheckModifications()) return false;

            SigForm f = (SigForm)Form;

            foreach (DataRow dr in _FidelBuffer.Rows)
            {
                if (dr.RowState == DataRowState.Modified)
                {
                    int key = Convert.ToInt32(dr["Key"]);
                    f.DataSourceRow["fidelsrv" + key.ToString()] = dr["recup_d"];
                    f.DataSourceRow["fidelvalue" + key.ToString()] = dr["Montant"];
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Pulls the card's values from the loyalty server and writes them into the buffer. The
        /// rows it changes become edits that SaveModifiedRows will later copy to the record.
        /// Nothing happens for a blank num_ano or when there is no connector.
        /// </summary>
        private void ImageButtonXSync_Click(object sender, EventArgs e)
        {
            SigForm f = (SigForm)Form;
            if (f.DataSourceRow["num_ano"].ToString().Trim() == "") return;
            if (Globals.FidelConnector == null) return;
            // The card number is trimmed, then padded with spaces to 10 characters, so "123" is
            // sent followed by seven spaces. Only the first row of the returned table is read.
            DataTable lrecTmp = Globals.FidelConnector.ReadDataFromServerToSelnora(
                f.DataSourceRow["num_ano"].ToString().Trim().PadRight(10),
                Globals.Langue
                );
            // A null result means the read failed, and the buffer is left untouched.
            if (lrecTmp == null)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur de synchronisation", "Erro de sincronização", "Erro de sincronização"));
                return;
            }
            foreach (DataRow dr in _FidelBuffer.Rows)
            {
                int key = Convert.ToInt32(dr["Key"]);
                // A slot whose columns the server table lacks keeps its current values.
                if (lrecTmp.Columns.Contains("fidelsrv" + key.ToString()))
                {
                    // A DBNull date on either side is compared as such, since Convert.ToDateTime
                    // would throw on it.
                    if (dr["recup_d"] == DBNull.Value || lrecTmp.Rows[0]["fidelsrv" + key.ToString()] == DBNull.Value ? dr["recup_d"] != lrecTmp.Rows[0]["fidelsrv" + key.ToString()] : Convert.ToDateTime(dr["recup_d"]) != Convert.ToDateTime(lrecTmp.Rows[0]["fidelsrv" + key.ToString()]))
                    {
                        // Values are assigned only when they differ, so slots that match the
                        // server are left as they were.
                        dr["recup_d"] = lrecTmp.Rows[0]["fidelsrv" + key.ToString()];
                    }
                }
                if (lrecTmp.Columns.Contains("fidelvalue" + key.ToString()))
                {
                    // Amounts are compared as doubles, so a server value stored as another numeric
                    // type still matches an equal buffer amount.
                    if (Convert.ToDouble(dr["Montant"]) != Convert.ToDouble(lrecTmp.Rows[0]["fidelvalue" + key.ToString()]))
                    {
                        dr["Montant"] = lrecTmp.Rows[0]["fidelvalue" + key.ToString()];
                    }
                }
            }
        }

        /// <summary>
        /// Prints the card. With the "sav" module the ANO_FID report runs locally; otherwise, when
        /// a tunnel instance exists, a script is sent to it. With neither, nothing is printed.
        /// </summary>
        private void ImageButtonXPrintA4_Click(object sender, EventArgs e)
        {
            SigForm f = ((SigForm)Form);
            if (f.DataSourceRow["num_ano"].ToString().Trim() == "") return;

            // Ends the pending edit on the form's binding, so the source table copied below
            // includes a value still being typed.
            f.BindingContext[f.DataSource].EndCurrentEdit();

            if (_Divers.IsModuleSelnora("sav"))
            {
                DataSet dst = new DataSet();
                // The whole source table is copied into the dataset as MONTABLE, so the report
                // works on a snapshot rather than the live table.
                dst.Tables.Add(f.SourceTable.Copy());
                dst.Tables[0].TableName = "MONTABLE";
                RennoRio.Reporting.ReportingStatic.FillDataset(dst, "ANO_FID");

                // devise is the fidelratiovalue parameter read as a double and datejour is today;
                // the shop names are empty and the card number is zero.
                Dictionary<string, object> pars = new Dictionary<string, object>();
                pars.Add("devise", Api.ValSafeDouble(Globals.ParamsMap["fidelratiovalue"]));
                pars.Add("datejour", DateTime.Today);
                pars.Add("magasin", "");
                pars.Add("boutique", "");
                pars.Add("numcarte", 0L);

                string tmpFile = null;

                List<OutputDescriptor> outputs = new List<OutputDescriptor>();
                OutputDescriptorExport outputDescriptorExport;
                // The output depends on reportoutputftype. "Document" prints with the dialog
                // forced off and "Ticket" prints with it forced on. Any other value exports the
                // report as text to a temporary file, which is then sent through PrintTicket.
                if (Globals.ParamsMap["reportoutputftype"] == "Document")
                    outputs.Add(new OutputDescriptorPrint(ShowDialogEnum.ForcedFalse));
                else if (Globals.ParamsMap["reportoutputftype"] == "Ticket")
                    outputs.Add(new OutputDescriptorPrint(ShowDialogEnum.ForcedTrue));
                else
                {
                    tmpFile = Api.TmpFilename();
                    outputDescriptorExport = new OutputDescriptorExport(ExportReportEnum.TEXT, tmpFile, ExportOpenAfterEnum.No);
                    outputs.Add(outputDescriptorExport);
                }

                // With "DocketDirectory" the report path is the relative Documents\ANO_FID.repx;
                // otherwise the file sits in the main directory.
                string rptFile = (Globals.ParamsMap["reportfilepathtype"] == "DocketDirectory") ? @"Documents\ANO_FID.repx" : Globals.MainDirectory + @"ANO_FID.repx";

                // A missing report file is installed first, and if that install fails the print
                // stops.
                if (!Api.FileExists(rptFile))
                {
                    if (!ReportingStatic.MainReportingInstance.InstallReadWriteReport(@"ANO_FID.repx")) return;
                }

                ReportingStatic.ActiveFormInstance = f;
                bool res = ReportingStatic.MainReportingInstance.RunReport(_Divers.Iif_langue(Globals.Langue, @"Fiches de vente", "Fichas de venda", "Construir fichas de venta"),
                                                  rptFile,
                                                  dst,
                                                  outputs,
                                                  pars);
                // Only the text-export case sets tmpFile. Its content is read into memory before
                // the file is deleted, and a failed delete is ignored so printing still goes
                // ahead.
                if (tmpFile != null)
                {
                    if (Api.FileExists(tmpFile))
                    {
                        StringBuilder sb = new StringBuilder(Api.FileToStr(tmpFile));
                        try { File.Delete(tmpFile); }
                        catch { }
                        ReportingStatic.PrintTicket(sb);
                    }
                }
                return;
            }
            else if (Globals.TunnelInstance != null)
            {
                // The record's fields are handed to the tunnel first; the script text is built and
                // sent afterwards.
                Globals.TunnelInstance.ScatterMemVar(f.DataSourceRow);

                // The script text contains a loop with a locate on numcarte, the per-slot replace
                // commands and a final runReport call for ANO_FID.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("variablesLocales();");
                sb.AppendLine("zap();");
                sb.AppendLine("do while &structureVar<>0 ");
                sb.AppendLine("if &structureVar<>999 ");
                sb.AppendLine("locate for numcarte=@numcarte;");
                sb.AppendLine("if &structureVar==1 ");
                // Each slot adds commands that set the value and the date on both the local and
                // the anoclifid field. The date is written year, month, day, so 5 March 2024
                // becomes date(2024,03,05). A slot with no date stored gets no date commands.
                foreach (DataRow dr in _FidelBuffer.Rows)
                {
                    int key = Convert.ToInt32(dr["Key"]);
                    // Amounts are formatted with the invariant culture so the decimal separator is
                    // a dot, e.g. 12.5 rather than 12,5 under a French locale.
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "replace fidelvalue{1} with {0};\r\n", dr["Montant"], key);
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "replace anoclifid.fidelvalue{1} with {0};\r\n", dr["Montant"], key);
                    if (dr["recup_d"] == DBNull.Value) continue;
                    DateTime recupDate = Convert.ToDateTime(dr["recup_d"]);
                    sb.AppendFormat("replace fidelsrv{3} with date({2:0000},{1:00},{0:00});\r\n", recupDate.Day, recupDate.Month, recupDate.Year, key);
                    sb.AppendFormat("replace anoclifid.fidelsrv{3} with date({2:0000},{1:00},{0:00});\r\n", recupDate.Day, recupDate.Month, recupDate.Year, key);
                }
                sb.AppendLine("endIf;");
                sb.AppendLine("endDo;");
                sb.AppendLine("runReport(\"ANO_FID/MONTABLE\",\"Documents/ANO_FID.repx\",0,&refCursor,\"devise\",&devise,\"datejour\",date(),\"magasin\",&magasin,\"boutique\",&boutique,\"numcarte\",@numcarte);");

                Globals.TunnelInstance.UseBeginInvoke = true;
                Globals.TunnelInstance.DoCmd(sb.ToString(), true);
            }
        }

        /// <summary>
        /// Lets the user choose one stored card file for this client and print or open it. A .fid
        /// file is sent as raw text to the configured POS port and model, and a .cp file is opened
        /// as a process.
        /// </summary>
        private void ImageButtonXPrintOnPos_Click(object sender, EventArgs e)////Variante, impression sur l'imprimante Pos
        {
            SigForm f = (SigForm)Form;
            if (f.DataSourceRow["num_ano"].ToString().Trim() == "") return;

            // In "Sig" creation mode the folder is the data directory plus sqlfilemanager\ and the
            // cleaned card number. The data directory is the "donnees" parameter when it is
            // present and not empty, else RepData. A missing folder stops with a message. In other
            // modes the folder comes from SqlFileViewFolder.
            string baseDir;
            if (Globals.ParamsMap["anofidcreationmode"] == "Sig")
            {
                baseDir = Api.AddBS(Api.Iif(Globals.Params.ContainsKey("donnees") && Globals.Params["donnees"] != "", Globals.Params["donnees"], Globals.RepData)) + @"sqlfilemanager\" + Api.CleanRep(f.DataSourceRow["num_ano"].ToString().Trim());
                if (!Directory.Exists(baseDir))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Répertoire des documents introuvable", "Diretório dos documentos não encontrado", "Documentos não encontrados in") + "\n" + baseDir + "\r\n" + _Divers.Iif_langue(Globals.Langue, "Générer des documents dans l'imprimante", "Gerar os documentos do tipo Utilização Pos", "Gerar documentos en Pos"));
                    return;
                }
            }
            else
            {
                baseDir = f.Sig.SqlFileViewFolder(f.DataSourceRow["num_ano"].ToString().Trim());
            }

            // The first column, FileName, receives the formatted date and the second, Date,
            // receives the full file path. The list is therefore sorted by path, and AskList's
            // default and result are paths.
            DataTable dt = new DataTable();
            dt.Columns.Add("FileName", typeof(string));
            DataColumn dc = dt.Columns.Add("Date", typeof(string));
            // .cp files are listed only with the "sav" module.
            string filefilters = @"*.fid";
            if (_Divers.IsModuleSelnora("sav"))
            {
                filefilters += @",*.cp";
            }
            string[] filefilterA = filefilters.Split(',');
            string smp;
            foreach (string filefilter in filefilterA)
            {
                // The search pattern is the filter with "*" in front in Sig mode and "%"
                // otherwise, giving "**.fid" or "%*.fid".
                foreach (string filePath in Api.GetFiles(baseDir, ((Globals.ParamsMap["anofidcreationmode"] == "Sig")? "*" : "%" )+ filefilter))
                {
                    smp = Api.JustStem(filePath);
                    // Only stems of exactly 16 characters are listed. Characters 2-5 are the year,
                    // 6-7 the month and 8-9 the day, then hour, minute and second; the first two
                    // characters are not shown. The stem "ab20240305143012" shows as 03/05/2024
                    // 14:30:12 with month-first dates and as 05/03/2024 14:30:12 otherwise.
                    if (smp.Length == 16)
                    {
                        if (Globals.DateMdyFlag)
                            smp = smp.Substring(6, 2) + "/" + smp.Substring(8, 2) + "/" + smp.Substring(2, 4) + " " + smp.Substring(10, 2) + ":" + smp.Substring(12, 2) + ":" + smp.Substring(14, 2);
                        else
                            smp = smp.Substring(8, 2) + "/" + smp.Substring(6, 2) + "/" + smp.Substring(2, 4) + " " + smp.Substring(10, 2) + ":" + smp.Substring(12, 2) + ":" + smp.Substring(14, 2);
                        DataRow dr11 = dt.Rows.Add(smp, filePath);
                    }
                }
            }
            Api.DataTableSort(dt, "Date");
            // With no matching file the user is told there is nothing to print.
            if (dt.Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucune fiche de vente à imprimer.", "Nenhuma fiche de venda para imprimir", "Não tem qualquer ficha para imprimir"));
                return;
            }
            {
                // The first row's path is offered as the default choice. The trimmed result
                // decides the action by its extension, and a result with neither extension does
                // nothing.
                string filePath = Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, "Sélectionner une fiche de vente à imprimer", "Seleccionar uma ficha de venda para imprimir", "Seleccione una ficha de venta para imprimir"), "", Globals.Langue.ToString(),
                                                  dt.Rows[0]["Date"].ToString(), null, dt, false, true).Trim();
                if (filePath.ToLower().EndsWith(".fid"))
                {
                    bool ok1 = MercatorPos.Pos.SendToPort(Globals.ParamPosMap["fidposport"], Api.FileToStr(filePath), Globals.ParamPosMap["fidposmodel"]);
                    return;
                }
                else if (filePath.ToLower().EndsWith(".cp"))
                {
                    string tmpFile = null;
                    // A .cp file in the SQL file view is first copied to a temporary .cp file and
                    // the copy is opened; if the copy fails, nothing is opened.
                    if (MercatorApi.Api.IsPathForSqlFileView(filePath))
                    {
                        tmpFile = Api.TmpFilename("cp");
                        if (!Api.FileCopy(filePath, tmpFile)) return;
                    }

                    try
                    {
                        Process p = new Process();
                        p.StartInfo = new System.Diagnostics.ProcessStartInfo(tmpFile??filePath);
                        // Only a temporary copy gets an Exited handler, so only that copy is
                        // deleted once the process ends; the stored file is never removed here.
                        if (tmpFile != null) 
                        {
                            p.EnableRaisingEvents = true;
                            p.Exited += new EventHandler(p_Exited);
                        }
                        bool bOk = p.Start();
                    }
                    catch (Exception ex)
                    {
                        // A failure to start the process is shown to the user rather than thrown.
                        Dialogs.Stop(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes itself, then deletes the temporary file the process was started with; a
        /// failed delete is ignored.
        /// </summary>
        private void p_Exited(object sender, EventArgs e)
        {
            Process p = (Process)sender;
            p.Exited -= new EventHandler(p_Exited);
            if (File.Exists(p.StartInfo.FileName))
            {
                try
                {
                    File.Delete(p.StartInfo.FileName);
                }
                catch
                {
                }
            }
        }

        #region IControlWithGridPrefUserSave Members

        /// <summary>
        /// Saves the grid's column layout; the grid's PrefUserName was set to "CliFidelGrid" in the
        /// constructor.
        /// </summary>
        public void DoPrefUserSave()
        {
            if (_Grid != null) _Grid.SaveColumnLayout();
        }
        #endregion

        #region IMovableControl Members

        /// <summary>
        /// The explicit IMovableControl members forward to the matching UserControl members, so the
        /// interface and the control share one Name, Enabled, Parent and focus.
        /// </summary>
        string IMovableControl.Name {
            get {
                return base.Name;
            }
            set {
                base.Name = value;
            }
        }

        bool IMovableControl.Enabled {
            get {
                return base.Enabled;
            }
            set {
                base.Enabled = value;
            }
        }

        Control IMovableControl.Parent {
            get {
                return base.Parent;
            }
            set {
                base.Parent = value;
            }
        }

        bool IMovableControl.Focus() {
            return Focus();
        }

        #endregion
    }
}

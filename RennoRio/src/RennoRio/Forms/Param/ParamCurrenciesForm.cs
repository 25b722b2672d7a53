/*
 * Edits a list of currency rows in the first grid and, for the row entered there, its dated rate
 * history in the second grid, then writes every change in one SQL transaction. The constructor
 * loads the currency rows and a settings row through Api.Zselect, builds the columns and hooks the
 * grid events. Entering a currency row loads its history, caches it in _DicDevises under the row's
 * DEV_DATEMAJ value and rebinds the second grid. Removed rows are recorded in _DicDevisesSup and
 * _DicHistoSup because they leave the tables. fFormHasChanged decides whether saving or a close
 * prompt is needed, and _btnOK_Click validates, confirms, then runs deletes, upserts, history
 * batches and the settings update in that order before committing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using RennoRio._BaseClasses;
using LabelX = RennoRio._BaseClasses.LabelX;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using DevComponents.DotNetBar;
using System.Windows.Forms;
using MercatorTunnel;
using MercatorApi;
using RennoRio.Interfaces;
using RennoRio.ICustomizers;
using Dialogs2;

namespace RennoRio.Forms.Param
{
    public class ParamCurrenciesForm : BaseForm, IExternalForm
    {
        #region Constantes

        #endregion

        #region Variables statiques

        #endregion

        #region Variables partagées

        /// <summary>
        /// Set to true only after a successful save, just before Close, so fFormHasChanged returns
        /// false, FormClosing does not prompt and a second _btnOK_Click does not write again.
        /// </summary>
        private bool vCheckClosed = false;
        /// <summary>
        /// Set by _SaveControl_Execute when the decimals input changes. That value is not held in
        /// any DataRow, so row states alone could not show the change.
        /// </summary>
        private bool fFormHasChanged2 = false;
        /// <summary>
        /// Key of the currency whose history is bound to _Grid2. It holds the row's DEV_DATEMAJ
        /// value, not its DEV_CODE.
        /// </summary>
        private string fHistoChangedDev = "";

        /// <summary>
        /// History tables keyed by DEV_DATEMAJ. They are kept after the user leaves a row so edits
        /// survive switching between currencies, and on save each one is written only if a grid row
        /// still carries its key. The entry is removed when its currency row is deleted.
        /// </summary>
        Dictionary<string, DataTable> _DicDevises;
        /// <summary>
        /// Currency rows removed from the grid: the key is the row's DEV_DATEMAJ and is bound to
        /// the delete command, and the value is DEV_CODE, used only in the progress text.
        /// </summary>
        Dictionary<string, string> _DicDevisesSup;
        /// <summary>
        /// DEV_DATEMAJ values of removed history rows, deleted one by one during save.
        /// </summary>
        List<string> _DicHistoSup;
        /// <summary>
        /// When true, the second grid edits DEVK_DEVMIN instead of DEVK_DEVCOU, and save derives
        /// the other value as the reciprocal. It is always false in Multi mode.
        /// </summary>
        private bool fMinimChanged;

        /// <summary>
        /// Primary and settlement codes as they were at load time. Save compares them with the new
        /// choices and asks for confirmation when they differ.
        /// </summary>
        private string fDevisePrecedente;
        private string fMonnaiePrecedente;
        /// <summary>
        /// Read from OPE_MINIM outside Multi mode. When true, the final settings update also resets
        /// OPE_MINIM to 0.
        /// </summary>
        private bool fMonnaieFlag;

        /// <summary>
        /// Object created by reflection, null in Multi mode. Each hook tests it with is for one
        /// optional interface (string, command, load or closed customizer), so it may implement any
        /// subset of them.
        /// </summary>
        private object fOverCustomizer = null;

        /// <summary>
        /// Raised around programmatic writes to DEVS_DEVDIV so the CellValueChanged event they
        /// trigger returns at once instead of re-running the exclusivity loop.
        /// </summary>
        private bool fIgnoreChange = false;

        /// <summary>
        /// Exposes the grids outside the class; the customizer hooks receive this form as an
        /// argument.
        /// </summary>
        public DataGridViewXPro Grid1
        {
            get { return _DataGrid; }
        }

        public DataGridViewXPro Grid2
        {
            get { return _Grid2; }
        }
        #endregion

        #region Constructeur(s)

        /// <summary>
        /// Builds the form in a fixed order: the collections, the mode flags and the customizer,
        /// then the designer controls and texts, then the query and the grid columns. Events are
        /// hooked last, so binding the data source does not fire this form's handlers.
        /// </summary>
        public ParamCurrenciesForm()
        {
            _DicDevises = new Dictionary<string, DataTable>();
            _DicDevisesSup = new Dictionary<string, string>();
            _DicHistoSup = new List<string>();

            // True only outside Multi mode and when one ParamsMap entry equals a given pool
            // string.
            fMinimChanged = (Globals.RunningPartValue != RunningPartEnum.Multi) &&
                (Globals.ParamsMap[StringPool.GetString(61744)] == StringPool.GetString(61765));

            fOverCustomizer = Globals.RunningPartValue == RunningPartEnum.Multi ? null : _Divers.InstanciateObjectWithReflection(StringPool.GetString(704897), StringPool.GetString(704908));

            InitializeComponent();

            // Sizing and touch setup are skipped in design mode.
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new Size(593, 439);
                TouchControls.AddRange(new Control[] { tab_DataGrid, tab_Dev });
            }

            // Outside Multi mode the title gets a suffix taken from a ParamsMap entry in which one
            // pool string is replaced by the current currency code.
            Text = string.Concat(_Divers.Iif_langue(Globals.Langue, "Enregistrements de la devise", "Currency file", "Fichinje de divisa"),
                Globals.RunningPartValue == RunningPartEnum.Multi ? "" : " - " + Globals.ParamsMap[StringPool.GetString(61744)].Replace(StringPool.GetString(361432), Globals.ParamsMap[StringPool.GetString(182119)]));

            tab_DataGrid.Text = _Divers.Iif_langue(Globals.Langue, "Enregistrements", "Data file", "Fichinje de donnees");
            tab_Dev.Text = _Divers.Iif_langue(Globals.Langue, "Historique de la devise", "Currency table", "Tabla de divisa");
            vDevise_LabelX.Text = _Divers.Iif_langue(Globals.Langue, "Devise", "Currency", "Divisa");
            // The two label parts have the words Code and Libellé stripped before they are joined
            // around a pool string.
            vOperation_LabelX.Text = "Opération " + _Divers.Iif_langue(Globals.Langue, "Opération", "Operation", "Operacion").Replace("Code", "").Replace("Libellé", "") +
                StringPool.GetString(1483606) + _Divers.Iif_langue(Globals.Langue, "Utilisation de la", "Use of", "Usar de la").Replace("Code", "").Replace("Libellé", "");
            // Raises the decimals limit from the designer's 5 to 9.
            if (Globals.IsMajuro)
            {
                vDecDev_IntegerInput.MaxValue = 9;
            }

            // Multi mode wraps the base query between two pool strings and uses no parameters.
            // Otherwise the current operation and settlement codes are bound as @OPE_CODE and
            // @GES_CODE and a filter string is appended.
            string lString = StringPool.GetString(1483758);
            List<MercatorSqlParam> Params = new List<MercatorSqlParam>();

            if (Globals.RunningPartValue == RunningPartEnum.Multi)
            {
                lString = StringPool.GetString(1484108) + lString + StringPool.GetString(1485224);
            }
            else
            {
                Params.Add(new MercatorSqlParam("@OPE_CODE", Globals.ParamsMap[StringPool.GetString(182119)], SqlDbType.Char));
                Params.Add(new MercatorSqlParam("@GES_CODE", Globals.ParamsMap[StringPool.GetString(568036)], SqlDbType.Char));
                lString += StringPool.GetString(1485464);
            }

            // The customizer may rewrite the query text before it runs.
            if (fOverCustomizer != null && fOverCustomizer is IStringUpdater)
            {
                IStringUpdater stringUpdater = (IStringUpdater)fOverCustomizer;
                lString = stringUpdater.StringUpdate(lString);
            }
            DataSet lDS = Api.Zselect(Globals.RepData, lString, Params);

            // On a failed load both tab areas are disabled and setup stops before any data source
            // is set. fFormHasChanged then returns false, so the form closes without a prompt.
            if (lDS == null)
            {
                tab_Main.Enabled = false;
                tabCommandes.Enabled = false;
                return;
            }
            else
            {
                // Trimming assigns new values to the cells, which marks the rows Modified.
                // AcceptChanges resets table 0 to Unchanged so fFormHasChanged does not report
                // trimming as an edit.
                Api.TrimEndDataSet(lDS);
                lDS.Tables[0].AcceptChanges();
            }
            // Both branches read row 0 of the second result table, so that table must hold at
            // least one row. Outside Multi mode the decimals and the previous codes come from the
            // globals; in Multi mode they come from that row.
            if (Globals.RunningPartValue != RunningPartEnum.Multi)
            {
                vDecDev_IntegerInput.Value = Globals.DEC_DEV_B;
                fDevisePrecedente = Globals.ParamsMap[StringPool.GetString(182119)];
                fMonnaiePrecedente = Globals.ParamsMap[StringPool.GetString(568036)];
                fMonnaieFlag = Convert.ToBoolean(lDS.Tables[1].Rows[0]["OPE_MINIM"]);
            }
            else
            {
                // MULTI
                vDecDev_IntegerInput.Value = Api.ValSafeInt(lDS.Tables[1].Rows[0]["DEVE_DEVDEC"].ToString());
                fDevisePrecedente = lDS.Tables[1].Rows[0]["DEVE_DEVCODE"].ToString();
                fMonnaiePrecedente = lDS.Tables[1].Rows[0]["MNE_CODE"].ToString();
                this.Text = this.Text + " - " + fDevisePrecedente + StringPool.GetString(1485632);
            }

            // Only the columns added below are shown. Each column's Name matches its
            // DataPropertyName, so cells can be reached by field name.
            _DataGrid.AutoGenerateColumns = false;
            _DataGrid.AllowUserToAddRows = true;
            _DataGrid.AllowFilter = false;
            _DataGrid.DataSource = lDS.Tables[0];

            DataGridViewUpperCaseTextBoxColumn dcDEVE_DEVCODE = new DataGridViewUpperCaseTextBoxColumn();
            dcDEVE_DEVCODE.Name = "DEV_CODE";
            dcDEVE_DEVCODE.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Codigo");
            dcDEVE_DEVCODE.Width = 50;
            dcDEVE_DEVCODE.DataPropertyName = "DEV_CODE";
            _DataGrid.Columns.Add(dcDEVE_DEVCODE);

            // P marks the primary currency and D the settlement currency. Save needs one checked
            // row for each. D is kept to a single row by CellValueChanged; several P rows are
            // allowed, and save takes the last one checked.
            CheckBoxColumn dcDEVE_DEVPRI = new CheckBoxColumn();
            dcDEVE_DEVPRI.Name = "DEVS_DEVPRI";
            dcDEVE_DEVPRI.HeaderText = "P";
            dcDEVE_DEVPRI.CheckValueChecked = true;
            dcDEVE_DEVPRI.CheckValueUnchecked = false;
            dcDEVE_DEVPRI.DataPropertyName = "DEVS_DEVPRI";
            dcDEVE_DEVPRI.Width = 30;
            dcDEVE_DEVPRI.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            _DataGrid.Columns.Add(dcDEVE_DEVPRI);

            CheckBoxColumn dcDEVE_DEVDIV = new CheckBoxColumn();
            dcDEVE_DEVDIV.Name = "DEVS_DEVDIV";
            dcDEVE_DEVDIV.HeaderText = "D";
            dcDEVE_DEVDIV.CheckValueChecked = true;
            dcDEVE_DEVDIV.CheckValueUnchecked = false;
            dcDEVE_DEVDIV.DataPropertyName = "DEVS_DEVDIV";
            dcDEVE_DEVDIV.Width = 30;
            dcDEVE_DEVDIV.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            int index = _DataGrid.Columns.Add(dcDEVE_DEVDIV);

            // Integer spin columns limited to 0 to 9.
            DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn dcDEVRAP = new DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn();
            dcDEVRAP.Name = "DEVS_DEVRAP";
            dcDEVRAP.HeaderText = _Divers.Iif_langue(Globals.Langue, "Devise de", "Currency of", "Divisa de") + " - " +
                _Divers.Iif_langue(Globals.Langue, "Règlement", "Settlement", "Regulacion");
            dcDEVRAP.Width = 65;
            dcDEVRAP.MinValue = 0;
            dcDEVRAP.MaxValue = 9;
            dcDEVRAP.ShowUpDown = true;
            dcDEVRAP.DataPropertyName = "DEVS_DEVRAP";
            int indext = _DataGrid.Columns.Add(dcDEVRAP);

            DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn dcDEVMIN = new DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn();
            dcDEVMIN.Name = "DEVS_DEVMIN";
            dcDEVMIN.HeaderText = _Divers.Iif_langue(Globals.Langue, "Devise de", "Currency of", "Divisa de") + " - " +
                _Divers.Iif_langue(Globals.Langue, "Minima", "Minimum", "Minima");
            dcDEVMIN.Width = 65;
            dcDEVMIN.MinValue = 0;
            dcDEVMIN.MaxValue = 9;
            dcDEVMIN.ShowUpDown = true;
            dcDEVMIN.DataPropertyName = "DEVS_DEVMIN";
            int indexMin = _DataGrid.Columns.Add(dcDEVMIN);

            int indexl = _DataGrid.Columns.Add("DEV_LIB", _Divers.Iif_langue(Globals.Langue, "Libellé", "Label", "Etiqueta"));
            _DataGrid.Columns["DEV_LIB"].Width = 280;
            _DataGrid.Columns["DEV_LIB"].DataPropertyName = "DEV_LIB";
            _DataGrid.Columns["DEV_LIB"].SortMode = DataGridViewColumnSortMode.NotSortable;

            // The rate column is added only from version 860, and then only for a non-default
            // application kind or in Multi mode; the form is widened by 86 pixels to fit it. Later
            // code tests Columns.Contains("DEVK_DEVCOU") to know whether it exists.
            if (Globals.VersionNumber >= 860)
            {
                if (Globals.ApplicationKind != default(MercatorAppl) || Globals.RunningPartValue == RunningPartEnum.Multi)
                {
                    DataGridViewDoubleTextBoxColumn dcDEVCOU = new DataGridViewDoubleTextBoxColumn();
                    dcDEVCOU.Name = "DEVK_DEVCOU";
                    dcDEVCOU.HeaderText = Api.Iif_langue(Globals.Langue, "Coefficient", "Exchange rate", "Coefiziente");
                    dcDEVCOU.Width = 85;
                    dcDEVCOU.DataPropertyName = "DEVK_DEVCOU";
                    dcDEVCOU.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dcDEVCOU.Increment = 0;
                    int index860 = _DataGrid.Columns.Add(dcDEVCOU);

                    this.Width = this.Width + 86;
                }
            }

            // Hidden column carrying the row's identity key. RowEnter reads it through Cells, so
            // it must be a grid column even though it is never shown.
            int indexdatemaj = _DataGrid.Columns.Add("DEV_DATEMAJ", "DEV_DATEMAJ");
            _DataGrid.Columns["DEV_DATEMAJ"].DataPropertyName = "DEV_DATEMAJ";
            _DataGrid.Columns["DEV_DATEMAJ"].Visible = false;

            _DataGrid.CellValueChanged += new DataGridViewCellEventHandler(_DataGrid_CellValueChanged);
            _DataGrid.RowEnter += new DataGridViewCellEventHandler(_DataGrid_RowEnter);
            _DataGrid.DefaultValuesNeeded += new DataGridViewRowEventHandler(_DataGrid_DefaultValuesNeeded);

            // Sorting stays off on every column because delete and validation use the grid row
            // index directly as the DataTable row index. A sorted view would target the wrong row.
            foreach (DataGridViewColumn lCol in _DataGrid.Columns)
            {
                lCol.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>
        /// Fills the placeholder row with the same defaults that _MenuItem_Nouvelle_Execute uses,
        /// including a fresh Api.Ident key. The key is then passed to _DataGrid_RowEnter as the
        /// sender, which makes that method use it instead of reading the cell. The row index passed
        /// is the table's row count: with 3 table rows the new row is grid row 3, which passes
        /// RowEnter's check against the 4 grid rows.
        /// </summary>
        void _DataGrid_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            string lIdent = Api.Ident();
            e.Row.Cells["DEV_DATEMAJ"].Value = lIdent;
            e.Row.Cells["DEVS_DEVPRI"].Value = false;
            e.Row.Cells["DEVS_DEVDIV"].Value = false;
            e.Row.Cells["DEV_CODE"].Value = "";
            e.Row.Cells["DEV_LIB"].Value = "";
            e.Row.Cells["DEVS_DEVRAP"].Value = 0;
            e.Row.Cells["DEVS_DEVMIN"].Value = 0;

            if (_DataGrid.Columns.Contains("DEVK_DEVCOU"))
            {
                e.Row.Cells["DEVK_DEVCOU"].Value = 0;
            }

            // L'identifiant est stocké dans une variable qui est passée en paramètre car il faut que ce soit la valeur de la ligne qui a été ajoutée avant val fin de bloc
            DataTable lTable = (DataTable)_DataGrid.DataSource;
            _DataGrid_RowEnter(lIdent, new DataGridViewCellEventArgs(0, lTable.Rows.Count));
        }

        /// <summary>
        /// A new history row starts at today's date with a rate of 1 in whichever column the second
        /// grid edits.
        /// </summary>
        void _Grid2_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            e.Row.Cells["DEVK_DATE"].Value = DateTime.Now.Date;
            e.Row.Cells[fMinimChanged ? "DEVK_DEVMIN" : "DEVK_DEVCOU"].Value = 1;
        }

        #endregion

        #region Evènements

        /// <summary>
        /// Prompts only when fFormHasChanged reports pending work; answering no cancels the close
        /// and keeps the edits.
        /// </summary>
        private void _Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (fFormHasChanged())
            {
                if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }
        /// <summary>
        /// Keeps the buttons anchored to the right edge and the grid above the bottom controls. At
        /// the minimum width of 593 this gives 308 and 440, and at height 439 a grid height of 281,
        /// which are the designer values.
        /// </summary>
        private void _Form_Resize(object sender, EventArgs e)
        {
            _btnAnnuler.Left = this.Width - 285;
            _btnRecord.Left = this.Width - 153;
            _DataGrid.Height = this.Height - 158;
        }

        /// <summary>
        /// Handles two columns. For D, a row with a blank code is forced back to unchecked;
        /// otherwise D is cleared on every other row, so at most one row keeps it. For DEV_CODE,
        /// DBNull in P or D becomes false so that later Convert.ToBoolean calls find a value, and
        /// the history tab title shows the new code.
        /// </summary>
        private void _DataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                for (int i = 1; i <= 1; i++)
                {
                    if (_DataGrid.Columns[e.ColumnIndex].Name == "DEVS_DEVDIV")
                    {
                        // A null code means the row has not been committed, so no rule is applied
                        // yet.
                        if (fIgnoreChange || _DataGrid.Rows[e.RowIndex].Cells["DEV_CODE"].Value == null)
                        {
                            return;
                        }
                        if (_DataGrid.Rows[e.RowIndex].Cells["DEV_CODE"].Value.ToString().Trim() == "")
                        {
                            fIgnoreChange = true;
                            _DataGrid.Rows[e.RowIndex].Cells["DEVS_DEVDIV"].Value = false;
                            fIgnoreChange = false;
                            return;
                        }
                        else
                        {
                            foreach (DataGridViewRow ldr in _DataGrid.Rows)
                            {
                                if (ldr.Index != e.RowIndex)
                                {
                                    if (Convert.ToBoolean(ldr.Cells["DEVS_DEVDIV"].Value))
                                    {
                                        fIgnoreChange = true;
                                        ldr.Cells["DEVS_DEVDIV"].Value = false;
                                        fIgnoreChange = false;
                                    }
                                }
                            }
                        }
                    }
                }

                if (_DataGrid.Columns[e.ColumnIndex].Name == "DEV_CODE")
                {
                    if (_DataGrid.Rows[e.RowIndex].Cells["DEVS_DEVPRI"].Value == DBNull.Value)
                    {
                        fIgnoreChange = true;
                        _DataGrid.Rows[e.RowIndex].Cells["DEVS_DEVPRI"].Value = false;
                        fIgnoreChange = false;
                    }
                    if (_DataGrid.Rows[e.RowIndex].Cells["DEVS_DEVDIV"].Value == DBNull.Value)
                    {
                        fIgnoreChange = true;
                        _DataGrid.Rows[e.RowIndex].Cells["DEVS_DEVDIV"].Value = false;
                        fIgnoreChange = false;
                    }
                    tab_Dev.Text = _Divers.Iif_langue(Globals.Langue, "Devise", "Currency", "Divisa") + " - " +
                        (_DataGrid.Rows[e.RowIndex].Cells["DEV_CODE"].Value == null ? "" : _DataGrid.Rows[e.RowIndex].Cells["DEV_CODE"].Value.ToString().Trim());
                }
            }
        }

        /// <summary>
        /// Called by the grid and by _DataGrid_DefaultValuesNeeded with a string sender. Rows whose
        /// key is DBNull are ignored. The history is read once per key and then served from
        /// _DicDevises, so unsaved history edits are still there when the user comes back to the
        /// row.
        /// </summary>
        private void _DataGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (e.RowIndex < _DataGrid.Rows.Count)
                {
                    if (_DataGrid.Rows[e.RowIndex].Cells["DEV_DATEMAJ"].Value != DBNull.Value)
                    {
                        string pRecord = null;
                        if (sender is string)
                        {
                            pRecord = sender.ToString();
                        }
                        else
                        {
                            if (_DataGrid.Rows[e.RowIndex].Cells["DEV_DATEMAJ"].Value == null)
                            {
                                return;
                            }
                            pRecord = _DataGrid.Rows[e.RowIndex].Cells["DEV_DATEMAJ"].Value.ToString();
                        }

                        DataTable vHisto = null;
                        tab_Dev.Text = _Divers.Iif_langue(Globals.Langue, "Devise", "Currency", "Divisa") + " - " +
                        (_DataGrid.Rows[e.RowIndex].Cells["DEV_CODE"].Value == null ? "" : _DataGrid.Rows[e.RowIndex].Cells["DEV_CODE"].Value.ToString().Trim());

                        fHistoChangedDev = pRecord;

                        if (!_DicDevises.ContainsKey(fHistoChangedDev))
                        {
                            // The key bound as @DEV_CODE is the row's DEV_DATEMAJ value. When no
                            // stored rows match, the empty result still carries the columns and
                            // becomes that currency's editable history.
                            string lString = @"Select *
                        From DEVK
                        Where DEVK.DEV_CODE = @DEV_CODE ";

                            DataSet lDS = Api.Zselect(Globals.RepData, lString, new MercatorApi.MercatorSqlParam("@DEV_CODE", fHistoChangedDev, SqlDbType.Char));

                            // A failed history read disables both tab areas, as a failed initial
                            // load does.
                            if (lDS == null)
                            {
                                tab_Main.Enabled = false;
                                tabCommandes.Enabled = false;
                                return;
                            }
                            else
                            {
                                vHisto = lDS.Tables[0];
                                _DicDevises.Add(fHistoChangedDev, vHisto);
                            }

                        }
                        else
                        {
                            vHisto = _DicDevises[fHistoChangedDev];
                        }

                        _Grid2.AutoGenerateColumns = false;
                        _Grid2.AllowUserToAddRows = true;
                        _Grid2.AllowFilter = false;
                        // True only on the first binding. The handlers below are attached once, so
                        // re-entering rows does not stack duplicate subscriptions. The columns are
                        // cleared and rebuilt on every binding.
                        bool lHistoGridTransfo = _Grid2.DataSource == null;
                        _Grid2.Columns.Clear();
                        _Grid2.DataSource = vHisto;

                        DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn dcDEVK_DATE = new DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn();
                        dcDEVK_DATE.Name = "DEVK_DATE";
                        dcDEVK_DATE.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
                        dcDEVK_DATE.HeaderText = _Divers.Iif_langue(Globals.Langue, "Date", "Date", "Date");
                        dcDEVK_DATE.Width = 100;
                        dcDEVK_DATE.DataPropertyName = "DEVK_DATE";
                        dcDEVK_DATE.SortMode = DataGridViewColumnSortMode.NotSortable;
                        dcDEVK_DATE.AutoAdvance = true;
                        // The date editor does not accept dates before 2000.
                        dcDEVK_DATE.MinDate = new DateTime(2000, 01, 01);
                        int index = _Grid2.Columns.Add(dcDEVK_DATE);

                        DataGridViewDoubleTextBoxColumn dcDEVK_DEVCOU = new DataGridViewDoubleTextBoxColumn();
                        // Name and binding follow fMinimChanged, so the same header edits either
                        // DEVK_DEVMIN or DEVK_DEVCOU, shown with four decimals.
                        dcDEVK_DEVCOU.Name = fMinimChanged ? "DEVK_DEVMIN" : "DEVK_DEVCOU";
                        dcDEVK_DEVCOU.HeaderText = _Divers.Iif_langue(Globals.Langue, "Coefficient", "Exchange rate", "Coefiziente");
                        dcDEVK_DEVCOU.Width = 95;
                        dcDEVK_DEVCOU.DisplayFormat = "N4";
                        dcDEVK_DEVCOU.DataPropertyName = fMinimChanged ? "DEVK_DEVMIN" : "DEVK_DEVCOU";
                        dcDEVK_DEVCOU.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        dcDEVK_DEVCOU.SortMode = DataGridViewColumnSortMode.NotSortable;
                        dcDEVK_DEVCOU.Increment = 0;
                        _Grid2.Columns.Add(dcDEVK_DEVCOU);

                        if (lHistoGridTransfo)
                        {
                            _Grid2.RowEnter += new DataGridViewCellEventHandler(_Grid2_RowEnter);
                            _Grid2.DefaultValuesNeeded += new DataGridViewRowEventHandler(_Grid2_DefaultValuesNeeded);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// When the date column is current and the entered row's date is 1 January 1900, the whole
        /// date column becomes read-only. The setting stays until another row is entered with the
        /// date column current. Rows with that date also cannot be deleted.
        /// </summary>
        void _Grid2_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex >= 0)
                {
                    if (_Grid2.Columns[e.ColumnIndex].Name == "DEVK_DATE")
                    {
                        if (_Grid2.Rows[e.RowIndex].Cells["DEVK_DATE"].Value != DBNull.Value)
                        {
                            _Grid2.Columns["DEVK_DATE"].ReadOnly = Convert.ToDateTime(_Grid2.Rows[e.RowIndex].Cells["DEVK_DATE"].Value) == new DateTime(1900, 1, 1);
                        }
                    }
                }
            }
        }
        private void _btnAnnuler_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Adds the row to the bound DataTable, where it gets state Added and so counts as a
        /// change. On the currency tab no RowEnter call is made, so the new row's history loads
        /// when the user enters it.
        /// </summary>
        private void _MenuItem_Nouvelle_Execute(object sender, EventArgs e)
        {
            if (tab_Main.SelectedIndex == 0)
            {   //créer un nouvelle devise 
                DataTable lTable = (DataTable)_DataGrid.DataSource;
                DataRow lNewRow = lTable.NewRow();
                lNewRow["DEV_DATEMAJ"] = Api.Ident();
                lNewRow["DEVS_DEVPRI"] = false;
                lNewRow["DEVS_DEVDIV"] = false;
                lNewRow["DEV_CODE"] = "";
                lNewRow["DEV_LIB"] = "";
                lNewRow["DEVS_DEVRAP"] = 0;
                lNewRow["DEVS_DEVMIN"] = 0;
                lNewRow["DEVK_DEVCOU"] = 0;

                lTable.Rows.Add(lNewRow);
            }
            else
            {  // cas ou on est sur l'onglet des historiques 
                DataTable lTable = (DataTable)_Grid2.DataSource;
                DataRow lNewRow = lTable.NewRow();
                lNewRow["DEVK_DATE"] = DateTime.Now.Date;
                lNewRow[fMinimChanged ? "DEVK_DEVMIN" : "DEVK_DEVCOU"] = 1;
                lTable.Rows.Add(lNewRow);
            }
        }

        /// <summary>
        /// On the currency tab the last remaining row cannot be removed. Rows.Remove detaches the
        /// row instead of marking it Deleted, so the deletion is known only through _DicDevisesSup.
        /// Its cached history is dropped so save does not write it. If the grid's placeholder row
        /// is selected, its index equals the table row count and nothing is removed.
        /// </summary>
        private void _MenuItem_Suppr_Execute(object sender, EventArgs e)
        {
            if (tab_Main.SelectedIndex == 0)
            {
                DataTable lTable = (DataTable)_DataGrid.DataSource;
                if (lTable.Rows.Count == 1)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible de supprimer ce dernier enregistrement.",
                        "Can't erase this last column",
                        "Imposible eliminar esta ultima collumna."));

                    return;
                }
                else
                {
                    if (_DataGrid.SelectedCells != null)
                    {
                        if (_DataGrid.SelectedCells.Count > 0)
                        {
                            if (_DataGrid.SelectedCells[0].RowIndex < lTable.Rows.Count)
                            {
                                string lCode = lTable.Rows[_DataGrid.SelectedCells[0].RowIndex]["DEV_DATEMAJ"].ToString();
                                if (lCode != "")
                                {
                                    // The delete list is keyed by DEV_DATEMAJ, so a row without a
                                    // key is removed from the grid but never deleted in the
                                    // database.
                                    _DicDevisesSup.Add(lCode, lTable.Rows[_DataGrid.SelectedCells[0].RowIndex]["DEV_CODE"].ToString());
                                }
                                lTable.Rows.Remove(lTable.Rows[_DataGrid.SelectedCells[0].RowIndex]);
                                if (_DicDevises.ContainsKey(lCode))
                                {
                                    _DicDevises.Remove(lCode);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // History rows dated 1 January 1900 are refused with a message; any other row's
                // key is queued for deletion and the row is detached.
                DataTable lTable2 = (DataTable)_Grid2.DataSource;
                if (_Grid2.SelectedCells != null)
                {
                    if (_Grid2.SelectedCells.Count > 0)
                    {
                        if (_Grid2.SelectedCells[0].RowIndex < lTable2.Rows.Count)
                        {
                            if (Convert.ToDateTime(lTable2.Rows[_Grid2.SelectedCells[0].RowIndex]["DEVK_DATE"]) == new DateTime(1900, 1, 1))
                            {
                                Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 13));
                                return;
                            }
                            _DicHistoSup.Add(lTable2.Rows[_Grid2.SelectedCells[0].RowIndex]["DEV_DATEMAJ"].ToString());
                            lTable2.Rows.Remove(lTable2.Rows[_Grid2.SelectedCells[0].RowIndex]);
                        }
                    }
                }
            }
        }
        #endregion

        #region Méthodes priv.
        /// <summary>
        /// Returns false after a save, when the save button is disabled or when nothing was loaded.
        /// Otherwise it returns true for any queued deletion, a decimals change, or any Added or
        /// Modified row in the currency table or in a cached history table. Editing one history
        /// rate, for example, marks that row Modified and is enough.
        /// </summary>
        private bool fFormHasChanged()
        {
            if (vCheckClosed || !_btnRecord.Enabled)
            {
                return false;
            }

            if (_DataGrid.DataSource == null)
            {
                return false;
            }

            if (_DicDevisesSup.Count > 0 || _DicHistoSup.Count > 0)
            {
                return true;
            }
            if (fFormHasChanged2)
            {
                return true;
            }

            DataTable lTable = (DataTable)_DataGrid.DataSource;
            foreach (DataRow lRow in lTable.Rows)
            {
                if (lRow.RowState == DataRowState.Added || lRow.RowState == DataRowState.Modified)
                {
                    return true;
                }
            }

            foreach (DataTable lTableH in _DicDevises.Values)
            {
                foreach (DataRow lRow in lTableH.Rows)
                {
                    if (lRow.RowState == DataRowState.Added || lRow.RowState == DataRowState.Modified)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// With no pending change the form just closes. Otherwise every row needs a non-blank code:
        /// with a blank code in the second row, idx is 1 and focus moves to grid row 1, column 0.
        /// This relies on grid rows following table order.
        /// </summary>
        private void _btnOK_Click(object sender, EventArgs e)
        {

            if (fFormHasChanged())
            {
                if (!vCheckClosed)
                {
                    DataTable lTable = (DataTable)_DataGrid.DataSource;
                    int idx = 0;
                    foreach (DataRow lRow in lTable.Rows)
                    {
                        if (lRow["DEV_CODE"] == DBNull.Value || lRow["DEV_CODE"].ToString().Trim() == "")
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le code de la devise ne peut être vierge.",
                                "The currency code can't be blank",
                                "The Codize de la devize can't estar mojado"));
                            _DataGrid.CurrentCell = _DataGrid.Rows[idx].Cells[0];
                            return;
                        }
                        idx = idx + 1;
                    }

                    // A single pass picks the primary code and its key from P and the settlement
                    // code from D. With several P rows, the last one in table order wins.
                    string lNewDevise = null;
                    string lNewLib = null;
                    string lDEV_DATEMAJ = null;
                    foreach (DataRow lRow in lTable.Rows)
                    {
                        if (lRow["DEVS_DEVPRI"] != DBNull.Value)
                        {
                            if (Convert.ToBoolean(lRow["DEVS_DEVPRI"]))
                            {
                                lNewDevise = lRow["DEV_CODE"].ToString().Trim();
                                lDEV_DATEMAJ = lRow["DEV_DATEMAJ"].ToString().Trim();
                            }
                        }
                        if (lRow["DEVS_DEVDIV"] != DBNull.Value)
                        {

                            if (Convert.ToBoolean(lRow["DEVS_DEVDIV"]))
                            {
                                lNewLib = lRow["DEV_CODE"].ToString().Trim();
                            }
                        }
                    }
                    if (lNewDevise == null || lNewDevise == "")
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucune devise 'Publication' n'a été choisie.",
                                     "No currency 'Publication' is selected.",
                                     "No moneda 'Publication' esta elegido."));
                        return;
                    }

                    if (lNewLib == null || lNewLib == "")
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucune devise 'Dévise de règlement' n'a été choisie.",
                        "No currency 'Dévise de règlement'has no value.",
                        "No moneda 'Dévise de règlement' no tiene valor."));
                        return;
                    }

                    // An empty previous value skips the question. Answering no stops the save with
                    // nothing written.
                    if (fDevisePrecedente != "")
                    {
                        if (fDevisePrecedente != lNewDevise)
                        {
                            if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "Attention, les éléments dépendants de la devise '{0}' seront effacés si la devise '{1}' est sauvegardée. Souhaitez-vous sauvegarder votre nouveau choix ?",
                              "Attention, the selected currency '{0}' is treated in another Module, the devise '{1}' the currency will be erased  can choose your selection. ?",
                              "Attention, the selected currency '{0}' esta tratada en another Module, the devise '{1}' the currency se borrará otra elección iras. ?"), fDevisePrecedente, lNewDevise)))
                            {
                                return;
                            }
                        }
                    }
                    // cas libellé de la devise de réglement :
                    if (fMonnaiePrecedente != "")
                    {
                        if (fMonnaiePrecedente != lNewLib)
                        {
                            if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "Attention, les éléments dépendants de la devise de réglement '{0}' seront effacés si le libellé de la devise de réglement '{1}' est sauvegardé. Souhaitez-vous sauvegarder votre nouveau choix ?",
                              "Attention, the selected settlement currency '{0}' is treated in another Module, the setteled currency '{1}' the currency will be erased  can choose your selection. ?",
                              "Attention, la selected settlement currency '{0}' esta treated in another Module, the settled currency '{1}' se Borrará otra elección iras. ?"), fMonnaiePrecedente, lNewLib)))
                            {
                                return;
                            }
                        }
                    }
                    // If no connection is obtained, the method returns silently and all edits stay
                    // in the form.
                    MercatorSqlConnection lCon = new MercatorSqlConnection(Globals.RepDataValue, true);
                    if (lCon.Connection == null)
                    {
                        return;
                    }
                    // Each step below reuses one command with a fresh parameter set per row. Any
                    // failed execution rolls back, closes the connection and returns, leaving the
                    // form open with its edits.
                    SqlTransaction lTrans = lCon.Connection.BeginTransaction();
                    try
                    {
                        using (SqlCommand lCmd = new SqlCommand("Delete from DEV where DEV_CODE = @DEV_CODE", lCon.Connection, lTrans))
                        {
                            foreach (KeyValuePair<string, string> lPair in _DicDevisesSup)
                            {
                                // Parameters are cleared after each execution so the next key
                                // binds a new @DEV_CODE. The customizer may change the command
                                // before every run.
                                lCmd.Parameters.Add("@DEV_CODE", SqlDbType.Char, 10).Value = lPair.Key;

                                if (fOverCustomizer != null && fOverCustomizer is ISqlCommandUpdater)
                                {
                                    ISqlCommandUpdater sqlCommandUpdater = (ISqlCommandUpdater)fOverCustomizer;
                                    sqlCommandUpdater.SqlCommandUpdate(lCmd, this);
                                }
                                // Progress text naming the item is stored before each execution.
                                Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Suppression de la devise '", "Deleting the devise '", "Eliminacion de la Codize de la devise '") + lPair.Value;
                                if (!Api.SqlExec(lCmd))
                                {
                                    Api.SafeRollback(lTrans);
                                    lCon.Connection.Close();
                                    lCon.Connection.Dispose();
                                    return;
                                }
                                else
                                {
                                    lCmd.Parameters.Clear();
                                }
                            }
                        }

                        // History deletions bind each queued DEV_DATEMAJ value in the same way.
                        using (SqlCommand lCmd = new SqlCommand(StringPool.GetString(1480093), lCon.Connection, lTrans))
                        {
                            foreach (string lPair in _DicHistoSup)
                            {
                                lCmd.Parameters.Add("@DEV_DATEMAJ", SqlDbType.Char, 10).Value = lPair;

                                if (fOverCustomizer != null && fOverCustomizer is ISqlCommandUpdater)
                                {
                                    ISqlCommandUpdater sqlCommandUpdater = (ISqlCommandUpdater)fOverCustomizer;
                                    sqlCommandUpdater.SqlCommandUpdate(lCmd, this);
                                }
                                Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Suppression de la devise '", "Deleting the devise '", "Eliminacion de la Codize de la devise '") + " " + lPair;
                                if (!Api.SqlExec(lCmd))
                                {
                                    Api.SafeRollback(lTrans);
                                    lCon.Connection.Close();
                                    lCon.Connection.Dispose();
                                    return;
                                }
                                else
                                {
                                    lCmd.Parameters.Clear();
                                }
                            }
                        }
                        // When the rate column exists, the update text is rewritten by three
                        // pool-string replacements, and one extra Float parameter is bound below.
                        string lSqlCommandText = StringPool.GetString(1480203);
                        if (_DataGrid.Columns.Contains("DEVK_DEVCOU"))
                        {
                            lSqlCommandText = lSqlCommandText.Replace(StringPool.GetString(1480715), StringPool.GetString(1480752))
                                .Replace(StringPool.GetString(1480823), StringPool.GetString(1480844))
                                .Replace(StringPool.GetString(1480881), StringPool.GetString(1480904));
                        }

                        // Only rows that have both a key and a non-blank code and whose state is
                        // Added or Modified are sent; unchanged rows produce no command.
                        using (SqlCommand lCmd = new SqlCommand(lSqlCommandText, lCon.Connection, lTrans))
                        {
                            foreach (DataRow lRow in lTable.Rows)
                            {
                                if (lRow["DEV_DATEMAJ"] != DBNull.Value)
                                {
                                    if (lRow["DEV_CODE"] != DBNull.Value)
                                    {
                                        if (lRow["DEV_DATEMAJ"].ToString() != "")
                                        {
                                            if (lRow["DEV_CODE"].ToString().Trim() != "")
                                            {
                                                if (lRow.RowState == DataRowState.Added || lRow.RowState == DataRowState.Modified)
                                                {
                                                    lCmd.Parameters.Add("@DEV_CODE", SqlDbType.Char, 10).Value = lRow["DEV_DATEMAJ"].ToString() == "" ? Api.Ident() : lRow["DEV_DATEMAJ"];
                                                    lCmd.Parameters.Add(StringPool.GetString(741336), SqlDbType.Char).Value = lRow["DEV_CODE"];
                                                    lCmd.Parameters.Add(StringPool.GetString(1480945), SqlDbType.Int).Value = lRow["DEVS_DEVRAP"];
                                                    lCmd.Parameters.Add(StringPool.GetString(1480954), SqlDbType.Int).Value = lRow["DEVS_DEVMIN"];
                                                    lCmd.Parameters.Add(StringPool.GetString(1480969), SqlDbType.Char).Value = lRow["DEV_LIB"].ToString();
                                                    if (_DataGrid.Columns.Contains("DEVK_DEVCOU"))
                                                    {
                                                        lCmd.Parameters.Add(StringPool.GetString(1480988), SqlDbType.Float).Value = lRow["DEVK_DEVCOU"];
                                                    }

                                                    if (fOverCustomizer != null && fOverCustomizer is ISqlCommandUpdater)
                                                    {
                                                        ISqlCommandUpdater sqlCommandUpdater = (ISqlCommandUpdater)fOverCustomizer;
                                                        sqlCommandUpdater.SqlCommandUpdate(lCmd, this);
                                                    }
                                                    Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Mise à jour de la devise '", "Updating the devise '", "Actualizacion de la Codize de la devise '") + lRow["DEV_CODE"].ToString();
                                                    if (!Api.SqlExec(lCmd))
                                                    {
                                                        Api.SafeRollback(lTrans);
                                                        lCon.Connection.Close();
                                                        lCon.Connection.Dispose();
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        lCmd.Parameters.Clear();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        using (SqlCommand lCmd = new SqlCommand("", lCon.Connection, lTrans))
                        {

                            foreach (KeyValuePair<string, DataTable> lPair in _DicDevises)
                            {
                                // History tables are written only when their key is found in the
                                // DEV_DATEMAJ column of the grid's rows. Cached tables whose key is
                                // not found there are left out of the batch without any message.
                                if (lTable.Select(string.Format("DEV_DATEMAJ = '{0}'", MercatorApi.Api.UnquoteSql(lPair.Key))).Length != 0)
                                {
                                    // Builds one SQL batch per matched history table: a header,
                                    // one formatted part per row with its date, rate and
                                    // reciprocal, then a trailer that uses the last row in table
                                    // order. Every row of the table is rewritten, not only the
                                    // changed ones.
                                    StringBuilder lSB = new StringBuilder(StringPool.GetString(1481005));

                                    foreach (DataRow lRow in lPair.Value.Rows)
                                    {
                                        if (fMinimChanged)
                                        {
                                            // Derives the unedited column as the reciprocal: a
                                            // rate of 1.25 gives 1 / 1.25 = 0.8. A zero value
                                            // makes the decimal division throw, so the method
                                            // leaves through the finally block without a commit.
                                            lRow["DEVK_DEVCOU"] = new decimal(1) / Convert.ToDecimal(lRow["DEVK_DEVMIN"]);
                                        }
                                        else
                                        {
                                            lRow["DEVK_DEVMIN"] = new decimal(1) / Convert.ToDecimal(lRow["DEVK_DEVCOU"]);
                                        }
                                        lSB.AppendFormat(StringPool.GetString(1481078),
                                            MercatorApi.Api.DateTimeSqlString(Convert.ToDateTime(lRow["DEVK_DATE"])),
                                            lRow["DEVK_DEVCOU"],
                                            lRow["DEVK_DEVMIN"]);
                                    }
                                    lSB.AppendFormat(StringPool.GetString(1481270),
                                        lPair.Value.Rows[lPair.Value.Rows.Count - 1]["DEVK_DEVCOU"],
                                        lPair.Value.Rows[lPair.Value.Rows.Count - 1]["DEVK_DEVMIN"]);

                                    // The history key is bound as @DEV_CODE for the batch, and the
                                    // parameters are cleared after it runs.
                                    lCmd.Parameters.Add("@DEV_CODE", SqlDbType.Char, 10).Value = lPair.Key;
                                    lCmd.CommandText = lSB.ToString();
                                    if (!Api.SqlExec(lCmd))
                                    {
                                        Api.SafeRollback(lTrans);
                                        lCon.Connection.Close();
                                        lCon.Connection.Dispose();
                                        return;
                                    }
                                    else
                                    {
                                        lCmd.Parameters.Clear();
                                    }
                                }
                            }
                        }

                        // Final settings update with the new primary code, the settlement code and
                        // the decimal count as text. Outside Multi mode, when the flag was read as
                        // true, OPE_MINIM is reset to 0.
                        lSqlCommandText = StringPool.GetString(1481375);
                        if (fMonnaieFlag && Globals.RunningPartValue != RunningPartEnum.Multi)
                        {
                            lSqlCommandText += ", OPE_MINIM = 0";
                        }
                        using (SqlCommand lCmd = new SqlCommand(lSqlCommandText, lCon.Connection, lTrans))
                        {
                            lCmd.Parameters.Add("@DEVCODE", SqlDbType.Char).Value = lNewDevise;
                            lCmd.Parameters.Add("@LIB_MONNAIE", SqlDbType.Char).Value = lNewLib;
                            lCmd.Parameters.Add("@CHANGEMONAIE", SqlDbType.Char).Value = vDecDev_IntegerInput.Value.ToString();//valeur de la decimal saisie
                            if (!Api.SqlExec(lCmd))
                            {
                                Api.SafeRollback(lTrans);
                                lCon.Connection.Close();
                                lCon.Connection.Dispose();
                                return;
                            }
                        }
                        // Commit happens only after every step above has succeeded.
                        lTrans.Commit();
                        lCon.Connection.Close();
                        lCon.Connection.Dispose();

                        // Outside Multi mode the in-memory parameters are updated to the saved
                        // values. The display picture is 9 followed, when decimals are above 0, by
                        // a dot and the Api.Replicate result for that count.
                        if (Globals.RunningPart != RunningPartEnum.Multi)
                        {
                            Globals.ParamsMap[StringPool.GetString(182119)] = lNewDevise;
                            Globals.ParamsMap[StringPool.GetString(806154)] = lDEV_DATEMAJ;
                            Globals.ParamsMap[StringPool.GetString(568036)] = lNewLib;
                            Globals.ParamsMap[StringPool.GetString(806154)] = vDecDev_IntegerInput.Value.ToString();
                            Globals.PictBase = "9" + (vDecDev_IntegerInput.Value > 0 ? "." + Api.Replicate("9", vDecDev_IntegerInput.Value) : "");
                        }

                        // Voir si on se retrouve en mode mono pour la maj du tout modifiable
                        if (Globals.TunnelInstance != null)
                        {
                            if (Globals.RunningPart != RunningPartEnum.Multi)
                            {
                                string lCommand = String.Format("Change Devise {0} {1} {2}", Api.UnquoteFox(lNewDevise), Api.UnquoteFox(lNewLib), vDecDev_IntegerInput.Value);
                                Globals.TunnelInstance.DoCmd(lCommand, true);
                            }
                        }

                        // Setting vCheckClosed before Close keeps FormClosing from asking about
                        // changes that are already saved.
                        vCheckClosed = true;
                        this.Close();
                    }
                    finally
                    {
                        // Runs on every exit from the try, including the early returns and
                        // exceptions, so the transaction object is always disposed.
                        if (lTrans != null)
                        {
                            lTrans.Dispose();
                        }
                    }
                }
            }
            else
            {
                this.Close();
            }
        }
        /// <summary>
        /// Changes to the decimals input are recorded only once fullInitialized is true.
        /// </summary>
        private void _SaveControl_Execute(object sender, EventArgs e)
        {
            if (fullInitialized)
            {
                this.fFormHasChanged2 = true;
            }
        }
        /// <summary>
        /// Passes the form to the customizer's load hook when it implements that interface.
        /// </summary>
        private void _Form_Load(object sender, EventArgs e)
        {
            if (fOverCustomizer != null)
            {
                if (fOverCustomizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer loadCustomizer = (IFormLoadCustomizer)fOverCustomizer;
                    loadCustomizer.FormLoadCustomize(this);
                }
            }
        }
        /// <summary>
        /// Same pattern for the closed hook, which runs after FormClosing has allowed the close.
        /// </summary>
        private void _Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // customize via callee lors de la fermeture du formulaire
            if (fOverCustomizer != null)
            {
                if (fOverCustomizer is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer closedCustomizer = (IFormClosedCustomizer)fOverCustomizer;
                    closedCustomizer.FormClosedCustomize(this);
                }
            }
        }
        #endregion

        #region Méthodes pub.

        /// <summary>
        /// Routes the interface call through Form.Close, so the unsaved-change prompt still
        /// applies.
        /// </summary>
        void IExternalForm.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Forwards to the form's own Name.
        /// </summary>
        string IExternalForm.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        #endregion

        #region Concepteur

        private IContainer components;
        private BleuPro tabCommandes;
        private ButtonXPro _btnLignes;
        private ButtonItemPro _MenuItem_Nouvelle;
        private ButtonItemPro _MenuItem_Suppr;
        private ButtonXPro _btnRecord;
        private ButtonXPro _btnAnnuler;
        private TabControlClassic tab_Main;
        private TabPage tab_DataGrid;
        private TabPage tab_Dev;
        private DataGridViewXPro _DataGrid;
        private LabelX vDevise_LabelX;
        private DevComponents.Editors.IntegerInput vDecDev_IntegerInput;
        private DataGridViewXPro _Grid2;
        private LabelX vOperation_LabelX;

        /// <summary>
        /// Disposes the designer container, which owns both grids, before the base form cleanup.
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
        /// Designer layout. The constructor later overrides several values set here: the grids'
        /// AllowUserToAddRows and Columns are replaced after this runs, the label and tab texts are
        /// reset per language, and the decimals maximum of 5 becomes 9 under IsMajuro. The save
        /// button is wired to _btnOK_Click and the decimals input to _SaveControl_Execute.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ParamCurrenciesForm));
            this.tabCommandes = new BleuPro();
            this._btnRecord = new ButtonXPro();
            this._btnAnnuler = new ButtonXPro();
            this._btnLignes = new ButtonXPro();
            this._MenuItem_Suppr = new ButtonItemPro();
            this._MenuItem_Nouvelle = new ButtonItemPro();
            this.tab_Main = new TabControlClassic();
            this.tab_DataGrid = new TabPage();
            this.vOperation_LabelX = new LabelX();
            this.vDecDev_IntegerInput = new DevComponents.Editors.IntegerInput();
            this.vDevise_LabelX = new LabelX();
            this._DataGrid = new DataGridViewXPro(this.components);
            this.tab_Dev = new TabPage();
            this._Grid2 = new DataGridViewXPro(this.components);
            this.tabCommandes.SuspendLayout();
            this.tab_Main.SuspendLayout();
            this.tab_DataGrid.SuspendLayout();
            ((ISupportInitialize)(this.vDecDev_IntegerInput)).BeginInit();
            ((ISupportInitialize)(this._DataGrid)).BeginInit();
            this.tab_Dev.SuspendLayout();
            ((ISupportInitialize)(this._Grid2)).BeginInit();
            this.SuspendLayout();
            // 
            // tabCommandes
            // 
            this.tabCommandes.Controls.Add(this._btnRecord);
            this.tabCommandes.Controls.Add(this._btnAnnuler);
            this.tabCommandes.Controls.Add(this._btnLignes);
            this.tabCommandes.Dock = DockStyle.Bottom;
            this.tabCommandes.Location = new Point(0, 345);
            this.tabCommandes.MaximumSize = new Size(0, 0);
            this.tabCommandes.MinimumSize = new Size(0, 0);
            this.tabCommandes.Name = StringPool.GetString(352758);
            this.tabCommandes.PrefUserName = null;
            this.tabCommandes.Size = new Size(577, 58);
            this.tabCommandes.TabIndex = 1;
            // 
            // _btnRecord
            // 
            this._btnRecord.AccessibleRole = AccessibleRole.PushButton;
            this._btnRecord.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._btnRecord.Image = Resources2.saveclose32;
            this._btnRecord.Location = new Point(440, 5);
            this._btnRecord.Name = StringPool.GetString(352775);
            this._btnRecord.Size = new Size(120, 48);
            this._btnRecord.SubItemsExpandWidth = 16;
            this._btnRecord.TabIndex = 2;
            this._btnRecord.Text = StringPool.GetString(352808);
            this._btnRecord.TextE = StringPool.GetString(352831);
            this._btnRecord.TextN = StringPool.GetString(352840);
            this._btnRecord.Click += new EventHandler(this._btnOK_Click);
            // 
            // _btnAnnuler
            // 
            this._btnAnnuler.AccessibleRole = AccessibleRole.PushButton;
            this._btnAnnuler.DialogResult = DialogResult.Cancel;
            this._btnAnnuler.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._btnAnnuler.Image = Resources2.cancelclose32;
            this._btnAnnuler.Location = new Point(308, 6);
            this._btnAnnuler.Name = StringPool.GetString(352855);
            this._btnAnnuler.Size = new Size(120, 48);
            this._btnAnnuler.SubItemsExpandWidth = 16;
            this._btnAnnuler.TabIndex = 1;
            this._btnAnnuler.Text = StringPool.GetString(8831);
            this._btnAnnuler.TextE = StringPool.GetString(22144);
            this._btnAnnuler.TextN = StringPool.GetString(352888);
            this._btnAnnuler.Click += new EventHandler(this._btnAnnuler_Click);
            // 
            // _btnLignes
            // 
            this._btnLignes.AccessibleRole = AccessibleRole.PushButton;
            this._btnLignes.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._btnLignes.Image = Resources2.wrem32;
            this._btnLignes.Location = new Point(12, 5);
            this._btnLignes.Name = StringPool.GetString(352907);
            this._btnLignes.Size = new Size(120, 48);
            this._btnLignes.SubItems.AddRange(new BaseItem[] {
            this._MenuItem_Suppr,
            this._MenuItem_Nouvelle});
            this._btnLignes.SubItemsExpandWidth = 16;
            this._btnLignes.TabIndex = 0;
            this._btnLignes.Text = StringPool.GetString(352940);
            this._btnLignes.TextE = StringPool.GetString(352971);
            this._btnLignes.TextN = StringPool.GetString(352988);
            // 
            // _MenuItem_Suppr
            // 
            this._MenuItem_Suppr.GlobalItem = false;
            this._MenuItem_Suppr.Image = Resources2.wrem16;
            this._MenuItem_Suppr.Image32 = Resources2.wrem32;
            this._MenuItem_Suppr.Name = StringPool.GetString(353017);
            this._MenuItem_Suppr.Text = StringPool.GetString(352940);
            this._MenuItem_Suppr.TextE = StringPool.GetString(353062);
            this._MenuItem_Suppr.TextN = StringPool.GetString(353085);
            this._MenuItem_Suppr.Execute += new ButtonItemPro.ExecuteHandler(this._MenuItem_Suppr_Execute);
            // 
            // _MenuItem_Nouvelle
            // 
            this._MenuItem_Nouvelle.GlobalItem = false;
            this._MenuItem_Nouvelle.Image = Resources2.wadd16;
            this._MenuItem_Nouvelle.Image32 = Resources2.wadd32;
            this._MenuItem_Nouvelle.Name = StringPool.GetString(353114);
            this._MenuItem_Nouvelle.Text = StringPool.GetString(353153);
            this._MenuItem_Nouvelle.TextE = StringPool.GetString(352971);
            this._MenuItem_Nouvelle.TextN = StringPool.GetString(352988);
            this._MenuItem_Nouvelle.Execute += new ButtonItemPro.ExecuteHandler(this._MenuItem_Nouvelle_Execute);
            // 
            // tab_Main
            // 
            this.tab_Main.Controls.Add(this.tab_DataGrid);
            this.tab_Main.Controls.Add(this.tab_Dev);
            this.tab_Main.Dock = DockStyle.Fill;
            this.tab_Main.Location = new Point(0, 0);
            this.tab_Main.Name = StringPool.GetString(713842);
            this.tab_Main.SelectedIndex = 0;
            this.tab_Main.Size = new Size(577, 345);
            this.tab_Main.TabIndex = 0;
            // 
            // tab_DataGrid
            // 
            this.tab_DataGrid.BackColor = Color.White;
            this.tab_DataGrid.Controls.Add(this.vOperation_LabelX);
            this.tab_DataGrid.Controls.Add(this.vDecDev_IntegerInput);
            this.tab_DataGrid.Controls.Add(this.vDevise_LabelX);
            this.tab_DataGrid.Controls.Add(this._DataGrid);
            this.tab_DataGrid.Location = new Point(4, 22);
            this.tab_DataGrid.Name = StringPool.GetString(876744);
            this.tab_DataGrid.Padding = new Padding(3);
            this.tab_DataGrid.Size = new Size(569, 319);
            this.tab_DataGrid.TabIndex = 0;
            this.tab_DataGrid.Text = "Fichinje de donnees";
            // 
            // vOperation_LabelX
            // 
            this.vOperation_LabelX.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.vOperation_LabelX.BackgroundStyle.Class = "";
            this.vOperation_LabelX.BackgroundStyle.CornerType = eCornerType.Square;
            this.vOperation_LabelX.Location = new Point(384, 291);
            this.vOperation_LabelX.Name = StringPool.GetString(725100);
            this.vOperation_LabelX.Size = new Size(177, 23);
            this.vOperation_LabelX.TabIndex = 3;
            this.vOperation_LabelX.Text = StringPool.GetString(1483096);
            this.vOperation_LabelX.TextAlignment = StringAlignment.Far;
            // 
            // vDecDev_IntegerInput
            // 
            this.vDecDev_IntegerInput.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.vDecDev_IntegerInput.BackgroundStyle.Class = StringPool.GetString(9244);
            this.vDecDev_IntegerInput.BackgroundStyle.CornerType = eCornerType.Square;
            this.vDecDev_IntegerInput.ButtonFreeText.Shortcut = eShortcut.F2;
            this.vDecDev_IntegerInput.Location = new Point(161, 292);
            this.vDecDev_IntegerInput.MaxValue = 5;
            this.vDecDev_IntegerInput.MinValue = 0;
            this.vDecDev_IntegerInput.Name = StringPool.GetString(1483117);
            this.vDecDev_IntegerInput.ShowUpDown = true;
            this.vDecDev_IntegerInput.Size = new Size(46, 20);
            this.vDecDev_IntegerInput.TabIndex = 2;
            this.vDecDev_IntegerInput.ValueChanged += new EventHandler(this._SaveControl_Execute);
            // 
            // vDevise_LabelX
            // 
            this.vDevise_LabelX.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.vDevise_LabelX.BackgroundStyle.Class = "";
            this.vDevise_LabelX.BackgroundStyle.CornerType = eCornerType.Square;
            this.vDevise_LabelX.Location = new Point(8, 290);
            this.vDevise_LabelX.Name = StringPool.GetString(1483160);
            this.vDevise_LabelX.Size = new Size(139, 23);
            this.vDevise_LabelX.TabIndex = 1;
            this.vDevise_LabelX.Text = "Divisa";
            this.vDevise_LabelX.TextAlignment = StringAlignment.Far;
            // 
            // _DataGrid
            // 
            this._DataGrid.AllowUserToAddRows = false;
            this._DataGrid.AllowUserToDeleteRows = false;
            this._DataGrid.AllowUserToOrderColumns = true;
            this._DataGrid.AutoEnterPressedIgnoredColumns = null;
            this._DataGrid.BackgroundColor = Color.White;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this._DataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._DataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._DataGrid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this._DataGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this._DataGrid.Dock = DockStyle.Top;
            this._DataGrid.GridColor = Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this._DataGrid.Location = new Point(3, 3);
            this._DataGrid.MultiSelect = false;
            this._DataGrid.Name = StringPool.GetString(1445348);
            this._DataGrid.PrefUserName = null;
            this._DataGrid.Size = new Size(563, 281);
            this._DataGrid.TabIndex = 0;
            // 
            // tab_Dev
            // 
            this.tab_Dev.Controls.Add(this._Grid2);
            this.tab_Dev.Location = new Point(4, 22);
            this.tab_Dev.Name = StringPool.GetString(877462);
            this.tab_Dev.Padding = new Padding(3);
            this.tab_Dev.Size = new Size(569, 319);
            this.tab_Dev.TabIndex = 1;
            this.tab_Dev.Text = "Tabla de divisa";
            this.tab_Dev.UseVisualStyleBackColor = true;
            // 
            // _Grid2
            // 
            this._Grid2.AllowUserToAddRows = false;
            this._Grid2.AllowUserToDeleteRows = false;
            this._Grid2.AllowUserToOrderColumns = true;
            this._Grid2.AutoEnterPressedIgnoredColumns = null;
            this._Grid2.BackgroundColor = Color.White;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this._Grid2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this._Grid2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._Grid2.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = SystemColors.Window;
            dataGridViewCellStyle4.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.False;
            this._Grid2.DefaultCellStyle = dataGridViewCellStyle4;
            this._Grid2.Dock = DockStyle.Fill;
            this._Grid2.GridColor = Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this._Grid2.Location = new Point(3, 3);
            this._Grid2.MultiSelect = false;
            this._Grid2.Name = StringPool.GetString(1445359);
            this._Grid2.PrefUserName = null;
            this._Grid2.Size = new Size(563, 313);
            this._Grid2.TabIndex = 0;
            // 
            // ParamCurrenciesForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(577, 403);
            this.Controls.Add(this.tab_Main);
            this.Controls.Add(this.tabCommandes);
            this.Icon = ((Icon)(resources.GetObject(StringPool.GetString(9451))));
            this.Name = StringPool.GetString(1483238);
            this.Text = "Fichinje de divisa";
            this.FormClosing += new FormClosingEventHandler(this._Form_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this._Form_FormClosed);
            this.Load += new EventHandler(this._Form_Load);
            this.Resize += new EventHandler(this._Form_Resize);
            this.tabCommandes.ResumeLayout(false);
            this.tab_Main.ResumeLayout(false);
            this.tab_DataGrid.ResumeLayout(false);
            ((ISupportInitialize)(this.vDecDev_IntegerInput)).EndInit();
            ((ISupportInitialize)(this._DataGrid)).EndInit();
            this.tab_Dev.ResumeLayout(false);
            ((ISupportInitialize)(this._Grid2)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

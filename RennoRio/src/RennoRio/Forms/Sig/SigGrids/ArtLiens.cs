/*
 * Shows, edits and saves a grid of rows tied to the record open in a SigForm, keyed by that
 * record's ArtLiensId. FillWithData runs a query that must return two tables: the first is bound
 * to the grid, and the second, with two extra rows inserted, feeds a price-choice combo in a
 * bottom button panel. Picking a price re-prices every row, and each edit to a code, a quantity or
 * a row list recomputes a rounded total shown next to the combo. Write deletes all stored rows for
 * the record and re-inserts the current ones on the caller's connection and transaction.
 * FilterPrepare and Filter switch the grid into criteria entry and back, and turn entered rows
 * into a filter clause. _decDevise, _cellValidated, _isInCheckBoxChanged and _isInUpdated are
 * shared between the event handlers, and FillWithData must have built the panel before any total
 * is computed.
 */
#pragma warning disable 109
namespace RennoRio.Forms.Sig.SigGrids
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using DevComponents.DotNetBar.Controls;
    using Dialogs2;
    using MercatorApi;
    using RennoRio.GridPro;
    using RennoRio.ICustomizers;
    using RennoRio.MovableControls;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;
    using RennoRio.Sig;

    /// <summary>
    /// Grid control hidden from the designer toolbox. It builds its columns, bottom panel and event
    /// wiring in FillWithData rather than in a designer, and plugs into the host form through the
    /// MovableGrid overrides and the new-record and read-only interfaces.
    /// </summary>
    [ToolboxItem(false)]
    public class ArtLiens : MovableGrid, IMovableGridWithNewRecordSupport, IMovableControlReadOnlyReadOnlyOri
    {
        #region Designer

        /// <summary>
        /// Price-choice combo, created on the first FillWithData. Until then FillWithData
        /// substitutes the literal text null for the price placeholder in its query.
        /// </summary>
        private ComboBoxEx _comboBoxExPrix;
        /// <summary>
        /// Disabled text box showing the total computed by dc_RowDeleted; it is created together
        /// with the combo.
        /// </summary>
        private TextBoxX _textBoxXTotalLine;
        /// <summary>
        /// Set by FilterPrepare and cleared by Filter. While set, quantity edits do not trigger a
        /// total recompute.
        /// </summary>
        private bool _isInUpdated;
        /// <summary>
        /// Set when a code cell's value changes and consumed by the next CellValidated on a code
        /// cell, so only a changed code triggers a stock lookup.
        /// </summary>
        private bool _cellValidated;
        /// <summary>
        /// Guards the checkbox exclusion logic: while it clears sibling checkboxes, the nested
        /// CellValueChanged calls return at once and raise no CheckBoxValueChanged event.
        /// </summary>
        private bool _isInCheckBoxChanged;
        /// <summary>
        /// Number of decimals used to round line totals and to build the price and total display
        /// formats. It starts at Globals.DEC_DEV_B and is replaced by the DecMonnaieNum value of
        /// the selected price choice. With 2 the format is ArtLiensA_at, then ArtLiensQ_question,
        /// then SigGridsResources._0 repeated twice; with 0 the ArtLiensQ_question part is left
        /// out.
        /// </summary>
        private int _decDevise = Globals.DEC_DEV_B;

        public ArtLiens() : base()
        {
        }

        /// <summary>
        /// Exposes the price combo. It is null until FillWithData has built the bottom panel.
        /// </summary>
        public ComboBoxEx ComboBoxExPrix
        {
            get
            {
                return _comboBoxExPrix;
            }
        }
        #endregion Designer

        /// <summary>
        /// For application kinds MFD and MFACT, returns true when either the price-block or the
        /// quantity-block parameter equals ArtLiensParamOn. For every other kind, only the
        /// price-block parameter counts.
        /// </summary>
        internal static bool IsPricingEnabled()
        {
            if (Globals.ApplicationKind == MercatorAppl.MFD || Globals.ApplicationKind == MercatorAppl.MFACT)
                return (Globals.ParamsMap[SigGridsResources.ArtLiensBloqueModifPrix] == SigGridsResources.ArtLiensParamOn
                     || Globals.ParamsMap[SigGridsResources.ArtLiensBloqueModifQte] == SigGridsResources.ArtLiensParamOn);
            else
                return (Globals.ParamsMap[SigGridsResources.ArtLiensBloqueModifPrix] == SigGridsResources.ArtLiensParamOn);
        }

        /// <summary>
        /// Loads the rows for the current form record and, on the first call, creates the panel and
        /// attaches the grid events. Columns are added on every call, and it ends by recomputing
        /// the total.
        /// </summary>
        public override void FillWithData()
        {
            DataTable dt = PreFillWithData();
            SigForm formSig = (SigForm)Form;

            // Sub-category name, read before the grid is rebound; it is later passed to
            // AddGridFilterColumns.
            string theNoSsCat = _grid.SsCatName();

            // The query has two parts: a select filtered on the form row's ArtLiensId, padded to
            // 10 characters, and a union part. The union part gets the language and either
            // ArtLiensPrixFlag or SigGridsResources._0, depending on whether the tariff parameter
            // is on. The ordering clause is appended at the end.
            string sql = String.Format(SigGridsResources.ArtLiensSelectFromProduit_Art_code,
                Globals.Langue) + SigGridsResources.ArtLiensFrom + String.Format(SigGridsResources.ArtLiensWhereModuleLigne,
                Api.UnquoteSql(formSig.DataSourceRow[SigGridsResources.ArtLiensId].ToString().PadRight(10)))
                + String.Format(SigGridsResources.ArtLiensUnionSelectFromProduit_LibTichesLiensProduit,
                Globals.Langue, Api.Iif(Globals.ParamsMap[SigGridsResources.ArtLiensParamTarif] == SigGridsResources.ArtLiensParamOn, SigGridsResources.ArtLiensPrixFlag, SigGridsResources._0))
                + SigGridsResources.ArtLiensOrderByEnum;
            string rq = sql;
            // A customizer on the Sig may rewrite the whole query text, but only when it
            // implements IStringUpdater; otherwise the text is used as built.
            if (formSig.Sig.customizer != null)
            {
                if (formSig.Sig.customizer is IStringUpdater)
                    rq = ((IStringUpdater)formSig.Sig.customizer).StringUpdate(rq);
            }

            // The ArtLiensKeyPrixNum placeholder is replaced as text by the combo's selected
            // value. On the first call the combo does not exist yet, so the literal text null is
            // used instead.
            DataSet ds = Api.Zselect(Globals.RepData, rq.Replace(SigGridsResources.ArtLiensKeyPrixNum,
                _comboBoxExPrix == null ? "null" : _comboBoxExPrix.SelectedValue.ToString()),
                new List<MercatorSqlParam>(), true);
            // Both result tables are required: table 0 feeds the grid and table 1 feeds the combo.
            // With fewer tables, the grid and panel are left as they were.
            if (ds == null || ds.Tables.Count < 2) return;
            // Two built-in price choices are inserted at indexes 1 and 2, so the first row
            // returned by the query stays first. Each carries a language-dependent label, a fixed
            // value (ArtLiensZeroValueString or ArtLiensMinValueString) and the base currency
            // decimals.
            DataRow dr2 = ds.Tables[1].NewRow();
            dr2[SigGridsResources.ArtLiensDesHeader] = _Divers.Iif_langue(Globals.Langue, SigGridsResources.ArtLiensZeroPrix, SigGridsResources.ArtLiensBasePrix, SigGridsResources.ArtLiensNoMarkup);
            dr2[SigGridsResources.ArtLiensSelectPrixTarifValNum] = SigGridsResources.ArtLiensZeroValueString;
            dr2[SigGridsResources.ArtLiensDecMonnaieNum] = Globals.DEC_DEV_B;
            ds.Tables[1].Rows.InsertAt(dr2, 1); // à l'index 1... pour ... la 2eme ligne
            DataRow dr3 = ds.Tables[1].NewRow();
            dr3[SigGridsResources.ArtLiensDesHeader] = _Divers.Iif_langue(Globals.Langue, SigGridsResources.ArtLiensLibPrixBbp, SigGridsResources.ArtLiensLibPrixMin, SigGridsResources.ArtLiensPriceTierMin);
            dr3[SigGridsResources.ArtLiensSelectPrixTarifValNum] = SigGridsResources.ArtLiensMinValueString;
            dr3[SigGridsResources.ArtLiensDecMonnaieNum] = Globals.DEC_DEV_B;
            ds.Tables[1].Rows.InsertAt(dr3, 2);
            Api.TrimEndDataSet(ds);
            // True only while the grid has never been bound. It makes the DataError handler here,
            // and the cell handlers further down, attach only once across repeated fills.
            bool setEventHandler = _grid.DataSource == null;
            if (setEventHandler)
                _grid.DataError += new DataGridViewDataErrorEventHandler(_grid_DataError);
            _grid.BlockCtrlArrows = true;
            _grid.AllowRupture = false;
            // With automatic generation off, only the columns added explicitly below, and those
            // created by UserDefined.CreateColumn, appear in the grid.
            _grid.AutoGenerateColumns = false;
            _grid.DataSource = ds.Tables[0];
            // Grid-level read-only follows the control's ReadOnly. Individual columns below are
            // also locked.
            _grid.ReadOnly = ReadOnly;

            // col àjouter
            DataGridViewUpperCaseTextBoxColumn colRef = new DataGridViewUpperCaseTextBoxColumn();
            colRef.Name = SigGridsResources.ArtLiensCode;
            colRef.HeaderText = SigGridsResources.ArtLiensRef;
            colRef.Width = 90;
            colRef.DataPropertyName = SigGridsResources.ArtLiensCode;
            int colIndex = _grid.Columns.Add(colRef);

            // Button column next to the code. Its image is switched for each row in
            // colBtn_BeforeCellPaint, and its clicks are handled in _grid_CellSuperClick.
            DataGridViewHidableButtonXColumn colBtn = new DataGridViewHidableButtonXColumn();
            colBtn.Name = SigGridsResources.ArtLiensButtonOpenName;
            colBtn.HeaderText = "";
            colBtn.Image = Resources2._catch;
            colBtn.Width = 34;
            int colIndexButton = _grid.Columns.Add(colBtn);
            colBtn.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(colBtn_BeforeCellPaint);
            colBtn.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(colBtn_BeforeCellPaint);

            // Description column. The header comes from the ParamsMap entry keyed by ArtLiensDes
            // plus the language. It is read-only and gray; UpdateAuto unlocks it briefly to write
            // into it.
            _grid.Columns.Add(SigGridsResources.ArtLiensDesc, Globals.ParamsMap[SigGridsResources.ArtLiensDes + Globals.Langue.ToString()]);
            _grid.Columns[SigGridsResources.ArtLiensDesc].Width = 95;
            _grid.Columns[SigGridsResources.ArtLiensDesc].DataPropertyName = SigGridsResources.ArtLiensDesc;
            _grid.Columns[SigGridsResources.ArtLiensDesc].ReadOnly = true;
            _grid.Columns[SigGridsResources.ArtLiensDesc].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
            // Wording column, read-only and gray. It is filled from the price query in UpdateAuto.
            _grid.Columns.Add(SigGridsResources.ArtLiensWording, _Divers.Iif_langue(Globals.Langue, SigGridsResources.ArtLiensWordingFr, SigGridsResources.ArtLiensWordingFr, SigGridsResources.ArtLiensWordingEn));
            _grid.Columns[SigGridsResources.ArtLiensWording].Width = 200;
            _grid.Columns[SigGridsResources.ArtLiensWording].DataPropertyName = SigGridsResources.ArtLiensWording;
            _grid.Columns[SigGridsResources.ArtLiensWording].ReadOnly = true;
            _grid.Columns[SigGridsResources.ArtLiensWording].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;

            // Editable quantity column with no spin increment. dc_RowDeleted multiplies its value
            // by the row's price to build the total.
            DataGridViewDoubleTextBoxColumn colQteStd = new DataGridViewDoubleTextBoxColumn();
            colQteStd.Name = SigGridsResources.ArtLiensQStd;
            colQteStd.HeaderText = _Divers.Iif_langue(Globals.Langue, SigGridsResources.ArtLiensDesQteStdFr, SigGridsResources.ArtLiensDesStdQteEn, SigGridsResources.ArtLiensDesQteStdFr);
            colQteStd.Width = 60;
            colQteStd.DisplayFormat = Globals.PictQ;
            colQteStd.DataPropertyName = SigGridsResources.ArtLiensQStd;
            colQteStd.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colQteStd.Increment = 0;
            int colIndextQStd = _grid.Columns.Add(colQteStd);

            // Price column, read-only for the user. Its format depends on _decDevise and is
            // rebuilt when the price choice changes.
            DataGridViewDoubleTextBoxColumn colPrixTTC = new DataGridViewDoubleTextBoxColumn();
            colPrixTTC.Name = SigGridsResources.ArtLiensPrixTTC;
            colPrixTTC.HeaderText = _Divers.Iif_langue(Globals.Langue, SigGridsResources.ArtLiensHeaderPrixTTCFr, SigGridsResources.ArtLiensHeaderPriceVATEn, SigGridsResources.ArtLiensHeaderPrixTTCDe);
            colPrixTTC.Width = 85;
            colPrixTTC.DisplayFormat = SigGridsResources.ArtLiensA_at + Api.Iif(_decDevise > 0, SigGridsResources.ArtLiensQ_question, "") + Api.Replicate(SigGridsResources._0, _decDevise);
            colPrixTTC.DataPropertyName = SigGridsResources.ArtLiensPrixTTC;
            colPrixTTC.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            colPrixTTC.DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
            colPrixTTC.Increment = 0;
            colPrixTTC.ReadOnly = true;
            int colIndexPrixTTC = _grid.Columns.Add(colPrixTTC);

            // Hidden column bound to ArtLiensIsDeleted. When it is true, _grid_CellFormatting
            // strikes out the description and wording.
            int colIndexIsDeleted = _grid.Columns.Add(SigGridsResources.ArtLiensIsDeleted, SigGridsResources.ArtLiensIsDeleted);
            _grid.Columns[SigGridsResources.ArtLiensIsDeleted].Visible = false;
            _grid.Columns[SigGridsResources.ArtLiensIsDeleted].DataPropertyName = SigGridsResources.ArtLiensIsDeleted;

            string[] colNames;
            // Picks the checkbox columns to offer. The selected module adds the Suppr, Insert and
            // AluTempLienAsSelect columns, and the ArtLiensModuleOptAdv option adds the OptAdv and
            // ArtTempLienAsSelect columns. This gives lists of 5, 7, 7 or 10 names before the
            // filtering loop below.
            if (_Divers.IsModuleSelnora(SigGridsResources.ArtLiensTypeModule))
            {
                if (Globals.MercatorOptions.IndexOf(SigGridsResources.ArtLiensModuleOptAdv) == -1)
                    colNames = new string[] { SigGridsResources.ArtLiensArtSelectAluTempLienInclus, SigGridsResources.ArtLiensArtSelectAluTempLien, SigGridsResources.ArtLiensArtSelectAluTempLienAnnule,
                    SigGridsResources.ArtLiensArtSelectAluTempLienModifQte, SigGridsResources.ArtLiensArtSelectAluTempLienModifPrix, SigGridsResources.ArtLiensArtSelectAluTempLienSuppr,
                    SigGridsResources.ArtLiensArtSelectAluTempLienInsert };
                else
                    colNames = new string[] { SigGridsResources.ArtLiensArtSelectAluTempLienInclus, SigGridsResources.ArtLiensArtSelectAluTempLien, SigGridsResources.ArtLiensArtSelectAluTempLienAnnule,
                    SigGridsResources.ArtLiensModuleOptAdv, SigGridsResources.ArtLiensArtSelectAluTempLienModifQte, SigGridsResources.ArtLiensArtSelectAluTempLienModifPrix, SigGridsResources.ArtLiensArtTempLienAsSelect,
                    SigGridsResources.ArtLiensArtSelectAluTempLienSuppr, SigGridsResources.ArtLiensArtSelectAluTempLienInsert, SigGridsResources.ArtLiensArtSelectAluTempLienAsSelect };
            }
            else
            {
                if (Globals.MercatorOptions.IndexOf(SigGridsResources.ArtLiensModuleOptAdv) == -1)
                    colNames = new string[] { SigGridsResources.ArtLiensArtSelectAluTempLienInclus, SigGridsResources.ArtLiensArtSelectAluTempLien, SigGridsResources.ArtLiensArtSelectAluTempLienAnnule,
                    SigGridsResources.ArtLiensArtSelectAluTempLienModifQte, SigGridsResources.ArtLiensArtSelectAluTempLienModifPrix };
                else
                    colNames = new string[] { SigGridsResources.ArtLiensArtSelectAluTempLienInclus, SigGridsResources.ArtLiensArtSelectAluTempLien, SigGridsResources.ArtLiensArtSelectAluTempLienAnnule,
                    SigGridsResources.ArtLiensModuleOptAdv, SigGridsResources.ArtLiensArtSelectAluTempLienModifQte, SigGridsResources.ArtLiensArtSelectAluTempLienModifPrix, SigGridsResources.ArtLiensArtTempLienAsSelect };
            }

            // Each name that passes both tests becomes a checkbox column bound to the lowercased
            // name.
            foreach (string item in colNames)
            {
                // Any name beginning with the ArtLiensArtSelectAluTempLien text is dropped unless
                // the price-block parameter is on.
                if ((item.StartsWith(SigGridsResources.ArtLiensArtSelectAluTempLien))
                    && (Globals.ParamsMap[SigGridsResources.ArtLiensBloqueModifPrix] != SigGridsResources.ArtLiensParamOn)) continue;
                // Because && binds tighter than ||, Annule and OptAdv names are skipped when the
                // application kind is neither MFD nor MFACT, or when the quantity-block parameter
                // is off.
                if ((item.StartsWith(SigGridsResources.ArtLiensArtSelectAluTempLienAnnule) || item.StartsWith(SigGridsResources.ArtLiensModuleOptAdv))
                    && (Globals.ApplicationKind != MercatorAppl.MFD && Globals.ApplicationKind != MercatorAppl.MFACT
                        || Globals.ParamsMap[SigGridsResources.ArtLiensBloqueModifQte] != SigGridsResources.ArtLiensParamOn)) continue;
                CheckBoxColumn colCheck = new CheckBoxColumn();
                colCheck.Name = item.ToLower();
                // Some headers have fixed texts; others have English texts only when the language
                // is E. Any other name gets its first character, followed by ArtDecolle or
                // ArtEtoile when the name ends with that text.
                if (item == SigGridsResources.ArtLiensArtSelectAluTempLienInclus)
                    colCheck.HeaderText = SigGridsResources.ArtLiensIncluded;
                else if (Globals.Langue == ApiLangues.E && item == SigGridsResources.ArtLiensArtSelectAluTempLien)
                    colCheck.HeaderText = SigGridsResources.ArtLiensOptional;
                else if (Globals.Langue == ApiLangues.E && item == SigGridsResources.ArtLiensArtSelectAluTempLienModifQte)
                    colCheck.HeaderText = SigGridsResources.ArtLiensModifQty;
                else if (Globals.Langue == ApiLangues.E && item == SigGridsResources.ArtLiensArtSelectAluTempLienSuppr)
                    colCheck.HeaderText = SigGridsResources.ArtLiensDeleted;
                else if (Globals.Langue == ApiLangues.E && item == SigGridsResources.ArtLiensArtSelectAluTempLienAnnule)
                    colCheck.HeaderText = SigGridsResources.ArtLiensCancelled;
                else if (Globals.Langue == ApiLangues.E && item == SigGridsResources.ArtLiensArtSelectAluTempLienModifPrix)
                    colCheck.HeaderText = SigGridsResources.ArtLiensModifPrice;
                else if (Globals.Langue == ApiLangues.E && item == SigGridsResources.ArtLiensArtSelectAluTempLienInsert)
                    colCheck.HeaderText = SigGridsResources.ArtLiensInserted;
                else if (item == SigGridsResources.ArtLiensModuleOptAdv)
                    colCheck.HeaderText = SigGridsResources.ArtLiensOptAdvHeader;
                else if (item == SigGridsResources.ArtLiensArtTempLienAsSelect)
                    colCheck.HeaderText = SigGridsResources.ArtLiensDisplayCho;
                else if (item == SigGridsResources.ArtLiensArtSelectAluTempLienAsSelect)
                    colCheck.HeaderText = SigGridsResources.ArtLiensDisplayDefault;
                else
                    colCheck.HeaderText = item.Substring(0, 1) + (item.EndsWith(SigGridsResources.ArtDecolle) ? SigGridsResources.ArtDecolle : "")
                        + (item.EndsWith(SigGridsResources.ArtEtoile) ? SigGridsResources.ArtEtoile : "");

                // An underlying value of -1 shows as indeterminate; true and false map to checked
                // and unchecked.
                colCheck.CheckValueIndeterminate = -1;
                colCheck.CheckValueChecked = true;
                colCheck.CheckValueUnchecked = false;
                colCheck.DataPropertyName = item.ToLower();
                colCheck.Width = 30;
                colCheck.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                int colIndexTempo = _grid.Columns.Add(colCheck);
            }

            // Any other data column gets a generic grid column. The listed names are skipped
            // because they were added above, are set programmatically, or get no column here.
            DataTable dtColumn = ds.Tables[0];
            foreach (DataColumn col in dtColumn.Columns)
            {
                string colNameLw = col.ColumnName.ToString().ToLower();
                if (colNameLw == SigGridsResources.ArtLiensModuleId
                    || colNameLw == SigGridsResources.ArtLiensCode
                    || colNameLw == SigGridsResources.ArtLiensQStd
                    || colNameLw == SigGridsResources.ArtLiensColLink
                    || colNameLw == SigGridsResources.ArtsArtMod
                    || colNameLw == SigGridsResources.ArtLiensPoidsC
                    || colNameLw == SigGridsResources.ArtLiensColTempLien
                    || colNameLw == SigGridsResources.ArtLiensColTempLienDecolle
                    || colNameLw == SigGridsResources.ArtLiensColTempLienEtoile
                    || colNameLw == SigGridsResources.ArtLiensColAnnule
                    || colNameLw == SigGridsResources.ArtLiensColAnnuleDecolle
                    || colNameLw == SigGridsResources.ArtLiensColAnnuleEtoile
                    || colNameLw == SigGridsResources.ArtLiensColOptAdv
                    || colNameLw == SigGridsResources.ArtLiensColOptAdvDecolle
                    || colNameLw == SigGridsResources.ArtLiensColOptAdvEtoile
                    || colNameLw == SigGridsResources.ArtLiensWording
                    || colNameLw == SigGridsResources.ArtLiensPrixTTC
                    || colNameLw == SigGridsResources.ArtLiensDesc
                    || colNameLw == SigGridsResources.ArtLiensIsDeleted
                ) continue;
                DataGridViewColumn column = UserDefined.CreateColumn(_grid, col, "");
            }

            // Hook for derived or attached code to adjust the columns before the filter columns
            // are added.
            OnAfterColumnsCreated();

            _grid.AddGridFilterColumns(theNoSsCat);

            // Marks the freshly loaded rows as unchanged, giving change tracking for IsModified a
            // clean starting point.
            ds.Tables[0].AcceptChanges();
            // The panel, label, combo and total box are built only once. Later fills reuse them,
            // and the combo stays bound to the price table of that first fill.
            if (buttons == null)
            {
                // Passes the record's id under ArtLiensModuleId to GridButtons, which receives it
                // as the value for that column.
                Dictionary<string, object> listeOfColNameValue = new Dictionary<string, object>();
                listeOfColNameValue.Add(SigGridsResources.ArtLiensModuleId, formSig.DataSourceRow[SigGridsResources.ArtLiensId]);
                buttons = new GridButtons(formSig, this, SigGridsResources.ArtsArtMod, listeOfColNameValue);
                buttons.AfterClickInGridButtons += buttons_AfterClickInGridButtons;
                buttons.Dock = DockStyle.Bottom;
                buttons.Enabled = !ReadOnly;
                this.Controls.Add(buttons);

                RennoRio._BaseClasses.LabelX labelXTitle = new RennoRio._BaseClasses.LabelX();
                labelXTitle.BackgroundStyle.Class = "";
                labelXTitle.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                labelXTitle.Location = new System.Drawing.Point(169, 9);
                labelXTitle.Name = "labelXTitle";
                labelXTitle.Size = new System.Drawing.Size(75, 23);
                labelXTitle.TabIndex = 4;
                labelXTitle.Text = "Art " + _Divers.Iif_langue(Globals.Langue, SigGridsResources.ArtLiensHeaderPrixTTCFr,
                    SigGridsResources.ArtLiensHeaderPriceVATEn, SigGridsResources.ArtLiensHeaderPrixTTCDe);
                labelXTitle.TextAlignment = StringAlignment.Far;

                // The combo shows ArtLiensDesHeader and yields ArtLiensSelectPrixTarifValNum. Its
                // change handler is attached only after DataSource is set.
                _comboBoxExPrix = new ComboBoxEx();
                _comboBoxExPrix.DataSource = ds.Tables[1];
                _comboBoxExPrix.DisplayMember = SigGridsResources.ArtLiensDesHeader;
                _comboBoxExPrix.ValueMember = SigGridsResources.ArtLiensSelectPrixTarifValNum;
                _comboBoxExPrix.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
                _comboBoxExPrix.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                _comboBoxExPrix.FormattingEnabled = true;
                _comboBoxExPrix.ItemHeight = 14;
                _comboBoxExPrix.Location = new System.Drawing.Point(256, 9);
                _comboBoxExPrix.Name = "comboBoxExPrix";
                _comboBoxExPrix.Size = new System.Drawing.Size(168, 20);
                _comboBoxExPrix.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
                _comboBoxExPrix.TabIndex = 5;
                _comboBoxExPrix.SelectedValueChanged += new System.EventHandler(_comboBoxExPrix_SelectedValueChanged);

                // Display only: it is disabled and is written by dc_RowDeleted and by
                // FilterPrepare.
                _textBoxXTotalLine = new TextBoxX();
                _textBoxXTotalLine.Border.Class = "TextBoxBorder";
                _textBoxXTotalLine.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                _textBoxXTotalLine.Location = new System.Drawing.Point(456, 9);
                _textBoxXTotalLine.Name = "textBoxXTotalLine";
                _textBoxXTotalLine.Size = new System.Drawing.Size(123, 20);
                _textBoxXTotalLine.TabIndex = 6;
                _textBoxXTotalLine.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
                _textBoxXTotalLine.Enabled = false;

                buttons.Controls.AddRange(new System.Windows.Forms.Control[] { labelXTitle, _comboBoxExPrix, _textBoxXTotalLine });
                OnAssociatedPanelCreated(buttons);

                // Grid add, insert and delete actions are routed to the panel's button handlers.
                // Delete-all uses the same handler as delete.
                _grid.ButtonAddClickHandler = new EventHandler(buttons.buttonXAdd_Click);
                _grid.ButtonInsertClickHandler = new EventHandler(buttons.buttonXInsert_Click);
                _grid.ButtonDeleteClickHandler = new EventHandler(buttons.buttonXDelete_Click);
                _grid.ButtonDeleteAllClickHandler = new EventHandler(buttons.buttonXDelete_Click);
            }

            // The cell handlers are attached once, on the first bind, so repeated fills do not run
            // them twice.
            if (setEventHandler)
            {
                _grid.PrefUserName = SigFormsResources.ArtsKitComplement;
                _grid.CellSuperClick += new CellSuperClickHandler(_grid_CellSuperClick);
                _grid.CellValidated += new DataGridViewCellEventHandler(_grid_CellValidated);
                _grid.CellValueChanged += new DataGridViewCellEventHandler(_grid_CellValueChanged);
                _grid.CellFormatting += new DataGridViewCellFormattingEventHandler(_grid_CellFormatting);
            }

            // Computes the initial total. This needs _textBoxXTotalLine, which is created in the
            // panel branch above.
            dc_RowDeleted();
        }

        /// <summary>
        /// After a delete or delete-all from the panel, the removed rows are in the Deleted state.
        /// Recomputing makes the total skip them.
        /// </summary>
        void buttons_AfterClickInGridButtons(object sender, AfterClickInGridButtonsEventArgs e)
        {
            if (e.ClickedButtonX == MovableControls.Tools.ButtonsForGrid.Delete ||
                    e.ClickedButtonX == MovableControls.Tools.ButtonsForGrid.DeleteAll)
                dc_RowDeleted();
        }

        /// <summary>
        /// Re-prices every row for the newly selected price choice using a single query over all
        /// non-empty codes. It then switches the price format to the choice's decimals and
        /// recomputes the total.
        /// </summary>
        private void _comboBoxExPrix_SelectedValueChanged(object sender, EventArgs e)
        {
            #region "Update Prix de tout"

            if (_grid == null || _grid.DataSource == null) return;
            DataTable dtGrid = (DataTable)_grid.DataSource;
            if (dtGrid.Rows.Count == 0) return;

            // Captured before prices are written, because those writes change row state. If the
            // grid was clean before, AcceptChanges below makes it clean again.
            bool theIsModified = IsModified;
            // The selected value is placed into the query text, and the codes are appended as a
            // list. The first code gets no separator and each later one is preceded by
            // ArtLiensCommaSpace: codes A and B give the select prefix, then A,
            // ArtLiensCommaSpace, then B.
            StringBuilder sbSelect = new StringBuilder(SigGridsResources.ArtLiensSelectPrixArt + _comboBoxExPrix.SelectedValue + SigGridsResources.ArtLiensFromProduitPrix);
            bool isFirstRow = true;
            foreach (DataRow row in dtGrid.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                if (row[SigGridsResources.ArtLiensCode].ToString().Trim() != "")
                {
                    if (!isFirstRow)
                        sbSelect.Append(SigGridsResources.ArtLiensCommaSpace);
                    else
                        isFirstRow = false;
                    sbSelect.AppendFormat(SigGridsResources.ArtLiensCodeQuote_Art_code, Api.UnquoteSql(row[SigGridsResources.ArtLiensCode].ToString().Trim()));
                }
            }
            // No non-deleted row has a code, so no query runs. _decDevise and the price format
            // also stay as they were.
            if (isFirstRow) return;

            DataSet ds = Api.Zselect(Globals.RepData, sbSelect.ToString());
            if (ds == null) return;
            Api.TrimDataTable(ds.Tables[0]);

            // Reads the decimals from the combo table row at SelectedIndex. This relies on the
            // combo list following the table's row order.
            _decDevise = Convert.ToInt32(((DataTable)_comboBoxExPrix.DataSource).Rows[_comboBoxExPrix.SelectedIndex][SigGridsResources.ArtLiensDecMonnaieNum]);
            ((DataGridViewDoubleTextBoxColumn)_grid.Columns[SigGridsResources.ArtLiensPrixTTC]).DisplayFormat = SigGridsResources.ArtLiensA_at + Api.Iif(_decDevise > 0, SigGridsResources.ArtLiensQ_question, "") + Api.Replicate(SigGridsResources._0, _decDevise);
            // The data column's read-only flag is lifted so prices can be assigned to the rows; it
            // is not restored here.
            dtGrid.Columns[SigGridsResources.ArtLiensPrixTTC].ReadOnly = false;
            foreach (DataRow row in dtGrid.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                DataRow[] foundRows;
                // Finds the query row matching this grid row's code. A row with no match keeps its
                // previous price.
                foundRows = ds.Tables[0].Select(string.Format(SigGridsResources.ArtLiensCodeQuote_Code,
                    Api.UnquoteSql(row[SigGridsResources.ArtLiensCode].ToString())));
                if (foundRows.Length > 0)
                    row[SigGridsResources.ArtLiensPrixTTC] = foundRows[0][SigGridsResources.ArtLiensPrixTTC];
            }
            // Price changes caused only by switching the price choice are not treated as pending
            // edits.
            if (!theIsModified) dtGrid.AcceptChanges();
            dc_RowDeleted();

            #endregion // "Update Prix de tout
        }

        /// <summary>
        /// Fills a grid row from a stock search result. It returns false only when the result is
        /// null; a true result does not mean a price was found.
        /// </summary>
        private bool UpdateAuto(DataRow foundRow, int rowIndex)
        {
            if (foundRow != null)
            {
                ((DataGridView)_grid).Rows[rowIndex].Cells[SigGridsResources.ArtLiensCode].Value = foundRow[SigGridsResources.ArtLiensStockCode];
                ((DataGridView)_grid).Columns[SigGridsResources.ArtLiensDesc].ReadOnly = false;
                ((DataGridView)_grid).Rows[rowIndex].Cells[SigGridsResources.ArtLiensDesc].Value = foundRow[SigGridsResources.ArtLiensDesc];
                ((DataGridView)_grid).Columns[SigGridsResources.ArtLiensDesc].ReadOnly = true;
                ((DataGridView)_grid).Rows[rowIndex].Cells[SigGridsResources.ArtLiensIsDeleted].Value = foundRow[SigGridsResources.ArtLiensIsDeleted];
                ((DataGridView)_grid).Rows[rowIndex].Cells[SigGridsResources.ArtLiensQStd].Value = 1;
                // When the TempLien column exists, it is checked when the options lack
                // ArtLiensModuleOptAdv. When the OptAdv column exists, it is checked in the
                // opposite case, so at most one of the two is set.
                if (((DataGridView)_grid).Columns.Contains(SigGridsResources.ArtLiensColTempLien))
                    ((DataGridView)_grid).Rows[rowIndex].Cells[SigGridsResources.ArtLiensColTempLien].Value =
                                        Globals.MercatorOptions.IndexOf(SigGridsResources.ArtLiensModuleOptAdv) == -1;
                if (((DataGridView)_grid).Columns.Contains(SigGridsResources.ArtLiensColOptAdv))
                    ((DataGridView)_grid).Rows[rowIndex].Cells[SigGridsResources.ArtLiensColOptAdv].Value =
                                        Globals.MercatorOptions.IndexOf(SigGridsResources.ArtLiensModuleOptAdv) > -1;

                // Looks up the wording and price for the stock code under the current language and
                // price choice. The code is passed as a parameter named ArtsArtModArt.
                DataSet ds = Api.Zselect(Globals.RepData, String.Format(SigGridsResources.ArtLiensSelectMntTtcprixPrxTarifMonnaieNum
                    , Globals.Langue, _comboBoxExPrix.SelectedValue), new MercatorSqlParam(SigGridsResources.ArtsArtModArt, foundRow[SigGridsResources.ArtLiensStockCode]));
                // The read-only flags are lifted around the writes and restored afterwards. The
                // DataTable price column stays writable.
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    ((DataGridView)_grid).Columns[SigGridsResources.ArtLiensWording].ReadOnly = false;
                    ((DataTable)_grid.DataSource).Columns[SigGridsResources.ArtLiensPrixTTC].ReadOnly = false;
                    ((DataGridView)_grid).Columns[SigGridsResources.ArtLiensPrixTTC].ReadOnly = false;
                    ((DataGridView)_grid).Rows[rowIndex].Cells[SigGridsResources.ArtLiensWording].Value = ds.Tables[0].Rows[0][SigGridsResources.ArtLiensWording];
                    ((DataGridView)_grid).Rows[rowIndex].Cells[SigGridsResources.ArtLiensPrixTTC].Value = ds.Tables[0].Rows[0][SigGridsResources.ArtLiensPrixTTC];
                    ((DataGridView)_grid).Columns[SigGridsResources.ArtLiensWording].ReadOnly = true;
                    ((DataGridView)_grid).Columns[SigGridsResources.ArtLiensPrixTTC].ReadOnly = true;
                }
                // Returns true even when the price query returned nothing; wording and price are
                // then left unchanged.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Acts on two kinds of validated cells: a changed code triggers a lookup, and a quantity
        /// outside filter mode triggers a total recompute.
        /// </summary>
        private void _grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == SigGridsResources.ArtLiensCode
                        && _cellValidated)
                    {
                        // atLeastOne set to true means the row will be cleared; it stays true for
                        // an empty code and becomes false only when UpdateAuto found a stock row.
                        string artCode = ((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensCode].Value.ToString().TrimEnd();
                        bool atLeastOne = true;
                        if (artCode != "")
                        {
                            // The lookup goes through the STOCK Sig's Search with the trimmed code
                            // and an empty second argument.
                            SigBase stockSig = _SigsStatic.SigByModule(_SigEnum.STOCK);
                            atLeastOne = !UpdateAuto(stockSig.Search(artCode, ""), e.RowIndex);
                        }
                        // An unknown or empty code blanks the code, wording and description,
                        // unsets the deleted flag, and sets price and quantity to 0.
                        if (atLeastOne)
                        {
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensCode].Value = "";
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensWording].Value = "";
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensDesc].Value = "";
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensIsDeleted].Value = false;
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensPrixTTC].Value = 0;
                            ((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensQStd].Value = 0;
                        }
                        dc_RowDeleted();
                        // Contournement car la datagridviewbutton ne se redessine pas toute seule quand on appuie sur Tab.
                        ((DataGridView)_grid).InvalidateCell(((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensButtonOpenName]);
                        // Consumes the flag, so validating the same cell again without a new value
                        // change does nothing.
                        _cellValidated = false;
                    }

                    // Quantity edits are ignored while FilterPrepare's criteria mode is active,
                    // because the total box then shows ArtLiensWxc_BC.
                    if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == SigGridsResources.ArtLiensQStd
                        && !_isInUpdated)
                        dc_RowDeleted();
                }
            }
        }

        /// <summary>
        /// Marks code changes for later validation, forwards checkbox changes to subscribers, and
        /// keeps three checkbox groups mutually exclusive. Each group is made of a base name, that
        /// name plus ArtDecolle, and that name plus ArtEtoile.
        /// </summary>
        private void _grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Set only while this handler is itself unchecking sibling boxes. This stops the
            // nested calls from recursing or raising CheckBoxValueChanged.
            if (_isInCheckBoxChanged) return;
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    // A code change only sets the flag; the lookup waits for CellValidated, so it
                    // runs once the edit is committed.
                    if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == SigGridsResources.ArtLiensCode)
                    {
                        _cellValidated = true;
                        return;
                    }
                    if (((DataGridView)_grid).Columns[e.ColumnIndex] is CheckBoxColumn && CheckBoxValueChanged != null)
                        CheckBoxValueChanged(this, new CheckBoxValueChangedEventArgs
                            (Convert.ToBoolean(((DataGridView)_grid).Rows[e.RowIndex].Cells[e.ColumnIndex].Value),
                            ((DataGridView)_grid).Columns[e.ColumnIndex].Name, e));

                    // Checking one box of a group unchecks the other two where those columns
                    // exist. For example, checking the TempLien column clears TempLien plus
                    // ArtDecolle and TempLien plus ArtEtoile. Unchecking a box changes nothing,
                    // and break stops the scan once a group has been handled.
                    foreach (string chkItem in new string[] { SigGridsResources.ArtLiensColTempLien, SigGridsResources.ArtLiensColAnnule, SigGridsResources.ArtLiensColOptAdv })
                    {
                        // Si la case à cocher est cochée,
                        // on décoche les autres colonnes qui ne devraient pas l'être
                        if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == chkItem)
                        {
                            if (Convert.ToBoolean(((DataGridView)_grid).Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                            {
                                _isInCheckBoxChanged = true;
                                if (((DataGridView)_grid).Columns.Contains(chkItem + SigGridsResources.ArtDecolle))
                                    ((DataGridView)_grid).Rows[e.RowIndex].Cells[chkItem + SigGridsResources.ArtDecolle].Value = false;
                                if (((DataGridView)_grid).Columns.Contains(chkItem + SigGridsResources.ArtEtoile))
                                    ((DataGridView)_grid).Rows[e.RowIndex].Cells[chkItem + SigGridsResources.ArtEtoile].Value = false;
                                _isInCheckBoxChanged = false;
                                break;
                            }
                        }

                        // Si la case à cocher est cochée,
                        // on décoche les autres colonnes qui ne devraient pas l'être
                        if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == chkItem + SigGridsResources.ArtDecolle)
                        {
                            if (Convert.ToBoolean(((DataGridView)_grid).Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                            {
                                _isInCheckBoxChanged = true;
                                if (((DataGridView)_grid).Columns.Contains(chkItem))
                                    ((DataGridView)_grid).Rows[e.RowIndex].Cells[chkItem].Value = false;
                                if (((DataGridView)_grid).Columns.Contains(chkItem + SigGridsResources.ArtEtoile))
                                    ((DataGridView)_grid).Rows[e.RowIndex].Cells[chkItem + SigGridsResources.ArtEtoile].Value = false;
                                _isInCheckBoxChanged = false;
                                break;
                            }
                        }

                        // Si la case à cocher est cochée,
                        // on décoche les autres colonnes qui ne devraient pas l'être
                        if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == chkItem + SigGridsResources.ArtEtoile)
                        {
                            if (Convert.ToBoolean(((DataGridView)_grid).Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                            {
                                _isInCheckBoxChanged = true;
                                if (((DataGridView)_grid).Columns.Contains(chkItem))
                                    ((DataGridView)_grid).Rows[e.RowIndex].Cells[chkItem].Value = false;
                                if (((DataGridView)_grid).Columns.Contains(chkItem + SigGridsResources.ArtDecolle))
                                    ((DataGridView)_grid).Rows[e.RowIndex].Cells[chkItem + SigGridsResources.ArtDecolle].Value = false;
                                _isInCheckBoxChanged = false;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The button column shares one Image. It is switched just before each cell paints: zoom
        /// for a row with no code, catch otherwise.
        /// </summary>
        private void colBtn_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
        {
            if (sender is DataGridViewButtonXColumn)
            {
                if (((DataGridViewColumn)sender).Name == SigGridsResources.ArtLiensButtonOpenName)
                {
                    if (((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensCode].Value.ToString().Trim() == "")
                        ((DataGridViewButtonXColumn)sender).Image = Resources2.zoom;
                    else
                        ((DataGridViewButtonXColumn)sender).Image = Resources2._catch;
                }
            }
        }

        /// <summary>
        /// A button click on a row with no code opens the STOCK search with Search2 and fills the
        /// row through UpdateAuto, but only when the grid is editable. On a row with a code, it
        /// shows that stock record instead.
        /// </summary>
        private void _grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == SigGridsResources.ArtLiensButtonOpenName)
                    {
                        if (((DataGridView)_grid).Columns.Contains(SigGridsResources.ArtLiensCode))
                        {
                            SigBase stockSig = _SigsStatic.SigByModule(_SigEnum.STOCK);
                            if (((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensCode].Value.ToString().Trim() == "")
                            {
                                if (!((DataGridView)_grid).ReadOnly)
                                    UpdateAuto(stockSig.Search2(""), e.RowIndex);
                            }
                            else
                                stockSig.Show(((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensCode].Value.ToString().Trim());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Strikes out the description and wording of rows whose ArtLiensIsDeleted is true. DBNull
        /// counts as false.
        /// </summary>
        private void _grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
                if (((DataGridView)_grid).Columns[e.ColumnIndex].Name == SigGridsResources.ArtLiensDesc
                 || ((DataGridView)_grid).Columns[e.ColumnIndex].Name == SigGridsResources.ArtLiensWording)
                {
                    bool isClearInputString = false;
                    if (((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensIsDeleted].Value != DBNull.Value)
                        isClearInputString = Convert.ToBoolean(((DataGridView)_grid).Rows[e.RowIndex].Cells[SigGridsResources.ArtLiensIsDeleted].Value);
                    if (isClearInputString)
                        e.CellStyle.Font = new System.Drawing.Font(e.CellStyle.Font, System.Drawing.FontStyle.Strikeout);
                }
        }

        /// <summary>
        /// The total is the sum over non-deleted rows with a non-null price of quantity times
        /// price. Each product is rounded to _decDevise decimals before summing, using Math.Round's
        /// round-half-to-even default. With 0 decimals, rows 3 × 2.5 and 1 × 4.5 give 8 and 4, so
        /// the total is 12.
        /// </summary>
        private void dc_RowDeleted()
        {
            double totalHt = 0;
            DataTable dtGrid = (DataTable)_grid.DataSource;
            foreach (DataRow row in dtGrid.Rows)
                if (row.RowState != DataRowState.Deleted && row[SigGridsResources.ArtLiensPrixTTC] != DBNull.Value)
                    totalHt += Math.Round(Convert.ToDouble(row[SigGridsResources.ArtLiensQStd]) * Convert.ToDouble(row[SigGridsResources.ArtLiensPrixTTC]), _decDevise);
            _textBoxXTotalLine.Text = totalHt.ToString(SigGridsResources.ArtLiensA_at + Api.Iif(_decDevise > 0, SigGridsResources.ArtLiensQ_question, "") + Api.Replicate(SigGridsResources._0, _decDevise));

            // Subscribers are notified after every recompute, including the one at the end of each
            // fill and each re-pricing.
            if (TotalUpdated != null) TotalUpdated(this, new EventArgs());
        }

        /// <summary>
        /// Raised by dc_RowDeleted whenever the total text has been rewritten.
        /// </summary>
        public event EventHandler TotalUpdated;

        /// <summary>
        /// Having any handler stops DataGridView from showing its default error dialog; failed cell
        /// values get no message here.
        /// </summary>
        private void _grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Reports changes only while the last loaded or assigned id matches the form's current
        /// ArtLiensId. Otherwise the grid holds another record's rows and reports false.
        /// </summary>
        public override bool IsModified
        {
            get
            {
                if (_lastIdFilled == null
                    || _lastIdFilled != Form.DataSource.Rows[0][SigGridsResources.ArtLiensId].ToString())
                    return false;

                return GetIsModified();
            }
        }

        /// <summary>
        /// Replaces the stored rows of the current record: one delete for its id, then one insert
        /// per non-deleted row with a non-empty code. It returns true at once when nothing is
        /// modified.
        /// </summary>
        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            if (!IsModified) return true;

            DataTable dt = (DataTable)_grid.DataSource;

            #region "Deleting"

            // Deletes every stored row of the record, with the id bound to the ArtLiensModuleIdM
            // parameter, before re-inserting the grid rows.
            using (SqlCommand cmd = new SqlCommand(SigGridsResources.ArtLiensWriteDeleteArtLien))
            {
                cmd.Connection = connection;
                cmd.Transaction = transaction;

                SqlParameter para = cmd.Parameters.AddWithValue(SigGridsResources.ArtLiensModuleIdM, Form.DataSource.Rows[0][SigGridsResources.ArtLiensId]);

                // Stops at the first failing statement with false. Statements already executed
                // stay on the caller's transaction.
                if (!Api.SqlExec(cmd)) return false;
            }

            #endregion "Deleting"

            #region "Inserting"

            // Writable data columns are joined, each preceded by ArtLiensSepSql, except those with
            // the ArtLiensPrixXArt prefix and the five names excluded by name.
            string colNames = "";
            foreach (DataColumn col in dt.Columns)
            {
                if (!col.ReadOnly)
                {
                    if (!col.ColumnName.ToUpper().StartsWith(SigGridsResources.ArtLiensPrixXArt)
                        && col.ColumnName.ToUpper() != SigGridsResources.ArtLiensCodeUpper
                        && col.ColumnName.ToUpper() != SigGridsResources.ArtLiensMethodCost
                        && col.ColumnName.ToUpper() != SigGridsResources.ArtsArtPModInsert
                        && col.ColumnName.ToUpper() != SigGridsResources.ArtsArtModModQte
                        && col.ColumnName.ToUpper() != SigGridsResources.ArtsArtModModPrix)
                        colNames = colNames + SigGridsResources.ArtLiensSepSql + col.ColumnName;
                }
            }
            // Drops the first character of the joined list, where the leading ArtLiensSepSql was
            // placed.
            colNames = colNames.Substring(1, colNames.Length - 1);
            // The joined list is used twice: once with every ArtsArtStock occurrence removed, as
            // the column part, and once unchanged after ArtLiensWriteProfValueQ. Parameters below
            // are named ArtsArtStock plus the column name.
            string sql = SigGridsResources.ArtLiensWriteInsertIntoArtLien + colNames.Replace(SigGridsResources.ArtsArtStock, "")
                + SigGridsResources.ArtLiensWriteProfValueQ + colNames + SigGridsResources.ArtLiensWriteArtLienClose;
            string saveSql = sql;
            Api.DataTableForSql(dt);
            // Written rows get ArtLiensPoidsC numbered 1, 2, 3 in table order, skipping rows with
            // empty codes. Codes A, blank and B give A 1 and B 2.
            int cpt = 1;
            foreach (DataRow row in dt.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                if (row[SigGridsResources.ArtLiensCode].ToString().Trim() != "")
                {
                    // The record's current id and the order number are written into the row itself
                    // before its values are bound.
                    row[SigGridsResources.ArtLiensModuleId] = Form.DataSource.Rows[0][SigGridsResources.ArtLiensId];
                    row[SigGridsResources.ArtLiensPoidsC] = cpt;
                    cpt++;
                    using (SqlCommand cmd = new SqlCommand(sql))
                    {
                        cmd.Connection = connection;
                        cmd.Transaction = transaction;
                        // Adds a parameter for every column not excluded by prefix or name; unlike
                        // the column list, read-only columns are included.
                        foreach (DataColumn col in dt.Columns)
                        {
                            if (!col.ColumnName.ToUpper().StartsWith(SigGridsResources.ArtLiensPrixXArt))
                            {
                                if (col.ColumnName.ToUpper() != SigGridsResources.ArtLiensCodeUpper
                                    && col.ColumnName.ToUpper() != SigGridsResources.ArtLiensMethodCost
                                    && col.ColumnName.ToUpper() != SigGridsResources.ArtsArtPModInsert
                                    && col.ColumnName.ToUpper() != SigGridsResources.ArtsArtModModQte
                                    && col.ColumnName.ToUpper() != SigGridsResources.ArtsArtModModPrix)
                                    cmd.Parameters.AddWithValue(SigGridsResources.ArtsArtStock + col.ColumnName, row[col]);
                            }
                        }
                        if (!Api.SqlExec(cmd)) return false;
                    }
                }
            }

            #endregion "Inserting"

            return true;
        }

        /// <summary>
        /// Always reports that this grid can take part in filtering.
        /// </summary>
        public override bool Filtrable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Switches the grid into criteria entry. It loads data if needed, removes all rows and
        /// accepts the removal, then unlocks every column except description, price, wording and
        /// columns bound to read-only data. It also disables the price combo, shows ArtLiensWxc_BC
        /// in the total box and sets _isInUpdated.
        /// </summary>
        public override void FilterPrepare()
        {
            if (_grid.DataSource == null) FillWithData();
            if (_grid.DataSource == null) return;
            DataTable dt = (DataTable)_grid.DataSource;
            if (dt.Rows.Count > 0) dt.Clear();
            dt.AcceptChanges();

            _grid.ReadOnly = false;
            foreach (DataGridViewColumn column in _grid.Columns)
            {
                column.ReadOnly = column.Name == SigGridsResources.ArtLiensDesc
                    || column.Name == SigGridsResources.ArtLiensPrixTTC
                    || column.Name == SigGridsResources.ArtLiensWording
                    || (!string.IsNullOrEmpty(column.DataPropertyName)
                        && dt.Columns.Contains(column.DataPropertyName)
                        && dt.Columns[column.DataPropertyName].ReadOnly);
            }

            // New criteria rows get no preset module id while filtering.
            buttons.DicoForNewRow = new Dictionary<string, object>();
            _comboBoxExPrix.Enabled = false;
            _textBoxXTotalLine.Text = SigGridsResources.ArtLiensWxc_BC;
            _isInUpdated = true;
        }

        /// <summary>
        /// Turns the rows entered since FilterPrepare into a filter clause and restores the grid to
        /// normal. It returns an empty string when no row produced a clause.
        /// </summary>
        public override string Filter()
        {
            _isInUpdated = false;
            if (_grid.DataSource == null) return "";
            _comboBoxExPrix.Enabled = true;
            // Restores the read-only state saved as ReadOnlyOri rather than the one in force
            // before FilterPrepare.
            _grid.ReadOnly = ReadOnlyOri;
            string finalFilter = "";
            DataTable dt = (DataTable)_grid.DataSource;
            foreach (DataRow row in dt.Rows)
            {
                StringBuilder filterForOneLine = new StringBuilder();
                foreach (DataColumn col in dt.Columns)
                {
                    string colName = col.ColumnName.ToUpper();
                    if (!colName.StartsWith(SigGridsResources.ArtLiensPrixXArt))
                    {
                        if (colName != SigGridsResources.ArtLiensCodeUpper
                            && colName != SigGridsResources.ArtLiensKeyFor2digit
                            && colName != SigGridsResources.ArtsArtPModInsert
                            && colName != SigGridsResources.ArtsArtModAnn
                            && colName != SigGridsResources.ArtsArtModModQte
                            && colName != SigGridsResources.ArtsArtModModPrix
                            && colName != SigGridsResources.ArtLiensMethodCost)
                        {
                            // Each kept column adds its own clause; the price column is flagged to
                            // UserDefined.BuildFilterClause.
                            filterForOneLine.Append(UserDefined.BuildFilterClause(row, col, colName == SigGridsResources.ArtLiensPrixTTCUpper));
                        }
                    }
                }
                if (filterForOneLine.Length != 0)
                {
                    // Removes the first five characters of the row's joined clauses, then wraps
                    // the rest between ArtLiensSpacePSpace and ArtLiensWriteArtLienClose. Rows are
                    // joined with ArtLiensSpaceOrSpace.
                    filterForOneLine.Remove(0, 5);
                    finalFilter = finalFilter + (finalFilter == "" ? "" : SigGridsResources.ArtLiensSpaceOrSpace) + SigGridsResources.ArtLiensSpacePSpace + filterForOneLine.ToString() + SigGridsResources.ArtLiensWriteArtLienClose;
                }
            }
            if (finalFilter != "")
            {
                // Two rows with clauses give ArtLiensSpaceAndOpenParenth, row one,
                // ArtLiensSpaceOrSpace, row two, then ArtLiensSpaceCloseParenth.
                finalFilter = SigGridsResources.ArtLiensSpaceAndOpenParenth + finalFilter + SigGridsResources.ArtLiensSpaceCloseParenth;
            }

            // New rows again receive the current record's id under ArtLiensModuleId.
            buttons.DicoForNewRow = new Dictionary<string, object>();
            buttons.DicoForNewRow.Add(SigGridsResources.ArtLiensModuleId, ((SigForm)Form).DataSource.Rows[0][SigGridsResources.ArtLiensId]);

            return finalFilter;
        }

        /// <summary>
        /// Moves the grid's rows to a record that has just received newId. It stamps the id on
        /// every row, makes IsModified compare against it, and presets it for rows added from the
        /// panel.
        /// </summary>
        public void NewRecordSupport(string newId)
        {
            if (_grid.DataSource == null) return;
            DataTable dt = (DataTable)_grid.DataSource;
            foreach (DataRow row in dt.Rows)
            {
                row[SigGridsResources.ArtLiensModuleId] = newId;
            }
            // Without this, IsModified would compare against the old id and report false, and
            // Write would skip the new record.
            _lastIdFilled = newId;
            if (buttons != null)
                buttons.DicoForNewRow[SigGridsResources.ArtLiensModuleId] = newId;
        }

        /// <summary>
        /// Raised for each user-driven checkbox change. It is not raised for the sibling boxes
        /// unchecked by the exclusion logic.
        /// </summary>
        public event CheckBoxValueChangedEventHandler CheckBoxValueChanged;

        /// <summary>
        /// Carries the cell's column and row indexes plus the new checked state and the column
        /// name. The state is taken from Convert.ToBoolean of the cell value.
        /// </summary>
        public class CheckBoxValueChangedEventArgs : DataGridViewCellEventArgs
        {
            private bool _checked;
            private string _columnName;

            public CheckBoxValueChangedEventArgs(bool checked_, string columnName, DataGridViewCellEventArgs e)
                : base(e.ColumnIndex, e.RowIndex)
            {
                _checked = checked_;
                _columnName = columnName;
            }

            public bool Checked { get { return _checked; } }

            public string ColumnName { get { return _columnName; } }
        }

        /// <summary>
        /// Signature for CheckBoxValueChanged subscribers.
        /// </summary>
        public delegate void CheckBoxValueChangedEventHandler(object sender, CheckBoxValueChangedEventArgs e);
    }
}

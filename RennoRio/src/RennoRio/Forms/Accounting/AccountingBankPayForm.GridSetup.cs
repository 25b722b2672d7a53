/*
 * Builds the columns, event wiring and context menus of the master and detail grids inside
 * detailGrids, then brings the form's totals and data into their starting state. Both grids are
 * linked through the first relation of bankPayData, and every column is bound to a field of the
 * same name as its StringPool key. The form-level values bankAccountFilter, bankAccounts and
 * hasFieldListPieds decide column formats, the combo source and one optional detail column. The
 * order matters: columns are added before they are looked up by name, handlers are attached once
 * the columns exist, and AcceptChanges runs last so the setup leaves no pending row changes.
 */
#pragma warning disable 1591

namespace RennoRio.Forms.Accounting {
    
    
    public partial class AccountingBankPayForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IPrintableForm, RennoRio.Interfaces.IStandardPrintableForm {
        
        /// <summary>
        /// Has an event-handler signature, but the body never reads sender or e, so it can also be
        /// called directly with nulls. Each call adds a full set of columns and menu items again,
        /// so it must run once per form instance.
        /// </summary>
        private void InitializeGrids(object sender, System.EventArgs e)
        {detailGrids.GridMaster.AllowRupture = false;
            // Both grids get AllowRupture and AllowFilter switched off, so neither grid offers
            // those features whatever their defaults are.
            detailGrids.GridMaster.AllowFilter = false;
            ((System.Windows.Forms.DataGridView)(detailGrids.GridMaster)).AutoGenerateColumns = false;
            detailGrids.GridDetails.AllowRupture = false;
            detailGrids.GridDetails.AllowFilter = false;
            ((System.Windows.Forms.DataGridView)(detailGrids.GridDetails)).AutoGenerateColumns = false;
            // The DataRelationCollection indexer throws if bankPayData has no relations, so the
            // data set must already hold its relation before this runs. This relation is what
            // links a master row to its detail rows.
            detailGrids.DataRelation = bankPayData.Relations[0];

            #region CPTA

            // Checkbox column that maps true and false straight to the bound field. The detail
            // grid gets a column with the same key, which is possible because column names only
            // need to be unique within one grid.
            Dialogs2.CheckBoxColumn masterCheckColumn = new Dialogs2.CheckBoxColumn();
            masterCheckColumn.Name = Dialogs2.StringPool.GetString(25986);
            masterCheckColumn.HeaderText = "";
            masterCheckColumn.CheckValueChecked = true;
            masterCheckColumn.CheckValueUnchecked = false;
            masterCheckColumn.DataPropertyName = Dialogs2.StringPool.GetString(25986);
            masterCheckColumn.Width = 40;
            masterCheckColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            detailGrids.GridMaster.Columns.Add(masterCheckColumn);
            // Columns.Add(name, header) creates a plain text column. It is then reached through
            // the name indexer, so its settings do not depend on its position in the grid.
            detailGrids.GridMaster.Columns.Add(Dialogs2.StringPool.GetString(114998), Dialogs2.StringPool.GetString(9708));
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(114998)].Width = 85;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(114998)].DataPropertyName = Dialogs2.StringPool.GetString(114998);
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(114998)].ReadOnly = true;
            // Button column shown with the Resources2._catch image. It has no DataPropertyName, so
            // it is not bound to any field.
            RennoRio.GridPro.DataGridViewHidableButtonXColumn masterZoomColumn = new RennoRio.GridPro.DataGridViewHidableButtonXColumn();
            masterZoomColumn.Name = Dialogs2.StringPool.GetString(573633);
            masterZoomColumn.Image = Dialogs2.Resources2._catch;
            detailGrids.GridMaster.Columns.Add(masterZoomColumn);
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(573633)].Width = 34;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(573633)].HeaderText = "";
            // The zoom column is registered as the grid's ColumnWhereEnterSimulatesClick. The
            // detail grid does the same with its own zoom column.
            detailGrids.GridMaster.ColumnWhereEnterSimulatesClick = masterZoomColumn;
            // The header is whatever _Divers.Iif_langue returns for Globals.Langue and the three
            // StringPool entries. Every localised header in this method is built the same way.
            detailGrids.GridMaster.Columns.Add(Dialogs2.StringPool.GetString(17453), _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(572000), 
Dialogs2.StringPool.GetString(571991), 
Dialogs2.StringPool.GetString(571984)));
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(17453)].Width = 217;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(17453)].DataPropertyName = Dialogs2.StringPool.GetString(17453);
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(17453)].ReadOnly = true;
            // Narrow, centred, read-only column with an empty header. The detail grid adds a
            // column with the same key and the same settings.
            detailGrids.GridMaster.Columns.Add(Dialogs2.StringPool.GetString(360879), "");
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(360879)].Width = 40;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(360879)].DataPropertyName = Dialogs2.StringPool.GetString(360879);
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(360879)].ReadOnly = true;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(360879)].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            detailGrids.GridMaster.Columns.Add(Dialogs2.StringPool.GetString(60299), _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(884842), 
Dialogs2.StringPool.GetString(884855), 
Dialogs2.StringPool.GetString(237001)));
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(60299)].Width = 85;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(60299)].DataPropertyName = Dialogs2.StringPool.GetString(60299);
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(60299)].ReadOnly = true;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(60299)].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // bankAccountFilter is used as a display format string, here and on the detail debit
            // and amount columns and on totalAmount. Changing it changes how all of these values
            // are shown.
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(60299)].DefaultCellStyle.Format = 
bankAccountFilter;
            // DropDownList style lets the user pick only from the list and not type free text. A
            // bound value that has no match in the list makes the grid raise DataError, which
            // OnMasterGridDataError handles.
            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn currencyColumn = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            currencyColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            currencyColumn.Name = Dialogs2.StringPool.GetString(1055435);
            currencyColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(318576), 
Dialogs2.StringPool.GetString(318591), 
Dialogs2.StringPool.GetString(318608));
            currencyColumn.DataPropertyName = Dialogs2.StringPool.GetString(1055435);
            currencyColumn.DisplayMember = Dialogs2.StringPool.GetString(9685);
            currencyColumn.ValueMember = Dialogs2.StringPool.GetString(9708);
            // The drop-down items come from bankAccounts. The cell value is matched against the
            // member named by the ValueMember key, and the text shown comes from the DisplayMember
            // key.
            currencyColumn.DataSource = bankAccounts;
            currencyColumn.Width = 217;
            detailGrids.GridMaster.Columns.Add(currencyColumn);
            detailGrids.GridMaster.Columns.Add(Dialogs2.StringPool.GetString(1055450), _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(880713), 
Dialogs2.StringPool.GetString(880728), 
Dialogs2.StringPool.GetString(880739)));
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1055450)].Width = 85;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1055450)].DataPropertyName = Dialogs2.StringPool.GetString(1055450);
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1055450)].ReadOnly = true;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1055450)].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // string.Replace swaps every occurrence of the StringPool text inside
            // Globals.CptaBasePict for Globals.PictCpta. If that text does not occur, the base
            // format is used as it stands.
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1055450)].DefaultCellStyle.Format = Globals.CptaBasePict.Replace(Dialogs2.StringPool.GetString(972138), Globals.PictCpta);
            System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem> paymentTypeItems = new System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem>();
            // Comma-separated list of payment type labels. Splitting it yields one combo item per
            // entry, in order.
            string paymentTypes = _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(1055471), 
Dialogs2.StringPool.GetString(1055510), 
Dialogs2.StringPool.GetString(1093016));
            // Values are numbered from 1 in list order. For a list "A,B,C" the items are ("A",1),
            // ("B",2) and ("C",3). An empty string still yields one item, ("",1), and consecutive
            // commas yield empty labels that still take a number. The bound field must therefore
            // hold these position numbers, so reordering the list changes what stored values mean.
            short paymentTypeIndex = 1;
            foreach (string paymentType in paymentTypes.Split(','))
            {paymentTypeItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(paymentType, paymentTypeIndex));
                paymentTypeIndex++;}

            // Built the same way as the currency column, but its source is the in-memory list
            // built above instead of a data source.
            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn paymentTypeColumn = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            paymentTypeColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            paymentTypeColumn.Name = Dialogs2.StringPool.GetString(1093055);
            paymentTypeColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(308648), 
Dialogs2.StringPool.GetString(1093068), 
Dialogs2.StringPool.GetString(1093097));
            paymentTypeColumn.DataPropertyName = Dialogs2.StringPool.GetString(1093055);
            paymentTypeColumn.DataSource = paymentTypeItems;
            paymentTypeColumn.DisplayMember = Dialogs2.StringPool.GetString(9685);
            // DisplayMember and ValueMember are names of members on TorlevikComboItem. They must
            // name the label and the number passed to its constructor, or the drop-down cannot
            // resolve its items.
            paymentTypeColumn.ValueMember = Dialogs2.StringPool.GetString(10197);
            paymentTypeColumn.Width = 110;
            detailGrids.GridMaster.Columns.Add(paymentTypeColumn);
            // Two of the three Iif_langue arguments are the same StringPool entry, so two of the
            // cases share one header.
            detailGrids.GridMaster.Columns.Add(Dialogs2.StringPool.GetString(1093114), _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(1093127), 
Dialogs2.StringPool.GetString(1093127), 
Dialogs2.StringPool.GetString(1093142)));
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1093114)].Width = 55;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1093114)].DataPropertyName = Dialogs2.StringPool.GetString(1093114);
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1093114)].ReadOnly = true;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1093114)].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // Unlike the amount columns, this column uses a fixed format string from StringPool
            // and does not depend on bankAccountFilter.
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1093114)].DefaultCellStyle.Format = Dialogs2.StringPool.GetString(861179);
            detailGrids.GridMaster.Columns.Add(Dialogs2.StringPool.GetString(1093155), _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(1093168), 
Dialogs2.StringPool.GetString(1093168), 
Dialogs2.StringPool.GetString(1093185)));
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1093155)].Width = 55;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1093155)].DataPropertyName = Dialogs2.StringPool.GetString(1093155);
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1093155)].ReadOnly = true;
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1093155)].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            // Hidden bound columns keep their field values reachable through the row's cells, for
            // example in event handlers, without showing them. The header text is just the key.
            detailGrids.GridMaster.Columns.Add(Dialogs2.StringPool.GetString(30352), Dialogs2.StringPool.GetString(30352));
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(30352)].DataPropertyName = Dialogs2.StringPool.GetString(30352);
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(30352)].Visible = false;
            detailGrids.GridMaster.Columns.Add(Dialogs2.StringPool.GetString(1093200), Dialogs2.StringPool.GetString(1093200));
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1093200)].DataPropertyName = Dialogs2.StringPool.GetString(1093200);
            detailGrids.GridMaster.Columns[Dialogs2.StringPool.GetString(1093200)].Visible = false;
            ((System.Windows.Forms.DataGridView)(detailGrids.GridMaster)).SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // Handlers are attached only after every master column exists, because they work on a
            // fully built grid. CellValueChanged fires for each committed value change, including
            // checkbox toggles. Attaching a DataError handler stops DataGridView from showing its
            // default error dialog when a value cannot be shown or parsed.
            detailGrids.GridMaster.CellSuperClick += new RennoRio.GridPro.CellSuperClickHandler(ShowSigOnCellClick);
            ((System.Windows.Forms.DataGridView)(detailGrids.GridMaster)).EditingControlShowing
                += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(PopulateComboEditor);
            ((System.Windows.Forms.DataGridView)(detailGrids.GridMaster)).CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(ToggleSelectAllDetails);
            ((System.Windows.Forms.DataGridView)(detailGrids.GridMaster)).DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(OnMasterGridDataError);
            ((System.Windows.Forms.Control)(detailGrids.GridMaster)).KeyDown += new System.Windows.Forms.KeyEventHandler(HandleEscapeKey);
#endregion

            #region Ecran
            // DataPropertyName is empty, so this first detail column is unbound and shows only
            // what is put into it from code or formatting.
            detailGrids.GridDetails.Columns.Add(Dialogs2.StringPool.GetString(1055882), "");
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(1055882)].Width = 26;
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(1055882)].DataPropertyName = "";
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(1055882)].ReadOnly = true;

            // Same settings as the master checkbox column, so checked states in the two grids use
            // the same true and false values.
            Dialogs2.CheckBoxColumn detailCheckColumn = new Dialogs2.CheckBoxColumn();
            detailCheckColumn.Name = Dialogs2.StringPool.GetString(25986);
            detailCheckColumn.HeaderText = "";
            detailCheckColumn.CheckValueChecked = true;
            detailCheckColumn.CheckValueUnchecked = false;
            detailCheckColumn.DataPropertyName = Dialogs2.StringPool.GetString(25986);
            detailCheckColumn.Width = 40;
            detailCheckColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            detailGrids.GridDetails.Columns.Add(detailCheckColumn);

            // The detail text columns follow the same pattern as the master ones: add by key, then
            // set width, binding and read-only state through the name indexer.
            detailGrids.GridDetails.Columns.Add(Dialogs2.StringPool.GetString(23601), _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(848007), 
Dialogs2.StringPool.GetString(1055893), 
Dialogs2.StringPool.GetString(24450)));
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(23601)].Width = 65;
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(23601)].DataPropertyName = Dialogs2.StringPool.GetString(23601);
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(23601)].ReadOnly = true;

            detailGrids.GridDetails.Columns.Add(Dialogs2.StringPool.GetString(26560), _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(972175), 
Dialogs2.StringPool.GetString(972180), 
Dialogs2.StringPool.GetString(972185)));
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(26560)].Width = 75;
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(26560)].DataPropertyName = Dialogs2.StringPool.GetString(26560);
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(26560)].ReadOnly = true;
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(26560)].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;

            // Second instance of the zoom button column, with the same key and image as on the
            // master grid. It needs a new column object, because a column can belong to only one
            // grid.
            RennoRio.GridPro.DataGridViewHidableButtonXColumn detailZoomColumn = new RennoRio.GridPro.DataGridViewHidableButtonXColumn();
            detailZoomColumn.Name = Dialogs2.StringPool.GetString(573633);
            detailZoomColumn.Image = Dialogs2.Resources2._catch;
            detailGrids.GridDetails.Columns.Add(detailZoomColumn);
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(573633)].Width = 34;
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(573633)].HeaderText = "";
            // Registered as the detail grid's ColumnWhereEnterSimulatesClick, the same way as on
            // the master grid.
            detailGrids.GridDetails.ColumnWhereEnterSimulatesClick = detailZoomColumn;

            detailGrids.GridDetails.Columns.Add(Dialogs2.StringPool.GetString(33195), _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(235054), 
Dialogs2.StringPool.GetString(707964), 
Dialogs2.StringPool.GetString(235054)));
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(33195)].Width = 68;
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(33195)].DataPropertyName = Dialogs2.StringPool.GetString(33195);
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(33195)].ReadOnly = true;

            detailGrids.GridDetails.Columns.Add(Dialogs2.StringPool.GetString(60604), _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(571858), 
Dialogs2.StringPool.GetString(571835), 
Dialogs2.StringPool.GetString(571818)));
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(60604)].Width = 68;
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(60604)].DataPropertyName = Dialogs2.StringPool.GetString(60604);
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(60604)].ReadOnly = true;

            // Integer input column with an up/down spinner and a range of -999 to 999 inclusive.
            // It is left editable, unlike most columns here.
            DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn integerColumn = new DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn();
            integerColumn.Name = Dialogs2.StringPool.GetString(1093217);
            integerColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(1093234), 
Dialogs2.StringPool.GetString(1093234), 
Dialogs2.StringPool.GetString(1093239));
            integerColumn.Width = 45;
            integerColumn.DataPropertyName = Dialogs2.StringPool.GetString(1093217);
            integerColumn.MinValue = -999;
            integerColumn.MaxValue = 999;
            integerColumn.ShowUpDown = true;

            detailGrids.GridDetails.Columns.Add(integerColumn);
            // Same key and settings as the master column added earlier, bound to the field of that
            // name in the detail rows.
            detailGrids.GridDetails.Columns.Add(Dialogs2.StringPool.GetString(360879), "");
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(360879)].Width = 40;
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(360879)].DataPropertyName = Dialogs2.StringPool.GetString(360879);
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(360879)].ReadOnly = true;
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(360879)].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;

            // Numeric column with the same key as the master's read-only column of the same
            // header, but here it is a DataGridViewDoubleTextBoxColumn and is not marked
            // read-only.
            RennoRio.GridPro.DataGridViewDoubleTextBoxColumn debitColumn = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
            debitColumn.Name = Dialogs2.StringPool.GetString(60299);
            debitColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(884842), 
Dialogs2.StringPool.GetString(884855), 
Dialogs2.StringPool.GetString(237001));
            debitColumn.Width = 85;
            debitColumn.DisplayFormat = bankAccountFilter;
            debitColumn.DataPropertyName = Dialogs2.StringPool.GetString(60299);
            debitColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            debitColumn.Increment = 0d;
            debitColumn.DisplayFormat = bankAccountFilter;

            detailGrids.GridDetails.Columns.Add(debitColumn);
            // Wide text column that, unlike its neighbours, is not set to read-only, so users can
            // type into it.
            detailGrids.GridDetails.Columns.Add(Dialogs2.StringPool.GetString(30386), _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(707975), 
Dialogs2.StringPool.GetString(707990), 
Dialogs2.StringPool.GetString(708011)));
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(30386)].Width = 180;
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(30386)].DataPropertyName = Dialogs2.StringPool.GetString(30386);

            // Input into this column is constrained by the mask read from StringPool.
            DevComponents.DotNetBar.Controls.DataGridViewMaskedTextBoxAdvColumn maskedColumn = new DevComponents.DotNetBar.Controls.DataGridViewMaskedTextBoxAdvColumn();
            maskedColumn.Name = Dialogs2.StringPool.GetString(135729);
            maskedColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(1093244), 
Dialogs2.StringPool.GetString(1093251), 
Dialogs2.StringPool.GetString(85288));
            maskedColumn.Width = 130;
            maskedColumn.DataPropertyName = Dialogs2.StringPool.GetString(135729);
            maskedColumn.Mask = Dialogs2.StringPool.GetString(1092299);

            detailGrids.GridDetails.Columns.Add(maskedColumn);

            // Editable numeric column whose entries are checked by the detail grid's validation
            // handlers.
            RennoRio.GridPro.DataGridViewDoubleTextBoxColumn amountColumn = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
            amountColumn.Name = Dialogs2.StringPool.GetString(1063770);
            amountColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(1093258), 
Dialogs2.StringPool.GetString(1093275), 
Dialogs2.StringPool.GetString(1093292));
            amountColumn.Width = 85;
            amountColumn.DisplayFormat = Globals.PictBase;
            amountColumn.DataPropertyName = Dialogs2.StringPool.GetString(1063770);
            amountColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            amountColumn.Increment = 0d;
            amountColumn.DisplayFormat = bankAccountFilter;

            detailGrids.GridDetails.Columns.Add(amountColumn);

            // Second checkbox column on the detail grid, bound to its own field and using the same
            // true and false mapping as the selection checkbox.
            Dialogs2.CheckBoxColumn provisionColumn = new Dialogs2.CheckBoxColumn();
            provisionColumn.Name = Dialogs2.StringPool.GetString(1093309);
            provisionColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(1093324), 
Dialogs2.StringPool.GetString(1093339), 
Dialogs2.StringPool.GetString(1093354));
            provisionColumn.CheckValueChecked = true;
            provisionColumn.CheckValueUnchecked = false;
            provisionColumn.DataPropertyName = Dialogs2.StringPool.GetString(1093309);
            provisionColumn.Width = 40;
            provisionColumn.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            detailGrids.GridDetails.Columns.Add(provisionColumn);
            // When hasFieldListPieds is false this column is never created. Code that reads it by
            // name must check that it exists, and the hidden columns added after it move one
            // position left.
            if (hasFieldListPieds)
            {
                detailGrids.GridDetails.Columns.Add(Dialogs2.StringPool.GetString(1093367), 
_Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(1093388), 
Dialogs2.StringPool.GetString(1093409), 
Dialogs2.StringPool.GetString(1093432)));
                detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(1093367)].Width = 68;
                detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(1093367)].DataPropertyName = Dialogs2.StringPool.GetString(1093367);
                detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(1093367)].ReadOnly = true;
            }
            // Three hidden bound columns end the detail grid. They keep their fields in the row's
            // cells for the handlers below without showing them to the user.
            detailGrids.GridDetails.Columns.Add(Dialogs2.StringPool.GetString(26547), Dialogs2.StringPool.GetString(26547));
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(26547)].DataPropertyName = Dialogs2.StringPool.GetString(26547);
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(26547)].Visible = false;
            detailGrids.GridDetails.Columns.Add(Dialogs2.StringPool.GetString(9782), Dialogs2.StringPool.GetString(9782));
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(9782)].DataPropertyName = Dialogs2.StringPool.GetString(9782);
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(9782)].Visible = false;
            detailGrids.GridDetails.Columns.Add(Dialogs2.StringPool.GetString(24437), Dialogs2.StringPool.GetString(24437));
            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(24437)].DataPropertyName = Dialogs2.StringPool.GetString(24437);

            detailGrids.GridDetails.Columns[Dialogs2.StringPool.GetString(24437)].Visible = false;
            // CellValidating can cancel the edit and keep focus in the cell. CellEndEdit fires
            // once editing ends, which makes it the point where a cell's error state can be
            // cleared.
            detailGrids.GridDetails.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(ValidateDetailCell);
            detailGrids.GridDetails.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(ClearDetailCellError);
            detailGrids.GridDetails.CellSuperClick += new RennoRio.GridPro.CellSuperClickHandler(OpenExistingBooking);
            // The master grid has its own CellValueChanged handler, so a value change in either
            // grid can run code that touches the other one.
            detailGrids.GridDetails.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(SyncMasterSelection);
            // CellFormatting runs every time a cell is painted or its display value is requested,
            // so work done in FormatDetailCell runs very often.
            detailGrids.GridDetails.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(FormatDetailCell);
            detailGrids.GridDetails.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(OnDetailGridDataError);
            // RightClickSelectCell is turned on so that a right-click moves the selection to the
            // clicked cell before the context menu opens.
            detailGrids.GridDetails.RightClickSelectCell = true;

            #region ContextualMenu
            // Two master menu items with separate names. Both are wired to the same
            // OnSelectAllClick handler, so that handler tells them apart through its sender.
            System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(318695), 
Dialogs2.StringPool.GetString(318714), 
Dialogs2.StringPool.GetString(318747)));
            toolStripMenuItem1.Name = Dialogs2.StringPool.GetString(1055910);
            toolStripMenuItem1.Click += new System.EventHandler(OnSelectAllClick);

            System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(318793), 
Dialogs2.StringPool.GetString(318816), 
Dialogs2.StringPool.GetString(318849)));
            toolStripMenuItem2.Name = Dialogs2.StringPool.GetString(318876);
            toolStripMenuItem2.Click += new System.EventHandler(OnSelectAllClick);
            // Insert(0, …) puts each item at the top, so inserting in reverse leaves the final
            // order as toolStripMenuItem1, toolStripMenuItem2, separator, then the grid's own
            // items.
            detailGrids.GridMaster.ContextMenuStripGrid.Items.Insert(0, new System.Windows.Forms.ToolStripSeparator());
            detailGrids.GridMaster.ContextMenuStripGrid.Items.Insert(0, toolStripMenuItem2);
            detailGrids.GridMaster.ContextMenuStripGrid.Items.Insert(0, toolStripMenuItem1);
            // The detail grid gets its own item objects, because a ToolStripItem can belong to
            // only one menu at a time. Texts are shared with the master items, and both of the
            // first two detail items use OnDetailSelectAllClick.
            System.Windows.Forms.ToolStripMenuItem ctxMnuTorlevik = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(318695), 
Dialogs2.StringPool.GetString(318714), 
Dialogs2.StringPool.GetString(318747)));
            ctxMnuTorlevik.Name = Dialogs2.StringPool.GetString(318770);
            ctxMnuTorlevik.Click += new System.EventHandler(OnDetailSelectAllClick);

            System.Windows.Forms.ToolStripMenuItem ctxMnuPopup = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(318793), 
Dialogs2.StringPool.GetString(318816), 
Dialogs2.StringPool.GetString(318849)));
            ctxMnuPopup.Name = Dialogs2.StringPool.GetString(318876);
            ctxMnuPopup.Click += new System.EventHandler(OnDetailSelectAllClick);

            // Menu items for disabling and enabling rows, wired to separate handlers.
            System.Windows.Forms.ToolStripMenuItem ctxMnuTorlevik2 = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(1055935), 
Dialogs2.StringPool.GetString(1055976), 
Dialogs2.StringPool.GetString(1056021)));
            ctxMnuTorlevik2.Name = Dialogs2.StringPool.GetString(1056066);
            ctxMnuTorlevik2.Click += new System.EventHandler(OnDisableRowClick);

            System.Windows.Forms.ToolStripMenuItem ctxMnuPopup3 = new System.Windows.Forms.ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, 
Dialogs2.StringPool.GetString(1056087), 
Dialogs2.StringPool.GetString(1056112), 
Dialogs2.StringPool.GetString(1056147)));
            ctxMnuPopup3.Name = Dialogs2.StringPool.GetString(1056166);
            ctxMnuPopup3.Click += new System.EventHandler(OnEnableRowClick);
            // Opening is raised before each display of the menu, and its CancelEventArgs can stop
            // the menu from showing. This lets UpdateContextMenuState adjust the items for the
            // cell that was right-clicked.
            detailGrids.GridDetails.ContextMenuStripGrid.Opening += new System.ComponentModel.CancelEventHandler(UpdateContextMenuState);
            // Same reverse insertion as on the master grid. The final order is ctxMnuTorlevik,
            // ctxMnuPopup, separator, ctxMnuTorlevik2, ctxMnuPopup3, separator, then the grid's
            // own items.
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, new System.Windows.Forms.ToolStripSeparator());
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, ctxMnuPopup3);
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, ctxMnuTorlevik2);
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, new System.Windows.Forms.ToolStripSeparator());
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, ctxMnuPopup);
            detailGrids.GridDetails.ContextMenuStripGrid.Items.Insert(0, ctxMnuTorlevik);

            #endregion
            #endregion

            // Called with null sender and arguments, so LayoutButtons must not depend on either.
            LayoutButtons(null, null);
            // The format is set before the totals are first computed, so the first value shown in
            // totalAmount already uses bankAccountFilter.
            totalAmount.DisplayFormat = bankAccountFilter;
            RecalculateTotals();

            // AcceptChanges commits every pending change in bankPayData, so rows changed during
            // setup, for example by RecalculateTotals, no longer count as modified. Later edits
            // are then the only changes the data set reports.
            bankPayData.AcceptChanges();}
}}

/*
 * Builds the allowance grid's columns and handlers from the DataSet ChangeSet, then finishes
 * loading the form. Tables[0] feeds the rows, and other tables supply the combo lists, a maximum
 * code length, the caption and, in FullMode, an item code. Tables 7 and 6, and table 9 in
 * FullMode, are removed once read, so every later index into ChangeSet.Tables points past them.
 * Which columns appear depends on FullMode, vaType, Globals.VersionNumber and the columns present
 * in the data. Once the columns exist, the method hooks key, cell and menu handlers, accepts all
 * pending changes, runs any form-load customizer and, when OpenAsReadOnly is set, locks the grid
 * and the header controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using DevControls = DevComponents.DotNetBar.Controls;

using RennoRio._BaseClasses;
using FieldDescriptor = RennoRio.Sig.Tools.FieldDescriptor;
using RennoRio.Interfaces;
using RennoRio.ICustomizers;
using RennoRio.Sig.Tools;
using static RennoRio.Engine.Gescom.Billing;


namespace RennoRio.Forms.Gescom
{
	public partial class GescomAllowancesForm : RennoRio._BaseClasses.BaseForm, IPrintableForm, IStandardPrintableForm
	{
		/// <summary>
		/// Reads Tables[6], [7] and [9] by index and then removes them, so the reads only line up
		/// with the intended tables while those tables are still in ChangeSet; the grid gets its
		/// DataSource and all of its columns here.
		/// </summary>
		private void BuildGridColumns(object sender, System.EventArgs e) {
			BluePanel.AutomateLayout();
			grid.AllowRupture = false;
			grid.AllowFilter = false;
			((DataGridView)grid).AutoGenerateColumns = false;
			grid.DataSource = ChangeSet.Tables[0];
			
			grid.AutoGrayReadOnlyColumns = true;
			((DataGridView)grid).AllowUserToAddRows = false;
			grid.ColumnsSortable = false;
			grid.IgnoreAutoDim = true;
			grid.DelKeyClearCell = true;
			// Works together with the RemovingDbNull handler, HandleRemovingDbNull, which is
			// attached further down.
			grid.RemoveDbNullBeforeValidated = true;
			grid.RightClickSelectCell=true;
			DataGridViewTextBoxColumn txt;
			DevControls.DataGridViewDateTimeInputColumn dts, dte;
			// The code column and the two validity-date columns exist only outside FullMode, so
			// code that looks them up by name must expect them to be absent.
			if (!FullMode) {
				txt = new DataGridViewTextBoxColumn();
				txt.Name = "FAllowance_Code";
				txt.HeaderText = _Divers.Iif_langue(Globals.Langue,"Code","Code","Code");
				txt.Width = 120;
				txt.DataPropertyName="FAllowance_Code";
				// The maximum code length comes from the first row of Tables[6], under the
				// column's own name. This read has to come before Tables[6] is removed near the
				// end of the method, and a DBNull value there would make Convert.ToInt32 throw.
				txt.MaxInputLength=Convert.ToInt32(ChangeSet.Tables[6].Rows[0]["FAllowance_Code"]);
				int iBud = ((DataGridView)grid).Columns.Add(txt);
				

				dts = new DevControls.DataGridViewDateTimeInputColumn();
				dts.Name="FAllowance_CodeStartDate";
				dts.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
				// The picker accepts no date earlier than 1 January 1900; the end-date column
				// below uses the same lower bound.
				dts.MinDate = new DateTime(1900,1,1);
				dts.HeaderText=_Divers.Iif_langue(Globals.Langue,"Application de la","Valid from","G羶огMS  Vygenerovat"); 
				dts.Width=91;
				dts.DataPropertyName="FAllowance_CodeStartDate";
				dts.ButtonDropDown.Visible=true;
				dts.AutoAdvance=true;
				int dtrs = ((DataGridView)grid).Columns.Add(dts);
				

				dte = new DevControls.DataGridViewDateTimeInputColumn();
				dte.Name="FAllowance_CodeEndDate";
				dte.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
				dte.MinDate = new DateTime(1900,1,1);
				dte.HeaderText=_Divers.Iif_langue(Globals.Langue,"Jusqu'咱 le","Valid until","G羶огMS Vygenerovat"); 
				dte.Width=91;
				dte.DataPropertyName="FAllowance_CodeEndDate";
				dte.ButtonDropDown.Visible=true;
				dte.AutoAdvance=true;
				int dtef = ((DataGridView)grid).Columns.Add(dte);
			}
			GridPro.DataGridViewUpperCaseTextBoxColumn txt2 = new GridPro.DataGridViewUpperCaseTextBoxColumn();
			txt2.Name="FAllowance_Type";
			txt2.HeaderText=_Divers.Iif_langue(Globals.Langue,"Sens","Nature","ZS"); 
			txt2.Width=90;
			txt2.DataPropertyName="FAllowance_Type";
			int iTp = ((DataGridView)grid).Columns.Add(txt2);
			
			// This button column sits beside the type column, and BeforeCellPaint passes each of
			// its cells to UpdateSearchButtonCell before the cell is painted.
			GridPro.DataGridViewHidableButtonXColumn col = new GridPro.DataGridViewHidableButtonXColumn();
			col.Name="FAllowance_ContactLink";
			col.HeaderText="";
			col.Image=(System.Drawing.Image)StringTable.Resources2._catch;
			col.Width=34;
			col.BeforeCellPaint+=new EventHandler<DevControls.BeforeCellPaintEventArgs>(UpdateSearchButtonCell);
			((DataGridView)grid).Columns.Add(col);

			((DataGridView)grid).Columns.Add("FContactShortName", _Divers.Iif_langue(Globals.Langue,"Contact liкрая","Contact Code","Zapisovat Affectatii"));
			((DataGridView)grid).Columns["FContactShortName"].Width=120;
			((DataGridView)grid).Columns["FContactShortName"].DataPropertyName="FContactShortName";
			((DataGridView)grid).Columns["FContactShortName"].ReadOnly=true;

			
			// Stores the id of the chosen row and shows its label; the header joins two texts with
			// a slash.
			DevControls.DataGridViewComboBoxExColumn cmb = new DevControls.DataGridViewComboBoxExColumn();
			cmb.DropDownStyle=ComboBoxStyle.DropDownList;
			cmb.Name="FAllowance_ApplicationType";
			cmb.HeaderText = _Divers.Iif_langue(Globals.Langue,"Nature de l'affectaion","Allowance type","Struktura Typu") + "/" + _Divers.Iif_langue(Globals.Langue,StringTable.StringPool.GetString(810931),StringTable.StringPool.GetString(810931),StringTable.StringPool.GetString(810931));
			cmb.DataPropertyName="FAllowance_ApplicationType";
			cmb.DisplayMember="label";
			cmb.ValueMember="id";
			// Copy gives the combo its own DataTable with the same rows, separate from the table
			// held in ChangeSet.
			cmb.DataSource=ChangeSet.Tables[1].Copy();
			cmb.Width=200;
			int iApp = ((DataGridView)grid).Columns.Add(cmb);
			
			// The reflection account column is read-only and is added only when Tables[0] has that
			// column, so lookups by name can fail for data without it.
			if (ChangeSet.Tables[0].Columns.Contains("FAllowance_ReflectionAccount")) {
				int iRef = ((DataGridView)grid).Columns.Add("FAllowance_ReflectionAccount", _Divers.Iif_langue(Globals.Langue,"Reflet du compte","Reflection account", "BVyrazovaci soubor"));
				((DataGridView)grid).Columns[iRef].Width=85;
				((DataGridView)grid).Columns[iRef].DataPropertyName="FAllowance_ReflectionAccount";
				((DataGridView)grid).Columns[iRef].ReadOnly=true;
				((DataGridView)grid).Columns[iRef].DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
				((DataGridView)grid).Columns[iRef].DefaultCellStyle.Format=Globals.PictBase;
			}
			// The amount column has no increment step, is right-aligned and uses the
			// Globals.PictBase format; its header has a Globals.ParamsMap value appended to it.
			GridPro.DataGridViewDoubleTextBoxColumn dbl = new GridPro.DataGridViewDoubleTextBoxColumn();
			dbl.Name="FAllowance_AmountTTC";
			dbl.HeaderText=_Divers.Iif_langue(Globals.Langue,"Montant","Amount","혮稩 о碪耷") + Globals.ParamsMap[StringTable.StringPool.GetString(182119)]; 
			dbl.Width=85;
			dbl.DataPropertyName="FAllowance_AmountTTC";
			dbl.Increment=0;
			dbl.DisplayFormat=Globals.PictBase;
			dbl.DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
			int iTtc = ((DataGridView)grid).Columns.Add(dbl);
			

			// ComboItems is rebuilt on every call and becomes the list behind
			// FAllowance_AmountCurrency. Its first item has an empty id, so a blank choice stays
			// available, and #PERCENT and #UNIT come next.
			ComboItems = new List<TorlevikComboItem>();
			ComboItems.Add(new TorlevikComboItem("", ""));
			ComboItems.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Pourcentage", "Percent", "БЁЗДКш"), "#PERCENT"));
			ComboItems.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Unit矇", "Unit", "ȠϴȠΠŠ۠"), "#UNIT"));
			
			// Currency items are added only when the TMultiCurrency parameter is not #NO. Each
			// currency row with a null FCurrency_TerminationDate gives three items, each labeled
			// with its FCurrency_Code plus a suffix and given an id made of a prefix and a value
			// from the row; two such currencies therefore add six items.
			if (Globals.ParamsMap["TMultiCurrency"] != "#NO") {
				foreach (DataRow r in ChangeSet.Tables[5].Select("FCurrency_TerminationDate IS NULL")) {
					ComboItems.Add(new TorlevikComboItem(r["FCurrency_Code"].ToString() + _Divers.Iif_langue(Globals.Langue,StringTable.StringPool.GetString(860817),StringTable.StringPool.GetString(860838),StringTable.StringPool.GetString(860859)), StringTable.StringPool.GetString(860878) + r[StringTable.StringPool.GetString(62046)].ToString()));
					ComboItems.Add(new TorlevikComboItem(r["FCurrency_Code"].ToString() + _Divers.Iif_langue(Globals.Langue,StringTable.StringPool.GetString(860895),StringTable.StringPool.GetString(860916),StringTable.StringPool.GetString(860941)), StringTable.StringPool.GetString(860966) + r[StringTable.StringPool.GetString(62046)].ToString()));
					ComboItems.Add(new TorlevikComboItem(r["FCurrency_Code"].ToString() + _Divers.Iif_langue(Globals.Langue,StringTable.StringPool.GetString(860983),StringTable.StringPool.GetString(861002),StringTable.StringPool.GetString(861019)), StringTable.StringPool.GetString(861034) + r[StringTable.StringPool.GetString(62046)].ToString()));
				}
			}
			
			// Every numeric field in StockSig.FieldList is offered under its own key unless the
			// key is excluded. Excluded are #PERCENT, #UNIT, #F, #LF, #C, two pooled keys, keys
			// starting with the three currency id prefixes used above, and keys starting with
			// #EUR, #C or #P. A numeric key #PRICE, for example, is dropped by the #P test.
			foreach (KeyValuePair<string, FieldDescriptor> pair in StockSig.FieldList) {
				if ((pair.Value.IsNumeric) && (pair.Key != "#PERCENT") && (pair.Key != "#UNIT") && (!pair.Key.StartsWith("#EURO")) && (!pair.Key.StartsWith("#EUR")) && (pair.Key != "#F") && (pair.Key != "#LF") && (pair.Key != "#C") && (pair.Key != StringTable.StringPool.GetString(861115)) && (pair.Key != StringTable.StringPool.GetString(861132)) && (!pair.Key.StartsWith(StringTable.StringPool.GetString(860878))) && (!pair.Key.StartsWith(StringTable.StringPool.GetString(860966))) && (!pair.Key.StartsWith(StringTable.StringPool.GetString(861034))) && (!pair.Key.StartsWith("#C")) && (!pair.Key.StartsWith("#P"))) {
					ComboItems.Add(new TorlevikComboItem(pair.Key, pair.Key));
				}
			}
			


			// Binds its id to FAllowance_AmountCurrency and shows labels from ComboItems, so the
			// column can only be built after that list is complete.
			DevControls.DataGridViewComboBoxExColumn cmb2 = new DevControls.DataGridViewComboBoxExColumn();
			cmb2.DropDownStyle=ComboBoxStyle.DropDownList;
			cmb2.Name="FAllowance_AmountCurrency";
			cmb2.HeaderText=_Divers.Iif_langue(Globals.Langue,"Type","Type","Type"); 
			cmb2.DataPropertyName="FAllowance_AmountCurrency";
			cmb2.DisplayMember="label";
			cmb2.ValueMember="id";
			cmb2.DataSource=ComboItems;
			cmb2.Width=140;
			int iDev = ((DataGridView)grid).Columns.Add(cmb2);
			
			// The rate always shows two decimals, whatever Globals.PictBase says.
			dbl = new GridPro.DataGridViewDoubleTextBoxColumn();
			dbl.Name="FAllowance_AmountCurrencyRate";
			dbl.HeaderText="Rate";
			dbl.Width=50;
			dbl.DataPropertyName="FAllowance_AmountCurrencyRate";
			dbl.Increment=0;
			dbl.DisplayFormat="0.00";
			dbl.DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
			int iRate = ((DataGridView)grid).Columns.Add(dbl);
			
			// From version 850 up to three extra rate columns, Rate2 to Rate4, are added, each
			// only when Dt has the matching field. If Dt has FAllowance_AmountCurrencyRate3 but
			// not 2 or 4, only Rate3 appears.
			if (Globals.VersionNumber>=850) {
				for (int i=2;i<=4;i++) {
					string st = i.ToString();
					if (Dt.Columns.Contains("FAllowance_AmountCurrencyRate"+st)) {
						dbl = new GridPro.DataGridViewDoubleTextBoxColumn();
						dbl.Name="FAllowance_AmountCurrencyRate"+st;
						dbl.HeaderText="Rate"+st;
						dbl.Width=50;
						dbl.DataPropertyName="FAllowance_AmountCurrencyRate"+st;
						dbl.Increment=0;
						dbl.DisplayFormat="0.00";
						dbl.DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
						int iRaten = ((DataGridView)grid).Columns.Add(dbl);
					}
				}
			}
			
			dbl = new GridPro.DataGridViewDoubleTextBoxColumn();
			dbl.Name="FAllowance_AmountHT";
			dbl.HeaderText=_Divers.Iif_langue(Globals.Langue,"Montant HT","Amount t/o","혮稩 H K稩贶") + Globals.ParamsMap[StringTable.StringPool.GetString(182119)];
			dbl.Width=85;
			dbl.DataPropertyName="FAllowance_AmountHT";
			dbl.Increment=0;
			dbl.DisplayFormat=Globals.PictBase;
			dbl.DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleRight;
			int iHt = ((DataGridView)grid).Columns.Add(dbl);
			
			// vaType decides which tax columns exist. With Sale the grid uses the tax code, its name,
			// the tax-included and last-VAT columns. Any other value uses the tax-group code, its
			// name and the group tax-included column. Code that looks columns up by name has to
			// expect either set.
			if (vaType==TypeVAEnum.Sale) {
				GridPro.DataGridViewUpperCaseTextBoxColumn txt3 = new GridPro.DataGridViewUpperCaseTextBoxColumn();
				txt3.Name="FTax_Code";
				txt3.HeaderText = _Divers.Iif_langue(Globals.Langue,"TVA","VAT","Taхь+0VA");
				txt3.Width=90;
				txt3.DataPropertyName="FTax_Code";
				int iTva = ((DataGridView)grid).Columns.Add(txt3);
			}
			else {
				GridPro.DataGridViewUpperCaseTextBoxColumn txt3 = new GridPro.DataGridViewUpperCaseTextBoxColumn();
				txt3.Name="FTaxGroup_Code";
				txt3.HeaderText = _Divers.Iif_langue(Globals.Langue,"Tx TVA","VAT Rate","Taхь+0VA Sazba");
				txt3.Width=90;
				txt3.DataPropertyName="FTaxGroup_Code";
				int iTg = ((DataGridView)grid).Columns.Add(txt3);
			}
			
			// The drop-down button follows the tax column and its name reflects the same choice:
			// _DropDownTax_Code for Sale and _DropDownTaxGroup_Code otherwise. UpdateButtonCells
			// is called before each of its cells is painted.
			col = new GridPro.DataGridViewHidableButtonXColumn();
			col.Name="_DropDown" + (vaType==TypeVAEnum.Sale?"Tax_Code":"TaxGroup_Code");
			col.HeaderText="";
			col.Image=(System.Drawing.Image)StringTable.Resources2._catch;
			col.Width=34;
			col.BeforeCellPaint+=new EventHandler<DevControls.BeforeCellPaintEventArgs>(UpdateButtonCells);
			((DataGridView)grid).Columns.Add(col);
			
			if (vaType==TypeVAEnum.Sale) {
				((DataGridView)grid).Columns.Add("FTax_Name","");
				((DataGridView)grid).Columns["FTax_Name"].Width=120;
				((DataGridView)grid).Columns["FTax_Name"].DataPropertyName="FTax_Name";
				((DataGridView)grid).Columns["FTax_Name"].ReadOnly=true;
				((DataGridView)grid).Columns["FTax_Name"].HeaderText = _Divers.Iif_langue(Globals.Langue,"Libell矇 de TVA","VAT Code","TaxC+0VA K좼");
			}
			else {
				((DataGridView)grid).Columns.Add("FTaxGroup_Name","");
				((DataGridView)grid).Columns["FTaxGroup_Name"].Width=120;
				((DataGridView)grid).Columns["FTaxGroup_Name"].DataPropertyName="FTaxGroup_Name";
				((DataGridView)grid).Columns["FTaxGroup_Name"].ReadOnly=true;
				((DataGridView)grid).Columns["FTaxGroup_Name"].HeaderText = _Divers.Iif_langue(Globals.Langue,"Libell矇 de TVA","VAT Code","TaxC+0VA K좼");
			}
			
	        // For Sale the tax-included combo takes its list from BuildComboItems, and a second
	        // combo for FAllowance_TaxTte uses a copy of Tables[3]. Otherwise a single combo binds
	        // FAllowanceGroup_TaxIncluded to a copy of Tables[3].
	        if (vaType==TypeVAEnum.Sale) {
				DevControls.DataGridViewComboBoxExColumn cmb3 = new DevControls.DataGridViewComboBoxExColumn();
				cmb3.DropDownStyle=ComboBoxStyle.DropDownList;
				cmb3.Name="FAllowance_TaxIncluded";
				cmb3.HeaderText = _Divers.Iif_langue(Globals.Langue,"Type TVA","VAT Type","Taхь+0VA Typ");
				cmb3.DataPropertyName="FAllowance_TaxIncluded";
				cmb3.DisplayMember="label";
				cmb3.ValueMember="id";
				cmb3.DataSource=BuildComboItems();
				cmb3.Width=85;
				int iTax = ((DataGridView)grid).Columns.Add(cmb3);
			
				DevControls.DataGridViewComboBoxExColumn cmb4 = new DevControls.DataGridViewComboBoxExColumn();
				cmb4.DropDownStyle=ComboBoxStyle.DropDownList;
				cmb4.Name="FAllowance_TaxTte";
				cmb4.HeaderText=_Divers.Iif_langue(Globals.Langue,"Dernier TVA","Last VAT","P泲+0Л+0VA");
				cmb4.DataPropertyName="FAllowance_TaxTte";
				cmb4.DisplayMember="label";
				cmb4.ValueMember="id";
				cmb4.DataSource=ChangeSet.Tables[3].Copy();
				cmb4.Width=200;
				int iTte = ((DataGridView)grid).Columns.Add(cmb4);
			}
			else {
				DevControls.DataGridViewComboBoxExColumn cmb3 = new DevControls.DataGridViewComboBoxExColumn();
				cmb3.DropDownStyle=ComboBoxStyle.DropDownList;
				cmb3.Name="FAllowanceGroup_TaxIncluded";
				cmb3.HeaderText = _Divers.Iif_langue(Globals.Langue,"Type TVA","VAT Type","Taхь+0VA Typ");
				cmb3.DataPropertyName="FAllowanceGroup_TaxIncluded";
				cmb3.DisplayMember="label";
				cmb3.ValueMember="id";
				cmb3.DataSource=ChangeSet.Tables[3].Copy();
				cmb3.Width=200;
				int iTax = ((DataGridView)grid).Columns.Add(cmb3);
			}
			
			// The account plan combo is filled from a copy of Tables[4]; in FullMode its
			// visibility is set again at the end of the method from SubCategoryComboBox.
			DevControls.DataGridViewComboBoxExColumn cmb5 = new DevControls.DataGridViewComboBoxExColumn();
			cmb5.DropDownStyle=ComboBoxStyle.DropDownList;
			cmb5.Name="FAccountPlan_Code";
			cmb5.HeaderText=_Divers.Iif_langue(Globals.Langue,"Plan Comptable","Account Plan Code","Soubor чeta");
			cmb5.DataPropertyName="FAccountPlan_Code";
			cmb5.DisplayMember="label";
			cmb5.ValueMember="id";
			cmb5.DataSource=ChangeSet.Tables[4].Copy();
			cmb5.Width=85;
			int iPc = ((DataGridView)grid).Columns.Add(cmb5);
			
			
			// From version 860, FTaxGroup_DocCode is bound to the grid but hidden, so the value
			// travels with each row without being shown.
			if (Globals.VersionNumber>=860) {
				((DataGridView)grid).Columns.Add("FTaxGroup_DocCode", "FTaxGroup_DocCode");
				((DataGridView)grid).Columns["FTaxGroup_DocCode"].DataPropertyName="FTaxGroup_DocCode";
				((DataGridView)grid).Columns["FTaxGroup_DocCode"].Visible=false;
			}
			
			// Enter moves from cell to cell, skipping the ignored columns. That list holds every
			// read-only or button column present when the loop runs, so a column added after this
			// point would not be skipped.
			grid.AutoEnterPressed=true;
			List<DataGridViewColumn> al = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn column in ((DataGridView)grid).Columns) {
				if (column.ReadOnly || column is GridPro.DataGridViewHidableButtonXColumn) { 
					al.Add(column);
				}
			}
			grid.AutoEnterPressedIgnoredColumns=al.ToArray();
			
			// Grid shortcuts go to form handlers: last-row down to AddNewRow, the ctrl-mouse key
			// to InsertRowAbove, Ctrl+Backspace to RemoveSelectedRow, Ctrl+Y to
			// ConfirmAndDeleteRows, and Enter after validation to HandleEnterPressed.
			grid.lastRowDownHandler=new EventHandler(AddNewRow);
			grid.ctrlMouseKeyHandler=new EventHandler(InsertRowAbove);
			grid.ctrlBackspaceHandler=new EventHandler(RemoveSelectedRow);
			grid.ctrlYHandler=new EventHandler(ConfirmAndDeleteRows);
			grid.CellValidatedForEnterPressed=new GridPro.DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(HandleEnterPressed);
			
			// Called only once every column above has been added.
			grid.OnStandardColumnsCreated();
			grid.PrefUserName = "Allowances";
			grid.CellSuperClick+=new GridPro.CellSuperClickHandler(HandleCellClick);
			((DataGridView)grid).CellValidated+=ForwardEnterPressed;
			((DataGridView)grid).CellValueChanged+=CaptureClickedColumn;
			((DataGridView)grid).CellEnter+=CaptureCellValue;
			((DataGridView)grid).EditingControlShowing+=AttachComboHandlers;
			
			grid.RemovingDbNull+=new GridPro.RemovingDbNullHandler(HandleRemovingDbNull);
			// From version 860 the grid also sends its key-down events to HandleCtrlBKey and
			// paints cells through PaintHighlightedCell.
			if (Globals.VersionNumber>=860) {
				grid.SuperKeyDown+=new KeyEventHandler(HandleCtrlBKey);
				((DataGridView)grid).CellPainting+=PaintHighlightedCell;
			}


			// The caption comes from the defaultvr field of the first row of Tables[7]; in
			// FullMode, ItemCode comes from the same field of Tables[9].
			Caption = ChangeSet.Tables[7].Rows[0]["defaultvr"].ToString();
			if (FullMode) {
				ItemCode = ChangeSet.Tables[9].Rows[0]["defaultvr"].ToString();
				ChangeSet.Tables.RemoveAt(9);
			}
			// Tables are removed from the highest index down. Removing 6 first would shift 7 to 6
			// and 9 to 8, so the later RemoveAt calls would drop the wrong tables.
			ChangeSet.Tables.RemoveAt(7);
			ChangeSet.Tables.RemoveAt(6);
			///cas d'une fiche vide
			if (Dt.Rows.Count == 0 && !OpenAsReadOnly) {
				// An empty sheet opened for editing gets one row from AddNewRow, so there is a
				// line to type into; a read-only sheet stays empty.
				AddNewRow(null,null);
			}

			// AcceptChanges marks every row as unchanged, including the one just added, so the
			// loaded state has no pending edits.
			ChangeSet.AcceptChanges();
			// A main-instance customizer that implements IFormLoadCustomizer receives the form
			// only after the grid is built and the changes are accepted.
			if  ((Globals.MainInstance.Customizer!=null)&&(Globals.MainInstance.Customizer is IFormLoadCustomizer)) {
				IFormLoadCustomizer matchsdetails = (IFormLoadCustomizer)Globals.MainInstance.Customizer;
				matchsdetails.FormLoadCustomize(this);
			}
			
			if (FullMode) {
				// In FullMode each bindable control on the first tab page is bound to DtPied. When
				// the form is read-only, a control whose public ReadOnly property has a public
				// setter gets it set to true through reflection; otherwise the control is
				// disabled. A TextBox thus stays selectable but cannot be edited, while a control
				// without ReadOnly gets Enabled = false.
				foreach (Control c in  this.FirstTabPage.Controls) {
					if (c is IBindableControl) {
						((IBindableControl)c).CreateBinding(DtPied);

						if (OpenAsReadOnly) {
							if (c.GetType().GetProperty("ReadOnly") != null) {
								MethodInfo SetMethod = c.GetType().GetProperty("ReadOnly").GetSetMethod();
								if (SetMethod != null) {
									SetMethod.Invoke(c, new object[] { true });
								} else {
									c.Enabled = false;
								}
							}
							else {
								c.Enabled = false;
							}
						}
					}
				}
			}
			// This menu item gets a Tag chosen by language and runs RefreshGridColumn when
			// clicked; UpdateColumnMenus runs each time the context menu is about to open.
			ContextMenuItem = new ToolStripMenuItem("Ajout de ligne de TVA liee au Co鮪 @ activer");
			ContextMenuItem.Tag=_Divers.Iif_langue(Globals.Langue,"ACTIVERTVALIEECout","LINKTAXWITHALLOWANCEON","PRIDATDPHKROKUAKT");
			ContextMenuItem.Click+=new EventHandler(RefreshGridColumn);
			int indSep1 = grid.ContextMenuStripGrid.Items.Add(new System.Windows.Forms.ToolStripSeparator());
			grid.ContextMenuStripGrid.Items.Add(ContextMenuItem);
			grid.ContextMenuStripGrid.Opening+=new System.ComponentModel.CancelEventHandler(UpdateColumnMenus);
			
			// From version 860 five more items follow their own separator. SecondaryMenuItem and
			// TertiaryMenuItem are kept in members, while the other three exist only in the menu.
			if (Globals.VersionNumber>=860) {
				int indSep0 = grid.ContextMenuStripGrid.Items.Add(new System.Windows.Forms.ToolStripSeparator());
				SecondaryMenuItem = new ToolStripMenuItem("Choix du code FIC");
				SecondaryMenuItem.Click+=new EventHandler(ToggleCurrentRow);
				ToolStripMenuItem mnuAffectAll=new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,"Choix du qualificateur a toutes les lignes","Affect qualifier in all rows","Selectionner un qualificateur a toutes les lignes"));
				mnuAffectAll.Click+=new EventHandler(SelectAllRows);
				ToolStripMenuItem mnuAffectAllBlankOnly=new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,"Choix du qualificateur lignes FIC vierges","Affect qualifier in blank rows only","Selectionner un qualificateur en cas de ligne  vierge"));
				mnuAffectAllBlankOnly.Click+=new EventHandler(DeselectAllRows);
				ToolStripMenuItem mnuSupqualifier=new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,"Mise M ligne FIC  les lignes vierges","Copy FIC code in blank rows","Copier la valeur compatibilite FIC sur les lignes vierges"));
				mnuSupqualifier.Click+=new EventHandler(InvertAllRows);
				TertiaryMenuItem=new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,StringTable.StringPool.GetString(862011),StringTable.StringPool.GetString(862040),StringTable.StringPool.GetString(862075)));
				TertiaryMenuItem.Click+=new EventHandler(SelectRowRange);
				grid.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[]{SecondaryMenuItem,mnuAffectAll,mnuAffectAllBlankOnly,mnuSupqualifier,TertiaryMenuItem});
			}
			
			int indSep2 = grid.ContextMenuStripGrid.Items.Add(new System.Windows.Forms.ToolStripSeparator());
			// This last entry follows its own separator, is added in every version and runs
			// PrintAllowancesReport when clicked.
			ToolStripMenuItem mnuApplyAllevAllowance=new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,"Propager ces param菵res la disp M tous les co鮪s","Apply to all allowances","Propager mv parametr vva Effree па бчедующие F値ние"));
			mnuApplyAllevAllowance.Click+=new EventHandler(PrintAllowancesReport);
			int indSep3 = grid.ContextMenuStripGrid.Items.Add(mnuApplyAllevAllowance);
			
			// Read-only mode disables the toolbar button, valider and editing in the grid. The
			// gomme button is disabled as a whole when it has no sub-items; otherwise every
			// sub-item except mnuFactureConsultAffectation is disabled, so that one stays usable.
			if (OpenAsReadOnly) {
				ToolbarButton.Enabled=false;
				if (gomme.SubItems.Count==0) {
					gomme.Enabled=false;
				}
				else {
					foreach (RennoRio.BoutonsPro.ButtonItemPro bip in gomme.SubItems) {
						if (bip.Name != "mnuFactureConsultAffectation") {
							bip.Enabled=false;
						}
					}
				}
				valider.Enabled=false;
				((DataGridView)grid).ReadOnly=true;
			}

			// In FullMode the header controls' change events are hooked first, and then
			// UpdateColumnVisibility runs once for the current values.
			if (FullMode) {
				TargetSigTextBox.TextChanged+=new EventHandler(RefreshColumnVisibility);
				TargetSigTextBox.SuccessSearch+=new BindableTextBoxTargetSig.SuccessSearchEventHandler(OnSuccessSearch);
				CategoryComboBox.SelectedValueChanged+=new EventHandler(OnStatusComboChanged);
				ReferenceComboBox.SelectedValueChanged+=new EventHandler(OnCategoryComboChanged);
				SubCategoryComboBox.SelectedValueChanged+=new EventHandler(OnFilterComboChanged);
				UpdateColumnVisibility();
				// When SubCategoryComboBox has a data source, the account plan column is shown
				// only if nothing is selected or the selected value's text is empty; a selected
				// value such as 3 hides it.
				if (SubCategoryComboBox.DataSource != null) {
					((DataGridView)grid).Columns["FAccountPlan_Code"].Visible=(
						SubCategoryComboBox.SelectedValue==null || 
						SubCategoryComboBox.SelectedValue.ToString()=="");
				}
			}
		}
	}
}

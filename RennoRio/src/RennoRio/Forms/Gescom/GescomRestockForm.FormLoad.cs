using MercatorApi;
using RennoRio.ICustomizers;
using RennoRio.GridPro;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

#pragma warning disable 0108

namespace RennoRio.Forms.Gescom {
    public partial class GescomRestockForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IPrintableForm, RennoRio.Interfaces.IStandardPrintableForm {
        private void HandleFormLoad(object sender, System.EventArgs e) { 
            BlueBar.AutomateLayout();
            RennoRio.BarcodeTerm.BarcodeTerm.ConfigureBarcodeTermButton(PdaItem, new RennoRio.BarcodeTerm.DelegateVoidBarcodeTerm(ImportBarcodeItems), false);
            itemsGrid.AllowRupture = false;
            itemsGrid.AllowFilter = false;
            itemsGrid.AutoGenerateColumns = false;
            itemsGrid.AllowUserToAddRows = false;
            itemsGrid.DataSource = RestockTable;
            itemsGrid.ColumnsSortable = false;
            itemsGrid.IgnoreAutoDim= true;
            itemsGrid.AutoGrayReadOnlyColumns = true;
            itemsGrid.DelKeyClearCell = true;
            itemsGrid.RemoveDbNullBeforeValidated = true;

            // CODEARTI
            DataGridViewUpperCaseTextBoxColumn Column_Arti = new DataGridViewUpperCaseTextBoxColumn();
            Column_Arti.Name = "Coarti";
            Column_Arti.HeaderText = Api.Iif_langue(Globals.Langue, "Article", "Article", "Item");
            Column_Arti.Width = 80;
            Column_Arti.DataPropertyName = "Coarti";
            itemsGrid.Columns.Add(Column_Arti);

            // BOUTON CATCH
            DataGridViewHidableButtonXColumn Column_Btn_Catch = new DataGridViewHidableButtonXColumn();
            Column_Btn_Catch.Name = "btn_no_col";
            Column_Btn_Catch.HeaderText = "";
            Column_Btn_Catch.Image = Dialogs2.Resources2._catch;
            Column_Btn_Catch.Width = 34;
            itemsGrid.Columns.Add(Column_Btn_Catch);
            Column_Btn_Catch.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(PaintSearchButton);

            // DESIGNA
            itemsGrid.Columns.Add("Designa", Globals.ParamsMap["Designa_" + Globals.Langue.ToString()]);
            itemsGrid.Columns["Designa"].Width = 120;
            itemsGrid.Columns["Designa"].DataPropertyName = "Designa";
            itemsGrid.Columns["Designa"].ReadOnly = true;

            // CODEFOU
            itemsGrid.Columns.Add("Codefou", _Divers.Iif_langue(Globals.Langue, "Fournisseur", "Supplier", "Fournisseur"));
            itemsGrid.Columns["Codefou"].Width = 200;
            itemsGrid.Columns["Codefou"].DataPropertyName = "Codefou";
            itemsGrid.Columns["Codefou"].ReadOnly = true;


            // COST PRICE NET
            itemsGrid.Columns.Add("Rback", _Divers.Iif_langue(Globals.Langue, "Prix d'achat net", "Net purchase price", "Prix d'achat net"));
            itemsGrid.Columns["Rback"].Width = 75;
            itemsGrid.Columns["Rback"].DataPropertyName = "Rback";
            itemsGrid.Columns["Rback"].DefaultCellStyle.Format = Globals.PictQ;
            itemsGrid.Columns["Rback"].ReadOnly = true;
            itemsGrid.Columns["Rback"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // COST PRICE BRUT
            itemsGrid.Columns.Add("Prach", _Divers.Iif_langue(Globals.Langue, "Prix d'achat brut", "Gross purchase price", "Prix d'achat brut"));
            itemsGrid.Columns["Prach"].Width = 75;
            itemsGrid.Columns["Prach"].DataPropertyName = "Prach";
            itemsGrid.Columns["Prach"].DefaultCellStyle.Format = Globals.PictQ;
            itemsGrid.Columns["Prach"].ReadOnly = true;
            itemsGrid.Columns["Prach"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // TAUX DE RUPTURE
            if (askRestockResult.ShowRupture) {
                itemsGrid.Columns.Add("Rupture", "Rupture (#)");
                itemsGrid.Columns["Rupture"].Width = 75;
                itemsGrid.Columns["Rupture"].DataPropertyName = "Rupture";
                itemsGrid.Columns["Rupture"].DefaultCellStyle.Format = Globals.PictQ;
                itemsGrid.Columns["Rupture"].ReadOnly = true;
                itemsGrid.Columns["Rupture"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }

            // TEMPS MOY DE VENTE
            if (askRestockResult.ShowAverageSaleTime) {
                itemsGrid.Columns.Add("TpsMoyVente", "Tps. Moy. Vente (#)");
                itemsGrid.Columns["TpsMoyVente"].Width = 75;
                itemsGrid.Columns["TpsMoyVente"].DataPropertyName = "TpsMoyVente";
                itemsGrid.Columns["TpsMoyVente"].DefaultCellStyle.Format = Globals.PictQ;
                itemsGrid.Columns["TpsMoyVente"].ReadOnly = true;
                itemsGrid.Columns["TpsMoyVente"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }
            
            // QTE COMMANDE
            itemsGrid.Columns.Add("Qteliv", _Divers.Iif_langue(Globals.Langue, "Qté commandée", @"Ordered quantity", "Qte commande"));
            itemsGrid.Columns["Qteliv"].Width = 75;
            itemsGrid.Columns["Qteliv"].DataPropertyName = "Qteliv";
            itemsGrid.Columns["Qteliv"].DefaultCellStyle.Format = Globals.PictQ;
            itemsGrid.Columns["Qteliv"].ReadOnly = true;
            itemsGrid.Columns["Qteliv"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // BASE
            if (isSecondRound) {
                itemsGrid.Columns.Add("Base", "Base (#)");
                itemsGrid.Columns["Base"].Width = 75;
                itemsGrid.Columns["Base"].DataPropertyName = "Base";
                itemsGrid.Columns["Base"].DefaultCellStyle.Format = Globals.PictQ;
                itemsGrid.Columns["Base"].ReadOnly = true;
                itemsGrid.Columns["Base"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }

            // MINI
            itemsGrid.Columns.Add("Minstk", _Divers.Iif_langue(Globals.Langue, "Stock mini (#)", "Minimum stock (#)", "Stock mini (#)"));
            itemsGrid.Columns["Minstk"].Width = 75;
            itemsGrid.Columns["Minstk"].DataPropertyName = "Minstk";
            itemsGrid.Columns["Minstk"].DefaultCellStyle.Format = Globals.PictQ;
            itemsGrid.Columns["Minstk"].ReadOnly = true;
            itemsGrid.Columns["Minstk"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            
            // FACTOR
            DataGridViewDoubleTextBoxColumn Column_Factor = new DataGridViewDoubleTextBoxColumn();
            Column_Factor.Name = "Factor";
            Column_Factor.HeaderText = _Divers.Iif_langue(Globals.Langue, "Colis (#)", "Outer (#)", "Colis (#)");
            Column_Factor.Width = 75;
            Column_Factor.DataPropertyName = "Factor";
            Column_Factor.Increment = 0;
            Column_Factor.DisplayFormat = Globals.PictQ;
            itemsGrid.Columns.Add(Column_Factor);

            // MULRET
            if (sigStock.FieldList.ContainsKey("Mulret")) {
                itemsGrid.Columns.Add("Mulret", _Divers.Iif_langue(Globals.Langue, "Mult retour", "Mult back", "Mult retour"));
                itemsGrid.Columns["Mulret"].Width = 45;
                itemsGrid.Columns["Mulret"].DataPropertyName = "Mulret";
                itemsGrid.Columns["Mulret"].ReadOnly = true;
            }

            // SUPPLIER REFERENCE
            DataGridViewUpperCaseTextBoxColumn Column_RefFou = new DataGridViewUpperCaseTextBoxColumn();
            Column_RefFou.Name = "Reffou";
            Column_RefFou.HeaderText = isProduction ? Api.Iif_langue(Globals.Langue, "Ref. fou. ou UPP", "Sup. ref. or UPP", "Ref. ou UPP") : Api.Iif_langue(Globals.Langue, "Ref. fou.", "Sup. ref.", "Ref. fou.");
            Column_RefFou.Width = 80;
            Column_RefFou.DataPropertyName = "Reffou";
            itemsGrid.Columns.Add(Column_RefFou);
            Column_RefFou.ReadOnly = (isProduction && dataSet.Tables[2].Rows[0]["coefou2"].ToString() != "");

            // SUPPLIER REFERENCE BUTTON
            DataGridViewHidableButtonXColumn Column_Btn_Reffou = new DataGridViewHidableButtonXColumn();
            Column_Btn_Reffou.Name = "btn_reffou";
            Column_Btn_Reffou.HeaderText = "";
            Column_Btn_Reffou.Image = Dialogs2.Resources2._catch;
            Column_Btn_Reffou.Width = 34;
            itemsGrid.Columns.Add(Column_Btn_Reffou);
            Column_Btn_Reffou.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(PaintStockButton);

            if (Column_RefFou.ReadOnly == false) {
                DataGridViewHidableButtonXColumn Column_Btn_Find_Reffou = new DataGridViewHidableButtonXColumn();
                Column_Btn_Find_Reffou.Name = "btn_search_no_col";
                Column_Btn_Find_Reffou.HeaderText = "";
                Column_Btn_Find_Reffou.Image = Dialogs2.Resources2.find_fou;
                Column_Btn_Find_Reffou.Width = 34;
                itemsGrid.Columns.Add(Column_Btn_Find_Reffou);
                Column_Btn_Find_Reffou.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(UpdateButtonEnabled);
            }

            // LIB
            itemsGrid.Columns.Add("Intitu", "");
            itemsGrid.Columns["Intitu"].Width = 200;
            itemsGrid.Columns["Intitu"].DataPropertyName = "Intitu";
            itemsGrid.Columns["Intitu"].ReadOnly = true;

            // HT PRICE
            itemsGrid.Columns.Add("Pnetdev", _Divers.Iif_langue(Globals.Langue, "Prix net HT", "Nt exc. taxes price", "Prix net HT"));
            itemsGrid.Columns["Pnetdev"].Width = 85;
            itemsGrid.Columns["Pnetdev"].DataPropertyName = "Pnetdev";
            itemsGrid.Columns["Pnetdev"].DefaultCellStyle.Format = Globals.PictBase;
            itemsGrid.Columns["Pnetdev"].ReadOnly = true;
            itemsGrid.Columns["Pnetdev"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // TTC PRICE
            itemsGrid.Columns.Add("Pnetdev1", _Divers.Iif_langue(Globals.Langue, "Prix net TTC", @"Net inc. taxes price", "Prix net TTC"));
            itemsGrid.Columns["Pnetdev1"].Width = 85;
            itemsGrid.Columns["Pnetdev1"].DataPropertyName = "Pnetdev1";
            itemsGrid.Columns["Pnetdev1"].ReadOnly = true;
            itemsGrid.Columns["Pnetdev1"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // COEFFICIENT ON LINE
            itemsGrid.Columns.Add("coef", "");
            itemsGrid.Columns["coef"].Width = 32;
            itemsGrid.Columns["coef"].DataPropertyName = "coef";
            itemsGrid.Columns["coef"].ReadOnly = true;

            // OLD QTE
            itemsGrid.Columns.Add("Oldqte", "Old qté");
            itemsGrid.Columns["Oldqte"].Width = 55;
            itemsGrid.Columns["Oldqte"].DataPropertyName = "Oldqte";
            itemsGrid.Columns["Oldqte"].ReadOnly = true;
            itemsGrid.Columns["Oldqte"].DefaultCellStyle.Format = "0.00###############";
            itemsGrid.Columns["Oldqte"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            for (int f = 2; f <= 4; f++) {
                if (sigStock.FieldList.ContainsKey("Dila" + f.ToString())) {
                    itemsGrid.Columns.Add("Oldqte" + f.ToString(), "Old qté" + f.ToString());
                    itemsGrid.Columns["Oldqte" + f.ToString()].Width = 55;
                    itemsGrid.Columns["Oldqte" + f.ToString()].DataPropertyName = "Oldqte" + f.ToString();
                    itemsGrid.Columns["Oldqte" + f.ToString()].ReadOnly = true;
                    itemsGrid.Columns["Oldqte" + f.ToString()].DefaultCellStyle.Format = "0.00###############";
                    itemsGrid.Columns["Oldqte" + f.ToString()].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
            }

            // HIDDEN COLUMN
            DataGridViewTextBoxColumn Column_CodeDel = new DataGridViewTextBoxColumn();
            Column_CodeDel.Name = "hiddenCol";
            Column_CodeDel.HeaderText = "hiddenCol";
            Column_CodeDel.Visible = false;
            Column_CodeDel.DataPropertyName = "hiddenCol";
            Column_CodeDel.ReadOnly = true;
            itemsGrid.Columns.Add(Column_CodeDel);

            // COLUMNS CUSTOMIZATION    
            itemsGrid.AutoEnterPressed = true;
            List<DataGridViewColumn> Columns_IgnoredForAutoEnterPressed = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn dgv_Column in itemsGrid.Columns) {
                if ((dgv_Column.ReadOnly) || (dgv_Column is RennoRio.GridPro.DataGridViewHidableButtonXColumn)) {
                    Columns_IgnoredForAutoEnterPressed.Add(dgv_Column);
                }
            }
            itemsGrid.AutoEnterPressedIgnoredColumns = Columns_IgnoredForAutoEnterPressed.ToArray();
            itemsGrid.lastRowDownHandler = new EventHandler(AddEmptyRow);
            itemsGrid.ctrlMouseKeyHandler = new EventHandler(InsertRowAbove);
            itemsGrid.ctrlBackspaceHandler = new EventHandler(RemoveSelectedRow);
            itemsGrid.ctrlYHandler = new EventHandler(ClearAllRows);
            itemsGrid.CellValidatedForEnterPressed = new RennoRio.GridPro.DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(HandleEnterPressed);
            itemsGrid.OnStandardColumnsCreated();

            // CELL FORMATTING
            itemsGrid.CellFormatting += new DataGridViewCellFormattingEventHandler(FormatQuantityCell);

            // SUPER CLICK
            itemsGrid.CellSuperClick += new CellSuperClickHandler(HandleSearchRequest);

            // GRID CELL VALIDATED
            itemsGrid.CellValidated += new DataGridViewCellEventHandler(HandleEnterPressed);
            itemsGrid.CellValueChanged += new DataGridViewCellEventHandler(RememberClickedColumn);
            itemsGrid.CellEnter += new DataGridViewCellEventHandler(SaveCellValue);

            // EMPTY GRID ? CREATE FIRST ROW !
            if (RestockTable.Rows.Count == 0) {
                AddEmptyRow(null, null);
                dataSet.AcceptChanges();
            }

            // CUSTOMIZER INTERFACE
            if (Globals.MainInstance.Customizer != null) {
                if (Globals.MainInstance.Customizer is IFormLoadCustomizer) {
                    var formLoadCustomizer = (IFormLoadCustomizer)Globals.MainInstance.Customizer;
                    formLoadCustomizer.FormLoadCustomize(this);
                }
            }
        }
    }
}

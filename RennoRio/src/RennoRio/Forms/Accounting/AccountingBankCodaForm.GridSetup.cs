/*
 * Sets up the account picker and the transaction grid of AccountingBankCodaForm in one handler.
 * The picker is bound to the record table and the grid to the transaction table with automatic
 * columns off. Columns are then added by hand: bound read-only columns with French, Dutch or
 * English headers picked by Globals.Langue, editable type and text columns, button columns,
 * check-box columns that depend on Globals.ParamsMap, and hidden key columns. After that the grid
 * events, the context menu and the panel bindings are wired, and the picker's change handler is
 * run once to load the first selection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using MercatorApi;
using MercatorHtml;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using RennoRio.Reporting;
using RennoRio.Sig;
using DataTable = System.Data.DataTable;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankCodaForm : BaseForm
    {
        /// <summary>
        /// Order matters throughout: Columns.Add order is the on-screen column order, and the last
        /// step calls the selection handler, so it must come after everything else is wired. The
        /// record table must hold at least one row, because the picker's initial SelectedValue is
        /// read from Rows[0]. Calling this twice would fail on the duplicate column names and would
        /// attach every handler a second time.
        /// </summary>
        private void InitializeGridColumns(object sender, EventArgs e)
        {
            // Both panels take the shared form colour from Globals rather than a per-form value.
            mainPanel.BackColor = Globals.FormBackColorValue;
            secondaryPanel.BackColor = Globals.FormBackColorValue;

            (accountComboBox as ListControl).ValueMember = _Cst.OID;
            (accountComboBox as ListControl).DisplayMember = _Cst.CompanyCode;
            (accountComboBox as ComboBox).DataSource = bankDataSet.Tables[_Cst.DataTableCodaRecord];
            (accountComboBox as ListControl).SelectedValue = bankDataSet.Tables[_Cst.DataTableCodaRecord].Rows[0][_Cst.OID];

            (bankGrid as DataGridView).AutoGenerateColumns = false;
            // These flags belong to the grid's own control type. The cast to DataGridView above is
            // only needed to reach base-class members.
            bankGrid.AllowRupture = false;
            bankGrid.AllowFilter = false;
            // AutoGenerateColumns was switched off just before this, so binding here creates no
            // columns. Each column added below finds its data through its DataPropertyName.
            bankGrid.DataSource = bankDataSet.Tables[_Cst.DataTableCodaTransaction];
            bankGrid.ColumnsSortable = false;
            bankGrid.AutoGrayReadOnlyColumns = true;
            bankGrid.RightClickSelectCell = true;

            // Iif_langue returns the French, Dutch or English header according to Globals.Langue.
            // Each bound column keeps the same name and DataPropertyName, so later lookups by name
            // and the binding use one key.
            int i = (bankGrid as DataGridView).Columns.Add(_Cst.AccNb,
                                                                  _Divers.Iif_langue(Globals.Langue, "Compte",
                                                                                     "Rekening", "Account"));
            (bankGrid as DataGridView).Columns[_Cst.AccNb].Width = 60;
            (bankGrid as DataGridView).Columns[_Cst.AccNb].DataPropertyName = _Cst.AccNb;
            (bankGrid as DataGridView).Columns[_Cst.AccNb].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleRight;
            (bankGrid as DataGridView).Columns[_Cst.AccNb].ReadOnly = true;
            // This column name is a literal string rather than a _Cst constant, so it has to match
            // the table's column name exactly.
            i =
                (bankGrid as DataGridView).Columns.Add("SequenceNumber",
                                                              _Divers.Iif_langue(Globals.Langue, "Séquence",
                                                                                 "Volgnummer", "Sequence"));
            (bankGrid as DataGridView).Columns["SequenceNumber"].Width = 60;
            (bankGrid as DataGridView).Columns["SequenceNumber"].DataPropertyName = "SequenceNumber";
            (bankGrid as DataGridView).Columns["SequenceNumber"].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleRight;
            (bankGrid as DataGridView).Columns["SequenceNumber"].ReadOnly = true;
            // The unbound alert button column has an empty header and is 20 pixels wide.
            // OnBeforeDetailsButtonPaint runs before each of its cells is drawn.
            var colAlert = new DataGridViewHidableButtonXColumn();
            colAlert.Name = _Cst.Alert;
            (bankGrid as DataGridView).Columns.Add(colAlert);
            (bankGrid as DataGridView).Columns[_Cst.Alert].Width = 20;
            (bankGrid as DataGridView).Columns[_Cst.Alert].HeaderText = "";
            // Pressing Enter while a cell of this column is current acts like clicking it.
            bankGrid.ColumnWhereEnterSimulatesClick = colAlert;
            colAlert.BeforeCellPaint += OnBeforeDetailsButtonPaint;

            // This column shows the statement number, right-aligned and read-only like the other
            // numeric columns.
            i =
                (bankGrid as DataGridView).Columns.Add(_Cst.ExtractNum,
                                                              _Divers.Iif_langue(Globals.Langue, "Extrait compte",
                                                                                 "Tabelslag rekening",
                                                                                 "Account statement"));
            (bankGrid as DataGridView).Columns[_Cst.ExtractNum].Width = 60;
            (bankGrid as DataGridView).Columns[_Cst.ExtractNum].DataPropertyName = _Cst.ExtractNum;
            (bankGrid as DataGridView).Columns[_Cst.ExtractNum].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleRight;
            (bankGrid as DataGridView).Columns[_Cst.ExtractNum].ReadOnly = true;
            // Amounts are shown with the shared accounting format Globals.PictCpta. The format
            // affects display only and leaves the stored value unchanged.
            i =
                (bankGrid as DataGridView).Columns.Add(_Cst.Amount,
                                                              _Divers.Iif_langue(Globals.Langue, "Montant",
                                                                                 "Bedrag", "Amount"));
            (bankGrid as DataGridView).Columns[_Cst.Amount].Width = 85;
            (bankGrid as DataGridView).Columns[_Cst.Amount].DataPropertyName = _Cst.Amount;
            (bankGrid as DataGridView).Columns[_Cst.Amount].DefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleRight;
            (bankGrid as DataGridView).Columns[_Cst.Amount].DefaultCellStyle.Format = Globals.PictCpta;
            (bankGrid as DataGridView).Columns[_Cst.Amount].ReadOnly = true;
            // The name and communication columns are read-only text. Their widths are 150 and 290,
            // the widest in the grid.
            i =
                (bankGrid as DataGridView).Columns.Add(_Cst.CounterpartName,
                                                              _Divers.Iif_langue(Globals.Langue, "nom contrepartie",
                                                                                 "benaming tegenpartij", "name"));
            (bankGrid as DataGridView).Columns[_Cst.CounterpartName].Width = 150;
            (bankGrid as DataGridView).Columns[_Cst.CounterpartName].DataPropertyName = _Cst.CounterpartName;
            (bankGrid as DataGridView).Columns[_Cst.CounterpartName].ReadOnly = true;

            // At 290 pixels this is the widest column, giving room for the communication text.
            i =
                (bankGrid as DataGridView).Columns.Add(_Cst.Communication,
                                                              _Divers.Iif_langue(Globals.Langue, "Communication",
                                                                                 "Mededeling", "Communication"));
            (bankGrid as DataGridView).Columns[_Cst.Communication].Width = 290;
            (bankGrid as DataGridView).Columns[_Cst.Communication].DataPropertyName = _Cst.Communication;
            (bankGrid as DataGridView).Columns[_Cst.Communication].ReadOnly = true;

            // This is an editable combo column. Its name and DataPropertyName come from the same
            // pooled string, so it reads and writes that field of the row.
            var colType = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            // The column is both named and bound by the same pooled string.
            colType.Name = Dialogs2.StringPool.GetString(30352);
            colType.HeaderText = "";
            colType.DataPropertyName = Dialogs2.StringPool.GetString(30352);
            // The cell stores the byte value of the chosen item, and the item's text is what is
            // displayed.
            var typeItems = new List<TorlevikComboItem>();
            // Item 1's text comes from the language switch over pooled strings. The French and
            // English choices are the same string here.
            typeItems.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue,
                                                                   Dialogs2.StringPool.GetString(909757),
                                                                   Dialogs2.StringPool.GetString(12802),
                                                                   Dialogs2.StringPool.GetString(909757)), (byte)1));
            // Item 2 follows the same pattern, with French and English again sharing one string.
            typeItems.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue,
                                                                   Dialogs2.StringPool.GetString(29574),
                                                                   Dialogs2.StringPool.GetString(1037057),
                                                                   Dialogs2.StringPool.GetString(29574)), (byte)2));
            // Item 3 uses a separate pooled string for each of the three languages.
            typeItems.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue,
                                                                   Dialogs2.StringPool.GetString(811444),
                                                                   Dialogs2.StringPool.GetString(1037060),
                                                                   Dialogs2.StringPool.GetString(10194)), (byte)3));
            // The extra item with empty text and value 0 gives a cell holding 0 a matching entry,
            // so that cell shows blank instead of having no item in the list.
            typeItems.Add(new TorlevikComboItem("", (byte)0));
            // DisplayMember and ValueMember name the item properties used for text and value. Both
            // names come from pooled strings.
            colType.DisplayMember = Dialogs2.StringPool.GetString(9685);
            colType.ValueMember = Dialogs2.StringPool.GetString(703053);
            colType.DataSource = typeItems;
            colType.Width = 40;
            // DropDownList restricts the cell to the four listed values; free text cannot be
            // typed.
            colType.DropDownStyle = ComboBoxStyle.DropDownList;
            (bankGrid as DataGridView).Columns.Add(colType);

            // This text column is left editable because ReadOnly is not set. It uses the
            // upper-case text box column type, and its name and binding share one pooled string.
            var colUpper = new DataGridViewUpperCaseTextBoxColumn();
            colUpper.Name = Dialogs2.StringPool.GetString(1037063);
            colUpper.HeaderText = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(318576),
                                                     Dialogs2.StringPool.GetString(318591),
                                                     Dialogs2.StringPool.GetString(318608));
            colUpper.Width = 90;
            colUpper.DataPropertyName = Dialogs2.StringPool.GetString(1037063);
            i = (bankGrid as DataGridView).Columns.Add(colUpper);

            // The zoom button column is unbound and shows a fixed image. OnBeforeZoomButtonPaint
            // runs before each cell is drawn.
            var colZoom = new DataGridViewHidableButtonXColumn();
            colZoom.Name = Dialogs2.StringPool.GetString(573633);
            colZoom.HeaderText = "";
            colZoom.Image = Dialogs2.Resources2._catch;
            colZoom.Width = 34;
            (bankGrid as DataGridView).Columns.Add(colZoom);
            colZoom.BeforeCellPaint += OnBeforeZoomButtonPaint;

            // A read-only bound column whose name, binding key and three header texts all come
            // from pooled strings.
            i =
                (bankGrid as DataGridView).Columns.Add(Dialogs2.StringPool.GetString(71970),
                                                              _Divers.Iif_langue(Globals.Langue,
                                                                                 Dialogs2.StringPool.GetString(353372),
                                                                                 Dialogs2.StringPool.GetString(670392),
                                                                                 Dialogs2.StringPool.GetString(353387)));
            (bankGrid as DataGridView).Columns[Dialogs2.StringPool.GetString(71970)].Width = 190;
            (bankGrid as DataGridView).Columns[Dialogs2.StringPool.GetString(71970)].DataPropertyName =
                Dialogs2.StringPool.GetString(71970);
            (bankGrid as DataGridView).Columns[Dialogs2.StringPool.GetString(71970)].ReadOnly = true;

            // The update check box is added only when the Countable parameter is not "COMPTANT".
            // Its cells are bound to IsCrdAccXRef as true/false.
            if (Globals.ParamsMap[_Cst.DtStructure.Countable] != "COMPTANT")
            {
                // The checked and unchecked values are booleans, so the bound field is written as
                // true or false. OnBeforeCellPaintToggle runs before each cell is drawn.
                var dgvCheckColumnCrdAcc = new Dialogs2.CheckBoxColumn();
                dgvCheckColumnCrdAcc.Name = _Cst.IsCrdAccXRef;
                dgvCheckColumnCrdAcc.HeaderText = _Divers.Iif_langue(Globals.Langue, "MAJ",
                                                                     "MTJ", "UPD");
                dgvCheckColumnCrdAcc.CheckValueChecked = true;
                dgvCheckColumnCrdAcc.CheckValueUnchecked = false;
                dgvCheckColumnCrdAcc.DataPropertyName = _Cst.IsCrdAccXRef;
                dgvCheckColumnCrdAcc.Width = 42;
                dgvCheckColumnCrdAcc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                (bankGrid as DataGridView).Columns.Add(dgvCheckColumnCrdAcc);
                dgvCheckColumnCrdAcc.BeforeCellPaint += OnBeforeCellPaintToggle;
            }
            // If none of the three module signatures (CLI, FOU, GEN) has its default-code field,
            // CptaMode is forced to "COMPTANT". This changes the shared Globals.ParamsMap, so any
            // later reader of CptaMode also sees the new value.
            if (Globals.ParamsMap[_Cst.DtStructure.CptaMode] != "COMPTANT")
            {
                // Each module signature is fetched by its _SigEnum entry. The field checks below
                // look only at their FieldList keys.
                SigBase l = _SigsStatic.SigByModule(_SigEnum.CLI);
                SigBase m = _SigsStatic.SigByModule(_SigEnum.FOU);
                SigBase n = _SigsStatic.SigByModule(_SigEnum.GEN);

                if (!l.FieldList.ContainsKey(_Tcp.cliDefaultCode))
                {
                    if (!m.FieldList.ContainsKey(_Tcp.FouDefaultCode))
                    {
                        // The GEN key is built by appending "Code" to _Tcp.IdTcp.
                        if (!n.FieldList.ContainsKey(_Tcp.IdTcp + "Code"))
                        {
                            // The downgrade to "COMPTANT" has to happen before the check just
                            // below, so the articles column is also left out in this case.
                            Globals.ParamsMap[_Cst.DtStructure.CptaMode] = "COMPTANT";
                        }
                    }
                }
            }

            // The articles check box column, bound to _ArtArtMouStk.CodRef, exists only when
            // CptaMode is still not "COMPTANT" after the downgrade above.
            if (Globals.ParamsMap[_Cst.DtStructure.CptaMode] != "COMPTANT")
            {
                // It shares the toggle paint handler and the 42-pixel centred layout with the
                // update check box.
                var dgvCheckColumnAcc = new Dialogs2.CheckBoxColumn();
                dgvCheckColumnAcc.Name = _ArtArtMouStk.CodRef;
                dgvCheckColumnAcc.HeaderText = _Divers.Iif_langue(Globals.Langue, "Articles",
                                                                  "Articles", "read product");
                dgvCheckColumnAcc.CheckValueChecked = true;
                dgvCheckColumnAcc.CheckValueUnchecked = false;
                dgvCheckColumnAcc.DataPropertyName = _ArtArtMouStk.CodRef;
                dgvCheckColumnAcc.Width = 42;
                dgvCheckColumnAcc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                (bankGrid as DataGridView).Columns.Add(dgvCheckColumnAcc);
                dgvCheckColumnAcc.BeforeCellPaint += OnBeforeCellPaintToggle;
            }

            // The display format of this read-only column is one of two pooled strings, chosen by
            // Globals.DateMdyFlag.
            i =
                (bankGrid as DataGridView).Columns.Add(_Cst.CodeMvt,
                                                              _Divers.Iif_langue(Globals.Langue, "Vente/Achat",
                                                                                 "verkoop/ kopen",
                                                                                 "Vente/Achat"));
            (bankGrid as DataGridView).Columns[_Cst.CodeMvt].Width = 68;
            (bankGrid as DataGridView).Columns[_Cst.CodeMvt].DataPropertyName = _Cst.CodeMvt;
            (bankGrid as DataGridView).Columns[_Cst.CodeMvt].DefaultCellStyle.Format =
                Api.Iif(Globals.DateMdyFlag, Dialogs2.StringPool.GetString(446004),
                        Dialogs2.StringPool.GetString(445983));
            (bankGrid as DataGridView).Columns[_Cst.CodeMvt].ReadOnly = true;

            (bankGrid as DataGridView).Columns.Add(_Cst.OID, _Cst.OID);
            (bankGrid as DataGridView).Columns[_Cst.OID].DataPropertyName = _Cst.OID;
            (bankGrid as DataGridView).Columns[_Cst.OID].Visible = false;

            // The hidden bound columns keep each row's key values (OID, IdCsc, IdCodaTransaction,
            // IdFam, IdCxcDet) in the grid's cells without showing them.
            i = (bankGrid as DataGridView).Columns.Add(_Csc.IdCsc, _Csc.IdCsc);
            (bankGrid as DataGridView).Columns[_Csc.IdCsc].DataPropertyName = _Csc.IdCsc;
            (bankGrid as DataGridView).Columns[_Csc.IdCsc].Visible = false;

            // This hidden column is bound to IdCodaTransaction so the row's transaction key stays
            // in the grid.
            i = (bankGrid as DataGridView).Columns.Add(_CxcAdm.IdCodaTransaction, _CxcAdm.IdCodaTransaction);
            (bankGrid as DataGridView).Columns[_CxcAdm.IdCodaTransaction].DataPropertyName =
                _CxcAdm.IdCodaTransaction;
            (bankGrid as DataGridView).Columns[_CxcAdm.IdCodaTransaction].Visible = false;

            (bankGrid as DataGridView).Columns.Add(_TabFamilles.IdFam, _TabFamilles.IdFam);
            (bankGrid as DataGridView).Columns[_TabFamilles.IdFam].DataPropertyName = _TabFamilles.IdFam;
            (bankGrid as DataGridView).Columns[_TabFamilles.IdFam].Visible = false;
            // IdCxcDet is the last hidden key column added, so it is also the last column of the
            // grid.
            i = (bankGrid as DataGridView).Columns.Add(_CxcDet.IdCxcDet, _CxcDet.IdCxcDet);
            (bankGrid as DataGridView).Columns[_CxcDet.IdCxcDet].DataPropertyName = _CxcDet.IdCxcDet;
            (bankGrid as DataGridView).Columns[_CxcDet.IdCxcDet].Visible = false;

            // This runs only after every column, the hidden key columns included, has been added.
            bankGrid.OnStandardColumnsCreated();

            (bankGrid as DataGridView).CellValidated +=
                OnCellValueValidated;
            (bankGrid as DataGridView).CellValueChanged +=
                OnCellClickMarkEdit;
            // CellSuperClick is an event of the grid's own type, not of the base DataGridView.
            // Content clicks are routed through it to OnCellContentClick.
            bankGrid.CellSuperClick +=
                OnCellContentClick;
            (bankGrid as DataGridView).EditingControlShowing +=
                OnEditingControlShowing;
            (bankGrid as DataGridView).CellFormatting +=
                OnCellFormattingFont;
            (bankGrid as DataGridView).RowPostPaint +=
                OnRowPostPaint;
            // The form's entries are added to the grid's existing context menu, after a separator,
            // so the grid's own items stay above them.
            i = bankGrid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
            // The menu items are stored in fields rather than locals, so they outlive this method
            // and other members can reach them.
            menuItemThree = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Valider le solde",
                                                                      "Bevest saldo", "Confirm sum"));
            // The "Confirm sum" entry reuses the CheckBoxX1CheckedChanged handler.
            menuItemThree.Click += CheckBoxX1CheckedChanged;
            i = bankGrid.ContextMenuStripGrid.Items.Add(menuItemThree);

            // The "Payment Automation" entry is kept in deleteMenuItem and calls AdjustPPClick.
            deleteMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Automatisation de paiement",
                                                                    "Automatisering van de betaling",
                                                                    "Payment Automation"));
            // Clicking it runs AdjustPPClick.
            deleteMenuItem.Click += AdjustPPClick;

            // The "Unlink and review" entry calls SpreadBankAmount.
            menuItemTwo = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Délier et revoir",
                                                                         "Ontkoppelen en opnieuw",
                                                                         "Unlink and review"));
            // Clicking it runs SpreadBankAmount.
            menuItemTwo.Click += SpreadBankAmount;

            // A second separator sets the two row-action entries apart from the "Confirm sum"
            // entry.
            i = bankGrid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
            // Both entries are added in one call, in this order.
            bankGrid.ContextMenuStripGrid.Items.AddRange(new[]
                {
                    deleteMenuItem,
                    menuItemTwo
                });
            // DataGridViewPro1CellBeginEdit runs each time the context menu is about to open,
            // before it is shown.
            bankGrid.ContextMenuStripGrid.Opening +=
                DataGridViewPro1CellBeginEdit;

            (bankGrid as DataGridView).DataError += OnGridDataError;

            // Only direct children of secondaryPanel are checked; controls inside nested
            // containers are not bound. Each bindable control binds itself to CodaTable.
            foreach (Control control in secondaryPanel.Controls)
            {
                // Controls that do not implement IBindableControl are skipped.
                if (control is IBindableControl)
                {
                    (control as IBindableControl).CreateBinding(CodaTable);
                }
            }

            (accountComboBox as ListControl).SelectedValueChanged += CbxSelectedValueChanged;
            // The handler is called directly with null sender and args to load data for the first
            // selected account. It therefore must not rely on either argument.
            CbxSelectedValueChanged(null, null);
        }
    }
}

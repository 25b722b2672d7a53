/*
 * Lists the articles linked to a parent stock row in a grid and sets each row's ART_Q from one
 * quantity, writing the results into the DataTable passed in. The constructor prices every row
 * through the BillingEngine, Load builds the grid columns, and the quantity input's Enter and
 * Validated handlers keep _q equal to the value last applied. Without _for3, every row's quantity
 * is recomputed from its LIG_X_COEF whenever the input changes. With _for3, a checkbox column
 * selects rows, and the OK click zeroes unchecked rows and rescales the others. Closing with any
 * result other than OK sets every ART_Q to 0.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using RennoRio.Engine.Gescom;
using MercatorApi;

namespace RennoRio.Forms.Billing.BillingDialogs
{
    public partial class BillingAskMariage : _BaseClasses.BaseForm2007
    {
        /// <summary>
        /// Decimal places used when rounding and comparing quantities in inputNumQ_Validated;
        /// validateBtn_Click uses Globals.N_DEC_Q directly, the same starting value.
        /// </summary>
        private int decimals_qte = Globals.N_DEC_Q;

        private DataTable _dt;
        private BillingEngine _billingEngine;
        private bool _for3;
        private bool _fait_mariages;
        /// <summary>
        /// Quantity last applied to the rows. It is set on Enter and at the end of every Validated,
        /// so a Validated with no change since Enter leaves the rows untouched.
        /// </summary>
        double _q;
        /// <summary>
        /// Quantity given to the constructor and never updated afterwards; it is the base for the
        /// proportional rescale in validateBtn_Click.
        /// </summary>
        double _previous_q;


        public BillingAskMariage(double q, string modele, DataRow dr_stock_parent, DataTable dt_artliens_stock, BillingEngine billingEngine, bool for3, bool fait_mariages)
            :base ("BillingAskMariage")
        {
            // _dt is the caller's DataTable itself, so the prices, quantities and checkbox values
            // set here end up in rows the caller already holds.
            _dt = dt_artliens_stock;
            _billingEngine = billingEngine;
            _for3 = for3;
            _fait_mariages = fait_mariages;

            InitializeComponent();


            // ## SELON for3
            // ## SELON for3
            if (for3)
            {
                // The input becomes read-only only when both for3 and fait_mariages are true.
                if (fait_mariages)
                {
                    QuantityInput.ReadOnly = true;
                }
            }
            // ## SELON for3
            // ## SELON for3

            CancelBtn.Text = Api.Iif_langue(Globals.Langue, 1);
            QuantityInput.DisplayFormat = Globals.PictQ;
            QuantityInput.Value = q;
            _previous_q = q;
            _q = q;
            textBoxRefUsage.Text = dr_stock_parent[_bille.USA_CODE].ToString();
            textBoxMarque.Text = dr_stock_parent[_bille.LIB].ToString();
            textBoxUniqueUsage.Text = modele;

            // Checking Contains first lets parent rows without a FIXE or SCREENXSCREEN column
            // through. If either value is true, the input is disabled, which also makes
            // validateBtn_Click skip the for3 rescale.
            if (dr_stock_parent.Table.Columns.Contains(_bille.FIXE))
            {
                if (Convert.ToBoolean(dr_stock_parent[_bille.FIXE]))
                {
                    QuantityInput.Enabled = false;
                }
            }
            if (dr_stock_parent.Table.Columns.Contains(_bille.SCREENXSCREEN))
            {
                if (Convert.ToBoolean(dr_stock_parent[_bille.SCREENXSCREEN]))
                {
                    QuantityInput.Enabled = false;
                }
            }

            // One scratch row from LIGNES is reused for every linked article. NewRow does not add
            // it to LIGNES, so it only carries each row's ART_CODE and ART_Q into the pricing
            // call.
            DataRow nli = billingEngine.LIGNES.NewRow();
            Api.DataRowResetContent(nli);

            foreach (DataRow dr in dt_artliens_stock.Rows)
            {
                nli[_bille.ART_CODE] = dr[_bille.ART_CODE];
                nli[_bille.ART_Q] = dr[_bille.ART_Q];

                // If TypeVA is neither Sale nor Purchase, PU keeps whatever value the table
                // already held.
                if (_billingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
                {
                    BillingEngine.PricingInfosV pi = _billingEngine.GetPricingInfosV(nli);
                    dr[_bille.PU] = pi.prix;
                }
                else if (_billingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
                {
                    BillingEngine.PricingInfosA pi = _billingEngine.GetPricingInfosA(nli);
                    dr[_bille.PU] = pi.prix;

                }
            }
        }

        public bool For3
        {
            get
            {
                return _for3;
            }
        }

        public bool Fait_Mariages
        {
            get
            {
                return _fait_mariages;
            }
        }

        public GridPro.DataGridViewXPro Grid
        {
            get
            {
                return dvg;
            }
        }

        private void BillingAskMariage_Load(object sender, EventArgs e)
        {

            panel1.BackColor = this.BackColor;
            panel2.BackColor = this.BackColor;

            // Columns are created by hand below and bound to _dt through DataPropertyName.
            dvg.AutoGenerateColumns = false;
            dvg.AllowRupture = false;
            dvg.AllowFilter = false;
            dvg.DataSource = _dt;

            // The one editable column depends on the mode: a quantity column normally, a checkbox
            // column with for3. The Return and Enter handlers move to this same column by name.
            if (!_for3)
            {
                RennoRio.GridPro.DataGridViewDoubleTextBoxColumn colNumQ = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
                colNumQ.Name = _bille.ART_Q;
                colNumQ.HeaderText = Api.Iif_langue(Globals.Langue, "QTE", "QUANTITY", _bille.QTE);
                colNumQ.Width = 90;
                colNumQ.DisplayFormat = Globals.PictQ;
                colNumQ.DataPropertyName = _bille.ART_Q;
                colNumQ.Increment = 0;

                colNumQ.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dvg.Columns.Add(colNumQ);
            }
            else
            {
                Dialogs2.CheckBoxColumn c = new Dialogs2.CheckBoxColumn();
                c.Name = Columns.AutoAsk_Wanted;
                c.HeaderText = "";
                c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                c.Width = 25;
                c.CheckValueChecked = true;
                c.CheckValueUnchecked = false;
                c.DataPropertyName = Columns.AutoAsk_Wanted;
                dvg.Columns.Add(c);
            }

            int iCode = dvg.Columns.Add(_bille.ART_CODE, _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Code"));
            dvg.Columns[iCode].Width = 110;
            dvg.Columns[iCode].DataPropertyName = _bille.ART_CODE;
            dvg.Columns[iCode].ReadOnly = true;

            dvg.Columns.Add(_bille.LIB, Globals.ParamsMap[_bille.LIB + Globals.Langue.ToString()]);
            dvg.Columns[_bille.LIB].Width = 168;
            dvg.Columns[_bille.LIB].DataPropertyName = _bille.LIB;
            dvg.Columns[_bille.LIB].ReadOnly = true;

            int iStock = dvg.Columns.Add(_bille.ART_TYPEPVSTOCK, _Divers.Iif_langue(Globals.Langue, "Stock", "Stock", "Stock"));
            dvg.Columns[iStock].Width = 168;
            dvg.Columns[iStock].DataPropertyName = _bille.ART_TYPEPVSTOCK;
            dvg.Columns[iStock].ReadOnly = true;

            // Proforma documents get no price column, so the PU rule in dvg_CellFormatting never
            // matches a column.
            if (_billingEngine.TypeVAP != RennoRio.Engine.Gescom.Billing.TypeVAPEnum.Proforma)
            {
                int iPU = dvg.Columns.Add(_bille.PU, _Divers.Iif_langue(Globals.Langue, "Prix", "Price", _bille.PU));
                dvg.Columns[iPU].Width = 90;
                dvg.Columns[iPU].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                // monnaie du document 
                dvg.Columns[iPU].DefaultCellStyle.Format = _billingEngine.DisplayFormatPu;
                dvg.Columns[iPU].DataPropertyName = _bille.PU;
                dvg.Columns[iPU].ReadOnly = true;
            }

            // These hidden columns must exist because dvg_CellFormatting reads both values through
            // the row's cells by column name.
            int iMONTANTHT_PPP = dvg.Columns.Add(_bille.MONTANTHT_PPP, _bille.MONTANTHT_PPP);
            dvg.Columns[iMONTANTHT_PPP].DataPropertyName = _bille.MONTANTHT_PPP;
            dvg.Columns[iMONTANTHT_PPP].Visible = false;

            int iLIG_P_QUANT_ORI = dvg.Columns.Add(_bille.LIG_P_QUANT_ORI, _bille.LIG_P_QUANT_ORI);
            dvg.Columns[iLIG_P_QUANT_ORI].DataPropertyName = _bille.LIG_P_QUANT_ORI;
            dvg.Columns[iLIG_P_QUANT_ORI].Visible = false;

            // dvg_CellValidating reads the row's FIXE cell, so its handler is attached only when
            // that hidden column is added.
            if (_dt.Columns.Contains(_bille.FIXE))
            {
                if (!_for3)
                {
                    int iFixe = dvg.Columns.Add(_bille.FIXE, _bille.FIXE);
                    dvg.Columns[iFixe].DataPropertyName = _bille.FIXE;
                    dvg.Columns[iFixe].Visible = false;

                    dvg.CellValidating += new DataGridViewCellValidatingEventHandler(dvg_CellValidating);
                }
            }

            dvg.CellFormatting += new DataGridViewCellFormattingEventHandler(dvg_CellFormatting);

            dvg.PrefUserName = "Ui_DetailArt2_2";
            dvg.OnStandardColumnsCreated();
            // Clearing CurrentCell leaves no cell selected when the dialog opens.
            dvg.CurrentCell = null;
        }

        /// <summary>
        /// Header cells (index -1) are skipped. A true MONTANTHT_PPP strikes out the code and label
        /// cells, and a false LIG_P_QUANT_ORI strikes out the price cell. The return runs only
        /// after a code or label cell is styled, so price cells in the same row still reach the
        /// second test.
        /// </summary>
        void dvg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (Convert.ToBoolean(dvg.Rows[e.RowIndex].Cells[_bille.MONTANTHT_PPP].Value))
                    {
                        if (dvg.Columns[e.ColumnIndex].Name == _bille.ART_CODE
                            || dvg.Columns[e.ColumnIndex].Name == _bille.LIB)
                        {
                            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Strikeout);
                            return;
                        }
                    }
                    if (!Convert.ToBoolean(dvg.Rows[e.RowIndex].Cells[_bille.LIG_P_QUANT_ORI].Value))
                    {
                        if (dvg.Columns[e.ColumnIndex].Name == _bille.PU)
                        {
                            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Strikeout);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Focus moves off the quantity input or grid editor before PerformClick. The click runs
        /// validateBtn_Click and, through the button's DialogResult, sets the form's result to OK.
        /// </summary>
        private void BillingAskMariage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.End)
            {
                buttonItem2.Focus();
                buttonItem2.PerformClick();
            }
        }

        private void inputNumQ_Enter(object sender, EventArgs e)
        {
            _q = QuantityInput.Value;
        }

        /// <summary>
        /// In for3 mode only _q is updated; rows change only when the rounded difference from _q is
        /// non-zero.
        /// </summary>
        private void inputNumQ_Validated(object sender, EventArgs e)
        {
            if (!_for3)
            {
                if (Math.Round(_q - QuantityInput.Value, decimals_qte) != 0)
                {
                    bool usage_d_avoir = _billingEngine.TypeVAP == RennoRio.Engine.Gescom.Billing.TypeVAPEnum.Proforma;

                    foreach (DataRow dr in _dt.Rows)
                    {
                        // For example, an input of 3 and a LIG_X_COEF of 2 give 6, or -6 for
                        // Proforma. This overwrites any per-row quantity already edited in the
                        // grid.
                        dr[_bille.ART_Q] = Math.Round(QuantityInput.Value * Convert.ToDouble(dr[_bille.LIG_X_COEF]) * (usage_d_avoir ? -1 : 1), decimals_qte);
                    }
                }
            }
            // Updating _q means the explicit call from validateBtn_Click changes nothing when the
            // value has not changed since the last Validated.
            _q = QuantityInput.Value;
        }

        private void validateBtn_Click(object sender, EventArgs e)
        {
            // Applies a quantity that was typed but not yet validated before the rows are
            // adjusted.
            inputNumQ_Validated(null, null);
            if (_for3)
            {
                foreach (DataRow dr in _dt.Rows)
                {
                    // Unchecked rows are set to 0 first, whatever the quantity input holds.
                    if (!Convert.ToBoolean(dr[Columns.AutoAsk_Wanted]))
                    {
                        dr[_bille.ART_Q] = 0;
                    }
                    else if (QuantityInput.Enabled)
                    {
                        // Rescales in proportion to the original quantity. For example,
                        // _previous_q 2, input 5 and ART_Q 4 give 10. When _previous_q rounds to 0
                        // the division is skipped and rows keep their values.
                        if (Math.Round(QuantityInput.Value - _previous_q, Globals.N_DEC_Q) != 0)
                        {
                            if (Math.Round(_previous_q, Globals.N_DEC_Q) != 0)
                            {
                                dr[_bille.ART_Q] = Math.Round(QuantityInput.Value * Convert.ToDouble(dr[_bille.ART_Q]) / _previous_q, Globals.N_DEC_Q);
                            }
                        }
                    }
                }
            }
        }

        private void inputNumQ_KeyDown(object sender, KeyEventArgs e)
        {
            // Return jumps to the editable cell of the grid's first row for the current mode.
            if (e.KeyCode == Keys.Return)
            {
                dvg.Focus();
                if (_for3)
                {
                    dvg.CurrentCell = dvg.Rows[0].Cells[Columns.AutoAsk_Wanted];
                }
                else
                {
                    dvg.CurrentCell = dvg.Rows[0].Cells[_bille.ART_Q];
                }
            }
        }

        /// <summary>
        /// Whenever a row is current, Enter is marked handled and moves down the editable column.
        /// On the last row it clicks OK instead.
        /// </summary>
        private void dvg_EnterPressed(object sender, GridPro.EnterPressedEventArgs e)
        {
            if (dvg.CurrentRow != null)
            {
                e.Handled = true;
                if (dvg.CurrentRow == dvg.Rows[dvg.Rows.Count - 1])
                {
                    buttonItem2.Focus();
                    buttonItem2.PerformClick();
                }
                else
                {

                    if (_for3)
                    {
                        dvg.CurrentCell = dvg.Rows[dvg.CurrentRow.Index + 1].Cells[Columns.AutoAsk_Wanted];
                    }
                    else
                    {
                        dvg.CurrentCell = dvg.Rows[dvg.CurrentRow.Index + 1].Cells[_bille.ART_Q];
                    }
                }
            }


        }

        /// <summary>
        /// Any result other than OK, such as Cancel or the close box, clears every quantity so the
        /// table carries none from this dialog. The column layout is saved in every case.
        /// </summary>
        private void BillingAskMariage_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                foreach (DataRow dr in _dt.Rows)
                {
                    dr[_bille.ART_Q] = 0;
                }
            }

            dvg.SaveColumnLayout();
        }

        /// <summary>
        /// Rows whose FIXE is true accept only -1, 0 or 1 as a quantity. Typing 2, for example,
        /// cancels the validation so the cell stays in edit, and shows the message. Rows with FIXE
        /// false accept any value.
        /// </summary>
        private void dvg_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (dvg.Columns[e.ColumnIndex].Name == _bille.ART_Q)
            {
                if (Api.ConvertToBoolean(dvg.Rows[e.RowIndex].Cells[_bille.FIXE].Value))
                {
                    double d = Api.ConvertToDouble(e.FormattedValue);
                    if (d != -1 && d != 0 && d != 1)
                    {
                        e.Cancel = true;
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                            "Il n'est pas possible d'attribuer cette quantité compte tenu\nde l'historique des lignes de commande. Valeurs possibles:\nquantité réservée pour le contrat, quantité sans réservation ou 0",
                            "It is not possible to assign this quantity considering\nthe history of purchase order line items. Possible values:\nreserved quantity, quantity without reservation or 0",
                            "Il n'est pas possible d'attribuer cette quantité compte tenu\nde l'historique des lignes de commande. Valeurs possibles:\nquantité réservée pour le contrat, quantité sans réservation ou 0"));
                    }
                }
            }
        }
    }
}

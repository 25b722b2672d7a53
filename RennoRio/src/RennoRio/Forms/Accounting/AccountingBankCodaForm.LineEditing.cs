/*
 * Handles editing of the bank statement lines in the grid. Choosing an account shows only that
 * account's lines and its balances, and a checkbox can narrow the view to lines whose
 * COMMUNICATION_TYPE is 0. FindCustomer searches for a linked party by identifier and writes the
 * chosen link back into a row. AdjustPPClick splits one line's amount into two rows and then calls
 * CbxSelectedValueChanged again, so the new row is filtered like the others.
 * CbxSelectedValueChanged rereads the grid, menuItemThree and accountComboBox each time it runs,
 * so it ignores its arguments and callers pass null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;

using MercatorApi;

using MercatorController;
using RennoRio.GridPro;
using RennoRio._BaseClasses;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using RennoRio.Forms.Hist;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankCodaForm : BaseForm
	{
		void ComboBoxEx1KeyPress(object sender, KeyPressEventArgs e)
		{
		    ComboBoxEx cbx = (ComboBoxEx)sender;
		    // This only acts on a list of exactly four items. A key matches an item when its
		    // upper-cased character equals the item's Description or the key equals its ByteNumber
		    // digit; a match stores ByteNumber in COMMUNICATION_TYPE and tabs to the next control.
		    if (cbx.DataSource is List<TorlevikComboItem>)
		        if (((List<TorlevikComboItem>)cbx.DataSource).Count == 4)
		            foreach (TorlevikComboItem mci in ((List<TorlevikComboItem>)cbx.DataSource))
		        {
		            if (((char)e.KeyChar).ToString().ToUpper() == mci.Description
		            ||  e.KeyChar.ToString() == mci.ByteNumber.ToString() )
		            {
		                this.bankGrid.CurrentRow.Cells["COMMUNICATION_TYPE"].Value = mci.ByteNumber;
		                SendKeys.Send("{TAB}");
		            }
		        }
		}
		
		void CbxSelectedValueChanged(object sender, EventArgs e)
		{
		    if (accountComboBox.SelectedValue != null)
		    {
		        // The current cell is cleared first because the grid does not allow its current
		        // row to be hidden.
		        bankGrid.CurrentCell = null;
		        DataGridViewRow dRow = null;
		        string s = accountComboBox.SelectedValue.ToString();
		        foreach (DataGridViewRow row in bankGrid.Rows)
		        {
		           // When menuItemThree is checked, a row must also have COMMUNICATION_TYPE 0 to
		           // stay visible.
		           if (menuItemThree.Checked) row.Visible = (row.Cells["BA_CODA23"].Value.ToString() == s && Convert.ToInt32(row.Cells["COMMUNICATION_TYPE"].Value) == 0);
		           else row.Visible = (row.Cells["BA_CODA23"].Value.ToString() == s);
		           
		           // The first visible row becomes the current row, so the selection never stays
		           // on a hidden line.
		           if (row.Visible && dRow == null ) dRow = row;
		        }
		        if (dRow != null) bankGrid.CurrentCell = dRow.Cells[0];
		        
		        // The balances come from the first COMPTE row whose BA_CD equals the selected
		        // account. If no row matches, both boxes show "0".
		        DataRow[] drSolde = bankDataSet.Tables["COMPTE"].Select(string.Format("BA_CD='{0}'" ,
		                                                                     MercatorApi.Api.UnquoteSql(accountComboBox.SelectedValue.ToString())));
		        if ( drSolde.Length > 0 )
		        {
		            debitTextBox.Text = MercatorApi.Api.Transform(Convert.ToDouble(drSolde[0]["BA_SOLDE"]),
		                                                                 Globals.PictCpta);
		            creditTextBox.Text    = MercatorApi.Api.Transform(Convert.ToDouble(drSolde[0]["BA_NEW"]),
		                                                                 Globals.PictCpta);


		        }
		        else 
		        {
		            debitTextBox.Text = "0";
		            creditTextBox.Text    = "0";
		        }

		        
		    }
		}
		
		/// <summary>
		/// Returns true only when the user confirms a choice in the search dialog and that choice
		/// has been written into row iRow. An unknown COMMUNICATION_TYPE, a null result, no rows or
		/// a cancelled dialog all return false, and only the no-rows case shows a message.
		/// </summary>
		bool FindCustomer(string s_Id, int iRow)
		{
		    string s_Type;
		    int Communication_Type = Convert.ToInt32(bankGrid.Rows[iRow].Cells["COMMUNICATION_TYPE"].Value);
		    StringBuilder stb = new StringBuilder(@";
SELECT
	1 AS site_no,				0 AS idlien,         	'.' AS nom,		 '' AS prenom,
	'' AS vat,	'.' AS langue,			 ' ' AS FPayement,	'' AS country,	'' AS zipcode,	
   	    0.0 AS Discount,	0.0 AS Credit,		''As Civi, 	'' AS idxlienpere, '' AS idxlienpere2,
	null AS email,			'' AS idnumero, 0.0 AS SpSell
FROM TD_403_LIEN  WITH (NOLOCK)
WHERE IDLIEN = 0"
		        .Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282))
		        .Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 5), StringTable.StringPool.GetString(5503)));

		    // Types 2 and 3 each rewrite the query template and choose their own s_Type. Type 1
		    // keeps the template as it is, and any other type returns at once.
		    if (Communication_Type == 2)
		    {
		        stb.Replace(StringTable.StringPool.GetString(1039675), "");
		        stb.Replace(StringTable.StringPool.GetString(77018), StringTable.StringPool.GetString(171931));
		        stb.Replace(StringTable.StringPool.GetString(104453), StringTable.StringPool.GetString(26582));
		        stb.Replace(StringTable.StringPool.GetString(1039708), StringTable.StringPool.GetString(631204));
		        s_Type = StringTable.StringPool.GetString(26582);
		    }
		    else if (Communication_Type == 3)
		    {
		        stb.Replace(StringTable.StringPool.GetString(1039675), "");
		        stb.Replace(StringTable.StringPool.GetString(77018), StringTable.StringPool.GetString(171924));
		        stb.Replace(StringTable.StringPool.GetString(104453), StringTable.StringPool.GetString(26589));
		        stb.Replace(StringTable.StringPool.GetString(1039708), StringTable.StringPool.GetString(1039713));
		        s_Type = StringTable.StringPool.GetString(26589);
		    }
		    else if (Communication_Type == 1) s_Type = StringTable.StringPool.GetString(104453);

		    else return false;
            
            List<MercatorSqlParam> l_Params = new List<MercatorSqlParam>();
            l_Params.Add(new  MercatorSqlParam("@COMMUNICATION_TYPE", Communication_Type));
            // The identifier is trimmed and passed as a decimal parameter, so it must hold a
            // numeric value.
            l_Params.Add(new  MercatorSqlParam("@ID", s_Id.Trim(), SqlDbType.Decimal));
		    DataSet ds1 = Api.Zselect(Globals.RepDataValue, stb.ToString(), l_Params);
		    if (ds1 == null)
		        return false;
		    if (ds1.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
		        return false;
            }
		    Api.TrimEndDataTable(ds1.Tables[0]);
		    // The dialog gets the query text and the parameters along with the first results.
		    using (HistSearchBooking search = new HistSearchBooking(ds1.Tables[0], stb.ToString(), true, l_Params))
		    {
			search.hasConfirmedSelection = Globals.EngineCptaInstance.FieldListLignes.ContainsKey("LIENS");
		        DialogResult result = search.ShowDialog(Globals.iw);
		        if (search.DialogResult == DialogResult.OK)
		        {
		            bankGrid.Rows[iRow].Cells["IDXLIEN"].Value = search.selectedCode;
		            bankGrid.Rows[iRow].Cells["COMMUNICATION_TYPE"].Value = search.selectedId;
		            string name = xFunctions.xNom(s_Type, search.selectedCode);
		            // A MaxLength of zero or less means no limit, so the name is stored whole.
		            // Otherwise it is cut to the column's length.
		            if (CodaTable.Columns["NAME_LOCAL"].MaxLength > 0)
		                bankGrid.Rows[iRow].Cells["NAME_LOCAL"].Value = Api.Left(name, CodaTable.Columns["NAME_LOCAL"].MaxLength);
		            else
		                bankGrid.Rows[iRow].Cells["NAME_LOCAL"].Value = name;
		            bankGrid.Rows[iRow].Cells["SELECT_COMMUNICATION"].Value = false;
		            return true;
		        }
		    }
		    return false;
		}
		
		/// <summary>
		/// Delete and menuItemTwo stay enabled only while the current row's PYCC is false. With no
		/// current row, both are disabled.
		/// </summary>
		void DataGridViewPro1CellBeginEdit(object sender, CancelEventArgs e)
		{
		    bool b = false;
		    if (this.bankGrid.CurrentRow != null )
		       b = !(Convert.ToBoolean(this.bankGrid.CurrentRow.Cells["PYCC"].Value));
		    
		    deleteMenuItem.Enabled = b;
		    menuItemTwo.Enabled = b;
		}

		void CheckBoxX1CheckedChanged(object sender, EventArgs e)
		{
		    // The menu item is toggled, not set from the checkbox, so the two stay in step only
		    // while every change goes through this handler.
		    menuItemThree.Checked = !menuItemThree.Checked;
		    CbxSelectedValueChanged(null,null);
		}

		void AdjustPPClick(object sender, EventArgs e)
		{
		    if ( bankGrid.CurrentRow == null) return;

		    // The suggested value is the current line's amount, rounded to DEC_DEV_C decimals.
		    double dPymnt = Dialogs.AskDouble(
		    _Divers.Iif_langue(Globals.Langue,
		      StringTable.StringPool.GetString(1039739),
		      StringTable.StringPool.GetString(1039782),
		      StringTable.StringPool.GetString(1039827)),
		     Math.Round(Convert.ToDouble(bankGrid.CurrentRow.Cells["AMOUNT"].Value), Globals.DEC_DEV_C),
		     Globals.PictCpta);
            // A result of double.MinValue, or the same rounded amount, leaves the line unchanged.
            if (dPymnt == double.MinValue) return;
            if (Math.Round(Convert.ToDouble(bankGrid.CurrentRow.Cells["AMOUNT"].Value), Globals.DEC_DEV_C) == Math.Round(dPymnt, Globals.DEC_DEV_C)) return;
		    
		    // The grid row is mapped to its DataTable index because the grid's order and visible
		    // rows can differ from the table.
		    int currentRow = Api.DataGridViewCurrentRowToDataTableRowIndex(bankGrid);
		    CodaTable.Rows[currentRow]["FICTITIOUS_REF"] = "";
		    CodaTable.Rows[currentRow]["ESR_REF"] = "" ;
		    CodaTable.Rows[currentRow]["ESR_ALONE"] = "" ;
		    CodaTable.Rows[currentRow]["NAME_LOCAL"] = "" ;
		    CodaTable.Rows[currentRow]["SELECT_COMMUNICATION"] = false;
		    CodaTable.Rows[currentRow]["ESR_REF_COMPLETE"] = "";
		    	
		    // The copy is taken after the reference fields are cleared, so both parts start
		    // without them. For example, with an amount of 100 and an entry of 30, the new row
		    // holds 30 and the original keeps 70.
		    DataRow drNew = CodaTable.NewRow();
		    Api.DataRowMerge(drNew, CodaTable.Rows[currentRow]);
		    drNew["AMOUNT"] = dPymnt;
		    CodaTable.Rows[currentRow]["AMOUNT"] = Convert.ToDouble(CodaTable.Rows[currentRow]["AMOUNT"]) - dPymnt;
		    // The new row goes right after the original in the table, or at the end when the
		    // original is the last row.
		    if ( currentRow == CodaTable.Rows.Count - 1)
		       CodaTable.Rows.Add(drNew);
		    else CodaTable.Rows.InsertAt(drNew, currentRow + 1);
		    
		    int col = -1;
            if (bankGrid.CurrentCell != null)
                col = bankGrid.CurrentCell.ColumnIndex;
		    // Filtering runs again so the new row's visibility matches the current filter. The
		    // column position is then restored on grid row currentRow+1.
		    CbxSelectedValueChanged(null, null);
		    if (col > -1 )
		        bankGrid.CurrentCell= bankGrid.Rows[currentRow+1].Cells[col];
		        
		    
		    
		}
	}
}

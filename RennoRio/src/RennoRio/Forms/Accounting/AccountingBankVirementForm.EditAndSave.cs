/*
 * Creates, deletes and saves bank transfer rows bound to virementTable. New rows take their
 * defaults from Globals.ParamsMap and their document number from a "maxbankvirement" query.
 * Deletions only remove rows in memory and queue keys in deletedIds and deletedAccountNumbers.
 * SaveChanges then applies the queued deletes, the per-row updates and the account-line deletes
 * inside one SQL transaction, and rolls back at the first failed command. HasUnsavedChanges
 * decides whether closing asks for confirmation and whether saving is needed. isReady, set after a
 * commit, makes it report no changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Text;

using MercatorApi;
using MercatorController;
using RennoRio;
using RennoRio.BoutonsPro;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankVirementForm:BaseForm,Interfaces.IEditMenuNew,Interfaces.IEditMenuDelete,Interfaces.IEditMenuNewDuplicateDelete,Interfaces.IPrintableForm,Interfaces.IStandardPrintableForm
	{
		private void OnAccountComboChanged(object sender,EventArgs e)
		{
			if(isInitialized)
			{
				if(accountComboBox.SelectedValue!=null)
				{
					if(accountComboBox.SelectedValue.ToString()!="")
					{
						if(accountComboBox.Visible)
						{	
							// Finds the selected account in bankDataSet.Tables[1] by
							// Guid_Information and shows that row's bic_code. Nothing happens
							// before initialization, with an empty selection or while the combo is
							// hidden.
							DataRow[] r=this.bankDataSet.Tables[1].Select(string.Format("Guid_Information='{0}'",MercatorApi.Api.UnquoteSql(accountComboBox.SelectedValue.ToString())));
							if(r.Length>0)
							{
								nameTextBox.Text=r[0]["bic_code"].ToString();
							}
						}
					}
				}
			}
		}
		public void EditMenuNew()
		{
			if(isHistoric || !CheckBindingReady())return;
			
			// Contrôle si droit de créer un Id
			if(!layoutControl.Enabled) return ;
			// Crée nouveau record
			DataSet ds= Api.Zselect(Globals.RepDataValue,Globals.DatabaseNameValue+"maxbankvirement");
			// A null result from the number query aborts creation before any row is built.
			if(ds==null)return;
			CurrencyManager cm=(CurrencyManager)this.BindingContext[virementTable];
			DataRow newRow=virementTable.NewRow();
			Api.DataRowResetContent(newRow);
			
			newRow["dt_doc"]=System.DateTime.Today;
			newRow["dt_comptable"]=System.DateTime.Today;
			// The value is "CLIENT" only when the parameter is exactly "PAYMODE", and "SOCIETY"
			// otherwise.
			newRow["flag_classement"]=(Globals.ParamsMap["ELECBANKVIREMENTECHELON"]!="PAYMODE")?"SOCIETY":"CLIENT" ;
			newRow["dt_echeance"]=new DateTime(1900,1,1);
			newRow["ref_commande"]=(Globals.ParamsMap["BANQUEGUID"]);
			newRow["guid_compte"]=(Globals.ParamsMap["DEFAULTBANKINFORMATIONGUID"]);
			// maxno is converted to a long and left-padded with zeros to 8 characters, so 42
			// becomes "00000042".
			newRow["no_doc"]=(Convert.ToInt64(ds.Tables[0].Rows[0]["maxno"])).ToString().PadLeft(8,'0'); // Numéro 
			// BIC fields are copied from the row under the current position. With an empty table
			// they come from the first row of Tables[1] instead, which must then exist.
			if(virementTable.Rows.Count>0)
			{
				newRow["bic_code"]=virementTable.Rows[cm.Position]["bic_code"];
				newRow["BICCode"]=virementTable.Rows[cm.Position]["BICCode"];
			}
			else
			{
				newRow["bic_code"]=this.bankDataSet.Tables[1].Rows[0]["bic_code"];
				newRow["BICCode"]=this.bankDataSet.Tables[1].Rows[0]["BICCode"];
			}
			// When the parameter matches localized text 16 and BICCode passes the check-digit
			// test, iban is built from it as a BBAN. In every other case BICCode is copied
			// unchanged.
			if(Globals.ParamsMap["ELECBANKVIREMENTECHELON"]==MercatorApi.Api.Iif_langue(Globals.Langue,16))
			{
				if(RennoRio.Validators.ControlValidator.HasValidCheckDigit(newRow["BICCode"].ToString()))
				{
					newRow["iban"]=MercatorController.xFunctions.xIbanFromBban(newRow["BICCode"].ToString());
				}
				else
				{
					newRow["iban"]=newRow["BICCode"];
				}
			}
			else
			{
				newRow["iban"]=newRow["BICCode"];
			}
			
			
			virementTable.Rows.Add(newRow);
			
			// The first row needs the controls bound; they are unbound when the last row is
			// deleted. Otherwise the position moves to the appended row.
			if(virementTable.Rows.Count==1)
			{
				BindControls();
			}
			else
			{
				cm.Position = cm.Count-1;
			}
			UpdateRowState();
			
		}
		public void EditMenuDelete()
		{
			if (this.isHistoric || virementTable.Rows.Count==0 || !CheckBindingReady())return;
			
			// Contrôle si droit de créer un Id
			if(!layoutControl.Enabled) return ;
			
			if(!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
				MercatorApi.Api.Iif_langue(Globals.Langue,17),
				MercatorApi.Api.Iif_langue(Globals.Langue,18),
				MercatorApi.Api.Iif_langue(Globals.Langue,19))))return;
						
			// Deleting the only row also unbinds the controls, so nothing stays bound to an empty
			// table.
			if(virementTable.Rows.Count==1)
			{
				if(!TryRemoveRow(0))return;
				UnbindControls();
			}
			else
			{
				CurrencyManager cm=(CurrencyManager)this.BindingContext[virementTable];
				// The index is kept before the position moves to a neighbour, so the bound row is
				// never the removed one. For example, at position 0 of 3 rows, the position moves
				// to 1 and row 0 is removed. If removal is declined, the moved position is kept.
				int cpa=cm.Position;
				if(cm.Position>0)
					cm.Position-=1;
				else
					cm.Position+=1;
				if(!TryRemoveRow(cpa))return;
			}

			UpdateRowState();
		}
		// Delete Bank infos
		private bool TryRemoveRow(int cpa)
		{
			// Delete Bank
			if(this.virementTable.Rows[cpa]["UidOrganisme"].ToString()!="")
			{
				string z="";
				// For a row with a UidOrganisme, the bank row is looked up using BICCode as
				// Guid_Information. A found Guid_Inscription leads to a yes/no question; otherwise
				// a three-button question follows.
				DataRow[] dr=this.bankDataSet.Tables[1].Select(string.Format("Guid_Information='{0}'",MercatorApi.Api.UnquoteSql(this.virementTable.Rows[cpa]["BICCode"].ToString())));
				if(dr.Length>0)
				{
					z=dr[0]["Guid_Inscription"].ToString();
				}
				if(z!="")
				{
					if(!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
						MercatorApi.Api.Iif_langue(Globals.Langue,20),
						MercatorApi.Api.Iif_langue(Globals.Langue,21),
						MercatorApi.Api.Iif_langue(Globals.Langue,22))))return false;	
				}
				else
				{
					int r = Dialogs.Answer3Buttons(
						_Divers.Iif_langue(Globals.Langue,
						MercatorApi.Api.Iif_langue(Globals.Langue,23),
						MercatorApi.Api.Iif_langue(Globals.Langue,24),
						MercatorApi.Api.Iif_langue(Globals.Langue,25)),
						MercatorApi.Api.Iif_langue(Globals.Langue,2),
						MercatorApi.Api.Iif_langue(Globals.Langue,3),
						MercatorApi.Api.Iif_langue(Globals.Langue,1));					
					// Answer 3 cancels the removal. Answer 1 also queues UidOrganisme for
					// account-line deletion at save. Answer 2 removes the row without queuing it.
					if(r==3)return false;
					if(r==1) this.deletedAccountNumbers.Add(this.virementTable.Rows[cpa]["UidOrganisme"].ToString());
				}
			}
			// Delete Table compte
			string f="";
			if(this.virementTable.Rows[cpa]["UidCompte"]!=System.DBNull.Value)
			{
				f=this.virementTable.Rows[cpa]["UidCompte"].ToString();
			}
			if(f!="")
			{
				this.deletedIds.Add(f);
			}
			// RemoveAt drops the row from the collection, so its database delete relies only on
			// the UidCompte queued in deletedIds.
			this.virementTable.Rows.RemoveAt(cpa);
			return true;
		}
		
		private void OnValidateControl(object sender,EventArgs e)
		{
			if(isInitialized)RennoRio.Validators.ControlValidator.FormatIbanWithBic(sender,e);
		}
		private bool HasUnsavedChanges()
		{
			// Reports no changes right after a save (isReady), for historic data, or when
			// lockButton is disabled.
			if(isReady || isHistoric || !lockButton.Enabled)return false;
			#region Need save
			// Removed rows are no longer in the table, so queued ids alone count as a change.
			if(this.deletedIds.Count>0)return true;
			bool hasChanges=false;
			if(virementTable==null)return false;
			// Pushes pending control edits into the current row so that its RowState reflects
			// them.
			this.BindingContext[virementTable].EndCurrentEdit();
			foreach(DataRow d in virementTable.Rows)
			{
				if(d.RowState==DataRowState.Modified || d.RowState==DataRowState.Added)
				{
					hasChanges=true;
					break;
				}
			}
			return hasChanges;
			#endregion
		}
		private bool SaveChanges(bool force)
		{
			if(!ValidateRows())return false;
			// Contrôle de la cohérence des données
			if(!force)
			{
				if(!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue,9)))return false;
			}
				
			using(MercatorSqlConnection cnSql=new MercatorSqlConnection(Globals.RepDataValue,true))
			{
				if(cnSql.Connection==null)return false;
				SqlTransaction sqlT=cnSql.Connection.BeginTransaction();
				SqlCommand sqlC=new SqlCommand("",cnSql.Connection,sqlT);
				try
				{
					// Each queued UidCompte is bound as @uid and executed. A failure rolls back,
					// closes the connection and returns false.
					foreach(string g in this.deletedIds)
					{
						sqlC.Parameters.Add("@uid",SqlDbType.Char).Value=g;
						Api.ZstoperrorString2=_Divers.Iif_langue(Globals.Langue,"Error deleting the bank information  ","Erreur lors de la suppression de la banque  ","Fout bij het verwijderen van de bankinformatie ")+g;
						if(!Api.SqlExec(sqlC))
						{
							Api.SafeRollback(sqlT);
							cnSql.Connection.Close();
							cnSql.Connection.Dispose();
							UpdateRowState();
							return false;
						}
						sqlC.Parameters.Clear();
					}
					// One update statement from Tables[4] is reused for every added or modified
					// row, with its parameters rebuilt per row.
					sqlC.CommandText=this.bankDataSet.Tables[4].Rows[0]["sqlUpdate"].ToString();
					foreach(DataRow dr in virementTable.Rows)
					{
						if(dr.RowState==DataRowState.Added || dr.RowState==DataRowState.Modified)
						{
							// Rows without a UidCompte get a new id before their parameters are
							// built.
							if(dr["UidCompte"]==System.DBNull.Value || dr["UidCompte"].ToString()=="")dr["UidCompte"]=MercatorApi.Api.NewId();	
		
							sqlC.Parameters.Clear();
							foreach(DataColumn col in virementTable.Columns)
							{	
								// Two per-row flags choose the parameters. Bank_name is sent only
								// with IsColumnCaseChar, which also drops ibanfield. With
								// IsColumnFkMinicode, UidCompte is sent as @Uid, name_cpt is
								// dropped and rf1_ columns are sent empty. Four columns are never
								// sent, and every other column is sent as @ColumnName.
								bool bN0=Convert.ToBoolean(dr["IsColumnCaseChar"]);
								bool bN1=Convert.ToBoolean(dr["IsColumnFkMinicode"]);
								if(col.ColumnName.ToLower()=="iban")continue;
								if(col.ColumnName.ToLower()=="bic_code")continue;
								if(col.ColumnName.ToLower()=="guid_compte")continue;
								if(col.ColumnName.ToLower()=="bancode")continue;
								if(bN0 && col.ColumnName.ToLower()=="ibanfield")continue;
								if(col.ColumnName.ToLower()=="bank_name")
								{
									if(bN0)sqlC.Parameters.AddWithValue("@Bank_name",dr["Bank_name"]);
									continue;
								}
								if(bN1)
								{
									if(col.ColumnName.ToLower()=="uidcompte")
									{
										sqlC.Parameters.AddWithValue("@Uid",dr["UidCompte"]);
										continue;
									}
									if(col.ColumnName.ToLower()=="name_cpt")continue;
									if(col.ColumnName.ToLower().StartsWith("rf1_"))
									{
										sqlC.Parameters.AddWithValue("@" + col.ColumnName,"");
										continue;
									}
								}
								sqlC.Parameters.AddWithValue("@" + col.ColumnName,dr[col.ColumnName]);
							}

							if(!Api.SqlExec(sqlC))
							{
								Api.SafeRollback(sqlT);
								UpdateRowState();
								return false;
							}
						}
					}	
					if(this.deletedAccountNumbers.Count>0)
					{
						StringBuilder b=new StringBuilder();
						List<SqlParameter> deleteParameters=new List<SqlParameter>();
						foreach(string gg in deletedAccountNumbers)
						{
							string curInfo=gg;
							int iBcps2=1;
							// Splits each queued value into segments delimited by _prefixOutput,
							// asking for segment 1, 2 and so on until an empty one returns. Only
							// 25-character segments are used: characters 0-4 give the bank code,
							// 5-14 the account number and 15-24 the reference.
							string sBcps2= Api.StrExtract(_prefixOutput + curInfo,_prefixOutput,_prefixOutput);
							while(sBcps2!="")
							{
								if(sBcps2.Length==25)
								{
									// Each statement adds three parameters, so count/3 gives a
									// unique suffix. The second segment, for example, uses @code1,
									// @nocompte1 and @reference1.
									int k=deleteParameters.Count/3;
									b.AppendFormat(" delete from Saf_banque_comptes where type_cpt='C' and Code_banque=@code{0} and nocompte=@nocompte{0} and Reference=@reference{0} ",k);
									deleteParameters.Add(new SqlParameter("@code"+k,sBcps2.Substring(0,5).TrimEnd()));
									deleteParameters.Add(new SqlParameter("@nocompte"+k,sBcps2.Substring(5,10).TrimStart()));
									deleteParameters.Add(new SqlParameter("@reference"+k,sBcps2.Substring(15,10)));
								}
								iBcps2++;
								sBcps2=Api.StrExtract(_prefixOutput + curInfo,_prefixOutput,_prefixOutput,iBcps2);
							}
						}
						if(b.Length>0)
						{
							// All account-line deletes run as one batch in a begin/end block with
							// the collected parameters.
							sqlC.CommandText="begin   " +b.ToString()+"\n  end;";
							sqlC.Parameters.Clear();
							sqlC.Parameters.AddRange(deleteParameters.ToArray());
							if(!Api.SqlExec(sqlC))
							{
								Api.SafeRollback(sqlT);
								UpdateRowState();
								return false;
							}
						}
					}
					sqlT.Commit();
					// After the commit, rows are marked unchanged, and isReady makes
					// HasUnsavedChanges return false.
					bankDataSet.AcceptChanges();
					isReady=true;
					return true;
				}
				finally
				{
					// The command and transaction are disposed here; the connection is disposed by
					// the using block.
					if(sqlC!=null)sqlC.Dispose();
					if(sqlT!=null)sqlT.Dispose();
				}
			}

		}
		private void OnFormClosing(object sender,FormClosingEventArgs e)
		{
			// When changes are pending, a "no" answer cancels the close.
			if(HasUnsavedChanges())
			{
				if(!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue,8)))
				{
					e.Cancel=true;
				}
			}
		}
		
		private void OnSaveAndClose(object sender, System.EventArgs e)
		{
			if(!CheckBindingReady())return;
			// With nothing to save the form closes at once; otherwise it closes only after a
			// confirmed, successful save.
			if(!HasUnsavedChanges()){this.Close();return;}
			if(SaveChanges(false))this.Close();
		}

		private void OnCancelClick(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			// Stores the current layout configuration of the form when it closes.
			this.layoutControl.save_config();
		}
		
		private void OnSaveClick(object sender, System.EventArgs e)
		{
			if(!CheckBindingReady() || !HasUnsavedChanges())return;
			if(SaveChanges(false))
			{
				// Clears both delete queues and resets isReady, so later edits are detected again.
				bankDataSet.AcceptChanges();
				this.deletedIds=new List<string>(); this.deletedAccountNumbers=new List<string>(); this.isReady=false;
			}
		}
	}
}

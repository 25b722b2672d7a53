/*
 * Saves the inventory document held in WorkingDataSet. It first checks that the tables are loaded,
 * that the document is not closed, read-only or already saved, and that a valid date is set. It
 * then raises BeforeSave, which can cancel the save, trims trailing blank lines from LIGNES_D,
 * recalculates the amounts and writes the document through SaveDocument. It uses the caller's
 * transaction if one is given, or else opens its own. After a manual save it frees a pending
 * document lock, reloads the tables and accepts changes, then raises AfterSave and refreshes the
 * open forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using MercatorApi;
using RennoRio.Forms;
using System.Windows.Forms;
using RennoRio.Forms.Inventory;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls;

namespace RennoRio.Engine.Gescom
{
	public partial class InventoryEngine : IEngineGescom
	{
        internal bool SaveInventory(bool abManual, MercatorSqlConnection acConn, SqlTransaction acTransaction)
		{
			// Clear the error state first so that a failure from an earlier call cannot be read as
			// the result of this one.
			lastError = null;
            ErrorRaised = false;
            
            #region Vérifications OK pour enregistrement
            if (WorkingDataSet == null || (!WorkingDataSet.Tables.Contains("PIEDS_DOCUMENTS")||!WorkingDataSet.Tables.Contains("LIGNES_DOCUMENTS")||!WorkingDataSet.Tables.Contains("ARTICLE")))
			{
				lastError = "@Impossible d'enregistrer. L'inventaire n'est pas prêt (plus ?).";
				return false;
			}
            
            if (isClosed)
			{
			    lastError = "@Enregistrement en cours";
			    return false;
			}
            
			if(isReadOnly)
			{
			    lastError = "@Enregistrement manuel en cours";
			    return false;
			}
            
			if(Form!=null) 
			{
				if(Form.Saved)
				{
					lastError = _Divers.Iif_langue(Globals.Langue, "Cet inventaire est déjà enregistré.",
						"Cet inventaire est déjà enregistré.",
						"Cet inventaire est déjà enregistré.");
					return false;
				}
			}

            // Any date on or before 1900-01-01 counts as not entered. The form is re-enabled and
            // focus moves to the first control bound to the date, so the user can correct it; only
            // this check sets ErrorRaised.
            if (Convert.ToDateTime(PIEDS_D[Fields.PiedDate]) <= new DateTime(1900, 1, 1))
            {
                if (Form != null)
                {
                    Form.Enabled = true;
                    Form.isSaving = false;

                    //On va positionner le focus sur la date d'inventaire
                    List<Control> ldtDateInventaire = Form.FindMovableControlsBySource(Fields.PiedDate);

                    if (ldtDateInventaire.Count > 0)
                        MovableStatic.SuperFocus((IMovableControl)(object)ldtDateInventaire[0],true);
                }

                lastError = _Divers.Iif_langue(Globals.Langue, "@Vous devez d'abord indiquer une date d'inventaire valide", "@You must first specify a valid inventory date", "@You must first specify a valid inventory date");

                ErrorRaised = true;
                return false;
            }
			#endregion

            BeforeSaveEventArgs e = new BeforeSaveEventArgs();
            
            RaiseBeforeSave(e);
            if (e.CancelSave)
            {
                return false;
            }

            MercatorApi.Api.DataTableForSql(LIGNES_D);
            MercatorApi.Api.TrimEndDataTable(LIGNES_D);
            // Clean Ligne
            List<DataRow> ldrDel = new List<DataRow>();
            // Scan from the last row backwards and stop at the first row that has any entered
            // value, so only trailing blank rows are collected. For example, with rows [A, blank,
            // B, blank, blank] only the last two are removed and the blank row between A and B
            // stays.
            for (int i = LIGNES_D.Rows.Count - 1; i >= 0; i--)
            {
                DataRow drLigne = LIGNES_D.Rows[i];
                // Article Saisi 
                if (drLigne["GL_ARTICLE"].ToString() != "")
                    break;
                // Désignation Saisi 
                if (drLigne["GL_CODEARTICLE"].ToString() != "")
                    break;
                // Prix Saisi 
                if(Math.Round(Convert.ToDouble(drLigne["GL_PUHTNET"]),5) != 0)
                    break;
                // Magasin Saisi 
                if (LIGNES_D.Columns.Contains("GL_MAGASIN"))
                {
                    if (drLigne["GL_MAGASIN"].ToString() != "")
                        break;
                }
                // Emplacement Saisi 
                if (LIGNES_D.Columns.Contains("GL_EMPLACEMENT"))
                {
                    if (drLigne["GL_EMPLACEMENT"].ToString() != "")
                        break;
                }
                // On ne retiendra que les lignes vides pour le ménage 
                ldrDel.Add(drLigne);
            }
            // Rows are removed only after the scan, so the loop's indexes stay valid while it
            // runs.
            foreach (DataRow drX in ldrDel)
            {
                LIGNES_D.Rows.Remove(drX);
            }
            bool bHTRevision = UpdateAmounts();
            
			// appel api, tout en transaction
			string sLockToFree = null;

			// A lock is recorded for release only for an auto-numbered document (Piece 0) that
			// needs lots. It is actually freed only in the manual post-commit block.
			if ( Piece == 0)  // autoincrément
				if (LotsRequired)
					sLockToFree = DocLockIdent;
			
			// With a caller-supplied connection and transaction, the caller owns the commit and
			// rollback; a failure here just returns false.
			if(acConn!=null && acTransaction!=null)
			{
				if (!SaveDocument(acConn, acTransaction, abManual))
					return false;
			}
			else
			{
				// Without a caller transaction, the save runs in its own transaction. On failure
				// it is rolled back and the line status is cleared before returning.
				using (MercatorSqlConnection sqlc = new MercatorSqlConnection(Globals.RepDataValue))
				{
					if (sqlc.Connection == null)
					{
					    lastError = "@Connexion non disponible";
    				    ErrorRaised = false;
					    return false;
					}

					using (SqlTransaction transaction = sqlc.Connection.BeginTransaction())
					{
						if (!SaveDocument(sqlc, transaction, abManual))
						{
							Api.SafeRollback(transaction);
                            ClearLineStatus();
							return false;
						}
						transaction.Commit();
					}
				}
			}



			#region actions post-commit
			// Reloading the tables and calling AcceptChanges make the saved state the new
			// baseline, so later saves do not see the same rows as changed again.
			if (abManual)
			{
				if (sLockToFree != null)
					LotEngine.SetDocLock(sLockToFree, DocLockIdent, null, null);

				InitializeTables(this, PIEDS_D.Table, LIGNES_D);

                Api.SetDateTimeTo01010001(LIGNES_D);

				DataSet.AcceptChanges();

                hasDeletedRows = false;
			}

         
			// Exceptions from AfterSave handlers are shown to the user but do not change the
			// result, because SaveDocument has already succeeded.
			try
			{
				RaiseAfterSave();
			}
			catch (Exception ex)
			{
				Dialogs.ShowException("Erreur après enregistrement.", ex);
			}
            if(Form != null)
                Form.RefreshOpenForms();
			return true;
            #endregion
		}
	}
}

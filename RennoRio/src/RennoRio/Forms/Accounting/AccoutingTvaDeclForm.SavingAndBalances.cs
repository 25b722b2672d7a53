/*
 * Works out the VAT balance boxes of the declaration grid, saves the grid's edited rows and
 * records the declarant details when the form closes. RecalculateByType picks a calculation from
 * currentAction. Each calculation sums signed row amounts into adjustmentAmount, writes the result
 * into one or two target rows and refreshes their tree cells. OnSaveClick writes every Modified
 * row in one transaction, then sets isInitialized so that HasModifiedRows reports nothing and
 * OnFormClosing does not prompt again. OnFormClosing builds a text from the declarant controls for
 * the current action and stores it with a separate command.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;

namespace RennoRio.Forms.Accounting
{
	/// <summary>
	/// Déclaration de TVA "grille de lecture"
	/// </summary>
	public partial class AccoutingTvaDeclForm : _BaseClasses.BaseForm, IPreviousFiduString
	{
		/// <summary>
		/// Gives buttonValidate a narrow width of 80 when buttonDelete is visible, so both fit, and
		/// the full width of 171 otherwise.
		/// </summary>
		private void AdjustToggleButtonWidth(object sender, EventArgs e)
		{
			if (buttonDelete.Visible)
			{
				buttonValidate.Width = 80;
				return;
			}
			buttonValidate.Width = 171;
		}

		/// <summary>
		/// Keeps both buttons at a fixed distance from the right edge; with a form Width of 1000
		/// they land at 715 and 847.
		/// </summary>
		private void RepositionButtons(object sender, EventArgs e)
		{
			buttonPro2.Left = Width - 285;
			buttonPro1.Left = Width - 153;
		}

		#region " Evennements du formulaire "
		
		/// <summary>
		/// Indique si des données ont été modifiées.
		/// </summary>
		private bool HasModifiedRows()
		{
			// Once isInitialized is true this always reports no changes; OnSaveClick sets it just
			// before closing so the closing prompt is skipped.
			if(this.isInitialized==true)
				return false;
			foreach (DataRow row in dataSet.Tables[0].Rows)
			{
				// Only Modified rows count; rows in the Added or Deleted state never trigger a
				// save or the prompt.
				if (row.RowState == DataRowState.Modified)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Ferme le formulaire.
		/// </summary>
		private void OnCancelClick(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Sauvegarde les données.
		/// </summary>
		private void OnSaveClick(object sender, System.EventArgs e)
		{
			// les données n'ont pas été modifiées, on ferme le formulaire.
			if (!HasModifiedRows())
			{
				// With nothing to write, the form closes without opening a connection.
				Close();
				return;
			}
			// on instancie la connexion à la base
			MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true);
			// si le connecteur est vide (null) - on sort
			if (connection.Connection == null)
				return;
			
			// on ouvre une transaction pour tous les entrées/sorties base de données
			using (SqlTransaction transaction = connection.Connection.BeginTransaction())
			{
				// on boucle sur le tableau des
				string cv = StringPool.GetString(1304844).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
				// One command serves every row; its parameters are added per row and cleared after
				// each run so the same names can be added again for the next row.
				using(SqlCommand command = new SqlCommand(cv, connection.Connection, transaction))
					foreach (DataRow dr in dataSet.Tables[0].Rows)
						// seulement si l'élément a été modifié = Modified
						if (dr.RowState == DataRowState.Modified)
						{
							// on ajoute les paramètres à la requête
							command.Parameters.Add(StringPool.GetString(1127606), SqlDbType.Char).Value = this.ownerId;
							// Three values are sent as Char and one as Float; the Float comes from
							// the same amount column that the balance calculations below fill in.
							command.Parameters.Add(StringPool.GetString(30963), SqlDbType.Char).Value = dr[StringPool.GetString(4610)];
							command.Parameters.Add(StringPool.GetString(93470), SqlDbType.Char).Value = dr[StringPool.GetString(74378)];
							command.Parameters.Add(StringPool.GetString(1306212), SqlDbType.Float).Value = dr[StringPool.GetString(1301905)];

							// on exécute la requête
							// on arrête en cas d'erreur, on rollback les modifications et on sort.
							Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(709814), StringPool.GetString(709875), StringPool.GetString(709950)) + dr[StringPool.GetString(74378)].ToString();
							// Before each run, Api.ZstoperrorString2 is set to a
							// language-dependent text followed by the row's value in column 74378.
							if (!Api.SqlExec(command))
							{
								// If one row fails, the whole transaction is rolled back, so no
								// row is written, and the form stays open with its edits still
								// pending.
								Api.SafeRollback(transaction);
								connection.Connection.Close();
								connection.Connection.Dispose();
								return;
							}
							// Clearing here, inside the Modified branch, leaves the command empty
							// again before the next row adds its four parameters.
							command.Parameters.Clear();
						}
				// commit de la transaction
				transaction.Commit();
				
				// fermeture de la connexion
				connection.Connection.Close();
				connection.Connection.Dispose();
				
				// passage de l'indicateur à vrai avant de fermer, pour ne pas repasser dans la demande de sauvegarde
				isInitialized = true;
				// Closing here runs OnFormClosing, which now finds no modified rows and goes
				// straight to saving the declarant text.
				Close();
			}
		}

		/// <summary>
		/// Vérifie si les modifications ont été sauvegardées.
		/// </summary>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// If the user declines the prompt, the close is cancelled, but the rest of this
			// handler still runs and writes the text below.
			if(HasModifiedRows()==true)
			{
				if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
					e.Cancel = true;
			}
			
			// The SQL text is built from currentAction, and the values gathered below go in as a
			// single parameter.
			string requete = string.Format(StringPool.GetString(1306231), this.currentAction);
			
			//récupère une chaîne selon le déclarant
			string display = "";
			// Each of the three recognised actions builds its own text; any other action stores an
			// empty one.
			if (currentAction == StringPool.GetString(249857))
			{
				display = string.Format(StringPool.GetString(1306669), emailTextBox.Text.Trim());
			}
			else if (currentAction == StringPool.GetString(361300))
			{
				// The option checkbox adds one of two fixed strings to the code typed by the user.
				display = string.Format(StringPool.GetString(1306738), codeTextBox.Text.Trim(), (checkBoxOptionB.Checked ? StringPool.GetString(81429) : StringPool.GetString(4747)));
			}
			else if (currentAction == StringPool.GetString(424947))
			{
				StringBuilder strResult = new StringBuilder();
				strResult.AppendFormat(StringPool.GetString(1306884), lastNameTextBox.Text);
				strResult.AppendFormat(StringPool.GetString(1306977), firstNameTextBox.Text);
				// A null SelectedValue is written as an empty text.
				strResult.AppendFormat(StringPool.GetString(1307058), System.Convert.ToString(comboBoxCountry.SelectedValue));
				// Each control adds one formatted part, in a fixed order; the parts are joined
				// with no separator beyond what the format strings contain.
				strResult.AppendFormat(StringPool.GetString(1307151), employeeCountInput.Value);
				strResult.AppendFormat(StringPool.GetString(1307232), companyTextBox.Text);
				strResult.AppendFormat(StringPool.GetString(1307313), cityTextBox.Text);
				strResult.AppendFormat(StringPool.GetString(1307392), faxTextBox.Text);
				strResult.AppendFormat(StringPool.GetString(1307457), phoneTextBox.Text);
				strResult.AppendFormat(StringPool.GetString(1307522), textBoxAddress.Text);
				strResult.AppendFormat(StringPool.GetString(1307591), comboBoxStatus.SelectedValue);
				strResult.AppendFormat(StringPool.GetString(1307668), addressLineTextBox.Text);
				strResult.AppendFormat(StringPool.GetString(1307757), textBoxStreet.Text);
				display = strResult.ToString();
			}
			else
			{
				display = "";
			}
			
			// on instancie la connexion à la base
			using(MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true))
			{
				if (connection.Connection != null)
				{
					using(SqlCommand command = new SqlCommand(requete, connection.Connection))
					{
						SqlParameter pDisplay = command.Parameters.Add(new SqlParameter(StringPool.GetString(1844), display));
						// The result is not checked; the command runs on every close attempt,
						// including ones the user cancelled above.
						bool sqlExec = Api.SqlExec(connection, command);
					}
				}
			}
		}
		
		#endregion
		
		#region " Procédures "
		
		/// <summary>
		/// Suivant le déclarant, affiche les informations correspondantes.
		/// </summary>
		private void RecalculateByType()
		{
			// Exactly one calculation runs for a recognised action; for any other value nothing is
			// recalculated.
			if(currentAction==StringPool.GetString(249857))
			{
				ComputeCollectedVatBalance();
			}
			else if(currentAction==StringPool.GetString(361300))
			{
				ComputeVatBalanceByYear();
			}
			else if(currentAction==StringPool.GetString(424947))
			{
				RecalculateBalance();
			}
		}
		
		/// <summary>
		/// Affiche les champs liés à la TVA normale.
		/// </summary>
		private void ComputeCollectedVatBalance()
		{
			// Running total; for example a row coded 54 worth 100 and a row coded 58 worth 30 give
			// 100 − 30 = 70.
			double montant1 = 0.0;

			foreach (DataRow dr in dataSet.Tables[0].Rows)
			{
				// Every row must hold a value in column 1307850 that converts to an integer, or
				// the conversion throws.
				int modCalcul = System.Convert.ToInt32(dr[StringPool.GetString(1307850)]);
				
				if (modCalcul >= 54 && modCalcul <= 69)
				{
					// A row's amount is taken from column 1301905, or from column 60299 when that
					// is DBNull; codes 54 to 57, 61, 63 and 65 add, and 58 to 60, 62, 64 and 66 to
					// 69 subtract.
					montant1 = montant1 + (System.Convert.ToDouble(dr[StringPool.GetString(1301905)] == System.DBNull.Value ? dr[StringPool.GetString(60299)] : dr[StringPool.GetString(1301905)]) * ((modCalcul == 54 || modCalcul == 55 || modCalcul == 56 || modCalcul == 57 || modCalcul == 61 || modCalcul == 63 || modCalcul == 65) ? (double)1 : (double)(-1)));
				}

			}
			adjustmentAmount = montant1;

			// ordre d'affiche:
			// 1 - la case résultat = la case 95 si celle-ci est positive sinon =0
			// 2 - la case complémentaire = la case 95 si celle-ci est négative sinon=0 
			
			declarationTree2.BeginUpdate();
			
			double x95 = 0.0;
			// Select must match at least one row; only the first match is updated.
			DataRow[] drCA3 = dataSet.Tables[0].Select(StringPool.GetString(1307865));
			// The comparison uses the rounded total, so −0.001 at two decimals counts as zero or
			// above: x95 keeps −0.001 and the second box below stays 0.
			if (System.Math.Round(adjustmentAmount, Globals.DEC_DEV_C) >= 0)
			{
				x95 = adjustmentAmount;
			}
			// When the new value equals the row's column 60299 after rounding, column 1301905 is
			// cleared to DBNull instead, and the cell shows blank.
			if (System.Math.Round(x95, Globals.DEC_DEV_C) == System.Math.Round(System.Convert.ToDouble(drCA3[0][StringPool.GetString(60299)]), Globals.DEC_DEV_C))
			{
				Api.SmartReplace(drCA3[0], StringPool.GetString(1301905), System.DBNull.Value);
			}
			else
			{
				Api.SmartReplace(drCA3[0], StringPool.GetString(1301905), x95);
			}
			// Column 991496 holds the tree node for the row, and cell 3 shows the formatted
			// amount.
			if (drCA3[0][StringPool.GetString(1301905)] == System.DBNull.Value)
			{
				((AccoutingTvaDeclForm.DeclarationRowNode) drCA3[0][StringPool.GetString(991496)]).Cells[3].Text = "";
			}
			else
			{
				((AccoutingTvaDeclForm.DeclarationRowNode) drCA3[0][StringPool.GetString(991496)]).Cells[3].Text = Api.Transform(x95, this.amountFormat);
			}

			double MontantCompl = 0.0;
			// The second box takes the negative total as a positive amount, so with a total of −40
			// the first box gets 0 and this one 40.
			DataRow[] drCA3Bis = dataSet.Tables[0].Select(StringPool.GetString(1307882));
			if (System.Math.Round(adjustmentAmount, Globals.DEC_DEV_C) < 0)
			{
				MontantCompl = -adjustmentAmount;
			}
			if (System.Math.Round(MontantCompl, Globals.DEC_DEV_C) == System.Math.Round(System.Convert.ToDouble(drCA3Bis[0][StringPool.GetString(60299)]), Globals.DEC_DEV_C))
			{
				Api.SmartReplace(drCA3Bis[0], StringPool.GetString(1301905), System.DBNull.Value);
			}
			else
			{
				Api.SmartReplace(drCA3Bis[0], StringPool.GetString(1301905), MontantCompl);
			}
			if (drCA3Bis[0][StringPool.GetString(1301905)] == System.DBNull.Value)
			{
				((AccoutingTvaDeclForm.DeclarationRowNode) drCA3Bis[0][StringPool.GetString(991496)]).Cells[3].Text = "";
			}
			else
			{
				((AccoutingTvaDeclForm.DeclarationRowNode) drCA3Bis[0][StringPool.GetString(991496)]).Cells[3].Text = Api.Transform(MontantCompl, this.amountFormat);
			}

			// Pairs with the BeginUpdate above so the tree redraws once after both boxes change.
			declarationTree2.EndUpdate();
		}
		
		/// <summary>
		/// Affiche les champs liés à la TVA simplifiée.
		/// </summary>
		private void ComputeVatBalanceByYear()
		{
			// The declaration year chooses the code sets and the target row filter; 2014 and
			// earlier use the first set, later years the second.
			if (this.declarationDate.Year < 2015)
			{
				double montant97 = 0.0;
				double montant98 = 0.0;

				foreach (DataRow dr in dataSet.Tables[0].Rows)
				{
					int modCalcul = System.Convert.ToInt32(dr[StringPool.GetString(1307850)]);
					
					// Rows in these code ranges add their amount without a sign.
					if ((modCalcul >= 37 && modCalcul <= 40) || modCalcul == 83 || (modCalcul >= 47 && modCalcul <= 50) || (modCalcul >= 62 && modCalcul <= 69) || (modCalcul >= 93 && modCalcul <= 97))
					{
						montant97 = montant97 + System.Convert.ToDouble(dr[StringPool.GetString(1301905)] == System.DBNull.Value ? dr[StringPool.GetString(60299)] : dr[StringPool.GetString(1301905)]);
					}
					
					if (modCalcul >= 23 && modCalcul <= 30)
					{
						// Codes 23 to 28 add to montant98 and 29 and 30 subtract; for example 23
						// at 200 and 29 at 50 give 150, so a montant97 of 500 yields 350.
						montant98 = montant98 + (System.Convert.ToDouble(dr[StringPool.GetString(1301905)] == System.DBNull.Value ? dr[StringPool.GetString(60299)] : dr[StringPool.GetString(1301905)]) * ((modCalcul == 29 || modCalcul == 30) ? (double)-1 : (double)1));
					}
				}
				
				// Unlike the split in ComputeCollectedVatBalance, this single box keeps the sign,
				// so a negative result is stored as negative.
				adjustmentAmount = montant97 - montant98;
				declarationTree2.BeginUpdate();
				
				double x = 0.0;
				DataRow[] dr98 = dataSet.Tables[0].Select(StringPool.GetString(1307899));
				// A total that rounds to zero is stored as exactly 0, so tiny leftovers from
				// floating-point sums do not show.
				if (System.Math.Round(adjustmentAmount, Globals.DEC_DEV_C) != 0)
				{
					x = adjustmentAmount;
				}
				if (Math.Round(x, Globals.DEC_DEV_C) == Math.Round(System.Convert.ToDouble(dr98[0][StringPool.GetString(60299)]), Globals.DEC_DEV_C))
				{
					Api.SmartReplace(dr98[0], StringPool.GetString(1301905), System.DBNull.Value);
				}
				else
				{
					Api.SmartReplace(dr98[0], StringPool.GetString(1301905), x);
				}
				if (dr98[0][StringPool.GetString(1301905)] == System.DBNull.Value)
				{
					((AccoutingTvaDeclForm.DeclarationRowNode) dr98[0][StringPool.GetString(991496)]).Cells[3].Text = "";
				}
				else
				{
					((AccoutingTvaDeclForm.DeclarationRowNode) dr98[0][StringPool.GetString(991496)]).Cells[3].Text = Api.Transform(x, this.amountFormat);
				}
			}
			else
			{
				// après 2014: changement des modalités de calcul
				double montant97 = 0.0;
				double montant98 = 0.0;

				foreach (DataRow dr in dataSet.Tables[0].Rows)
				{
					int modCalcul = System.Convert.ToInt32(dr[StringPool.GetString(1307850)]);

					// For later years, only these listed codes add to montant97 without a sign;
					// codes not listed here or below are ignored.
					if (modCalcul == 702 || modCalcul == 38 || modCalcul == 704 || modCalcul == 41 || modCalcul == 706 || modCalcul == 39
					    || modCalcul == 40 || modCalcul == 42 || modCalcul == 417 || modCalcul == 452 || modCalcul == 712 || modCalcul == 52
					    || modCalcul == 714 || modCalcul == 55 || modCalcul == 716 || modCalcul == 53 || modCalcul == 54 || modCalcul == 722
					    || modCalcul == 66 || modCalcul == 724 || modCalcul == 69 || modCalcul == 726 || modCalcul == 67 || modCalcul == 68
					    || modCalcul == 732 || modCalcul == 71 || modCalcul == 734 || modCalcul == 74 || modCalcul == 736 || modCalcul == 72
					    || modCalcul == 73 || modCalcul == 742 || modCalcul == 428 || modCalcul == 744 || modCalcul == 434 || modCalcul == 746
					    || modCalcul == 430 || modCalcul == 432 || modCalcul == 752 || modCalcul == 438 || modCalcul == 754 || modCalcul == 444
					    || modCalcul == 756 || modCalcul == 440 || modCalcul == 442 || modCalcul == 762 || modCalcul == 421 || modCalcul == 764
					    || modCalcul == 223 || modCalcul == 227)
					{
						montant97 += System.Convert.ToDouble(dr[StringPool.GetString(1301905)] == System.DBNull.Value ? dr[StringPool.GetString(60299)] : dr[StringPool.GetString(1301905)]);
					}

					// Codes 94 and 95 subtract from montant98, and the other listed codes add to
					// it.
					if (modCalcul == 458 || modCalcul == 459 || modCalcul == 460 || modCalcul == 90 || modCalcul == 461 || modCalcul == 92 || modCalcul == 228 || modCalcul == 94 || modCalcul == 95)
					{
						montant98 = montant98 + (System.Convert.ToDouble(dr[StringPool.GetString(1301905)] == System.DBNull.Value ? dr[StringPool.GetString(60299)] : dr[StringPool.GetString(1301905)]) * ((modCalcul == 94 || modCalcul == 95) ? (double)-1 : (double)1));
					}
				}

				adjustmentAmount = montant97 - montant98;
				declarationTree2.BeginUpdate();

				double x = 0.0;
				// This uses a different row filter from the earlier branch, so the result goes to
				// the target row for later years.
				DataRow[] dr98 = dataSet.Tables[0].Select(StringPool.GetString(1307916));
				if (System.Math.Round(adjustmentAmount, Globals.DEC_DEV_C) != 0)
				{
					x = adjustmentAmount;
				}
				// The same rule applies: a value equal to column 60299 after rounding is cleared
				// to DBNull and shown blank.
				if (Math.Round(x, Globals.DEC_DEV_C) == Math.Round(System.Convert.ToDouble(dr98[0][StringPool.GetString(60299)]), Globals.DEC_DEV_C))
				{
					Api.SmartReplace(dr98[0], StringPool.GetString(1301905), System.DBNull.Value);
				}
				else
				{
					Api.SmartReplace(dr98[0], StringPool.GetString(1301905), x);
				}
				if (dr98[0][StringPool.GetString(1301905)] == System.DBNull.Value)
				{
					((AccoutingTvaDeclForm.DeclarationRowNode) dr98[0][StringPool.GetString(991496)]).Cells[3].Text = "";
				}
				else
				{
					((AccoutingTvaDeclForm.DeclarationRowNode) dr98[0][StringPool.GetString(991496)]).Cells[3].Text = Api.Transform(x, this.amountFormat);
				}
			}
			// Shared by both branches, each of which called BeginUpdate.
			declarationTree2.EndUpdate();
		}
		
		#endregion
	}
}

/*
 * Fills a billing document's header row (PIEDS) from a customer or supplier record and returns
 * whether the work could proceed. The code comes from the caller's row, from a source row, or from
 * a database query. For sales and purchases on a desktop form, it first runs lock and alert checks
 * that can clear the code. When a record is kept, it copies it into WorkingData, updates regime,
 * tariff, tax, payment, rate and optional currency fields, and raises change events. With no code
 * left it drops the module table instead; both paths end by refreshing the price column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;

namespace RennoRio.Engine.Gescom
{
	public partial class BillingEngine
	{
		/// <summary>
		/// Vérifie s'il faut appliquer les conditions commerciales.  Renseigne les valeurs de en-tête à partir des conditions commerciales.
		/// </summary>
		/// <param name="PCustomer">Code tiers</param>
		/// <param name="PCustomerRow">DataRow recupéré sur le tiers. Si null, la requête dans la base est demandé</param>
		/// <param name="PSourceRow">DataRow dont est repris le code tiers. Si renseigné, les valeurs du tiers ne sont pas réappliquées</param>
		/// <param name="PDisplayMessage">Si faux, la devise du tiers est appliquée</param>
		internal bool ApplyCustomerSupplier3(string PCustomer, DataRow PCustomerRow, DataRow PSourceRow, bool PDisplayMessage)
		{
			// Resets the error state so a value left by an earlier call is not read as this call's
			// failure.
			lastError = null; hasError = false;

			// Both WorkingData tables must be present, and the first name depends on typeVa, so
			// sale and purchase documents check different tables.
			if (WorkingData == null || !WorkingData.Tables.Contains(Resources2.StringTable.GetString(122198) + typeVa.ToString()) || !WorkingData.Tables.Contains(Resources2.StringTable.GetString(26678)))
			{
				lastError = Resources2.StringTable.GetString(122211); return false;
			}

			if (isClosed)
			{
				lastError = "Il n'est pas possible de recupérer les conditions commerciales\r\nlors d'une génération de commande en série";
				return false;
			}

			// The before-apply event fires only when the code came in as plain text, with no row
			// to read it from. A handler that cancels makes the code empty, and the method then
			// ends on the module-table removal path.
			if (PSourceRow == null && PCustomerRow == null )
			{
				PCustomer = PCustomer.TrimEnd();
				if (PCustomer != "")
				{
					var args = new BeforeApplyCustomerSupplierEventArgs(PCustomer);
					OnBeforeApplyCustomerSupplier(args);
					if (args.CancelApplyCustomerSupplier)
					{
						PCustomer = "";
					}
				}
			}

			// Without a source row the code is resolved here; with one, only the code is read and
			// the header is left untouched further down.
			if (PSourceRow == null)
			{
				if (PCustomer != "")
				{
					if (PCustomerRow != null)
					{
						// A supplied customer row wins over the code argument: the code is re-read
						// from the row's customer or supplier column, by document type.
						PCustomer = PCustomerRow[typeVa == Billing.TypeVAEnum.Sale ? "AT_CodeCli" : "AT_CodeFou"].ToString().TrimEnd();
					}
					else
					{
						// Looks the code up through the @CODE parameter. A null result means the
						// query failed, which is one of the few cases that returns false.
						var LDs = Api.Zselect(Globals.RepDataValue, string.Format(Resources2.StringTable.GetString(151582), signature.Module.ToString(), signature.Letter1),
							new MercatorApi.MercatorSqlParam("@CODE", PCustomer));
						if (LDs == null)
						{
							lastError = Api.GetLastError(); return false;
						}
						else if (LDs.Tables[0].Rows.Count == 0)
						{
							// An unknown code is not a failure. lastError keeps the message, but
							// the code is cleared, so the method still returns true through the
							// removal path.
							lastError = (typeVa == Billing.TypeVAEnum.Sale ? "Le client" : "Le fournisseur") + " n'existe pas.";
							PCustomer = "";
						}
						else
						{
							Api.TrimEndDataTable(LDs.Tables[0]);
							PCustomerRow = LDs.Tables[0].Rows[0];
						}
					}

					// The checks run only in the desktop client with a billing form attached. The
					// non-empty test also stops a null PCustomerRow from being read after a failed
					// lookup.
					if (!Api.IsWeb && PCustomer != "" && billingForm != null)
					{
						if (typeVa == Billing.TypeVAEnum.Sale)
						{
							// Each check is skipped if its columns are missing from the row. Each
							// one asks the user, and a refusal clears the code and sets lastError
							// to an empty string rather than null.
							if (PCustomerRow.Table.Columns.Contains("VerrouNonLivre") &&
								PCustomerRow.Table.Columns.Contains("CommentaireVerrou"))
							{
								if (Convert.ToBoolean(PCustomerRow["VerrouNonLivre"]))
								{
									if (
										!Dialogs.AnswerYesNo(
											string.Format(

												_Divers.Iif_langue(Globals.Langue, "{0} a un verrouillage de la gestion des créances.\r\n\r\nCe client ne peut pas etre facturé tant que sa situation financière n'est pas régularisée.\r\n\r\nContinuer la facturation ?", "{0} has accounts receivable locking.\r\n\r\nThis customer cannot be billed until his financial situation is settled.\r\n\r\nContinue the billing ?", Resources2.StringTable.GetString(31223)),
												PCustomerRow["RaisonSoc"]) +
											(PCustomerRow["CommentaireVerrou"].ToString() != ""
												? "\r\n\r\n" + PCustomerRow["CommentaireVerrou"].ToString()
												: "") + "\r\n\r\n" +

											_Divers.Iif_langue(Globals.Langue, "Confirmation de la facturation sur ce client ?", "Confirmation of billing on this customer ?", Resources2.StringTable.GetString(31342))))

										{
											lastError = "";
											PCustomer = "";
										}
								}
							}

							// Testing PCustomer again means a customer already refused at the
							// earlier check is not asked a second time.
							if (PCustomer != "" && PCustomerRow.Table.Columns.Contains("VerrouNonEnCompte"))
							{
								if (Convert.ToBoolean(PCustomerRow["VerrouNonEnCompte"]))
								{
									if (
										!Dialogs.AnswerYesNo(
											string.Format(

												_Divers.Iif_langue(Globals.Langue, "{0} a un verrouillage de la gestion des créances.\r\n\r\nCe client ne peut pas etre facturé tant que sa situation financière n'est pas régularisée.\r\n\r\nContinuer la facturation ?", "{0} has accounts receivable locking.\r\n\r\nThis customer cannot be billed until his financial situation is settled.\r\n\r\nContinue the billing ?", Resources2.StringTable.GetString(31563)),
												PCustomerRow["RaisonSoc"]) + "\r\n\r\n" +

											_Divers.Iif_langue(Globals.Langue, "Confirmation de la facturation sur ce client ?", "Confirmation of billing on this customer ?", Resources2.StringTable.GetString(31342))))

										{
											lastError = "";
											PCustomer = "";
										}
								}
							}

							// A non-empty alert text is shown with the code and company name;
							// Cancel rejects the customer.
							if (PCustomer != "" && PCustomerRow.Table.Columns.Contains("EnAlerte"))
							{
								if (PCustomerRow["EnAlerte"].ToString() != "")
								{
									if (!Dialogs.AnswerOkCancel(PCustomerRow["EnAlerte"].ToString(), Globals.StyleName, Globals.Langue.ToString(),
										PCustomerRow["Tiers"].ToString().TrimEnd() + "\r\n" + PCustomerRow["RaisonSoc"].ToString().TrimEnd()))
									{
										lastError = "";
										PCustomer = "";
									}
								}
							}
						}
						else if (typeVa == Billing.TypeVAEnum.Purchase)
						{
							// Purchases use their own lock and alert columns but follow the same
							// refuse-and-clear pattern as sales.
							if (PCustomerRow.Table.Columns.Contains("VerrouNonReception") &&
								PCustomerRow.Table.Columns.Contains("CommentaireVerrou"))
							{
								if (Convert.ToBoolean(PCustomerRow["VerrouNonReception"]))
								{
									if (
										!Dialogs.AnswerYesNo(
											string.Format(

												_Divers.Iif_langue(Globals.Langue, "{0} a un verrouillage de la gestion des dettes.\r\n\r\nCe fournisseur ne peut pas etre facturé tant que sa situation financière n'est pas régularisée\r\n\r\nContinuer la facturation ?", "{0} has a debt management lock.\r\n\r\nThis supplier cannot be billed until his financial situation is settled.\r\n\r\nContinue the billing ?", Resources2.StringTable.GetString(31874)),
												PCustomerRow["RaisonSoc"]) +
											(PCustomerRow["CommentaireVerrou"].ToString() != ""
												? "\r\n\r\n" + PCustomerRow["CommentaireVerrou"].ToString()
												: "") + "\r\n\r\n" +

											_Divers.Iif_langue(Globals.Langue, "Confirmation de la facturation sur ce client ?", "Confirmation of billing on this customer ?", Resources2.StringTable.GetString(31342))))

										{
											lastError = "";
											PCustomer = "";
										}
								}
							}

							if (PCustomer != "" && PCustomerRow.Table.Columns.Contains("EnAlerteAF"))
							{
								if (PCustomerRow["EnAlerteAF"].ToString() != "")
								{
									if (!Dialogs.AnswerOkCancel(PCustomerRow["EnAlerteAF"].ToString(), Globals.StyleName, Globals.Langue.ToString(),
										PCustomerRow["Tiers"].ToString().TrimEnd() + "\r\n" + PCustomerRow["RaisonSoc"].ToString().TrimEnd()))
									{
										lastError = "";
										PCustomer = "";
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// With a source row, the code is taken untrimmed from that row and no before-event
				// or checks run.
				PCustomer = PSourceRow[typeVa == Billing.TypeVAEnum.Sale ? "AT_CodeCli" : "AT_CodeFou"].ToString();
			}

			if (PCustomer != "")
			{
				// Header values are written only when the row was supplied or fetched here, never
				// when the code came from a source row.
				if (PSourceRow == null)
				{
					// This renames the table of the row that was passed in or fetched. A copy
					// under the module name then replaces any earlier module table in WorkingData.
					PCustomerRow.Table.TableName = signature.Module.ToString();

					if (WorkingData.Tables.Contains(signature.Module.ToString()))
						WorkingData.Tables.Remove(signature.Module.ToString());
					WorkingData.Tables.Add(PCustomerRow.Table.Copy());

					// pour les pieds de document
					Api.SmartReplace(PIEDS, typeVa == Billing.TypeVAEnum.Sale ? "87" : "88", PCustomerRow[typeVa == Billing.TypeVAEnum.Sale ? "AT_CodeCli" : "AT_CodeFou"]);

					// The field is read before and after the copy so that a change can be
					// reported. For example, going from 0 to 2 raises
					// RaiseRegimeChangedByCustomerSupplier(0, 2).
					var VAvALettrageJ =  Convert.ToInt32(PIEDS[Resources2.StringTable.GetString(26779)]);
					PIEDS[Resources2.StringTable.GetString(26779)] = PCustomerRow[signature.Letter1 + "_NbrePostDat"];
					var VAavALettrageJ = Convert.ToInt32(PIEDS[Resources2.StringTable.GetString(26779)]);
					if (VAvALettrageJ != VAavALettrageJ)
					{
						RaiseRegimeChangedByCustomerSupplier(VAvALettrageJ, VAavALettrageJ);
					}

					if (typeVa == Billing.TypeVAEnum.Sale)
					{
						// The customer's tariff number is kept only if its TARIFS entry has no
						// restriction text, or that text contains the header value compared here.
						// For example, restriction "ABC" and value "D" reset it to 0.
						var vPrevNoBarif = Convert.ToInt32(PIEDS["BV_NENTCOD"]);
						var vNoBarif = Convert.ToInt32(PCustomerRow[Resources2.StringTable.GetString(151727)]);

						var vRowTarif = TARIFS.Select(Resources2.StringTable.GetString(151742) + vNoBarif);
						if (vRowTarif.Length > 0)
						{
							if (vRowTarif[0][Resources2.StringTable.GetString(24301)].ToString() != "")
							{
								if (!vRowTarif[0][Resources2.StringTable.GetString(24301)].ToString().Contains(PIEDS[Resources2.StringTable.GetString(1892)].ToString()))
								{
									vNoBarif = 0;
								}
							}
						}

						// The tariff event fires only when the final number, after any reset to 0,
						// differs from the previous one.
						PIEDS["BV_NENTCOD"] = vNoBarif;
						if (vPrevNoBarif != vNoBarif)
						{
							RaiseTarifChangedByCustomerSupplier(vPrevNoBarif, vNoBarif);
						}

						// A non-empty value on the current user takes priority; otherwise the
						// customer's BV_REPRESENT is used.
						PIEDS[Resources2.StringTable.GetString(151768)] = Globals.CurrentUser[Resources2.StringTable.GetString(151768)].ToString() != "" ? Globals.CurrentUser[Resources2.StringTable.GetString(151768)] : PCustomerRow["BV_REPRESENT"];
					}

					// These three fields are always copied, from columns named with
					// signature.Letter1, the prefix used throughout for customer or supplier
					// columns.
					PIEDS[Resources2.StringTable.GetString(151798)] = PCustomerRow[signature.Letter1 + "_REGIVA"];
					PIEDS[Resources2.StringTable.GetString(122015)] = PCustomerRow[signature.Letter1 + "_REGIMECOD"];
					PIEDS[Resources2.StringTable.GetString(121994)] = PCustomerRow[signature.Letter1 + "_ASTVA"];

					// The date is recomputed from the document date only when this SEQUENC setting
					// equals 1.
					if (Convert.ToInt32(SEQUENC[Resources2.StringTable.GetString(9782)]) == 1)
					{
						PIEDS[Resources2.StringTable.GetString(60604)] = Api.AddDate(Convert.ToDateTime(PIEDS[Resources2.StringTable.GetString(33195)]), PCustomerRow[signature.Letter1 + Resources2.StringTable.GetString(151856)].ToString());
					}

					// Optional fields are copied only when the header and the customer row both
					// have the column, so either schema may lack them.
					if (PIEDS.Table.Columns.Contains("NJOURECH"))
					{
						if (PCustomerRow.Table.Columns.Contains(signature.Letter1 + "_EDITECH"))
						{
							PIEDS["NJOURECH"] = PCustomerRow[signature.Letter1 + "_EDITECH"];
						}
					}

					if (PIEDS.Table.Columns.Contains("BR_CONDPAIEMENT"))
					{
						if (PCustomerRow.Table.Columns.Contains(signature.Letter1 + "_CONDPAIEMENT"))
						{
							PIEDS["BR_CONDPAIEMENT"] = PCustomerRow[signature.Letter1 + "_CONDPAIEMENT"];
						}
					}

					if (PIEDS.Table.Columns.Contains("BA_CONDLIVRAISON"))
					{
						if (PCustomerRow.Table.Columns.Contains(signature.Letter1 + "_CONDILIV"))
						{
							PIEDS["BA_CONDLIVRAISON"] = PCustomerRow[signature.Letter1 + "_CONDILIV"];
						}
					}

					// The customer's PRIMOGEN is used only when the sequence does not set its own.
					if (SEQUENC["PRIMOGEN"].ToString() == "")
					{
						PIEDS["PRIMOGEN"] = PCustomerRow[signature.Letter1 + "_PRIMOGEN"];
					}

					// The rate fields depend on this option, and the decimals field also needs
					// VersionNumber of at least 850.
					if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(32914)))
					{
						if (PIEDS.Table.Columns.Contains("BC_TAUXENT"))
						{
							if (PCustomerRow.Table.Columns.Contains(signature.Letter1 + "_TAUXENT"))
							{
								PIEDS["BC_TAUXENT"] = PCustomerRow[signature.Letter1 + "_TAUXENT"];
							}
						}

						if (PIEDS.Table.Columns.Contains("BC_TAUXSOR"))
						{
							if (PCustomerRow.Table.Columns.Contains(signature.Letter1 + "_TAUXSOR"))
							{
								PIEDS["BC_TAUXSOR"] = PCustomerRow[signature.Letter1 + "_TAUXSOR"];
							}
						}

						if (Globals.VersionNumber >= 850)
						{
							if (PIEDS.Table.Columns.Contains("BC_NBDECIMA"))
							{
								if (PCustomerRow.Table.Columns.Contains(signature.Letter1 + "_NBDECIMA"))
								{
									PIEDS["BC_NBDECIMA"] = PCustomerRow[signature.Letter1 + "_NBDECIMA"];
								}
							}
						}
					}

					// The destination column is checked, but the source column is read without a
					// check.
					if (PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(12464)))
					{
						PIEDS[Resources2.StringTable.GetString(12464)] = PCustomerRow[signature.Letter1 + Resources2.StringTable.GetString(152014)];
					}

					// This field is copied only for sales, and only when the option is enabled.
					if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(152029)) && typeVa == Billing.TypeVAEnum.Sale)
					{
						PIEDS[Resources2.StringTable.GetString(152044)] = PCustomerRow[Resources2.StringTable.GetString(152061)];
					}

					// Currency is applied only when PDisplayMessage is false. The old rate and
					// code are saved first to detect a change and to restore the rate below.
					if (!PDisplayMessage)
					{
						// A movable control bound to the currency source changes the flow below:
						// it skips the exchange lookup and the payments update, and is passed to
						// the form handler.
						Control vMovable = null;
						List<Control> vControls;
						if (billingForm != null)
						{
							vControls = billingForm.FindMovableControlsBySource(Resources2.StringTable.GetString(152082));
							if (vControls.Count > 0)
							{
								vMovable = vControls[0];
							}
						}

						var vOldCoursDevise = Convert.ToDouble(PIEDS[Resources2.StringTable.GetString(29513)]);
						var vOldCodeDevi = PIEDS[Resources2.StringTable.GetString(33167)].ToString();
						PIEDS[Resources2.StringTable.GetString(33167)] = PCustomerRow[signature.Letter1 + "_DEVISE"];
						// With ConverInv the stored rate is inverted: if xCours returns 2, the
						// header gets 0.5.
						if (!ConverInv)
						{
							PIEDS[Resources2.StringTable.GetString(29513)] = xFunctions.xCours(PCustomerRow[signature.Letter1 + "_DEVISE"].ToString(), Convert.ToDateTime(PIEDS[Resources2.StringTable.GetString(33195)]));
						}
						else
						{
							PIEDS[Resources2.StringTable.GetString(29513)] = 1 / xFunctions.xCours(PCustomerRow[signature.Letter1 + "_DEVISE"].ToString(), Convert.ToDateTime(PIEDS[Resources2.StringTable.GetString(33195)]));
						}

						var vNewCodeDevi = PIEDS[Resources2.StringTable.GetString(33167)].ToString();

						// The stored exchange data is looked up only when the currency changed and
						// no movable currency control exists.
						if (vOldCodeDevi != vNewCodeDevi && vMovable == null)
						{
							var vTempChange = xFunctions.xLookUpString("Devise", "changetaux", vNewCodeDevi, "@Devise='~'");
							// The looked-up text is read as three fixed 10-character fields: the
							// last date, a currency label and a decimals value. Any other length leaves
							// all three unchanged.
							if (vTempChange.Length == 30)
							{
								PIEDS["VaLastDate"] = Api.ValSafeInt(Api.Left(vTempChange, 10));

								currencyLabel = vTempChange.Substring(10, 10).TrimEnd();

								PIEDS["ValDec"] = Api.ValSafeInt(Api.Right(vTempChange, 10));
							}
						}

						// With a form attached, the rate just computed is replaced by the previous
						// one before HandleSelectedCurrencyChanged runs. That handler therefore
						// sees the rate from before the switch.
						if (vOldCodeDevi != vNewCodeDevi && billingForm != null)
						{
							PIEDS[Resources2.StringTable.GetString(29513)] = vOldCoursDevise;

							billingForm.HandleSelectedCurrencyChanged(vMovable, null);
							if (billingForm.Payments != null)
							{
								if (vMovable == null)
								{
									billingForm.Payments.SetCurrency(vNewCodeDevi);
								}
							}
						}

						// The currency event is raised only to subscribers and only when the code
						// really changed, with the old and new codes.
						if (vOldCodeDevi != vNewCodeDevi && currencyChangedByCustomerSupplier != null)
						{
							currencyChangedByCustomerSupplier(this, new CurrencyChangedByCustomerSupplierEventArgs(vOldCodeDevi, vNewCodeDevi));
						}
					}

					// The after-apply event fires only on the header-filling path, after currency
					// handling, so handlers see the finished header.
					OnAfterApplyCustomerSupplier(PCustomer);

					// Without a billing form, the delivery customer is filled from this code only
					// if that column exists and is still empty.
					if (billingForm == null)
					{
						if (PIEDS.Table.Columns.Contains("BALIVCLIENT") && PIEDS["BALIVCLIENT"].ToString() == "")
						{
							var vTemp = ApplyCliLiv(PCustomer);
						}
					}
				}

				// The price column is refreshed in both returning paths, with the same
				// PDisplayMessage flag.
				UpdatePriceColumn(PDisplayMessage);
				return true;
			}
			// No usable code remains, because it was empty, cancelled, unknown or refused. The
			// module table is dropped, yet the method still returns true.
			RemoveModuleTable();
			UpdatePriceColumn(PDisplayMessage);
			return true;
		}
	}
}

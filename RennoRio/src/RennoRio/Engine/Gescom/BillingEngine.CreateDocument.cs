/*
 * Loads an existing sale or purchase document into a new BillingEngine and decides how far it may
 * be edited. It first rejects document types, users and application kinds that are not allowed. It
 * then builds one multi-statement SQL batch whose text varies with sale or purchase, exchange mode
 * and option flags. The batch result is read by fixed table index: two trailing flag tables are
 * consumed, and the rest are trimmed, renamed or dropped to form WorkingData. From the header,
 * sequence and user values it derives isvalid and AutoNumbering, checks the cash drawer, takes a
 * database lock, adjusts currency data and calls GenerateDocument. Each early exit returns the
 * engine carrying a stop message or lastError.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio;
using RennoRio.Interfaces;
using RennoRio.Sig;
using MercatorController;

namespace RennoRio.Engine.Gescom
{
	public partial class BillingEngine : IEngineGescom, RennoRio.Interfaces.IEngine, IDisposable, MercatorController.IBillingEngine
	{
		/// <summary>
		/// pTable, pNum and pSequenc identify the document only as SQL parameters. pType must pass
		/// the range checks below. pForceSavePrt forces the document to open non-editable, and
		/// pExchange switches the batch to its exchange variants.
		/// </summary>
		internal static BillingEngine CreateDocument(Billing.TypeVAEnum pTypeVA, Int32 pType, String pTable, String pNum, Int64 pSequenc, bool pForceSavePrt, ContextEnum pContext, bool pExchange)
		{
			BillingEngine retour = new BillingEngine(pTypeVA, false, pContext);
			// The query building below reads the insert statements and field lists of billing, so
			// the method stops here if any of them is missing.
			if (retour.billing == null || retour.billing.InsertPiedsSql == null || retour.billing.InsertLignesSql == null)
			{
				retour.SetStopMessage(Resources2.StringTable.GetString(171305));
				return retour;
			}

			// Type 7 is accepted only when all three conditions hold. Because the last one
			// excludes one site name, that site can never open type 7.
			bool niv7Allowed = Globals.VersionNumber >= 850 && !Globals.OptionsValue.Contains(Resources2.StringTable.GetString(23985)) && Globals.NomSiteValue != Resources2.StringTable.GetString(23992);
			// Example: with the option absent, NivMAX is 5, so pType 6 fails the check below,
			// while pType 7 passes only if niv7Allowed is true. pType 0 or a negative value always
			// fails.
			int NivMAX = Globals.OptionsValue.Contains(Resources2.StringTable.GetString(23975)) ? 6 : 5;
			if (pType < 1 || (pType > NivMAX && !(pType == 7 && niv7Allowed)))
			{
				retour.SetStopMessage(Resources2.StringTable.GetString(33551));
				return retour;
			}
			// && binds tighter than ||, so this reads (sale without the sale right) or (purchase
			// without the purchase right).
			if (pTypeVA == Billing.TypeVAEnum.Sale && !Convert.ToBoolean(Globals.CurrentUser[Resources2.StringTable.GetString(171412)]) || pTypeVA == Billing.TypeVAEnum.Purchase && !Convert.ToBoolean(Globals.CurrentUser[Resources2.StringTable.GetString(171429)]))
			{
				retour.SetStopMessage(Resources2.StringTable.GetString(33584));
				return retour;
			}
			// Purchase documents are refused for every application kind except MFACT and MFD.
			if (pTypeVA == Billing.TypeVAEnum.Purchase && Globals.ApplicationKind != MercatorAppl.MFACT && Globals.ApplicationKind != MercatorAppl.MFD)
			{
				retour.SetStopMessage(Resources2.StringTable.GetString(171446));
				return retour;
			}
			// Taken together, these two blocks limit the named site to types 1, 4 and 5, plus type
			// 6 when the option is present. For example, pType 6 without the option is stopped by
			// the first block, and pType 2 is stopped by one block or the other.
			if (Globals.NomSiteValue == Resources2.StringTable.GetString(23992))
			{
				if (!Globals.OptionsValue.Contains(Resources2.StringTable.GetString(171545)) && pType != 1 && pType != 4 && pType != 5)
				{
					retour.SetStopMessage(Resources2.StringTable.GetString(33551));
					return retour;
				}
			}
			if (Globals.NomSiteValue == Resources2.StringTable.GetString(23992))
			{
				if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(171545)) && pType != 1 && pType != 4 && pType != 5 && pType != 6)
				{
					retour.SetStopMessage(Resources2.StringTable.GetString(33551));
					return retour;
				}
			}
			// An exchange document is always loaded as read-only (forced save) and marked as
			// original.
			if (pExchange == true)
			{
				pForceSavePrt = true;
			}
			// isOriginal is assigned in both modes, so a non-exchange load explicitly sets it to
			// false.
			retour.isOriginal = pExchange;

			// Statement order in this batch matters: later code reads the results by table index 0
			// to 12. Whichever alternative runs at each step keeps its place in that sequence.
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(Resources2.StringTable.GetString(171552));
			if (!pExchange)
			{
				// The sale branch adds an extra statement only when the insert text contains the
				// fragment. The exchange branch makes the same test against InsertPiedsOriSql
				// instead of InsertPiedsSql.
				if (pTypeVA == Billing.TypeVAEnum.Sale && retour.billing.InsertPiedsSql.Contains(Resources2.StringTable.GetString(121846)))
				{
					sb.AppendLine(Resources2.StringTable.GetString(171605));
					sb.AppendFormat(Resources2.StringTable.GetString(171662), pTypeVA, ((pTypeVA == Billing.TypeVAEnum.Sale) ? Resources2.StringTable.GetString(171931) : Resources2.StringTable.GetString(171924)));
				}
				else
				{
					sb.AppendFormat(Resources2.StringTable.GetString(171938), pTypeVA, ((pTypeVA == Billing.TypeVAEnum.Sale) ? Resources2.StringTable.GetString(171931) : Resources2.StringTable.GetString(171924)));
				}
			}
			else
			{
				if (pTypeVA == Billing.TypeVAEnum.Sale && retour.billing.InsertPiedsOriSql.Contains(Resources2.StringTable.GetString(121846)))
				{
					sb.AppendLine(Resources2.StringTable.GetString(171605));
					sb.AppendFormat(Resources2.StringTable.GetString(172154), pTypeVA, ((pTypeVA == Billing.TypeVAEnum.Sale) ? Resources2.StringTable.GetString(171931) : Resources2.StringTable.GetString(171924)));
				}
				else
				{
					sb.AppendFormat(Resources2.StringTable.GetString(172424), pTypeVA, ((pTypeVA == Billing.TypeVAEnum.Sale) ? Resources2.StringTable.GetString(171931) : Resources2.StringTable.GetString(171924)));
				}
			}

			sb.AppendLine(Resources2.StringTable.GetString(172648));
			sb.AppendLine(Resources2.StringTable.GetString(172697));
			// The exchange variant adds a suffix and selects the header columns from the
			// original-document field list. The line query below switches its template in the same
			// way.
			sb.AppendFormat(Resources2.StringTable.GetString(172953), pTypeVA, (pExchange ? Resources2.StringTable.GetString(173271) : ""), (pExchange ? retour.billing.FieldsListPiedsOriForSelectRtrim : retour.billing.FieldsListPiedsForSelectRtrim));
			if (!pExchange)
			{
				sb.AppendFormat(Resources2.StringTable.GetString(173280), pTypeVA, retour.billing.FieldsListLignesForSelectRtrim);
			}
			else
			{
				sb.AppendFormat(Resources2.StringTable.GetString(173546), pTypeVA, retour.billing.FieldsListLignesForSelectRtrim);
			}

			// Both variants wrap the HelperInstance value in the same prefix and differ only in
			// the closing fragment chosen by the option.
			if (!Globals.OptionsValue.Contains(Resources2.StringTable.GetString(3193)))
			{
				sb.AppendLine(string.Concat(Resources2.StringTable.GetString(34756), Globals.HelperInstance[Resources2.StringTable.GetString(26678)], Resources2.StringTable.GetString(174230)));
			}
			else
			{
				sb.AppendLine(string.Concat(Resources2.StringTable.GetString(34756), Globals.HelperInstance[Resources2.StringTable.GetString(26678)], Resources2.StringTable.GetString(175366)));
			}

			if (pTypeVA == Billing.TypeVAEnum.Sale)
			{
				// Sales select the customer signature fields and purchases the supplier ones,
				// using the lists without byte columns.
				sb.AppendLine(string.Concat(Resources2.StringTable.GetString(34756), RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI).FieldsListForSelectRtrimNoBytes, Resources2.StringTable.GetString(176696)));
			}
			else
			{
				sb.AppendLine(string.Concat(Resources2.StringTable.GetString(34756), RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU).FieldsListForSelectRtrimNoBytes, Resources2.StringTable.GetString(176775)));
			}

			// The extra fragment is appended only when the option is present and the code is not
			// hosted in VFP.
			sb.AppendFormat(Resources2.StringTable.GetString(176854), Globals.Langue, ((Globals.OptionsValue.Contains(Resources2.StringTable.GetString(177122)) && !Globals.HostedInVfpFlag) ? Resources2.StringTable.GetString(177135) : ""));

			// The accounting query depends on the engine instance for the document side, so a sale
			// checks the sale instance's line fields and a purchase checks the purchase
			// instance's. Otherwise a fixed line takes this position.
			if (pTypeVA == Billing.TypeVAEnum.Sale && Globals.MercatorComptaAvailable && Globals.EngineBillingVInstance.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(142654)))
			{
				sb.AppendFormat(Resources2.StringTable.GetString(177150), Globals.Langue);
			}
			else if (pTypeVA == Billing.TypeVAEnum.Purchase && Globals.MercatorComptaAvailable && Globals.EngineBillingAInstance.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(142654)))
			{
				sb.AppendFormat(Resources2.StringTable.GetString(177408), Globals.Langue);
			}
			else
			{
				sb.AppendLine(Resources2.StringTable.GetString(177666));
			}

			// This uses the same test as the first header statement, so the extra customer query
			// appears exactly when that earlier sale-only statement was added.
			if (pTypeVA == Billing.TypeVAEnum.Sale && retour.billing.InsertPiedsSql.Contains(Resources2.StringTable.GetString(121846)))
			{
				sb.AppendLine(string.Concat(Resources2.StringTable.GetString(34756), RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI).FieldsListForSelectRtrimNoBytes, Resources2.StringTable.GetString(177733)));
			}
			else
			{
				sb.AppendLine(Resources2.StringTable.GetString(177816));
			}

			if (retour.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(138604)))
			{
				sb.AppendLine(Resources2.StringTable.GetString(177895));
			}
			else
			{
				sb.AppendLine(Resources2.StringTable.GetString(178012));
			}

			if (pTypeVA == Billing.TypeVAEnum.Sale)
			{
				sb.AppendLine(Resources2.StringTable.GetString(178107));
			}
			else
			{
				sb.AppendLine(Resources2.StringTable.GetString(178237));
			}

			if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(3193)))
			{
				sb.AppendLine(Resources2.StringTable.GetString(178320));
			}
			else
			{
				sb.AppendLine(Resources2.StringTable.GetString(178381));
			}

			// These helpers append further statements to the same builder. They run before the
			// replacements below, so their text is also subject to those replacements.
			retour.AppendComptaSummary(sb, pNum);
			retour.AppendCashAccessStatus(sb);
			retour.AppendVatRegimeInfo(sb, pTypeVA);

			// Each block below rewrites a common fragment and a type-specific fragment wherever
			// they occur. Replace changes every occurrence, so the earliest matching block takes
			// effect and later blocks find nothing left to rewrite, unless a replacement
			// reintroduces the fragment.
			if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(58306)) && retour.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(58315)))
			{
				sb.Replace(Resources2.StringTable.GetString(178444), Resources2.StringTable.GetString(178487));
				sb.Replace(string.Format(Resources2.StringTable.GetString(178612), pTypeVA), string.Format(Resources2.StringTable.GetString(178661), pTypeVA));
			}
			if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(58649)) && retour.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(58658)))
			{
				sb.Replace(Resources2.StringTable.GetString(178444), Resources2.StringTable.GetString(178831));
				sb.Replace(string.Format(Resources2.StringTable.GetString(178612), pTypeVA), string.Format(Resources2.StringTable.GetString(178956), pTypeVA));
			}
			if (pTypeVA == Billing.TypeVAEnum.Sale && Globals.OptionsValue.Contains(Resources2.StringTable.GetString(179126)) && retour.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(179137)))
			{
				sb.Replace(Resources2.StringTable.GetString(178444), Resources2.StringTable.GetString(179158));
				sb.Replace(string.Format(Resources2.StringTable.GetString(178612), pTypeVA), string.Format(Resources2.StringTable.GetString(179290), pTypeVA));
			}
			if (pTypeVA == Billing.TypeVAEnum.Sale && retour.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(131735)))
			{
				sb.Replace(Resources2.StringTable.GetString(178444), Resources2.StringTable.GetString(179470));
				sb.Replace(string.Format(Resources2.StringTable.GetString(178612), pTypeVA), string.Format(Resources2.StringTable.GetString(179600), pTypeVA));
			}
			// Without accounting, only the common fragment is rewritten, and only when an external
			// table is loaded. The type-specific fragment then stays unchanged.
			if (retour.billing.FieldListLignes.ContainsKey(string.Concat(Resources2.StringTable.GetString(27813), pTypeVA.ToString())))
			{
				if (Globals.MercatorComptaAvailable)
				{
					sb.Replace(Resources2.StringTable.GetString(178444), string.Concat(Resources2.StringTable.GetString(179768), pTypeVA.ToString()));
					sb.Replace(string.Format(Resources2.StringTable.GetString(178612), pTypeVA), string.Format(Resources2.StringTable.GetString(179895), pTypeVA));
				}
				else if (Globals.ExternalGenTable != null)
				{
					sb.Replace(Resources2.StringTable.GetString(178444), string.Concat(Resources2.StringTable.GetString(180061), pTypeVA.ToString()));
				}
			}
			// This section is appended after the replacements, so its text is never rewritten by
			// them.
			retour.AppendTypeVaSection(sb);

			// Five parameters are bound: the document type, table, number and sequence, and 1 for
			// a sale or 2 for a purchase.
			DataSet myDs = Api.Zselect(Globals.RepData, sb.ToString(), new MercatorSqlParam(Resources2.StringTable.GetString(1439), pType, SqlDbType.Int), new MercatorSqlParam(Resources2.StringTable.GetString(30963), pTable, SqlDbType.Char),
																							 new MercatorSqlParam(Resources2.StringTable.GetString(58946), pNum, SqlDbType.Char),
																							 new MercatorSqlParam(Resources2.StringTable.GetString(58963), pSequenc),
																							 new MercatorSqlParam(Resources2.StringTable.GetString(115690), pTypeVA == Billing.TypeVAEnum.Sale ? 1 : 2, SqlDbType.Int));
			// A null DataSet means the batch failed. The API's last error is copied so the caller
			// can report it.
			if (myDs == null)
			{
				retour.lastError = MercatorApi.Api.GetLastError();
				return retour;
			}
			// An empty first table means the requested document was not found.
			if (myDs.Tables[0].Rows.Count == 0)
			{
				retour.SetStopMessage(MercatorApi.Api.Iif_langue(Globals.Langue, 10));
				return retour;
			}

			// Table 12 is read and removed before table 11. Removing the last index first keeps
			// index 11 pointing at the same table.
			retour.IsInitialized = Convert.ToBoolean(myDs.Tables[12].Rows[0][Resources2.StringTable.GetString(180138)]);
			myDs.Tables.RemoveAt(12);
			retour.cashAccessControl = Convert.ToBoolean(myDs.Tables[11].Rows[0][0]);
			myDs.Tables.RemoveAt(11);

			// Trailing spaces are trimmed before the tables are named and looked up by column and
			// name below.
			MercatorApi.Api.TrimEndDataSet(myDs);
			myDs.Tables[0].TableName = string.Concat(Resources2.StringTable.GetString(122198), pTypeVA.ToString());
			myDs.Tables[1].TableName = string.Concat(Resources2.StringTable.GetString(122413), pTypeVA.ToString());
			myDs.Tables[2].TableName = Resources2.StringTable.GetString(26678);
			myDs.Tables[3].TableName = (pTypeVA == Billing.TypeVAEnum.Sale) ? Resources2.StringTable.GetString(26582) : Resources2.StringTable.GetString(26589);
			myDs.Tables[4].TableName = Resources2.StringTable.GetString(142669);
			// Tables 10 down to 5 are handled from the highest index to the lowest, so removing
			// one never shifts an index still to be examined. A table carrying the marker column
			// is dropped, and otherwise it gets its name. Example: if 8 and 6 are dropped, the
			// survivors are still reachable by name.
			if (myDs.Tables[10].Columns.Contains(Resources2.StringTable.GetString(180171)))
			{
				myDs.Tables.RemoveAt(10);
			}
			else
			{
				myDs.Tables[10].TableName = Resources2.StringTable.GetString(142872);
			}
			if (myDs.Tables[9].Columns.Contains(Resources2.StringTable.GetString(180192)))
			{
				myDs.Tables.RemoveAt(9);
			}
			else
			{
				myDs.Tables[9].TableName = Resources2.StringTable.GetString(150100);
			}
			if (myDs.Tables[8].Columns.Contains(Resources2.StringTable.GetString(180211)))
			{
				myDs.Tables.RemoveAt(8);
			}
			else
			{
				myDs.Tables[8].TableName = Resources2.StringTable.GetString(142697);
			}
			if (myDs.Tables[7].Columns.Contains(Resources2.StringTable.GetString(180240)))
			{
				myDs.Tables.RemoveAt(7);
			}
			else
			{
				myDs.Tables[7].TableName = Resources2.StringTable.GetString(142680);
			}
			// Table 6 is also dropped when it has no rows, so a table under that name always has a
			// first row.
			if (myDs.Tables[6].Columns.Contains(Resources2.StringTable.GetString(180275)) || myDs.Tables[6].Rows.Count == 0)
			{
				myDs.Tables.RemoveAt(6);
			}
			else
			{
				myDs.Tables[6].TableName = Resources2.StringTable.GetString(142622);
			}
			if (myDs.Tables[5].Columns.Contains(Resources2.StringTable.GetString(180302)))
			{
				myDs.Tables.RemoveAt(5);
			}
			else
			{
				myDs.Tables[5].TableName = Resources2.StringTable.GetString(142654);
			}
			retour.WorkingData = myDs;
			// The user name is copied out first, and then its column is removed from the header
			// table.
			retour.userName = retour.PIEDS[Resources2.StringTable.GetString(60267)].ToString();
			retour.PIEDS.Table.Columns.Remove(Resources2.StringTable.GetString(60267));
			InitializeRows(retour, myDs.Tables[0], myDs.Tables[1]);
			// This lookup is by the name given to table 2 above. Its stop message includes the
			// requested number.
			if (myDs.Tables[Resources2.StringTable.GetString(26678)].Rows.Count == 0)
			{
				retour.SetStopMessage(string.Concat(Resources2.StringTable.GetString(58976), pNum, Resources2.StringTable.GetString(17223)));
				return retour;
			}
			if (myDs.Tables[string.Concat(Resources2.StringTable.GetString(122198), pTypeVA.ToString())].Rows.Count == 0)
			{
				retour.SetStopMessage(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(180323), Resources2.StringTable.GetString(180364), Resources2.StringTable.GetString(180413)));
				return retour;
			}
			// The same column is read from the current user and from SEQUENC. A user value below
			// the sequence value refuses the document.
			if (Convert.ToInt32(Globals.CurrentUser[Resources2.StringTable.GetString(60823)]) < Convert.ToInt32(retour.SEQUENC[Resources2.StringTable.GetString(60823)]))
			{
				retour.SetStopMessage(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(180456), Resources2.StringTable.GetString(180543), Resources2.StringTable.GetString(180650)));
				return retour;
			}

			// Without accounting, each line's code is looked up in ExternalGenTable through a
			// Select filter, after UnquoteSql is applied. Lines with an empty code are skipped.
			// The first match supplies the value, and a fixed text is written when there is no
			// match.
			if (!Globals.MercatorComptaAvailable && Globals.ExternalGenTable != null)
			{
				if (retour.billing.FieldListLignes.ContainsKey(string.Concat(Resources2.StringTable.GetString(27813), pTypeVA.ToString())))
				{
					foreach (DataRow dr in myDs.Tables[1].Rows)
					{
						if (dr[string.Concat(Resources2.StringTable.GetString(27826), pTypeVA.ToString())].ToString() != "")
						{
							DataRow[] found = Globals.ExternalGenTable.Select(string.Format(Resources2.StringTable.GetString(180749), MercatorApi.Api.UnquoteSql(dr[string.Concat(Resources2.StringTable.GetString(27826), pTypeVA.ToString())].ToString())));
							if (found.Length > 0)
							{
								dr[string.Concat(Resources2.StringTable.GetString(180770), pTypeVA.ToString())] = found[0][Resources2.StringTable.GetString(23616)].ToString();
							}
							else
							{
								dr[string.Concat(Resources2.StringTable.GetString(180770), pTypeVA.ToString())] = Resources2.StringTable.GetString(180791);
							}
						}
					}
				}
			}

			retour.signature = (pTypeVA == Billing.TypeVAEnum.Sale) ? RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI) : RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
			// Table 3 is the customer or supplier table named above, and its first row is applied.
			retour.ApplyCustomerSupplier3(null, null, myDs.Tables[3].Rows[0], true);
			// The name checked here is the one given to table 6, which is dropped when empty, so
			// Rows[0] exists whenever this branch runs.
			if (retour.dataSet.Tables.Contains(Resources2.StringTable.GetString(142622)))
			{
				retour.ApplyDeliveryAddress(null, retour.dataSet.Tables[Resources2.StringTable.GetString(142622)].Rows[0]);
			}

			// isvalid means editable. It starts false when saving is forced, and otherwise the
			// sale or purchase right and a second sequence level can clear it.
			bool isvalid = !pForceSavePrt;
			if (isvalid)
			{
				if (!Convert.ToBoolean(Globals.CurrentUser[string.Concat((pTypeVA == Billing.TypeVAEnum.Sale) ? Resources2.StringTable.GetString(180811) : Resources2.StringTable.GetString(180804), Resources2.StringTable.GetString(60814))]) || Convert.ToInt32(Globals.CurrentUser[Resources2.StringTable.GetString(60823)]) < Convert.ToInt32(retour.SEQUENC[Resources2.StringTable.GetString(60836)]))
				{
					isvalid = false;
				}
			}
			// In the ExchangeEmit context the stored signature is compared even for a non-editable
			// document. A mismatch warns the user, makes the document non-editable and disables
			// rounding.
			if (isvalid || pContext == ContextEnum.ExchangeEmit)
			{
				if (retour.PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(122179)))
				{
					if (retour.PIEDS[Resources2.StringTable.GetString(122179)].ToString() != Globals.MainInstance.GetPiedsSignature(retour.PIEDS, pTypeVA))
					{
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(180818), Resources2.StringTable.GetString(180976), Resources2.StringTable.GetString(181142)));
						isvalid = false;
						retour.AllowRounding = false;
					}
				}
			}

			// There are three editability rules, depending on aideFacMaj and the header columns.
			// HtExchUpdate records the cases whose editability ignores the first column's upper
			// limit, and it later restricts numbering.
			bool HtExchUpdate = false;
			bool aideFacMaj = Globals.ApplicationKind == MercatorAppl.MCD || Globals.ApplicationKind == MercatorAppl.MFD || Globals.OptionsValue.Contains(Resources2.StringTable.GetString(181304));
			if (isvalid)
			{
				if (!aideFacMaj && retour.PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(135828)))
				{
					// Example: pType 1 with the column at 3 and the flag false stays editable. The
					// same document with the column at 5 becomes non-editable.
					if (pType == 1 || pType == 5)
					{
						isvalid = Convert.ToInt32(retour.PIEDS[Resources2.StringTable.GetString(135828)]) <= 4 && !Convert.ToBoolean(retour.PIEDS[Resources2.StringTable.GetString(137131)]);
					}
					else
					{
						isvalid = !Convert.ToBoolean(retour.PIEDS[Resources2.StringTable.GetString(137131)]);
						HtExchUpdate = true;
					}
				}
				else if (aideFacMaj)
				{
					// All five conditions must hold: the parameter value, pType 2 to 4, the
					// SEQUENC value not -1, and two non-zero header values. Only then is just the
					// flag checked. Otherwise the stricter rule in the else branch applies.
					if (Globals.ParamsMap.ContainsKey(Resources2.StringTable.GetString(181313))
						&& Globals.ParamsMap[Resources2.StringTable.GetString(181313)] == Resources2.StringTable.GetString(1878) && pType > 1 && pType <= 4
						&& Convert.ToInt32(retour.SEQUENC[Resources2.StringTable.GetString(181332)]) != -1
						&& Convert.ToInt32(retour.PIEDS[Resources2.StringTable.GetString(137244)]) != 0
						&& Convert.ToInt64(retour.PIEDS[Resources2.StringTable.GetString(26560)]) != 0)
					{
						isvalid = !Convert.ToBoolean(retour.PIEDS[Resources2.StringTable.GetString(137131)]);
						HtExchUpdate = true;
					}
					else
					{
						isvalid = Convert.ToInt32(retour.PIEDS[Resources2.StringTable.GetString(135800)]) == 0 && !Convert.ToBoolean(retour.PIEDS[Resources2.StringTable.GetString(137131)]);
						if (isvalid && Globals.OptionsValue.Contains(Resources2.StringTable.GetString(181304)) && retour.PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(135828)))
						{
							isvalid = Convert.ToInt32(retour.PIEDS[Resources2.StringTable.GetString(135828)]) <= 4;
						}
					}
				}
				else if (retour.PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(135800)))
				{
					isvalid = Convert.ToInt32(retour.PIEDS[Resources2.StringTable.GetString(135800)]) == 0 && !Convert.ToBoolean(retour.PIEDS[Resources2.StringTable.GetString(137131)]);
				}
				else
				{
					isvalid = !Convert.ToBoolean(retour.PIEDS[Resources2.StringTable.GetString(137131)]);
				}
			}
			// AutoNumbering follows isvalid, except in HtExchUpdate cases. There it is off under
			// aideFacMaj, and otherwise on only when the column is 0. Example: pType 3 with the
			// column at 2 stays editable but is not auto-numbered.
			retour.AutoNumbering = isvalid;
			if (HtExchUpdate && isvalid)
			{
				if (aideFacMaj)
				{
					retour.AutoNumbering = false;
				}
				else
				{
					retour.AutoNumbering = Convert.ToInt32(retour.PIEDS[Resources2.StringTable.GetString(135828)]) == 0;
				}
			}
			if (retour.AutoNumbering && pTypeVA == Billing.TypeVAEnum.Sale)
			{
				// For sales, a true value in this optional header column always turns numbering
				// off.
				if (retour.PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(151525)))
				{
					if (Convert.ToBoolean(retour.PIEDS[Resources2.StringTable.GetString(151525)]))
					{
						retour.AutoNumbering = false;
					}
				}
			}

			// && binds tighter than ||. The drawer is checked for type 1, and for types 2 or 3
			// only when the SEQUENC value, rounded to 5 decimals, is -1. Example: pType 4 never
			// sets the flag.
			bool checkCashDrawer = pType == 1 || Math.Round(Convert.ToDouble(retour.SEQUENC[Resources2.StringTable.GetString(181332)]), 5) == -1d && (pType == 2 || pType == 3);
			// A drawer value of -1 is replaced by the current drawer before its state is queried
			// below.
			if (Convert.ToInt32(retour.PIEDS[Resources2.StringTable.GetString(142609)]) == -1)
			{
				retour.PIEDS[Resources2.StringTable.GetString(142609)] = Globals.CashDrawer;
			}
			// A locked drawer aborts and clears WorkingData. A closed drawer asks for confirmation
			// outside web mode, and Cancel aborts. Confirming, or running in web mode, leaves the
			// document non-editable.
			if (retour.cashAccessControl && checkCashDrawer && isvalid)
			{
				xFunctions.CashDrawerStateEnum drawerState = xFunctions.xCashDrawerState(Convert.ToInt32(retour.PIEDS[Resources2.StringTable.GetString(142609)]), Convert.ToDateTime(retour.PIEDS[Resources2.StringTable.GetString(33195)]));
				if (drawerState == xFunctions.CashDrawerStateEnum.Locked)
				{
					retour.lastError = Resources2.StringTable.GetString(181347);
					retour.WorkingData = null;
					return retour;
				}
				if (drawerState == xFunctions.CashDrawerStateEnum.Closed)
				{
					if (!MercatorApi.Api.IsWeb)
					{
						string message;
						// Drawer 0 uses a message without the drawer number. Other drawers include
						// the number before the date.
						if (Convert.ToInt32(retour.PIEDS[Resources2.StringTable.GetString(142609)]) == 0)
						{
							message = string.Format(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(146820), Resources2.StringTable.GetString(146897), Resources2.StringTable.GetString(146976)), Convert.ToDateTime(retour.PIEDS[Resources2.StringTable.GetString(33195)]).ToShortDateString());
						}
						else
						{
							message = string.Format(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(147065), Resources2.StringTable.GetString(147150), Resources2.StringTable.GetString(147243)), retour.PIEDS[Resources2.StringTable.GetString(142609)], Convert.ToDateTime(retour.PIEDS[Resources2.StringTable.GetString(33195)]).ToShortDateString());
						}
						if (!Dialogs.AnswerOkCancel(string.Concat(message, Resources2.StringTable.GetString(5503), _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(181418), Resources2.StringTable.GetString(181511), Resources2.StringTable.GetString(181596)))))
						{
							retour.lastError = message;
							retour.WorkingData = null;
							return retour;
						}
					}
					isvalid = false;
				}
			}
			// Documents not covered by the first check are tested only while still auto-numbered.
			// Here a closed drawer that is accepted removes numbering but leaves the document
			// editable.
			if (retour.cashAccessControl && !checkCashDrawer && isvalid && retour.AutoNumbering)
			{
				xFunctions.CashDrawerStateEnum drawerState = xFunctions.xCashDrawerState(Convert.ToInt32(retour.PIEDS[Resources2.StringTable.GetString(142609)]), Convert.ToDateTime(retour.PIEDS[Resources2.StringTable.GetString(33195)]));
				if (drawerState == xFunctions.CashDrawerStateEnum.Locked)
				{
					retour.lastError = Resources2.StringTable.GetString(181347);
					retour.WorkingData = null;
					return retour;
				}
				if (drawerState == xFunctions.CashDrawerStateEnum.Closed)
				{
					if (!MercatorApi.Api.IsWeb)
					{
						string message;
						if (Convert.ToInt32(retour.PIEDS[Resources2.StringTable.GetString(142609)]) == 0)
						{
							message = string.Format(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(146820), Resources2.StringTable.GetString(146897), Resources2.StringTable.GetString(146976)), Convert.ToDateTime(retour.PIEDS[Resources2.StringTable.GetString(33195)]).ToShortDateString());
						}
						else
						{
							message = string.Format(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(147065), Resources2.StringTable.GetString(147150), Resources2.StringTable.GetString(147243)), retour.PIEDS[Resources2.StringTable.GetString(142609)], Convert.ToDateTime(retour.PIEDS[Resources2.StringTable.GetString(33195)]).ToShortDateString());
						}
						if (!Dialogs.AnswerOkCancel(string.Concat(message, Resources2.StringTable.GetString(5503), _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(181681), Resources2.StringTable.GetString(181804), Resources2.StringTable.GetString(181921)))))
						{
							retour.lastError = message;
							retour.WorkingData = null;
							return retour;
						}
					}
					retour.AutoNumbering = false;
				}
			}

			// The lock is skipped for non-editable documents and for SubscriptionsMaintenance.
			// IsWeb is forced to true only around this call and restored afterwards.
			if (isvalid && retour.context != ContextEnum.SubscriptionsMaintenance)
			{
				string cmd = string.Format(Resources2.StringTable.GetString(182036), string.Concat(Globals.DatabaseNameValue, Resources2.StringTable.GetString(26478)), pTypeVA);
				using (SqlCommand sqlCmd = new SqlCommand(cmd))
				{
					sqlCmd.Parameters.AddWithValue(Resources2.StringTable.GetString(26489), retour.DocLockIdent).SqlDbType = SqlDbType.Char;
					sqlCmd.Parameters.AddWithValue(Resources2.StringTable.GetString(26502), Globals.SpIdValue);
					bool prevIsWeb = MercatorApi.Api.IsWeb;
					MercatorApi.Api.IsWeb = true;
					// When the lock fails, the document opens read-only. The one recognised error
					// still sets multiUserLocked.
					if (!MercatorApi.Api.SqlExec(Globals.RepDataValue, sqlCmd))
					{
						isvalid = false;
						if (MercatorApi.Api.GetLastError().Contains(Resources2.StringTable.GetString(61711)))
						{
							retour.multiUserLocked = true;
						}
					}
					MercatorApi.Api.IsWeb = prevIsWeb;
				}
				// IsNew2 is set whether or not the lock succeeded.
				retour.IsNew2 = true;
			}

			// When the parameter matches, the stored rate is inverted. A value that rounds to 0 at
			// 10 decimals becomes 1 to avoid a division by zero. Example: 0.5 becomes 2.
			if (Globals.ParamsMap[Resources2.StringTable.GetString(61744)] == Resources2.StringTable.GetString(61765))
			{
				retour.PIEDS[Resources2.StringTable.GetString(29513)] = Math.Round(Convert.ToDouble(retour.PIEDS[Resources2.StringTable.GetString(29513)]), 10) == 0d ? 1d : 1d / Convert.ToDouble(retour.PIEDS[Resources2.StringTable.GetString(29513)]);
			}
			// The currency matching the parameter value gets its label from the parameters. Any
			// other currency gets its label from xDev.
			retour.currencyLabel = retour.PIEDS[Resources2.StringTable.GetString(33167)].ToString() == Globals.ParamsMap[Resources2.StringTable.GetString(67324)] ? Globals.ParamsMap[Resources2.StringTable.GetString(182119)] : xFunctions.xDev(retour.PIEDS[Resources2.StringTable.GetString(33167)].ToString());
			// Except for type 5, each line copies one column into another before the document is
			// generated.
			if (retour.Type != 5)
			{
				foreach (DataRow dr in retour.LIGNES.Rows)
				{
					dr[Resources2.StringTable.GetString(140145)] = dr[Resources2.StringTable.GetString(539)];
				}
			}
			// The final isvalid decides whether the document is generated as editable.
			retour.GenerateDocument(isvalid);
			return retour;
		}
	}
}

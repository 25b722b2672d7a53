/*
 * Builds a new, empty transfer document and adds articles to its lines. Create runs a chain of
 * guards (engine metadata, site code range, user flags, shop site and context); each failure stops
 * the engine with a message and returns it rather than throwing. It then loads the document schema
 * in one query batch, names the returned tables by position, seeds a single header row and reloads
 * the lines. The InsertItem overloads fill in defaults and all reach TryInsertItem, either after
 * looking the identifier up in arbo_alter or directly from a stock row; the string path requires
 * the DOCUMENT_E and DEPOT tables that Create loads.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using MercatorApi;
using MercatorController;
using RennoRio.Sig;

namespace RennoRio.Engine.Gescom {
	public partial class TransferEngine : IEngineGescom {

		/// <summary>
		/// Every path returns the engine, even on failure, so callers learn of a problem only
		/// through the message or lastError it carries, never through a null result.
		/// </summary>
		internal static TransferEngine Create(int codeSite, TransferEngine.ContextEnum context) {
			TransferEngine TransferEngine = new TransferEngine(true, context);
			if (TransferEngine.ExtraData == null || TransferEngine.ExtraData.firstLabel == null || TransferEngine.ExtraData.secondLabel == null) {
				TransferEngine.StopWithMessage("erreur interne");
				return TransferEngine;
			}
			// Only site codes 0 to 4 pass; for example 5 or -1 stops here, before any query runs.
			if (codeSite<0 || codeSite>4) {
				TransferEngine.StopWithMessage("valeur incorrecte");
				return TransferEngine;
			}
			// The site-specific flag name is built from the code, so site 3 reads the any_trf3
			// column; any of the three flags being true stops the engine.
			if (Convert.ToBoolean(Globals.CurrentUser["any_trfFirigo"]) || Convert.ToBoolean( Globals.CurrentUser["any_trfDispo"]) || Convert.ToBoolean(Globals.CurrentUser["any_trf"+codeSite.ToString()])) {
				TransferEngine.StopWithMessage("Autorisation non valide");
				return TransferEngine;
			}
			if (Globals.ApplicationKind == MercatorAppl.MSHOP) {
				// Only under MSHOP does this site restriction apply, and there it blocks every
				// context except MshopSupplierDelivery.
				if (Globals.NomSiteValue == "MSHOP-MACON" && context != TransferEngine.ContextEnum.MshopSupplierDelivery) {
					TransferEngine.StopWithMessage("Sauf en mode Autre ..., il n'est pas possible de sélectionner des marchandises déjà livrées.");
					return TransferEngine;
				}
			}
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.AppendLine("select top 0 ");
			stringBuilder.AppendLine("  cast(0 as bit) as TYPE_SELECTION");
			if (!Globals.OptionsValue.Contains("<BARE>")) {
				stringBuilder.AppendLine("	,cast(coalesce(((THEORIQUE - RESERVATION ), '') " + Globals.HelperInstance["DEPOT"] + StringTable.StringPool.GetString(311828));
			} else {
				stringBuilder.AppendLine("	,cast(coalesce(((THEORIQUE - RESERVATION ), '') " + Globals.HelperInstance["DEPOT"] + StringTable.StringPool.GetString(312708));
			}
			stringBuilder.AppendLine("	,cast( " + (Globals.CurrentUser["CODE_CPT"].ToString() == "" ? "" : string.Format("'{0}'", MercatorApi.Api.UnquoteSql(Globals.CurrentUser["CODE_CPT"].ToString()))) + " as varchar(10)) CODE_CPT");
			if (Globals.OptionsValue.Contains("<BARE>")) {
				stringBuilder.AppendLine(StringTable.StringPool.GetString(178320));
			} else {
				stringBuilder.AppendLine(StringTable.StringPool.GetString(178381));
			}
			// When the batch fails, the API's error is copied and the engine is returned without
			// StopWithMessage, leaving DocumentData unset.
			DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, stringBuilder.ToString(), new MercatorApi.MercatorSqlParam( "Codesite", codeSite));
			if (dataSet == null) {
				TransferEngine.lastError = MercatorApi.Api.GetLastError();
				return TransferEngine;
			}
			MercatorApi.Api.TrimEndDataSet(dataSet);
			// Tables are named by position, so the batch must return header, detail, depot and the
			// pool-named table in this order, then an optional fifth set.
			dataSet.Tables[0].TableName = "DOCUMENT_E";
			dataSet.Tables[1].TableName = "DOCUMENT_D";
			dataSet.Tables[2].TableName = "DEPOT";
			dataSet.Tables[3].TableName = StringTable.StringPool.GetString(142680);
			// A fifth set carrying MT_VENTE_TIERS is dropped; otherwise it becomes COMPTE, so
			// COMPTE may not exist.
			if (dataSet.Tables[4].Columns.Contains("MT_VENTE_TIERS")) {
				dataSet.Tables.RemoveAt(4);
			} else {
				dataSet.Tables[4].TableName = "COMPTE";
			}
			TransferEngine.DocumentData = dataSet;
			if (dataSet.Tables["DEPOT"].Rows.Count == 0) {
				TransferEngine.StopWithMessage("Erreur fonction interne, code depot manquant : " + codeSite.ToString() + ", dépôt non trouvé dans arbo_mag");
				return TransferEngine;
			}
			// The user's right level must be at least both levels on the first depot row; falling
			// below either one stops the engine.
			if (Convert.ToInt32(Globals.CurrentUser[StringTable.StringPool.GetString(24437)]) < Convert.ToInt32(dataSet.Tables["DEPOT"].Rows[0][StringTable.StringPool.GetString(24437)]) || Convert.ToInt32(Globals.CurrentUser[StringTable.StringPool.GetString(24437)]) < Convert.ToInt32(dataSet.Tables["DEPOT"].Rows[0]["CODE_DRTSAISIE_RESA"])) {
				TransferEngine.StopWithMessage("Votre droit utilisateur ne permet pas l'accès à ce type de fonction");
				return TransferEngine;
			}
			string text = "";
			// The reference prompt is shown only outside web mode; otherwise text stays empty.
			if (!MercatorApi.Api.IsWeb) {
				if (Convert.ToBoolean(dataSet.Tables["DEPOT"].Rows[0]["WFI_VAL_REFERENCE"])) {
					// Input length is capped by the REFERENCE entry of ExtraData.FieldListPieds; a
					// null answer means the dialog was cancelled.
					text = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, "Entrez un code Reference :", StringTable.StringPool.GetString(69863), "Enter a Reference code :"), "", false, TransferEngine.ExtraData.FieldListPieds["REFERENCE"].Length, true);
					if (text == null) {
						TransferEngine.lastError = "Annulé_par_utilisateur";
						TransferEngine.DocumentData = null;
						return TransferEngine;
					}
					if (Convert.ToBoolean(dataSet.Tables["DEPOT"].Rows[0]["CTL_REFERENCE"])) {
						// A non-empty lookup result means a document already has this reference,
						// which is handled the same as a cancellation.
						if (MercatorController.xFunctions.xLookUpString("DOCUMENT_E", "REFERENCE", text, StringTable.StringPool.GetString(286789), StringTable.StringPool.GetString(286802)).TrimEnd() != "") {
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(69951), StringTable.StringPool.GetString(70014), StringTable.StringPool.GetString(70061)));
							TransferEngine.lastError = "Annulé_par_utilisateur";
							TransferEngine.DocumentData = null;
							return TransferEngine;
						}
					}
				}
			}
			dataSet.Tables["DOCUMENT_E"].Rows.Add(dataSet.Tables["DOCUMENT_E"].NewRow());
			DataRow dataRow = dataSet.Tables["DOCUMENT_E"].Rows[0];
			// The freshly added row is reset before any field is set, and is row 0 because the top
			// 0 select left the table empty.
			MercatorApi.Api.DataRowResetContent(dataRow);
			dataRow["CODE_SITE"] = codeSite;
			dataRow["QUALITE_DOCUMENT"] = "2";
			dataRow["IDENTIFIANT_DOCUMENT"] = MercatorApi.Api.Ident();
			dataRow[StringTable.StringPool.GetString(70291)] = Globals.UserIdValue;
			// flag is true when the default depot appears in DEPOT_LOCAL; its value goes through
			// UnquoteSql before entering the filter expression.
			bool flag = dataSet.Tables[StringTable.StringPool.GetString(142680)].Select(string.Format(" DEPOT_LOCAL = '{0}'", MercatorApi.Api.UnquoteSql(Globals.DepotDef))).Length > 0;
			// Supplier deliveries always leave the origin empty; other contexts use the default
			// depot for both ends, or empty when it is not listed.
			if (context != TransferEngine.ContextEnum.MshopSupplierDelivery) {
				dataRow["DEPOT_ORIGINE"] = (flag ? Globals.DepotDef : "");
				dataRow["DEPOT_DESTINATION"] = (flag ? Globals.DepotDef : "");
			} else {
				dataRow["DEPOT_ORIGINE"] = "";
				dataRow["DEPOT_DESTINATION"] = (flag ? Globals.DepotDef : "");
			}
			// The entered reference, or an empty string, is stored in the ADRESSE_IP column.
			dataRow["ADRESSE_IP"] = text;
			DateTime dateTime;
			// A fixed moment overrides the clock; for example 9:05 becomes "09:05" through
			// PadLeft.
			if (Globals.MomentFixedValue != DateTime.MinValue) {
				dateTime = Globals.MomentFixedValue.Date;
				dataRow["HEURE_CREA"] = Globals.MomentFixedValue.Hour.ToString().PadLeft(2, '0') + ":" + Globals.MomentFixedValue.Minute.ToString().PadLeft(2, '0');
			}
			else {
				dateTime = DateTime.Today;
				dataRow["HEURE_CREA"] = System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + ":" + System.DateTime.Now.Minute.ToString().PadLeft(2, '0');
			}
			dataRow["DATE_DOCUMENT"] = dateTime;
			TransferEngine.AddUniqueConstraint();
			// When the option is set and LIGNES_D has the pool-named column, a QTE2 string column
			// is added and filled with "" on existing rows.
			if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(58306))) {
				if (TransferEngine.LIGNES_D.Columns.Contains(StringTable.StringPool.GetString(58315))) {
					DataColumn dataColumn = TransferEngine.LIGNES_D.Columns.Add("QTE2", typeof(string));
					foreach (DataRow current in TransferEngine.LIGNES_D.Rows) {
						current["QTE2"] = "";
					}
				}
			}
			if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(58649))) {
				if (TransferEngine.LIGNES_D.Columns.Contains(StringTable.StringPool.GetString(58658))) {
					// Same pattern as QTE2: the column is added and blanked on existing rows only
					// under the option and the column check.
					DataColumn dataColumn2 = TransferEngine.LIGNES_D.Columns.Add("QTE_TOT_CONSIGNE", typeof(string));
					foreach (DataRow current2 in TransferEngine.LIGNES_D.Rows) {
						current2["QTE_TOT_CONSIGNE"] = "";
					}
				}
			}
			TransferEngine.documentOwner = Globals.CurrentUser["LOGIN"].ToString();
			TransferEngine.ReloadLines(true);
			return TransferEngine;
		}

		/// <summary>
		/// double.MinValue is passed as defaultQ whenever no quantity is given.
		/// </summary>
		public bool InsertItem(string idItem, DataRow dr_ligne) {
			return InsertItem(idItem, dr_ligne, double.MinValue);
		}

		/// <summary>
		/// rowIndexLigne indexes LIGNES_D.Rows; an index outside the collection throws instead of
		/// returning false.
		/// </summary>
		public bool InsertItem(string idItem, int rowIndexLigne) {
			return InsertItem(idItem, LIGNES_D.Rows[rowIndexLigne], double.MinValue);
		}

		public bool InsertItem(string idItem, DataRow dr_ligne, double defaultQ) {
			// ignoreDispoOk defaults to false for all overloads that omit it.
			return InsertItem(idItem, dr_ligne, defaultQ, false);
		}

		public bool InsertItem(string idItem, int rowIndexLigne, double defaultQ) {
			return InsertItem(idItem, LIGNES_D.Rows[rowIndexLigne], defaultQ, false);
		}

		public bool InsertItem(string idItem, DataRow dr_ligne, double defaultQ, bool ignoreDispoOk) {
			// Both are reset on every call, so an error or abort left by an earlier insert does
			// not carry over.
			lastError = null;
			AbortRequested = false;
			if (DocumentData == null || !DocumentData.Tables.Contains("DOCUMENT_E") || !DocumentData.Tables.Contains("DEPOT")) {
				lastError = "erreur interne : InitiateNew a retourné une erreur";
				return false;
			}
			if (isClosed) {
				lastError = "Terminé_par_utilisateur";
				return false;
			}
			SigBase b = _SigsStatic.SigByModule(_SigEnum.STOCK);
			if (b == null) {
				lastError = "modèle non trouvé";
				return false;
			}
			// Empty or whitespace-only identifiers are rejected before any query.
			if (idItem.TrimEnd() == "") {
				lastError = _Divers.Iif_langue(Globals.Langue, "Scannez ou Entrez un identifiant article valide", "désignation de l'article depuis la base ...", "Scan or select an article from the database ...");
				return false;
			}
			// The identifier is passed as a Char(10) parameter rather than concatenated into the
			// SQL.
			DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, "select left(alter_code,((10-13)-8))ALTER_CODE,  * from arbo_alter where left(alter_code, (10-13)) = left(@idItem, (10-13))", new MercatorApi.MercatorSqlParam( "idItem", idItem, SqlDbType.Char, 10));
			if (dataSet == null) {
				lastError = MercatorApi.Api.GetLastError();
				return false;
			}
			if (dataSet.Tables[0].Rows.Count == 0) {
				// The trimmed identifier is quoted into the localized message, e.g. 'ABC'.
				lastError = string.Format(_Divers.Iif_langue(Globals.Langue, "Le code article : {0} est incorrect, veuillez saisir l'un des codes suivants : le code interne, le code constructeur ou le code ean.", StringTable.StringPool.GetString(208969), StringTable.StringPool.GetString(209020)), "'" + idItem.Trim() + "'") + StringTable.StringPool.GetString(268);
				return false;
			}
			MercatorApi.Api.TrimEndDataTable(dataSet.Tables[0]);
			// Only the first matching row is used, after its trailing spaces are trimmed; the
			// remaining arguments are fixed defaults.
			return TryInsertItem(dataSet.Tables[0].Rows[0], dr_ligne, null, defaultQ, ignoreDispoOk, false, null, false, null);
		}

		public bool InsertItem(DataRow dr_stock, DataRow dr_ligne) {
			// Stock-row overloads go straight to TryInsertItem, skipping the resets and checks
			// made in InsertItem(string, DataRow, double, bool).
			return TryInsertItem(dr_stock, dr_ligne, null, double.MinValue, false, false, null, false, null);
		}

		public bool InsertItem(DataRow dr_stock, DataRow dr_ligne, double defaultQ) {
			return TryInsertItem(dr_stock, dr_ligne, null, defaultQ, false, false, null, false, null);
		}
	}
}

/*
 * Resolves a customer price for a billing line and adds items to the open billing document. Most
 * InsertItem overloads fill in missing arguments and pass them on, either to the string-id
 * overload or straight to InsertBillingItem. The string-id overload first checks the document
 * state, the closed flag, the STOCK module and that the item exists, then passes the loaded stock
 * row on. LoadPriceRow reads a customer price row and either takes its stored price and discounts
 * or computes one through xFunctions.xPv. Failures are reported by setting lastError and returning
 * false or null.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio.Interfaces;

namespace RennoRio.Engine.Gescom {
	public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine {
		/// <summary>
		/// Results come back through the ref parameters. It returns null when a query or the xPv
		/// calculation fails, an empty new row when no price row matches, and otherwise the first
		/// matching row with pricesFoundInDb set to true.
		/// </summary>
		DataRow LoadPriceRow(PricingInfosV infosV, DataSet dsp, Int32 billingType, double quantite, DataRow drl, String emplacement, String codeTarif, String priceType, String um, String codeLot, String serialNumber, ref double coursBase, ref string devBase, ref double cours, ref string devise, ref string refCli, ref double prixHt, ref double prixTi, ref double prix, ref double remise, ref double remise2, ref double remise3, ref double remise4, ref bool usesBasePrice, ref string devT, ref double colisage, ref bool pricesFoundInDb, ref bool utilPrixBase) {
			cours = Convert.ToDouble(dsp.Tables[Billing.DEVISTableName].Rows[0]["COURS"]);
			devise = Client["ID"].ToString();
			string requete = Billing.RequeteGetPrice.Replace(":[BILLINGTABLE]", ")").Replace("[AND_WHERE_EMP]" + MercatorApi.Api.Replicate(")", 6), "[AND_WHERE_EMP]");
			// The query is bound to the customer, item, unit, lot, serial number, location, tariff
			// code and price type.
			var dsPrice = MercatorApi.Api.Zselect(Globals.RepDataValue, requete,
				  new MercatorSqlParam("@idtiers", Client["TIE"], System.Data.SqlDbType.Char, 10),
				 new MercatorSqlParam("@I", drl["ITEM"], System.Data.SqlDbType.Char, 10),
				 new MercatorSqlParam("@UMQ", (object)um, System.Data.SqlDbType.Char),
				 new MercatorSqlParam("@codeLot", (object)codeLot, System.Data.SqlDbType.Char),
				 new MercatorSqlParam("@serialNumber", (object)serialNumber, System.Data.SqlDbType.Char),
				 new MercatorSqlParam("@emplacement", (object)emplacement, System.Data.SqlDbType.Char),
				 new MercatorSqlParam("@codeTarif", (object)codeTarif, System.Data.SqlDbType.Char),
				 new MercatorSqlParam("@type", (object)priceType, System.Data.SqlDbType.Char)
				);
			// A null dataset means the query failed, and the API's last error is passed on to the
			// caller.
			if (dsPrice == null) {
				lastError = MercatorApi.Api.GetLastError(); return null;
			}
			if (dsPrice.Tables[0].Rows.Count > 0) {
				// Only the first returned row is used.
				infosV.tarcli = dsPrice.Tables[0].Rows[0];
				refCli = dsPrice.Tables[0].Rows[0]["DEVT"].ToString().TrimEnd();
				// When UTILPRIXBASE is zero, the row's own price and discounts apply; any other
				// value asks xPv to derive the price.
				if (Convert.ToInt32(dsPrice.Tables[0].Rows[0]["UTILPRIXBASE"]) == 0) {
					// A PRIXHT that rounds to zero at five decimals leaves prix at the caller's
					// value. Otherwise PRIXHT is converted when the currencies differ, for example
					// 100 × 1.1 / 1.0 = 110.
					if (Math.Round(Convert.ToDouble(dsPrice.Tables[0].Rows[0]["PRIXHT"]), 5) != 0)
						prix = Convert.ToDouble(dsPrice.Tables[0].Rows[0]["PRIXHT"]) *
						((devBase == devise) ? 1 : (cours / coursBase));
					remise = Convert.ToDouble(dsPrice.Tables[0].Rows[0]["REMISE"]);
					// Each of these columns is optional, and a missing one leaves the caller's
					// discount value unchanged.
					if (dsPrice.Tables[0].Columns.Contains("prixpub"))
						remise2 = Convert.ToDouble(dsPrice.Tables[0].Rows[0]["prixpub"]);
					if (dsPrice.Tables[0].Columns.Contains("prix"))
						remise3 = Convert.ToDouble(dsPrice.Tables[0].Rows[0]["prix"]);
					if (dsPrice.Tables[0].Columns.Contains("prix2"))
						remise4 = Convert.ToDouble(dsPrice.Tables[0].Rows[0]["prix2"]);

				} else {
					usesBasePrice = true;
					// xPv works from the first customer row, using the UTILPRIXBASE mode and the
					// quantity.
					MercatorController.xFunctions.xPvRet xpvr = xFunctions.xPv(dsp.Tables[Billing.CliTableNames[0]].Rows[0], Convert.ToInt32(dsPrice.Tables[0].Rows[0]["UTILPRIXBASE"]), quantite);
					if (xpvr == null) {
						lastError = xFunctions.LastErrorXPv;
						return null;
					}
					prixHt = xpvr.PrixHt;
					prixTi = xpvr.PrixTi;
					remise = xpvr.Remise;
					devT = xpvr.DevT;
					utilPrixBase = xpvr.UtilPrixbase;
					colisage = xpvr.Colisage;
					// The rate is read again for the currency that xPv returned, so the conversion
					// below uses that currency.
					cours = xFunctions.xCours(devT);
					devise = devT;
					// Billing type 6 uses the tax-inclusive price, and every other type uses the
					// price excluding tax.
					if (devBase == devise)
						prix = (billingType == 6) ? prixTi : prixHt;
					else if (Math.Round(coursBase, 7) == 0) {
						coursBase = 1;
						prix = (billingType == 6) ? prixTi : prixHt;
					} else
						prix = ((billingType == 6) ? prixTi : prixHt) * cours / coursBase;
				}
				pricesFoundInDb = true;
				return dsPrice.Tables[0].Rows[0];
			} else return dsPrice.Tables[0].NewRow();
		}
		/// <summary>
		/// The shorter overloads pass double.MinValue as defaultQ and false for each flag they
		/// omit.
		/// </summary>
		public bool InsertItem(string idItem, DataRow dr_ligne) {
			return InsertItem(idItem, dr_ligne, double.MinValue);
		}
		/// <summary>
		/// rowIndexLigne indexes LIGNES.Rows, so an index out of range throws instead of returning
		/// false.
		/// </summary>
		public bool InsertItem(string idItem, int rowIndexLigne) {
			return InsertItem(idItem, LIGNES.Rows[rowIndexLigne], double.MinValue);
		}
		public bool InsertItem(string idItem, DataRow dr_ligne, double defaultQ) {
			return InsertItem(idItem, dr_ligne, defaultQ, false);
		}
		public bool InsertItem(string idItem, int rowIndexLigne, double defaultQ) {
			return InsertItem(idItem, LIGNES.Rows[rowIndexLigne], defaultQ, false);
		}
		public bool InsertItem(string idItem, DataRow dr_ligne, double defaultQ, bool ignoreDispoOk) {
			return InsertItem(idItem, dr_ligne, defaultQ, ignoreDispoOk, false, false, false);
		}
		public bool InsertItem(string idItem, int rowIndexLigne, double defaultQ, bool ignoreDispoOk) {
			return InsertItem(idItem, LIGNES.Rows[rowIndexLigne], defaultQ, ignoreDispoOk, false, false, false);
		}
		public bool InsertItem(string idItem, DataRow dr_ligne, double defaultQ, bool ignoreDispoOk, bool ignoreLot, bool ignoreSerial, bool ignoreLinks) {
			return InsertItem(idItem, dr_ligne, defaultQ, ignoreDispoOk, ignoreLot, ignoreSerial, ignoreLinks, false);
		}
		public bool InsertItem(string idItem, DataRow dr_ligne, double defaultQ, bool ignoreDispoOk,
					  bool ignoreLot, bool ignoreSerial, bool ignoreLinks, bool ignoreCondit
			) {
			// Clearing the error state first stops an earlier failure message from showing up
			// after a successful insert.
			lastError = null;
			hasError = false;
			// A document must be loaded: both the header table (its name built from typeVa) and
			// the line table must exist.
			if (WorkingData == null || !WorkingData.Tables.Contains(Billing.BillingTablesNames[(int)typeVa] + typeVa.ToString()) || !WorkingData.Tables.Contains(Billing.LINETableName)) {
				lastError = "Aucune document initialisé actuellement. Utilisez ngc.Read.";
				return false;
			}
			if (isClosed) {
				lastError = "Stop" + "[" + "-2914" + "]";
				return false;
			}

			// Item permissions are checked through the STOCK module, so inserting is refused when
			// that module is unavailable.
			var sigStock = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
			if (sigStock == null) {
				lastError = "Module STOCK éteint: autorisations concernant les articles non vérifiables.";
				return false;
			}
			// Codes made only of spaces are rejected; a null idItem throws here.
			if (idItem.TrimEnd() == "") {
				lastError = _Divers.Iif_langue(Globals.Langue, "Code article non défini", "Without item code", "N/A en español");
				return false;
			}
			var ds = MercatorApi.Api.Zselect(Globals.RepDataValue, Billing.RequeteSelectItemFromItem, new MercatorSqlParam("@max", idItem, System.Data.SqlDbType.Char, 10));
			if (ds == null) {
				lastError = MercatorApi.Api.GetLastError();
				return false;
			}
			if (ds.Tables[0].Rows.Count == 0) {
				lastError = String.Format(_Divers.Iif_langue(Globals.Langue, "Article {0} non existant."
						  , "Item {0} not found.", "Art. {0} non encontrado"), "'" + idItem.Trim() + "'") + " Insertion non effectué";
				return false;
			}
			// Trailing spaces from fixed-width columns are trimmed before the stock row is used.
			MercatorApi.Api.TrimEndDataTable(ds.Tables[0]);
			//on insere
			return InsertBillingItem(ds.Tables[0].Rows[0] //=> Stock
				, dr_ligne
				, null/*file*/
				, 0/*Min*/
				, 0/*step*/
				, 0/*mult*/
				,
				defaultQ
				, ignoreLot
				, ignoreSerial
				, ignoreLinks
				, ignoreDispoOk
				, ignoreCondit
				, null
				, null
				, null
		   );
		}
		/// <summary>
		/// These overloads take a stock row that has already been loaded, so they skip the lookup
		/// and the checks above.
		/// </summary>
		public bool InsertItem(DataRow dr_stock, DataRow dr_ligne) {
			return InsertBillingItem(dr_stock, dr_ligne, null, 0, 0, 0, double.MinValue, false, false, false, false, false, null, null, null);
		}
		public bool InsertItem(DataRow dr_stock, DataRow dr_ligne, double defaultQ) {
			return InsertBillingItem(dr_stock, dr_ligne, null, 0, 0, 0, defaultQ, false, false, false, false, false, null, null, null);
		}
		public bool InsertItem(DataRow dr_stock, DataRow dr_ligne, double defaultQ, bool ignoreDispoOk,
			bool ignoreLot, bool ignoreSerial, bool ignoreLinks, bool ignoreCondit
			) {
			// InsertBillingItem expects ignoreDispoOk after ignoreLinks, which is why the
			// arguments are reordered here.
			return InsertBillingItem(dr_stock, dr_ligne, null, 0, 0, 0, defaultQ, ignoreLot,
			ignoreSerial, ignoreLinks, ignoreDispoOk, ignoreCondit, null, null, null);

		}

	}
}

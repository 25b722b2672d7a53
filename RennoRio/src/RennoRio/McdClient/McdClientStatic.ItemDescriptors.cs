/*
 * Builds a table of labelled sync items, keyed by McdBaseDicoKeyEnum, in two matching passes: all
 * In keys first, then Out keys with the same structure and label texts. Each pass adds fixed
 * entries, then scans _SigsStatic.SigRegistry and adds keys whose enum names are built from each
 * qualifying signature's Module. It then adds version, amount, treasury and miscellaneous entries
 * only when pParams["methode"] is "liste". Which optional entries appear depends on the shared
 * Globals state read during the call. Every entry goes through Dictionary.Add, so a key produced
 * twice in one call raises ArgumentException and no dictionary is returned.
 */
using MercatorController;
using RennoRio.McdClient.McdClientClasses;
using RennoRio.Sig;
using System;
using System.Collections.Generic;

namespace RennoRio.McdClient
{
	public partial class McdClientStatic
	{
		/// <summary>
		/// Returns a new dictionary on each call and only reads pParams, for its "methode" entry.
		/// Labels reflect the Globals settings at call time, so a later change of language or
		/// options shows up only after another call.
		/// </summary>
		internal static Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> BuildItemDescriptors(Dictionary<string, string> pParams)
		{
			// Holds every descriptor of this call; nothing is kept between calls.
			Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> dictionary = new Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor>();
			// Fixed incoming entries. Each label comes from _Divers.Iif_langue, given
			// Globals.Langue and the French, English and Portuguese texts in that order.
			dictionary.Add(McdBaseDicoKeyEnum.InUsers, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Utilisateurs entrants", "Incoming users", "Usuários recebidos")));
			dictionary.Add(McdBaseDicoKeyEnum.InDevises, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Devises entrantes", "Incoming currencies", "Moedas recebidas")));
			dictionary.Add(McdBaseDicoKeyEnum.InModesPaiement, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Modes de paiement entrants", "Incoming payment terms", "Formas de pagamentos recebidas")));
			dictionary.Add(McdBaseDicoKeyEnum.InCondit, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Conditions de paiement entrantes", "Incoming payment conditions", "Envio em condições de pagamento")));
			dictionary.Add(McdBaseDicoKeyEnum.InVat, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Taux de TVS entrants", "Incoming VAT rates", "Taxas de IVA recebidas")));
			dictionary.Add(McdBaseDicoKeyEnum.InReps, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Représentants entrants", "Incoming salesmen", "Vendedores em envio")));
			dictionary.Add(McdBaseDicoKeyEnum.InRFS, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Rapports forfaitaires entrants", "Incoming payment reports", "Envio em relatórios")));
			dictionary.Add(McdBaseDicoKeyEnum.InMagasins, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Magasins entrants", "Incoming stores", "Estoque de entrada")));
			dictionary.Add(McdBaseDicoKeyEnum.InTarifs, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Tarifs entrants", "Incoming fees", "Tarifas incomings")));
			dictionary.Add(McdBaseDicoKeyEnum.InGammes, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Gammes entrantes", "Incoming gammas", "Range de entrada")));
			// First registry scan, for incoming keys. The using block disposes the explicit
			// enumerator even when Enum.Parse or Add throws partway through.
			using (List<SigBase>.Enumerator enumerator = _SigsStatic.SigRegistry.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					SigBase current = enumerator.Current;
					// A signature qualifies only if its FieldList has a key made of its Letter1
					// followed by "MODEDEST"; others add nothing. With Letter1 "C", for example,
					// the lookup key is "CMODEDEST".
					if (current.FieldList.ContainsKey(current.Letter1 + "MODEDEST"))
					{
						// The enum key is found by name: "in" followed by the text of Module. This
						// Enum.Parse overload is case-sensitive, so the enum needs a member
						// spelled exactly that way, or ArgumentException is thrown. Two registry
						// entries with the same Module would produce the same key and make Add
						// throw.
						McdBaseDicoKeyEnum key = (McdBaseDicoKeyEnum)Enum.Parse(typeof(McdBaseDicoKeyEnum), "in" + current.Module);
						// The label is " - " followed by the caption for Globals.Langue; a caption
						// "X" gives " - X".
						dictionary.Add(key, new McdItemDescriptor("" + " - " + current.Caption[Globals.Langue]));
						// Every qualifying signature also gets an "inLink" key whose label is the
						// bare caption.
						McdBaseDicoKeyEnum key2 = (McdBaseDicoKeyEnum)Enum.Parse(typeof(McdBaseDicoKeyEnum), "inLink" + current.Module);
						dictionary.Add(key2, new McdItemDescriptor(current.Caption[Globals.Langue]));
						// Signatures that also have Letter1 + "MODELE" in FieldList get a third
						// key, prefixed "inMod". Its label is "Modèles - Envoyés - " plus the
						// caption, and that French prefix does not go through Iif_langue.
						if (current.FieldList.ContainsKey(current.Letter1 + "MODELE"))
						{
							McdBaseDicoKeyEnum key3 = (McdBaseDicoKeyEnum)Enum.Parse(typeof(McdBaseDicoKeyEnum), "inMod" + current.Module);
							dictionary.Add(key3, new McdItemDescriptor("Modèles - Envoyés" + " - " + current.Caption[Globals.Langue]));
						}
						// The STOCK and CLI modules add extra fixed keys. They are added inside
						// the scan, so they exist only when that module's signature qualifies.
						if (current.Module == _SigEnum.STOCK)
						{
							dictionary.Add(McdBaseDicoKeyEnum.InArtLiens, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Articles liés entrants", "Incoming linked articles", "Envio de itens relacionados")));
							dictionary.Add(McdBaseDicoKeyEnum.InArtFou, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Codes articles fournisseurs entrants", "Incoming suppliers' article codes", "Itens de códigos recebidos dos fornecedores")));
							// This reads pParams["methode"] without a ContainsKey check, so when a
							// STOCK signature qualifies the key must be present or the indexer
							// throws KeyNotFoundException. Both per-store availability labels
							// start with the untranslated "Dispos par magasin entrantes - ".
							if (pParams["methode"] == "liste")
							{
								dictionary.Add(McdBaseDicoKeyEnum.InDispoAll, new McdItemDescriptor("Dispos par magasin entrantes" + " - " + _Divers.Iif_langue(Globals.Langue, "Envoi de toutes les dispos entrantes", "Sending all incomings available", "Envio de todas as disposições de entrada")));
								dictionary.Add(McdBaseDicoKeyEnum.InDispoDef, new McdItemDescriptor("Dispos par magasin entrantes" + " - " + _Divers.Iif_langue(Globals.Langue, "Envoi de toutes les dispos entrantes différentes au dispo principal", "Sending all incoming disposals different of the main disposal", "Envio de todas as disposições de entrada diferentes da disposição principal")));
							}
						}
						else if (current.Module == _SigEnum.CLI)
						{
							// Added only when the CLI signature qualifies.
							dictionary.Add(McdBaseDicoKeyEnum.InTarCli, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Tarifs clients entrants", "Incoming customers contractual rates", "Envio de taxas contratuais do clientes")));
						}
					}
				}
			}
			// Added whatever the registry contains.
			dictionary.Add(McdBaseDicoKeyEnum.InBaremes, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Barêmes entrants", "Incoming weighting", "Envio de gráfico de nivelamento")));
			// Here the key is checked first, so a missing "methode" just skips this block, as does
			// any value other than "liste".
			if (pParams.ContainsKey("methode"))
			{
				if (pParams["methode"] == "liste")
				{
					// Prefix for the version entries: the Iif_langue result for "Versions
					// entrantes", with empty English and Portuguese texts, followed by " : ". Each
					// label is this prefix plus xFunctions.xLibTypeDoc for document types 1 to 7.
					string str = _Divers.Iif_langue(Globals.Langue, "Versions entrantes", "", "");
					string str2 = str + " : ";
					// Types 1 and 2 are left out when Globals.OptionsValue contains "SITELIGHT";
					// types 3 to 5 are always added in this block.
					if (!Globals.OptionsValue.Contains("SITELIGHT"))
					{
						dictionary.Add(McdBaseDicoKeyEnum.InV1, new McdItemDescriptor(str2 + xFunctions.xLibTypeDoc("", 1, Globals.Langue)));
						dictionary.Add(McdBaseDicoKeyEnum.InV2, new McdItemDescriptor(str2 + xFunctions.xLibTypeDoc("", 2, Globals.Langue)));
					}
					dictionary.Add(McdBaseDicoKeyEnum.InV3, new McdItemDescriptor(str2 + xFunctions.xLibTypeDoc("", 3, Globals.Langue)));
					dictionary.Add(McdBaseDicoKeyEnum.InV4, new McdItemDescriptor(str2 + xFunctions.xLibTypeDoc("", 4, Globals.Langue)));
					dictionary.Add(McdBaseDicoKeyEnum.InV5, new McdItemDescriptor(str2 + xFunctions.xLibTypeDoc("", 5, Globals.Langue)));
					// Type 6 needs "SITEENHANCED", no "SITELIGHT", and either a site name other
					// than "ALIAS" or the "SITEENHANCED2016" option. With the option
					// "SITEENHANCED" and the site "ALIAS", no InV6 is added; adding
					// "SITEENHANCED2016" brings it back.
					if (Globals.OptionsValue.Contains("SITEENHANCED") && !Globals.OptionsValue.Contains("SITELIGHT") && (Globals.NomSiteValue != "ALIAS" || Globals.OptionsValue.Contains("SITEENHANCED2016")))
					{
						dictionary.Add(McdBaseDicoKeyEnum.InV6, new McdItemDescriptor(str2 + xFunctions.xLibTypeDoc("", 6, Globals.Langue)));
					}
					// Type 7 needs MercatorVersion of at least 850, the "MAGEE" module as reported
					// by _Divers.IsModuleSelnora, and the checks below.
					if (Globals.MercatorVersion >= 850)
					{
						if (_Divers.IsModuleSelnora("MAGEE"))
						{
							// These checks read Globals.MercatorOptions and
							// Globals.MercatorNomSite, not the OptionsValue and NomSiteValue used
							// for types 1, 2 and 6.
							if (!Globals.MercatorOptions.Contains("SITELIGHT") && Globals.MercatorNomSite != "ALIAS")
							{
								dictionary.Add(McdBaseDicoKeyEnum.InV7, new McdItemDescriptor(str2 + xFunctions.xLibTypeDoc("", 7, Globals.Langue)));
							}
						}
					}
					// Amount entries exist only for the MFD and MFACT application kinds. Their
					// prefix is the Iif_langue result for "Montants" plus " : ".
					if (Globals.ApplicationKind == MercatorAppl.MFD || Globals.ApplicationKind == MercatorAppl.MFACT)
					{
						string str3 = _Divers.Iif_langue(Globals.Langue, "Montants", "", "") + " : ";
						dictionary.Add(McdBaseDicoKeyEnum.InA1, new McdItemDescriptor(str3 + xFunctions.xLibTypeDoc("", 1, Globals.Langue)));
						dictionary.Add(McdBaseDicoKeyEnum.InA2, new McdItemDescriptor(str3 + xFunctions.xLibTypeDoc("", 2, Globals.Langue)));
						dictionary.Add(McdBaseDicoKeyEnum.InA3, new McdItemDescriptor(str3 + xFunctions.xLibTypeDoc("", 3, Globals.Langue)));
						dictionary.Add(McdBaseDicoKeyEnum.InA4, new McdItemDescriptor(str3 + xFunctions.xLibTypeDoc("", 4, Globals.Langue)));
						dictionary.Add(McdBaseDicoKeyEnum.InA5, new McdItemDescriptor(str3 + xFunctions.xLibTypeDoc("", 5, Globals.Langue)));
						// Unlike InV6, InA6 depends on "SITEENHANCED" alone, with no SITELIGHT or
						// site-name condition.
						if (Globals.OptionsValue.Contains("SITEENHANCED"))
						{
							dictionary.Add(McdBaseDicoKeyEnum.InA6, new McdItemDescriptor(str3 + xFunctions.xLibTypeDoc("", 6, Globals.Langue)));
						}
						// InA7 uses the same version and module gate as InV7 but without its
						// option and site-name checks.
						if (Globals.MercatorVersion >= 850)
						{
							if (_Divers.IsModuleSelnora("MAGEE"))
							{
								dictionary.Add(McdBaseDicoKeyEnum.InA7, new McdItemDescriptor(str3 + xFunctions.xLibTypeDoc("", 7, Globals.Langue)));
							}
						}
					}
					// Treasury and miscellaneous entries are added on every "liste" call, whatever
					// the application kind.
					dictionary.Add(McdBaseDicoKeyEnum.InCash, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Trésorerie - Versements entrants", "Treasury - Incoming deposits", "Tesouraria - Depósitos de entrada")));
					dictionary.Add(McdBaseDicoKeyEnum.InMisc, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Divers entrants (compte de résultat)", "Misc incoming (income statement)", "Misc de entrada (demonstração de resultados)")));
				}
			}
			// The accounting extraction entry exists only on the incoming side. It is added when
			// IsMajuroFlag is set and MercatorComptaAvailable is false.
			if (Globals.IsMajuroFlag)
			{
				if (!Globals.MercatorComptaAvailable)
				{
					dictionary.Add(McdBaseDicoKeyEnum.InExtGen, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Extractions comptables", "Accouting extractions", "Extrações contábeis")));
				}
			}
			// Last incoming entry; the outgoing pass starts right after it.
			dictionary.Add(McdBaseDicoKeyEnum.InDir, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Directeurs entrants", "Incoming managers", "Envio para diretores")));
			// Fixed outgoing entries mirror the incoming ones key for key and reuse the same label
			// texts.
			dictionary.Add(McdBaseDicoKeyEnum.OutUsers, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Utilisateurs entrants", "Incoming users", "Usuários recebidos")));
			dictionary.Add(McdBaseDicoKeyEnum.OutDevises, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Devises entrantes", "Incoming currencies", "Moedas recebidas")));
			dictionary.Add(McdBaseDicoKeyEnum.OutModesPaiement, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Modes de paiement entrants", "Incoming payment terms", "Formas de pagamentos recebidas")));
			dictionary.Add(McdBaseDicoKeyEnum.OutCondit, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Conditions de paiement entrantes", "Incoming payment conditions", "Envio em condições de pagamento")));
			dictionary.Add(McdBaseDicoKeyEnum.OutReps, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Représentants entrants", "Incoming salesmen", "Vendedores em envio")));
			dictionary.Add(McdBaseDicoKeyEnum.OutRFS, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Rapports forfaitaires entrants", "Incoming payment reports", "Envio em relatórios")));
			dictionary.Add(McdBaseDicoKeyEnum.OutMagasins, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Magasins entrants", "Incoming stores", "Estoque de entrada")));
			dictionary.Add(McdBaseDicoKeyEnum.OutTarifs, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Tarifs entrants", "Incoming fees", "Tarifas incomings")));
			dictionary.Add(McdBaseDicoKeyEnum.OutGammes, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Gammes entrantes", "Incoming gammas", "Range de entrada")));
			// Second registry scan, with the same qualification test as the first, building "out"
			// keys.
			using (List<SigBase>.Enumerator enumerator = _SigsStatic.SigRegistry.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					SigBase current2 = enumerator.Current;
					if (current2.FieldList.ContainsKey(current2.Letter1 + "MODEDEST"))
					{
						// Keys are "out" and "outLink" plus Module, and the same case-sensitive
						// parse and duplicate-key rules apply.
						dictionary.Add((McdBaseDicoKeyEnum)Enum.Parse(typeof(McdBaseDicoKeyEnum), "out" + current2.Module), new McdItemDescriptor("" + " - " + current2.Caption[Globals.Langue]));
						dictionary.Add((McdBaseDicoKeyEnum)Enum.Parse(typeof(McdBaseDicoKeyEnum), "outLink" + current2.Module), new McdItemDescriptor(current2.Caption[Globals.Langue]));
						if (current2.FieldList.ContainsKey(current2.Letter1 + "MODELE"))
						{
							// The template key here is built with the prefix "outHis", while its
							// label matches the incoming one.
							dictionary.Add((McdBaseDicoKeyEnum)Enum.Parse(typeof(McdBaseDicoKeyEnum), "outHis" + current2.Module), new McdItemDescriptor("Modèles - Envoyés" + " - " + current2.Caption[Globals.Langue]));
						}
						if (current2.Module == _SigEnum.STOCK)
						{
							dictionary.Add(McdBaseDicoKeyEnum.OutArtLiens, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Articles liés entrants", "Incoming linked articles", "Envio de itens relacionados")));
							dictionary.Add(McdBaseDicoKeyEnum.OutArtFou, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Codes articles fournisseurs entrants", "Incoming suppliers' article codes", "Itens de códigos recebidos dos fornecedores")));
							// This reads "methode" without a check, like the first scan, so a
							// qualifying STOCK signature needs the key present.
							if (pParams["methode"] == "liste")
							{
								dictionary.Add(McdBaseDicoKeyEnum.OutDispoAll, new McdItemDescriptor("Dispos par magasin entrantes" + " - " + _Divers.Iif_langue(Globals.Langue, "Envoi de toutes les dispos entrantes", "Sending all incomings available", "Envio de todas as disposições de entrada")));
								dictionary.Add(McdBaseDicoKeyEnum.OutDispoDef, new McdItemDescriptor("Dispos par magasin entrantes" + " - " + _Divers.Iif_langue(Globals.Langue, "Envoi de toutes les dispos entrantes différentes au dispo principal", "Sending all incoming disposals different of the main disposal", "Envio de todas as disposições de entrada diferentes da disposição principal")));
							}
						}
						else if (current2.Module == _SigEnum.CLI)
						{
							dictionary.Add(McdBaseDicoKeyEnum.OutTarCli, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Tarifs clients entrants", "Incoming customers contractual rates", "Envio de taxas contratuais do clientes")));
						}
					}
				}
			}
			// Added whatever the registry contains.
			dictionary.Add(McdBaseDicoKeyEnum.OutBaremes, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Barêmes entrants", "Incoming weighting", "Envio de gráfico de nivelamento")));
			// This read has no ContainsKey guard, so pParams must hold "methode" here or
			// KeyNotFoundException is thrown, even when no STOCK signature qualified. The
			// exception also discards the incoming entries built so far.
			if (pParams["methode"] == "liste")
			{
				string str4 = _Divers.Iif_langue(Globals.Langue, "Versions entrantes", "", "");
				string str5 = str4 + " : ";
				if (!Globals.OptionsValue.Contains("SITELIGHT"))
				{
					dictionary.Add(McdBaseDicoKeyEnum.OutV1, new McdItemDescriptor(str5 + xFunctions.xLibTypeDoc("", 1, Globals.Langue)));
					dictionary.Add(McdBaseDicoKeyEnum.OutV2, new McdItemDescriptor(str5 + xFunctions.xLibTypeDoc("", 2, Globals.Langue)));
				}
				dictionary.Add(McdBaseDicoKeyEnum.OutV3, new McdItemDescriptor(str5 + xFunctions.xLibTypeDoc("", 3, Globals.Langue)));
				dictionary.Add(McdBaseDicoKeyEnum.OutV4, new McdItemDescriptor(str5 + xFunctions.xLibTypeDoc("", 4, Globals.Langue)));
				dictionary.Add(McdBaseDicoKeyEnum.OutV5, new McdItemDescriptor(str5 + xFunctions.xLibTypeDoc("", 5, Globals.Langue)));
				// Same conditions as InV6: the option "SITEENHANCED" with the site "ALIAS" and no
				// "SITEENHANCED2016" gives no OutV6.
				if (Globals.OptionsValue.Contains("SITEENHANCED") && !Globals.OptionsValue.Contains("SITELIGHT") && (Globals.NomSiteValue != "ALIAS" || Globals.OptionsValue.Contains("SITEENHANCED2016")))
				{
					dictionary.Add(McdBaseDicoKeyEnum.OutV6, new McdItemDescriptor(str5 + xFunctions.xLibTypeDoc("", 6, Globals.Langue)));
				}
				if (Globals.MercatorVersion >= 850)
				{
					if (_Divers.IsModuleSelnora("MAGEE"))
					{
						// Same MercatorOptions and MercatorNomSite checks as for InV7.
						if (!Globals.MercatorOptions.Contains("SITELIGHT") && Globals.MercatorNomSite != "ALIAS")
						{
							dictionary.Add(McdBaseDicoKeyEnum.OutV7, new McdItemDescriptor(str5 + xFunctions.xLibTypeDoc("", 7, Globals.Langue)));
						}
					}
				}
				// Outgoing amount entries follow the same MFD/MFACT and option rules as the
				// incoming ones.
				if (Globals.ApplicationKind == MercatorAppl.MFD || Globals.ApplicationKind == MercatorAppl.MFACT)
				{
					string str6 = _Divers.Iif_langue(Globals.Langue, "Montants", "", "") + " : ";
					dictionary.Add(McdBaseDicoKeyEnum.OutA1, new McdItemDescriptor(str6 + xFunctions.xLibTypeDoc("", 1, Globals.Langue)));
					dictionary.Add(McdBaseDicoKeyEnum.OutA2, new McdItemDescriptor(str6 + xFunctions.xLibTypeDoc("", 2, Globals.Langue)));
					dictionary.Add(McdBaseDicoKeyEnum.OutA3, new McdItemDescriptor(str6 + xFunctions.xLibTypeDoc("", 3, Globals.Langue)));
					dictionary.Add(McdBaseDicoKeyEnum.OutA4, new McdItemDescriptor(str6 + xFunctions.xLibTypeDoc("", 4, Globals.Langue)));
					dictionary.Add(McdBaseDicoKeyEnum.OutA5, new McdItemDescriptor(str6 + xFunctions.xLibTypeDoc("", 5, Globals.Langue)));
					if (Globals.OptionsValue.Contains("SITEENHANCED"))
					{
						dictionary.Add(McdBaseDicoKeyEnum.OutA6, new McdItemDescriptor(str6 + xFunctions.xLibTypeDoc("", 6, Globals.Langue)));
					}
					if (Globals.MercatorVersion >= 850)
					{
						if (_Divers.IsModuleSelnora("MAGEE"))
						{
							dictionary.Add(McdBaseDicoKeyEnum.OutA7, new McdItemDescriptor(str6 + xFunctions.xLibTypeDoc("", 7, Globals.Langue)));
						}
					}
				}
				dictionary.Add(McdBaseDicoKeyEnum.OutCash, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Trésorerie - Versements entrants", "Treasury - Incoming deposits", "Tesouraria - Depósitos de entrada")));
				dictionary.Add(McdBaseDicoKeyEnum.OutMisc, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Divers entrants (compte de résultat)", "Misc incoming (income statement)", "Misc de entrada (demonstração de resultados)")));
			}
			// Added last, whatever the options.
			dictionary.Add(McdBaseDicoKeyEnum.OutDir, new McdItemDescriptor(_Divers.Iif_langue(Globals.Langue, "Directeurs entrants", "Incoming managers", "Envio para diretores")));
			// Returns the new instance built in this call; nothing else holds a reference to it.
			return dictionary;
		}
	}
}

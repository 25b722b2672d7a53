/*
 * Builds one ISO 20022 credit-transfer XML file (pain.001 schema) for each bank code and client
 * pair in virementTable that the user selects, and returns a descriptor for each file that is
 * written. A first pass reads every transfer row and checks the bank behind it in
 * bankDataSet.Tables[1]: the BIC length must be valid, and no output path may be shared by two
 * banks. Any failure stops the build with a message before any file is touched. The second pass
 * groups each selected pair's rows into payment blocks and transactions in a StringBuilder. It
 * hands that text, with a map from piece numbers to transaction references, to CreateXmlFile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using MercatorApi;

using RennoRio._BaseClasses;
using RennoRio.Forms.Accounting.AccountingClasses;
using RennoRio.Interfaces;
using System.Management;


namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankVirementForm : BaseForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm
	{
		/// <summary>
		/// Returns the descriptors of the files CreateXmlFile accepted. The list stays empty when
		/// validation fails or the IBAN selection is cancelled. A pair is also left out when its
		/// file already exists or it matches no rows.
		/// </summary>
		private List<XmlFileDescriptor> BuildXmlFileList(bool silent)
		{
			// Every early return hands back this list, so on those paths the caller receives an
			// empty list rather than null.
			List<XmlFileDescriptor> Fichiers = new List<XmlFileDescriptor>();
			
			//Controle de base
			Dictionary<string, string> mydico = new Dictionary<string, string>();
			// Holds the bank codes whose BIC is out of range, written as "[code], " so that the
			// Contains test below can add each code only once.
			StringBuilder Error = new StringBuilder();
			foreach (DataRow myrow in virementTable.Rows)
			{
				// UnquoteSql is applied to the code before it goes inside the quoted filter
				// literal of DataTable.Select. A missing bank row skips both checks for that
				// transfer.
				DataRow[] myrowf = bankDataSet.Tables[1].Select(String.Format("ID='{0}'", MercatorApi.Api.UnquoteSql(myrow["CODEBQE"].ToString())));
				if (myrowf.Length > 0)
				{
					if (myrowf[0]["BIC"].ToString() == "") { myrowf[0]["BIC"] = ""; bankDataSet.AcceptChanges(); }
					string mybic = myrowf[0]["BIC"].ToString();
					// A BIC must have 8 to 11 characters. A 7-character BIC or an empty one is
					// reported, and so is a 12-character one.
					if (mybic.Length < 8 || mybic.Length > 11)
					{
						if (!(Error.ToString().Contains(String.Format("[{0}], ", myrowf[0]["CODEBQE"]))))
							Error.AppendFormat("[{0}], ", myrowf[0]["CODEBQE"]);
					}
					// The key is built from the same parts as the output path built later. If two
					// bank codes produce the same key, they would write to one file.
					string mycle = myrowf[0]["CHAINE5"].ToString() + myrow["CLIENT"].ToString() + StringTable.StringPool.GetString(4744) + myrowf[0]["BIC"].ToString();
					// Upper-casing makes keys that differ only in letter case collide. A repeated
					// key with the same bank code is accepted silently.
					if (!(mydico.ContainsKey(mycle.ToUpper())))
						mydico.Add(mycle.ToUpper(), myrow["CODEBQE"].ToString());
					else if (mydico[mycle.ToUpper()] != myrow["CODEBQE"].ToString())
					{
						// The Replace puts the conflicting key into the message. The method then
						// returns before any progress bar or file is created.
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, @"Vous ne pouvez pas remettre deux tirages sur un même compte ayant une banque différente !", "Je ne parviens pas à exporter les données dans le format XML CT car ce format n'accepte pas qu'un même compte soit associé à deux banques différentes.", "Je ne parviens pas à exporter les données dans le format XML CT car ce format n'accepte pas qu'un même compte soit associé à deux banques différentes.").Replace("<BR><BR>", "<BR>Dans ce lot, c'est le cas pour :# - " + mycle + "<BR>"), this);
						return Fichiers;
					}
				}
			}
			// BIC problems are reported together only after all rows are scanned, so a single
			// message lists every faulty bank.
			if (Error.Length > 0)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, @"Les codes BIC BANQUE pour les banques suivantes :" + "<BR>", @"Le code BIC de ces banques : " + "<BR>", @"Le code BIC de ces banques : " + "<BR>") + Error, this);
				return Fichiers;
			}

			//Construction
			Progress.ProgressCreate(virementTable.Rows.Count);
			// ToTable(true, ...) keeps one row per distinct CODEBQE and CLIENT pair. Each pair is
			// a candidate for one output file.
			DataTable mylisteclient = new System.Data.DataView(virementTable).ToTable(true, new string[] { "CODEBQE", "CLIENT" });
			
			// The table returned by the dialog must carry a CF_CREATEBLOCK column, which the loop
			// below reads. A null result is treated as a cancel.
			mylisteclient = Dialogs2.IbanSelectDialog.ShowIbanSelection(mylisteclient, this);
			if (mylisteclient == null) return Fichiers;

			foreach (DataRow myclient in mylisteclient.Rows)
			{
				// Only pairs flagged in the dialog produce a file. Unflagged pairs are skipped
				// without a message.
				if (Convert.ToBoolean(myclient["CF_CREATEBLOCK"]))
				{
					DataRow[] myclientf = bankDataSet.Tables[1].Select(String.Format("ID='{0}'", MercatorApi.Api.UnquoteSql(myclient["CODEBQE"].ToString())));
					if (myclientf.Length != 0)
					{
						// This is the destination path. AddBS is applied to the bank's folder,
						// CHAINE5, before the client and BIC are appended.
						string myfichier = MercatorApi.Api.AddBS(myclientf[0]["CHAINE5"].ToString()) + myclient["CLIENT"].ToString() + StringTable.StringPool.GetString(4744) + myclientf[0]["BIC"].ToString();
						// If the file already exists, it is never overwritten: the user is told
						// its path and the pair is skipped.
						if (System.IO.File.Exists(myfichier))
						{
							Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, @"Cette chaine d'impression est déjà remise en banque sous le numéro de référence du fichier paiement :", @"Cette chaine d'impression est déjà remise en banque sous le numéro de référence du fichier paiement :", @"Cette chaine d'impression est déjà remise en banque sous le numéro de référence du fichier paiement :") + myfichier + StringTable.StringPool.GetString(4744), this);
						}
						else
						{
							// This fetches all transfer rows of the pair. Their count becomes the
							// file-level NbOfTxs written below.
							DataRow[] mydatarow = virementTable.Select(String.Format("CODEBQE = '{0}' AND CLIENT = '{1}'", MercatorApi.Api.UnquoteSql(myclient["CODEBQE"].ToString()), MercatorApi.Api.UnquoteSql(myclient["CLIENT"].ToString())));
							if (mydatarow.Length != 0)
							{
								StringBuilder myxml = new StringBuilder();
								myxml.AppendLine(@"<?xml version=""1.0"" encoding=""iso-8859-1""?>");
								myxml.AppendLine(StringTable.StringPool.GetString(1120733));
								myxml.AppendLine(StringTable.StringPool.GetString(1120973));
								myxml.AppendLine(StringTable.StringPool.GetString(1081251));
								// The message id is "REF" followed by a new id, cut to 30
								// characters.
								myxml.AppendLine(@"<MsgId>" + MercatorApi.Api.Left("REF" + MercatorApi.Api.NewId(), 30) + @"</MsgId>");
								// AppendFormat adds no line break here, so the next element starts
								// on the same text line. Each field is padded to two digits, so
								// month 3 is written as "03".
								myxml.AppendFormat(@"<CreDtTm>{0}-{1:00}-{2:00}T{3:00}:{4:00}:{5:00}</CreDtTm>", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
								myxml.AppendLine(@"<NbOfTxs>" + mydatarow.Length + @"</NbOfTxs>");
								myxml.AppendLine(StringTable.StringPool.GetString(1081597));
								myxml.AppendLine(@"<Cd>" + MercatorApi.Api.TransfXml(myclientf[0]["COD_PMT_VIR"].ToString(), 70) + @"</Cd>");
								myxml.AppendLine(StringTable.StringPool.GetString(1081648));
								myxml.AppendLine(StringTable.StringPool.GetString(1081663));
								myxml.AppendLine(StringTable.StringPool.GetString(1087324));
								// The initiating party name is read from ParamIdentifMap. Two
								// pooled substrings and all double quotes are stripped from it
								// before it is written.
								myxml.AppendLine(@"<Nm>" + Globals.ParamIdentifMap[StringTable.StringPool.GetString(1087347)].Replace(StringTable.StringPool.GetString(4744), "").Replace(StringTable.StringPool.GetString(100433), "").Replace(@"""", "") + StringTable.StringPool.GetString(28133));
								myxml.AppendLine(StringTable.StringPool.GetString(1087360));
								myxml.AppendLine(StringTable.StringPool.GetString(1087405));
								myxml.AppendLine(StringTable.StringPool.GetString(1081820));
								myxml.AppendLine(StringTable.StringPool.GetString(1081845));
								myxml.AppendLine(StringTable.StringPool.GetString(1081862));
								myxml.AppendLine(StringTable.StringPool.GetString(1081889));
								// Maps each transfer's NUMEROPIECE to the end-to-end reference
								// generated for it. Dictionary.Add throws on a repeated key, so
								// piece numbers must be unique within one file.
								Dictionary<string, string> myre = new Dictionary<string, string>();
								// Clone copies only the schema. The pair's rows are imported so
								// that the distinct view below runs over this pair alone.
								DataTable myclientfcumule1 = virementTable.Clone();
								foreach (DataRow myc in mydatarow)
									myclientfcumule1.ImportRow(myc);

								// Each distinct combination of these five columns becomes one
								// PmtInf block. For example, two execution dates for the same IBAN
								// give two blocks.
								DataTable mylisteclientF = new DataView(myclientfcumule1).ToTable(true, new string[] { "CF_TOUTCUMULE", "IBAN", "CF_MOISPRELEVABLE",  "DEL_EXECUTE", "CF_DROITENVOIPAIEMENTDIRECT"});
								// mycount numbers the blocks from 1 and makes each PmtInfId unique
								// within the file, built as the trimmed client, a pooled separator
								// and the count.
								int mycount = 0;
								foreach (DataRow myclientfcumule in mylisteclientF.Rows)
								{
									mycount++;
									// Picks the individual rows for one block, matching all six
									// values that define the block, the direct-send right included.
									DataRow[] myactlist = virementTable.Select(string.Format("CODEBQE = '{0}' AND CLIENT = '{1}' AND CF_TOUTCUMULE = {2} AND IBAN = '{3}' AND CF_MOISPRELEVABLE = {4} AND DEL_EXECUTE = '{5}' AND ISNULL(CF_DROITENVOIPAIEMENTDIRECT, '') = '{6}'", MercatorApi.Api.UnquoteSql(myclient["CODEBQE"].ToString()), MercatorApi.Api.UnquoteSql(myclient["CLIENT"].ToString()), Convert.ToBoolean(myclientfcumule["CF_TOUTCUMULE"]) ? StringTable.StringPool.GetString(81429) : StringTable.StringPool.GetString(4747), MercatorApi.Api.UnquoteSql(myclientfcumule["IBAN"].ToString()), Convert.ToBoolean(myclientfcumule["CF_MOISPRELEVABLE"]) ? StringTable.StringPool.GetString(81429) : StringTable.StringPool.GetString(4747), MercatorApi.Api.DateTimeSelectString(Convert.ToDateTime(myclientfcumule["DEL_EXECUTE"])), MercatorApi.Api.UnquoteSql(myclientfcumule["CF_DROITENVOIPAIEMENTDIRECT"].ToString())));

									myxml.AppendLine(@"<PmtInf>");
									myxml.AppendLine(@"<PmtInfId>" + myclient["CLIENT"].ToString().Trim() + StringTable.StringPool.GetString(100433) + mycount.ToString() + @"</PmtInfId>");
									myxml.AppendLine(@"<PmtMtd>" + "TRF" + @"</PmtMtd>");
									// Batch booking is requested only when all three conditions
									// hold: VersionNumber is at least 850, the bank has
									// CF_BATCHBOOKING set, and the block holds more than one
									// transaction. A block with a single row always gets "false".
									string bosBatchBooking = (Globals.VersionNumber >= 850 && Convert.ToBoolean(myclientf[0]["CF_BATCHBOOKING"]) && myactlist.Length > 1) ? "true" : "false";
									myxml.AppendFormat(@"<BtchBookg>{0}</BtchBookg>", bosBatchBooking);
									myxml.AppendFormat(@"<NbOfTxs>{0}</NbOfTxs>", myactlist.Length);
									myxml.AppendLine(@"<PmtTpInf>");
									// A block paid to the IBAN stored in the UI_PRLVSEPA
									// parameter, and not flagged CF_MOISPRELEVABLE, gets category
									// purpose GOVT. Every other block gets pooled lines that
									// depend on CF_TOUTCUMULE.
									if (myclientfcumule["IBAN"].ToString() == Globals.ParamsMap["UI_PRLVSEPA"] && !Convert.ToBoolean(myclientfcumule["CF_MOISPRELEVABLE"]))
									{
										myxml.AppendLine(@"<CtgyPurp>");
										myxml.AppendLine(@"<Cd>" + "GOVT" + @"</Cd>");
										myxml.AppendLine(@"</CtgyPurp>");
									}
									else
									{
										myxml.AppendLine(StringTable.StringPool.GetString(1119506) + (Convert.ToBoolean(myclientfcumule["CF_TOUTCUMULE"]) ? StringTable.StringPool.GetString(1119557) : StringTable.StringPool.GetString(1119548)) + StringTable.StringPool.GetString(1119566));
										myxml.AppendLine(StringTable.StringPool.GetString(1119591));
									}
									myxml.AppendLine(StringTable.StringPool.GetString(1082263));
									DateTime myDate = Convert.ToDateTime(myclientfcumule["DEL_EXECUTE"]);
									// The requested execution date is the block's DEL_EXECUTE,
									// written as a date only, with zero-padded month and day.
									myxml.AppendFormat(@"<ReqdExctnDt>{0}-{1:00}-{2:00}</ReqdExctnDt>", myDate.Year, myDate.Month, myDate.Day);
									myxml.AppendLine(StringTable.StringPool.GetString(1119747));
									myxml.AppendLine(@"<Cd>" + MercatorApi.Api.TransfXml(myclientf[0]["COD_PMT_VIR"].ToString(), 70) + @"</Cd>");
									myxml.AppendLine(StringTable.StringPool.GetString(1119764));
									myxml.AppendLine(StringTable.StringPool.GetString(1119783));
									myxml.AppendLine(StringTable.StringPool.GetString(1081648));
									string mycodebqe = myclient["CODEBQE"].ToString();
									// The bank code is written with one pooled substring removed.
									myxml.AppendLine(StringTable.StringPool.GetString(1082454) + mycodebqe.Replace(StringTable.StringPool.GetString(100433), "") + StringTable.StringPool.GetString(1031802));
									myxml.AppendLine(StringTable.StringPool.GetString(1081845));
									myxml.AppendLine(StringTable.StringPool.GetString(1119808));
									myxml.AppendLine(StringTable.StringPool.GetString(1119835));
									myxml.AppendLine(StringTable.StringPool.GetString(1082525));
									// The bank's BIC is written as stored. Its length was already
									// checked to be between 8 and 11.
									myxml.AppendLine(StringTable.StringPool.GetString(1082556) + myclientf[0]["BIC"] + StringTable.StringPool.GetString(1082575));
									myxml.AppendLine(StringTable.StringPool.GetString(1082588));
									myxml.AppendLine(StringTable.StringPool.GetString(1119858));
									string myCliff = myclientfcumule["CF_DROITENVOIPAIEMENTDIRECT"].ToString();
									// The block's CF_DROITENVOIPAIEMENTDIRECT value is compared
									// against three pooled values to choose one line. Any other
									// value, an empty one included, takes the last branch.
									if (myCliff == StringTable.StringPool.GetString(1095315))
										myxml.AppendLine(StringTable.StringPool.GetString(1119883));
									else if (myCliff == StringTable.StringPool.GetString(1116290))
										myxml.AppendLine(StringTable.StringPool.GetString(1119930));
									else if (myCliff == StringTable.StringPool.GetString(1116418))
										myxml.AppendLine(StringTable.StringPool.GetString(1119977));
									else
										myxml.AppendLine(StringTable.StringPool.GetString(1082646));

									foreach (DataRow myebque in myactlist)
									{
										// The progress bar advances once per transaction, so it
										// ends at virementTable.Rows.Count only when every row
										// lands in a selected pair.
										Progress.ProgressIncrement(1);

										// Each transaction gets its own reference of at most 35
										// characters. It is also recorded in myre.
										string mymsgnum = MercatorApi.Api.Left("REF" + MercatorApi.Api.NewId(), 35);
										myxml.AppendLine(StringTable.StringPool.GetString(1120024));
										myxml.AppendLine(StringTable.StringPool.GetString(1082916));
										myxml.AppendLine(StringTable.StringPool.GetString(1082937) + mymsgnum + StringTable.StringPool.GetString(1082970));
										myxml.AppendLine(StringTable.StringPool.GetString(1082997));
										myxml.AppendLine(StringTable.StringPool.GetString(1120055));
										myxml.AppendFormat(StringTable.StringPool.GetString(1120072), myebque[StringTable.StringPool.GetString(1072147)], MercatorApi.Api.Transform(Convert.ToDouble(myebque[StringTable.StringPool.GetString(60299)]), StringTable.StringPool.GetString(1083101)));
										myxml.AppendLine(StringTable.StringPool.GetString(1120155));
										myxml.AppendLine(StringTable.StringPool.GetString(1120174));
										myxml.AppendLine(StringTable.StringPool.GetString(1084628));
										string myfield6;
										string myfield5;
										string myfield4 = "";
										// CLPAIE_DEST chooses whether the label comes from the
										// client's name or from the payment's own label.
										string myclpaie = Convert.ToBoolean(myebque["CLPAIE_DEST"]) ? myebque["LIBELLECLIENT"].ToString() : myebque["CLPAIE_LIBELLE"].ToString();
										// IndexOf > 0 means a label starting with '*' is handled
										// as if it had no '*'.
										if (myclpaie.IndexOf("*") > 0)
										{
											// For "A*B*C", myfield5 becomes "A" and myfield6
											// becomes "B*C". If CF_MOISPRELEVABLE is set, the
											// split below turns this into myfield6 "B" and
											// myfield4 "C".
											myfield6 = myclpaie.Substring(myclpaie.IndexOf("*") + 1);
											myfield5 = MercatorApi.Api.Left(myclpaie, myclpaie.IndexOf("*")).Replace("\"", "").Replace(StringTable.StringPool.GetString(100433), "");
											if (myfield6.IndexOf("*") > 0)
											{
												if (Convert.ToBoolean(myebque["CF_MOISPRELEVABLE"]))
												{
													myfield4 = myfield6.Substring(myfield6.IndexOf("*") + 1);
													myfield6 = MercatorApi.Api.Left(myfield6, myfield6.IndexOf("*"));
												}
											}
										}
										else
										{
											// Eleven spaces act as a marker for "no name part",
											// which the test below checks before writing any name.
											myfield6 = MercatorApi.Api.Replicate(" ", 11);
											myfield5 = myclpaie.Replace("\"", "").Replace(StringTable.StringPool.GetString(100433), "");
										}
										// A label without a usable '*' therefore writes no name
										// element at all. Names are escaped with
										// SecurityElement.Escape, which replaces XML special
										// characters.
										if (myfield6 != MercatorApi.Api.Replicate(" ", 11))
										{
											if (myfield4 == "")
												myxml.AppendLine(@"<Nm>" + System.Security.SecurityElement.Escape(myfield6) + StringTable.StringPool.GetString(1082575));
											else 
											{
												// When an address part was split off, the name and a
												// single address line are wrapped in a creditor
												// element. Otherwise only the name line is written.
												myxml.AppendLine(@"<Cdtr>");
												myxml.AppendLine(@"<Nm>" + System.Security.SecurityElement.Escape(myfield6) + StringTable.StringPool.GetString(1082575));
												myxml.AppendLine(@"<PstlAdr>");
												myxml.AppendLine(@"<AdrLine>" + System.Security.SecurityElement.Escape(myfield4) + StringTable.StringPool.GetString(28133));
												myxml.AppendLine(@"</PstlAdr>");
												myxml.AppendLine(@"</Cdtr>");
											}
										}
										myxml.AppendLine(StringTable.StringPool.GetString(1084682));
										myxml.AppendLine(StringTable.StringPool.GetString(1120362));
										myxml.AppendLine(StringTable.StringPool.GetString(1120389));
										myxml.AppendLine(StringTable.StringPool.GetString(1084763) + MercatorApi.Api.TransfXml(myebque[StringTable.StringPool.GetString(1116526)].ToString(), 70) + @"</Cd>");
										// The address block is written when any one of the three
										// address columns has text. Its pooled line takes the
										// first two characters of myfield5.
										if (myebque[StringTable.StringPool.GetString(1093479)].ToString() != "" || myebque[StringTable.StringPool.GetString(1093496)].ToString() != "" || myebque[StringTable.StringPool.GetString(1093513)].ToString() != "")
										{
											myxml.AppendLine(StringTable.StringPool.GetString(1120408));
											myxml.AppendLine(StringTable.StringPool.GetString(1120485) + MercatorApi.Api.Left(myfield5, 2) + StringTable.StringPool.GetString(1120508));
											if (myebque[StringTable.StringPool.GetString(1093479)].ToString() != "")
												myxml.AppendLine(StringTable.StringPool.GetString(1120435) + MercatorApi.Api.TransfXml(myebque[StringTable.StringPool.GetString(1093479)].ToString(), 70) + StringTable.StringPool.GetString(1120464));
											// The two columns are joined with a double quote
											// between them before being trimmed and passed through
											// TransfXml.
											string myadr2 = (myebque[StringTable.StringPool.GetString(1093496)].ToString() + "\"" + myebque[StringTable.StringPool.GetString(1093513)].ToString()).Trim();
											if (myadr2 != "")
												myxml.AppendLine(StringTable.StringPool.GetString(1120435) + MercatorApi.Api.TransfXml(myadr2, 70) + StringTable.StringPool.GetString(1120464));
											myxml.AppendLine(StringTable.StringPool.GetString(1120523));
										}
										myxml.AppendLine(StringTable.StringPool.GetString(1120552));
										myxml.AppendLine(StringTable.StringPool.GetString(1120573));
										myxml.AppendLine(StringTable.StringPool.GetString(1084828));
										myxml.AppendLine(StringTable.StringPool.GetString(1084845) + myfield5 + StringTable.StringPool.GetString(1031802));
										myxml.AppendLine(StringTable.StringPool.GetString(1084868));
										myxml.AppendLine(StringTable.StringPool.GetString(1120600));
										// Four columns are joined with double quotes as
										// separators. The quotes are stripped again before the
										// reference tests below.
										string mycomm = (myebque[StringTable.StringPool.GetString(1085292)].ToString() + "\"" + myebque[StringTable.StringPool.GetString(734122)].ToString() + "\"" + myebque[StringTable.StringPool.GetString(1120629)].ToString() + "\"" + myebque[StringTable.StringPool.GetString(1120646)].ToString()).Trim();
										string myref = null;
										// A structured reference is built from the digits of a
										// column. This needs three things: a boolean column is
										// set, the row is not CF_MOISPRELEVABLE, and myfield5
										// starts with a pooled prefix.
										if (Convert.ToBoolean(myebque[StringTable.StringPool.GetString(135729)]) && !Convert.ToBoolean(myebque["CF_MOISPRELEVABLE"]) && myfield5.StartsWith(StringTable.StringPool.GetString(249857)))
										{
											myref = MercatorApi.Api.NumOnly(myebque[StringTable.StringPool.GetString(1118634)].ToString());
										}
										else if (mycomm.Replace("\"", "").Length == 20 && mycomm.StartsWith(StringTable.StringPool.GetString(250438)) && mycomm.Replace("\"", "").EndsWith(StringTable.StringPool.GetString(250438)) && MercatorApi.Api.IsNumeric(mycomm.Replace("\"", "").Substring(3, 14)))
										{
											myref = mycomm.Replace("\"", "");
										}
										if (myref != null)
										{
											myxml.AppendLine(StringTable.StringPool.GetString(1084916));
											myxml.AppendLine(StringTable.StringPool.GetString(1084939));
											myxml.AppendLine(StringTable.StringPool.GetString(1084960));
											myxml.AppendLine(StringTable.StringPool.GetString(1087750));
											myxml.AppendLine(StringTable.StringPool.GetString(1087771));
											myxml.AppendLine(StringTable.StringPool.GetString(1087808));
											myxml.AppendLine(StringTable.StringPool.GetString(1087851));
											myxml.AppendLine(StringTable.StringPool.GetString(1087890));
											myxml.AppendLine(StringTable.StringPool.GetString(1087913) + myref + StringTable.StringPool.GetString(1087936));
											myxml.AppendLine(StringTable.StringPool.GetString(1085207));
											myxml.AppendLine(StringTable.StringPool.GetString(1085244));
											myxml.AppendLine(StringTable.StringPool.GetString(1085267));
										}
										else
										{
											// With no structured reference, the joined text goes
											// out as free text cut to 140 characters. It is left
											// out entirely when TransfXml yields an empty string.
											string mycommxml = MercatorApi.Api.TransfXml(mycomm, 140);
											if (mycommxml != "")
											{
												myxml.AppendLine(StringTable.StringPool.GetString(1084916));
												myxml.AppendLine(StringTable.StringPool.GetString(1085309) + mycommxml + StringTable.StringPool.GetString(1085332));
												myxml.AppendLine(StringTable.StringPool.GetString(1085267));
											}
										}
										myxml.AppendLine(@"</CdtTrfTxInf>");
										myre.Add(myebque["NUMEROPIECE"].ToString(), mymsgnum);
									}
									//On ferme pour chaque VD
									myxml.AppendLine(@"</PmtInf>");
								}
								//On ferme pour chaque client
								myxml.AppendLine(@"</CstmrCdtTrfInitn>");
								myxml.AppendLine(StringTable.StringPool.GetString(1085442));

								// The text, the path, the bank code and the reference map go to
								// CreateXmlFile with the pain.001 schema. A descriptor of format
								// XMLCT is added only when that call returns true.
								if (CreateXmlFile(myclient["CODEBQE"].ToString(), myfichier, myxml, myre,
									MercatorApi.Api.XsdEnum.XsdPain001))
								{Fichiers.Add(new XmlFileDescriptor(myfichier, myclient["CODEBQE"].ToString(), XmlFileDescriptor.XmlFileFormat.XMLCT));}
							}
						}
					}
				}
			}
			
			// The progress bar is removed here, after every selected pair is processed, whether or
			// not any file was written.
			Progress.ProgressDestroy();
			// When silent is false, a message is shown after the build. The files are
			// created in either case.
			if (!silent)
				Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 25), this);

			// The form is closed on this path before returning. The earlier returns leave it open.
			Close();

			return Fichiers;

		}
	}
}

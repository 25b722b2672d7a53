/*
 * Imports a received exchange document held in a DataSet as a new billing document of the opposite
 * kind: a received purchase becomes a sale and a received sale becomes a purchase. The method
 * first checks the DataSet's shape, the application kind and the header's looked-up value. It then
 * asks for a journal and loads default accounts. Next it matches every article row against
 * existing stock records and lets the user confirm in a dialog. Rows still unmatched become new
 * stock records. Last, it fills a BillingEngine from the header and detail tables and opens it in
 * a billing form.
 */
using System;
using System.Data.SqlTypes;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Linq;
using Microsoft.Win32;
using MercatorController;
using MercatorApi;
using RennoRio.Engine;
using RennoRio.Forms;
using RennoRio.Sig;
using RennoRio.Sig.Tools;
using RennoRio._Dialogs;
using System.Xml.Serialization;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.Forms.Gescom;
using RennoRio.Engine.Gescom;
using TypeVAEnum = RennoRio.Engine.Gescom.Billing.TypeVAEnum;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {
        internal static void ImportExchangeReceive(DataSet oData)
        {
            // Because && binds tighter than ||, the shape test needs: the expected DataSetName; a
            // non-empty first table; at least one table from each of two pairs; and the article
            // table. The table found from the first pair later decides sale versus purchase.
            if (oData.DataSetName != StringPool.GetString(138162) || !oData.Tables.Contains(StringPool.GetString(138435)) || oData.Tables[StringPool.GetString(138435)].Rows.Count == 0 || !oData.Tables.Contains(StringPool.GetString(625740)) && !oData.Tables.Contains(StringPool.GetString(625755)) || !oData.Tables.Contains(StringPool.GetString(131583)) && !oData.Tables.Contains(StringPool.GetString(625770)) || !oData.Tables.Contains(StringPool.GetString(138199)))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891)));
                return;
            }
            // The DataSet's own kind is chosen from which table of the first pair is present; the
            // engine built near the end uses the opposite kind.
            TypeVAEnum iTypeVA;
            if (oData.Tables.Contains(StringPool.GetString(625740)))
            {
                iTypeVA = TypeVAEnum.Sale;
            }
            else
            {
                iTypeVA = TypeVAEnum.Purchase;
            }
            // A sale DataSet is accepted only when the application kind is MFACT or MFD.
            if (iTypeVA == TypeVAEnum.Sale && Globals.ApplicationKind != MercatorAppl.MFACT && Globals.ApplicationKind != MercatorAppl.MFD)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 28));
                return;
            }

            // These three columns are filled while matching articles: a code, a localized text and
            // the whole matched stock DataRow. Later steps read them to find unmatched rows and to
            // feed InsertItem.
            DataColumn myColTC = oData.Tables[StringPool.GetString(138199)].Columns.Add(StringPool.GetString(4525), typeof(string));
            DataColumn myColID = oData.Tables[StringPool.GetString(138199)].Columns.Add(StringPool.GetString(4546), typeof(string));
            DataColumn myColArt = oData.Tables[StringPool.GetString(138199)].Columns.Add(StringPool.GetString(625787), typeof(DataRow));

            // The "A" or "V" suffix picks the header and detail tables for this kind; only the
            // header's first row is read.
            string sTypeVA = iTypeVA == TypeVAEnum.Purchase ? "A" : "V";
            DataRow rFactEnt = oData.Tables[StringPool.GetString(122198) + sTypeVA].Rows[0];

            // The looked-up value is later compared with the engine's currency and passed to
            // ChangeCurrency and xCours. An empty result stops the import and shows the header
            // value that failed.
            string sCompte = MercatorController.xFunctions.xLookUpString(StringPool.GetString(625804), StringPool.GetString(17453), rFactEnt[StringPool.GetString(138578)], StringPool.GetString(4610));
            sCompte = sCompte.TrimEnd();
            if (sCompte == "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(625819), StringPool.GetString(625860), StringPool.GetString(625905)) + StringPool.GetString(5503) + rFactEnt[StringPool.GetString(138578)].ToString());
                return;
            }

            // The value built from two header fields is written into the engine's footer row
            // later. If a record with the same value already exists, the user must agree before
            // going on.
            string sLCrName = rFactEnt[StringPool.GetString(23601)].ToString() + StringPool.GetString(5243) + rFactEnt[StringPool.GetString(26560)].ToString();

            if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(122198) + (iTypeVA == TypeVAEnum.Sale ? StringPool.GetString(12802) : StringPool.GetString(113909)), StringPool.GetString(30407), sLCrName, StringPool.GetString(4610)).TrimEnd() != "")
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(625940), StringPool.GetString(626017), StringPool.GetString(626104))))
                {
                    return;
                }
            }

            string sTitle = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(131047), StringPool.GetString(131080), StringPool.GetString(131115));
            AskPieceEnum askType;
            if (iTypeVA != TypeVAEnum.Sale)
            {
                askType = AskPieceEnum.V;
            }
            else
            {
                askType = AskPieceEnum.A;
            }
            // The journal prompt is seeded with an integer taken from the header; a null return
            // means the user cancelled.
            DialogAskPieceRet pieceRet = Dialogs.AskJournal(sTitle, askType, Convert.ToInt32(rFactEnt[StringPool.GetString(9782)]), false, StringPool.GetString(254184));
            if (pieceRet == null)
            {
                return;
            }

            string sComptePe = null;
            string sCompteTP = null;

            string sRef = oData.Tables[StringPool.GetString(138435)].Rows[0][StringPool.GetString(138501)].ToString();
            // The query text depends on sale versus purchase; a customizer implementing
            // IStringUpdater may rewrite it before it runs.
            string sSeek = string.Format(StringPool.GetString(626175), iTypeVA == TypeVAEnum.Sale ? StringPool.GetString(26589) : StringPool.GetString(26582), iTypeVA == TypeVAEnum.Sale ? StringPool.GetString(266697) : StringPool.GetString(266700));
            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is RennoRio.ICustomizers.IStringUpdater)
            {
                sSeek = ((RennoRio.ICustomizers.IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(sSeek);
            }

            var oParams = new List<MercatorApi.MercatorSqlParam>();
            oParams.Add(new MercatorSqlParam(StringPool.GetString(627231), sRef, System.Data.SqlDbType.Char));
            // The second parameter rebuilds the reference. If its first character is numeric, a
            // configured prefix from ParamsMap is followed by Api.NumOnly of the reference.
            // Otherwise its first two characters are followed by Api.NumOnly of it.
            oParams.Add(new MercatorSqlParam(StringPool.GetString(627250), Api.IsNumeric(Api.Left(sRef, 1)) ? Globals.ParamsMap[StringPool.GetString(249840)] + Api.NumOnly(sRef) : Api.Left(sRef, 2) + Api.NumOnly(sRef), System.Data.SqlDbType.Char));
            // An empty field in the first table's row is replaced by a fixed pool string so the
            // Char parameter never carries an empty value.
            oParams.Add(new MercatorSqlParam(StringPool.GetString(627269), oData.Tables[StringPool.GetString(138435)].Rows[0][StringPool.GetString(138467)].ToString() == "" ? StringPool.GetString(627288) : oData.Tables[StringPool.GetString(138435)].Rows[0][StringPool.GetString(138467)], System.Data.SqlDbType.Char));
            oParams.Add(new MercatorSqlParam(StringPool.GetString(627319), oData.Tables[StringPool.GetString(138435)].Rows[0][StringPool.GetString(138484)].ToString() == "" ? StringPool.GetString(627288) : oData.Tables[StringPool.GetString(138435)].Rows[0][StringPool.GetString(138484)], System.Data.SqlDbType.Char));

            // A null result aborts without a message; an empty result leaves both default accounts
            // null, and they are passed to the dialog that way.
            DataSet oResult = Api.Zselect(Globals.RepDataValue, sSeek, oParams);
            if (oResult == null)
            {
                return;
            }

            if (oResult.Tables[0].Rows.Count > 0)
            {
                sComptePe = oResult.Tables[0].Rows[0][StringPool.GetString(360834)].ToString().TrimEnd();
                sCompteTP = oResult.Tables[0].Rows[0][StringPool.GetString(360851)].ToString().TrimEnd();
            }

            SigStock sigArticle = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
            SigCli sigCli = (SigCli)_SigsStatic.SigByModule(_SigEnum.CLI);

            // The article loop only looks rows up; nothing is created here, and a null query
            // result aborts the whole import.
            Progress.ProgressCreate(oData.Tables[StringPool.GetString(138199)].Rows.Count);
            foreach (DataRow rArt in oData.Tables[StringPool.GetString(138199)].Rows)
            {
                Progress.ProgressIncrement(1);
                StringBuilder sbsql = new StringBuilder();

                var resParams = new List<MercatorApi.MercatorSqlParam>();
                // With this parameter set to the pool flag, the lookup uses the single code column
                // as a 10-character parameter. Otherwise it is built from up to three alternate
                // codes plus a final clause keyed on another article column.
                if (Globals.ParamsMap[StringPool.GetString(627338)] == StringPool.GetString(1878))
                {
                    sbsql.Append(StringPool.GetString(208845));
                    resParams.Add(new MercatorSqlParam(StringPool.GetString(30963), rArt[StringPool.GetString(4670)], System.Data.SqlDbType.Char, 10));
                }
                else
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        // Each non-empty alternate code adds one parameter and three query
                        // fragments formatted with (i, j). MFACT and MFD add a fourth fragment. If
                        // all three codes are empty, only the closing clauses remain.
                        if (rArt[StringPool.GetString(368468) + i].ToString() != "")
                        {
                            resParams.Add(new MercatorSqlParam(StringPool.GetString(2516) + i, rArt[StringPool.GetString(368468) + i], SqlDbType.Char));
                            for (int j = 1; j <= 3; j++)
                            {
                                sbsql.AppendFormat(StringPool.GetString(627359), i, j);
                            }

                            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
                            {
                                sbsql.AppendFormat(StringPool.GetString(627675), i);
                            }
                        }
                    }
                    sbsql.AppendLine(StringPool.GetString(628107));
                    resParams.Add(new MercatorSqlParam(StringPool.GetString(628210), rArt[StringPool.GetString(4593)], SqlDbType.Char));
                }
                sbsql.AppendLine(StringPool.GetString(628225));

                string sSeekArt = sbsql.ToString();
                if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is RennoRio.ICustomizers.IStringUpdater)
                {
                    sSeekArt = ((RennoRio.ICustomizers.IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(sSeekArt);
                }

                DataSet oSeekResult = Api.Zselect(Globals.RepDataValue, sSeekArt, resParams);

                // The progress window is destroyed before returning so an aborted lookup does not
                // leave it open.
                if (oSeekResult == null)
                {
                    Progress.ProgressDestroy();
                    return;
                }

                // Only the first matching stock row is used. It is trimmed, then stored whole,
                // with its code and its localized text copied into the added columns. Unmatched
                // rows keep DBNull there, which ToString turns into "".
                if (oSeekResult.Tables[0].Rows.Count > 0)
                {
                    Api.TrimEndDataTable(oSeekResult.Tables[0]);
                    rArt[StringPool.GetString(625787)] = oSeekResult.Tables[0].Rows[0];
                    rArt[StringPool.GetString(4525)] = oSeekResult.Tables[0].Rows[0][StringPool.GetString(4670)];
                    rArt[StringPool.GetString(4546)] = sigArticle.ResolveLocalizedText(oSeekResult.Tables[0].Rows[0], Globals.Langue.ToString());
                }
            }
            Progress.ProgressDestroy();

            // The dialog sees the partly matched DataSet and the default accounts; only OK
            // continues, and the account typed in its target box replaces sComptePe.
            using (GescomAskExchangeReceive dialog = new GescomAskExchangeReceive(iTypeVA, oData, sComptePe, sCompteTP))
            {
                dialog.ShowDialog(Globals.ScreenWindow);
                if (dialog.DialogResult != DialogResult.OK)
                {
                    return;
                }
                sComptePe = dialog.targetBox.Text;
            }
            // Rows whose added code column is still empty had no stock match and are created
            // below.
            List<DataRow> aNoArtColl = new List<DataRow>();
            foreach (DataRow rArt in oData.Tables[StringPool.GetString(138199)].Rows)
            {
                if (rArt[StringPool.GetString(4525)].ToString() == "")
                {
                    aNoArtColl.Add(rArt);
                }
            }

            if (aNoArtColl.Count > 0)
            {
                // The template query is run once, and its first table gives the column layout for
                // every new stock row. The query text gains an extra part when the stock signature
                // has that field.
                string sql = StringPool.GetString(628284);
                if (sigArticle.FieldList.ContainsKey(StringPool.GetString(251476)))
                {
                    sql += StringPool.GetString(628367);
                }

                DataSet oAddArticle = Api.Zselect(Globals.RepDataValue, sql);
                if (oAddArticle == null)
                {
                    return;
                }
                if (oAddArticle.Tables[0].Columns.Contains(StringPool.GetString(138305)))
                {
                    oAddArticle.Tables[0].Columns.Remove(StringPool.GetString(138305));
                }

                long iCptr = 0;
                // When the query returns a second table, its first row's counter plus one is kept,
                // e.g. 41 becomes 42. The table is then removed so only the template remains.
                if (oAddArticle.Tables.Count == 2)
                {
                    iCptr = Convert.ToInt64(oAddArticle.Tables[1].Rows[0][StringPool.GetString(628494)]) + 1;
                    oAddArticle.Tables.RemoveAt(1);
                }

                Progress.ProgressCreate(aNoArtColl.Count);
                foreach (DataRow rArt in aNoArtColl)
                {
                    Progress.ProgressIncrement(1);

                    // Each optional reference column is kept only if its value exists in its
                    // lookup table and is blanked otherwise. This stops a new stock record from
                    // pointing at unknown codes.
                    if (oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(184101)))
                    {
                        if (rArt[StringPool.GetString(184101)].ToString() != "")
                        {
                            if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(628509), StringPool.GetString(4610), rArt[StringPool.GetString(184101)], StringPool.GetString(4610)).TrimEnd() == "")
                            {
                                rArt[StringPool.GetString(184101)] = "";
                            }
                        }
                    }

                    // This lookup is filtered by the column checked just before, so the parent
                    // must be validated first. A parent blanked above makes the filter use an
                    // empty parent value.
                    if (oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(184080)))
                    {
                        if (rArt[StringPool.GetString(184080)].ToString() != "")
                        {
                            if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(628522), StringPool.GetString(4610), rArt[StringPool.GetString(184080)], StringPool.GetString(4610), oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(184101)) ? string.Format(StringPool.GetString(628539), Api.UnquoteSql(rArt[StringPool.GetString(184101)].ToString())) : "").TrimEnd() == "")
                            {
                                rArt[StringPool.GetString(184080)] = "";
                            }
                        }
                    }

                    if (oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(184059)))
                    {
                        if (rArt[StringPool.GetString(184059)].ToString() != "")
                        {
                            if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(628572), StringPool.GetString(4610), rArt[StringPool.GetString(184059)], StringPool.GetString(4610), oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(184080)) ? string.Format(StringPool.GetString(628589), Api.UnquoteSql(rArt[StringPool.GetString(184080)].ToString())) : "").TrimEnd() == "")
                            {
                                rArt[StringPool.GetString(184059)] = "";
                            }
                        }
                    }

                    // Nine indexed pairs are checked the same way, with the second column of each
                    // pair filtered by the first column of the same index.
                    for (int i = 1; i <= 9; i++)
                    {
                        if (oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(628626) + i))
                        {
                            if (rArt[StringPool.GetString(628626) + i].ToString() != "")
                            {
                                if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(628643), StringPool.GetString(4610), rArt[StringPool.GetString(628626) + i], StringPool.GetString(4610)).TrimEnd() == "")
                                {
                                    rArt[StringPool.GetString(628626) + i] = "";
                                }
                            }
                        }

                        if (oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(628656) + i))
                        {
                            if (rArt[StringPool.GetString(628656) + i].ToString() != "")
                            {
                                if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(628675), StringPool.GetString(4610), rArt[StringPool.GetString(628656) + i], StringPool.GetString(4610), oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(628626) + i) ? string.Format(StringPool.GetString(628690), Api.UnquoteSql(rArt[StringPool.GetString(628626) + i].ToString())) : "").TrimEnd() == "")
                                {
                                    rArt[StringPool.GetString(628656) + i] = "";
                                }
                            }
                        }
                    }

                    // Nine more indexed columns are checked, each lookup filtered by a pool string
                    // joined to its index.
                    for (int i = 1; i <= 9; i++)
                    {
                        if (oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(628721) + i))
                        {
                            if (rArt[StringPool.GetString(628721) + i].ToString() != "")
                            {
                                if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(628732), StringPool.GetString(17453), rArt[StringPool.GetString(628721) + i], StringPool.GetString(17453), StringPool.GetString(23590) + i.ToString()).TrimEnd() == "")
                                {
                                    rArt[StringPool.GetString(628721) + i] = "";
                                }
                            }
                        }
                    }

                    if (oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(253230)))
                    {
                        if (rArt[StringPool.GetString(253230)].ToString() != "")
                        {
                            if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(4661), StringPool.GetString(4610), rArt[StringPool.GetString(253230)], StringPool.GetString(4610)).TrimEnd() == "")
                            {
                                rArt[StringPool.GetString(253230)] = "";
                            }
                        }
                    }

                    if (oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(369176)))
                    {
                        if (rArt[StringPool.GetString(369176)].ToString() != "")
                        {
                            if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(628749), StringPool.GetString(17453), rArt[StringPool.GetString(369176)], StringPool.GetString(17453)).TrimEnd() == "")
                            {
                                rArt[StringPool.GetString(369176)] = "";
                            }
                        }
                    }

                    // Each suffix in the comma-separated list names one column to check. The check
                    // runs against the accounting table when MercatorComptaAvailable is set, else
                    // against ExternalGenTable when AnyComptaAvailable is set. With neither, the
                    // value is kept unchecked.
                    string[] aCat = StringPool.GetString(628762).Split(',');
                    foreach (string str in aCat)
                    {
                        if (oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(209975) + str))
                        {
                            if (rArt[StringPool.GetString(209975) + str].ToString() != "")
                            {
                                if (Globals.MercatorComptaAvailable)
                                {
                                    if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(77018), StringPool.GetString(71954), rArt[StringPool.GetString(209975) + str], StringPool.GetString(71954)).TrimEnd() == "")
                                    {
                                        rArt[StringPool.GetString(209975) + str] = "";
                                    }
                                }
                                else if (Globals.AnyComptaAvailable)
                                {
                                    if (MercatorController.xFunctions.xLookupLocalString(Globals.ExternalGenTable, string.Format(StringPool.GetString(180749), Api.UnquoteSql(rArt[StringPool.GetString(209975) + str].ToString())), StringPool.GetString(107768)).TrimEnd() == "")
                                    {
                                        rArt[StringPool.GetString(209975) + str] = "";
                                    }
                                }
                            }
                        }
                    }

                    // This column is kept only when its upper-cased value is a key of the customer
                    // signature's FieldList.
                    if (oData.Tables[StringPool.GetString(138199)].Columns.Contains(StringPool.GetString(239558)))
                    {
                        if (rArt[StringPool.GetString(239558)].ToString() != "")
                        {
                            if (!sigCli.FieldList.ContainsKey(rArt[StringPool.GetString(239558)].ToString().ToUpper()))
                            {
                                rArt[StringPool.GetString(239558)] = "";
                            }
                        }
                    }

                    string sIdA = "";
                    // NewId is called again until it yields a non-empty identifier for this
                    // article row.
                    while (sIdA == "")
                    {
                        sIdA = sigArticle.NewId(rArt[StringPool.GetString(4593)].ToString(), sigArticle.customizer, rArt);
                    }

                    // The new row starts from the template layout with its content reset. Two
                    // columns get today's date, two get the current user id and one gets the
                    // counter, each only if the template has it.
                    DataRow rNewArt = oAddArticle.Tables[0].NewRow();
                    Api.DataRowResetContent(rNewArt, true);
                    if (oAddArticle.Tables[0].Columns.Contains(StringPool.GetString(138399)))
                    {
                        rNewArt[StringPool.GetString(138399)] = DateTime.Today;
                    }

                    if (oAddArticle.Tables[0].Columns.Contains(StringPool.GetString(138420)))
                    {
                        rNewArt[StringPool.GetString(138420)] = DateTime.Today;
                    }

                    if (oAddArticle.Tables[0].Columns.Contains(StringPool.GetString(138359)))
                    {
                        rNewArt[StringPool.GetString(138359)] = Globals.UserIdValue;
                    }

                    if (oAddArticle.Tables[0].Columns.Contains(StringPool.GetString(138378)))
                    {
                        rNewArt[StringPool.GetString(138378)] = Globals.UserIdValue;
                    }

                    if (oAddArticle.Tables[0].Columns.Contains(StringPool.GetString(138338)))
                    {
                        rNewArt[StringPool.GetString(138338)] = iCptr;
                    }

                    // Signature defaults are merged in before any imported values, so imported
                    // values copied afterwards take precedence.
                    DataRow rDefVal = sigArticle.DefaultValues();
                    if (rDefVal != null)
                    {
                        Api.DataRowMerge(rNewArt, rDefVal);
                    }

                    // A column is copied only when its name, upper-cased, is a stock field of the
                    // matching kind and its value means something. That means non-empty text, a
                    // date on or after 1900-01-01, true, or a non-zero number; anything else is
                    // skipped so the default stays.
                    foreach (DataColumn col in oData.Tables[StringPool.GetString(138199)].Columns)
                    {
                        string sCol = col.ColumnName.ToUpper();
                        if (col.DataType == typeof(string) && sigArticle.FieldList.ContainsKey(sCol) && sigArticle.FieldList[sCol].IsString && rArt[col].ToString() != "")
                        {
                        }
                        else if (col.DataType == typeof(DateTime) && sigArticle.FieldList.ContainsKey(sCol) && sigArticle.FieldList[sCol].IsDatetime && Convert.ToDateTime(rArt[col]) >= new DateTime(1900, 1, 1))
                        {
                        }
                        else if (col.DataType == typeof(bool) && sigArticle.FieldList.ContainsKey(sCol) && sigArticle.FieldList[sCol].IsBoolean && Convert.ToBoolean(rArt[col]))
                        {
                        }
                        else
                        {
                            if (Api.TypeIsNumeric(col.DataType) && sigArticle.FieldList.ContainsKey(sCol) && sigArticle.FieldList[sCol].IsNumeric && Convert.ToDouble(rArt[col]) != 0)
                            {
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // A copy that the row rejects is ignored, leaving that column as it was.
                        try
                        {
                            rNewArt[sCol] = rArt[sCol];
                        }
                        catch { }
                    }

                    // The identifier is set after copying so an imported column of the same name
                    // cannot replace it.
                    rNewArt[StringPool.GetString(4670)] = sIdA;

                    var sqlorms_ART_ORM = new List<MercatorApi.MercatorSqlParam>();
                    // One parameter per stock field. Unbounded strings and one named field go as
                    // Text, and fixed-length strings as Char cut to their length. Other strings go
                    // as VarChar, and the SQL Server system type ids 34, 165 and 173 as Image,
                    // VarBinary and Binary. Everything else lets the parameter infer its type.
                    foreach (KeyValuePair<string, FieldDescriptor> field in sigArticle.FieldList)
                    {
                        if (field.Key == StringPool.GetString(628769) || (field.Value.IsString && field.Value.Length == Int32.MaxValue))
                        {
                            sqlorms_ART_ORM.Add(new MercatorApi.MercatorSqlParam(StringPool.GetString(84286) + field.Key, rNewArt[field.Key].ToString(), System.Data.SqlDbType.Text));
                        }
                        else if ((field.Value.IsString && field.Value.Length > 0 && field.Value.Length < Int32.MaxValue))
                        {
                            sqlorms_ART_ORM.Add(new MercatorApi.MercatorSqlParam(StringPool.GetString(84286) + field.Key, Api.Left(rNewArt[field.Key].ToString(), field.Value.Length), System.Data.SqlDbType.Char, field.Value.Length));
                        }
                        else if (field.Value.IsString)
                        {
                            sqlorms_ART_ORM.Add(new MercatorApi.MercatorSqlParam(StringPool.GetString(84286) + field.Key, rNewArt[field.Key], System.Data.SqlDbType.VarChar));
                        }
                        else if (field.Value.Xtype == 34)
                        {
                            sqlorms_ART_ORM.Add(new MercatorApi.MercatorSqlParam(StringPool.GetString(84286) + field.Key, rNewArt[field.Key], System.Data.SqlDbType.Image));
                        }
                        else if (field.Value.Xtype == 165)
                        {
                            sqlorms_ART_ORM.Add(new MercatorApi.MercatorSqlParam(StringPool.GetString(84286) + field.Key, rNewArt[field.Key], System.Data.SqlDbType.VarBinary));
                        }
                        else if (field.Value.Xtype == 173)
                        {
                            sqlorms_ART_ORM.Add(new MercatorApi.MercatorSqlParam(StringPool.GetString(84286) + field.Key, rNewArt[field.Key], System.Data.SqlDbType.Binary));
                        }
                        else
                        {
                            sqlorms_ART_ORM.Add(new MercatorApi.MercatorSqlParam(StringPool.GetString(84286) + field.Key, rNewArt[field.Key]));
                        }
                    }

                    // The insert query returns the stored row. A null or empty result aborts the
                    // remaining creations and the import, after closing the progress window.
                    DataSet oIdResult = Api.Zselect(Globals.RepDataValue, sigArticle.label + StringPool.GetString(628786), sqlorms_ART_ORM);
                    if (oIdResult == null || oIdResult.Tables[0].Rows.Count == 0)
                    {
                        Progress.ProgressDestroy();
                        return;
                    }

                    // The created row is trimmed and stored like a matched one, so detail lines
                    // can find it the same way.
                    Api.TrimEndDataTable(oIdResult.Tables[0]);
                    rArt[StringPool.GetString(4525)] = oIdResult.Tables[0].Rows[0][StringPool.GetString(4670)];
                    rArt[StringPool.GetString(625787)] = oIdResult.Tables[0].Rows[0];
                }
                Progress.ProgressDestroy();
            }

            // The engine's kind is the opposite of the DataSet's: Purchase data gives a Sale
            // engine and vice versa. A null WorkingData means creation failed; the error is shown
            // and the engine disposed.
            BillingEngine oEngine = BillingEngine.CreateEngine(iTypeVA == TypeVAEnum.Purchase ? TypeVAEnum.Sale : TypeVAEnum.Purchase, Convert.ToInt32(rFactEnt[StringPool.GetString(9782)]), pieceRet.Journal, BillingEngine.ContextEnum.ExchangeReceive);
            if (oEngine.WorkingData == null)
            {
                Dialogs.Stop(oEngine.LastError);
                oEngine.Dispose();
                return;
            }

            Boolean bRetour = true;
            // The customer or supplier is applied before the header is merged into PIEDS; the
            // header merge passes four column names to DataRowMerge.
            bRetour = oEngine.ApplyCustomerSupplier(sComptePe);
            Api.DataRowMerge(oEngine.PIEDS, oData.Tables[StringPool.GetString(122198) + sTypeVA].Rows[0], true, StringPool.GetString(94174), StringPool.GetString(94189), StringPool.GetString(69816), StringPool.GetString(152082));

            // In a purchase engine a value of 6 in this footer column is replaced by 1.
            if (oEngine.TypeVA == TypeVAEnum.Purchase)
            {
                if (Convert.ToInt32(oEngine.PIEDS[StringPool.GetString(26779)]) == 6)
                {
                    oEngine.PIEDS[StringPool.GetString(26779)] = 1;
                }
            }

            oEngine.PIEDS[StringPool.GetString(30407)] = sLCrName;
            // When the looked-up currency differs from the footer's, the currency is changed. The
            // rate is taken at the footer date from xCours, or as its inverse when ConverInv is
            // set (a quote of 1.25 gives 0.8).
            if (sCompte != oEngine.PIEDS[StringPool.GetString(33167)].ToString())
            {
                bool fRet = oEngine.ChangeCurrency(sCompte, rFactEnt[StringPool.GetString(138578)].ToString());
                if (!oEngine.ConverInv)
                {
                    oEngine.PIEDS[StringPool.GetString(29513)] = MercatorController.xFunctions.xCours(sCompte, Convert.ToDateTime(oEngine.PIEDS[StringPool.GetString(33195)]));
                }
                else
                {
                    oEngine.PIEDS[StringPool.GetString(29513)] = 1d / MercatorController.xFunctions.xCours(sCompte, Convert.ToDateTime(oEngine.PIEDS[StringPool.GetString(33195)]));
                }
            }

            // For engine Type 1, a date is derived from the footer date plus a period. The period
            // comes from the footer column when present and non-empty, otherwise from the third
            // party's column, otherwise "".
            if (oEngine.Type == 1)
            {
                string sPeriod = oEngine.PIEDS.Table.Columns.Contains(StringPool.GetString(628867)) && oEngine.PIEDS[StringPool.GetString(628867)].ToString() != "" ? oEngine.PIEDS[StringPool.GetString(628867)].ToString() : oEngine.TIERS != null ? oEngine.TIERS[oEngine.signature.Letter1 + StringPool.GetString(151856)].ToString() : "";
                oEngine.PIEDS[StringPool.GetString(60604)] = Api.AddDate(Convert.ToDateTime(oEngine.PIEDS[StringPool.GetString(33195)]), sPeriod);
            }

            // The user's own value is preferred; when it is empty, the third party's column is
            // used if it exists, else "".
            oEngine.PIEDS[StringPool.GetString(151768)] = (Globals.CurrentUser[StringPool.GetString(151768)].ToString() == "" ? (oEngine.TIERS != null && oEngine.TIERS.Table.Columns.Contains(oEngine.signature.Letter1 + StringPool.GetString(628886)) ? oEngine.TIERS[oEngine.signature.Letter1 + StringPool.GetString(628886)] : "") : Globals.CurrentUser[StringPool.GetString(151768)]);
            // The header holds a column name, not a value: each detail row's quantity passed to
            // InsertItem is read from the column it names.
            String sSens = oData.Tables[StringPool.GetString(122198) + sTypeVA].Rows[0][StringPool.GetString(138593)].ToString();

            // Every detail row becomes an engine line. Rows with no article code, or whose code
            // matches no article row, stay as plain merged lines.
            foreach (DataRow rDetail in oData.Tables[StringPool.GetString(122413) + sTypeVA].Rows)
            {
                int iPos = oEngine.AppendLine();
                Api.DataRowMerge(oEngine.LIGNES.Rows[iPos], rDetail);

                if (rDetail[StringPool.GetString(4525)].ToString() == "")
                {
                    continue;
                }

                DataRow[] rows = oData.Tables[StringPool.GetString(138199)].Select(string.Format(StringPool.GetString(239537), Api.UnquoteSql(rDetail[StringPool.GetString(4525)].ToString())));
                if (rows.Length == 0)
                {
                    continue;
                }
                DataRow rSeekArt = (DataRow)(rows[0])[StringPool.GetString(625787)];
                // With the serial setting at 2 or more and serials required, the serial column of
                // the line is cleared.
                if (Api.ValSafeInt(Globals.ParamsMap[StringPool.GetString(2608)]) >= 2)
                {
                    if (oEngine.SerialsRequired)
                    {
                        oEngine.LIGNES.Rows[iPos][StringPool.GetString(15270)] = "";
                    }
                }
                // These values are saved from the merged line before InsertItem, which may
                // overwrite them from the article. They are written back only when the insert
                // succeeds, and the unit-price value is rounded to NDecPu decimals.
                double dQte = Convert.ToDouble(oEngine.LIGNES.Rows[iPos][StringPool.GetString(122070)]);
                double dPu = oEngine.billing.FieldListLignes.ContainsKey(StringPool.GetString(213757)) ? Convert.ToDouble(oEngine.LIGNES.Rows[iPos][StringPool.GetString(140167)]) : 0;
                double dMt = oEngine.billing.FieldListLignes.ContainsKey(StringPool.GetString(213772)) ? Convert.ToDouble(oEngine.LIGNES.Rows[iPos][StringPool.GetString(140182)]) : 0;
                double dCode = oEngine.billing.FieldListLignes.ContainsKey(StringPool.GetString(213787)) ? Convert.ToDouble(oEngine.LIGNES.Rows[iPos][StringPool.GetString(140197)]) : 0;
                double dDecPu = Math.Round(Convert.ToDouble(oEngine.LIGNES.Rows[iPos][StringPool.GetString(4628)]), oEngine.NDecPu);
                String sDescription = oEngine.LIGNES.Rows[iPos][StringPool.GetString(4546)].ToString();
                // The value saved here comes from the engine's quantity column when the detail
                // table has that column, else from another fixed column.
                double dPrixVente = oData.Tables[StringPool.GetString(122413) + sTypeVA].Columns.Contains(oEngine.quantityColumn) ? Convert.ToDouble(oEngine.LIGNES.Rows[iPos][oEngine.quantityColumn]) : Convert.ToDouble(oEngine.LIGNES.Rows[iPos][StringPool.GetString(539)]);

                // A failed insert keeps the line but prefixes its description with a marker string
                // so the user can spot it.
                if (!oEngine.InsertItem(rSeekArt, oEngine.LIGNES.Rows[iPos], Convert.ToDouble(rDetail[sSens])))
                {
                    oEngine.LIGNES.Rows[iPos][StringPool.GetString(4546)] = StringPool.GetString(628901) + sDescription;
                }
                else
                {
                    oEngine.LIGNES.Rows[iPos][StringPool.GetString(4628)] = dDecPu;
                    oEngine.LIGNES.Rows[iPos][StringPool.GetString(122070)] = dQte;
                    if (oEngine.billing.FieldListLignes.ContainsKey(StringPool.GetString(213757)))
                    {
                        oEngine.LIGNES.Rows[iPos][StringPool.GetString(140167)] = dPu;
                    }
                    if (oEngine.billing.FieldListLignes.ContainsKey(StringPool.GetString(213772)))
                    {
                        oEngine.LIGNES.Rows[iPos][StringPool.GetString(140182)] = dMt;
                    }
                    if (oEngine.billing.FieldListLignes.ContainsKey(StringPool.GetString(213787)))
                    {
                        oEngine.LIGNES.Rows[iPos][StringPool.GetString(140197)] = dCode;
                    }
                    oEngine.LIGNES.Rows[iPos][StringPool.GetString(4546)] = sDescription;
                    // The saved quantity-column value is restored only when that parameter exists
                    // and equals the pool flag.
                    if (Globals.ParamsMap.ContainsKey(StringPool.GetString(628906)))
                    {
                        if (Globals.ParamsMap[StringPool.GetString(628906)] == StringPool.GetString(1878))
                        {
                            oEngine.LIGNES.Rows[iPos][oEngine.quantityColumn] = dPrixVente;
                        }
                    }
                }
            }

            // Totals are recomputed after all lines are in; the engine is handed to the billing
            // form and is not disposed here.
            Boolean fRet3 = oEngine.UpdateAmounts();
            Form fFormt = Globals.Main.ShowBillingNewInThread(oEngine);
        }
    }
}

/*
 * Resolves a key typed by the user to a single data row, or to null when nothing is found,
 * something is blocked or the user picks nothing. FindRecord first normalizes the key according to
 * Globals.ParamsMap, lets an optional before-search handler rewrite it, and then builds filter
 * conditions from the current user's settings and from which fields exist in _fieldList. Exact
 * matches on the keyword or VAT-number tag return at once; otherwise a LIKE clause is built, the
 * browse form is shown, and the chosen key is read back from the article table.
 * SearchInSelnoraOrLegacy picks between Search and a command sent through Globals.TunnelInstance.
 */
using System;
using System.Data;
using System.Windows.Forms;
using RennoRio.Sig;
using RennoRio.Sig.SigClasses;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Billing;
using RennoRio.Validators;
using MercatorApi;

namespace RennoRio.Sig
{
    public abstract partial class SigBase
    {
        /// <summary>
        /// The out argument e holds the handler's event args, so the caller can inspect what the
        /// handler changed; it is null when no handler is registered.
        /// </summary>
        internal DataRow FindRecord(string key, string compl_where, Form formContext, out BeforeSearchEventArgs e)
        {
            // The raw text is kept so the handler receives the key both as typed and as
            // normalized.
            string originalKey = key;
            // Every later comparison and query uses the upper-cased, trimmed key.
            key = key.ToUpper().Trim();
            if (Globals.ParamsMap.ContainsKey("T4_F6TOUCHE"))
            {
                if (Globals.ParamsMap["T4_F6TOUCHE"] == "Y")
                {
                    // The converted key is used only when the conversion keeps the same length;
                    // otherwise the key is left as it is.
                    if (key.Length == Api.ToKeybFr(key).Length)
                    {
                        key = Api.ToKeybFr(key);
                    }
                }
            }

            if (moduleKind == _SigEnum.STOCK)
            {
                if (Globals.ParamsMap.ContainsKey("T4_F6TOUCHEMINUSCULE"))
                {
                    if (Globals.ParamsMap["T4_F6TOUCHEMINUSCULE"] == "Y")
                    {
                        key = Api.Trim0(key);
                    }
                }
            }

            // ffsearch feeds the FFSEARCH filter further down, which is added only when the value
            // is non-empty and the field exists.
            string ffsearch = GetPiedsCode(formContext);

            string Selection = "";
            string browseWhereClause = null;

            // Assigned up front because an out parameter must be set on every return path,
            // including the early null returns.
            e = null;

            if (beforeSearchHandler != null)
            {
                e = new BeforeSearchEventArgs(originalKey, key, compl_where, formContext);

                beforeSearchHandler(this, e);

                // A non-empty DesiredWhereClause is used as the browse clause verbatim, so every
                // filter and tag lookup in the block below is skipped.
                if (!String.IsNullOrEmpty(e.DesiredWhereClause))
                {
                    browseWhereClause = e.DesiredWhereClause;
                }

                key = e.Key;
                compl_where = e.ComplWhere;
            }

            if (browseWhereClause == null)
            {
                if (compl_where.Trim() != "")
                {
                    // The caller's condition is wrapped as " and (...)" so it can be appended
                    // after other conditions; an empty string stays empty, so the check near the
                    // end also skips it.
                    compl_where = " and (" + compl_where + ")";
                }

                if (Globals.CurrentUser["PT_VENTE"].ToString() != "")
                {
                    if (_fieldList.ContainsKey(Letter1 + "TAR_ID369"))
                    {
                        // For example, a PT_VENTE of 12 keeps only rows whose TAR_ID369 is 12 or
                        // whose value is zero or negative.
                        compl_where += " and (TAR_ID369 = " + Convert.ToInt64(Globals.CurrentUser["PT_VENTE"]).ToString() + " or " + Letter1.ToLower() + "TAR_ID369 <= 0 ) ";
                    }
                }

                // Users with a USER_FONCTION below 99 only see rows whose CHAMP UTIL244 is no
                // higher than their own level; a level of 99 or more skips this filter.
                if (Convert.ToInt32(Globals.CurrentUser["USER_FONCTION"]) < 99)
                {
                    if (_fieldList.ContainsKey(Letter1 + "CHAMP UTIL244"))
                    {
                        compl_where += " and (" + Letter1.ToLower() + "CHAMP UTIL244 <=" + Convert.ToInt32(Globals.CurrentUser["USER_FONCTION"]).ToString() + ")";
                    }
                }

                if (!string.IsNullOrEmpty(ffsearch))
                {
                    if (_fieldList.ContainsKey(Letter1 + "FFSEARCH170"))
                    {
                        Selection = String.Format(" and {0}FFSEARCH = '{1}'", Letter1.ToLower(), Api.UnquoteSql(ffsearch));
                        compl_where += Selection;
                    }
                }

                // Blocked rows are filtered out only when the field is declared boolean, because
                // the clause compares it with 0.
                if (_fieldList.ContainsKey(Letter1 + "ISABLOCKED185"))
                {
                    if (_fieldList[Letter1 + "ISABLOCKED185"].IsBoolean)
                    {
                        compl_where = compl_where + " and (" + Letter1 + "ISABLOCKED185 = 0)";
                    }
                }

                bool IsDefaultTag = false;
                // && binds tighter than ||, so non-stock modules always enter this block, while
                // stock modules enter only when T_CODE_BARRE is not "Y" and the form is not a
                // BillingForm; the T_CODE_BARRE lookup is reached only for stock modules.
                if (Module != _SigEnum.STOCK || Globals.ParamsMap["T_CODE_BARRE"] != "Y" && !(formContext is BillingForm))
                {
                    if ((Module != _SigEnum.GEN) && (Module != _SigEnum.ANA))
                    {
                        #region mot clé

                        // This is an exact keyword lookup against TAG01 with the caller's
                        // restrictions applied; the first matching row wins and the browse form is
                        // never shown.
                        DataSet d2 = Api.Zselect(Globals.RepDataValue, "SELECT * FROM " + description + "." + Module.ToString() + "OATAG WHERE " + Letter1 + "TAG01 = @1" + compl_where, new MercatorSqlParam("1", key, SqlDbType.Char));

                        // A null dataset ends the whole search rather than falling through to the
                        // browse.
                        if (d2 == null)
                        {
                            return null;
                        }

                        if (d2.Tables[0].Rows.Count > 0)
                        {
                            if (_fieldList.ContainsKey(Letter1 + "ISABLOCKED185"))
                            {
                                // A matching but blocked row returns null instead of continuing to
                                // the LIKE search.
                                if (Convert.ToBoolean(d2.Tables[0].Rows[0][Letter1 + "ISABLOCKED185"]))
                                {
                                    return null;
                                }
                            }

                            return d2.Tables[0].Rows[0];
                        }
                        #endregion
                    }
                }

                if (_fieldList.ContainsKey(Letter1 + "VATNO963"))
                {
                    // Keys of seven or more characters are checked as VAT numbers; CheckVatNo can
                    // rewrite VatNo through ref, and the rewritten value is what gets compared
                    // with TAG02.
                    if (key.Length >= 7)
                    {
                        string VatNo = key;
                        if (ControlValidator.CheckVatNo(ref VatNo, true))
                        {
                            DataSet d3 = Api.Zselect(Globals.RepDataValue, "SELECT * FROM " + description + "." + Module.ToString() + "OATAG WHERE " + Letter1 + "TAG02 = @1" + compl_where, new MercatorSqlParam("1", VatNo, SqlDbType.Char));

                            if (d3 == null)
                            {
                                return null;
                            }

                            if (d3.Tables[0].Rows.Count > 0)
                            {
                                if (_fieldList.ContainsKey(Letter1 + "ISABLOCKED185"))
                                {
                                    if (Convert.ToBoolean(d3.Tables[0].Rows[0][Letter1 + "ISABLOCKED185"]))
                                    {
                                        return null;
                                    }
                                }

                                return d3.Tables[0].Rows[0];
                            }
                        }
                    }
                }

                string whereKey = "";

                // whereKey is a format template whose {0} placeholders all receive the same key
                // pattern later on.
                if (Module == _SigEnum.STOCK)
                {
                    whereKey = "( [ART_CDART101] like '{0}' or [ART_BARCODE922] like '{0}' ";
                }
                else
                {
                    whereKey = "((" + Letter1 + "KEY34 like '{0}'" + ")";
                }

                // For each of TAG1 to TAG3, a LIKE condition is added when any language has a
                // non-empty T_KEYWORD parameter; the break stops after the first such language, so
                // each tag is added at most once.
                for (int i = 1; i <= 3; i++)
                {
                    foreach (ApiLangues ApiLangue in Enum.GetValues(typeof(ApiLangues)))
                    {
                        string VarKey = "T_KEYWORD" + i.ToString() + "_" + Letter1 + "_" + ApiLangue;
                        if (Globals.ParamsMap.ContainsKey(VarKey))
                        {
                            if (Globals.ParamsMap[VarKey] != "")
                            {
                                whereKey += " or (" + Letter1 + "TAG" + i.ToString() + " like '{0}' )";
                                break;
                            }
                        }
                    }
                }

                if (Module == _SigEnum.GEN || Module == _SigEnum.ANA)
                {
                    whereKey = whereKey + " or (" + Letter1 + "EXTERNALCODE like '{0}' )";
                }

                // Closes the group. With Letter1 "C" and only keyword 1 configured, the template
                // becomes "((CKEY34 like '{0}') or (CTAG1 like '{0}' ))".
                whereKey += ")";

                // When the T2_F7_pgm option is on, the template is wrapped in one more group. On a
                // purchase document with a tariff, a TAR_ID369 filter is added inside it.
                // IsDefaultTag tells the next block that the group already exists.
                if (Module == _SigEnum.STOCK)
                {
                    if (Globals.MercatorAppl == MercatorAppl.MFACT || Globals.MercatorAppl == MercatorAppl.MFD)
                    {
                        if (Globals.ParamsMap.ContainsKey("T2_F7_pgm"))
                        {
                            if (Globals.ParamsMap["T2_F7_pgm"] == "Y")
                            {
                                string F7Filter = "";

                                if (formContext is BillingForm)
                                {
                                    BillingForm b = (BillingForm)formContext;

                                    if (b.BillingEngine.TypeVA == TypeVAEnum.Purchase)
                                    {
                                        if (b.BillingEngine.PIEDS["TAR_ID369"].ToString() != "")
                                        {
                                            F7Filter = String.Format(" and ( TAR_ID369={0} or TAR_ID369 <=0 ) ", Convert.ToInt64(b.BillingEngine.PIEDS["TAR_ID369"]).ToString());
                                        }
                                    }
                                }

                                whereKey = "( " + whereKey + " " + F7Filter + " ) ";
                                IsDefaultTag = true;
                            }
                        }
                    }
                }

                // On a sale document with a client, when T4_F7BROWDEVC is "Y", the key condition
                // is also required to match the client's NA value anywhere inside ar.
                if (Module == _SigEnum.STOCK)
                {
                    if (formContext != null)
                    {
                        if (formContext is BillingForm)
                        {
                            if (Globals.ParamsMap.ContainsKey("T4_F7BROWDEVC"))
                            {
                                if (Globals.ParamsMap["T4_F7BROWDEVC"] == "Y")
                                {
                                    BillingForm b = (BillingForm)formContext;
                                    if (b.BillingEngine != null)
                                    {
                                        if (b.BillingEngine.TypeVA == TypeVAEnum.Sale)
                                        {
                                            if (b.BillingEngine.Client != null)
                                            {
                                                if (!IsDefaultTag)
                                                {
                                                    whereKey = "( " + whereKey + ")";
                                                }

                                                string F7Filter = string.Format("( ar like '%{0}%' )", Api.UnquoteSql(b.BillingEngine.Client["NA"].ToString()));
                                                whereKey = whereKey + " and ( " + F7Filter + " )";
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

                // The trailing % turns every LIKE into a prefix match; for example, key "AB"
                // matches codes starting with "AB".
                key += "%";

                // String.Format fills each {0} placeholder in whereKey with the quoted key
                // pattern.
                whereKey = String.Format(whereKey, Api.UnquoteSql(key));

                // Blocked rows are excluded here whenever the field exists, without the boolean
                // check used for compl_where above.
                if (_fieldList.ContainsKey(Letter1 + "ISABLOCKED185"))
                {
                    string finalWK = "( " + whereKey + " and " + Letter1 + "" + "ISABLOCKED185 = 0 ) ";
                    whereKey = finalWK;
                }

                // The caller's and user conditions come after the grouped key conditions, so their
                // "and" applies to the whole key match.
                if (compl_where != "")
                {
                    whereKey = "( " + whereKey + ")" + compl_where;
                }

                browseWhereClause = whereKey;
            }

            string browseOrder = "";

            // The browse order comes from T_LISTSTART_ plus Letter1 when it is set and non-empty;
            // in every other case it is Letter1 plus "CART".
            if (Globals.ParamsMap.ContainsKey("T_LISTSTART_" + Letter1))
            {
                if (Globals.ParamsMap["T_LISTSTART_" + Letter1] != "")
                {
                    browseOrder = Globals.ParamsMap["T_LISTSTART_" + Letter1];
                }
                else
                {
                    browseOrder = Letter1 + "CART";
                }
            }
            else
            {
                browseOrder = Letter1 + "CART";
            }

            // An empty string back from the browse form means the user made no choice.
            string SelectedKey = ShowBrowseForm(browseWhereClause, browseOrder, "", SigBrowseSearchType.KeySearch, "");

            if (SelectedKey == "")
            {
                return null;
            }

            // The chosen key is read back by exact KEY34 match so that the caller gets the full
            // row from the article table.
            DataSet ds = Api.Zselect(Globals.RepDataValue, "SELECT * FROM " + description + "." + Module.ToString() + "ATARTICLE WHERE " + Letter1 + "KEY34 = @1", new MercatorSqlParam("1", SelectedKey, SqlDbType.Char));

            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            return ds.Tables[0].Rows[0];
        }

        /// <summary>
        /// The base version adds no filter; subclasses can override it to return one based on the
        /// calling form.
        /// </summary>
        protected virtual internal string extraFilterByFormContext(Form formContext)
        {
            return "";
        }

        /// <summary>
        /// Same as the overload below, with no form context.
        /// </summary>
        public DataRow SearchInSelnoraOrLegacy(string key, string compl_where, nint callingWindowHandle)
        {
            return SearchInSelnoraOrLegacy(key, compl_where, null, callingWindowHandle);
        }

        public DataRow SearchInSelnoraOrLegacy(string key, string compl_where, Form formContext, nint callingWindowHandle)
        {
            // When the module is handled by Selnora, the search is delegated to Search and the
            // tunnel is not used.
            if (_Divers.IsModuleSelnora("ml_mod_p"))
            {
                return Search(key, compl_where, formContext);
            }

            if (Globals.TunnelInstance != null)
            {
                // The search command is built from the module kind, the key passed through
                // Api.UnquoteFox, and the lower-cased first letter of the module kind, then run
                // through the tunnel.
                string xsearchCommand = string.Format("c:/Torlevik/incl/search {0}{1} \"{2}\" K", moduleKind, Api.UnquoteFox(key), moduleKind.ToString().Substring(0, 1).ToLower(), callingWindowHandle);
                Globals.TunnelInstance.DoCmd(xsearchCommand, true);

                // After the command, var2 holds the chosen key; a blank value means nothing was
                // chosen.
                string prefVal = Globals.TunnelInstance.EvalString("var2");

                if (prefVal.TrimEnd() == "")
                {
                    return null;
                }

                // The returned key is matched exactly on KEY34, using a column prefix built from
                // the module kind's first letter.
                DataSet ds = Api.Zselect(Globals.RepDataValue, string.Format("SELECT * FROM {0}ATARTICLE WHERE {1}KEY34 = @1", moduleKind, moduleKind.ToString().Substring(0, 1).ToLower()), new MercatorSqlParam("1", prefVal, SqlDbType.Char));

                if (ds == null || ds.Tables[0].Rows.Count == 0)
                {
                    return null;
                }

                return ds.Tables[0].Rows[0];
            }

            // With no Selnora module and no tunnel instance, nothing is searched and null is
            // returned.
            return null;
        }

        /// <summary>
        /// Delegates to the two-argument overload with a null second argument.
        /// </summary>
        public DataRow Search2(string compl_where)
        {
            return Search2(compl_where, null);
        }
    }
}

/*
 * Builds a paged browse query for the current module from a selection string, an entry string and
 * a search type, runs it, and returns a key string. Entry and selection are normalised first, then
 * an optional customizer is loaded by reflection. A depotMode and a depot value are chosen from
 * the top billing form, the tunnel object or the parameters map. That mode picks the fragment that
 * fills a placeholder in the query, beside paging, clause prefixes and optional extra queries for
 * combos. The key is then read from the result directly, or chosen by the user in a SigBrowseForm
 * dialog.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
 
using MercatorApi;
using RennoRio;
using RennoRio.Forms.Sig;
 
namespace RennoRio.Sig
{
 public abstract partial class SigBase
 {
  /// <summary>
  /// Returns "" when the query fails or finds nothing. It returns the first row's key column when
  /// retour is set or when exactly one row comes back outside FilterSearch. Otherwise it returns
  /// whatever the browse dialog stores in selectedKey.
  /// </summary>
  internal string Sig_(string selIn, string entree, string requete, SigBrowseSearchType key, string clause, SigForm sigForm, bool retour, SigForm withForm)
  {
   if (entree.ToUpper().StartsWith(StringTable.StringPool.GetString(1869391)))
    entree = entree.Replace(StringTable.StringPool.GetString(1283), StringTable.StringPool.GetString(1280));
   if (key == SigBrowseSearchType.KeySearch)
   {
    // Only KeySearch with a selection starting with a pooled prefix (compared in lower case) and
    // an empty entree is reworked. entree is cut from the text after a delimiter, appending
    // DefaultTri first when absent, and selIn keeps the text between two delimiters.
    if (selIn.ToLower().StartsWith(StringTable.StringPool.GetString(34756)))
    {
     if (entree == "")
     {
      if (!selIn.Contains(StringTable.StringPool.GetString(933444)))
       selIn = selIn + StringTable.StringPool.GetString(608469) + DefaultTri;
      entree = MercatorApi.Api.StrExtract(selIn + StringTable.StringPool.GetString(1914933), StringTable.StringPool.GetString(2570), StringTable.StringPool.GetString(1914933)).Trim();
      selIn = MercatorApi.Api.StrExtract(selIn, StringTable.StringPool.GetString(578395), StringTable.StringPool.GetString(2570)).Trim();
      selIn = selIn.Replace(StringTable.StringPool.GetString(1914952), StringTable.StringPool.GetString(1914971));
     }
    }
   }
   string customizerName = StringTable.StringPool.GetString(703887) + MercatorApi.Api.Proper(Module.ToString());
   Object obj = null;
   // obj stays null when no customizer is found. It is used later as an IStringUpdater and is also
   // handed to the dialog.
   obj = _Divers.InstanciateObjectWithReflection(customizerName, customizerName + StringTable.StringPool.GetString(762832));
   selIn = selIn.Trim();
   // Substring(6) drops exactly six leading characters when selIn starts with the pooled prefix.
   if (selIn.StartsWith(StringTable.StringPool.GetString(578395)))
    selIn = selIn.Substring(6, selIn.Length - 6);
   // Only the default search type lets AddDeptNiveauInWhereClause rewrite selIn by ref.
   if (key == default(SigBrowseSearchType))
    AddDeptNiveauInWhereClause(ref selIn);
   string requete_ = ReqSqlBrowse + MercatorApi.Api.Iif(selIn.Trim() != "", StringTable.StringPool.GetString(763716) + selIn, "");
   string depotClause = "";
   string typeVa = Globals.ParamsMap[StringTable.StringPool.GetString(203914)];
   // -1 means undecided and is resolved from typeVa after all the branches below.
   int depotMode = -1;
   int importe = 0;
   string depot = Globals.DepotDefault;
   // The user field is read in 10-character slots. When it is non-empty and lacks DepotDefault
   // padded to 10, its first slot becomes the depot.
   if (Globals.CurrentUser[StringTable.StringPool.GetString(24301)].ToString() != "")
    if (!Globals.CurrentUser[StringTable.StringPool.GetString(24301)].ToString().Contains(Globals.DepotDefault.PadRight(10)))
     depot = Globals.CurrentUser[StringTable.StringPool.GetString(24301)].ToString().Substring(0, 10);
   // For STOCK queries holding the placeholder, with no tunnel object and outside the Selnora
   // module, mode 1 is forced.
   if (Module == _SigEnum.STOCK && requete_.IndexOf(StringTable.StringPool.GetString(1690826)) > -1 && Globals.TunnelObject == null)
    if (!_Divers.IsModuleSelnora(StringTable.StringPool.GetString(811452)))
     depotMode = 1;
   if (_Divers.IsModuleSelnora(StringTable.StringPool.GetString(811452)))
   {
    Form topForm = Globals.MainInstance.WonTopForm();
    if (topForm is RennoRio.Forms.Billing.BillingForm)
    {
     RennoRio.Forms.Billing.BillingForm wBillingForm = (RennoRio.Forms.Billing.BillingForm)topForm;
     // Billing-form overrides apply only to non-default search types. The default type keeps the
     // earlier depot and mode.
     if (key != default(SigBrowseSearchType))
     {
      // Under this parameter value, purchases use mode 0 and anything else stays undecided.
      if (Globals.ParamsMap[StringTable.StringPool.GetString(213657)] == StringTable.StringPool.GetString(1878))
      {
       if (wBillingForm.BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
        depotMode = 0;
       else
        depotMode = -1;
      }
      else
      {
       // Purchases force importe to 0. Otherwise it comes from the footer row.
       importe = wBillingForm.BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase ? 0 : Convert.ToInt32(wBillingForm.BillingEngine.PIEDS[StringTable.StringPool.GetString(139225)]);
       int nl = Convert.ToInt32(wBillingForm.BillingEngine.PIEDS[StringTable.StringPool.GetString(26779)]);
       if (wBillingForm.BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
        depotMode = 0;
       else
        depotMode = importe > 0 && nl == 6 ? importe * 2 + 2 : importe > 0 && nl < 6 ? importe * 2 + 1 : importe == 0 && nl == 6 ? 2 : importe == 0 && nl < 6 ? 1 : -1;
      }
      // The current grid row's depot cell is used only if non-empty, and only when both the lines
      // table and the grid have the needed columns. Otherwise the footer's depot is used.
      if (wBillingForm.BillingEngine.LIGNES.Columns.Contains(StringTable.StringPool.GetString(138604))
       && wBillingForm.LinesEditor != null
       && wBillingForm.LinesEditor.Grid.CurrentRow != null
       && wBillingForm.LinesEditor.Grid.Columns.Contains(StringTable.StringPool.GetString(1892)))
       depot = wBillingForm.LinesEditor.Grid.CurrentRow.Cells[StringTable.StringPool.GetString(1892)].Value.ToString() != "" ? wBillingForm.LinesEditor.Grid.CurrentRow.Cells[StringTable.StringPool.GetString(1892)].Value.ToString() : wBillingForm.BillingEngine.PIEDS[StringTable.StringPool.GetString(1892)].ToString();
      else
       depot = wBillingForm.BillingEngine.PIEDS[StringTable.StringPool.GetString(1892)].ToString();
     }
    }
   }
   else if (Module == _SigEnum.STOCK)
   {
    if (requete_.IndexOf(StringTable.StringPool.GetString(1690826)) > -1)
    {
     if (Globals.TunnelObject != null && key != default(SigBrowseSearchType))
     {
      if (Globals.ParamsMap[StringTable.StringPool.GetString(213657)] == StringTable.StringPool.GetString(1878))
      {
       if (Globals.TunnelInstance.EvalBool(StringTable.StringPool.GetString(1914990)))
        depotMode = 0;
       else
        depotMode = -1;
      }
      else
      {
       // Both values come straight from tunnel expressions, so their parity decides the odd or
       // even fragment below.
       depotMode = Globals.TunnelObject.EvalInt(StringTable.StringPool.GetString(1915041));
       importe = Globals.TunnelObject.EvalInt(StringTable.StringPool.GetString(1915861));
      }
      // The current depot is unquoted and formatted into an expression whose result replaces it.
      depot = Globals.TunnelObject.EvalString(string.Format(StringTable.StringPool.GetString(1915962), MercatorApi.Api.UnquoteFox(depot)));
     }
    }
   }
   // With no earlier decision, the mode is 2 when typeVa matches the pooled value and 1 otherwise.
   if (depotMode == -1)
   {
    if (typeVa == StringTable.StringPool.GetString(203936))
     depotMode = 2;
    else
     depotMode = 1;
   }
   if (depotMode == 0)
   {
    depotClause = StringTable.StringPool.GetString(287974);
   }
   else if (depotMode == 1)
   {
    depotClause = StringTable.StringPool.GetString(1916176) + Globals.ParamsMap[StringTable.StringPool.GetString(806154)] + StringTable.StringPool.GetString(1916301);
   }
   else if (depotMode == 2)
   {
    depotClause = StringTable.StringPool.GetString(1916342) + Globals.ParamsMap[StringTable.StringPool.GetString(806154)] + StringTable.StringPool.GetString(1916467);
   }
   else if (depotMode % 2 == 1)
   {
    depotClause = StringTable.StringPool.GetString(1916508) + importe.ToString() + StringTable.StringPool.GetString(1916547) + importe.ToString() + StringTable.StringPool.GetString(1916598) + importe.ToString() + StringTable.StringPool.GetString(1916633) + importe.ToString() + StringTable.StringPool.GetString(1916662) + importe.ToString() + StringTable.StringPool.GetString(1916697);
   }
   else
   {
    depotClause = StringTable.StringPool.GetString(1916508) + importe.ToString() + StringTable.StringPool.GetString(1916887) + importe.ToString() + StringTable.StringPool.GetString(1916662) + importe.ToString() + StringTable.StringPool.GetString(1916938) + importe.ToString() + StringTable.StringPool.GetString(1916598) + importe.ToString() + StringTable.StringPool.GetString(1916967);
   }
   // Defaults to 20 lines only when ParamsMap is null.
   int maxLines = Globals.ParamsMap == null ? 20 : Convert.ToInt32(Globals.ParamsMap[StringTable.StringPool.GetString(981531)]);
   // A server major version below 9 disables paging, which leaves pageCount at 1 and appends
   // entree plainly.
   if (Globals.SqlMajorVersion < 9)
    maxLines = 0;
   int pageCount = 1;
   if (maxLines > 0)
   {
    if (requete != "")
    {
     string countQuery;
     if (!Globals.IsSqlAzureFlag)
      countQuery = StringTable.StringPool.GetString(1917157) + entree + StringTable.StringPool.GetString(1917268) + Letter1 + StringTable.StringPool.GetString(1917293) + Module.ToString() + StringTable.StringPool.GetString(772349) + MercatorApi.Api.StrExtract(requete_, StringTable.StringPool.GetString(1870739)) + StringTable.StringPool.GetString(1917324);
     else
      countQuery = StringTable.StringPool.GetString(1917367) + Letter1 + StringTable.StringPool.GetString(1917553) + Module.ToString() + StringTable.StringPool.GetString(772349) + MercatorApi.Api.StrExtract(requete_, StringTable.StringPool.GetString(1870739)) + StringTable.StringPool.GetString(608469) + entree + StringTable.StringPool.GetString(1917572);
     // requete goes in as a 10-character Char parameter rather than being concatenated.
     DataSet countSet = MercatorApi.Api.Zselect(Globals.RepData, countQuery, new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(30963), requete, SqlDbType.Char, 10));
     if (countSet != null)
      if (countSet.Tables[0].Rows.Count > 0)
      {
       int rowCount = Convert.ToInt32(countSet.Tables[0].Rows[0][StringTable.StringPool.GetString(981615)]);
       // Integer division happens before the decimal cast. 45 rows at 20 per page gives 44/20=2,
       // so 3 pages; 40 rows gives 2; 0 rows gives -1/20=0, so 1.
       pageCount = Convert.ToInt32(decimal.Truncate((decimal)((rowCount - 1) / maxLines))) + 1;
       if (pageCount < 1)
        pageCount = 1;
      }
    }
    // Versions below 11 rewrite pooled placeholders in place and append a trailing fragment.
    // Version 11 and later append a fragment around entree instead.
    if (Globals.SqlMajorVersion < 11)
     requete_ = requete_.Replace(StringTable.StringPool.GetString(34756), StringTable.StringPool.GetString(1917653) + entree + StringTable.StringPool.GetString(1917268)).Replace(StringTable.StringPool.GetString(608722) + moduleKind.ToString() + StringTable.StringPool.GetString(772135), StringTable.StringPool.GetString(1917724) + moduleKind.ToString() + StringTable.StringPool.GetString(772135)) + StringTable.StringPool.GetString(1917777);
    else
     requete_ += StringTable.StringPool.GetString(1918081) + entree + StringTable.StringPool.GetString(1918104);
   }
   else
    requete_ += StringTable.StringPool.GetString(608469) + entree;
   // The search type name is upper-cased into the query, so renaming an enum member changes the
   // SQL text.
   requete_ += string.Format(StringTable.StringPool.GetString(1918254), moduleKind, key.ToString().ToUpper());
   // The customizer sees the query before clause prefixes and placeholder substitution, so it can
   // still change those placeholders.
   if (obj != null && obj is RennoRio.ICustomizers.IStringUpdater)
    requete_ = ((RennoRio.ICustomizers.IStringUpdater)obj).StringUpdate(requete_);
   string paramSuffix;
   // The presence of this marker switches both the suffix here and an extra tail added to the
   // final query.
   if (requete_.Contains(StringTable.StringPool.GetString(1918323)))
    paramSuffix = StringTable.StringPool.GetString(1918364);
   else
    paramSuffix = StringTable.StringPool.GetString(1918457) + Module + StringTable.StringPool.GetString(772135) + (selIn.Trim() != "" ? StringTable.StringPool.GetString(763716) + selIn : "");
   string sessionRequest = "";
   if (Module == _SigEnum.STOCK)
   {
    // The session query is added only for STOCK queries holding the depot placeholder. The user
    // field is embedded only when non-empty.
    if (requete_.IndexOf(StringTable.StringPool.GetString(1743324)) > -1)
     sessionRequest = StringTable.StringPool.GetString(1918520) + MercatorApi.Api.Iif(Globals.CurrentUser[StringTable.StringPool.GetString(24301)].ToString() == "", "", StringTable.StringPool.GetString(697155) + Globals.CurrentUser[StringTable.StringPool.GetString(24301)].ToString() + StringTable.StringPool.GetString(24373)) + StringTable.StringPool.GetString(284293);
   }
   string priceRequest = "";
   if (Module == _SigEnum.STOCK)
   {
    if (requete_.IndexOf(StringTable.StringPool.GetString(1690826)) > -1)
    {
     // The language and a parameter-dependent value are formatted into the price query.
     priceRequest = string.Format(StringTable.StringPool.GetString(1918599), Globals.Langue, Globals.ParamsMap[StringTable.StringPool.GetString(213657)] == StringTable.StringPool.GetString(1878) ? StringTable.StringPool.GetString(81429) : StringTable.StringPool.GetString(4747));
    }
   }
   // Each clause part becomes a prefix built from its left side, its field name and that name's
   // length. Prefixes are prepended, so the last part ends up first.
   string[] parts = clause.Split(new string[] { StringTable.StringPool.GetString(1918674) }, StringSplitOptions.RemoveEmptyEntries);
   MercatorApi.MercatorSqlParam[] sqlParams = new MercatorApi.MercatorSqlParam[0];
   foreach (string p in parts)
   {
    string fieldName = MercatorApi.Api.UnquoteSql(MercatorApi.Api.StrExtract(StringTable.StringPool.GetString(1918685) + p + StringTable.StringPool.GetString(1918685), StringTable.StringPool.GetString(21550), StringTable.StringPool.GetString(1918685)));
    requete_ = string.Format(StringTable.StringPool.GetString(1918692), MercatorApi.Api.StrExtract(StringTable.StringPool.GetString(1918685) + p + StringTable.StringPool.GetString(1918685), StringTable.StringPool.GetString(1918685), StringTable.StringPool.GetString(21550)), fieldName.Length, fieldName) + requete_;
   }
   // The page size is substituted before the pageCount prefix is added.
   requete_ = requete_.Replace(StringTable.StringPool.GetString(1918773), maxLines.ToString());
   requete_ = string.Format(StringTable.StringPool.GetString(1918798), pageCount) + requete_;
   if (Globals.SqlMajorVersion >= 9)
    paramSuffix += StringTable.StringPool.GetString(1918893);
   string repData = Globals.RepData;
   // Placeholders are substituted only here. The requete_ passed to the dialog still holds them
   // unreplaced.
   string finalQuery = requete_.Replace(StringTable.StringPool.GetString(1743324), depot).Replace(StringTable.StringPool.GetString(1690826), depotClause).Replace(StringTable.StringPool.GetString(1743345), Globals.Langue.ToString()) + paramSuffix + sessionRequest + priceRequest + (requete_.Contains(StringTable.StringPool.GetString(1918323)) ? StringTable.StringPool.GetString(1918946) : "");
   {
    DataSet cb_DtaSet = MercatorApi.Api.Zselect(repData, finalQuery, sqlParams);
    if (cb_DtaSet == null)
     return "";
    // With retour, the first row wins even when several rows match. With zero rows the checks
    // below still apply.
    if (retour)
     if (cb_DtaSet.Tables[0].Rows.Count > 0)
      return cb_DtaSet.Tables[0].Rows[0][StringTable.StringPool.GetString(4610)].ToString();
    // Only the default search type warns the user on no rows, with withForm as owner when given.
    if (cb_DtaSet.Tables[0].Rows.Count == 0 && key == default(SigBrowseSearchType))
    {
     if (withForm == null)
      Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
     else
      Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7), withForm);
     return "";
    }
    if (cb_DtaSet.Tables[0].Rows.Count == 0 && key != default(SigBrowseSearchType) && key != SigBrowseSearchType.FilterSearch)
     return "";
    if (cb_DtaSet.Tables[0].Rows.Count == 1 && key != SigBrowseSearchType.FilterSearch)
     return cb_DtaSet.Tables[0].Rows[0][StringTable.StringPool.GetString(4610)].ToString();
    // Trailing characters are trimmed on all columns except one pooled name.
    MercatorApi.Api.TrimEndDataTable(cb_DtaSet.Tables[0], false, new string[] { StringTable.StringPool.GetString(33219) });
    using (SigBrowseForm frm1 = new SigBrowseForm(this, cb_DtaSet, requete_, requete, obj, sqlParams, key, pageCount, depot))
    {
     frm1.editForm = sigForm;
     // Table 2 feeds the depot combo when the session query ran. The price table then shifts from
     // index 2 to 3.
     if (sessionRequest != "")
      frm1.FillDepotCombo(cb_DtaSet.Tables[2]);
     if (priceRequest != "")
      frm1.FillPrixCombo(cb_DtaSet.Tables[2 + (sessionRequest != "" ? 1 : 0)], depotMode);
     // The New button shows only for FilterSearch.
     frm1.buttonNew.Visible = key == SigBrowseSearchType.FilterSearch;
     DialogResult dr1 = frm1.ShowDialog(Globals.ScreenWindow);
     // selectedKey is returned whatever the dialog result was.
     return frm1.selectedKey;
    }
   }
  }
 }
}

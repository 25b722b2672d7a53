/*
 * Derives and writes the pricing fields of bill lines (the rows of LIGNES). ApplyPricingInfos
 * picks the sale (V) or the other (A) path from typeVa, and each path computes a pricing object
 * unless one is supplied and copies it into the row. The optional target columns are written only
 * when the matching entry in billing.FieldListLignes exists with the expected type. Helpers clear
 * or reset a line, gather its nested child lines, round a quantity to a multiple of a unit, and
 * check a line against a stored lookup before lot validation.
 */
using MercatorApi;
using RennoRio.Forms.Billing;
using RennoRio.MovableControls.CommonObjects;
using System;
using System.Collections.Generic;
using System.Data;

namespace RennoRio.Engine.Gescom
{
  public partial class BillingEngine : IEngineGescom
  {
    /// <summary>
    /// Zeroes the same columns the ApplyPricingInfos paths write prix, remise and remise2 to
    /// remise4 into. The first two are assumed present; the last three are optional, so Contains
    /// guards them.
    /// </summary>
    private void ResetVatColumns(DataRow dr_ligne) {
      dr_ligne[Resources2.StringTable.GetString(4628)] = 0;
      dr_ligne[Resources2.StringTable.GetString(122070)] = 0;
      if (dr_ligne.Table.Columns.Contains(Resources2.StringTable.GetString(140167)))
        dr_ligne[Resources2.StringTable.GetString(140167)] = 0;
      if (dr_ligne.Table.Columns.Contains(Resources2.StringTable.GetString(140182)))
        dr_ligne[Resources2.StringTable.GetString(140182)] = 0;
      if (dr_ligne.Table.Columns.Contains(Resources2.StringTable.GetString(140197)))
        dr_ligne[Resources2.StringTable.GetString(140197)] = 0;
    }

    /// <summary>
    /// Appends rows depth-first: each direct child is added, and its own children follow it before
    /// the next sibling. The parent key is passed through UnquoteSql before it is put into the
    /// Select filter.
    /// </summary>
    internal void CollectChildLines(List<DataRow> _ls, string parent_no_ligne) {
      foreach (DataRow childrow in this.LIGNES.Select(string.Format(Resources2.StringTable.GetString(151439), MercatorApi.Api.UnquoteSql(parent_no_ligne)))) {
        _ls.Add(childrow);
        // Only rows whose flag column is true are searched for children, using their own line key
        // (the column ResetLine keeps).
        if (Convert.ToBoolean(childrow[Resources2.StringTable.GetString(151489)]))
          CollectChildLines(_ls, childrow[Resources2.StringTable.GetString(27911)].ToString());
      }
    }

    public void ApplyPricingInfos(DataRow dr_ligne) {
      // When the row's flag column is true, the row keeps its current price and discounts.
      if (Convert.ToBoolean(dr_ligne[Resources2.StringTable.GetString(210498)]))
        return;
      if (typeVa == Billing.TypeVAEnum.Sale)
        ApplyPricingInfosV(dr_ligne);
      else
        ApplyPricingInfosA(dr_ligne);
    }

    public PricingInfosV ApplyPricingInfosV(DataRow dr_ligne) {
      return ApplyPricingInfosVTo(dr_ligne, null, null);
    }

    internal PricingInfosV ApplyPricingInfosVTo(DataRow dr_ligne, PricingInfosV pricingInfos, DataRow dr_prices) {
      // A caller-supplied pricing object skips computation; in that case dr_prices is ignored.
      var pricing1 = (pricingInfos != null) ? pricingInfos : GetPricingInfosV(dr_ligne, dr_prices);
      // A null pricing leaves the row unchanged and is returned as null.
      if (pricing1 != null) {
        Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(4628), pricing1.prix, this.NDecPu);
        Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(122070), (object)pricing1.remise);
        // In this path promoSolde is written without a field-list check, unlike the A path.
        Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(213736), (object)pricing1.promoSolde);
        // Each optional column is written only if the field exists and has the right type (numeric
        // for discounts and colisage, string for the reference), so a mismatched field is left
        // alone.
        if (this.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(213757)))
          if (this.billing.FieldListLignes[Resources2.StringTable.GetString(213757)].IsNumeric)
            Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(140167), (object)pricing1.remise2);
        if (this.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(213772)))
          if (this.billing.FieldListLignes[Resources2.StringTable.GetString(213772)].IsNumeric)
            Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(140182), (object)pricing1.remise3);
        if (this.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(213787)))
          if (this.billing.FieldListLignes[Resources2.StringTable.GetString(213787)].IsNumeric)
            Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(140197), (object)pricing1.remise4);
        if (this.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(210966)))
          if (this.billing.FieldListLignes[Resources2.StringTable.GetString(210966)].IsNumeric)
            Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(210983), (object)pricing1.colisage);
        if (this.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(213802)))
          if (this.billing.FieldListLignes[Resources2.StringTable.GetString(213802)].IsString)
            Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(208691), (object)pricing1.refCli);
      }
      return pricing1;
    }

    public PricingInfosA ApplyPricingInfosA(DataRow dr_ligne) {
      return ApplyPricingInfosATo(dr_ligne, null);
    }

    internal PricingInfosA ApplyPricingInfosATo(DataRow dr_ligne, PricingInfosA _pricingInfosA) {
      // Proforma documents get no pricing: the row is not touched and null is returned.
      if (this.TypeVAP == Billing.TypeVAPEnum.Proforma)
        return null;
      var pricing1 = _pricingInfosA != null ? _pricingInfosA : GetPricingInfosA(dr_ligne);
      if (pricing1 != null) {
        Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(4628), pricing1.prix, this.NDecPu);
        Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(122070), (object)pricing1.remise);
        // Here promoSolde is written only when its field is declared boolean.
        if (this.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(139897)))
          if (this.billing.FieldListLignes[Resources2.StringTable.GetString(139897)].IsBoolean)
            Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(213736), (object)pricing1.promoSolde);
        if (this.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(213757)))
          if (this.billing.FieldListLignes[Resources2.StringTable.GetString(213757)].IsNumeric)
            Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(140167), (object)pricing1.remise2);
        if (this.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(213772)))
          if (this.billing.FieldListLignes[Resources2.StringTable.GetString(213772)].IsNumeric)
            Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(140182), (object)pricing1.remise3);
        if (this.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(213787)))
          if (this.billing.FieldListLignes[Resources2.StringTable.GetString(213787)].IsNumeric)
            Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(140197), (object)pricing1.remise4);
        if (this.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(210966)))
          if (this.billing.FieldListLignes[Resources2.StringTable.GetString(210966)].IsNumeric)
            Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(210983), (object)pricing1.colisage);
        if (this.billing.FieldListLignes.ContainsKey(Resources2.StringTable.GetString(213817)))
          if (this.billing.FieldListLignes[Resources2.StringTable.GetString(213817)].IsString)
            Api.SmartReplace(dr_ligne, Resources2.StringTable.GetString(20389), (object)pricing1.refFou);
      }
      return pricing1;
    }

    private void ResetLine(DataRow dr_ligne) {
      // The line key and the optional origin column are saved before the content reset so the row
      // stays linked to its place in the document.
      string referencedoc = dr_ligne[Resources2.StringTable.GetString(27911)].ToString();
      string cf_21_origine_ligne = null;
      if (LIGNES.Columns.Contains(Resources2.StringTable.GetString(1892)))
        cf_21_origine_ligne = dr_ligne[Resources2.StringTable.GetString(1892)].ToString();
      Api.DataRowResetContent(dr_ligne);
      // Three values are copied back from the PIEDS row into the reset line.
      dr_ligne[Resources2.StringTable.GetString(4610)] = this.PIEDS[Resources2.StringTable.GetString(4610)];
      dr_ligne[Resources2.StringTable.GetString(23601)] = this.PIEDS[Resources2.StringTable.GetString(23601)];
      dr_ligne[Resources2.StringTable.GetString(26560)] = this.PIEDS[Resources2.StringTable.GetString(26560)];
      dr_ligne[Resources2.StringTable.GetString(27911)] = referencedoc;
      if (cf_21_origine_ligne != null)
        dr_ligne[Resources2.StringTable.GetString(1892)] = cf_21_origine_ligne;
      // The grid-side reset runs only when a form with a lines editor is attached and that editor
      // allows inserts.
      if (this.billingForm != null)
        if (this.billingForm.LinesEditor != null)
          if (this.billingForm.LinesEditor.canInsert)
            LinesEditorReadOnlyColumnStatic.reset_ligne(this.billingForm.LinesEditor.Grid, dr_ligne);
    }

    /// <summary>
    /// Rounds away from a partial multiple of unite and keeps the sign of qteNew. Example with
    /// unite 3: qteNew 6 gives 6/3 = 2, already whole, so 6 is returned; qteNew 7 gives 2.333,
    /// which becomes 6 when the setting matches the compared string, otherwise 9. qteNew -7 gives
    /// -6 or -9.
    /// </summary>
    internal double RoundToMultiple(double qteNew, double unite) {
      // A unit that rounds to zero at 5 decimals would divide by zero, so the quantity is returned
      // as is.
      if (Math.Round(unite, 5) == 0.0)
        return qteNew;
      unite = Math.Abs(unite);
      // Rounding the ratio to 5 decimals absorbs floating error, so 0.3 / 0.1 counts as a whole
      // multiple.
      if (Math.Round(Math.Abs(qteNew) / unite, 5) % 1 != 0.0) {
        // The setting is read per type, with typeVa appended to the key.
        var _variable = Globals.ParamsMap[string.Concat(Resources2.StringTable.GetString(213832), this.typeVa)];
        if (_variable == Resources2.StringTable.GetString(81429)) {
          return (Math.Truncate((Math.Abs(qteNew) / unite)) * unite) * ((Math.Round(qteNew, 5) < 0) ? -1 : 1);
        } else {
          return (1 + Math.Truncate((Math.Abs(qteNew) / unite))) * unite * ((Math.Round(qteNew, 5) < 0) ? -1 : 1);
        }
      } else {
        return qteNew;
      }
    }

    internal bool CheckPricingExists(bool interactive, double qteNew, double qteOld, string column, DataRow dr_ligne) {
      // On the web the check always passes and no query is run.
      if (MercatorApi.Api.IsWeb)
        return true;
      DataSet data = MercatorApi.Api.Zselect(Globals.RepDataValue, Resources2.StringTable.GetString(213851), new MercatorSqlParam(Resources2.StringTable.GetString(153306), dr_ligne[Resources2.StringTable.GetString(4525)], System.Data.SqlDbType.Char));
      // No dataset or no rows means false; otherwise only the first returned row is passed to
      // ValidateLotQuantity.
      if ((data == null || data.Tables[0].Rows.Count == 0)) {
        return false;
      } else {
        return this.ValidateLotQuantity(interactive, qteNew, qteOld, column, dr_ligne, data.Tables[0].Rows[0], false);
      }
    }
  }
}

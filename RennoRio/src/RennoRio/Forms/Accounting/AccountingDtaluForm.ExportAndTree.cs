/*
 * Writes a year's balance figures from the form's "Compte" and "Comptage" tables to a text file of
 * numbered lines, and also lets the user find, expand and collapse accounts in accountTree.
 * ExportBalanceReport first makes sure balances exist and takes the header and file-name part from
 * AccountingBilanForm.BuildReportHeader. It then picks the target folder, appends the lines,
 * writes the text as UTF-8 and reports the result in a dialog. The handlers share the form's
 * dataSet, ReportYear, balanceType and accountTree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.AdvTree;
using System.Data;
using System.Text;

namespace RennoRio.Forms.Accounting
{

  public partial class AccountingDtaluForm : _BaseClasses.BaseForm
  {
    #region Event handlers

    private void ExportBalanceReport(object sender, EventArgs e)
    {
      // A ReportYear of 0 triggers RefreshBalances, called with null sender and args, before any
      // table is read below.
      if (ReportYear == 0)
        RefreshBalances(null, null);

      string filePath;
      // A null builder ends the export; the out filePath becomes part of the output file name.
      StringBuilder sb = AccountingBilanForm.BuildReportHeader(false, out filePath);
      if (sb == null)
        return;

      string dtaluFile;
      // When the DtaluPath parameter equals "program", a pooled folder string is used; otherwise
      // the name is built under Globals.RepDataValue, e.g. filePath "_A" gives
      // RepDataValue\Dtalu-export_A.txt.
      if (Globals.ParamsMap.ContainsKey("DtaluPath") && Globals.Params["DtaluPath"] == "program")
        dtaluFile = StringTable.StringPool.GetString(1146042) + filePath + ".txt";
      else
        dtaluFile = Globals.RepDataValue + @"\Dtalu-export" + filePath + ".txt";

      // The export stops without a message if the file's folder cannot be ensured.
      if (! _Divers.EnsureDirectory (MercatorApi.Api.JustPath (dtaluFile)))
        return;

      DateTime date = DateTime.Now;

      #region ExportDtalu
      // Function for write Dtalu for export

      sb.AppendFormat(StringTable.StringPool.GetString(1192612), balanceType == StringTable.StringPool.GetString(30349) ? StringTable.StringPool.GetString(985937) : balanceType == StringTable.StringPool.GetString(10200) ? StringTable.StringPool.GetString(715991) : StringTable.StringPool.GetString(424947));
      sb.AppendLine(StringTable.StringPool.GetString(1192733) + ReportYear.ToString() + StringTable.StringPool.GetString(1192754));
      sb.AppendLine(StringTable.StringPool.GetString(1192769));
      sb.AppendLine(StringTable.StringPool.GetString(1192814));
      sb.AppendLine("04->UL (F18) " + ((Convert.ToBoolean(dataSet.Tables["Compte"].Select("word = 'UE'")[0]["Montant"])) ? "X" : "0") + StringTable.StringPool.GetString(1192903)); 
      sb.AppendLine("05->UCA (F1000) " + ((Convert.ToBoolean(dataSet.Tables["Compte"].Select("word = 'UEMC'")[0]["Montant"])) ? "X" : "0") + StringTable.StringPool.GetString(1192903));
      sb.AppendLine("06->UCTTBP (F20) " + ((Convert.ToBoolean(dataSet.Tables["Compte"].Select("word = 'UA'")[0]["Montant"])) ? "X" : "0") + StringTable.StringPool.GetString(1192903));
      sb.AppendLine("07->Total immobilisations corporelles nettes (F20/1023 + F1024) " + MercatorApi.Api.Transform(Convert.ToDouble(dataSet.Tables["Compte"].Select("word = 'UA2'")[0]["Montant"]), StringTable.StringPool.GetString(360640)) + "§");
      sb.AppendLine("08->Procédés (natures) [F21,F22].mCba " + MercatorApi.Api.Transform(Convert.ToDouble(dataSet.Tables["Compte"].Select("word = 'UB'")[0]["Montant"]), StringTable.StringPool.GetString(360640)) + "§");
      sb.AppendLine("09->Evaluation [F23,F25].mCba " + MercatorApi.Api.Transform(Convert.ToDouble(dataSet.Tables["Compte"].Select("word = 'UC'")[0]["Montant"]), StringTable.StringPool.GetString(360640)) + "§");
      sb.AppendLine("10->Solde financier [F27,F30,F43,F90].mCba " + MercatorApi.Api.Transform(Convert.ToDouble(dataSet.Tables["Compte"].Select("word = 'UD'")[0]["Montant"]), StringTable.StringPool.GetString(360640)) + "§");

      // Collects every member of every account group as a quoted, comma-terminated list, e.g.
      // groups {A:[x,y]} give "x","y", for the IN filter below.
      string _6words = "";
      foreach (string[] liste2 in GetAccountGroups().Values)
        foreach (string calcAccount in liste2)
          _6words = _6words + @"""" + calcAccount + @""",";

      foreach (DataRow row in dataSet.Tables["Compte"].Select("word IN (" + _6words + ")"))
      {
        string foreignAccount = row["word"].ToString();
        // For assigned rows, a group key with a non-blank indexnum writes a 12- header and then
        // one 12. amount line per member; a blank indexnum writes nothing, and a word that is not
        // a group key writes only the 12- line.
        if (Convert.ToBoolean(row["assign"]))
        {
          if (GetAccountGroups().ContainsKey(foreignAccount))
          {
            if (!string.IsNullOrEmpty(row["indexnum"].ToString().TrimEnd()))
            {
              sb.AppendLine("12-" + foreignAccount + StringTable.StringPool.GetString(1193526) + row["indexnum"].ToString() + StringTable.StringPool.GetString(1193531));

              foreach (string calcAccount in GetAccountGroups()[foreignAccount])
              {
                DataRow[] currentRow = dataSet.Tables["Compte"].Select("word = " + calcAccount);
                // Each member row must exist. Minus signs in the formatted amount become "moins",
                // so a formatted -12,50 is written as moins12,50.
                sb.AppendLine("12." + calcAccount + StringTable.StringPool.GetString(1193526) + MercatorApi.Api.Transform(Convert.ToDouble(currentRow[0]["Montant"]), "Dtalu").Replace("-", "moins") + "§");
              }
            }
          }
          else
            sb.AppendLine("12-" + foreignAccount + StringTable.StringPool.GetString(1193526) + row["indexnum"].ToString() + StringTable.StringPool.GetString(1193531));
        }
        else
        {
          // An unassigned row is written only if the pooled flag column is true or its amount,
          // rounded to DEC_DEV_B decimals, is nonzero; with 2 decimals, 0.004 rounds to 0 and is
          // skipped unless flagged.
          if (Convert.ToBoolean(row[StringTable.StringPool.GetString(1193632)]) || Math.Round(Convert.ToDouble(row["Montant"]), Globals.DEC_DEV_B) != 0)
            sb.AppendLine("12." + foreignAccount + StringTable.StringPool.GetString(1193526) + MercatorApi.Api.Transform(Convert.ToDouble(row["Montant"]), "Dtalu").Replace("-", "moins") + "§");
        }
      }

      // A zero total is still written when its key is a substring of "IS", such as "I" or "S". The
      // key's first character is dropped in the output, so key "S5" would print as 12.5.
      string _1and7words = "IS";
      {
        foreach (KeyValuePair<string, double> bilan in ComputeBalanceTotals())
          if (Math.Round(bilan.Value, Globals.DEC_DEV_C) != 0 || _1and7words.Contains(bilan.Key))
            sb.AppendLine("12." + bilan.Key.Substring(1) + StringTable.StringPool.GetString(1193526) + MercatorApi.Api.Transform(bilan.Value, "Dtalu").Replace("-", "moins") + "§");

        sb.AppendLine("13-Bilan!0");
        int compteur = 1;
        // With no Comptage rows, a single placeholder entry with a 0 amount and the closing line
        // are written.
        if (dataSet.Tables["Comptage"].Rows.Count < 1)
        {
          sb.AppendLine("13.1.2! 0");
          sb.AppendLine(StringTable.StringPool.GetString(1194000));
        }
        else
        {
          // Entries are numbered 13.1.1, 13.1.2, ... by compteur, and each holds the pooled label
          // column, period_1 and period_2 as 13.1.1 to 13.1.3.
          foreach (DataRow countRow in dataSet.Tables["Comptage"].Rows)
          {
            sb.AppendLine("13.1." + compteur.ToString() + StringTable.StringPool.GetString(1193526));
            sb.AppendLine("13.1.1!" + countRow[StringTable.StringPool.GetString(71970)].ToString() + StringTable.StringPool.GetString(1193531));
            sb.AppendLine("13.1.2!" + MercatorApi.Api.Transform(Convert.ToDouble(countRow["period_1"]), "Dtalu").Replace("-", "moins") + "§");
            sb.AppendLine("13.1.3!" + MercatorApi.Api.Transform(Convert.ToDouble(countRow["period_2"]), "Dtalu").Replace("-", "moins") + "§");
            sb.AppendLine(StringTable.StringPool.GetString(1194000));
            compteur++;
          }
        }

        // Sections 13.2 to 16 are always written with fixed zero values.
        sb.AppendLine("13.2.1!0");
        sb.AppendLine("13.2.2!0");
        sb.AppendLine("14.Option_calcul!0");
        sb.AppendLine("15.Periode_comptable!0");
        sb.AppendLine("16.Ajustements_options_entreprise!0");
        sb.AppendLine(StringTable.StringPool.GetString(1148438));
      }

      MercatorApi.Api.StrToFile(sb.ToString(), dtaluFile, System.Text.Encoding.UTF8);

      // The only failure check after writing is whether the file now exists.
      if (!MercatorApi.Api.FileExists(dtaluFile))
      {
        Dialogs.Stop(string.Format("Erreur, fichier {0} non exporté.", dtaluFile));
        return;
      }

      Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Fichier Dtalu exporté avec succés dans ", "Dtalu file was exported with success in ", "Dtalu file was exported with success in ") + "\r\n" + dtaluFile);
      #endregion
    }

    /// <summary>
    /// Compares the trimmed input with each row's word exactly, including case, and selects the
    /// first match; an empty input does nothing.
    /// </summary>
    private void SearchAccount(object sender, EventArgs e)
    {
      string account = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1194577), StringTable.StringPool.GetString(1194620), StringTable.StringPool.GetString(1194661)), "", false, 5).Trim();
      if (string.IsNullOrEmpty(account))
        return;

      foreach (DataRow row in dataSet.Tables["Compte"].Rows)
      {
        if (row["word"].ToString() == account)
        {
          // The rowid column holds the row's tree node object, which is cast to Node so that it
          // can be selected.
          accountTree.SelectedNode = (Node) (RowNode) row["rowid"];
          return;
        }
      }

      // Shown only when no row matched.
      Dialogs.Stop(MercatorApi.Api.Iif_langue (Globals.Langue, 7));
    }

    /// <summary>
    /// Expanding and collapsing act on all nodes of accountTree at once.
    /// </summary>
    private void ExpandTree(object sender, EventArgs e)
    {
      accountTree.ExpandAll();
    }

    private void CollapseTree(object sender, EventArgs e)
    {
      accountTree.CollapseAll();
    }
    #endregion
  }
  
}

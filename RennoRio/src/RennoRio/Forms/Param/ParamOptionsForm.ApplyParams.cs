/*
 * Applies the edits made in the parameter options form. If nothing is unsaved, the form just
 * closes. Otherwise any accumulated SQL change log runs first in one transaction. Then each child
 * node of the options tree whose current value differs from its starting value is pushed to the
 * tunnel, the database, the main form, global settings and the payment terminal as its id
 * requires. SQL statements and tunnel commands for some ids are gathered in two buffers and run
 * only after the walk, followed by the merge command, a main form refresh and an optional message.
 * A failed database step returns early and leaves the form open.
 */
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using DevComponents.AdvTree;
using Dialogs2;
using MercatorApi;
using MercatorIni;
using MercatorPayTerm;
using RennoRio._BaseClasses;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Param.ParamClasses;
using RennoRio.Interfaces;
using RennoRio.Sig;

namespace RennoRio.Forms.Param
{
  public partial class ParamOptionsForm : BaseForm, IExternalForm
  {
    #region Methods

    // --------------------------------------------------
    private void ApplyParamsOnClick(object sender, System.EventArgs e)
    {
      // With nothing unsaved, the form closes without touching the database, the tunnel or any
      // global setting.
      if (!HasUnsavedChanges())
      {
        Close();
        return;
      }

      // changeLog holds SQL text gathered elsewhere in the form; it runs as one command inside a
      // single transaction before any node is processed, so a failure here stops the whole apply.
      if (changeLog.Length > 0)
      {
        bool ErrDb = false;

        // If the connection could not be opened (Connection is null), the method returns silently
        // and the form stays open.
        using (MercatorSqlConnection conn = new MercatorSqlConnection(Globals.RepDataValue, true))
        {
          if (conn.Connection == null)
            return;
          using (SqlTransaction trans = conn.Connection.BeginTransaction())
          {
            using (SqlCommand comm = new SqlCommand(changeLog.ToString(), conn.Connection, trans))
            {
              // A true result from Api.SqlExec is taken as success: ErrDb true commits the batch
              // and false rolls it back through Api.SafeRollback.
              ErrDb = Api.SqlExec(conn, comm);

              if (ErrDb)
                trans.Commit();
              else
                Api.SafeRollback(trans);
            }
          }
          // The connection is closed explicitly before the using block disposes it.
          conn.Connection.Close();
        }

        // When the change log failed, no node is applied and the form stays open for another try.
        if (!ErrDb)
          return;
      }

      // sqlstring gathers SQL statements run against Globals.RepData after the tree walk; sbq
      // gathers tunnel commands sent as one batch at the end.
      StringBuilder sqlstring = new StringBuilder();
      StringBuilder sbq = new StringBuilder();

      // Ids listed here set the hasChanges field when their value changes; the check comes after
      // the node's value has been propagated.
      string[] reloadParams = new string[]
      {
        StringPool.GetString(1266425), "GEFLAMB", StringPool.GetString(764033), "QCOMMUN", "MASQUEU",
        StringPool.GetString(972220), StringPool.GetString(972241), StringPool.GetString(4750),
        StringPool.GetString(800903), StringPool.GetString(800916), StringPool.GetString(78664), "CMTXTEXCEL",
        StringPool.GetString(1468805), StringPool.GetString(1517154), StringPool.GetString(1517175), "SIEDITCH",
        StringPool.GetString(800755), StringPool.GetString(800792), StringPool.GetString(30),
        StringPool.GetString(153810), StringPool.GetString(153831), StringPool.GetString(1517196),
        StringPool.GetString(1517217), StringPool.GetString(1517238), StringPool.GetString(1517259),
        StringPool.GetString(1517280), StringPool.GetString(1517299), StringPool.GetString(1517318), "QPWD"
      };

      // These ids count only when the parent node is locked and its description ends with the
      // accounting alias followed by ".INI", compared case-insensitively.
      string[] accountingParams = new string[]
      {
        StringPool.GetString(1471684), StringPool.GetString(1517339), StringPool.GetString(1517360),
        StringPool.GetString(1517381), StringPool.GetString(1471703), StringPool.GetString(1517396),
        StringPool.GetString(1515607), StringPool.GetString(1517413), StringPool.GetString(1517428),
        StringPool.GetString(1517445), StringPool.GetString(1517462), StringPool.GetString(1471733),
        StringPool.GetString(1515459), StringPool.GetString(1517483), StringPool.GetString(1517502),
        StringPool.GetString(1517523), StringPool.GetString(1517540), StringPool.GetString(1517555),
        StringPool.GetString(1517572), StringPool.GetString(1517589), StringPool.GetString(1471718),
        StringPool.GetString(1517604)
      };

      // The tree has two levels: each top-level node is a DescribedNode whose Description names a
      // parameter file, and each child hosts one parameter editor.
      foreach (Node parenttn in optionsTree.Nodes)
      {
        // The cast goes through object; a top-level node that is not a DescribedNode throws
        // InvalidCastException.
        DescribedNode pn = (DescribedNode)(object)parenttn;
        foreach (Node tn in parenttn.Nodes)
        {
          // Every child must host a ParamOptionsBaseNode; another control type makes this cast
          // throw.
          ParamOptionsBaseNode tagnode = (ParamOptionsBaseNode)tn.HostedControl;

          // The operator/password node is found by reference equality with changeState. In that
          // mode it never takes the standard branch, even when unmodified; outside that mode it is
          // handled like any other parameter.
          if (Globals.IsMajuroFlag && (object)tagnode == (object)changeState)
          {
            // Mise à jour opérateurs et mots de passe
            if (changeState.Modified)
            {
              // sqlString is local to this branch and separate from the outer sqlstring buffer; it
              // is run on its own below.
              StringBuilder sqlString = new StringBuilder();

              // The batch opens a transaction and commits it after the last operator row.
              sqlString.AppendLine("BEGIN TRANSACTION");

              // ix counts only rows that were written and forms the two-digit suffix after
              // "GARUN": the third written row gets GARUN02. The loop stops once 100 rows are
              // written, so the suffixes run from 00 to 99.
              int ix = 0;
              foreach (DataRow oDataRow in changeState.Paths.Rows)
              {
                // A row with an empty OFS1, OFS3 or TYP is skipped without using up an index.
                string rOp = oDataRow["OFS1"].ToString().Trim();
                string rPw = oDataRow["OFS3"].ToString().Trim();
                if (rOp == "")
                  continue;
                if (rPw == "")
                  continue;
                if (oDataRow["TYP"].ToString() == "")
                  continue;

                // The two values must both be SQL file view paths or both not be; a mixed pair
                // only shows a stop dialog and is left out, and the other rows are still written.
                if ((Api.IsPathForSqlFileView(rOp) && !Api.IsPathForSqlFileView(rPw)) || (!Api.IsPathForSqlFileView(rOp) && Api.IsPathForSqlFileView(rPw)))
                {
                  Dialogs.Stop(string.Format(_Divers.Iif_langue(
                    Globals.Langue, "<langue f='c'>Attention aux opérateurs de type fichier (#ES_TEXTE#)", "<langue f='e'>Attention aux opérateurs de type fichier (#ES_TEXTE#)",
                    "<langue f='g'>?? Attention aux opérateurs de type fichier (#ES_TEXTE#) ??").Replace("#LF#", StringPool.GetString(518576)),
                    string.Format(StringPool.GetString(1518032), rOp, rPw)));
                }
                else
                {
                  // TYP maps "Supervisor" to 1, "Operator" to 2 and any other value to 3.
                  sqlString.AppendFormat(StringPool.GetString(1518055),
                    "GARUN" + ix.ToString().PadLeft(2, '0'),
                    Api.UnquoteSql(oDataRow["OFS1"].ToString().Trim()),
                    Api.UnquoteSql(oDataRow["OFS3"].ToString().Trim()),
                    (oDataRow["TYP"].ToString() == "Supervisor" ? 1 : (oDataRow["TYP"].ToString() == "Operator" ? 2 : 3)));
                  ix += 1;
                  if (ix == 100)
                    break; // NOTA Limite actuelle
                }
              }
              // The commit is appended even when no row was written, so the batch can be just the
              // begin and commit lines.
              sqlString.AppendLine("COMMIT TRANSACTION");
              // On failure the method returns before the remaining nodes are processed; updates
              // already sent for earlier nodes stay in effect.
              using (SqlCommand comm = new SqlCommand(sqlString.ToString()))
              {
                if (!Api.SqlExec(Globals.RepDataValue, comm))
                  return;
              }
            }
          }
          // Mise à jour des params standards
          else if (tagnode.CurrentValue != tagnode.valueKind)
          {
            // copie is the localized form of the new value. Everywhere below, a non-null
            // auxiliaryText takes the place of copie, so the id-specific blocks that follow only
            // set that override.
            string copie = Localize(tagnode.itemId, tagnode.CurrentValue);

            if (tagnode.itemId == "LDDRAPP")
            {
              // An empty report folder is replaced by the "Raporif" folder under Globals.RepData.
              if (tagnode.CurrentValue == "")
                tagnode.auxiliaryText = Globals.RepData + @"\Raporif";
            }
            if (tagnode.itemId == "GEFLAMB")
            {
              if (Globals.OptionsValue.Contains(StringPool.GetString(60805)))
                tagnode.auxiliaryText = @"C:\CEGYDIR\INI\QkFlamb.INI";
            }
            if (tagnode.itemId == "QCOMMUN")
            {
              if (Globals.NomSiteValue == StringPool.GetString(23992))
                tagnode.auxiliaryText = @"C:\CEGYDIR\COMMUN.ESP";
            }
            // Setting auxiliaryText to "" still counts as an override, because it is not null, so
            // an empty value is sent in place of copie.
            if (tagnode.itemId == StringPool.GetString(151878))
            {
              if (Globals.NomSiteValue == StringPool.GetString(23992))
                tagnode.auxiliaryText = "";
            }

            // Value 3 is refused when module LGP is not selected and field FOLK_SE exists in
            // either table. The override "-1" then replaces the chosen value, and the dialog tells
            // the user the option was cancelled.
            if (tagnode.itemId == "MASQUEU" && MercatorApi.Api.ValSafeInt(tagnode.CurrentValue) == 3)
            {
              if (!_Divers.IsModuleSelnora("LGP"))
              {
                if (Api.ZfieldExists(StringPool.GetString(131583), "FOLK_SE") || Api.ZfieldExists(StringPool.GetString(625770), "FOLK_SE"))
                {
                  Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    "<langue f='c'>Vous avez déjà activé l'option 'Folk_se' dans certaines tables, mettre cette option à NON n'a aucun sens dans ce cas.<br>L'option a été annulée.",
                    "<langue f='e'>You already enabled 'Folk_se' option in some tables, Changing this option to NO makes no sense in this case.<br>The option has been cancelled.",
                    "<langue f='g'>?? Vous avez déjà activé l'option 'Folk_se' dans certaines tables, mettre cette option à NON n'a aucun sens dans ce cas.<br>L'option a été annulée. ??"));
                  tagnode.auxiliaryText = "-1";
                }
              }
            }
            if (tagnode.itemId == "ALASCLI")
            {
              // int.Parse throws on an empty or non-numeric value. For value 2, CLI_CBALA1 and
              // CLI_CBALA2 must exist and be numeric, and CLI_CDALA1 and CLI_CDALA2 must exist and
              // be datetime.
              SigCli sig = (SigCli)_SigsStatic.SigByModule(_SigEnum.CLI);
              StringBuilder sgb = new StringBuilder();
              int newUser = int.Parse(tagnode.CurrentValue);

              for (int i = 1; i <= newUser; i++)
              {
                string s = i.ToString();

                if ((!sig.FieldList.ContainsKey("CLI_CBALA" + s) ||
                  !sig.FieldList["CLI_CBALA" + s].IsNumeric)) {
                  sgb.AppendFormat("<p>Champ personnel {0} : le champ doit être Numérique.</p>", s);
                }

                // A datetime CLI_CDALA field skips the date warning for this index, but the
                // numeric check above has already run.
                if (sig.FieldList.ContainsKey("CLI_CDALA" + s) && sig.FieldList["CLI_CDALA" + s].IsDatetime)
                  continue;

                sgb.AppendFormat("<p>Champ personnel {0} : le champ doit être de type Date ou Type + Heure.</p>", s);
              }

              // The problems are only shown; the value is still saved and processing continues.
              if (sgb.Length > 0)
                Dialogs.Stop("<p>Problème dans les champs personnalisables.</p>" + sgb);
            }

            if (tagnode.itemId == "MINUTER") {
              // Api.Occurs counts the ':' characters in the other option's value; with two or
              // more, as in "12:30:00", the value sent becomes "23:59".
              if (Api.Occurs(':', GetOptionValue(StringPool.GetString(772029))) >= 2)
                tagnode.auxiliaryText = "23:59";
            }

            if (tagnode.itemId == "SEQUENSP") {
              // The non-duplicable marker moves from the old STO_CSP field to the new one.
              // Changing 1 to 3 makes STO_CSP1 duplicable and STO_CSP3 non-duplicable; a side
              // outside 1..3, or one that fails to parse and so stays 0, is left alone.
              SigStock sigStock = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
              int from = 0;

              bool result = int.TryParse(tagnode.valueKind, out from);

              if (from >= 1 && from <= 3)
                sigStock.FieldList["STO_CSP" + from.ToString()].SetDuplicable();

              int to = 0;

              int.TryParse(tagnode.CurrentValue, out to);

              if (to >= 1 && to <= 3)
                sigStock.FieldList["STO_CSP" + to.ToString()].SetNonDuplicable("");
            }

            if (tagnode.itemId == "QETIKET") {
              // hasChanges is set only when the value moves to or from "0"; changing 1 to 2 does
              // not set it.
              if (tagnode.valueKind == "0" && tagnode.CurrentValue != "0" ||
                tagnode.valueKind != "0" && tagnode.CurrentValue == "0") {
                hasChanges = true;
              }
            }
            // 1st form : call user update command & option save
            if (Globals.TunnelInstance != null)
              Globals.TunnelInstance.DoCmd(string.Format(StringPool.GetString(1519167),
                pn.Description,
                tagnode.itemId,
                Api.UnquoteFox(tagnode.auxiliaryText != null ? tagnode.auxiliaryText : copie)), true);

            // In this mode, ids starting with DIALINIT or TYPEINIT add an SQL statement built from
            // the override or the raw CurrentValue rather than copie.
            if (Globals.StarterFlag)
            {
              if (tagnode.itemId.StartsWith("DIALINIT") || tagnode.itemId.StartsWith("TYPEINIT"))
              {
                sqlstring.AppendFormat(StringPool.GetString(1519270),
                  Api.UnquoteSql(
                    tagnode.auxiliaryText != null
                      ? tagnode.auxiliaryText
                      : tagnode.CurrentValue),
                  tagnode.itemId);
              }
            }

            // Each changed parameter is written at once here, keyed by the parent's file stem in
            // upper case and the item id; a failure returns and leaves later nodes unapplied.
            if (Globals.IsMajuroFlag)
            {
              string SqlCmd = StringPool.GetString(1519422);

              using (SqlCommand comm = new SqlCommand(SqlCmd))
              {
                // SqlDbType is set to Char after AddWithValue so these parameters are not sent as
                // the inferred type.
                comm.Parameters.AddWithValue("@sCode", Api.JustStem(pn.Description).ToUpper())
                  .SqlDbType = SqlDbType.Char;
                comm.Parameters.AddWithValue("@sTp", tagnode.itemId).SqlDbType = SqlDbType.Char;
                // @sPath keeps the type that AddWithValue infers from the string.
                SqlParameter pp = comm.Parameters.AddWithValue("@sPath",
                  (
                  tagnode.auxiliaryText != null
                    ? tagnode.auxiliaryText
                    : copie));
                if (!Api.SqlExec(Globals.RepDataValue, comm))
                  return;
              }
            }

            // Update Main Form
            if (Api.JustStem(pn.Description).ToUpper() == "+OPT" && tagnode.itemId != "QPWD")
            {
              // The main form hears about parameters from the "+OPT" file (except QPWD) through
              // UpdateParams, and about files whose stem starts with "POS" through UpdateParamPos;
              // other files do not update it.
              Globals.Main.UpdateParams(tagnode.itemId,
                (tagnode.auxiliaryText != null ? tagnode.auxiliaryText : copie));
            }
            else if (Api.JustStem(pn.Description).ToUpper().StartsWith("POS"))
              Globals.Main.UpdateParamPos(tagnode.itemId,
                (tagnode.auxiliaryText != null ? tagnode.auxiliaryText : copie));

            // Once hasChanges is true it stays true for the rest of the walk, so these checks are
            // skipped.
            if (!hasChanges)
              if (Api.StringArrayContains(reloadParams, tagnode.itemId))
                hasChanges = true;
            // Accounting ids count only when all three nested conditions hold for the parent node.
            if (!hasChanges)
              if (pn.IsLocked)
                if (pn.Description.ToUpper().EndsWith(Globals.AccountingAliasValue.ToUpper() + ".INI"))
                  if (Api.StringArrayContains(accountingParams, tagnode.itemId))
                    hasChanges = true;

            // These ids write SQL with the override or the raw CurrentValue and skip the else
            // chain below, so none of them queues a tunnel command there.
            if (tagnode.itemId == "CMREPDIR" ||
                tagnode.itemId == "CMREPWORD" ||
                tagnode.itemId == "CMTXTWORD" ||
                tagnode.itemId == "CMTXTEXCEL" ||
                tagnode.itemId == "CMTXTINTER" ||
                tagnode.itemId == "CMEXCEL" ||
                tagnode.itemId == "CMEXCSERIE" ||
                tagnode.itemId == "CMEXCDEVIS" ||
                tagnode.itemId == "CMEXCINTER" ||
                tagnode.itemId == "SIEDITCH" ||
                tagnode.itemId == "CMEXCRECAP")
            {
              sqlstring.AppendFormat(StringPool.GetString(1521046),
                 Api.UnquoteSql(tagnode.auxiliaryText != null
                   ? tagnode.auxiliaryText
                   : tagnode.CurrentValue),
                 tagnode.itemId);
            }
            else if (tagnode.itemId == StringPool.GetString(274897) ||
              tagnode.itemId == StringPool.GetString(274916) ||
              tagnode.itemId == StringPool.GetString(274935) ||
              tagnode.itemId == StringPool.GetString(274954) ||
              tagnode.itemId == StringPool.GetString(274973) ||
              tagnode.itemId == StringPool.GetString(274992) ||
              tagnode.itemId == StringPool.GetString(275011) ||
              tagnode.itemId == StringPool.GetString(275030) ||
              tagnode.itemId == StringPool.GetString(275049))
            {
              // This second group uses a different SQL template with the same value and id
              // arguments.
              sqlstring.AppendFormat(StringPool.GetString(1521147),
                Api.UnquoteSql(tagnode.auxiliaryText != null
                  ? tagnode.auxiliaryText
                  : tagnode.CurrentValue),
                tagnode.itemId);
            }
            else
            {
              // At most one branch of this chain runs per node. Some queue a tunnel command in
              // sbq, and the rest set globals or the main form directly.
              if (tagnode.itemId == StringPool.GetString(1521256)
                && Globals.OptionsValue.Contains(StringPool.GetString(753504))
                && copie == StringPool.GetString(1878))
                sbq.AppendLine(StringPool.GetString(1521273));
              else if (tagnode.itemId == StringPool.GetString(1437532)
                && Globals.MercatorComptaAvailable
                && Globals.OptionsValue.Contains(StringPool.GetString(46543)))
                sbq.AppendLine(StringPool.GetString(1521326));
              else if (tagnode.itemId == StringPool.GetString(1512648)
                && Globals.OptionsValue.Contains(StringPool.GetString(530)))
                sbq.AppendLine(StringPool.GetString(1521369));
              else if (tagnode.itemId == StringPool.GetString(800755)
                && Globals.OptionsValue.Contains(StringPool.GetString(530)))
                sbq.AppendLine(StringPool.GetString(1521414));
              else if (tagnode.itemId == StringPool.GetString(800929))
                Globals.EidAvailableFlag = (tagnode.auxiliaryText != null
                  ? tagnode.auxiliaryText
                  : copie) == StringPool.GetString(1878);
              else if (tagnode.itemId == "TO_CLEARBU")
                Globals.CZAM_STOP = (tagnode.auxiliaryText != null
                  ? tagnode.auxiliaryText
                  : copie);
              else if (tagnode.itemId == "PRINT_CZAM")
                Globals.CZAM_TPORT = (tagnode.auxiliaryText != null
                  ? tagnode.auxiliaryText
                  : copie);
              else if (tagnode.itemId == "TO_BETREAD")
                Globals.SEQR_STOP = (tagnode.auxiliaryText != null
                  ? tagnode.auxiliaryText
                  : copie);
              else if (tagnode.itemId == "TO_CZWAIT")
                Globals.CTREL_STOP = (tagnode.auxiliaryText != null
                  ? tagnode.auxiliaryText
                  : copie);
              else if (tagnode.itemId == "SMTP_HOST")
                Globals.SmtpHost = (tagnode.auxiliaryText != null
                  ? tagnode.auxiliaryText
                  : copie);
              else if (tagnode.itemId == "SMTP_PORT")
              {
                int smtpPort;
                // A value that does not parse as an integer leaves the previous Globals.SmtpPort
                // in place.
                if (int.TryParse((tagnode.auxiliaryText != null
                    ? tagnode.auxiliaryText
                    : copie)
                  .Trim(), out smtpPort))
                  Globals.SmtpPort = smtpPort;
              }
              else if (tagnode.itemId == "SMTP_FROM")
                Globals.SmtpFromMail = (tagnode.auxiliaryText != null
                  ? tagnode.auxiliaryText
                  : copie);
              else if (tagnode.itemId == "SMTP_NAME")
                Globals.SmtpFromName = (tagnode.auxiliaryText != null
                  ? tagnode.auxiliaryText
                  : copie);

              else if (Globals.IsMajuroFlag && tagnode.itemId == StringPool.GetString(1521443))
              {
                // The trimmed value becomes the starter main form title.
                string value = (tagnode.auxiliaryText != null
                  ? tagnode.auxiliaryText
                  : copie)
                  .Trim();

                // An empty title is shown as "(by default)".
                if (value == "")
                  Globals.StarterMainFormInstance.Text = "(by default)";
                else
                  Globals.StarterMainFormInstance.Text = value;
              }
              else if (Globals.IsMajuroFlag && tagnode.itemId == "NOM_CLIE")
                Globals.StarterMainFormInstance.MajuroUpdateBackgroundLogo();

              else if (Globals.IsMajuroFlag && tagnode.itemId == "CP_CELIEN" && Globals.MultiDossiersIdValue == "")
              {
                // Writes into cpg_skin_menu.ini in Globals.MainDir under section "(by default)",
                // with a fixed prefix added before the trimmed value; this runs only when
                // MultiDossiersIdValue is empty.
                IniFile ini = new IniFile(Globals.MainDir + @"\cpg_skin_menu.ini");
                ini.IniWriteValue("(by default)", StringPool.GetString(1521458),
                  StringPool.GetString(5243) + (tagnode.auxiliaryText != null
                    ? tagnode.auxiliaryText
                    : copie)
                  .Trim());
              }
              else if (Globals.IsMajuroFlag && tagnode.itemId == "CP_THEME")
              {
                // Same file and section as the previous branch, under a different key.
                IniFile ini = new IniFile(Globals.MainDir + @"\cpg_skin_menu.ini");
                ini.IniWriteValue("(by default)", StringPool.GetString(1521498),
                  StringPool.GetString(5243) + (tagnode.auxiliaryText != null
                  ? tagnode.auxiliaryText
                  : copie).Trim());
              }
              else if ((tagnode.itemId == "TO_PIC_XY" || tagnode.itemId == "TO_PIC_GROUP")
                && Globals.MercatorComptaAvailable
                && Globals.OptionsValue.Contains("PIC"))
              {
                // Either id calls periodes_imm on the IMM signature.
                SigImm sigImm = (SigImm)_SigsStatic.SigByModule(_SigEnum.IMM);
                bool rbool = sigImm.periodes_imm();
              }
              else if (tagnode.itemId == "ENVIROVAT" && Globals.TunnelInstance != null)
              {
                // The sale VAT table is saved only when a tunnel instance exists.
                Globals.MainInstance.SaveVatTable(TypeVAEnum.Sale);
              }
              else if (tagnode.itemId == "ENVIROVAA" && Globals.TunnelInstance != null)
              {
                // The purchase table follows the same rule as the sale table.
                Globals.MainInstance.SaveVatTable(TypeVAEnum.Purchase);
              }
            }

            // Process CZAM parameters update

            if (Globals.PayTerm != null)
            {
              // Only a PayTermCzam terminal is updated. Each id maps to an update method with a
              // different name, for example CLEARBUY to UpdateParamTO_CLEARBU, separate from the
              // TO_CLEARBU id that sets Globals.CZAM_STOP above.
              if (Globals.PayTerm is PayTermCzam)
              {
                PayTermCzam pt = (PayTermCzam)Globals.PayTerm;
                if (tagnode.itemId == "CLEARBUY")
                {
                  pt.UpdateParamTO_CLEARBU((tagnode.auxiliaryText != null
                    ? tagnode.auxiliaryText
                    : copie));
                }
                else if (tagnode.itemId == "SEQSTBUY")
                {
                  pt.UpdateParamTO_BETREAD((tagnode.auxiliaryText != null
                    ? tagnode.auxiliaryText
                    : copie));
                }
                else if (tagnode.itemId == "CTLBUY")
                {
                  pt.UpdateParamTO_CZWAIT((tagnode.auxiliaryText != null
                    ? tagnode.auxiliaryText
                    : copie));
                }
                else if (tagnode.itemId == "CTRELBUY")
                {
                  pt.UpdateParamTO_CZTRANS((tagnode.auxiliaryText != null
                    ? tagnode.auxiliaryText
                    : copie));
                }
                else if (tagnode.itemId == "INTERBUY")
                {
                  pt.UpdateParamTO_INTERTR((tagnode.auxiliaryText != null
                    ? tagnode.auxiliaryText
                    : copie));
                }
                else if (tagnode.itemId == "MULTIBUY")
                {
                  pt.UpdateParamTO_CZRETRY((tagnode.auxiliaryText != null
                    ? tagnode.auxiliaryText
                    : copie));
                }
                else if (tagnode.itemId == "EDITCZAB")
                {
                  pt.UpdateParamPRINT_CZAM((tagnode.auxiliaryText != null
                    ? tagnode.auxiliaryText
                    : copie));
                }
              }
            }
          }
        }
      }
      #region commandes MergHkey

      // After the walk, modified operator paths are copied into tunnel cursor "gtemp", then
      // sqlExecMkeyUpd runs with the root node description. This happens in every mode when a
      // tunnel exists, even after the direct SQL update above.
      if (changeState != null && changeState.Modified && Globals.TunnelInstance != null)
      {
        if (Globals.TunnelInstance.DataTableToNewCursor(changeState.Paths, "gtemp"))
        {
          var cmd = string.Format(@"sqlExecMkeyUpd {0};", rootNode.Description);
          Globals.TunnelInstance.DoCmd(cmd, true);
        }
        else
          Dialogs.Stop("Problème de localisation du module MergHkey");
      }

      if (Globals.TunnelInstance != null)
      {
        // SqlExecPrmTranUpd is queued only when the tunnel reports that this procedure exists; it
        // then runs with the other sbq commands.
        if (Globals.TunnelInstance.EvalBool("iif procfield('SqlExecPrmTranUpd') []"))
        {
          sbq.AppendLine(@"SqlExecPrmTranUpd;");
        }
      }

      #endregion

      // BDD
      if (sqlstring.Length > 0)
      {
        // Statements run against Globals.RepData; a failure returns before the refresh and close,
        // while updates already sent stay in effect.
        using (SqlCommand comm = new SqlCommand(sqlstring.ToString()))
        {
          if (!Api.SqlExec(Globals.RepData, comm))
            return;
        }
      }

      // Command
      if (sbq.Length > 0 && Globals.TunnelInstance != null) {
        // UseBeginInvoke is set before the batch is sent and is not reset here.
        Globals.TunnelInstance.UseBeginInvoke = true;
        Globals.TunnelInstance.DoCmd(sbq.ToString());
      }
      // The main form reloads options and redraws after every apply that got this far, even if no
      // node value changed.
      Globals.Main.RefreshOptions();
      Globals.Main.RefreshDisplay();
      // Message
      if (Globals.McdAvailable)
      {
        // A line is added for each of the four EMAIL_ETAT keys found in Globals.ParamsMap; the
        // message is posted only when at least one is present.
        string comma = "";

        if (Globals.ParamsMap.ContainsKey("EMAIL_ETAT_CMD_MAIL"))
          comma += "{ EMAIL_ETAT_CMD_MAIL}: " + Globals.ParamsMap["EMAIL_ETAT_CMD_MAIL"] + StringPool.GetString(1521945);

        if (Globals.ParamsMap.ContainsKey("EMAIL_ETAT_DEV_MAIL"))
          comma += "{ EMAIL_ETAT_DEV_MAIL}: " + Globals.ParamsMap["EMAIL_ETAT_DEV_MAIL"] + StringPool.GetString(1521993);

        if (Globals.ParamsMap.ContainsKey("EMAIL_ETAT_DEV_ANCE_MAIL"))
          comma += "{ EMAIL_ETAT_DEV_ANCE_MAIL}: " + Globals.ParamsMap["EMAIL_ETAT_DEV_ANCE_MAIL"] + StringPool.GetString(1522039);

        if (Globals.ParamsMap.ContainsKey("EMAIL_ETAT_FAC_MAIL"))
          comma += "{EMAIL_ETAT_FAC_MAIL}: " + Globals.ParamsMap["EMAIL_ETAT_FAC_MAIL"] + StringPool.GetString(1522085);

        if (comma != "")
          _Divers.PostMercatorMessage("<langue f='c'>Déplacement de certains paramètres QGScom vers QPdaSrv :<br>" + comma);
      }
      // Quit
      isInitialized = true;
      // isInitialized is set just before closing.
      Close();
    }

    // --------------------------------------------------

    #endregion Methods
  }
}

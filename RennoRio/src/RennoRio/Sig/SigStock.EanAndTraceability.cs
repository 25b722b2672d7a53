/*
 * Gives a stock row its next EAN-13 code, opens a traceability window built from repeated
 * lot-history queries, rejects a row whose GAMME combination already exists, and supplies the SQL
 * that creates MRP_SERIE_PARAM. AutoEan reads and writes the shared Globals.ParamsMap entry
 * ProchainEAN, so the in-memory counter moves forward with each assigned code. ShowTracabWindow
 * runs one parameterised query, then re-runs it for each article reached through action 3 rows,
 * using MarkMatchedRows to flag articles already followed so the loop ends. CheckGammes and
 * CreateTableQuery stand alone, building their SQL from the row or from global options.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;

using MercatorApi;
using MercatorController;

using RennoRio.Forms.Sig;
using RennoRio.Wait;

namespace RennoRio.Sig
{
 public partial class SigStock : SigBase
 {
  /// <summary>
  /// Fills column EanN, where N comes from NbrEANs, with a new EAN-13, but only when both
  /// parameters exist and that column is still blank; otherwise the row is left unchanged. In
  /// Majuro mode the code follows the highest COEAN in CEX_COL_EAN; otherwise it follows
  /// ProchainEAN.
  /// </summary>
  public void AutoEan(DataRow dr)
  {
   if (!Globals.ParamsMap.ContainsKey("NbrEANs") || !Globals.ParamsMap.ContainsKey("ProchainEAN"))
    return;

   int nEAN = 0;

   if (!int.TryParse(Globals.ParamsMap["NbrEANs"], out nEAN))
    return;

   // Only 1 to 3 is accepted, so a value of "2" targets column Ean2.
   if (nEAN <= 0 || nEAN > 3)
    return;

   if (dr["Ean" + nEAN].ToString().Trim() != "")
    return;

   string eanCour = Globals.ParamsMap["ProchainEAN"];

   if (Globals.IsMajuroFlag)
   {
    if (eanCour == "")
     return;

    string sqlQ = "SELECT MAX(COEAN) AS PPR FROM CEX_COL_EAN WHERE INFO > ''";
    DataSet ds = Api.Zselect(Globals.RepDataValue, sqlQ);
    if (ds != null)
    {
     string eanNv = ds.Tables[0].Rows[0]["PPR"].ToString();
     // Only a 13-character maximum is used: its first 12 digits are the body, so a body of
     // 000000000041 becomes 000000000042 plus its check digit. If the query returns null or the
     // length differs, the method ends without assigning anything.
     if (eanNv.Length == 13)
     {
      long lMax = 0;
      long.TryParse(Api.Left(eanNv, 12), out lMax);
      lMax++;
      eanNv = lMax.ToString().PadLeft(12, '0') + xFunctions.xEan13CheckDigit(lMax.ToString());
      Globals.ParamsMap["ProchainEAN"] = Api.Left(eanNv, 12);
      dr["Ean" + nEAN] = eanNv;
      return;
     }
    }
   }

   else
   {
    string expResult;
    if (Globals.TunnelInstance != null)
    {
     expResult = "MercatorModule.Main.Vba().EvalString(\"MercatorModule.Main.AccesDb:" +
      "VG_mdbAOject.VG_mdblDonn.RecordsetClone:SQL:SELECT MAX(COEAN) AS PPR FROM " +
      "CEX_COL_EAN WHERE INFO > '':[]:GetRows:MoveFirst:PPR:EndGetRows:\")";

     // With a tunnel, the current value is re-read from the host database through the same MAX
     // query and returned in MVG_CmdScript, replacing the parameter value; an empty answer raises
     // error 133 in the host and stops.
     Globals.TunnelInstance.DoCmd(expResult, true);
     eanCour = Globals.TunnelInstance.EvalString("MVG_CmdScript");
     if (eanCour == "")
     {
      expResult = "MercatorModule.Main.Vba().CompleteErrorString(False,\"Applic\", 133, \"Erreur\",\"Bibliothèque non trouvée\")";

      Globals.TunnelInstance.DoCmd(expResult, true);
      return;
     }
     eanCour = eanCour.Trim();
     // A full 13-digit code is cut to its 12-digit body before incrementing.
     if (eanCour.Length == 13)
      eanCour = Api.Left(eanCour, 12);
    }

    long lEan = 0;
    // If parsing fails, lEan stays 0 and the new body becomes 000000000001.
    bool succes = long.TryParse(eanCour, out lEan);

    lEan++;
    string eanNv = lEan.ToString().PadLeft(12, '0') + xFunctions.xEan13CheckDigit(lEan.ToString());

    // The new body is also stored in CEX_PRM under ProchainEAN; without a tunnel only the
    // in-memory map changes.
    if (Globals.TunnelInstance != null)
    {
     expResult = "MercatorModule.Main.Vba().EvalString(\"MercatorModule.Main.AccesDb:" +
                         "VG_mdbAOject.VG_mdblDonn.RuntimeActiveConnection.Execute:SQL:UPDATE CEX_PRM SET PRMCHAINE = '" + eanNv.Substring(0, 12) + "' WHERE PRMNOM = 'ProchainEAN'\")";

     Globals.TunnelInstance.DoCmd(expResult, true);
    }

    // The map holds the last body used, which the next call increments.
    Globals.ParamsMap["ProchainEAN"] = Api.Left(eanNv, 12);

    dr["Ean" + nEAN] = eanNv;
   }
  }

  /// <summary>
  /// Reuses an open TracabForm for the same lot and direction if one exists. Otherwise it reads
  /// trace rows from TRABOCMD when isCmd is true, or TRABO otherwise, and follows linked articles
  /// level by level before showing a new form.
  /// </summary>
  internal void ShowTracabWindow(bool isCmd, string codArti, string table, int otp, string tcl, int level)
  {
   foreach (Form fr in Application.OpenForms)
   {
    if (fr is TracabForm)
    {
     TracabForm tf = (TracabForm)fr;
     if (tf.LotId == codArti && tf.Forward == isCmd)
     {
      fr.Activate();
      return;
     }
    }
   }

   string code = codArti;
   // Collects every article code already queried; MarkMatchedRows compares fetched rows against
   // it.
   DataTable dtCodArti = new DataTable();
   dtCodArti.Columns.Add("ARTI_COL", typeof(string));
   dtCodArti.Rows.Add(dtCodArti.NewRow());
   dtCodArti.Rows[0]["ARTI_COL"] = codArti;

   StringBuilder sbQry = new StringBuilder();
   // SERSUPP starts false in every fetched row and later flags rows whose article has already been
   // followed.
   sbQry.AppendLine("SELECT TRABOACT,TRABOACT ACTION,TRABODAT,TRABODAT DAT,TRABOCPT,TRABOCPT CPT,TRABOTCPT TCPT,ARTI_COL,TRABOMAG MAG,TRABOLOT LOT,TRABOLAN ELAN," +
    "TRABOQTE QTE,TRABOMTT MTT,MRPREFA,MRPREF,TRABOJ J,TRABOTYP TYP,TRABOCAT CAT,HELPTEXT ACTTEX,CAST(0 AS bit) SERSUPP");
   sbQry.AppendFormat("FROM {0}..{1} LEFT OUTER JOIN CEX_ACT ON TRABOACT = ACTINU ", Globals.DatabaseNameValue, isCmd ? "TRABOCMD" : "TRABO");

   // These joins are added only when the named column exists, so the query runs on databases
   // without them.
   if (Api.ZfieldExists("CEXREFA", "TRABO"))
    sbQry.AppendLine("LEFT OUTER JOIN CEX_REF ON TRABOCPT = CEXREFA AND TRABOTCPT = 102");

   if (Api.ZfieldExists("CTLNUMSER", "TRABO"))
    sbQry.AppendLine("LEFT OUTER JOIN MRP_SERIE ON TRABOCPT = MRNSERIE AND TRABOTCPT = 352");

   sbQry.AppendFormat("INNER JOIN MESSAGES ON ACTMSG = MESSAGEID AND LANGUAGE = '{0}' ", Globals.Langue);
   sbQry.AppendLine("WHERE (TRABOCAT IN ('A','K')) AND (TRABOTYP = 2)");
   sbQry.AppendFormat("AND (TRABOAPPLI = '{0}') ", Globals.ParamsMap["MonoSociete"]);
   sbQry.AppendLine("AND (ARTI_COL LIKE @0) AND NOT TRABOACT IN (4,39,58,64)");
   sbQry.AppendLine("AND (TRABOJ = @1) ORDER BY TRABODAT DESC");

   WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4).Replace("%1", _Divers.Iif_langue(Globals.Langue, "Lecture des données...", "Reading data...", "Reading data...")));

   DataSet ds = Api.Zselect(Globals.RepData, sbQry.ToString(), new MercatorSqlParam("0", codArti, SqlDbType.Char), new MercatorSqlParam("1", level, SqlDbType.SmallInt));

   if (ds == null)
   {
     WaitStatic.WaitClear();

     return;
   }

   DataTable dtQry = ds.Tables[0];
   MarkMatchedRows(dtQry, dtCodArti);

   DataSet dtsNxt;
   // Each unflagged action 3 row names an article not yet queried; its J plus one gives the next
   // level, so a row at J 0 triggers a query at level 1.
   DataRow[] searchNxt = dtQry.Select("TRABOACT = 3 AND SERSUPP = false");

   while (searchNxt.Length > 0)
   {
    codArti = searchNxt[0]["ARTI_COL"].ToString();
    dtCodArti.Rows.Add(dtCodArti.NewRow());
    dtCodArti.Rows[dtCodArti.Rows.Count - 1]["ARTI_COL"] = codArti;
    level = Convert.ToInt32(searchNxt[0]["J"]) + 1;

    WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4).Replace("%1", _Divers.Iif_langue(Globals.Langue, "Lecture des données...", "Reading data...", "Reading data...").Replace("%2", level.ToString())));

    dtsNxt = Api.Zselect(Globals.RepData, sbQry.ToString(), new MercatorSqlParam("0", codArti, SqlDbType.Char), new MercatorSqlParam("1", level, SqlDbType.SmallInt));

    if (dtsNxt == null)
    {
     WaitStatic.WaitClear();

     return;
    }

    // A fetched row matching an existing one on action, references, date, counterpart and article
    // is skipped, so repeated paths add no duplicates.
    foreach (DataRow drN in dtsNxt.Tables[0].Rows)
    {
     DataRow[] drsT = dtQry.Select(string.Format("TRABOACT = {0} AND MRPREFA = '{1}' AND TRABODAT = '{2}' AND TRABOCPT = '{3}' AND ARTI_COL = '{4}' AND MRPREF = '{5}' ",
      Api.UnquoteSql(drN["ACTION"].ToString()),
      Api.UnquoteSql(drN["MRPREFA"].ToString()),
      drN["DAT"],
      drN["CPT"],
      Api.UnquoteSql(drN["ARTI_COL"].ToString()),
      Api.UnquoteSql(drN["MRPREF"].ToString())
      ));

     if (drsT.Length == 0)
      dtQry.ImportRow(drN);
    }

    // Once the new article is in dtCodArti, all its rows are flagged, so the loop ends when no
    // unseen article remains.
    MarkMatchedRows(dtQry, dtCodArti);

    searchNxt = dtQry.Select("TRABOACT = 3 AND SERSUPP = false");
   }

   WaitStatic.WaitClear();

   if (dtQry.Rows.Count == 0)
   {
    Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));

    return;
   }

   Api.TrimDataTable(dtQry);

   // code keeps the first article, because codArti is overwritten inside the loop.
   TracabForm ftc = new TracabForm(code, isCmd, dtQry, table, otp, tcl);
   ftc.Show(Globals.iw);
  }

  /// <summary>
  /// Sets SERSUPP to true on each master row whose ARTI_COL equals any code in dtOthers; rows
  /// already flagged are skipped, and the work grows with rows times codes.
  /// </summary>
  private void MarkMatchedRows(DataTable dtMaster, DataTable dtOthers)
  {
   foreach (DataRow drOther in dtOthers.Rows)
   {
    foreach (DataRow drMaster in dtMaster.Rows)
    {
     if (Convert.ToBoolean(drMaster["SERSUPP"])) continue;

     if ((drMaster["ARTI_COL"].ToString() == drOther["ARTI_COL"].ToString()))
     {
      drMaster["SERSUPP"] = true;
     }
    }
   }
  }

  /// <summary>
  /// Returns true at once when every Divers0N column present in _fieldList is blank. Otherwise it
  /// looks in GAMME for the same article, GMMRA, GMMODEL and Divers03 to Divers09, plus MPTARI when
  /// set, and returns false if the query fails or a match exists.
  /// </summary>
  public bool CheckGammes(DataRow dr)
  {
   bool vide = true;

   for (int i = 1; i <= 9; i++)
   {
    if (_fieldList.ContainsKey("Divers0" + i))
     vide &= dr["Divers0" + i].ToString().TrimEnd() == "";
   }

   if (vide)
    return true;

   List<MercatorSqlParam> datos = new List<MercatorSqlParam>();
   StringBuilder query = new StringBuilder("SELECT * FROM GAMME WHERE (ARTI_COL = @0) AND (GMMRA = @1) AND (GMMODEL = @2)");

   datos.Add(new MercatorSqlParam("0", dr["ARTINUM"], SqlDbType.Char));
   datos.Add(new MercatorSqlParam("1", dr["GMMRA"], SqlDbType.Char));
   datos.Add(new MercatorSqlParam("2", dr["GMMODEL"], SqlDbType.Char));


   // Divers01 and Divers02 count in the blank test above but are not filtered here.
   for (int i = 3; i <= 9; i++)
   {
    if (_fieldList.ContainsKey("Divers0" + i))
    {
     query.AppendFormat(" AND (Divers0{0} = @div{0})", i);
     datos.Add(new MercatorSqlParam("div" + i, dr["Divers0" + i], SqlDbType.Char));
    }
   }

   // A blank MPTARI adds no filter, so rows with any tariff can match.
   if (dr["MPTARI"].ToString().Trim() != "")
   {
    query.Append(" AND (MPTARI = @mT)");
    datos.Add(new MercatorSqlParam("mT", dr["MPTARI"], SqlDbType.Char));
   }

   DataSet ds = Api.Zselect(Globals.RepDataValue, query.ToString(), datos);

   if (ds == null) return false;

   if (ds.Tables[0].Rows.Count > 0)
   {
    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Cette référence existe déja !",
     "This ref. exist yet.","This ref. is yet exist some other lang."));
    return false;
   }

   return true;
  }

  /// <summary>
  /// Concatenates the CREATE TABLE statement, an ALTER that widens CST_AGA to 6 characters when the
  /// options contain W, and a default row insert for MFACT or MFD; the parts are separated only by
  /// their trailing spaces.
  /// </summary>
  public override string CreateTableQuery
  {
   get
   {
    string baseQry = ("CREATE TABLE [MRP_SERIE_PARAM] (" +
     "[APPLI] [smallint] NOT NULL, " +
     "[CST_AGA] [char] (1) NULL ," +
     "[POR] [char] (1) NULL ," +
     "[NFC] [char] (1) NULL ," +
     "[CST_EAN] [char] (1) NULL ," +
     "[Pda] [char] (1) NULL ," +
     "[CST_LOT] [char] (1) NULL ," +
     "[CST_LAN] [char] (1) NULL ," +
     "[Action] [tinyint] NOT NULL ," +
     "[UTILISATEUR] [char] (20) NOT NULL ," +
     "[DATE_MODIF] [datetime] NOT NULL ," +
     "CONSTRAINT [PK_MRP_SERIE_PARAM] PRIMARY KEY CLUSTERED (" +
     "[APPLI]," +
     "[UTILISATEUR]," +
     "[DATE_MODIF]" +
     ") WITH  FILLFACTOR = 90  ON [PRIMARY] ) ON [PRIMARY] ").Replace("\t", " ").Replace("\r\n" + Api.Replicate(" ", 6), "\r\n");

    string optQry;
    if (Globals.OptionsValue.Contains("W"))
     optQry = "ALTER TABLE [MRP_SERIE_PARAM] ALTER COLUMN [CST_AGA] [char] (6) NULL ".Replace("\t", " ").Replace("\r\n" + Api.Replicate(" ", 6), "\r\n");
    else
     optQry = "";

    string insert;
    // The default row has APPLI 0, Action 0, an empty UTILISATEUR and the current server date,
    // which together fill the primary key.
    if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
     insert = "INSERT INTO [MRP_SERIE_PARAM] VALUES (0,'S','S', 'S', 'S', 'S', 'S','N',0,'',GETDATE()) ".Replace("\t", " ").Replace("\r\n" + Api.Replicate(" ", 6), "\r\n");
    else
     insert = "";

    return baseQry + optQry + insert;
   }
  }

 }
}

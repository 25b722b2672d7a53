/*
 * BeginParam opens a configuration session for the movable controls on a form and fills the static
 * state of MovableStatic that the rest of the session reads. It opens a connection and keeps it in
 * dbConn, which marks a session as open. It then sends one batch of SELECT statements, using the
 * form type and its Smodule to choose table patterns and an engine prefix. From the results and
 * the engine field lists it builds arrays of field names, grid ids, object names, grid columns and
 * read-only columns for each form type. It ends by adding a parameter panel, reading the controls
 * and hooking tab events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using RennoRio.MovableControls.Interfaces;

using DevComponents.DotNetBar.Validator;

using MercatorApi;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Action;
using RennoRio.Forms.Transfer;
using RennoRio.Forms.Inventory;

namespace RennoRio.MovableControls.Tools
{
  #region _MovableStatic

  internal static partial class MovableStatic
  {
    #region BeginParam

    /// <summary>
    /// Returns false if a session is already open, if the connection cannot be made, or if the
    /// query batch returns null. It returns true only after every list is built and the panel is
    /// attached. The form's Smodule must be long enough for the Substring calls below: two
    /// characters for BookingForm and one for BillingForm and ActionForm.
    /// </summary>
    internal static bool BeginParam(IFormForMovableControls f)
    {
      // These two fields are reset before the guard below, so even a call that is refused because
      // a session is open clears dtLignes and Modif.
      dtLignes = null;
      Modif = false;

      // A non-null dbConn means a session is still open. It must be set back to null elsewhere
      // before another BeginParam can succeed.
      if (dbConn != null)
        return false;

      // A null Connection signals that opening failed, and the reason comes from Api.GetLastError.
      dbConn = new MercatorSqlConnection(Globals.RepDataValue);
      if (dbConn.Connection == null)
      {
        // dbConn is cleared so the guard above does not block a later retry after a failed open.
        dbConn = null;
        Dialogs.Stop(Api.GetLastError());
        return false;
      }

      // Form is set before anything else reads it, because every type test below and the Smodule
      // lookups go through Form rather than f.
      Form = f;

      // module
      string module = "";
      // Details
      if (Form is BookingForm)
        module = Form.Smodule.Substring(0, 2);
      else if (Form is BillingForm)
        module = Form.Smodule.Substring(0, 1);
      else if (Form is ActionForm)
        module = Form.Smodule.Substring(0, 1);
      // Headers
      if (Form is TransferForm)
        if (Globals.NomSiteValue == "cre")
          module = "H2";

      // The numbered statements run as one batch, and ds.Tables[n] later matches the // n comment
      // above each statement. The module value goes into each LIKE pattern. For example, Smodule
      // "P1..." on a BookingForm gives 'vdP1%'. A TransferForm on any site other than "cre" leaves
      // module empty, so the pattern becomes 'vd%'.
      string cSql =
            // 0
            "SELECT TABLE_NAME, COLUMN_NAME, CONFIG " +
            "FROM vdCONFIG_tblconfig " +
            "WHERE TABLE_NAME LIKE 'vd" + module + "%' " +

            // 1
            "SELECT COUNT(COLUMN_NAME) AS numeric " +
            "FROM vdCONFIG_tblconfig " +
            "WHERE TABLE_NAME LIKE 'vd" + module + "%' AND UI<>104 AND ENGINE=@ENGINE " +

            // 2
            "SELECT COUNT(COLUMN_NAME) AS numeric " +
            "FROM vdCONFIG_tblconfig " +
            "WHERE TABLE_NAME LIKE 'vd" + module + "%' AND UI=104 AND ENGINE=@ENGINE " +

            // 3
            "SELECT tblparamlength.f AS F_length, tblparamlength.n AS N_length, tblparamlength.e AS E_length, tblparamlength.d AS D_length " +
            "FROM tblparamlength " +

            // 4
            "SELECT TABLE_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH AS LENGTH from VENDING.information_schema.COLUMNS " +
            "WHERE TABLE_SCHEMA=VENDING.dbo.Fn_GetSchema() " +
            "AND (" +
            "(TABLE_NAME LIKE 'vdGrid%' AND DATA_TYPE=\'char\' AND COLUMN_NAME Not Like \'%F\') " +
            "OR ((TABLE_NAME LIKE 'vdControl%' OR TABLE_NAME LIKE 'vdControlt%') AND DATA_TYPE=\'char\' AND COLUMN_NAME Not Like \'%F\') " +
            "OR (TABLE_NAME Not LIKE 'vdGrid%' AND TABLE_NAME Not LIKE 'vdControl%' AND TABLE_NAME Not LIKE 'vdControlt%')) ";

      // 5
      if (Form is BookingForm)
        cSql += "SELECT *  FROM E1 WHERE ncod=-1";
      else if (Form is BillingForm)
        cSql += string.Format("SELECT *  FROM E{0}1 WHERE ncod=-1", f.Smodule.Substring(0, 1));
      else if (Form is TransferForm)
        cSql += "SELECT *  FROM Eh1 WHERE ncod=-1";
      else if (Form is InventoryForm)
        cSql += "SELECT *  FROM Eh1 WHERE ncod=-1";

     // This prefix is bound to @ENGINE, which only statements 1 and 2 use. For example, a
     // BillingForm whose Smodule starts with "V" gets "EV", and TransferForm and InventoryForm
     // both get "Eh". Forms of any other type fall back to the whole Smodule.
     string cEnginePrefix;
      if (Form is ActionForm)
        cEnginePrefix = "E";
      else if (Form is BookingForm)
        cEnginePrefix = "E";
      else if (Form is BillingForm)
        cEnginePrefix = "E" + Form.Smodule.Substring(0, 1);
      else if (Form is TransferForm)
        cEnginePrefix = "Eh";
      else if (Form is InventoryForm)
        cEnginePrefix = "Eh";
      else
        cEnginePrefix = Form.Smodule;

      // The code assumes the tables come back in statement order. Statement 5 is appended only for
      // Booking, Billing, Transfer and Inventory forms, and ds.Tables[5] is read only in those
      // same four branches.
      DataSet ds =
           Api.Zselect(dbConn, cSql,
            new MercatorSqlParam("@ENGINE", cEnginePrefix, SqlDbType.Char));

      // On failure, everything set so far is undone: the connection is closed and disposed and
      // Form is cleared, so the static state matches that before the call and a new BeginParam can
      // start.
      if (ds == null)
      {
        dbConn.Connection.Close();
        dbConn.Connection.Dispose();
        dbConn = null;
        Form = null;
        dtLignes = null;
          return false;
      }

      // Liste des champs
      ListFieldsNonBool = new string[Convert.ToInt32(ds.Tables[1].Rows[0]["numeric"])];
      // Both arrays get their lengths from the counts in tables 1 and 2, so their sizes are fixed
      // before they are filled.
      ListFieldsBool = new string[Convert.ToInt32(ds.Tables[2].Rows[0]["numeric"])];

      // Tab-index grips start empty and hidden in each new session.
      tabIndexGrips = new List<TabIndexGrip>();
      tabIndexGripsVisible = false;

      int i = 0;
      int j = 0;
      foreach (DataRow dr in ds.Tables[0].Rows)
      {
        if (Convert.ToInt32(dr["UI"]) != 104)
        {
          ListFieldsNonBool[i] = dr["COLUMN_NAME"].ToString();
          i++;
        }
        else
        {
          ListFieldsBool[j] = dr["COLUMN_NAME"].ToString();
          j++;
        }
      }

      // Colonnes non booléennes ajoutées dans le Engine mais non configurables dans VendingPremium

      // Details
      // -------
      if (Form is BookingForm)
      {
        // Gestion des TTC dans les pages CONTROLS (dddttc, mvttc, valttc)
        if (Form.Smodule.StartsWith("P1"))
        {
          // Api.StringArrayAdd is used by reassignment, so each call's returned array replaces the
          // field. The P1 and P3 detail modules each add four columns and differ only in n1cod
          // versus n1codp.
          ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "ncli");
          ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "n1cod");
          ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "n2cod");
          ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "n3cod");
        }
        else if (Form.Smodule.StartsWith("P3"))
        {
          ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "ncli");
          ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "n1codp");
          ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "n2cod");
          ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "n3cod");
        }
        else if (Form.Smodule.StartsWith("P4"))
        {
          ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "ncli");
        }
        else if (Form.Smodule.StartsWith("P8"))
        {
          ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "ncli");
          // For P8, nmskLib is added only when the booking engine's line fields include nmsk.
          if (Globals.EngineCpta.FieldListLignes.ContainsKey("nmsk"))
            ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "nmskLib");
        }
        // dtLignes takes the result of statement 5, which for BookingForm is the E1 query filtered
        // on ncod=-1.
        dtLignes = ds.Tables[5];
      }

      // Entete
      // -------
      else if (Form is ActionForm)
      {
        // ActionForm adds pocfra to the bool list. dtLignes stays null for it because no statement
        // 5 is sent for an ActionForm.
        ListFieldsBool = Api.StringArrayAdd(ListFieldsBool, "pocfra");
      }
      else if (Form is BillingForm)
      {
        // BillingForm adds the three pointeur fields and takes statement 5, which is built from
        // the E table named by its module letter.
        ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "pointeur");
        ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "pointeur2");
        ListFieldsNonBool = Api.StringArrayAdd(ListFieldsNonBool, "pointeur3");
        dtLignes = ds.Tables[5];
      }
      else if (Form is TransferForm)
      {
        // For TransferForm, recliquant is taken out of the field list before the lines table is
        // assigned.
        ListFieldsNonBool = Api.StringArrayRemove(ListFieldsNonBool, "recliquant");
        dtLignes = ds.Tables[5];
      }
      else if (Form is InventoryForm)
      {
        ListFieldsNonBool[Array.IndexOf(ListFieldsNonBool, "inventaire")] = "NCLI";
        ListFieldsNonBool = Api.StringArrayRemove(ListFieldsNonBool, "ical");
        ListFieldsNonBool = Api.StringArrayRemove(ListFieldsNonBool, "recliquant");
        dtLignes = ds.Tables[5];
      }
      //Identification des champs complètement non configurables
      List<string> LstNonConfigurable = new List<string>();
      // The check runs after every form-specific addition and removal, so the added fields are
      // tested too. A field is kept when QueryForList returns an empty string for the form's
      // module.
      foreach (string fld in ListFieldsNonBool)
      {
          if (ComboBoxSatic.QueryForList(Form.Smodule, fld) == "")
          {
              LstNonConfigurable.Add(fld);
          }
      }

      // The collected names are copied into a fixed array in the same order they were found.
      ListFieldsNonBoolNonCombo = new string[LstNonConfigurable.Count];
      int idx=0;
      foreach (string fld in LstNonConfigurable)
      {
          ListFieldsNonBoolNonCombo[idx] = fld;
          idx++;
      }
      
      LstNonConfigurable = null;

      // Initialisation des listes d'objets
      // ----------------------------------

      // StandardGrid
      if (Form is SigForm)
      {
        // For a SigForm, the standard grid ids depend on SigData.Module. Any module not listed
        // gets only grid24 and grid3. Forms that are not SigForms get an empty array rather than
        // null.
        SigForm f1 = (SigForm)Form;
        if (f1.SigData.Module == RennoRio.Sig._SigEnum.CLI)
        {
          ListStandardGridId = new string[] { "gridsite", "grid21", "grid22", "grid11", "grid1", "grid24", "grid3" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.FOU)
        {
          ListStandardGridId = new string[] { "grid21", "grid22", "grid11", "grid1", "grid24", "grid3" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.DEST)
        {
          ListStandardGridId = new string[] { "grid21", "grid24", "grid3" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.PROJ)
        {
          ListStandardGridId = new string[] { "grid21", "grid24", "grid3" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.TACT)
        {
          ListStandardGridId = new string[] { "grid21", "grid30", "grid24", "grid3" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.STOCK)
        {
          ListStandardGridId = new string[] { "grid17", "grid22", "grid23", "grid25", "grid4", "grid24", "grid2", "grid1", "grid3" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.GEN)
        {
          ListStandardGridId = new string[] { "grid11", "grid1", "grid15", "grid24", "grid3" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.ANA)
        {
          ListStandardGridId = new string[] { "grid26", "grid11", "grid1", "grid15", "grid24", "grid3" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.IMM)
        {
          ListStandardGridId = new string[] { "grid27", "grid11", "grid1", "grid24", "grid3" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.YPREST)
        {
          ListStandardGridId = new string[] {"grid29", "grid21", "grid24", "grid3" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.XLEAD)
        {
          ListStandardGridId = new string[] { "grid21", "grid24", "grid3" };
        }
        else
          ListStandardGridId = new string[] { "grid24", "grid3" };
      }
      else
        ListStandardGridId = new string[] { };

      // ListObjects
      //
      if (Form is SigForm)
      {
        // Each Sig module starts from the base four objects: control21, control2, control4 and
        // gridstatistique. CLI, STOCK, PROJ, YPREST and IMM put extra controls in front of these.
        SigForm f1 = (SigForm)Form;
        if (f1.SigData.Module == RennoRio.Sig._SigEnum.CLI)
        {
          ListObjects = new string[] { "controlinfo", "control21", "control2", "control4", "gridstatistique" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.STOCK)
        {
          ListObjects = new string[] { "control27", "control7", "control34", "control21", "control2", "control4", "gridstatistique" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.PROJ)
        {
          ListObjects = new string[] { "control13", "control21", "control2", "control4", "gridstatistique" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.YPREST)
        {
          ListObjects = new string[] { "control41", "control21", "control2", "control4", "gridstatistique" };
        }
        else if (f1.SigData.Module == RennoRio.Sig._SigEnum.IMM)
        {
          ListObjects = new string[] { "control51", "control21", "control2", "control4", "gridstatistique" };
        }
        else
          ListObjects = new string[] { "control21", "control2", "control4", "gridstatistique" };

        // IndexOf greater than -1 means "F;" occurs anywhere in the options string. Even then,
        // controlfou is added only when the Sig field list has Letter1 followed by "fou".
        if (Globals.OptionsValue.IndexOf("F;") > -1)
        {
          if (f1.SigData.FieldList.ContainsKey(f1.SigData.Letter1 + "fou"))
          {
            // ResizeArray returns an object, so the result is cast back to string[] and the new
            // last slot is filled by hand.
            ListObjects = (string[])Api.ResizeArray(ListObjects, ListObjects.Length + 1);
            ListObjects[ListObjects.Length - 1] = "controlfou";
          }
        }

        // Only the CLI and FOU modules get controlfollowup, and it goes after any controlfou.
        if (f1.SigData.Module == RennoRio.Sig._SigEnum.CLI || f1.SigData.Module == RennoRio.Sig._SigEnum.FOU)
        {
          ListObjects = (string[])Api.ResizeArray(ListObjects, ListObjects.Length + 1);
          ListObjects[ListObjects.Length - 1] = "controlfollowup";
        }
        // Both grids need version 860 or higher and their own option text. With "PJ" and "RC" both
        // present, gridpj is added before gridrc.
        if (Globals.VersionNumber >= 860)
        {
          if (Globals.OptionsValue.Contains("PJ"))
            ListObjects = Api.StringArrayAdd(ListObjects, "gridpj");
        }
        if (Globals.VersionNumber >= 860)
        {
          if (Globals.OptionsValue.Contains("RC"))
            ListObjects = Api.StringArrayAdd(ListObjects, "gridrc");
        }
      }
      else if (Form is BookingForm)
      {
        ListObjects = new string[] { "gridallocs", "control2", "control4", "gridstatistique" };
      }
      else if (Form is BillingForm)
      {
        // BillingForm adds gridpj and gridrc at version 860 or higher with no option check, unlike
        // SigForm and ActionForm.
        ListObjects = new string[] { "gridallocs", "control41","control5" ,"control2", "control4", "gridstatistique", "control31", "control21" };
        if (Globals.VersionNumber >= 860)
        {
          ListObjects = Api.StringArrayAdd(ListObjects, "gridpj");
          ListObjects = Api.StringArrayAdd(ListObjects, "gridrc");
        }
      }
      else if (Form is TransferForm)
      {
        ListObjects = new string[] { "gridallocs", "control2", "control4" };
      }
      else if (Form is InventoryForm)
      {
          ListObjects = new string[] { "gridallocs", "control2", "control4" };
      }
      else if (Form is ActionForm)
      {
        ListObjects = new string[] { "gridlettretype", "control2", "control4", "controlattributaire" };
        // The version thresholds add up. At 850, gridcre and gridclidest are added but not gridpj.
        // At 860 with "PJ" in the options, gridpj and controlmodrelance are added as well.
        if (Globals.VersionNumber >= 820)
          ListObjects = Api.StringArrayAdd(ListObjects, "gridcre");
        if (Globals.VersionNumber >= 850)
          ListObjects = Api.StringArrayAdd(ListObjects, "gridclidest");
        if (Globals.VersionNumber >= 860)
        {
          if (Globals.OptionsValue.Contains("PJ"))
          {
            ListObjects = Api.StringArrayAdd(ListObjects, "gridpj");
            ListObjects = Api.StringArrayAdd(ListObjects, "controlmodrelance");
          }
        }
      }
      else
        ListObjects = new string[] { };
      // This applies to every form type. Either condition removes control4; for example,
      // VersionNumber 860 with SqlMajorVersion 8 still drops it.
      if (Globals.VersionNumber < 810 || Globals.SqlMajorVersion < 9)
      {
        if (Api.StringArrayContains(ListObjects, "control4"))
        {
          ListObjects = Api.StringArrayRemove(ListObjects, "control4");
        }
      }
      // Liste des objets des ListDroppableControl document
      DataRow drow;
      foreach (DataRow dr in ds.Tables[4].Rows)
      {
        drow = dr;
        string nombj = drow["TABLE_NAME"].ToString().TrimEnd();
        nombj = nombj.Substring(0, nombj.Length - 4);
        ListObjects = Api.StringArrayAdd(ListObjects, nombj + "_operation_mode_" + drow["DRLFX"].ToString().TrimEnd());
      }

      // -------------------------------
      // Gestion des colonnes des grilles
      // -------------------------------

      // En rapport avec les colonnes standards qui ne sont pas configurables dans VendingPremium

      // Booking : colonnes migrées dans Engine de type autre que bool et non définies dans tblconfig
      if (Form is BookingForm)
      {
        // Booking columns start as every key of the booking engine's FieldListLignes, in
        // dictionary enumeration order. The removals below then take out the line identifiers and
        // the date and amount families.
        ListGridColumnsSource = new string[Globals.EngineCpta.FieldListLignes.Count];
        int n = 0;
        foreach (string l in Globals.EngineCpta.FieldListLignes.Keys)
        {
          ListGridColumnsSource[n] = l;
          n++;
        }
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "nmvt");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "nligne");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "nmvtorigin");

        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ddd");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ddddis");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dddtim");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dddtin");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dddtjm");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dddtjn");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dddttc");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dddttcn");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dddttm");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dddttmn");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dddttn");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dddttv");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dddttvn");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ddj");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ddjdis");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dj");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ddp");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ddpdis");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "drdt");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "drdtdis");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dtim");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dtimdis");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dtj");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dti");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dtitot");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dtitotdis");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dtitotn");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dttc");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dttctot");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dttctotdis");

        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "tim");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "tjm");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ttc");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ttctot");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "tabatt");
        // Pas de colonnes non Booléennes de type control
        // pour les colonnes incluses dans un control de la FORM HEADER (les colonnes de TFG notamment)
        // ---------------------------------------------------------------------------------
        int cDLXTYPE = Api.ValSafeInt(Form.Smodule.Substring(0, 1));
        // cDLXTYPE comes from the first character of Smodule. If it is 2 or less, blibelleF and
        // ncod are dropped. If it is 3 or more, sourcetbl is added here.
        if (cDLXTYPE <= 2)
        {
          ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "blibelleF");
          ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ncod");
        }
        if (cDLXTYPE >= 3)
          ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "sourcetbl");
        // Only type 4 keeps TempDetail and infocomdetail.
        if (cDLXTYPE != 4)
        {
          ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "TempDetail");
          ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "infocomdetail");
        }

        // These columns are added for every booking type. infocom is added for every type except
        // 3.
        ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "nuser");
        ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "intexttipA");
        ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "sourceglobale");
        ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "intexttipM");
        ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "sourcetbl");
        if (cDLXTYPE != 3)
          ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "infocom");


        // Colonne Ressource
        // -----------------
        if (Globals.OptionsValue.Contains("ncpt"))
        {
          ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "sllibelle1");

          // Each filled parameter L1 to L9 adds three columns. For example, if only L1 and L3 are
          // non-empty, the columns added are Lpro1, valfiltre1, libcolfiltre1, Lpro3, valfiltre3
          // and libcolfiltre3.
          for (int i2 = 1; i2 <= 9; i2++)
          {
            if (Globals.ParamsMap["L" + i2.ToString()] != "")
            {
              ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "Lpro" + i2.ToString());
              ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "valfiltre" + i2.ToString());
              ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "libcolfiltre" + i2.ToString());
            }
          }
        }

        // Colonne Heb
        // -----------
        if (Globals.OptionsValue.Contains("cdep"))
        {
          // The Heb columns need both the "cdep" option and a "dep" field in the engine lines.
          if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey("dep"))
          {
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "HEBdepart");
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "Hdepdis");
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "HEBlibelle");
          }
        }

        // Colonne Ets
        // -----------
        if (Globals.OptionsValue.Contains("netb"))
        {
          // The Ets columns follow the same rule with "netb" and "ets". The middle name is built
          // by concatenation as Etsetbcoddis.
          if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey("ets"))
          {
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "ETSetbcod");
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "Etsetbcod" + "dis");
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "ETSlibelle");
          }
        }
      }

      // Billing : colonnes migrées dans Engine de type autre que bool et non définies dans tblconfig
      else if (Form is BillingForm)
      {
        // The first character of Smodule selects the billing engine: "V" uses EngineBillingV, and
        // any other value uses EngineBillingA.
        string cModule = Form.Smodule.Substring(0, 1);
        //*************** EngineBilling
        RennoRio.Engine.Gescom.Billing cEngineBilling;
        switch (cModule)
        {
          case ("V"):
            cEngineBilling = Globals.EngineBillingV;
            ListGridColumnsSource = new string[cEngineBilling.FieldListLignes.Count];
            int n = 0;
            foreach (string l in Globals.EngineBillingV.FieldListLignes.Keys)
            {
              ListGridColumnsSource[n] = l;
              n++;
            }
            break;
          default:
            cEngineBilling = Globals.EngineBillingA;
            ListGridColumnsSource = new string[cEngineBilling.FieldListLignes.Count];
            // The variable n declared in the "V" case is scoped to the whole switch block, so the
            // default case assigns it instead of declaring it again.
            n = 0;
            foreach (string l in Globals.EngineBillingA.FieldListLignes.Keys)
            {
              ListGridColumnsSource[n] = l;
              n++;
            }
            break;
        }

        // Gestion du tiers payeur
        // Hors tblconfig (pas de libellé daté)
        ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "intexttipM");

        // Colonne Heb
        // -----------
        if (Globals.OptionsValue.Contains("cdep"))
        {
          // For billing, the Heb columns are checked against the chosen billing engine's fields,
          // not the booking engine's.
          if (cEngineBilling.FieldListLignes.ContainsKey("dep"))
          {
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "HEBdepart");
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "Hdepdis");
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "HEBlibelle");
          }
        }

        //Charge les pro ets et cmd
        // -------------------------

        if (cModule == "V")
        {
          // Gestion des ETS
          // ---------------
          if (Globals.OptionsValue.Contains("netb"))
          {
            // ETS columns are added only for the "V" module, and only when both the "netb" option
            // and the "ets" field are present.
            if (cEngineBilling.FieldListLignes.ContainsKey("ets"))
            {
              ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "ETSetbcod");
              ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "Etsetbcod" + "dis");
              ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "ETSlibelle");
            }
          }
        }

        if (cModule == "V")
        {
          // colonne Ressource
          // -----------------
          if (Globals.OptionsValue.Contains("ncpt"))
          {
            // Unlike booking, billing adds the resource columns only if the engine lines contain
            // sllibelle1 as well as the "ncpt" option being set.
            if (cEngineBilling.FieldListLignes.ContainsKey("sllibelle1"))
            {
              ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "sllibelle1");
              ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "sllibelle2");
              ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "nuserRES");
            }
          }
        }

        // The names depend on the module letter. With "V", the columns are ncmdV, then cmdproV
        // (only when MercatorComptaAvailable), then nuserV. All three require the ncmdV field in
        // the engine.
        if (Globals.AnyComptaAvailable)
        {
          // Commercial payeur
          // -----------------
          if (cEngineBilling.FieldListLignes.ContainsKey("ncmd" + cModule))
          {
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "ncmd" + cModule);
            if (Globals.MercatorComptaAvailable)
              ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "cmdpro" + cModule);
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "nuser" + cModule);
          }
        }


        // The service-location columns exist only for the "V" module, and only when the engine
        // lines have nlieuprestation.
        if (cModule == "V")
        {
          // colonne lieu prestation
          // -----------------------
          if (cEngineBilling.FieldListLignes.ContainsKey("nlieuprestation"))
          {
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "nlieuprestation");
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "nlieuprestationpro");
            ListGridColumnsSource = Api.StringArrayAdd(ListGridColumnsSource, "nuserlug");
          }
        }


        // colonnes générales
        // -----------------
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ddj");
        // These removals run after every addition, so the final list never holds them, whatever
        // the branches above added.
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "nligne");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "nmvtorigin");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ddd");

      }

      // Transfer : colonnes migrées dans Engine de type autre que bool et non définies dans tblconfig

      else if (Form is TransferForm)
      {
        // The array has one slot more than the engine's key count, and that extra slot holds
        // libelletraduit.
        ListGridColumnsSource = new string[Globals.EngineDiverseInstance.FieldListLignes.Count + 1];
        int n1 = 0;
        foreach (string l in Globals.EngineDiverseInstance.FieldListLignes.Keys)
        {
          ListGridColumnsSource[n1] = l;
          n1++;
        }
        // After the loop, n1 equals the key count, which is the index of the extra slot.
        ListGridColumnsSource[n1] = "libelletraduit";

        // Booking XProduit Non Configurable dans VendingPremium
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ddj");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dtj");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "sortlst");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ncpt");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "tabatt");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "infocomglobale");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "tpgenligne");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ncod");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "blibelle");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "typechambre");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ntypechambre");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "couleur");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "blibellecliA");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ncodcrg");
      }

      // Inventory : colonnes migrées dans Engine de type autre que bool et non définies dans tblconfig

      else if (Form is InventoryForm)
      {
        // The size adds 1 for libelletraduit and 1 more when the options contain "infocomdetail".
        // For example, 20 keys with the option gives 22 slots: keys at 0 to 19, libelletraduit at
        // 20 and blibelleP at 21.
        ListGridColumnsSource = new string[Globals.EngineDiverseInstance.FieldListLignes.Count + 1 + (Globals.OptionsValue.Contains("infocomdetail") ? 1 : 0)];
        int n1 = 0;
        foreach (string l in Globals.EngineDiverseInstance.FieldListLignes.Keys)
        {
          ListGridColumnsSource[n1] = l;
          n1++;
        }

        ListGridColumnsSource[n1] = "libelletraduit";
        if (Globals.OptionsValue.Contains("infocomdetail"))
        {
          // blibelleP takes the last slot, which exists only when the sizing above counted the
          // option.
          ListGridColumnsSource[n1 + 1] = "blibelleP";
        }

        // Booking XProduit Non Configurable dans VendingPremium
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ddj");
        // Inventory also drops inventaire and ical, in line with the field-list changes made for
        // InventoryForm earlier.
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "dtj");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "sortlst");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ncpt");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "inventaire");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ical");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "tabatt");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "infocomglobale");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "tpgenligne");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ncod");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "blibelle");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "typechambre");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "ntypechambre");
        ListGridColumnsSource = Api.StringArrayRemove(ListGridColumnsSource, "blibellecli");
       }

      // Colonnes ReadOnly

      if (Globals.VersionNumber >= 850)
      {
          // Read-only columns are built only at version 850 or higher, and only for Billing,
          // Transfer and Inventory forms.
          if (Form is BillingForm || Form is TransferForm || Form is InventoryForm)
          {
              List<string> lstReadOnly = new List<string>();

              // The cast throws InvalidCastException if the STOCK Sig returned is not a SigStock.
              RennoRio.Sig.SigStock cSigStock = (RennoRio.Sig.SigStock)RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
              foreach (string s in cSigStock.FieldList.Keys)
              {
                  // Every stock field except nent gets a prodMark-prefixed read-only column.
                  if (s != "nent")
                  {
                      lstReadOnly.Add("prodMark" + s);
                  }
              }

              // valcomment and valext are skipped here and added once below, so each appears once
              // from this code whether or not DispoFields has them.
              foreach (string s in cSigStock.DispoFields.Keys)
              {
                  if (s != "valcomment")
                  {
                      if (s != "valext")
                      {
                          lstReadOnly.Add("valueMark" + s);
                      }
                  }
              }

              // These four names are added with no check against the stock field lists.
              lstReadOnly.Add("prodMarkbrif");
              lstReadOnly.Add("valueMarkvalcomment");
              lstReadOnly.Add("valueMarkvalext");
              lstReadOnly.Add("footprint");

              // The list is frozen into an array that keeps the order of the additions above.
              ListGridColumnsSourceReadOnly = lstReadOnly.ToArray();
          }
      }

      // Pour labels libres
      //
      // TextF
      CtlTextFLength = Convert.ToInt32(ds.Tables[3].Rows[0]["F_length"]);
      // TextN
      CtlTextNLength = Convert.ToInt32(ds.Tables[3].Rows[0]["N_length"]);
      // TextE
      CtlTextELength = Convert.ToInt32(ds.Tables[3].Rows[0]["E_length"]);
      // TextD
      CtlTextDLength = Convert.ToInt32(ds.Tables[3].Rows[0]["D_length"]);

      // A new highlighter and parameter panel are made for each session.
      highlighter = new Highlighter();
      bleuProParam = new BleuProParam();
      // With Dock set to Bottom, WinForms layout places the panel at the bottom edge and stretches
      // its width, so only the height of 58 from Size holds after layout.
      bleuProParam.Dock = DockStyle.Bottom;
      bleuProParam.Location = new System.Drawing.Point(0, 506);
      bleuProParam.Name = "bleuProParam";
      // PrefUserName is the key string under which the panel keeps its user settings.
      bleuProParam.PrefUserName = "ui/userparam/viewMovableControlsCfg";
      bleuProParam.Size = new Size(784, 58);
      bleuProParam.TabIndex = 0;
      // The panel is added to the form and laid out before ReadFromCtl runs, so that call comes
      // after both the panel and every list above are in place.
      Form.Controls.Add(bleuProParam);
      bleuProParam.PerformLayout();
      ReadFromCtl(true, null);
      // The one-shot timer is built around timer_show_toolboxes_Tick and is not stored in any
      // field.
      new RennoRio._BaseClasses.TimerOneShot(new EventHandler(timer_show_toolboxes_Tick));
      // Each successful call adds another TabMoved handler to the form's tab strip.
      Form.TabStrip.TabMoved += TabStrip_TabMoved;

        #region CTI
        // This step runs only when idDevice is non-empty and Globals.Devices is not null. Each
        // tab's Page is cast to MovablePage, which throws if a page is of another type.
        if (!string.IsNullOrEmpty(idDevice))
        {
            if (Globals.Devices != null)
            {
                foreach (IMovableTabItem tabPage in Form.TabStrip.Tabs)
                {
                    ((MovablePage)tabPage.Page).addDeviceVertLineIfNecessary();
                }
            }
        }
        #endregion

        // This is the only path that returns true. dbConn stays open here, so further BeginParam
        // calls return false until it is reset to null.
        return true;
    }

    #endregion

  }

}
#endregion

/*
 * Sets up and drives a barcode terminal that is a handheld device reached through a loaded plugin,
 * with data exchanged as files. PreSetup or InitTerm finds the device identifier and keeps it in
 * _pocketId. SetupDataDefault and TermId both need that identifier and throw when it is empty.
 * ImportDataFromTerminal finds a file on the device, copies it locally, imports it and checks its
 * columns, then AfterImportDataFromTerminal offers to delete the remote copy and clears
 * _remoteFileName. PrepareCatalog builds a catalogue file from a SQL query, writes it through a
 * PluginInstance and copies it to the device folder stored in setupTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using MercatorController;
using MercatorImporter;
using RennoRio.Sig;
using RennoRio.BarcodeTerm.BarcodeTermClasses;
using RennoRio.ICustomizers;
using RennoRio.Wait;

namespace RennoRio.BarcodeTerm
{
  // Terminal sur base de fichiers sur un pocket pc.
  // La récupération se fait au travers de la synchro Active Sync.

  public class BarcodeTermPTPDA : BarcodeTerm
  {
    /// <summary>
    /// Device identifier for the current session, set by PreSetup or InitTerm; most methods here
    /// refuse to work while it is null or empty.
    /// </summary>
    private string _pocketId = null;
    /// <summary>
    /// Full remote path of the file picked for import; it is set in ImportDataFromTerminal and
    /// reset to null in AfterImportDataFromTerminal.
    /// </summary>
    private string _remoteFileName = null;

    /// <summary>
    /// Hands the PTPDA kind to the base terminal class; the identifier is unknown until setup or
    /// InitTerm runs.
    /// </summary>
    public BarcodeTermPTPDA()
      : base(BarcodeTermEnum.PTPDA)
    {
    }

    public string PocketId
    {
      get { return _pocketId; }
    }

    /// <summary>
    /// Builds the one-row setup table for the current device from its per-device ini file in the
    /// data folder, then fills in defaults for any value still empty.
    /// </summary>
    protected override DataTable SetupDataDefault()
    {
      if (string.IsNullOrEmpty(_pocketId))
      {
        throw new NullReferenceException("SetupDataDefault: pocketId is null");
      }

      // Définition de la table
      DataTable dataTable = new DataTable("BARCODETERM");
      // The columns are created in a fixed set; the rest of the class reads FOLDER and LANGUAGE by
      // name, so renaming one breaks PrepareCatalog and ImportDataFromTerminal.
      DataColumn folder = dataTable.Columns.Add("FOLDER", typeof(string));
      DataColumn language = dataTable.Columns.Add("LANGUAGE", typeof(string));
      DataColumn typeCode = dataTable.Columns.Add("TYPECODE", typeof(Int16));
      DataColumn nbDecimal = dataTable.Columns.Add("NBDECIMAL", typeof(double));
      dataTable.Columns.Add("QUALIFIER", typeof(string));
      dataTable.Columns.Add("DEVICEID", typeof(string));

      // Valeur par défaut
      dataTable.Rows.Add(dataTable.NewRow());
      // Resets the new row before values are read, so columns that the ini file does not provide
      // start from reset values.
      MercatorApi.Api.DataRowResetContent(dataTable.Rows[0]);

      // Récupération de l'info ancien xxx.ini
      if (MercatorApi.Api.FileExists(Globals.RepDataValue + "PTPDA." + _pocketId + ".ini"))
      {
        // Values are read only when the per-device ini file exists; the file name embeds
        // _pocketId, e.g. an identifier PDA1 reads PTPDA.PDA1.ini.
        dataTable.Rows[0]["FOLDER"] = MercatorApi.Api.MemFileReadString(Globals.RepDataValue + "PTPDA." + _pocketId + ".ini", "FOLDER");
        dataTable.Rows[0]["LANGUAGE"] = MercatorApi.Api.MemFileReadString(Globals.RepDataValue + "PTPDA." + _pocketId + ".ini", "LANGUAGE");
        dataTable.Rows[0]["QUALIFIER"] = MercatorApi.Api.MemFileReadString(Globals.RepDataValue + "PTPDA." + _pocketId + ".ini", "QUALIFIER");
                
        // TYPECODE is only evaluated when a tunnel instance exists; otherwise it keeps its reset
        // value and is handled by the default below.
        if (Globals.TunnelInstance != null)
        {
          // The script sets @EVALUATION to 1 when CODES_BAR has a row with status 1 whose code
          // equals the device identifier, else 0; single quotes are doubled so an identifier
          // containing a quote stays inside the literal.
          string cmd = string.Format("xIF (CODES_BAR Where CB_CODE = '{0}' And CB_STATUS = 1) Then\r\n  @EVALUATION = 1\r\nelse\r\n  @EVALUATION = 0\r\nEnd\r\n", _pocketId.Replace("'", "''"));
          
          Globals.TunnelInstance.DoCmd(cmd);
          // Reads back the variable the script just set, so DoCmd must run first.
          dataTable.Rows[0]["TYPECODE"] = Globals.TunnelInstance.EvalInt("@EVALUATION");
        }
      }

      // Valeur par défaut
      if (dataTable.Rows[0]["FOLDER"].ToString() == "")
      {
        // Default folder on the device when the ini file is missing or gives an empty FOLDER.
        dataTable.Rows[0]["FOLDER"] = @"\My Documents\";
      }

      if (dataTable.Rows[0]["LANGUAGE"].ToString() == "")
      {
        // An empty LANGUAGE falls back to the application's current language.
        dataTable.Rows[0]["LANGUAGE"] = Globals.Langue.ToString();
      }
      
      // A TYPECODE of 0, which the evaluation returns when no active barcode matches, becomes 1,
      // and only then is NBDECIMAL set to 1.
      if (Convert.ToInt16(dataTable.Rows[0]["TYPECODE"]) == 0)
      {
        dataTable.Rows[0]["TYPECODE"] = 1;
        dataTable.Rows[0]["NBDECIMAL"] = 1;
      }
      
      return dataTable;
    }

    // Donne un code stable même si le nom, le lieu de l'association change
    protected override string TermId()
    {
      if (string.IsNullOrEmpty(_pocketId))
      {
        throw new NullReferenceException("SetupDataDefault: pocketId is null");
      }
      // The identifier plus a Chr(3) suffix is hashed with xCrc, so the id depends only on
      // _pocketId.
      string s = MercatorController.xFunctions.xCrc(_pocketId + Api.Chr(3)).ToString();
      // Minus signs are removed and the bracketed text is padded on the left to 8 characters,
      // never cut; e.g. a CRC of -1234 gives "<-1234>", then "<1234>", then "00<1234>", and the id
      // "PTPDA00<1234>".
      return "PTPDA" + string.Format("<{0}>", s).Replace("-", "").PadLeft(8, '0');
    }

    /// <summary>
    /// Picks how the identifier is obtained: from the device through the plugin, or typed in by the
    /// user when ask is true or the plugin cannot be loaded.
    /// </summary>
    protected override BarcodeTermSetupEnum PreSetup(bool ask)
    {
      // ACTIVE SYNC
      if (!ask && !PluginLoader.IsLoaded)
      {
        PluginLoader.LoadPlugin();
      }

      // A plugin that failed to load forces manual entry, so setup can still go on without the
      // device.
      if (!PluginLoader.IsLoaded)
      {
        ask = true;
      }

      if (!ask)
      {
        _pocketId = GetTerminals();
      }
      else
      {
        // Manual entry proposes "PDA" as the default identifier.
        _pocketId = Dialogs.AskString(
          _Divers.Iif_langue(Globals.Langue, "Identifiant du PocketPC", "Pocket PC Identifier", "Identifiant du Pocket PC"),
          "PDA",
          false,
          20,
          true);
      }

      // 20101012
      if (string.IsNullOrEmpty(_pocketId))
      {
        // An empty identifier, from a cancelled prompt or a failed device query, ends setup with
        // None.
        return BarcodeTermSetupEnum.None;
      }

      // Manual entry reports Disconnected and a device-read identifier reports Normal.
      return ask ? BarcodeTermSetupEnum.Disconnected : BarcodeTermSetupEnum.Normal;
    }

    protected override Type SetupDialogType
    {
      get { return typeof(BarcodeTermSetupForm); }
    }

    // 20100106
    // Génere le menu associé a PocketPC
    public override void FillMenu(RennoRio._BaseClasses.MenuElement meGun)
    {
      // Adds three entries under the terminal menu: catalogue transfer, setup, and setup without
      // the sync connection; meSetup starts a new group.
      RennoRio._BaseClasses.MenuElement meCatalog = new RennoRio._BaseClasses.MenuElement(
        _Divers.Iif_langue(Globals.Langue, "Transférer le fichier catalogue", "Downloading the catalog to PDA Device", "Transférer le fichier catalogue"),
        "",
        null,
        new EventHandler(meCatalog_Click));

      RennoRio._BaseClasses.MenuElement meSetup = new RennoRio._BaseClasses.MenuElement(
        _Divers.Iif_langue(Globals.Langue, "Active Sync Setting", "Active Sync Setting", "Configurer la connexion Active Synch"),
        "",
        null,
        new EventHandler(meSetup_Click));

      RennoRio._BaseClasses.MenuElement meSetup2 = new RennoRio._BaseClasses.MenuElement(
        _Divers.Iif_langue(Globals.Langue, "Active Sync Setting", "Active Sync Setting", "Configurer la connexion Active Synch") + " (" +
        _Divers.Iif_langue(Globals.Langue, "Sans passer par Active Synch", "Without Active Synch", "Sans passer par Active Synch") + ")",
        "",
        null,
        new EventHandler(meSetup2_Click));

      meSetup.BeginGroup = true;

      meGun.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { meCatalog, meSetup, meSetup2 });

      // Autoriser le catalogue ?
      meGun.Enabled = Globals.OptionsValue.Contains("CATALOGUE");
    }

    protected void meSetup2_Click(object sender, EventArgs e)
    {
      // Passes true as the setup flag, matching the entry labelled as not going through the sync
      // connection.
      SetUp(true);
    }

    protected void meCatalog_Click(object sender, EventArgs e)
    {
      PrepareCatalog();
    }

    /// <summary>
    /// Makes the plugin, device identifier and setupTable ready before a transfer; returns false,
    /// with nothing more to do for the caller, when any of them cannot be obtained.
    /// </summary>
    private bool InitTerm()
    {
      #region Init de _pocketid si besoin
      // On initie la connexion 
      if (!PluginLoader.IsLoaded)
      {
        PluginLoader.LoadPlugin();
      }

      if (!PluginLoader.IsLoaded)
      {
        return false;
      }

      // The identifier is always re-read from the device here, so a different device connected
      // since the last call replaces _pocketId.
      _pocketId = GetTerminals();
      if (string.IsNullOrEmpty(_pocketId))
      {
        return false;
      }

      #endregion

      #region Lecture du fichier ini du pocket PC
      // Vérification du folder
      if (setupTable == null || setupTable.Rows[0]["DEVICEID"].ToString() != _pocketId)
      {
        DataTable dt = SetupDataRead(false);
        if (dt == null)
        {
          Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Impossible de récupérer les infos du Term {0}.", "Unable to read the Term {0} info.", "Impossible de récupérer les infos du Term {0}."), _pocketId) +
            "\r\n" + _Divers.Iif_langue(Globals.Langue, "Veuillez vous assurer que votre Pocket PC est paramétré correctement", "Please make sur your Pocket PC is configured properly", "Veuillez vous assurer que votre Pocket PC est paramétré correctement"));
          return false;
        }
        setupTable = dt;
      }
      return true;
      #endregion
    }

    // 20100116 - retourne une ou plusieurs lignes
    /// <summary>
    /// Retourne le fichier importé
    /// </summary>
    /// <returns>Retourne le fichier importé</returns>
    public override DataTable ImportDataFromTerminal(BarcodeTerm.ImportDataFromTerminalEnum importDataFromTerminalEnum, Form contextForm)
    {
      // Autorisation
      if (!Globals.OptionsValue.Contains("CATALOGUE"))
      {
        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Votre licence ne permet pas de réaliser l'export du catalogue dans un pok@bar.", "Your licence does not allow saving pok@bar's datas", "Votre licence ne permet pas de réaliser l'export du catalogue dans un pok@bar."));
        return null;
      }

      if (!InitTerm())
      {
        return null;
      }

      // Préparation du chemin final pour fichier local
      string localPath = Api.AddBS(setupTable.Rows[0]["FOLDER"].ToString());
      
      // Livre du folder
      BeforeSelectFileEventArgs args = new BeforeSelectFileEventArgs(localPath, contextForm);
      // Event handlers can name the file to import through args.FileToSelect and skip the device
      // listing.
      OnBeforeSelectFile(args);

      // Si on est pas connecté, impossible de lister les fichiers contenus sur le pocket PC

      // Ou se trouve le fichier que l'on veut rappatrier
      if (!string.IsNullOrEmpty(args.FileToSelect))
      {
        // Le fichier a été déterminer par initiative extérieure
        _remoteFileName = args.FileToSelect;
      }
      else
      {
        // On recherche sur le terminal les fichiers importables
        string localFile = Api.TmpFilename();
        // The plugin writes the list of files matching PTPDA.*.csv in the device folder into a
        // local temporary file and returns their count; a negative count is an error.
        int nbFile = PluginLoader.ListFiles(localPath + "PTPDA.*.csv", localFile);
        if (nbFile < 0)
        {
          // Message 34 has its "[Delivery term]" marker replaced by the device identifier, and the
          // temporary listing is deleted before leaving.
          Dialogs.Stop(Api.Iif_langue(Globals.Langue, 34).Replace("[Delivery term]", "[PDA " + _pocketId + "]"));
          Api.FileDelete(localFile);
          return null;
        }

        if (nbFile == 0)
        {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucun fichier trouvé sur le PDA ", "No file found on the PDA ", "Aucun fichier trouvé sur le PDA ") + _pocketId + "]");
          return null;
        }

        DataTable dt = new DataTable();
        dt.Columns.Add("NICE_NAME", typeof(string));
        dt.Columns.Add("FILE_NAME", typeof(string));
        ImporterResults r;
        // The listing is read as tab-separated text into a two-column table of NICE_NAME and
        // FILE_NAME.
        r = Importer.Import(ImporterFormats.Csv, localFile, '\t', dt);
        if (r.Result == null)
        {
          return null;
        }

        // The imported row count must equal the count the plugin returned; a mismatch stops the
        // import.
        if (nbFile != r.Result.Rows.Count)
        {
          Dialogs.Stop("Problem during importer");
          return null;
        }

        if (nbFile == 1)
        {
          // With exactly one file it is taken without asking the user.
          _remoteFileName = r.Result.Rows[0]["NICE_NAME"].ToString().TrimEnd();
        }
        else
        {
          // With several files, trimmed names are copied into FILE_NAME so the list offers the
          // same text it returns, and the first file is proposed as the default.
          foreach (DataRow row in r.Result.Rows)
          {
            row["NICE_NAME"] = row["NICE_NAME"].ToString().TrimEnd();
            row["FILE_NAME"] = row["NICE_NAME"];
          }

          _remoteFileName = Dialogs.AskList(
            _Divers.Iif_langue(Globals.Langue, "Plusieurs fichiers ont été identifiés sur le PDA ", "We identified many files on the PDA ", "Plusieurs fichiers ont été identifiés sur le PDA ") + _pocketId + ".",
            r.Result.Rows[0]["FILE_NAME"].ToString(),
            dt);
        }

        if (string.IsNullOrEmpty(_remoteFileName))
        {
          return null;
        }

        // Turns the chosen name into a full device path, e.g. folder \My Documents\ and name
        // PTPDA.A.csv give \My Documents\PTPDA.A.csv.
        _remoteFileName = localPath + _remoteFileName.TrimEnd();
      }

      // Récupération du fichier
      string localFileName = Api.TmpFilename();
      // CopyFromDevice returns 0 on success; anything else is reported as a download failure.
      if (PluginLoader.CopyFromDevice(_remoteFileName, localFileName) != 0)
      {
        Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Impossible de rapatrier le fichier {0}. \r\nVérifiez que votre PDA soit connecté.", "Unable to download the file {0}. \r\nPlease make sur your PDA is connected.", "Unable to download the file {0}. \r\nPlease make sur your PDA is connected."), _remoteFileName));
        return null;  // Ne pas colorer le pocket PC en rouge
      }

      Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Importation en cours", "Import in progress", "Importation en cours"));
      // The copied file is read with the Xls importer format, whatever extension the remote file
      // has.
      ImporterResults result = Importer.Import(ImporterFormats.Xls, localFileName);
      Wait.WaitStatic.WaitClear();
      
      if (result == null)
      {
        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Une erreur est apparue lors de l'importation du fichier condition.xls.", "Importation of condition.xls failed", "Une erreur est apparue lors de l'importation du fichier condition.xls."));
        return null;
      }

      if (result.LastError != "")
      {
        Dialogs.Stop(result.LastError);
        return null;
      }

      // Lign_ArefFourn <-> Bfr_CODE
      // Lign_Quantite_Livree <-> Qte commandée via API
      if (importDataFromTerminalEnum == BarcodeTerm.ImportDataFromTerminalEnum.DeliveryTerm)
      {
        // For a delivery import the file must have a string LIGN_AREFFOURN column and a numeric
        // LIGN_QUANTITE_LIVREE column.
        if (!result.Result.Columns.Contains("LIGN_AREFFOURN") || result.Result.Columns["LIGN_AREFFOURN"].DataType != typeof(string))
        {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Incohérence sur le fichier importé: Colonnes obligatoires ", "Assert failed on imported: Mandatory column ", "Incohérence sur le fichier importé: Colonnes obligatoires ") + "Lign_ArefFourn");
          return null;
        }

        if (!result.Result.Columns.Contains("LIGN_QUANTITE_LIVREE") || !Api.TypeIsNumeric(result.Result.Columns["LIGN_QUANTITE_LIVREE"].DataType))
        {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Incohérence sur le fichier importé: Colonnes obligatoires ", "Assert failed on imported: Mandatory column ", "Incohérence sur le fichier importé: Colonnes obligatoires ") + "Lign_Quantite_Livree");
          return null;
        }
      }
      else
      {
        // For any other import LIGN_AREFFOURN must still be a string column, and a
        // LIGN_QUANTITE_LIVREE column must not be present.
        if (!result.Result.Columns.Contains("LIGN_AREFFOURN") || result.Result.Columns["LIGN_AREFFOURN"].DataType != typeof(string))
        {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Incohérence sur le fichier importé: Colonnes obligatoires ", "Assert failed on imported: Mandatory column ", "Incohérence sur le fichier importé: Colonnes obligatoires ") + "Lign_ArefFourn");
          return null;
        }

        if (result.Result.Columns.Contains("LIGN_QUANTITE_LIVREE"))
        {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Incohérence sur le fichier importé: Colonnes obligatoires ", "Assert failed on imported: Mandatory column ", "Incohérence sur le fichier importé: Colonnes obligatoires ") + "Lign_Quantite_Livree");
          return null;
        }
      }

      // Le fichier .CSV ainsi que le dataset
      _file = _remoteFileName;
      // The remote path is also kept in _file before the rows are returned.
      return result.Result;
    }
    
    /// <summary>
    /// Raises the imported-data event first so handlers work on the data, then offers to delete the
    /// source file on the device.
    /// </summary>
    protected override void AfterImportDataFromTerminal(Form contextForm)
    {
      // Calculs des prix
      OnDataImportedFromTerminal(new DataImportedFromTerminalEventArgs(contextForm));

      // Nettoyage
      if (_remoteFileName != null)
      {
        if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "Souhaitez-vous supprimer le fichier {0} du PDA ?", "Would you like to delete {0} file from the PDA ?", "Souhaitez-vous supprimer le fichier {0} du PDA ?"), _remoteFileName)))
        {
          int ret = PluginLoader.DeleteFile(_remoteFileName);
        }
      }
      // Cleared in every case so a later import cannot offer to delete a file from an earlier run.
      _remoteFileName = null;
    }
    
    /// <summary>
    /// Queries the device identifier through the plugin, behind a wait window that is cleared on
    /// every exit path.
    /// </summary>
    private string GetTerminals()
    {
      Wait.WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 35));
      string result = null;
      // Répète 10 fois au plus pour récupérer un résultat qui convient. On tente de faire chauffer le pocket PC.
      for (int i = 1; i <= 10; i++)
      {
        result = PluginLoader.GetDeviceId();
        if (!string.IsNullOrEmpty(result))
        {
          if (!result.StartsWith("#KO"))
          {
            break;
          }
        }
        if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 34) + "\r\n" + _Divers.Iif_langue(Globals.Langue, "Voulez-vous retenter ?", "Would you like to retry ?", "Voulez-vous retenter ?")))
        {
          Wait.WaitStatic.WaitClear();
          return null;
        }
      }
      // Reached after ten bad replies when the user kept choosing to retry; message 34 is shown
      // and null returned.
      if (string.IsNullOrEmpty(result) || result.StartsWith("#KO"))
      {
        Wait.WaitStatic.WaitClear();
        Dialogs.Stop(Api.Iif_langue(Globals.Langue, 34));
        return null;
      }
      else
      {
        Wait.WaitStatic.WaitClear();
        return result;
      }
    }

    /// <summary>
    /// Prépare le catalogue sur le pocket PC
    /// </summary>
    public void PrepareCatalog()
    {
      // Autorisation
      if (!Globals.OptionsValue.Contains("CATALOGUE"))
      {
        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Votre licence ne permet pas de réaliser l'export du catalogue dans un pok@bar.", "Your licence does not allow saving pok@bar's datas", "Votre licence ne permet pas de réaliser l'export du catalogue dans un pok@bar."));
        return;
      }

      if (!InitTerm())
      {
        // Init failed
        return;
      }

      // Demande de confirmation
      if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Souhaitez vous importer les données de vente dans le pok@bar ?", "Would you like to copy the datas of sales in the pok@bar ?", "Souhaitez vous importer les données de vente dans le pok@bar ?")))
      {
        return;
      }

      // Calcul du filtre sur le catalogue
      SigStock sigStock = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
      // The stock module's filter limits which articles are exported; an empty filter becomes "1 =
      // 1 " so the SQL stays valid.
      string stockWhere = sigStock.SelectFilter();

      if (stockWhere == "")
      {
        stockWhere = "1 = 1 ";
      }
      else
      {
        // A non-empty filter also excludes articles whose DESACTIVE flag is set.
        stockWhere += " And DESACTIVE = 0 ";
      }

      // Calcul du script SQL de récupération des données
      using (PluginInstance doPtpda = new PluginInstance())
      {
        // A plugin instance that failed to create ends the method without a message.
        if (doPtpda.instance == null)
        {
          return;
        }

        // Connect to database
        string doError = doPtpda.Connect(Globals.RepDataValue);
        if (doError != "")
        {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Impossible de charger les options.", "Unable to read options", "Impossible de charger les options.") + doError);
          return;
        }

        // Récupération de la liste
        string modeceux;
        // When the stock module uses ranges, rows are limited to the CCLI_CATTARIF matching the
        // LANGUAGE setting, quotes doubled; the trailing And joins it to the next condition.
        if (sigStock.GammesUsedFlag)
        {
          modeceux = string.Format(@"CCLI_CATTARIF = '{0}' And", setupTable.Rows[0]["LANGUAGE"].ToString().Replace("'", "''"));
        }
        else
        {
          modeceux = "";
        }

        // First result set: one row per article with its default, active barcode, giving
        // presentation, designation, code, a constant ratio of 1 and price.
        string sqlCatalog = "Set NoCount On\r\n" +
        "Select CA_PRESENTATION, AR_DESIGN, CB_CODE, 1 CB_RATIO, AR_PRIX " +
        "From ARTICLE, ARTCOMPL, CATALOGUE, CODES_BAR, LANCODAR " +
        "Where AR_CODEARTICLE      = CBAR_AR_CODEARTICLE   " +
        "And CBAR_CB_CODE          = CB_CODE               " +
        "And CB_STATUS             = 1                     " +
        "And AR_CODEARTICLE        = CA_AR_CODEARTICLE     " +
        "And AR_CODEARTICLE        = CC_AR_CODEARTICLE     " +
        "And AR_CODEARTICLE        = LCA_AR_CODEARTICLE    " +
        "And " + modeceux +
        " CBAR_DEFAUT              = 1                     " +
        "And " + stockWhere + "\r\n";

        string cmd = sqlCatalog;
        // For these application kinds a second result set of range labels and default barcodes is
        // added, under the same stock filter.
        if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
        {
          cmd = cmd + "Select GA_LIBELLE, CB_CODE " +
          "From ARTICLE, CATAGAMME, CODES_BAR " +
          "Where AR_CODEARTICLE      = CAC_AR_CODEARTICLE    " +
          "And AR_CODEARTICLE        = CBAR_AR_CODEARTICLE   " +
          "And CBAR_CB_CODE          = CB_CODE               " +
          "And CBAR_DEFAUT           = 1                     " +
          "And " + stockWhere + "\r\n";
        }
        cmd += "Set NoCount Off\r\n";

        // A customizer implementing IStringUpdater may rewrite the whole SQL text before it runs.
        if (customizerInstance != null && customizerInstance is IStringUpdater)
        {
          IStringUpdater stringUpdater = (IStringUpdater)customizerInstance;
          cmd = stringUpdater.StringUpdate(cmd);
        }

        DataSet ds = Api.Zselect(Globals.RepDataValue, cmd);
        if (ds == null)
        {
          // LOG DONE
          return;
        }
        // Trailing spaces are trimmed from the returned data before it is written out.
        Api.TrimEndDataSet(ds);
        
        // Traitement du résultat
        doError = doPtpda.CreateFile(Globals.RepDataValue);
        if (doError != "")
        {
          Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Une erreur est apparue lors de la constitution du fichier.", "An error occurred during the file constitution", "Une erreur est apparue lors de la constitution du fichier.") + doError);
          return;
        }

        // Envoi les données sur le term
        Progress.ProgressCreate(ds.Tables[0].Rows.Count + (ds.Tables.Count == 2 ? ds.Tables[1].Rows.Count : 0));

        Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Préparation du fichier catalogue.csv en cours sur votre PDA.", "Generation of the catalog.csv file in process on your PDA.", "Préparation du fichier catalogue.csv en cours sur votre PDA."));

        foreach (DataRow row in ds.Tables[0].Rows)
        {
          Progress.ProgressIncrement(1);
          // Each catalogue row becomes five semicolon-separated fields; a write error clears the
          // wait window and progress, closes the file and stops.
          doError = doPtpda.WriteLine(string.Format("{0};{1};{2};{3};{4}",
            Api.UnquoteSql(row["CA_PRESENTATION"].ToString()),
            Api.UnquoteSql(row["AR_DESIGN"].ToString()),
            Api.UnquoteSql(row["CB_CODE"].ToString()),
            Api.UnquoteSql(row["CB_RATIO"].ToString()),
            Api.UnquoteSql(row["AR_PRIX"].ToString())));
          if (doError != "")
          {
            Wait.WaitStatic.WaitClear();
            Dialogs.Stop("Erreur apparue lors du remplissage du fichier catalog.csv\r\n" + doError);
            Progress.ProgressDestroy();
            // CloseFile is also called on the error path before leaving the using block.
            doPtpda.CloseFile();
            return;
          }

        }
        if (ds.Tables.Count == 2)
        {
          Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Préparation du fichier catalog_cat.csv en cours sur votre PDA.", "Generation of the catalog_cat.csv file in process on your PDA.", "Préparation du fichier catalog_cat.csv en cours sur votre PDA."));

          foreach (DataRow row in ds.Tables[1].Rows)
          {
            Progress.ProgressIncrement(1);
            // Range rows are written as two semicolon-separated fields through the same plugin
            // instance, with the same error handling.
            doError = doPtpda.WriteLine(string.Format("{0};{1}",
              Api.UnquoteSql(row["GA_LIBELLE"].ToString()),
              Api.UnquoteSql(row["CB_CODE"].ToString())));
            if (doError != "")
            {
              Wait.WaitStatic.WaitClear();

              Dialogs.Stop("Erreur apparue lors du remplissage du fichier catalog_cat.csv\r\n" + doError);
              Progress.ProgressDestroy();
              doPtpda.CloseFile();
              return;
            }
          }
        }

        Progress.ProgressDestroy();

        // Copie
        doPtpda.CloseFile();
        Wait.WaitStatic.WaitClear();
        Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));

        // En cas de plantage, il faut relancer toute la procédure sinon on selectionnera le mauvais fichier

        // 20101012
        // Copie vers le répertoire sélectionné
        if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "Souhaitez vous envoyer le fichier sur le PDA {0} ?", @"Do you wish to start connecting to buy-Ne-Bar {0} Device?", @"Do you wish to start connecting to buy-Ne-Bar {0} Device?"), _pocketId)))
        {
          return;
        }

        // Préparation du chemin final
        string sourceFileName = setupTable.Rows[0]["FOLDER"].ToString();
        // Keeps the part of FOLDER from its last "MY DOCUMENTS", matched without regard to case;
        // e.g. "C:\Sync\My Documents\Scan" gives "My Documents\Scan\", and a folder without it is
        // used whole.
        int pos = sourceFileName.ToUpper().LastIndexOf(@"MY DOCUMENTS");
        if (pos == -1) // 20101012
        {
          pos = 0;
        }
        string remotePath = Api.AddBS(sourceFileName.Substring(pos));

        // The local file sent is always catalogue.csv under the data folder's import subfolder.
        string sourceFile = Globals.RepDataValue + @"import\pok@bar\catalogue.csv";
        string destFile = remotePath + @"catalogue.csv";

        int rc = -1;

        // Retries the copy until it returns 0 or the user declines to send again; rc keeps the
        // last result.
        do
        {
          Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Envoi du fichier vers votre PDA ", "Sending of the file to the PDA ", "Envoi du fichier vers votre PDA ") + Api.Proper(sourceFile) + _Divers.Iif_langue(Globals.Langue, " en ", " in ", " en ") + Api.Proper(destFile));

          rc = PluginLoader.CopyToDevice(sourceFile, destFile);
          Wait.WaitStatic.WaitClear();

          if (rc == 0)
          {
            break;
          }

        } while (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Votre PDA est-il connecté en ActiveSync?\r\n(Un RESET peut avoir été effectué) Voulez-vous recommencer l'envoi du fichier ?", "Your PDA it connected to Active Sync ?\r\n(A RESET may have been performed) Would you like to start sending the file again?", "Votre PDA est-il connecté en ActiveSYnc?\r\n(Un RESET peut avoir été effectué) Voulez-vous recommencer l'envoi du fichier ?").Replace("\r\n\r\n","")));

        // 20101012
        if (rc == 0)
        {
          // The completion message is shown again only when the last copy succeeded.
          Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
        }
      }
    }
  }
}

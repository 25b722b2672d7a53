using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;

namespace RennoRio
{
   public static partial class Globals {
      /// <summary>Modules the host runs in this process (see _Divers.IsModuleSelnora); set by the host.</summary>
      public static HashSet<string> ModulesSelnora = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      /// <summary>Separator of the segments of a command key ("local.billing.countermark").</summary>
      internal const string wsCfgMsg = ".";

      // Version numbers are major * 100 + minor, as VersionNumber.
      public const int MercatorVersion_010_010 = 1010;
      public const int MercatorVersion_012_000 = 1200;
      public static int MercatorVersion2 { get { return VersionNumber; } }

      /// <summary>The bridge to MercatorTasks (its ini, mail and log) while the tasks run.</summary>
      public static Main.MercatorTasksToMain MercatorTasksToMain;

      /// <summary>Where the API layer logs (MercatorTasks sets it); null logs nothing.</summary>
      public static Action<string> ApiLogDelegate;

      /// <summary>Name of this assembly (its dll without extension).</summary>
      public static string AppName { get { return typeof(Globals).Assembly.GetName().Name; } }

      static internal string UserEmail = "";
      static internal string MultiOptions = "";
      /// <summary>The multi-folder version string given by the host (empty when none).</summary>
      static internal string FiduVersionValue = "";
      static internal string ComputerName = "";
      static internal string DateStatistiquesStart = "";
      static internal string BaseValue = "";
      static internal string DepotValue = "";
      /// <summary>Schemas of the inventory and contact tables.</summary>
      static internal string BaseInvents = "dbo";
      static internal string BaseContact = "dbo";
      static internal string m_strAllChampLignes = "";
      static internal bool PurchasesAvailable = false;
      static internal bool InventInputSigOK = false;
      static internal bool IsVallavanFlag = false;
      static internal string DepotXFSerialBegin = "";
      static internal string SOC_t = "";
      static internal string Facturation = "";
      static internal string CodePays = "";
      static internal string DevisePays { get { return MercatorController.xFunctions.xDev(CodePays); } }
      static internal string UserIdApiMinFinBe = "";
      static internal IDictionary<string, string> ExternalParams = new Dictionary<string, string>();

      // Note types of the hotel documents.
      internal const string TypeNote_BCL = "BCL";
      internal const string TypeNote_NT = "NT";
      internal const string TypeNote_DIS = "DIS";

      // Column names and expressions of the transfer documents.
      internal const string I_FICHE = "I_FICHE";
      internal const string IPIECE = "IPIECE";
      internal const string MONTANTBASEHTAVANTREMISE = "MONTANTBASEHTAVANTREMISE";
      internal const string FLT_TOTHTNBP = "SUM(PRIXUNITAIRENET_AVANT_REMISE)";
      internal const string FLT_KC_SERIES = "SERIE = true";
      /// <summary>Header price flag value that leaves the lines' own flags alone.</summary>
      internal const string PUV = "";
      internal const string IDENTCPT = "identcpt";
      /// <summary>Default amount format: 12 characters, 2 decimals.</summary>
      internal const string INPUT_FORMAT = "999999999.99";
      internal const string DateProdFormat = "dd/MM/yyyy";
      /// <summary>Extension of the action script files.</summary>
      internal const string SI_MON_LANGAGE = ".CS";
      internal const string ERROR_FILENOTFOUND = " : file not found.";
      internal const string HauteurBoutonTouch = "HAUTEUR_BOUTON_TOUCH";
      internal const string LargeurBoutonTouch = "LARGEUR_BOUTON_TOUCH";
      internal const string Ponctuations = ".,;:!?";
      internal const string ControlChars = "\t\r\n";
      internal static string Currency { get { return "#,##0"; } }
      internal static string SeperatorDecimal { get { return "."; } }
      internal static string FontName { get { return SystemFonts.DefaultFont.Name; } }
      internal static string StaticDirectoryTemp { get { return Path.GetTempPath(); } }
      internal static string CheminDossierActions { get { return RepDataValue; } }
      internal static string PathOnCFolder { get { return PathOnCValue; } }
      /// <summary>The data folder without its closing backslash.</summary>
      internal static string ConnectionKey { get { return RepDataValue.TrimEnd('\\'); } }

      // Reflection targets of the script forms.
      internal const string SigCustomizer = "MercatorCustomizer.dll";
      internal const string SigCustomizerClassName = "MercatorCustomizer.SigScript";
      internal const string GlobalMercatorCustomizer = "MercatorCompiler";
      internal const string GlobalMercatorEditorResultsCustomizer = "MercatorCompiler.EditorResultsForm";

      // Columns of the action templates, actions and documents that an enclosed billing document
      // links; the action-code query is a text of the holder resource (HolderTexts).
      internal const string ACTTEMPL_ACS_CODE = "ACS_CODE";
      internal const string ACS_MULTI_MODE = "ACS_MULTI_MODE";
      internal const string ACS_TYP_CODE = "ACS_TYP_CODE";
      internal const string ACTIONS_ACC_REFERENCE1 = "ACC_REFERENCE1";
      internal const string ACTIONS_ACC_REFERENCE2 = "ACC_REFERENCE2";
      internal const string EDL_EDL_NUM_I = "EDL_NUM_I";
      internal const string EDL_DELIVERYADD = "DELIVERYADD";
      internal static string cSelActionCode => HolderTexts.Get(typeof(Globals), nameof(cSelActionCode));
      /// <summary>Column of the initial row that keeps the form's data set.</summary>
      internal const string Module = nameof(Module);
      internal static string APPLICATION_REGISTRY_PATH => HolderTexts.Get(typeof(Globals), nameof(APPLICATION_REGISTRY_PATH));

      /// <summary>The main object's permanent connection (null before the first sign-in).</summary>
      internal static MercatorApi.MercatorSqlConnection GetSqlConnection() {
         return MainInstance == null ? null : MainInstance.SqlConnection;
      }
   }
}

/*
 * Holds the application-wide state of RennoRio as static members of a partial class. Most values
 * sit in internal fields that startup and other code in the assembly write, and are exposed
 * through public read-only properties. Derived properties combine these fields at each read to
 * answer feature questions, chiefly from the option letters in OptionsValue, the application kind,
 * the Majuro flag and the parameter dictionaries. Some values are loaded lazily and cached, some
 * DataTables are handed out once and then cleared, and the device slots for barcode terminals,
 * payment terminals and the balance dispose the previous object when a different one is assigned.
 * The first payment-terminal slot also wires static handlers that show and remove a Czam status
 * display over the main window.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using System.Data;
using System.Globalization;
using MercatorController;
using System.Drawing;
using MercatorWM;
using DevComponents.DotNetBar;
using RennoRio.Engine;
using DevComponents.DotNetBar.Metro.ColorTables;
using Dialogs2;

namespace RennoRio
{

   public static partial class Globals {
      static internal Main MainInstance = null;
      static internal RunningPartEnum RunningPartValue = RunningPartEnum.Starter;
      static internal IntPtr ScreenHandle = IntPtr.Zero;
      static internal IntPtr DotnetHandle = IntPtr.Zero;
      /// <summary>
      /// ScreenHandle and ScreenWindow usually describe the same window, but PassHandleToIw
      /// replaces only ScreenWindow, so ScreenHwnd and iw can then point at different windows.
      /// </summary>
      static internal IWin32Window ScreenWindow = null;

      public static Main Main { get { return MainInstance; } }
      public static RunningPartEnum RunningPart { get { return RunningPartValue; } }
      public static IntPtr ScreenHwnd { get { return ScreenHandle; } }
      public static IntPtr DotnetHwnd { get { return DotnetHandle; } }
      public static IWin32Window iw { get { return ScreenWindow; } }
      /// <summary>
      /// Turns the integer handle received from the host into both a raw IntPtr and an IWin32Window
      /// wrapper, and also publishes the raw handle to MercatorApi.Api.vfp_screen; a zero handle
      /// returns null and leaves all three values as they were.
      /// </summary>
      static internal IWin32Window AttachScreen(int h) {
         // La fonction AttachScreen envoie un "handle" qui sera ensuite invoqué de la
         // facon suivante : this.Owner = this.Owner = Globals.iw
         // Or, cette utilisation est valide dans le Sgbd, mais pas en .NET !!!!!!
         // Pour y remédier, on crée un objet implementant l'interface IWind32Window
         // et disposant d'un constructeur qui demandera le handle a .NET
         // pour le mettre dans un objet .NET.
 
         if (h == 0) return null;
         ScreenHandle = new IntPtr(h);
         MercatorApi.Api.vfp_screen = ScreenHandle;
         ScreenWindow = new MercatorTunnel.WindowWrapper(ScreenHandle);
         return ScreenWindow;
      }

      /// <summary>
      /// Parses the "langues" parameter as an ApiLangues name on every read; any parse failure,
      /// such as an empty or unknown value, falls back to ApiLangues.F instead of throwing.
      /// </summary>
      public static ApiLangues LangueDef { 
         get {
            try {
               return (ApiLangues)System.Enum.Parse(typeof(ApiLangues), Params["langues"]);
            }
            catch { return ApiLangues.F; } 
         } }
      /// <summary>
      /// Separate from LangueDef and not set from the parameters here; DebitSign, CreditSign and
      /// CptaBasePict follow this field, not LangueDef.
      /// </summary>
      public static ApiLangues Langue = ApiLangues.F;

      static internal bool DateMdyFlag = false;
      public static bool DateMDY { get { return DateMdyFlag; } }

      static internal MercatorTunnel.Tunnel TunnelInstance = null;
      public static MercatorTunnel.Tunnel TunnelObject { get { return TunnelInstance; } }

      static internal string RepDataValue = "";
      public static string RepData { get { return RepDataValue; } }

      static internal string DepotDefault = "FFFFFFFFFFFFFFF";
      public static string DepotDef { get { return DepotDefault; } }

      /// <summary>
      /// Null means no custom depot: DepotDefCustom then returns DepotDefault, and assigning null
      /// restores that fallback.
      /// </summary>
      private static string depotDefaultCustom = null;
      public static string DepotDefCustom { 
         get {
            if (depotDefaultCustom == null) return DepotDefault;
            return depotDefaultCustom;
         }
         set {
            depotDefaultCustom = value;
         }
      }

      static internal string DepotDefaultName = "Au trésor !";
      public static string DepotDefNom { get { return DepotDefaultName; } }

      static internal string UserIdValue = "";
      public static string UserId { get { return UserIdValue; } }

      static internal DataRow CurrentUserRow = null;
      public static DataRow CurrentUser {
         get {
            // When a Prirotra instance is set, its user row wins over CurrentUserRow.
            // CashAccessControl reads CurrentUserRow directly, so the two can disagree.
            if (PrirotraInstance != null) return PrirotraInstance.CurrentUser;
            return CurrentUserRow;
         } 
      }

      static internal string SessionIdValue = " ";
      public static string CurrentSessionId { get { return SessionIdValue; } }

      static internal int SpIdValue = 49;
      public static int CurrentSpId { get { return SpIdValue; } }

      static internal string DatabaseNameValue = "";
      public static string DatabaseName { get { return DatabaseNameValue; } }

      static internal string SqlServerName = "";
      public static string SqlServer { get { return SqlServerName; } }
      static internal bool SqlServerIsDynamic = false;
      public static bool IsSqlServerDynamic { get { return SqlServerIsDynamic; } }

      static internal string ComplSqlPwd = "";
      public static string ComplSqlPwdDb { get { return ComplSqlPwd; } }

      static internal string StyleName = "Gemini";
      public static string Style { get { return StyleName; } }

      static internal string MainDirectory = "";
      public static string MainDir { get { return MainDirectory; } }

      static internal string PathOnCValue = "";
      public static string PathOnC { get { return PathOnCValue; } }

      static internal string PathPrincipalValue = "";
      public static string PathPrincipal { get { return PathPrincipalValue; } }

      static internal string MercatorInstallPath = "";
      public static string MercatorInstall { get { return MercatorInstallPath; } }

      static internal string TicketingId = "";
      /// <summary>
      /// Only usable when started from Majuro; reading it in any other mode throws
      /// ApplicationException instead of returning the stored value.
      /// </summary>
      public static string IdTicketing {
         get {
            if (!IsMajuro) throw new ApplicationException("La propriété IdTicketing n'est pas utilisable hors Majuro");
            return TicketingId;
         }
      }

      static internal string DeviceId = null;
      /// <summary>
      /// While a tunnel object exists the getter returns null whatever was stored; the setter still
      /// stores the value, which becomes visible again if TunnelInstance goes back to null.
      /// </summary>
      public static string IdDevice {
         get {
            if (TunnelInstance != null) return null;
            return DeviceId;
         }
         set {
            DeviceId = value;
         }
      }

      static internal DataTable DevicesTable = null;
      /// <summary>
      /// Follows the same rule as IdDevice: hidden as null whenever TunnelInstance is set, even if
      /// DevicesTable holds a table.
      /// </summary>
      public static DataTable Devices {
         get {
            if (TunnelInstance != null) return null;
            return DevicesTable;
        }
      }

      /// <summary>
      /// Compared with 850 by the PayTerm2 and PayTerm3 setters and with 860 by CashAccessControl;
      /// it is 0 until startup code sets it, which keeps those features unavailable.
      /// </summary>
      static internal int VersionNumber = 0;
      public static int MercatorVersion { get { return VersionNumber; } }

      static internal string LegacyVersionValue = "FFFFFFFFFFFFFF";
      public static string MercatorLegacyVersion { get { return LegacyVersionValue; } }

      static internal string NomUtilValue = "";
      public static string MercatorNomUtil { get { return NomUtilValue; } }

      static internal string NomSiteValue = "";
      public static string MercatorNomSite { get { return NomSiteValue; } }

      static internal string OptionsValue = "";
      public static string MercatorOptions { get { return OptionsValue; } }

      static internal string OptionsExtra = "";

      static internal MercatorAppl ApplicationKind = MercatorAppl.MFACT;
      public static MercatorAppl MercatorAppl { get { return ApplicationKind; } }

      /// <summary>
      /// Compta counts as available when the option string contains O or the application kind is
      /// MCPTA; for example options "DO" with kind MFACT gives true, while "D" with MFACT gives
      /// false.
      /// </summary>
      public static bool MercatorComptaAvailable {
         get {
            return OptionsValue.Contains("O") || ApplicationKind == MercatorAppl.MCPTA;
         }
      }

      /// <summary>
      /// Under Majuro SEPA banking is always reported; otherwise it depends on the transfer
      /// template Canevas_de_virement.cl3 existing in the data folder, checked on disk at each
      /// read.
      /// </summary>
      public static bool IsBankSepa {
         get {
            if (!IsMajuroFlag) {
               return System.IO.File.Exists(RepDataValue + @"\Canevas_de_virement.cl3");
            } else {
               return true;
            }
         }
      }

      /// <summary>
      /// Extends MercatorComptaAvailable with external accounting: outside Majuro a loaded
      /// ExternalGenTable is enough, while under Majuro a non-empty DwexaComptaPath parameter takes
      /// its place. Example: Majuro, options without O, kind MFACT and DwexaComptaPath "" gives
      /// false; the same with a path set gives true.
      /// </summary>
      public static bool AnyComptaAvailable {
         get {
            if (!IsMajuroFlag) {
               return (OptionsValue.Contains("O") || ApplicationKind == MercatorAppl.MCPTA || ExternalGenTable != null);
            } else {
               if (!OptionsValue.Contains("O") 
                  && ApplicationKind != MercatorAppl.MCPTA) {
                  return (ParamsMap.ContainsKey("DwexaComptaPath") && ParamsMap["DwexaComptaPath"] != "");
               }
               return true;
            }
         }
      }

      /// <summary>
      /// True when option letter D is present, or, without it, when the application kind is MCD or
      /// MFD.
      /// </summary>
      public static bool McdAvailable {
         get {
            if (!OptionsValue.Contains("D")) {
               return (Globals.ApplicationKind == MercatorAppl.MCD || Globals.ApplicationKind == MercatorAppl.MFD);
            }
            return true;
         }
      }

      /// <summary>
      /// Needs both an option letter and a matching value in the POS parameters; the key is tested
      /// with ContainsKey first, so a missing entry yields false rather than going through the
      /// dictionary indexer.
      /// </summary>
      public static bool TouchScreen {
         get {
            if (OptionsValue.Contains(StringPool.GetString(578384))) {
               if (ParamPosMap.ContainsKey(StringPool.GetString(1516286))) {
                  return ParamPosMap[StringPool.GetString(1516286)] == StringPool.GetString(1878);
               }
            } 
            return false;
         }
      }

      static internal TypeDbEnum TypeDbValue = TypeDbEnum.SQL;
      public static TypeDbEnum TypeDb { get { return TypeDbValue; } }

      static internal bool Theme3DEnabled = true;
      public static bool Theme3D { get { return Theme3DEnabled; } }

      static internal string AppDataDirectory = "";
      public static string DirectoryAppData { get { return AppDataDirectory; } }

      static internal int SqlMajorVersion = 0;
      public static int SqlServerMajorVersion { get { return SqlMajorVersion; } }

      static internal MercatorWMsender WmSenderInstance = new MercatorWMsender();
      public static MercatorWMsender WMsender { get { return WmSenderInstance; } }

      static internal IDictionary<string, object> ExternalObjectsMap = new Dictionary<string, object>();
      public static IDictionary<string, object> ExternalsObjects { get { return ExternalObjectsMap; } }

      /// <summary>
      /// The three parameter maps are SmartDictionary instances built with "Inexistant" as
      /// constructor argument; the getters in this class that must tell a missing key apart still
      /// test ContainsKey before indexing.
      /// </summary>
      static internal IDictionary<string, string> ParamsMap = new SmartDictionary<string, string>("Inexistant");
      public static IDictionary<string, string> Params { get { return ParamsMap; } }

      static internal IDictionary<string, string> ParamIdentifMap = new SmartDictionary<string, string>("Inexistant");
      public static IDictionary<string, string> ParamIdentif { get { return ParamIdentifMap; } }

      static internal IDictionary<string, string> ParamPosMap = new SmartDictionary<string, string>("Inexistant");
      public static IDictionary<string, string> ParamPos { get { return ParamPosMap; } }

      public static string PictQ = "cptaQ.ini";
      public static string PictP = "cptaP.ini";
      public static string PictBase = "cptaQ.ini";
      public static string PictCpta = "cptaQ.ini";
      /// <summary>
      /// Field initializers run in textual order when the type is initialised, so this captures
      /// CptaBasePict once with Langue at its initial ApiLangues.F, giving "cpta- CRD- DBT.ini";
      /// later changes to Langue do not update this field.
      /// </summary>
      public static string PictCptaDC = CptaBasePict;

      private static bool licenseFileChecked = false;
      private static bool licenseFileValid = false;
      /// <summary>
      /// Reads the license file once and caches the outcome; it counts as valid only when all three
      /// marker strings are present. Any exception while reading leaves the result false, and
      /// because licenseFileChecked is set after the try block, the file is not read again in this
      /// process.
      /// </summary>
      static internal bool LicenseFileFlag {
         get {
            if (!licenseFileChecked) {
               try {
                  string strParams = MercatorApi.Api.FileToStr(StringPool.GetString(2250700));
                  licenseFileValid = (
                     strParams.Contains(StringPool.GetString(2250775)) 
                     && strParams.Contains(StringPool.GetString(2250802)) 
                     && strParams.Contains(StringPool.GetString(2250833)));
               } catch { }
               licenseFileChecked = true;
            }
            return licenseFileValid;
         }
      }

      /// <summary>
      /// For ApiLangues.D the suffixes are "- SOLL" and "- HABEN", otherwise "- DBT" and "- CRD";
      /// CptaBasePict joins them as credit then debit, so F gives "cpta- CRD- DBT.ini" and D gives
      /// "cpta- HABEN- SOLL.ini".
      /// </summary>
      public static string DebitSign { get { return (Langue == ApiLangues.D ? "- SOLL" : "- DBT"); } }
      public static string CreditSign { get { return (Langue == ApiLangues.D ? "- HABEN" : "- CRD"); } }
      public static string CptaBasePict { get { return "cpta" + Globals.CreditSign + Globals.DebitSign + ".ini"; } }

      /// <summary>
      /// Each of these four decimal-count getters returns 0 when its key is absent, and also when
      /// the value is not an integer, because int.TryParse sets the out value to 0 on failure; "2"
      /// gives 2, while "2.5" or "" gives 0.
      /// </summary>
      public static int DEC_DEV_B {
         get {
            if (!ParamsMap.ContainsKey("DEC_DEV_B")) return 0;
            int dec = 0;
            int.TryParse(ParamsMap["DEC_DEV_B"], out dec);
            return dec;
         }
      }

      public static int DEC_DEV_C {
         get {
            if (!ParamsMap.ContainsKey("DEC_DEV_C")) return 0;
            int dec = 0;
            int.TryParse(ParamsMap["DEC_DEV_C"], out dec);
            return dec;
         }
      }

      public static int N_DEC_Q {
         get {
            if (!ParamsMap.ContainsKey("N_DEC_Q")) return 0;
            int dec = 0;
            int.TryParse(ParamsMap["N_DEC_Q"], out dec);
            return dec;
         }
      }

      public static int N_DEC_P {
         get {
            if (!ParamsMap.ContainsKey("N_DEC_P")) return 0;
            int dec = 0;
            int.TryParse(ParamsMap["N_DEC_P"], out dec);
            return dec;
         }
      }

      /// <summary>
      /// Both euro values are read from MercatorController.Globals at each access, not from
      /// ParamsMap.
      /// </summary>
      public static int DEC_EURO { get { return MercatorController.Globals.DecEuro; } }

      public static double TAUX_EUR { get { return MercatorController.Globals.EuroConversion; } }

      static internal int FiscalYearOffset = 0;
      public static int OffsetFiscalYear { get { return FiscalYearOffset; } }

      static internal DataTable HolidaysTable = null;
      public static DataTable Holidays { get { return HolidaysTable; } }

      static internal DataTable NotesTable = null;
      public static DataTable Notes { get { return NotesTable; } }

      static internal DataTable VatRatesTable = null;
      public static DataTable VatRates { get { return VatRatesTable; } }

      static internal DataTable CptaExercicesTable = null;
      public static DataTable CptaComboExercices { get { return CptaExercicesTable; } }

      static internal DataTable CptaPeriodesTable = null;
      public static DataTable CptaComboPeriodes { get { return CptaPeriodesTable; } }

      static internal DataTable CptaPeriodesNoOpenTable = null;
      public static DataTable CptaComboPeriodesNoOpeningNoClosing { get { return CptaPeriodesNoOpenTable; } }

      static internal DataTable ImmExercicesTable = null;
      public static DataTable ImmComboExercices { get { return ImmExercicesTable; } }

      static internal DataTable ImmPeriodesTable = null;
      public static DataTable ImmComboPeriodes { get { return ImmPeriodesTable; } }

      private static DataTable periodesCptaImm = null;
      /// <summary>
      /// Available only with option letter I, and null without it even if a table was cached
      /// earlier. On the first successful query the Exercices rows, ordered by DateDebut, get an
      /// extra int column ii numbering them 0, 1, 2 and so on, and the table is cached; if Zselect
      /// returns null nothing is cached and the next read queries again.
      /// </summary>
      public static DataTable PeriodesCptaImm { 
         get {
            if (!OptionsValue.Contains("I")) return null;
            if (periodesCptaImm != null) return periodesCptaImm;
            DataSet ds = MercatorApi.Api.Zselect(RepDataValue, "* from Exercices order by DateDebut");
            if (ds != null) {
               ds.Tables[0].Columns.Add("ii", typeof(int));
               int ii = 0;
               foreach (DataRow row in ds.Tables[0].Rows) {
                  row["ii"] = ii;
                  ii += 1;
               }
               periodesCptaImm = ds.Tables[0];
            }
            return periodesCptaImm;
         }
      }

      static internal PeriodicityEnum PeriodicityImmValue = PeriodicityEnum.Monthly;
      /// <summary>
      /// Unlike PeridocityCpta this property has a public setter, so code outside the assembly can
      /// change the fixed-asset periodicity.
      /// </summary>
      public static PeriodicityEnum PeridocityImm {
         get { 
            return PeriodicityImmValue; 
         }
         set {
            PeriodicityImmValue = value;
         }
      }

      static internal PeriodicityEnum PeriodicityCptaValue = PeriodicityEnum.Monthly;
      public static PeriodicityEnum PeridocityCpta { get { return PeriodicityCptaValue; } }

      static internal bool CliLivInPiedsFlag = false;
      public static bool CliLivInPiedsV { get { return CliLivInPiedsFlag; } }

      static internal bool CliLivInLignesFlag = false;
      public static bool CliLivInLignesV { get { return CliLivInLignesFlag; } }

      static internal bool RueInZipFlag = false;
      public static bool RueInZip { get { return RueInZipFlag; } }

      static internal bool ExtraFlagA = false;
      static internal bool ExtraFlagB = false;

      static internal string SwitchedOffSettings = "";

      static internal DevComponents.DotNetBar.StyleManager StyleManagerInstance = new DevComponents.DotNetBar.StyleManager();

      static internal int InitThreadId = 0;
      static internal int UIThreadId = 0;

      public static RennoRio.Interfaces.IFidelConnector FidelConnector = null;

      static internal Color FormBackColorValue = Color.White;
      public static Color FormBackColor { get { return FormBackColorValue; } }

      static internal AutoCompleteStringCollection AutoCompleteCodes = null;
      static internal AutoCompleteStringCollection AutoCompleteNames = null;
      
      static internal bool AutoCompleteLoadedFlag = false;
      static internal bool FlagSixtyOne = false;

      /// <summary>
      /// Captured once from the culture that is current when Globals is first initialised; a later
      /// change of the thread culture does not update it.
      /// </summary>
      static internal string DecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

      static internal string AccountingAliasValue = null;
      public static string AccountingParamAlias { get { return AccountingAliasValue; } }

      static internal string AccountingTitleValue = null;
      public static string AccountingTitle { get { return AccountingTitleValue; } }

      static internal DataTable ExternalGenTable = null;
      public static DataTable ExternalGen { get { return ExternalGenTable; } }
      static internal DataTable[] ExternalAnaTables = null;
      public static DataTable[] ExternalAna { get { return ExternalAnaTables; } }
      static internal DataTable ExternalVatCodesVTable = null;
      public static DataTable ExternalVatCodesV { get { return ExternalVatCodesVTable; } }
      static internal DataTable ExternalVatCodesATable = null;
      public static DataTable ExternalVatCodesA { get { return ExternalVatCodesATable; } }

      static internal List<string> StartupErrors = null;
      public static List<string> ErrorsDuringStartup { get { return StartupErrors; } }

      static internal IDictionary<string, object> FreeTagsMap = new SmartDictionary<string, object>("Inexistant");
      public static IDictionary<string, object> FreeTags { get { return FreeTagsMap; } }

      // -------- Indicateurs

      static internal bool HostedInVfpFlag = false;
      public static bool HostedInVfp { get { return HostedInVfpFlag; } }

      static internal bool IsMajuroFlag = false;
      /// <summary>
      /// Get true when Mercator is started from Majuro
      /// </summary>
      public static bool IsMajuro { get { return IsMajuroFlag; } }

      static internal bool IsApiFlag = false;
      public static bool IsApi { get { return IsApiFlag; } }

      static internal bool ModalVfpBusyFlag = false;
      public static bool ModalVfpFormBusy { get { return ModalVfpBusyFlag; } }

      static internal bool EidAvailableFlag = false;
      /// <summary>
      /// Reports eID only when no VirtualUI session is present, so such a session hides the reader
      /// even when EidAvailableFlag is set.
      /// </summary>
      public static bool IsEidAvailable { get { return (Globals.VirtualUI == null && EidAvailableFlag); } }

      static internal bool FreedelityFlag = false;
      public static bool IsFreedelityAvailable { get { return FreedelityFlag; } }

      static internal int MagaCount = 1;
      public static int NrMaga { get { return MagaCount; } }

      static internal int GamTypCount = 0;
      public static int NrGamTyp { get { return GamTypCount; } }

      static internal bool GamTypUsedFlag = false;
      public static bool GamTypUsed { get { return GamTypUsedFlag; } }

      static internal bool DesignModeFlag = true;
      public static bool DesignMode { get { return DesignModeFlag; } }

      // -------- Les moteurs

      static internal RennoRio.Engine.Cpta.Cpta EngineCptaInstance = null;
      public static RennoRio.Engine.Cpta.Cpta EngineCpta { get { return EngineCptaInstance; } }

      static internal Dictionary<string, RennoRio.Engine.Cpta.Cpta> ExternalCptaEngines = null;
      public static Dictionary<string, RennoRio.Engine.Cpta.Cpta> ExternalEnginesCpta { get { return ExternalCptaEngines; } }

      static internal RennoRio.Engine.Gescom.BillingVA EngineBillingVAInstance = null;
      public static RennoRio.Engine.Gescom.BillingVA EngineBillingVA { get { return EngineBillingVAInstance; } }

      static internal RennoRio.Engine.Gescom.Billing EngineBillingVInstance = null;
      public static RennoRio.Engine.Gescom.Billing EngineBillingV { get { return EngineBillingVInstance; } }

      static internal RennoRio.Engine.Gescom.Billing EngineBillingAInstance = null;
      public static RennoRio.Engine.Gescom.Billing EngineBillingA { get { return EngineBillingAInstance; } }

      static internal RennoRio.Engine.Gescom.Diverse EngineDiverseInstance = null;
      public static RennoRio.Engine.Gescom.Diverse EngineDiverse { get { return EngineDiverseInstance; } }

      static internal RennoRio.Engine.Crm.Crm EngineCrmInstance = null;
      public static RennoRio.Engine.Crm.Crm EngineCrm { get { return EngineCrmInstance; } }

      // -------- Les composants

      private static RennoRio.BarcodeTerm.BarcodeTerm barcodeTerm1 = null;
      private static RennoRio.BarcodeTerm.BarcodeTerm barcodeTerm2 = null;
      private static RennoRio.BarcodeTerm.BarcodeTerm barcodeTerm3 = null;

      /// <summary>
      /// Builds a fresh list on every read, in slot order 1, 2, 3 and skipping empty slots; adding
      /// to or removing from the returned list does not change the slots.
      /// </summary>
      public static List<RennoRio.BarcodeTerm.BarcodeTerm> BarcodeTerms {
         get {
            List<RennoRio.BarcodeTerm.BarcodeTerm> lst = new List<RennoRio.BarcodeTerm.BarcodeTerm>();
            if (barcodeTerm1 != null) lst.Add(barcodeTerm1);
            if (barcodeTerm2 != null) lst.Add(barcodeTerm2);
            if (barcodeTerm3 != null) lst.Add(barcodeTerm3);
            return lst;
         }
      }
      /// <summary>
      /// Assigning a different terminal disposes the one held before, and assigning null disposes
      /// the current one and empties the slot; assigning the same instance again disposes nothing.
      /// BarcodeTerm2 and BarcodeTerm3 follow the same rule.
      /// </summary>
      public static RennoRio.BarcodeTerm.BarcodeTerm BarcodeTerm {
         get {
            return barcodeTerm1;
         }
         set {
            if (barcodeTerm1 != null && barcodeTerm1 != value) barcodeTerm1.Dispose();
            barcodeTerm1 = value;
         }
      }
      public static RennoRio.BarcodeTerm.BarcodeTerm BarcodeTerm2 {
         get {
            return barcodeTerm2;
         }
         set {
            if (barcodeTerm2 != null) {
               if (barcodeTerm2 != value) barcodeTerm2.Dispose();
            }
            barcodeTerm2 = value;
         }
      }
      public static RennoRio.BarcodeTerm.BarcodeTerm BarcodeTerm3 {
         get {
            return barcodeTerm3;
         }
         set {
            if (barcodeTerm3 != null) {
               if (barcodeTerm3 != value) barcodeTerm3.Dispose();
            }
            barcodeTerm3 = value;
         }
      }

      static internal DataTable czamParamTable = null;
      /// <summary>
      /// Read-once handoff: the getter returns the stored table and clears the field, so a second
      /// read returns null until other code stores a new table. The Seqr and Cetrel properties
      /// below work the same way.
      /// </summary>
      public static DataTable ParamCzamForMajuro {
         get {
            DataTable dt = czamParamTable;
            czamParamTable = null;
            return dt;
         }
      }
      static internal DataTable seqrParamTable = null;
      public static DataTable ParamSeqrForMajuro {
         get {
            DataTable dt = seqrParamTable;
            seqrParamTable = null;
            return dt;
         }
      }
      static internal DataTable cetrelParamTable = null;
      public static DataTable ParamCetrelForMajuro {
         get {
            DataTable dt = cetrelParamTable;
            cetrelParamTable = null;
            return dt;
         }
      }

      private static MercatorPayTerm.PayTerm payTerm1 = null;
      private static MercatorPayTerm.PayTerm payTerm2 = null;
      private static MercatorPayTerm.PayTerm payTerm3 = null;

      // Read from the text table on first use, so Globals initialises without it.
      private static string czamStop, czamTport, seqrStop, ctrelStop;
      /// <summary>
      /// Setting one of these to null makes its next read fetch the pool string again. CZAM_STOP,
      /// SEQR_STOP and CTREL_STOP load the same pool entry but cache it separately, so assigning
      /// one leaves the others as they were.
      /// </summary>
      public static string CZAM_STOP { get => czamStop ?? (czamStop = StringPool.GetString(853050)); set => czamStop = value; }
      public static string CZAM_TPORT { get => czamTport ?? (czamTport = StringPool.GetString(767184)); set => czamTport = value; }
      public static string SEQR_STOP { get => seqrStop ?? (seqrStop = StringPool.GetString(853050)); set => seqrStop = value; }
      public static string CTREL_STOP { get => ctrelStop ?? (ctrelStop = StringPool.GetString(853050)); set => ctrelStop = value; }

      public class ListPayTerms : List<MercatorPayTerm.PayTerm> {
         /// <summary>
         /// Compares the exact runtime type with ==, so an instance of a subclass of the requested
         /// type does not count as a match.
         /// </summary>
         public bool ContainsItemOfType(Type type) {
            foreach (MercatorPayTerm.PayTerm pt in this) if (pt.GetType() == type) return true;
            return false;
         }
      }
      /// <summary>
      /// Like BarcodeTerms, a new ListPayTerms is built on each read, in slot order and without
      /// empty slots, so changes to it do not reach the slots.
      /// </summary>
      public static ListPayTerms PayTerms {
         get {
            ListPayTerms lst = new ListPayTerms();
            if (payTerm1 != null) lst.Add(payTerm1);
            if (payTerm2 != null) lst.Add(payTerm2);
            if (payTerm3 != null) lst.Add(payTerm3);
            return lst;
         }
      }
      /// <summary>
      /// Slot 1 is the only one that may hold a PayTermCzam. The setter first unhooks the status
      /// events from an old Czam terminal and drops czamMain, then disposes the old terminal if a
      /// different one is assigned. If the new value is a Czam terminal, a new CzamMain is created
      /// and the events are hooked again; reassigning the same Czam instance keeps it undisposed
      /// but replaces its CzamMain and rewires each handler once.
      /// </summary>
      public static MercatorPayTerm.PayTerm PayTerm {
         get {
            return payTerm1;
         }
         set {
            if (payTerm1 != null) {
               if (payTerm1 is MercatorPayTerm.PayTermCzam) {
                  MercatorPayTerm.PayTermCzam czam = (MercatorPayTerm.PayTermCzam)payTerm1;
                  czam.CzamStatusCreateEvent -= new MercatorPayTerm.PayTermCzam.CzamStatusCreateEventHandler(OnCzamStatusCreate);
                  czam.CzamStatusDestroyEvent -= new MercatorPayTerm.PayTermCzam.CzamStatusDestroyEventHandler(OnCzamStatusDestroy);
                  czamMain = null;
               }
            }
            if (payTerm1 != null && payTerm1 != value) payTerm1.Dispose();
            payTerm1 = value;
            if (payTerm1 is MercatorPayTerm.PayTermCzam) {
               MercatorPayTerm.PayTermCzam czam = (MercatorPayTerm.PayTermCzam)payTerm1;
               czamMain = new RennoRio.Czam.CzamMain();
               czam.CzamStatusCreateEvent += new MercatorPayTerm.PayTermCzam.CzamStatusCreateEventHandler(OnCzamStatusCreate);
               czam.CzamStatusDestroyEvent += new MercatorPayTerm.PayTermCzam.CzamStatusDestroyEventHandler(OnCzamStatusDestroy);
            }
         }
      }
      public static MercatorPayTerm.PayTerm PayTerm2 {
         get {
            return payTerm2;
         }
         set {
            // Slots 2 and 3 require VersionNumber 850 or more and reject a Czam terminal with
            // ApplicationException; both checks run before the old terminal is touched, so a
            // rejected assignment leaves the slot unchanged.
            if (VersionNumber < 850) throw new ApplicationException(StringPool.GetString(2229228));
            if (value is MercatorPayTerm.PayTermCzam) throw new ApplicationException(StringPool.GetString(2251201));
            if (payTerm2 != null && payTerm2 != value) payTerm2.Dispose();
            payTerm2 = value;
         }
      }
      public static MercatorPayTerm.PayTerm PayTerm3 {
         get {
            return payTerm3;
         }
         set {
            if (VersionNumber < 850) throw new ApplicationException(StringPool.GetString(2229228));
            if (value is MercatorPayTerm.PayTermCzam) throw new ApplicationException(StringPool.GetString(2251367));
            if (payTerm3 != null && payTerm3 != value) payTerm3.Dispose();
            payTerm3 = value;
         }
      }

      private static RennoRio.Balance.Balance balance = null;
      /// <summary>
      /// Propriété pour le composant "Balance". Quand la valeur change, il detruit
      /// l'ancien balance le cas échéant.
      /// </summary>
      public static RennoRio.Balance.Balance Balance {
         get {
            return balance;
         }
         set {
            if (balance != null && balance != value) balance.Dispose();
            balance = value;
         }
      }

      private static RennoRio.Czam.CzamMain czamMain = null;

      // Les evenements sont a definir statiquement !
      private static void OnCzamStatusCreate(object sender, MercatorPayTerm.PayTermCzam.CzamStatusCreateEventArgs e) {
         // Acts only while czamMain exists, which the PayTerm setter maintains. The status display
         // is placed at the top-left corner of the starter form's Hublot under Majuro, or of the
         // screen window rectangle otherwise; the event is marked handled only in this branch, so
         // with no czamMain it stays unhandled.
         if (czamMain != null) {
            czamMain.CzamStatusInit((int)ScreenHandle, true);
            Rectangle r;
            if (IsMajuro) r = new Rectangle(StarterMainFormInstance.Hublot.Location, StarterMainFormInstance.Hublot.Size);
            else r = MercatorWM.WMdll.GetWindowRectangle(ScreenHandle);
            czamMain.CzamStatusCreate(e.Message, e.Amount, r.Left, r.Top, null);
            e.Handled = true;
         }
      }

      private static void OnCzamStatusDestroy(object sender, MercatorPayTerm.PayTermCzam.CzamStatusDestroyEventArgs e) {
         // A no-op when slot 1 holds no Czam terminal, since the PayTerm setter leaves czamMain
         // null in that case.
         if (czamMain != null) czamMain.CzamStatusDestroy();
      }

      static internal DateTime MomentFixedValue = DateTime.MinValue;
      public static DateTime MomentFixed { get { return MomentFixedValue; } }

      // --------- Propriétés Freedelity

      static internal string DataFiduBasePath = "";
      public static string DataFiduBase { get { return DataFiduBasePath; } }

      static internal string IdFiduBaseValue = "";
      public static string IdFiduBase { get { return IdFiduBaseValue; } }


      // --------- Historique multi-dossiers

      static internal string MultiDossiersIdValue = "";
      public static string MultiDossiersID { get { return MultiDossiersIdValue; } }

      static internal string MultiDossiersIdentValue = "";
      public static string MultiDossiersIdent { get { return MultiDossiersIdentValue; } }

      static internal DataTable MultiDossiersTable = null;
      public static DataTable ListMultiDossiers { get { return MultiDossiersTable; } }


      static internal int SqlTimeoutSeconds = 30;
      public static int TimeOutSqlCommands { get { return SqlTimeoutSeconds; } }


      public static bool IsMercator64bits { get { return IntPtr.Size == 8; } }
      /// <summary>
      /// A 64-bit process implies a 64-bit OS; a 32-bit process asks _Divers.IsOS64Bit, and any
      /// other pointer size gives false.
      /// </summary>
      public static bool IsOs64bits {
         get { 
            if (IntPtr.Size == 8) return true;
            if (IntPtr.Size == 4) return _Divers.IsOS64Bit();
            return false;
         }
      }

      static internal int CashDrawerValue = 0;
      public static int CashDrawer {
         get {
            return CashDrawerValue;
         }
         set {
            CashDrawerValue = Api.Max(value, 0);
         }
      }

      /// <summary>
      /// Is cash account control allowed ?
      /// </summary>
      public static bool CashAccessControl {
         get {
            // False before version 860 or when the limit parameter is absent. Otherwise the user's
            // territory value, 0 when CurrentUserRow is null, must be strictly below the parameter
            // parsed by Api.ValSafeInt; for example a user value of 2 against "5" gives true, 5
            // against "5" gives false.
            if (VersionNumber < 860 ||
               !ParamsMap.ContainsKey(StringPool.GetString(809245))) return false;
            int cashTerritoryDefinition = 0;
            if (CurrentUserRow != null) cashTerritoryDefinition = Convert.ToInt32(CurrentUserRow[StringPool.GetString(24437)]);
            return (cashTerritoryDefinition < Api.ValSafeInt(ParamsMap[StringPool.GetString(809245)]));
         }
      }

      static internal IstatFormatEnum IstatFormatValue = IstatFormatEnum.Itx;
      public static IstatFormatEnum IstatFormat { get { return IstatFormatValue; } }

      public static string SmtpHost = "";
      public static int SmtpPort = 25;
      public static string SmtpFromName = "";
      public static string SmtpFromMail = "";

      static internal EventHandler GenericEventHandlerValue = null;
      static internal PaintEventHandler PaintHandler = null;
      static internal FormClosedEventHandler FormClosedHandler = null;

      static internal bool SigFiltersFlag = false;
      public static bool SigFiltersExists { get { return SigFiltersFlag; } }

      static internal bool SigFiltersZoomFlag = false;

      static internal bool NumSeriesFlag = false;
      public static bool NumSeriesExists { get { return NumSeriesFlag; } }

      static internal bool TouchesTableFlag = false;
      public static bool TouchesTableExists { get { return TouchesTableFlag; } }

      static internal bool HolidaysTableFlag = false;
      public static bool HolidaysTableExists { get { return HolidaysTableFlag; } }

      static internal bool FlagTwelve = false;
      static internal bool CommonDevFlag = false;

      static internal bool IsSqlAzureFlag = false;
      public static bool IsSqlAzure { get { return IsSqlAzureFlag; } }

      static internal bool ConsoleModeFlag = false;

      public static System.Drawing.Color FlatBaseColor { get { return MetroColorTable.FlatBaseColor; } }

      static internal bool IsPrirotraFlag = false;
      public static bool IsPrirotra { get { return IsPrirotraFlag; } }

      static internal bool UnusedFlagNine = false;

      static internal RennoRio.Interfaces.IPrirotra PrirotraInstance = null;

      static internal Dictionary<Keys, string> KeysStringMap = null;

      static internal Dictionary<eShortcut, RennoRio._BaseClasses.MenuElement> TouchesMajuroMap = null;
      public static Dictionary<eShortcut, RennoRio._BaseClasses.MenuElement> TouchesMajuro { get { return TouchesMajuroMap; } }
      static internal Dictionary<Keys, RennoRio._BaseClasses.FunctionKeyDescriptor> FunctionKeysMajuroMap = null;
      public static Dictionary<Keys, RennoRio._BaseClasses.FunctionKeyDescriptor> FunctionKeysMajuro { get { return FunctionKeysMajuroMap; } }

      static internal int UserCodeLength = 10;
      public static int LenUserCode { get { return UserCodeLength; } }
      static internal bool StarterFlag = false;

      static internal Interfaces.IStarterMainForm StarterMainFormInstance = null;
      public static Interfaces.IStarterMainForm StarterMainForm {
         get { return StarterMainFormInstance ; }
      }

      static internal IntPtr LastActivatedHandleValue = IntPtr.Zero;
      public static IntPtr LastActivatedFormHandle {
         get { return LastActivatedHandleValue; }
      }

      static internal string JobsIdValue = null;
      public static string JobsId {
         get { return JobsIdValue; }
      }

      static internal bool MainResourcesFlag = false;
      static internal RennoRio.Interfaces.IMainResources MainResourcesInstance = null;
      static internal RennoRio.Interfaces.IMainJobs MainJobsInstance = null;

      static internal System.Windows.Forms.Timer TimerInstance = null;
      static internal string ProcessingNoteA = "";
      static internal string ProcessingNoteB = "";
      static internal bool ProcessingFlag = false;
      static internal List<StringPair> PendingItems = null;
      static internal Dialogs2.StringTable HelperInstance = new Dialogs2.StringTable();
  

      #region Fonctions utiles

      /// <summary>
      /// Sets the owner wrapper used as iw and turns on IsMajuroFlag, but unlike AttachScreen
      /// leaves ScreenHandle and MercatorApi.Api.vfp_screen untouched.
      /// </summary>
      public static void PassHandleToIw(IntPtr handle) {
         ScreenWindow = new MercatorTunnel.WindowWrapper(handle);
         IsMajuroFlag = true;
      }

      public static RennoRio.Interfaces.IMainResources MainResources {
         get { return MainResourcesInstance; }
      }

      public static RennoRio.Interfaces.IMainJobs MainJobs {
         get { return MainJobsInstance; }
      }
      #endregion

      /// <summary>
      /// Throws outside Majuro and returns null when the starter form or its Hublot is missing. It
      /// scans only direct WidgetContainer children of the Hublot and takes the first
      /// WidgetBaseControl inside each, so a container holding several widgets contributes one and
      /// an empty container contributes none.
      /// </summary>
      public static List<Widgets.WidgetBaseControl> ListWidgets {
         get {
            if (!IsMajuro) throw new ApplicationException(StringPool.GetString(2251533));
            if (StarterMainFormInstance == null || StarterMainFormInstance.Hublot == null) return null;
            List<Widgets.WidgetBaseControl> lst = new List<Widgets.WidgetBaseControl>();
            foreach (Control c in StarterMainFormInstance.Hublot.Controls) {
               if (c is Widgets.WidgetContainer) {
                  foreach (Control w in c.Controls) {
                     if (w is Widgets.WidgetBaseControl) {
                        lst.Add((Widgets.WidgetBaseControl)w);
                        break;
                     }
                  }
               }
            }
            return lst;
         }
      }

      /// <summary>
      /// Both VirtualUI and IsVirtualTouchDevice go through the starter form: without one,
      /// VirtualUI is null and IsVirtualTouchDevice is false, and IsEidAvailable depends on this
      /// null result.
      /// </summary>
      public static MercatorVirtualUI.VirtualUI VirtualUI {
         get {
            if (StarterMainFormInstance == null) return null;
            return StarterMainFormInstance.VirtualUI;
         }
      }
      public static bool IsVirtualTouchDevice {
         get {
            if (StarterMainFormInstance == null) return false;
            if (StarterMainFormInstance.VirtualUI == null) return false;
            return StarterMainFormInstance.VirtualUI.IsTouchDevice ;
         }
      }
   }
}

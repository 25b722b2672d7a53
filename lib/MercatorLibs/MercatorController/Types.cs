using System.Collections.Generic;

namespace MercatorController
{
    /// <summary>Member states of the European Union, by ISO 3166 code.</summary>
    public enum EecCountryEnum { AT, BE, BG, CY, CZ, DE, DK, EE, ES, FI, FR, GR, HR, HU, IE, IT, LT, LU, LV, MT, NL, PL, PT, RO, SE, SI, SK }

    /// <summary>SQL column kinds that <see cref="General.TestFieldsInTable"/> can add.</summary>
    public enum SysColumn { VARCHAR }

    public enum TypeAccountEnum { General }

    /// <summary>A column expected in a table.</summary>
    public class FieldInTable
    {
        public FieldInTable(string table, string field, SysColumn type)
        {
            Table = table;
            Field = field;
            Type = type;
        }
        public string Table { get; }
        public string Field { get; }
        public SysColumn Type { get; }
    }

    /// <summary>The program object the host creates; handed to the controller at start.</summary>
    public interface IMainRennoRio
    {
    }

    /// <summary>A document (billing) engine.</summary>
    public interface IBillingEngine
    {
    }

    /// <summary>State shared by the controller and the UI layer.</summary>
    public static class Globals
    {
        /// <summary>SQL settings when the program runs from an ini file (console tasks).</summary>
        public static MercatorSqlConnectionIni MercatorSqlConnectionIni;
        /// <summary>Set when the program is being closed by force.</summary>
        public static bool ForcedClosing;
        public static MercatorApi.ApiLangues Langue = MercatorApi.ApiLangues.F;
        /// <summary>Column name and SQL type of the STOCK table.</summary>
        public static Dictionary<string, int> FieldsStock;
        /// <summary>Rate of the euro in the legacy local currency (1 when the base currency is the euro).</summary>
        public static double EuroConversion = 1;
        /// <summary>Decimals of euro amounts.</summary>
        public static int DecEuro = 2;

        public static string RepData = "";
        public static int VersionNumber;
        public static string Options = "";
        public static string NomSite = "";
        public static bool IsMajuro;
        public static MercatorTunnel.Tunnel Tunnel;
        public static IMainRennoRio Main;
        /// <summary>The parameters given by <see cref="General.UpdateParams"/>.</summary>
        public static IDictionary<string, string> Params = new SmartDictionary<string, string>("");
    }
}

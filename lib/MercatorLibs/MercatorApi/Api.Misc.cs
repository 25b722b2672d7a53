using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace MercatorApi
{
    /// <summary>A command text and its parameters, handed to the customizers that may change them.</summary>
    public class MercatorSqlCommand
    {
        public string CommandText { get; set; }
        public List<MercatorSqlParam> Parameters { get; } = new List<MercatorSqlParam>();
    }

    public static partial class Api
    {
        /// <summary>Numbers of the stock texts of Iif_langue.</summary>
        public static class Messages
        {
            public const int ConfirmCloseWithoutSaving = 15;
        }

        /// <summary>Parameter codes.</summary>
        public enum PARAM { ScanIdSig = 1 }

        /// <summary>Names of the columns added to the documents.</summary>
        public static class RedimFields
        {
            public const string CREATEUSER = "CREATEUSER";
            public const string DOC_FLGACTIONMVHTS = "DOC_FLGACTIONMVHTS";
        }

        #region names used in the documents and the parameters

        public const string HT_NET = "HT_NET";
        public const string COMMENT = "COMMENT";
        public const string REFERENCE = "REFERENCE";
        public const string ABO_DEB_PERIODE = "ABO_DEB_PERIODE";
        public const string ABO_NB_PERIODE = "ABO_NB_PERIODE";
        public const string PI_REFCONTRAT = "PI_REFCONTRAT";
        public const string USERS_ADMIN = "user_admin";
        public const string PROCESSCOMMAND = "PROCESSCOMMAND";
        public const string PROCESS_ARG1 = "PROCESS_ARG1";
        public const string Str_Id = "_ID";
        public const string Str_art_nomen_depotPrinWhere = "#art_nomen_depot";
        public const string Str_ent_devis_novis_taux_remise_gener = "ent.taux_remise_gene from devis ent";
        public const string Str_Lot_ttc_mar = "lot.ttc_mar from lot";
        public const string Str_DevisLot_EcotaxeDeee = "lot.ecotaxe_deee from lot";
        public const string Return00 = "00";
        /// <summary>Start of the inventory history query: the columns of X.</summary>
        public const string HistInventSelect = "SELECT X.*";
        /// <summary>Table the host hands over with the users.</summary>
        public const string C_XML_DB_USERS = "DB_USERS";
        /// <summary>Prefixes of the host's commands (VAT return, intra-community listing, ...).</summary>
        public const string C_T_020300 = "020300";
        public const string C_T_020350 = "020350";
        public const string C_T_020610 = "020610";
        public const string C_T_020640 = "020640";
        public const string C_T_020680 = "020680";
        /// <summary>Keys of the parameters of the options.</summary>
        public const string noi = "noi";
        public const string DB_obj = "DB_obj";
        public const string DB_query = "DB_query";
        public const string DB_where = "DB_where";
        public const string DB_text = "DB_text";
        public const string DB_sqlValueField = "DB_sqlValueField";
        public const string DB_sqlTextField = "DB_sqlTextField";
        public const string DB_objfield_num = "DB_objfield_num";
        public const string DB_objfield_CodeDep = "DB_objfield_CodeDep";
        public const string DB_objfield_codinsee = "DB_objfield_codinsee";
        /// <summary>Texts of the barcode terminals' setup.</summary>
        public const string const_Language_FRA = "Terminal code-barres";
        public const string const_Language_NLD = "Barcode terminal";
        public const string const_Fleche = " -> ";
        public const string const_GuiPosIdStem = "GUI_POS_ID_STEM";
        public const string const_GuiModifBarcodeTermINIT = "INIT {0} {1}";
        public const string const_DoQuery_AnonnceTcp = "DO ANNONCETCP WITH {0}";

        /// <summary>Filter of the roots of the files kept in the database, for the file dialogs.</summary>
        public const string FolderNamePath = @"\\*";

        /// <summary>SQL Server column types (syscolumns.xtype) by kind.</summary>
        public static bool IsXtypeNumeric(int xtype) => new[] { 48, 52, 56, 59, 60, 62, 106, 108, 122, 127 }.Contains(xtype);
        public static bool IsXtypeString(int xtype) => new[] { 35, 99, 167, 175, 231, 239, 241 }.Contains(xtype);
        public static bool IsXtypeDatetime(int xtype) => new[] { 40, 41, 42, 43, 58, 61 }.Contains(xtype);
        public static bool IsXtypeBytes(int xtype) => new[] { 34, 165, 173, 189 }.Contains(xtype);
        public static bool IsXtypeBoolean(int xtype) => xtype == 104;

        /// <summary>Handle of the host's screen window.</summary>
        public static IntPtr vfp_screen;

        /// <summary>A table name between brackets, for SQL text.</summary>
        public static string n(string table) => "[" + (table ?? "").Trim().Trim('[', ']') + "]";

        static readonly Dictionary<int, string[]> localResources = new Dictionary<int, string[]>
        {
            { 19, new[] { "Signature introuvable :", "Signature not found:", "Signatur nicht gefunden:", "Signatuur niet gevonden:" } },
            { 20071, new[] { "Les lignes du document manquent.", "The document lines are missing.", "Die Belegzeilen fehlen.", "De documentlijnen ontbreken." } },
            { 20072, new[] { "Article introuvable.", "Item not found.", "Artikel nicht gefunden.", "Artikel niet gevonden." } },
            { 20087, new[] { "Insertion annulée.", "Insertion cancelled.", "Einfügen abgebrochen.", "Invoegen geannuleerd." } },
        };

        /// <summary>Text number n in the language of the API ("" when there is none).</summary>
        public static string GetLocalResource(int n)
        {
            string[] texts;
            return localResources.TryGetValue(n, out texts) ? Iif_langue(ApiLangue, texts) : "";
        }

        /// <summary>A display picture (999 999.99) as a .NET format (#,##0.00); a .NET format stays as it is.</summary>
        public static string ConvertMask(string mask)
        {
            if (string.IsNullOrEmpty(mask) || !mask.Contains("9")) return mask ?? "";
            int point = mask.LastIndexOf('.');
            int decimals = point < 0 ? 0 : mask.Substring(point + 1).Count(ch => ch == '9');
            return (mask.Contains(",") || mask.Contains(" ") ? "#,##0" : "0") + (decimals > 0 ? "." + new string('0', decimals) : "");
        }

        /// <summary>The period "MM-YYYY" moved on by periods times months months.</summary>
        public static string AboPerIncrement(string period, int months, int periods)
        {
            var d = new DateTime(int.Parse(period.Substring(3, 4)), int.Parse(period.Substring(0, 2)), 1).AddMonths(months * periods);
            return d.ToString("MM-yyyy");
        }

        /// <summary>
        /// Price rounding: the amount up to the next multiple of step, less the ending
        /// (step 1 and ending 0.01 make 12.30 into 12.99); empty or zero settings leave it.
        /// </summary>
        public static double ArrPsy(double amount, string step, string ending)
        {
            double s = ValSafeDouble(step), e = ValSafeDouble(ending);
            if (s <= 0 || amount == 0) return amount;
            double rounded = Math.Ceiling(Math.Round((Math.Abs(amount) + e) / s, 9)) * s - e;
            return Math.Round(Math.Sign(amount) * rounded, 4);
        }

        /// <summary>True on a pen (tablet) computer.</summary>
        public static bool IsTablet() => System.Windows.Forms.SystemInformation.PenWindows;

        /// <summary>True when .NET Framework 3.0 or later is present.</summary>
        public static bool IsFrameWork3Installed() => Environment.Version.Major >= 4 || Type.GetType("System.Windows.Markup.XamlReader, PresentationFramework, Version=3.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null;

        /// <summary>Opens the folder holding the file, the file selected.</summary>
        public static void ShowFileProperties(string path) => FileStart(JustPath(path));

        #endregion

        #region files kept in the database

        /// <summary>The roots of the paths of the files kept in the database (\\Root\...).</summary>
        public enum SqlFilePathRoots
        {
            None, All, Standard, CurrentApplHome, ApplicationInit, ATTACHED, Booking, DataPath, DatabaseTree, Debit,
            Documents, EndUserReport, EtatsSig, I_CONFIG, I_DELETE, I_UPDATES, I_UPGRADES, I_VIEWS, Inventory, Jobs,
            JobsForJobQueueProcessus, MainDb, MainDir, MercatorData, Multi, PelnoVikFolder, PrintTemplate, SQL_BOARDS,
            ServerClient, Sql, SqlDir, Tablexe
        }

        /// <summary>The separator of the paths of the files kept in the database.</summary>
        public const char SqlMainFileChar = '\\';

        /// <summary>True when the path names a file kept in the database: \\ and one of the roots.</summary>
        public static bool IsPathForSqlFileView(string path)
        {
            if (path == null || !path.StartsWith(@"\\")) return false;
            string root = path.Substring(2).Split('\\')[0];
            SqlFilePathRoots r;
            return Enum.TryParse(root, true, out r) && r != SqlFilePathRoots.None;
        }

        /// <summary>The content of a file kept in the database (null when there is none).</summary>
        public static byte[] SqlFileToBytes(string path)
        {
            DataSet ds = Zselect(RepData, "select post_donnees from cu_poste where post_vue_sql = @path", new MercatorSqlParam("path", path, SqlDbType.VarChar));
            if (ds == null || ds.Tables[0].Rows.Count == 0 || ds.Tables[0].Rows[0][0] == DBNull.Value) return null;
            return (byte[])ds.Tables[0].Rows[0][0];
        }

        /// <summary>Copies the files kept in the database under the source folder to the target folder, in the transaction.</summary>
        public static bool CopyFolder(string source, string target, SqlTransaction transaction)
        {
            source = AddBS(source);
            target = AddBS(target);
            using (var command = new SqlCommand("insert into cu_poste (post_vue_sql, post_donnees) select @target + substring(post_vue_sql, len(@source) + 1, 4000), post_donnees from cu_poste where left(post_vue_sql, len(@source)) = @source", transaction.Connection, transaction))
            {
                command.Parameters.AddWithValue("@source", source).SqlDbType = SqlDbType.VarChar;
                command.Parameters.AddWithValue("@target", target).SqlDbType = SqlDbType.VarChar;
                return SqlExec(command);
            }
        }

        #endregion

        #region text files

        static string[] LinesOf(string fileOrText)
        {
            string text = File.Exists(fileOrText) ? File.ReadAllText(fileOrText, System.Text.Encoding.Default) : fileOrText ?? "";
            return text.Replace("\r\n", "\n").Split('\n');
        }

        /// <summary>The value after key on the line that starts with it (a file, or the text itself).</summary>
        public static string MemFileReadString(string fileOrText, string key)
        {
            string line = LinesOf(fileOrText).FirstOrDefault(l => l.StartsWith(key, StringComparison.OrdinalIgnoreCase));
            return line == null ? "" : line.Substring(key.Length);
        }

        /// <summary>The value of KEY=value (a file, or the text itself).</summary>
        public static string ParamsReadValue(string fileOrText, string key)
        {
            foreach (string line in LinesOf(fileOrText))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && line.Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1);
            }
            return "";
        }

        #endregion

        #region window placements

        static string PrefFile(string repData, string userId) => AddBS(repData) + "PREFUSER\\" + CleanRep((userId ?? "").Trim()) + ".xml";

        static DataTable PrefTable(string repData, string userId)
        {
            var table = new DataTable("PREFUSER");
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("VALUE", typeof(string));
            table.PrimaryKey = new[] { table.Columns[0] };
            string file = PrefFile(repData, userId);
            if (File.Exists(file))
                try { table.ReadXml(file); } catch (XmlException) { } catch (IOException) { }
            return table;
        }

        static string PrefRead(string repData, string userId, string name)
        {
            DataRow row = PrefTable(repData, userId).Rows.Find(name);
            return row == null ? "" : row["VALUE"].ToString();
        }

        static void PrefWrite(string repData, string userId, string name, string value)
        {
            try
            {
                DataTable table = PrefTable(repData, userId);
                DataRow row = table.Rows.Find(name);
                if (row == null) table.Rows.Add(name, value); else row["VALUE"] = value;
                string file = PrefFile(repData, userId);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                table.WriteXml(file, XmlWriteMode.WriteSchema);
            }
            catch (IOException ex) { LastError = ex.Message; }
            catch (UnauthorizedAccessException ex) { LastError = ex.Message; }
        }

        /// <summary>Saves a window's place (relative to its owner) and size for the user.</summary>
        public static void PrefUserSave(string repData, string userId, string name, Point location, Size size, Point ownerLocation)
        {
            PrefWrite(repData, userId, name, string.Join(";", location.X - ownerLocation.X, location.Y - ownerLocation.Y, size.Width, size.Height));
        }

        /// <summary>The saved place of the window, set against its owner now, or null when none was saved.</summary>
        public static RetPrefUserOpen PrefUserOpen(string repData, string userId, string name, bool modal, Point ownerLocation)
        {
            int[] v = PrefRead(repData, userId, name).Split(';').Select(ValSafeInt).ToArray();
            if (v.Length != 4 || v[2] <= 0 || v[3] <= 0) return null;
            return new RetPrefUserOpen { location = new Point(ownerLocation.X + v[0], ownerLocation.Y + v[1]), size = new Size(v[2], v[3]) };
        }

        public static void PrefUserSaveButtonsXPro(string repData, string userId, string name, string buttons) => PrefWrite(repData, userId, "XPRO_" + name, buttons);

        public static string PrefUserOpenButtonsXPro(string repData, string userId, string name) => PrefRead(repData, userId, "XPRO_" + name);

        #endregion

        #region xml and json

        public enum XsdEnum { none, BILAN, DirectDebit, Faia, ISO20022, IstatBulXml1Xsd, XSD_VAT_INTRA, XsdPain001, _pain008001002, pain001 }

        public class XmlValidateError
        {
            public string Message { get; set; }
            public int LineNumber { get; set; }
            public int LinePosition { get; set; }
        }

        public class XmlValidateRet
        {
            public List<XmlValidateError> ListExceptions { get; } = new List<XmlValidateError>();
        }

        /// <summary>Checks the file against the schema (Xsd\NAME.xsd beside the program).</summary>
        public static XmlValidateRet XmlValidate(string file, XsdEnum xsd)
        {
            var ret = new XmlValidateRet();
            try
            {
                var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
                if (xsd != XsdEnum.none)
                {
                    string schema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Xsd", xsd.ToString().TrimStart('_') + ".xsd");
                    settings.Schemas.Add(null, schema);
                }
                settings.ValidationEventHandler += (s, e) => ret.ListExceptions.Add(new XmlValidateError { Message = e.Message, LineNumber = e.Exception?.LineNumber ?? 0, LinePosition = e.Exception?.LinePosition ?? 0 });
                using (XmlReader reader = XmlReader.Create(file, settings))
                    while (reader.Read()) { }
            }
            catch (XmlException ex)
            {
                ret.ListExceptions.Add(new XmlValidateError { Message = ex.Message, LineNumber = ex.LineNumber, LinePosition = ex.LinePosition });
            }
            catch (Exception ex) when (ex is IOException || ex is XmlSchemaException || ex is UnauthorizedAccessException)
            {
                ret.ListExceptions.Add(new XmlValidateError { Message = ex.Message });
            }
            return ret;
        }

        public static string JsonConvertSerializeObject(object value, bool indented = false)
        {
            string json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(value);
            return indented ? IndentJson(json) : json;
        }

        static string IndentJson(string json)
        {
            var b = new System.Text.StringBuilder();
            int level = 0;
            bool inString = false;
            for (int i = 0; i < json.Length; i++)
            {
                char ch = json[i];
                if (ch == '"' && (i == 0 || json[i - 1] != '\\')) inString = !inString;
                if (inString) { b.Append(ch); continue; }
                switch (ch)
                {
                    case '{': case '[': b.Append(ch).AppendLine().Append(' ', 2 * ++level); break;
                    case '}': case ']': b.AppendLine().Append(' ', 2 * --level).Append(ch); break;
                    case ',': b.Append(ch).AppendLine().Append(' ', 2 * level); break;
                    case ':': b.Append(": "); break;
                    default: b.Append(ch); break;
                }
            }
            return b.ToString();
        }

        public static T JsonConvertDeserializeObject<T>(string json) => new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<T>(json);

        #endregion

        #region checks

        /// <summary>True when the IBAN's check digits are right (mod 97).</summary>
        public static bool CheckIban(string iban)
        {
            iban = (iban ?? "").Replace(" ", "").ToUpperInvariant();
            if (iban.Length < 5 || !iban.All(char.IsLetterOrDigit)) return false;
            string moved = iban.Substring(4) + iban.Substring(0, 4);
            int rest = 0;
            foreach (char ch in moved)
            {
                string digits = char.IsDigit(ch) ? ch.ToString() : (ch - 'A' + 10).ToString();
                foreach (char d in digits) rest = (rest * 10 + (d - '0')) % 97;
            }
            return rest == 1;
        }

        /// <summary>True when the EAN-13 code's check digit is right.</summary>
        public static bool CheckEan13(string code)
        {
            code = (code ?? "").Trim();
            if (code.Length != 13 || !code.All(char.IsDigit)) return false;
            int sum = 0;
            for (int i = 0; i < 12; i++) sum += (code[i] - '0') * (i % 2 == 0 ? 1 : 3);
            return (10 - sum % 10) % 10 == code[12] - '0';
        }

        #endregion

        /// <summary>Loads an assembly from its bytes (the one already loaded with the same name, if any).</summary>
        public static Assembly AssemblySmartLoad(byte[] bytes)
        {
            Assembly loaded = Assembly.Load(bytes);
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a != loaded && a.FullName == loaded.FullName) ?? loaded;
        }
    }
}

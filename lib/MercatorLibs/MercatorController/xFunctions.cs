using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using MercatorApi;

namespace MercatorController
{
    /// <summary>
    /// Lookups and small business functions run on the database of the current data folder
    /// (or of <see cref="Globals.MercatorSqlConnectionIni"/> when the program runs from an ini).
    /// A failed lookup gives the type's empty value and leaves the reason in LastErrorXLookUp.
    /// </summary>
    public static class xFunctions
    {
        public static string LastErrorXLookUp = "";
        public static string LastErrorXPv = "";
        public static string xCallWebServiceLastError;

        #region SQL
        /// <summary>Runs f on an open connection of the current database.</summary>
        internal static T Run<T>(Func<SqlConnection, T> f)
        {
            string source = Globals.MercatorSqlConnectionIni != null ? Globals.MercatorSqlConnectionIni.ConnectionString : Globals.RepData;
            using (var cnx = new MercatorSqlConnection(source, false))
            {
                if (cnx.Connection == null) throw new InvalidOperationException(cnx.LastError);
                return f(cnx.Connection);
            }
        }

        /// <summary>The rows of a query whose parameters are @0, @1, ...</summary>
        static DataTable Select(string sql, params object[] values)
        {
            LastErrorXLookUp = "";
            try
            {
                return Run(cn =>
                {
                    var cmd = new SqlCommand(sql, cn);
                    for (int i = 0; i < values.Length; i++)
                        cmd.Parameters.AddWithValue("@" + i, values[i] ?? DBNull.Value);
                    var dt = new DataTable();
                    new SqlDataAdapter(cmd).Fill(dt);
                    return dt;
                });
            }
            catch (Exception e)
            {
                LastErrorXLookUp = e.Message;
                return null;
            }
        }

        static object First(string sql, params object[] values)
        {
            DataTable dt = Select(sql, values);
            return dt != null && dt.Rows.Count > 0 && dt.Columns.Count > 0 ? dt.Rows[0][0] : null;
        }
        #endregion

        #region xLookUp
        /// <summary>
        /// SELECT field FROM table WHERE keyField = value [AND (filter)]; a keyField holding @0 is
        /// taken as the whole condition. Null when nothing is found.
        /// </summary>
        public static object xLookUp(string table, string field, object value, string keyField, string filter = "")
        {
            string where = keyField.Contains("@0") ? keyField.Trim() : keyField + " = @0";
            if (!where.StartsWith("WHERE ", StringComparison.OrdinalIgnoreCase)) where = "WHERE " + where;
            if (!string.IsNullOrWhiteSpace(filter)) where += " AND (" + filter + ")";
            object o = First("SELECT TOP 1 " + field + " FROM " + table + " " + where, value);
            return o == DBNull.Value ? null : o;
        }

        public static string xLookUpString(string table, string field, object value, string keyField, string filter = "")
        {
            return Convert.ToString(xLookUp(table, field, value, keyField, filter), CultureInfo.InvariantCulture) ?? "";
        }

        public static int xLookUpInt(string table, string field, object value, string keyField, string filter = "")
        {
            object o = xLookUp(table, field, value, keyField, filter);
            return o == null ? 0 : Convert.ToInt32(o, CultureInfo.InvariantCulture);
        }

        public static bool xLookUpBool(string table, string field, object value, string keyField, string filter = "")
        {
            object o = xLookUp(table, field, value, keyField, filter);
            return o != null && Convert.ToBoolean(o, CultureInfo.InvariantCulture);
        }

        public static double xLookUpDouble(string table, string field, object value, string keyField, string filter = "")
        {
            object o = xLookUp(table, field, value, keyField, filter);
            return o == null ? 0 : Convert.ToDouble(o, CultureInfo.InvariantCulture);
        }
        #endregion

        #region xLookupLocal
        /// <summary>The field of the first row of a loaded table that matches the filter, or null.</summary>
        static object Local(DataTable table, string filter, string field)
        {
            LastErrorXLookUp = "";
            try
            {
                DataRow[] rows = table.Select(filter);
                return rows.Length == 0 || rows[0][field] == DBNull.Value ? null : rows[0][field];
            }
            catch (Exception e)
            {
                LastErrorXLookUp = e.Message;
                return null;
            }
        }

        public static string xLookupLocalString(DataTable table, string filter, string field)
        {
            return Convert.ToString(Local(table, filter, field), CultureInfo.InvariantCulture) ?? "";
        }

        public static double xLookupLocalDouble(DataTable table, string filter, string field)
        {
            object o = Local(table, filter, field);
            return o == null ? 0 : Convert.ToDouble(o, CultureInfo.InvariantCulture);
        }

        public static int xLookupLocalInt(DataTable table, string filter, string field)
        {
            object o = Local(table, filter, field);
            return o == null ? 0 : Convert.ToInt32(o, CultureInfo.InvariantCulture);
        }

        public static bool xLookupLocalBool(DataTable table, string filter, string field)
        {
            object o = Local(table, filter, field);
            return o != null && Convert.ToBoolean(o, CultureInfo.InvariantCulture);
        }

        public static DateTime xLookupLocalDateTime(DataTable table, string filter, string field)
        {
            object o = Local(table, filter, field);
            return o == null ? DateTime.MinValue : Convert.ToDateTime(o, CultureInfo.InvariantCulture);
        }
        #endregion

        #region Names of records
        /// <summary>Name of a record of a file whose columns are named by its first letter (C_ID, C_NOM, ...).</summary>
        public static string xNom(string table, string id)
        {
            string l = table.TrimStart('_').Substring(0, 1);
            return xLookUpString(table, l + "_NOM", id, l + "_ID");
        }

        /// <summary>Designation of an article, in the given language (S_MODELE + language) when it has one.</summary>
        public static string xDesign(string id, string langue = "")
        {
            string s = langue == "" ? "" : xLookUpString("STOCK", "S_MODELE" + langue, id, "S_ID");
            return s.Trim() != "" ? s : xLookUpString("STOCK", "S_MODELE", id, "S_ID");
        }

        public static string xUser(string id) { return xLookUpString("USERS", "NOM", id, "ID"); }

        public static string xDepot(string id) { return xLookUpString("DEPOTS", "DEP_LIBELLE", id, "REF_DEP"); }

        public static string xRep(string id) { return xLookUpString("REPS", "NOM", id, "CLEU"); }

        /// <summary>Short name of a currency.</summary>
        public static string xDev(string id) { return xLookUpString("DEV", "VI_ABREGE", id, "CLE"); }

        /// <summary>
        /// Label of a document type: the description in the current language of type number i of
        /// the given kind; the kind and number when the database has none.
        /// </summary>
        public static string xLibTypeDoc(string kind, int i, ApiLangues langue)
        {
            string key = kind + "|" + i + "|" + langue;
            if (labels.TryGetValue(key, out string s)) return s;
            s = Convert.ToString(First("SELECT TOP 1 TD_DTYPES" + langue + " FROM EMINDT WHERE CLE = @0 AND TD_NUMTYPE = @1", kind ?? "", i), CultureInfo.InvariantCulture) ?? "";
            if (s.Trim() == "") s = kind + " " + i;
            else labels[key] = s = s.TrimEnd();
            return s;
        }
        static readonly Dictionary<string, string> labels = new Dictionary<string, string>();

        /// <summary>The linked documents of a document, one a line.</summary>
        public static string xLiees(string typeVA, ApiLangues langue, string linked, bool withTypeLabel)
        {
            var lines = new List<string>();
            foreach (string item in (linked ?? "").Split(new[] { ',', ';', '|', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string s = item.Trim();
                if (s == "") continue;
                int type;
                if (withTypeLabel && s.Length > 1 && int.TryParse(s.Substring(0, 1), out type))
                    s = xLibTypeDoc(typeVA, type, langue) + " " + s.Substring(1).Trim();
                lines.Add(s);
            }
            return string.Join("\n", lines);
        }
        #endregion

        #region Amounts and currencies
        /// <summary>Rate of a currency on a date (the last rate known on that date), 1 when none.</summary>
        public static double xCours(string devise, DateTime date)
        {
            object o = First("SELECT TOP 1 DEVK_DEVCOU FROM DEVK WHERE DEV_CODE = @0 AND DEVK_DATE <= @1 ORDER BY DEVK_DATE DESC", devise, date);
            double rate = o == null || o == DBNull.Value ? 0 : Convert.ToDouble(o, CultureInfo.InvariantCulture);
            return rate == 0 ? 1 : rate;
        }

        public static double xCours(string devise) { return xCours(devise, DateTime.Today); }

        /// <summary>An amount in euros, with the euro's decimals.</summary>
        public static string xEuro(double amount)
        {
            return Math.Round(amount, Globals.DecEuro).ToString("N" + Globals.DecEuro, CultureInfo.CurrentCulture);
        }

        /// <summary>Amount settled at the counter: the payments of the document less the change given back.</summary>
        public static double xCash(DataRow pieds)
        {
            double total = 0;
            for (int i = 1; i <= 9; i++)
                if (pieds.Table.Columns.Contains("TOT_PAIEM" + i) && pieds["TOT_PAIEM" + i] != DBNull.Value)
                    total += Convert.ToDouble(pieds["TOT_PAIEM" + i], CultureInfo.InvariantCulture);
            if (pieds.Table.Columns.Contains("RENDU") && pieds["RENDU"] != DBNull.Value)
                total -= Convert.ToDouble(pieds["RENDU"], CultureInfo.InvariantCulture);
            return total;
        }

        /// <summary>Balance (debit less credit) of the accounts from..to for the period.</summary>
        public static double xBalance(TypeAccountEnum type, string from, string to, string periodStart, string periodEnd)
        {
            object o = First("SELECT SUM(CASE WHEN SENS = 'D' THEN MONTANT ELSE -MONTANT END) FROM LIGNES_C WHERE ID_CPTE BETWEEN @0 AND @1 AND PERIODE BETWEEN @2 AND @3",
                from, to, periodStart, periodEnd);
            return o == null || o == DBNull.Value ? 0 : Convert.ToDouble(o, CultureInfo.InvariantCulture);
        }

        /// <summary>Price of an article for a tariff (0: base price) and a quantity.</summary>
        public class xPvRet
        {
            public double PrixHt;
            public double PrixTi;
            public double Remise;
            public string DevT = "";
            /// <summary>True when the price is the article's base price.</summary>
            public bool UtilPrixbase;
            public double Colisage = 1;
        }

        public static xPvRet xPv(string id, int tarif, double quantity)
        {
            DataTable dt = Select("SELECT * FROM STOCK WHERE S_ID = @0", id);
            if (dt == null || dt.Rows.Count == 0)
            {
                LastErrorXPv = dt == null ? LastErrorXLookUp : "Article not found: " + id;
                return null;
            }
            return xPv(dt.Rows[0], tarif, quantity);
        }

        public static xPvRet xPv(DataRow article, int tarif, double quantity)
        {
            LastErrorXPv = "";
            try
            {
                Func<string, double> num = c => article.Table.Columns.Contains(c) && article[c] != DBNull.Value ? Convert.ToDouble(article[c], CultureInfo.InvariantCulture) : 0;
                var ret = new xPvRet { PrixHt = num("S_PRIX_HT"), PrixTi = num("S_PRIX_TI"), UtilPrixbase = true };
                if (num("S_CONDIT_V") > 0) ret.Colisage = num("S_CONDIT_V");
                if (tarif >= 1 && tarif <= 32)
                {
                    ret.Remise = num("S_TAREM_" + tarif);
                    if (num("S_TARHT_" + tarif) != 0 || num("S_TARTI_" + tarif) != 0)
                    {
                        ret.PrixHt = num("S_TARHT_" + tarif);
                        ret.PrixTi = num("S_TARTI_" + tarif);
                        ret.UtilPrixbase = false;
                        if (article.Table.Columns.Contains("S_ID_DV_" + tarif)) ret.DevT = article["S_ID_DV_" + tarif].ToString().Trim();
                    }
                }
                if (ret.DevT == "") ret.DevT = Globals.Params.ContainsKey("refDevise") ? Globals.Params["refDevise"] : "";
                return ret;
            }
            catch (Exception e)
            {
                LastErrorXPv = e.Message;
                return null;
            }
        }
        #endregion

        #region VAT
        // Standard rates with the date they apply from, latest first.
        static readonly Dictionary<EecCountryEnum, (DateTime from, double rate)[]> standardRates = new Dictionary<EecCountryEnum, (DateTime, double)[]>
        {
            { EecCountryEnum.AT, new[] { (DateTime.MinValue, 20.0) } },
            { EecCountryEnum.BE, new[] { (DateTime.MinValue, 21.0) } },
            { EecCountryEnum.BG, new[] { (DateTime.MinValue, 20.0) } },
            { EecCountryEnum.CY, new[] { (DateTime.MinValue, 19.0) } },
            { EecCountryEnum.CZ, new[] { (DateTime.MinValue, 21.0) } },
            { EecCountryEnum.DE, new[] { (new DateTime(2021, 1, 1), 19.0), (new DateTime(2020, 7, 1), 16.0), (DateTime.MinValue, 19.0) } },
            { EecCountryEnum.DK, new[] { (DateTime.MinValue, 25.0) } },
            { EecCountryEnum.EE, new[] { (new DateTime(2025, 7, 1), 24.0), (new DateTime(2024, 1, 1), 22.0), (DateTime.MinValue, 20.0) } },
            { EecCountryEnum.ES, new[] { (DateTime.MinValue, 21.0) } },
            { EecCountryEnum.FI, new[] { (new DateTime(2024, 9, 1), 25.5), (DateTime.MinValue, 24.0) } },
            { EecCountryEnum.FR, new[] { (DateTime.MinValue, 20.0) } },
            { EecCountryEnum.GR, new[] { (DateTime.MinValue, 24.0) } },
            { EecCountryEnum.HR, new[] { (DateTime.MinValue, 25.0) } },
            { EecCountryEnum.HU, new[] { (DateTime.MinValue, 27.0) } },
            { EecCountryEnum.IE, new[] { (new DateTime(2021, 3, 1), 23.0), (new DateTime(2020, 9, 1), 21.0), (DateTime.MinValue, 23.0) } },
            { EecCountryEnum.IT, new[] { (DateTime.MinValue, 22.0) } },
            { EecCountryEnum.LT, new[] { (DateTime.MinValue, 21.0) } },
            { EecCountryEnum.LU, new[] { (new DateTime(2024, 1, 1), 17.0), (new DateTime(2023, 1, 1), 16.0), (DateTime.MinValue, 17.0) } },
            { EecCountryEnum.LV, new[] { (DateTime.MinValue, 21.0) } },
            { EecCountryEnum.MT, new[] { (DateTime.MinValue, 18.0) } },
            { EecCountryEnum.NL, new[] { (DateTime.MinValue, 21.0) } },
            { EecCountryEnum.PL, new[] { (DateTime.MinValue, 23.0) } },
            { EecCountryEnum.PT, new[] { (DateTime.MinValue, 23.0) } },
            { EecCountryEnum.RO, new[] { (new DateTime(2025, 8, 1), 21.0), (DateTime.MinValue, 19.0) } },
            { EecCountryEnum.SE, new[] { (DateTime.MinValue, 25.0) } },
            { EecCountryEnum.SI, new[] { (DateTime.MinValue, 22.0) } },
            { EecCountryEnum.SK, new[] { (new DateTime(2025, 1, 1), 23.0), (DateTime.MinValue, 20.0) } },
        };

        /// <summary>True when the rate is the country's standard VAT rate on that date.</summary>
        public static bool xVatRateIsStandard(EecCountryEnum country, double rate, DateTime date)
        {
            return standardRates.TryGetValue(country, out var rates)
                && Math.Round(rates.First(r => date >= r.from).rate - rate, 2) == 0;
        }

        /// <summary>A VAT number in its compact form: upper case letters and digits only.</summary>
        public static string xNumTva(string numTva)
        {
            return new string((numTva ?? "").ToUpperInvariant().Where(char.IsLetterOrDigit).ToArray());
        }
        #endregion

        #region Bank accounts
        static string Compact(string s)
        {
            return new string((s ?? "").ToUpperInvariant().Where(char.IsLetterOrDigit).ToArray());
        }

        /// <summary>ISO 13616 (mod 97) check of an IBAN in compact form.</summary>
        static bool IbanIsValid(string iban)
        {
            if (iban.Length < 5 || !char.IsLetter(iban[0]) || !char.IsLetter(iban[1])) return false;
            int mod = 0;
            foreach (char c in iban.Substring(4) + iban.Substring(0, 4))
            {
                string digits = char.IsLetter(c) ? (c - 'A' + 10).ToString(CultureInfo.InvariantCulture) : c.ToString();
                foreach (char d in digits) mod = (mod * 10 + (d - '0')) % 97;
            }
            return mod == 1;
        }

        /// <summary>
        /// The IBAN of a Belgian account number (12 digits), or the IBAN itself when one is given;
        /// "" when the number is neither.
        /// </summary>
        public static string xIbanFromBban(string bban, bool quiet = false)
        {
            string s = Compact(bban);
            if (s.Length > 4 && char.IsLetter(s[0])) return IbanIsValid(s) ? s : "";
            if (s.Length != 12 || !s.All(char.IsDigit)) return "";
            long check = long.Parse(s.Substring(0, 10), CultureInfo.InvariantCulture) % 97;
            if ((check == 0 ? 97 : check) != long.Parse(s.Substring(10), CultureInfo.InvariantCulture)) return "";
            int mod = 0;
            foreach (char d in s + "111400") mod = (mod * 10 + (d - '0')) % 97;
            return "BE" + (98 - mod).ToString("00", CultureInfo.InvariantCulture) + s;
        }

        /// <summary>The national account number held in an IBAN (the IBAN without country and check digits).</summary>
        public static string xIbanToBban(string iban, bool checkIban)
        {
            string s = Compact(iban);
            if (s.Length < 5 || (checkIban && !IbanIsValid(s))) return iban;
            return s.Substring(4);
        }

        // Bank codes (first three digits of a Belgian account number) and their BIC.
        static readonly (int from, int to, string bic)[] belgianBanks =
        {
            (0, 0, "BPOTBEB1"), (1, 49, "GEBABEBB"), (50, 99, "GKCCBEBB"), (200, 299, "GEBABEBB"),
            (300, 399, "BBRUBEBB"), (400, 499, "KREDBEBB"), (750, 774, "AXABBE22"), (890, 899, "VDSPBE91"), (973, 980, "ARSPBE22"),
        };

        /// <summary>BIC of a Belgian account (number, IBAN or bank code); "" when the bank is not known.</summary>
        public static string xBicBe(string account)
        {
            string s = Compact(account);
            if (s.StartsWith("BE") && s.Length >= 7) s = s.Substring(4);
            if (s.Length < 3 || !int.TryParse(s.Substring(0, 3), out int code)) return "";
            foreach (var b in belgianBanks)
                if (code >= b.from && code <= b.to) return b.bic;
            return "";
        }
        #endregion

        #region Dates, codes, cash drawers
        public static IEnumerable<DateTime> EachDay(DateTime from, DateTime to)
        {
            for (DateTime d = from.Date; d <= to.Date; d = d.AddDays(1))
                yield return d;
        }

        /// <summary>Period (year/month) of a date.</summary>
        public static string xPeriode(string date)
        {
            DateTime d;
            if (!DateTime.TryParse(date, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) return "";
            return d.ToString("yyyy/MM", CultureInfo.InvariantCulture);
        }

        /// <summary>CRC-32 (IEEE 802.3) of the text's bytes in the default code page.</summary>
        public static int xCrc(string s)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.Default.GetBytes(s ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        /// <summary>Check digit of an EAN-13 from its first 12 digits.</summary>
        public static string xEan13CheckDigit(string ean12)
        {
            string s = (ean12 ?? "").PadLeft(12, '0');
            int sum = 0;
            for (int i = 0; i < 12; i++) sum += (s[i] - '0') * (i % 2 == 0 ? 1 : 3);
            return ((10 - sum % 10) % 10).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>States of a cash drawer; the names are the state ids stored in the database.</summary>
        public enum CashDrawerStateEnum { Undefined, CashDrawerOpened, Closed, CashDrawerClosedNoSales, Locked, WaitingForDeposit, DepositInProgress, DepositDone }

        /// <summary>State of a cash drawer on a date, as the cash drawers' state procedure gives it.</summary>
        public static CashDrawerStateEnum xCashDrawerState(int cashDrawer, DateTime date)
        {
            LastErrorXLookUp = "";
            try
            {
                DataTable dt = Run(cn =>
                {
                    var cmd = new SqlCommand("mercator_EtatCaisses_Select", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@date", date.Date);
                    var t = new DataTable();
                    new SqlDataAdapter(cmd).Fill(t);
                    return t;
                });
                string idColumn = dt.Columns.Contains("CashboxID") ? "CashboxID" : dt.Columns[0].ColumnName;
                foreach (DataRow r in dt.Rows)
                    if (Convert.ToString(r[idColumn], CultureInfo.InvariantCulture).Trim() == cashDrawer.ToString(CultureInfo.InvariantCulture)
                        && Enum.TryParse(Convert.ToString(r["State"]).Trim(), out CashDrawerStateEnum state))
                        return state;
            }
            catch (Exception e)
            {
                LastErrorXLookUp = e.Message;
            }
            return CashDrawerStateEnum.Undefined;
        }
        #endregion

        #region Web services
        /// <summary>Posts the object as JSON to the url and reads the JSON reply as T; default(T) on failure.</summary>
        public static async Task<T> xCallWebService<T>(string url, object parameters)
        {
            xCallWebServiceLastError = null;
            try
            {
                var json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
                using (var client = new HttpClient())
                using (HttpResponseMessage response = await client.PostAsync(url, new StringContent(json.Serialize(parameters), Encoding.UTF8, "application/json")).ConfigureAwait(false))
                {
                    string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        xCallWebServiceLastError = (int)response.StatusCode + " " + response.ReasonPhrase + " " + body;
                        return default(T);
                    }
                    return typeof(T) == typeof(string) ? (T)(object)body : json.Deserialize<T>(body);
                }
            }
            catch (Exception e)
            {
                xCallWebServiceLastError = e.Message;
                return default(T);
            }
        }

        public static T xCallWebServiceSync<T>(string url, object parameters)
        {
            return Task.Run(() => xCallWebService<T>(url, parameters)).GetAwaiter().GetResult();
        }
        #endregion
    }
}

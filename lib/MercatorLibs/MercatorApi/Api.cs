using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace MercatorApi
{
    /// <summary>
    /// The shared helpers: text and number conversion, messages, SQL (Api.Sql.cs), tables and
    /// rows (Api.Data.cs), files (Api.Files.cs).
    /// </summary>
    public static partial class Api
    {
        /// <summary>True when no one sits at a screen: messages are kept in StopMessagesNotShown.</summary>
        public static bool IsWeb;
        public static bool IsExclusiveBackgroundWorker;
        public static string RepData = "";
        public static string PathOnC = "";
        public static ApiLangues ApiLangue = ApiLangues.F;

        /// <summary>The double quote.</summary>
        public const string c = "\"";

        /// <summary>Column names shared by the documents.</summary>
        public const string SEQUENC = "SEQUENC";
        public const string TYPE = "TYPE";
        public const string TYPE_VA = "TYPE_VA";
        public const string NUMERO = "NUMERO";

        #region messages

        /// <summary>Messages that Stop could not show (no screen), read by the console host.</summary>
        public static class StopMessagesNotShown
        {
            static readonly List<string> messages = new List<string>();

            public static void Add(string message)
            {
                lock (messages) messages.Add(message);
            }

            public static string[] ReadAndClear()
            {
                lock (messages)
                {
                    string[] all = messages.ToArray();
                    messages.Clear();
                    return all;
                }
            }
        }

        /// <summary>Shows a stop message, or keeps it when IsWeb.</summary>
        public static void Stop(string message)
        {
            if (IsWeb || !Environment.UserInteractive)
                StopMessagesNotShown.Add(message);
            else
                MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        /// <summary>The stock texts, by number, in the order of Iif_langue (F, E, D, N).</summary>
        static readonly Dictionary<int, string[]> stockTexts = new Dictionary<int, string[]>
        {
            { 1, new[] { "Annuler", "Cancel", "Abbrechen", "Annuleren" } },
            { 2, new[] { "Oui", "Yes", "Ja", "Ja" } },
            { 3, new[] { "Non", "No", "Nein", "Nee" } },
            { 4, new[] { "Chargement en cours...", "Loading...", "Wird geladen...", "Bezig met laden..." } },
            { 5, new[] { "Tous les fichiers (*.*)|*.*", "All files (*.*)|*.*", "Alle Dateien (*.*)|*.*", "Alle bestanden (*.*)|*.*" } },
            { 6, new[] { "Traitement en cours...", "Processing...", "Wird verarbeitet...", "Bezig met verwerken..." } },
            { 7, new[] { "Aucune donnée.", "No data.", "Keine Daten.", "Geen gegevens." } },
            { 8, new[] { "Confirmez-vous ?", "Do you confirm?", "Bestätigen Sie?", "Bevestigt u?" } },
            { 9, new[] { "Enregistrer les modifications ?", "Save the changes?", "Änderungen speichern?", "Wijzigingen opslaan?" } },
            { 10, new[] { "Aucun enregistrement trouvé.", "No record found.", "Kein Datensatz gefunden.", "Geen record gevonden." } },
            { 13, new[] { "Suppression impossible.", "This cannot be deleted.", "Löschen nicht möglich.", "Verwijderen onmogelijk." } },
            { 14, new[] { "Opération terminée.", "Operation completed.", "Vorgang abgeschlossen.", "Bewerking voltooid." } },
            { 16, new[] { "Identifiant introuvable.", "Id not found.", "Kennung nicht gefunden.", "Id niet gevonden." } },
            { 17, new[] { "Traitement réussi, veuillez redémarrer.", "Processing successful, please restart.", "Verarbeitung erfolgreich, bitte neu starten.", "Verwerking geslaagd, gelieve opnieuw te starten." } },
            { 18, new[] { "Session verrouillée par un autre poste.", "Session locked by another workstation.", "Sitzung von einem anderen Arbeitsplatz gesperrt.", "Sessie vergrendeld door een ander werkstation." } },
            { 15, new[] { "Fermer sans enregistrer ?", "Close without saving?", "Schließen ohne zu speichern?", "Sluiten zonder opslaan?" } },
        };

        public static string Iif_langue(string langue, int n) => Iif_langue(ApiLangueParse(langue), n);

        /// <summary>The local resource text whose number is given for the language (in the order of the texts).</summary>
        public static string Iif_langue(ApiLangues langue, int n1, int n2, params int[] more)
        {
            int[] numbers = new[] { n1, n2 }.Concat(more).ToArray();
            return GetLocalResource(int.Parse(Iif_langue(langue, numbers.Select(n => n.ToString()).ToArray())));
        }

        public static string Iif_langue(ApiLangues langue, IifLangueEnum text) => Iif_langue(langue, (int)text);

        /// <summary>Stock text number n in the language (months are 101 to 112).</summary>
        public static string Iif_langue(ApiLangues langue, int n)
        {
            if (n > 100 && n <= 112)
                return CultureOf(langue).DateTimeFormat.GetMonthName(n - 100);
            string[] texts;
            return stockTexts.TryGetValue(n, out texts) ? Iif_langue(langue, texts) : "";
        }

        /// <summary>Order of the texts given to Iif_langue.</summary>
        static readonly ApiLangues[] textOrder = { ApiLangues.F, ApiLangues.E, ApiLangues.D, ApiLangues.N, ApiLangues.S, ApiLangues.I, ApiLangues.P, ApiLangues.C };

        /// <summary>
        /// The text for the language: texts in the order French, English, German, Dutch, then
        /// Spanish, Italian, Portuguese, Catalan (two texts: French, other). A missing or empty
        /// text falls back to the first.
        /// </summary>
        public static string Iif_langue(ApiLangues langue, params string[] texts)
        {
            if (texts == null || texts.Length == 0) return "";
            int i = texts.Length == 2 ? (langue == ApiLangues.F ? 0 : 1) : Array.IndexOf(textOrder, langue);
            return i >= 0 && i < texts.Length && !string.IsNullOrEmpty(texts[i]) ? texts[i] : texts[0];
        }

        static CultureInfo CultureOf(ApiLangues langue)
        {
            switch (langue)
            {
                case ApiLangues.N: return new CultureInfo("nl-BE");
                case ApiLangues.E: return new CultureInfo("en-GB");
                case ApiLangues.D: return new CultureInfo("de-DE");
                case ApiLangues.S: return new CultureInfo("es-ES");
                case ApiLangues.I: return new CultureInfo("it-IT");
                case ApiLangues.P: return new CultureInfo("pt-PT");
                default: return new CultureInfo("fr-BE");
            }
        }

        /// <summary>The language named by a code (F, N, E, D ..., or FR, NL, EN, DE ...); F when unknown.</summary>
        public static ApiLangues ApiLangueParse(string langue)
        {
            langue = (langue ?? "").Trim();
            ApiLangues result;
            if (Enum.TryParse(langue, true, out result)) return result;
            if (langue.Length > 1 && Enum.TryParse(langue.Substring(0, 1), true, out result)) return result;
            return ApiLangues.F;
        }

        public static ApiLangues ApiLangueFromString(string langue) => ApiLangueParse(langue);

        #endregion

        #region choices

        public static T Iif<T>(bool condition, T ifTrue, T ifFalse) => condition ? ifTrue : ifFalse;

        /// <summary>First value whose condition holds, else the last value.</summary>
        public static T Icase<T>(bool c1, T v1, bool c2, T v2, T otherwise) => c1 ? v1 : c2 ? v2 : otherwise;
        public static T Icase<T>(bool c1, T v1, bool c2, T v2, bool c3, T v3, T otherwise) => c1 ? v1 : c2 ? v2 : c3 ? v3 : otherwise;

        /// <summary>The value, or the default when it is null or DBNull.</summary>
        public static T IsNull<T>(this object value, T defaultValue)
        {
            if (value == null || value == DBNull.Value) return defaultValue;
            if (value is T t) return t;
            return typeof(T) == typeof(string) ? (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture) : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>The value as text, "" for null or DBNull.</summary>
        public static string IsNull(object value) => value == null || value == DBNull.Value ? "" : value.ToString();

        public static bool Empty(object value)
        {
            if (value == null || value == DBNull.Value) return true;
            if (value is string) return ((string)value).Trim().Length == 0;
            if (value is bool) return !(bool)value;
            if (value is DateTime) return (DateTime)value == DateTime.MinValue;
            if (value is IConvertible && IsNumericType(value.GetType())) return Convert.ToDouble(value) == 0;
            return false;
        }

        public static double Max(double a, double b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static double Min(double a, double b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);

        /// <summary>The smallest of the values, rounded to the decimals.</summary>
        public static double Min(double a, double b, int decimals) => Math.Round(Math.Min(a, b), decimals);

        public static string MinString(string a, string b) => string.CompareOrdinal(a, b) <= 0 ? a : b;

        #endregion

        #region strings

        public static string Left(string s, int length)
        {
            if (s == null) return "";
            return length >= s.Length ? s : s.Substring(0, Math.Max(0, length));
        }

        public static string Right(string s, int length)
        {
            if (s == null) return "";
            return length >= s.Length ? s : s.Substring(s.Length - Math.Max(0, length));
        }

        public static string Replicate(this string s, int times)
        {
            var b = new StringBuilder();
            for (int i = 0; i < times; i++) b.Append(s);
            return b.ToString();
        }

        public static string Space(int n) => n > 0 ? new string(' ', n) : "";

        public static string Chr(int code) => ((char)code).ToString();

        public static string Truncate(string s, int length) => Left(s, length);

        /// <summary>
        /// The text between the occurrence-th start and the next end ("" start: from the
        /// beginning, the occurrence-th piece ending by end; "" end: to the end of the text).
        /// </summary>
        public static string StrExtract(string s, string start, string end = "", int occurrence = 1)
        {
            if (s == null || occurrence < 1) return "";
            int i = 0;
            if (start == "")
            {
                for (int n = 1; n < occurrence; n++)
                {
                    int j0 = string.IsNullOrEmpty(end) ? -1 : s.IndexOf(end, i, StringComparison.Ordinal);
                    if (j0 < 0) return "";
                    i = j0 + end.Length;
                }
            }
            else
            {
                i = -start.Length;
                for (int n = 0; n < occurrence; n++)
                {
                    i = s.IndexOf(start, i + start.Length, StringComparison.Ordinal);
                    if (i < 0) return "";
                }
                i += start.Length;
            }
            if (string.IsNullOrEmpty(end)) return s.Substring(i);
            int j = s.IndexOf(end, i, StringComparison.Ordinal);
            return j < 0 ? s.Substring(i) : s.Substring(i, j - i);
        }

        public enum StrParser { Before, After }

        /// <summary>The text before or after the first separator (all of it / "" when there is none).</summary>
        public static string StrExtract(string s, StrParser part, string separator)
        {
            s = s ?? "";
            int i = s.IndexOf(separator, StringComparison.Ordinal);
            if (part == StrParser.Before) return i < 0 ? s : s.Substring(0, i);
            return i < 0 ? "" : s.Substring(i + separator.Length);
        }

        /// <summary>Position (1-based) of the n-th occurrence of search in s, 0 when missing.</summary>
        public static int At(string search, string s, int occurrence = 1)
        {
            int i = -1;
            for (int n = 0; n < occurrence; n++)
            {
                i = s.IndexOf(search, i + 1, StringComparison.Ordinal);
                if (i < 0) return 0;
            }
            return i + 1;
        }

        public static int Occurs(string search, string s)
        {
            if (string.IsNullOrEmpty(search) || s == null) return 0;
            int n = 0;
            for (int i = s.IndexOf(search, StringComparison.Ordinal); i >= 0; i = s.IndexOf(search, i + search.Length, StringComparison.Ordinal)) n++;
            return n;
        }

        public static int Occurs(char search, string s) => s == null ? 0 : s.Count(ch => ch == search);

        /// <summary>Replace with a chosen comparison.</summary>
        public static string ReplaceEx(string s, string oldValue, string newValue, StringComparison comparison)
        {
            if (string.IsNullOrEmpty(s) || string.IsNullOrEmpty(oldValue)) return s;
            var b = new StringBuilder();
            int i = 0, j;
            while ((j = s.IndexOf(oldValue, i, comparison)) >= 0)
            {
                b.Append(s, i, j - i).Append(newValue);
                i = j + oldValue.Length;
            }
            return b.Append(s, i, s.Length - i).ToString();
        }

        /// <summary>First letter upper case, the rest lower case, for each word.</summary>
        public static string Proper(this string s)
        {
            if (string.IsNullOrEmpty(s)) return s ?? "";
            var b = new StringBuilder(s.ToLower());
            for (int i = 0; i < b.Length; i++)
                if (i == 0 || char.IsWhiteSpace(b[i - 1])) b[i] = char.ToUpper(b[i]);
            return b.ToString();
        }

        public static string NumOnly(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());

        /// <summary>The text without its leading zeros.</summary>
        public static string Trim0(string s) => (s ?? "").Trim().TrimStart('0');

        /// <summary>Doubles the single quotes, for a value put between quotes in SQL text.</summary>
        public static string UnquoteSql(this string s) => (s ?? "").Replace("'", "''");

        /// <summary>The value as an SQL string literal.</summary>
        public static string QuoteSql(string s) => "'" + UnquoteSql(s) + "'";

        /// <summary>Makes a value safe between double quotes in a host command.</summary>
        public static string UnquoteFox(string s) => (s ?? "").Replace("\"", "\"+CHR(34)+\"");

        /// <summary>Escapes a value for XML text, cut to the length.</summary>
        public static string TransfXml(string s, int length = int.MaxValue)
        {
            s = Left((s ?? "").Trim(), length);
            return System.Security.SecurityElement.Escape(s);
        }

        /// <summary>
        /// A path safe for the file system: characters a file name cannot hold become '_' (the
        /// folder separators and the drive's colon stay); also accented letters made plain
        /// (noAccents), spaces made '_' (noSpaces), quotes, commas and semicolons made '_'
        /// (noPunctuation).
        /// </summary>
        public static string CleanRep(string s, bool noAccents = false, bool noSpaces = false, bool noPunctuation = false)
        {
            s = s ?? "";
            if (noAccents)
                s = new string(s.Normalize(NormalizationForm.FormD).Where(ch => CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark).ToArray()).Normalize(NormalizationForm.FormC);
            var b = new StringBuilder(s);
            for (int i = 0; i < b.Length; i++)
            {
                char ch = b[i];
                bool bad = ch < 32 || "*?\"<>|".IndexOf(ch) >= 0 || (ch == ':' && i != 1)
                    || (noSpaces && ch == ' ') || (noPunctuation && "',;".IndexOf(ch) >= 0);
                if (bad) b[i] = '_';
            }
            return b.ToString();
        }

        public static string BytesToString(byte[] bytes) => BytesToString(bytes, Encoding.Default);

        public static string BytesToString(byte[] bytes, Encoding encoding) => bytes == null ? "" : encoding.GetString(bytes);

        /// <summary>Text from the DOS code page to Windows.</summary>
        public static string OemToAnsi(string s) => Encoding.Default.GetString(Encoding.GetEncoding(850).GetBytes(s ?? ""));

        public static string AnsiToOem(string s) => Encoding.GetEncoding(850).GetString(Encoding.Default.GetBytes(s ?? ""));

        /// <summary>True when the text is a number (digits, one decimal separator, a sign).</summary>
        public static bool IsNumeric(string s)
        {
            double d;
            return !string.IsNullOrWhiteSpace(s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        public static bool IsNumericOrDot(string s) => !string.IsNullOrEmpty(s) && s.All(ch => char.IsDigit(ch) || ch == '.');

        public static bool IsNumericOrDotStartingHyphenAllowed(string s) => !string.IsNullOrEmpty(s) && IsNumericOrDot(s.StartsWith("-") ? s.Substring(1) : s);

        public static string GetEnv(string name) => Environment.GetEnvironmentVariable(name) ?? "";

        #endregion

        #region numbers and dates

        static bool IsNumericType(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
            }
            return false;
        }

        public static bool TypeIsNumeric(Type t) => t != null && IsNumericType(t);

        public static double ConvertToDouble(this object value) => value == null || value == DBNull.Value ? 0d : Convert.ToDouble(value);
        public static decimal ConvertToDecimal(object value) => value == null || value == DBNull.Value ? 0m : Convert.ToDecimal(value);
        public static int ConvertToInt32(object value) => value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        public static long ConvertToInt64(object value) => value == null || value == DBNull.Value ? 0L : Convert.ToInt64(value);
        public static bool ConvertToBoolean(object value) => value != null && value != DBNull.Value && Convert.ToBoolean(value);
        public static DateTime ConvertToDateTime(object value) => value == null || value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value);

        static string NumberText(string s) => (s ?? "").Trim().Replace(',', '.');

        /// <summary>The number in the text, 0 when it holds none.</summary>
        public static int ValSafeInt(this string s)
        {
            double d;
            return double.TryParse(NumberText(s), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
        }

        public static long ValSafeInt64(string s)
        {
            double d;
            return double.TryParse(NumberText(s), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (long)d : 0L;
        }

        public static double ValSafeDouble(string s)
        {
            double d;
            return double.TryParse(NumberText(s), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0d;
        }

        public static decimal ValSafeDecimal(string s)
        {
            decimal d;
            return decimal.TryParse(NumberText(s), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0m;
        }

        /// <summary>Rounds half away from zero to two decimals.</summary>
        public static double RoundEuro(double value) => Math.Round(value, 2, MidpointRounding.AwayFromZero);

        /// <summary>
        /// The value as text by the mask: a picture of 9s and # (with a point for the decimals),
        /// or a .NET format; other masks give the plain invariant number.
        /// </summary>
        public static string Transform(object value, string mask)
        {
            if (value == null || value == DBNull.Value) return "";
            var formattable = value as IFormattable;
            if (formattable == null || string.IsNullOrEmpty(mask)) return Convert.ToString(value, CultureInfo.InvariantCulture);
            if (mask.IndexOfAny(new[] { '9', '#', '0' }) < 0)
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            if (mask.Contains('9'))
            {
                int point = mask.LastIndexOf('.');
                int decimals = point < 0 ? 0 : mask.Substring(point + 1).Count(ch => ch == '9');
                string grouping = mask.Contains(',') || mask.Contains(' ') ? "#,##0" : "0";
                var nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
                if (mask.Contains(' ')) nfi.NumberGroupSeparator = " ";
                return formattable.ToString(grouping + (decimals > 0 ? "." + new string('0', decimals) : ""), nfi);
            }
            return formattable.ToString(mask, CultureInfo.CurrentCulture);
        }

        /// <summary>Decimals shown by a display format ("#,##0.00" gives 2).</summary>
        public static int DecFromDisplayFormat(string format)
        {
            if (string.IsNullOrEmpty(format)) return 0;
            int point = format.LastIndexOf('.');
            return point < 0 ? 0 : format.Substring(point + 1).Count(ch => ch == '0' || ch == '#' || ch == '9');
        }

        /// <summary>Date text for SQL (yyyyMMdd HH:mm:ss, read the same by every server language).</summary>
        public static string DateTimeSqlString(DateTime d) => d.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>Date literal for DataTable.Select filters.</summary>
        public static string DateTimeSelectString(DateTime d) => d.ToString("#MM/dd/yyyy HH:mm:ss#", CultureInfo.InvariantCulture);

        public static double DiffDates(DateTime d1, DateTime d2) => (d1 - d2).TotalDays;

        public static int MonthLength(int year, int month) => DateTime.DaysInMonth(year, month);

        public static int WeeksInYear(int year)
        {
            return ISOWeek(new DateTime(year, 12, 28));
        }

        static int ISOWeek(DateTime d)
        {
            DayOfWeek day = CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(d);
            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday) d = d.AddDays(3);
            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        public static int Week(DateTime d) => ISOWeek(d);

        /// <summary>
        /// The date moved by a term: a number of days, or "nM" months, "nW" weeks, "nY" years,
        /// optionally followed by "E" for the end of that month.
        /// </summary>
        public static DateTime AddDate(DateTime date, string term)
        {
            term = (term ?? "").Trim().ToUpperInvariant();
            if (term == "") return date;
            bool endOfMonth = term.EndsWith("E") || term.EndsWith("F");
            if (endOfMonth) term = term.Substring(0, term.Length - 1);
            char unit = term.Length > 0 && char.IsLetter(term[term.Length - 1]) ? term[term.Length - 1] : 'D';
            int n = ValSafeInt(char.IsLetter(unit) && term.Length > 0 && char.IsLetter(term[term.Length - 1]) ? term.Substring(0, term.Length - 1) : term);
            switch (unit)
            {
                case 'M': date = date.AddMonths(n); break;
                case 'W': case 'S': date = date.AddDays(7 * n); break;
                case 'Y': case 'A': date = date.AddYears(n); break;
                default: date = date.AddDays(n); break;
            }
            if (endOfMonth) date = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
            return date;
        }

        /// <summary>
        /// The start of the slot holding the time, by object type: P the day, G the half day,
        /// B the hour, other types the minute.
        /// </summary>
        public static DateTime RoundTime(DateTime d, string objType)
        {
            switch (objType)
            {
                case "P": return d.Date;
                case "G": return d.Date.AddHours(d.Hour < 12 ? 0 : 12);
                case "B": return d.Date.AddHours(d.Hour);
                default: return d.Date.AddHours(d.Hour).AddMinutes(d.Minute);
            }
        }

        const string qwerty = "1234567890qwazQWAZ";
        const string azerty = "&\u00e9\"'(-\u00e8_\u00e7\u00e0azqwAZQW";

        /// <summary>A key typed on a French (AZERTY) keyboard read as its QWERTY keys: digits and the swapped letters.</summary>
        public static string ToKeybFr(string key)
        {
            var b = new StringBuilder(key ?? "");
            for (int i = 0; i < b.Length; i++)
            {
                int j = azerty.IndexOf(b[i]);
                if (j >= 0) b[i] = qwerty[j];
            }
            return b.ToString();
        }

        public static int RgbToArgb(int rgb) => System.Drawing.ColorTranslator.FromWin32(rgb).ToArgb();

        public static int ArgbToRgb(int argb) => System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(argb));

        #endregion

        #region identifiers and hashes

        static long lastIdent;
        static readonly object identLock = new object();

        /// <summary>A new identifier of 10 characters, different at every call.</summary>
        public static string Ident()
        {
            long ticks = DateTime.UtcNow.Ticks;
            long value;
            lock (identLock)
            {
                value = Math.Max(ticks, lastIdent + 1);
                lastIdent = value;
            }
            const string digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            var b = new StringBuilder();
            for (; value > 0; value /= 36) b.Insert(0, digits[(int)(value % 36)]);
            return "_" + Right(b.ToString(), 9);
        }

        public static string NewId() => Guid.NewGuid().ToString("N").ToUpperInvariant();

        public static string GetGuid() => Guid.NewGuid().ToString();

        /// <summary>A new identifier for a stored assembly.</summary>
        public static string GetGuidForAssemblies() => Guid.NewGuid().ToString("N");

        static string Hex(byte[] hash) => string.Concat(hash.Select(b => b.ToString("X2")));

        public static string Xsha1(string s)
        {
            using (var sha = SHA1.Create()) return Hex(sha.ComputeHash(Encoding.UTF8.GetBytes(s ?? "")));
        }

        public static string Xsha256(string s) => Xsha256(s, Encoding.UTF8);

        public static string Xsha256(string s, Encoding encoding)
        {
            using (var sha = SHA256.Create()) return Hex(sha.ComputeHash(encoding.GetBytes(s ?? "")));
        }

        /// <summary>Hides a text with a key (the same key shows it again with DecryptStr).</summary>
        public static string CryptStr(string s, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(s ?? "");
            using (var aes = KeyedAes(key))
            using (var enc = aes.CreateEncryptor())
                return Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
        }

        public static string DecryptStr(string s, string key)
        {
            try
            {
                byte[] data = Convert.FromBase64String((s ?? "").Trim());
                using (var aes = KeyedAes(key))
                using (var dec = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 0, data.Length));
            }
            catch (FormatException) { return ""; }
            catch (CryptographicException) { return ""; }
        }

        static Aes KeyedAes(string key)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                byte[] k = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
                aes.Key = k;
                aes.IV = k.Take(16).ToArray();
            }
            return aes;
        }

        #endregion

        #region arrays

        public static string[] StringArrayAdd(this string[] array, string s) => (array ?? new string[0]).Concat(new[] { s }).ToArray();

        public static string[] StringArrayRemove(this string[] array, string s) => (array ?? new string[0]).Where(x => x != s).ToArray();

        public static bool StringArrayContains(this IEnumerable<string> array, string s) => StringArrayContains(array, s, false);

        public static bool StringArrayContains(IEnumerable<string> array, string s, bool ignoreCase)
        {
            return array != null && array.Any(x => string.Equals(x, s, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
        }

        public static T[] ResizeArray<T>(T[] array, int length)
        {
            Array.Resize(ref array, length);
            return array;
        }

        #endregion
    }
}

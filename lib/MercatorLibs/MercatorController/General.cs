using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace MercatorController
{
    /// <summary>Controller start and general rules shared by the forms.</summary>
    public static class General
    {
        /// <summary>Day-bound key handed over by the program at start.</summary>
        internal static string Key;

        public static void InitController(string repData, MercatorApi.ApiLangues langue, int versionNumber, string options,
            string nomSite, string key, MercatorTunnel.Tunnel tunnel, IMainRennoRio main, bool isMajuro)
        {
            Globals.RepData = repData ?? "";
            Globals.Langue = langue;
            Globals.VersionNumber = versionNumber;
            Globals.Options = options ?? "";
            Globals.NomSite = nomSite ?? "";
            Key = key;
            Globals.Tunnel = tunnel;
            Globals.Main = main;
            Globals.IsMajuro = isMajuro;
        }

        /// <summary>
        /// Takes the parameters in use and fills in the keys they lack from the defaults.
        /// </summary>
        public static void UpdateParams(ref SmartDictionary<string, string> parameters, ref SmartDictionary<string, string> defaults, string key)
        {
            Key = key;
            if (parameters == null) return;
            if (defaults != null)
                foreach (var pair in defaults)
                    if (!parameters.ContainsKey(pair.Key))
                        parameters.Add(pair.Key, pair.Value);
            Globals.Params = parameters;
        }

        static string[] Depts(string s)
        {
            return (s ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(d => d.Trim().ToUpperInvariant()).ToArray();
        }

        /// <summary>
        /// True when either list of departments is empty or both share a department.
        /// Lists are separated by commas, semicolons or spaces.
        /// </summary>
        public static bool IsDeptVisible(string dept1, string dept2)
        {
            string[] a = Depts(dept1), b = Depts(dept2);
            return a.Length == 0 || b.Length == 0 || a.Intersect(b).Any();
        }

        /// <summary>
        /// Adds every year found in the text (four digits, 1900 to 2099) by n,
        /// e.g. ("Exercice 2023-2024", 1) gives "Exercice 2024-2025".
        /// </summary>
        public static string IncrYear(string s, int n)
        {
            if (string.IsNullOrEmpty(s)) return s;
            return Regex.Replace(s, @"(?<!\d)(19|20)\d\d(?!\d)", m => (int.Parse(m.Value) + n).ToString(CultureInfo.InvariantCulture));
        }

        #region CRM periodicity
        // The rule is "DATEMIN=<date>#DATEMAX=<date>#CLASSE=<k><fields>#": the second character of
        // the CLASSE value is the kind (1 daily, 2 weekly, 3 monthly, 4 yearly), followed by
        // delimited fields: daily = every n days, working days only; weekly = every n weeks, then
        // seven flags Monday to Sunday; monthly = every n months, day of month; yearly = day, month.

        static string Extract(string s, string begin, string end)
        {
            int i = s.IndexOf(begin, StringComparison.Ordinal);
            if (i < 0) return "";
            i += begin.Length;
            int j = s.IndexOf(end, i, StringComparison.Ordinal);
            return j < 0 ? s.Substring(i) : s.Substring(i, j - i);
        }

        static DateTime ParseDate(string s)
        {
            DateTime d;
            if (DateTime.TryParseExact(s.Trim(), new[] { "yyyyMMdd", "yyyy-MM-dd", "dd/MM/yyyy", "yyyyMMddHHmmss" },
                CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
        }

        static bool IsTrue(string s)
        {
            s = s.Trim().ToLowerInvariant();
            return s == "1" || s == "true" || s == "t" || s == "y" || s == "o" || s == ".t.";
        }

        class Rule
        {
            internal int Kind;
            internal string[] Fields;
            internal DateTime Min, Max;
            internal int Int(int i, int def) { return i < Fields.Length && int.TryParse(Fields[i], out int v) && v > 0 ? v : def; }
            internal bool Flag(int i) { return i < Fields.Length && IsTrue(Fields[i]); }
        }

        static Rule Parse(string freq)
        {
            if (string.IsNullOrEmpty(freq)) return null;
            string classe = Extract(freq, "CLASSE=", "#");
            if (classe.Length < 2 || !char.IsDigit(classe[1])) return null;
            var r = new Rule
            {
                Kind = classe[1] - '0',
                Fields = Regex.Split(classe.Substring(2), "[^A-Za-z0-9.]+").Where(f => f != "").ToArray(),
                Min = ParseDate(Extract(freq, "DATEMIN=", "#")),
                Max = ParseDate(Extract(freq, "DATEMAX=", "#"))
            };
            if (r.Max <= new DateTime(1900, 1, 1)) r.Max = DateTime.MaxValue;
            return r.Kind >= 1 && r.Kind <= 4 ? r : null;
        }

        static bool Matches(Rule r, DateTime d)
        {
            switch (r.Kind)
            {
                case 1: return !r.Flag(1) || (d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday);
                case 2: return r.Flag(1 + ((int)d.DayOfWeek + 6) % 7);
                case 3: return d.Day == Math.Min(r.Int(1, 1), DateTime.DaysInMonth(d.Year, d.Month));
                default:
                    int month = Math.Min(r.Int(1, 1), 12);
                    return d.Month == month && d.Day == Math.Min(r.Int(0, 1), DateTime.DaysInMonth(d.Year, month));
            }
        }

        /// <summary>
        /// The next date after d given by the periodicity rule, or DateTime.MaxValue when the rule
        /// is not readable or gives no date before its end date.
        /// </summary>
        public static DateTime CrmFreqNextDate(DateTime d, string freq)
        {
            Rule r = Parse(freq);
            if (r == null) return DateTime.MaxValue;
            DateTime next;
            int n = r.Int(0, 1);
            switch (r.Kind)
            {
                case 1:
                    next = d.AddDays(n);
                    while (!Matches(r, next)) next = next.AddDays(1);
                    break;
                case 2:
                    next = d.AddDays(1);
                    if (!Enumerable.Range(1, 7).Any(r.Flag)) { next = d.AddDays(7 * n); break; }
                    // Within the current week the next ticked day follows; past Sunday, n weeks on.
                    while (!Matches(r, next))
                    {
                        next = next.AddDays(1);
                        if (next.DayOfWeek == DayOfWeek.Monday && n > 1) next = next.AddDays(7 * (n - 1));
                    }
                    break;
                case 3:
                    next = new DateTime(d.Year, d.Month, 1).AddMonths(n);
                    next = next.AddDays(Math.Min(r.Int(1, 1), DateTime.DaysInMonth(next.Year, next.Month)) - 1) + d.TimeOfDay;
                    if (next <= d) next = next.AddMonths(n);
                    break;
                default:
                    next = d.AddDays(1).Date;
                    for (int i = 0; i < 366 * 4 && !Matches(r, next); i++) next = next.AddDays(1);
                    next += d.TimeOfDay;
                    break;
            }
            return next.Date > r.Max.Date ? DateTime.MaxValue : next;
        }

        /// <summary>True when the rule can trigger on this date.</summary>
        public static bool CrmFreqIsValidDate(DateTime d, string freq)
        {
            Rule r = Parse(freq);
            return r == null || Matches(r, d);
        }
        #endregion

        /// <summary>Adds each listed column that its table lacks.</summary>
        public static void TestFieldsInTable(List<FieldInTable> fields)
        {
            foreach (FieldInTable f in fields)
                xFunctions.Run(cn =>
                {
                    var cmd = new SqlCommand("if col_length(@t, @c) is null exec('alter table ' + @qt + ' add ' + @qc + ' varchar(max) null')", cn);
                    cmd.Parameters.AddWithValue("@t", f.Table);
                    cmd.Parameters.AddWithValue("@c", f.Field);
                    cmd.Parameters.AddWithValue("@qt", "[" + f.Table.Replace("]", "]]") + "]");
                    cmd.Parameters.AddWithValue("@qc", "[" + f.Field.Replace("]", "]]") + "]");
                    return cmd.ExecuteNonQuery();
                });
        }
    }
}

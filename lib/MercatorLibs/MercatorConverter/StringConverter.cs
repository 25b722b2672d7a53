using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MercatorConverter
{
    /// <summary>
    /// Turns property values into the text stored in the database tables and back, always in the
    /// invariant culture. A text that cannot be read gives the type's empty value.
    /// </summary>
    public static class StringConverter
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static string FromInt(int value) => value.ToString(Inv);
        public static int ToInt(string s) => int.TryParse((s ?? "").Trim(), NumberStyles.Integer, Inv, out int v) ? v : 0;

        public static string FromBoolean(bool value) => value ? "True" : "False";
        public static bool ToBoolean(string s)
        {
            s = (s ?? "").Trim();
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals(".T.", StringComparison.OrdinalIgnoreCase);
        }

        public static string FromDate(DateTime value) => value.ToString("yyyy-MM-dd HH:mm:ss", Inv);
        public static DateTime ToDate(string s) =>
            DateTime.TryParse((s ?? "").Trim(), Inv, DateTimeStyles.None, out DateTime d) ? d : DateTime.MinValue;

        /// <summary>A colour as its name when it has one, else as #AARRGGBB; "" for no colour.</summary>
        public static string FromColor(Color c)
        {
            if (c.IsEmpty) return "";
            return c.IsNamedColor ? c.Name : "#" + c.ToArgb().ToString("X8");
        }

        public static Color ToColor(string s)
        {
            s = (s ?? "").Trim();
            if (s == "") return Color.Empty;
            if (s.StartsWith("#") && s.Length == 9 && int.TryParse(s.Substring(1), NumberStyles.HexNumber, Inv, out int argb))
                return Color.FromArgb(argb);
            if (int.TryParse(s, NumberStyles.Integer, Inv, out int n))
                return Color.FromArgb(n);
            try
            {
                return ColorTranslator.FromHtml(s);
            }
            catch (Exception)
            {
                return Color.Empty;
            }
        }

        public static string FromFont(Font f) => f == null ? "" : new FontConverter().ConvertToInvariantString(f);
        public static Font ToFont(string s)
        {
            s = (s ?? "").Trim();
            if (s == "") return Control.DefaultFont;
            try
            {
                return (Font)new FontConverter().ConvertFromInvariantString(s) ?? Control.DefaultFont;
            }
            catch (Exception)
            {
                return Control.DefaultFont;
            }
        }

        public static string FromAnchorStyles(AnchorStyles a) => ((int)a).ToString(Inv);
        public static AnchorStyles ToAnchorStyles(string s) => ToEnum(s, AnchorStyles.Top | AnchorStyles.Left);

        public static string FromDataGridViewContentAlignment(DataGridViewContentAlignment a) => a.ToString();
        public static DataGridViewContentAlignment ToDataGridViewContentAlignment(string s) => ToEnum(s, DataGridViewContentAlignment.MiddleLeft);

        /// <summary>Left, top, right and bottom separated by ';'.</summary>
        public static string FromPadding(Padding p) => p.Left + ";" + p.Top + ";" + p.Right + ";" + p.Bottom;
        public static Padding ToPadding(this string s)
        {
            string[] v = (s ?? "").Split(';', ',');
            if (v.Length == 4) return new Padding(ToInt(v[0]), ToInt(v[1]), ToInt(v[2]), ToInt(v[3]));
            return v.Length == 1 && v[0].Trim() != "" ? new Padding(ToInt(v[0])) : Padding.Empty;
        }

        public static string FromStringArray(string[] values, char separator) => values == null ? "" : string.Join(separator.ToString(), values);
        public static string[] ToStringArray(string s, char separator) =>
            string.IsNullOrEmpty(s) ? new string[0] : s.Split(separator);

        /// <summary>An enum from its number or its names ("Top, Left"); the default for anything else.</summary>
        static T ToEnum<T>(string s, T def) where T : struct
        {
            s = (s ?? "").Trim();
            if (int.TryParse(s, NumberStyles.Integer, Inv, out int n)) return (T)Enum.ToObject(typeof(T), n);
            return Enum.TryParse(s, true, out T v) ? v : def;
        }
    }
}

using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace MercatorPos
{
    /// <summary>
    /// The point-of-sale devices on a port (customer display, ticket printer, cash drawer). A port
    /// setting is "NAME[:|,]baud,parity,databits,stopbits" (e.g. "COM1:9600,N,8,1"); a name that is no
    /// COM port (LPT1, a device or file path) is written to as a file.
    /// </summary>
    public static class Pos
    {
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        static SerialPort serial;
        static string fileTarget;

        /// <summary>Opens the port for the Send calls that follow; false when it cannot be opened.</summary>
        public static bool Start(string portSetting)
        {
            Stop();
            try
            {
                string[] p = (portSetting ?? "").Split(new[] { ':', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 0) return false;
                string name = p[0].Trim();
                if (!name.StartsWith("COM", StringComparison.OrdinalIgnoreCase) && !name.StartsWith("/dev/tty", StringComparison.Ordinal))
                {
                    fileTarget = name;
                    return true;
                }
                serial = new SerialPort(name)
                {
                    BaudRate = p.Length > 1 ? int.Parse(p[1].Trim(), CultureInfo.InvariantCulture) : 9600,
                    Parity = p.Length > 2 ? ParseParity(p[2].Trim()) : Parity.None,
                    DataBits = p.Length > 3 ? int.Parse(p[3].Trim(), CultureInfo.InvariantCulture) : 8,
                    StopBits = p.Length > 4 && p[4].Trim() == "2" ? StopBits.Two : StopBits.One,
                    WriteTimeout = 3000
                };
                serial.Open();
                return true;
            }
            catch (Exception)
            {
                Stop();
                return false;
            }
        }

        static Parity ParseParity(string s)
        {
            switch (s.ToUpperInvariant())
            {
                case "E": return Parity.Even;
                case "O": return Parity.Odd;
                case "M": return Parity.Mark;
                case "S": return Parity.Space;
                default: return Parity.None;
            }
        }

        /// <summary>Sends the text (bytes 0-255) to the port opened by Start.</summary>
        public static bool Send(string text)
        {
            try
            {
                byte[] data = Latin1.GetBytes(text ?? "");
                if (serial != null)
                    serial.Write(data, 0, data.Length);
                else if (fileTarget != null)
                    using (FileStream f = new FileStream(fileTarget, FileMode.Append, FileAccess.Write))
                        f.Write(data, 0, data.Length);
                else
                    return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void Stop()
        {
            try
            {
                serial?.Close();
            }
            catch (Exception) { }
            serial = null;
            fileTarget = null;
        }

        /// <summary>Opens the port, sends the text and closes it. 'model' names the device and changes nothing here.</summary>
        public static bool SendToPort(string portSetting, string text, string model)
        {
            if (!Start(portSetting)) return false;
            try
            {
                return Send(text);
            }
            finally
            {
                Stop();
            }
        }

        /// <summary>
        /// Tries the port "Id&lt;n&gt;" (COM n) with the settings "baud,parity,databits,stopbits": true when it
        /// opens. Settings that name their port are used as they are.
        /// </summary>
        public static bool Init(string portId, string settings)
        {
            string port = portId != null && portId.StartsWith("Id", StringComparison.OrdinalIgnoreCase) ? "COM" + portId.Substring(2) : portId;
            string s = settings ?? "";
            bool named = s.StartsWith("COM", StringComparison.OrdinalIgnoreCase) || s.StartsWith("/dev/", StringComparison.Ordinal);
            bool ok = Start(named ? s : port + (s == "" ? "" : "," + s));
            Stop();
            return ok;
        }

        /// <summary>The ticket text without trailing blanks on its lines nor blank lines at its start and end.</summary>
        public static string SuperTrim(string ticket)
        {
            string[] lines = (ticket ?? "").Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++) lines[i] = lines[i].TrimEnd();
            return string.Join("\r\n", lines).Trim('\r', '\n');
        }

        /// <summary>
        /// Replaces the marker characters of the ticket in turn by the start code and the end code (both
        /// device expressions, see Evaluate), so text between two markers is printed in that mode.
        /// </summary>
        public static string ReplaceInTicket(string ticket, char marker, string startCode, string endCode)
        {
            string start = Evaluate(startCode), end = Evaluate(endCode);
            StringBuilder sb = new StringBuilder();
            bool open = false;
            foreach (char c in ticket ?? "")
            {
                if (c != marker) { sb.Append(c); continue; }
                sb.Append(open ? end : start);
                open = !open;
            }
            return sb.ToString();
        }

        /// <summary>
        /// The text of a device setting written as an expression: terms joined by '+', each a quoted
        /// string ('..', "..", [..]), CHR(n) or a bare number (its character). Anything else is kept as it is.
        /// </summary>
        public static string Evaluate(string expression)
        {
            if (string.IsNullOrEmpty(expression)) return "";
            StringBuilder sb = new StringBuilder();
            int i = 0;
            string s = expression;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c) || c == '+') { i++; continue; }
                if (c == '\'' || c == '"' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    int end = s.IndexOf(close, i + 1);
                    if (end < 0) return expression;
                    sb.Append(s, i + 1, end - i - 1);
                    i = end + 1;
                }
                else if (string.Compare(s, i, "CHR(", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    int end = s.IndexOf(')', i);
                    if (end < 0 || !int.TryParse(s.Substring(i + 4, end - i - 4).Trim(), out int n)) return expression;
                    sb.Append((char)n);
                    i = end + 1;
                }
                else if (char.IsDigit(c))
                {
                    int start = i;
                    while (i < s.Length && char.IsDigit(s[i])) i++;
                    sb.Append((char)int.Parse(s.Substring(start, i - start), CultureInfo.InvariantCulture));
                }
                else
                    return expression;
            }
            return sb.ToString();
        }
    }
}

using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace MercatorTunnel
{
    /// <summary>
    /// Bridge to the host process: the host hands over one of its automation objects, and the
    /// program runs host commands (DoCmd) and reads host expressions (Eval) through it by late
    /// binding. Tables travel as XML files the host writes with CURSORTOXML and reads with
    /// XMLTOCURSOR.
    /// </summary>
    public class Tunnel
    {
        readonly object host;

        public Tunnel(object host)
        {
            this.host = host ?? throw new ArgumentNullException(nameof(host));
        }

        /// <param name="createThreadForm">creates now, on this (UI) thread, the control that queues commands</param>
        /// <param name="uiThreadId">id of the host's UI thread</param>
        public Tunnel(object host, bool createThreadForm, IntPtr uiThreadId) : this(host)
        {
            UiThreadId = uiThreadId;
            if (createThreadForm) _ = ThreadForm;
        }

        public IntPtr UiThreadId { get; }

        /// <summary>When set, the next DoCmd is queued on the UI thread instead of run at once; it is cleared by that DoCmd.</summary>
        public bool UseBeginInvoke { get; set; }

        Control threadForm;
        /// <summary>Control of the UI thread through which commands are queued.</summary>
        public Control ThreadForm
        {
            get
            {
                if (threadForm == null)
                {
                    threadForm = new Control();
                    // Reading the handle creates it, on this thread.
                    _ = threadForm.Handle;
                }
                return threadForm;
            }
        }

        object Call(string method, params object[] args)
        {
            object target = host;
            if (target.GetType().GetMethod(method) == null && !Marshal.IsComObject(target))
                target = target.GetType().InvokeMember("Application", BindingFlags.GetProperty, null, target, null);
            return target.GetType().InvokeMember(method, BindingFlags.InvokeMethod, null, target, args, CultureInfo.InvariantCulture);
        }

        public void DoCmd(string command)
        {
            DoCmd(command, UseBeginInvoke);
        }

        /// <param name="useBeginInvoke">queue the command on the UI thread instead of running it at once</param>
        /// <param name="ignoreErrors">an error of the host while running the command is not raised</param>
        public void DoCmd(string command, bool useBeginInvoke, bool ignoreErrors = false)
        {
            UseBeginInvoke = false;
            Action run = () =>
            {
                try
                {
                    Call("DoCmd", command);
                }
                catch (Exception) when (ignoreErrors)
                {
                }
            };
            if (useBeginInvoke)
                ThreadForm.BeginInvoke(run);
            else
                run();
        }

        /// <summary>
        /// Runs the command once the current event is over: through the named host timer when one
        /// is given, else queued on the UI thread.
        /// </summary>
        public void DoCmdAsync(string command, string timerName = "")
        {
            if (!string.IsNullOrEmpty(timerName))
            {
                DoCmd(timerName + ".Tag = " + Literal(command));
                DoCmd(timerName + ".Enabled = .T.");
                return;
            }
            DoCmd(command, true);
        }

        public object Eval(string expression)
        {
            return Call("Eval", expression);
        }

        public string EvalString(string expression)
        {
            return Convert.ToString(Eval(expression), CultureInfo.InvariantCulture) ?? "";
        }

        public int EvalInt(string expression)
        {
            return Convert.ToInt32(Eval(expression), CultureInfo.InvariantCulture);
        }

        public long EvalInt64(string expression)
        {
            return Convert.ToInt64(Eval(expression), CultureInfo.InvariantCulture);
        }

        public bool EvalBool(string expression)
        {
            return Convert.ToBoolean(Eval(expression), CultureInfo.InvariantCulture);
        }

        /// <summary>A property of the host object.</summary>
        public object EvalProp(string name)
        {
            return host.GetType().InvokeMember(name, BindingFlags.GetProperty, null, host, null, CultureInfo.InvariantCulture);
        }

        #region Memory files
        /// <summary>A variable of a host memory file.</summary>
        public string MemFileReadString(string file, string name)
        {
            DoCmd("RESTORE FROM " + Literal(file) + " ADDITIVE");
            return EvalString(name);
        }

        public short MemFileReadInt16(string file, string name)
        {
            DoCmd("RESTORE FROM " + Literal(file) + " ADDITIVE");
            return Convert.ToInt16(Eval(name), CultureInfo.InvariantCulture);
        }

        public int MemFileReadInt32(string file, string name)
        {
            DoCmd("RESTORE FROM " + Literal(file) + " ADDITIVE");
            return EvalInt(name);
        }
        #endregion

        #region Tables
        /// <summary>
        /// Reads host data: "TABLE=alias" (an open cursor), a SELECT command (run into a cursor),
        /// or the name of a host function that returns XML.
        /// </summary>
        public DataSet DataSetFromXml(string source)
        {
            var ds = new DataSet();
            string alias = null;
            if (source.StartsWith("TABLE=", StringComparison.OrdinalIgnoreCase))
                alias = source.Substring(6).Trim();
            else if (source.TrimStart().StartsWith("SELECT ", StringComparison.OrdinalIgnoreCase))
            {
                alias = "xTunnelCursor";
                DoCmd(source + " INTO CURSOR " + alias + " READWRITE");
            }
            if (alias == null)
            {
                string xml = EvalString(source.Contains("(") ? source : source + "()");
                ds.ReadXml(new StringReader(xml));
                return ds;
            }
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                DoCmd("CURSORTOXML(" + Literal(alias) + ", " + Literal(file) + ", 1, 512, 0, '1')");
                ds.ReadXml(file);
            }
            finally
            {
                File.Delete(file);
            }
            return ds;
        }

        public DataTable DataTableFromXml(string source)
        {
            DataSet ds = DataSetFromXml(source);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>Gives the table to the host as a new cursor; false when the host refused it.</summary>
        public bool DataTableToNewCursor(DataTable table, string cursorName)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                DataTable copy = table.Copy();
                if (string.IsNullOrEmpty(copy.TableName)) copy.TableName = cursorName;
                copy.WriteXml(file, XmlWriteMode.WriteSchema);
                DoCmd("XMLTOCURSOR(" + Literal(file) + ", " + Literal(cursorName) + ", 512)");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Copies the row into public host variables named prefix + column (only the listed
        /// columns when fields, comma separated, is not empty).
        /// </summary>
        public void ScatterMemVar(DataRow row, string fields = "", string prefix = "")
        {
            string list = "," + (fields ?? "").Replace(" ", "").ToUpperInvariant() + ",";
            foreach (DataColumn c in row.Table.Columns)
            {
                if (list != ",," && !list.Contains("," + c.ColumnName.ToUpperInvariant() + ",")) continue;
                string name = prefix + c.ColumnName;
                DoCmd("PUBLIC " + name);
                DoCmd(name + " = " + Literal(row[c]));
            }
        }
        #endregion

        /// <summary>A value written as a host literal; strings longer than 200 characters are split and joined.</summary>
        static string Literal(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _: return ".NULL.";
                case bool b: return b ? ".T." : ".F.";
                case DateTime d: return d.TimeOfDay == TimeSpan.Zero ? "{^" + d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "}" : "{^" + d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "}";
                case string s:
                    if (s.Length == 0) return "\"\"";
                    var sb = new StringBuilder();
                    for (int i = 0; i < s.Length; i += 200)
                    {
                        if (sb.Length > 0) sb.Append("+");
                        string part = s.Substring(i, Math.Min(200, s.Length - i));
                        if (!part.Contains("\"")) sb.Append('"').Append(part).Append('"');
                        else if (!part.Contains("'")) sb.Append('\'').Append(part).Append('\'');
                        else if (!part.Contains("]")) sb.Append('[').Append(part).Append(']');
                        else sb.Append('"').Append(part.Replace("\"", "\"+CHR(34)+\"")).Append('"');
                    }
                    return sb.ToString();
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return Literal(value.ToString());
            }
        }
    }
}

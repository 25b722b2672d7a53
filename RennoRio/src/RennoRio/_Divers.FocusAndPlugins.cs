/*
 * Part of _Divers, this code handles three jobs. It routes control values to a POS target named by
 * the POSUPDATECTLS setting, either a reflected plugin DLL or MercatorPos.Pos. It highlights and
 * focuses controls in error, and finds the focused control through Win32 GetFocus. Static state is
 * shared across calls: lastInput suppresses repeated values, the pluginInstance and pluginMethod
 * cache keeps a plugin loaded, and highlighters tracks which controls are currently marked.
 * Clearing POSUPDATECTLS after a load failure makes every later DispatchCommand return
 * immediately.
 */
using DevComponents.DotNetBar;
using Validator = DevComponents.DotNetBar.Validator;
using DevComponents.AdvTree;
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using Mercator;
using System.IO;
using System.Windows.Forms; 
using System.Runtime.InteropServices;
using Wma = Microsoft.Win32;
using System.Reflection;
using System.Globalization;

namespace RennoRio
{
    public partial class _Divers
    {
        /// <summary>
        /// Win32 GetFocus returns the handle of the window with keyboard focus on the calling
        /// thread's queue, or zero if there is none.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetFocus", CharSet = CharSet.Auto)]
        internal extern static IntPtr GetFocus();

        /// <summary>
        /// Holds the last value dispatched, so that an identical consecutive value is not sent
        /// twice.
        /// </summary>
        static string lastInput = "";

        internal static void DispatchCommand(string ctrl)
        {
            // Nothing is sent while the POSUPDATECTLS setting is absent or empty.
            if (!Globals.ParamPosMap.ContainsKey("POSUPDATECTLS") || Globals.ParamPosMap["POSUPDATECTLS"] == "") return;
            if (lastInput == ctrl) return;
            lastInput = ctrl;
            if (Globals.TimerInstance != null) Globals.TimerInstance.Enabled = false;
            bool defered = false;
            // When Api.Occurs reports two or more commas in the setting, the value goes to a
            // plugin. Otherwise the setting is handed to Pos.Start. Because defered is always
            // false at this point, the else branch depends only on Start.
            if (MercatorApi.Api.Occurs(",", Globals.ParamPosMap["POSUPDATECTLS"]) >= 2) { InvokePlugin(ctrl); }
            else if (defered || MercatorPos.Pos.Start(Globals.ParamPosMap["POSUPDATECTLS"]))
            {
                bool pp = MercatorPos.Pos.Send(ctrl);
                defered = true;
            }
            // Stop runs only after a Start that returned true.
            if (defered) { MercatorPos.Pos.Stop(); }
        }

        /// <summary>
        /// Cached plugin object and its SendPos method. Once both are set, InvokePlugin skips
        /// loading and InitPos on later calls.
        /// </summary>
        internal static object pluginInstance = null;
        internal static MethodInfo pluginMethod = null;

        internal static void InvokePlugin(string ctrl)
        {
            // The value is converted with OemToAnsi before it reaches the plugin.
            ctrl = MercatorApi.Api.OemToAnsi(ctrl);
            string js = Globals.ParamPosMap["POSUPDATECTLS"];
            // The ".DLL" check ignores case; without it the method returns silently.
            if (!js.ToUpper().Contains(".DLL")) return;
            if (pluginInstance != null && pluginMethod != null)
            {
                pluginMethod.Invoke(pluginInstance, new object[] { ctrl });
                return;
            }
            // The index of ".DLL" plus 4 is the length up to the end of the extension. For
            // example, "Pos.dll,Ns.Cls" gives 3+4=7 characters.
            string fs = MercatorApi.Api.Left(js, (js.ToUpper().IndexOf(".DLL") + 4));
            // The DLL is looked up under PathOnCValue, then MainDirectory, then as given. If none
            // exists, the setting is cleared so that dispatch stops.
            if (Globals.PathOnCValue != "" && File.Exists(Globals.PathOnCValue + fs)) { fs = Globals.PathOnCValue + fs; }
            else if (File.Exists(Globals.MainDirectory + fs)) { fs = Globals.MainDirectory + fs; }
            else if (!File.Exists(fs))
            {
                Dialogs.Stop("Echec POS - Fichier '" + fs + "' non identifié");
                Globals.ParamPosMap["POSUPDATECTLS"] = "";
                return;
            }
            // nc is the type name passed to CreateInstance, with any commas stripped from the
            // extracted text.
            string nc = MercatorApi.Api.StrExtract(js + MercatorApi.Api.c + MercatorApi.Api.c, ",", MercatorApi.Api.c + MercatorApi.Api.c).Replace(",", "");
            try
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(fs);
                try { pluginInstance = assembly.CreateInstance(nc, true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { Globals.TunnelInstance }, CultureInfo.InvariantCulture, null); }
                catch { }
                if (pluginInstance == null) { pluginInstance = assembly.CreateInstance(nc, true); }
                // InitPos runs once, at load. A missing InitPos or SendPos yields null, and the
                // resulting exception lands in the catch below.
                MethodInfo methodInit = pluginInstance.GetType().GetMethod("InitPos");
                var result = methodInit.Invoke(pluginInstance, null);
                pluginMethod = pluginInstance.GetType().GetMethod("SendPos");
                pluginMethod.Invoke(pluginInstance, new object[] { ctrl });
            }
            catch (Exception e)
            {
                // pluginMethod is reset, but pluginInstance may stay set. The cached path then
                // stays closed, and clearing the setting blocks further dispatch.
                pluginMethod = null;
                // MethodInfo.Invoke wraps plugin exceptions in TargetInvocationException, so the
                // inner message is appended after "\r".
                Dialogs.Stop(fs + "\r" + e.Message + (e.InnerException != null ? "\r" + e.InnerException.Message : ""));
                Globals.ParamPosMap["POSUPDATECTLS"] = "";
            }
        }

        /// <summary>
        /// A control is a key here while it is highlighted red and has FocusError's handlers
        /// attached.
        /// </summary>
        private static Dictionary<Control, Validator.Highlighter> highlighters = new Dictionary<Control, Validator.Highlighter>();


        public static void FocusError(Control c)
        {
            // A control that is already highlighted is neither re-highlighted nor refocused.
            if (highlighters.ContainsKey(c)) return;
            var errProvider = new Validator.Highlighter();
            errProvider.ContainerControl = c.Parent;
            errProvider.SetHighlightColor(c, Validator.eHighlightColor.Red);
            highlighters.Add(c, errProvider);
            c.Leave += OnControlLeave;
            c.Disposed += OnControlDisposed;
            // Before Focus, the control is made visible in one of three ways. A movable control
            // gets SuperFocus, a control inside a TabControl page gets its tab selected, and a
            // control whose grandparent is movable gets SuperFocus on that grandparent.
            if (c is RennoRio.MovableControls.Interfaces.IMovableControl) RennoRio.MovableControls.Tools.MovableStatic.SuperFocus((RennoRio.MovableControls.Interfaces.IMovableControl)c);
            else if ((c.Parent is TabPage) && (c.Parent.Parent is TabControl))
            {
                TabPage page = (TabPage)c.Parent;
                TabControl tabControl = (TabControl)c.Parent.Parent;
                if (tabControl.SelectedTab != page) tabControl.SelectedTab = page;
            }
            else if ((c.Parent != null) && (c.Parent.Parent != null) && (c.Parent.Parent is RennoRio.MovableControls.Interfaces.IMovableControl))
            {
                RennoRio.MovableControls.Tools.MovableStatic.SuperFocus((RennoRio.MovableControls.Interfaces.IMovableControl)c.Parent.Parent);
            }
            c.Focus();
        }

        private static void OnControlDisposed(object sender, EventArgs e)
        {
            Control ctrl = (Control)sender;
            // Drops the entry and both handlers, so a disposed control is no longer held by the
            // dictionary.
            if (highlighters.ContainsKey(ctrl)) { var removed = highlighters.Remove(ctrl); }
            ctrl.Leave -= OnControlLeave;
            ctrl.Disposed -= OnControlDisposed;
        }

        private static void OnControlLeave(object sender, EventArgs e)
        {
            Control ctrl = (Control)sender;
            if (highlighters.ContainsKey(ctrl))
            {
                var errProvider = highlighters[ctrl];
                // On leave, the red highlight is cleared and the entry is removed. The Disposed
                // handler stays subscribed.
                errProvider.SetHighlightColor(ctrl, Validator.eHighlightColor.None);
                var removed = highlighters.Remove(ctrl);
            }
            ctrl.Leave -= OnControlLeave;
        }

        internal static Control GetFocusedControl()
        {
            Control focusedControl = null;
            var focusedHandle = GetFocus();
            // Control.FromHandle returns null for handles that belong to no WinForms control, so
            // the result may be null even when focus exists.
            if (focusedHandle != IntPtr.Zero) focusedControl = Control.FromHandle(focusedHandle);
            return focusedControl;
        }
        /// <summary>
        /// Pairs an imported DataTable with the name of the file it came from. The public
        /// properties only read the internal fields.
        /// </summary>
        public class ImportTableWithMercatorImporterRet
        {
            internal DataTable ImportedTable;
            internal string SourceFileName;

            public ImportTableWithMercatorImporterRet(DataTable dt, string fileName)
            {
                ImportedTable = dt;
                SourceFileName = fileName;
            }

            public DataTable DataTable
            {
                get
                {
                    return ImportedTable;
                }
            }

            public string FileName
            {
                get
                {
                    return SourceFileName;
                }
            }
        }
    }
}

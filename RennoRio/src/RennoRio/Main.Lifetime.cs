/*
 * Sets up the main object inside its host and releases its SQL connections. Initialize first
 * checks a hash of the data path and today's date. It then fills the shared Globals from its
 * arguments and, when a tunnel object is supplied, from strings read through that tunnel.
 * Depending on mintunnelPort, it finally starts the controller and loads secure parts.
 * CloseConnection closes a MercatorSqlConnection, optionally running a session command first. Init
 * loads global settings and reports any failure in a dialog instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using DevComponents.AdvTree;
using MercatorApi;
using RennoRio.Properties;
using System.Threading;
using MercatorController;
using MercatorTunnel;
using DevComponents.DotNetBar;
using System.Diagnostics.CodeAnalysis;

namespace RennoRio
{
    public partial class Main
        : IMainRennoRio, IDisposable
    {
        private void Initialize(object tunnel,
            string xsha1,
            string apiLangue,
            string pathOnG,
            string style,
            bool theme3D,
            int filtreFin,
            string pathInputFiles,
            int mintunnelPort,
            int threadIdUi)
        {
            // xsha1 must equal the hash of pooled strings, pathOnG and today's date formatted with
            // the invariant culture, or an ApplicationException is thrown before any global is
            // set. Because DateTime.Today is used, a value computed on another day fails.
            if (xsha1 != Api.Xsha1(StringTable.StringPool.GetString(774045) + pathOnG + StringTable.StringPool.GetString(2532) +
                                   DateTime.Today.ToString(StringTable.StringPool.GetString(358052), DateTimeFormatInfo.InvariantInfo)))
                throw new ApplicationException(StringTable.StringPool.GetString(774068));
            // Records this instance and the id of the thread running Initialize in shared Globals.
            Globals.MainInstance = this;
            Globals.DesignModeFlag = false;
            Globals.InitThreadId = Thread.CurrentThread.ManagedThreadId;
            // ReSharper disable once UnusedVariable
            var temp = DevComponents.Editors.DateTimeAdv.DateTimeGroup.MinDateTime;
            Language = Api.ApiLangueParse(apiLangue);
            // RepDataValue holds pathOnG after Api.AddBS, while Api.RepData keeps pathOnG exactly
            // as passed.
            Globals.RepDataValue = Api.AddBS(pathOnG);
            Api.RepData = pathOnG;
            Style = style;
            Theme3D = theme3D;
            // A filtreFin of zero leaves ScreenWindow unchanged.
            if (filtreFin != 0)
                Globals.ScreenWindow = Globals.AttachScreen(filtreFin);
            Globals.MainDirectory = Api.AddBS(pathInputFiles);
            Globals.VersionNumber = mintunnelPort;
            // With a null tunnel, none of the tunnel-read globals are assigned here, so
            // InitController below receives whatever OptionsValue and NomSiteValue already held.
            if (tunnel != null)
            {
                Globals.HostedInVfpFlag = true;
                Globals.TunnelInstance = new Tunnel(tunnel, true, (IntPtr)threadIdUi);

                Globals.RunningPartValue = RunningPartEnum.Mercator;

                Globals.DotnetHandle = (IntPtr)Globals.TunnelInstance.EvalInt(StringTable.StringPool.GetString(774183));
                Globals.NomUtilValue = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774222));
                // Enum.Parse throws if the evaluated string names no MercatorAppl member, leaving
                // Initialize stopped with some globals already set.
                Globals.ApplicationKind = (MercatorAppl)Enum.Parse(typeof(MercatorAppl), Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774243)));
                Globals.OptionsValue = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774260));
                Globals.BaseValue = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774283));
                Globals.MercatorInstallPath = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774298));
                Globals.DepotValue = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774317));

                // When the options contain the pooled marker, the kind becomes MCPTA and the
                // marker is stripped. InitController therefore sees the stripped string, while
                // OptionsExtra, read later with the same expression, keeps it.
                if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(741002)))
                {
                    Globals.ApplicationKind = MercatorAppl.MCPTA;
                    Globals.OptionsValue = Globals.OptionsValue.Replace(StringTable.StringPool.GetString(741002), "");
                }

                Globals.NomSiteValue = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774340));
                Globals.DepotDefault = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774317));
                Globals.PathOnCValue = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774361));
                Globals.PathPrincipalValue = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774392));
                Globals.OptionsExtra = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774260));
                Globals.LegacyVersionValue = Globals.TunnelInstance.EvalString(StringTable.StringPool.GetString(774425));
            }
            // For 9999 Initialize stops after filling globals. Any other value starts the
            // controller, sets PathOnC and loads secure parts.
            if (mintunnelPort != 9999)
            {

                // The key passed here is a second date-based hash over the stripped options and
                // RepDataValue, built like the check at the top.
                General.InitController(Globals.RepDataValue, Language,
                    Globals.VersionNumber, Globals.OptionsValue, Globals.NomSiteValue,
                    Api.Xsha1(
                        Globals.OptionsValue + StringTable.StringPool.GetString(752176) + Globals.RepDataValue + StringTable.StringPool.GetString(2532) +
                        DateTime.Today.ToString(StringTable.StringPool.GetString(752199),
                            DateTimeFormatInfo.InvariantInfo)), Globals.TunnelInstance, this, Globals.IsMajuroFlag);
                // Api.PathOnC is assigned before LoadSecureParts runs.
                Api.PathOnC = Globals.PathOnCValue;
                LoadSecureParts();
            }
        }

        public void Dispose()
        {
            
        }

        /// <summary>
        /// Closes without running the session command.
        /// </summary>
        private void CloseConnection(MercatorSqlConnection mercatorConnection)
        {
            CloseConnection(mercatorConnection, false);
        }

        /// <summary>
        /// Does nothing if the wrapper or its inner connection is null. With sendSpid, a pooled
        /// command carrying SessionIdValue as a Char parameter runs first, and its failure is
        /// swallowed so the close still happens. Close errors are also swallowed, but Dispose sits
        /// outside that try.
        /// </summary>
        private void CloseConnection(MercatorSqlConnection mercatorConnection, bool sendSpid)
        {
            if (mercatorConnection == null || mercatorConnection.Connection == null)return;

            if (sendSpid){
                try{
                    using (var cmdKillSpid = new System.Data.SqlClient.SqlCommand(StringTable.StringPool.GetString(774448))
                        ){
                        cmdKillSpid.Parameters.AddWithValue(StringTable.StringPool.GetString(774521), Globals.SessionIdValue).SqlDbType =
                            System.Data.SqlDbType.Char;
                        Api.SqlExec(mercatorConnection, cmdKillSpid);
                    }
                }catch{}
            }

            try{
                mercatorConnection.Connection.Close();
            }catch{}
            mercatorConnection.Connection.Dispose();
        }

        /// <summary>
        /// Any exception from LoadGlobalSettings is shown in a stop dialog with its message, the
        /// inner message if present and the stack trace. The caller gets no sign that loading
        /// failed.
        /// </summary>
        public void Init(bool isSql)
        {
            try{
                LoadGlobalSettings(isSql, null);
            }catch (Exception ex)
            {
                Dialogs.Stop(StringTable.StringPool.GetString(774534) + ex.Message + (ex.InnerException != null ? StringTable.StringPool.GetString(5503) + ex.InnerException.Message : "") + StringTable.StringPool.GetString(1835) +
                             ex.StackTrace);
            }
        }

    }
}

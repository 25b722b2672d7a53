using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Dialogs2;
using MercatorApi;
using RennoRio;
using RennoRio.Interfaces;

namespace MercatorBlazorComponents
{
    /// <summary>
    /// The program's main window: a menu bar, a memo panel and the work area (Hublot) in which the
    /// UI assembly shows its forms. Started with a data folder, it opens that folder once shown.
    /// </summary>
    public class MainForm : Form, IStarterMainForm
    {
        public MainForm(string[] args)
        {
            Args = args;
            Size = new Size(1024, 768);
            Hublot = new Panel { Dock = DockStyle.Fill };
            MemoTextPanel = new PanelEx { Dock = DockStyle.Bottom, Height = 24 };
            Mainmenu = new Bar { Dock = DockStyle.Top, Height = 26 };
            Controls.Add(Hublot);
            Controls.Add(MemoTextPanel);
            Controls.Add(Mainmenu);
        }

        public bool FormClosable { get; set; } = true;
        public Panel Hublot { get; }
        public PanelEx MemoTextPanel { get; }
        public Bar Mainmenu { get; }
        public string NomUtilText => "";
        public string PleaseLoginAuto => "";
        public string UpdateCertifResult => "";
        public string[] Args { get; }
        public MercatorVirtualUI.VirtualUI VirtualUI => null;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (Args.Length > 0)
                OpenFolder(Args[0]);
        }

        /// <summary>
        /// Opens the data folder as the Majuro host: creates Main over it, opens it (its ini names the
        /// SQL server and database) and signs in. What stops the opening is shown once; the window stays.
        /// </summary>
        private void OpenFolder(string repData)
        {
            string mainDir = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                string token = Api.Xsha1(StringPool.GetString(774045) + repData + StringPool.GetString(2532) +
                                         DateTime.Today.ToString(StringPool.GetString(358052), DateTimeFormatInfo.InvariantInfo));
                Main main = new Main(null, token, Globals.Langue.ToString(), repData, Globals.Style, false, 0, mainDir, 0, 0);
                // A Main whose initialization failed has shown its own stop.
                if (Globals.Main != main)
                    return;
                main.InitMulti("", "", 0, true, repData);
                main.OpenFromMajuro(mainDir, repData, "", new BackgroundWorker { WorkerReportsProgress = true }, false, false, false, "", "", "", "", out _, out _, out _, out _, out _);
                main.Login(LoginModeEnum.Startup);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = !FormClosable && e.CloseReason == CloseReason.UserClosing;
            base.OnFormClosing(e);
        }

        public bool MajuroCloseAllForms()
        {
            foreach (Form form in OwnedForms)
                form.Close();
            return OwnedForms.Length == 0;
        }

        public void PassGlobalsParamsObjects(string key, object[] globalsParamsObjects) { }
        public void ProcessTorlevikMessage(string s) { }
        public void ProcessKeyFromBaseForm(KeyEventArgs e) { }
        public void UpdateSigMenu(RennoRio.Sig.SigBase sig, string sigFormTri, IntPtr sigFormHandle) { }
        public void MajuroUpdateGlobals(bool atStartUp) { }
        public void MajuroCreateMenu(bool onlyMenu) { }
        public void MajuroUpdateBackgroundLogo() { }
        public void MajuroCreateRibbons() { }
        public void MajuroCreateWidgets() { }
        public void MajuroRemoveWidgets(string currentUserId, string currentWidgets) { }
        public void MajuroCloseDossier() { }
        public Image MajuroMenuImageFromName(string imageName) => null;
        public void CrmPimAlerts(DataTable dt) { }
        public void RunCmdInDossier(string Dossier, string[] Cmds, string[] CmdsWhenBackInBaseDossier) { }
        public void FillMenuYears() { }
        public void DisableEnableForExtAcc(bool b) { }
        public void FillMenuMcd() { }
        public string MJobsVoucher() => "";
        public void SetTimerMmailMajuroEnabled(bool b) { }
        public void UpdateDevicesMenu() { }
    }
}

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio.Interfaces;

namespace MercatorBlazorComponents
{
    /// <summary>
    /// The program's main window: a menu bar, a memo panel and the work area (Hublot) in which the
    /// UI assembly shows its forms.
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

/*
 * Main window contract for other code to drive. It carries standard Form geometry, handle and
 * invoke members, plus its Hublot panel, memo panel and main menu bar. Its commands rebuild menus,
 * ribbons, widgets and the background logo, close the dossier or all forms, route messages and
 * keys, and run commands in another dossier.
 */
namespace RennoRio.Interfaces {
	using System;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;

	public interface IStarterMainForm {
	int Top { get; set;}
	int Left{ get; set;}
	int Width{ get; set;}
	int Height{ get; set;}
	string Text { get; set;}
	IntPtr Handle { get;}
	Form[] OwnedForms { get;}
	/// <summary>
	/// InvokeRequired, BeginInvoke and Invoke match the WinForms Control members, so code on other
	/// threads can marshal calls onto the window's UI thread.
	/// </summary>
	bool InvokeRequired { get;}
	bool FormClosable { get; set;}
	Point Location { get; set;}
	Size Size { get; set;}
	FormWindowState WindowState { get; set;}
	Panel Hublot { get;}
	DevComponents.DotNetBar.PanelEx MemoTextPanel { get;}
	DevComponents.DotNetBar.Bar Mainmenu { get;}
	string NomUtilText { get;}
	string PleaseLoginAuto { get;}
	string UpdateCertifResult { get;}
	string[] Args { get; }

	IAsyncResult BeginInvoke(Delegate method);
	IAsyncResult BeginInvoke(Delegate method, params object[] args);
	Point PointToScreen(Point p);
	void ProcessTorlevikMessage(string s);
	void ProcessKeyFromBaseForm(KeyEventArgs e);
	void UpdateSigMenu(RennoRio.Sig.SigBase sig, string sigFormTri, IntPtr sigFormHandle);
	/// <summary>
	/// atStartUp tells the start-up call apart from later global updates.
	/// </summary>
	void MajuroUpdateGlobals(bool atStartUp);
	void MajuroCreateMenu(bool onlyMenu);
	void MajuroUpdateBackgroundLogo();
	void MajuroCreateRibbons();
	void MajuroCreateWidgets();
	void MajuroRemoveWidgets(string currentUserId, string currentWidgets);
	void MajuroCloseDossier();
	/// <summary>
	/// Unlike MajuroCloseDossier, this returns a bool.
	/// </summary>
	bool MajuroCloseAllForms();
	Image MajuroMenuImageFromName(string imageName);
	void CrmPimAlerts(DataTable dt);
	/// <summary>
	/// Takes two command arrays: Cmds for the named Dossier, and CmdsWhenBackInBaseDossier for the
	/// base dossier.
	/// </summary>
	void RunCmdInDossier(string Dossier, string[] Cmds, string[] CmdsWhenBackInBaseDossier);
	void PassGlobalsParamsObjects(string key, object[] globalsParamsObjects);
	void FillMenuYears();
	void DisableEnableForExtAcc(bool b);
	void FillMenuMcd();
	string MJobsVoucher();
	void SetTimerMmailMajuroEnabled(bool b);
	void UpdateDevicesMenu();
	object Invoke(Delegate method);
	object Invoke(Delegate method, object[] args);
	MercatorVirtualUI.VirtualUI VirtualUI { get; }
}
}

/*
 * Lists the application's open non-modal BaseForm windows as checkable tree nodes, each holding
 * its form in the node's Tag. On OK the checked forms are gathered and handed to RestoreForm,
 * which shrinks each to its minimum size and centres it in an area taken from the screen handle or
 * the Majuro starter's hublot. When hosted in VFP this restore is queued onto the main form's
 * thread; otherwise it runs at once. Two more buttons, each after a yes/no prompt, delete the
 * current user's saved window rows in TBFORMPARAM or delete the grid settings file and reset the
 * reporting settings.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using RennoRio._BaseClasses;
using RennoRio.Forms.Sig;
using RennoRio.ComInteropSharedThead;
using MercatorApi;
using MercatorWM;
using RennoRio.Reporting;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Other
{
    /// <summary>
    /// Dialog listing open non-modal windows so lost ones can be shrunk to their minimum size and
    /// recentred, and to clear saved window and grid settings.
    /// </summary>
    public class RestoreWindowsForm : BaseForm2007, IExternalModalForm
    {
        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private IContainer components;
        private DevComponents.DotNetBar.PanelEx panel3;
        protected internal DevComponents.DotNetBar.ButtonX ButtonOk;
        private DevComponents.AdvTree.AdvTree AdvTreeRestore;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        protected internal DevComponents.DotNetBar.ButtonX ButtonCancel;
        protected internal DevComponents.DotNetBar.ButtonX buttonDelPersoWindow;
        protected internal DevComponents.DotNetBar.ButtonX buttonDelPersoReport;
        /// <summary>
        /// Per-user file in the local application data folder, used both to decide whether the grid
        /// settings button starts enabled and as the file that button deletes.
        /// </summary>
        private readonly string _ficParamReport = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                                   "\\SettingsReports.bin";

        /// <summary>
        /// Matches RestoreForm's signature so RestoreForm can be passed to BeginInvoke with the
        /// form list as its only argument.
        /// </summary>
        private delegate void CenterWindowsHandler(List<Form> list);

        /// <summary>
        /// InitializeComponent must run first so the controls exist before their texts are set
        /// here, which replace the designer's fixed captions. The tree is filled once, so windows
        /// opened after construction are not listed.
        /// </summary>
        public RestoreWindowsForm()
        {
            InitializeComponent();
            _Divers.ChangeForeColor(panel3);
            ButtonCancel.Text = Api.Iif_langue(Globals.Langue, 1);
            AdvTreeRestore.LicenseKey = "YOUR-ADVTREE-LICENSE-KEY";
            AdvTreeRestore.AllowDrop = false;
            // Iif_langue picks one of the three strings according to Globals.Langue.
            panel3.Text = _Divers.Iif_langue(Globals.Langue,
                "Fenêtres ouvertes actuellement (sélectionner les fenêtres à restaurer)",
                "Currently open windows (select the windows to restore)", "开窗合川（选择窗口恢复）");
            buttonDelPersoWindow.Text = _Divers.Iif_langue(Globals.Langue,
                            "Supprimer les réglages personnalisés de taille/position des fenêtres",
                            "Delete customized size/location of windows", "删除窗口大小/位置定制");
            buttonDelPersoReport.Text = _Divers.Iif_langue(Globals.Langue,
                            "Supprimer les réglages personnalisés des tableaux",
                            "Delete customized datagrid status", "删除个性化的网格状态 ");
            // The grid settings button is enabled only while the settings file exists, and is
            // disabled again once the file is deleted.
            buttonDelPersoReport.Enabled = File.Exists(_ficParamReport);
            // Application.OpenForms is read at this moment only; the list is not refreshed while
            // the dialog is open.
            foreach (Form form in Application.OpenForms)
            {
                // Only non-modal BaseForm windows are listed; modal dialogs, including this one,
                // are excluded.
                if (form is BaseForm)
                {
                    if (!form.Modal)
                    {
                        string title;
                        if (form is SigForm)
                        {
                            var sf = (SigForm)form;
                            // SigForm titles also carry the title label (when not blank) and the
                            // status label, e.g. "Text - Title - Status", so identically captioned
                            // windows can be told apart.
                            title = sf.Text + @" - " +
                                    (sf.TitleLabel.Text.TrimEnd() != "" ? sf.TitleLabel.Text.TrimEnd() + " - " : "") +
                                    sf.StatusLabel.Text;
                        }
                        else
                            title = form.Text;
                        var node = new DevComponents.AdvTree.Node(title);
                        node.CheckBoxVisible = true;
                        // The form itself is kept in the node's Tag so a checked node maps
                        // straight back to its window on OK.
                        node.Tag = form;
                        AdvTreeRestore.Nodes.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Checked nodes are gathered in tree order, and nothing is restored when none is checked.
        /// The OK button's DialogResult closes the dialog after this handler returns.
        /// </summary>
        private void ButtonValiderClick(object sender, EventArgs e)
        {
            var listForm = new List<Form>();
            foreach (DevComponents.AdvTree.Node node in AdvTreeRestore.Nodes)
            {
                if (node.Checked)
                {
                    // Every node's Tag was set to a Form in the constructor, so this cast holds.
                    listForm.Add((Form)node.Tag);
                }
            }
            // When hosted in VFP, the restore is marshalled onto the main form's thread with
            // BeginInvoke, so the windows are resized on their owning UI thread and this handler
            // returns without waiting.
            if (Globals.HostedInVfpFlag)
            {
                if (listForm.Count > 0)
                {
                    var handler = new CenterWindowsHandler(RestoreForm);
                    // The list is wrapped in an object array so BeginInvoke passes it as
                    // RestoreForm's single List<Form> parameter.
                    Tools.ThreadMainForm.BeginInvoke(handler, new object[] { listForm });
                }
            }
            else
            {
                if (listForm.Count > 0)
                {
                   // Runs synchronously on the current thread before the dialog closes.
                   RestoreForm(listForm);
                }
            }
        }

        /// <summary>
        /// Chooses the target area once, then applies the same area to every form in the list.
        /// </summary>
        private void RestoreForm(List<Form> list)
        {
            // Placeholder 1x1 area, used only when neither a screen handle nor the Majuro starter
            // is present; in that case no window is recentred, only shrunk.
            Rectangle hublot = new Rectangle(1, 1, 1, 1);
            if (Globals.ScreenHandle != IntPtr.Zero)
            {
                // Uses the bounds of the window behind the screen handle, so forms are centred
                // within that window rather than the desktop.
                hublot = WMdll.GetWindowRectangle(Globals.ScreenHandle);
            }
            else
            {
                if (Globals.IsMajuroFlag)
                    hublot = new Rectangle(Globals.StarterMainFormInstance.Hublot.Location, Globals.StarterMainFormInstance.Hublot.Size);
            }
            foreach (Form form in list)
            {
                // Only a minimum size set on both axes is applied; a 0 width or height would
                // collapse the window, so such forms keep their current size.
                if (form.MinimumSize.Height > 0)
                    if (form.MinimumSize.Width > 0)
                        form.Size = form.MinimumSize;
                // The screen handle takes precedence over the Majuro starter's hublot, mirroring
                // the choice of area above.
                if (Globals.ScreenHandle != IntPtr.Zero)
                {
                    // The third argument is always true here, because this branch is reached only
                    // when the handle is set.
                    _Divers.CenterFormOnScreen(form, hublot, Globals.ScreenHandle != IntPtr.Zero);
                }
                else
                {
                    if (Globals.IsMajuroFlag)
                        _Divers.CenterFormOnScreen(form, hublot);
                }
            }
        }

        /// <summary>
        /// Does nothing unless the user answers yes.
        /// </summary>
        private void BtnReinitialiserParamClick(object sender, EventArgs e)
        {
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                "Voulez-vous supprimer les paramètres utilisateurs liés à la taille et à la position des fenêtres ?",
                "Do you want to delete user parameters about windows size and location ?", "你想删除用户参数? 关于窗口的大小和位置"))) return;
            // Removes every saved size and position row for the current user only; other users'
            // settings are untouched.
            const string strReq = @"DELETE FROM TBFORMPARAM WHERE IDU = @IDUSER";
            using (var cmd = new SqlCommand(strReq))
            {
                // The user id is passed as a parameter rather than being concatenated into the SQL
                // text.
                cmd.Parameters.AddWithValue("@IDUSER", Globals.UserIdValue);
                // The confirmation message is shown only when the delete reports success.
                if (Api.SqlExec(Globals.RepData, cmd))
                {
                    Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
                }
            }
        }

        private void btnDelPersoReport_Click(object sender, EventArgs e)
        {
            // Does nothing unless the user answers yes.
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                "Voulez-vous supprimer les paramètres utilisateurs liés aux tableaux ?",
                "Do you want to delete user parameters about datagrid?", "是否要删除用户参数关于网格"))) return;
            try
            {
                // The file is deleted before the in-memory reporting settings are reset, so a
                // failed delete leaves both in place and the button enabled.
                File.Delete(_ficParamReport);
                ReportingStatic.MainReportingInstance.ResetSettings();
                buttonDelPersoReport.Enabled = false;
            }
            catch (Exception ex)
            {
                // Any failure from the delete or the reset is only reported, and the dialog stays
                // open.
                Dialogs.Stop(ex.Message);
            }
        }

        /// <summary>
        /// Disposes the designer container, then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed dialog layout. OK and Cancel carry DialogResult values that close the
        /// dialog, and AcceptButton makes Enter act as OK. The tree is set up between BeginInit and
        /// EndInit so its properties are applied together.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel3 = new DevComponents.DotNetBar.PanelEx();
            this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
            this.AdvTreeRestore = new DevComponents.AdvTree.AdvTree();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonDelPersoWindow = new DevComponents.DotNetBar.ButtonX();
            this.buttonDelPersoReport = new DevComponents.DotNetBar.ButtonX();
            ((ISupportInitialize)(this.AdvTreeRestore)).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.AntiAlias = false;
            this.panel3.CanvasColor = SystemColors.Control;
            this.panel3.Location = new Point(12, 17);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(317, 29);
            this.panel3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panel3.Style.BorderWidth = 0;
            this.panel3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panel3.Style.GradientAngle = 90;
            this.panel3.Style.LineAlignment = StringAlignment.Near;
            this.panel3.Style.WordWrap = true;
            this.panel3.TabIndex = 5;
            // 
            // ButtonOk
            // 
            this.ButtonOk.AccessibleRole = AccessibleRole.PushButton;
            this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.ButtonOk.DialogResult = DialogResult.OK;
            this.ButtonOk.Location = new Point(113, 320);
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.Size = new Size(77, 24);
            this.ButtonOk.TabIndex = 1;
            this.ButtonOk.Text = "OK";
            this.ButtonOk.Click += new EventHandler(this.ButtonValiderClick);
            // 
            // AdvTreeRestore
            // 
            this.AdvTreeRestore.AccessibleRole = AccessibleRole.Outline;
            this.AdvTreeRestore.BackColor = SystemColors.Window;
            this.AdvTreeRestore.BackgroundStyle.Class = "TreeBorderKey";
            this.AdvTreeRestore.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.AdvTreeRestore.Location = new Point(12, 53);
            this.AdvTreeRestore.Name = "AdvTreeRestore";
            this.AdvTreeRestore.NodeStyle = this.elementStyle1;
            this.AdvTreeRestore.PathSeparator = ";";
            this.AdvTreeRestore.Size = new Size(362, 248);
            this.AdvTreeRestore.Styles.Add(this.elementStyle1);
            this.AdvTreeRestore.TabIndex = 0;
            this.AdvTreeRestore.Text = "AdvTreeRestore";
            // 
            // elementStyle1
            // 
            this.elementStyle1.Class = "";
            this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = SystemColors.ControlText;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleRole = AccessibleRole.PushButton;
            this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            this.ButtonCancel.Location = new Point(196, 320);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new Size(77, 24);
            this.ButtonCancel.TabIndex = 2;
            this.ButtonCancel.Text = "Annuler";
            // 
            // buttonDelPersoWindow
            // 
            this.buttonDelPersoWindow.AccessibleRole = AccessibleRole.PushButton;
            this.buttonDelPersoWindow.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonDelPersoWindow.Location = new Point(12, 356);
            this.buttonDelPersoWindow.Name = "buttonDelPersoWindow";
            this.buttonDelPersoWindow.Size = new Size(362, 24);
            this.buttonDelPersoWindow.TabIndex = 3;
            this.buttonDelPersoWindow.Text = "删除窗口大小/位置定制";
            this.buttonDelPersoWindow.Click += new EventHandler(this.BtnReinitialiserParamClick);
            // 
            // buttonDelPersoReport
            // 
            this.buttonDelPersoReport.AccessibleRole = AccessibleRole.PushButton;
            this.buttonDelPersoReport.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonDelPersoReport.Location = new Point(12, 386);
            this.buttonDelPersoReport.Name = "buttonDelPersoReport";
            this.buttonDelPersoReport.Size = new Size(362, 24);
            this.buttonDelPersoReport.TabIndex = 4;
            this.buttonDelPersoReport.Text = "删除个性化的网格状态 ";
            this.buttonDelPersoReport.Click += new EventHandler(this.btnDelPersoReport_Click);
            // 
            // RestoreWindowsForm
            // 
            this.AcceptButton = this.ButtonOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(386, 418);
            this.Controls.Add(this.buttonDelPersoReport);
            this.Controls.Add(this.buttonDelPersoWindow);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOk);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.AdvTreeRestore);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RestoreWindowsForm";
            ((ISupportInitialize)(this.AdvTreeRestore)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

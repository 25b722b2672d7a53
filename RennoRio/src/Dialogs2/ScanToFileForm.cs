/*
 * Shows a dialog that scans one document through a TWAIN component loaded by reflection and saves
 * it in a chosen image or PDF format under a given folder. The constructor builds the component,
 * fills the scanner list and picks the stored default scanner. MyBtScan_Click builds the target
 * path and starts the scan. The TwainScanDone event reports the result and either closes the form
 * or re-enables the button. Closing disposes the component and stores a newly chosen scanner as
 * the default.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RennoRio.Twain;
using RennoRio;
using MercatorApi;
using System.IO;
using System.Drawing;
using DevComponents.DotNetBar.Validator;
using System.Data;
using System.Data.SqlClient;
using RennoRio.Wait;
using RennoRio.Forms.Param;
using RennoRio.Forms;
using DevComponents.DotNetBar.Rendering;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Management;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;


namespace Dialogs2
{
    internal class ScanToFileForm : BaseForm2007
    {
        /// <summary>
        /// Set in the constructor with Api.AddBS, so MyBtScan_Click joins it straight to the file
        /// name.
        /// </summary>
        string folder;
        /// <summary>
        /// Stays null when the component could not be created, so ScanForm_FormClosed skips
        /// Dispose.
        /// </summary>
        ITwain twain;
        /// <summary>
        /// Null means the device setup failed and the close handler saves nothing. An empty string
        /// means no stored default, so any chosen scanner is saved as the new one.
        /// </summary>
        string iddefault;

        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.Controls.TextBoxX txtname;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButton5;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton3;
        private RennoRio._BaseClasses.CheckBoxX checkBoxX1;
        private RennoRio._BaseClasses.CheckBoxX checkBoxX2;
        private DevComponents.DotNetBar.ButtonX btScan;
        private DevComponents.DotNetBar.Validator.Highlighter highlighter1;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cbloc;


        public ScanToFileForm(string folder)
        {
            this.folder = Api.AddBS(folder);

            InitializeComponent();

            Icon = _Divers.ToIcon(Resources2.scanner24);
            ShowIcon = true;


            // Gives the plain WinForms radio buttons the same text colour as the styled checkbox.
            radioButton3.ForeColor = checkBoxX1.ForeColor;
            radioButton2.ForeColor = checkBoxX1.ForeColor;
            radioButton1.ForeColor = checkBoxX1.ForeColor;
            radioButton4.ForeColor = checkBoxX1.ForeColor;
            radioButton5.ForeColor = checkBoxX1.ForeColor;

            // Invariant culture keeps the suggested file name the same whatever the user's locale.
            txtname.Text = DateTime.Now.ToString(StringPool.GetString(139523), System.Globalization.DateTimeFormatInfo.InvariantInfo);

            checkBoxX1.Text = _Divers.Iif_langue(Globals.Langue, "Diable des choix de scanner", "Disable scanners's choices", "Deaktivieren scanner Wahl");
            checkBoxX2.Text = _Divers.Iif_langue(Globals.Langue, "Autoriser la scannerisation en tache de fond", "Allow background scanning", "Hintergrundscannen erlauben");
            btScan.Text = StringPool.GetString(578800) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1833586), StringPool.GetString(1833586), "Scannen");


            // The value hashes pooled text, the database name and today's date as yyyyMMdd, so it
            // changes each day. It is passed with DeviceEnum.SCAN to the component's constructor.
            string s1 = Api.Xsha1(StringPool.GetString(1813632) + Globals.DatabaseNameValue + StringPool.GetString(2532) + DateTime.Today.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo));



            // Returns null when the DLL or type cannot be loaded; the check below depends on that.
            Object o1 = _Divers.InstanciateObjectWithReflection("MercatorTwain.dll", "MercatorTwain.Twain", new Object[] { DeviceEnum.SCAN, s1 });

            if (o1 != null)
            {
                iddefault = ((ITwain)o1).GetDevice();
            }


            // Only top-level controls are disabled; groupBox1 being disabled also disables its
            // radio buttons. The early return leaves twain null and no event is attached.
            if (o1 == null || iddefault == null)
            {

                foreach (Control c in Controls)
                {

                    c.Enabled = false;
                }

                return;
            }



            twain = (ITwain)o1;
            twain.TwainScanDone += new TwainScanDoneEventHandler(tw_TwainScanDone);

            List<TorlevikComboItem> array1;

            array1 = twain.AvailableSources();

            // A single empty item with id 0 gives the combo a data source, so the bindings below
            // still work while scanning is disabled.
            if (array1 == null)
            {
                array1 = new List<TorlevikComboItem>();

                array1.Add(new TorlevikComboItem("", (short)0));

                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Pas de scanner trouve.", "No scanner found.", "Kein Scanner gefunden."));

                if (Globals.IsMercator64bits)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Vous devez installer la version 32 bits de Mercator.",
                        "You must install the 32-bit version of Mercator", "Sie mussen 32-Bit-Version von Mercator installiert"));
                }

                btScan.Enabled = false;
                cbloc.Enabled = false;
            }

            // Names the properties of TorlevikComboItem. SelectedValue is later read back as a
            // short scanner index.
            cbloc.DisplayMember = "Ch";
            cbloc.ValueMember = "Id";

            cbloc.DataSource = array1;

            if (iddefault != "")
            {
                short index;

                // An index of -1 means the stored default is not in the list, and the combo keeps
                // its first item.
                index = twain.DefaultSource(iddefault);

                if (index > -1)
                {
                    cbloc.SelectedValue = index;
                }
            }
        }


        /// <summary>
        /// Returns the file extension and sets the format through the ref parameter. If no radio
        /// button is checked, it returns ".pdf" and leaves format as the caller set it.
        /// </summary>
        string GetFileExport(ref FormatEnum format)
        {


            if (radioButton3.Checked)
            {

                // With the PDF option, the checkbox chooses between a plain PDF and a PdfMulti
                // (several pages in one file). The file extension is .pdf either way.
                if (checkBoxX1.Checked)
                {

                    format = FormatEnum.Pdf;

                }

                else
                {
                    format = FormatEnum.PdfMulti;
                }

                return ".pdf";
            }

            if (radioButton2.Checked)
            {
                format = FormatEnum.Jpg;

                return ".jpg";
            }

            if (radioButton1.Checked)
            {
                format = FormatEnum.Tiff;

                return ".tiff";
            }

            if (radioButton4.Checked)
            {
                format = FormatEnum.Bmp;


                return ".bmp";
            }

            if (radioButton5.Checked)
            {
                format = FormatEnum.Png;

                return ".png";
            }


            return ".pdf";



        }


        void MyBtScan_Click(object sender, EventArgs e)
        {
            if (txtname.Text.Trim() == "")
            {
                _Divers.FocusError(txtname);
                return;

            }

            FormatEnum f = FormatEnum.Pdf;

            // Example: name "scan" with radioButton2 checked gives folder + "scan" + the pooled
            // separator + ".jpg" and the Jpg format.
            string file = folder + txtname.Text.Trim() + StringPool.GetString(4744) + GetFileExport(ref f);


            // Answering yes does not delete the file here; the same path goes to the acquire call.
            if (File.Exists(file))
            {
                if (!Dialogs.AnswerYesNo(Api.JustFName(file) + _Divers.Iif_langue(Globals.Langue,
                " est deja present dans les exports.\n\n Voulez-vous liminer ce document? ",
                "  is already on the exports.\n\n Do you want to delete this document?",
                " befindet sich schon auf der Lieferungen.\n\n Mochten Sie diese Dokument entfernen?")))
                {
                    return;
                }


            }


            // Stays disabled until tw_TwainScanDone runs, so a second scan cannot start while one
            // is running.
            btScan.Enabled = false;

            if (checkBoxX2.Checked)
            {
                WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1831798), StringPool.GetString(1831845), StringPool.GetString(1831890)));
            }

            // The completion is handled in tw_TwainScanDone. The third argument is the opposite of
            // the background checkbox.
            bool ok = twain.AcquireFromScannerToFile(Convert.ToInt16(cbloc.SelectedValue), file, !checkBoxX2.Checked, f);
        }



        /// <summary>
        /// Reads checkBoxX2 again to decide whether to clear the wait window. This matches
        /// MyBtScan_Click only if the box is unchanged during the scan.
        /// </summary>
        void tw_TwainScanDone(object sender, TwainScanDoneEventArgs e)
        {
            if (checkBoxX2.Checked)
            {
                WaitStatic.WaitClear();
            }

            if (e.Successful)
            {
               
                // Closing raises FormClosed, which disposes the component and saves the scanner
                // choice.
                Close();

                return;
            }

            
            btScan.Enabled = true;
        }


        /// <summary>
        /// A scanner is saved as the new default when no default was stored or when the combo text
        /// does not start with the stored id.
        /// </summary>
        void ScanForm_FormClosed(object sender, FormClosedEventArgs e)
        {


            if (twain != null)
            {

                twain.Dispose();

            }


            if (iddefault != null)
            {
                if (cbloc.Text != "")
                {
                    if (iddefault == "" || !cbloc.Text.StartsWith(iddefault))
                    {


                        if (Globals.TunnelInstance != null)
                        {
                            // Api.UnquoteFox is applied to the scanner name before it is placed
                            // inside the quoted command argument.
                            string com = string.Format("DefaultScanner('{0}')", Api.UnquoteFox(cbloc.Text));
                            Globals.TunnelInstance.DoCmd(com, true);

                        }

                        else if (Globals.IsMajuroFlag)
                        {
                            using (SqlCommand com = new SqlCommand())
                            {
                                // @a receives ParamOptionsForm.ParamPosStem() and @b receives the
                                // combo text, both as Char parameters.
                                com.CommandText = @"UPDATE GED_param o SET SCANNER_SELECT= @a where NOM_FICHE=@b ";

                                com.Parameters.AddWithValue("@a", ParamOptionsForm.ParamPosStem()).SqlDbType = System.Data.SqlDbType.Char;
                                com.Parameters.AddWithValue("@b", cbloc.Text).SqlDbType = System.Data.SqlDbType.Char;

                                bool e1 = MercatorApi.Api.SqlExec(Globals.RepDataValue, com);
                            }
                        }


                        // Updated on every saving route, so the in-memory map follows the new
                        // choice in the same session.
                        Globals.ParamPosMap["DefaultScanner"] = cbloc.Text;
                    }
                }
            }
        }


        /// <summary>
        /// All five radio buttons share this handler, and it compares the sender, not Checked. So
        /// radioButton3 also enables the box when it is the button being unchecked, and the final
        /// state is set by whichever event fires last.
        /// </summary>
        void radioButtons_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton c = (RadioButton)sender;

            if (c == radioButton3)
            {
                checkBoxX1.Enabled = true;
                return;
            }

            checkBoxX1.Checked = false;
            checkBoxX1.Enabled = false;

        }


        /// <summary>
        /// Disposes only the designer container; the twain component is disposed in
        /// ScanForm_FormClosed.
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
        /// radioButton3 starts checked, so PDF is the initial format. The checkbox texts, button
        /// text and ShowIcon set here are replaced by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtname = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.checkBoxX1 = new RennoRio._BaseClasses.CheckBoxX();
            this.checkBoxX2 = new RennoRio._BaseClasses.CheckBoxX();
            this.btScan = new DevComponents.DotNetBar.ButtonX();
            this.highlighter1 = new DevComponents.DotNetBar.Validator.Highlighter();
            this.cbloc = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtname
            // 
            this.txtname.Border.Class = StringPool.GetString(9106);
            this.txtname.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtname.Location = new System.Drawing.Point(39, 22);
            this.txtname.Name = StringPool.GetString(1833064);
            this.txtname.Size = new System.Drawing.Size(212, 20);
            this.txtname.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton5);
            this.groupBox1.Controls.Add(this.radioButton4);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton3);
            this.groupBox1.Location = new System.Drawing.Point(39, 61);
            this.groupBox1.Name = StringPool.GetString(1833095);
            this.groupBox1.Size = new System.Drawing.Size(86, 141);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = StringPool.GetString(995506);
            // 
            // radioButton5
            // 
            this.radioButton5.AutoSize = true;
            this.radioButton5.Location = new System.Drawing.Point(20, 111);
            this.radioButton5.Name = StringPool.GetString(1833124);
            this.radioButton5.Size = new System.Drawing.Size(48, 17);
            this.radioButton5.TabIndex = 4;
            this.radioButton5.Text = StringPool.GetString(1471155);
            this.radioButton5.UseVisualStyleBackColor = true;
            this.radioButton5.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // radioButton4
            // 
            this.radioButton4.AutoSize = true;
            this.radioButton4.Location = new System.Drawing.Point(20, 88);
            this.radioButton4.Name = StringPool.GetString(1833153);
            this.radioButton4.Size = new System.Drawing.Size(48, 17);
            this.radioButton4.TabIndex = 3;
            this.radioButton4.Text = StringPool.GetString(1471162);
            this.radioButton4.UseVisualStyleBackColor = true;
            this.radioButton4.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(20, 65);
            this.radioButton1.Name = StringPool.GetString(1833182);
            this.radioButton1.Size = new System.Drawing.Size(47, 17);
            this.radioButton1.TabIndex = 2;
            this.radioButton1.Text = StringPool.GetString(1471192);
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(20, 42);
            this.radioButton2.Name = StringPool.GetString(1833213);
            this.radioButton2.Size = new System.Drawing.Size(45, 17);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = StringPool.GetString(1471185);
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Checked = true;
            this.radioButton3.Location = new System.Drawing.Point(20, 19);
            this.radioButton3.Name = StringPool.GetString(1833242);
            this.radioButton3.Size = new System.Drawing.Size(46, 17);
            this.radioButton3.TabIndex = 0;
            this.radioButton3.TabStop = true;
            this.radioButton3.Text = StringPool.GetString(215610);
            this.radioButton3.UseVisualStyleBackColor = true;
            this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
            // 
            // checkBoxX1
            // 
            this.checkBoxX1.BackgroundStyle.Class = "";
            this.checkBoxX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxX1.Location = new System.Drawing.Point(154, 71);
            this.checkBoxX1.Name = StringPool.GetString(1335051);
            this.checkBoxX1.Size = new System.Drawing.Size(118, 23);
            this.checkBoxX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxX1.TabIndex = 2;
            this.checkBoxX1.Text = "Deaktivieren scanner Wahl";
            // 
            // checkBoxX2
            // 
            this.checkBoxX2.BackgroundStyle.Class = "";
            this.checkBoxX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxX2.Location = new System.Drawing.Point(154, 96);
            this.checkBoxX2.Name = StringPool.GetString(1833302);
            this.checkBoxX2.Size = new System.Drawing.Size(118, 23);
            this.checkBoxX2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxX2.TabIndex = 4;
            this.checkBoxX2.Text = "Hintergrundscannen erlauben";
            // 
            // btScan
            // 
            this.btScan.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btScan.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btScan.Location = new System.Drawing.Point(101, 256);
            this.btScan.Name = StringPool.GetString(1833362);
            this.btScan.Size = new System.Drawing.Size(75, 23);
            this.btScan.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btScan.TabIndex = 6;
            this.btScan.Text = "Scannen";
            this.btScan.Click += new System.EventHandler(this.MyBtScan_Click);
            // 
            // highlighter1
            // 
            this.highlighter1.ContainerControl = this;
            // 
            // cbloc
            // 
            this.cbloc.DisplayMember = StringPool.GetString(9748);
            this.cbloc.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbloc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbloc.FormattingEnabled = true;
            this.cbloc.ItemHeight = 14;
            this.cbloc.Location = new System.Drawing.Point(39, 220);
            this.cbloc.Name = StringPool.GetString(1833383);
            this.cbloc.Size = new System.Drawing.Size(212, 20);
            this.cbloc.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbloc.TabIndex = 5;
            // 
            // ScanToFileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 286);
            this.Controls.Add(this.cbloc);
            this.Controls.Add(this.btScan);
            this.Controls.Add(this.checkBoxX2);
            this.Controls.Add(this.checkBoxX1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.txtname);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetString(1833408);
            this.ShowIcon = false;
            this.Text = StringPool.GetString(1833427);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ScanForm_FormClosed);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }


    }


}

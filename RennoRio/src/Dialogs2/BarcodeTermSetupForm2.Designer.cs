namespace Dialogs2
{
    partial class BarcodeTermSetupForm2 
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BarcodeTermSetupForm2));
            CancelButton = new DevComponents.DotNetBar.ButtonX();
            OkButton = new DevComponents.DotNetBar.ButtonX();
            BarcodeNoLbl = new RennoRio._BaseClasses.TorlevikLabelX();
            BarcodePathLbl = new RennoRio._BaseClasses.TorlevikLabelX();
            BarcodeLibelleLbl = new RennoRio._BaseClasses.TorlevikLabelX();
            BarcodePosTxt = new RennoRio._BaseClasses.BindableTextBox();
            BarcodeDirTxT = new RennoRio._BaseClasses.BindableTextBoxFile();
            BarcodeNoNb = new RennoRio._BaseClasses.BindableIntegerInput();
            PosStemNumNb = new RennoRio._BaseClasses.BindableIntegerInput();
            PosStemLbl = new RennoRio._BaseClasses.TorlevikLabelX();
            ((System.ComponentModel.ISupportInitialize)(this.BarcodeNoNb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PosStemNumNb)).BeginInit();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(288, 149);
            this.CancelButton.Name = "CancelBtn";
            this.CancelButton.Size = new System.Drawing.Size(77, 24);
            this.CancelButton.TabIndex = 9;
            this.CancelButton.Text = "Annuler ";
            // 
            // OkBtn
            // 
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.OkButton.Location = new System.Drawing.Point(205, 149);
            this.OkButton.Name = "OkBtn";
            this.OkButton.Size = new System.Drawing.Size(77, 24);
            this.OkButton.TabIndex = 8;
            this.OkButton.Text = "Valider";
            this.OkButton.Click += new System.EventHandler(this.OkBtn_Click);
            // 
            // BarcodeNoLbl
            // 
            this.BarcodeNoLbl.BackgroundStyle.Class = "";
            this.BarcodeNoLbl.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.BarcodeNoLbl.Location = new System.Drawing.Point(12, 25);
            this.BarcodeNoLbl.Name = "BarcodeNoLbl";
            this.BarcodeNoLbl.Size = new System.Drawing.Size(96, 23);
            this.BarcodeNoLbl.TabIndex = 0;
            this.BarcodeNoLbl.Text = "Mauvais code-barre :";
            this.BarcodeNoLbl.Text0 = "";
            this.BarcodeNoLbl.TextAlignment = System.Drawing.StringAlignment.Far;
            this.BarcodeNoLbl.TextE = "Mauvais code-barre :";
            this.BarcodeNoLbl.TextN = "Mauvais code-barre :";
            // 
            // BarcodePathLbl
            // 
            this.BarcodePathLbl.BackgroundStyle.Class = "";
            this.BarcodePathLbl.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.BarcodePathLbl.Location = new System.Drawing.Point(12, 66);
            this.BarcodePathLbl.Name = "BarcodePathLbl";
            this.BarcodePathLbl.Size = new System.Drawing.Size(96, 23);
            this.BarcodePathLbl.TabIndex = 2;
            this.BarcodePathLbl.Text = "Nom du lecteur   : ";
            this.BarcodePathLbl.Text0 = "";
            this.BarcodePathLbl.TextAlignment = System.Drawing.StringAlignment.Far;
            this.BarcodePathLbl.TextE = "Nom du lecteur   : ";
            this.BarcodePathLbl.TextN = "Nom du lecteur    : ";
            // 
            // BarcodeLibelleLbl
            // 
            this.BarcodeLibelleLbl.BackgroundStyle.Class = "";
            this.BarcodeLibelleLbl.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.BarcodeLibelleLbl.Location = new System.Drawing.Point(252, 66);
            this.BarcodeLibelleLbl.Name = "BarcodeLibelleLbl";
            this.BarcodeLibelleLbl.Size = new System.Drawing.Size(113, 23);
            this.BarcodeLibelleLbl.TabIndex = 4;
            this.BarcodeLibelleLbl.Text = "Caractères de position";
            this.BarcodeLibelleLbl.Text0 = "";
            this.BarcodeLibelleLbl.TextAlignment = System.Drawing.StringAlignment.Far;
            this.BarcodeLibelleLbl.TextE = "Caractères de position :";
            this.BarcodeLibelleLbl.TextN = "Caractères de position :";

            // 
            // BarcodePosTxt
            // 
            this.BarcodePosTxt.Border.Class = "TextBoxBorder";
            this.BarcodePosTxt.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.BarcodePosTxt.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.BarcodePosTxt.Location = new System.Drawing.Point(383, 68);
            this.BarcodePosTxt.MaxLength = 3;
            this.BarcodePosTxt.Name = "BarcodePosTxt";
            this.BarcodePosTxt.Size = new System.Drawing.Size(46, 20);
            this.BarcodePosTxt.Source = "Param.Pos.pos_cmpcar";
            this.BarcodePosTxt.TabIndex = 5;
            // 
            // BarcodeDirTxT
            // 
            this.BarcodeDirTxT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BarcodeDirTxT.Border.Class = "TextBoxBorder";
            this.BarcodeDirTxT.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.BarcodeDirTxT.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter);
            this.BarcodeDirTxT.ButtonCustom.Visible = true;
            this.BarcodeDirTxT.DialogPrompt = "";
            this.BarcodeDirTxT.Extensions = null;
            this.BarcodeDirTxT.InitialDirectory = "c:\\";
            this.BarcodeDirTxT.Location = new System.Drawing.Point(115, 27);
            this.BarcodeDirTxT.Name = "BarcodeDirTxT";
            this.BarcodeDirTxT.Size = new System.Drawing.Size(446, 20);
            this.BarcodeDirTxT.Source = "Param.Pos.pos_comport";
            this.BarcodeDirTxT.TabIndex = 1;
            // 
            // BarcodeNoNb
            // 
            this.BarcodeNoNb.BackgroundStyle.Class = "DateTimeInputBackground";
            this.BarcodeNoNb.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.BarcodeNoNb.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.BarcodeNoNb.Increment = 0;
            this.BarcodeNoNb.Location = new System.Drawing.Point(115, 67);
            this.BarcodeNoNb.MaxValue = 99;
            this.BarcodeNoNb.MinValue = 1;
            this.BarcodeNoNb.Name = "BarcodeNoNb";
            this.BarcodeNoNb.ShowUpDown = true;
            this.BarcodeNoNb.Size = new System.Drawing.Size(51, 20);
            this.BarcodeNoNb.Source = "Param.Pos.pos_comraw";
            this.BarcodeNoNb.TabIndex = 3;
            this.BarcodeNoNb.Value = 1;
            // 
            // PosStemNumNb
            // 
            this.PosStemNumNb.BackgroundStyle.Class = "DateTimeInputBackground";
            this.PosStemNumNb.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.PosStemNumNb.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.PosStemNumNb.Increment = 0;
            this.PosStemNumNb.Location = new System.Drawing.Point(115, 109);
            this.PosStemNumNb.MinValue = 1;
            this.PosStemNumNb.Name = "PosStemNumNb";
            this.PosStemNumNb.ShowUpDown = true;
            this.PosStemNumNb.Size = new System.Drawing.Size(51, 20);
            this.PosStemNumNb.Source = "";
            this.PosStemNumNb.TabIndex = 7;
            this.PosStemNumNb.Value = 1;
            // 
            // PosStemLbl
            // 
            this.PosStemLbl.BackgroundStyle.Class = "";
            this.PosStemLbl.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.PosStemLbl.Location = new System.Drawing.Point(12, 107);
            this.PosStemLbl.Name = "PosStemLbl";
            this.PosStemLbl.Size = new System.Drawing.Size(96, 23);
            this.PosStemLbl.TabIndex = 6;
            this.PosStemLbl.Text = "Numero à Stem";
            this.PosStemLbl.Text0 = "";
            this.PosStemLbl.TextAlignment = System.Drawing.StringAlignment.Far;
            this.PosStemLbl.TextE = "Numero à Stem";
            this.PosStemLbl.TextN = "Numero à Stem";
            // 
            // BarcodeTermSetUpForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(573, 186);
            this.Controls.Add(this.PosStemNumNb);
            this.Controls.Add(this.PosStemLbl);
            this.Controls.Add(this.BarcodeNoNb);
            this.Controls.Add(this.BarcodeDirTxT);
            this.Controls.Add(this.BarcodePosTxt);
            this.Controls.Add(this.BarcodeLibelleLbl);
            this.Controls.Add(this.BarcodePathLbl);
            this.Controls.Add(this.BarcodeNoLbl);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BarcodeTermSetUpForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuration des Barcodes   ";
            this.Load += new System.EventHandler(this.Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.BarcodeNoNb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PosStemNumNb)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected internal new DevComponents.DotNetBar.ButtonX CancelButton;
        protected internal DevComponents.DotNetBar.ButtonX OkButton;
        private RennoRio._BaseClasses.TorlevikLabelX BarcodeNoLbl;
        private RennoRio._BaseClasses.TorlevikLabelX BarcodePathLbl;
        private RennoRio._BaseClasses.TorlevikLabelX BarcodeLibelleLbl;
        private RennoRio._BaseClasses.BindableTextBox BarcodePosTxt;
        private RennoRio._BaseClasses.BindableTextBoxFile BarcodeDirTxT;
        private RennoRio._BaseClasses.BindableIntegerInput BarcodeNoNb;
        private RennoRio._BaseClasses.BindableIntegerInput PosStemNumNb;
        private RennoRio._BaseClasses.TorlevikLabelX PosStemLbl;
    }
}

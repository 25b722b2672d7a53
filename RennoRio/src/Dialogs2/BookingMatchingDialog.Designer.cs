namespace Dialogs2 {
    partial class BookingMatchingDialog {
        private System.ComponentModel.IContainer components = null;

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            cancelButton = new DevComponents.DotNetBar.ButtonX();
            remainderButton = new DevComponents.DotNetBar.ButtonX();
            okButton = new DevComponents.DotNetBar.ButtonX();
            totalInput = new RennoRio._BaseClasses.DoubleInputReadOnly();
            amountInput1 = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            amountLabel1 = new RennoRio._BaseClasses.TorlevikLabelX();
            amountInput2 = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            amountLabel2 = new RennoRio._BaseClasses.TorlevikLabelX();
            amountInput3 = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            amountLabel3 = new RennoRio._BaseClasses.TorlevikLabelX();
            amountInput4 = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            amountLabel4 = new RennoRio._BaseClasses.TorlevikLabelX();
            amountInput5 = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            amountLabel5 = new RennoRio._BaseClasses.TorlevikLabelX();
            amountInput6 = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            amountLabel6 = new RennoRio._BaseClasses.TorlevikLabelX();
            accountNameLabel = new RennoRio._BaseClasses.LabelX();
            accountTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            sumInput = new RennoRio._BaseClasses.DoubleInputReadOnly();
            differenceInput = new RennoRio._BaseClasses.DoubleInputReadOnly();
            differenceLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            mercatorLine1 = new RennoRio._BaseClasses.MercatorLine();
            vatCodeCombo = new RennoRio._BaseClasses.ComboBoxExReadOnly();
            analysisButton1 = new DevComponents.DotNetBar.ButtonX();
            analysisButton2 = new DevComponents.DotNetBar.ButtonX();
            analysisButton4 = new DevComponents.DotNetBar.ButtonX();
            analysisButton3 = new DevComponents.DotNetBar.ButtonX();
            analysisButton6 = new DevComponents.DotNetBar.ButtonX();
            analysisButton5 = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(totalInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sumInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(differenceInput)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(229, 325);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(77, 24);
            this.cancelButton.TabIndex = 28;
            this.cancelButton.Text = "CANCEL";
            // 
            // remainderButton
            // 
            this.remainderButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.remainderButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.remainderButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.remainderButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.remainderButton.Location = new System.Drawing.Point(146, 325);
            this.remainderButton.Name = "remainderButton";
            this.remainderButton.Size = new System.Drawing.Size(77, 24);
            this.remainderButton.TabIndex = 27;
            this.remainderButton.Text = "reste_commentaire";
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(63, 325);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 26;
            this.okButton.Text = "&OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // totalInput
            // 
            this.totalInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.totalInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.totalInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.totalInput.Increment = 0D;
            this.totalInput.IsInputReadOnly = true;
            this.totalInput.Location = new System.Drawing.Point(12, 12);
            this.totalInput.Name = "totalInput";
            this.totalInput.ReadOnly = true;
            this.totalInput.Size = new System.Drawing.Size(133, 20);
            this.totalInput.TabIndex = 0;
            this.totalInput.TabStop = false;
            // 
            // amountInput1
            // 
            this.amountInput1.Border.Class = "TextBoxBorder";
            this.amountInput1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountInput1.ControlToFocusWhenEnterPressed = null;
            this.amountInput1.Location = new System.Drawing.Point(168, 53);
            this.amountInput1.Name = "amountInput1";
            this.amountInput1.Size = new System.Drawing.Size(130, 20);
            this.amountInput1.TabIndex = 2;
            this.amountInput1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.amountInput1.ValueChanged += new System.EventHandler(this.amountInput_ValueChanged);
            // 
            // amountLabel1
            // 
            this.amountLabel1.BackgroundStyle.Class = "";
            this.amountLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountLabel1.Location = new System.Drawing.Point(0, 50);
            this.amountLabel1.Name = "amountLabel1";
            this.amountLabel1.Size = new System.Drawing.Size(157, 23);
            this.amountLabel1.TabIndex = 1;
            this.amountLabel1.Text = "Balance 1411802";
            this.amountLabel1.Text0 = "Balance 1253";
            this.amountLabel1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.amountLabel1.TextE = "Balans 1253";
            this.amountLabel1.TextN = "Balans 1253";
            // 
            // amountInput2
            // 
            this.amountInput2.Border.Class = "TextBoxBorder";
            this.amountInput2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountInput2.ControlToFocusWhenEnterPressed = null;
            this.amountInput2.Location = new System.Drawing.Point(168, 79);
            this.amountInput2.Name = "amountInput2";
            this.amountInput2.Size = new System.Drawing.Size(130, 20);
            this.amountInput2.TabIndex = 6;
            this.amountInput2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.amountInput2.ValueChanged += new System.EventHandler(this.amountInput_ValueChanged);
            // 
            // amountLabel2
            // 
            this.amountLabel2.BackgroundStyle.Class = "";
            this.amountLabel2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountLabel2.Location = new System.Drawing.Point(0, 76);
            this.amountLabel2.Name = "amountLabel2";
            this.amountLabel2.Size = new System.Drawing.Size(157, 23);
            this.amountLabel2.TabIndex = 5;
            this.amountLabel2.Text = "Balance 1281";
            this.amountLabel2.Text0 = "Balance 1281";
            this.amountLabel2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.amountLabel2.TextE = "Balans 1281";
            this.amountLabel2.TextN = "Balans 1281";
            // 
            // amountInput3
            // 
            this.amountInput3.Border.Class = "TextBoxBorder";
            this.amountInput3.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountInput3.ControlToFocusWhenEnterPressed = null;
            this.amountInput3.Location = new System.Drawing.Point(168, 105);
            this.amountInput3.Name = "amountInput3";
            this.amountInput3.Size = new System.Drawing.Size(130, 20);
            this.amountInput3.TabIndex = 9;
            this.amountInput3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.amountInput3.ValueChanged += new System.EventHandler(this.amountInput_ValueChanged);
            // 
            // amountLabel3
            // 
            this.amountLabel3.BackgroundStyle.Class = "";
            this.amountLabel3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountLabel3.Location = new System.Drawing.Point(0, 102);
            this.amountLabel3.Name = "amountLabel3";
            this.amountLabel3.Size = new System.Drawing.Size(157, 23);
            this.amountLabel3.TabIndex = 8;
            this.amountLabel3.Text = "proportionnel";
            this.amountLabel3.Text0 = "Balance 1282/3";
            this.amountLabel3.TextAlignment = System.Drawing.StringAlignment.Far;
            this.amountLabel3.TextE = "Balans 1282/3";
            this.amountLabel3.TextN = "Balans 1282/3";
            // 
            // amountInput4
            // 
            this.amountInput4.Border.Class = "TextBoxBorder";
            this.amountInput4.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountInput4.ControlToFocusWhenEnterPressed = null;
            this.amountInput4.Location = new System.Drawing.Point(168, 131);
            this.amountInput4.Name = "amountInput4";
            this.amountInput4.Size = new System.Drawing.Size(130, 20);
            this.amountInput4.TabIndex = 12;
            this.amountInput4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.amountInput4.ValueChanged += new System.EventHandler(this.amountInput_ValueChanged);
            // 
            // amountLabel4
            // 
            this.amountLabel4.BackgroundStyle.Class = "";
            this.amountLabel4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountLabel4.Location = new System.Drawing.Point(0, 128);
            this.amountLabel4.Name = "amountLabel4";
            this.amountLabel4.Size = new System.Drawing.Size(157, 23);
            this.amountLabel4.TabIndex = 11;
            this.amountLabel4.Text = "Balance 1284";
            this.amountLabel4.Text0 = "Balance 1283/4";
            this.amountLabel4.TextAlignment = System.Drawing.StringAlignment.Far;
            this.amountLabel4.TextE = "Stort verschil 1283/4";
            this.amountLabel4.TextN = "Stort verschil 1283/4";
            // 
            // amountInput5
            // 
            this.amountInput5.Border.Class = "TextBoxBorder";
            this.amountInput5.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountInput5.ControlToFocusWhenEnterPressed = null;
            this.amountInput5.Location = new System.Drawing.Point(168, 157);
            this.amountInput5.Name = "amountInput5";
            this.amountInput5.Size = new System.Drawing.Size(130, 20);
            this.amountInput5.TabIndex = 15;
            this.amountInput5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.amountInput5.ValueChanged += new System.EventHandler(this.amountInput_ValueChanged);
            // 
            // amountLabel5
            // 
            this.amountLabel5.BackgroundStyle.Class = "";
            this.amountLabel5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountLabel5.Location = new System.Drawing.Point(0, 154);
            this.amountLabel5.Name = "amountLabel5";
            this.amountLabel5.Size = new System.Drawing.Size(157, 23);
            this.amountLabel5.TabIndex = 14;
            this.amountLabel5.Text = "Balance 443/450/46";
            this.amountLabel5.Text0 = "Balance 443/450/46";
            this.amountLabel5.TextAlignment = System.Drawing.StringAlignment.Far;
            this.amountLabel5.TextE = "Balans 443/450/46";
            this.amountLabel5.TextN = "Balans 443/450/46";
            // 
            // amountInput6
            // 
            this.amountInput6.Border.Class = "TextBoxBorder";
            this.amountInput6.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountInput6.ControlToFocusWhenEnterPressed = null;
            this.amountInput6.Location = new System.Drawing.Point(168, 183);
            this.amountInput6.Name = "amountInput6";
            this.amountInput6.Size = new System.Drawing.Size(130, 20);
            this.amountInput6.TabIndex = 19;
            this.amountInput6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.amountInput6.ValueChanged += new System.EventHandler(this.amountInput_ValueChanged);
            // 
            // amountLabel6
            // 
            this.amountLabel6.BackgroundStyle.Class = "";
            this.amountLabel6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountLabel6.Location = new System.Drawing.Point(0, 180);
            this.amountLabel6.Name = "amountLabel6";
            this.amountLabel6.Size = new System.Drawing.Size(60, 23);
            this.amountLabel6.TabIndex = 17;
            this.amountLabel6.Text = "Balance 46";
            this.amountLabel6.Text0 = "Balance 46";
            this.amountLabel6.TextAlignment = System.Drawing.StringAlignment.Far;
            this.amountLabel6.TextE = "Balans 46";
            this.amountLabel6.TextN = "Balans 46";
            // 
            // accountNameLabel
            // 
            this.accountNameLabel.BackgroundStyle.Class = "";
            this.accountNameLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.accountNameLabel.Location = new System.Drawing.Point(62, 209);
            this.accountNameLabel.Name = "accountNameLabel";
            this.accountNameLabel.Size = new System.Drawing.Size(287, 23);
            this.accountNameLabel.TabIndex = 21;
            this.accountNameLabel.Text = "ana_lib - compte standard";
            // 
            // accountTextBox
            // 
            this.accountTextBox.Border.Class = "TextBoxBorder";
            this.accountTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.accountTextBox.ButtonCustom.Image = global::Dialogs2.Resources2.zoom;
            this.accountTextBox.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter);
            this.accountTextBox.ButtonCustom.Visible = true;
            this.accountTextBox.Location = new System.Drawing.Point(62, 183);
            this.accountTextBox.Name = "accountTextBox";
            this.accountTextBox.Size = new System.Drawing.Size(100, 20);
            this.accountTextBox.TabIndex = 18;
            this.accountTextBox.Enter += new System.EventHandler(this.accountTextBox_Enter);
            // 
            // sumInput
            // 
            this.sumInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.sumInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.sumInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.sumInput.Increment = 0D;
            this.sumInput.IsInputReadOnly = true;
            this.sumInput.Location = new System.Drawing.Point(168, 254);
            this.sumInput.Name = "sumInput";
            this.sumInput.ReadOnly = true;
            this.sumInput.Size = new System.Drawing.Size(130, 20);
            this.sumInput.TabIndex = 23;
            this.sumInput.TabStop = false;
            // 
            // differenceInput
            // 
            this.differenceInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.differenceInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.differenceInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.differenceInput.Increment = 0D;
            this.differenceInput.IsInputReadOnly = true;
            this.differenceInput.Location = new System.Drawing.Point(168, 280);
            this.differenceInput.Name = "differenceInput";
            this.differenceInput.ReadOnly = true;
            this.differenceInput.Size = new System.Drawing.Size(130, 20);
            this.differenceInput.TabIndex = 25;
            this.differenceInput.TabStop = false;
            // 
            // differenceLabel
            // 
            this.differenceLabel.BackgroundStyle.Class = "";
            this.differenceLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.differenceLabel.Location = new System.Drawing.Point(62, 277);
            this.differenceLabel.Name = "differenceLabel";
            this.differenceLabel.Size = new System.Drawing.Size(95, 23);
            this.differenceLabel.TabIndex = 24;
            this.differenceLabel.Text = "Différence";
            this.differenceLabel.Text0 = "Differenz";
            this.differenceLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.differenceLabel.TextE = "Verschil";
            this.differenceLabel.TextN = "Verschil";
            // 
            // mercatorLine1
            // 
            this.mercatorLine1.BackColor = System.Drawing.SystemColors.Control;
            this.mercatorLine1.LineColor = System.Drawing.Color.Gray;
            this.mercatorLine1.Location = new System.Drawing.Point(168, 242);
            this.mercatorLine1.Name = "MercatorLine1";
            this.mercatorLine1.Orientation = RennoRio._BaseClasses.LineOrientation.Horiz;
            this.mercatorLine1.Size = new System.Drawing.Size(130, 2);
            this.mercatorLine1.TabIndex = 22;
            this.mercatorLine1.TabStop = false;
            this.mercatorLine1.Text = "MercatorLine1";
            // 
            // vatCodeCombo
            // 
            this.vatCodeCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.vatCodeCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.vatCodeCombo.DisplayMember = "Text";
            this.vatCodeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vatCodeCombo.FormattingEnabled = true;
            this.vatCodeCombo.ItemHeight = 14;
            this.vatCodeCombo.Location = new System.Drawing.Point(335, 53);
            this.vatCodeCombo.Name = "vatCodeCombo";
            this.vatCodeCombo.Size = new System.Drawing.Size(94, 20);
            this.vatCodeCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.vatCodeCombo.TabIndex = 4;
            this.vatCodeCombo.Visible = false;
            // 
            // analysisButton1
            // 
            this.analysisButton1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.analysisButton1.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.analysisButton1.Image = global::Dialogs2.Resources2.AnalysisIcon;
            this.analysisButton1.Location = new System.Drawing.Point(305, 52);
            this.analysisButton1.Name = "analysisButton1";
            this.analysisButton1.Size = new System.Drawing.Size(25, 23);
            this.analysisButton1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.analysisButton1.TabIndex = 3;
            this.analysisButton1.Visible = false;
            this.analysisButton1.Click += new System.EventHandler(this.analysisButton_Click);
            // 
            // analysisButton2
            // 
            this.analysisButton2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.analysisButton2.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.analysisButton2.Image = global::Dialogs2.Resources2.AnalysisIcon;
            this.analysisButton2.Location = new System.Drawing.Point(305, 78);
            this.analysisButton2.Name = "analysisButton2";
            this.analysisButton2.Size = new System.Drawing.Size(25, 23);
            this.analysisButton2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.analysisButton2.TabIndex = 7;
            this.analysisButton2.Visible = false;
            this.analysisButton2.Click += new System.EventHandler(this.analysisButton_Click);
            // 
            // analysisButton4
            // 
            this.analysisButton4.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.analysisButton4.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.analysisButton4.Image = global::Dialogs2.Resources2.AnalysisIcon;
            this.analysisButton4.Location = new System.Drawing.Point(305, 129);
            this.analysisButton4.Name = "analysisButton4";
            this.analysisButton4.Size = new System.Drawing.Size(25, 23);
            this.analysisButton4.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.analysisButton4.TabIndex = 13;
            this.analysisButton4.Visible = false;
            this.analysisButton4.Click += new System.EventHandler(this.analysisButton_Click);
            // 
            // analysisButton3
            // 
            this.analysisButton3.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.analysisButton3.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.analysisButton3.Image = global::Dialogs2.Resources2.AnalysisIcon;
            this.analysisButton3.Location = new System.Drawing.Point(305, 103);
            this.analysisButton3.Name = "analysisButton3";
            this.analysisButton3.Size = new System.Drawing.Size(25, 23);
            this.analysisButton3.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.analysisButton3.TabIndex = 10;
            this.analysisButton3.Visible = false;
            this.analysisButton3.Click += new System.EventHandler(this.analysisButton_Click);
            // 
            // analysisButton6
            // 
            this.analysisButton6.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.analysisButton6.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.analysisButton6.Image = global::Dialogs2.Resources2.AnalysisIcon;
            this.analysisButton6.Location = new System.Drawing.Point(305, 181);
            this.analysisButton6.Name = "analysisButton6";
            this.analysisButton6.Size = new System.Drawing.Size(25, 23);
            this.analysisButton6.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.analysisButton6.TabIndex = 20;
            this.analysisButton6.Visible = false;
            this.analysisButton6.Click += new System.EventHandler(this.analysisButton_Click);
            // 
            // analysisButton5
            // 
            this.analysisButton5.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.analysisButton5.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.analysisButton5.Image = global::Dialogs2.Resources2.AnalysisIcon;
            this.analysisButton5.Location = new System.Drawing.Point(305, 155);
            this.analysisButton5.Name = "analysisButton5";
            this.analysisButton5.Size = new System.Drawing.Size(25, 23);
            this.analysisButton5.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.analysisButton5.TabIndex = 16;
            this.analysisButton5.Visible = false;
            this.analysisButton5.Click += new System.EventHandler(this.analysisButton_Click);
            // 
            // BookingMatchingDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(367, 363);
            this.Controls.Add(this.analysisButton6);
            this.Controls.Add(this.analysisButton5);
            this.Controls.Add(this.analysisButton4);
            this.Controls.Add(this.analysisButton3);
            this.Controls.Add(this.analysisButton2);
            this.Controls.Add(this.analysisButton1);
            this.Controls.Add(this.vatCodeCombo);
            this.Controls.Add(this.mercatorLine1);
            this.Controls.Add(this.differenceLabel);
            this.Controls.Add(this.differenceInput);
            this.Controls.Add(this.sumInput);
            this.Controls.Add(this.accountNameLabel);
            this.Controls.Add(this.accountTextBox);
            this.Controls.Add(this.amountInput6);
            this.Controls.Add(this.amountLabel6);
            this.Controls.Add(this.amountInput5);
            this.Controls.Add(this.amountLabel5);
            this.Controls.Add(this.amountInput4);
            this.Controls.Add(this.amountLabel4);
            this.Controls.Add(this.amountInput3);
            this.Controls.Add(this.amountLabel3);
            this.Controls.Add(this.amountInput2);
            this.Controls.Add(this.amountLabel2);
            this.Controls.Add(this.amountInput1);
            this.Controls.Add(this.amountLabel1);
            this.Controls.Add(this.totalInput);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.remainderButton);
            this.Controls.Add(this.okButton);
            this.DoubleBuffered = true;
            this.ForceLicenceTooltipIfModal = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HideLicenceMetro = true;
            this.Name = "BookingMatchingDialog";
            this.Text = "BookingMatchingDialog";
            this.Load += new System.EventHandler(this.BookingMatchingDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BookingMatchingDialog_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(totalInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(amountInput6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sumInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(differenceInput)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DevComponents.DotNetBar.ButtonX cancelButton;
        private DevComponents.DotNetBar.ButtonX remainderButton;
        private DevComponents.DotNetBar.ButtonX okButton;
        private RennoRio._BaseClasses.DoubleInputReadOnly totalInput;
        private RennoRio._BaseClasses.DoubleInputReadOnlyPro amountInput1;
        private RennoRio._BaseClasses.TorlevikLabelX amountLabel1;
        private RennoRio._BaseClasses.DoubleInputReadOnlyPro amountInput2;
        private RennoRio._BaseClasses.TorlevikLabelX amountLabel2;
        private RennoRio._BaseClasses.DoubleInputReadOnlyPro amountInput3;
        private RennoRio._BaseClasses.TorlevikLabelX amountLabel3;
        private RennoRio._BaseClasses.DoubleInputReadOnlyPro amountInput4;
        private RennoRio._BaseClasses.TorlevikLabelX amountLabel4;
        private RennoRio._BaseClasses.DoubleInputReadOnlyPro amountInput5;
        private RennoRio._BaseClasses.TorlevikLabelX amountLabel5;
        private RennoRio._BaseClasses.DoubleInputReadOnlyPro amountInput6;
        private RennoRio._BaseClasses.TorlevikLabelX amountLabel6;
        private RennoRio._BaseClasses.LabelX accountNameLabel;
        private DevComponents.DotNetBar.Controls.TextBoxX accountTextBox;
        private RennoRio._BaseClasses.DoubleInputReadOnly sumInput;
        private RennoRio._BaseClasses.DoubleInputReadOnly differenceInput;
        private RennoRio._BaseClasses.TorlevikLabelX differenceLabel;
        private RennoRio._BaseClasses.MercatorLine mercatorLine1;
        private RennoRio._BaseClasses.ComboBoxExReadOnly vatCodeCombo;
        private DevComponents.DotNetBar.ButtonX analysisButton1;
        private DevComponents.DotNetBar.ButtonX analysisButton2;
        private DevComponents.DotNetBar.ButtonX analysisButton4;
        private DevComponents.DotNetBar.ButtonX analysisButton3;
        private DevComponents.DotNetBar.ButtonX analysisButton6;
        private DevComponents.DotNetBar.ButtonX analysisButton5;
    }
}

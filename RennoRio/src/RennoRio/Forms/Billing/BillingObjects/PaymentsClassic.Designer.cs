namespace RennoRio.Forms.Billing.BillingObjects
{
    public partial class PaymentsClassic
        : RennoRio.Forms.Billing.BillingObjects.Payments, RennoRio.MovableControls.Interfaces.IControlWithFocusForEnterStop
    {
        private PaymentComboBox firstPaymentLabel;
        private PaymentComboBox secondPaymentLabel;
        private PaymentComboBox thirdPaymentLabel;
        private PaymentComboBox fourthPaymentLabel;
        private PaymentComboBox fifthPaymentLabel;
        private PaymentComboBox sixthPaymentLabel;
        private PaymentComboBox seventhPaymentLabel;
        private PaymentComboBox eighthPaymentLabel;
        private PaymentComboBox ninthPaymentLabel;
        private RennoRio._BaseClasses.BindableDoubleInput amountDueInput;
        private RennoRio._BaseClasses.BindableDoubleInput feeInput;
        private RennoRio._BaseClasses.BindableDoubleInput taxInput;
        private RennoRio._BaseClasses.BindableDoubleInput surchargeInput;
        private RennoRio._BaseClasses.BindableDoubleInput roundingInput;
        private RennoRio._BaseClasses.BindableDoubleInput adjustmentInput;
        private RennoRio._BaseClasses.BindableDoubleInput creditInput;
        private RennoRio._BaseClasses.BindableDoubleInput balanceInput;
        private RennoRio._BaseClasses.BindableDoubleInput firstAmountInput;
        private RennoRio._BaseClasses.MercatorLine topLine;
        private RennoRio._BaseClasses.LabelX captionLabel;
        private RennoRio._BaseClasses.DoubleInputReadOnlyPro firstReadOnlyInput;
        private System.Windows.Forms.Panel headerPanel;
        private RennoRio._BaseClasses.TextBoxX remarkTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX amountLabel;
        private RennoRio._BaseClasses.TextBoxX amountTextBox;
        private RennoRio._BaseClasses.MercatorLine footerSeparator;
        private RennoRio._BaseClasses.DoubleInputReadOnlyPro cashRegisterInput;
        private RennoRio._BaseClasses.TorlevikLabelX noteLabel;
        private RennoRio._BaseClasses.BindableDoubleInput changeInput;
        private RennoRio._BaseClasses.TorlevikLabelX dueLabel;
        private RennoRio._BaseClasses.MercatorLine sideLine;
        private RennoRio._BaseClasses.BindableDoubleInput paidAmountInput;
        private RennoRio._BaseClasses.TorlevikLabelX totalLabel;
        private RennoRio._BaseClasses.MercatorLine leftSeparator;
        private System.Windows.Forms.Panel inputsPanel;
        private RennoRio._BaseClasses.TorlevikLabelX countLabel;
        private RennoRio._BaseClasses.BindableIntegerInput countInput;
        private RennoRio._BaseClasses.BindableComboBox firstCombo;
        private RennoRio._BaseClasses.BindableComboBox secondCombo;
        private RennoRio._BaseClasses.BindableComboBox thirdCombo;
        private RennoRio._BaseClasses.BindableComboBox fourthCombo;
        private RennoRio._BaseClasses.BindableComboBox fifthCombo;
        private RennoRio._BaseClasses.BindableComboBox sixthCombo;
        private RennoRio._BaseClasses.BindableComboBox seventhCombo;
        private RennoRio._BaseClasses.BindableComboBox eighthCombo;
        private RennoRio._BaseClasses.BindableComboBox ninthCombo;
        private RennoRio._BaseClasses.MercatorLine bottomLine;
        private System.Windows.Forms.Panel footerPanel;



        private void InitializeComponent()
        {
            firstPaymentLabel = new PaymentComboBox();
            secondPaymentLabel = new PaymentComboBox();
            thirdPaymentLabel = new PaymentComboBox();
            fourthPaymentLabel = new PaymentComboBox();
            fifthPaymentLabel = new PaymentComboBox();
            sixthPaymentLabel = new PaymentComboBox();
            seventhPaymentLabel = new PaymentComboBox();
            eighthPaymentLabel = new PaymentComboBox();
            ninthPaymentLabel = new PaymentComboBox();
            amountDueInput = new RennoRio._BaseClasses.BindableDoubleInput();
            feeInput = new RennoRio._BaseClasses.BindableDoubleInput();
            taxInput = new RennoRio._BaseClasses.BindableDoubleInput();
            surchargeInput = new RennoRio._BaseClasses.BindableDoubleInput();
            roundingInput = new RennoRio._BaseClasses.BindableDoubleInput();
            adjustmentInput = new RennoRio._BaseClasses.BindableDoubleInput();
            creditInput = new RennoRio._BaseClasses.BindableDoubleInput();
            balanceInput = new RennoRio._BaseClasses.BindableDoubleInput();
            firstAmountInput = new RennoRio._BaseClasses.BindableDoubleInput();
            topLine = new RennoRio._BaseClasses.MercatorLine();
            captionLabel = new RennoRio._BaseClasses.LabelX();
            firstReadOnlyInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            headerPanel = new System.Windows.Forms.Panel();
            remarkTextBox = new RennoRio._BaseClasses.TextBoxX();
            amountLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            amountTextBox = new RennoRio._BaseClasses.TextBoxX();
            footerSeparator = new RennoRio._BaseClasses.MercatorLine();
            cashRegisterInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            noteLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            changeInput = new RennoRio._BaseClasses.BindableDoubleInput();
            dueLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            sideLine = new RennoRio._BaseClasses.MercatorLine();
            paidAmountInput = new RennoRio._BaseClasses.BindableDoubleInput();
            totalLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            leftSeparator = new RennoRio._BaseClasses.MercatorLine();
            inputsPanel = new System.Windows.Forms.Panel();
            countLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            countInput = new RennoRio._BaseClasses.BindableIntegerInput();
            firstCombo = new RennoRio._BaseClasses.BindableComboBox();
            secondCombo = new RennoRio._BaseClasses.BindableComboBox();
            thirdCombo = new RennoRio._BaseClasses.BindableComboBox();
            fourthCombo = new RennoRio._BaseClasses.BindableComboBox();
            fifthCombo = new RennoRio._BaseClasses.BindableComboBox();
            sixthCombo = new RennoRio._BaseClasses.BindableComboBox();
            seventhCombo = new RennoRio._BaseClasses.BindableComboBox();
            eighthCombo = new RennoRio._BaseClasses.BindableComboBox();
            ninthCombo = new RennoRio._BaseClasses.BindableComboBox();
            bottomLine = new RennoRio._BaseClasses.MercatorLine();
            footerPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)amountDueInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)feeInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)taxInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)surchargeInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)roundingInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)adjustmentInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)creditInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)balanceInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)firstAmountInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)firstReadOnlyInput).BeginInit();
            headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)cashRegisterInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)changeInput).BeginInit();
            ((System.ComponentModel.ISupportInitialize)paidAmountInput).BeginInit();
            inputsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)countInput).BeginInit();
            footerPanel.SuspendLayout();
            SuspendLayout();
            // 
            // firstPaymentLabel
            // 
            firstPaymentLabel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            firstPaymentLabel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            firstPaymentLabel.DisplayMember = "Text";
            firstPaymentLabel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            firstPaymentLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            firstPaymentLabel.FormattingEnabled = true;
            firstPaymentLabel.ItemHeight = 14;
            firstPaymentLabel.Location = new System.Drawing.Point(14, 14);
            firstPaymentLabel.Name = "_cm0";
            firstPaymentLabel.Size = new System.Drawing.Size(145, 20);
            firstPaymentLabel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            firstPaymentLabel.TabIndex = 0;
            firstPaymentLabel.Enter += new System.EventHandler(UpdateComboHighlight);
            firstPaymentLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboKeyDown);
            firstPaymentLabel.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // secondPaymentLabel
            // 
            secondPaymentLabel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            secondPaymentLabel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            secondPaymentLabel.DisplayMember = "Text";
            secondPaymentLabel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            secondPaymentLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            secondPaymentLabel.FormattingEnabled = true;
            secondPaymentLabel.ItemHeight = 14;
            secondPaymentLabel.Location = new System.Drawing.Point(14, 40);
            secondPaymentLabel.Name = "_cm1";
            secondPaymentLabel.Size = new System.Drawing.Size(145, 20);
            secondPaymentLabel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            secondPaymentLabel.TabIndex = 3;
            secondPaymentLabel.Enter += new System.EventHandler(UpdateComboHighlight);
            secondPaymentLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboKeyDown);
            secondPaymentLabel.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // thirdPaymentLabel
            // 
            thirdPaymentLabel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            thirdPaymentLabel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            thirdPaymentLabel.DisplayMember = "Text";
            thirdPaymentLabel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            thirdPaymentLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            thirdPaymentLabel.FormattingEnabled = true;
            thirdPaymentLabel.ItemHeight = 14;
            thirdPaymentLabel.Location = new System.Drawing.Point(14, 66);
            thirdPaymentLabel.Name = "_cm2";
            thirdPaymentLabel.Size = new System.Drawing.Size(145, 20);
            thirdPaymentLabel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            thirdPaymentLabel.TabIndex = 6;
            thirdPaymentLabel.Enter += new System.EventHandler(UpdateComboHighlight);
            thirdPaymentLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboKeyDown);
            thirdPaymentLabel.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // fourthPaymentLabel
            // 
            fourthPaymentLabel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            fourthPaymentLabel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            fourthPaymentLabel.DisplayMember = "Text";
            fourthPaymentLabel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            fourthPaymentLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            fourthPaymentLabel.FormattingEnabled = true;
            fourthPaymentLabel.ItemHeight = 14;
            fourthPaymentLabel.Location = new System.Drawing.Point(14, 92);
            fourthPaymentLabel.Name = "_cm3";
            fourthPaymentLabel.Size = new System.Drawing.Size(145, 20);
            fourthPaymentLabel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            fourthPaymentLabel.TabIndex = 9;
            fourthPaymentLabel.Enter += new System.EventHandler(UpdateComboHighlight);
            fourthPaymentLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboKeyDown);
            fourthPaymentLabel.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // fifthPaymentLabel
            // 
            fifthPaymentLabel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            fifthPaymentLabel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            fifthPaymentLabel.DisplayMember = "Text";
            fifthPaymentLabel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            fifthPaymentLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            fifthPaymentLabel.FormattingEnabled = true;
            fifthPaymentLabel.ItemHeight = 14;
            fifthPaymentLabel.Location = new System.Drawing.Point(14, 118);
            fifthPaymentLabel.Name = "_cm4";
            fifthPaymentLabel.Size = new System.Drawing.Size(145, 20);
            fifthPaymentLabel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            fifthPaymentLabel.TabIndex = 12;
            fifthPaymentLabel.Enter += new System.EventHandler(UpdateComboHighlight);
            fifthPaymentLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboKeyDown);
            fifthPaymentLabel.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // sixthPaymentLabel
            // 
            sixthPaymentLabel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            sixthPaymentLabel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            sixthPaymentLabel.DisplayMember = "Text";
            sixthPaymentLabel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            sixthPaymentLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            sixthPaymentLabel.FormattingEnabled = true;
            sixthPaymentLabel.ItemHeight = 14;
            sixthPaymentLabel.Location = new System.Drawing.Point(14, 222);
            sixthPaymentLabel.Name = "_cm5";
            sixthPaymentLabel.Size = new System.Drawing.Size(145, 20);
            sixthPaymentLabel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            sixthPaymentLabel.TabIndex = 24;
            sixthPaymentLabel.Enter += new System.EventHandler(UpdateComboHighlight);
            sixthPaymentLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboKeyDown);
            sixthPaymentLabel.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // seventhPaymentLabel
            // 
            seventhPaymentLabel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            seventhPaymentLabel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            seventhPaymentLabel.DisplayMember = "Text";
            seventhPaymentLabel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            seventhPaymentLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            seventhPaymentLabel.FormattingEnabled = true;
            seventhPaymentLabel.ItemHeight = 14;
            seventhPaymentLabel.Location = new System.Drawing.Point(14, 196);
            seventhPaymentLabel.Name = "_cm6";
            seventhPaymentLabel.Size = new System.Drawing.Size(145, 20);
            seventhPaymentLabel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            seventhPaymentLabel.TabIndex = 21;
            seventhPaymentLabel.Enter += new System.EventHandler(UpdateComboHighlight);
            seventhPaymentLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboKeyDown);
            seventhPaymentLabel.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // eighthPaymentLabel
            // 
            eighthPaymentLabel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            eighthPaymentLabel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            eighthPaymentLabel.DisplayMember = "Text";
            eighthPaymentLabel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            eighthPaymentLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            eighthPaymentLabel.FormattingEnabled = true;
            eighthPaymentLabel.ItemHeight = 14;
            eighthPaymentLabel.Location = new System.Drawing.Point(14, 170);
            eighthPaymentLabel.Name = "_cm7";
            eighthPaymentLabel.Size = new System.Drawing.Size(145, 20);
            eighthPaymentLabel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            eighthPaymentLabel.TabIndex = 18;
            eighthPaymentLabel.Enter += new System.EventHandler(UpdateComboHighlight);
            eighthPaymentLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboKeyDown);
            eighthPaymentLabel.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // ninthPaymentLabel
            // 
            ninthPaymentLabel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            ninthPaymentLabel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            ninthPaymentLabel.DisplayMember = "Text";
            ninthPaymentLabel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            ninthPaymentLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ninthPaymentLabel.FormattingEnabled = true;
            ninthPaymentLabel.ItemHeight = 14;
            ninthPaymentLabel.Location = new System.Drawing.Point(14, 144);
            ninthPaymentLabel.Name = "_cm8";
            ninthPaymentLabel.Size = new System.Drawing.Size(145, 20);
            ninthPaymentLabel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            ninthPaymentLabel.TabIndex = 15;
            ninthPaymentLabel.Enter += new System.EventHandler(UpdateComboHighlight);
            ninthPaymentLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboKeyDown);
            ninthPaymentLabel.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // amountDueInput
            // 
            amountDueInput.Border.Class = "TextBoxBorder";
            amountDueInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            amountDueInput.Location = new System.Drawing.Point(266, 14);
            amountDueInput.Name = "_bdi0";
            amountDueInput.Size = new System.Drawing.Size(111, 20);
            amountDueInput.Source = StringTable.StringPool.GetString(60299);
            amountDueInput.TabIndex = 2;
            amountDueInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            amountDueInput.KeyPressedRefused += new RennoRio._BaseClasses.DoubleInputReadOnlyPro.KeyPressedRefusedHandler(OnAmountKeyPressed);
            amountDueInput.Enter += new System.EventHandler(HighlightAmountInput);
            amountDueInput.KeyDown += new System.Windows.Forms.KeyEventHandler(OnAmountKeyDown);
            amountDueInput.Leave += new System.EventHandler(OnAmountInputValidated);
            // 
            // feeInput
            // 
            feeInput.Border.Class = "TextBoxBorder";
            feeInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            feeInput.Location = new System.Drawing.Point(266, 40);
            feeInput.Name = "_bdi1";
            feeInput.Size = new System.Drawing.Size(111, 20);
            feeInput.Source = StringTable.StringPool.GetString(60299);
            feeInput.TabIndex = 5;
            feeInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            feeInput.KeyPressedRefused += new RennoRio._BaseClasses.DoubleInputReadOnlyPro.KeyPressedRefusedHandler(OnAmountKeyPressed);
            feeInput.Enter += new System.EventHandler(HighlightAmountInput);
            feeInput.KeyDown += new System.Windows.Forms.KeyEventHandler(OnAmountKeyDown);
            feeInput.Leave += new System.EventHandler(OnAmountInputValidated);
            // 
            // taxInput
            // 
            taxInput.Border.Class = "TextBoxBorder";
            taxInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            taxInput.Location = new System.Drawing.Point(266, 66);
            taxInput.Name = "_bdi2";
            taxInput.Size = new System.Drawing.Size(111, 20);
            taxInput.Source = StringTable.StringPool.GetString(60299);
            taxInput.TabIndex = 8;
            taxInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            taxInput.KeyPressedRefused += new RennoRio._BaseClasses.DoubleInputReadOnlyPro.KeyPressedRefusedHandler(OnAmountKeyPressed);
            taxInput.Enter += new System.EventHandler(HighlightAmountInput);
            taxInput.KeyDown += new System.Windows.Forms.KeyEventHandler(OnAmountKeyDown);
            taxInput.Leave += new System.EventHandler(OnAmountInputValidated);
            // 
            // surchargeInput
            // 
            surchargeInput.Border.Class = "TextBoxBorder";
            surchargeInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            surchargeInput.Location = new System.Drawing.Point(266, 92);
            surchargeInput.Name = "_bdi3";
            surchargeInput.Size = new System.Drawing.Size(111, 20);
            surchargeInput.Source = StringTable.StringPool.GetString(60299);
            surchargeInput.TabIndex = 11;
            surchargeInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            surchargeInput.KeyPressedRefused += new RennoRio._BaseClasses.DoubleInputReadOnlyPro.KeyPressedRefusedHandler(OnAmountKeyPressed);
            surchargeInput.Enter += new System.EventHandler(HighlightAmountInput);
            surchargeInput.KeyDown += new System.Windows.Forms.KeyEventHandler(OnAmountKeyDown);
            surchargeInput.Leave += new System.EventHandler(OnAmountInputValidated);
            // 
            // roundingInput
            // 
            roundingInput.Border.Class = "TextBoxBorder";
            roundingInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            roundingInput.Location = new System.Drawing.Point(266, 118);
            roundingInput.Name = "_bdi4";
            roundingInput.Size = new System.Drawing.Size(111, 20);
            roundingInput.Source = StringTable.StringPool.GetString(60299);
            roundingInput.TabIndex = 14;
            roundingInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            roundingInput.KeyPressedRefused += new RennoRio._BaseClasses.DoubleInputReadOnlyPro.KeyPressedRefusedHandler(OnAmountKeyPressed);
            roundingInput.Enter += new System.EventHandler(HighlightAmountInput);
            roundingInput.KeyDown += new System.Windows.Forms.KeyEventHandler(OnAmountKeyDown);
            roundingInput.Leave += new System.EventHandler(OnAmountInputValidated);
            // 
            // adjustmentInput
            // 
            adjustmentInput.Border.Class = "TextBoxBorder";
            adjustmentInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            adjustmentInput.Location = new System.Drawing.Point(266, 144);
            adjustmentInput.Name = "_bdi5";
            adjustmentInput.Size = new System.Drawing.Size(111, 20);
            adjustmentInput.Source = StringTable.StringPool.GetString(60299);
            adjustmentInput.TabIndex = 17;
            adjustmentInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            adjustmentInput.KeyPressedRefused += new RennoRio._BaseClasses.DoubleInputReadOnlyPro.KeyPressedRefusedHandler(OnAmountKeyPressed);
            adjustmentInput.Enter += new System.EventHandler(HighlightAmountInput);
            adjustmentInput.KeyDown += new System.Windows.Forms.KeyEventHandler(OnAmountKeyDown);
            adjustmentInput.Leave += new System.EventHandler(OnAmountInputValidated);
            // 
            // creditInput
            // 
            creditInput.Border.Class = "TextBoxBorder";
            creditInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            creditInput.Location = new System.Drawing.Point(266, 170);
            creditInput.Name = "_bdi6";
            creditInput.Size = new System.Drawing.Size(111, 20);
            creditInput.Source = StringTable.StringPool.GetString(60299);
            creditInput.TabIndex = 20;
            creditInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            creditInput.KeyPressedRefused += new RennoRio._BaseClasses.DoubleInputReadOnlyPro.KeyPressedRefusedHandler(OnAmountKeyPressed);
            creditInput.Enter += new System.EventHandler(HighlightAmountInput);
            creditInput.KeyDown += new System.Windows.Forms.KeyEventHandler(OnAmountKeyDown);
            creditInput.Leave += new System.EventHandler(OnAmountInputValidated);
            // 
            // balanceInput
            // 
            balanceInput.Border.Class = "TextBoxBorder";
            balanceInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            balanceInput.Location = new System.Drawing.Point(266, 196);
            balanceInput.Name = "_bdi7";
            balanceInput.Size = new System.Drawing.Size(111, 20);
            balanceInput.Source = StringTable.StringPool.GetString(60299);
            balanceInput.TabIndex = 23;
            balanceInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            balanceInput.KeyPressedRefused += new RennoRio._BaseClasses.DoubleInputReadOnlyPro.KeyPressedRefusedHandler(OnAmountKeyPressed);
            balanceInput.Enter += new System.EventHandler(HighlightAmountInput);
            balanceInput.KeyDown += new System.Windows.Forms.KeyEventHandler(OnAmountKeyDown);
            balanceInput.Leave += new System.EventHandler(OnAmountInputValidated);
            // 
            // firstAmountInput
            // 
            firstAmountInput.Border.Class = "TextBoxBorder";
            firstAmountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            firstAmountInput.Location = new System.Drawing.Point(266, 222);
            firstAmountInput.Name = "_bdi8";
            firstAmountInput.Size = new System.Drawing.Size(111, 20);
            firstAmountInput.Source = StringTable.StringPool.GetString(60299);
            firstAmountInput.TabIndex = 26;
            firstAmountInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            firstAmountInput.KeyPressedRefused += new RennoRio._BaseClasses.DoubleInputReadOnlyPro.KeyPressedRefusedHandler(OnAmountKeyPressed);
            firstAmountInput.Enter += new System.EventHandler(HighlightAmountInput);
            firstAmountInput.KeyDown += new System.Windows.Forms.KeyEventHandler(OnAmountKeyDown);
            firstAmountInput.Leave += new System.EventHandler(OnAmountInputValidated);
            // 
            // topLine
            // 
            topLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            topLine.BackColor = System.Drawing.SystemColors.Control;
            topLine.LineColor = System.Drawing.Color.Gray;
            topLine.Location = new System.Drawing.Point(-3, 3);
            topLine.Name = "mercatorLine7";
            topLine.Orientation = RennoRio._BaseClasses.LineOrientation.Vert;
            topLine.Size = new System.Drawing.Size(11, 307);
            topLine.TabIndex = 0;
            topLine.TabStop = false;
            topLine.Text = "mercatorLine7";
            // 
            // captionLabel
            // 
            captionLabel.AutoSize = true;
            captionLabel.BackgroundStyle.Class = "";
            captionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            captionLabel.Location = new System.Drawing.Point(22, 13);
            captionLabel.Name = "labelX11";
            captionLabel.Size = new System.Drawing.Size(62, 15);
            captionLabel.TabIndex = 1;
            captionLabel.Text = "labelX11";
            captionLabel.SizeChanged += new System.EventHandler(PositionDivider);
            // 
            // firstReadOnlyInput
            // 
            firstReadOnlyInput.Border.Class = "TextBoxBorder";
            firstReadOnlyInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            firstReadOnlyInput.Enabled = false;
            firstReadOnlyInput.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            firstReadOnlyInput.Location = new System.Drawing.Point(266, 265);
            firstReadOnlyInput.Name = "doubleInputReadOnlyPro2";
            firstReadOnlyInput.Size = new System.Drawing.Size(111, 26);
            firstReadOnlyInput.TabIndex = 30;
            firstReadOnlyInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // headerPanel
            // 
            headerPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            headerPanel.Controls.Add(remarkTextBox);
            headerPanel.Controls.Add(amountLabel);
            headerPanel.Controls.Add(amountTextBox);
            headerPanel.Controls.Add(footerSeparator);
            headerPanel.Controls.Add(cashRegisterInput);
            headerPanel.Controls.Add(noteLabel);
            headerPanel.Controls.Add(changeInput);
            headerPanel.Controls.Add(dueLabel);
            headerPanel.Controls.Add(sideLine);
            headerPanel.Controls.Add(paidAmountInput);
            headerPanel.Controls.Add(totalLabel);
            headerPanel.Controls.Add(leftSeparator);
            headerPanel.Location = new System.Drawing.Point(3, 44);
            headerPanel.Name = "solidEdgedPanel";
            headerPanel.Size = new System.Drawing.Size(326, 263);
            headerPanel.TabIndex = 21;
            // 
            // remarkTextBox
            // 
            remarkTextBox.Border.Class = "TextBoxBorder";
            remarkTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            remarkTextBox.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            remarkTextBox.Location = new System.Drawing.Point(97, 209);
            remarkTextBox.Name = "textBoxX8";
            remarkTextBox.ReadOnly = true;
            remarkTextBox.Size = new System.Drawing.Size(190, 35);
            remarkTextBox.TabIndex = 37;
            remarkTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // amountLabel
            // 
            amountLabel.BackgroundStyle.Class = "";
            amountLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            amountLabel.Location = new System.Drawing.Point(11, 171);
            amountLabel.Name = "mercatorLabelX1";
            amountLabel.Size = new System.Drawing.Size(64, 23);
            amountLabel.TabIndex = 36;
            amountLabel.Text = "cls.rckg";
            amountLabel.Text0 = "";
            amountLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            amountLabel.TextE = "RÜCKGELD";
            amountLabel.TextN = "Cashback";
            // 
            // amountTextBox
            // 
            amountTextBox.Border.Class = "TextBoxBorder";
            amountTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            amountTextBox.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            amountTextBox.Location = new System.Drawing.Point(97, 162);
            amountTextBox.Name = "textBoxX7";
            amountTextBox.ReadOnly = true;
            amountTextBox.Size = new System.Drawing.Size(190, 35);
            amountTextBox.TabIndex = 35;
            amountTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // footerSeparator
            // 
            footerSeparator.BackColor = System.Drawing.SystemColors.Control;
            footerSeparator.Location = new System.Drawing.Point(176, 144);
            footerSeparator.Name = "mercatorLine11";
            footerSeparator.Orientation = RennoRio._BaseClasses.LineOrientation.Horiz;
            footerSeparator.Size = new System.Drawing.Size(111, 2);
            footerSeparator.TabIndex = 29;
            footerSeparator.TabStop = false;
            footerSeparator.Text = "mercatorLine6";
            // 
            // cashRegisterInput
            // 
            cashRegisterInput.Border.Class = "TextBoxBorder";
            cashRegisterInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            cashRegisterInput.Enabled = false;
            cashRegisterInput.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cashRegisterInput.Location = new System.Drawing.Point(176, 106);
            cashRegisterInput.Name = "doubleInputReadOnlyPro1";
            cashRegisterInput.Size = new System.Drawing.Size(111, 26);
            cashRegisterInput.TabIndex = 34;
            cashRegisterInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // noteLabel
            // 
            noteLabel.BackgroundStyle.Class = "";
            noteLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            noteLabel.Location = new System.Drawing.Point(39, 108);
            noteLabel.Name = "HuwLabel";
            noteLabel.Size = new System.Drawing.Size(131, 23);
            noteLabel.TabIndex = 33;
            noteLabel.Text = "50% Honorar";
            noteLabel.Text0 = "";
            noteLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            noteLabel.TextE = "AO incl. VAT";
            noteLabel.TextN = "AO inkl.MwSt";
            // 
            // changeInput
            // 
            changeInput.Border.Class = "TextBoxBorder";
            changeInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            changeInput.Enabled = false;
            changeInput.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            changeInput.Location = new System.Drawing.Point(176, 74);
            changeInput.Name = "bindableDoubleInput1";
            changeInput.Size = new System.Drawing.Size(111, 26);
            changeInput.Source = StringTable.StringPool.GetString(135946);
            changeInput.TabIndex = 32;
            changeInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // dueLabel
            // 
            dueLabel.BackgroundStyle.Class = "";
            dueLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            dueLabel.Location = new System.Drawing.Point(39, 76);
            dueLabel.Name = "mercatorLabelX8";
            dueLabel.Size = new System.Drawing.Size(131, 23);
            dueLabel.TabIndex = 31;
            dueLabel.Text = "50% Fee";
            dueLabel.Text0 = "";
            dueLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            dueLabel.TextE = "AO Fee";
            dueLabel.TextN = "AO Honorar";
            // 
            // sideLine
            // 
            sideLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            sideLine.BackColor = System.Drawing.SystemColors.Control;
            sideLine.LineColor = System.Drawing.Color.Gray;
            sideLine.Location = new System.Drawing.Point(3, 51);
            sideLine.Name = "mercatorLine6";
            sideLine.Orientation = RennoRio._BaseClasses.LineOrientation.Horiz;
            sideLine.Size = new System.Drawing.Size(325, 7);
            sideLine.TabIndex = 30;
            sideLine.TabStop = false;
            sideLine.Text = "mercatorLine6";
            // 
            // paidAmountInput
            // 
            paidAmountInput.Border.Class = "TextBoxBorder";
            paidAmountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            paidAmountInput.Enabled = false;
            paidAmountInput.Location = new System.Drawing.Point(176, 20);
            paidAmountInput.Name = "bindableDoubleInput7";
            paidAmountInput.Size = new System.Drawing.Size(111, 20);
            paidAmountInput.Source = StringTable.StringPool.GetString(219573);
            paidAmountInput.TabIndex = 29;
            paidAmountInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // totalLabel
            // 
            totalLabel.BackgroundStyle.Class = "";
            totalLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            totalLabel.Location = new System.Drawing.Point(39, 17);
            totalLabel.Name = "mercatorLabelX9";
            totalLabel.Size = new System.Drawing.Size(131, 23);
            totalLabel.TabIndex = 1;
            totalLabel.Text = "Assemubrechnung";
            totalLabel.Text0 = "";
            totalLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            totalLabel.TextE = "Value AOs";
            totalLabel.TextN = "Wertsumme Aufträge";
            // 
            // leftSeparator
            // 
            leftSeparator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            leftSeparator.BackColor = System.Drawing.SystemColors.Control;
            leftSeparator.LineColor = System.Drawing.Color.Gray;
            leftSeparator.Location = new System.Drawing.Point(0, -1);
            leftSeparator.Name = "mercatorLine2";
            leftSeparator.Orientation = RennoRio._BaseClasses.LineOrientation.Horiz;
            leftSeparator.Size = new System.Drawing.Size(325, 7);
            leftSeparator.TabIndex = 0;
            leftSeparator.TabStop = false;
            leftSeparator.Text = "mercatorLine2";
            // 
            // inputsPanel
            // 
            inputsPanel.Controls.Add(countLabel);
            inputsPanel.Controls.Add(countInput);
            inputsPanel.Controls.Add(firstCombo);
            inputsPanel.Controls.Add(secondCombo);
            inputsPanel.Controls.Add(thirdCombo);
            inputsPanel.Controls.Add(fourthCombo);
            inputsPanel.Controls.Add(fifthCombo);
            inputsPanel.Controls.Add(sixthCombo);
            inputsPanel.Controls.Add(seventhCombo);
            inputsPanel.Controls.Add(eighthCombo);
            inputsPanel.Controls.Add(ninthCombo);
            inputsPanel.Controls.Add(bottomLine);
            inputsPanel.Controls.Add(firstPaymentLabel);
            inputsPanel.Controls.Add(secondPaymentLabel);
            inputsPanel.Controls.Add(firstReadOnlyInput);
            inputsPanel.Controls.Add(thirdPaymentLabel);
            inputsPanel.Controls.Add(fourthPaymentLabel);
            inputsPanel.Controls.Add(fifthPaymentLabel);
            inputsPanel.Controls.Add(firstAmountInput);
            inputsPanel.Controls.Add(ninthPaymentLabel);
            inputsPanel.Controls.Add(balanceInput);
            inputsPanel.Controls.Add(eighthPaymentLabel);
            inputsPanel.Controls.Add(creditInput);
            inputsPanel.Controls.Add(seventhPaymentLabel);
            inputsPanel.Controls.Add(adjustmentInput);
            inputsPanel.Controls.Add(sixthPaymentLabel);
            inputsPanel.Controls.Add(roundingInput);
            inputsPanel.Controls.Add(amountDueInput);
            inputsPanel.Controls.Add(surchargeInput);
            inputsPanel.Controls.Add(feeInput);
            inputsPanel.Controls.Add(taxInput);
            inputsPanel.Dock = System.Windows.Forms.DockStyle.Left;
            inputsPanel.Location = new System.Drawing.Point(0, 0);
            inputsPanel.Name = "solidEdgedPanel2";
            inputsPanel.Size = new System.Drawing.Size(390, 310);
            inputsPanel.TabIndex = 0;
            // 
            // countLabel
            // 
            countLabel.AutoSize = true;
            countLabel.BackgroundStyle.Class = "";
            countLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            countLabel.Location = new System.Drawing.Point(14, 253);
            countLabel.Name = "mercatorLabelX14";
            countLabel.Size = new System.Drawing.Size(54, 15);
            countLabel.TabIndex = 28;
            countLabel.Text = "m2/Users";
            countLabel.Text0 = "";
            countLabel.TextE = "Area in m2";
            countLabel.TextN = "Anz. Nutzer*innen/Std";
            countLabel.SizeChanged += new System.EventHandler(PositionCountInput);
            // 
            // countInput
            // 
            countInput.BackgroundStyle.Class = StringTable.StringPool.GetString(9244);
            countInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            countInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            countInput.Increment = 0;
            countInput.Location = new System.Drawing.Point(14, 273);
            countInput.MinValue = 0;
            countInput.Name = "InstaValC";
            countInput.ShowUpDown = true;
            countInput.Size = new System.Drawing.Size(60, 20);
            countInput.Source = StringTable.StringPool.GetString(142609);
            countInput.TabIndex = 29;
            countInput.Enter += new System.EventHandler(OnCountInputValidating);
            countInput.Leave += new System.EventHandler(OnCountInputValidated);
            // 
            // firstCombo
            // 
            firstCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            firstCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            firstCombo.DisplayMember = "Text";
            firstCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            firstCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            firstCombo.FormattingEnabled = true;
            firstCombo.ItemHeight = 14;
            firstCombo.Location = new System.Drawing.Point(178, 222);
            firstCombo.Name = "InstaHuw";
            firstCombo.Size = new System.Drawing.Size(70, 20);
            firstCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            firstCombo.TabIndex = 25;
            firstCombo.SelectedValueChangedAfterValidated += new RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedHandler(OnPaymentTypeChanged);
            firstCombo.Enter += new System.EventHandler(UpdateComboHighlight);
            firstCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboEnterFocusAmount);
            firstCombo.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // secondCombo
            // 
            secondCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            secondCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            secondCombo.DisplayMember = "Text";
            secondCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            secondCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            secondCombo.FormattingEnabled = true;
            secondCombo.ItemHeight = 14;
            secondCombo.Location = new System.Drawing.Point(178, 196);
            secondCombo.Name = "Insta8";
            secondCombo.Size = new System.Drawing.Size(70, 20);
            secondCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            secondCombo.TabIndex = 22;
            secondCombo.SelectedValueChangedAfterValidated += new RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedHandler(OnPaymentTypeChanged);
            secondCombo.Enter += new System.EventHandler(UpdateComboHighlight);
            secondCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboEnterFocusAmount);
            secondCombo.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // thirdCombo
            // 
            thirdCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            thirdCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            thirdCombo.DisplayMember = "Text";
            thirdCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            thirdCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            thirdCombo.FormattingEnabled = true;
            thirdCombo.ItemHeight = 14;
            thirdCombo.Location = new System.Drawing.Point(178, 170);
            thirdCombo.Name = "Insta7";
            thirdCombo.Size = new System.Drawing.Size(70, 20);
            thirdCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            thirdCombo.TabIndex = 19;
            thirdCombo.SelectedValueChangedAfterValidated += new RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedHandler(OnPaymentTypeChanged);
            thirdCombo.Enter += new System.EventHandler(UpdateComboHighlight);
            thirdCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboEnterFocusAmount);
            thirdCombo.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // fourthCombo
            // 
            fourthCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            fourthCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            fourthCombo.DisplayMember = "Text";
            fourthCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            fourthCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            fourthCombo.FormattingEnabled = true;
            fourthCombo.ItemHeight = 14;
            fourthCombo.Location = new System.Drawing.Point(178, 144);
            fourthCombo.Name = "Insta6";
            fourthCombo.Size = new System.Drawing.Size(70, 20);
            fourthCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            fourthCombo.TabIndex = 16;
            fourthCombo.SelectedValueChangedAfterValidated += new RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedHandler(OnPaymentTypeChanged);
            fourthCombo.Enter += new System.EventHandler(UpdateComboHighlight);
            fourthCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboEnterFocusAmount);
            fourthCombo.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // fifthCombo
            // 
            fifthCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            fifthCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            fifthCombo.DisplayMember = "Text";
            fifthCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            fifthCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            fifthCombo.FormattingEnabled = true;
            fifthCombo.ItemHeight = 14;
            fifthCombo.Location = new System.Drawing.Point(178, 118);
            fifthCombo.Name = "Insta5";
            fifthCombo.Size = new System.Drawing.Size(70, 20);
            fifthCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            fifthCombo.TabIndex = 13;
            fifthCombo.SelectedValueChangedAfterValidated += new RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedHandler(OnPaymentTypeChanged);
            fifthCombo.Enter += new System.EventHandler(UpdateComboHighlight);
            fifthCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboEnterFocusAmount);
            fifthCombo.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // sixthCombo
            // 
            sixthCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            sixthCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            sixthCombo.DisplayMember = "Text";
            sixthCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            sixthCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            sixthCombo.FormattingEnabled = true;
            sixthCombo.ItemHeight = 14;
            sixthCombo.Location = new System.Drawing.Point(178, 92);
            sixthCombo.Name = "Insta4";
            sixthCombo.Size = new System.Drawing.Size(70, 20);
            sixthCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            sixthCombo.TabIndex = 10;
            sixthCombo.SelectedValueChangedAfterValidated += new RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedHandler(OnPaymentTypeChanged);
            sixthCombo.Enter += new System.EventHandler(UpdateComboHighlight);
            sixthCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboEnterFocusAmount);
            sixthCombo.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // seventhCombo
            // 
            seventhCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            seventhCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            seventhCombo.DisplayMember = "Text";
            seventhCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            seventhCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            seventhCombo.FormattingEnabled = true;
            seventhCombo.ItemHeight = 14;
            seventhCombo.Location = new System.Drawing.Point(178, 66);
            seventhCombo.Name = "Insta3";
            seventhCombo.Size = new System.Drawing.Size(70, 20);
            seventhCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            seventhCombo.TabIndex = 7;
            seventhCombo.SelectedValueChangedAfterValidated += new RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedHandler(OnPaymentTypeChanged);
            seventhCombo.Enter += new System.EventHandler(UpdateComboHighlight);
            seventhCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboEnterFocusAmount);
            seventhCombo.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // eighthCombo
            // 
            eighthCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            eighthCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            eighthCombo.DisplayMember = "Text";
            eighthCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            eighthCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            eighthCombo.FormattingEnabled = true;
            eighthCombo.ItemHeight = 14;
            eighthCombo.Location = new System.Drawing.Point(178, 40);
            eighthCombo.Name = "Insta2";
            eighthCombo.Size = new System.Drawing.Size(70, 20);
            eighthCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            eighthCombo.TabIndex = 4;
            eighthCombo.SelectedValueChangedAfterValidated += new RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedHandler(OnPaymentTypeChanged);
            eighthCombo.Enter += new System.EventHandler(UpdateComboHighlight);
            eighthCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboEnterFocusAmount);
            eighthCombo.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // ninthCombo
            // 
            ninthCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            ninthCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            ninthCombo.DisplayMember = "Text";
            ninthCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            ninthCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ninthCombo.FormattingEnabled = true;
            ninthCombo.ItemHeight = 14;
            ninthCombo.Location = new System.Drawing.Point(178, 14);
            ninthCombo.Name = "Insta1";
            ninthCombo.Size = new System.Drawing.Size(70, 20);
            ninthCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            ninthCombo.TabIndex = 1;
            ninthCombo.SelectedValueChangedAfterValidated += new RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedHandler(OnPaymentTypeChanged);
            ninthCombo.Enter += new System.EventHandler(UpdateComboHighlight);
            ninthCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(OnComboEnterFocusAmount);
            ninthCombo.Leave += new System.EventHandler(ClearComboHighlight);
            // 
            // bottomLine
            // 
            bottomLine.BackColor = System.Drawing.SystemColors.Control;
            bottomLine.Location = new System.Drawing.Point(266, 253);
            bottomLine.Name = "mercatorLine12";
            bottomLine.Orientation = RennoRio._BaseClasses.LineOrientation.Horiz;
            bottomLine.Size = new System.Drawing.Size(111, 2);
            bottomLine.TabIndex = 27;
            bottomLine.TabStop = false;
            bottomLine.Text = "mercatorLine6";
            // 
            // footerPanel
            // 
            footerPanel.Controls.Add(topLine);
            footerPanel.Controls.Add(captionLabel);
            footerPanel.Controls.Add(headerPanel);
            footerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            footerPanel.Location = new System.Drawing.Point(390, 0);
            footerPanel.Name = "solidEdgedPanel";
            footerPanel.Size = new System.Drawing.Size(332, 310);
            footerPanel.TabIndex = 1;
            // 
            // PaymentsClassic
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(footerPanel);
            Controls.Add(inputsPanel);
            Name = "PaymentsClassic";
            Size = new System.Drawing.Size(722, 310);
            Resize += new System.EventHandler(ResizeDivider);
            ((System.ComponentModel.ISupportInitialize)amountDueInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)feeInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)taxInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)surchargeInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)roundingInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)adjustmentInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)creditInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)balanceInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)firstAmountInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)firstReadOnlyInput).EndInit();
            headerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)cashRegisterInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)changeInput).EndInit();
            ((System.ComponentModel.ISupportInitialize)paidAmountInput).EndInit();
            inputsPanel.ResumeLayout(false);
            inputsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)countInput).EndInit();
            footerPanel.ResumeLayout(false);
            footerPanel.PerformLayout();
            ResumeLayout(false);

        }
    }
}

namespace Dialogs2
{
    /// <summary>
    /// Asks for a valuation date and a value from ValueComboBox; OK closes the dialog only once a
    /// value is selected, Cancel always closes it with DialogResult.Cancel.
    /// </summary>
    internal class DatePickerDialog : RennoRio._BaseClasses.BaseForm2007
    {
        System.ComponentModel.IContainer components;

        /// <summary>
        /// Being public and named CancelButton, this field hides Form.CancelButton, which is why
        /// InitializeComponent assigns base.CancelButton explicitly so Escape triggers it.
        /// </summary>
        public DevComponents.DotNetBar.ButtonX CancelButton;
        public DevComponents.DotNetBar.ButtonX OkButton;
        DevComponents.DotNetBar.PanelEx MessagePanel;
        System.Windows.Forms.PictureBox IconPictureBox;
        RennoRio._BaseClasses.TorlevikLabelX ValueLabel;
        RennoRio._BaseClasses.TorlevikLabelX DateLabel;

        /// <summary>
        /// Internal, so code in the same assembly can enable and fill ValueComboBox before
        /// ShowDialog and read both values afterwards.
        /// </summary>
        internal RennoRio._BaseClasses.MercatorDateTimeInput DateInput;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx ValueComboBox;

        public DatePickerDialog()
        {
            InitializeComponent();
            // InitializeComponent gives the picture box no image and the panel no text, so both
            // are filled in here.
            IconPictureBox.Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(MessagePanel);
            MessagePanel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Cliquez sur le bouton pour démarrer le traitement", "Click the button to start processing", "Cliquez sur le bouton pour démarrer le traitement : ne fonctionne pas");
            CancelButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
            // Replaces the 31/12/2099 designer value, so the dialog always opens on today.
            DateInput.Value = System.DateTime.Today;
        }

        void OkButton_Click(object sender, System.EventArgs e)
        {
            // With nothing selected the dialog stays open and focus moves to the combo box.
            // ValueComboBox starts disabled, so callers must enable and fill it before OK can
            // succeed.
            if (ValueComboBox.SelectedValue == null)
            {
                bool c = ValueComboBox.Focus();
                return;
            }

            // Assigning DialogResult on a modal form closes it. OkButton has no DialogResult of
            // its own, which is what lets the null check above keep the dialog open.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        void DateInput_ButtonCustomClick(object sender, System.EventArgs e)
        {
            // This cast ties the handler to MercatorDateTimeInput senders; here it is wired only
            // to DateInput.
            var dateInput = (RennoRio._BaseClasses.MercatorDateTimeInput)sender;
            // The custom button sets 31/12/2999 to mean "no end", so consumers must treat that
            // date as open-ended.
            dateInput.Value = new System.DateTime(2999, 12, 31);
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless something assigns it, so the check avoids a
            // NullReferenceException.
            if (disposing) { if (components != null) components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the property setup, so controls
        /// are not initialised or laid out half-configured.
        /// </summary>
        void InitializeComponent()
        {
            CancelButton = new DevComponents.DotNetBar.ButtonX();
            OkButton = new DevComponents.DotNetBar.ButtonX();
            MessagePanel = new DevComponents.DotNetBar.PanelEx();
            IconPictureBox = new System.Windows.Forms.PictureBox();
            ValueLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            DateLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            DateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            ValueComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)DateInput).BeginInit();
            SuspendLayout();
            CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            CancelButton.Location = new System.Drawing.Point(165, 145);
            CancelButton.Name = "CancelButton";
            CancelButton.Size = new System.Drawing.Size(77, 24);
            CancelButton.TabIndex = 8;
            CancelButton.Text = "Cancel";
            OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            OkButton.Location = new System.Drawing.Point(82, 145);
            OkButton.Name = "OkButton";
            OkButton.Size = new System.Drawing.Size(77, 24);
            OkButton.TabIndex = 7;
            OkButton.Text = "OK";
            OkButton.Click += OkButton_Click;
            MessagePanel.AntiAlias = false;
            MessagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            MessagePanel.Location = new System.Drawing.Point(55, 19);
            MessagePanel.Name = "MessagePanel";
            MessagePanel.Size = new System.Drawing.Size(260, 36);
            MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            MessagePanel.Style.BorderWidth = 0;
            MessagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ButtonText;
            MessagePanel.Style.GradientAngle = 90;
            MessagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            MessagePanel.Style.WordWrap = true;
            MessagePanel.TabIndex = 0;
            IconPictureBox.BackColor = System.Drawing.Color.Transparent;
            IconPictureBox.Location = new System.Drawing.Point(12, 12);
            IconPictureBox.Name = "IconPictureBox";
            IconPictureBox.Size = new System.Drawing.Size(32, 32);
            IconPictureBox.TabIndex = 27;
            IconPictureBox.TabStop = false;
            ValueLabel.BackgroundStyle.Class = "";
            ValueLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            ValueLabel.Location = new System.Drawing.Point(35, 96);
            ValueLabel.Name = "ValueLabel";
            ValueLabel.Size = new System.Drawing.Size(141, 23);
            ValueLabel.TabIndex = 3;
            ValueLabel.Text = "Coût du revenu à l'hectare";
            ValueLabel.Text0 = "";
            ValueLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            ValueLabel.TextE = "Last valuation";
            ValueLabel.TextN = "Кадастровая стоимость";
            DateLabel.BackgroundStyle.Class = "";
            DateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            DateLabel.Location = new System.Drawing.Point(35, 67);
            DateLabel.Name = "DateLabel";
            DateLabel.Size = new System.Drawing.Size(141, 23);
            DateLabel.TabIndex = 1;
            DateLabel.Text = "Date d\'évaluation cadastrale";
            DateLabel.Text0 = "";
            DateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            DateLabel.TextE = "Last valuation date";
            DateLabel.TextN = "Кадастровая дата";
            DateInput.AutoAdvance = true;
            DateInput.BackgroundStyle.Class = "DateTimeInputBackground";
            DateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            DateInput.ButtonCustom.Image = Resources2.infini;
            DateInput.ButtonCustom.Visible = true;
            DateInput.ButtonDropDown.Visible = true;
            DateInput.CustomFormat = "dd/MM/yyyy";
            DateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
            DateInput.IsPopupCalendarOpen = false;
            DateInput.Location = new System.Drawing.Point(187, 70);
            DateInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            DateInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            DateInput.MonthCalendar.BackgroundStyle.Class = "";
            DateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            DateInput.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            DateInput.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            DateInput.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            DateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            DateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            DateInput.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            DateInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            DateInput.MonthCalendar.MarkedDates = new System.DateTime[0];
            DateInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            DateInput.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBackground2;
            DateInput.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            DateInput.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBackground;
            DateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            DateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            DateInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            DateInput.Name = "DateInput";
            DateInput.Size = new System.Drawing.Size(104, 20);
            DateInput.TabIndex = 2;
            DateInput.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            DateInput.ButtonCustomClick += DateInput_ButtonCustomClick;
            ValueComboBox.DisplayMember = "Text";
            ValueComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            ValueComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ValueComboBox.Enabled = false;
            ValueComboBox.FormattingEnabled = true;
            ValueComboBox.ItemHeight = 14;
            ValueComboBox.Location = new System.Drawing.Point(187, 99);
            ValueComboBox.Name = "ValueComboBox";
            ValueComboBox.Size = new System.Drawing.Size(104, 20);
            ValueComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            ValueComboBox.TabIndex = 4;
            AcceptButton = OkButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = CancelButton;
            ClientSize = new System.Drawing.Size(327, 191);
            Controls.Add(ValueComboBox);
            Controls.Add(DateInput);
            Controls.Add(ValueLabel);
            Controls.Add(DateLabel);
            Controls.Add(CancelButton);
            Controls.Add(OkButton);
            Controls.Add(MessagePanel);
            Controls.Add(IconPictureBox);
            DoubleBuffered = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "DatePickerDialog";
            ((System.ComponentModel.ISupportInitialize)IconPictureBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)DateInput).EndInit();
            ResumeLayout(false);
        }
    }
}

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    public class GescomAskSubscriptionsGeneration : RennoRio.Forms.Gescom.GescomDialogs.GescomAskAutomaticProcedures
    {
        internal GescomAskSubscriptionsGeneration.GescomAskSubscriptionsGenerationRet GenerationResult;
        
        private RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA;
        
        private bool origSequencesFiltered;
        
        private System.ComponentModel.IContainer components;
        
        private RennoRio.Forms.Gescom.GescomDialogs.GescomAskSubscriptionsGenerationPanel generationPanel;

        public GescomAskSubscriptionsGeneration(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA) : 
                base(typeVA, GetTitle(typeVA), 6, 1)
        {
            this.typeVA = typeVA;
            this.InitializeComponent();
            this.Text = "";
            this.generationPanel.LoadVatTypes(typeVA);
        }
        
        public RennoRio._BaseClasses.ComboBoxExReadOnly ComboTypeDest
        {
            get
            {
                return this.generationPanel.comboVatType;
            }
        }
        
        public RennoRio._BaseClasses.ComboBoxExReadOnly ComboLabelPer
        {
            get
            {
                return this.generationPanel.comboPeriodKind;
            }
        }
        
        public RennoRio._BaseClasses.MonthYearTextBox MonthYearTextBox
        {
            get
            {
                return this.generationPanel.monthPeriod1;
            }
        }
        
        public RennoRio._BaseClasses.WeekYearTextBox WeekYearTextBox
        {
            get
            {
                return this.generationPanel.weekPeriod1;
            }
        }
        
        public RennoRio.Engine.Gescom.Billing.TypeVAEnum TypeVA
        {
            get
            {
                return this.typeVA;
            }
        }
        
        private static string GetTitle(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA)
        {
            if ((typeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale))
            {
                return _Divers.Iif_langue(RennoRio.Globals.Langue, StringTable.StringPool.GetString(698356), StringTable.StringPool.GetString(698433), StringTable.StringPool.GetString(698496));
            }
            else
            {
                return _Divers.Iif_langue(RennoRio.Globals.Langue, StringTable.StringPool.GetString(698563), StringTable.StringPool.GetString(698640), StringTable.StringPool.GetString(698713));
            }
        }
        
        private void GescomAskSubscriptionsGeneration_Load(object sender, System.EventArgs e)
        {
            this.generationPanel.BackColor = base.BackColor;
            this.labelSequencDest.Text = _Divers.Iif_langue(RennoRio.Globals.Langue, StringTable.StringPool.GetString(698790), StringTable.StringPool.GetString(698821), StringTable.StringPool.GetString(698852));
            this.generationPanel.comboVatType.SelectedValueChanged += new System.EventHandler(this.comboVatType_SelectedValueChanged);
            if (((RennoRio.Globals.MainInstance.Customizer != null) 
                        && (RennoRio.Globals.MainInstance.Customizer is RennoRio.ICustomizers.IDialogLoadCustomizer)))
            {
                RennoRio.ICustomizers.IDialogLoadCustomizer customizer = ((RennoRio.ICustomizers.IDialogLoadCustomizer)(RennoRio.Globals.MainInstance.Customizer));
                customizer.DialogLoadCustomize(this);
            }
        }
        
        private void comboVatType_SelectedValueChanged(object sender, System.EventArgs e)
        {
            if ((this.generationPanel.comboVatType.SelectedValue == null))
            {
                return;
            }
            this.DestSequenceTree.DataSource = MercatorApi.Api.DataTableFilter(this.dt_sequenc, (StringTable.StringPool.GetString(23590) 
                            + this.generationPanel.comboVatType.SelectedValue.ToString()));
        }
        
        private void DestSequenceTree_SelectedValueChanged(object sender, System.EventArgs e)
        {
            string allowedOrigins = null;
            if ((this.DestSequenceTree.SelectedValue != null))
            {
                System.Data.DataRow[] rows = this.dt_sequenc.Select(string.Format(StringTable.StringPool.GetString(367798), MercatorApi.Api.UnquoteSql(this.DestSequenceTree.SelectedValue.ToString())));
                if ((rows.Length > 0))
                {
                    allowedOrigins = rows[0][StringTable.StringPool.GetString(697695)].ToString();
                }
            }
            if (!string.IsNullOrEmpty(allowedOrigins))
            {
                string[] parts = allowedOrigins.Split(new char[] {
                            '/'}, System.StringSplitOptions.RemoveEmptyEntries);
                string[] origins = parts;
                System.Text.StringBuilder filter = new System.Text.StringBuilder();
                if ((origins.Length == 0))
                {
                    filter.Append(StringTable.StringPool.GetString(697716));
                }
                else
                {
                    filter.AppendFormat(StringTable.StringPool.GetString(698895), this._typeSequencOrig);
                    for (int i = 0; (i < origins.Length); i = (i + 1))
                    {
                        if ((i > 0))
                        {
                            filter.Append(StringTable.StringPool.GetString(578408));
                        }
                        filter.AppendFormat(StringTable.StringPool.GetString(697794), MercatorApi.Api.UnquoteSql(origins[i]).Trim());
                    }
                    filter.Append(StringTable.StringPool.GetString(16911));
                }
                this.OrigSequenceTree.DataSource = MercatorApi.Api.DataTableFilter(this.dt_sequenc, filter.ToString());
                this.origSequencesFiltered = true;
                this.OrigSequenceTree.AdvTree.Columns[0].Width.Absolute = 45;
                this.OrigSequenceTree.AdvTree.Columns[1].Width.Absolute = ((this.OrigSequenceTree.Width - this.OrigSequenceTree.AdvTree.Columns[0].Width.Absolute) 
                            - 35);
                return;
            }
            if (this.origSequencesFiltered)
            {
                this.OrigSequenceTree.DataSource = MercatorApi.Api.DataTableFilter(this.dt_sequenc, (StringTable.StringPool.GetString(23590) 
                                + this._typeSequencOrig.ToString()));
                this.origSequencesFiltered = false;
                this.OrigSequenceTree.AdvTree.Columns[0].Width.Absolute = 45;
                this.OrigSequenceTree.AdvTree.Columns[1].Width.Absolute = ((this.OrigSequenceTree.Width - this.OrigSequenceTree.AdvTree.Columns[0].Width.Absolute) 
                            - 35);
            }
        }
        
        private void ButtonOk_Click(object sender, System.EventArgs e)
        {
            string whereClause = this.getWhereClause();
            if ((whereClause == null))
            {
                _Divers.FocusError(this.OrigSequenceTree);
                return;
            }
            if ((this.DestSequenceTree.SelectedValue == null))
            {
                _Divers.FocusError(this.DestSequenceTree);
                return;
            }
            if ((this.generationPanel.comboVatType.SelectedValue == null))
            {
                _Divers.FocusError(this.generationPanel.comboVatType);
                return;
            }
            if ((this.generationPanel.comboPeriodKind.SelectedValue == null))
            {
                _Divers.FocusError(this.generationPanel.comboPeriodKind);
                return;
            }
            System.Data.DataRow sequencOrig = this.dt_sequenc.Select(string.Format(StringTable.StringPool.GetString(367798), MercatorApi.Api.UnquoteSql(this.OrigSequenceTree.SelectedValue.ToString())))[0];
            System.Data.DataRow sequencDest = this.dt_sequenc.Select(string.Format(StringTable.StringPool.GetString(367798), MercatorApi.Api.UnquoteSql(this.DestSequenceTree.SelectedValue.ToString())))[0];
            if ((System.Convert.ToInt32(this.generationPanel.comboPeriodKind.SelectedValue) == 1))
            {
                this.GenerationResult = new GescomAskSubscriptionsGeneration.GescomAskSubscriptionsGenerationRet(sequencOrig, sequencDest, whereClause, System.Convert.ToInt32(this.generationPanel.comboVatType.SelectedValue), GescomAskSubscriptionsGeneration.SubscriptionsPeriodTypes.Monthly, 
                        this.generationPanel.monthPeriod1.Value, false);
            }
            else
            {
                this.GenerationResult = new GescomAskSubscriptionsGeneration.GescomAskSubscriptionsGenerationRet(sequencOrig, sequencDest, whereClause, System.Convert.ToInt32(this.generationPanel.comboVatType.SelectedValue), GescomAskSubscriptionsGeneration.SubscriptionsPeriodTypes.Weekly, 
                        this.generationPanel.weekPeriod1.Value, false);
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((this.components != null))
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.generationPanel = new RennoRio.Forms.Gescom.GescomDialogs.GescomAskSubscriptionsGenerationPanel();
            ((System.ComponentModel.ISupportInitialize)(this.DateEndPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateStartPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMaxInput)).BeginInit();
            this.SuspendLayout();
            this.ButtonCancel.Location = new System.Drawing.Point(246, 485);
            this.ButtonOk.Location = new System.Drawing.Point(163, 485);
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            this.DateEndPicker.BackgroundStyle.Class = StringTable.StringPool.GetString(9244);
            this.DateEndPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.ButtonDropDown.Visible = true;
            this.DateEndPicker.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.DateEndPicker.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateEndPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateEndPicker.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateEndPicker.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateEndPicker.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.DateStartPicker.BackgroundStyle.Class = StringTable.StringPool.GetString(9244);
            this.DateStartPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.ButtonDropDown.Visible = true;
            this.DateStartPicker.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.DateStartPicker.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateStartPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateStartPicker.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateStartPicker.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateStartPicker.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.DocMinInput.Border.Class = StringTable.StringPool.GetString(9106);
            this.DocMinInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DocMaxInput.Border.Class = StringTable.StringPool.GetString(9106);
            this.DocMaxInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxTiers.Border.Class = StringTable.StringPool.GetString(9106);
            this.textBoxTiers.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.buttonMaximise.Location = new System.Drawing.Point(446, 477);
            this.OrigSequenceTree.BackgroundStyle.Class = StringTable.StringPool.GetString(9106);
            this.OrigSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.OrigSequenceTree.ButtonDropDown.Visible = true;
            this.DestSequenceTree.BackgroundStyle.Class = StringTable.StringPool.GetString(9106);
            this.DestSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DestSequenceTree.ButtonDropDown.Visible = true;
            this.DestSequenceTree.Location = new System.Drawing.Point(135, 439);
            this.DestSequenceTree.SelectedValueChanged += new System.EventHandler(this.DestSequenceTree_SelectedValueChanged);
            this.labelSequencDest.BackgroundStyle.Class = "";
            this.labelSequencDest.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelSequencDest.Location = new System.Drawing.Point(-2, 436);
            this.generationPanel.Location = new System.Drawing.Point(55, 339);
            this.generationPanel.Name = StringTable.StringPool.GetString(698928);
            this.generationPanel.Size = new System.Drawing.Size(369, 94);
            this.generationPanel.TabIndex = 12;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 521);
            this.Controls.Add(this.generationPanel);
            this.DoubleBuffered = true;
            this.Name = StringTable.StringPool.GetString(699005);
            this.Text = StringTable.StringPool.GetString(699005);
            this.Load += new System.EventHandler(this.GescomAskSubscriptionsGeneration_Load);
            this.Controls.SetChildIndex(this.labelSequencDest, 0);
            this.Controls.SetChildIndex(this.generationPanel, 0);
            this.Controls.SetChildIndex(this.OrigSequenceTree, 0);
            this.Controls.SetChildIndex(this.DestSequenceTree, 0);
            this.Controls.SetChildIndex(this.ButtonOk, 0);
            this.Controls.SetChildIndex(this.ButtonCancel, 0);
            this.Controls.SetChildIndex(this.DateStartPicker, 0);
            this.Controls.SetChildIndex(this.DateEndPicker, 0);
            this.Controls.SetChildIndex(this.DocMinInput, 0);
            this.Controls.SetChildIndex(this.DocMaxInput, 0);
            this.Controls.SetChildIndex(this.textBoxTiers, 0);
            this.Controls.SetChildIndex(this.buttonMaximise, 0);
            ((System.ComponentModel.ISupportInitialize)(this.DateEndPicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateStartPicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMaxInput)).EndInit();
            this.ResumeLayout(false);
        }
        
        public class GescomAskSubscriptionsGenerationRet
        {
            
            private System.Data.DataRow sequencOrig;
            
            private System.Data.DataRow sequencDest;
            
            internal string whereClauseText;
            
            private int documentType;
            
            private RennoRio.Forms.Gescom.GescomDialogs.GescomAskSubscriptionsGeneration.SubscriptionsPeriodTypes periodType;
            
            private string periodStart;
            
            internal bool changeRate;

            public GescomAskSubscriptionsGenerationRet(System.Data.DataRow sequencOrig, System.Data.DataRow sequencDest, string whereClause, int documentType, RennoRio.Forms.Gescom.GescomDialogs.GescomAskSubscriptionsGeneration.SubscriptionsPeriodTypes periodType, string periodStart, bool changeCurrencyRate)
            {
                this.sequencOrig = sequencOrig;
                this.sequencDest = sequencDest;
                this.whereClauseText = whereClause;
                this.documentType = documentType;
                this.periodType = periodType;
                this.periodStart = periodStart;
                this.changeRate = changeCurrencyRate;
            }
            
            public System.Data.DataRow SequencOrig
            {
                get
                {
                    return this.sequencOrig;
                }
            }
            
            public System.Data.DataRow SequencDest
            {
                get
                {
                    return this.sequencDest;
                }
            }
            
            public string WhereClause
            {
                get
                {
                    return this.whereClauseText;
                }
            }
            
            public int DocumentType
            {
                get
                {
                    return this.documentType;
                }
            }
            
            public RennoRio.Forms.Gescom.GescomDialogs.GescomAskSubscriptionsGeneration.SubscriptionsPeriodTypes PeriodType
            {
                get
                {
                    return this.periodType;
                }
            }
            
            public string PeriodStart
            {
                get
                {
                    return this.periodStart;
                }
            }
            
            public bool ChangeCurrencyRate
            {
                get
                {
                    return this.changeRate;
                }
            }
        }
        
        public enum SubscriptionsPeriodTypes
        {
            
            Monthly,
            
            Weekly,
        }
    }
}

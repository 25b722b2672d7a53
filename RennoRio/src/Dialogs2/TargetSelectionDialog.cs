/*
 * Lets the user pick a supplier, general or client record through a lookup box, along with an
 * amount and a date, and closes with OK only when the choice holds up. The constructor sets the
 * record kind from mode, prefills the code and runs the lookup; the radio handlers switch the kind
 * later and clear the code. The lookup's success event fills SelectedRow, or refuses the record
 * when RecipientLists.GetIbanBicList returns an empty string for it. The TextChanged handler drops
 * SelectedRow once the text stops matching it, so _Ok can test SelectedRow and a positive amount
 * before setting DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio;
using RennoRio._BaseClasses;
using System.Data;
using MercatorApi;
using RennoRio.Sig;
using Microsoft.Win32;

namespace Dialogs2
{
	internal class TargetSelectionDialog: RennoRio._BaseClasses.BaseForm2007
	{
        /// <summary>
        /// Filled by the lookup and read by the caller after OK; it may be null when no record has
        /// been found.
        /// </summary>
        internal System.Data.DataRow SelectedRow;
        
        #region Constructeur
        public TargetSelectionDialog( int mode, string initialCode, bool allowClient, string amountFormat )
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            #region Init
            // The form shows the question image from _Divers next to the prompt label.
            pb_Image.Image = _Divers.GetSystemImageQuestion();

            _Divers.ChangeForeColor( pa_Label );

            // Each visible text is picked from three pooled strings by Globals.Langue, so every
            // text set here must keep three variants in the same order.
            pa_Label.Text = _Divers.Iif_langue( Globals.Langue, StringPool.GetString( 1177681 ),
                                                                StringPool.GetString( 1177712 ),
                                                                StringPool.GetString( 1177761 ) );

            // The cancel caption comes from Api instead of the string pool used for the other
            // texts.
            CancelBtn.Text = Api.Iif_langue( Globals.Langue, 1 );

            rb_ManualSearch.Text = _Divers.Iif_langue( Globals.Langue, StringPool.GetString( 30970 ),
                                                                          StringPool.GetString( 137173 ),
                                                                          StringPool.GetString( 137196 ) );

            rb_Gen.Text = _Divers.Iif_langue( Globals.Langue, StringPool.GetString( 1177804 ),
                                                              StringPool.GetString( 1177835 ),
                                                              StringPool.GetString( 1177576 ) );

            // rb_HoursDay is the client choice: its CheckedChanged is wired to
            // rb_CLI_CheckedChanged.
            rb_HoursDay.Text = _Divers.Iif_langue( Globals.Langue, StringPool.GetString( 30987 ),
                                                                   StringPool.GetString( 603242 ),
                                                                   StringPool.GetString( 603253 ) );

            #endregion

            #region Init.
            // A minimum of 0 still lets zero be typed; _Ok is what refuses it, since it requires a
            // value above 0.
            AmountInput.MinValue = 0;
            AmountInput.DisplayFormat = amountFormat;

            // Enabled is set before the mode switch so the client choice can never be picked by
            // hand when clients are not allowed.
            rb_HoursDay.Enabled = allowClient;

            #region r
            // Mode 3 selects suppliers, 1 general cases and 2 clients; any other value keeps the
            // designer default of supplier search with the given code ignored.
            if( mode == 3 )
            {
                // Checking the radio button raises its CheckedChanged handler, which clears the
                // text; the code is therefore assigned only after the button is checked.
                rb_ManualSearch.Checked = true;
                // The kind and filter are set before Text so the lookup that follows searches
                // among suppliers.
                TargetSigInput.TargetSig = _SigEnum.FOU;
                TargetSigInput.TargetFilter = "";
                TargetSigInput.Text = initialCode;
                // The lookup runs here so that a valid initial code fills SelectedRow before the
                // form is shown, letting OK succeed without a new search.
                TargetSigInput.ApplyLookup();
                
            }
            else if( mode == 1 )
            {
                rb_Gen.Checked = true;
                TargetSigInput.TargetSig = _SigEnum.GEN;
                // This filter must stay the same as the one in rb_Gen_CheckedChanged, or a
                // prefilled code and a hand-picked one would be searched in different sets.
                TargetSigInput.TargetFilter = StringPool.GetString( 1176670 );
                TargetSigInput.Text = initialCode;

                // As in mode 3, a code that matches fills SelectedRow through
                // btt_Search_SuccessSearch before the form is shown.
                TargetSigInput.ApplyLookup();
            }
            else if( mode == 2 ) 
            {
                // When clients are not allowed, mode 2 falls through silently and the supplier
                // choice from the designer stays checked, with the initial code dropped.
                if( allowClient )
                {
                    rb_HoursDay.Checked = true;
                    TargetSigInput.TargetSig = _SigEnum.CLI;
                    TargetSigInput.TargetFilter = "";
                    TargetSigInput.Text = initialCode;
                    // The client lookup runs only inside the allowClient test, so a disabled
                    // client choice never gets a record.
                    TargetSigInput.ApplyLookup();
                }
            }

            // The designer date is replaced with today on every opening.
            DateInput.Value = DateTime.Today;
            #endregion

            #endregion
        }
        #endregion

        #region e_Load
        /// <summary>
        /// Runs once, when the form is first loaded, before it is shown.
        /// </summary>
        private void _Load( object sender, System.EventArgs e )
        {
            // The options panel is set back to white at load, whatever colour it holds by then.
            pa_Options.BackColor = Color.White;
        }
        #endregion

        #region e_Shown
        private void _Shown( object sender, System.EventArgs e )
        {
            // With no code yet the cursor starts in the code box; once a code is prefilled it
            // moves on to the hours.
            if( TargetSigInput.Text == "" )
            {
                bool i = TargetSigInput.Focus();
                return;
            }
            else
            {
                // With a prefilled code the user usually only has the amount left to enter.
                AmountInput.Focus();
            }
        }
        #endregion

        #region rb_FOU_CheckedChanged
        /// <summary>
        /// Each radio handler acts only for the button being checked, since unchecking the previous
        /// one also raises CheckedChanged.
        /// </summary>
        private void rb_FOU_CheckedChanged( object sender, System.EventArgs e )
        {
            // Only the button that has just become checked acts.
            if( rb_ManualSearch.Checked )
            {
                TargetSigInput.TargetSig = _SigEnum.FOU;
                TargetSigInput.TargetFilter = "";
                // Clearing the code on every switch stops a code from one kind of record being
                // looked up as another kind.
                TargetSigInput.Text = "";
            }
        }
        #endregion

        #region rb_Gen_CheckedChanged
        private void rb_Gen_CheckedChanged( object sender, System.EventArgs e )
        {
            // Same pattern as rb_FOU_CheckedChanged, with the general kind and its pooled filter.
            if( rb_Gen.Checked )
            {
                TargetSigInput.TargetSig = _SigEnum.GEN;
                TargetSigInput.TargetFilter = StringPool.GetString( 1176670 );
                TargetSigInput.Text = "";
            }
        }
        #endregion

        #region rb_CLI_CheckedChanged
        private void rb_CLI_CheckedChanged( object sender, System.EventArgs e )
        {
            // Runs only when the client choice is enabled and checked, as the constructor disables
            // it unless allowClient is true.
            if( rb_HoursDay.Checked )
            {
                TargetSigInput.TargetSig = _SigEnum.CLI;
                TargetSigInput.TargetFilter = "";
                TargetSigInput.Text = "";
            }
        }
        #endregion

        #region Ok
        private void _Ok( object sender, System.EventArgs e )
        {
            // Both a code and a record found through the lookup are required; typed text that
            // never matched a record leaves SelectedRow null and keeps the dialog open.
            if( TargetSigInput.Text == "" || SelectedRow == null )
            {
                // The code box gets the error focus both when it is empty and when its text never
                // matched a record.
                _Divers.FocusError( TargetSigInput );
                return;
            }
            else if( AmountInput.Value <= 0 )
            {
                // Zero is refused here even though AmountInput allows it as a minimum value.
                _Divers.FocusError( AmountInput );
                return;
            }
            else
            {
                // DialogResult is set only when both checks pass; OkBtn has no DialogResult of its
                // own, so an invalid entry never closes the form.
                base.DialogResult = DialogResult.OK;
            }
        }
        #endregion

        #region e_Clean
        /// <summary>
        /// Runs on every text change, including the ones made by the constructor, the radio
        /// handlers and the lookup itself.
        /// </summary>
        private void Changed( object sender, System.EventArgs e )
        {
            // The search button is available only while the code box is empty.
            TargetSigInput.ButtonCustom.Enabled = TargetSigInput.Text == "";
            // The chosen record is dropped when the text no longer is its code; the lookup itself
            // sets the text to the found code after SelectedRow is filled.
            if( SelectedRow != null && ( TargetSigInput.Text == "" || SelectedRow[ _SigsStatic.SigByModule( TargetSigInput.TargetSig ).Letter1 + "_ID" ].ToString().Trim().ToUpper() != TargetSigInput.Text.Trim().ToUpper() ) )
                SelectedRow = null;
        }
        #endregion

        #region btt_Search_SuccessSearch
        /// <summary>
        /// Raised by the lookup box when a search finds a record; e.IdSig identifies the record and
        /// e.DataRowSig holds its row.
        /// </summary>
        private void btt_Search_SuccessSearch( object sender, RennoRio._BaseClasses.BindableTextBoxTargetSig.SuccessSearchEventArgs e )
        {
            // The row is kept at once so that Changed, run when the lookup writes the found code,
            // compares against this record.
            SelectedRow = e.DataRowSig;

            // SelectedRow is set before the check and cleared again when the record is refused;
            // _Ok only tests that it is non-null, so a later valid search must fill it before OK
            // is trusted.
            if( RecipientLists.GetIbanBicList( TargetSigInput.TargetSig, e.IdSig ) == "" )
            {
                // Only these three kinds get a message; a record of any other kind is refused
                // without one.
                if( e.TargetSig == _SigEnum.GEN )
                {
                    Dialogs.Stop( _Divers.Iif_langue( Globals.Langue, StringPool.GetString( 1176689 ),
                                                                      StringPool.GetString( 1176790 ),
                                                                      StringPool.GetString( 1176885 ) ) );
                }
                else if( e.TargetSig == _SigEnum.FOU )
                {
                    Dialogs.Stop( _Divers.Iif_langue( Globals.Langue, StringPool.GetString( 1176994 ),
                                                                      StringPool.GetString( 1177081 ),
                                                                      StringPool.GetString( 1177164 ) ) );
                }
                else if( e.TargetSig == _SigEnum.CLI )
                {
                    Dialogs.Stop( _Divers.Iif_langue( Globals.Langue, StringPool.GetString( 1177267 ),
                                                                      StringPool.GetString( 1177354 ),
                                                                      StringPool.GetString( 1177425 ) ) );
                }

                // Cancelling the search event tells the lookup box to refuse the record that was
                // just found, after the message has been shown.
                SelectedRow = null;
                e.Cancel = true;

                // Focus is put back on the next timer tick rather than here, because the message
                // box and the lookup still hold focus while this handler runs.
                new TimerOneShot( new System.EventHandler( _FocusWhenQuit ) );
                return;
            }
        }
        #endregion

        #region FocusWhenQuit
        /// <summary>
        /// Called once by the TimerOneShot created after a refused record, which puts the cursor
        /// back in the code box.
        /// </summary>
        private void _FocusWhenQuit( object sender, System.EventArgs e )
        {
            bool i = TargetSigInput.Focus();
        }
        #endregion

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed disposal releases the designer's components container; the base form
            // disposes the rest.
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            // The base dispose must run in both cases so the form's own handle and controls are
            // freed.
            base.Dispose( disposing );
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetSelectionDialog));
            this.CancelBtn = new DevComponents.DotNetBar.ButtonX();
            this.OkBtn = new DevComponents.DotNetBar.ButtonX();
            this.pa_Label = new DevComponents.DotNetBar.PanelEx();
            this.pb_Image = new System.Windows.Forms.PictureBox();
            this.pa_Options = new System.Windows.Forms.Panel();
            this.rb_HoursDay = new System.Windows.Forms.RadioButton();
            this.rb_Gen = new System.Windows.Forms.RadioButton();
            this.rb_ManualSearch = new System.Windows.Forms.RadioButton();
            this.lb_Target = new RennoRio._BaseClasses.TorlevikLabelX();
            this.lb_Amount = new RennoRio._BaseClasses.TorlevikLabelX();
            this.lb_Date = new RennoRio._BaseClasses.TorlevikLabelX();
            this.DateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.TargetSigInput = new RennoRio._BaseClasses.BindableTextBoxTargetSig();
            this.AmountInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Image)).BeginInit();
            this.pa_Options.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DateInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountInput)).BeginInit();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            this.CancelBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(216, 294);
            this.CancelBtn.Name = StringPool.GetString(8806);
            this.CancelBtn.Size = new System.Drawing.Size(77, 24);
            this.CancelBtn.TabIndex = 9;
            this.CancelBtn.Text = StringPool.GetString(8831);
            // 
            // OkBtn
            // 
            this.OkBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.OkBtn.Location = new System.Drawing.Point(133, 294);
            this.OkBtn.Name = StringPool.GetString(8846);
            this.OkBtn.Size = new System.Drawing.Size(77, 24);
            this.OkBtn.TabIndex = 8;
            this.OkBtn.Text = StringPool.GetString(8863);
            this.OkBtn.Click += new System.EventHandler(this._Ok);
            // 
            // pa_Label
            // 
            this.pa_Label.AntiAlias = false;
            this.pa_Label.CanvasColor = System.Drawing.SystemColors.Control;
            this.pa_Label.Location = new System.Drawing.Point(55, 19);
            this.pa_Label.Name = StringPool.GetString(22087);
            this.pa_Label.Size = new System.Drawing.Size(304, 36);
            this.pa_Label.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pa_Label.Style.BorderWidth = 0;
            this.pa_Label.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.pa_Label.Style.GradientAngle = 90;
            this.pa_Label.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.pa_Label.Style.WordWrap = true;
            this.pa_Label.TabIndex = 0;
            // 
            // pb_Image
            // 
            this.pb_Image.BackColor = System.Drawing.Color.Transparent;
            this.pb_Image.Location = new System.Drawing.Point(12, 12);
            this.pb_Image.Name = StringPool.GetString(22106);
            this.pb_Image.Size = new System.Drawing.Size(32, 32);
            this.pb_Image.TabIndex = 27;
            this.pb_Image.TabStop = false;
            // 
            // pa_Options
            // 
            this.pa_Options.BackColor = System.Drawing.Color.White;
            this.pa_Options.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pa_Options.Controls.Add(this.rb_HoursDay);
            this.pa_Options.Controls.Add(this.rb_Gen);
            this.pa_Options.Controls.Add(this.rb_ManualSearch);
            this.pa_Options.Location = new System.Drawing.Point(104, 61);
            this.pa_Options.Name = StringPool.GetString(961568);
            this.pa_Options.Size = new System.Drawing.Size(153, 83);
            this.pa_Options.TabIndex = 2;
            // 
            // rb_HoursDay
            // 
            this.rb_HoursDay.AutoSize = true;
            this.rb_HoursDay.Location = new System.Drawing.Point(16, 54);
            this.rb_HoursDay.Name = StringPool.GetString(1177518);
            this.rb_HoursDay.Size = new System.Drawing.Size(51, 17);
            this.rb_HoursDay.TabIndex = 2;
            this.rb_HoursDay.Text = StringPool.GetString(603253);
            this.rb_HoursDay.UseVisualStyleBackColor = true;
            this.rb_HoursDay.CheckedChanged += new System.EventHandler(this.rb_CLI_CheckedChanged);
            // 
            // rb_Gen
            // 
            this.rb_Gen.AutoSize = true;
            this.rb_Gen.Location = new System.Drawing.Point(16, 31);
            this.rb_Gen.Name = StringPool.GetString(1177547);
            this.rb_Gen.Size = new System.Drawing.Size(101, 17);
            this.rb_Gen.TabIndex = 1;
            this.rb_Gen.Text = StringPool.GetString(1177576);
            this.rb_Gen.UseVisualStyleBackColor = true;
            this.rb_Gen.CheckedChanged += new System.EventHandler(this.rb_Gen_CheckedChanged);
            // 
            // rb_ManualSearch
            // 
            this.rb_ManualSearch.AutoSize = true;
            this.rb_ManualSearch.Checked = true;
            this.rb_ManualSearch.Location = new System.Drawing.Point(16, 8);
            this.rb_ManualSearch.Name = StringPool.GetString(1177605);
            this.rb_ManualSearch.Size = new System.Drawing.Size(79, 17);
            this.rb_ManualSearch.TabIndex = 0;
            this.rb_ManualSearch.TabStop = true;
            this.rb_ManualSearch.Text = StringPool.GetString(137196);
            this.rb_ManualSearch.UseVisualStyleBackColor = true;
            this.rb_ManualSearch.CheckedChanged += new System.EventHandler(this.rb_FOU_CheckedChanged);
            // 
            // lb_Target
            // 
            this.lb_Target.BackgroundStyle.Class = "";
            this.lb_Target.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lb_Target.Location = new System.Drawing.Point(7, 61);
            this.lb_Target.Name = StringPool.GetString(9022);
            this.lb_Target.Size = new System.Drawing.Size(88, 23);
            this.lb_Target.TabIndex = 1;
            this.lb_Target.Text = StringPool.GetString(1176295);
            this.lb_Target.Text0 = "";
            this.lb_Target.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lb_Target.TextE = StringPool.GetString(1176314);
            this.lb_Target.TextN = StringPool.GetString(1176335);
            // 
            // lb_Amount
            // 
            this.lb_Amount.BackgroundStyle.Class = "";
            this.lb_Amount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lb_Amount.Location = new System.Drawing.Point(7, 195);
            this.lb_Amount.Name = StringPool.GetString(8926);
            this.lb_Amount.Size = new System.Drawing.Size(88, 23);
            this.lb_Amount.TabIndex = 4;
            this.lb_Amount.Text = StringPool.GetString(1176409);
            this.lb_Amount.Text0 = "";
            this.lb_Amount.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lb_Amount.TextE = StringPool.GetString(1176430);
            this.lb_Amount.TextN = StringPool.GetString(1176449);
            // 
            // lb_Date
            // 
            this.lb_Date.BackgroundStyle.Class = "";
            this.lb_Date.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lb_Date.Location = new System.Drawing.Point(7, 242);
            this.lb_Date.Name = StringPool.GetString(9387);
            this.lb_Date.Size = new System.Drawing.Size(88, 23);
            this.lb_Date.TabIndex = 6;
            this.lb_Date.Text = StringPool.GetString(696171);
            this.lb_Date.Text0 = "";
            this.lb_Date.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lb_Date.TextE = StringPool.GetString(696171);
            this.lb_Date.TextN = StringPool.GetString(696186);
            // 
            // DateInput
            // 
            this.DateInput.AutoAdvance = true;
            this.DateInput.BackgroundStyle.Class = StringPool.GetString(9244);
            this.DateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateInput.ButtonDropDown.Visible = true;
            this.DateInput.CustomFormat = StringPool.GetString(445983);
            this.DateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.DateInput.IsPopupCalendarOpen = false;
            this.DateInput.Location = new System.Drawing.Point(104, 245);
            this.DateInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.DateInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateInput.MonthCalendar.BackgroundStyle.Class = "";
            this.DateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateInput.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateInput.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.DateInput.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.TabItemBackground2;
            this.DateInput.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateInput.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.TabItemBackground;
            this.DateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.DateInput.Name = StringPool.GetString(938269);
            this.DateInput.Size = new System.Drawing.Size(88, 20);
            this.DateInput.TabIndex = 7;
            this.DateInput.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // TargetSigInput
            // 
            this.TargetSigInput.Border.Class = StringPool.GetString(9106);
            this.TargetSigInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TargetSigInput.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(1176358))));
            this.TargetSigInput.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.TargetSigInput.ButtonCustom.Visible = true;
            this.TargetSigInput.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.TargetSigInput.FormContext = null;
            this.TargetSigInput.Location = new System.Drawing.Point(104, 152);
            this.TargetSigInput.Name = StringPool.GetString(27826);
            this.TargetSigInput.Size = new System.Drawing.Size(100, 20);
            this.TargetSigInput.TabIndex = 3;
            this.TargetSigInput.TargetSig = RennoRio.Sig._SigEnum.FOU;
            this.TargetSigInput.SuccessSearch += new RennoRio._BaseClasses.BindableTextBoxTargetSig.SuccessSearchEventHandler(this.btt_Search_SuccessSearch);
            this.TargetSigInput.TextChanged += new System.EventHandler(this.Changed);
            // 
            // AmountInput
            // 
            this.AmountInput.Border.Class = StringPool.GetString(9106);
            this.AmountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.AmountInput.Location = new System.Drawing.Point(104, 197);
            this.AmountInput.Name = StringPool.GetString(877839);
            this.AmountInput.Size = new System.Drawing.Size(100, 20);
            this.AmountInput.TabIndex = 5;
            this.AmountInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TargetSelectionDialog
            // 
            this.AcceptButton = this.OkBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(428, 329);
            this.Controls.Add(this.AmountInput);
            this.Controls.Add(this.TargetSigInput);
            this.Controls.Add(this.DateInput);
            this.Controls.Add(this.lb_Date);
            this.Controls.Add(this.lb_Amount);
            this.Controls.Add(this.lb_Target);
            this.Controls.Add(this.pa_Options);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.pa_Label);
            this.Controls.Add(this.pb_Image);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = StringPool.GetString(1177634);
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this._Load);
            this.Shown += new System.EventHandler(this._Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pb_Image)).EndInit();
            this.pa_Options.ResumeLayout(false);
            this.pa_Options.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DateInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountInput)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

		#endregion


		#region Déclarations
		/// <summary>
		/// Designer container for non-visual components; it may be null, which Dispose checks.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Public, and set as the form's CancelButton, so Escape closes the form with
        /// DialogResult.Cancel.
        /// </summary>
        public DevComponents.DotNetBar.ButtonX CancelBtn;
        /// <summary>
        /// Set as AcceptButton, so Enter also runs _Ok and the same checks apply.
        /// </summary>
        public DevComponents.DotNetBar.ButtonX OkBtn;
        private DevComponents.DotNetBar.PanelEx pa_Label;
        private System.Windows.Forms.PictureBox pb_Image;
        private System.Windows.Forms.Panel pa_Options;
        private System.Windows.Forms.RadioButton rb_HoursDay;
        private System.Windows.Forms.RadioButton rb_Gen;
        private System.Windows.Forms.RadioButton rb_ManualSearch;
        private RennoRio._BaseClasses.TorlevikLabelX lb_Target;
        private RennoRio._BaseClasses.TorlevikLabelX lb_Amount;
        private RennoRio._BaseClasses.TorlevikLabelX lb_Date;
        /// <summary>
        /// Internal, so code in the same assembly can read the date after OK; it starts at today's
        /// date, set by the constructor.
        /// </summary>
        internal RennoRio._BaseClasses.MercatorDateTimeInput DateInput;
        /// <summary>
        /// Its TargetSig decides both the search kind and the ID column Changed compares against,
        /// so both must change together.
        /// </summary>
        internal RennoRio._BaseClasses.BindableTextBoxTargetSig TargetSigInput;
        /// <summary>
        /// Internal like DateInput; its DisplayFormat comes from the caller's amountFormat
        /// argument.
        /// </summary>
        internal RennoRio._BaseClasses.DoubleInputReadOnlyPro AmountInput;
        #endregion

    }
}

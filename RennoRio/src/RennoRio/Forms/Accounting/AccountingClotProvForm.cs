/*
 * A modal dialog that asks the user to confirm creating the base of a provisions period, then
 * returns OK or Cancel. The constructor stores the period start, sets the captions and the length
 * limit, and sets up the two option boxes from its arguments and global parameters. Once the form
 * is shown, and only if the account list has more than one row, each new account selection runs a
 * query and writes a computed number into AmountInput. The confirm button checks the date code,
 * may ask the user to accept a code outside the year, and then requires both combo selections
 * before closing with OK. Because the controls are internal, other code in the assembly can fill
 * and read them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.Sig;
using MercatorApi;
namespace RennoRio.Forms.Accounting
{
	/// <summary>
	/// Confirmation dialog for creating the base of a provisions period. It returns DialogResult.OK
	/// only after its checks pass.
	/// </summary>
	public class AccountingClotProvForm : RennoRio._BaseClasses.BaseForm
	{
		/// <summary>
		/// Start of the period, used to derive the next number.
		/// </summary>
		private DateTime dt_debut;
		private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX22;
		private DevComponents.DotNetBar.ButtonX button1;
		private DevComponents.DotNetBar.ButtonX button2;
		/// <summary>
		/// This container is released in Dispose if it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// This box, TopFirstRightTextBox, TopSecondRightTextBox and TopThirdTextBox are read-only
		/// boxes in groupBox1; the form itself never writes to them.
		/// </summary>
		internal RennoRio._BaseClasses.BindableTextBox TopFirstTextBox;
		internal RennoRio._BaseClasses.BindableTextBox TopFirstRightTextBox;
		internal RennoRio._BaseClasses.BindableComboBox TypeComboBox;
		/// <summary>
		/// Read-only, limited by the designer to 0 through 9999999999, and written only by the
		/// account selection handler.
		/// </summary>
		internal RennoRio._BaseClasses.Integer64InputReadOnlyPro AmountInput;
		private System.Windows.Forms.GroupBox groupBox1;
		private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX6;
		private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX15;
		private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX9;
		private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX4;
		private System.Windows.Forms.GroupBox groupBox2;
		private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX20;
		internal RennoRio._BaseClasses.BindableTextBox TopSecondRightTextBox;
		private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX21;
		internal RennoRio._BaseClasses.BindableTextBox TopThirdTextBox;
		internal RennoRio._BaseClasses.BindableDateTimeBox DateBox;
		private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX2;
		/// <summary>
		/// Its DataSource must be a DataTable by the time the form is shown, because the Shown
		/// handler casts it and counts its rows.
		/// </summary>
		internal RennoRio._BaseClasses.BindableComboBox AccountComboBox;
		private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX19;
		/// <summary>
		/// Input is forced to upper case, and confirming requires a value that is not blank.
		/// </summary>
		internal RennoRio._BaseClasses.BindableTextBoxTargetSig TargetSignatureBox;
		private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX7;
		internal RennoRio._BaseClasses.BindableTextBox DescriptionTextBox;
		internal RennoRio._BaseClasses.BindableTextBox ValueTextBox;
		private RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX5;
		internal RennoRio._BaseClasses.CheckBoxX ChangeSequenceCheckBox;
		/// <summary>
		/// Hidden by the designer; the constructor shows it only under the version and parameter
		/// conditions.
		/// </summary>
		internal RennoRio._BaseClasses.CheckBoxX ExtraCheckBox;
		/// <summary>
		/// Constructeur
		/// </summary>
		public AccountingClotProvForm(DateTime debut, bool could_change_seq, int ex)
		{
			// Only the account selection handler reads this value, and nothing in the form changes
			// it afterwards.
			dt_debut = debut;
			
			//
			// Requis pour la prise en charge du concepteur Windows Forms
			//
			InitializeComponent();

            if (!Globals.DesignMode)
            {
                // Registered only at run time, not in the designer.
                TouchControls.AddRange(new Control[] {groupBox1,groupBox2});
            }		

           // These run after InitializeComponent, so they replace the designer's placeholder texts
           // such as "button1".
           Text = _Divers.Iif_langue(Globals.Langue, "Clot's creation dialog", "Création d'une assiette d'une période de provisions", "Skapa provisionsperioden");
            groupBox1.Text = _Divers.Iif_langue(Globals.Langue, "Head data", "Les informations générales", "Allmän information");
            groupBox2.Text = _Divers.Iif_langue(Globals.Langue, "Document reference", "Pièce informatisée", "Datoriserat underlag");
            // button1, the cancel button, takes its caption from a numbered entry instead of
            // literal strings.
            button1.Text = Api.Iif_langue(Globals.Langue, 1);

            // Limits the entry to the width of the NUMEROPIECE field.
            DescriptionTextBox.MaxLength = Globals.EngineCptaInstance.FieldListPieds["NUMEROPIECE"].Length;

            ChangeSequenceCheckBox.Text = _Divers.Iif_langue(Globals.Langue, "Should not consider the sequence selection page", "Ne pas prendre en compte la sélection de page de la séquence", "Inte tänka på sekvens sida valet");
            // If either of these tests fails, or the parameter is missing, ExtraCheckBox stays
            // hidden and unticked and the dialog keeps its designer height.
            if (Globals.IsMajuroFlag && Globals.VersionNumber >= 850)
            {
                if (Globals.ParamsMap.ContainsKey("RETIRERPAGE"))
                {
                    ExtraCheckBox.Text = _Divers.Iif_langue(Globals.Langue, "Delete sequence page", "Retirer la page de la séquence", "Ta bort sekvensen sidan");
                    // The dialog grows to make room for ExtraCheckBox, which is hidden by default.
                    Height += 22;
                    ExtraCheckBox.Visible = true;
					// The box can be used only when ex equals the RETIRERPAGE parameter, and it
					// starts ticked exactly when it is usable.
					ExtraCheckBox.Enabled=ex==Api.ValSafeInt(Globals.ParamsMap["RETIRERPAGE"]);
                    // This must come after the Enabled assignment, because it copies that value.
                    // For example, with ex = 3, a parameter of 3 gives a box that is enabled and
                    // ticked, and a parameter of 5 gives a box that is greyed and unticked.
                    ExtraCheckBox.Checked=ExtraCheckBox.Enabled;
                }
            }
			
            // The sequence option starts ticked exactly when the caller allows it to change.
            ChangeSequenceCheckBox.Enabled = could_change_seq;
            // When could_change_seq is false the box is greyed and unticked, so the user cannot
            // turn the option on.
            ChangeSequenceCheckBox.Checked = could_change_seq;
        }

		private void AccountingClotProvForm_Shown(object sender, System.EventArgs e)
		{
            // The handler is attached here rather than in InitializeComponent, so setting up the
            // combo's initial selection does not run the lookup. With one row or fewer it is never
            // attached, so AmountInput is not filled in automatically. The DataSource must already
            // be a DataTable when the form is shown.
            DataTable dt_view = (DataTable)AccountComboBox.DataSource;
            // Shown fires only the first time a form is displayed, so the handler is subscribed at
            // most once per instance.
            if (dt_view.Rows.Count > 1)
                AccountComboBox.SelectedValueChanged+=new EventHandler(cb_aucfncode_ucSelectedValueChanged);
		}

		/// <summary>
		/// Runs only when there is more than one code to choose from. It looks up the selected code
		/// and writes the next number into AmountInput. If the query returns null or no rows,
		/// AmountInput keeps its previous value.
		/// </summary>
		private void cb_aucfncode_ucSelectedValueChanged(object sender, EventArgs e)
		{
			// A null SelectedValue, meaning nothing is selected, skips the query and leaves
			// AmountInput unchanged.
			if(AccountComboBox.SelectedValue != null)
			{
				// The selected value is passed as the single Char parameter @p1 of a named query
				// against Globals.RepDataValue.
				DataSet ds=Api.Zselect(Globals.RepDataValue,"MySql_AccountingClotProvForm_01",new MercatorSqlParam("@p1",AccountComboBox.SelectedValue,SqlDbType.Char));

			    // The null test comes first so that Tables[0] is never read on a null result; the
			    // code expects at least one table.
			    if(ds == null || ds.Tables[0].Rows.Count == 0)
					return;

				// The next number comes from the first returned row and the period start passed to
				// the constructor. Any further rows are ignored.
				AmountInput.Value=_Divers.GetNextNumber(ds.Tables[0].Rows[0],dt_debut);
			}
		}

        /// <summary>
        /// Wired to button2, the confirm button. button1 is the cancel button and closes with
        /// DialogResult.Cancel without any checks. The accounting date code is checked first, then
        /// the combos, so the first missing field gets the focus.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            // Trimming makes a code made only of spaces count as missing.
            if (TargetSignatureBox.Text.Trim() == "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "An accounting date must be provided", "il faut fournir une date comptable", "MU"));
                _Divers.FocusError(TargetSignatureBox);
                return;
            }

            // The year warning applies only when the date type parameter equals
            // Enumere.Accounting. In that mode a code that does not start with "01" counts as
            // outside the exercise year. The user may still accept it.
            if (Globals.ParamsMap[Enumere.Type2Date] == Enumere.Accounting)
            {
                // Example: "01B" passes silently, while "02B" raises the question below.
                if( !TargetSignatureBox.Text.StartsWith("01") )
                {
                    // The focus moves before the question, so if the user answers No it is already
                    // on the date code.
                    _Divers.FocusError(TargetSignatureBox);

                    if( !Dialogs.AnswerYesNo(  _Divers.Iif_langue(  Globals.Langue,
                                                                    "The creation of the clot has been required with a date out of the exercise's year!\r\nIn case of acceptation some entities of both exercises can share the same accounting code.\r\nTherefore, some problem in the generation of declarations may occur.\r\n",
                                                                    "La création d'une assiette a été demandée à une date hors exercice comptable!\r\nEn cas d’acceptation, pour les deux exercices, il y a  un risque de mélange d'entités ayant le même code comptable.\r\nPar conséquent, des problèmes dans la génération des états peuvent survenir.\r\n",
                                                                    "SZ [aucfpctcode].\r\nRisiglose."
                                                               ) 
                                        + _Divers.CharRetourLigne 
                                        + _Divers.Iif_langue(Globals.Langue, "Do you confirm your choice ?", "Confirmez-vous tout de même votre choix ?", "Confirmez-vous tout de même votre choix ?")
                               ))
                    {
                        // Declining keeps the dialog open with the focus on the date code.
                        return;
                    }
                }
            }

            // Unlike the date code, a missing combo selection shows no message; the focus simply
            // moves to the first empty combo.
            if (AccountComboBox.SelectedValue == null)
            {
                _Divers.FocusError(AccountComboBox);
                return;
            }

            if (TypeComboBox.SelectedValue == null)
            {
                _Divers.FocusError(TypeComboBox);
                return;
            }

            // This is the only path that returns OK, and it is reached only after every check
            // above has passed.
            DialogResult = DialogResult.OK;
            // DialogResult is set before Close, so the code that called ShowDialog receives OK.
            Close();
        }

        /// <summary>
        /// This releases the designer's components container and then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check covers the case where no container was ever created.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingClotProvForm));
            this.button1 = new DevComponents.DotNetBar.ButtonX();
            this.button2 = new DevComponents.DotNetBar.ButtonX();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.DescriptionTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.mercatorLabelX6 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.TargetSignatureBox = new RennoRio._BaseClasses.BindableTextBoxTargetSig();
            this.mercatorLabelX7 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.ValueTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.mercatorLabelX22 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.DateBox = new RennoRio._BaseClasses.BindableDateTimeBox();
            this.mercatorLabelX4 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.TypeComboBox = new RennoRio._BaseClasses.BindableComboBox();
            this.mercatorLabelX9 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.AmountInput = new RennoRio._BaseClasses.Integer64InputReadOnlyPro();
            this.mercatorLabelX20 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.AccountComboBox = new RennoRio._BaseClasses.BindableComboBox();
            this.mercatorLabelX15 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.TopSecondRightTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.TopFirstTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.mercatorLabelX2 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.TopThirdTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.mercatorLabelX19 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.TopFirstRightTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.mercatorLabelX5 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.mercatorLabelX21 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.ChangeSequenceCheckBox = new RennoRio._BaseClasses.CheckBoxX();
            this.ExtraCheckBox = new RennoRio._BaseClasses.CheckBoxX();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DateBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountInput)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(267, 367);
            this.button1.Name = "button4";
            this.button1.Size = new System.Drawing.Size(77, 24);
            this.button1.TabIndex = 4;
            this.button1.Text = "button1";
            // 
            // button2
            // 
            this.button2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button2.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.button2.Location = new System.Drawing.Point(184, 367);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(77, 24);
            this.button2.TabIndex = 3;
            this.button2.Text = "button2";
            this.button2.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.DescriptionTextBox);
            this.groupBox2.Controls.Add(this.mercatorLabelX6);
            this.groupBox2.Controls.Add(this.TargetSignatureBox);
            this.groupBox2.Controls.Add(this.mercatorLabelX7);
            this.groupBox2.Controls.Add(this.ValueTextBox);
            this.groupBox2.Controls.Add(this.mercatorLabelX22);
            this.groupBox2.Controls.Add(this.DateBox);
            this.groupBox2.Controls.Add(this.mercatorLabelX4);
            this.groupBox2.Controls.Add(this.TypeComboBox);
            this.groupBox2.Controls.Add(this.mercatorLabelX9);
            this.groupBox2.Controls.Add(this.AmountInput);
            this.groupBox2.Controls.Add(this.mercatorLabelX20);
            this.groupBox2.Controls.Add(this.AccountComboBox);
            this.groupBox2.Controls.Add(this.mercatorLabelX15);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Location = new System.Drawing.Point(12, 127);
            this.groupBox2.Size = new System.Drawing.Size(505, 187);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Pièce informatisée";
            // 
            // DescriptionTextBox
            // 
            // 
            // 
            // 
            this.DescriptionTextBox.Border.Class = "TextBoxBorder";
            this.DescriptionTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DescriptionTextBox.Location = new System.Drawing.Point(120, 146);
            this.DescriptionTextBox.Name = "txt_aucfnnum";
            this.DescriptionTextBox.Size = new System.Drawing.Size(366, 20);
            this.DescriptionTextBox.Source = "Screen";
            this.DescriptionTextBox.TabIndex = 13;
            // 
            // mercatorLabelX6
            // 
            // 
            // 
            // 
            this.mercatorLabelX6.BackgroundStyle.Class = "";
            this.mercatorLabelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX6.Location = new System.Drawing.Point(21, 144);
            this.mercatorLabelX6.Name = "mercatorLabelX6";
            this.mercatorLabelX6.Size = new System.Drawing.Size(93, 23);
            this.mercatorLabelX6.TabIndex = 12;
            this.mercatorLabelX6.Text = "*Num pièce*";
            this.mercatorLabelX6.Text0 = "";
            this.mercatorLabelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX6.TextE = "[aucfnnum]";
            this.mercatorLabelX6.TextN = "[aucfnnum]";
            // 
            // TargetSignatureBox
            // 
            // 
            // 
            // 
            this.TargetSignatureBox.Border.Class = "TextBoxBorder";
            this.TargetSignatureBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TargetSignatureBox.ButtonCustom.Enabled = false;
            this.TargetSignatureBox.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("resource._ButtonCustom.Image")));
            this.TargetSignatureBox.ButtonCustom.Shortcut = ((DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter));
            this.TargetSignatureBox.ButtonCustom.Visible = true;
            this.TargetSignatureBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.TargetSignatureBox.FormContext = null;
            this.TargetSignatureBox.Location = new System.Drawing.Point(120, 118);
            this.TargetSignatureBox.Name = "txt_aucfpctcode";
            this.TargetSignatureBox.Size = new System.Drawing.Size(100, 20);
            this.TargetSignatureBox.TabIndex = 11;
            this.TargetSignatureBox.TargetFilter = "(REFERENCE = '{0}')";
            this.TargetSignatureBox.TargetSig = RennoRio.Sig._SigEnum.GEN;
            // 
            // mercatorLabelX7
            // 
            // 
            // 
            // 
            this.mercatorLabelX7.BackgroundStyle.Class = "";
            this.mercatorLabelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX7.Location = new System.Drawing.Point(6, 115);
            this.mercatorLabelX7.Name = "mercatorLabelX7";
            this.mercatorLabelX7.Size = new System.Drawing.Size(108, 23);
            this.mercatorLabelX7.TabIndex = 10;
            this.mercatorLabelX7.Text = "*Code date compta*";
            this.mercatorLabelX7.Text0 = "";
            this.mercatorLabelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX7.TextE = "[aucfpctcode]";
            this.mercatorLabelX7.TextN = "[aucfpctcode]";
            // 
            // ValueTextBox
            // 
            // 
            // 
            // 
            this.ValueTextBox.Border.Class = "TextBoxBorder";
            this.ValueTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ValueTextBox.Location = new System.Drawing.Point(120, 90);
            this.ValueTextBox.Name = "ValueTextBox";
            this.ValueTextBox.ReadOnly = true;
            this.ValueTextBox.Size = new System.Drawing.Size(111, 20);
            this.ValueTextBox.Source = "Screen";
            this.ValueTextBox.TabIndex = 9;
            this.ValueTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // mercatorLabelX22
            // 
            // 
            // 
            // 
            this.mercatorLabelX22.BackgroundStyle.Class = "";
            this.mercatorLabelX22.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX22.Location = new System.Drawing.Point(20, 88);
            this.mercatorLabelX22.Name = "mercatorLabelX22";
            this.mercatorLabelX22.Size = new System.Drawing.Size(93, 23);
            this.mercatorLabelX22.TabIndex = 8;
            this.mercatorLabelX22.Text = "*Utilisateur*";
            this.mercatorLabelX22.Text0 = "";
            this.mercatorLabelX22.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX22.TextE = "[aucfnreult]";
            this.mercatorLabelX22.TextN = "[aucfnrlult]";
            // 
            // DateBox
            // 
            this.DateBox.AutoAdvance = true;
            // 
            // 
            // 
            this.DateBox.BackgroundStyle.Class = "DateTimeInputBackground";
            this.DateBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateBox.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.DateBox.ButtonDropDown.Visible = true;
            this.DateBox.IsPopupCalendarOpen = false;
            this.DateBox.Location = new System.Drawing.Point(395, 64);
            // 
            // 
            // 
            // 
            // 
            // 
            this.DateBox.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.DateBox.MonthCalendar.BackgroundStyle.Class = "";
            this.DateBox.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateBox.MonthCalendar.ClearButtonVisible = true;
            // 
            // 
            // 
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateBox.MonthCalendar.DisplayMonth = new System.DateTime(2012, 2, 1, 0, 0, 0, 0);
            this.DateBox.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateBox.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateBox.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.DateBox.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateBox.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateBox.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateBox.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateBox.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateBox.MonthCalendar.TodayButtonVisible = true;
            this.DateBox.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.DateBox.Name = "txt_aucfndtfin";
            this.DateBox.Size = new System.Drawing.Size(91, 20);
            this.DateBox.Source = "Screen";
            this.DateBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.DateBox.TabIndex = 7;
            // 
            // mercatorLabelX4
            // 
            // 
            // 
            // 
            this.mercatorLabelX4.BackgroundStyle.Class = "";
            this.mercatorLabelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX4.Location = new System.Drawing.Point(338, 61);
            this.mercatorLabelX4.Name = "mercatorLabelX4";
            this.mercatorLabelX4.Size = new System.Drawing.Size(51, 23);
            this.mercatorLabelX4.TabIndex = 6;
            this.mercatorLabelX4.Text = "label2";
            this.mercatorLabelX4.Text0 = "";
            this.mercatorLabelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX4.TextE = "label2";
            this.mercatorLabelX4.TextN = "label2";
            // 
            // TypeComboBox
            // 
            this.TypeComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.TypeComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.TypeComboBox.DisplayMember = "CODELIB";
            this.TypeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.TypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TypeComboBox.FormattingEnabled = true;
            this.TypeComboBox.ItemHeight = 14;
            this.TypeComboBox.Location = new System.Drawing.Point(120, 64);
            this.TypeComboBox.Name = "cb_aucfnrfa";
            this.TypeComboBox.Size = new System.Drawing.Size(213, 20);
            this.TypeComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.TypeComboBox.TabIndex = 5;
            // 
            // mercatorLabelX9
            // 
            // 
            // 
            // 
            this.mercatorLabelX9.BackgroundStyle.Class = "";
            this.mercatorLabelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX9.Location = new System.Drawing.Point(21, 61);
            this.mercatorLabelX9.Name = "mercatorLabelX9";
            this.mercatorLabelX9.Size = new System.Drawing.Size(93, 23);
            this.mercatorLabelX9.TabIndex = 4;
            this.mercatorLabelX9.Text = "*Libellé assiette*";
            this.mercatorLabelX9.Text0 = "";
            this.mercatorLabelX9.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX9.TextE = "[aucfnreult]";
            this.mercatorLabelX9.TextN = "[aucfnrlult]";
            // 
            // AmountInput
            // 
            // 
            // 
            // 
            this.AmountInput.Border.Class = "TextBoxBorder";
            this.AmountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.AmountInput.Location = new System.Drawing.Point(394, 33);
            this.AmountInput.MaxValue = ((long)(9999999999));
            this.AmountInput.MinValue = ((long)(0));
            this.AmountInput.Name = "txt_imcode";
            this.AmountInput.Size = new System.Drawing.Size(92, 20);
            this.AmountInput.TabIndex = 3;
            this.AmountInput.Text = "integer64InputReadOnlyPro1";
            this.AmountInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // mercatorLabelX20
            // 
            // 
            // 
            // 
            this.mercatorLabelX20.BackgroundStyle.Class = "";
            this.mercatorLabelX20.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX20.Location = new System.Drawing.Point(353, 32);
            this.mercatorLabelX20.Name = "mercatorLabelX20";
            this.mercatorLabelX20.Size = new System.Drawing.Size(35, 23);
            this.mercatorLabelX20.TabIndex = 2;
            this.mercatorLabelX20.Text = "label2";
            this.mercatorLabelX20.Text0 = "";
            this.mercatorLabelX20.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX20.TextE = "label2";
            this.mercatorLabelX20.TextN = "label2";
            // 
            // AccountComboBox
            // 
            this.AccountComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.AccountComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.AccountComboBox.DisplayMember = "CODELIB";
            this.AccountComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.AccountComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AccountComboBox.FormattingEnabled = true;
            this.AccountComboBox.ItemHeight = 14;
            this.AccountComboBox.Location = new System.Drawing.Point(120, 33);
            this.AccountComboBox.Name = "cb_aucfncode";
            this.AccountComboBox.Size = new System.Drawing.Size(213, 20);
            this.AccountComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.AccountComboBox.TabIndex = 1;
            // 
            // mercatorLabelX15
            // 
            // 
            // 
            // 
            this.mercatorLabelX15.BackgroundStyle.Class = "";
            this.mercatorLabelX15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX15.Location = new System.Drawing.Point(20, 32);
            this.mercatorLabelX15.Name = "mercatorLabelX15";
            this.mercatorLabelX15.Size = new System.Drawing.Size(93, 23);
            this.mercatorLabelX15.TabIndex = 0;
            this.mercatorLabelX15.Text = "*Code assiette*";
            this.mercatorLabelX15.Text0 = "";
            this.mercatorLabelX15.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX15.TextE = "[aucod]";
            this.mercatorLabelX15.TextN = "[aucod]";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.TopSecondRightTextBox);
            this.groupBox1.Controls.Add(this.TopFirstTextBox);
            this.groupBox1.Controls.Add(this.mercatorLabelX2);
            this.groupBox1.Controls.Add(this.TopThirdTextBox);
            this.groupBox1.Controls.Add(this.mercatorLabelX19);
            this.groupBox1.Controls.Add(this.TopFirstRightTextBox);
            this.groupBox1.Controls.Add(this.mercatorLabelX5);
            this.groupBox1.Controls.Add(this.mercatorLabelX21);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(505, 94);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Les informations générales";
            // 
            // TopSecondRightTextBox
            // 
            // 
            // 
            // 
            this.TopSecondRightTextBox.Border.Class = "TextBoxBorder";
            this.TopSecondRightTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TopSecondRightTextBox.Location = new System.Drawing.Point(395, 56);
            this.TopSecondRightTextBox.Name = "txt_us_date";
            this.TopSecondRightTextBox.ReadOnly = true;
            this.TopSecondRightTextBox.Size = new System.Drawing.Size(91, 20);
            this.TopSecondRightTextBox.Source = "Screen";
            this.TopSecondRightTextBox.TabIndex = 7;
            // 
            // TopFirstTextBox
            // 
            // 
            // 
            // 
            this.TopFirstTextBox.Border.Class = "TextBoxBorder";
            this.TopFirstTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TopFirstTextBox.Location = new System.Drawing.Point(119, 30);
            this.TopFirstTextBox.Name = "txt_gfpptcode";
            this.TopFirstTextBox.ReadOnly = true;
            this.TopFirstTextBox.Size = new System.Drawing.Size(213, 20);
            this.TopFirstTextBox.Source = "Screen";
            this.TopFirstTextBox.TabIndex = 1;
            // 
            // mercatorLabelX2
            // 
            // 
            // 
            // 
            this.mercatorLabelX2.BackgroundStyle.Class = "";
            this.mercatorLabelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX2.Location = new System.Drawing.Point(338, 53);
            this.mercatorLabelX2.Name = "mercatorLabelX2";
            this.mercatorLabelX2.Size = new System.Drawing.Size(51, 23);
            this.mercatorLabelX2.TabIndex = 6;
            this.mercatorLabelX2.Text = "label2";
            this.mercatorLabelX2.Text0 = "";
            this.mercatorLabelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX2.TextE = "label2";
            this.mercatorLabelX2.TextN = "label2";
            // 
            // TopThirdTextBox
            // 
            // 
            // 
            // 
            this.TopThirdTextBox.Border.Class = "TextBoxBorder";
            this.TopThirdTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TopThirdTextBox.Location = new System.Drawing.Point(120, 55);
            this.TopThirdTextBox.Name = "txt_us_libelle";
            this.TopThirdTextBox.ReadOnly = true;
            this.TopThirdTextBox.Size = new System.Drawing.Size(111, 20);
            this.TopThirdTextBox.Source = "Screen";
            this.TopThirdTextBox.TabIndex = 5;
            this.TopThirdTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // mercatorLabelX19
            // 
            // 
            // 
            // 
            this.mercatorLabelX19.BackgroundStyle.Class = "";
            this.mercatorLabelX19.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX19.Location = new System.Drawing.Point(20, 53);
            this.mercatorLabelX19.Name = "mercatorLabelX19";
            this.mercatorLabelX19.Size = new System.Drawing.Size(93, 23);
            this.mercatorLabelX19.TabIndex = 4;
            this.mercatorLabelX19.Text = "*Utilisateur*";
            this.mercatorLabelX19.Text0 = "";
            this.mercatorLabelX19.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX19.TextE = "[aucfnreult]";
            this.mercatorLabelX19.TextN = "[aucfnrlult]";
            // 
            // TopFirstRightTextBox
            // 
            // 
            // 
            // 
            this.TopFirstRightTextBox.Border.Class = "TextBoxBorder";
            this.TopFirstRightTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TopFirstRightTextBox.Location = new System.Drawing.Point(395, 29);
            this.TopFirstRightTextBox.Name = "txt_gljl";
            this.TopFirstRightTextBox.ReadOnly = true;
            this.TopFirstRightTextBox.Size = new System.Drawing.Size(91, 20);
            this.TopFirstRightTextBox.Source = "Screen";
            this.TopFirstRightTextBox.TabIndex = 3;
            this.TopFirstRightTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // mercatorLabelX5
            // 
            // 
            // 
            // 
            this.mercatorLabelX5.BackgroundStyle.Class = "";
            this.mercatorLabelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX5.Location = new System.Drawing.Point(353, 27);
            this.mercatorLabelX5.Name = "mercatorLabelX5";
            this.mercatorLabelX5.Size = new System.Drawing.Size(35, 23);
            this.mercatorLabelX5.TabIndex = 2;
            this.mercatorLabelX5.Text = "label2";
            this.mercatorLabelX5.Text0 = "";
            this.mercatorLabelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX5.TextE = "label2";
            this.mercatorLabelX5.TextN = "label2";
            // 
            // mercatorLabelX21
            // 
            // 
            // 
            // 
            this.mercatorLabelX21.BackgroundStyle.Class = "";
            this.mercatorLabelX21.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelX21.Location = new System.Drawing.Point(20, 27);
            this.mercatorLabelX21.Name = "mercatorLabelX21";
            this.mercatorLabelX21.Size = new System.Drawing.Size(93, 23);
            this.mercatorLabelX21.TabIndex = 0;
            this.mercatorLabelX21.Text = "*Code assiette*";
            this.mercatorLabelX21.Text0 = "";
            this.mercatorLabelX21.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mercatorLabelX21.TextE = "[aucod]";
            this.mercatorLabelX21.TextN = "[aucod]";
            // 
            // ChangeSequenceCheckBox
            // 
            this.ChangeSequenceCheckBox.BackgroundStyle.Class = "";
            this.ChangeSequenceCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChangeSequenceCheckBox.Location = new System.Drawing.Point(158, 323);
            this.ChangeSequenceCheckBox.Name = "c_seq";
            this.ChangeSequenceCheckBox.Size = new System.Drawing.Size(269, 23);
            this.ChangeSequenceCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChangeSequenceCheckBox.TabIndex = 1;
            this.ChangeSequenceCheckBox.Text = "label2";
            // 
            // ExtraCheckBox
            // 
            this.ExtraCheckBox.BackgroundStyle.Class = "";
            this.ExtraCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ExtraCheckBox.Location = new System.Drawing.Point(158, 352);
            this.ExtraCheckBox.Name = "c_pg";
            this.ExtraCheckBox.Size = new System.Drawing.Size(269, 23);
            this.ExtraCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ExtraCheckBox.TabIndex = 2;
            this.ExtraCheckBox.Text = "label2";
            this.ExtraCheckBox.Visible = false;
            // 
            // AccountingClotProvForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(529, 403);
            this.Controls.Add(this.ExtraCheckBox);
            this.Controls.Add(this.ChangeSequenceCheckBox);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AccountingClotProvForm";
            this.Text = "button1";
            this.Shown += new System.EventHandler(this.AccountingClotProvForm_Shown);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DateBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountInput)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}

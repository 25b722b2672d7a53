/*
 * Builds and configures a form for editing VAT code settings, for purchases or for sales, in the
 * user's language (French, Spanish or English via Iif_langue). The constructor sets up the
 * controls, then picks the legislation code, either from its argument or from the global parameter
 * map. For "FR" on version 850 or later, it chooses a VatCodeVersion, asking the user only when
 * fiscal-year rows from 1 January 2015 onward exist. Later steps read that version and the
 * purchase flag to decide which controls stay visible, whether the category combo is kept, and
 * which date limits apply. Two read-only properties expose one button and the chosen version.
 */
using RennoRio.Validators;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio;
using Dialogs2;
using System.ComponentModel;

namespace RennoRio.Forms.Param
{
    public partial class ParamVatCodesForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuImport, IFileMenuExport
    {
        bool isLoading = false;
        DataSet dataSet;
        DataTable dataTable;
        DataTable vatCodesTable;
        /// <summary>
        /// Holds the constructor's forPurchases argument; when false, the constructor hides the
        /// controls listed in its sales branch.
        /// </summary>
        private bool isInitializing;
        /// <summary>
        /// Legislation code taken from the constructor argument, or from ParamsMap when that
        /// argument is empty; it is compared with "FR" and a pooled code to choose visible controls
        /// and the code version.
        /// </summary>
        private string legislation;
        /// <summary>
        /// Set in the constructor to the first tab page and the two group boxes.
        /// </summary>
        private Control[] formPanels;
        /// <summary>
        /// Assigned only in the "FR" branch of the constructor, so for other legislations it keeps
        /// the enum's default value; it sets the date limits and is returned by Version.
        /// </summary>
        private VatCodeVersion codeVersion;
        private IContainer components;
        private BleuPro autoLayout;
        private ButtonXPro buttonPrimary;
        private ButtonXPro buttonCancel;
        private ButtonXPro buttonNext;
        public ButtonXPro naviguer;
        private ButtonItemPro itemNew;
        private ButtonItemPro itemDuplicate;
        private ButtonItemPro itemDelete;
        private ButtonItemPro itemImport;
        private Panel mainPanel;
        private TabControlClassic tabControl;
        private TabPage firstTabPage;
        private TabPage secondTabPage;
        private LabelX firstLabel;
        private LabelX labelSecondary;
        private TorlevikLabelX labelSource;
        private TorlevikLabelX labelTargetSource;
        private BindableTextBoxTargetSig textTargetSource;
        private BindableTextBox textCodeA;
        private BindableTextBox textCodeB;
        private TorlevikLabelX labelCodeA;
        private BindableTextBox textDescriptionA;
        private TorlevikLabelX labelDescriptionA;
        private BindableTextBox textDescriptionB;
        private TorlevikLabelX labelDescriptionB;
        private BindableTextBox textRateA;
        private TorlevikLabelX labelRateA;
        private BindableTextBox textRateB;
        private TorlevikLabelX labelRateB;
        private BindableTextBox textAccountA;
        private TorlevikLabelX labelAccountA;
        private BindableTextBox textAccountB;
        private TorlevikLabelX labelAccountB;
        private BindableComboBox comboLegislation;
        private TorlevikLabelX labelLegislation;
        private TorlevikLabelX labelValidFrom;
        internal BindableDateTimeBox dateValidFrom;
        private TorlevikLabelX labelValidTo;
        internal BindableDateTimeBox dateValidTo;
        private TorlevikLabelX labelActive;
        private BindableCheckBox checkActive;
        private BindableDoubleInput inputRateMain;
        private TorlevikLabelX labelRateMain;
        private BindableDoubleInput inputRateSecondary;
        private BindableTextBox textCodeMain;
        private TorlevikLabelX labelCodeMain;
        private GroupBox groupBoxFirst;
        private TorlevikLabelX labelBoxOne;
        private TorlevikLabelX labelBoxTwo;
        private TorlevikLabelX labelBoxThree;
        private BindableComboBoxPlusMinus comboPlusMinusOne;
        private BindableComboTree comboTreeOne;
        private BindableComboTree comboTreeTwo;
        private BindableComboBoxPlusMinus comboPlusMinusTwo;
        private BindableComboTree comboTreeThree;
        private BindableComboBoxPlusMinus comboPlusMinusThree;
        private BindableTextBoxTargetSig textTargetOne;
        private TorlevikLabelX labelTargetOne;
        private BindableTextBoxTargetSig textTargetTwo;
        private TorlevikLabelX labelTargetTwo;
        private BindableComboTree comboTreeFour;
        private BindableComboBoxPlusMinus comboPlusMinusFour;
        private BindableComboTree comboTreeFive;
        private BindableComboBoxPlusMinus comboPlusMinusFive;
        private BindableTextBoxTargetSig textTargetThree;
        private TorlevikLabelX labelTargetThree;
        private GroupBox groupBoxSecond;
        private BindableTextBoxTargetSig textTargetFour;
        private TorlevikLabelX labelTargetFour;
        private BindableTextBoxTargetSig textTargetFive;
        private TorlevikLabelX labelTargetFive;
        private BindableComboTree comboTreeSix;
        private BindableComboBoxPlusMinus comboPlusMinusSix;
        private BindableComboTree comboTreeSeven;
        private BindableComboBoxPlusMinus comboPlusMinusSeven;
        private BindableComboTree comboTreeEight;
        private BindableComboBoxPlusMinus comboPlusMinusEight;
        private BindableComboTree comboTreeNine;
        private BindableComboBoxPlusMinus comboPlusMinusNine;
        private BindableComboTree comboTreeTen;
        private BindableComboBoxPlusMinus comboPlusMinusTen;
        private TorlevikLabelX labelSideOne;
        private TorlevikLabelX labelSideTwo;
        private TorlevikLabelX labelSideThree;
        private ButtonXPro buttonNewDuplicateDelete;
        private ButtonItemPro itemSideOne;
        private ButtonItemPro itemSideTwo;
        internal BindableComboBox categoryComboBox;
        internal BindableComboBox comboLegislationSecond;
        List<string> codeList = new List<string>();
        string defaultText = "";
        /// <summary>
        /// Field initializers run before the constructor body, so this reflection-created object
        /// exists before InitializeComponent is called.
        /// </summary>
        object customizer = _Divers.InstanciateObjectWithReflection(StringPool.GetString(704897), StringPool.GetString(704908));



        /// <summary>
        /// forPurchases selects the purchase or sale variant; legislat may be "" to fall back to
        /// the stored parameter.
        /// </summary>
        public ParamVatCodesForm(bool forPurchases, string legislat)
            : base()
        {
            isInitializing = forPurchases;

            // Runs before any control field is read below.
            this.InitializeComponent();

            // The minimum size is applied only when the global design-mode flag is off.
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new Size(600, 374);
            }

            formPanels = new Control[] { firstTabPage, groupBoxFirst, groupBoxSecond, };

            // Layout is automated before the visibility and position changes below, so those
            // changes act on the laid-out controls.
            autoLayout.AutomateLayout();

            // The caption is the base text, a pooled separator, a purchases or sales suffix and a
            // pooled closing string; in English with forPurchases true the middle reads "VAT
            // codes" then " for purchases".
            this.Text = _Divers.Iif_langue(Globals.Langue, "Les codes TVA", "Codes de TVA", "VAT codes") + StringPool.GetString(16805) + (forPurchases ? _Divers.Iif_langue(Globals.Langue, " pour les achats", " para compras", " for purchases") : _Divers.Iif_langue(Globals.Langue, " pour les ventes", " para ventas", " for sales")) + StringPool.GetString(16911);
            // A non-empty legislation is appended, so "FR" adds " - FR"; a null argument is not
            // equal to "" and is appended and stored as given.
            if (legislat != "")
            {
                this.Text += " - " + legislat;
            }

            firstTabPage.Text = _Divers.Iif_langue(Globals.Langue, "Paramétrage des codes TVA", "Parámetros de los códigos de TVA", "VAT codes parameters");
            secondTabPage.Text = _Divers.Iif_langue(Globals.Langue, "Comptabilité fiscale", "Comptabilidad fiscal", "Tax accounting");
            groupBoxFirst.Text = _Divers.Iif_langue(Globals.Langue, "Comptabilisation", "Contabilización", "Accounting");
            groupBoxSecond.Text = _Divers.Iif_langue(Globals.Langue, "Analytique fiscale - Comptabilité à double enregistrement", "Analytique fiscale - Comptabilité à double enregistrement", "Tax analytic - Double recording accounting");
            if (legislat != "")
            {
                legislation = legislat;
            }
            else
            {
                legislation = Globals.ParamsMap["shClauseTVAChiffrageVID"];
            }
            // Only "FR" on version 850 or above gets a code version; every other case leaves
            // codeVersion untouched.
            if (legislation == "FR" && Globals.VersionNumber >= 850)
            {
                // DateTimeSelectString formats 1 January 2015 for the DataTable filter, which
                // selects fiscal-year rows whose Mois falls on or after that date.
                DataRow[] drs = Globals.CptaExercicesTable.Select(string.Format("Mois >= {0}", MercatorApi.Api.DateTimeSelectString(new DateTime(2015, 1, 1))));
                // With no such rows there is nothing to choose between, so LuFrom2015 is set
                // without a dialog.
                if (drs.Length == 0)
                {
                    codeVersion = VatCodeVersion.LuFrom2015;
                }
                else if (Dialogs.Answer2Buttons(_Divers.Iif_langue(Globals.Langue, "Voulez-vous que la version du 1er janvier 2015 soit active ou voulez-vous (normalement pour des régularisations) continuer avec la version active à la date de vos enregistrements.", "Quiere la versión del 1 de enero de 2015 para ser activado o (normalmente en el caso de regularización) prosiga con la versión activo en la fecha de sus registros?.", "Do you want the version of 1 January 2015 to be active or (normally for regularisation) do you continue with the version active on the date of your records."), MercatorApi.Api.Iif_langue(Globals.Langue, "Prendre la version du 1 janvier 2015", "Prende la versión del 1 de enero de 2015", "Take the version of 1 January 2015") + StringPool.GetString(1611770), MercatorApi.Api.Iif_langue(Globals.Langue, "Prendre la version active à la date des enregistrements", "Toma la versión activa a la fecha de los registros", "Take the active version at the date of the records") + StringPool.GetString(1611770)) == 1)
                {
                    // An answer of 1 from the two-button dialog selects LuBefore2015; any other
                    // answer falls through to LuFrom2015.
                    codeVersion = VatCodeVersion.LuBefore2015;
                }
                else
                {
                    codeVersion = VatCodeVersion.LuFrom2015;
                }
            }

            labelSecondary.Text = string.Empty;
            firstLabel.Text = string.Empty;

            // For the sales variant, each listed control is hidden, and each hidden bindable
            // control also gets an empty Source.
            if (!isInitializing)
            {
                textTargetSource.Visible = false;
                textTargetSource.Source = "";

                labelSource.Visible = false;
                inputRateSecondary.Visible = false;
                inputRateSecondary.Source = "";

                labelActive.Visible = false;
                // comboLegislation stays shown only for "FR" or the pooled legislation code.
                if ((legislation != "FR") && (legislation != StringPool.GetString(249857)))
                {
                    comboLegislation.Visible = false;
                    comboLegislation.Source = "";
                }

                labelTargetOne.Visible = false;
                textTargetOne.Visible = false;
                textTargetOne.Source = "";

                labelBoxOne.Visible = false;
                comboPlusMinusFour.Visible = false;
                comboPlusMinusFour.Source = "";

                comboTreeFour.Visible = false;
                comboTreeFour.Source = "";
                labelTargetFour.Visible = false;
                textTargetFour.Visible = false;
                textTargetFour.Source = "";

                labelSideOne.Visible = false;
                comboPlusMinusSix.Visible = false;
                comboPlusMinusSix.Source = "";
                comboTreeSix.Visible = false;
                comboTreeSix.Source = "";
            }

            // categoryComboBox is kept only when every condition is false: version 850 or above,
            // the pooled option present, sales mode, legislation "FR" or the pooled code, and
            // codeVersion not LuBefore2015.
            if (Globals.VersionNumber < 850 ||
                !Globals.OptionsValue.Contains(StringPool.GetString(32914)) ||
                forPurchases ||
                (legislation != "FR" && legislation != StringPool.GetString(249857))
                || codeVersion == VatCodeVersion.LuBefore2015)
            {
                firstTabPage.Controls.Remove(categoryComboBox);
                // After removal the field is null, so any later use of categoryComboBox needs a
                // null check.
                categoryComboBox = null;
            }
            else
            {
                // The category combo takes comboLegislation's position; for "FR" it and the date
                // and active controls then move down 26 pixels, so if comboLegislation.Top is 100
                // the category combo ends at 126.
                categoryComboBox.Location = comboLegislation.Location;
                if (legislation == "FR")
                {
                    Control[] ctlAnoteWorkingstart = new Control[] { categoryComboBox,
                    labelValidTo,  dateValidTo, labelValidFrom,
                    dateValidFrom,   checkActive};
                    foreach (Control c in ctlAnoteWorkingstart)
                    {
                        c.Top = c.Top + 26;
                    }
                }
            }

            // A caption underline is drawn only for the two pooled style names.
            if (Globals.StyleName == StringPool.GetString(5658) || Globals.StyleName == StringPool.GetString(5669))
            {
                DrawLineBelowCaption = true;
            }

            // Attaches the VAT rate validator to the main rate input only.
            ControlValidator.CreateVatRateValidator(inputRateMain);
            // LuBefore2015 caps the start date at 31 December 2014, and LuFrom2015 makes 1 January
            // 2015 the earliest end date; a codeVersion matching neither member sets no limit.
            if (codeVersion == VatCodeVersion.LuBefore2015)
            {
                dateValidFrom.MaxDate = new System.DateTime(2014, 12, 31);
            }
            else if (codeVersion == VatCodeVersion.LuFrom2015)
            {
                dateValidTo.MinDate = new System.DateTime(2015, 1, 1);
            }
        }


        /// <summary>
        /// Gives outside callers the new/duplicate/delete button field.
        /// </summary>
        public ButtonXPro ButtonXProForNewDuplicateDelete
        {
            get
            {
                return buttonNewDuplicateDelete;
            }
        }

        /// <summary>
        /// Returns the code version fixed during construction; it does not change afterwards in
        /// this class.
        /// </summary>
        public VatCodeVersion Version
        {
            get
            {
                return codeVersion;
            }
        }
    }
}

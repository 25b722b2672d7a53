/*
 * Builds an intracommunity accounting form from a DataSet, a kind string, a tax number and an
 * IntracommType, and keeps all four in fields. The constructor first creates the controls, then,
 * outside design mode, sets the window title, tab captions and button captions through
 * _Divers.Iif_langue with Globals.Langue and three strings each. It removes one tab, chosen by
 * which of two kind values was passed. For one of those kinds, given a license flag and a version
 * of at least 860, it also wires a secondary action button so that toggleButton is resized
 * whenever that button's visibility changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingIntracommForm : _BaseClasses.BaseForm, IPreviousFiduString
    {
        private DataSet sourceData;
        private string formKind;
        private string taxNumber;
        private IntracommType intracommType;
        private DataTable entriesTable;
        private bool checkPassed;
        private System.ComponentModel.IContainer components;
        private _BaseClasses.TabControlClassic mainTabs;
        private TabPage partnerTab;
        private TabPage tabDeclaration;
        private _BaseClasses.BindableDateTimeBox dateBox;
        private _BaseClasses.BindableTextBoxMail contactEmail;
        private _BaseClasses.BindableComboBox countryCombo;
        private BlankZeroIntegerInput amountBox1;
        private BlankZeroIntegerInput amountBox2;
        private BlankZeroIntegerInput amountBox3;
        private BlankZeroIntegerInput amountBox4;
        private _BaseClasses.TorlevikLabelX dateLabel;
        private _BaseClasses.TorlevikLabelX emailLabel;
        private _BaseClasses.TorlevikLabelX countryLabel;
        private _BaseClasses.TorlevikLabelX codeLabel;
        private _BaseClasses.TorlevikLabelX noteLabel;
        private _BaseClasses.BindableDateTimeBox dateBox2;
        private BlankZeroIntegerInput firstAmount;
        private BlankZeroIntegerInput periodBox;
        private BlankZeroIntegerInput periodMonthYearPicker;
        private BlankZeroIntegerInput fourthValueBox;
        private _BaseClasses.TorlevikLabelX valueLabelOne;
        private _BaseClasses.TorlevikLabelX valueLabelTwo;
        private _BaseClasses.TorlevikLabelX valueLabelThree;
        private _BaseClasses.BindableComboBox destinationComboBox;
        private _BaseClasses.TorlevikLabelX rateLabel;
        private TabPage tabSummary;
        private DevComponents.DotNetBar.ButtonX toggleButton;
        private DevComponents.DotNetBar.ButtonX cancelButton;
        private DevComponents.DotNetBar.ButtonX validateButton;
        private CheckBox editLayoutCheck;
        private TabPage detailTab;
        private BoutonsPro.BleuPro blueProControl;
        private BoutonsPro.ButtonXPro actionButton;
        private BoutonsPro.ButtonItemPro menuItemOne;
        private BoutonsPro.ButtonItemPro menuItemTwo;
        private GridPro.DataGridViewXPro entriesGrid;
        private BlankZeroIntegerInput annualYearPicker;
        private _BaseClasses.TorlevikLabelX totalLabel;
        private DevComponents.DotNetBar.ButtonX addButton;
        private DevComponents.DotNetBar.ButtonX removeButton;
        private DevComponents.DotNetBar.ButtonX editButton;
        private DevComponents.DotNetBar.ButtonX clearButton;
        private DevComponents.DotNetBar.ButtonX printButton;
        private DevComponents.DotNetBar.ButtonX actionButton2;
        /// <summary>
        /// Starts empty, so PreviousFiduString returns "" until a caller assigns it.
        /// </summary>
        private string previousFiduText = "";

        public string PreviousFiduString
        {
            get { return previousFiduText; }
            set { previousFiduText = value; }
        }

        /// <summary>
        /// The legislat argument is stored in formKind, and both names are compared against the
        /// same pooled strings below.
        /// </summary>
        public AccoutingIntracommForm(DataSet ds, String legislat, string num_tva, IntracommType intracommType)
            : base(StringPool.GetString(1294943))
        {
            sourceData = ds;
            formKind = legislat;
            taxNumber = num_tva;
            this.intracommType = intracommType;

            // Every control reference after this point needs the controls it creates, so this call
            // must stay before the customization block.
            InitializeComponent();

            // In design mode the block is skipped, so only the designer's defaults show.
            if (!Globals.DesignModeFlag)
            {
                // Registers the four tab pages with the base form's TouchControls collection.
                TouchControls.AddRange(new Control[] {
            this.partnerTab,
            this.detailTab,
            this.tabDeclaration,
            this.tabSummary});

                // The title takes one of two shapes. For any other kind it is a single
                // language-chosen string. For the matching kind it joins a language-chosen string,
                // a separator, and a purchase or non-purchase label picked by intracommType.
                if (formKind != StringPool.GetString(361300))
                {
                    Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1294970), StringPool.GetString(1295023), StringPool.GetString(1294886));
                }
                else
                    Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1294970), StringPool.GetString(1295023), StringPool.GetString(1295080)) + StringPool.GetString(9625) + (intracommType == IntracommType.Purchase ? _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1295224), StringPool.GetString(1295245), StringPool.GetString(1295266)) : _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1295163), StringPool.GetString(1295180), StringPool.GetString(1295201)));


                tabSummary.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1295287), StringPool.GetString(1295308), StringPool.GetString(1294719));
                detailTab.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1294642), StringPool.GetString(1295335), StringPool.GetString(1294642));

                // Only these two kind values remove a tab. Any other value keeps all four pages.
                if (legislat == StringPool.GetString(249857))
                {
                    mainTabs.TabPages.Remove(tabDeclaration);
                }
                else if (legislat == StringPool.GetString(361300))
                {
                    // The partner tab is dropped for this kind, and toggleButton gets a fixed
                    // caption that does not depend on the language.
                    mainTabs.TabPages.Remove(partnerTab);
                    toggleButton.Text = StringPool.GetString(1266482);
                    if (Globals.LicenseFileFlag && Globals.VersionNumber >= 860)
                    {
                        actionButton2.Text = StringPool.GetString(1145987);
                        // The handler is attached before HideActionButton runs, so any visibility
                        // change that call makes already triggers the toggleButton resize.
                        actionButton2.VisibleChanged += new EventHandler(ApplyToggleButtonWidth);
                        HideActionButton();
                    }
                }
                // This runs after the removals, so it captions whichever page is first at that
                // point rather than a fixed tab.
                mainTabs.TabPages[0].Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(967045), StringPool.GetString(967060), StringPool.GetString(962014));

                validateButton.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1281640), StringPool.GetString(1281651), StringPool.GetString(1281670));
                cancelButton.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1204535), StringPool.GetString(1295356), StringPool.GetString(1204512));

                // The checkbox shows only when Globals.ParamsMap contains the pooled key. It is
                // hidden when the key is absent.
                editLayoutCheck.Visible = Globals.ParamsMap.ContainsKey(StringPool.GetString(767199));
            }
        }

        /// <summary>
        /// Keeps toggleButton sized to the space left by actionButton2. The width is 170 while
        /// actionButton2 is visible and 362 when it is hidden.
        /// </summary>
        private void ApplyToggleButtonWidth(object sender, EventArgs e)
        {
            if (actionButton2.Visible)
                toggleButton.Width = 170;
            else
                toggleButton.Width = 362;
        }
    }
}

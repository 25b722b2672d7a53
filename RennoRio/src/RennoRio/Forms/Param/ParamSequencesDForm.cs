/*
 * Part of the ParamSequencesDForm class, a BaseForm that also implements IExternalForm and shows
 * sequence parameters on tabbed pages. The constructor builds the designer controls and registers
 * the panel and tab pages as touch controls outside design mode. It then sets the window and tab
 * captions from the current language and adapts the general tab to ParamSequencesForm.IsSelnora.
 * CurrentId reads the id of the row under the binding position, so sequenceTable and bindingSource
 * must already be set before it is called.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Forms.Inventory;
using RennoRio.Forms.Transfer;
using RennoRio.Interfaces;
#endregion

namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesDForm : BaseForm, IExternalForm
    {
        private bool isDataLoaded;
        /// <summary>
        /// Row source that CurrentId indexes by the binding position, so its row order has to match
        /// the order the binding source exposes.
        /// </summary>
        private DataTable sequenceTable;
        string currentFilter;
        /// <summary>
        /// Binding source whose CurrencyManager position selects the current row for CurrentId.
        /// </summary>
        BindingSource bindingSource;
        TransferForm transferForm;
        InventoryForm inventoryForm;
        DataTable detailTable;
        DataTable detailTable2;
        bool forceFirstFormulaRewrite;
        bool forceSecondFormulaRewrite;
        bool forceThirdFormulaRewrite;
        private System.ComponentModel.IContainer components;
        private Panel contentPanel;
        private LabelX headerLabel;
        private BleuPro bluePanel;
        private ButtonXPro confirmButton;
        private ButtonXPro closeButton;
        public ButtonXPro naviguer;
        private ButtonItemPro menuItemOpen;
        private ButtonItemPro menuItemSave;
        private ButtonItemPro menuItemPrint;
        private ButtonItemPro menuItemDelete;
        private ButtonXPro openButton;
        private ButtonItemPro menuItemExport;
        private ButtonItemPro menuItemImport;
        private ButtonItemPro menuItemRefresh;
        private ButtonXPro actionButton;
        private TabControl mainTabs;
        private TabPage generalTab;
        private TabPage fileTab;
        private BindableTextBox altPathTextBox;
        private BindableTextBoxFile fileBox;
        private BindableCheckBox isActiveCheckBox;
        private TabPage detailsTab;
        private BindableTextBox descriptionTextBox;
        private TorlevikLabelX descriptionLabel;
        private BindableTextBox nameTextBox;
        private TorlevikLabelX nameLabel;
        private BindableTextBox codeTextBox;
        private TorlevikLabelX codeLabel;
        private BindableTextBox referenceTextBox;
        private TorlevikLabelX referenceLabel;
        private BindableTextBox labelTextBox;
        private TorlevikLabelX labelLabel;
        private BindableTextBox commentTextBox;
        private TorlevikLabelX commentLabel;
        private BindableTextBox unitTextBox;
        private TorlevikLabelX unitLabel;
        private BindableTextBox quantityTextBox;
        private TorlevikLabelX quantityLabel;
        private BindableTextBox weightTextBox;
        private TorlevikLabelX weightLabel;
        private BindableDateTimeBox startDateBox;
        private TorlevikLabelX startDateLabel;
        private BindableInt64Input totalInput;
        private TorlevikLabelX totalLabel;
        private BindableInt64Input countInput2;
        private TorlevikLabelX countLabel;
        private BindableCheckBox isEnabledCheckBox;
        private BindableComboBox categoryComboBox;
        private TorlevikLabelX categoryLabel;
        private BindableIntegerInput countInput;
        private TorlevikLabelX sequenceLabel;
        private BindableIntegerInput lengthInput;
        private TorlevikLabelX stepLabel;
        private BindableIntegerInput rankInput;
        private TorlevikLabelX startValueLabel;
        private BindableCheckBox activeCheckBox;
        private BindableCheckBox isLockedCheckBox;
        private BindableIntegerInput limitInput;
        private TorlevikLabelX extraLabel;
        private BindableTextBoxDirectory directoryBox;
        private BindableCheckBox extraCheckBox;
        private TabPage detailPage;
        private BindableTextBoxFile templateFileBox;
        private TorlevikLabelX templateLabel;
        private BindableTextBoxFile logFileBox;
        private TorlevikLabelX logLabel;
        private BindableTextBoxFile configFileBox;
        private TorlevikLabelX configLabel;
        private BindableTextBoxFile schemaFileBox;
        private TorlevikLabelX schemaLabel;
        private BindableTextBoxFile outputFileBox;
        private TorlevikLabelX outputLabel;
        private BindableTextBoxFile inputFileBox;
        private TorlevikLabelX inputLabel;
        private BindableTextBoxFile exportFileBox;
        private TorlevikLabelX exportLabel;
        private BindableTextBoxFile importFileBox;
        private TorlevikLabelX importLabel;
        private BindableTextBoxFile backupFileBox;
        private TorlevikLabelX backupLabel;
        private BindableCheckBox isBackupCheckBox;
        private TabPage optionsTab;
        private BindableTextBox noteTextBox;
        private TorlevikLabelX noteLabel;
        private BindableTextBox limitTextBox;
        private TorlevikLabelX subtitleLabel;
        private BindableTextBox firstBox;
        private TorlevikLabelX prefixLabel;
        private BindableComboBox formulaCombo;
        private TorlevikLabelX sequenceTypeLabel;
        private BindableCheckBox enableCheck;
        private BindableCheckBox isCyclicCheckBox;
        /// <summary>
        /// C# runs instance field initializers before the base constructor and the constructor
        /// body, so this reflection-created object already exists when InitializeComponent runs.
        /// </summary>
        private object customizer = _Divers.InstanciateObjectWithReflection(StringTable.StringPool.GetString(704897), StringTable.StringPool.GetString(704908));

        /// <summary>
        /// Passes a pooled string to the BaseForm constructor before any control of this form
        /// exists.
        /// </summary>
        public ParamSequencesDForm()
            : base(StringTable.StringPool.GetString(966771))
        {
            // Must come first: every later statement reads or changes designer-created controls,
            // which are null until this call.
            this.InitializeComponent();
            // Skipped in design mode, so the designer surface never holds these registrations.
            if (!Globals.DesignModeFlag)
            {
                this.TouchControls.AddRange
                    (
                        new Control[] 
                    {this.contentPanel,
                    this.fileTab,
                    this.optionsTab,
                    this.generalTab,
                    this.detailPage,
                     this.detailsTab}
                    );
            }
            // Runs after InitializeComponent so the layout is computed on the fully built blue
            // panel.
            this.bluePanel.AutomateLayout();
            // The title has three parts: a language-dependent prefix, a fixed pooled separator and
            // a language-dependent suffix. Iif_langue is given Globals.Langue and three candidate
            // strings for each part.
            this.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(966865), StringTable.StringPool.GetString(966884), StringTable.StringPool.GetString(966905))
                              + StringTable.StringPool.GetString(5243) +
                              _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(966924), StringTable.StringPool.GetString(966973),
                                                 StringTable.StringPool.GetString(967010));
            // Cleared here, so whatever header text the designer set is not shown when the form
            // opens.
            this.headerLabel.Text = "";
            this.generalTab.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(967045), StringTable.StringPool.GetString(967060),
                                                    StringTable.StringPool.GetString(962014));
            this.detailsTab.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(967077), StringTable.StringPool.GetString(967086),
                                                    StringTable.StringPool.GetString(965778));
            // The first two candidates are the same pooled string, so two of the three language
            // choices give this tab the same caption.
            this.detailPage.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(967097), StringTable.StringPool.GetString(967097),
                                                 StringTable.StringPool.GetString(964066));
            this.optionsTab.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(967112), StringTable.StringPool.GetString(965127),
                                                     StringTable.StringPool.GetString(965127));
            // Moves altPathTextBox onto fileBox's position, so both boxes take the same spot on
            // the form.
            this.altPathTextBox.Location = this.fileBox.Location;
            // Copies the custom button caption from altPathTextBox to fileBox, so both boxes show
            // the same button text.
            this.fileBox.ButtonCustom2.Text = this.altPathTextBox.ButtonCustom2.Text;
            // The file picker opens in Globals.MainDirectory instead of a default folder.
            this.fileBox.InitialDirectory = Globals.MainDirectory;
            // Only the two pooled style names compared here turn on the caption underline. Any
            // other style keeps the BaseForm default.
            if (Globals.StyleName == StringTable.StringPool.GetString(5658) || Globals.StyleName == StringTable.StringPool.GetString(5669)
                )
            {
                this.DrawLineBelowCaption = true;
            }

            // When IsSelnora is false, the formula combo, its label and the enable check are
            // removed from the general tab. No handler is attached in that case, so
            // UpdateCheckEnabled is only wired when those controls stay on the form.
            if (!ParamSequencesForm.IsSelnora)
            {
                this.generalTab.Controls.Remove(this.formulaCombo);
                this.generalTab.Controls.Remove(this.sequenceTypeLabel);
                this.generalTab.Controls.Remove(this.enableCheck);
            }
            else
            {
                // Each change of the formula combo's selected value calls UpdateCheckEnabled.
                this.formulaCombo.SelectedValueChanged += UpdateCheckEnabled;
            }

        }

        /// <summary>
        /// Returns the id column value, converted to int, of the row at the binding position. For
        /// example, position 2 reads sequenceTable.Rows[2].
        /// </summary>
        private int CurrentId
        {
            get
            {
                    CurrencyManager Gestionnaire;
                    int pos;
                    // Looks up the CurrencyManager for bindingSource in this form's
                    // BindingContext. Its Position is the row index currently shown to the user.
                    Gestionnaire = (CurrencyManager)this.BindingContext[this.bindingSource];
                    pos = Gestionnaire.Position;
                    // An empty list gives Position -1, and Rows[-1] throws, so callers need at
                    // least one bound row. Convert.ToInt32 also throws if the id cell holds
                    // DBNull.
                    return Convert.ToInt32(this.sequenceTable.Rows[pos][StringTable.StringPool.GetString(9782)]);
            }
        }
    }
}

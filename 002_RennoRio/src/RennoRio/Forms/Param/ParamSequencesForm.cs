#region Using Directives

using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;

using RennoRio.Forms.Booking;
using RennoRio.Forms.Billing;

using DevComponents.DotNetBar;

#endregion

namespace RennoRio.Forms.Param
{
	public partial class ParamSequencesForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
	{
		# region Fields

		/// <summary>
		/// This field and isValidated below are separate flags, so each is set and cleared on its
		/// own path.
		/// </summary>
		private bool IsCommitted;
		private DataTable sequenceTable;
		/// <summary>
		/// This is a List, so it allows duplicates and keeps insertion order. Anything that
		/// processes it must cope with the same key appearing twice.
		/// </summary>
		private List<string> deletedKeys;
		private DataTable detailTable;
		private DataTable lookupTable;
		private DataTable parentTable;
		private DataTable gridTable;
		private DataTable formulaTable;
		private DataTable auditTable;
		/// <summary>
		/// A DataRelation only links tables that belong to the same DataSet, and the parent and
		/// child columns must have matching types. Adding it also places constraints on the tables,
		/// so a child row whose key has no parent row can be rejected.
		/// </summary>
		private DataRelation masterDetailRelation;
		/// <summary>
		/// This and detailBindingSource are separate BindingSource instances, so each keeps its own
		/// current position and list.
		/// </summary>
		private BindingSource bindingSource;
		private BindingSource detailBindingSource;
		private BookingForm bookingForm;
		private BillingForm billingForm;
		private string currentCode;
		private bool allowSubfolders;
		/// <summary>
		/// These three force flags are independent booleans. Setting one does not affect the other
		/// two.
		/// </summary>
		private bool forceCodeUpdate;
		private bool forceLabelUpdate;
		private bool forceDescriptionUpdate;
		private bool isValidated;
		/// <summary>
		/// This holds a SequencesEnum, the same type the string constructor parses its argument
		/// into.
		/// </summary>
		private SequencesEnum sequenceKind;
		/// <summary>
		/// This flag is static, so one value is shared by every open instance of this form in the
		/// process. Setting it from one window changes what all the others read.
		/// </summary>
		internal static bool IsSelnora;
		private bool codeCellEntered;

		# endregion

		# region Controls

		private IContainer components;
		private BleuPro bleuButton;
		private ButtonXPro saveButton;
		private ButtonXPro cancelButton;
		private ButtonXPro closeButton;
		/// <summary>
		/// This button is public while the other controls are private, so code outside the form can
		/// reach it directly. Renaming or removing it can break callers beyond this class.
		/// </summary>
		public ButtonXPro naviguer;
		private ButtonItemPro newItemButton;
		private ButtonItemPro duplicateItemButton;
		private ButtonItemPro deleteItemButton;
		private ButtonItemPro exportItemButton;
		private TabControlClassic tabControl;
		private TabPage generalTab;
		private TabPage detailsTabPage;
		private Panel contentPanel;
		private LabelX titleLabel;
		private LabelX subtitleLabel;
		private ButtonXPro openButton;
		private MercatorLabelX codeLabel;
		private BindableTextBox codeTextBox;
		private MercatorLabelX nameLabel;
		private BindableTextBox nameTextBox;
		private MercatorLabelX startDateLabel;
		private BindableTextBox descriptionTextBox;
		private MercatorLabelX commentLabel;
		private BindableTextBox commentTextBox;
		private BindableIntegerInput quantityInput;
		private MercatorLabelX quantityLabel;
		private MercatorLabelX ratioLabel;
		private BindableDateTimeBox dueDateBox;
		private MercatorLabelX dueDateLabel;
		private BindableInt64Input totalInput;
		private MercatorLabelX totalLabel;
		private BindableInt64Input balanceInput;
		private BindableComboBox filterComboBox;
		private MercatorLabelX headerLabel;
		private BindableIntegerInput columnCountInput;
		private MercatorLabelX orderLabel;
		private BindableIntegerInput pageNumberInput;
		private MercatorLabelX priorityLabel;
		private BindableComboBox comboBoxOther;
		private BindableCheckBox activeCheckBox;
		private BindableComboBox typeComboBox;
		private BindableComboBox comboBoxPrimary;
		private MercatorLabelX regionLabel;
		private MercatorLabelX categoryLabel;
		private BindableTextBoxTargetSig targetSigTextBox;
		private MercatorLabelX targetLabel;
		private BindableComboBox comboBoxSecondary;
		private BindableTextBox referenceTextBox;
		private MercatorLabelX referenceLabel;
		private BindableTextBox noteTextBox;
		private MercatorLabelX noteLabel;
		private BindableCheckBox autoNumberCheckBox;
		private BindableCheckBox checkBoxVisibleRow;
		private BindableCheckBox lockCheckBox;
		private BindableComboBox comboBoxLocked;
		private BindableComboBox comboBoxHidden;
		private MercatorLabelX formatLabel;
		private MercatorLabelX layoutLabel;
		private BindableComboBox alignmentComboBox;
		private BindableCheckBox checkBoxRange;
		private BindableCheckBox checkBoxStepA;
		private TabPage secondaryTabPage;
		private BindableTextBox prefixTextBox;
		private MercatorLabelX prefixLabel;
		private BindableTextBox suffixTextBox;
		private MercatorLabelX suffixLabel;
		private BindableTextBox firstNameTextBox;
		private MercatorLabelX firstNameLabel;
		private BindableTextBox lastNameTextBox;
		private MercatorLabelX lastNameLabel;
		private BindableTextBox emailTextBox;
		private MercatorLabelX emailLabel;
		private BindableTextBox phoneTextBox;
		private MercatorLabelX phoneLabel;
		private BindableTextBox faxTextBox;
		private MercatorLabelX faxLabel;
		private BindableTextBox websiteTextBox;
		private MercatorLabelX websiteLabel;
		private BindableTextBox addressTextBox;
		private MercatorLabelX addressLabel;
		private BindableCheckBox mailingCheckBox;
		private ButtonItemPro previewItemButton;
		private ButtonItemPro printItemButton;
		private ButtonItemPro copyItemButton;
		private ButtonItemPro pasteItemButton;
		private BindableCheckBox checkBoxStepB;
		private BindableCheckBox approvedCheckBox;
		private BindableComboBox comboBoxAltEnabled;
		private BindableComboBox comboBoxAltPrimary;
		private TabPage attachmentsTabPage;
		private BindableCheckBox attachCheckBox;
		private BindableTextBoxFile fileTextBox;
		private BindableTextBox attachmentNameTextBox;
		private ButtonItemPro browseItemButton;
		private TabPage advancedTab;
		private BindableCheckBox checkBoxSignField;
		private BindableCheckBox checkBoxSignOption;
		private BindableCheckBox checkBoxTargetA;
		private BindableCheckBox checkBoxTargetB;
		private BindableCheckBox historyYearlyCheckBox;
		private BindableCheckBox checkBoxTargetC;
		private BindableCheckBox historyPurgeCheckBox;
		private BindableCheckBox checkBoxTargetD;
		private BindableIntegerInput historyRetentionInput;
		private MercatorLabelX historyRetentionLabel;
		private BindableCheckBox checkBoxTargetE;
		private BindableTextBox historyPathTextBox;
		private MercatorLabelX historyPathLabel;
		private BindableTextBox historyFormatTextBox;
		private MercatorLabelX historyFormatLabel;
		private BindableCheckBox checkBoxOptionalFlag;
		private TabPage scheduleTab;
		private BindableTextBoxTargetSig scheduleTargetTextBox;
		private MercatorLabelX scheduleTargetLabel;
		private BindableCheckBox checkBoxVisibleRule;
		private BindableCheckBox checkBoxAllowed;
		private BindableComboBox scheduleModeComboBox;
		private MercatorLabelX scheduleModeLabel;
		private BindableCheckBox scheduleStartCheckBox;
		private BindableCheckBox scheduleEndCheckBox;
		private BindableCheckBox scheduleSkipCheckBox;
		private BindableCheckBox checkBoxOptionalRule;
		private RadioButton dailyRadioButton;
		private RadioButton radioButtonSecond;
		private RadioButton amountRadioButton;
		private MercatorLabelX rateLabel;
		private BindableDoubleInput amountInput;
		private BindableComboBox parentComboBox;
		private MercatorLabelX rateUnitLabel;
		private BindableCheckBox roundingCheckBox;
		private BindableCheckBox checkBoxMatched;
		private BindableCheckBox discountCheckBox;
		private BindableIntegerInput discountInput;
		private TabPage actionsTabPage;
		private Panel actionsPanel;
		private ButtonX runButton;
		private ButtonX resetButton;
		private ButtonX applyButton;
		private ButtonX refreshButton;
		private DataGridViewXPro dataGrid;
		private TabPage filesTabPage;
		private BindableTextBoxFile primaryFileBox;
		private MercatorLabelX primaryFileLabel;
		private BindableTextBoxFile secondaryFileBox;
		private MercatorLabelX secondaryFileLabel;
		private BindableTextBoxFile templateFileBox;
		private MercatorLabelX templateFileLabel;
		private BindableTextBoxFile logFileBox;
		private MercatorLabelX logFileLabel;
		private BindableTextBoxFile exportFileBox;
		private MercatorLabelX exportFileLabel;
		private BindableTextBoxFile importFileBox;
		private MercatorLabelX importFileLabel;
		private BindableTextBoxFile backupFileBox;
		private MercatorLabelX backupFileLabel;
		private BindableTextBoxFile reportFileBox;
		private MercatorLabelX reportFileLabel;
		private BindableTextBoxFile configFileBox;
		private MercatorLabelX configFileLabel;
		private MercatorLabelX pathLabel;
		private BindableComboBox pathComboBox;
		private MercatorLabelX pathSuffixLabel;
		private BindableTextBox pathTextBox;
		private MercatorLabelX pathPrefixLabel;
		private BindableComboBox codeComboBox;
		private MercatorLabelX encodingLabel;
		private BindableCheckBox encodingEnabledCheckBox;
		private MercatorLabelX encodingNoteLabel;
		private BindableTextBoxDirectory directoryTextBox;
		private BindableIntegerInput delayInput;
		private MercatorLabelX retryLabel;
		private TabPage historyTab;
		private BindableTextBox optionTextBox;
		private MercatorLabelX optionLabel;
		private BindableTextBox qFormulaTextBox;
		private MercatorLabelX valueLabel;
		private ButtonItemPro optionsItemButton;
		private MercatorLabelX limitLabel;
		private BindableIntegerInput indexInput;
		private BindableTextBox lFormulaTextBox;
		private MercatorLabelX limitNoteLabel;
		private BindableCheckBox checkBoxHidden;
		private BindableComboBox limitUnitComboBox;
		private MercatorLabelX hintLabel;
		private BindableCheckBox optionCheckBox;
		private BindableCheckBox autoSaveCheckBox;
		private BindableCheckBox autoCloseCheckBox;
		private BindableCheckBox autoPrintCheckBox;
		private MercatorLabelX sortLabel;
		private BindableComboBox sortComboBox;
		private BindableCheckBox sortDescendingCheckBox;
		private BindableTextBox filterTextBox;
		private MercatorLabelX filterLabel;
		private BindableComboBox comboBoxExtra;
		private MercatorLabelX filterNoteLabel;

		# endregion

		# region Constructors
		
		/// <summary>
		/// Enum.Parse matches type_VAC against the SequencesEnum member names case-sensitively and
		/// also accepts a numeric string, even one that names no member. A null argument throws
		/// ArgumentNullException, and an empty or unknown name throws ArgumentException before the
		/// chained constructor runs. Callers that hold the kind as text must pass the exact member
		/// name.
		/// </summary>
		public ParamSequencesForm(string type_VAC)	: this((SequencesEnum) Enum.Parse(typeof(SequencesEnum), type_VAC))	{ }
		
		# endregion
	}
}

/*
 * Holds the per-instance state and the control fields of a sequence parameter form, plus a
 * constructor that turns a text name into a SequencesEnum value and passes it to the constructor
 * that takes that enum. The form derives from BaseForm and implements IExternalForm and interfaces
 * named for new, duplicate and delete edit commands and for file export and import. The data state
 * is several DataTables, a list of string keys, one DataRelation and two BindingSources, each kept
 * per form instance. The one exception is IsSelnora, which is static and so shared by every
 * instance.
 */
#region Using Directives

using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using RennoRio._BaseClasses;
using LabelX = RennoRio._BaseClasses.LabelX;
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

		private bool IsCommitted;
		/// <summary>
		/// None of these reference fields has an initializer, so each stays null until something
		/// assigns it. Reading a table, the key list or a binding source before then throws
		/// NullReferenceException.
		/// </summary>
		private DataTable sequenceTable;
		/// <summary>
		/// A List&lt;string&gt; keeps insertion order and accepts the same key more than once, so
		/// adding a key twice leaves two entries.
		/// </summary>
		private List<string> deletedKeys;
		private DataTable detailTable;
		private DataTable lookupTable;
		private DataTable parentTable;
		private DataTable gridTable;
		private DataTable formulaTable;
		private DataTable auditTable;
		/// <summary>
		/// A DataRelation joins a parent column to a child column. Both tables must belong to the
		/// same DataSet before the relation can be added to it.
		/// </summary>
		private DataRelation masterDetailRelation;
		/// <summary>
		/// The two BindingSource fields are separate instances, so each keeps its own current
		/// position, filter and sort independently of the other.
		/// </summary>
		private BindingSource bindingSource;
		private BindingSource detailBindingSource;
		/// <summary>
		/// These form references are per instance and start as null, so each ParamSequencesForm has
		/// its own pair.
		/// </summary>
		private BookingForm bookingForm;
		private BillingForm billingForm;
		private string currentCode;
		/// <summary>
		/// These booleans have no initializer and start as false until something sets them.
		/// </summary>
		private bool allowSubfolders;
		private bool forceCodeUpdate;
		private bool forceLabelUpdate;
		private bool forceDescriptionUpdate;
		private bool isValidated;
		/// <summary>
		/// An enum field with no initializer holds the underlying value 0. That value may not match
		/// any named SequencesEnum member until a real value is assigned.
		/// </summary>
		private SequencesEnum sequenceKind;
		/// <summary>
		/// Being static, this one flag is shared by all ParamSequencesForm instances and is
		/// readable and writable by any code in the same assembly. Setting it from one open form
		/// changes what every other instance sees.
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
		/// This is the only control field declared public, so code outside the class can reach this
		/// button directly. Making it private would break any outside code that uses it.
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
		/// <summary>
		/// LabelX resolves to RennoRio._BaseClasses.LabelX through the using alias, which takes
		/// precedence over the LabelX in the imported DevComponents.DotNetBar namespace. Without
		/// the alias the name would be ambiguous.
		/// </summary>
		private LabelX titleLabel;
		private LabelX subtitleLabel;
		private ButtonXPro openButton;
		private TorlevikLabelX codeLabel;
		private BindableTextBox codeTextBox;
		private TorlevikLabelX nameLabel;
		private BindableTextBox nameTextBox;
		private TorlevikLabelX startDateLabel;
		private BindableTextBox descriptionTextBox;
		private TorlevikLabelX commentLabel;
		private BindableTextBox commentTextBox;
		private BindableIntegerInput quantityInput;
		private TorlevikLabelX quantityLabel;
		private TorlevikLabelX ratioLabel;
		private BindableDateTimeBox dueDateBox;
		private TorlevikLabelX dueDateLabel;
		private BindableInt64Input totalInput;
		private TorlevikLabelX totalLabel;
		private BindableInt64Input balanceInput;
		private BindableComboBox filterComboBox;
		private TorlevikLabelX headerLabel;
		private BindableIntegerInput columnCountInput;
		private TorlevikLabelX orderLabel;
		private BindableIntegerInput pageNumberInput;
		private TorlevikLabelX priorityLabel;
		private BindableComboBox comboBoxOther;
		private BindableCheckBox activeCheckBox;
		private BindableComboBox typeComboBox;
		private BindableComboBox comboBoxPrimary;
		private TorlevikLabelX regionLabel;
		private TorlevikLabelX categoryLabel;
		private BindableTextBoxTargetSig targetSigTextBox;
		private TorlevikLabelX targetLabel;
		private BindableComboBox comboBoxSecondary;
		private BindableTextBox referenceTextBox;
		private TorlevikLabelX referenceLabel;
		private BindableTextBox noteTextBox;
		private TorlevikLabelX noteLabel;
		private BindableCheckBox autoNumberCheckBox;
		private BindableCheckBox checkBoxVisibleRow;
		private BindableCheckBox lockCheckBox;
		private BindableComboBox comboBoxLocked;
		private BindableComboBox comboBoxHidden;
		private TorlevikLabelX formatLabel;
		private TorlevikLabelX layoutLabel;
		private BindableComboBox alignmentComboBox;
		private BindableCheckBox checkBoxRange;
		private BindableCheckBox checkBoxStepA;
		private TabPage secondaryTabPage;
		private BindableTextBox prefixTextBox;
		private TorlevikLabelX prefixLabel;
		private BindableTextBox suffixTextBox;
		private TorlevikLabelX suffixLabel;
		private BindableTextBox firstNameTextBox;
		private TorlevikLabelX firstNameLabel;
		private BindableTextBox lastNameTextBox;
		private TorlevikLabelX lastNameLabel;
		private BindableTextBox emailTextBox;
		private TorlevikLabelX emailLabel;
		private BindableTextBox phoneTextBox;
		private TorlevikLabelX phoneLabel;
		private BindableTextBox faxTextBox;
		private TorlevikLabelX faxLabel;
		private BindableTextBox websiteTextBox;
		private TorlevikLabelX websiteLabel;
		private BindableTextBox addressTextBox;
		private TorlevikLabelX addressLabel;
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
		private TorlevikLabelX historyRetentionLabel;
		private BindableCheckBox checkBoxTargetE;
		private BindableTextBox historyPathTextBox;
		private TorlevikLabelX historyPathLabel;
		private BindableTextBox historyFormatTextBox;
		private TorlevikLabelX historyFormatLabel;
		private BindableCheckBox checkBoxOptionalFlag;
		private TabPage scheduleTab;
		private BindableTextBoxTargetSig scheduleTargetTextBox;
		private TorlevikLabelX scheduleTargetLabel;
		private BindableCheckBox checkBoxVisibleRule;
		private BindableCheckBox checkBoxAllowed;
		private BindableComboBox scheduleModeComboBox;
		private TorlevikLabelX scheduleModeLabel;
		private BindableCheckBox scheduleStartCheckBox;
		private BindableCheckBox scheduleEndCheckBox;
		private BindableCheckBox scheduleSkipCheckBox;
		private BindableCheckBox checkBoxOptionalRule;
		/// <summary>
		/// These are plain WinForms RadioButton controls, unlike the Bindable* inputs declared
		/// around them.
		/// </summary>
		private RadioButton dailyRadioButton;
		private RadioButton radioButtonSecond;
		private RadioButton amountRadioButton;
		private TorlevikLabelX rateLabel;
		private BindableDoubleInput amountInput;
		private BindableComboBox parentComboBox;
		private TorlevikLabelX rateUnitLabel;
		private BindableCheckBox roundingCheckBox;
		private BindableCheckBox checkBoxMatched;
		private BindableCheckBox discountCheckBox;
		private BindableIntegerInput discountInput;
		private TabPage actionsTabPage;
		private Panel actionsPanel;
		/// <summary>
		/// These four use the DotNetBar ButtonX type directly, while the form's other buttons are
		/// declared as ButtonXPro.
		/// </summary>
		private ButtonX runButton;
		private ButtonX resetButton;
		private ButtonX applyButton;
		private ButtonX refreshButton;
		private DataGridViewXPro dataGrid;
		private TabPage filesTabPage;
		private BindableTextBoxFile primaryFileBox;
		private TorlevikLabelX primaryFileLabel;
		private BindableTextBoxFile secondaryFileBox;
		private TorlevikLabelX secondaryFileLabel;
		private BindableTextBoxFile templateFileBox;
		private TorlevikLabelX templateFileLabel;
		private BindableTextBoxFile logFileBox;
		private TorlevikLabelX logFileLabel;
		private BindableTextBoxFile exportFileBox;
		private TorlevikLabelX exportFileLabel;
		private BindableTextBoxFile importFileBox;
		private TorlevikLabelX importFileLabel;
		private BindableTextBoxFile backupFileBox;
		private TorlevikLabelX backupFileLabel;
		private BindableTextBoxFile reportFileBox;
		private TorlevikLabelX reportFileLabel;
		private BindableTextBoxFile configFileBox;
		private TorlevikLabelX configFileLabel;
		private TorlevikLabelX pathLabel;
		private BindableComboBox pathComboBox;
		private TorlevikLabelX pathSuffixLabel;
		private BindableTextBox pathTextBox;
		private TorlevikLabelX pathPrefixLabel;
		private BindableComboBox codeComboBox;
		private TorlevikLabelX encodingLabel;
		private BindableCheckBox encodingEnabledCheckBox;
		private TorlevikLabelX encodingNoteLabel;
		private BindableTextBoxDirectory directoryTextBox;
		private BindableIntegerInput delayInput;
		private TorlevikLabelX retryLabel;
		private TabPage historyTab;
		private BindableTextBox optionTextBox;
		private TorlevikLabelX optionLabel;
		private BindableTextBox qFormulaTextBox;
		private TorlevikLabelX valueLabel;
		private ButtonItemPro optionsItemButton;
		private TorlevikLabelX limitLabel;
		private BindableIntegerInput indexInput;
		private BindableTextBox lFormulaTextBox;
		private TorlevikLabelX limitNoteLabel;
		private BindableCheckBox checkBoxHidden;
		private BindableComboBox limitUnitComboBox;
		private TorlevikLabelX hintLabel;
		private BindableCheckBox optionCheckBox;
		private BindableCheckBox autoSaveCheckBox;
		private BindableCheckBox autoCloseCheckBox;
		private BindableCheckBox autoPrintCheckBox;
		private TorlevikLabelX sortLabel;
		private BindableComboBox sortComboBox;
		private BindableCheckBox sortDescendingCheckBox;
		private BindableTextBox filterTextBox;
		private TorlevikLabelX filterLabel;
		private BindableComboBox comboBoxExtra;
		private TorlevikLabelX filterNoteLabel;

		# endregion

		# region Constructors
		
		/// <summary>
		/// Enum.Parse matches names case-sensitively. A string that exactly equals a member name
		/// gives that member, a null argument throws ArgumentNullException, and an unknown name
		/// throws ArgumentException, all before the chained constructor runs. A numeric string such
		/// as "7" parses to the value 7 even when no member has that value, so the chained
		/// constructor can receive an undefined SequencesEnum.
		/// </summary>
		public ParamSequencesForm(string type_VAC)	: this((SequencesEnum) Enum.Parse(typeof(SequencesEnum), type_VAC))	{ }
		
		# endregion
	}
}

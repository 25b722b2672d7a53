/*
 * Declares, as one part of a partial class, the state and child controls of a form derived from
 * BaseForm that implements the edit-menu interfaces for new, duplicate and delete, the file-menu
 * interfaces for export and import, IExternalForm and IDisposable. Its state is a DataSet, three
 * DataTables, a list of strings, a login string, a row index, an untyped current item and five
 * bool flags. None of these has an initializer, so each starts at its C# default value. The
 * remaining fields are buttons, menu items, labels, Bindable input controls and the TabPage and
 * tab-control fields they are grouped under.
 */
using RennoRio.Forms.Param.ParamClasses;
namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Formulaire de paramétrage des utilisateurs
    /// </summary>
    public partial class ParamUsersForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IExternalForm, System.IDisposable, RennoRio.Interfaces.IEditMenuNew, RennoRio.Interfaces.IEditMenuDuplicate, RennoRio.Interfaces.IEditMenuDelete, RennoRio.Interfaces.IEditMenuNewDuplicateDelete, RennoRio.Interfaces.IFileMenuExport, RennoRio.Interfaces.IFileMenuImport
    {
        /// <summary>
        /// Starts as false, like the other four bool state fields (IsNewUser, IsReadOnly,
        /// IsDataChanged and IsSaving), because C# zero-initializes fields that have no
        /// initializer.
        /// </summary>
        private bool IsInitialized;
        /// <summary>
        /// A System.Data.DataSet can hold several DataTables and the relations between them. Like
        /// the three DataTable fields below, this reference is null until something assigns it.
        /// </summary>
        private System.Data.DataSet UsersDataSet;
        /// <summary>
        /// The field name starts with a lowercase letter, unlike the other state fields, so write
        /// it exactly as declared wherever it is used.
        /// </summary>
        private System.Data.DataTable dataTable;
        private System.Data.DataTable lookupTable;
        /// <summary>
        /// A List&lt;string&gt; keeps items in the order they were added and does not reject
        /// duplicates. Any code that needs distinct logins must check for them itself.
        /// </summary>
        private System.Collections.Generic.List<string> SelectedLogins;
        /// <summary>
        /// Holds null until assigned, so code that reads it before that must allow for null.
        /// </summary>
        private string CurrentLogin;
        /// <summary>
        /// Defaults to 0, which is also the index of a first row, so the default cannot be told
        /// apart from a real selection of row 0.
        /// </summary>
        private int CurrentRowIndex;
        private bool IsNewUser;
        private bool IsReadOnly;
        private bool IsDataChanged;
        /// <summary>
        /// This is the third DataTable field, after dataTable and lookupTable. It is declared
        /// separately from UsersDataSet, so it need not be one of that set's tables.
        /// </summary>
        private System.Data.DataTable RightsTable;
        /// <summary>
        /// Typed as object, so it can hold any value, and reading it as a specific type needs a
        /// cast or a type check.
        /// </summary>
        private object CurrentItem;
        private bool IsSaving;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer ComponentContainer;
        private RennoRio.BoutonsPro.BleuPro BleuButton;
        /// <summary>
        /// One of five ButtonXPro fields; the others are DeleteButton, CloseButton, naviguer and
        /// ApplyButton.
        /// </summary>
        private RennoRio.BoutonsPro.ButtonXPro SaveButton;
        private RennoRio.BoutonsPro.ButtonXPro DeleteButton;
        private RennoRio.BoutonsPro.ButtonXPro CloseButton;
        /// <summary>
        /// This is the only field declared public, so code outside the class can reach this button
        /// directly. Renaming it or changing its visibility affects those callers.
        /// </summary>
        public RennoRio.BoutonsPro.ButtonXPro naviguer;
        /// <summary>
        /// One of seven ButtonItemPro fields. The other six are DuplicateItem, DeleteItem,
        /// ExportItem and the three template items further down.
        /// </summary>
        private RennoRio.BoutonsPro.ButtonItemPro NewUserItem;
        private RennoRio.BoutonsPro.ButtonItemPro DuplicateItem;
        private RennoRio.BoutonsPro.ButtonItemPro DeleteItem;
        private RennoRio.BoutonsPro.ButtonItemPro ExportItem;
        private System.Windows.Forms.Panel MainPanel;
        /// <summary>
        /// One of four TabControlClassic fields. ContentTabControl, DetailsTabControl and
        /// RightsTabControl are the other three.
        /// </summary>
        private RennoRio._BaseClasses.TabControlClassic MainTabControl;
        private System.Windows.Forms.TabPage GeneralTab;
        private RennoRio._BaseClasses.LabelX LoginLabel;
        private RennoRio._BaseClasses.TorlevikLabelX NameLabel;
        private RennoRio._BaseClasses.BindableTextBox LoginTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX FirstNameLabel;
        private RennoRio._BaseClasses.BindableTextBox FirstNameTextBox;
        private RennoRio._BaseClasses.BindableComboBox TitleComboBox;
        private RennoRio._BaseClasses.TorlevikLabelX columnLabel;
        private RennoRio._BaseClasses.LabelX LanguageLabel;
        private RennoRio._BaseClasses.BindableComboBox LanguageComboBox;
        private RennoRio._BaseClasses.TorlevikLabelX EmailLabel;
        private RennoRio._BaseClasses.BindableTextBox EmailTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX PhoneLabel;
        private RennoRio._BaseClasses.BindableCheckBox IsActiveCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox IsAdminCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanLoginCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox IsLockedCheckBox;
        /// <summary>
        /// Its type differs from the BindableComboBox used for TitleComboBox and LanguageComboBox,
        /// so it may not share their members.
        /// </summary>
        private RennoRio._BaseClasses.BindableComboBoxLangue UiLanguageComboBox;
        private RennoRio._BaseClasses.TorlevikLabelX UiLanguageLabel;
        private RennoRio._BaseClasses.BindableCheckBox NotifyCheckBox;
        private RennoRio._BaseClasses.TorlevikLabelX MaxSessionsLabel;
        /// <summary>
        /// An integer input, in contrast to DiscountRateInput, which uses BindableDoubleInput for a
        /// value that can have decimals.
        /// </summary>
        private RennoRio._BaseClasses.BindableIntegerInput MaxSessionsInput;
        private RennoRio._BaseClasses.BindableCheckBox ShowHiddenCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox AutoLogoutCheckBox;
        private System.Windows.Forms.TabPage RightsTab;
        private System.Windows.Forms.TabPage ReportsTab;
        private RennoRio._BaseClasses.BindableCheckBox CanViewReportsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanPrintReportsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanExportReportsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanScheduleReportsCheckBox;
        private RennoRio._BaseClasses.BindableTextBox ReportFolderTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX ReportFolderLabel;
        private RennoRio._BaseClasses.BindableCheckBox CanEditOrdersCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanDeleteOrdersCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanCreateOrdersCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanApproveOrdersCheckBox;
        private System.Windows.Forms.TabPage StockTab;
        private RennoRio._BaseClasses.BindableCheckBox CanViewStockCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditStockCheckBox;
        private System.Windows.Forms.TabPage InvoicesTab;
        private RennoRio._BaseClasses.BindableCheckBox CanViewInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanPrintInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanCancelInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanRefundInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEmailInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanExportInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanLockInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanCreditInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanDiscountInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanVoidInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanSignInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanArchiveInvoicesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanViewInvoiceHistoryCheckBox;
        private System.Windows.Forms.TabPage ClientsTab;
        private RennoRio._BaseClasses.BindableCheckBox CanViewClientsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditClientsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanDeleteClientsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanCreateClientsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanMergeClientsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanExportClientsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanImportClientsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanViewClientHistoryCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditClientCreditCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanBlockClientsCheckBox;
        private System.Windows.Forms.TabPage DepotsTab;
        private RennoRio._BaseClasses.BindableCheckBox CanViewDepotsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditDepotsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanCreateDepotsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanDeleteDepotsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanTransferStockCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanAdjustStockCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanReceiveStockCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanShipStockCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanViewDepotStockCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanCountInventoryCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanPrintLabelsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanManageDepotsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanViewDepotHistoryCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanCloseDepotsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanReopenDepotsCheckBox;
        private System.Windows.Forms.TabPage SettingsTab;
        private RennoRio._BaseClasses.BindableCheckBox CanViewSettingsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditSettingsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditSecurityCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditBackupsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditTemplatesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditPricesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditTaxesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditCurrenciesCheckBox;
        private System.Windows.Forms.TabPage ProductsTab;
        private RennoRio._BaseClasses.BindableCheckBox CanViewProductsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanCreateProductsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanDeleteProductsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanImportProductsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanExportProductsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductPricesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductStockCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanViewProductCostsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductImagesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductCategoriesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductBarcodesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductSuppliersCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanViewProductSuppliersCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductUnitsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanMergeProductsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanArchiveProductsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanRestoreProductsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanSetProductPromotionsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductNotesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanViewProductHistoryCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductTagsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductBundlesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductVariantsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductLotsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductSerialsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductWarrantiesCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanEditProductDocumentsCheckBox;
        private System.Windows.Forms.TabPage PhotosTab;
        private RennoRio._BaseClasses.BindableCheckBox CanViewPhotosCheckBox;
        private RennoRio._BaseClasses.BindablePictureBox PhotoPictureBox;
        private System.Windows.Forms.TabPage DepotBoxTab;
        private RennoRio._BaseClasses.BindableDepotBox DepotBox;
        private System.Windows.Forms.TabPage FilesTab;
        private RennoRio._BaseClasses.BindableCheckBox CanViewFilesCheckBox;
        private RennoRio._BaseClasses.TorlevikLabelX FilesLabel;
        private RennoRio._BaseClasses.TorlevikLabelX FilePathLabel;
        /// <summary>
        /// BindableTextBoxFile appears twice, here and for AvatarPathTextBox.
        /// </summary>
        private RennoRio._BaseClasses.BindableTextBoxFile FilePathTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX FileSizeLabel;
        private RennoRio._BaseClasses.BindableCheckBox CanUploadFilesCheckBox;
        private RennoRio._BaseClasses.BindableComboBox FileTypeComboBox;
        private RennoRio._BaseClasses.TorlevikLabelX FileOwnerLabel;
        private RennoRio._BaseClasses.BindableCheckBox CanDeleteFilesCheckBox;
        private System.Windows.Forms.TabPage ContentTab;
        private RennoRio._BaseClasses.TabControlClassic ContentTabControl;
        private System.Windows.Forms.TabPage ContentGeneralTab;
        private System.Windows.Forms.TabPage ContentNotesTab;
        private System.Windows.Forms.TabPage ContentLinksTab;
        private System.Windows.Forms.TabPage ContentHistoryTab;
        private RennoRio._BaseClasses.BindableTextBox NotesTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX NotesLabel;
        private RennoRio._BaseClasses.BindableTextBox LinksTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX LinksLabel;
        private RennoRio._BaseClasses.TorlevikLabelX HtmlLabel;
        private RennoRio._BaseClasses.BindableHtmlBox HtmlBox;
        private System.Windows.Forms.TabPage AccessTab;
        private RennoRio._BaseClasses.TabControlClassic DetailsTabControl;
        private System.Windows.Forms.TabPage DetailsTab;
        private RennoRio._BaseClasses.TabControlClassic RightsTabControl;
        /// <summary>
        /// One of two BindableDroitsBox fields; GroupRightsBox is the other.
        /// </summary>
        private RennoRio._BaseClasses.BindableDroitsBox RightsBox;
        private RennoRio._BaseClasses.TorlevikLabelX RightsLabel;
        private RennoRio._BaseClasses.BindableDroitsBox GroupRightsBox;
        private RennoRio._BaseClasses.TorlevikLabelX GroupRightsLabel;
        private RennoRio._BaseClasses.BindableTextBoxFile AvatarPathTextBox;
        private RennoRio._BaseClasses.BindableCheckBox CanUseAvatarCheckBox;
        private RennoRio._BaseClasses.TorlevikLabelX AvatarLabel;
        private System.Windows.Forms.TabPage GroupsTab;
        private RennoRio._BaseClasses.BindableGroupesBox GroupsBox;
        private System.Windows.Forms.TabPage AddressTab;
        private RennoRio._BaseClasses.TorlevikLabelX StreetLabel;
        private RennoRio._BaseClasses.BindableTextBox StreetTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX CityLabel;
        private RennoRio._BaseClasses.BindableTextBox CityTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX ZipLabel;
        private RennoRio._BaseClasses.BindableTextBox ZipTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX CountryLabel;
        private RennoRio._BaseClasses.BindableTextBox CountryTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX PhoneNumberLabel;
        private RennoRio._BaseClasses.BindableTextBox PhoneNumberTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX FaxLabel;
        private RennoRio._BaseClasses.BindableTextBox FaxTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX MobileLabel;
        private RennoRio._BaseClasses.BindableTextBox MobileTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX WebsiteLabel;
        private RennoRio._BaseClasses.BindableTextBox WebsiteTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX CommentLabel;
        private RennoRio._BaseClasses.BindableTextBox CommentTextBox;
        /// <summary>
        /// The only BindableComboTree field in the class.
        /// </summary>
        private RennoRio._BaseClasses.BindableComboTree RegionComboTree;
        private RennoRio._BaseClasses.TorlevikLabelX RegionLabel;
        private System.Windows.Forms.TabPage OptionsTab;
        private RennoRio._BaseClasses.BindableCheckBox ShowInactiveCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox ShowSystemCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox AutoSaveCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox ConfirmDeleteCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox ConfirmExitCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox UseDarkThemeCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox ShowTooltipsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox ShowGridLinesCheckBox;
        /// <summary>
        /// The only BindableDoubleInput in the class. Every other numeric input is a
        /// BindableIntegerInput.
        /// </summary>
        private RennoRio._BaseClasses.BindableDoubleInput DiscountRateInput;
        private RennoRio._BaseClasses.TorlevikLabelX DiscountRateLabel;
        private RennoRio._BaseClasses.BindableCheckBox AllowDiscountCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox AllowCreditCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox AllowBackdatingCheckBox;
        private RennoRio._BaseClasses.TorlevikLabelX CreditLimitLabel;
        private RennoRio._BaseClasses.BindableComboBox DefaultDepotComboBox;
        /// <summary>
        /// Typed directly as a DevComponents DotNetBar ButtonX rather than through the BoutonsPro
        /// wrapper types, so only the ButtonX members are available on it. ResetButton,
        /// SaveTemplateButton and CancelButton use the same type.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX SearchButton;
        private DevComponents.DotNetBar.ButtonX ResetButton;
        /// <summary>
        /// A plain System.Windows.Forms.Button, the only control of that type among these fields.
        /// </summary>
        private System.Windows.Forms.Button PrintButton;
        private RennoRio._BaseClasses.BindableCheckBox CanPrintUsersCheckBox;
        private RennoRio.BoutonsPro.ButtonXPro ApplyButton;
        private System.Windows.Forms.TabPage TemplatesTab;
        private RennoRio._BaseClasses.BindableCheckBox UseTemplateCheckBox;
        private RennoRio.BoutonsPro.ButtonItemPro TemplateNewItem;
        private RennoRio.BoutonsPro.ButtonItemPro TemplateEditItem;
        private RennoRio.BoutonsPro.ButtonItemPro TemplateDeleteItem;
        private RennoRio._BaseClasses.BindableCheckBox TemplateOptionCheckBox;
        private System.Windows.Forms.TabPage LogsTab;
        private RennoRio._BaseClasses.BindableCheckBox ShowLogsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox ShowErrorsCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox ShowAuditCheckBox;
        private System.Windows.Forms.TabPage SecurityTab;
        private RennoRio._BaseClasses.BindableCheckBox RequirePasswordCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox LockAfterFailuresCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox AllowRemoteCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox AllowApiCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox AllowTokenCheckBox;
        private DevComponents.DotNetBar.ButtonX SaveTemplateButton;
        private DevComponents.DotNetBar.ButtonX CancelButton;
        private RennoRio._BaseClasses.BindableCheckBox SecurityOptionCheckBox;
        private RennoRio._BaseClasses.TorlevikLabelX PasswordLabel;
        private RennoRio._BaseClasses.BindableCheckBox RequirePasswordChangeCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox PasswordNeverExpiresCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox AllowTwoFactorCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox NotifyPasswordCheckBox;
        private RennoRio._BaseClasses.TorlevikLabelX LastLoginLabel;
        private RennoRio._BaseClasses.TorlevikLabelX LoginCountLabel;
        /// <summary>
        /// One of four BindableIntegerInput fields, with MaxSessionsInput, SessionTimeoutInput and
        /// MaxPasswordAgeInput.
        /// </summary>
        private RennoRio._BaseClasses.BindableIntegerInput FailedAttemptsInput;
        private RennoRio._BaseClasses.TorlevikLabelX FailedAttemptsLabel;
        private RennoRio._BaseClasses.BindableIntegerInput SessionTimeoutInput;
        private RennoRio._BaseClasses.TorlevikLabelX SessionTimeoutLabel;
        private RennoRio._BaseClasses.BindableCheckBox CanViewLoginHistoryCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanClearLoginHistoryCheckBox;
        private RennoRio._BaseClasses.BindableCheckBox CanExportLoginHistoryCheckBox;
        private RennoRio._BaseClasses.BindableIntegerInput MaxPasswordAgeInput;
        private RennoRio._BaseClasses.TorlevikLabelX MaxPasswordAgeLabel;
        private System.Windows.Forms.TabPage UsersBrowserTab;
        /// <summary>
        /// ParamUsersBrowser is the only type in this file written without a namespace, so it has
        /// to be found through the using directive at the top or the enclosing RennoRio.Forms.Param
        /// namespace.
        /// </summary>
        private ParamUsersBrowser UsersBrowser;
        private RennoRio._BaseClasses.BindableCheckBox CanEditOwnProfileCheckBox;
    }
}

/*
 * Shows direct-debit records from the first table of a DataSet supplied by the caller, either as
 * an editable schedule or as a read-only history chosen by a constructor flag. The constructor
 * sets the title, the labels and which controls are visible or enabled. SetupFormControls then
 * fills the bank combo from the second table and two other combos from fixed lists, and binds
 * every top-level IBindableControl to the first table. All bound controls follow the form's single
 * CurrencyManager for that table, so the browse dialog, RefreshRecordState and OpenLinkedPieces
 * all work on the same current row. That row's value in one pooled column decides whether the
 * linked-pieces actions are available.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using RennoRio.Sig;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankDomicilForm : BaseForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm
    {
        #region VARIABLES MEMBRES

        /// <summary>
        /// Set once in the constructor. When true, the form shows history: fields are read-only,
        /// the domicile combo is hidden, and editing and new/duplicate/delete are withheld.
        /// </summary>
        internal bool IsHistoric;

        private List<string> deletedIds = new List<string>();
        private List<string> ignoredKeys = new List<string>();
        /// <summary>
        /// RefreshRecordState sets this to true once the form reflects the current row.
        /// PrepareRecordChange sets it back to false just before the row can change.
        /// </summary>
        private bool isCurrentRecordLoaded;
        private bool isLoading;
        private BeforeCreateFileEventHandler beforeCreateFileHandler;
        /// <summary>
        /// Holds a reference to the caller's DataSet, not a copy, so edits made through the
        /// bindings land in the caller's tables. Table 0 holds the records and table 1 feeds
        /// bankComboBox.
        /// </summary>
        private DataSet dataSet;
        private IContainer components;

        private BleuPro configButton;
        private ButtonXPro confirmButton;
        private ButtonXPro secondaryButton;
        public ButtonXPro naviguer;
        private ButtonItemPro firstActionItem;
        private ButtonItemPro secondActionItem;
        private ButtonItemPro thirdActionItem;
        private ButtonItemPro fourthActionItem;
        private ButtonXPro newDuplicateDeleteButton;
        private ButtonItemPro fifthActionItem;
        private BindableComboBox bankComboBox;
        private TorlevikLabelX captionLabel;
        private BindableDateTimeBox startDateBox;
        private BindableDateTimeBox endDateBox;
        private TorlevikLabelX startDateLabel;
        private TorlevikLabelX endDateLabel;
        private BindableTextBox codeTextBox;
        private TorlevikLabelX statusLabel;
        private BindableDoubleInput amountBox;
        private BindableTextBox addressBox;
        private TorlevikLabelX addressLabel;
        private BindableTextBox bankNameTextBox;
        private BindableTextBox ibanTextBox;
        private BindableTextBox bbanTextBox;
        private TorlevikLabelX postalCodeLabel;
        private BindableTextBox bankCodeBox;
        private TorlevikLabelX bankCodeLabel;
        private BindableMaskedTextBox accountMaskedTextBox;
        private BindableCheckBox activeCheckBox;
        private ButtonItemPro openPiecesItem;
        private ButtonXPro editButton;
        private ButtonItemPro printItem;
        private ButtonItemPro exportItem;
        private ComboBoxEx domicileComboBox;
        private TorlevikLabelX maskedBoxLabel;
        private TorlevikLabelX dateLabel;
        private BindableDateTimeBox dateBox;
        private BindableMaskedTextBox bicMaskedBox;
        private BindableTextBox extraTextBox;
        private ButtonItemPro browseItem;
        private ButtonItemPro linkedPiecesItem;
        private BindableComboBoxLangue languageComboBox;

        #endregion

        #region INITIALISATION, FERMETURE, ETAT

        /// <summary>
        /// Only sets up text, size and enable states. The DataSet is stored but not read here;
        /// binding is left to SetupFormControls.
        /// </summary>
        public AccountingBankDomicilForm(bool forHistoric, DataSet ds)
            : base(StringPool.GetString(1092818), true)
        {
            IsHistoric = forHistoric;
            dataSet = ds;

            InitializeComponent();

            // The minimum size applies only at run time, so the designer can still resize the form
            // freely.
            if (!Globals.DesignModeFlag)
                MinimumSize = new Size(760, 442);

            configButton.AutomateLayout();

            // Iif_langue picks one of the three strings according to Globals.Langue. A
            // mode-specific suffix in the same language is appended below.
            Text = _Divers.Iif_langue(Globals.Langue, "Domiciliations ", "Direct-debit ", "Debet Orders ");

            if (forHistoric)
                Text = Text + " - " +
                       _Divers.Iif_langue(Globals.Langue, " historique des domiciliations",
                           " direct-debit history",
                           " debet order history") + StringPool.GetString(16911);
            else
                Text = Text + " - " +
                       _Divers.Iif_langue(Globals.Langue, " échéancier des domiciliations", " direct-debit schedule",
                           " debet order schedule") + StringPool.GetString(16911);

            // Lines the account box up with the IBAN box's left edge, overriding its designer
            // position.
            accountMaskedTextBox.Left = ibanTextBox.Left;
            domicileComboBox.Visible = !forHistoric;
            editButton.Enabled = !forHistoric;

            // Replace inserts a space and the configured parameter value in front of any %CPT%
            // token. It keeps the token itself for a later substitution.
            statusLabel.Text =
               _Divers.Iif_langue(Globals.Langue, "Montant à débiter sur le compte",
                     "Amount to debit from the account",
                     "Quantitat a carregar sobre el compte")
               .Replace("%CPT%", " " + Globals.ParamsMap[StringPool.GetString(182119)] + "%CPT%");

            // Export is available only when this parameter is exactly "E".
            exportItem.Enabled = (Globals.ParamsMap[StringPool.GetString(249840)] == "E");

            if (Globals.StyleName == StringPool.GetString(5658) || Globals.StyleName == StringPool.GetString(5669))
                DrawLineBelowCaption = true;
        }

        public bool ForHistoric
        {
            get { return IsHistoric; }
        }

        #endregion

        #region DATASET

        /// <summary>
        /// Both this property and Dt return table 0. This one is private for use inside the form,
        /// and Dt exposes the same table publicly.
        /// </summary>
        private DataTable DomicilTable
        {
            get { return dataSet.Tables[0]; }
        }

        public DataTable Dt
        {
            get { return dataSet.Tables[0]; }
        }

        #endregion

        #region MENU EDIT

        /// <summary>
        /// In history mode, callers of the new/duplicate/delete interface get null instead of the
        /// button.
        /// </summary>
        public ButtonXPro ButtonXProForNewDuplicateDelete
        {
            get
            {
                if (IsHistoric)
                    return null;
                return newDuplicateDeleteButton;
            }
        }

        /// <summary>
        /// Steps run in this order: hide the account fields, add colons to labels, stop if there
        /// are no banks, fill the three combos, then bind or clear. An early return leaves the
        /// combos without data and the controls unbound.
        /// </summary>
        private void SetupFormControls(object sender, EventArgs e)
        {
            configButton.PrefUserName = @"RennoRio_Forms_Compta_GridForDomicil_";

            // When this parameter matches the pooled value, the account and BIC masked boxes and
            // their label are hidden.
            if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300))
            {
                accountMaskedTextBox.Visible = false;
                maskedBoxLabel.Visible = false;
                bicMaskedBox.Visible = false;
            }

            // Only direct children of the form are visited, so labels nested inside containers
            // keep their text. The EndsWith check prevents a doubled colon.
            foreach (Control ctl in Controls)
            {
                if (ctl is TorlevikLabelX)
                {
                    if (!ctl.Text.EndsWith(":"))
                    {
                        ((TorlevikLabelX) ctl).AddColon = true;
                    }
                }
            }

            // With an empty bank table, configButton is disabled and a stop message is shown.
            // Nothing is bound in that case.
            if (dataSet.Tables[1].Rows.Count == 0)
            {
                configButton.Enabled = false;
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Point de service non définie", "Department undefined",
                                                "Departament del servei no definit"), this);
                return;
            }

            bankComboBox.DisplayMember = StringPool.GetString(23616);
            bankComboBox.ValueMember = StringPool.GetString(27826);
            bankComboBox.DataSource = dataSet.Tables[1];
            // Both handlers are subscribed after DataSource is assigned, so any selection change
            // raised by that assignment does not reach them.
            bankComboBox.SelectedValueChanged += OnBankSelectionChanged;
            bankComboBox.SelectedValueChangedAfterValidated +=
                OnBankCodeCommitted;

            // The domicile list has two entries: one whose caption comes from SigCaptionBySmodule
            // and whose value is its module code, and a blank one. The blank entry is selected
            // before OnModuleSelected is subscribed, so that initial choice fires no handler.
            List<TorlevikComboItem> lstItems = new List<TorlevikComboItem>();
            lstItems.Add(new TorlevikComboItem(
                _SigsStatic.SigCaptionBySmodule(StringPool.GetString(26582), Globals.Langue),
                StringPool.GetString(26582)));
            lstItems.Add(new TorlevikComboItem("", ""));

            domicileComboBox.DisplayMember = StringPool.GetString(9685);
            domicileComboBox.ValueMember = StringPool.GetString(9708);
            domicileComboBox.DataSource = lstItems;
            domicileComboBox.SelectedValue = "";
            domicileComboBox.SelectedValueChanged += OnModuleSelected;

            // Three entries whose display text equals their value: empty, "+" and "-".
            List<TorlevikComboItem> lstItems2 = new List<TorlevikComboItem>();
            lstItems2.Add(new TorlevikComboItem("", ""));
            lstItems2.Add(new TorlevikComboItem("+", "+"));
            lstItems2.Add(new TorlevikComboItem("-", "-"));

            languageComboBox.DisplayMember = StringPool.GetString(9685);
            languageComboBox.ValueMember = StringPool.GetString(9708);
            languageComboBox.DataSource = lstItems2;

            // Controls are bound only when table 0 has rows. With an empty table, ClearBindings
            // removes bindings and disables the domicile combo.
            if (DomicilTable.Rows.Count > 0)
            {
                BindControls();

                if (IsHistoric)
                {
                    // Every top-level bindable control of the listed types becomes read-only. The
                    // confirm button is also disabled, so nothing can be committed from this mode.
                    foreach (Control ctl in Controls)
                    {
                        if (ctl is BindableComboBox)
                            ((BindableComboBox) ctl).ReadOnly = true;
                        else if (ctl is BindableDateTimeBox)
                            ((BindableDateTimeBox) ctl).ReadOnly = true;
                        else if (ctl is BindableCheckBox)
                            ((BindableCheckBox) ctl).ReadOnly = true;
                        else if (ctl is BindableTextBox)
                            ((BindableTextBox) ctl).ReadOnly = true;
                        else if (ctl is BindableMaskedTextBox)
                            ((BindableMaskedTextBox) ctl).ReadOnly = true;
                        else if (ctl is BindableDoubleInput)
                            ((BindableDoubleInput) ctl).ReadOnly = true;
                    }
                    confirmButton.Enabled = false;
                }
                // Runs after binding so the open-pieces item reflects the first current row.
                RefreshRecordState();
            }
            else
            {
                ClearBindings();
            }
        }

        #endregion

        #region LIAISON DES CONTROLES AVEC LES DONNEES

        /// <summary>
        /// Every top-level IBindableControl binds to table 0 through the form's BindingContext, so
        /// they all share one CurrencyManager and move together. The start date stays disabled even
        /// in schedule mode, and the domicile combo is enabled only outside history.
        /// </summary>
        private void BindControls()
        {
            foreach (Control ctl in Controls)
            {
                if (ctl is IBindableControl)
                    ((IBindableControl) ctl).CreateBinding(DomicilTable);
            }

            startDateBox.Enabled = false;

            CurrencyManager cmDt = (CurrencyManager) BindingContext[DomicilTable];

            if (!IsHistoric)
                domicileComboBox.Enabled = true;
        }

        /// <summary>
        /// Undoes BindControls for the same set of top-level controls. The domicile combo is
        /// disabled because there is no record to act on.
        /// </summary>
        private void ClearBindings()
        {
            foreach (Control ctl in Controls)
            {
                if (ctl is IBindableControl)
                    ((IBindableControl) ctl).ClearBinding();
            }
            domicileComboBox.Enabled = false;
        }

        #endregion

        #region DONNEES

        /// <summary>
        /// Reads the pooled column of the current row. An empty value, including DBNull, which
        /// ToString turns into "", disables openPiecesItem, and any other value enables it. With no
        /// rows the item keeps its previous state, but the loaded flag is still set.
        /// </summary>
        private void RefreshRecordState()
        {
            CurrencyManager cmLeDomiciliationt = (CurrencyManager) BindingContext[DomicilTable];

            bool bEnabled = false;
            if (cmLeDomiciliationt.Count > 0)
            {
                bEnabled = ((DataRowView) cmLeDomiciliationt.Current)[StringPool.GetString(121882)].ToString() != "";
                openPiecesItem.Enabled = bEnabled;
            }
            isCurrentRecordLoaded = true;
        }

        /// <summary>
        /// Clears the loaded flag before the current row can change. ShowBrowseDialog goes on only
        /// when this returns true, which the shown code always does.
        /// </summary>
        private bool PrepareRecordChange()
        {
            CurrencyManager cmLeDomiciliationt = (CurrencyManager) BindingContext[DomicilTable];

            isCurrentRecordLoaded = false;
            return true;
        }

        #endregion

        #region EVENT HANDLERS

        /// <summary>
        /// Does nothing on an empty table. EndCurrentEdit pushes pending values from the bound
        /// controls into the current row, so the browse grid shows them and they are not lost when
        /// the position moves.
        /// </summary>
        private void ShowBrowseDialog(object sender, EventArgs e)
        {
            if (DomicilTable.Rows.Count == 0)
                return;

            if (!PrepareRecordChange())
                return;

            ((CurrencyManager)BindingContext[DomicilTable]).EndCurrentEdit();

            // Builds seven grid columns, each tied to a data column through DataPropertyName.
            // Widths are in pixels.
            DataGridViewTextBoxColumn dataGridViewColumn0 = new DataGridViewTextBoxColumn();
            dataGridViewColumn0.HeaderText = _Divers.Iif_langue(Globals.Langue, "Date d'échéance", "Due date",
                "Date d'échéance");
            dataGridViewColumn0.Width = 130;
            dataGridViewColumn0.DataPropertyName = StringPool.GetString(318621);

            DataGridViewTextBoxColumn dataGridViewColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewColumn1.HeaderText = _Divers.Iif_langue(Globals.Langue, "Mt", "Amount", "Mt");
            dataGridViewColumn1.Width = 75;
            dataGridViewColumn1.DataPropertyName = StringPool.GetString(60604);

            DataGridViewTextBoxColumn dataGridViewColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewColumn2.HeaderText = _Divers.Iif_langue(Globals.Langue, "No Pièce", "Invoice No.", "Factura No.");
            dataGridViewColumn2.Width = 130;
            dataGridViewColumn2.DataPropertyName = StringPool.GetString(601441);

            DataGridViewTextBoxColumn dataGridViewColumn3 = new DataGridViewTextBoxColumn();
            dataGridViewColumn3.HeaderText = _Divers.Iif_langue(Globals.Langue, "No Lettrage de pièce", "Lettering No.",
                "No Lettrage de pièce");
            dataGridViewColumn3.Width = 130;
            dataGridViewColumn3.DataPropertyName = StringPool.GetString(1055704);

            DataGridViewTextBoxColumn dataGridViewColumn4 = new DataGridViewTextBoxColumn();
            dataGridViewColumn4.HeaderText = "";
            dataGridViewColumn4.Width = 40;
            dataGridViewColumn4.DataPropertyName = StringPool.GetString(1072147);

            // The granted-amount column uses the double column type, formatted with
            // Globals.PictBase, right-aligned and with Increment set to 0.
            DataGridViewDoubleTextBoxColumn dataGridViewColumn5 = new DataGridViewDoubleTextBoxColumn();
            dataGridViewColumn5.Name = StringPool.GetString(60299);
            dataGridViewColumn5.HeaderText = _Divers.Iif_langue(Globals.Langue, "Mt accordé", "Granted amount",
                "Mt accordé");
            dataGridViewColumn5.Width = 90;
            dataGridViewColumn5.DisplayFormat = Globals.PictBase;
            dataGridViewColumn5.DataPropertyName = StringPool.GetString(60299);
            dataGridViewColumn5.Increment = 0;
            dataGridViewColumn5.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            DataGridViewTextBoxColumn dataGridViewColumn6 = new DataGridViewTextBoxColumn();
            dataGridViewColumn6.HeaderText = _Divers.Iif_langue(Globals.Langue, "Statut", "Statut", "Statut");
            dataGridViewColumn6.Width = 100;
            dataGridViewColumn6.DataPropertyName = StringPool.GetString(30407);

            DataGridViewColumn[] arrCol = {dataGridViewColumn0, dataGridViewColumn1, dataGridViewColumn2, dataGridViewColumn3, dataGridViewColumn4, dataGridViewColumn5, dataGridViewColumn6};

            // The browse dialog receives the form's own CurrencyManager, the one the bound
            // controls follow. After the modal dialog closes, RefreshRecordState re-evaluates the
            // open-pieces item for whatever row is current.
            using (BrowseForm frmSearch = new BrowseForm((string) null, (CurrencyManager) BindingContext[DomicilTable], arrCol))
            {
                frmSearch.ShowDialog(Globals.iw);

                RefreshRecordState();
            }
        }

        /// <summary>
        /// Returns at once on an empty table. Otherwise it reads the same column RefreshRecordState
        /// tests, and opens the linked-pieces dialog modally over Globals.ScreenWindow only when
        /// that value is non-empty.
        /// </summary>
        private void OpenLinkedPieces(object sender, EventArgs e)
        {
            CurrencyManager cmLeDomiciliationt = (CurrencyManager) BindingContext[DomicilTable];

            if (cmLeDomiciliationt.Count == 0)
                return;

            string sIdLettrage = ((DataRowView) cmLeDomiciliationt.Current)[StringPool.GetString(121882)].ToString();
            if (sIdLettrage != "")
            {
                using (PiecesLieesForm frmList = new PiecesLieesForm(StringPool.GetString(29574), sIdLettrage))
                {
                    DialogResult dr = frmList.ShowDialog(Globals.ScreenWindow);
                }
            }
        }
        #endregion
    }
}

/*
 * Edits the rows of table 0 of a DataSet passed to the constructor, in a form that implements the
 * menu and print interfaces. The constructor sets the title, lays some controls over others and
 * decides which controls stay, based on the historic flag and a global parameter. The Load handler
 * then fills the combo boxes from tables 1 and 3 and from item lists it builds. When table 0 has
 * rows, Load binds every bindable control to it, shows or hides controls from flags in its first
 * row, makes controls read-only in historic mode and finally calls UpdateRowState; otherwise it
 * clears the bindings. BindControls and UpdateRowState both find the current row through the
 * form's CurrencyManager for table 0.
 */
namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankVirementForm : RennoRio._BaseClasses.BaseForm, Interfaces.IEditMenuNew, Interfaces.IEditMenuDelete, Interfaces.IEditMenuNewDuplicateDelete, Interfaces.IPrintableForm, Interfaces.IStandardPrintableForm
    {
        /// <summary>
        /// Set from the constructor argument. When true, the form hides the foreign and beneficiary
        /// controls, disables the enable button, returns no new/duplicate/delete button and, on
        /// load, makes bound controls read-only.
        /// </summary>
        internal bool isHistoric = false;
        /// <summary>
        /// Held as passed in by the caller. Table 0 holds the rows being edited, table 1 feeds the
        /// template and account combos and must not be empty, and table 3 feeds the bank combo.
        /// </summary>
        private System.Data.DataSet bankDataSet;
        private bool isReady;
        private bool isInitialized;
        private AccountingBankVirementForm.BeforeCreateFileEventHandler beforeCreateFile;
        private System.ComponentModel.IContainer components;
        private RennoRio.BoutonsPro.BleuPro layoutControl;
        private RennoRio.BoutonsPro.ButtonXPro lockButton;
        private RennoRio.BoutonsPro.ButtonXPro secondaryButton;
        public RennoRio.BoutonsPro.ButtonXPro naviguer;
        private RennoRio.BoutonsPro.ButtonItemPro newMenuItem;
        private RennoRio.BoutonsPro.ButtonItemPro deleteMenuItem;
        private RennoRio.BoutonsPro.ButtonItemPro duplicateMenuItem;
        private RennoRio.BoutonsPro.ButtonItemPro otherMenuItem;
        private RennoRio.BoutonsPro.ButtonXPro newDuplicateDeleteButton;
        private RennoRio.BoutonsPro.ButtonItemPro printMenuItem;
        private RennoRio._BaseClasses.BindableComboBox templateComboBox;
        private RennoRio._BaseClasses.TorlevikLabelX captionLabel;
        private RennoRio._BaseClasses.BindableDateTimeBox startDateBox;
        private RennoRio._BaseClasses.BindableDateTimeBox endDateBox;
        private RennoRio._BaseClasses.BindableCheckBox statusCheckBox;
        private RennoRio._BaseClasses.TorlevikLabelX fieldLabel1;
        private RennoRio._BaseClasses.TorlevikLabelX fieldLabel2;
        private RennoRio._BaseClasses.BindableTextBox nameTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX fieldLabel3;
        private RennoRio._BaseClasses.BindableComboBox bankComboBox;
        private RennoRio._BaseClasses.TorlevikLabelX fieldLabel4;
        private RennoRio._BaseClasses.BindableDoubleInput amountInput;
        private RennoRio._BaseClasses.BindableComboBox typeComboBox;
        private RennoRio._BaseClasses.BindableTextBox addressTextBox2;
        private RennoRio._BaseClasses.BindableTextBoxZip zipTextBox;
        private RennoRio._BaseClasses.BindableTextBoxCity cityTextBox;
        private RennoRio._BaseClasses.BindableCheckBox foreignCheckBox;
        private RennoRio._BaseClasses.TorlevikLabelX fieldLabel5;
        private RennoRio._BaseClasses.BindableTextBox addressTextBox;
        private RennoRio._BaseClasses.BindableTextBox accountTextBox;
        private RennoRio._BaseClasses.BindableTextBox bicTextBox;
        private RennoRio._BaseClasses.BindableTextBox ibanTextBox;
        private RennoRio._BaseClasses.BindableTextBox holderTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX fieldLabel6;
        private RennoRio._BaseClasses.BindableCheckBox sepaCheckBox;
        private RennoRio._BaseClasses.BindableTextBox accountNumberBox;
        private RennoRio._BaseClasses.TorlevikLabelX fieldLabel7;
        private RennoRio._BaseClasses.BindableTextBox ownerTextBox;
        private RennoRio._BaseClasses.TorlevikLabelX fieldLabel8;
        private RennoRio._BaseClasses.BindableMaskedTextBox maskedTextBox;
        private RennoRio._BaseClasses.BindableCheckBox sepaFlagCheckBox;
        private RennoRio._BaseClasses.BindableComboBox accountComboBox;
        private DevComponents.DotNetBar.Controls.ComboBoxEx beneficiaryComboBox;
        private RennoRio.BoutonsPro.ButtonItemPro validateMenuItem;
        private RennoRio.BoutonsPro.ButtonXPro enableButton;
        private RennoRio.BoutonsPro.ButtonItemPro firstMenuItem;
        private RennoRio.BoutonsPro.ButtonItemPro secondMenuItem;
        private RennoRio._BaseClasses.TorlevikLabelX historicLabel;
        private RennoRio._BaseClasses.BindableTextBox historicTextBox;
        private RennoRio.BoutonsPro.ButtonItemPro thirdMenuItem;
        private RennoRio.BoutonsPro.ButtonItemPro fourthMenuItem;
        private System.Collections.Generic.List<string> deletedIds = new System.Collections.Generic.List<string>();
        private System.Collections.Generic.List<string> deletedAccountNumbers = new System.Collections.Generic.List<string>();

        /// <summary>
        /// forHistoric switches the form to history mode. ds must hold tables 0, 1 and 3, because
        /// Load reads them by index without checking.
        /// </summary>
        public AccountingBankVirementForm(bool forHistoric, System.Data.DataSet ds)
            : base(StringTable.StringPool.GetString(1125830), true)
        {
            isHistoric = forHistoric;
            bankDataSet = ds;
            InitializeComponent();

            // Skipped in design mode, so only the running form gets the 760 by 442 minimum size.
            if (!Globals.DesignModeFlag)
            {
                MinimumSize = new System.Drawing.Size(760, 442);
            }
            layoutControl.AutomateLayout();
            Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1125863), StringTable.StringPool.GetString(1125892), StringTable.StringPool.GetString(1125791));
            // The title gets a suffix built from a pooled separator, one of two pooled caption
            // sets chosen by forHistoric, and a closing pooled string.
            if (forHistoric)
            {
                Text = Text + StringTable.StringPool.GetString(16805) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1092927), StringTable.StringPool.GetString(1092944), StringTable.StringPool.GetString(1092963)) + StringTable.StringPool.GetString(16911);
            }
            else
            {
                Text = Text + StringTable.StringPool.GetString(16805) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(672210), StringTable.StringPool.GetString(1092984), StringTable.StringPool.GetString(1092999)) + StringTable.StringPool.GetString(16911);
            }
            // accountComboBox is laid exactly over accountNumberBox, and maskedTextBox is aligned
            // with accountTextBox. Load later shows only one control from each overlapping group,
            // so they can share the same place.
            maskedTextBox.Left = accountTextBox.Left;
            accountComboBox.Size = accountNumberBox.Size;
            accountComboBox.Location = accountNumberBox.Location;
            foreignCheckBox.Visible = !forHistoric;
            beneficiaryComboBox.Visible = !forHistoric;
            enableButton.Enabled = !forHistoric;
            // Compares a global parameter with a pooled value. When they differ, the historic
            // label and text box are removed; otherwise the status check box is removed. Load
            // tests the same condition to decide whether the type combo gets its extra first item.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(249840)] != StringTable.StringPool.GetString(361300))
            {
                Controls.Remove(historicLabel);
                Controls.Remove(historicTextBox);
            }
            else
            {
                Controls.Remove(statusCheckBox);
            }
            // Enabled only when the same parameter equals a different pooled value, so this test
            // is separate from the one above.
            secondMenuItem.Enabled = Globals.ParamsMap[StringTable.StringPool.GetString(249840)] == StringTable.StringPool.GetString(249857);
            // Either of two style names turns on the line drawn below the caption.
            if (Globals.StyleName == StringTable.StringPool.GetString(5658) || Globals.StyleName == StringTable.StringPool.GetString(5669))
            {
                DrawLineBelowCaption = true;
            }
        }
        public bool ForHistoric
        {
            get
            {
                return isHistoric;
            }
        }

        /// <summary>
        /// Private alias for table 0; Dt exposes the same table to callers.
        /// </summary>
        private System.Data.DataTable virementTable
        {
            get
            {
                return bankDataSet.Tables[0];
            }
        }

        public System.Data.DataTable Dt
        {
            get
            {
                return bankDataSet.Tables[0];
            }
        }

        /// <summary>
        /// Returns null in historic mode, so callers get no new/duplicate/delete button for history
        /// rows.
        /// </summary>
        public RennoRio.BoutonsPro.ButtonXPro ButtonXProForNewDuplicateDelete
        {
            get
            {
                if (isHistoric)
                {
                    return null;
                }
                return newDuplicateDeleteButton;
            }
        }

        /// <summary>
        /// Runs in this order: label setup, a guard on table 1, combo box data sources, then
        /// binding and visibility from table 0. Each later step depends on the tables checked or
        /// filled before it.
        /// </summary>
        private void OnLoadForm(object sender, System.EventArgs e)
        {
            layoutControl.PrefUserName = StringTable.StringPool.GetString(1115603);
            // Only direct children of the form are visited. Labels whose text already ends with a
            // pooled suffix are left alone, and every other label gets AddColon set.
            foreach (System.Windows.Forms.Control control in Controls)
            {
                if (control is RennoRio._BaseClasses.TorlevikLabelX)
                {
                    if (!control.Text.EndsWith(StringTable.StringPool.GetString(70254)))
                    {
                        (control as RennoRio._BaseClasses.TorlevikLabelX).AddColon = true;
                    }
                }
            }
            // With no rows in table 1, the form is disabled, a stop dialog is shown and the method
            // returns before any combo box or binding is set up.
            if (bankDataSet.Tables[1].Rows.Count == 0)
            {
                layoutControl.Enabled = false;
                RennoRio.Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1115628), StringTable.StringPool.GetString(1115725), StringTable.StringPool.GetString(1115830)), this);
                return;
            }
            templateComboBox.DisplayMember = StringTable.StringPool.GetString(23616);
            templateComboBox.ValueMember = StringTable.StringPool.GetString(27826);
            templateComboBox.DataSource = bankDataSet.Tables[1];
            // The handlers are attached after DataSource is assigned, so filling the list does not
            // raise RefreshBankLabel or OnBankSelectionChanged.
            templateComboBox.SelectedValueChanged += new System.EventHandler(RefreshBankLabel);
            templateComboBox.SelectedValueChangedAfterValidated += new _BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedHandler(OnBankSelectionChanged);
            accountComboBox.DisplayMember = StringTable.StringPool.GetString(23616);
            accountComboBox.ValueMember = StringTable.StringPool.GetString(27826);
            // A copy of table 1 gives this combo its own CurrencyManager in the form's
            // BindingContext. If it were bound to the same table, choosing an account would also
            // move the template combo's current item.
            accountComboBox.DataSource = bankDataSet.Tables[1].Copy();
            accountComboBox.SelectedIndexChanged += new System.EventHandler(OnAccountComboChanged);
            bankComboBox.DisplayMember = StringTable.StringPool.GetString(17453);
            bankComboBox.ValueMember = StringTable.StringPool.GetString(4610);
            bankComboBox.DataSource = bankDataSet.Tables[3];
            System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem> typeItems = new System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem>();
            // This is the same parameter test as in the constructor. When it holds, an extra item
            // goes in first and the list has four items; otherwise it has three.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(249840)] != StringTable.StringPool.GetString(361300))
            {
                typeItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1115947), StringTable.StringPool.GetString(1115996), StringTable.StringPool.GetString(1116045)), StringTable.StringPool.GetString(1095322)));
            }
            typeItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1116088), StringTable.StringPool.GetString(1116113), StringTable.StringPool.GetString(1116144)), StringTable.StringPool.GetString(1095315)));
            typeItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1116173), StringTable.StringPool.GetString(1116216), StringTable.StringPool.GetString(1116253)), StringTable.StringPool.GetString(1116290)));
            typeItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1116297), StringTable.StringPool.GetString(1116334), StringTable.StringPool.GetString(1116375)), StringTable.StringPool.GetString(1116418)));
            typeComboBox.DisplayMember = StringTable.StringPool.GetString(9685);
            typeComboBox.ValueMember = StringTable.StringPool.GetString(9708);
            typeComboBox.DataSource = typeItems;
            System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem> sigItems = new System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem>();
            // Builds one item per listed module, captioned by SigCaptionBySmodule in the current
            // language, then appends a blank item whose text and value are empty strings.
            foreach (string sigModule in new string[]{StringTable.StringPool.GetString(26589), StringTable.StringPool.GetString(104453), StringTable.StringPool.GetString(26582)})
            {
                sigItems.Add(new RennoRio._BaseClasses.TorlevikComboItem(RennoRio.Sig._SigsStatic.SigCaptionBySmodule(sigModule, Globals.Langue), sigModule));
            }
            sigItems.Add(new RennoRio._BaseClasses.TorlevikComboItem("", ""));
            beneficiaryComboBox.DisplayMember = StringTable.StringPool.GetString(9685);
            beneficiaryComboBox.ValueMember = StringTable.StringPool.GetString(9708);
            beneficiaryComboBox.DataSource = sigItems;
            // The blank item is selected before the handler is attached, which keeps
            // OnSigTypeSelected from running for the initial selection.
            beneficiaryComboBox.SelectedValue = "";
            beneficiaryComboBox.SelectedValueChanged += new System.EventHandler(OnSigTypeSelected);
            // If table 0 is empty there is nothing to edit, so bindings are cleared and the
            // beneficiary combo is disabled instead.
            if (virementTable.Rows.Count > 0)
            {
                BindControls();
                // These three flags are read from row 0, not from the current position.
                // Convert.ToBoolean needs each of these columns to hold a non-null value it can
                // convert.
                bool isMasked = System.Convert.ToBoolean(virementTable.Rows[0][StringTable.StringPool.GetString(135729)]);
                // When the flag is true, the masked box takes the place of the account, BIC, IBAN
                // and holder boxes; when false, those four show and the masked box is hidden.
                maskedTextBox.Visible = isMasked;
                accountTextBox.Visible = !isMasked;
                bicTextBox.Visible = !isMasked;
                ibanTextBox.Visible = !isMasked;
                holderTextBox.Visible = !isMasked;
                bool isSepa = System.Convert.ToBoolean(virementTable.Rows[0][StringTable.StringPool.GetString(1116425)]);
                sepaFlagCheckBox.Visible = isSepa;
                bool usesAccountCombo = System.Convert.ToBoolean(virementTable.Rows[0][StringTable.StringPool.GetString(1116442)]);
                accountComboBox.Visible = usesAccountCombo;
                accountNumberBox.Visible = !usesAccountCombo;
                // The beneficiary combo shows only when the account combo is hidden and the form
                // is not historic. For example, usesAccountCombo false with isHistoric false shows
                // it, and either one true hides it.
                beneficiaryComboBox.Visible = !usesAccountCombo && !isHistoric;
                if (isHistoric)
                {
                    // In historic mode, ReadOnly is set on each bindable combo, date, check, text,
                    // masked and double control among the direct children. lockButton is disabled
                    // after the loop.
                    foreach (System.Windows.Forms.Control control in Controls)
                    {
                        if (control is RennoRio._BaseClasses.BindableComboBox)
                        {
                            (control as RennoRio._BaseClasses.BindableComboBox).ReadOnly = true;
                        }
                        else if (control is RennoRio._BaseClasses.BindableDateTimeBox)
                        {
                            (control as RennoRio._BaseClasses.BindableDateTimeBox).ReadOnly = true;
                        }
                        else if (control is RennoRio._BaseClasses.BindableCheckBox)
                        {
                            (control as RennoRio._BaseClasses.BindableCheckBox).ReadOnly = true;
                        }
                        else if (control is RennoRio._BaseClasses.BindableTextBox)
                        {
                            (control as RennoRio._BaseClasses.BindableTextBox).ReadOnly = true;
                        }
                        else if (control is RennoRio._BaseClasses.BindableMaskedTextBox)
                        {
                            (control as RennoRio._BaseClasses.BindableMaskedTextBox).ReadOnly = true;
                        }
                        else if (control is RennoRio._BaseClasses.BindableDoubleInput)
                        {
                            (control as RennoRio._BaseClasses.BindableDoubleInput).ReadOnly = true;
                        }
                    }
                    lockButton.Enabled = false;
                }
                // Runs last, once the bindings exist, so the CurrencyManager it reads sees the
                // rows of table 0.
                UpdateRowState();
            }
            else
            {
                UnbindControls();
            }
        }

        /// <summary>
        /// Each IBindableControl among the direct children binds itself to table 0 through
        /// CreateBinding. The row at the CurrencyManager position then decides which of the bank
        /// combo and the foreign check box can be edited.
        /// </summary>
        private void BindControls()
        {
            foreach (System.Windows.Forms.Control control in Controls)
            {
                if (control is RennoRio.Interfaces.IBindableControl)
                {
                    (control as RennoRio.Interfaces.IBindableControl).CreateBinding(virementTable);
                }
            }
            startDateBox.Enabled = false;
            // This CurrencyManager for table 0, taken from the form's BindingContext, gives the
            // position of the row that the bound controls show.
            System.Windows.Forms.CurrencyManager currencyManager = (System.Windows.Forms.CurrencyManager)BindingContext[virementTable];
            // The same flag column enables exactly one of the two: true enables the bank combo and
            // disables the foreign check box, and false does the reverse.
            bankComboBox.Enabled = System.Convert.ToBoolean(virementTable.Rows[currencyManager.Position][StringTable.StringPool.GetString(1116425)]);
            foreignCheckBox.Enabled = !System.Convert.ToBoolean(virementTable.Rows[currencyManager.Position][StringTable.StringPool.GetString(1116425)]);
            // In historic mode the beneficiary combo's enabled state is left unchanged; the
            // constructor has already hidden it there.
            if(!isHistoric)
            {
                beneficiaryComboBox.Enabled = true;
            }
        }

        /// <summary>
        /// Used when table 0 has no rows. It calls ClearBinding on every bindable child and
        /// disables the beneficiary combo.
        /// </summary>
        private void UnbindControls()
        {
            foreach (System.Windows.Forms.Control control in Controls)
            {
                if (control is RennoRio.Interfaces.IBindableControl)
                {
                    (control as RennoRio.Interfaces.IBindableControl).ClearBinding();
                }
            }
            beneficiaryComboBox.Enabled = false;
        }

        /// <summary>
        /// Reads the current row of table 0 to enable the validate item and choose the
        /// account-number validator. With no rows it changes neither, and only sets isInitialized.
        /// </summary>
        private void UpdateRowState()
        {
            System.Windows.Forms.CurrencyManager currencyManager = (System.Windows.Forms.CurrencyManager)BindingContext[virementTable];
            bool hasValue = false;
            if (currencyManager.Count != 0)
            {
                // ToString on a DBNull gives an empty string, so a null cell counts the same as an
                // empty one. For example, a cell holding "X" enables validateMenuItem, while an
                // empty or null cell disables it.
                hasValue = virementTable.Rows[currencyManager.Position][StringTable.StringPool.GetString(121882)].ToString() != "";
                validateMenuItem.Enabled = hasValue;
                // This is the same flag column used in BindControls: true selects the NonSepa
                // validator and false the IbanBic one.
                if (System.Convert.ToBoolean(virementTable.Rows[currencyManager.Position][StringTable.StringPool.GetString(1116425)]))
                {
                    accountNumberBox.StandardValidator = RennoRio._BaseClasses.BindableTextBox.StandardValidatorEnum.NonSepa;
                }
                else
                {
                    accountNumberBox.StandardValidator = RennoRio._BaseClasses.BindableTextBox.StandardValidatorEnum.IbanBic;
                }
            }
            // Set even when the table has no rows.
            isInitialized = true;
        }
    }
}

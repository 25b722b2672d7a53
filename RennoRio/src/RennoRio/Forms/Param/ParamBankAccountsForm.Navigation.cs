/*
 * Drives the bank-account parameter form: adding an account through a dialog, deleting the current
 * one, moving between records and switching the IBAN or BBAN box by account state. Every handler
 * works on accountTable through the form's CurrencyManager, and UpdateDisplay reads
 * accountTable.Rows at the manager's Position, so the code assumes that position matches the Rows
 * index. Controls are bound only while the table has rows: BindControls runs when the first row
 * appears and ClearBindings runs before the last row is removed. Deleted rows are removed
 * outright, so their keys are kept in deletedKeys for HasPendingChanges and whatever saves them.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace RennoRio.Forms.Param
{
    public partial class ParamBankAccountsForm : _BaseClasses.BaseForm, Interfaces.IExternalForm
                                                                , Interfaces.IEditMenuNew
                                                                , Interfaces.IEditMenuDelete
                                                                , Interfaces.IEditMenuNewDuplicateDelete
    {

        /// <summary>
        /// Builds a row with empty number keys and puts it first, at index 0 whether or not the
        /// table already has rows.
        /// </summary>
        private void AddEmptyRow(DataTable table)
        {
            DataRow row = table.NewRow();
            row["number"] = "";
            row["prvnumber"] = "";

            if (table.Rows.Count == 0) { table.Rows.Add(row); }
            else { table.Rows.InsertAt(row, 0); }
        }

        public void EditMenuNew()
        {
            if (CanNavigate())
            {
                // The dialog gets the bank list and the number column's MaxLength; the using block
                // disposes it on every path, including the early returns.
                using (Dialogs2.BankAccountDialog task = new Dialogs2.BankAccountDialog(banksTable
                                                     , accountTable.Columns["number"].MaxLength))
                {
                    task.ShowDialog(Globals.iw);
                    if (task.DialogResult == DialogResult.OK)
                    {
                        // The key is the trimmed IBAN plus "|" and the trimmed alternate text when
                        // that is not empty; for example " gr12ab " and "x1" give "gr12ab|x1",
                        // then "GR12AB|X1" after upper-casing.
                        String num = task.IbanTextBox.Text.Trim() + (task.AlternateTextBox.Text.Trim() != ""
                                                                                          ? "|" + task.AlternateTextBox.Text.Trim()
                                                                                          : "");
                        num = num.ToUpper();
                        // Single quotes are doubled so the number can sit inside the Select filter
                        // literal; a match stops the add with a message and no row is created.
                        DataRow[] rows0 = accountTable.Select(String.Format("number='{0}'", num.Replace("'", "''")));
                        if (rows0.Length > 0)
                        {
                            RennoRio.Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le n° « {0} » existe déjà !.", "Le n° « {0} » existe déjà !.", "Το αριθμό « {0} » υπάρχει !."));
                            return;
                        }
                        DataRow row = accountTable.NewRow();
                        MercatorApi.Api.DataRowResetContent(row);
                        row["number"] = num;
                        // For a Greek setup with a Greek IBAN, only the first 19 characters go
                        // through the BBAN conversion and anything past them, such as a "|"
                        // suffix, is appended unchanged; a shorter number goes through whole.
                        if (Globals.ParamsMap["country"] == "GR" && num.StartsWith("GR"))
                        {
                            row["prvnumber"] = MercatorController.xFunctions.xIbanToBban(MercatorApi.Api.Left(num, 19), true)
                                              + (num.Length > 19 ? num.Substring(19) :"");
                        }
                        else
                        {
                            row["prvnumber"] = num;
                        }
                        // The checkbox value is stored in est_ouvert, which UpdateDisplay later
                        // reads to show the IBAN box when true.
                        row["est_ouvert"] = task.NoIbanCheckBox.Checked;
                        row["em_type"] = task.NoIbanCheckBox.Checked
                                                    ? _Divers.Iif_langue(Globals.Langue, "O", "O", "Ν")
                                                    : _Divers.Iif_langue(Globals.Langue, "N", "N", "Ο");
                        row["em_etablidbanque"] = task.AccountComboBox.SelectedValue;
                        row["em_etablibanque"] = task.AccountComboBox.Text;
                        // Defaults the label to the company name cut to the column width; a
                        // dialog-selected account replaces it below.
                        row["label"] = MercatorApi.Api.Left(Globals.ParamsMap["name"], accountTable.Columns["label"].MaxLength);
                        // Only the "adr" key is tested; the ville, pays and tel keys are read in
                        // the same block on the assumption that they exist alongside it.
                        if (Globals.ParamIdentifMap.ContainsKey("adr"))
                        {
                            row["cp"] = MercatorApi.Api.Left(Globals.ParamIdentifMap["adr"], accountTable.Columns["cp"].MaxLength);
                            row["ville"] = MercatorApi.Api.Left(Globals.ParamIdentifMap["ville"], accountTable.Columns["ville"].MaxLength);
                            row["pays"] = MercatorApi.Api.Left(Globals.ParamIdentifMap["pays"], accountTable.Columns["pays"].MaxLength);
                            // The NumOnly result is left-padded with zeros to at least 11
                            // characters, then cut to the column width; an 8-character result
                            // gains three leading zeros.
                            row["em_tel"] = MercatorApi.Api.Left(MercatorApi.Api.NumOnly(Globals.ParamIdentifMap["tel"]).PadLeft(11, '0'), accountTable.Columns["em_tel"].MaxLength);
                        }
                        row["codeswift"] = Globals.ParamsMap["country"] == "GR" ? MercatorApi.Api.Left(num, 3) : "";
                        row["prvnum"] = Globals.ParamsMap["diadosiaroundingnum"];
                        row["prvdevise"] = "EUR";
                        row["codeswift"] = "GR7601100940000061215000102";
                        if (task.SelectedAccountRow != null)
                        {
                            row["label"] = task.SelectedAccountRow["ourlibelle"];
                            row["codeswift"] = task.SelectedAccountRow["swift"];
                        }
                        // Rows.Add appends, so the new row is last and in the Added state, which
                        // HasPendingChanges counts.
                        accountTable.Rows.Add(row);
                    }
                    else
                    {
                        return;
                    }
                }
                // A count of one means the table was empty before this add and controls carry no
                // bindings, so they are bound now and delete is re-enabled; otherwise the manager
                // moves to the appended last row.
                if (accountTable.Rows.Count == 1)
                {
                    deleteMenuItem.Enabled = true;
                    BindControls();
                    UpdateDisplay();
                }
                else
                {
                    CurrencyManager cm = (CurrencyManager)this.BindingContext[accountTable];
                    cm.Position = cm.Count - 1;
                }
                UpdateDisplay();

            }
        }

        public void EditMenuDelete() {
            // An empty table returns before the confirmation prompt is shown.
            if (accountTable.Rows.Count == 0) { return; }
            if (!RennoRio.Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Êtes-vous certain de vouloir supprimer cette ligne?", "Êtes-vous certain de vouloir supprimer cette ligne?", "Σίγουρος ότι θέλετε διαγράφετε αυτή τη γραμμή;")))
            {
                return;
            }
            String prvnum = "";
            // With a single row, bindings are cleared before the row goes so bound controls stop
            // pointing at it; its prvnumber is read first because the row is gone afterwards.
            if (accountTable.Rows.Count == 1)
            {
                ClearBindings();
                deleteButton.Enabled = false;
                prvnum = accountTable.Rows[0]["prvnumber"].ToString();
                accountTable.Rows.RemoveAt(0);
            }
            else
            {
                CurrencyManager cm = (CurrencyManager)this.BindingContext[accountTable];
                // The index is captured before Position moves to a neighbour, either the previous
                // row or, at the top, the next one, so the removal still targets the row the user
                // was on.
                int currentindex = cm.Position;
                prvnum = accountTable.Rows[currentindex]["prvnumber"].ToString();

                if (cm.Position > 0) { cm.Position = cm.Position - 1; }
                else { cm.Position = cm.Position + 1; }

                accountTable.Rows.RemoveAt(currentindex);
            }
            // Rows.RemoveAt drops the row without leaving a Deleted RowState, so a non-empty
            // prvnumber is recorded here; a row with an empty one leaves no trace.
            if (prvnum != "") { deletedKeys.Add(prvnum); }
            UpdateDisplay();
        }

        void BindControls() 
        {
            // The header labels are bound with DataSourceUpdateMode.Never, so they only display
            // the current row and never write back.
            Binding bd0 = codeLabel.DataBindings.Add("Text", accountTable, "number", false, DataSourceUpdateMode.Never);
            Binding bd1 = bankNameLabel.DataBindings.Add("Text", accountTable, "em_etablibanque", false, DataSourceUpdateMode.Never);
            Binding bd2 = labelHeader.DataBindings.Add("Text", accountTable, "em_type", false, DataSourceUpdateMode.Never);
            
            // Only direct children of each tab page are checked for IBindableControl; controls
            // nested deeper are not bound. Binding the same property twice throws, so this must
            // not run again without ClearBindings first.
            foreach (TabPage page in tabControl.TabPages) 
            {
                foreach (Control ctrl in page.Controls)
                {
                    if (ctrl is RennoRio.Interfaces.IBindableControl)
                    {
                        ((RennoRio.Interfaces.IBindableControl)ctrl).CreateBinding(accountTable);
                    }
                }
            }
        }

        void ClearBindings()
        {
            // Each label is blanked and unbound so it no longer follows accountTable; bindable
            // controls on the tab pages undo their own bindings.
            codeLabel.Text = "";
            codeLabel.DataBindings.Clear();

            bankNameLabel.Text = "";
            bankNameLabel.DataBindings.Clear();

            labelHeader.Text = "";
            labelHeader.DataBindings.Clear();
            
            foreach (TabPage page in tabControl.TabPages)
            {
                foreach (Control ctrl in page.Controls)
                {
                    if (ctrl is RennoRio.Interfaces.IBindableControl)
                    {
                        ((RennoRio.Interfaces.IBindableControl)ctrl).ClearBinding();
                    }
                }
            }
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            // Pending edits in bound controls are committed to the current row before the grid
            // shows the table.
            this.BindingContext[accountTable].EndCurrentEdit();
            DataGridViewTextBoxColumn ibanColumn = new DataGridViewTextBoxColumn();
            {
                ibanColumn.HeaderText = _Divers.Iif_langue(Globals.Langue,"IBAN", "IBAN", "IBAN");
                ibanColumn.Width = 250;
                ibanColumn.DataPropertyName = "label";
            }

            DataGridViewTextBoxColumn numberColumn = new DataGridViewTextBoxColumn();
            {
                numberColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "N° Compte", "N° Compte", "Αριθμός");
                numberColumn.Width = 250;
                numberColumn.DataPropertyName = "number";
            }

            DataGridViewTextBoxColumn currencyColumn = new DataGridViewTextBoxColumn();
            {
                currencyColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Devise", "Devise", "Νόμισμα");
                currencyColumn.Width = 50;
                currencyColumn.DataPropertyName = "em_etablibanque";
            }

            DataGridViewColumn[] cols = new DataGridViewColumn[] { ibanColumn
                                                                   , numberColumn
                                                                   , currencyColumn
            };
            // The browse form shares this form's CurrencyManager, so picking a row there moves
            // this form's position; OK refreshes the IBAN/BBAN display for it.
            using (BrowseForm task = new BrowseForm(null, (CurrencyManager)this.BindingContext[accountTable], cols))
            {
                DialogResult dr = task.ShowDialog(Globals.iw);
                if (task.DialogResult == DialogResult.OK)
                {
                    this.UpdateDisplay();
                }
            }
        }

        private void OnFirstClick(object sender, EventArgs e)
        {
            if (!CanNavigate()){return;}
            CurrencyManager cm = (CurrencyManager)this.BindingContext[accountTable];
            // With no rows the position is left alone; UpdateDisplay then sees -1 and does
            // nothing.
            if (cm.Count != 0)
            {
                cm.Position = 0;
            }
            this.UpdateDisplay();
        }

        private void OnPreviousClick(object sender, EventArgs e)
        {
            if (!CanNavigate()) { return; }
            CurrencyManager cm = (CurrencyManager)this.BindingContext[accountTable];
            // At the first row Previous leaves the position unchanged.
            if (cm.Position > 0)
            {
                cm.Position = cm.Position - 1;
            }

            this.UpdateDisplay();
        }

        private void OnNextClick(object sender, EventArgs e)
        {
            if (!CanNavigate()) { return; }
            CurrencyManager cm = (CurrencyManager)this.BindingContext[accountTable];
            // At the last row Next leaves the position unchanged.
            if (cm.Position < cm.Count - 1)
            {
                cm.Position = cm.Position + 1;
            }
            this.UpdateDisplay();
        }

        private void OnLastClick(object sender, EventArgs e)
        {
            if (!CanNavigate()) { return; }
            CurrencyManager cm = (CurrencyManager)this.BindingContext[accountTable];
            if (cm.Count != 0)
            {
                cm.Position = cm.Count - 1;
            }
            this.UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            CurrencyManager cm = (CurrencyManager)this.BindingContext[accountTable];
            int pos = cm.Position;
            // Position is -1 when the manager has no rows, and nothing is changed then.
            if (pos == -1) { return; }

            if (pos >= 0 && pos < accountTable.Rows.Count)
            {
                DataRow row = accountTable.Rows[pos];
                // est_ouvert must hold a value convertible to bool; when it is true, or
                // forceIbanDisplay is set, the IBAN box is shown and the BBAN box hidden,
                // otherwise the reverse.
                if (Convert.ToBoolean(row["est_ouvert"]) || forceIbanDisplay == true)
                {
                    fieldLabel1.Text = _Divers.Iif_langue(Globals.Langue, " COMPTE  EN  ACTIVITÉ  ", " COMPTE  EN  ACTIVITÉ  ", "  ΕΝΕΡΓΟ  ΛΟΓΑΡΙΑΣΜΟ  ");
                    bbanTextBox.Visible = false;
                    ibanTextBox.Visible = true;
                }
                else
                {
                    fieldLabel1.Text = _Divers.Iif_langue(Globals.Langue, "M.a.j  du  Compte  Archivé", "M.a.j  du  Compte  Archivé", "Fréquentation  de  Compte  Antiquam");
                    bbanTextBox.Visible = true;
                    ibanTextBox.Visible = false;
                }
            }
        }

        private bool CanNavigate()
        {
            CurrencyManager cm = (CurrencyManager)this.BindingContext[accountTable];
            return true;
        }

        bool HasPendingChanges()
        {
            // Reports nothing while isInitialized is set or the save button is disabled; any
            // recorded deletion counts as a change even when no row differs.
            if (isInitialized || !saveButton.Enabled) return false;
            if (deletedKeys.Count > 0) { return true; }

            Boolean modified = false;
            if (accountTable == null) { return false; }
            // Ending the current edit first pushes in-progress control edits into the row so its
            // RowState shows them.
            this.BindingContext[accountTable].EndCurrentEdit();
            foreach (DataRow row in accountTable.Rows)
            {
                if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Added)
                {
                    modified = true;
                    break;
                }
            }
            return modified;
        }

        private void HandleFormClosing(object sender, FormClosingEventArgs e) 
        {
            if (HasPendingChanges())
            {
                // Answering no cancels the close and keeps the form open with its changes.
                if (!RennoRio.Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        private void HandleFormClosed(object sender, FormClosedEventArgs e)
        {
            // The customizer is called only when it implements IFormClosedCustomizer, after the
            // form has closed.
            if (customizer != null)
            {
                if (customizer is RennoRio.ICustomizers.IFormClosedCustomizer)
                {
                    RennoRio.ICustomizers.IFormClosedCustomizer c = (RennoRio.ICustomizers.IFormClosedCustomizer)customizer;
                    c.FormClosedCustomize(this);
                }
            }
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            // Close raises FormClosing, so the pending-changes prompt also applies to this button.
            this.Close();
        }
    }

}

/*
 * Lets a user edit a site's PA_PARAM_VALET rows in a Windows Forms dialog, one record at a time.
 * HandleLoad fills _dataTable from the database and binds every IBindableControl on the form to
 * it. Navigation, New, Duplicate and Delete then move through or change rows using the form's
 * CurrencyManager for that same table, so they all share one current position. Nothing is written
 * until btnValider_ClickInButton replaces the site's loaded rows with the table's rows in one
 * transaction. MyFormClosing asks before discarding edits that IsDataChanged detects, and most
 * handlers read _dataTable, which only HandleLoad assigns.
 */
namespace RennoRio.Forms.Mcd {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;
    using global::MercatorApi;
    using RennoRio._BaseClasses;
    using RennoRio.BoutonsPro;
    using RennoRio.ICustomizers;
    using RennoRio.Interfaces;
    
    /// <summary>
    /// Besides BaseForm, it serves the edit-menu interfaces through EditMenuNew, EditMenuDuplicate
    /// and EditMenuDelete, and IExternalForm through the explicit members at the end.
    /// </summary>
    public class McdValetParamForm : BaseForm, IExternalForm, IDisposable, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete {
        
        /// <summary>
        /// Set to true only after a committed save. IsDataChanged then reports no change, so the
        /// Close that follows does not prompt.
        /// </summary>
        private bool _operationValidee;
        
        /// <summary>
        /// Null until HandleLoad succeeds, and it stays null when the select fails. The bound
        /// controls and every CurrencyManager lookup use this one instance.
        /// </summary>
        private DataTable _dataTable;
        
        /// <summary>
        /// Only EditMenuDelete sets this, and nothing here clears it. After one deletion,
        /// IsDataChanged reports a change until a save succeeds.
        /// </summary>
        private bool _lignesModifiees;
        
        private IContainer components;
        
        private BleuPro c_RubanPrincipal;
        
        private ButtonXPro _btnValider;
        
        private ButtonXPro _btnAnnuler;
        
        private ButtonXPro _btnNouveau;
        
        public ButtonXPro naviguer;
        
        private ButtonItemPro _btnHaut;
        
        private ButtonItemPro _btnPrecedent;
        
        private ButtonItemPro _btnSuivant;
        
        private ButtonItemPro _btnBas;
        
        private BindableTextBox bindableTextBox1;
        
        private TorlevikLabelX torlevikLabelX1;
        
        private TorlevikLabelX torlevikLabelX2;
        
        private BindableTextBoxMail bindableTextBoxMail3;
        
        private BindableTextBoxMail bindableTextBoxMail2;
        
        private TorlevikLabelX torlevikLabelX7;
        
        private BindableTextBox bindableTextBox2;
        
        private TorlevikLabelX torlevikLabelX3;
        
        private TorlevikLabelX torlevikLabelX4;
        
        private BindableComboBox bindableComboBox1;
        
        private TorlevikLabelX torlevikLabelX8;
        
        private BindableIntegerInput bindableIntegerInput2;
        
        private BindableIntegerInput bindableIntegerInput1;
        
        private TorlevikLabelX torlevikLabelX5;
        
        private ButtonItemPro _buttonItemPro1;
        
        /// <summary>
        /// Built by reflection when the form is created. HandleLoad and MyFormClosed each test it
        /// for the customizer interface they need.
        /// </summary>
        private object _callBacksCustomizer = _Divers.InstanciateObjectWithReflection("xx", "xx");
        
        public McdValetParamForm() {
            this.InitializeComponent();
            if ((Globals.DesignModeFlag == false)) {
                // The minimum size is not applied in the designer.
                this.MinimumSize = new Size(600, 374);
            }
            // The ribbon sets out its own buttons before the caption is set.
            this.c_RubanPrincipal.AutomateLayout();
            // The caption is one of three texts picked by Iif_langue from Globals.Langue, and it
            // replaces the Text set in InitializeComponent.
            this.Text = _Divers.Iif_langue(Globals.Langue, "Paramétrage des valets", "Set up the attendants", "Fer\'önstellungen Valet");
            // top_val is limited to 0-10 and position to 10-1800. These replace the zero
            // increments set in InitializeComponent.
            this.bindableIntegerInput2.MinValue = 0;
            this.bindableIntegerInput2.MaxValue = 10;
            this.bindableIntegerInput2.Increment = 1;
            this.bindableIntegerInput1.MinValue = 10;
            this.bindableIntegerInput1.MaxValue = 1800;
            this.bindableIntegerInput1.Increment = 1;
        }
        
        /// <summary>
        /// Gives the edit-menu interfaces the ribbon button _btnNouveau, whose single sub-item
        /// opens the browse list.
        /// </summary>
        public ButtonXPro ButtonXProForNewDuplicateDelete {
            get {
                return this._btnNouveau;
            }
        }
        
        /// <summary>
        /// Wired to Load in InitializeComponent, so it runs once, after the constructor, before the
        /// form is shown.
        /// </summary>
        private void HandleLoad(object sender, EventArgs e) {
            // Rows whose nom starts with "Valet " are never loaded. The save deletes the site's
            // rows with the same filter, so such rows are kept as they are.
            string strSql = "select * from PA_PARAM_VALET where site=\'xxSITExx\' and not (nom like \'Valet %\')".Replace("\t", " ").Replace("\r\n" + MercatorApi.Api.Replicate(" ", 4), "\r\n");
            // The site is part of the query text, so no parameters are passed. A null DataSet is
            // the only failure case handled below.
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, strSql, new List<MercatorSqlParam>(), true);
            // If the query fails, the ribbon is disabled and _dataTable stays null. The save and
            // navigation buttons are unreachable from then on.
            if ((ds == null)) {
                this.c_RubanPrincipal.Enabled = false;
                return;
            }
            List<TorlevikComboItem> items = new List<TorlevikComboItem>();
            // The combo values run from 1 to 4 in list order. valet_id stores this number, not the
            // displayed text.
            byte i = 1;
            // Each language variant holds four comma-separated slots, so Split gives four entries
            // and i runs from 1 to 4. For example, the third slot gets 3, the value EditMenuNew
            // uses as its default.
            string valeurs = _Divers.Iif_langue(Globals.Langue, "7h30-11h00,11h00-13h30,13h30-17h00,17h00-20h30", "7.30 - 11.00am,11.00 - 13.30,13.30 - 5.00pm,5.00pm - 8.30pm", "7.30 - 11.00am,11.00 - 13.30,13.30 - 5.00pm,5.00pm - 8.30pm");
            string[] lignes = valeurs.Split(new char[] {
                        ','});
            foreach (string item in lignes) {
                items.Add(new TorlevikComboItem(item, i));
                i += 1;
            }
            this.bindableComboBox1.DisplayMember = "left_member";
            this.bindableComboBox1.ValueMember = "val_combo";
            this.bindableComboBox1.DataSource = items;
            // Trailing characters are trimmed in the loaded data before binding, so the controls
            // show values without padding.
            MercatorApi.Api.TrimEndDataSet(ds);
            // Only the first table of the result is kept.
            this._dataTable = ds.Tables[0];
            // Loaded rows are marked Unchanged here. Without this they would count as Added in
            // IsDataChanged, and closing would always prompt.
            this._dataTable.AcceptChanges();
            // With rows, the controls are bound at once. An empty table leaves them unbound and
            // disabled until EditMenuNew adds the first row.
            if ((this._dataTable.Rows.Count > 0)) {
                this.AssociateDataTableToInputControls();
            }
            else {
                this.EnableInputControls(false);
            }
            // An optional customizer, created by reflection, can adjust the form after loading.
            // Nothing happens when it is null or does not implement the interface.
            if (((this._callBacksCustomizer != null) 
                        && (this._callBacksCustomizer is IFormLoadCustomizer))) {
                IFormLoadCustomizer formLoadCustomizer = ((IFormLoadCustomizer)(this._callBacksCustomizer));
                formLoadCustomizer.FormLoadCustomize(this);
            }
        }
        
        /// <summary>
        /// Only direct children of the form that implement IBindableControl are changed. Labels and
        /// the ribbon keep their state.
        /// </summary>
        private void EnableInputControls(bool wantEnable) {
            foreach (Control ctrl in this.Controls) {
                if ((ctrl is IBindableControl)) {
                    ctrl.Enabled = wantEnable;
                }
            }
        }
        
        public void EditMenuNew() {
            if ((this.PretPourVisu() == false)) {
                return;
            }
            DataRow row = this._dataTable.NewRow();
            MercatorApi.Api.DataRowResetContent(row);
            // Each new row gets a fresh GUID as its id, shown in the read-only bindableTextBox1.
            row["id"] = MercatorApi.Api.GetGuid();
            // These defaults fall inside those ranges: position 60, and valet_id 3 for the third
            // time slot.
            row["position"] = 60;
            row["valet_id"] = 3;
            // The row joins the table as Added, which IsDataChanged counts as a change.
            this._dataTable.Rows.Add(row);
            // When the table was empty, the controls were disabled and unbound. The first added
            // row therefore has to enable and bind them itself. Otherwise the existing binding
            // just moves to the new last row.
            if ((this._dataTable.Rows.Count == 1)) {
                // Controls are enabled before they are bound, and focus goes to the id box last.
                this.EnableInputControls(true);
                this.AssociateDataTableToInputControls();
                this.SetFocusAfterNavigation();
                return;
            }
            // With rows already present, the position moves to the new last row. For example, with
            // 3 rows before the add, Count is 4 and Position becomes 3.
            CurrencyManager cm = ((CurrencyManager)(this.BindingContext[this._dataTable]));
            cm.Position = (cm.Count - 1);
        }
        
        /// <summary>
        /// Nothing happens on an empty table, because there is no current row to copy.
        /// </summary>
        public void EditMenuDuplicate() {
            if (((this.PretPourVisu() == false) 
                        || (this._dataTable.Rows.Count == 0))) {
                return;
            }
            // The new row takes the table's columns, and its content is reset before the current
            // row is merged into it.
            DataRow row = this._dataTable.NewRow();
            MercatorApi.Api.DataRowResetContent(row);
            CurrencyManager cm = ((CurrencyManager)(this.BindingContext[this._dataTable]));
            // The current row's values are copied into the new row, and the copy then gets its own
            // id.
            MercatorApi.Api.DataRowMerge(row, this._dataTable.Rows[cm.Position]);
            row["id"] = MercatorApi.Api.GetGuid();
            // The prefix is put before the whole source label, and the result is cut to MaxLength
            // when the column has one (a plain load leaves it at -1, meaning no limit).
            row["libelle"] = MercatorApi.Api.Left("(Copie) " + row["libelle"].ToString(), ((this._dataTable.Columns["libelle"].MaxLength > 0) ? this._dataTable.Columns["libelle"].MaxLength : int.MaxValue));
            // For example, with a MaxLength of 10, "(Copie) Salle" (13 characters) is cut to
            // "(Copie) Sa". The row is then appended and shown as the last one.
            this._dataTable.Rows.Add(row);
            cm.Position = (cm.Count - 1);
        }
        
        /// <summary>
        /// Unlike New and Duplicate, this does not call PretPourVisu. It returns quietly when no
        /// row is left.
        /// </summary>
        public void EditMenuDelete() {
            if ((this._dataTable.Rows.Count == 0)) {
                return;
            }
            // Confirmation is asked only when the current label is not blank. A row with an empty
            // label is deleted without a prompt.
            if ((this.bindableTextBox2.Text.Trim() != "")) {
                if ((Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Confirmez-vous la suppression de la ligne en cours?", "Would you confirm the removing of the current line?", "Bestätigen Sie das Löschen der aktuellen Zeile?")) == false)) {
                    return;
                }
            }
            // Before the last row is removed, the controls are disabled and their bindings
            // cleared, so nothing stays bound to an empty list. A later New binds them again.
            if ((this._dataTable.Rows.Count == 1)) {
                this.EnableInputControls(false);
                this._dataTable.Rows.RemoveAt(0);
                foreach (Control ctrl in this.Controls) {
                    if ((ctrl is IBindableControl)) {
                        ((IBindableControl)(ctrl)).ClearBinding();
                    }
                }
            }
            else {
                CurrencyManager cm = ((CurrencyManager)(this.BindingContext[this._dataTable]));
                // The index is kept before the position moves to a neighbour. The row is removed
                // only after the controls have left it, so they never show the deleted row.
                int ps = cm.Position;
                // For example, with three rows, deleting position 0 first moves to 1, then
                // RemoveAt(0) makes the former second row index 0. Deleting position 2 moves to 1
                // first.
                if ((cm.Position > 0)) {
                    cm.Position = (cm.Position - 1);
                }
                else {
                    cm.Position = (cm.Position + 1);
                }
                this._dataTable.Rows.RemoveAt(ps);
            }
            // Set on every completed deletion, including the last row. A table emptied this way
            // still counts as changed, and the save then deletes the stored rows.
            this._lignesModifiees = true;
        }
        
        /// <summary>
        /// Each bindable control's Source, set in InitializeComponent, names the column it edits:
        /// id, libelle, mail_log1, mail_log2, valet_id, top_val or position.
        /// </summary>
        private void AssociateDataTableToInputControls() {
            foreach (Control ctrl in this.Controls) {
                if ((ctrl is IBindableControl)) {
                    ((IBindableControl)(ctrl)).CreateBinding(this._dataTable);
                }
            }
        }
        
        /// <summary>
        /// Runs from the sub-item under _btnNouveau, not from the naviguer button.
        /// </summary>
        private void naviguer_Popup(object sender, EventArgs e) {
            // The pending edit is committed first, so the browse list shows the current label.
            this.BindingContext[this._dataTable].EndCurrentEdit();
            if ((this._dataTable.Rows.Count == 0)) {
                return;
            }
            // The browse list shows one 250-pixel column, libelle.
            DataGridViewTextBoxColumn columnFieldModeInterne = new DataGridViewTextBoxColumn();
            columnFieldModeInterne.HeaderText = _Divers.Iif_langue(Globals.Langue, "Libellé", "Description:", "Beschreibung:");
            columnFieldModeInterne.Width = 250;
            columnFieldModeInterne.DataPropertyName = "libelle";
            DataGridViewColumn[] cols = new DataGridViewColumn[] {
                    columnFieldModeInterne};
            // The browse form shares this form's CurrencyManager. Choosing a line there moves the
            // record shown here.
            using (BrowseForm frm = new BrowseForm(null, ((CurrencyManager)(this.BindingContext[this._dataTable])), cols)) {
                DialogResult dr = frm.ShowDialog(Globals.iw);
                // Only an OK result moves focus to the id box. The record change itself has
                // already happened through the shared CurrencyManager.
                if ((frm.DialogResult == DialogResult.OK)) {
                    this.SetFocusAfterNavigation();
                }
            }
        }
        
        /// <summary>
        /// Wired to _btnHaut. It shows the first row.
        /// </summary>
        private void PremierClick(object sender, EventArgs e) {
            if ((this.PretPourVisu() == false)) {
                return;
            }
            CurrencyManager cm = ((CurrencyManager)(this.BindingContext[this._dataTable]));
            // The guard avoids setting a position when the table is empty.
            if ((cm.Count != 0)) {
                cm.Position = 0;
            }
            this.SetFocusAfterNavigation();
        }
        
        private void PrecedentClick(object sender, EventArgs e) {
            if ((this.PretPourVisu() == false)) {
                return;
            }
            CurrencyManager cm = ((CurrencyManager)(this.BindingContext[this._dataTable]));
            // At position 0 the position stays where it is, but focus still moves to the id box.
            if ((cm.Position > 0)) {
                cm.Position = (cm.Position - 1);
            }
            this.SetFocusAfterNavigation();
        }
        
        private void SuivantClick(object sender, EventArgs e) {
            if ((this.PretPourVisu() == false)) {
                return;
            }
            CurrencyManager cm = ((CurrencyManager)(this.BindingContext[this._dataTable]));
            // The bound keeps Position within 0 to Count - 1. On the last row Next leaves it
            // unchanged.
            if ((cm.Position < (cm.Count - 1))) {
                cm.Position = (cm.Position + 1);
            }
            this.SetFocusAfterNavigation();
        }
        
        /// <summary>
        /// Wired to _btnBas. It shows the last row when the table is not empty.
        /// </summary>
        private void DernierClick(object sender, EventArgs e) {
            if ((this.PretPourVisu() == false)) {
                return;
            }
            CurrencyManager cm = ((CurrencyManager)(this.BindingContext[this._dataTable]));
            if ((cm.Count != 0)) {
                cm.Position = (cm.Count - 1);
            }
            this.SetFocusAfterNavigation();
        }
        
        private void SetFocusAfterNavigation() {
            // Focus always goes to bindableTextBox1, the read-only id box, and the result of Focus
            // is not used.
            bool hasFocus = this.bindableTextBox1.Focus();
        }
        
        /// <summary>
        /// This always returns true, so every caller's early return never happens.
        /// </summary>
        private bool PretPourVisu() {
            CurrencyManager cm = ((CurrencyManager)(this.BindingContext[this._dataTable]));
            return true;
        }
        
        /// <summary>
        /// The checks run in a fixed order: save state and button state first, then the deletion
        /// flag, then a null table, and only then a scan of row states.
        /// </summary>
        private bool IsDataChanged() {
            // Once the save has succeeded, or while the validate button is disabled, closing never
            // asks to discard changes.
            if (((this._operationValidee != false) 
                        || (this._btnValider.Enabled == false))) {
                return false;
            }
            // Deleting a row with RemoveAt leaves no RowState to inspect, so deletions are tracked
            // only through this flag.
            if ((this._lignesModifiees != false)) {
                return true;
            }
            bool modification = false;
            if ((this._dataTable == null)) {
                return false;
            }
            // This pushes a pending edit from the focused control into its row, so RowState
            // reflects it before the scan.
            this.BindingContext[this._dataTable].EndCurrentEdit();
            // Unchanged rows are skipped, and the first Modified or Added row ends the scan.
            foreach (DataRow row in this._dataTable.Rows) {
                if (((row.RowState == DataRowState.Modified) 
                            || (row.RowState == DataRowState.Added))) {
                    modification = true;
                    break;
                }
            }
            return modification;
        }
        
        /// <summary>
        /// Runs on every close, including the Close calls made by Cancel and by the save.
        /// </summary>
        private void MyFormClosing(object sender, FormClosingEventArgs e) {
            // Answering no cancels the close and keeps the edits. Answering yes closes without
            // saving.
            if ((this.IsDataChanged() == true)) {
                // The prompt text comes from Iif_langue by message number 8.
                if ((Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)) == false)) {
                    e.Cancel = true;
                }
            }
        }
        
        /// <summary>
        /// Cancel only closes. Any prompt about unsaved edits comes from MyFormClosing.
        /// </summary>
        private void btnAnnuler_ClickInButton(object sender, EventArgs e) {
            this.Close();
        }
        
        private void btnValider_ClickInButton(object sender, EventArgs e) {
            if ((this.PretPourVisu() == false)) {
                return;
            }
            // When nothing has changed, the form closes without touching the database.
            if ((this.IsDataChanged() == false)) {
                this.Close();
                return;
            }
            MercatorSqlConnection cnx = new MercatorSqlConnection(Globals.RepDataValue, true);
            if ((cnx.Connection == null)) {
                // With no connection, the method returns, and the form stays open with its edits.
                return;
            }
            using (SqlTransaction transaction = cnx.Connection.BeginTransaction()) {
                // All of the site's loaded rows are deleted and then reinserted inside one transaction.
                // On a SqlException the delete is rolled back along with the inserts, so the
                // stored rows stay as they were.
                using (SqlCommand cmd = new SqlCommand("DELETE FROM PA_PARAM_VALET WHERE site=\'xxSITEXX\' and not (nom like \'Valet %\')", cnx.Connection)) {
                    cmd.CommandTimeout = Globals.SqlTimeoutSeconds;
                    cmd.Transaction = transaction;
                    try {
                        cmd.ExecuteNonQuery();
                        // The site is written as a literal in this text, while every other column
                        // comes from a parameter.
                        string strInsert = @"INSERT INTO PA_PARAM_VALET(
                        site,
                        id,
                        nom,
                        libelle,
                        mail_log1,
                        mail_log2,
                        valet_id,
                        top_val,
                        position)
                        VALUES (
                        'xxSITEXX',
                        @id,
                        @nom,
                        @libelle,
                        @mail_log1,
                        @mail_log2,
                        @nb_valet,
                        @top_val,
                        @position)";
                        // Every row still in the table is inserted, whether or not it changed.
                        // Rows removed with RemoveAt are no longer in Rows, so dropping them from
                        // the table is what deletes them.
                        foreach (DataRow row in this._dataTable.Rows) {
                            // One command is reused for the delete and then every insert, so its
                            // text is reset and its parameters are cleared before each row.
                            cmd.CommandText = strInsert;
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(new SqlParameter("@id", row["id"]));
                            cmd.Parameters.Add(new SqlParameter("@nom", row["nom"]));
                            cmd.Parameters.Add(new SqlParameter("@libelle", row["libelle"]));
                            cmd.Parameters.Add(new SqlParameter("@mail_log1", row["mail_log1"]));
                            cmd.Parameters.Add(new SqlParameter("@mail_log2", row["mail_log2"]));
                            // The valet_id column is sent through the @nb_valet parameter.
                            SqlParameter parmNbValet = cmd.Parameters.Add(new SqlParameter("@nb_valet", row["valet_id"]));
                            SqlParameter parmTopVal = cmd.Parameters.Add(new SqlParameter("@top_val", row["top_val"]));
                            SqlParameter parmPosition = cmd.Parameters.Add(new SqlParameter("@position", row["position"]));
                            int nbrow = cmd.ExecuteNonQuery();
                        }
                        // Commit runs only after every insert has succeeded. An exception from any
                        // statement skips it.
                        transaction.Commit();
                    }
                    catch (SqlException ex) {
                        // Only SqlException is caught here. For other exceptions the finally block
                        // still closes the connection.
                        MercatorApi.Api.SafeRollback(transaction);
                        // The command passed to Zstoperror still holds the text of the statement
                        // that failed, either the delete or the insert.
                        MercatorApi.Api.Zstoperror("", cmd, ex);
                        return;
                    }
                    finally {
                        // The finally block also runs after the return in the catch, so the
                        // connection is closed on both success and failure.
                        cnx.Connection.Close();
                        cnx.Connection.Dispose();
                    }
                    // This is reached only after Commit. Setting the flag before Close makes
                    // IsDataChanged return false, so the closing prompt is skipped.
                    this._operationValidee = true;
                    // Close passes through MyFormClosing, which now sees no change.
                    this.Close();
                }
            }
        }
        
        /// <summary>
        /// The same customizer object gets a hook once the form is closed.
        /// </summary>
        private void MyFormClosed(object sender, FormClosedEventArgs e) {
            if ((this._callBacksCustomizer != null)) {
                if ((this._callBacksCustomizer is IFormClosedCustomizer)) {
                    IFormClosedCustomizer closedCustomizer = ((IFormClosedCustomizer)(this._callBacksCustomizer));
                    closedCustomizer.FormClosedCustomize(this);
                }
            }
        }
        
        /// <summary>
        /// The designer container is disposed only when disposing managed resources, and BaseForm's
        /// Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if ((this.components != null)) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Designer layout: the bottom ribbon holds four buttons, and the navigation sub-items are
        /// wired to the first, previous, next and last handlers. Load, FormClosing and FormClosed
        /// go to this class's handlers.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(McdValetParamForm));
            this.c_RubanPrincipal = new RennoRio.BoutonsPro.BleuPro();
            this._btnValider = new RennoRio.BoutonsPro.ButtonXPro();
            this._btnAnnuler = new RennoRio.BoutonsPro.ButtonXPro();
            this.naviguer = new RennoRio.BoutonsPro.ButtonXPro();
            this._btnHaut = new RennoRio.BoutonsPro.ButtonItemPro();
            this._btnPrecedent = new RennoRio.BoutonsPro.ButtonItemPro();
            this._btnSuivant = new RennoRio.BoutonsPro.ButtonItemPro();
            this._btnBas = new RennoRio.BoutonsPro.ButtonItemPro();
            this._btnNouveau = new RennoRio.BoutonsPro.ButtonXPro();
            this._buttonItemPro1 = new RennoRio.BoutonsPro.ButtonItemPro();
            this.bindableTextBox1 = new RennoRio._BaseClasses.BindableTextBox();
            this.torlevikLabelX1 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.torlevikLabelX2 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.bindableTextBoxMail3 = new RennoRio._BaseClasses.BindableTextBoxMail();
            this.bindableTextBoxMail2 = new RennoRio._BaseClasses.BindableTextBoxMail();
            this.torlevikLabelX7 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.bindableTextBox2 = new RennoRio._BaseClasses.BindableTextBox();
            this.torlevikLabelX3 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.torlevikLabelX4 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.bindableComboBox1 = new RennoRio._BaseClasses.BindableComboBox();
            this.torlevikLabelX8 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.bindableIntegerInput2 = new RennoRio._BaseClasses.BindableIntegerInput();
            this.bindableIntegerInput1 = new RennoRio._BaseClasses.BindableIntegerInput();
            this.torlevikLabelX5 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.c_RubanPrincipal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindableIntegerInput2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindableIntegerInput1)).BeginInit();
            this.SuspendLayout();
            // 
            // c_RubanPrincipal
            // 
            this.c_RubanPrincipal.Controls.Add(this._btnValider);
            this.c_RubanPrincipal.Controls.Add(this._btnAnnuler);
            this.c_RubanPrincipal.Controls.Add(this.naviguer);
            this.c_RubanPrincipal.Controls.Add(this._btnNouveau);
            this.c_RubanPrincipal.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.c_RubanPrincipal.Location = new System.Drawing.Point(0, 280);
            this.c_RubanPrincipal.MaximumSize = new System.Drawing.Size(0, 0);
            this.c_RubanPrincipal.MinimumSize = new System.Drawing.Size(0, 0);
            this.c_RubanPrincipal.Name = "c_RubanPrincipal";
            this.c_RubanPrincipal.PrefUserName = null;
            this.c_RubanPrincipal.Size = new System.Drawing.Size(584, 58);
            this.c_RubanPrincipal.TabIndex = 2;
            // 
            // _btnValider
            // 
            this._btnValider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnValider.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnValider.Image = global::Dialogs2.Resources2.saveclose32;
            this._btnValider.Location = new System.Drawing.Point(427, 6);
            this._btnValider.Name = "_btnValider";
            this._btnValider.Size = new System.Drawing.Size(120, 48);
            this._btnValider.SubItemsExpandWidth = 16;
            this._btnValider.TabIndex = 3;
            this._btnValider.Text = "&Valider\r\net fermer";
            this._btnValider.TextE = "&Save\r\nthen close";
            this._btnValider.TextN = "&Speichern\r\n && schließen";
            this._btnValider.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.btnValider_ClickInButton);
            // 
            // _btnAnnuler
            // 
            this._btnAnnuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnAnnuler.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnAnnuler.Image = global::Dialogs2.Resources2.cancelclose32;
            this._btnAnnuler.Location = new System.Drawing.Point(295, 6);
            this._btnAnnuler.Name = "_btnAnnuler";
            this._btnAnnuler.Size = new System.Drawing.Size(120, 48);
            this._btnAnnuler.SubItemsExpandWidth = 16;
            this._btnAnnuler.TabIndex = 2;
            this._btnAnnuler.Text = "A&nnuler";
            this._btnAnnuler.TextE = "C&ancel";
            this._btnAnnuler.TextN = "&Abbrechen";
            this._btnAnnuler.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.btnAnnuler_ClickInButton);
            // 
            // naviguer
            // 
            this.naviguer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.naviguer.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.naviguer.Image = global::Dialogs2.Resources2.go_top32;
            this.naviguer.Location = new System.Drawing.Point(163, 6);
            this.naviguer.Name = "naviguer";
            this.naviguer.Naviguer = true;
            this.naviguer.Size = new System.Drawing.Size(120, 48);
            this.naviguer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this._btnHaut,
                        this._btnPrecedent,
                        this._btnSuivant,
                        this._btnBas});
            this.naviguer.SubItemsExpandWidth = 16;
            this.naviguer.TabIndex = 1;
            this.naviguer.Text = "&Aller";
            this.naviguer.TextE = "&Next";
            this.naviguer.TextN = "&Nächste Datsatz";
            // 
            // _btnHaut
            // 
            this._btnHaut.GlobalItem = false;
            this._btnHaut.Image = global::Dialogs2.Resources2.go_top16;
            this._btnHaut.Image32 = global::Dialogs2.Resources2.go_top32;
            this._btnHaut.Name = "_btnHaut";
            this._btnHaut.Text = "&Aller";
            this._btnHaut.TextE = "&goto";
            this._btnHaut.TextN = "&Gehe zu";
            this._btnHaut.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.PremierClick);
            // 
            // _btnPrecedent
            // 
            this._btnPrecedent.GlobalItem = false;
            this._btnPrecedent.Image = global::Dialogs2.Resources2.go_prev16;
            this._btnPrecedent.Image32 = global::Dialogs2.Resources2.go_prev32;
            this._btnPrecedent.Name = "_btnPrecedent";
            this._btnPrecedent.Text = "&Précédent";
            this._btnPrecedent.TextE = "P&revious";
            this._btnPrecedent.TextN = "&Vorige Datsatz";
            this._btnPrecedent.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.PrecedentClick);
            // 
            // _btnSuivant
            // 
            this._btnSuivant.GlobalItem = false;
            this._btnSuivant.Image = global::Dialogs2.Resources2.go_next16;
            this._btnSuivant.Image32 = global::Dialogs2.Resources2.go_next32;
            this._btnSuivant.Name = "_btnSuivant";
            this._btnSuivant.Text = "&Suivant";
            this._btnSuivant.TextE = "&Next";
            this._btnSuivant.TextN = "&Nächste Datsatz";
            this._btnSuivant.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.SuivantClick);
            // 
            // _btnBas
            // 
            this._btnBas.GlobalItem = false;
            this._btnBas.Image = global::Dialogs2.Resources2.go_bottom16;
            this._btnBas.Image32 = global::Dialogs2.Resources2.go_bottom32;
            this._btnBas.Name = "_btnBas";
            this._btnBas.Text = "&Dernier";
            this._btnBas.TextE = "&Last";
            this._btnBas.TextN = "&Letzte Datsatz";
            this._btnBas.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.DernierClick);
            // 
            // _btnNouveau
            // 
            this._btnNouveau.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnNouveau.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnNouveau.Image = global::Dialogs2.Resources2.browser;
            this._btnNouveau.Location = new System.Drawing.Point(34, 6);
            this._btnNouveau.Name = "_btnNouveau";
            this._btnNouveau.Size = new System.Drawing.Size(120, 48);
            this._btnNouveau.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
                        this._buttonItemPro1});
            this._btnNouveau.SubItemsExpandWidth = 16;
            this._btnNouveau.TabIndex = 0;
            this._btnNouveau.Text = "Liste &Valets";
            this._btnNouveau.TextE = "Liste &Valets";
            this._btnNouveau.TextN = "Liste &Valets";
            // 
            // _buttonItemPro1
            // 
            this._buttonItemPro1.GlobalItem = false;
            this._buttonItemPro1.Image = global::Dialogs2.Resources2.browser16;
            this._buttonItemPro1.Image32 = global::Dialogs2.Resources2.browser;
            this._buttonItemPro1.Name = "_buttonItemPro1";
            this._buttonItemPro1.Text = "Liste &Valets";
            this._buttonItemPro1.TextE = "Liste &Valets";
            this._buttonItemPro1.TextN = "Liste &Valets";
            this._buttonItemPro1.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.naviguer_Popup);
            // 
            // bindableTextBox1
            // 
            this.bindableTextBox1.Border.Class = "TextBoxBorder";
            this.bindableTextBox1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bindableTextBox1.Location = new System.Drawing.Point(124, 12);
            this.bindableTextBox1.Name = "bindableTextBox1";
            this.bindableTextBox1.ReadOnly = true;
            this.bindableTextBox1.Size = new System.Drawing.Size(227, 20);
            this.bindableTextBox1.Source = "id";
            this.bindableTextBox1.TabIndex = 1;
            // 
            // torlevikLabelX1
            // 
            this.torlevikLabelX1.BackgroundStyle.Class = "";
            this.torlevikLabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX1.Location = new System.Drawing.Point(2, 9);
            this.torlevikLabelX1.Name = "torlevikLabelX1";
            this.torlevikLabelX1.Size = new System.Drawing.Size(117, 23);
            this.torlevikLabelX1.TabIndex = 0;
            this.torlevikLabelX1.Text = "No";
            this.torlevikLabelX1.Text0 = "";
            this.torlevikLabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX1.TextE = "No";
            this.torlevikLabelX1.TextN = "No";
            // 
            // torlevikLabelX2
            // 
            this.torlevikLabelX2.BackgroundStyle.Class = "";
            this.torlevikLabelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX2.Location = new System.Drawing.Point(0, 60);
            this.torlevikLabelX2.Name = "torlevikLabelX2";
            this.torlevikLabelX2.Size = new System.Drawing.Size(117, 23);
            this.torlevikLabelX2.TabIndex = 4;
            this.torlevikLabelX2.Text = "Courriel (mail)";
            this.torlevikLabelX2.Text0 = "";
            this.torlevikLabelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX2.TextE = "Mail Workflow Log Score";
            this.torlevikLabelX2.TextN = "Workflow Log Score (Whois)";
            // 
            // bindableTextBoxMail3
            // 
            this.bindableTextBoxMail3.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.bindableTextBoxMail3.Border.Class = "TextBoxBorder";
            this.bindableTextBoxMail3.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bindableTextBoxMail3.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("bindableTextBoxMail3.ButtonCustom.Image")));
            this.bindableTextBoxMail3.ButtonCustom.Shortcut = ((DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter));
            this.bindableTextBoxMail3.ButtonCustom.Visible = true;
            this.bindableTextBoxMail3.Location = new System.Drawing.Point(124, 64);
            this.bindableTextBoxMail3.Name = "bindableTextBoxMail3";
            this.bindableTextBoxMail3.NameForMailControl = null;
            this.bindableTextBoxMail3.Size = new System.Drawing.Size(428, 20);
            this.bindableTextBoxMail3.Source = "mail_log2";
            this.bindableTextBoxMail3.TabIndex = 5;
            // 
            // bindableTextBoxMail2
            // 
            this.bindableTextBoxMail2.Anchor = (System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.bindableTextBoxMail2.Border.Class = "TextBoxBorder";
            this.bindableTextBoxMail2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bindableTextBoxMail2.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("bindableTextBoxMail2.ButtonCustom.Image")));
            this.bindableTextBoxMail2.ButtonCustom.Shortcut = ((DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter));
            this.bindableTextBoxMail2.ButtonCustom.Visible = true;
            this.bindableTextBoxMail2.Location = new System.Drawing.Point(123, 90);
            this.bindableTextBoxMail2.Name = "bindableTextBoxMail2";
            this.bindableTextBoxMail2.NameForMailControl = null;
            this.bindableTextBoxMail2.Size = new System.Drawing.Size(428, 20);
            this.bindableTextBoxMail2.Source = "mail_log1";
            this.bindableTextBoxMail2.TabIndex = 7;
            // 
            // torlevikLabelX7
            // 
            this.torlevikLabelX7.BackgroundStyle.Class = "";
            this.torlevikLabelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX7.Location = new System.Drawing.Point(-1, 87);
            this.torlevikLabelX7.Name = "torlevikLabelX7";
            this.torlevikLabelX7.Size = new System.Drawing.Size(117, 23);
            this.torlevikLabelX7.TabIndex = 6;
            this.torlevikLabelX7.Text = "Courriel (mail)";
            this.torlevikLabelX7.Text0 = "";
            this.torlevikLabelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX7.TextE = "Mail Workflow Log Score";
            this.torlevikLabelX7.TextN = "Workflow Log Score (Whois)";
            // 
            // bindableTextBox2
            // 
            this.bindableTextBox2.Anchor = (System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.bindableTextBox2.Border.Class = "TextBoxBorder";
            this.bindableTextBox2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bindableTextBox2.Location = new System.Drawing.Point(124, 38);
            this.bindableTextBox2.Name = "bindableTextBox2";
            this.bindableTextBox2.Size = new System.Drawing.Size(429, 20);
            this.bindableTextBox2.Source = "libelle";
            this.bindableTextBox2.TabIndex = 3;
            // 
            // torlevikLabelX3
            // 
            this.torlevikLabelX3.BackgroundStyle.Class = "";
            this.torlevikLabelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX3.Location = new System.Drawing.Point(1, 35);
            this.torlevikLabelX3.Name = "torlevikLabelX3";
            this.torlevikLabelX3.Size = new System.Drawing.Size(117, 23);
            this.torlevikLabelX3.TabIndex = 2;
            this.torlevikLabelX3.Text = "Libellé";
            this.torlevikLabelX3.Text0 = "";
            this.torlevikLabelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX3.TextE = "Label";
            this.torlevikLabelX3.TextN = "Label";
            // 
            // torlevikLabelX4
            // 
            this.torlevikLabelX4.BackgroundStyle.Class = "";
            this.torlevikLabelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX4.Location = new System.Drawing.Point(1, 114);
            this.torlevikLabelX4.Name = "torlevikLabelX1";
            this.torlevikLabelX4.Size = new System.Drawing.Size(117, 23);
            this.torlevikLabelX4.TabIndex = 8;
            this.torlevikLabelX4.Text = "Statut AP";
            this.torlevikLabelX4.Text0 = "";
            this.torlevikLabelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX4.TextE = "Rank";
            this.torlevikLabelX4.TextN = "Rank";
            // 
            // bindableComboBox1
            // 
            this.bindableComboBox1.DisplayMember = "left_member";
            this.bindableComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.bindableComboBox1.FormattingEnabled = true;
            this.bindableComboBox1.ItemHeight = 14;
            this.bindableComboBox1.Location = new System.Drawing.Point(124, 117);
            this.bindableComboBox1.Name = "bindableComboBox1";
            this.bindableComboBox1.Size = new System.Drawing.Size(141, 20);
            this.bindableComboBox1.Source = "valet_id";
            this.bindableComboBox1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.bindableComboBox1.TabIndex = 9;
            // 
            // torlevikLabelX8
            // 
            this.torlevikLabelX8.BackgroundStyle.Class = "";
            this.torlevikLabelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX8.Location = new System.Drawing.Point(-1, 143);
            this.torlevikLabelX8.Name = "torlevikLabelX8";
            this.torlevikLabelX8.Size = new System.Drawing.Size(117, 23);
            this.torlevikLabelX8.TabIndex = 10;
            this.torlevikLabelX8.Text = "Mot de Passe";
            this.torlevikLabelX8.Text0 = "";
            this.torlevikLabelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX8.TextE = "Password";
            this.torlevikLabelX8.TextN = "Signworld";
            // 
            // bindableIntegerInput2
            // 
            this.bindableIntegerInput2.BackgroundStyle.Class = "DateTimeInputBackground";
            this.bindableIntegerInput2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bindableIntegerInput2.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.bindableIntegerInput2.Increment = 0;
            this.bindableIntegerInput2.Location = new System.Drawing.Point(124, 145);
            this.bindableIntegerInput2.Name = "bindableIntegerInput2";
            this.bindableIntegerInput2.ShowUpDown = true;
            this.bindableIntegerInput2.Size = new System.Drawing.Size(80, 20);
            this.bindableIntegerInput2.Source = "top_val";
            this.bindableIntegerInput2.TabIndex = 11;
            // 
            // bindableIntegerInput1
            // 
            this.bindableIntegerInput1.BackgroundStyle.Class = "DateTimeInputBackground";
            this.bindableIntegerInput1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.bindableIntegerInput1.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.bindableIntegerInput1.Increment = 0;
            this.bindableIntegerInput1.Location = new System.Drawing.Point(123, 171);
            this.bindableIntegerInput1.Name = "bindableIntegerInput1";
            this.bindableIntegerInput1.ShowUpDown = true;
            this.bindableIntegerInput1.Size = new System.Drawing.Size(80, 20);
            this.bindableIntegerInput1.Source = "position";
            this.bindableIntegerInput1.TabIndex = 13;
            // 
            // torlevikLabelX5
            // 
            this.torlevikLabelX5.BackgroundStyle.Class = "";
            this.torlevikLabelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.torlevikLabelX5.Location = new System.Drawing.Point(-2, 169);
            this.torlevikLabelX5.Name = "torlevikLabelX5";
            this.torlevikLabelX5.Size = new System.Drawing.Size(117, 23);
            this.torlevikLabelX5.TabIndex = 12;
            this.torlevikLabelX5.Text = "Num. Valet";
            this.torlevikLabelX5.Text0 = "";
            this.torlevikLabelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            this.torlevikLabelX5.TextE = "ID Valet";
            this.torlevikLabelX5.TextN = "ID Valet";
            // 
            // McdValetParamForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 338);
            this.Controls.Add(this.bindableIntegerInput1);
            this.Controls.Add(this.torlevikLabelX5);
            this.Controls.Add(this.bindableIntegerInput2);
            this.Controls.Add(this.torlevikLabelX8);
            this.Controls.Add(this.bindableComboBox1);
            this.Controls.Add(this.torlevikLabelX4);
            this.Controls.Add(this.bindableTextBox2);
            this.Controls.Add(this.torlevikLabelX3);
            this.Controls.Add(this.bindableTextBoxMail2);
            this.Controls.Add(this.torlevikLabelX7);
            this.Controls.Add(this.bindableTextBoxMail3);
            this.Controls.Add(this.torlevikLabelX2);
            this.Controls.Add(this.bindableTextBox1);
            this.Controls.Add(this.torlevikLabelX1);
            this.Controls.Add(this.c_RubanPrincipal);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "McdValetParamForm";
            this.Text = "Paramétrage des valets";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MyFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MyFormClosed);
            this.Load += new System.EventHandler(this.HandleLoad);
            this.c_RubanPrincipal.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindableIntegerInput2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindableIntegerInput1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// IExternalForm's Close and Name simply forward to the form's own Close and Name.
        /// </summary>
        void RennoRio.Interfaces.IExternalForm.Close() {
            this.Close();
        }

        string RennoRio.Interfaces.IExternalForm.Name {
            get {
                return this.Name;
            }
            set {
                this.Name = value;
            }
        }
    }
}

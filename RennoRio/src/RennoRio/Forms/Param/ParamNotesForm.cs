/*
 * Loads every note row into a DataTable, lets the user browse, add, delete and edit them in a name
 * box and either a plain text box or an HTML editor, and writes the changes back in one SQL
 * transaction. Form_Load fills the table and binds the controls to it through a shared
 * CurrencyManager. Edits stay in memory: new and changed rows keep their DataRowState, and removed
 * rows leave only their Guid in TrashList. Save & Close first runs the deletions, then inserts or
 * updates the non-blank added or modified rows, commits, and refreshes the shared notes table. An
 * optional customizer object, loaded by reflection, can rewrite the select query, adjust each save
 * command and hook into load and close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Generic;
using System.Management;


namespace RennoRio.Forms.Param
{
    using MercatorApi;
    using RennoRio.BoutonsPro;
    using RennoRio._BaseClasses;
    using RennoRio.Interfaces;
    using RennoRio.ICustomizers;
    using _Divers = RennoRio._Divers;


    /// <summary>
    /// Implements the edit menu interfaces, and IExternalForm through explicit members that forward
    /// to the Form's own Close and Name.
    /// </summary>
    public class ParamNotesForm : BaseForm,
                                   IExternalForm,
                                   System.IDisposable, RennoRio.Interfaces.IEditMenuNew, RennoRio.Interfaces.IEditMenuDelete, RennoRio.Interfaces.IEditMenuNewDuplicateDelete
    {
        /// <summary>
        /// Set only after a successful commit, so that FormCanBeClosed returns false and
        /// Form_Closing does not ask about unsaved changes.
        /// </summary>
        private bool ForceClose = false;
        /// <summary>
        /// Holds the notes returned by the select; it stays null when the load query fails, and
        /// every binding and CurrencyManager in the form is keyed on it.
        /// </summary>
        private DataTable dataTable = null;
        /// <summary>
        /// True while htmlEditor1 replaces tbContenu; it decides which of the two controls is bound
        /// to the Contenu column.
        /// </summary>
        private bool HtmlEditorVisible = false;
        private System.ComponentModel.IContainer components = null;
        private RennoRio.BoutonsPro.BleuPro pnlBouton;
        private DevComponents.DotNetBar.Controls.TextBoxX tbDesignation;
        private DevComponents.DotNetBar.Controls.TextBoxX tbContenu;
        private RennoRio.BoutonsPro.ButtonXPro bnOk;
        private RennoRio.BoutonsPro.ButtonXPro bnCancel;
        private RennoRio.BoutonsPro.ButtonXPro bnEditNewDuplicateDelete;
        public RennoRio.BoutonsPro.ButtonXPro naviguer;
        private RennoRio.BoutonsPro.ButtonItemPro btFirst;
        private RennoRio.BoutonsPro.ButtonItemPro btPrevious;
        private RennoRio.BoutonsPro.ButtonItemPro btNext;
        private RennoRio.BoutonsPro.ButtonItemPro btLast;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboNotesGroupes;
        /// <summary>
        /// Exposes the File menu button to code outside the form.
        /// </summary>
        public RennoRio.BoutonsPro.ButtonXPro ButtonXProForNewDuplicateDelete
        {
            get { return bnEditNewDuplicateDelete; }
        }

        private RennoRio.BoutonsPro.ButtonItemPro btMenuNew;
        private RennoRio.BoutonsPro.ButtonItemPro btToggleHtmlMenu;
        private MercatorHtml.HtmlEditor htmlEditor1;
        /// <summary>
        /// Guids of rows removed from dataTable that already had one. The rows are taken out with
        /// RemoveAt, so this list is the only record of what must be deleted on save.
        /// </summary>
        private List<string> TrashList = new List<string>();
        /// <summary>
        /// Optional customizer created by reflection; it may be null. Each hook checks it against a
        /// separate interface before casting.
        /// </summary>
        object _ICustom = _Divers.InstanciateObjectWithReflection("YM.AMC", "YM.AMC.SqlCustom");

        public ParamNotesForm()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            // The minimum size is applied only at run time, so the designer can still lay out a
            // smaller form.
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new System.Drawing.Size(600, 374);
            }
            pnlBouton.AutomateLayout();

            this.Text = _Divers.Iif_langue(Globals.Langue, "&!&!msgslK008571 - Notes", "&!&!msgslA008571 - Notes", "&!&!msgslK008571 - Notes");


            //2014.05.103 || 2017.23
            if (Globals.MercatorAppl == MercatorAppl.MCD || Globals.MercatorAppl == MercatorAppl.MSHOP || Globals.MercatorAppl == MercatorAppl.MREST)
            {
                // Without the combo, BindToNote and EditMenuDelete skip its binding, so INF001
                // keeps whatever value the row already had.
                comboNotesGroupes.Visible = false;
            }
            else
            {
                // The values 1, 2 and 3 are stored in the INF001 column through the SelectedValue
                // binding; EditMenuNew uses 1 as the default for new rows.
                List<TorlevikComboItem> o_ValueAndDisplay = new List<TorlevikComboItem>();
                o_ValueAndDisplay.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "&!&!msgslK008575 - (&!&!msgsaK008880 - Blanc&!&!msgsbK008880 - Blanc&!&!msgscK008880 - Blanc)", "&!&!msgslA008575 - (&!&!msgsaK008881 - Vide&!&!msgsbK008881 - Vide&!&!msgscK008881 - Vide)", "&!&!msgslA008707 - (&!&!msgsaA008707 - Empty&!&!msgsbA008707 - Empty&!&!msgscA008707 - Empty)"), (short)1));//[Blanc]
                o_ValueAndDisplay.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "&!&!msgslK008577 - (&!&!msgsaK008893 - Divers&!&!msgsbK008893 - Divers&!&!msgscK008893 - Divers)", "&!&!msgslA008577 - (&!&!msgsaK008885 - Aide&!&!msgsbK008885 - Aide&!&!msgscK008885 - Aide)", "&!&!msgslA008709 - (&!&!msgsaA008709 - Help&!&!msgsbA008709 - Help&!&!msgscA008709 - Help)"), (short)2));//[Aide]
                o_ValueAndDisplay.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "&!&!msgslP964001 - (&!&!msgsaP964001 - Document&!&!msgsbP964001 - Document&!&!msgscP964001 - Document)", "&!&!msgslA008065 - (&!&!msgsaA008065 - Document&!&!msgsbA008065 - Document&!&!msgscA008065 - Document)", "&!&!msgslP964001 - (&!&!msgsaP964001 - Document&!&!msgsbP964001 - Document&!&!msgscP964001 - Document)"), (short)3));//[Document]

                comboNotesGroupes.DisplayMember = "Display";
                comboNotesGroupes.ValueMember = "Value";
                comboNotesGroupes.DataSource = o_ValueAndDisplay;
            }


            // The HTML editor takes the text box's exact bounds, anchoring and tab order, so the
            // toggle can swap the two controls in place.
            htmlEditor1.Location = this.tbContenu.Location;
            htmlEditor1.Size = this.tbContenu.Size;
            htmlEditor1.Anchor = this.tbContenu.Anchor;
            htmlEditor1.TabIndex = this.tbContenu.TabIndex;

            htmlEditor1.BorderWidth = 1;
            htmlEditor1.BorderStyle = BorderStyle.FixedSingle;

            htmlEditor1.DocumentHTML = null;
            htmlEditor1.DocumentText = null;
            htmlEditor1.EditToolbarVisible = true;
            htmlEditor1.Fonts = null;
            htmlEditor1.HTMLDesignMode = true;
            htmlEditor1.HtmlText = "";
            htmlEditor1.RenderMode = ToolStripRenderMode.Professional;

            // Both the plain and the underscore-prefixed style names turn on the caption line.
            if (Globals.StyleName == "mcd" || Globals.StyleName == "_mcd")
            {
                this.DrawLineBelowCaption = true;
            }

		}

        private void Form_Load(object sender, System.EventArgs e)
        {
            // The customizer, if it implements IStringUpdater, may rewrite the query before it
            // runs.
            string sql = Sql.ParamNotesFormSelect;
            if (_ICustom != null && _ICustom is IStringUpdater)
            {
                IStringUpdater _IsU = (IStringUpdater)_ICustom;
                sql = _IsU.StringUpdate(sql);
            }

            DataSet o_DataSet = Api.Zselect(Globals.RepData, sql);
            // When the load fails, the whole button panel is disabled and dataTable stays null;
            // this also makes bnOk.Enabled read false, so FormCanBeClosed never reports changes.
            if (o_DataSet == null)
            {
                pnlBouton.Enabled = false;
                return;
            }

            Api.TrimEndDataSet(o_DataSet);

            dataTable = o_DataSet.Tables[0];

            // Marks the loaded rows Unchanged, so only the user's later edits show up as Added or
            // Modified in FormCanBeClosed and the save loop.
            dataTable.AcceptChanges();
            if (dataTable.Rows.Count > 0)
            {
                BindToNote();
            }
            else
            {
                // With no rows there is nothing to bind to, so input stays off until EditMenuNew
                // adds the first row.
                tbDesignation.Enabled = false;
                tbContenu.Enabled = false;
                bnEditNewDuplicateDelete.Enabled = false;
            }


            // The query must return a second result set whose first row holds the MAXLENGTH for
            // the name; this is read even when there are no notes.
            tbDesignation.MaxLength = Convert.ToInt32(o_DataSet.Tables[1].Rows[0]["MAXLENGTH"]);

            if (_ICustom != null && _ICustom is IFormLoadCustomizer)
            {
                IFormLoadCustomizer _IfLC = (IFormLoadCustomizer)_ICustom;
                _IfLC.FormLoadCustomize(this);
            }
        }
        #region Actions
        public void EditMenuNew()
        {
            if (!CheckEditing())
            {
                return;
            }
            // DataRowResetContent gives the new row its starting values, and then the group column
            // is set to 1.
            DataRow dr = dataTable.NewRow();
            Api.DataRowResetContent(dr);
            dr["INF001"] = (short)1;

            dataTable.Rows.Add(dr);

            // A count of 1 means the table was empty before, either from the load or from deleting
            // the last row, so there are no bindings yet; the controls are re-enabled and bound
            // here.
            if (dataTable.Rows.Count == 1)
            {
                tbDesignation.Enabled = true;
                tbContenu.Enabled = true;
                bnEditNewDuplicateDelete.Enabled = true;
                BindToNote();
            }
            else
            {
                // With existing bindings, moving to the last position shows the row that was just
                // added.
                CurrencyManager o_CurrencyManager = (CurrencyManager)this.BindingContext[dataTable];
                o_CurrencyManager.Position = o_CurrencyManager.Count - 1;
            }
            this.focus_txt_designation();//on se focalise sur le nom
        }
        public void EditMenuDelete()
        {
            if (dataTable.Rows.Count == 0)
            {
                return;
            }

            // A confirmation is asked only if the name or the content has non-blank text; a blank
            // note is removed without asking.
            if (tbDesignation.Text.Trim() != "" || tbContenu.Text.Trim() != "")
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "&!&!msgslK007440 - Attention !\nCette note n'est pas vide ! \n\nVoulez-vous vraiment la supprimer ?", "&!&!msgslA007489 - Attention !\nCette note n'est pas vide ! \n\nVoulez-vous vraiment la supprimer ?", "&!&!msgslA007489 - Attention !\nCette note n'est pas vide ! \n\nVoulez-vous vraiment la supprimer ?")))
                {
                    return;
                }
            }

            // Deleting the only row leaves nothing to display, so the controls are disabled and
            // their bindings to the now empty table are removed.
            if (dataTable.Rows.Count == 1)
            {
                tbDesignation.Enabled = false; //20091103
                tbContenu.Enabled = false; //20091103
                bnEditNewDuplicateDelete.Enabled = false; //20091103

                TrashRow(0);


                tbDesignation.DataBindings.Clear();
                if (!HtmlEditorVisible)
                {
                    tbContenu.DataBindings.Clear();
                }
                else
                {
                    htmlEditor1.DataBindings.Clear();
                }
                if (comboNotesGroupes.Visible)
                {
                    comboNotesGroupes.DataBindings.Clear();
                }
            }
            else
            {
                // The position is saved, then moved to a neighbouring row before removal, so the
                // controls show a row that survives. For example, with 3 rows at position 0 the
                // view moves to 1, row 0 is removed, and the shown row becomes index 0. At
                // position 2 the view moves to 1 and row 2 is removed.
                CurrencyManager o_CurrencyManager = (CurrencyManager)this.BindingContext[dataTable];
                int nPosition = o_CurrencyManager.Position;

                if (o_CurrencyManager.Position > 0)
                {
                    o_CurrencyManager.Position--;
                }
                else
                {
                    o_CurrencyManager.Position++;
                }


                TrashRow(nPosition);
            }
            this.focus_txt_designation();//on se focalise sur le nom
        }
        /// <summary>
        /// Rows that were never saved have no Guid and are simply dropped; only saved rows are
        /// queued in TrashList for a database delete.
        /// </summary>
        void TrashRow(int n_iIndex)
        {
            string strGuid = "";
            if (dataTable.Rows[n_iIndex]["Guid"] != System.DBNull.Value)
            {
                strGuid = dataTable.Rows[n_iIndex]["Guid"].ToString();
            }
            if (strGuid != "")
            {
                TrashList.Add(strGuid);
            }
            dataTable.Rows.RemoveAt(n_iIndex);
        }
        /// <summary>
        /// The OnValidation mode copies control values into the current row only when the control
        /// validates or when EndCurrentEdit runs, so callers end the edit before they read row
        /// states.
        /// </summary>
        void BindToNote()
        {
            Binding o_Binding = tbDesignation.DataBindings.Add("Text", dataTable, "Nom", false, DataSourceUpdateMode.OnValidation);
            if (!HtmlEditorVisible)
            {
                Binding o_Binding2 = tbContenu.DataBindings.Add("Text", dataTable, "Contenu", false, DataSourceUpdateMode.OnValidation);
            }
            else
            {
                Binding o_Binding2 = htmlEditor1.DataBindings.Add("HtmlText", dataTable, "Contenu", false, DataSourceUpdateMode.OnValidation);
            }
            if (comboNotesGroupes.Visible)
            {
                comboNotesGroupes.DataBindings.Add("SelectedValue", dataTable, "INF001", false, DataSourceUpdateMode.OnValidation);
            }
        }
        #endregion
        private void btMenuDesignation_execute(object sender, System.EventArgs e)
        {
            // Commits pending edits before the browse dialog opens. The dialog gets this form's
            // CurrencyManager, so choosing a row there moves this form's position too.
            BindingContext[dataTable].EndCurrentEdit();

            DataGridViewColumn[] columns = new DataGridViewColumn[]
			{
				new DataGridViewTextBoxColumn() {	HeaderText = _Divers.Iif_langue(Globals.Langue, "&!&!msgslP124598 - Désignation", "&!&!msgslA008813 - Nom", "&!&!msgslA008930 - Name"), Width = 250, DataPropertyName = "Nom" }
			};



            using (BrowseForm MercatorForm = new BrowseForm(null, (CurrencyManager)this.BindingContext[dataTable], columns))
            {
                if (MercatorForm.ShowDialog(Globals.iw) == DialogResult.OK)
                {
                    this.focus_txt_designation();//on se focalise sur le nom
                }
            }

        }
        /// <summary>
        /// Swaps tbContenu and htmlEditor1 as the editor of the Contenu column and flips
        /// HtmlEditorVisible. The flag flips even when the table is empty, so the next BindToNote
        /// binds whichever control the flag now selects.
        /// </summary>
        private void bnToggleHtml_execute(object sender, System.EventArgs e)//execute(object sender, EventArgs e) Event is raised when the item is invoked by the user.
        {
            if (dataTable.Rows.Count > 0)
            {
                if (!HtmlEditorVisible)
                {
                    // The text box's pending value is pushed into the row before its binding is
                    // removed, so the HTML editor starts from the latest text.
                    tbContenu.BindingContext[dataTable].EndCurrentEdit();
                    tbContenu.DataBindings.Clear();
                    tbContenu.Visible = false;
                    htmlEditor1.Visible = true;
                    // The HTML editor is bound with OnPropertyChanged rather than OnValidation,
                    // per the existing note about the WebBrowser, and its text is then loaded
                    // directly from the current row.
                    Binding o_Binding2 = htmlEditor1.DataBindings.Add("HtmlText", dataTable, "Contenu", false, DataSourceUpdateMode.OnPropertyChanged); /*WebBrowser c 'est DataSourceUpdateMode.OnPropertyChanged*/
                    CurrencyManager o_CurrencyManager = (CurrencyManager)this.BindingContext[dataTable];
                    htmlEditor1.HtmlText = dataTable.Rows[o_CurrencyManager.Position]["Contenu"].ToString();
                }
                else
                {
                    htmlEditor1.BindingContext[0].EndCurrentEdit();
                    htmlEditor1.DataBindings.Clear();
                    htmlEditor1.Visible = false;
                    tbContenu.Visible = true;
                    // Returning to the text box restores the same OnValidation binding that
                    // BindToNote uses.
                    Binding o_Binding2 = tbContenu.DataBindings.Add("Text", dataTable, "Contenu", false, DataSourceUpdateMode.OnValidation);
                }
            }
            HtmlEditorVisible = !HtmlEditorVisible; //toggle

        }
        /// <summary>
        /// Each navigation handler first calls CheckEditing, moves the shared CurrencyManager
        /// within 0 to Count - 1, and then refocuses the name box.
        /// </summary>
        private void btFirst_Execute(object sender, System.EventArgs e)
        {
            if (!CheckEditing())
            {
                return;
            }
            CurrencyManager o_CurrencyManager = (CurrencyManager)this.BindingContext[dataTable];
            if (o_CurrencyManager.Count != 0)
            {
                o_CurrencyManager.Position = 0;
            }
            this.focus_txt_designation();//on se focalise sur le nom
        }
        private void btPrevious_Execute(object sender, System.EventArgs e)
        {
            if (!CheckEditing())
            {
                return;
            }
            CurrencyManager o_CurrencyManager = (CurrencyManager)this.BindingContext[dataTable];
            if (o_CurrencyManager.Position > 0)
            {
                o_CurrencyManager.Position--;
            }
            this.focus_txt_designation();//on se focalise sur le nom
        }
        private void btNext_Execute(object sender, System.EventArgs e)
        {
            if (!CheckEditing())
            {
                return;
            }
            CurrencyManager o_CurrencyManager = (CurrencyManager)this.BindingContext[dataTable];
            if (o_CurrencyManager.Position < o_CurrencyManager.Count - 1)
            {
                o_CurrencyManager.Position++;
            }
            this.focus_txt_designation();//on se focalise sur le nom
        }
        private void btLast_Execute(object sender, System.EventArgs e)
        {
            if (!CheckEditing())
            {
                return;
            }
            CurrencyManager o_CurrencyManager = (CurrencyManager)this.BindingContext[dataTable];
            if (o_CurrencyManager.Count != 0)
            {
                o_CurrencyManager.Position = o_CurrencyManager.Count - 1;
            }
            this.focus_txt_designation();//on se focalise sur le nom
        }
        /// <summary>
        /// Besides focusing the name box, in HTML mode with at least one row it takes a snapshot in
        /// the editor after each move, which pairs with the CheckSnapshotBeforeWrite calls made
        /// before moves and saves.
        /// </summary>
        private void focus_txt_designation()
        {
            //se focaliser sur le nom
            bool ok = tbDesignation.Focus();

            CurrencyManager o_CurrencyManager = (CurrencyManager)this.BindingContext[dataTable];
            if (HtmlEditorVisible == true)
            {
                if (o_CurrencyManager.Count != 0)
                {
                    htmlEditor1.TakeSnapShot();
                }
            }
        }

        /// <summary>
        /// Runs the HTML editor's snapshot check before navigation, adding or saving; in the shown
        /// code it returns true in every case.
        /// </summary>
        private bool CheckEditing()
        {
            CurrencyManager o_CurrencyManager = (CurrencyManager)this.BindingContext[dataTable];
            htmlEditor1.CheckSnapshotBeforeWrite();
            return true;
        }



        /// <summary>
        /// Returns true when there are unsaved changes, meaning queued deletions or any Added or
        /// Modified row. It returns false after a successful save, when bnOk is disabled, when
        /// nothing changed, or when dataTable is null.
        /// </summary>
        private bool FormCanBeClosed() //03.12.2007
        {
            if (!ForceClose && bnOk.Enabled == true)
            {
                if (TrashList.Count > 0) //Lignes effacées ?
                {
                    return true;
                }

                bool DataHasChanged = false;
                if (dataTable == null)
                {
                    return false;
                }
                if (HtmlEditorVisible) //fix mise a jour snapshot avant compare
                {
                    htmlEditor1.CheckSnapshotBeforeWrite();
                }
                // Without this, the value still being typed into a bound control would not yet
                // mark its row as Modified.
                BindingContext[dataTable].EndCurrentEdit(); //on valide la donnée en cours avant de tester
                foreach (System.Data.DataRow o_DataRow in dataTable.Rows)
                {
                    if (o_DataRow.RowState == DataRowState.Modified || o_DataRow.RowState == DataRowState.Added)
                    {
                        DataHasChanged = true;
                        break;
                    }
                }
                return DataHasChanged;
            }
            return false;
        }
        /// <summary>
        /// When FormCanBeClosed reports pending changes, the user is asked a yes/no question, and
        /// answering no cancels the close.
        /// </summary>
        private void Form_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (FormCanBeClosed())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// After the form has closed, the customizer's IFormClosedCustomizer hook runs if it
        /// exists.
        /// </summary>
        private void Form_Unload(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if (_ICustom != null && _ICustom is IFormClosedCustomizer)
            {
                IFormClosedCustomizer _IfLC = (IFormClosedCustomizer)_ICustom;
                _IfLC.FormClosedCustomize(this);
            }
        }

        private void bnCancel_ClickInButton(object sender, System.EventArgs e)
        {
            Close();
        }

        private void bnOk_ClickInButton(object sender, System.EventArgs e)
        {
            if (!CheckEditing())
            {
                return;
            }


            // When nothing changed, no connection is opened and the form simply closes.
            if (!FormCanBeClosed())
            {
                Close();
                return;
            }


            using (MercatorSqlConnection o_MercatorSqlConnection = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // If no connection could be opened, the method returns and the form stays open
                // with its edits.
                if (o_MercatorSqlConnection.Connection == null)
                {
                    return;
                }
                using (SqlTransaction o_SqlTransaction = o_MercatorSqlConnection.Connection.BeginTransaction())
                {
                    using (SqlCommand o_SqlCommand = new SqlCommand(Sql.ParamNotesFormSqlCommand, o_MercatorSqlConnection.Connection, o_SqlTransaction))
                    {
                        //delete les notes

                        foreach (string Guid in TrashList)
                        {
                            // One @Guid parameter is added for each trashed note and cleared after
                            // it runs, so the reused command never carries a duplicate parameter.
                            o_SqlCommand.Parameters.Add("@Guid", SqlDbType.Char, 10).Value = Guid;
                            Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Suppression de la note : .", "Deleting of the note : .", "Löschen der Note : .") + Guid;
                            // A failed delete rolls back the whole transaction and leaves the form
                            // open, so no partial save is committed.
                            if (!Api.SqlExec(o_SqlCommand)) { Api.SafeRollback(o_SqlTransaction); o_MercatorSqlConnection.Connection.Close(); o_MercatorSqlConnection.Connection.Dispose(); return; }
                            o_SqlCommand.Parameters.Clear();
                        }



                        //insert update des notes
                        o_SqlCommand.CommandText = Sql.ParamNotesFormSqlCommand2;
                        foreach (System.Data.DataRow o_DataRow in dataTable.Rows)
                        {
                            if ((o_DataRow.RowState == DataRowState.Added || o_DataRow.RowState == DataRowState.Modified))
                            {//si elle n'est pas totallement vide (blanc inclut)
                                // Added or modified rows whose name and content are both blank or
                                // whitespace are not written at all.
                                if (o_DataRow["Nom"].ToString().Trim() != "" || o_DataRow["Contenu"].ToString().Trim() != "")
                                {
                                    if (o_DataRow["Guid"] == System.DBNull.Value || o_DataRow["Guid"].ToString() == "")
                                    {
                                        // A row without a Guid gets a new one from Api.Ident
                                        // before it is written; the value is also stored in the
                                        // row.
                                        o_DataRow["Guid"] = Api.Ident();
                                    }
                                    o_SqlCommand.Parameters.Clear();
                                    o_SqlCommand.Parameters.Add("@Guid", SqlDbType.Char, 10).Value = o_DataRow["Guid"];
                                    // Version is passed as it is in the row; ReloadGlobalNotes
                                    // keeps only rows whose Version is above 0.
                                    o_SqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Version", o_DataRow["Version"]));

                                    SqlParameter o_SqlParameter = o_SqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Nom", o_DataRow["Nom"]));
                                    SqlParameter o_SqlParameter2 = o_SqlCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Contenu", o_DataRow["Contenu"]));

                                    // The customizer may change the command after the standard
                                    // parameters are set and before each row is written.
                                    if (_ICustom != null && _ICustom is ISqlCommandUpdater)
                                    {
                                        ISqlCommandUpdater _IsC = (ISqlCommandUpdater)_ICustom;
                                        _IsC.SqlCommandUpdate(o_SqlCommand, this);
                                    }


                                    // On failure the transaction is rolled back and ForceClose
                                    // stays false, so the form stays open with its pending
                                    // changes.
                                    if (!Api.SqlExec(o_SqlCommand)) { Api.SafeRollback(o_SqlTransaction); return; }

                                }
                            }
                        }



                        o_SqlTransaction.Commit();

                        //refresh le datatable Globals.NotesTable
                        if (Globals.TunnelInstance != null)//2.0.9.273
                        {
                            // When the tunnel instance exists, it is told to rerun the notes
                            // select after the commit.
                            Globals.TunnelInstance.DoCmd("ParamNoteFormSelect", true);
                        }

                        // After the commit, the shared notes table is reloaded, and ForceClose
                        // makes the closing check skip the unsaved-changes prompt.
                        ReloadGlobalNotes();
                        ForceClose = true;
                        Close();
                    }
                }
            }

        }
        #region ReloadGlobalNotes
        /// <summary>
        /// Replaces Globals.NotesTable with the notes whose Version is above 0, sorted by name,
        /// with the Guid column renamed Ident. If the query returns null, the previous table is
        /// kept.
        /// </summary>
        internal static void ReloadGlobalNotes()
        {
            DataSet o_DataSet = Api.Zselect(Globals.RepDataValue, "SELECT Nom, Contenu, Notes.Guid 'Ident' FROM Notes WHERE Version > 0 ORDER BY Nom");

            if (o_DataSet != null)
            {
                Api.TrimEndDataTable(o_DataSet.Tables[0]);
                Globals.NotesTable = o_DataSet.Tables[0];
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer component container when disposing, then defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamNotesForm));
            this.pnlBouton = new RennoRio.BoutonsPro.BleuPro();
            this.bnOk = new RennoRio.BoutonsPro.ButtonXPro();
            this.bnCancel = new RennoRio.BoutonsPro.ButtonXPro();
            this.naviguer = new RennoRio.BoutonsPro.ButtonXPro();
            this.btFirst = new RennoRio.BoutonsPro.ButtonItemPro();
            this.btPrevious = new RennoRio.BoutonsPro.ButtonItemPro();
            this.btNext = new RennoRio.BoutonsPro.ButtonItemPro();
            this.btLast = new RennoRio.BoutonsPro.ButtonItemPro();
            this.bnEditNewDuplicateDelete = new RennoRio.BoutonsPro.ButtonXPro();
            this.btMenuNew = new RennoRio.BoutonsPro.ButtonItemPro();
            this.btToggleHtmlMenu = new RennoRio.BoutonsPro.ButtonItemPro();
            this.tbDesignation = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.tbContenu = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.comboNotesGroupes = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.htmlEditor1 = new MercatorHtml.HtmlEditor();
            this.pnlBouton.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBouton
            // 
            this.pnlBouton.Controls.Add(this.bnOk);
            this.pnlBouton.Controls.Add(this.bnCancel);
            this.pnlBouton.Controls.Add(this.naviguer);
            this.pnlBouton.Controls.Add(this.bnEditNewDuplicateDelete);
            this.pnlBouton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBouton.Location = new System.Drawing.Point(0, 280);
            this.pnlBouton.MaximumSize = new System.Drawing.Size(0, 0);
            this.pnlBouton.MinimumSize = new System.Drawing.Size(0, 0);
            this.pnlBouton.Name = "pnlBouton";
            this.pnlBouton.PrefUserName = null;
            this.pnlBouton.Size = new System.Drawing.Size(584, 58);
            this.pnlBouton.TabIndex = 3;
            // 
            // bnOk
            // 
            this.bnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.bnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bnOk.Image = global::Dialogs2.Resources2.saveclose32;
            this.bnOk.Location = new System.Drawing.Point(427, 6);
            this.bnOk.Name = "bnOk";
            this.bnOk.Size = new System.Drawing.Size(120, 48);
            this.bnOk.SubItemsExpandWidth = 16;
            this.bnOk.TabIndex = 3;
            this.bnOk.Text = "&!&!msgobouK008829 - Enregistrer && Fermer";
            this.bnOk.TextE = "&!&!msgobou2K008829 - Enregistrer && Fermer";
            this.bnOk.TextN = "&!&!msgobou3K008829 - Editing and Close";
            this.bnOk.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.bnOk_ClickInButton);
            // 
            // bnCancel
            // 
            this.bnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.bnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bnCancel.Image = global::Dialogs2.Resources2.cancelclose32;
            this.bnCancel.Location = new System.Drawing.Point(295, 6);
            this.bnCancel.Name = "bnCancel";
            this.bnCancel.Size = new System.Drawing.Size(120, 48);
            this.bnCancel.SubItemsExpandWidth = 16;
            this.bnCancel.TabIndex = 2;
            this.bnCancel.Text = "Annuler";
            this.bnCancel.TextE = "Annuler";
            this.bnCancel.TextN = "Cancel";
            this.bnCancel.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.bnCancel_ClickInButton);
            // 
            // naviguer
            // 
            this.naviguer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.naviguer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.naviguer.Image = global::Dialogs2.Resources2.go_top32;
            this.naviguer.Location = new System.Drawing.Point(163, 6);
            this.naviguer.Name = "bnNavigation";
            this.naviguer.Naviguer = true;
            this.naviguer.Size = new System.Drawing.Size(120, 48);
            this.naviguer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btFirst,
            this.btPrevious,
            this.btNext,
            this.btLast});
            this.naviguer.SubItemsExpandWidth = 16;
            this.naviguer.TabIndex = 1;
            this.naviguer.Text = "Naviguer";
            this.naviguer.TextE = "Navigate";
            this.naviguer.TextN = "Navigate";
            // 
            // btFirst
            // 
            this.btFirst.GlobalItem = false;
            this.btFirst.Image = global::Dialogs2.Resources2.go_top16;
            this.btFirst.Image32 = global::Dialogs2.Resources2.go_top32;
            this.btFirst.Name = "btFirst";
            this.btFirst.Text = "Naviguer";
            this.btFirst.TextE = "Navigate";
            this.btFirst.TextN = "Navigate";
            this.btFirst.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.btFirst_Execute);
            // 
            // btPrevious
            // 
            this.btPrevious.GlobalItem = false;
            this.btPrevious.Image = global::Dialogs2.Resources2.go_prev16;
            this.btPrevious.Image32 = global::Dialogs2.Resources2.go_prev32;
            this.btPrevious.Name = "btPrevious";
            this.btPrevious.Text = "Précédent";
            this.btPrevious.TextE = "Previous";
            this.btPrevious.TextN = "Previous";
            this.btPrevious.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.btPrevious_Execute);
            // 
            // btNext
            // 
            this.btNext.GlobalItem = false;
            this.btNext.Image = global::Dialogs2.Resources2.go_next16;
            this.btNext.Image32 = global::Dialogs2.Resources2.go_next32;
            this.btNext.Name = "btNext";
            this.btNext.Text = "Suivant";
            this.btNext.TextE = "Navigate";
            this.btNext.TextN = "Navigate";
            this.btNext.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.btNext_Execute);
            // 
            // btLast
            // 
            this.btLast.GlobalItem = false;
            this.btLast.Image = global::Dialogs2.Resources2.go_bottom16;
            this.btLast.Image32 = global::Dialogs2.Resources2.go_bottom32;
            this.btLast.Name = "btLast";
            this.btLast.Text = "Dernier";
            this.btLast.TextE = "Last";
            this.btLast.TextN = "Last";
            this.btLast.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.btLast_Execute);
            // 
            // bnEditNewDuplicateDelete
            // 
            this.bnEditNewDuplicateDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.bnEditNewDuplicateDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bnEditNewDuplicateDelete.Image = global::Dialogs2.Resources2.browser;
            this.bnEditNewDuplicateDelete.Location = new System.Drawing.Point(34, 6);
            this.bnEditNewDuplicateDelete.Name = "bnEditNewDuplicateDelete";
            this.bnEditNewDuplicateDelete.Size = new System.Drawing.Size(120, 48);
            this.bnEditNewDuplicateDelete.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btMenuNew,
            this.btToggleHtmlMenu});
            this.bnEditNewDuplicateDelete.SubItemsExpandWidth = 16;
            this.bnEditNewDuplicateDelete.TabIndex = 0;
            this.bnEditNewDuplicateDelete.Text = "&&Fichier";
            this.bnEditNewDuplicateDelete.TextE = "&&File";
            this.bnEditNewDuplicateDelete.TextN = "&&File";
            // 
            // btMenuNew
            // 
            this.btMenuNew.GlobalItem = false;
            this.btMenuNew.Image = global::Dialogs2.Resources2.browser16;
            this.btMenuNew.Image32 = global::Dialogs2.Resources2.browser;
            this.btMenuNew.Name = "btMenuNew";
            this.btMenuNew.Text = "&&Fichier";
            this.btMenuNew.TextE = "&&File";
            this.btMenuNew.TextN = "&&File";
            this.btMenuNew.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.btMenuDesignation_execute);
            // 
            // btToggleHtmlMenu
            // 
            this.btToggleHtmlMenu.GlobalItem = false;
            this.btToggleHtmlMenu.Image = global::Dialogs2.Resources2.toggleHtml16;
            this.btToggleHtmlMenu.Image32 = global::Dialogs2.Resources2.toggleHtml32;
            this.btToggleHtmlMenu.Name = "btToggleHtmlMenu";
            this.btToggleHtmlMenu.Text = "Bascule";
            this.btToggleHtmlMenu.TextE = "Switch";
            this.btToggleHtmlMenu.TextN = "Switch";
            this.btToggleHtmlMenu.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.bnToggleHtml_execute);
            // 
            // tbDesignation
            // 
            // 
            // 
            // 
            this.tbDesignation.Border.Class = "TextBoxBorder";
            this.tbDesignation.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tbDesignation.Location = new System.Drawing.Point(12, 12);
            this.tbDesignation.Name = "tbDesignation";
            this.tbDesignation.Size = new System.Drawing.Size(340, 20);
            this.tbDesignation.TabIndex = 0;
            // 
            // tbContenu
            // 
            this.tbContenu.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.tbContenu.Border.Class = "TextBoxBorder";
            this.tbContenu.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tbContenu.Location = new System.Drawing.Point(12, 43);
            this.tbContenu.Multiline = true;
            this.tbContenu.Name = "tbContenu";
            this.tbContenu.Size = new System.Drawing.Size(560, 226);
            this.tbContenu.TabIndex = 2;
            // 
            // comboNotesGroupes
            // 
            this.comboNotesGroupes.DisplayMember = "Text";
            this.comboNotesGroupes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboNotesGroupes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboNotesGroupes.FormattingEnabled = true;
            this.comboNotesGroupes.ItemHeight = 14;
            this.comboNotesGroupes.Location = new System.Drawing.Point(371, 12);
            this.comboNotesGroupes.Name = "comboNotesGroupes";
            this.comboNotesGroupes.Size = new System.Drawing.Size(201, 20);
            this.comboNotesGroupes.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboNotesGroupes.TabIndex = 1;
            // 
            // htmlEditor1
            // 
            this.htmlEditor1.BorderWidth = 4;
            this.htmlEditor1.DocumentHTML = "";
            this.htmlEditor1.DocumentText = null;
            this.htmlEditor1.EditToolbarVisible = true;
            this.htmlEditor1.Fonts = null;
            this.htmlEditor1.HTMLDesignMode = false;
            this.htmlEditor1.HtmlText = "";
            this.htmlEditor1.Location = new System.Drawing.Point(61, 43);
            this.htmlEditor1.Name = "htmlEditor1";
            this.htmlEditor1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.htmlEditor1.Size = new System.Drawing.Size(366, 226);
            this.htmlEditor1.TabIndex = 4;
            this.htmlEditor1.Visible = false;
            // 
            // ParamNotesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 338);
            this.Controls.Add(this.htmlEditor1);
            this.Controls.Add(this.comboNotesGroupes);
            this.Controls.Add(this.tbContenu);
            this.Controls.Add(this.tbDesignation);
            this.Controls.Add(this.pnlBouton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamNotesForm";
            this.Text = "&!&!msgslK008571 - Notes";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Unload);
            this.Load += new System.EventHandler(this.Form_Load);
            this.pnlBouton.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        void IExternalForm.Close()
        {
            Close();
        }

        string IExternalForm.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
    }
}

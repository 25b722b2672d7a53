/*
 * Shows one signature row at a time, lets the user edit its text, compiles that text into an
 * assembly, and saves the rows to the database along with a per-user folder choice kept in an ini
 * file. Load runs a single query whose last result set becomes the bound _signatureTable; each
 * earlier result set supplies a blank row for one module. Every handler acts on the row at the
 * table's CurrencyManager position. The KeyDown handler raises _signatureModified, and
 * ValidateCurrentSignature recompiles before any move, browse or save. UpdateCaption clears the
 * flag after each move.
 */
namespace RennoRio.Forms.Sig
{
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using RennoRio.BoutonsPro;
    using RennoRio.Interfaces;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Explicitly implements IExternalForm by forwarding Close and Name to the Form's own members.
    /// </summary>
    public class SigOutlookForm : _BaseClasses.BaseForm, IExternalForm
    {
        /// <summary>
        /// Set only after a successful commit, so a failed save still prompts on close.
        /// </summary>
        private bool _BeingClosed;                  // Vrai si on quitte suite au clic sur enregistrer, il n'y a donc pas de test de _signatureModified
        /// <summary>
        /// Last table of the loaded DataSet plus two string columns added in Load; the three text
        /// boxes bind to it, and its CurrencyManager position is the current row for every handler.
        /// </summary>
        private DataTable _signatureTable;

        // Si true, cela signifie que l'on a une modification à la volée dans la zone de signature.
        private bool _signatureModified;

        // Container pour les outils non graphiques.
        private System.ComponentModel.IContainer components;
        private RennoRio.BoutonsPro.BleuPro bottomPanel;
        private TextBoxX folderTextBox;
        private TextBoxX signatureTextBox;
        private RennoRio.BoutonsPro.ButtonXPro saveButton;
        private RennoRio.BoutonsPro.ButtonXPro quitButton;
        private RennoRio.BoutonsPro.ButtonXPro processButton;
        public RennoRio.BoutonsPro.ButtonXPro naviguer;
        private RennoRio.BoutonsPro.ButtonItemPro firstItem;
        private RennoRio.BoutonsPro.ButtonItemPro previousItem;
        private RennoRio.BoutonsPro.ButtonItemPro nextItem;
        private RennoRio.BoutonsPro.ButtonItemPro lastItem;
        private TextBoxX entryIdTextBox;
        private ButtonX pickFolderButton;
        private ButtonX clearFolderButton;
        private PictureBox outlookPictureBox;
        private RennoRio.BoutonsPro.ButtonItemPro compileItem;
        private RennoRio.BoutonsPro.ButtonItemPro browseItem;

        // La clé est le nom du module.
        // La valeur est une ligne vierge de la table du module.
        private System.Collections.Generic.Dictionary<string, DataRow> _moduleRows = new System.Collections.Generic.Dictionary<string, DataRow>();

        /// <summary>
        /// Layout is automated after InitializeComponent because the panel's buttons must already
        /// exist; each caption is one of three strings chosen by Globals.Langue.
        /// </summary>
        public SigOutlookForm() : base(StringPool.GetString(1782062))
        {
            this.InitializeComponent();

            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new Size(600, 374);
            }
            this.bottomPanel.AutomateLayout();

            this.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1589058), StringPool.GetString(1589089), StringPool.GetString(1589027));
            this.pickFolderButton.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1782091), StringPool.GetString(1782118), StringPool.GetString(1781983));
            this.clearFolderButton.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1782147), StringPool.GetString(925756), StringPool.GetString(1782041));

            // Only the two named styles draw the line below the caption.
            if ((Globals.StyleName == StringPool.GetString(5658)) || (Globals.StyleName == StringPool.GetString(5669)))
            {
                this.DrawLineBelowCaption = true;
            }
        }

        /// <summary>
        /// Builds one batch query: one statement per qualifying module, then a final statement
        /// formatted with Globals.Langue plus a clause listing those modules. For example, with two
        /// qualifying modules A and B, tables 0 and 1 hold A and B and table 2 is the signature
        /// table.
        /// </summary>
        private void SigOutlookForm_Load(object sender, System.EventArgs e)
        {
            string query = "";
            string moduleList = "";
            int index;
            DataRow row;
            foreach (RennoRio.Sig.SigBase sig in RennoRio.Sig._SigsStatic.SigRegistry)
            {
                // A module qualifies when its FieldList holds Letter1 followed by a fixed suffix;
                // the same test is repeated at the pairing loop below.
                if (sig.FieldList.ContainsKey(sig.Letter1 + StringPool.GetString(1780643)))
                {
                    query += string.Format(StringPool.GetString(1780660), sig.Module);
                    moduleList += (moduleList != "" ? StringPool.GetString(578408) : "") + string.Format(StringPool.GetString(1781004), sig.Module);
                }
            }

            query += string.Format(
                StringPool.GetString(1781055) + (moduleList != "" ? StringPool.GetString(763716) + moduleList : ""),
                Globals.Langue
                );

            System.Data.DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepData, query);
            // With no data the table stays null; UpdateCaption and ValidateCurrentSignature both
            // tolerate that.
            if (dataSet == null)
            {
                this.DisableEditing();
                return;
            }

            MercatorApi.Api.TrimEndDataSet(dataSet);

            if (dataSet.Tables.Count >= 2)
            {
                index = 0;
                // Pairs result sets with modules by order. The index advances only on qualifying
                // modules, so table i goes to the i-th qualifying module, and the registry must
                // give the same order and tests as in the query loop. Add throws if two qualifying
                // modules share the same Module text.
                foreach (RennoRio.Sig.SigBase sig in RennoRio.Sig._SigsStatic.SigRegistry)
                {
                    if (sig.FieldList.ContainsKey(sig.Letter1 + StringPool.GetString(1780643)))
                    {
                        // NewRow gives a detached row that still reports its Table;
                        // CompileSignature passes that Table to DataTableToScript.
                        _moduleRows.Add(sig.Module.ToString(), dataSet.Tables[index].NewRow());
                        MercatorApi.Api.DataRowResetContent(_moduleRows[sig.Module.ToString()]);
                        index++;
                    }
                }
            }

            // Taken as the last table even when only one result set came back.
            _signatureTable = dataSet.Tables[dataSet.Tables.Count - 1];

            // These two columns exist only in memory and are filled from the ini file, not from
            // the query.
            DataColumn folderColumn = _signatureTable.Columns.Add(StringPool.GetString(1781291), typeof(string));
            DataColumn entryIdColumn = _signatureTable.Columns.Add(StringPool.GetString(1781312), typeof(string));

            foreach (DataRow currentRow in _signatureTable.Rows)
            {
                row = currentRow;
                // The key is Proper of the module column plus a suffix, under the per-user
                // section; saving writes the same keys. If the file is missing, both values are
                // blank.
                if (System.IO.File.Exists(Globals.AppDataDirectory + StringPool.GetString(1748616)))
                {
                    MercatorIni.IniFile iniFile = new MercatorIni.IniFile(Globals.AppDataDirectory + StringPool.GetString(1748616));
                    row[StringPool.GetString(1781291)] = iniFile.IniReadValue(GetIniSection(), MercatorApi.Api.Proper(row[StringPool.GetString(114985)].ToString()) + StringPool.GetString(1781335));
                    row[StringPool.GetString(1781312)] = iniFile.IniReadValue(GetIniSection(), MercatorApi.Api.Proper(row[StringPool.GetString(114985)].ToString()) + StringPool.GetString(1748653));
                }
                else
                {
                    row[StringPool.GetString(1781291)] = "";
                    row[StringPool.GetString(1781312)] = "";
                }
            }

            // Accepts the ini values so that filling them does not leave rows Modified; otherwise
            // HasPendingChanges would report changes as soon as the form opens.
            _signatureTable.AcceptChanges();

            foreach (DataRow signatureRow in _signatureTable.Rows)
            {
                // Rows whose text equals a given value get a default text. This comes after
                // AcceptChanges, so those rows count as Modified and closing will prompt.
                // Substring(0, 1) needs a non-empty module value.
                if (signatureRow[StringPool.GetString(107768)].ToString() == StringPool.GetString(1781356))
                {
                    signatureRow[StringPool.GetString(107768)] = string.Format(StringPool.GetString(1781363), signatureRow[StringPool.GetString(114985)].ToString() == StringPool.GetString(138199) ? StringPool.GetString(4593) : signatureRow[StringPool.GetString(114985)].ToString().ToLower().Substring(0, 1) + StringPool.GetString(71985));
                    string guid = MercatorApi.Api.GetGuidForAssemblies();
                    // CompileSignature reads the current binding position and the text box, so
                    // both are set to this loop's row before it runs.
                    CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[this._signatureTable];
                    currencyManager.Position = this._signatureTable.Rows.IndexOf(signatureRow);
                    this.signatureTextBox.Text = signatureRow[StringPool.GetString(107768)].ToString();
                    byte[] assemblyBytes = this.CompileSignature(guid, false);
                    // A failed compile stores an empty byte array and leaves the guid column as it
                    // was; the results dialog still appears because CompileSignature shows it on
                    // failure regardless of showResult.
                    if (assemblyBytes == null)
                    {
                        signatureRow[StringPool.GetString(716787)] = new byte[0];
                    }
                    else
                    {
                        signatureRow[StringPool.GetString(716787)] = assemblyBytes;
                        signatureRow[StringPool.GetString(716804)] = guid;
                    }
                }
            }

            // Binding happens only when rows exist; position 0 is set first so the controls bind
            // to the first row.
            if (_signatureTable.Rows.Count > 0 && _moduleRows != null)
            {
                this.BindingContext[this._signatureTable].Position = 0;
                this.BindControls();
                return;
            }

            this.DisableEditing();
        }

        /// <summary>
        /// Disabling bottomPanel also makes saveButton report Enabled as false, because a child's
        /// Enabled follows its parent, so HasPendingChanges returns false and closing never
        /// prompts.
        /// </summary>
        private void DisableEditing()
        {
            this.bottomPanel.Enabled = false;
            this.signatureTextBox.Enabled = false;
            this.pickFolderButton.Enabled = false;
            this.clearFolderButton.Enabled = false;
        }

        /// <summary>
        /// Runs after Load, so the caption can read the bound current row.
        /// </summary>
        private void SigOutlookForm_Shown(object sender, System.EventArgs e)
        {
            this.UpdateCaption();
        }

        /// <summary>
        /// With OnValidation, typed values reach the row only when the control validates or
        /// EndCurrentEdit runs; that is why browsing and HasPendingChanges end the edit first.
        /// </summary>
        private void BindControls()
        {
            Binding folderBinding = this.folderTextBox.DataBindings.Add(StringPool.GetString(9748), _signatureTable, StringPool.GetString(1781291), false, DataSourceUpdateMode.OnValidation);
            Binding entryIdBinding = this.entryIdTextBox.DataBindings.Add(StringPool.GetString(9748), _signatureTable, StringPool.GetString(1781312), false, DataSourceUpdateMode.OnValidation);
            Binding signatureBinding = this.signatureTextBox.DataBindings.Add(StringPool.GetString(9748), _signatureTable, StringPool.GetString(107768), false, DataSourceUpdateMode.OnValidation);
        }

        /// <summary>
        /// Looks up the module blank row by the current row's module value, which must be a key of
        /// _moduleRows. It turns that row's table into a script prefix, wraps the text box content
        /// (not the row value) with fixed strings, and substitutes three placeholders in the
        /// template: the guid, the module's first letter and the code. It returns the compiled
        /// bytes, or null after showing the source and errors.
        /// </summary>
        private byte[] CompileSignature(string guid, bool showResult)
        {
            CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[this._signatureTable];

            MercatorApi.DataTableToScriptRet scriptRet = MercatorApi.Api.DataTableToScript(this._moduleRows[this._signatureTable.Rows[currencyManager.Position][StringPool.GetString(114985)].ToString()].Table);
            string code = scriptRet.ScriptBegin;
            // The text box is read directly, so even unvalidated typing is compiled.
            code = code + StringPool.GetString(1781410) + this.signatureTextBox.Text.Replace(StringPool.GetString(5503), StringPool.GetString(1781465)) + StringPool.GetString(960431);

            string source;

            using (System.IO.StringReader reader = new System.IO.StringReader(Resources2.class_sig_outlook))
            {
                source = reader.ReadToEnd();
            }

            // The guid placed in the source is the same one callers store beside the bytes.
            source = source.Replace(StringPool.GetString(716628), StringPool.GetString(716643) + guid);
            source = source.Replace(StringPool.GetString(1781476), string.Format(StringPool.GetString(1781485), this._signatureTable.Rows[currencyManager.Position][StringPool.GetString(114985)].ToString().Substring(0, 1)));
            source = source.Replace(StringPool.GetString(716658), code);

            MercatorCompiler.MercatorCompilerResult compilerResult = MercatorCompiler.MercatorCompiler.CompileToBytes(source, "");
            if (compilerResult.IsOk)
            {
                // showResult only controls the success message; failures always open the results
                // form.
                if (showResult)
                {
                    Dialogs.Stop(StringPool.GetString(708129));
                }
                return compilerResult.Assembly;
            }

            // The results form is created by reflection; if that returns null, the failure returns
            // null without any dialog.
            object resultsObject = _Divers.InstanciateObjectWithReflection(StringPool.GetString(716677), StringPool.GetString(716706));
            if (resultsObject != null)
            {
                RennoRio.Interfaces.IEditorResultsForm resultsForm = (RennoRio.Interfaces.IEditorResultsForm)resultsObject;
                resultsForm.PassParam(source, compilerResult.MsgErrors);
                resultsForm.ShowDialog(Globals.ScreenWindow);
                resultsForm.Dispose();
            }

            return null;
        }

        /// <summary>
        /// Compiles only as a check: the bytes are discarded, nothing is written to the row, and
        /// _signatureModified stays as it was.
        /// </summary>
        private void compileItem_Execute(object sender, System.EventArgs e)
        {
            byte[] assemblyBytes = this.CompileSignature(MercatorApi.Api.GetGuidForAssemblies(), true);
        }

        /// <summary>
        /// Validates, pushes bound edits into the row, then opens BrowseForm on this form's own
        /// CurrencyManager with one column bound to the caption column, so a row chosen there
        /// becomes the current row here.
        /// </summary>
        private void browseItem_Execute(object sender, System.EventArgs e)
        {
            if (!this.ValidateCurrentSignature())
            {
                return;
            }
            this.BindingContext[this._signatureTable].EndCurrentEdit();

            DataGridViewTextBoxColumn folderColumn = new DataGridViewTextBoxColumn();
            {
                folderColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(572000), StringPool.GetString(571991), StringPool.GetString(571984));
                folderColumn.Width = 250;
                folderColumn.DataPropertyName = StringPool.GetString(1637152);
            }
            DataGridViewColumn[] columns = new DataGridViewColumn[] { folderColumn };

            using (BrowseForm browseForm = new BrowseForm(null, (CurrencyManager)this.BindingContext[this._signatureTable], columns))
            {
                DialogResult dialogResult = browseForm.ShowDialog(Globals.iw);
                if (browseForm.DialogResult == DialogResult.OK)
                {
                    this.UpdateCaption();
                }
            }
        }

        /// <summary>
        /// Each navigation handler refuses to move while the current text fails to compile. Count 0
        /// leaves the position alone, and UpdateCaption then clears the flag.
        /// </summary>
        private void firstItem_Execute(object sender, System.EventArgs e)
        {
            if (!this.ValidateCurrentSignature())
            {
                return;
            }

            CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[this._signatureTable];

            if (currencyManager.Count != 0)
            {
                currencyManager.Position = 0;
            }

            this.UpdateCaption();
        }

        private void previousItem_Execute(object sender, System.EventArgs e)
        {
            if (!this.ValidateCurrentSignature())
            {
                return;
            }

            CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[this._signatureTable];

            // Stops at the first row; at Position 0 nothing moves, but the caption is still
            // refreshed.
            if (currencyManager.Position > 0)
            {
                currencyManager.Position -= 1;
            }

            this.UpdateCaption();
        }

        private void nextItem_Execute(object sender, System.EventArgs e)
        {
            if (!this.ValidateCurrentSignature())
            {
                return;
            }

            CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[this._signatureTable];

            // Stops at the last row; for example, with Count 3 and Position 2, Next does nothing.
            if (currencyManager.Position < (currencyManager.Count - 1))
            {
                currencyManager.Position += 1;
            }

            this.UpdateCaption();
        }

        private void lastItem_Execute(object sender, System.EventArgs e)
        {
            if (!this.ValidateCurrentSignature())
            {
                return;
            }

            CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[this._signatureTable];

            if (currencyManager.Count != 0)
            {
                currencyManager.Position = currencyManager.Count - 1;
            }

            this.UpdateCaption();
        }

        /// <summary>
        /// The caption is the localized title, a separator and the current row's value in column
        /// 1637152. The early return for a null or empty table also skips clearing the flag.
        /// </summary>
        private void UpdateCaption()
        {
            if (this._signatureTable == null || this._signatureTable.Rows.Count == 0)
            {
                return;
            }

            CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[this._signatureTable];
            this.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1589058), StringPool.GetString(1589089), StringPool.GetString(1589027)) + StringPool.GetString(9625) + this._signatureTable.Rows[currencyManager.Position][StringPool.GetString(1637152)].ToString();
            _signatureModified = false; // Au cas où on arrive ici par le btn premier.
        }

        /// <summary>
        /// Returns false only when a pending edit fails to compile, after marking the row with an
        /// empty byte array; a successful compile stores the bytes and guid, which marks the row
        /// Modified. It does not clear the flag itself.
        /// </summary>
        private bool ValidateCurrentSignature()
        {
            // Test _signatureModified
            // Si true, cela signifie que l'on a une modification à la volée dans la zone de signature.
            // Il faut compiler la signature avant de changer de row.
            // Lorsque l'on aura changé de row, la fonction UpdateCaption sera appelée et fera un _signatureModified = false.

            if (this._signatureTable == null)
            {
                return true;
            }

            CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[this._signatureTable];

            if (_signatureModified)
            {
                if (currencyManager.Count != 0)
                {
                    string guid = MercatorApi.Api.GetGuidForAssemblies();
                    byte[] assemblyBytes = this.CompileSignature(guid, false);
                    if (assemblyBytes == null)
                    {
                        this._signatureTable.Rows[currencyManager.Position][StringPool.GetString(716787)] = new byte[0];
                        return false;
                    }
                    else
                    {
                        this._signatureTable.Rows[currencyManager.Position][StringPool.GetString(716787)] = assemblyBytes;
                        this._signatureTable.Rows[currencyManager.Position][StringPool.GetString(716804)] = guid;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Any keystroke without Alt or Control counts as an edit, including arrows and function
        /// keys. Control shortcuts do not, except Ctrl+V.
        /// </summary>
        private void signatureTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Alt)
            {
                // For example, Ctrl+C leaves the flag unchanged, while Shift+A or Ctrl+V sets it.
                if (!e.Control || e.KeyCode == Keys.V)
                {
                    _signatureModified = true;
                }
            }
        }

        /// <summary>
        /// Has a side effect: EndCurrentEdit commits the bound text into the row before the row
        /// states are checked. Only Modified or Added rows count; Deleted rows do not.
        /// </summary>
        private bool HasPendingChanges()
        {
            if (_BeingClosed || !this.saveButton.Enabled)
            {
                return false;
            }

            bool changed = false;

            if (this._signatureTable == null)
            {
                return false;
            }

            this.BindingContext[this._signatureTable].EndCurrentEdit();

            foreach (DataRow row in this._signatureTable.Rows)
            {
                if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Added)
                {
                    changed = true;
                    break;
                }
            }

            return changed;
        }

        /// <summary>
        /// Answering no keeps the form open; answering yes closes it and drops the edits.
        /// </summary>
        private void SigOutlookForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.HasPendingChanges())
            {
                if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        private void quitButton_ClickInButton(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Order matters: recompile any typed text, close at once if nothing changed, otherwise
        /// write everything in one transaction and close. A null connection returns silently with
        /// the form still open.
        /// </summary>
        private void saveButton_ClickInButton(object sender, System.EventArgs e)
        {
            if (!this.ValidateCurrentSignature())
            {
                return;
            }

            if (!this.HasPendingChanges())
            {
                this.Close();
                return;
            }

            MercatorApi.MercatorSqlConnection sqlConnection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
            if (sqlConnection.Connection == null)
            {
                return;
            }

            using (System.Data.SqlClient.SqlTransaction transaction = sqlConnection.Connection.BeginTransaction())
            {
                // The first command runs before the per-row updates in the same transaction; the
                // same command object is then reused for each update.
                using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(StringPool.GetString(1781532), sqlConnection.Connection))
                {
                    command.CommandTimeout = Globals.SqlTimeoutSeconds;
                    command.Transaction = transaction;
                    try
                    {
                        try
                        {
                            int resetCount = command.ExecuteNonQuery();

                            string updateSql = StringPool.GetString(1781629);
                            foreach (DataRow row in this._signatureTable.Rows)
                            {
                                // Rows with a blank value in this column skip the SQL update but
                                // still get their ini values written.
                                if (row[StringPool.GetString(716895)].ToString().Trim() != "")
                                {
                                    command.CommandText = updateSql;
                                    command.Parameters.Clear();
                                    System.Data.SqlClient.SqlParameter languageParameter = command.Parameters.Add(new System.Data.SqlClient.SqlParameter(StringPool.GetString(939842), row[StringPool.GetString(115130)]));
                                    command.Parameters.Add(new System.Data.SqlClient.SqlParameter(StringPool.GetString(717102), row[StringPool.GetString(716895)]));
                                    System.Data.SqlClient.SqlParameter secondParameter = command.Parameters.Add(new System.Data.SqlClient.SqlParameter(StringPool.GetString(717113), row[StringPool.GetString(717124)]));
                                    System.Data.SqlClient.SqlParameter thirdParameter = command.Parameters.Add(new System.Data.SqlClient.SqlParameter(StringPool.GetString(717133), row[StringPool.GetString(717152)]));
                                    int updatedCount = command.ExecuteNonQuery();
                                }

                                // Ini writes happen row by row outside the transaction, so values
                                // already written remain in the file if a later statement throws.
                                MercatorIni.IniFile iniFile = new MercatorIni.IniFile(Globals.AppDataDirectory + StringPool.GetString(1748616));
                                iniFile.IniWriteValue(GetIniSection(), MercatorApi.Api.Proper(row[StringPool.GetString(114985)].ToString()) + StringPool.GetString(1781335), row[StringPool.GetString(1781291)].ToString());
                                iniFile.IniWriteValue(GetIniSection(), MercatorApi.Api.Proper(row[StringPool.GetString(114985)].ToString()) + StringPool.GetString(1748653), row[StringPool.GetString(1781312)].ToString());
                            }

                            transaction.Commit();
                        }
                        catch (System.Data.SqlClient.SqlException sqlException)
                        {
                            MercatorApi.Api.SafeRollback(transaction);
                            MercatorApi.Api.Zstoperror("", command, sqlException);
                            return;
                        }
                    }
                    finally
                    {
                        sqlConnection.Connection.Close();
                        sqlConnection.Connection.Dispose();
                    }

                    // Setting the flag before Close makes HasPendingChanges return false, so
                    // FormClosing does not prompt after a commit.
                    this._BeingClosed = true;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Writes the chosen folder's Name and EntryID straight into the current row, bypassing the
        /// read-only text boxes and marking the row Modified. If no folder is picked, the row is
        /// left unchanged.
        /// </summary>
        private void pickFolderButton_Click(object sender, System.EventArgs e)
        {
            using (MercatorOutlook.OutlookApplication outlookApplication = new MercatorOutlook.OutlookApplication(Globals.Langue))
            {
                if (outlookApplication == null)
                {
                    return;
                }

                using (MercatorOutlook.NameSpace nameSpace = outlookApplication.NameSpace)
                {
                    if (nameSpace == null)
                    {
                        return;
                    }

                    using (MercatorOutlook.Folder folder = nameSpace.PickFolder())
                    {
                        if (folder != null)
                        {
                            CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[this._signatureTable];
                            this._signatureTable.Rows[currencyManager.Position][StringPool.GetString(1781291)] = folder.Name;
                            this._signatureTable.Rows[currencyManager.Position][StringPool.GetString(1781312)] = folder.EntryID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blanks both values of the current row; a later save writes those blanks to the ini file.
        /// </summary>
        private void clearFolderButton_Click(object sender, System.EventArgs e)
        {
            CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[this._signatureTable];
            this._signatureTable.Rows[currencyManager.Position][StringPool.GetString(1781291)] = "";
            this._signatureTable.Rows[currencyManager.Position][StringPool.GetString(1781312)] = "";
        }

        /// <summary>
        /// The same per-user section is used for reading in Load and writing in save: CleanRep of
        /// the user name with one substring replaced.
        /// </summary>
        internal static string GetIniSection()
        {
            return MercatorApi.Api.CleanRep(Globals.NomUtilValue).Replace(StringPool.GetString(5243), StringPool.GetString(115331));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Of all the wiring here, only the signature box's KeyDown feeds _signatureModified; the
        /// folder and entry id boxes are read-only.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SigOutlookForm));
            this.bottomPanel = new RennoRio.BoutonsPro.BleuPro();
            this.saveButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.quitButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.naviguer = new RennoRio.BoutonsPro.ButtonXPro();
            this.firstItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.previousItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.nextItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.lastItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.processButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.compileItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.browseItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.folderTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.signatureTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.entryIdTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.pickFolderButton = new DevComponents.DotNetBar.ButtonX();
            this.clearFolderButton = new DevComponents.DotNetBar.ButtonX();
            this.outlookPictureBox = new System.Windows.Forms.PictureBox();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.outlookPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.saveButton);
            this.bottomPanel.Controls.Add(this.quitButton);
            this.bottomPanel.Controls.Add(this.naviguer);
            this.bottomPanel.Controls.Add(this.processButton);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 280);
            this.bottomPanel.MaximumSize = new System.Drawing.Size(0, 0);
            this.bottomPanel.MinimumSize = new System.Drawing.Size(0, 0);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.PrefUserName = null;
            this.bottomPanel.Size = new System.Drawing.Size(584, 58);
            this.bottomPanel.TabIndex = 2;
            // 
            // saveButton
            // 
            this.saveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.saveButton.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.saveButton.Image = global::Dialogs2.Resources2.saveclose32;
            this.saveButton.Location = new System.Drawing.Point(427, 6);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(120, 48);
            this.saveButton.SubItemsExpandWidth = 16;
            this.saveButton.TabIndex = 3;
            this.saveButton.Text = "Save / Quit";
            this.saveButton.TextE = "Save / Quit";
            this.saveButton.TextN = "Save / Quit";
            this.saveButton.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.saveButton_ClickInButton);
            // 
            // quitButton
            // 
            this.quitButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.quitButton.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.quitButton.Image = global::Dialogs2.Resources2.cancelclose32;
            this.quitButton.Location = new System.Drawing.Point(295, 6);
            this.quitButton.Name = "quitButton";
            this.quitButton.Size = new System.Drawing.Size(120, 48);
            this.quitButton.SubItemsExpandWidth = 16;
            this.quitButton.TabIndex = 2;
            this.quitButton.Text = "Quit";
            this.quitButton.TextE = "Close";
            this.quitButton.TextN = "Close";
            this.quitButton.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.quitButton_ClickInButton);
            // 
            // naviguer
            // 
            this.naviguer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.naviguer.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.naviguer.Image = global::Dialogs2.Resources2.go_top32;
            this.naviguer.Location = new System.Drawing.Point(163, 6);
            this.naviguer.Name = "naviguer";
            this.naviguer.Naviguer = true;
            this.naviguer.Size = new System.Drawing.Size(120, 48);
            this.naviguer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.firstItem,
            this.previousItem,
            this.nextItem,
            this.lastItem});
            this.naviguer.SubItemsExpandWidth = 16;
            this.naviguer.TabIndex = 1;
            this.naviguer.Text = "Nav";
            this.naviguer.TextE = "Navigation";
            this.naviguer.TextN = "Navigation";
            // 
            // firstItem
            // 
            this.firstItem.GlobalItem = false;
            this.firstItem.Image = global::Dialogs2.Resources2.go_top16;
            this.firstItem.Image32 = global::Dialogs2.Resources2.go_top32;
            this.firstItem.Name = "firstItem";
            this.firstItem.Text = "Nav";
            this.firstItem.TextE = "▲ Start";
            this.firstItem.TextN = "▲ Start";
            this.firstItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.firstItem_Execute);
            // 
            // previousItem
            // 
            this.previousItem.GlobalItem = false;
            this.previousItem.Image = global::Dialogs2.Resources2.go_prev16;
            this.previousItem.Image32 = global::Dialogs2.Resources2.go_prev32;
            this.previousItem.Name = "previousItem";
            this.previousItem.Text = "Prev";
            this.previousItem.TextE = "▲ Prev";
            this.previousItem.TextN = "▲ Prec";
            this.previousItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.previousItem_Execute);
            // 
            // nextItem
            // 
            this.nextItem.GlobalItem = false;
            this.nextItem.Image = global::Dialogs2.Resources2.go_next16;
            this.nextItem.Image32 = global::Dialogs2.Resources2.go_next32;
            this.nextItem.Name = "nextItem";
            this.nextItem.Text = "Next";
            this.nextItem.TextE = "▼ Next";
            this.nextItem.TextN = "▼ Suiv";
            this.nextItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.nextItem_Execute);
            // 
            // lastItem
            // 
            this.lastItem.GlobalItem = false;
            this.lastItem.Image = global::Dialogs2.Resources2.go_bottom16;
            this.lastItem.Image32 = global::Dialogs2.Resources2.go_bottom32;
            this.lastItem.Name = "lastItem";
            this.lastItem.Text = "End";
            this.lastItem.TextE = "▼ End";
            this.lastItem.TextN = "▼ Fin";
            this.lastItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.lastItem_Execute);
            // 
            // processButton
            // 
            this.processButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.processButton.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.processButton.Image = global::Dialogs2.Resources2.calculatoraccept32;
            this.processButton.Location = new System.Drawing.Point(34, 6);
            this.processButton.Name = "processButton";
            this.processButton.Size = new System.Drawing.Size(120, 48);
            this.processButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.compileItem,
            this.browseItem});
            this.processButton.SubItemsExpandWidth = 16;
            this.processButton.TabIndex = 0;
            this.processButton.Text = "Traiter";
            this.processButton.TextE = "Process signature";
            this.processButton.TextN = "Signatur prozessdaten";
            // 
            // compileItem
            // 
            this.compileItem.GlobalItem = false;
            this.compileItem.Image = global::Dialogs2.Resources2.calculatoraccept16;
            this.compileItem.Image32 = global::Dialogs2.Resources2.calculatoraccept32;
            this.compileItem.Name = "compileItem";
            this.compileItem.Text = "Traiter";
            this.compileItem.TextE = "Process signature";
            this.compileItem.TextN = "Signatur prozessdaten";
            this.compileItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.compileItem_Execute);
            // 
            // browseItem
            // 
            this.browseItem.GlobalItem = false;
            this.browseItem.Image = global::Dialogs2.Resources2.browser16;
            this.browseItem.Image32 = global::Dialogs2.Resources2.browser;
            this.browseItem.Name = "browseItem";
            this.browseItem.Text = "Test";
            this.browseItem.TextE = "Test signature";
            this.browseItem.TextN = "Test Signatur";
            this.browseItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.browseItem_Execute);
            // 
            // folderTextBox
            // 
            this.folderTextBox.Border.Class = "TextBoxBorder";
            this.folderTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.folderTextBox.Location = new System.Drawing.Point(12, 12);
            this.folderTextBox.Name = "folderTextBox";
            this.folderTextBox.ReadOnly = true;
            this.folderTextBox.Size = new System.Drawing.Size(142, 20);
            this.folderTextBox.TabIndex = 0;
            // 
            // signatureTextBox
            // 
            this.signatureTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.signatureTextBox.Border.Class = "TextBoxBorder";
            this.signatureTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.signatureTextBox.Location = new System.Drawing.Point(12, 83);
            this.signatureTextBox.Multiline = true;
            this.signatureTextBox.Name = "signatureTextBox";
            this.signatureTextBox.Size = new System.Drawing.Size(560, 186);
            this.signatureTextBox.TabIndex = 1;
            this.signatureTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.signatureTextBox_KeyDown);
            // 
            // entryIdTextBox
            // 
            this.entryIdTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.entryIdTextBox.Border.Class = "TextBoxBorder";
            this.entryIdTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.entryIdTextBox.Location = new System.Drawing.Point(163, 12);
            this.entryIdTextBox.Name = "entryIdTextBox";
            this.entryIdTextBox.ReadOnly = true;
            this.entryIdTextBox.Size = new System.Drawing.Size(409, 20);
            this.entryIdTextBox.TabIndex = 3;
            // 
            // pickFolderButton
            // 
            this.pickFolderButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.pickFolderButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pickFolderButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.pickFolderButton.Location = new System.Drawing.Point(97, 42);
            this.pickFolderButton.Name = "pickFolderButton";
            this.pickFolderButton.Size = new System.Drawing.Size(180, 23);
            this.pickFolderButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.pickFolderButton.TabIndex = 4;
            this.pickFolderButton.Text = "Sélection d\'un corps de dossier";
            this.pickFolderButton.Click += new System.EventHandler(this.pickFolderButton_Click);
            // 
            // clearFolderButton
            // 
            this.clearFolderButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.clearFolderButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.clearFolderButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.clearFolderButton.Location = new System.Drawing.Point(308, 42);
            this.clearFolderButton.Name = "clearFolderButton";
            this.clearFolderButton.Size = new System.Drawing.Size(180, 23);
            this.clearFolderButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.clearFolderButton.TabIndex = 5;
            this.clearFolderButton.Text = "Affiche les propriétés d\'un dossier";
            this.clearFolderButton.Click += new System.EventHandler(this.clearFolderButton_Click);
            // 
            // outlookPictureBox
            // 
            this.outlookPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.outlookPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.outlookPictureBox.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(717318))));
            this.outlookPictureBox.Location = new System.Drawing.Point(556, 61);
            this.outlookPictureBox.Name = "outlookPictureBox";
            this.outlookPictureBox.Size = new System.Drawing.Size(16, 16);
            this.outlookPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.outlookPictureBox.TabIndex = 6;
            this.outlookPictureBox.TabStop = false;
            // 
            // SigOutlookForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 338);
            this.Controls.Add(this.outlookPictureBox);
            this.Controls.Add(this.clearFolderButton);
            this.Controls.Add(this.pickFolderButton);
            this.Controls.Add(this.entryIdTextBox);
            this.Controls.Add(this.signatureTextBox);
            this.Controls.Add(this.folderTextBox);
            this.Controls.Add(this.bottomPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SigOutlookForm";
            this.Text = "SIGNATURE OUTLOOK: ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SigOutlookForm_FormClosing);
            this.Load += new System.EventHandler(this.SigOutlookForm_Load);
            this.Shown += new System.EventHandler(this.SigOutlookForm_Shown);
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.outlookPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Goes through Form.Close, so the FormClosing prompt still applies.
        /// </summary>
        void IExternalForm.Close()
        {
            this.Close();
        }

        string IExternalForm.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

    }
}

/*
 * Provides a dialog for editing the SQL editor text of one SIG module, compiling it into an
 * assembly and saving the text, assembly key and compiled bytes. On load, two tables are read for
 * the module, and the single editable row is bound to the text box. Key presses set the
 * textChanged flag, so Save recompiles only after an edit. Verify compiles without saving. Save
 * writes inside one transaction, and closing with unsaved changes asks the user to confirm.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.IO;

using MercatorCompiler;
using MercatorApi;
using RennoRio.BoutonsPro;
using DevComponents.DotNetBar.Controls;
using RennoRio.Sig;
using RennoRio.Interfaces;
using R = Dialogs2.Resources2;

namespace RennoRio.Forms.Sig
{
    public class SigEidForm : _BaseClasses.BaseForm
    {
        private bool textChanged = false;                               // True lorsque le texte a changé
        private bool saveData = false;                                  // True once the data has been saved

        /// <summary>
        /// Detached row built from the module table; CompileEditor uses only its Table schema to
        /// generate the binding script.
        /// </summary>
        private DataRow __RowModule;
        /// <summary>
        /// Holds the single row that is edited, compiled into and saved; every later step reads
        /// Rows[0].
        /// </summary>
        private DataTable __TMasterEdit;
        private RennoRio.Sig.SigBase __Sig;

        private System.ComponentModel.IContainer components;
        private RennoRio.BoutonsPro.BleuPro bleuPro_Bottom;
        private ButtonXPro buttonX_Save;
        private ButtonXPro buttonX_Cancel;
        private ButtonXPro buttonX_Verify;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxX_Editor;
        private PictureBox pictureBox1;

        /// <summary>
        /// The base caption set here is replaced below by the language-dependent title.
        /// </summary>
        public SigEidForm(RennoRio.Sig.SigBase Sig) : base(R.SIG_ConfigGlobalCaption + Sig.Module)
        {
            this.__Sig = Sig;
            InitializeComponent();

            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new System.Drawing.Size(600, 374);
            }

            // Runs after InitializeComponent so that the three buttons already exist in the bottom
            // bar.
            this.bleuPro_Bottom.AutomateLayout();
            this.Text = _Divers.Iif_langue(Globals.Langue, R.SIG_ConfigGlobalCaption, R.SIG_ConfigLinkCaption, R.SIG_ConfigUpdateCaption) + " - " + __Sig.Caption[Globals.Langue];
        }
        private void Fe1_Load(object sender, EventArgs e)
        {
            // The query name is built from the module, so each module reads its own pair of
            // tables: index 0 for the schema and index 1 for the editable row.
            DataSet DS = Api.Zselect(Globals.RepData, "SIG.Fe1_Load" + __Sig.Module.ToString() + ".Tables", new MercatorSqlParam(Fields.Code_table, __Sig.Module.ToString()));
            // With no data, the whole bottom bar is disabled, so nothing can be verified or saved.
            if (DS == null)
            {
                bleuPro_Bottom.Enabled = false;
                return;
            }
            Api.TrimEndDataSet(DS);

            __RowModule = DS.Tables[0].NewRow();
            Api.DataRowResetContent(__RowModule);
            this.__TMasterEdit = DS.Tables[1];
            // When no row exists yet, a default one is created. Its field name joins the
            // lower-cased Letter1, the QTE field name for STOCK or the MONTANT field name
            // otherwise, and "_TOT_PRIX2".
            if (this.__TMasterEdit.Rows.Count == 0)
            {
                DataRow r = this.__TMasterEdit.NewRow();
                Api.DataRowResetContent(r);
                r[Fields.Code_Table] = "SIG_" + __Sig.Module;
                r[Fields.__Field] = this.__Sig.Letter1.ToLower() + Api.Iif(__Sig.Module == RennoRio.Sig._SigEnum.STOCK, Fields.QTE, Fields.MONTANT) + "_TOT_PRIX2";
                __TMasterEdit.Rows.Add(r);
            }
            // Accepting changes marks the default row as Unchanged, so ThrowTheTowel reports
            // Modified only after a real edit.
            __TMasterEdit.AcceptChanges();

            // OnValidation pushes the text into the row only when the box validates; ThrowTheTowel
            // forces this with EndCurrentEdit.
            Binding bTextEditor = this.textBoxX_Editor.DataBindings.Add("Text", __TMasterEdit, Fields.Editeur_SQL, false, DataSourceUpdateMode.OnValidation);  
        }
        /// <summary>
        /// Builds a C# source from a resource template and compiles it. Returns the assembly bytes,
        /// or null on failure after showing the errors. newKey names the class path inside the
        /// template.
        /// </summary>
        private byte[] CompileEditor(string newKey, bool showInTextbox)
        {
            MercatorApi.DataTableToScriptRet t = Api.DataTableToScript(__RowModule.Table, "class_SIG_Bind");
            IDictionary<string, string> d = t.Dictionnary;
            string sScript = t.ScriptBegin;
            // Double quotes are doubled because the editor text is embedded in a verbatim @"..."
            // literal; for example, a"b becomes a""b.
            sScript += " query = @\"" + textBoxX_Editor.Text.Replace("\"", "\"\"") + "\";";
            // Every schema column except the one matching Letter1 + __Field gets a guarded
            // assignment copied from the source object.
            foreach (KeyValuePair<string, string> v in d)
                if (v.Key.ToUpper() != this.__Sig.Letter1 + Fields.__Field)
                    sScript += " if (string.IsNullOrEmpty(source." + v.Key.ToLower() + ") == false) this." + v.Value + " = source." + v.Key + "." + v.Key.ToLower() + ";";
            MercatorCompilerResult er;
            string s;
            using (StringReader reader = new StringReader(R.class_sig_eid))
                s = reader.ReadToEnd();
            s = s.Replace("&&&BAND&&&", "MercatorRuntime.callee.sig." + newKey);
            s = s.Replace("&&&BODY_EDITOR&&&", sScript);
            er = MercatorCompiler.MercatorCompiler.CompileToBytes(s, "");
            if (!er.IsOk)
            {
                // The errors form is created by reflection. If it cannot be found, the failure is
                // silent, but the method still returns null.
                object o = _Divers.InstanciateObjectWithReflection("RennoRio.Forms", "SigErrorsForm");
                if (o != null)
                {
                    Interfaces.IEditorResultsForm ED = (Interfaces.IEditorResultsForm)o;
                    ED.PassParam(s, er.MsgErrors);
                    DialogResult dlgRet = ((IExternalModalForm)ED).ShowDialog(Globals.ScreenWindow);
                    ED.Dispose();
                }
                return null;
            }
            if (showInTextbox)
                Dialogs.Stop("Successful compilation");
            return er.Assembly;
        }
        /// <summary>
        /// Compiles with a throw-away key only to report success or errors; the bytes are discarded
        /// and nothing is stored.
        /// </summary>
        private void ToolbarVerifyBt_ClickInButton(object sender, EventArgs e)
        {
            byte[] b = CompileEditor(MercatorApi.Api.GetGuidForAssemblies(), true);
        }
        /// <summary>
        /// Recompiles only when the text was edited. On success, it stores the bytes and the new
        /// key in the row, which also marks the row Modified.
        /// </summary>
        private bool ControlsPassedVerification()
        {
            if (textChanged == true)
            {
                string newKey = MercatorApi.Api.GetGuidForAssemblies();
                byte[] b = this.CompileEditor(newKey, false);
                if (b == null)
                {
                    // An empty byte array replaces any earlier assembly, so stale bytes are not
                    // kept next to text that failed to compile.
                    __TMasterEdit.Rows[0][Fields.__TMPIgnore] = new Byte[0];
                    return false;
                }
                else
                {
                    __TMasterEdit.Rows[0][Fields.__TMPIgnore] = b;
                    __TMasterEdit.Rows[0][Fields.Editeur_SQL_identifier] = newKey; // Identifiant pour assembly
                }                
            }
            return true;
        }
        private void textBoxX_Editor_KeyDown(object sender, KeyEventArgs e)
        {
            // Key combinations with Alt or Ctrl do not count as edits, except Ctrl+V and Ctrl+X.
            if (!e.Alt && (!e.Control || e.KeyCode == Keys.V || e.KeyCode == Keys.X))
                textChanged = true;
        }
        /// <summary>
        /// True only when the row has changes not yet saved. It is false after a successful save,
        /// when Save is disabled, or when loading produced no table.
        /// </summary>
        private bool ThrowTheTowel()
        {
            if (saveData || buttonX_Save.Enabled == false)
                return false;
            if (__TMasterEdit == null)
                return false;
            // Pushes any pending text-box value into the row before RowState is checked.
            BindingContext[__TMasterEdit].EndCurrentEdit();
            return (__TMasterEdit.Rows[0].RowState == DataRowState.Modified);
        }
        private void Fe1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Answering No cancels the close and keeps the form open; the message text comes from
            // Iif_langue entry 8.
            if (ThrowTheTowel())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                    e.Cancel = true;
            }
        }
        private void bleuPro2_Cancel_ClickInButton(object sender, EventArgs e)
        {
            this.Close();
        }
        private void bleuPro2_Save_ClickInButton(object sender, EventArgs e)
        {
            // A failed compile stops the save and leaves the form open.
            if (!ControlsPassedVerification())
                return;

            // When nothing changed, the form simply closes without touching the database.
            if (!ThrowTheTowel())
            {
                this.Close();
                return;
            }

            MercatorSqlConnection co = new MercatorSqlConnection(Globals.RepDataValue, true);
            // No connection means no write; the form stays open.
            if (co.Connection == null) return;

            using (SqlTransaction t = co.Connection.BeginTransaction())
            {
                // The module code is concatenated into the SQL text; the three edited values are
                // passed as parameters.
                using (SqlCommand r = new SqlCommand("UPDATE Modules SET " + Fields.EDITEUR_SQL + " = @" + Fields.EDITEUR_SQL + ", " + Fields.EDITEUR_SQL_IDENTIFIER + " = @" + Fields.EDITEUR_SQL_IDENTIFIER + ", " + Fields.__TMPIGNORE + " = @" + Fields.__TMPIGNORE + " WHERE " + Fields.CODE_TABLE + " = '" + __Sig.Module.ToString() + "'", co.Connection))
                {
                    r.CommandTimeout = Globals.SqlTimeoutSeconds;
                    r.Parameters.Add(new SqlParameter("@" + Fields.EDITEUR_SQL, this.__TMasterEdit.Rows[0][Fields.EDITEUR_SQL]));
                    r.Parameters.Add(new SqlParameter("@" + Fields.EDITEUR_SQL_IDENTIFIER, this.__TMasterEdit.Rows[0][Fields.EDITEUR_SQL_IDENTIFIER]));
                    r.Parameters.Add(new SqlParameter("@" + Fields.__TMPIGNORE, this.__TMasterEdit.Rows[0][Fields.__TMPIGNORE]));
                    r.Transaction = t;

                    try
                    {
                        r.ExecuteNonQuery();
                        // MASTER is updated only when the editor text is not blank. The row is
                        // matched on both code table and field.
                        if (__TMasterEdit.Rows[0][Fields.EDITEUR_SQL].ToString().Trim() != "")
                        {                        
                            r.CommandText = "UPDATE MASTER SET " + Fields.__TMPIGNORE + " = @" + Fields.__TMPIGNORE + ", " + Fields.EDITEUR_SQL + " = @" + Fields.EDITEUR_SQL + ", " + Fields.EDITEUR_SQL_IDENTIFIER + " = @" + Fields.EDITEUR_SQL_IDENTIFIER + " WHERE " + Fields.CODE_TABLE + " = @" + Fields.CODE_TABLE + " AND " + Fields.__FIELD + " = @" + Fields.__FIELD;
                            // The same command is reused, so the old parameters are cleared before
                            // the new set is added.
                            r.Parameters.Clear();
                            r.Parameters.Add(new SqlParameter("@" + Fields.__TMPIGNORE, this.__TMasterEdit.Rows[0][Fields.__TMPIGNORE]));
                            r.Parameters.Add(new SqlParameter("@" + Fields.EDITEUR_SQL_IDENTIFIER, this.__TMasterEdit.Rows[0][Fields.EDITEUR_SQL_IDENTIFIER]));
                            r.Parameters.Add(new SqlParameter("@" + Fields.EDITEUR_SQL, this.__TMasterEdit.Rows[0][Fields.EDITEUR_SQL]));
                            r.Parameters.Add(new SqlParameter("@" + Fields.CODE_TABLE, this.__TMasterEdit.Rows[0][Fields.CODE_TABLE]));
                            r.Parameters.Add(new SqlParameter("@" + Fields.__FIELD, this.__TMasterEdit.Rows[0][Fields.__FIELD]));
                            r.Transaction = t;
                            int u = r.ExecuteNonQuery();
                        }

                        // Both updates commit together. Setting saveData makes the following Close
                        // skip the unsaved-changes prompt.
                        t.Commit();
                        saveData = true;
                    }
                    catch (SqlException y)
                    {
                        // On a SQL error, the transaction is rolled back, the error is reported
                        // and the form stays open.
                        Api.SafeRollback(t);
                        MercatorApi.Api.Zstoperror("", r, y);
                        return;
                    }
                    finally
                    {
                        // The connection is closed whether the save succeeds or fails.
                        co.Connection.Close();
                        co.Connection.Dispose();
                    }
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigEidForm));
            this.bleuPro_Bottom = new RennoRio.BoutonsPro.BleuPro();
            this.buttonX_Save = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonX_Cancel = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonX_Verify = new RennoRio.BoutonsPro.ButtonXPro();
            this.textBoxX_Editor = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.bleuPro_Bottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // bleuPro_Bottom
            // 
            this.bleuPro_Bottom.Controls.Add(this.buttonX_Save);
            this.bleuPro_Bottom.Controls.Add(this.buttonX_Cancel);
            this.bleuPro_Bottom.Controls.Add(this.buttonX_Verify);
            this.bleuPro_Bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bleuPro_Bottom.Location = new System.Drawing.Point(0, 280);
            this.bleuPro_Bottom.MaximumSize = new System.Drawing.Size(0, 0);
            this.bleuPro_Bottom.MinimumSize = new System.Drawing.Size(0, 0);
            this.bleuPro_Bottom.Name = "bleuPro_Bottom";
            this.bleuPro_Bottom.PrefUserName = null;
            this.bleuPro_Bottom.Size = new System.Drawing.Size(584, 58);
            this.bleuPro_Bottom.TabIndex = 2;
            // 
            // buttonX_Save
            // 
            this.buttonX_Save.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX_Save.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonX_Save.Image = global::Dialogs2.Resources2.saveclose32;
            this.buttonX_Save.Location = new System.Drawing.Point(427, 6);
            this.buttonX_Save.Name = "buttonX_Save";
            this.buttonX_Save.Size = new System.Drawing.Size(120, 48);
            this.buttonX_Save.SubItemsExpandWidth = 16;
            this.buttonX_Save.TabIndex = 3;
            this.buttonX_Save.Text = "Save/Close";
            this.buttonX_Save.TextE = "Save/Close";
            this.buttonX_Save.TextN = "Save/Close";
            this.buttonX_Save.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.bleuPro2_Save_ClickInButton);
            // 
            // buttonX_Cancel
            // 
            this.buttonX_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX_Cancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonX_Cancel.Image = global::Dialogs2.Resources2.cancelclose32;
            this.buttonX_Cancel.Location = new System.Drawing.Point(295, 6);
            this.buttonX_Cancel.Name = "buttonX_Cancel";
            this.buttonX_Cancel.Size = new System.Drawing.Size(120, 48);
            this.buttonX_Cancel.SubItemsExpandWidth = 16;
            this.buttonX_Cancel.TabIndex = 2;
            this.buttonX_Cancel.Text = "Cancel";
            this.buttonX_Cancel.TextE = "Cancel";
            this.buttonX_Cancel.TextN = "Cancel";
            this.buttonX_Cancel.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.bleuPro2_Cancel_ClickInButton);
            // 
            // buttonX_Verify
            // 
            this.buttonX_Verify.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX_Verify.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonX_Verify.Image = global::Dialogs2.Resources2.calculatoraccept32;
            this.buttonX_Verify.Location = new System.Drawing.Point(34, 6);
            this.buttonX_Verify.Name = "buttonX_Verify";
            this.buttonX_Verify.Size = new System.Drawing.Size(120, 48);
            this.buttonX_Verify.SubItemsExpandWidth = 16;
            this.buttonX_Verify.TabIndex = 0;
            this.buttonX_Verify.Text = "Verify";
            this.buttonX_Verify.TextE = "Verify";
            this.buttonX_Verify.TextN = "Verify";
            this.buttonX_Verify.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.ToolbarVerifyBt_ClickInButton);
            // 
            // textBoxX_Editor
            // 
            this.textBoxX_Editor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxX_Editor.Border.Class = "TextBoxBorder";
            this.textBoxX_Editor.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxX_Editor.Location = new System.Drawing.Point(12, 29);
            this.textBoxX_Editor.Multiline = true;
            this.textBoxX_Editor.Name = "textBoxX_Editor";
            this.textBoxX_Editor.Size = new System.Drawing.Size(560, 240);
            this.textBoxX_Editor.TabIndex = 1;
            this.textBoxX_Editor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxX_Editor_KeyDown);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(556, 7);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // SigEidForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 338);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.textBoxX_Editor);
            this.Controls.Add(this.bleuPro_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SigEidForm";
            this.Text = "Fe1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Fe1_FormClosing);
            this.Load += new System.EventHandler(this.Fe1_Load);
            this.bleuPro_Bottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

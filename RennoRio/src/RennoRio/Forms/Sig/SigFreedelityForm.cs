/*
 * Lets the user edit one free-text expression for a module, compile it into an assembly in memory,
 * and store the text and assembly bytes in zsys_Freedelity. Load reads the module table's column
 * layout and the module's zsys_Freedelity row, and binds the text box to freeLib. CompileFree
 * wraps the text and one assignment per module column into a resource template, then compiles it.
 * Apply only test-compiles. Validation recompiles if a key press flagged an edit, then deletes and
 * reinserts the module's row inside one transaction. Closing asks for confirmation while the bound
 * row is modified and unsaved.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using PATH = RennoRio.Sig.SigBase;

using RennoRio.BoutonsPro;
using MercatorCompiler;
using System.IO;

namespace RennoRio.Forms.Sig
{
    public class SigFreedelityForm : RennoRio._BaseClasses.BaseForm
	{
        #region Champs privés

        /// <summary>
        /// Set only after a committed save, so that OnCurrentEdited returns false and the closing
        /// prompt is skipped.
        /// </summary>
        private bool _Valid;
        /// <summary>
        /// A detached, empty row built from the module table's schema; CompileFree reads only its
        /// table's columns, and the row is never added.
        /// </summary>
        private DataRow _Row;
        private DataTable _SigTable;
        /// <summary>
        /// Set by txt's KeyDown handler; CompileAssembly recompiles only when it is true.
        /// </summary>
        private bool _EditContent;
        private PATH _Sig;
        #endregion // Champs privés
        #region Initialisation

        /// <summary>
        /// The base key is "ChampsPaths/Freedelity" followed by the module name, e.g.
        /// "ChampsPaths/FreedelitySTOCK" for the STOCK module.
        /// </summary>
        public SigFreedelityForm(PATH Sig)
            : base("ChampsPaths/Freedelity" + Sig.Module.ToString())
        {
            _Sig = Sig;

            InitializeComponent();

            if (!Globals.DesignModeFlag)
            {
                MinimumSize = new Size(600, 374);
            }
            this.bleu.AutomateLayout();
            this.Text = _Divers.Iif_langue(Globals.Langue, CSLANGUEREF.SigTitreRef.SigFreedelity, CSLANGUEREF.SigTitreRef.SigFreedelityEn, CSLANGUEREF.SigTitreRef.SigFreedelityIt) + " " + _Sig.Caption[Globals.Langue];
        }

        #endregion // Initialisation


        #region Push / Gets
        void SigFreedelityForm_Load(object sender, System.EventArgs e)
        {
            // Two result sets: table 0 holds the module table's columns with no rows, and table 1
            // holds the saved rows whose freeTable equals the module name.
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, "select top 0 * from " + _Sig.Module.ToString() + " ; Select * from zsys_Freedelity where (freeTable = @param_Module)", new MercatorApi.MercatorSqlParam("param_Module", _Sig.Module.ToString()));
            // On failure the button bar is disabled and _SigTable stays null, which
            // OnCurrentEdited checks before binding access.
            if (ds == null)
            {
                bleu.Enabled = false;
                return;
            }

            MercatorApi.Api.TrimEndDataSet(ds);
            _Row = ds.Tables[0].NewRow();
            MercatorApi.Api.DataRowResetContent(_Row);
            _SigTable = ds.Tables[1];
            // When nothing is saved yet, a default row is added; with a hypothetical Letter1 of
            // "X", freeLib becomes "x.P_Name" for STOCK and "x_Name" for other modules.
            if (_SigTable.Rows.Count == 0)
            {
                DataRow r = _SigTable.NewRow();
                MercatorApi.Api.DataRowResetContent(r);
                r["freeTable"] = _Sig.Module.ToString();
                r["freeLib"] = _Sig.Letter1.ToLower() + (_Sig.Module == RennoRio.Sig._SigEnum.STOCK ? ".P" : "") + "_Name";
                _SigTable.Rows.Add(r);
            }
            // Marks the default row Unchanged, so only later edits make OnCurrentEdited report it
            // as Modified.
            _SigTable.AcceptChanges();

            // With OnValidation, the text reaches freeLib when txt validates or when
            // EndCurrentEdit is called.
            Binding b = txt.DataBindings.Add("Text", _SigTable, "freeLib", false, DataSourceUpdateMode.OnValidation);
        }

        /// <summary>
        /// Returns the compiled bytes, or null after showing the errors. ident makes the generated
        /// class name unique, and stop shows a success message.
        /// </summary>
        byte[] CompileFree(string ident, bool stop)
        {
            MercatorApi.DataTableToScriptRet s = MercatorApi.Api.DataTableToScript(_Row.Table, "SigFreedelity");
            System.Collections.Generic.IDictionary<string, string>memberVars = s.Dictionnary;
            string m = s.ScriptBegin;

            // Square brackets in the user text are doubled before it is enclosed between [ and ].
            m += "\t// Code C# [" + txt.Text.Replace("[", "[[") + "]" + "\r\n";

            foreach (System.Collections.Generic.KeyValuePair<string, string> kv in memberVars)
            {
                // The column whose upper-cased name equals Letter1 + "_CDE" gets no assignment.
                if (kv.Key.ToUpper() != _Sig.Letter1 + "_CDE") // retirer le champ "x_cde"
                {
                    // Each remaining column gets a lower-cased local assigned from its dictionary
                    // value, which is then copied into tblData.Rows[0] under the column's own
                    // name.
                    m += "\t" + kv.Key.ToLower() + " = " + kv.Value + ";\r\n\t\ttblData.Rows[0][\"" + kv.Key + "\"] = " + kv.Key.ToLower() + ";\r\n";
                }
            }
            m += "\t\t}\r\n\t}\r\n}";
            StringReader readerSource;
            string Tmp;
            readerSource = new StringReader(Dialogs2.Resources2.class_sig_freedelity);
            try
            {
                Tmp = readerSource.ReadToEnd();
            }
            finally
            {
                if (readerSource != null)
                {
                    readerSource.Dispose();
                }
            }
            // {param1} receives the class name and {param2} receives the generated body built
            // above.
            Tmp = Tmp.Replace("{param1}", "MercatorFreedelity" + ident);
            Tmp = Tmp.Replace("{param2}", m); 
            MercatorCompilerResult r = MercatorCompiler.MercatorCompiler.CompileToBytes(Tmp, "");
            if (r.IsOk)
            {
                if (stop)
                {
                    Dialogs.Stop(CSLANGUEDIVERS.CompileTrueDLL);
                }

                return r.Assembly;
            }
            else
            {
                // The results form is loaded by reflection from its type name; if it cannot be
                // created, the failure is silent and null is returned.
                object frm = _Divers.InstanciateObjectWithReflection("RennoRio.Main.Codes.MercatorCompilerEditorResultsForm", "MercatorCompiler");

                if (frm != null)
                {
                    RennoRio.Interfaces.IEditorResultsForm f = (RennoRio.Interfaces.IEditorResultsForm)frm;
                    f.PassParam(Tmp, r.MsgErrors);
                    DialogResult l = f.ShowDialog(Globals.ScreenWindow);
                    f.Dispose();
                }
            }

            return null;
        }

        void apply_ClickInButton(object sender, System.EventArgs e)
        {
            CompileFree(MercatorApi.Api.GetGuidForAssemblies(),true);
        }

        /// <summary>
        /// Without a flagged edit, returns true and keeps the stored bytes and GUID. A failed
        /// compile empties freeByte and returns false, so Validation stops. Either write marks the
        /// row Modified.
        /// </summary>
        bool CompileAssembly()
        {
            if (_EditContent)
            {
                string guid = MercatorApi.Api.GetGuidForAssemblies();
                byte[] ret = CompileFree(guid, false);

                if (ret == null)
                {
                    _SigTable.Rows[0]["freeByte"] = new byte[] { };
                    return false;
                }

                _SigTable.Rows[0]["freeByte"] = ret;
                _SigTable.Rows[0]["freeGUID"] = guid;
            }

            return true;
        }

        private void _Form_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (!e.Alt)
            {
                if (!e.Control || e.KeyCode == System.Windows.Forms.Keys.V || e.KeyCode == System.Windows.Forms.Keys.X)
                {
                    // Any key pressed without Alt or Control, and Ctrl+V or Ctrl+X, counts as an
                    // edit and forces recompilation on Validation.
                    _EditContent = true;
                }
            }
        }

        /// <summary>
        /// EndCurrentEdit pushes pending text into the row first, so text typed without leaving the
        /// box still counts as a change.
        /// </summary>
        private bool OnCurrentEdited()
        {
            if (_Valid || !bleu_Valider.Enabled)
            {
                return false;
            }

            if (_SigTable == null)
            {
                return false;
            }

            ((CurrencyManager)(BindingContext[_SigTable])).EndCurrentEdit();
            return _SigTable.Rows[0].RowState == DataRowState.Modified;
        }

        private void _Form_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
            // Answering no cancels the close and keeps the edits on screen.
            if (OnCurrentEdited())
            {
                if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
		}

        private void bleu_Quitter_ClickInButton(object sender, System.EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Compilation runs first so that new bytes and GUID are in the row before the change check
        /// and the insert.
        /// </summary>
        private void bleu_Valider_ClickInButton(object sender, System.EventArgs e)
        {
            if (!CompileAssembly())
            {
                return;
            }

            if (!OnCurrentEdited())
            {
                Close();
                return;
            }

            MercatorApi.MercatorSqlConnection Connection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);                
            // Without a connection the method returns silently and the form stays open.
            if (Connection.Connection == null)
            {
                return;
            }
            
            using (System.Data.SqlClient.SqlTransaction trans = Connection.Connection.BeginTransaction())
            {
                using (SqlCommand Cmd = new SqlCommand("DELETE FROM zsys_Freedelity WHERE (freeTable = @param_Module)", Connection.Connection))
                {
                    Cmd.Parameters.Add(new SqlParameter("@param_Module", _Sig.Module.ToString()));
                    Cmd.CommandTimeout = Globals.SqlTimeoutSeconds;
                    Cmd.Transaction = trans;
                    try
                    {
                        int NbRowsUpdated = Cmd.ExecuteNonQuery();
                        // With a blank freeGUID only the delete runs, leaving the module with no
                        // saved row.
                        if (_SigTable.Rows[0]["freeGUID"].ToString().Trim() != "")
                        {
                            Cmd.CommandText = "INSERT INTO zsys_Freedelity (freeTable,freeLib,freeClass,freeByte,freeGUID) VALUES(@param1,@param2,@param3,@param4,@param5)";
                            Cmd.Parameters.Clear();
                            SqlParameter p1 = Cmd.Parameters.Add(new SqlParameter("@param1", _SigTable.Rows[0]["freeTable"]));
                            SqlParameter p2 = Cmd.Parameters.Add(new SqlParameter("@param2", _SigTable.Rows[0]["freeLib"]));
                            // freeClass receives the same GUID value as freeGUID.
                            Cmd.Parameters.Add(new SqlParameter("@param3", _SigTable.Rows[0]["freeGUID"]));

                            SqlParameter p3 = Cmd.Parameters.Add(new SqlParameter("@param4", _SigTable.Rows[0]["freeByte"]));
                            SqlParameter p4 = Cmd.Parameters.Add(new SqlParameter("@param5", _SigTable.Rows[0]["freeGUID"]));

                            Cmd.Transaction = trans;
                            NbRowsUpdated = Cmd.ExecuteNonQuery();
                        }

                        trans.Commit();
                    }
                    catch (SqlException err)
                    {
                        // Rolls back, reports the error, and returns without setting _Valid, so
                        // the form stays open. The finally block closes the connection in every
                        // case.
                        MercatorApi.Api.SafeRollback(trans);
                        MercatorApi.Api.Zstoperror("", Cmd, err);
                        return;
                    }
                    finally
                    {
                        Connection.Connection.Close();
                        Connection.Connection.Dispose();
                    }

                    // Marks the save as done so the FormClosing prompt is skipped.
                    _Valid = true;
                    Close();
                }
            }
        }
        #endregion // Push / Gets

        #region Dispose
        /// <summary>
        /// Disposes designer components before the base form.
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
        #endregion // Dispose

        #region Designer

        private System.ComponentModel.IContainer components;
        private RennoRio.BoutonsPro.BleuPro bleu;
        private RennoRio.BoutonsPro.ButtonXPro bleu_Valider;
        private RennoRio.BoutonsPro.ButtonXPro bleu_Quitter;
        private RennoRio.BoutonsPro.ButtonXPro btApply;
        private DevComponents.DotNetBar.Controls.TextBoxX txt;
        private System.Windows.Forms.PictureBox b1;

        /// <summary>
        /// Only txt raises KeyDown to _Form_KeyDown, so keys pressed in other controls do not mark
        /// an edit.
        /// </summary>
        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigFreedelityForm));
            this.bleu = new RennoRio.BoutonsPro.BleuPro();
            this.bleu_Valider = new RennoRio.BoutonsPro.ButtonXPro();
            this.bleu_Quitter = new RennoRio.BoutonsPro.ButtonXPro();
            this.btApply = new RennoRio.BoutonsPro.ButtonXPro();
            this.txt = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.b1 = new System.Windows.Forms.PictureBox();
            this.bleu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.b1)).BeginInit();
            this.SuspendLayout();
            // 
            // bleu
            // 
            this.bleu.Controls.Add(this.bleu_Valider);
            this.bleu.Controls.Add(this.bleu_Quitter);
            this.bleu.Controls.Add(this.btApply);
            this.bleu.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bleu.Location = new System.Drawing.Point(0, 280);
            this.bleu.MaximumSize = new System.Drawing.Size(0, 0);
            this.bleu.MinimumSize = new System.Drawing.Size(0, 0);
            this.bleu.Name = "bleu";
            this.bleu.PrefUserName = null;
            this.bleu.Size = new System.Drawing.Size(584, 58);
            this.bleu.TabIndex = 2;
            // 
            // bleu_Valider
            // 
            this.bleu_Valider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.bleu_Valider.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.bleu_Valider.Image = ((System.Drawing.Image)(Dialogs2.Resources2.saveclose32));
            this.bleu_Valider.Location = new System.Drawing.Point(427, 6);
            this.bleu_Valider.Name = "bleu_Valider";
            this.bleu_Valider.Size = new System.Drawing.Size(120, 48);
            this.bleu_Valider.SubItemsExpandWidth = 16;
            this.bleu_Valider.TabIndex = 3;
            this.bleu_Valider.Text = "Validation";
            this.bleu_Valider.TextE = "Validation";
            this.bleu_Valider.TextN = "buttonX3";
            this.bleu_Valider.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.bleu_Valider_ClickInButton);
            // 
            // bleu_Quitter
            // 
            this.bleu_Quitter.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.bleu_Quitter.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.bleu_Quitter.Image = ((System.Drawing.Image)(Dialogs2.Resources2.cancelclose32));
            this.bleu_Quitter.Location = new System.Drawing.Point(295, 6);
            this.bleu_Quitter.Name = "bleu_Quitter";
            this.bleu_Quitter.Size = new System.Drawing.Size(120, 48);
            this.bleu_Quitter.SubItemsExpandWidth = 16;
            this.bleu_Quitter.TabIndex = 2;
            this.bleu_Quitter.Text = "Quitter";
            this.bleu_Quitter.TextE = "Close";
            this.bleu_Quitter.TextN = "buttonX5";
            this.bleu_Quitter.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.bleu_Quitter_ClickInButton);
            // 
            // btApply
            // 
            this.btApply.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btApply.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btApply.Image = ((System.Drawing.Image)(Dialogs2.Resources2.calculatoraccept32));
            this.btApply.Location = new System.Drawing.Point(34, 6);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(120, 48);
            this.btApply.SubItemsExpandWidth = 16;
            this.btApply.TabIndex = 0;
            this.btApply.Text = "Application";
            this.btApply.TextE = "Application";
            this.btApply.TextN = "buttonX8";
            this.btApply.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.apply_ClickInButton);
            // 
            // txt
            // 
            this.txt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txt.Border.Class = "TextBoxBorder";
            this.txt.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txt.Location = new System.Drawing.Point(12, 29);
            this.txt.Multiline = true;
            this.txt.Name = "txt";
            this.txt.Size = new System.Drawing.Size(560, 240);
            this.txt.TabIndex = 1;
            this.txt.KeyDown += new System.Windows.Forms.KeyEventHandler(this._Form_KeyDown);
            // 
            // b1
            // 
            this.b1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.b1.BackColor = System.Drawing.Color.Transparent;
            this.b1.Image = ((System.Drawing.Image)(resources.GetObject("b1.Image")));
            this.b1.Location = new System.Drawing.Point(556, 7);
            this.b1.Name = "b1";
            this.b1.Size = new System.Drawing.Size(16, 16);
            this.b1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.b1.TabIndex = 7;
            this.b1.TabStop = false;
            // 
            // SigFreedelityForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 338);
            this.Controls.Add(this.b1);
            this.Controls.Add(this.txt);
            this.Controls.Add(this.bleu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SigFreedelityForm";
            this.Text = "Freedelity";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this._Form_Closing);
            this.Load += new System.EventHandler(this.SigFreedelityForm_Load);
            this.bleu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.b1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion Designer
    }
}

/*
 * Edits the script rows of one Sig module: each row pairs a variable name (Nom) with a script text
 * (LibSigns), and both are shown in two text boxes bound to one DataTable through the form's
 * CurrencyManager. Load fills that table from the database and binds it, and Shown then recompiles
 * every row when the module's SigMoins2bit flag is set. Before the user leaves a row by
 * navigating, inserting or saving, m_SfLieJustDnVariableCurrent compiles that row's script into
 * assembly bytes if typing marked it dirty. A failed compile keeps the user on the row. Saving
 * replaces the module's NomParam table inside one SQL transaction. The dirty flag
 * fLieObjetsAuDataBinding is shared state: key presses set it and m_GotoVariable clears it after
 * each move.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;

using MercatorApi;
using RennoRio;
using RennoRio.Interfaces;
using MercatorCompiler;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Sig;
using MercatorController;
using RennoRio.ICustomizers;


namespace RennoRio.Forms.Sig
{
    public class SigScriptForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {
        /// <summary>
        /// Set only after a successful commit, so that m_SfFindChanges reports no changes and the
        /// closing prompt is skipped.
        /// </summary>
        private bool fComfimerClose;
        /// <summary>
        /// Blank row from the first result set; only its Table schema is used, as input to
        /// Api.DataTableToScript.
        /// </summary>
        private DataRow dataRowResetContent;
        /// <summary>
        /// Rows edited by this form; null if Load got no DataSet, which m_SfFindChanges checks.
        /// </summary>
        private DataTable theDataTableSignParam;
        /// <summary>
        /// Dirty flag for the current row: true means its script must be recompiled before the row
        /// is left.
        /// </summary>
        private bool fLieObjetsAuDataBinding;
        /// <summary>
        /// Set by EditMenuDelete, because rows removed with Rows.RemoveAt leave the table and no
        /// longer show up in the RowState scan.
        /// </summary>
        private bool fSfChanged;
        private SigBase theSig;
        /// <summary>
        /// Read in Load from the Sig row of this module; when true, Shown recompiles every row.
        /// </summary>
        private bool fVSigMoins2bit;
        private System.ComponentModel.IContainer components;
        private RennoRio.BoutonsPro.BleuPro boutonPanelBSaveCancel;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxVariable;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxTextModule;
        private RennoRio.BoutonsPro.ButtonXPro m_ButtonXProFin;
        private RennoRio.BoutonsPro.ButtonXPro m_ButtonXProCancel;
        private RennoRio.BoutonsPro.ButtonXPro m_ButtonXProNew;
        public RennoRio.BoutonsPro.ButtonXPro naviguer;
        private RennoRio.BoutonsPro.ButtonItemPro boutonItemGOTOP;
        private RennoRio.BoutonsPro.ButtonItemPro boutonItemPrev;
        private RennoRio.BoutonsPro.ButtonItemPro boutonItemNext;
        private RennoRio.BoutonsPro.ButtonItemPro boutonItemGOBottom;
        private System.Windows.Forms.PictureBox pictureBox2;
        private RennoRio.BoutonsPro.ButtonItemPro buttonItemPlay;
        private RennoRio.BoutonsPro.ButtonItemPro buttonItemPasteFromPrimaryWord;
        /// <summary>
        /// Built by reflection from the global customizer settings and may be null; it is checked
        /// for the load and closed customizer interfaces.
        /// </summary>
        private object instanciatedCustomizer = _Divers.InstanciateObjectWithReflection(Globals.SigCustomizer, Globals.SigCustomizerClassName);

        /// <summary>
        /// sModule must be the exact name of a _SigEnum member, or Enum.Parse throws; the module
        /// also makes the base form key distinct for each module.
        /// </summary>
        public SigScriptForm(string sModule):base("SigScriptForm_"+sModule)
        {
            _SigEnum module = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
            theSig = _SigsStatic.SigByModule(module);

            InitializeComponent();

            // The minimum size is applied only at run time, not in the designer.
            if (!Globals.DesignModeFlag)
                this.MinimumSize = new System.Drawing.Size(600, 374);           
            boutonPanelBSaveCancel.AutomateLayout();

            Text = _Divers.Iif_langue(Globals.Langue, "Script", "Script", "Script");
        }


        

        /// <summary>
        /// Lets the shared edit menu reach the Insert button of this form.
        /// </summary>
        public ButtonXPro ButtonXProForNewDuplicateDelete
        {
            get { return m_ButtonXProNew; }
        }

        /// <summary>
        /// Runs three queries in one batch: the module's NomParam table, its script settings table,
        /// and the module's SigMoins2bit flag.
        /// </summary>
        private void SIGPARAMFORM_SIGFCT001_Load(object sender, System.EventArgs e)
        {
            string sqlstr = String.Format("SELECT * FROM Sig{0}NomParam ORDER BY Id ; SELECT * FROM SigNomParamForScriptSettings0{0} ORDER BY Id ;  SELECT SigMoins2bit FROM Sig WHERE Num=@Num", theSig.Module);
            DataSet ds = Api.Zselect(Globals.RepData, sqlstr, new MercatorApi.MercatorSqlParam("Num", theSig.Module.ToString()));
            
            // With no DataSet the button panel is disabled, so m_SfFindChanges returns false and
            // no save can run.
            if (ds == null)
            {
                boutonPanelBSaveCancel.Enabled = false;
                return;
            }
            
            Api.TrimEndDataSet(ds);

            // Reads the flag from the first row of the third result set, then drops that table so
            // only the two data tables remain.
            fVSigMoins2bit = Convert.ToBoolean(ds.Tables[2].Rows[0]["SigMoins2bit"]);
            ds.Tables.RemoveAt(2);

            dataRowResetContent = ds.Tables[0].NewRow();
            Api.DataRowResetContent(dataRowResetContent);
            theDataTableSignParam = ds.Tables[1];

            // Marks the loaded rows Unchanged, so that only later edits and additions count as
            // changes in m_SfFindChanges.
            theDataTableSignParam.AcceptChanges();           

            // Bindings are added only when rows exist; with an empty table the editors and the
            // Insert button stay disabled until EditMenuNew adds the first row.
            if (theDataTableSignParam.Rows.Count > 0)
            {
                m_TouteLieJustDnVariable();
            }
            else
            {
                textBoxVariable.Enabled = false;
                textBoxTextModule.Enabled = false;
                m_ButtonXProNew.Enabled = false;
            }

            // The customizer runs after bindings exist, so it sees the form in its loaded state.
            IFormLoadCustomizer formLoadCustomizer;
            if (instanciatedCustomizer != null && instanciatedCustomizer is IFormLoadCustomizer)
            {
                formLoadCustomizer = (IFormLoadCustomizer)instanciatedCustomizer;
                formLoadCustomizer.FormLoadCustomize(this);
            }

        }

        /// <summary>
        /// Asks the controller to check for a VARCHAR column named from the lowercased letter plus
        /// SigMoins2bit in the module's table.
        /// </summary>
        private void VerifyDataIntegrity_Shown(object sender, System.EventArgs e)
        {
            General.TestFieldsInTable(new List<MercatorController.FieldInTable>()
            {
                new MercatorController.FieldInTable(theSig.Module.ToString(), theSig.Letter1.ToLower()+"SigMoins2bit", SysColumn.VARCHAR)
            }
            );

            if (fVSigMoins2bit)
            {
                // Visits every position with the dirty flag forced on, so each row's bound script
                // text is compiled and its Cs and Guid are refreshed. A failed compile stores
                // empty bytes and the loop goes on.
                CurrencyManager cm = (CurrencyManager)BindingContext[theDataTableSignParam];
                while (true)
                {
                    fLieObjetsAuDataBinding = true;
                    m_SfLieJustDnVariableCurrent();

                    // On an empty table the position is -1, which equals Count - 1, so the loop
                    // stops after one call that compiles nothing.
                    if (cm.Position == cm.Count - 1)
                        break;

                    cm.Position++;
                }
                // Returns to the first row and clears the dirty flag, so the rows just compiled
                // are not compiled again.
                cm.Position = 0;

                m_GotoVariable();
            }



        }

        /// <summary>
        /// Compiles the current row first if it is dirty; a compile error cancels the insert.
        /// </summary>
        public void EditMenuNew()
        {

            if (!m_SfLieJustDnVariableCurrent())
                return;

            DataRow dr = theDataTableSignParam.NewRow();
            Api.DataRowResetContent(dr);
            dr["Guid"] = Api.GetGuidForAssemblies();
            // Designe is "Sig", then the module name padded to 6 characters, then Api.Ident(); a
            // two-character module name gets four trailing spaces.
            dr["Designe"] = "Sig" + theSig.Module.ToString().PadRight(6) + Api.Ident();
            dr["Cs"] = new Byte[0];

            theDataTableSignParam.Rows.Add(dr);

            // With the first row there are no bindings yet, so the editors are enabled and bound
            // here; they then show row 0, which is the new row.
            if (theDataTableSignParam.Rows.Count == 1)
            {
                textBoxVariable.Enabled = true;
                textBoxTextModule.Enabled = true;
                m_ButtonXProNew.Enabled = true;
                
                m_TouteLieJustDnVariable();
                m_GotoVariable();
                return;
            }

            // Otherwise the new row is the last one, and moving there shows it in the boxes.
            CurrencyManager cm = (CurrencyManager)BindingContext[theDataTableSignParam];
            cm.Position = cm.Count - 1;
        }

        /// <summary>
        /// Asks for confirmation only when the variable name or the script text is not blank.
        /// </summary>
        public void EditMenuDelete()
        {
            if (theDataTableSignParam.Rows.Count == 0)
                return;

            if (textBoxVariable.Text.Trim() != "" ||
                textBoxTextModule.Text.Trim() != "")
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Vous allez supprimer une variable. Êtes-vous certain ?", 
                    "Çava pas ?", "Surácc allumé?")))
                    return;
            }

            // The last row is removed and its bindings are cleared, giving the same state as
            // loading an empty table; EditMenuNew binds again when a row is added.
            if (theDataTableSignParam.Rows.Count == 1)
            {
                textBoxVariable.Enabled = false;
                textBoxTextModule.Enabled = false;
                m_ButtonXProNew.Enabled = false;

                theDataTableSignParam.Rows.RemoveAt(0);
                textBoxVariable.DataBindings.Clear();
                textBoxTextModule.DataBindings.Clear();
            }
            else
            {
                // The index is captured first, then the position moves to a neighbour, back one
                // row or forward from row 0, so the bound boxes leave the row before it is
                // removed.
                CurrencyManager cm = (CurrencyManager)BindingContext[theDataTableSignParam];
                int pos = cm.Position;
                if (cm.Position > 0)
                    cm.Position--;
                else
                    cm.Position++;
                theDataTableSignParam.Rows.RemoveAt(pos);
            }

            fSfChanged = true;
        }

        /// <summary>
        /// Binds the name and script boxes to the current row. It is called only when no bindings
        /// exist, because a second Text binding on the same box throws.
        /// </summary>
        private void m_TouteLieJustDnVariable()
        {
            
            textBoxVariable.DataBindings.Add("Text", theDataTableSignParam, "Nom");
            textBoxTextModule.DataBindings.Add("Text", theDataTableSignParam, "LibSigns");
        }


        /// <summary>
        /// Builds C# source from the class_sig_script resource and compiles it to bytes. vGuid is
        /// written into the class declaration and vfEffaceSiOK asks for a success message. It
        /// returns the assembly bytes, or null after the errors have been shown.
        /// </summary>
        private Byte[] m_TouteCsPourScriptBieLance(string vGuid, bool vfEffaceSiOK)
        {
            DataTableToScriptRet dtClsScript = Api.DataTableToScript(dataRowResetContent.Table,
                "SigMotor_SigFct001", textBoxTextModule.Text);

            IDictionary<string, string> dictname = dtClsScript.Dictionnary;
            string instanciateprops = dtClsScript.ScriptBegin;
            // The script is written into a verbatim string, so each quote is doubled: a"b becomes
            // @"a""b".
            instanciateprops += 

                "\r\npublic string Ident {  get { return @\"" + textBoxTextModule.Text.Replace("\"", "\"\"") + "\"; }  }\r\n";  

            foreach (KeyValuePair<string, string> kvp in dictname)
            {
                // One generated member is skipped, the one whose uppercased key equals the module
                // letter followed by ALL.
                if (kvp.Key.ToUpper() != theSig.Letter1 + "ALL")   
                    instanciateprops +=
                           "public " + kvp.Key.ToLower() +
                           " " + kvp.Value + @"() { return _" + kvp.Key + @".UN; }" +
                           "\r\n public " + kvp.Key.ToLower() +
                  "\r\n";
            }

         
            string u;

            using (StringReader sr = new StringReader(global::Dialogs2.Resources2.class_sig_script))
                u = sr.ReadToEnd();

            // Replaces the template's stub line with a declaration that includes the Guid, so each
            // compile uses a name tied to that Guid.
            u = u.Replace("\t\tpublic static object Sig() { return null; }}",
                "\t\tpublic static Sig" + vGuid);
            u = u.Replace("DECLARE_FROM_PROPS", instanciateprops);

            MercatorCompilerResult dr = MercatorCompiler.MercatorCompiler.CompileToBytes(u, "");

            if (dr.IsOk)
            {
                if (vfEffaceSiOK)
                    Dialogs.Stop("Le script est valide.\r\n" +
                    "Utilisez le bouton 'Sauvegarder les variations' pour confirmer.");

                return dr.Assembly;
            }

            // On failure, the editor-results form from the global customizer shows the generated
            // source and the compiler errors; with no customizer configured nothing is shown.
            object o;
            o = _Divers.InstanciateObjectWithReflection(Globals.GlobalMercatorCustomizer,
                Globals.GlobalMercatorEditorResultsCustomizer);
            if (o != null)
            {
                IEditorResultsForm custombrowseForm = (IEditorResultsForm)o;
                custombrowseForm.PassParam(u, dr.MsgErrors);
                ((IExternalModalForm)custombrowseForm).ShowDialog(Globals.ScreenWindow);
                custombrowseForm.Dispose();
            }


            return null;
        }

        /// <summary>
        /// Compiles the current script with a fresh Guid only to validate it, and reports success
        /// in a message.
        /// </summary>
        private void m_ButtonXProPlay_Click(object sender, EventArgs e)
        {
            Byte[] c = m_TouteCsPourScriptBieLance(Api.GetGuidForAssemblies(), true);
            
        }

        private void buttonItemPasteFromPrimaryWord_Click(object sender, EventArgs e)
        {
            // Pushes pending text-box edits into the row before the browse dialog shows the table.
            BindingContext[theDataTableSignParam].EndCurrentEdit();

            DataGridViewTextBoxColumn dataGridViewTextBoxColumnCollWord = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumnCollWord.HeaderText = _Divers.Iif_langue(Globals.Langue, "Variable",
                "Variable", "Nom");
            dataGridViewTextBoxColumnCollWord.Width = 250;
            dataGridViewTextBoxColumnCollWord.DataPropertyName = "Nom";

            DataGridViewColumn[] rig = new DataGridViewColumn[] { dataGridViewTextBoxColumnCollWord };

            // The dialog is given this form's own CurrencyManager; after OK the focus returns and
            // the dirty flag is cleared.
            using (BrowseForm fr = new BrowseForm(null, (CurrencyManager)BindingContext[theDataTableSignParam], 
                rig))
            {
                DialogResult fe = fr.ShowDialog(Globals.iw);

                if (fr.DialogResult == DialogResult.OK)
                {
                    m_GotoVariable();
                }
            }
        }

        /// <summary>
        /// Wired to the go-first item: it compiles the current row if it is dirty, then moves to
        /// position 0.
        /// </summary>
        private void m_ButtonXProFin_Click(object sender, EventArgs e)
        {
            if (!m_SfLieJustDnVariableCurrent())
                return;

            CurrencyManager cm = (CurrencyManager)BindingContext[theDataTableSignParam];
            // The Count check avoids setting a position on an empty list.
            if (cm.Count != 0)
                cm.Position = 0;
            m_GotoVariable();
        }

        /// <summary>
        /// Wired to the previous item; at position 0 the position is left as it is.
        /// </summary>
        private void m_ButtonXProDebut_Click(object sender, EventArgs e)
        {
            if (!m_SfLieJustDnVariableCurrent())
                return;

            CurrencyManager cm = (CurrencyManager)BindingContext[theDataTableSignParam];
            if (cm.Position > 0)
                cm.Position--;
            m_GotoVariable();
        }

        /// <summary>
        /// Wired to the next item; at the last row the position is left as it is.
        /// </summary>
        private void m_ButtonXProAvant_Click(object sender, EventArgs e)
        {
            if (!m_SfLieJustDnVariableCurrent())
                return;                   
        
            CurrencyManager cm = (CurrencyManager)BindingContext[theDataTableSignParam];
            if (cm.Position < cm.Count - 1)
                cm.Position++;
            m_GotoVariable();
        }

        /// <summary>
        /// Wired to the go-last item.
        /// </summary>
        private void m_ButtonXProArriere_Click(object sender, EventArgs e)
        {
            if (!m_SfLieJustDnVariableCurrent())
                return;

            CurrencyManager cm = (CurrencyManager)BindingContext[theDataTableSignParam];
            if (cm.Count != 0)
                cm.Position = cm.Count - 1;
            m_GotoVariable();
        }

        /// <summary>
        /// Called after each move, so the row now shown counts as clean until a key marks it dirty.
        /// </summary>
        private void m_GotoVariable()
        {
            textBoxVariable.Focus();
            fLieObjetsAuDataBinding = false;
        }

        /// <summary>
        /// Returns true without compiling when the row is clean or the table is empty.
        /// Rows[cm.Position] relies on the positions following Rows order.
        /// </summary>
        private bool m_SfLieJustDnVariableCurrent()
        {
            CurrencyManager cm = (CurrencyManager)BindingContext[theDataTableSignParam];

            if (fLieObjetsAuDataBinding)
            {
                if (cm.Count != 0)
                {    
                    string vGuid = Api.GetGuidForAssemblies();
                                            
                    Byte[] cs = m_TouteCsPourScriptBieLance(vGuid, false);

                    // A failed compile stores empty bytes and returns false, so callers stay on
                    // the row.
                    if (cs == null)
                    {
                        theDataTableSignParam.Rows[cm.Position]["Cs"] = new byte[0];
                        return false;
                    }

                    // The bytes and the Guid used in their class name are stored together, so they
                    // always match.
                    theDataTableSignParam.Rows[cm.Position]["Cs"] = cs;
                    theDataTableSignParam.Rows[cm.Position]["Guid"] = vGuid;

                    
                }
            }
                        
            return true;
        }



        /// <summary>
        /// This handler is wired to the script box. Any key without Alt or Ctrl, and Ctrl+V or
        /// Ctrl+X, marks the row dirty. Other Ctrl and Alt shortcuts do not.
        /// </summary>
        private void textBoxVariable_KeyDown(Object sender, KeyEventArgs e)
        {
            // Requiring Modifiers to equal Control means Ctrl+Shift+V and Ctrl+Alt+X do not count.
            if ((!e.Alt && !e.Control) || (
                ((e.KeyCode == Keys.V || e.KeyCode == Keys.X) && e.Modifiers == Keys.Control))
                )
                fLieObjetsAuDataBinding = true;
        }
        
        
        /// <summary>
        /// Returns false after a commit or when the save button is disabled. A delete counts as a
        /// change straight away.
        /// </summary>
        private bool m_SfFindChanges()
        {
            if (fComfimerClose || !m_ButtonXProFin.Enabled)
                return false;

            if (fSfChanged)
                return true;

            bool fChanged = false;

            if (theDataTableSignParam == null)
                return false;

            // Commits the bound text into the row, so typing shows up as a Modified RowState.
            BindingContext[theDataTableSignParam].EndCurrentEdit();
            foreach (DataRow dr in theDataTableSignParam.Rows)
            {
                if (dr.RowState == DataRowState.Modified ||
                    dr.RowState == DataRowState.Added)
                {
                    fChanged = true;
                    break;
                }
            }
            return fChanged;
        }



        /// <summary>
        /// Answering No to the localized question cancels the close.
        /// </summary>
        private void SIGPARAMFORM_SIGFCT001_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_SfFindChanges())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                    e.Cancel = true;
            }
        }

        private void m_ButtonXProCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void m_ButtonXProSave_Click(object sender, EventArgs e)
        {
            // Compiles the current row first; on a compile error nothing is saved and the form
            // stays open.
            if (!m_SfLieJustDnVariableCurrent())
                return;
            
            // With no changes, the save button just closes the form.
            if (m_SfFindChanges())
            {
                using (MercatorSqlConnection msc = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    // Without a connection the method returns, and the form stays open.
                    if (msc.Connection == null)
                        return;
                    using (SqlTransaction tr = msc.Connection.BeginTransaction())
                    {
                        // Every existing row is deleted, then the rows are inserted again; any
                        // failure rolls back and the form stays open.
                        using (SqlCommand cmd = new SqlCommand("Delete from Sig" + theSig.Module.ToString() +
                            "NomParam", msc.Connection, tr))
                        {
                            if (!Api.SqlExec(cmd))
                            {
                                Api.SafeRollback(tr);
                                return;
                            }

                            StringBuilder sb = new StringBuilder();

                            // Id is computed inside the INSERT as MAX(Id) + 1, or 1 on an empty
                            // table, so the rows get Ids 1, 2, 3 in Rows order.
                            cmd.CommandText =
                                "INSERT INTO Sig" + theSig.Module.ToString() + "NomParam(Guid, Nom, LibSigns, Designe, Cs, Id) " +
                                "SELECT @Guid, @Nom, @LibSigns, @Designe, @Cs, ISNULL(MAX(Id) + 1, 1) FROM Sig" + theSig.Module.ToString() + "NomParam";

                            foreach (DataRow dr in theDataTableSignParam.Rows)
                            {
                                // A row is skipped when both Nom and Designe are blank.
                                if (dr["Nom"].ToString().Trim() != "" || dr["Designe"].ToString().Trim() != "")
                                {
                                    cmd.Parameters.Clear();
                                    ( cmd.Parameters.AddWithValue("@Guid", dr["Guid"]) ).SqlDbType= SqlDbType.Char;
                                    (cmd.Parameters.AddWithValue("@Nom", dr["Nom"])).SqlDbType = SqlDbType.Char;
                                    (cmd.Parameters.AddWithValue("@LibSigns", dr["LibSigns"])).SqlDbType = SqlDbType.VarChar;
                                    (cmd.Parameters.AddWithValue("@Designe", dr["Designe"])).SqlDbType = SqlDbType.Char;
                                    SqlParameter p=cmd.Parameters.AddWithValue("@Cs", dr["Cs"]);
                                    
                                    if (!Api.SqlExec(cmd))
                                    {
                                        Api.SafeRollback(tr);
                                        return;
                                    }
                                    // Collects each saved Designe, one per line, for the
                                    // field-name check below.
                                    sb.AppendLine(dr["Designe"].ToString());
                                }
                            }
                            
                            string module = theSig.Module.ToString().ToLower();

                            string s = sb.ToString();
                            StringBuilder sbTable = new StringBuilder();
                            sbTable.AppendFormat("UPDATE Sig SET {0}{1}=0, {0}eq=0, {0}lib='',",
                                module, theSig.Letter1.ToLower());

                            if (theSig.FieldList.ContainsKey(theSig.Letter1 + "du"))
                            {
                                sbTable.AppendFormat("Sig.{0}{1}du=''",
                                    module, theSig.Letter1.ToLower());
                            }

                            if (theSig.FieldList.ContainsKey(theSig.Letter1 + "cr"))
                            {
                                sbTable.AppendFormat("Sig.{0}{1}cr=''",
                                    module, theSig.Letter1.ToLower());
                            }

                            // Keeps the field keys whose lowercased name occurs in the collected
                            // Designe text.
                            foreach (string key in theSig.FieldList.Keys)
                            {
                                string lowerkey = key.ToLower();
                                if (s.Contains(lowerkey))
                                {
                                    if(!sbTable.ToString().Contains(string.Format("UPDATE Sig SET {0}{1}='', ",module, lowerkey)))
                                        sbTable.Append(module + "Lok." + lowerkey+",");
                                }
                                
                            }
                            
                            sbTable.Length--;
                            string tconcatTable = sbTable.Remove(0, 1).ToString();

                            cmd.CommandText = string.Format("UPDATE Sig SET {0}.uu=0, {0}.qte=0, {0}.pu='',",
                                theSig.Module);
                            cmd.Parameters.Clear();
                            ( cmd.Parameters.AddWithValue("@Libelle", tconcatTable) ).SqlDbType = SqlDbType.VarChar;
                            if (!Api.SqlExec(cmd))
                            {
                                Api.SafeRollback(tr);
                                return;
                            }

                            // Commits, then sets fComfimerClose so that FormClosing closes without
                            // asking.
                            tr.Commit();
                            fComfimerClose = true;
                            this.Close();
                        }
                    }
                }
            }
            else
                this.Close();
        }

        /// <summary>
        /// Gives the customizer, if it implements the interface, a hook once the form has closed.
        /// </summary>
        private void SIGPARAMFORM_SIGFCT001_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (instanciatedCustomizer != null)
            {
                if (instanciatedCustomizer is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer formClosedCustomizer = (IFormClosedCustomizer)instanciatedCustomizer;
                    formClosedCustomizer.FormClosedCustomize(this);
                }
            }
        }

        /// <summary>
        /// Disposes the designer components when called from Dispose(), then defers to the base
        /// form.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigScriptForm));
            this.boutonPanelBSaveCancel = new RennoRio.BoutonsPro.BleuPro();
            this.m_ButtonXProFin = new RennoRio.BoutonsPro.ButtonXPro();
            this.m_ButtonXProCancel = new RennoRio.BoutonsPro.ButtonXPro();
            this.naviguer = new RennoRio.BoutonsPro.ButtonXPro();
            this.boutonItemGOTOP = new RennoRio.BoutonsPro.ButtonItemPro();
            this.boutonItemPrev = new RennoRio.BoutonsPro.ButtonItemPro();
            this.boutonItemNext = new RennoRio.BoutonsPro.ButtonItemPro();
            this.boutonItemGOBottom = new RennoRio.BoutonsPro.ButtonItemPro();
            this.m_ButtonXProNew = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonItemPlay = new RennoRio.BoutonsPro.ButtonItemPro();
            this.buttonItemPasteFromPrimaryWord = new RennoRio.BoutonsPro.ButtonItemPro();
            this.textBoxVariable = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.textBoxTextModule = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.boutonPanelBSaveCancel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // boutonPanelBSaveCancel
            // 
            this.boutonPanelBSaveCancel.Controls.Add(this.m_ButtonXProFin);
            this.boutonPanelBSaveCancel.Controls.Add(this.m_ButtonXProCancel);
            this.boutonPanelBSaveCancel.Controls.Add(this.naviguer);
            this.boutonPanelBSaveCancel.Controls.Add(this.m_ButtonXProNew);
            this.boutonPanelBSaveCancel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.boutonPanelBSaveCancel.Location = new System.Drawing.Point(0, 280);
            this.boutonPanelBSaveCancel.MaximumSize = new System.Drawing.Size(0, 0);
            this.boutonPanelBSaveCancel.MinimumSize = new System.Drawing.Size(0, 0);
            this.boutonPanelBSaveCancel.Name = "boutonPanelBSaveCancel";
            this.boutonPanelBSaveCancel.PrefUserName = null;
            this.boutonPanelBSaveCancel.Size = new System.Drawing.Size(584, 58);
            this.boutonPanelBSaveCancel.TabIndex = 2;
            // 
            // m_ButtonXProFin
            // 
            this.m_ButtonXProFin.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_ButtonXProFin.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ButtonXProFin.Image = global::Dialogs2.Resources2.saveclose32;
            this.m_ButtonXProFin.Location = new System.Drawing.Point(427, 6);
            this.m_ButtonXProFin.Name = "BoutonXProFin";
            this.m_ButtonXProFin.Size = new System.Drawing.Size(120, 48);
            this.m_ButtonXProFin.SubItemsExpandWidth = 16;
            this.m_ButtonXProFin.TabIndex = 3;
            this.m_ButtonXProFin.Text = "F8. Save and out";
            this.m_ButtonXProFin.TextE = "F8. Save and out";
            this.m_ButtonXProFin.TextN = "F8. Save and out";
            this.m_ButtonXProFin.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.m_ButtonXProSave_Click);
            // 
            // m_ButtonXProCancel
            // 
            this.m_ButtonXProCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_ButtonXProCancel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ButtonXProCancel.Image = global::Dialogs2.Resources2.cancelclose32;
            this.m_ButtonXProCancel.Location = new System.Drawing.Point(295, 6);
            this.m_ButtonXProCancel.Name = "m_ButtonXProCancel";
            this.m_ButtonXProCancel.Size = new System.Drawing.Size(120, 48);
            this.m_ButtonXProCancel.SubItemsExpandWidth = 16;
            this.m_ButtonXProCancel.TabIndex = 2;
            this.m_ButtonXProCancel.Text = "Esc. No";
            this.m_ButtonXProCancel.TextE = "Esc. No";
            this.m_ButtonXProCancel.TextN = "Esc. No";
            this.m_ButtonXProCancel.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.m_ButtonXProCancel_Click);
            // 
            // naviguer
            // 
            this.naviguer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.naviguer.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.naviguer.Image = global::Dialogs2.Resources2.go_top32;
            this.naviguer.Location = new System.Drawing.Point(163, 6);
            this.naviguer.Name = "BoutonXProFiche";
            this.naviguer.Naviguer = true;
            this.naviguer.Size = new System.Drawing.Size(120, 48);
            this.naviguer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.boutonItemGOTOP,
            this.boutonItemPrev,
            this.boutonItemNext,
            this.boutonItemGOBottom});
            this.naviguer.SubItemsExpandWidth = 16;
            this.naviguer.TabIndex = 1;
            this.naviguer.Text = "Navi";
            this.naviguer.TextE = "Cli!";
            this.naviguer.TextN = "Navi";
            // 
            // boutonItemGOTOP
            // 
            this.boutonItemGOTOP.GlobalItem = false;
            this.boutonItemGOTOP.Image = global::Dialogs2.Resources2.go_top16;
            this.boutonItemGOTOP.Image32 = global::Dialogs2.Resources2.go_top32;
            this.boutonItemGOTOP.Name = "boutonItemGOTOP";
            this.boutonItemGOTOP.Text = "Navi";
            this.boutonItemGOTOP.TextE = "Cli!";
            this.boutonItemGOTOP.TextN = "Go Fisrt";
            this.boutonItemGOTOP.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.m_ButtonXProFin_Click);
            // 
            // boutonItemPrev
            // 
            this.boutonItemPrev.GlobalItem = false;
            this.boutonItemPrev.Image = global::Dialogs2.Resources2.go_prev16;
            this.boutonItemPrev.Image32 = global::Dialogs2.Resources2.go_prev32;
            this.boutonItemPrev.Name = "boutonItemPrev";
            this.boutonItemPrev.Text = "Quote ok";
            this.boutonItemPrev.TextE = "Quote ok";
            this.boutonItemPrev.TextN = "Previous";
            this.boutonItemPrev.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.m_ButtonXProDebut_Click);
            // 
            // boutonItemNext
            // 
            this.boutonItemNext.GlobalItem = false;
            this.boutonItemNext.Image = global::Dialogs2.Resources2.go_next16;
            this.boutonItemNext.Image32 = global::Dialogs2.Resources2.go_next32;
            this.boutonItemNext.Name = "boutonItemNext";
            this.boutonItemNext.Text = "Libellé";
            this.boutonItemNext.TextE = "Quote ok";
            this.boutonItemNext.TextN = "Next";
            this.boutonItemNext.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.m_ButtonXProAvant_Click);
            // 
            // boutonItemGOBottom
            // 
            this.boutonItemGOBottom.GlobalItem = false;
            this.boutonItemGOBottom.Image = global::Dialogs2.Resources2.go_bottom16;
            this.boutonItemGOBottom.Image32 = global::Dialogs2.Resources2.go_bottom32;
            this.boutonItemGOBottom.Name = "boutonItemGOBottom";
            this.boutonItemGOBottom.Text = "Libell";
            this.boutonItemGOBottom.TextE = "Quote ok";
            this.boutonItemGOBottom.TextN = "Go Last";
            this.boutonItemGOBottom.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.m_ButtonXProArriere_Click);
            // 
            // m_ButtonXProNew
            // 
            this.m_ButtonXProNew.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_ButtonXProNew.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ButtonXProNew.Image = global::Dialogs2.Resources2.calculatoraccept32;
            this.m_ButtonXProNew.Location = new System.Drawing.Point(34, 6);
            this.m_ButtonXProNew.Name = "m_ButtonXProNew";
            this.m_ButtonXProNew.Size = new System.Drawing.Size(120, 48);
            this.m_ButtonXProNew.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemPlay,
            this.buttonItemPasteFromPrimaryWord});
            this.m_ButtonXProNew.SubItemsExpandWidth = 16;
            this.m_ButtonXProNew.TabIndex = 0;
            this.m_ButtonXProNew.Text = "Insert";
            this.m_ButtonXProNew.TextE = "Sure?";
            this.m_ButtonXProNew.TextN = "Calcul";
            // 
            // buttonItemPlay
            // 
            this.buttonItemPlay.GlobalItem = false;
            this.buttonItemPlay.Image = global::Dialogs2.Resources2.calculatoraccept16;
            this.buttonItemPlay.Image32 = global::Dialogs2.Resources2.calculatoraccept32;
            this.buttonItemPlay.Name = "buttonItemPlay";
            this.buttonItemPlay.Text = "Script";
            this.buttonItemPlay.TextE = "Sure?";
            this.buttonItemPlay.TextN = "Calcul";
            this.buttonItemPlay.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.m_ButtonXProPlay_Click);
            // 
            // buttonItemPasteFromPrimaryWord
            // 
            this.buttonItemPasteFromPrimaryWord.GlobalItem = false;
            this.buttonItemPasteFromPrimaryWord.Image = global::Dialogs2.Resources2.browser16;
            this.buttonItemPasteFromPrimaryWord.Image32 = global::Dialogs2.Resources2.browser;
            this.buttonItemPasteFromPrimaryWord.Name = "buttonItemPasteFromPrimaryWord";
            this.buttonItemPasteFromPrimaryWord.Text = "Navigation...";
            this.buttonItemPasteFromPrimaryWord.TextE = "Navigation...";
            this.buttonItemPasteFromPrimaryWord.TextN = "Navigation...";
            this.buttonItemPasteFromPrimaryWord.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.buttonItemPasteFromPrimaryWord_Click);
            // 
            // textBoxVariable
            // 
            this.textBoxVariable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.textBoxVariable.Border.Class = "TextBoxBorder";
            this.textBoxVariable.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxVariable.Location = new System.Drawing.Point(12, 12);
            this.textBoxVariable.Name = "textBoxVariable";
            this.textBoxVariable.Size = new System.Drawing.Size(535, 20);
            this.textBoxVariable.TabIndex = 0;
            // 
            // textBoxTextModule
            // 
            this.textBoxTextModule.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.textBoxTextModule.Border.Class = "TextBoxBorder";
            this.textBoxTextModule.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxTextModule.Location = new System.Drawing.Point(12, 43);
            this.textBoxTextModule.Multiline = true;
            this.textBoxTextModule.Name = "textBoxTextModule";
            this.textBoxTextModule.Size = new System.Drawing.Size(560, 226);
            this.textBoxTextModule.TabIndex = 1;
            this.textBoxTextModule.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxVariable_KeyDown);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(556, 14);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 7;
            this.pictureBox2.TabStop = false;
            // 
            // SigScriptForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 338);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.textBoxTextModule);
            this.Controls.Add(this.textBoxVariable);
            this.Controls.Add(this.boutonPanelBSaveCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SigScriptForm";
            this.Text = "Script";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SIGPARAMFORM_SIGFCT001_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SIGPARAMFORM_SIGFCT001_FormClosed);
            this.Load += new System.EventHandler(this.SIGPARAMFORM_SIGFCT001_Load);
            this.Shown += new System.EventHandler(this.VerifyDataIntegrity_Shown);
            this.boutonPanelBSaveCancel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region IExternalForm Members

        /// <summary>
        /// The explicit interface member forwards to the form's own Close, which still runs the
        /// FormClosing change check.
        /// </summary>
        void IExternalForm.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Reads and writes the form's Name through the external-form interface.
        /// </summary>
        string IExternalForm.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        #endregion
    }
}

/*
 * Lets the user tick which string footer fields of the billing engine get a free caption, for
 * sales and, in MFACT or MFD applications, also for purchases. On load it reads the MVT rows of
 * Parametres and parses the stored XML selection. It then builds one checkable node per eligible
 * field of the billing instance, captioned from a matching CodePied row when there is one. Any
 * tick sets FModified; OK then turns the checked nodes of each tree back into XML and writes them
 * in one transaction. A customizer object loaded by reflection, if present, can rewrite the query,
 * adjust the loaded form, alter the update command and react on close.
 */
namespace RennoRio.Forms.Param
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Forms;

    using MercatorApi;
    using RennoRio._BaseClasses;
    using FieldDescriptor = RennoRio.Engine.Gescom.Tools.FieldDescriptor;
    using RennoRio.Interfaces;
    using System.Collections.Generic;
    using DevComponents.AdvTree;
    using RennoRio.Engine.Gescom;
    using RennoRio.Engine.Gescom.Tools;
    using TypeVAEnum = RennoRio.Engine.Gescom.Billing.TypeVAEnum;
    using RennoRio;
    using DevComponents.DotNetBar;


    public partial class ParamFreeFieldsForm : BaseForm, IExternalForm
    {
        /// <summary>
        /// Set only after a successful commit, so the FormClosing prompt is skipped when OK closes
        /// the form.
        /// </summary>
        private bool FReturnOk;
        /// <summary>
        /// Raised by any AfterCheck on either tree; it decides whether OK writes anything and
        /// whether closing asks for confirmation.
        /// </summary>
        private bool FModified;
        /// <summary>
        /// Created once per form and may be null; each hook below first tests that this object
        /// implements the specific customizer interface it needs.
        /// </summary>
        private object FCustomizer = _Divers.InstanciateObjectWithReflection("RennoRioCustomizer", "Customizer");

        public ParamFreeFieldsForm()
        {
            HideLicenceMetro = true;
            this.InitializeComponent();
            if (!Globals.DesignModeFlag)
                this.MinimumSize = new System.Drawing.Size(293, 284);

            // The title and tab captions are picked from the given language variants according to
            // Globals.Langue.
            this.Text = _Divers.Iif_langue(Globals.Langue, "Lasso - intitulés libres", "Lasso - free captions", "Mercator - intitulés libres");
            this.tabPage1.Text = _Divers.Iif_langue(Globals.Langue, "Devises", "Currencies", "Devises");
            // The purchase tab stays only for MFACT and MFD; elsewhere it is removed, and both
            // Load and OK stop after their first loop pass to match.
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
                this.tabPage2.Text = _Divers.Iif_langue(Globals.Langue, "TVA Intracommunautaire", "European tax rates", "TVA Intracommunautaire");
            else
                this.tabControl1.TabPages.Remove(this.tabPage2);
        }

        /// <summary>
        /// Fills both trees from the stored selection and the billing field lists, then hooks the
        /// tick handler and runs the load customizer.
        /// </summary>
        private void ListForm_Load(object sender, EventArgs e)
        {
            // The application filter is appended before the customizer sees the text, so an
            // IStringUpdater receives and may replace the complete query.
            string SQL = @"SELECT Nodes FROM Parametres WHERE TypeMercator = 'MVT'";
            if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
                SQL += " AND TypeExploitation IN ('MFACT','','')";

            if (this.FCustomizer != null && this.FCustomizer is RennoRio.ICustomizers.IStringUpdater)
            {
                RennoRio.ICustomizers.IStringUpdater StringUpdater = (RennoRio.ICustomizers.IStringUpdater)this.FCustomizer;
                SQL = StringUpdater.StringUpdate(SQL);
            }

            // When no DataSet comes back, the panel holding OK and Cancel is disabled and the
            // trees stay empty, so nothing can be saved.
            DataSet DS = Api.Zselect(Globals.RepDataValue, SQL);
            if (DS == null)
            {
                this.bleuPro1.Enabled = false;
            }
            else
            {
                // Trailing spaces are trimmed from the result before the Nodes XML is parsed and
                // the captions are read.
                Api.TrimEndDataSet(DS);
                // Sale maps to table index 0, advTree1 and the sales billing engine; every other
                // enum value maps to index 2, advTree1PRO and the purchase engine.
                foreach (TypeVAEnum TypeVA in Enum.GetValues(typeof(TypeVAEnum)))
                {
                    int i;
                    AdvTree T;
                    Billing Billing;
                    if (TypeVA == TypeVAEnum.Sale)
                    {
                        i = 0;
                        T = advTree1;
                        Billing = Globals.EngineBillingVInstance;
                    }
                    else
                    {
                        i = 2;
                        T = advTree1PRO;
                        Billing = Globals.EngineBillingAInstance;

                    }
                    DataTable DT = null;
                    // Table i holds the stored selection and table i+1 the captions, so the query
                    // must return sales rows as tables 0 and 1 and purchase rows as tables 2 and
                    // 3; a missing table is treated as empty.
                    if (DS.Tables.Count > i && DS.Tables[i].Rows.Count > 0)
                    {
                        // A stored selection is used only when its XML parses into exactly one
                        // table named "Node" plus the kind, such as "NodeSale"; anything else
                        // falls back to an empty table, so every box starts unchecked.
                        if (DS.Tables[i].Rows[0]["Nodes"].ToString() != "")
                        {
                            DataSet DSt = Api.DataSetFromXmlString(DS.Tables[i].Rows[0]["Nodes"].ToString());
                            if (DSt != null)
                            {
                                if (DSt.Tables.Count == 1)
                                {
                                    if (DSt.Tables[0].TableName == "Node" + TypeVA.ToString())
                                    {
                                        DT = DSt.Tables[0];
                                    }
                                }
                            }
                        }
                    }
                    if (DT == null)
                    {
                        // The fallback has the same Text and Name columns that OK writes, so the
                        // Name filter below still works on it.
                        DT = new DataTable("Node" + TypeVA.ToString());
                        DT.Columns.Add("Text", typeof(string));
                        DataColumn DC = DT.Columns.Add("Name", typeof(string));

                    }
                    T.BeginUpdate();
                    T.LicenseKey = "YOUR-ADVTREE-LICENSE-KEY";
                    // Only string fields with a length from 1 to 7999 are offered, minus a fixed
                    // list of names and prefixes; a field called "Compta_X", or any field of
                    // length 8000, gets no node.
                    foreach (KeyValuePair<string, FieldDescriptor> Kvp in Billing.FieldListPieds)
                    {
                        if (Kvp.Value.IsString)
                        {
                            if (Kvp.Value.Length > 0)
                            {
                                if (Kvp.Value.Length < 8000)
                                {
                                    if (Kvp.Key != "CodeMvt")
                                    {
                                        if (Kvp.Key != "NomTable")
                                        {
                                            if (Kvp.Key != "CheminOrigine")
                                            {
                                                if (Kvp.Key != "Repertoire")
                                                {
                                                    if (!Kvp.Key.StartsWith("Compta_"))
                                                    {
                                                        if (!Kvp.Key.StartsWith("Source_"))
                                                        {
                                                            if (!Kvp.Key.StartsWith("FamCom5"))
                                                            {
                                                                if (Kvp.Key != "TypeExploitationDoc")
                                                                {
                                                                    if (Kvp.Key != "Thumbnail")
                                                                    {
                                                                        if (!Kvp.Key.StartsWith("DocXport_"))
                                                                        {
                                                                            if (Kvp.Key != "IdCommercial")
                                                                            {
                                                                                if (Kvp.Key != "TotalHTDev")
                                                                                {
                                                                                    if (Kvp.Key != "TotalTTCDev")
                                                                                    {
                                                                                        if (!Kvp.Key.StartsWith("CodeTaxeAffaire"))
                                                                                        {
                                                                                            if (Kvp.Key != "IdDocumentOrigine")
                                                                                            {
                                                                                                // The caption comes from the first row of table i+1
                                                                                                // whose CodePied equals the field key; with no such
                                                                                                // row or table, the key itself becomes the text and
                                                                                                // no tooltip is set.
                                                                                                DataRow[] PRow = DS.Tables.Count > 1 + i ? DS.Tables[1 + i].Select(string.Format("CodePied = '{0}'", Kvp.Key)) : new DataRow[0];
                                                                                                // A node starts checked when the stored selection
                                                                                                // has a Name equal to the key or to its lower-case
                                                                                                // form, so selections saved in lower case still
                                                                                                // match.
                                                                                                DataRow[] DTRow = DT.Select(string.Format("Name='{0}' OR Name='{1}'", Kvp.Key, Kvp.Key.ToLower()));
                                                                                                Node N = new Node();
                                                                                                N.CheckBoxVisible = true;
                                                                                                N.Checked = (DTRow.Length > 0);
                                                                                                N.Text = PRow.Length > 0 ? PRow[0]["Libelle"].ToString() : Kvp.Key;
                                                                                                // Name always holds the field key, because OK saves
                                                                                                // N.Name as the identifier whatever caption is
                                                                                                // shown.
                                                                                                N.Name = Kvp.Key;
                                                                                                if (PRow.Length > 0)
                                                                                                {
                                                                                                    N.Tooltip = Kvp.Key;
                                                                                                }
                                                                                                int Index = T.Nodes.Add(N);
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    T.EndUpdate();
                    // The handler is attached only after the nodes are added with their initial
                    // Checked state, so filling the tree never sets FModified.
                    T.AfterCheck += new AdvTreeCellEventHandler(this.advTree1CPro_AfterCheck);
                    if (Globals.ApplicationKind != MercatorAppl.MFACT && Globals.ApplicationKind != MercatorAppl.MFD)
                        break;
                }
                // This hook runs only when the query returned data, after both trees are filled.
                if (this.FCustomizer != null && this.FCustomizer is RennoRio.ICustomizers.IFormLoadCustomizer)
                {
                    RennoRio.ICustomizers.IFormLoadCustomizer FormLoadCustomizer = (RennoRio.ICustomizers.IFormLoadCustomizer)this.FCustomizer;
                    FormLoadCustomizer.FormLoadCustomize(this);
                }
            }

        }

        /// <summary>
        /// Shared by both trees; any tick or untick counts as a change, even one that restores the
        /// original state.
        /// </summary>
        private void advTree1CPro_AfterCheck(object sender, AdvTreeCellEventArgs e)
        {
            this.FModified = true;
        }


        private void btCancel_Click(object sender, EventArgs e)
        {
            // Closing goes through FormClosing, so unsaved ticks still trigger the confirmation
            // prompt.
            this.Close();
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // With no change there is nothing to write and the form closes without opening a
            // connection or prompting.
            if (!this.FModified)
            {
                this.Close();
                return;
            }
            using (MercatorSqlConnection Cnx = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // Without a connection the method returns and the form stays open with its ticks
                // intact.
                if (Cnx.Connection == null)
                    return;
                using (SqlTransaction Xac = Cnx.Connection.BeginTransaction())
                {
                    using (SqlCommand cmd = new SqlCommand("", Cnx.Connection, Xac))
                    {
                        foreach (TypeVAEnum TypeVA in Enum.GetValues(typeof(TypeVAEnum)))
                        {
                            AdvTree T;
                            if (TypeVA == TypeVAEnum.Sale)
                            {
                                T = this.advTree1;
                            }
                            else
                            {
                                T = this.advTree1PRO;
                            }
                            // Rebuilt from scratch with the columns Load expects. For example, a
                            // checked node with key "Ref" and caption "Référence" becomes the row
                            // ("Référence_Libelle", "Ref").
                            DataTable DT = new DataTable("Node" + TypeVA.ToString());
                            DataColumn DC3 = DT.Columns.Add("Text", typeof(string));
                            DataColumn DC4 = DT.Columns.Add("Name", typeof(string));
                            foreach (Node N in T.Nodes)
                            {
                                if (N.Checked)
                                {
                                    DataRow DrV = DT.Rows.Add(N.Text + "_Libelle", N.Name);
                                }
                            }
                            // Each pass appends its own UPDATE to one command text, with a
                            // parameter named after the kind, for example @PSale, so both
                            // statements run in a single execution inside the transaction.
                            cmd.CommandText += string.Format(@"UPDATE Parametres SET Nodes = @P{0} WHERE TypeMercator = 'MVT' ", TypeVA);
                            cmd.Parameters.AddWithValue("@V" + TypeVA.ToString(), "Node" + TypeVA.ToString()).SqlDbType = SqlDbType.Char;
                            // An empty selection is stored as an empty string, which Load reads as
                            // no selection and shows with every box unchecked.
                            cmd.Parameters.AddWithValue("@P" + TypeVA.ToString(), DT.Rows.Count == 0 ? "" : Api.DataTableToXmlString(DT)).SqlDbType = SqlDbType.VarChar;
                            if (Globals.ApplicationKind != MercatorAppl.MFACT && Globals.ApplicationKind != MercatorAppl.MFD)
                                break;
                        }

                        // The customizer receives the finished command and the form, and may
                        // change both text and parameters before it runs in the transaction.
                        if (this.FCustomizer != null && this.FCustomizer is RennoRio.ICustomizers.ISqlCommandUpdater)
                        {
                            RennoRio.ICustomizers.ISqlCommandUpdater SqlCommandUpdater = (RennoRio.ICustomizers.ISqlCommandUpdater)this.FCustomizer;
                            SqlCommandUpdater.SqlCommandUpdate(cmd, this);
                        }

                        // On failure the transaction is rolled back and the form stays open with
                        // FModified still set, so the user can retry or cancel.
                        if (!Api.SqlExec(cmd))
                        {
                            Api.SafeRollback(Xac);
                            return;
                        }
                    }
                    Xac.Commit();
                    Cnx.Connection.Close();
                    Cnx.Connection.Dispose();
                    // Set before Close so FormClosing does not ask about discarding changes that
                    // were just committed.
                    this.FReturnOk = true;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Wired to advTree1 Resize, it keeps both buttons at fixed offsets from the form's right
        /// edge: a width of 400 puts Cancel at 115 and OK at 247.
        /// </summary>
        private void ListForm_Resize(object sender, EventArgs e)
        {
            this.btnCancel.Left = this.Width - 285;
            this.btnOk.Left = this.Width - 153;
        }

        /// <summary>
        /// The prompt appears only for unsaved changes; answering no cancels the close and keeps
        /// the form open.
        /// </summary>
        private void ListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.FModified)
                if (!this.FReturnOk)
                    if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8))) e.Cancel = true;
        }

        /// <summary>
        /// The close hook runs only when the customizer implements IFormClosedCustomizer, after the
        /// form has finished closing.
        /// </summary>
        private void ListForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.FCustomizer != null)
            {
                if (this.FCustomizer is RennoRio.ICustomizers.IFormClosedCustomizer)
                {
                    RennoRio.ICustomizers.IFormClosedCustomizer HamClosedCustomizer = (RennoRio.ICustomizers.IFormClosedCustomizer)this.FCustomizer;
                    HamClosedCustomizer.FormClosedCustomize(this);
                }
            }
        }
    }
}

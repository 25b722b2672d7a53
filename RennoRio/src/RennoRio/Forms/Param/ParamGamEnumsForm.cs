/*
 * Edits the values of the GAM enumerations stored in zdonment. The combo lists the enumerations
 * (the parent rows), and the grid shows the values of the selected one through a DataRelation that
 * links the parent's IDENT to the child's NOM. The Add, Insert and Delete menu items change _dtgam
 * only in memory, and _deletedcodes remembers which saved rows were removed. Saving runs all
 * deletes and then one upsert per row inside a single transaction, closes the form, and reloads
 * the category combos on open stock Sig forms. An optional customizer, created by reflection, can
 * rewrite the query, adjust every SQL command and hook into form load and close.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Sql = MercatorApi.Api;
using System.Data;
using MercatorApi;
using System.Data.SqlClient;
using RennoRio._BaseClasses;
using RennoRio.ICustomizers;
using RennoRio.MovableControls;
using RennoRio.Interfaces;
namespace RennoRio.Forms.Param
{
    public partial class ParamGamEnumsForm : BaseForm, IExternalForm
    {
        /// <summary>
        /// Set only after a successful commit, so ValueChanged returns false and FormClosing no
        /// longer asks to confirm the close that follows.
        /// </summary>
        private bool _save = false;
        /// <summary>
        /// The child table that holds the enumeration values of every GAM enumeration, not just the
        /// selected one. It stays null when loading fails early.
        /// </summary>
        private DataTable _dtgam;
        /// <summary>
        /// IDENT values of rows that were removed from _dtgam and already existed in the database.
        /// The delete pass of btnSave_Click uses them, because Rows.Remove leaves no Deleted row
        /// behind for RowState checks to find.
        /// </summary>
        private List<string> _deletedcodes = new List<string>();
        /// <summary>
        /// May be null, and every use checks for null first. The hooks it provides are found by
        /// testing for IStringUpdater, ISqlCommandUpdater, IFormLoadCustomizer and
        /// IFormClosedCustomizer.
        /// </summary>
        private object _customizer = _Divers.InstanciateObjectWithReflection(Table._PARAM_GAMENUM_FORM_HANDLER_LIBRARY, Table._PARAM_GAMENUM_FORM_HANDLER_LIBRARY_CLASSNAME);

        /// <summary>
        /// Grid
        /// </summary>
        public RennoRio.GridPro.DataGridViewXPro Grid
        {
            // The grid is exposed publicly, and the customizer hooks receive the form itself.
            get { return grid; }
        }
        /// <summary>
        /// ComboBox
        /// </summary>
        public DevComponents.DotNetBar.Controls.ComboBoxEx ComboBoxType
        {
            get { return comboBoxType; }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        public ParamGamEnumsForm()
        {
            // The minimum size and the touch registration are skipped when running in designer
            // mode.
            InitializeComponent();
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new System.Drawing.Size(433, 410);
                TouchControls.Add(panel1);
            }
            this.Text = _Divers.Iif_langue(Globals.Langue, "Enumérations", "Enumérations (EN)", "Enumérations");

            //******RequêteSql
            string query = @"select substring(zd.NOM,6,len(zd.NOM)) + ' (' + LOWER(SUBSTRING(zd.MAX,5,LEN(ZD.MAX))) + ')' as Text,zd.* from zdonment zd where zd.SUPPRIME<>'X' and RTRIM(zd.NOM) like 'GAM[0-9]%' order by zd.MAX";

            foreach (ApiLangues l in Enum.GetValues(typeof(ApiLangues)))
            {
                // Adds one LIB column per ApiLangues value. The query string is assembled in
                // pieces before the customizer gets the chance to rewrite it.
                query += string.Format(",zdonment.LIB{0} AS [LIB{0}]", l);
            }
            query += "\r\n";
            query += ",zdonment.NOM as [NOM] from zdonment where zdonment.NOM=@NOM";
            
            // An IStringUpdater customizer may replace the whole query text before it runs.
            if (_customizer != null && _customizer is IStringUpdater)
            {
                IStringUpdater updater = (IStringUpdater)_customizer;
                query = updater.StringUpdate(query);
            }
            DataSet ds = Api.Zselect(Globals.RepData, query);

            // The rest of the constructor expects at least three result tables. If the data is
            // missing or the parent table is empty, every input is disabled and the form stays
            // open but inert.
            if (ds == null || ds.Tables[2].Rows.Count == 0)
            {
                containerControlProPanelBottom.Enabled = false;
                grid.Enabled = false;
                ComboBoxType.Enabled = false;
                return;
            }

            // Tables[0] becomes the child (ZD) and Tables[2] the parent (ZDONMENT). Tables[1] is
            // read only later, for the maximum input lengths in its first row.
            Api.TrimEndDataSet(ds);
            ds.Tables[0].TableName = Table._ZD;
            ds.Tables[2].TableName = Table._ZDONMENT;
            _dtgam = ds.Tables[0];

            //RELATION
            DataRelation relation = null;
            try
            {
                // The parent IDENT must be a non-null primary key, and the child NOM must be
                // non-null, before the relation can be built. Any failure here is reported and
                // disables the form, just like missing data.
                ds.Tables[Table._ZDONMENT].Columns[Table._IDENT].AllowDBNull = false;
                ds.Tables[Table._ZDONMENT].PrimaryKey = new DataColumn[] { ds.Tables[Table._ZDONMENT].Columns[Table._IDENT] };
                ds.Tables[Table._ZD].Columns[Table._NOM].AllowDBNull = false;
                relation = new DataRelation("própriedadeassociation", ds.Tables[Table._ZDONMENT].Columns[Table._IDENT], ds.Tables[Table._ZD].Columns[Table._NOM]);
                ds.Relations.Add(relation);
            }
            catch (Exception ex)
            {
                Dialogs.Stop("problème de préparation de la grille des Sélecteurs : \r\n" + ex.Message + (ex.InnerException == null ? "" : "\r\n" + ex.InnerException.Message));
                containerControlProPanelBottom.Enabled = false;
                grid.Enabled = false;
                ComboBoxType.Enabled = false;
                return;
            }

            //accepte les valeurs rentrées
            ds.Tables[0].AcceptChanges();

            //BINDING SOURCE

            BindingSource bs_parent = new BindingSource();
            BindingSource bs_child = new BindingSource();

            //PARENT
            bs_parent.DataSource = relation.DataSet;
            // bs_child follows the relation from bs_parent. When the combo's selection moves, the
            // grid shows only the child rows whose NOM equals that parent's IDENT.
            bs_parent.DataMember = relation.ParentTable.TableName;
            bs_child.DataSource = bs_parent;
            bs_child.DataMember = relation.RelationName;

            // SelectedValue is the parent IDENT. This value is written into NOM on every new row
            // so that the row stays visible under the current enumeration.
            ComboBoxType.DataSource = bs_parent;
            ComboBoxType.ValueMember = Table._IDENT;
            ComboBoxType.DisplayMember = Table._GAM;

            //DataGridView
            grid.AutoGenerateColumns = false;
            // Lets the user add rows through the grid's new-row line. Those rows get their NOM
            // from SetEnumNomValues.
            grid.AllowUserToAddRows = true;
            grid.AllowFilter = false;
            grid.DataSource = bs_child;

            //COLUMNS
            //GAM par défaut
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = Table._GAM;
            column.HeaderText = _Divers.Iif_langue(Globals.Langue,"Libellé par défaut","Libellé par défaut (EN)","Libellé par défaut");
            column.Width = 150;
            column.DataPropertyName = Table._GAM;
            // The maximum length of the default label comes from the ZGAM value in the first row
            // of Tables[1].
            column.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0][Table._ZGAM]);
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns.Add(column);

            //Libelles pour les autres langues
            foreach (ApiLangues l in Enum.GetValues(typeof(ApiLangues)))
            {
                // A language column is created only when the child table actually has that LIB
                // column. Its length limit comes from the matching ZLIB column of Tables[1].
                if (ds.Tables[0].Columns.Contains(Table._LIB + l.ToString()))
                {
                    column = new DataGridViewTextBoxColumn();
                    column.Name = Table._LIB + l.ToString();
                    column.HeaderText = _Divers.Iif_langue(Globals.Langue, "Libellé par défaut", "Libellé par défaut (EN)", "Libellé par défaut") + " / " + l.ToString();
                    column.Width = 150;
                    column.DataPropertyName = Table._LIB + l.ToString();
                    column.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0][Table._ZLIB + l.ToString()]);
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                    int i = grid.Columns.Add(column);

                }
            }

            //IDENT
            int j = grid.Columns.Add(Table._IDENT, Table._IDENT);
            // IDENT and NOM are bound but hidden, so the grid carries the key and the parent link
            // without showing them.
            grid.Columns[Table._IDENT].DataPropertyName = Table._IDENT;
            grid.Columns[Table._IDENT].Visible = false;

            //NOM S_ENUM
            j = grid.Columns.Add(Table._NOM, Table._NOM);
            grid.Columns[Table._NOM].DataPropertyName = Table._NOM;
            grid.Columns[Table._NOM].Visible = false;

            // Fills NOM on the grid's new-row line, in the same way as the Add menu item.
            grid.DefaultValuesNeeded += new DataGridViewRowEventHandler(SetEnumNomValues);

            if (Globals.StyleName == "MediumBlue" || Globals.StyleName == "LightBlue")
                DrawLineBelowCaption = true;

            // Sizes the form to the total width of the grid columns defined above.
            _Divers.FitFormToGridWidth(this, grid);

        }

        /// <summary>
        /// Ajout de li'nformation NOM pour les lignes ajoutées
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetEnumNomValues(object sender, DataGridViewRowEventArgs e)
        {
            // Without the selected parent IDENT in NOM, a typed row would not match the relation
            // and would drop out of the filtered grid.
            e.Row.Cells[Table._NOM].Value = ComboBoxType.SelectedValue;
        }

        /// <summary>
        /// Au redimensionnecment formulaire
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParamGamEnumsForm_Resize(object sender, EventArgs e)
        {
            //fixer les bouttons  à droite
            btnSave.Left = this.Width - 285;
            // Keeps both buttons anchored to the right edge. With a width of 433, Save sits at 148
            // and Close at 280: each is 120 wide with a 12-pixel gap between them.
            btnClose.Left = this.Width - 153;
        }


        /// <summary>
        /// Boutton Ajouter 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonItemPro2_Execute(object sender, EventArgs e)
        {
            // Appends to the whole table. The row shows at the end of the current enumeration
            // because its NOM is the selected IDENT.
            DataRow datarow = _dtgam.NewRow();
            datarow[Table._NOM] = ComboBoxType.SelectedValue;
            _dtgam.Rows.Add(datarow);

        }

        /// <summary>
        /// Bouton inserer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonItemPro3_Execute(object sender, EventArgs e)
        {
            // With no selection, or when the selected grid row has no bound item (such as the
            // new-row line), the action falls back to appending.
            if (grid.SelectedCells == null || grid.SelectedCells.Count == 0) { buttonItemPro2_Execute(null, null); return; }
            DataRowView rowview = (DataRowView)grid.Rows[grid.SelectedCells[0].RowIndex].DataBoundItem;
            if (rowview == null) { buttonItemPro2_Execute(null, null); return; }

            if (grid.SelectedCells != null && grid.SelectedCells.Count > 0)
            {
                // The position is the row's index in the full _dtgam table, not its grid index.
                // Inserting at that index puts the new row just before the selected one.
                int position = Sql.DataRowIndexInDataTable(rowview.Row);
                if (position >= 0)
                {
                    if (position < _dtgam.Rows.Count)
                    {
                        DataRow datarow = _dtgam.NewRow();
                        datarow[Table._NOM] = ComboBoxType.SelectedValue;
                        _dtgam.Rows.InsertAt(datarow, position);
                        return;
                    }
                }
                // Appends whenever no valid table position was found.
                buttonItemPro2_Execute(null, null);
            }
        }

        /// <summary>
        /// BOUTON SUPPRIMER LIGNE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonItemPro1_Execute(object sender, EventArgs e)
        {
            if (grid.SelectedCells != null)
            {
                if (grid.SelectedCells.Count > 0)
                {
                    // Uses the row of the first selected cell, because MultiSelect is off.
                    DataRowView rowview = (DataRowView)grid.Rows[grid.SelectedCells[0].RowIndex].DataBoundItem;

                    if (rowview == null) return;
                    string ident = "";
                    if (rowview.Row[Table._IDENT] != DBNull.Value)
                        ident = rowview.Row[Table._IDENT].ToString();
                    // Rows without an IDENT were never saved, so they are simply dropped and
                    // nothing is queued for deletion.
                    if (ident != "") _deletedcodes.Add(ident);
                    _dtgam.Rows.Remove(rowview.Row);
                }
            }
        }

        /// <summary>
        /// Question de confirmation si changement non sauvé
        /// </summary>
        /// <returns></returns>
        private bool ValueChanged()
        {
            if (_save) return false;
            if (!btnSave.Enabled) return false;
            // Covers the failed-load case, where _dtgam is null and no binding was set, before the
            // loop reads _dtgam.
            if (grid.DataSource == null) return false;
            if (_deletedcodes.Count > 0) return true;
            // Removed rows are not in Rows any more, so deletions are detected only through
            // _deletedcodes above.
            foreach (DataRow datarow in _dtgam.Rows)
                if (datarow.RowState == DataRowState.Added || datarow.RowState == DataRowState.Modified)
                    return true;
            return false;
        }

        /// <summary>
        /// CLOSE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// SAUVER
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // With nothing to save, Save just closes the form.
            if (!ValueChanged())
            {
                this.Close();
                return;
            }

            MercatorSqlConnection sqlconn = new MercatorSqlConnection(Globals.RepDataValue, true);
            // If the connection cannot be opened, the method returns and the form stays open with
            // its edits intact.
            if (sqlconn.Connection == null) return;

            using (SqlTransaction tran = sqlconn.Connection.BeginTransaction())
            {
                //SUPPRESSION
                using (SqlCommand sqlcmd = new SqlCommand("delete from zdonment where IDENT= @code", sqlconn.Connection, tran))
                {
                    // One command is reused for every code. @code is added before each execution
                    // and cleared after it, so the parameter is never duplicated.
                    foreach (string code in _deletedcodes)
                    {
                        sqlcmd.Parameters.Add("@code", SqlDbType.Char, 10).Value = code;

                        // The customizer may adjust each delete command before it runs.
                        if (_customizer != null && _customizer is ISqlCommandUpdater)
                        {
                            ISqlCommandUpdater updater = (ISqlCommandUpdater)_customizer;
                            updater.SqlCommandUpdate(sqlcmd, this);
                        }

                        // The error text is set before each execution so that it names the code
                        // being processed.
                        Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue,
                            "SUPPRESSION DES ENUMERATIONS - Une enum n'a pu etre supprimé : ",
                            "SUPPRESSION DES ENUMERATIONS - Une enum code n'a pu etre supprimé (EN) : ",
                            "SUPPRESSION DES ENUMERATIONS - Une enum code n'a pu etre supprimé (EN) : ") + code;
                        // Any failed delete rolls back the whole transaction and leaves the form
                        // open. The _deletedcodes list is kept as it is.
                        if (!Api.SqlExec(sqlcmd))
                        {
                            Api.SafeRollback(tran);
                            sqlconn.Connection.Close();
                            sqlconn.Connection.Dispose();
                            return;
                        }
                        sqlcmd.Parameters.Clear();
                    }
                }

                //MAJ
                StringBuilder builder = new StringBuilder("UPDATE ZDONMENT SET MAX=@GAM,@LIB,DORDRE=@DORDRE where IDENT=@code\r\nif @@ROWCOUNT=0 insert into ZDONMENT (IDENT,NOM,MAX,DORDRE,@LIB\r\n) values (@code,@nomenum,@GAM,@DORDRE,@LIB )");
                foreach (ApiLangues l in Enum.GetValues(typeof(ApiLangues)))
                {
                    if (_dtgam.Columns.Contains(Table._LIB + l.ToString()))
                    {
                        // Each replacement writes the language column in front of the placeholder
                        // and keeps the placeholder, so further languages chain on. For one
                        // language L, the SET list becomes MAX=@GAM,_LIB+L=@LIBL,DORDRE=@DORDRE
                        // once the placeholders are stripped below.
                        builder.Replace(",@LIB,", "," + Table._LIB + l.ToString() + "=@LIB" + l.ToString() + ",@LIB,");
                        builder.Replace(",@LIB\r\n", "," + Table._LIB + l.ToString() + ",@LIB\r\n");
                        builder.Replace(",@LIB ", ",@LIB" + l.ToString() + ",@LIB ");
                    }
                }
                // Removes the leftover placeholders. With no language columns, this gives
                // MAX=@GAM,DORDRE=@DORDRE and the insert has no LIB columns.
                builder.Replace(",@LIB,", ",");
                builder.Replace(",@LIB\r\n", "\r\n");
                builder.Replace(",@LIB ", " ");
                using (SqlCommand sqlcmd = new SqlCommand(builder.ToString(), sqlconn.Connection, tran))
                {

                    //SAUVEGARDE
                    int n = 0;
                    // Every row of every enumeration in _dtgam is written, whatever its RowState.
                    foreach (DataRow datarow in _dtgam.Rows)
                    {
                        // Rows whose GAM is null or blank are skipped: they are neither written
                        // nor deleted, and they do not advance the order counter.
                        if (datarow[Table._GAM] != DBNull.Value)
                        {
                            if (datarow[Table._GAM].ToString().Trim() != "")
                            {
                                // n counts only the rows that are written, across the whole table.
                                // The third written row gets DORDRE "0000000003".
                                n++;
                                if (datarow[Table._IDENT] == DBNull.Value || datarow[Table._IDENT].ToString() == "")
                                    datarow[Table._IDENT] = Api.Ident();
                                sqlcmd.Parameters.Add("@code", SqlDbType.Char, 10).Value = datarow[Table._IDENT];
                                sqlcmd.Parameters.Add("@GAM", SqlDbType.Char).Value = datarow[Table._GAM];

                                sqlcmd.Parameters.Add("@DORDRE", SqlDbType.Char).Value = n.ToString().PadLeft(10, '0');
                                // NOM is used only by the insert branch, because the update never
                                // changes which enumeration a row belongs to.
                                sqlcmd.Parameters.Add("@nomenum", SqlDbType.Char).Value = datarow[Table._NOM];

                                foreach (ApiLangues l in Enum.GetValues(typeof(ApiLangues)))
                                {
                                    if (_dtgam.Columns.Contains(Table._LIB + l.ToString()))
                                    {
                                        // A null label is sent as an empty string.
                                        sqlcmd.Parameters.Add("@LIB" + l.ToString(), SqlDbType.Char).Value = (datarow[Table._LIB + l.ToString()] == DBNull.Value ? "" : datarow[Table._LIB + l.ToString()].ToString());
                                    }
                                }


                                if (_customizer != null && _customizer is ISqlCommandUpdater)
                                {
                                    ISqlCommandUpdater updater = (ISqlCommandUpdater)_customizer;
                                    updater.SqlCommandUpdate(sqlcmd, this);
                                }


                                Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue,
                                    "SUPPRISION DES ENUMERATIONS - Une énumération n'a pu être enregistré : ",
                                    "SUPPRISION DES ENUMERATIONS - Une énumération n'a pu être enregistré (EN) : ",
                                    "SUPPRISION DES ENUMERATIONS - Une énumération n'a pu être enregistré (EN) : ") + datarow[Table._GAM].ToString();
                                // A failed upsert rolls back the deletes as well, and the form
                                // stays open.
                                if (!Api.SqlExec(sqlcmd))
                                {
                                    Api.SafeRollback(tran);
                                    sqlconn.Connection.Close();
                                    sqlconn.Connection.Dispose();
                                    return;
                                }
                                sqlcmd.Parameters.Clear();
                            }
                        }
                    }


                    // The commit happens only after every delete and every upsert has succeeded.
                    tran.Commit();
                    sqlconn.Connection.Close();
                    sqlconn.Connection.Dispose();
                    //ACTUALISATION ICONE PARAM
                    if (Globals.TunnelInstance != null)
                    {
                        // Sends a request made of the numeric MMNEMO link type and the ENUM
                        // mnemonic.
                        string request = ((int)LinkTypeEnm.MMNEMO).ToString() + "/" + MenuMnemoEnm.ENUM.ToString();
                        Globals.TunnelInstance.DoCmd(request, true);
                    }


                    // _save is set before Close, so FormClosing does not ask to confirm. The combo
                    // refresh below still runs after Close returns.
                    _save = true;
                    this.Close();

                    #region MAJ DES COMBOSBOX
                    // Iterates over a snapshot of the open forms, so the loop does not depend on
                    // Application.OpenForms changing during the refresh.
                    Form[] openforms = new Form[Application.OpenForms.Count];
                    //liste des form réellement ouvert
                    int n2 = 0;
                    foreach (Form form in Application.OpenForms)
                    {
                        openforms[n2] = form;
                        n2++;
                    }

                    foreach (Form form in openforms)
                        if (form is Sig.SigForm)
                        {
                            Sig.SigForm cf = (Sig.SigForm)form;
                            // Records the form's state before the refresh, to tell user edits
                            // apart from changes caused by reloading the combos.
                            bool ismodified = cf.SigData.IsModified(cf); //ce form doit il être sauvegardé a la fin du traitement ?

                            // Only stock forms in normal mode with the filter button hidden have
                            // their category combos reloaded.
                            if (cf.Sig.Module == RennoRio.Sig._SigEnum.STOCK)
                                if (cf.Mode == RennoRio.Forms.Sig.SigClasses.SigFormMode.Normal && cf.FilterButton.Visible == false)
                                {
                                    for (int i = 1; i <= 9; i++)
                                    {
                                        // Handles the category sources DEEE_CATEGID1 through
                                        // DEEE_CATEGID9.
                                        List<Control> controls = cf.FindMovableControlsBySource("DEEE_CATEGID" + i.ToString());
                                        foreach (Control control in controls)
                                        {
                                            if (control is MovableComboBox)
                                            {
                                                MovableComboBox combobox = (MovableComboBox)control;
                                                // Each combo is reloaded with its form's current
                                                // category value as a parameter, and the previous
                                                // selection is then restored (null becomes "").
                                                object oldvalue = combobox.SelectedValue;
                                                List<MercatorSqlParam> param = new List<MercatorSqlParam>();
                                                param.Add(new MercatorSqlParam(Table._C_STOCK_STOCK_ID, cf.DataSourceRow["DEEE_CATEGID"+i.ToString()], System.Data.SqlDbType.Char));
                                                combobox.PopulateList(cf.Sig.Module.ToString(), param);
                                                combobox.SelectedValue = (oldvalue == null ? "" : oldvalue);
                                            }

                                        }
                                    }
                                }

                            //releverouille les formulaires ouverts non modifiées
                            if (cf.SigData.IsModified(cf) && !ismodified)
                                cf.DataSource.AcceptChanges();


                        }
                    #endregion
                }
            }
        }

        /// <summary>
        /// SAVE DE FERMETURE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParamGamEnumsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks for confirmation only when there are unsaved changes. Answering no cancels the
            // close, and answering yes closes without saving.
            if (ValueChanged())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Au chargement du formulaire
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParamGamEnumsForm_Load(object sender, EventArgs e)
        {
            
            // Matches the top panel's background to the form's current back colour.
            if(panel1!=null) panel1.BackColor = this.BackColor;

            // Gives the customizer a hook after the form has loaded.
            if (_customizer != null)
            {
                if (_customizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer customer = (IFormLoadCustomizer)_customizer;
                    customer.FormLoadCustomize(this);
                }
            }

        }

        /// <summary>
        /// Apres la fermeture du formulaire
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParamGamEnumsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Gives the customizer a hook after the form has closed.
            if (_customizer != null)
            {
                if (_customizer is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer customer = (IFormClosedCustomizer)_customizer;
                    customer.FormClosedCustomize(this);
                }
            }
        }

        void IExternalForm.Close()
        {
            // The explicit IExternalForm members just forward to the form's own Close and Name.
            this.Close();
        }

        string IExternalForm.Name { get { return this.Name; } set { this.Name = value; } }       

    }
}

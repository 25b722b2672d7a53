/*
 * Edits the quick function key settings stored in the ParamToucheSpeciale table through a grid
 * bound to one DataTable. The constructor loads the rows and builds the columns; the Majuro flag
 * decides whether the action is a plain text column or a button that opens an editor. Row
 * deletions are queued in SupprListeIdent, and the save handler writes them and the added or
 * changed rows in one transaction. After a successful commit it rebuilds the global key map in
 * Majuro mode. An optional customizer object can rewrite the query and each command, and runs at
 * load and close.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using RennoRio.Interfaces;
using RennoRio.ICustomizers;

namespace RennoRio.Forms.Param
{
    public class ParamTouchesForm : RennoRio._BaseClasses.BaseForm, IExternalForm
    {
        /// <summary>
        /// Set only after a successful commit, so that the close that follows skips the
        /// unsaved-changes prompt even though the rows still show as Added or Modified.
        /// </summary>
        private bool m_valider = false;
        private IContainer components;
        private RennoRio.BoutonsPro.BleuPro bottomPanel;
        private RennoRio.BoutonsPro.ButtonXPro buttonMore;
        private RennoRio.BoutonsPro.ButtonItemPro buttonDeleteRow;
        private RennoRio.BoutonsPro.ButtonItemPro buttonAddRow;
        private RennoRio.BoutonsPro.ButtonXPro buttonCancel;
        private RennoRio.BoutonsPro.ButtonXPro buttonValid;
        private RennoRio.GridPro.DataGridViewXPro grid;
        /// <summary>
        /// Guids of deleted rows that came from the database. They are needed because
        /// DataRowCollection.Remove drops the row from the table entirely, so no Deleted row state
        /// is left to find at save time.
        /// </summary>
        private List<string> SupprListeIdent = new List<string>();

        /// <summary>
        /// May be null. Every hook below tests for null and for the interface it needs before
        /// calling it, so each customizer interface is optional.
        /// </summary>
        private object customizer = _Divers.InstanciateObjectWithReflection("xCnhosSibCtoImkoi", "mnUniersdz.IcouiCan.aStilmustomzer");

        public ParamTouchesForm()
        {
            InitializeComponent();

            // The minimum size is set only at run time, leaving the form free to resize in the
            // designer.
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new Size(433, 410);
            }

            this.Text = _Divers.Iif_langue(Globals.Langue, "Touches rapides", "Teclas rápidas", "Quick function keys");

            string RequeteSql;
            // The two queries differ only in the fourth column: the raw Action text without
            // Majuro, or NumeroPlan for Majuro. The grid columns built below must match these
            // aliases.
            if (Globals.IsMajuroFlag == false)
            {
                RequeteSql = "SELECT Nom as COL_lib2,Code as Ident,TexteDechiffrage as Action,Action as Action2,Image as Image1,Guid FROM ParamToucheSpeciale ORDER BY Nom";
            }
            else
            {
                RequeteSql = "SELECT Nom as COL_lib2,Code as Ident,TexteDechiffrage as Action,NumeroPlan as NumeroPlan2,Image as Image1,Guid FROM ParamToucheSpeciale ORDER BY Nom";
            }

            ICustomizers.IStringUpdater StringUpdater;
            // The customizer can rewrite the whole query before it runs. Any rewrite must still
            // return the aliases the columns bind to.
            if (customizer != null && customizer is ICustomizers.IStringUpdater)
            {
                StringUpdater = (ICustomizers.IStringUpdater)customizer;
                RequeteSql = StringUpdater.StringUpdate(RequeteSql);
            }

            // If the select fails, the panel and grid are disabled and the constructor returns
            // before any column exists. Because the Valid button sits in the disabled panel, its
            // Enabled reads false, so IsVirgin lets the form close without a prompt.
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, RequeteSql);
            if (ds == null)
            {
                this.bottomPanel.Enabled = false;
                this.grid.Enabled = false;
                return;
            }

            // The trimming is accepted right away so that it does not leave rows marked Modified.
            // Without this step IsVirgin would report changes the user never made.
            MercatorApi.Api.TrimEndDataSet(ds);
            ds.Tables[0].AcceptChanges();

            this.grid.AutoGenerateColumns = false;
            // This overrides the designer setting, so the grid shows a new-row line. That
            // placeholder is why the delete handler compares the selected index with the table's
            // row count.
            this.grid.AllowUserToAddRows = true;
            this.grid.AllowFilter = false;
            this.grid.DataSource = ds.Tables[0];

            DataGridViewTextBoxColumn col1 = new DataGridViewTextBoxColumn();
            col1.Name = "COL_lib2";
            col1.HeaderText = _Divers.Iif_langue(Globals.Langue, "Description", "Descripción", "Description");
            col1.Width = 150;
            col1.DataPropertyName = "COL_lib2";
            // The maximum input lengths come from the first row of the second table in the result.
            // The query, after any customizer rewrite, must yield that table with LONGUEUR,
            // LONGCODE and LONGUEUR2, or this indexing throws.
            col1.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["LONGUEUR"]);
            col1.SortMode = DataGridViewColumnSortMode.NotSortable;
            int tmp1 = this.grid.Columns.Add(col1);

            RennoRio.GridPro.DataGridViewUpperCaseTextBoxColumn col2 = new RennoRio.GridPro.DataGridViewUpperCaseTextBoxColumn();
            col2.Name = "Ident";
            col2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Touche", "Tecla", "Button");
            col2.Width = 90;
            col2.DataPropertyName = "Ident";
            col2.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["LONGCODE"]);
            col2.SortMode = DataGridViewColumnSortMode.NotSortable;
            int tmp2 = this.grid.Columns.Add(col2);

            if (Globals.IsMajuroFlag == false)
            {
                DataGridViewTextBoxColumn col3 = new DataGridViewTextBoxColumn();
                col3.Name = "Action";
                col3.HeaderText = _Divers.Iif_langue(Globals.Langue, "Frappe simulée", "Frappe simulée", "Action");
                col3.Width = 350;
                col3.DataPropertyName = "Action";
                col3.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["LONGUEUR2"]);
                col3.SortMode = DataGridViewColumnSortMode.NotSortable;
                this.grid.Columns.Add(col3);
            }
            else
            {
                // In Majuro mode the Action column is an unbound button. The script, plan id and
                // compiled image live in the hidden bound columns Action2, NumeroPlan2 and Image1,
                // which keeps them in the DataRow for saving.
                RennoRio.GridPro.DataGridViewHidableButtonXColumn col3 = new RennoRio.GridPro.DataGridViewHidableButtonXColumn();
                col3.Name = "Action";
                col3.HeaderText = "";
                col3.Image = _Divers.ImageFromResource("RennoRio.FormulairesBureau.Param.openFile.png");
                col3.Width = 34;
                int tmp3 = this.grid.Columns.Add(col3);
                int tmp4 = this.grid.Columns.Add("Action2", "Action2");
                this.grid.Columns["Action2"].DataPropertyName = "Action2";
                this.grid.Columns["Action2"].Visible = false;
                int tmp5 = this.grid.Columns.Add("NumeroPlan2", "NumeroPlan2");
                this.grid.Columns["NumeroPlan2"].DataPropertyName = "NumeroPlan2";
                this.grid.Columns["NumeroPlan2"].Visible = false;
                int tmp6 = this.grid.Columns.Add("Image1", "Image1");
                this.grid.Columns["Image1"].DataPropertyName = "Image1";
                this.grid.Columns["Image1"].Visible = false;

                // Key validation and the editor button are wired only in Majuro mode, since only
                // then is the key text parsed into the runtime map.
                this.grid.CellValidating += new DataGridViewCellValidatingEventHandler(this.grid_CellValidating);
                this.grid.CellSuperClick += new RennoRio.GridPro.CellSuperClickHandler(this.grid_CellSuperClick);
            }

            // The Guid is always bound but hidden. It is the key for deletes and Majuro updates,
            // and it is filled in on save for new rows.
            int tmp7 = this.grid.Columns.Add("Guid", "Guid");
            this.grid.Columns["Guid"].DataPropertyName = "Guid";
            this.grid.Columns["Guid"].Visible = false;

            _Divers.FitFormToGridWidth((Form)this, this.grid);
        }

        /// <summary>
        /// Lets code that holds this form, such as the customizer hooks that receive it, reach the
        /// grid.
        /// </summary>
        public RennoRio.GridPro.DataGridViewXPro Grid
        {
            get
            {
                return this.grid;
            }
        }

        private void ParamToucheSpeciale_Resize(object sender, EventArgs e)
        {
            // The buttons are kept at fixed offsets from the right edge. At the minimum width of
            // 433, Cancel lands at 148 and Valid at 280, 12 pixels apart for 120-pixel buttons.
            this.buttonCancel.Left = this.Width - 285;
            this.buttonValid.Left = this.Width - 153;
        }

        private void buttonAdd_Execute(object sender, System.EventArgs e)
        {
            // Adds a blank row with state Added. It is saved only once its description is filled
            // in.
            DataTable dt = (DataTable)this.grid.DataSource;
            dt.Rows.Add(dt.NewRow());
        }

        private void buttonDelete_Execute(object sender, System.EventArgs e)
        {
            DataTable dt = (DataTable)this.grid.DataSource;
            if (this.grid.SelectedCells != null)
            {
                if (this.grid.SelectedCells.Count > 0)
                {
                    // Grid row indexes are used directly as table indexes. This holds because
                    // every column is set to NotSortable; an index equal to the count is the
                    // new-row line and is skipped.
                    if (this.grid.SelectedCells[0].RowIndex < dt.Rows.Count)
                    {
                        string sIdent = "";
                        if (dt.Rows[this.grid.SelectedCells[0].RowIndex]["Guid"] != System.DBNull.Value)
                            sIdent = dt.Rows[this.grid.SelectedCells[0].RowIndex]["Guid"].ToString();

                        // A row never saved has no Guid and needs no SQL delete, so it is only
                        // removed from the table.
                        if (sIdent != "")
                        {
                            this.SupprListeIdent.Add(sIdent);
                        }

                        dt.Rows.Remove(dt.Rows[this.grid.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when there is nothing to save: after a save, when the form is disabled, or
        /// when there is no data. It returns false when deletions are queued or any row is Added or
        /// Modified.
        /// </summary>
        private bool IsVirgin()
        {
            if (m_valider) return true;
            if (!this.buttonValid.Enabled)
                return true;

            if (this.grid.DataSource == null)
                return true;
            if (this.SupprListeIdent.Count > 0)
                return false;

            DataTable dt = (DataTable)this.grid.DataSource;
            foreach (DataRow dr in dt.Rows)
            {
                if ((dr.RowState == DataRowState.Added) || (dr.RowState == DataRowState.Modified))
                    return false;
            }
            return true;
        }

        private void buttonCancel_Execute(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// When nothing changed, the form just closes. Otherwise the whole save runs in one
        /// transaction, and any failed command rolls back and returns with the form still open.
        /// </summary>
        private void buttonValid_Execute(object sender, System.EventArgs e)
        {
            if (this.IsVirgin())
            {
                this.Close();
                return;
            }

            DataTable dt = (DataTable)this.grid.DataSource;
            // If no connection can be opened, the handler returns silently and the edits stay in
            // the grid.
            MercatorApi.MercatorSqlConnection connection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
            if (connection.Connection == null)
            {
                return;
            }

            // Deletions run before writes within the same transaction. In Majuro mode each queued
            // Guid deletes its row by key.
            using (SqlTransaction transaction = connection.Connection.BeginTransaction())
            {
                // Partie suppression
                using (SqlCommand cmd = new SqlCommand("DELETE FROM ParamToucheSpeciale" + ((Globals.IsMajuroFlag == true) ? " WHERE (Guid = @param1)" : ""), connection.Connection, transaction))
                {
                    foreach (string s in this.SupprListeIdent)
                    {
                        // One command object is reused for every Guid. Its parameters are cleared
                        // after each run so @param1 can be added again on the next pass.
                        cmd.Parameters.Add("@param1", SqlDbType.Char, 10).Value = s;
                        // The message is set before each run, so a failure reported by SqlExec
                        // names the key that failed.
                        MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "La suppression du paramétrage de la touche rapide n'a pas pu se réaliser : ",
                                                                 "La eliminación del parámetro de la tecla rápida no se pudo lograr: ",
                                                                 "deleting the quick function key parameter could not be performed: ") + s;
                        if (!MercatorApi.Api.SqlExec(cmd))
                        {
                            MercatorApi.Api.SafeRollback(transaction);
                            connection.Connection.Close();
                            connection.Connection.Dispose();
                            return;
                        }
                        cmd.Parameters.Clear();
                    }
                }

                // Partie écriture
                string sRequeteSql = "SELECT Guid,Nom,Code,TexteDechiffrage,Action,Image FROM ParamToucheSpeciale ";
                if (Globals.IsMajuroFlag == true)
                    sRequeteSql = sRequeteSql + "WHERE (Guid = @param1)";

                using (SqlCommand cmd = new SqlCommand(sRequeteSql, connection.Connection, transaction))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // A row is written only if it has a non-blank description and was added or
                        // changed. Rows loaded and left alone are skipped, and so are blank new
                        // rows.
                        if (dr["COL_lib2"] != System.DBNull.Value)
                            if (dr["COL_lib2"].ToString().Trim() != "")
                                if ((dr.RowState == DataRowState.Added) || (dr.RowState == DataRowState.Modified))
                                {
                                    // New rows get their Guid here before the parameters are
                                    // built, so @param1, @param5 and the later key map all see the
                                    // same value.
                                    if ((dr["Guid"] == System.DBNull.Value) || (dr["Guid"].ToString() == ""))
                                    {
                                        // In Majuro mode the first character of the generated
                                        // identifier is replaced by "B". For example, a
                                        // ten-character "X123456789" becomes "B123456789", which
                                        // keeps the length that the Char(10) parameter expects.
                                        dr["Guid"] = (Globals.IsMajuroFlag == true) ? "B" + MercatorApi.Api.Ident().Substring(1) : MercatorApi.Api.Ident();
                                    }

                                    cmd.Parameters.Add("@param1", SqlDbType.Char, 10).Value = dr["Guid"];
                                    cmd.Parameters.Add("@param2", SqlDbType.Char).Value = dr["COL_lib2"];
                                    cmd.Parameters.Add("@param3", SqlDbType.Char).Value = (dr["Ident"] == System.DBNull.Value) ? "" : dr["Ident"];
                                    if (Globals.IsMajuroFlag == false)
                                        cmd.Parameters.Add("@param4", SqlDbType.Char).Value = (dr["Action"] == System.DBNull.Value) ? "" : dr["Action"];
                                    else
                                    {
                                        cmd.Parameters.Add("@param4", SqlDbType.Char).Value = "TOUCHE_SPECIALE";
                                        // "GUID:" plus a ten-character Guid gives 15 characters,
                                        // which fits the 20-character parameter.
                                        cmd.Parameters.Add("@param5", SqlDbType.Char, 20).Value = "GUID:" + dr["Guid"].ToString();
                                        cmd.Parameters.Add("@param6", SqlDbType.Char, 36).Value = dr["NumeroPlan2"];
                                        cmd.Parameters.Add("@param7", SqlDbType.Text).Value = dr["Action2"];
                                        cmd.Parameters.Add("@param8", SqlDbType.Image).Value = dr["Image1"];
                                    }

                                    ICustomizers.ISqlCommandUpdater SqlCommandUpdater;
                                    // The customizer gets the command with all parameters set and
                                    // can change its text or parameters before it runs.
                                    if (customizer != null && customizer is ICustomizers.ISqlCommandUpdater)
                                    {
                                        SqlCommandUpdater = (ICustomizers.ISqlCommandUpdater)customizer;
                                        SqlCommandUpdater.SqlCommandUpdate(cmd, this);
                                    }

                                    MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "L'enregistrement du paramétrage de la touche rapide n'a pas pu se réaliser : ",
                                                                             "La grabación del parámetro de la tecla rápida no se pudo lograr: ",
                                                                             "saving the quick function key parameter could not be performed: ") + dr["COL_lib2"].ToString();
                                    if (!MercatorApi.Api.SqlExec(cmd))
                                    {
                                        MercatorApi.Api.SafeRollback(transaction);
                                        connection.Connection.Close();
                                        connection.Connection.Dispose();
                                        return;
                                    }
                                    cmd.Parameters.Clear();
                                }
                    }
                }

                // The connection is closed only after the commit. The steps below touch only
                // memory and other components, so they run only after a successful save.
                transaction.Commit();
                connection.Connection.Close();
                connection.Connection.Dispose();

                // Tells the tunnel that ParamToucheSpeciale changed, so it can pick up the new
                // settings.
                if (Globals.TunnelInstance != null)
                    Globals.TunnelInstance.DoCmd("ParamToucheSpeciale", true);

                // The runtime key map is rebuilt from the whole table and not just the saved rows.
                // Only rows with a key text, an Image1 value and a key that parses to something
                // other than Keys.None are entered.
                if (Globals.IsMajuroFlag == true)
                {
                    if (Globals.FunctionKeysMajuroMap != null)
                    {
                        Globals.FunctionKeysMajuroMap.Clear();
                        foreach (DataRow dr in dt.Rows)
                        {
                            if ((dr["Ident"] != System.DBNull.Value) && (dr["Ident"].ToString() != ""))
                                if (dr["Image1"] != System.DBNull.Value)
                                {
                                    Keys kFrappeSimulee = _Divers.ParseKeys(dr["Ident"].ToString());
                                    if (kFrappeSimulee != Keys.None)
                                    {
                                        // When two rows map to the same key, the first row in
                                        // table order wins. Rows load sorted by Nom, and added
                                        // rows sit at the end.
                                        if (!Globals.FunctionKeysMajuroMap.ContainsKey(kFrappeSimulee))
                                        {
                                            Globals.FunctionKeysMajuroMap.Add(kFrappeSimulee, new RennoRio._BaseClasses.FunctionKeyDescriptor(
                                                                                                       dr["Guid"].ToString(), dr["COL_lib2"].ToString(), dr["Ident"].ToString(), kFrappeSimulee, (byte[])dr["Image1"], dr["NumeroPlan2"].ToString()));
                                        }
                                    }
                                }
                        }
                    }
                }
                // Set before Close so that FormClosing sees IsVirgin as true and does not prompt.
                m_valider = true;
                this.Close();
            }
        }

        /// <summary>
        /// Every way of closing passes through here, including Cancel and IExternalForm.Close.
        /// Answering no to the message keeps the form and its unsaved edits open.
        /// </summary>
        private void ParamToucheSpeciale_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (!IsVirgin())
            {
                if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                    e.Cancel = true;
            }
        }

        private void ParamToucheSpeciale_Load(object sender, EventArgs e)
        {
            // The load hook runs after the constructor has built the columns, so a customizer can
            // adjust the finished grid.
            if (customizer != null)
            {
                if (customizer is ICustomizers.IFormLoadCustomizer)
                {
                    ICustomizers.IFormLoadCustomizer FormLoadCustomizer = (ICustomizers.IFormLoadCustomizer)customizer;
                    FormLoadCustomizer.FormLoadCustomize(this);
                }
            }
        }

        private void ParamToucheSpeciale_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (customizer != null && customizer is ICustomizers.IFormClosedCustomizer)
            {
                ICustomizers.IFormClosedCustomizer FormClosedCustomizer = (ICustomizers.IFormClosedCustomizer)customizer;
                FormClosedCustomizer.FormClosedCustomize(this);
            }
        }

        // Méthode appelé lors d'une validation d'une cellule
        private void grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only cells in the key column are checked. Empty text is accepted, but any other text
            // must parse to a key other than Keys.None, or the cell keeps focus.
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (this.grid.Columns[e.ColumnIndex].Name == "Ident")
                    {
                        if (e.FormattedValue != null)
                        {
                            if (e.FormattedValue != System.DBNull.Value)
                            {
                                if (e.FormattedValue.ToString() != "")
                                {
                                    Keys kTouche = _Divers.ParseKeys(e.FormattedValue.ToString());
                                    e.Cancel = (kTouche == Keys.None);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Méthode appelé lors d'un clique sur une cellule
        private void grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (this.grid.Columns[e.ColumnIndex].Name == "Action")
                    {
                        // A row with no script yet is seeded with the template embedded as a
                        // resource, so the editor never opens on an empty value.
                        if ((grid.Rows[e.RowIndex].Cells["Action2"].Value == null) || (grid.Rows[e.RowIndex].Cells["Action2"].Value == System.DBNull.Value) || (grid.Rows[e.RowIndex].Cells["Action2"].Value.ToString() == ""))
                        {
                            using (Stream image = Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.FormulairesBureau.Param." + "Décor 8.xslt"))
                            {
                                using (StreamReader reader = new StreamReader(image))
                                {
                                    this.grid.Rows[e.RowIndex].Cells["Action2"].Value = reader.ReadToEnd();
                                }
                            }
                        }
                        // The editor opens modally, owned by Globals.iw. Cancelling leaves the
                        // row's three hidden values as they were.
                        RennoRio.MovableControls.Tools.PropertyGridCsForm OutilPropriete = new RennoRio.MovableControls.Tools.PropertyGridCsForm(RennoRio.MovableControls.Tools.PropertyGridCsForm.PropertyGridCsFormEnum.Touch);
                        OutilPropriete.Value = grid.Rows[e.RowIndex].Cells["Action2"].Value.ToString();
                        DialogResult result = OutilPropriete.ShowDialog(Globals.iw);
                        if (OutilPropriete.DialogResult != DialogResult.OK)
                            return;

                        // On OK, the editor's plan Guid, script text and compiled assembly bytes
                        // go into the hidden columns. The save writes them as @param6, @param7 and
                        // @param8, and the key map needs Image1.
                        this.grid.Rows[e.RowIndex].Cells["NumeroPlan2"].Value = OutilPropriete.Guid;
                        this.grid.Rows[e.RowIndex].Cells["Action2"].Value = OutilPropriete.Value;
                        this.grid.Rows[e.RowIndex].Cells["Image1"].Value = OutilPropriete.CompiledAssembly;
                    }
                }
            }
        }

        #region IExternalForm Members

        /// <summary>
        /// The interface members are explicit and forward to the form itself. Closing through the
        /// interface therefore still runs the unsaved-changes check in FormClosing.
        /// </summary>
        void RennoRio.Interfaces.IExternalForm.Close()
        {
            this.Close();
        }

        string RennoRio.Interfaces.IExternalForm.Name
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

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The grid was created with that
            // container, and the other controls are released by the base form.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container(); System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle(); System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle(); System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RennoRio.Forms.Param.ParamTouchesForm));
            this.bottomPanel = new RennoRio.BoutonsPro.BleuPro();
            this.buttonValid = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonCancel = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonMore = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonDeleteRow = new RennoRio.BoutonsPro.ButtonItemPro();
            this.buttonAddRow = new RennoRio.BoutonsPro.ButtonItemPro();
            this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            this.bottomPanel.Controls.Add(this.buttonValid);
            this.bottomPanel.Controls.Add(this.buttonCancel);
            this.bottomPanel.Controls.Add(this.buttonMore);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 316);
            this.bottomPanel.MaximumSize = new System.Drawing.Size(0, 0);
            this.bottomPanel.MinimumSize = new System.Drawing.Size(0, 0);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.PrefUserName = null;
            this.bottomPanel.Size = new System.Drawing.Size(417, 58);
            this.bottomPanel.TabIndex = 1;
            this.buttonValid.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonValid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.buttonValid.Image = ((System.Drawing.Image)(Dialogs2.Resources2.saveclose32));
            this.buttonValid.Location = new System.Drawing.Point(278, 5);
            this.buttonValid.Name = "buttonValid";
            this.buttonValid.Size = new System.Drawing.Size(120, 48);
            this.buttonValid.SubItemsExpandWidth = 16;
            this.buttonValid.TabIndex = 4;
            this.buttonValid.Text = "Enregistrer";
            this.buttonValid.TextE = "Save";
            this.buttonValid.TextN = "Guardar";
            this.buttonValid.Click += new System.EventHandler(this.buttonValid_Execute);
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.buttonCancel.Image = ((System.Drawing.Image)(Dialogs2.Resources2.cancelnoclose32));
            this.buttonCancel.Location = new System.Drawing.Point(144, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(120, 48);
            this.buttonCancel.SubItemsExpandWidth = 16;
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Quitter";
            this.buttonCancel.TextE = "Quit";
            this.buttonCancel.TextN = "Salir";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Execute);
            this.buttonMore.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.buttonMore.Image = ((System.Drawing.Image)(Dialogs2.Resources2.wrem32));
            this.buttonMore.Location = new System.Drawing.Point(12, 5);
            this.buttonMore.Name = "buttonMore";
            this.buttonMore.Size = new System.Drawing.Size(120, 48);
            this.buttonMore.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonDeleteRow,
            this.buttonAddRow});
            this.buttonMore.SubItemsExpandWidth = 16;
            this.buttonMore.TabIndex = 1;
            this.buttonMore.Text = "&Plus d'options";
            this.buttonMore.TextE = "Details";
            this.buttonMore.TextN = "Más detalles";
            this.buttonDeleteRow.GlobalItem = false;
            this.buttonDeleteRow.Image = ((System.Drawing.Image)(Dialogs2.Resources2.wrem16));
            this.buttonDeleteRow.Image32 = Dialogs2.Resources2.wrem32;
            this.buttonDeleteRow.Name = "buttonDel";
            this.buttonDeleteRow.Text = "&Plus d'options";
            this.buttonDeleteRow.TextE = "Delete Line";
            this.buttonDeleteRow.TextN = "Borrar líneas";
            this.buttonDeleteRow.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.buttonDelete_Execute);
            this.buttonAddRow.GlobalItem = false;
            this.buttonAddRow.Image = ((System.Drawing.Image)(Dialogs2.Resources2.wadd16));
            this.buttonAddRow.Image32 = Dialogs2.Resources2.wadd32;
            this.buttonAddRow.Name = "buttonAdd";
            this.buttonAddRow.Text = "Ajouter une ligne";
            this.buttonAddRow.TextE = "Details";
            this.buttonAddRow.TextN = "Más detalles";
            this.buttonAddRow.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.buttonAdd_Execute);
            this.grid.AllowFilter = false;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.AutoEnterPressedIgnoredColumns = null;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = dataGridViewCellStyle2;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.GridColor = System.Drawing.Color.FromArgb(((System.Byte)(208)), ((System.Byte)(215)), ((System.Byte)(229)));
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.PrefUserName = null;
            this.grid.Size = new System.Drawing.Size(417, 316);
            this.grid.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(417, 374);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.bottomPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamToucheSpeciale";
            this.Text = "Touches rapides";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParamToucheSpeciale_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ParamToucheSpeciale_FormClosed);
            this.Load += new System.EventHandler(this.ParamToucheSpeciale_Load);
            this.Resize += new System.EventHandler(this.ParamToucheSpeciale_Resize);
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Edits a list of filter codes, captions and, from version 860, zoom values for each signet
 * module, stored in the _SIGFILTRE table. On load the form adjusts the table schema once per
 * session, then runs one batched query that returns a table of column lengths followed by one
 * table per module in registry order. CreatePage binds one grid per module table on its own tab.
 * Row commands edit the shared DataSet in memory only. Validate deletes the table's rows and
 * rewrites every non-blank row inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Sig;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;


namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Every handler relies on one mapping: tab page n shows dsSig.Tables[n + 1], and both follow
    /// the order of _SigsStatic.SigRegistry.
    /// </summary>
    public class ParamSigFiltersForm : BaseForm, IExternalForm
    {
        /// <summary>
        /// The minimum size is applied only outside design mode. The title is picked from three
        /// language variants through Iif_langue.
        /// </summary>
        public ParamSigFiltersForm()
            : base("ParamSigFiltersForm")
        {
            InitializeComponent();

            if (!Globals.DesignModeFlag)
            {
                MinimumSize = new System.Drawing.Size(433, 410);
            }

            Text = _Divers.Iif_langue(Globals.Langue, "Noms des filtres des signets pour du texte libre", "Filters name of signet with free text", "Name of filters of signets");
        }


        /// <summary>
        /// Set only after a committed save, so that gridModified returns false and the Close that
        /// follows does not prompt.
        /// </summary>
        private bool m_bSaved = false;

        /// <summary>
        /// Table 0 holds the column byte lengths; tables 1..n hold one module each. It stays null
        /// until Load succeeds.
        /// </summary>
        private System.Data.DataSet dsSig = null;

        /// <summary>
        /// Needed because DataRowCollection.Remove deletes the row and accepts the change, so a
        /// removed row leaves no RowState for gridModified to find.
        /// </summary>
        private bool _bChanged = false;

        private BleuPro bleuPro1;
        private ButtonXPro bValidate;
        private ButtonXPro bAnnuler;
        private ButtonXPro bLignes;
        private ButtonItemPro tiRAZ;
        private ButtonItemPro tiAdd;
        private TabControlClassic tabSig;
        private ButtonItemPro tiAddChild;

        /// <summary>
        /// The load and close handlers use this object only when it is not null and implements the
        /// matching customizer interface.
        /// </summary>
        private object m_objAssemblyCustomizer = _Divers.InstanciateObjectWithReflection("", "");


        /// <summary>
        /// Any early return disables bleuPro1, which holds the buttons. gridModified then returns
        /// false, so the form closes without prompting or saving.
        /// </summary>
        private void ParamSigFiltersForm_Load(object sender, EventArgs e)
        {
            if (Globals.VersionNumber < 850)
            {
                bleuPro1.Enabled = false;
                return;
            }

            string strSQL;

            // Makes Intitule nullable once per session. On SQL major versions below 9 the type is
            // CHAR(50) instead of VARCHAR(50).
            if (!Globals.SigFiltersFlag)
            {
                strSQL = "ALTER TABLE _SIGFILTRE ALTER COLUMN Intitule VARCHAR(50) NULL";
                if (Globals.SqlMajorVersion < 9)
                {
                    strSQL = strSQL.Replace("VARCHAR(50)", "CHAR(50)");
                }
                using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(strSQL))
                {
                    if (!Api.SqlExec(Globals.RepDataValue, cmd))
                    {
                        this.bleuPro1.Enabled = false;
                        return;
                    }
                }

            }
            // Reached only when the ALTER succeeded or had already been done in this session.
            Globals.SigFiltersFlag = true;

            if (Globals.VersionNumber >= 860)
            {
                //Comme on ne savait pas le vérifier / créer dans la DB, on le fait ici...
                if (!Globals.SigFiltersZoomFlag)
                {
                    // The IF NOT EXISTS guard keeps this safe to rerun. SigFiltersZoomFlag then skips
                    // the check for the rest of the session.
                    strSQL = "if not exists (select COLUMN_NAME from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = '_SIGFILTRE' and COLUMN_NAME = 'Zoom') " +
                            "alter table _SIGFILTRE add Zoom INT DEFAULT 0";

                    using (System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(strSQL))
                    {
                        if (!Api.SqlExec(Globals.RepDataValue, cmd))
                        {
                            this.bleuPro1.Enabled = false;
                            return;
                        }
                    }
                }
            }
            // Reached only after the Zoom check succeeded, because a failed check returns above.
            if (Globals.VersionNumber >= 860)
            {
                Globals.SigFiltersZoomFlag = true;
            }

            // Table 0 carries the input length limits, then one table per module follows in
            // registry order. With version 860 or later a ZOOM column is added to each module part as well.
            StringBuilder sb = new StringBuilder();
            // Each select gets its own parameter named after the current count, so the third
            // module's query uses @module2.
            List<MercatorSqlParam> moduleParams = new List<MercatorSqlParam>();
            if (Globals.VersionNumber < 860)
            {
                // COL_LENGTH returns the defined length in bytes. It becomes the MaxInputLength of
                // the grid's code column.
                sb.AppendLine("select CONVERT(int, COL_LENGTH('_SIGFILTRE','COLUMN_FILTRECODE')) AS MaxLengthFiltre ");
            }
            else
            {
                sb.AppendLine("select CONVERT(int, COL_LENGTH('_SIGFILTRE','COLUMN_FILTRECODE')) AS MaxLengthFiltre, CONVERT(int, COL_LENGTH('_SIGFILTRE','ZOOM')) AS MaxLengthZoom ");
            }

            foreach (SigBase Sig in _SigsStatic.SigRegistry)
            {

                // {0} is the parameter index and {1} adds the zoom column. Ordering by ORDRE shows
                // rows in their saved order, which bValidate renumbers from 1.
                sb.AppendFormat(@"
				select COLUMN_FILTRECODE, Intitule AS COLUMN_INTITULE{1} from _SIGFILTRE where Module = @module{0} order by ORDRE ", moduleParams.Count, Globals.VersionNumber >= 860 ? ", ZOOM AS COLUMN_ZOOM" : "");
                moduleParams.Add(new MercatorSqlParam("module" + moduleParams.Count, Sig.Module, SqlDbType.Char));

            }

            // The result should hold 1 + SigRegistry.Count tables, one select per module plus the
            // lengths select.
            dsSig = Api.Zselect(Globals.RepDataValue, sb.ToString(), moduleParams);


            if (dsSig == null)
            {
                this.bleuPro1.Enabled = false;
                return;
            }
            // AcceptChanges after trimming makes any value changed by the trim part of the
            // baseline, so gridModified does not count it as a user edit.
            Api.TrimEndDataSet(dsSig);
            dsSig.AcceptChanges();
            // Starts at 1 because table 0 holds the lengths.
            int i = 1;
            foreach (SigBase Sig in _SigsStatic.SigRegistry)
            {
                CreatePage(i, Sig);
                i++;
            }
            //La ligne suivante est un fix au cas où quelqu'un aurait écrit un customizer à l'envers
            if (this.m_objAssemblyCustomizer != null && this.m_objAssemblyCustomizer is IFormLoadCustomizer)
            {
                // Runs after every tab page exists, so the customizer sees the finished form.
                IFormLoadCustomizer _Customizer = (IFormLoadCustomizer)this.m_objAssemblyCustomizer;
                _Customizer.FormLoadCustomize(this);
            }
        }

        /// <summary>
        /// Created lazily by the first CreatePage call and disposed in Dispose. Every grid is
        /// registered in it.
        /// </summary>
        private System.ComponentModel.IContainer components;          //TT_DIVERS
        /// <summary>
        /// Builds one grid bound to dsSig.Tables[tableIndex] and puts it on a new tab tagged with
        /// the module. Pages are added in registry order, so the tab's SelectedIndex equals
        /// tableIndex - 1.
        /// </summary>
        private void CreatePage(int tableIndex, SigBase objSig)
        {
            if (components == null) { components = new System.ComponentModel.Container(); }
            DataGridViewCellStyle DataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle DataGridViewCellStyle2 = new DataGridViewCellStyle();
            //TT_ZGRIDVIEWXPRO
            DataGridViewXPro dataGridViewXPro1 = new DataGridViewXPro(components);
            ((System.ComponentModel.ISupportInitialize)dataGridViewXPro1).BeginInit();     //TT_ZGRIDVIEWXPRO
            dataGridViewXPro1.AllowFilter = true;                    //TT_ZGRIDVIEWXPRO
            dataGridViewXPro1.AllowRupture = false;                    //TT_ZGRIDVIEWXPRO
            dataGridViewXPro1.AllowUserToAddRows = false;
            dataGridViewXPro1.AllowUserToDeleteRows = false;
            dataGridViewXPro1.AllowUserToOrderColumns = true;
            dataGridViewXPro1.BackgroundColor = System.Drawing.Color.White;
            DataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            DataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            DataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            DataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            DataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            DataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridViewXPro1.ColumnHeadersDefaultCellStyle = DataGridViewCellStyle1;
            dataGridViewXPro1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;//TT_ZGRIDVIEWXPRO
            DataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            DataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            DataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            DataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            DataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            DataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            DataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dataGridViewXPro1.DefaultCellStyle = DataGridViewCellStyle2;
            dataGridViewXPro1.Dock = DockStyle.Fill;
            dataGridViewXPro1.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            dataGridViewXPro1.Location = new System.Drawing.Point(3, 3);
            dataGridViewXPro1.MultiSelect = false;
            dataGridViewXPro1.Name = "GridSigFilters" + tableIndex;
            dataGridViewXPro1.NoColumnsClear = false;                    //TT_ZGRIDVIEWXPRO
            dataGridViewXPro1.PrefUserName = null;                        //TT_ZGRIDVIEWXPRO
            dataGridViewXPro1.Size = new System.Drawing.Size(403, 284);
            dataGridViewXPro1.TabIndex = 0;
            // Only the columns declared below are shown, whatever else the table contains.
            dataGridViewXPro1.AutoGenerateColumns = false;
            //On autorise l'ajout de lignes pour corriger SQL1630
            //L'ajout est géré en C#
            dataGridViewXPro1.AllowUserToAddRows = true;
            // Overrides the AllowFilter = true set above. Without filtering, grid row indexes stay
            // equal to DataTable row indexes, which the insert and remove handlers rely on.
            dataGridViewXPro1.AllowFilter = false;
            //--------------------------------
            // DataGridView DefautlCellStyle
            //--------------------------------
            dataGridViewXPro1.DataSource = dsSig.Tables[tableIndex];
            DataGridViewTextBoxColumn pColumn0 = new DataGridViewTextBoxColumn();
            pColumn0.Name = "COLUMN_FILTRECODE";
            pColumn0.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code filtre", "Filter code", "Code filter");
            pColumn0.Width = 250;
            pColumn0.DataPropertyName = "COLUMN_FILTRECODE";
            // Read from the single row of table 0, the same limit for every module page.
            pColumn0.MaxInputLength = System.Convert.ToInt32(dsSig.Tables[0].Rows[0]["MaxLengthFiltre"]);
            // Columns are not sortable, which also keeps grid rows in DataTable order for
            // index-based insert and remove.
            pColumn0.SortMode = DataGridViewColumnSortMode.NotSortable;
            pColumn0.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            int pint0 = dataGridViewXPro1.Columns.Add(pColumn0);
            DataGridViewTextBoxColumn pColumn1 = new DataGridViewTextBoxColumn();
            pColumn1.Name = "COLUMN_INTITULE";
            pColumn1.HeaderText = _Divers.Iif_langue(Globals.Langue, "Intitul" + (char)233, "Intitul" + (char)233, "Title");
            pColumn1.Width = 350;
            pColumn1.DataPropertyName = "COLUMN_INTITULE";
            pColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            pColumn1.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            pColumn1.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            int pint1 = dataGridViewXPro1.Columns.Add(pColumn1);
            // Tall rows leave room for the wrapped caption text of the Intitule column.
            dataGridViewXPro1.RowTemplate.Height = 75;
            if (Globals.VersionNumber >= 860)
            {
                DataGridViewTextBoxColumn pColumn2 = new DataGridViewTextBoxColumn();
                pColumn2.Name = "COLUMN_ZOOM";
                pColumn2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Taille du signet en " + (char)233 + "dition", "Edition Bookmark Size", "Edition Bookmark Size");
                pColumn2.Width = 300;
                pColumn2.DataPropertyName = "COLUMN_ZOOM";
                // When ZOOM is the INT column added in Load, COL_LENGTH gives 4, so at most four
                // characters can be typed.
                pColumn2.MaxInputLength = System.Convert.ToInt32(dsSig.Tables[0].Rows[0]["MaxLengthZoom"]);
                pColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
                pColumn2.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;


                int pint2 = dataGridViewXPro1.Columns.Add(pColumn2);

            }
            //--------------------------------
            // TabPage Sig DETAIL
            //--------------------------------
            TabPage tp = new TabPage();
            tp.SuspendLayout();
            tp.Controls.Add(dataGridViewXPro1);
            tp.Location = new System.Drawing.Point(4, 22);
            tp.Name = "tabPageSig" + tableIndex;
            tp.Padding = new Padding(3);
            tp.Size = new System.Drawing.Size(409, 290);
            tp.TabIndex = tableIndex;

            // Caption is indexed by the current language value.
            tp.Text = objSig.Caption[Globals.Langue];

            tp.UseVisualStyleBackColor = true;
            // The module object rides on the tab page; no handler in this form reads it back.
            tp.Tag = objSig;
            this.tabSig.Controls.Add(tp);
            tp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dataGridViewXPro1).EndInit();              //TT_ZGRIDVIEWXPRO


        }

        /// <summary>
        /// Returns true on a recorded removal or on any Added or Modified row in the module tables.
        /// It returns false after a save or when loading disabled the panel. Table index and
        /// registry order advance together, starting at 1.
        /// </summary>
        private bool gridModified()
        {
            if (m_bSaved || !this.bleuPro1.Enabled) // Déjà enregistré ou contrôle interdit
            {
                return false;
            }
            if (_bChanged)
                return true;
            int i = 1;
            foreach (SigBase Sig in _SigsStatic.SigRegistry)
            {
                System.Data.DataTable dtsS = dsSig.Tables[i];

                foreach (System.Data.DataRow dr in dtsS.Rows)
                {
                    if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                    {
                        return true;//modifiée
                    }
                }
                i++;
            }
            return false;//pas modifiée
        }

        private void ParamSigFiltersForm_Resize(object sender, EventArgs e)
        {
            // Keeps both buttons at fixed offsets from the right edge; at a width of 739, Cancel
            // sits at 454 and Validate at 586.
            this.bAnnuler.Left = this.Width - 285;
            this.bValidate.Left = this.Width - 153;
        }

        private void bAnnuler_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ParamSigFiltersForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a No answer keeps the form open. Any other answer lets it close with the edits
            // left as they are.
            if (this.gridModified())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {//enregistrer les modifications ?
                    e.Cancel = true;
                }
            }
        }

        private void ParamSigFiltersForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs for every close, saved or not, when the customizer implements
            // IFormClosedCustomizer.
            if (this.m_objAssemblyCustomizer != null)
            {
                if (this.m_objAssemblyCustomizer is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer _Customizer = (IFormClosedCustomizer)this.m_objAssemblyCustomizer;
                    _Customizer.FormClosedCustomize(this);
                }
            }
        }

        /// <summary>
        /// Appends a blank row to the selected module's table; the + 1 skips the lengths table. The
        /// row is in Added state, so gridModified reports a change.
        /// </summary>
        private void ItemAdd_Execute(object sender, EventArgs e)
        {

            DataTable drs = dsSig.Tables[this.tabSig.SelectedIndex + 1];

            drs.Rows.Add(drs.NewRow());

        }

        /// <summary>
        /// Inserts a blank row above the selected row, or appends when the table is empty. With
        /// three rows and row 1 selected, the new row takes index 1 and the old one moves to 2.
        /// Nothing happens when the selection is on the grid's new-row line, whose index equals
        /// Rows.Count.
        /// </summary>
        private void ItemAddChild_Execute(object sender, EventArgs e)
        {

            DataTable dtDRC = dsSig.Tables[this.tabSig.SelectedIndex + 1];
            DataGridViewXPro gridXPro = (DataGridViewXPro)this.tabSig.SelectedTab.Controls[0];

            if (dtDRC.Rows.Count == 0)
            {
                ItemAdd_Execute(null, null);
                return;
            }

            if (gridXPro.SelectedCells != null)
            {
                if (gridXPro.SelectedCells.Count > 0)
                {
                    if (gridXPro.SelectedCells[0].RowIndex < dtDRC.Rows.Count)
                    {
                        dtDRC.Rows.InsertAt(dtDRC.NewRow(), gridXPro.SelectedCells[0].RowIndex);
                    }
                }
            }

        }

        /// <summary>
        /// Removes the row of the first selected cell. The new-row line, whose index equals
        /// Rows.Count, is ignored.
        /// </summary>
        private void tiRAZ_Execute(object sender, EventArgs e)
        {

            DataTable drDr = dsSig.Tables[this.tabSig.SelectedIndex + 1];
            DataGridViewXPro gridXPro = (DataGridViewXPro)this.tabSig.SelectedTab.Controls[0];


            if (gridXPro.SelectedCells != null)
            {
                if (gridXPro.SelectedCells.Count > 0)
                {
                    if (gridXPro.SelectedCells[0].RowIndex < drDr.Rows.Count)
                    {
                        // Set before removal because the removed row can no longer be seen by
                        // gridModified.
                        _bChanged = true;
                        drDr.Rows.Remove(drDr.Rows[gridXPro.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Writes only when gridModified reports a change. A failed connection or statement returns
        /// with the form still open and the DataSet untouched, so the user can retry.
        /// </summary>
        private void bValidate_Click(object sender, EventArgs e)
        {
            if (!gridModified())
            {
                this.Close(); // Rien à enregistrer
                return;
            }

            using (MercatorApi.MercatorSqlConnection conn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (conn.Connection == null)
                {
                    return;
                }

                using (SqlTransaction tran = conn.Connection.BeginTransaction())
                {
                    // Removes every row of _SIGFILTRE, for all modules, before rewriting them all
                    // from the DataSet in the same transaction.
                    using (SqlCommand cmd = new SqlCommand("delete from _SIGFILTRE", conn.Connection, tran))
                    {

                        if (!Api.SqlExec(cmd))
                        {
                            Api.SafeRollback(tran);
                            return;
                        }
                        // The zoom column and its @5 parameter are included only from version 860,
                        // matching the columns loaded in Load.
                        cmd.CommandText = string.Format(
@"insert into _SIGFILTRE(DBName, Module, COLUMN_FILTRECODE, Intitule, ORDRE{0})
values(@0, @1, @2, @3, @4{1})",
                                                                    Globals.VersionNumber >= 860 ? ",ZOOM" : "",
                                                                    Globals.VersionNumber >= 860 ? ",@5" : "");

                        int tableIndex = 1;
                        foreach (SigBase Sig in _SigsStatic.SigRegistry)
                        {//On ne prend en compte que les modules avec signets dont le texte est saisissable.
                            // ORDRE restarts at 1 for each module and counts only inserted rows:
                            // rows [A, blank, B] get A=1 and B=2.
                            int i = 1;
                            foreach (System.Data.DataRow dr in dsSig.Tables[tableIndex].Rows)
                            {
                                // A row is skipped only when both code and caption are null or
                                // whitespace. A row with just a caption is still saved.
                                if ((!(dr["COLUMN_FILTRECODE"] is DBNull) && dr["COLUMN_FILTRECODE"].ToString().Trim() != "")
                                    ||
                                    (!(dr["COLUMN_INTITULE"] is DBNull) && dr["COLUMN_INTITULE"].ToString().Trim() != ""))
                                {
                                    // The command object is reused for every row, so each row
                                    // clears the previous row's parameters first.
                                    cmd.Parameters.Clear();

                                    cmd.Parameters.AddWithValue("@0", Api.Ident()).SqlDbType = SqlDbType.Char;

                                    cmd.Parameters.AddWithValue("@1", Sig.Module).SqlDbType = SqlDbType.Char;

                                    cmd.Parameters.AddWithValue("@2", dr["COLUMN_FILTRECODE"]).SqlDbType = SqlDbType.VarChar;
                                    cmd.Parameters.AddWithValue("@3", dr["COLUMN_INTITULE"]).SqlDbType = SqlDbType.VarChar;
                                    SqlParameter arClsIdn = cmd.Parameters.AddWithValue("@4", i);

                                    if (Globals.VersionNumber >= 860)
                                    {
                                        if (dr["COLUMN_ZOOM"] is DBNull)
                                        {
                                            // A null zoom is sent as an empty VarChar rather than
                                            // DBNull.
                                            cmd.Parameters.AddWithValue("@5", "").SqlDbType = SqlDbType.VarChar;         //TT_PARAM_NSB
                                        }
                                        else
                                        {
                                            cmd.Parameters.AddWithValue("@5", dr["COLUMN_ZOOM"]).SqlDbType = SqlDbType.VarChar;         //TT_PARAM_NSB
                                        }
                                    }
                                    i++;
                                    if (!Api.SqlExec(cmd))
                                    {
                                        // Any failed insert rolls back the delete as well, so the
                                        // table keeps its previous content.
                                        Api.SafeRollback(tran);
                                        return;
                                    }
                                }
                            }
                            tableIndex++;
                        }
                    }
                    // Reached only when the delete and every insert succeeded.
                    tran.Commit();
                }
            }

            // Set before Close so FormClosing finds nothing modified and does not prompt.
            this.m_bSaved = true;

            this.Close();
        }

        /// <summary>
        /// Disposing components also disposes every grid that CreatePage registered in it.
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

        /// <summary>
        /// Lays out the bottom panel with its three buttons and the tab control. It puts the
        /// remove, add and insert items in the bLignes drop-down and wires all click, execute and
        /// form events.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamSigFiltersForm));
            this.bleuPro1 = new BleuPro();
            this.bValidate = new ButtonXPro();
            this.bAnnuler = new ButtonXPro();
            this.bLignes = new ButtonXPro();
            this.tiRAZ = new ButtonItemPro();
            this.tiAdd = new ButtonItemPro();
            this.tiAddChild = new ButtonItemPro();
            this.tabSig = new TabControlClassic();
            this.bleuPro1.SuspendLayout();
            this.SuspendLayout();
            //
            // bleuPro1
            //
            this.bleuPro1.Controls.Add(this.bValidate);
            this.bleuPro1.Controls.Add(this.bAnnuler);
            this.bleuPro1.Controls.Add(this.bLignes);
            this.bleuPro1.Dock = DockStyle.Bottom;
            this.bleuPro1.Location = new System.Drawing.Point(0, 427);
            this.bleuPro1.MaximumSize = new System.Drawing.Size(0, 0);
            this.bleuPro1.MinimumSize = new System.Drawing.Size(0, 0);
            this.bleuPro1.Name = "bleuPro1";
            this.bleuPro1.PrefUserName = null;
            this.bleuPro1.Size = new System.Drawing.Size(739, 58);
            this.bleuPro1.TabIndex = 2;
            //
            // bValidate
            //
            this.bValidate.AccessibleRole = AccessibleRole.PushButton;
            this.bValidate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bValidate.Image = Dialogs2.Resources2.saveclose32;
            this.bValidate.Location = new System.Drawing.Point(278, 5);
            this.bValidate.Name = "bValidate";
            this.bValidate.Size = new System.Drawing.Size(120, 48);
            this.bValidate.SubItemsExpandWidth = 16;
            this.bValidate.TabIndex = 4;
            this.bValidate.Text = "";
            this.bValidate.TextE = "";
            this.bValidate.TextN = "";
            this.bValidate.Click += new System.EventHandler(this.bValidate_Click);
            //
            // bAnnuler
            //
            this.bAnnuler.AccessibleRole = AccessibleRole.PushButton;
            this.bAnnuler.DialogResult = DialogResult.Cancel;
            this.bAnnuler.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAnnuler.Image = Dialogs2.Resources2.cancelclose32;
            this.bAnnuler.Location = new System.Drawing.Point(144, 5);
            this.bAnnuler.Name = "bAnnuler";
            this.bAnnuler.Size = new System.Drawing.Size(120, 48);
            this.bAnnuler.SubItemsExpandWidth = 16;
            this.bAnnuler.TabIndex = 3;
            this.bAnnuler.Text = "";
            this.bAnnuler.TextE = "";
            this.bAnnuler.TextN = "";
            this.bAnnuler.Click += new System.EventHandler(this.bAnnuler_Click);
            //
            // bLignes
            //
            this.bLignes.AccessibleRole = AccessibleRole.PushButton;
            this.bLignes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bLignes.Image = Dialogs2.Resources2.wrem32;
            this.bLignes.Location = new System.Drawing.Point(12, 5);
            this.bLignes.Name = "bLignes";
            this.bLignes.Size = new System.Drawing.Size(120, 48);
            this.bLignes.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { this.tiRAZ, this.tiAdd, this.tiAddChild });
            this.bLignes.SubItemsExpandWidth = 16;
            this.bLignes.TabIndex = 1;
            this.bLignes.Text = "";
            this.bLignes.TextE = "";
            this.bLignes.TextN = "";
            //
            // tiRAZ
            //
            this.tiRAZ.GlobalItem = false;
            this.tiRAZ.Image = Dialogs2.Resources2.wrem16;
            this.tiRAZ.Image32 = Dialogs2.Resources2.wrem32;
            this.tiRAZ.Name = "tiRAZ";
            this.tiRAZ.Text = "";
            this.tiRAZ.TextE = "";
            this.tiRAZ.TextN = "";
            this.tiRAZ.Execute += new ButtonItemPro.ExecuteHandler(this.tiRAZ_Execute);
            //
            // tiAdd
            //
            this.tiAdd.GlobalItem = false;
            this.tiAdd.Image = Dialogs2.Resources2.wadd16;
            this.tiAdd.Image32 = Dialogs2.Resources2.wadd32;
            this.tiAdd.Name = "tiAdd";
            this.tiAdd.Text = "";
            this.tiAdd.TextE = "";
            this.tiAdd.TextN = "";
            this.tiAdd.Execute += new ButtonItemPro.ExecuteHandler(this.ItemAdd_Execute);
            //
            // tiAddChild
            //
            this.tiAddChild.GlobalItem = false;
            this.tiAddChild.Image = Dialogs2.Resources2.wins16;
            this.tiAddChild.Image32 = Dialogs2.Resources2.wins32;
            this.tiAddChild.Name = "tiAddChild";
            this.tiAddChild.Text = "";
            this.tiAddChild.TextE = "";
            this.tiAddChild.TextN = "";
            this.tiAddChild.Execute += new ButtonItemPro.ExecuteHandler(this.ItemAddChild_Execute);
            //
            // tabSig
            //
            this.tabSig.Dock = DockStyle.Fill;
            this.tabSig.Location = new System.Drawing.Point(0, 0);
            this.tabSig.Name = "tabSig";
            this.tabSig.SelectedIndex = 0;
            this.tabSig.Size = new System.Drawing.Size(739, 427);
            this.tabSig.TabIndex = 3;
            //
            // ParamSigFiltersForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(739, 485);
            this.Controls.Add(this.tabSig);
            this.Controls.Add(this.bleuPro1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamSigFiltersForm";
            this.Text = "Name of filters of signets";
            this.FormClosing += new FormClosingEventHandler(this.ParamSigFiltersForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.ParamSigFiltersForm_FormClosed);
            this.Load += new System.EventHandler(this.ParamSigFiltersForm_Load);
            this.Resize += new System.EventHandler(this.ParamSigFiltersForm_Resize);
            this.bleuPro1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}

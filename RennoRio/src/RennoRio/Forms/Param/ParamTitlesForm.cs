/*
 * Edits a list of titles in a grid and writes the changes to the database in one transaction. The
 * constructor runs the select query and binds its first table to the grid, using the second table
 * for the description length limit. Add and Delete change the bound DataTable; the codes of
 * deleted rows are kept in a list until save. Save runs the deletes first, then the inserts and
 * updates, commits, and closes the form. An optional factory object created by reflection can
 * rewrite the query, alter each insert/update command and run hooks on load and close.
 */
#region Fichiers référencés
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.GridPro;
using RennoRio.BoutonsPro;
#endregion

namespace RennoRio.Forms.Param
{
    /// <summary>
    /// The IExternalForm members are implemented explicitly and just forward to the form's own
    /// Close and Name.
    /// </summary>
    public class ParamTitlesForm : BaseForm, IExternalForm
    {
        /// <summary>
        /// Set to true only after a committed save, so IsModified returns false and the FormClosing
        /// prompt is skipped on the Close that follows.
        /// </summary>
        private bool m_CloseIsOk;

        private System.ComponentModel.IContainer components;
        private RennoRio.BoutonsPro.BleuPro m_ToolBoutonsPro;
        private RennoRio.BoutonsPro.ButtonXPro m_BtnAddDelete;
        private RennoRio.BoutonsPro.ButtonItemPro m_ButtonItemProAddNew;
        private RennoRio.BoutonsPro.ButtonItemPro m_ButtonItemProDelete;
        private RennoRio.BoutonsPro.ButtonXPro m_BtnSaveClose;
        private RennoRio.BoutonsPro.ButtonXPro m_BtnCancel;
        private RennoRio.GridPro.DataGridViewXPro m_DataGridViewXProGrid;

        /// <summary>
        /// Codes of removed rows that had a non-empty code. Rows without a code were never stored,
        /// so they need no DELETE at save.
        /// </summary>
        private List<string> m_ListDeletedLines = new List<string>();
        /// <summary>
        /// May be null. Each hook tests for its own interface, so the object can implement any
        /// subset of them.
        /// </summary>
        object m_ParamTitlesFormFactory = _Divers.InstanciateObjectWithReflection(StringsParametres.ParamTitlesFormFactoryAssembly, StringsParametres.ParamTitlesFormFactoryClass);

        public ParamTitlesForm()
        {
            InitializeComponent();

            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new System.Drawing.Size(433, 410);
            }

            // Titre de la fenêtre en fonction de la 2ème question
            this.Text = _Divers.Iif_langue(Globals.Langue, Langue.idx_Titre2emeQuestion, Langue.idx_Titre2emeQuestion_Ast, Langue.idx_Titre2emeQuestion_Eng);

            // The factory may rewrite the select text before it runs if it implements
            // IStringUpdater.
            string sqlText = Requetes.Requete_ParamTitresSelect;
            if (m_ParamTitlesFormFactory != null && m_ParamTitlesFormFactory is IStringUpdater)
            {
                IStringUpdater updater = (IStringUpdater)m_ParamTitlesFormFactory;
                sqlText = updater.StringUpdate(sqlText);
            }

            DataSet ds = Api.Zselect(Globals.RepData, sqlText);

            // If the select fails, the grid keeps no DataSource, so IsModified returns false and
            // closing never prompts or saves.
            if (ds == null)
            {
                m_ToolBoutonsPro.Enabled = false;
                m_DataGridViewXProGrid.Enabled = false;
                return;
            }

            Api.TrimEndDataSet(ds);
            // Marks every loaded row Unchanged, so values changed by the trim are not treated as
            // user edits by IsModified or at save.
            ds.Tables[0].AcceptChanges();

            m_DataGridViewXProGrid.AutoGenerateColumns = false;
            m_DataGridViewXProGrid.AllowUserToAddRows = true;
            m_DataGridViewXProGrid.AllowFilter = false;
            m_DataGridViewXProGrid.DataSource = ds.Tables[0];

            DataGridViewTextBoxColumn desc = new DataGridViewTextBoxColumn();
            desc.Name = Fields.ZTI_Description;
            desc.HeaderText = _Divers.Iif_langue(Globals.Langue, Langue.idx_ZTI_Description, Langue.idx_ZTI_Description_Ast, Langue.idx_ZTI_Description_Eng);
            desc.Width = 350;
            desc.DataPropertyName = Fields.ZTI_Description;
            // The description's input length comes from the first row of the second result table.
            desc.MaxInputLength = System.Convert.ToInt32(ds.Tables[1].Rows[0][Fields.CHARACTER_MAXIMUM_LENGTH]);
            desc.SortMode = DataGridViewColumnSortMode.NotSortable;

            int red = m_DataGridViewXProGrid.Columns.Add(desc);

            // The code column is bound but hidden, so the row's code travels with it for the
            // delete list and the insert/update.
            int ede = m_DataGridViewXProGrid.Columns.Add(Fields.ZTI_Code, Fields.ZTI_Code);
            m_DataGridViewXProGrid.Columns[Fields.ZTI_Code].DataPropertyName = Fields.ZTI_Code;
            m_DataGridViewXProGrid.Columns[Fields.ZTI_Code].Visible = false;
        }

        public DataGridViewXPro Grid
        {
            get
            {
                return m_DataGridViewXProGrid;
            }
        }

        private void m_GderParamTitreForm_Resize(object p_sender, System.EventArgs p_e)
        {
            // Keeps both buttons at fixed offsets from the right edge. For example, a width of 433
            // puts Cancel at 148 and Save at 280.
            m_BtnCancel.Left = this.Width - 285;
            m_BtnSaveClose.Left = this.Width - 153;
        }

        /// <summary>
        /// Action au clic sur le bouton Nouveau
        /// </summary>
        private void m_ButtonItemProAddNew_Execute(object p_sender, System.EventArgs p_e)
        {
            // Ajout d'une ligne
            DataTable dt = (DataTable)m_DataGridViewXProGrid.DataSource;
            // The new row is in the Added state with no code; it gets a code only at save time.
            dt.Rows.Add(dt.NewRow());
        }

        /// <summary>
        /// Action au clic sur le bouton Supprimer
        /// </summary>
        private void m_ButtonItemProDelete_Execute(object p_sender, System.EventArgs p_e)
        {
            // Supprime la ligne où se trouve le focus
            DataTable dt = (DataTable)m_DataGridViewXProGrid.DataSource;
            if (m_DataGridViewXProGrid.SelectedCells != null)
            {
                if (m_DataGridViewXProGrid.SelectedCells.Count > 0)
                {
                    // A selected cell on the grid's new-row line has an index equal to
                    // dt.Rows.Count. That row is not in the table, so it is skipped.
                    if (m_DataGridViewXProGrid.SelectedCells[0].RowIndex < dt.Rows.Count)
                    {
                        string code = "";
                        if (dt.Rows[m_DataGridViewXProGrid.SelectedCells[0].RowIndex][Fields.ZTI_Code] != System.DBNull.Value)
                        {
                            code = dt.Rows[m_DataGridViewXProGrid.SelectedCells[0].RowIndex][Fields.ZTI_Code].ToString();
                        }
                        if (code != "")
                        {
                            m_ListDeletedLines.Add(code);
                        }
                        // Remove takes the row out of the table rather than marking it Deleted.
                        // The delete is therefore remembered only through m_ListDeletedLines.
                        dt.Rows.Remove(dt.Rows[m_DataGridViewXProGrid.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// True si modification de données
        /// </summary>
        private bool IsModified()
        {
            // Returns false after a successful save, or when the Save button is disabled.
            if (m_CloseIsOk || m_BtnSaveClose.Enabled == false)
            {
                return false;
            }

            // Si la grille n'a jamais été remplie, cela signifie qu'il y a eu un problème à l'affichage et qu'il ne faut pas enregistrer
            if (m_DataGridViewXProGrid.DataSource == null)
            {
                return false;
            }

            if (m_ListDeletedLines.Count > 0)
            {
                return true;
            }

            DataTable dt = (DataTable)m_DataGridViewXProGrid.DataSource;
            // Removed rows are no longer in the table, so only Added or Modified rows count here.
            // Deletions are caught by the list check above.
            foreach (DataRow row in dt.Rows)
            {
                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clic sur le bouton Quitter sans Enregistrer
        /// </summary>
        private void m_BtnCancel_Click(object p_sender, System.EventArgs p_e)
        {
            this.Close();
        }

        /// <summary>
        /// Clic sur le bouton Enregistrer/Quitter 
        /// </summary>
        private void m_BtnSaveClose_Click(object p_sender, System.EventArgs p_e)
        {
            // With nothing to save, the form just closes. FormClosing then calls IsModified again
            // and gets false.
            if (!IsModified())
            {
                this.Close();
            }
            else
            {
                DataTable dt = (DataTable)m_DataGridViewXProGrid.DataSource;

                MercatorSqlConnection sqlconn = new MercatorSqlConnection(Globals.RepDataValue, true);
                // If no connection is obtained, the method returns and the form stays open with
                // its edits.
                if (sqlconn.Connection == null)
                {
                    return;
                }

                // Deletes and inserts/updates share this transaction. Any failed execution rolls
                // back and returns, leaving the form open with the delete list intact.
                using (SqlTransaction sqlTrans = sqlconn.Connection.BeginTransaction())
                {
                    SqlCommand sqlCommand;

                    using (sqlCommand = new SqlCommand(Requetes.Requete_ParamTitresDelete, sqlconn.Connection, sqlTrans))
                    {
                        foreach (string code in m_ListDeletedLines)
                        {
                            // The parameter is added again on each pass and cleared after a
                            // successful execution, so one row's value never carries over to the
                            // next.
                            sqlCommand.Parameters.Add("@ZTI_Code", SqlDbType.Char, 10).Value = code;
                            // The error text is a localized message followed by the code of the
                            // row being deleted.
                            Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, Langue.errdbdeltitrestitre0, Langue.errdbdeltitrestitre0_Ast, Langue.errdbdeltitrestitre0_Eng) + code;
                            if (!Api.SqlExec(sqlCommand))
                            {
                                Api.SafeRollback(sqlTrans);
                                sqlconn.Connection.Close();
                                sqlconn.Connection.Dispose();
                                return;
                            }

                            sqlCommand.Parameters.Clear();
                        }
                    }

                    string sqlInsertUpdate = Requetes.Requete_ParamTitresInsUpd;
                    using (SqlCommand sqlInsUpdCommand = new SqlCommand(sqlInsertUpdate, sqlconn.Connection, sqlTrans))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Rows whose description is null or blank are skipped, even when
                            // Added. A row added but left empty is therefore dropped, not saved.
                            if (dr[Fields.ZTI_Description] != System.DBNull.Value)
                            {
                                if (dr[Fields.ZTI_Description].ToString().Trim() != "")
                                {
                                    if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                                    {
                                        // A row with no code is new. It is given a code from
                                        // Api.Ident, which is also written back into the
                                        // DataTable.
                                        if (dr[Fields.ZTI_Code] == System.DBNull.Value ||
                                            dr[Fields.ZTI_Code].ToString() == "")
                                        {
                                            dr[Fields.ZTI_Code] = Api.Ident();
                                        }

                                        sqlInsUpdCommand.Parameters.Add("@ZTI_Code", SqlDbType.Char, 10).Value = dr[Fields.ZTI_Code];
                                        sqlInsUpdCommand.Parameters.Add("@ZTI_Description", SqlDbType.Char).Value = dr[Fields.ZTI_Description].ToString();

                                        // The factory receives the command after the standard
                                        // parameters are set, along with the form, so it can read
                                        // Grid.
                                        if (m_ParamTitlesFormFactory != null && m_ParamTitlesFormFactory is ISqlCommandUpdater)
                                        {
                                            ISqlCommandUpdater updater = (ISqlCommandUpdater)m_ParamTitlesFormFactory;
                                            updater.SqlCommandUpdate(sqlInsUpdCommand, this);
                                        }

                                        Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, Langue.errdbinsertupdatetitrestitre0, Langue.errdbinsertupdatetitrestitre0_Ast, Langue.errdbinsertupdatetitrestitre0_Eng) + dr[Fields.ZTI_Description].ToString();
                                        if (!Api.SqlExec(sqlInsUpdCommand))
                                        {
                                            Api.SafeRollback(sqlTrans);
                                            sqlconn.Connection.Close();
                                            sqlconn.Connection.Dispose();
                                            return;
                                        }

                                        // Clearing the parameters keeps the next row's Add calls
                                        // from creating duplicate parameter names.
                                        sqlInsUpdCommand.Parameters.Clear();
                                    }
                                }
                            }
                        }
                    }

                    // The connection is closed only after the commit. Then, if a tunnel instance
                    // exists, it is asked to reload the list.
                    sqlTrans.Commit();
                    sqlconn.Connection.Close();
                    sqlconn.Connection.Dispose();

                    if (Globals.TunnelInstance != null)
                    {
                        Globals.TunnelInstance.DoCmd(Renvois.Renvoi_Divers_Recharger_Liste_Bulletins, true);
                    }
                    // Set before Close so FormClosing sees no modification and does not prompt.
                    m_CloseIsOk = true;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Demande à sauvegarder avant de quitter si des données on été modifiées
        /// </summary>
        private void m_GderParamTitreForm_FormClosing(object p_sender, FormClosingEventArgs p_e)
        {
            // When the data is modified and the user answers No, the close is cancelled; a Yes
            // closes the form without saving.
            if (IsModified())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {
                    p_e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Runs the factory's load hook if it implements IFormLoadCustomizer. The hook runs after
        /// the constructor has bound the grid.
        /// </summary>
        private void OnLoad(object p_sender, System.EventArgs p_e)
        {
            // ==> Action personnalisée
            if (m_ParamTitlesFormFactory != null)
            {
                if (m_ParamTitlesFormFactory is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer customizer = (IFormLoadCustomizer)m_ParamTitlesFormFactory;
                    customizer.FormLoadCustomize(this);
                }
            }
        }

        /// <summary>
        /// Runs the factory's closed hook if it implements IFormClosedCustomizer, after any save or
        /// cancel has completed.
        /// </summary>
        private void OnFormClosed(object p_sender, FormClosedEventArgs p_e)
        {
            // ==> Action personnalisée
            if (m_ParamTitlesFormFactory != null)
            {
                if (m_ParamTitlesFormFactory is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer customizer = (IFormClosedCustomizer)m_ParamTitlesFormFactory;
                    customizer.FormClosedCustomize(this);
                }
            }
        }

        #region Code généré par le Concepteur Windows Form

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

        // REMARQUE : la procédure suivante est requise par le Concepteur Windows Form
        // Elle peut être modifiée en utilisant le Concepteur Windows Form.  
        // Ne la modifiez pas en utilisant l'éditeur de code.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()

        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamTitlesForm));
            this.m_ToolBoutonsPro = new RennoRio.BoutonsPro.BleuPro();
            this.m_BtnSaveClose = new RennoRio.BoutonsPro.ButtonXPro();
            this.m_BtnCancel = new RennoRio.BoutonsPro.ButtonXPro();
            this.m_BtnAddDelete = new RennoRio.BoutonsPro.ButtonXPro();
            this.m_ButtonItemProDelete = new RennoRio.BoutonsPro.ButtonItemPro();
            this.m_ButtonItemProAddNew = new RennoRio.BoutonsPro.ButtonItemPro();
            this.m_DataGridViewXProGrid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.m_ToolBoutonsPro.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewXProGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ToolBoutonsPro
            // 
            this.m_ToolBoutonsPro.Controls.Add(this.m_BtnSaveClose);
            this.m_ToolBoutonsPro.Controls.Add(this.m_BtnCancel);
            this.m_ToolBoutonsPro.Controls.Add(this.m_BtnAddDelete);
            this.m_ToolBoutonsPro.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_ToolBoutonsPro.Location = new System.Drawing.Point(0, 316);
            this.m_ToolBoutonsPro.MaximumSize = new System.Drawing.Size(0, 0);
            this.m_ToolBoutonsPro.MinimumSize = new System.Drawing.Size(0, 0);
            this.m_ToolBoutonsPro.Name = "_ToolBoutonsPro";
            this.m_ToolBoutonsPro.PrefUserName = null;
            this.m_ToolBoutonsPro.Size = new System.Drawing.Size(417, 58);
            this.m_ToolBoutonsPro.TabIndex = 1;
            // 
            // m_BtnSaveClose
            // 
            this.m_BtnSaveClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_BtnSaveClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_BtnSaveClose.Image = global::Dialogs2.Resources2.saveclose32;
            this.m_BtnSaveClose.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.m_BtnSaveClose.Location = new System.Drawing.Point(278, 5);
            this.m_BtnSaveClose.Name = "m_BtnSaveClose";
            this.m_BtnSaveClose.Size = new System.Drawing.Size(120, 48);
            this.m_BtnSaveClose.SubItemsExpandWidth = 16;
            this.m_BtnSaveClose.SyncTextWithForm = false;
            this.m_BtnSaveClose.TabIndex = 4;
            this.m_BtnSaveClose.Text = "Ok";
            this.m_BtnSaveClose.TextE = ":[noir à 55%]";
            this.m_BtnSaveClose.TextN = "Ok";
            this.m_BtnSaveClose.Click += new System.EventHandler(this.m_BtnSaveClose_Click);
            // 
            // m_BtnCancel
            // 
            this.m_BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_BtnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_BtnCancel.Image = global::Dialogs2.Resources2.cancelclose32;
            this.m_BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.m_BtnCancel.Location = new System.Drawing.Point(144, 5);
            this.m_BtnCancel.Name = "m_BtnCancel";
            this.m_BtnCancel.Size = new System.Drawing.Size(120, 48);
            this.m_BtnCancel.SubItemsExpandWidth = 16;
            this.m_BtnCancel.SyncTextWithForm = false;
            this.m_BtnCancel.TabIndex = 3;
            this.m_BtnCancel.Text = "Annuler";
            this.m_BtnCancel.TextE = "Abort";
            this.m_BtnCancel.TextN = "Abbrechen";
            this.m_BtnCancel.Click += new System.EventHandler(this.m_BtnCancel_Click);
            // 
            // m_BtnAddDelete
            // 
            this.m_BtnAddDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.m_BtnAddDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_BtnAddDelete.Image = global::Dialogs2.Resources2.wrem32;
            this.m_BtnAddDelete.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.m_BtnAddDelete.Location = new System.Drawing.Point(12, 5);
            this.m_BtnAddDelete.Name = "m_BtnAddDelete";
            this.m_BtnAddDelete.Size = new System.Drawing.Size(120, 48);
            this.m_BtnAddDelete.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.m_ButtonItemProDelete,
            this.m_ButtonItemProAddNew});
            this.m_BtnAddDelete.SubItemsExpandWidth = 16;
            this.m_BtnAddDelete.SyncTextWithForm = false;
            this.m_BtnAddDelete.TabIndex = 1;
            this.m_BtnAddDelete.Text = "Supprimer";
            this.m_BtnAddDelete.TextE = "Delete";
            this.m_BtnAddDelete.TextN = "Streichen";
            // 
            // m_ButtonItemProDelete
            // 
            this.m_ButtonItemProDelete.GlobalItem = false;
            this.m_ButtonItemProDelete.Image = global::Dialogs2.Resources2.wrem16;
            this.m_ButtonItemProDelete.Image32 = global::Dialogs2.Resources2.wrem32;
            this.m_ButtonItemProDelete.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.m_ButtonItemProDelete.Name = "m_ButtonItemProDelete";
            this.m_ButtonItemProDelete.PrefUserName = null;
            this.m_ButtonItemProDelete.Text = "Supprimer";
            this.m_ButtonItemProDelete.TextE = "Delete";
            this.m_ButtonItemProDelete.TextN = "Streichen";
            this.m_ButtonItemProDelete.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.m_ButtonItemProDelete_Execute);
            // 
            // m_ButtonItemProAddNew
            // 
            this.m_ButtonItemProAddNew.GlobalItem = false;
            this.m_ButtonItemProAddNew.Image = global::Dialogs2.Resources2.wadd16;
            this.m_ButtonItemProAddNew.Image32 = global::Dialogs2.Resources2.wadd32;
            this.m_ButtonItemProAddNew.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.m_ButtonItemProAddNew.Name = "m_ButtonItemProAddNew";
            this.m_ButtonItemProAddNew.PrefUserName = null;
            this.m_ButtonItemProAddNew.Text = "Nouveau";
            this.m_ButtonItemProAddNew.TextE = "New";
            this.m_ButtonItemProAddNew.TextN = "Neu";
            this.m_ButtonItemProAddNew.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.m_ButtonItemProAddNew_Execute);
            // 
            // m_DataGridViewXProGrid
            // 
            this.m_DataGridViewXProGrid.AllowFilter = false;
            this.m_DataGridViewXProGrid.AllowUserToAddRows = false;
            this.m_DataGridViewXProGrid.AllowUserToDeleteRows = false;
            this.m_DataGridViewXProGrid.AllowUserToOrderColumns = true;
            this.m_DataGridViewXProGrid.AutoEnterPressedIgnoredColumns = null;
            this.m_DataGridViewXProGrid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_DataGridViewXProGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_DataGridViewXProGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridViewXProGrid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridViewXProGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.m_DataGridViewXProGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridViewXProGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.m_DataGridViewXProGrid.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridViewXProGrid.MultiSelect = false;
            this.m_DataGridViewXProGrid.Name = "m_DataGridViewXProGrid";
            this.m_DataGridViewXProGrid.PrefUserName = null;
            this.m_DataGridViewXProGrid.Size = new System.Drawing.Size(417, 316);
            this.m_DataGridViewXProGrid.TabIndex = 0;
            // 
            // ParamTitlesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(417, 374);
            this.Controls.Add(this.m_DataGridViewXProGrid);
            this.Controls.Add(this.m_ToolBoutonsPro);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "m_GderParamTitreForm";
            this.Text = "Titres de questions (Time_out)";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.m_GderParamTitreForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Resize += new System.EventHandler(this.m_GderParamTitreForm_Resize);
            this.m_ToolBoutonsPro.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewXProGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region IExternalForm Membres

        /// <summary>
        /// Goes through the normal Close, so FormClosing and its unsaved-changes prompt still
        /// apply.
        /// </summary>
        void IExternalForm.Close()
        {
            this.Close();
        }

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

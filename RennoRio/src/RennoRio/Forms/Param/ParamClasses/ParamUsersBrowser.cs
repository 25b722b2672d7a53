/*
 * Edits a list of entries, each an IdUser and a Note, kept as an XML string in the UsersCodes
 * column of a row the caller passes in. LoadFromRow must run first: it parses that XML into
 * dtUsersCodes, binds the table to the grid and builds the IdUser combo column. The insert, delete
 * and wipe buttons change dtUsersCodes directly. SaveChanges writes the table back into the same
 * row, as XML, or as an empty string when no entries remain. Row states plus the m_AreDataChanged
 * flag tell SaveChanges whether there is anything to write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace RennoRio.Forms.Param.ParamClasses
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ParamUsersBrowser : UserControl
    {
        public ParamUsersBrowser()
        {
            InitializeComponent();

            // Skipped in design mode, so the designer never reads Globals or attaches the handler.
            if (!Globals.DesignModeFlag)
            {
                buttonInserer.Tooltip = _Divers.Iif_langue(Globals.Langue, "Inserer un lecteur", "Insert drive", "Einfügen ein Laufwerk").ToString();
                buttonSupprimer.Tooltip = _Divers.Iif_langue(Globals.Langue, "Supprimer la lecture sélectionnée", "Delete the selected drive", "Löschen der ausgewählten Laufwerk").ToString();
                buttonWipe.Tooltip = _Divers.Iif_langue(Globals.Langue, "Vider la liste de lecteurs", "Wipe the drive list", "Liste der Laufwerke zu löschen");

                this.dataGridViewX1.DefaultValuesNeeded += new DataGridViewRowEventHandler(dataGridViewX1_DefaultValuesNeeded);
            }
        }

        /// <summary>
        /// Rows the user starts on the grid's new-row line get empty strings, not DBNull.
        /// SaveChanges later drops any row whose IdUser is still empty.
        /// </summary>
        void dataGridViewX1_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            e.Row.Cells["IdUser"].Value = "";
            e.Row.Cells["Note"].Value = "";
        }

        private DataTable dtUsersCodes;
        /// <summary>
        /// Set by LoadFromRow and written back by SaveChanges; the control stores results in this
        /// row rather than returning them.
        /// </summary>
        private DataRow NetworkTunnelRow ;
        /// <summary>
        /// Removed rows leave the table outright, so no row state records them; this flag makes
        /// AreDataChanged report such removals.
        /// </summary>
        private bool m_AreDataChanged = false;

        internal void LoadFromRow(DataRow NetworkTunnelRow)
        {
            this.NetworkTunnelRow = NetworkTunnelRow ;

            dtUsersCodes = null ;
            // The XML is kept only when its first table is named DICTIONARYNAMES. Empty or
            // unparsable content, or another table name, leaves dtUsersCodes null, so an empty
            // two-column table is built instead.
            if (NetworkTunnelRow["UsersCodes"].ToString() != "")
            {
                DataSet ds = Api.DataSetFromXmlString(NetworkTunnelRow["UsersCodes"].ToString());
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        if (ds.Tables[0].TableName == "DICTIONARYNAMES")
                        {
                            dtUsersCodes = ds.Tables[0];
                        }
                    }
                }
            }
            if (dtUsersCodes == null)
            {
                dtUsersCodes = new DataTable("DICTIONARYNAMES");
                DataColumn dcIdUser = dtUsersCodes.Columns.Add("IdUser", typeof(string));
                DataColumn dcNote = dtUsersCodes.Columns.Add("Note", typeof(string));
            }

            dataGridViewX1.BlockCtrlArrows = true;
            dataGridViewX1.AllowRupture = false;

            dataGridViewX1.AutoGenerateColumns = false;
            dataGridViewX1.AllowUserToAddRows = true;
            dataGridViewX1.DataSource = dtUsersCodes;

            // The first item has Id "", the value a new row carries, so a blank IdUser still shows
            // a text in the drop-down.
            List<TorlevikComboItem> mci = new List<TorlevikComboItem>();

            mci.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Remplacer par le premier lecteur CD-ROM disponible", "Replace by the first available CD-ROM", "Ersetzen Sie die erste verfügbaren CD-ROM"), ""));

            if (Globals.PendingItems != null)
            {
                foreach (Dialogs2.StringPair nf in Globals.PendingItems)
                {
                    mci.Add(new TorlevikComboItem(nf.primary, nf.primary));
                }
            }

            // Distinct IdUser values from the loaded rows are added to the combo items, so every
            // stored value has a matching item. For example, with PendingItems holding "D:" and
            // rows holding "D:" and "E:", only "E:" is appended.
            DataView dvIdUsers = new DataView(dtUsersCodes, "", "", DataViewRowState.CurrentRows);
            DataTable dtUsers = dvIdUsers.ToTable(true, new string[] { "IdUser" });

            foreach (DataRow dr in dtUsers.Rows)
            {
                // Matched on Id, so values already listed, including "", are not added twice.
                if (mci.Find(delegate(TorlevikComboItem m) { return (m.Id == dr["IdUser"].ToString()); }) == null)
                {
                    mci.Add(new TorlevikComboItem(dr["IdUser"].ToString(), dr["IdUser"].ToString()));
                }
            }

            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn dgc = new DataGridViewComboBoxExColumn();
            dgc.Name = "IdUser";
            dgc.HeaderText = Dialogs2.StringPool.GetString(673752);
            dgc.DataPropertyName = "IdUser";
            dgc.DisplayMember = "Text";
            dgc.ValueMember = "Id";
            dgc.DataSource = mci;
            dgc.Width = 150;
            dgc.DropDownStyle = ComboBoxStyle.DropDownList;

            int nColumn = dataGridViewX1.Columns.Add(dgc);

            dataGridViewX1.Columns.Add("Note", _Divers.Iif_langue(Globals.Langue, "Note", "Note", "Note"));
            dataGridViewX1.Columns["Note"].Width = 400;
            dataGridViewX1.Columns["Note"].DataPropertyName = "Note";

            // Marks all loaded rows Unchanged, so AreDataChanged reports only edits made after
            // loading.
            dtUsersCodes.AcceptChanges();
        }

        private bool AreDataChanged()
        {
            if (dtUsersCodes == null)
            {
                return false;
            }

            if (m_AreDataChanged)
                return true;

            foreach (DataRow dr in dtUsersCodes.Rows)
            {
                // Added or Modified rows count as changes. Removals are tracked only through
                // m_AreDataChanged.
                if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                {
                    return true;
                }
            }

            return false;
        }

        internal void SaveChanges()
        {
            if (AreDataChanged())
            {
                Api.TrimEndDataTable(dtUsersCodes, false, new string[] { }, true);
                // Blank entries are dropped before saving. If none remain, the column gets "", the
                // same value LoadFromRow treats as no data.
                foreach (DataRow dr in dtUsersCodes.Select("IDUSER = '' or IDUSER is null"))
                {
                    dtUsersCodes.Rows.Remove(dr);
                }

                if (dtUsersCodes.Rows.Count == 0)
                {
                    NetworkTunnelRow["UsersCodes"] = "";
                }
                else
                {
                    NetworkTunnelRow["UsersCodes"] = Api.DataTableToXmlString(dtUsersCodes);
                }

                // Resets both change sources, so a second SaveChanges call with no new edits
                // writes nothing.
                dtUsersCodes.AcceptChanges();
                m_AreDataChanged = false;
            }
        }

        private void buttonInserer_Click(object sender, EventArgs e)
        {
            DataRow dr = dtUsersCodes.NewRow();
            dr["IdUser"] = "";
            dr["Note"] = "";
            dtUsersCodes.Rows.Add(dr);
            this.dataGridViewX1.Focus();
        }

        private void buttonSupprimer_Click(object sender, EventArgs e)
        {
            if (dataGridViewX1.CurrentRow != null)
            {
                // Keeps the grid's new-row placeholder from being treated as a table row; only
                // bound rows are removed.
                if (dataGridViewX1.CurrentRow.Index < dtUsersCodes.Rows.Count)
                {
                    DataRowView drv = dataGridViewX1.CurrentRow.DataBoundItem as DataRowView;
                    if (drv != null)
                        dtUsersCodes.Rows.Remove(drv.Row);
                }

                m_AreDataChanged = true;
            }
        }

        private void buttonWipe_Click(object sender, EventArgs e)
        {
            // With an empty table the method returns at once, without asking for confirmation.
            if (dtUsersCodes.Rows.Count == 0 || !RennoRio.Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Vider la liste de lecteurs ?", "Wipe the drive list ?", "Liste der Laufwerke zu löschen ?")))
            {
                return;
            }

            dtUsersCodes.Rows.Clear();
            m_AreDataChanged = true;
        }
    }
}

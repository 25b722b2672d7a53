/*
 * Loads the user-settings form: it builds a multi-statement SQL query from pooled text, runs it in
 * one transaction with the current @userId, and spreads the returned tables over the user grid and
 * the lookup combo boxes. The query text differs when IsNewUser is set, and an IStringUpdater
 * customizer may rewrite it before it runs. When not in new-user mode, the last returned table
 * carries a flag that puts the form in read-only mode, stored in IsDataChanged and exposed as
 * OpenAsReadOnly. EditMenuNew later appends a default row to the same dataTable that
 * HandleFormLoad bound.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using System.Windows.Forms;
using System.Text;
using Dialogs2;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Param
{
    public partial class ParamUsersForm : BaseForm, IExternalForm, IDisposable, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
    {
        /// <summary>
        /// Control BackColor is aligned first, then the query is built, run, unpacked by table
        /// index, bound, and finally handed to an optional IFormLoadCustomizer.
        /// </summary>
        private void HandleFormLoad(object sender, EventArgs e)
        {
            if (MainPanel != null)
                MainPanel.BackColor = BackColor;
            if (UsersBrowser != null)
                UsersBrowser.buttonPanel.BackColor = BackColor;

            var sb = new StringBuilder();
            // The statements appended depend on IsNewUser, so the number and order of result
            // tables follow from these branches.
            if (!IsNewUser)
            {
                sb.AppendLine(StringPool.GetString(1568151));
                sb.AppendLine(StringPool.GetString(1568389));
            }
            else
                sb.AppendLine(StringPool.GetString(1568516));

            sb.AppendLine(StringPool.GetString(1568714));
            sb.AppendLine(StringPool.GetString(1568787));
            if (!IsNewUser)
            {
                sb.AppendLine(StringPool.GetString(912333));
                sb.AppendLine(StringPool.GetString(1568832));
                // The two middle arguments get the IsAdminCheckBox caption as a prefix only when
                // the GROUP option is active; each text is picked by Globals.Langue through
                // Iif_langue.
                sb.AppendFormat(StringPool.GetString(1568923),
                    Globals.Langue,
                    (Globals.OptionsValue.IndexOf("GROUP") > -1 ? IsAdminCheckBox.Text + " " : "") + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(539678), StringPool.GetString(539689), StringPool.GetString(539706)),
                    (Globals.OptionsValue.IndexOf("GROUP") > -1 ? IsAdminCheckBox.Text + " " : "") + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(539719), StringPool.GetString(539738), StringPool.GetString(539755)),
                    _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1525624), StringPool.GetString(1525645), StringPool.GetString(1524964)));
            }
            else
            {
                sb.AppendLine(StringPool.GetString(1569259));
                sb.AppendLine(StringPool.GetString(1569259));
                sb.AppendLine(StringPool.GetString(1569384));
            }

            // This statement differs only when the pooled option is present and the form is not in
            // new-user mode.
            if (Globals.OptionsValue.IndexOf(StringPool.GetString(179126)) > -1 && !IsNewUser)
                sb.AppendLine(StringPool.GetString(1569572));
            else
                sb.AppendLine(StringPool.GetString(1569679));

            sb.AppendLine(StringPool.GetString(1569742));
            sb.AppendLine(StringPool.GetString(1569849));
            sb.AppendLine(StringPool.GetString(1569956));
            if (!IsNewUser)
                sb.AppendLine(StringPool.GetString(1570059));

            string q = sb.ToString();
            // A customizer on CurrentItem can change the finished query text before it runs.
            if (CurrentItem is ICustomizers.IStringUpdater)
            {
                var cust = (ICustomizers.IStringUpdater)CurrentItem;
                q = cust.StringUpdate(q);
            }

            using (var cnx = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // Without an open connection the form stays unloaded and UsersDataSet stays null,
                // which HandleRefreshRequest checks.
                if (cnx.Connection == null)
                    return;
                using (SqlTransaction myTrans = cnx.Connection.BeginTransaction())
                using (SqlCommand cmd = new SqlCommand(q, cnx.Connection, myTrans))
                {
                    UsersDataSet = Api.Zselect(cnx.Connection, cmd, new MercatorSqlParam[] { new MercatorSqlParam("@userId", Globals.SpIdValue) }, myTrans, true);
                    // A null result rolls back and leaves the form without data.
                    if (UsersDataSet == null)
                    {
                        Api.SafeRollback(myTrans);
                        return;
                    }
                    Api.TrimEndDataTable(UsersDataSet.Tables[0]);
                    Api.SafeCommit(myTrans);
                }
            }

            if (!IsNewUser)
            {
                // Read-only flag from the last table's first row; the table is then removed so
                // only the expected tables remain in UsersDataSet.
                IsDataChanged = Convert.ToBoolean(UsersDataSet.Tables[UsersDataSet.Tables.Count - 1].Rows[0]["activeft"]);
                UsersDataSet.Tables.RemoveAt(UsersDataSet.Tables.Count - 1);
            }
            // Tables[7] gives the width used to pad encrypted values before decryption.
            CurrentRowIndex = Convert.ToInt32(UsersDataSet.Tables[7].Rows[0]["isNVarchar"]);
            Api.TrimEndDataSet(UsersDataSet);
            dataTable = UsersDataSet.Tables[0];
            dataTable.Constraints.Clear();      // remove unique constraints - (else problem in case of duplication arises)
            // Lifts the length limit on this column so rows can hold values of any length.
            dataTable.Columns["password"].MaxLength = int.MaxValue;
            // Each row's pooled column is decrypted in place: the value is padded to
            // CurrentRowIndex characters and the key column to 10, and the result is trimmed. With
            // CurrentRowIndex 20, a 12-character value gets 8 trailing spaces.
            foreach (DataRow dtrRow in dataTable.Rows)
                dtrRow[StringPool.GetString(107768)] = Api.DecryptStr(dtrRow[StringPool.GetString(107768)].ToString().PadRight(CurrentRowIndex), dtrRow[StringPool.GetString(4610)].ToString().PadRight(10)).TrimEnd();
            // Marks the decrypted values as unchanged so they do not count as pending edits.
            dataTable.AcceptChanges();

            // Tables[6] and Tables[5] each supply a "now" value for this text.
            CurrentLogin = "Paramétrage exporté le:" + UsersDataSet.Tables[6].Rows[0]["now"].ToString() + " par:" + UsersDataSet.Tables[5].Rows[0]["now"].ToString();
            // For each registered module, a rights checkbox is unbound and disabled when its
            // column is absent; Block0 uses the first five characters plus "_C", so a module named
            // Abcdefg checks Abcde_C.
            foreach (SigBase item in _SigsStatic.SigRegistry)
            {
                BindableCheckBox controltest0 = (BindableCheckBox)RightsTab.Controls["chk" + item.Module.ToString() + "Block0"];
                if (!dataTable.Columns.Contains(Api.Left(item.Module.ToString(), 5) + "_C"))
                {
                    controltest0.Source = "";
                    controltest0.Enabled = false;
                }
                BindableCheckBox controltest1 = (BindableCheckBox)RightsTab.Controls["chk" + item.Module.ToString() + "Block1"];
                if (!dataTable.Columns.Contains(item.Module.ToString() + "_PPane"))
                {
                    controltest1.Source = "";
                    controltest1.Enabled = false;
                }
            }
            // Tables[1] to Tables[4] feed the lookup controls; most get a blank first row so that
            // no value can be chosen.
            lookupTable = UsersDataSet.Tables[1];
            TitleComboBox.ValueMember = StringPool.GetString(4610);
            TitleComboBox.DisplayMember = StringPool.GetString(17453);
            TitleComboBox.DataSource = lookupTable;
            InsertBlankRow(UsersDataSet.Tables[2]);
            LanguageComboBox.ValueMember = StringPool.GetString(4610);
            LanguageComboBox.DisplayMember = StringPool.GetString(17453);
            LanguageComboBox.DataSource = UsersDataSet.Tables[2];
            InsertBlankRow(UsersDataSet.Tables[3]);
            // Gives the blank row an empty group name so it is grouped with other rows that have
            // no group.
            UsersDataSet.Tables[3].Rows[0]["blocName"] = "";
            RegionComboTree.ValueMember = "peId";
            RegionComboTree.DisplayMembers = StringPool.GetString(507949);
            RegionComboTree.GroupingMembers = "blocName";
            RegionComboTree.DataSource = UsersDataSet.Tables[3];
            RegionComboTree.AdvTree.Columns[0].Width.Absolute = 75;
            // Column 1 takes the remaining width less a 30-pixel margin: a 300-pixel control gives
            // 300 - 75 - 30 = 195.
            RegionComboTree.AdvTree.Columns[1].Width.Absolute = RegionComboTree.Width - RegionComboTree.AdvTree.Columns[0].Width.Absolute - 30;
            RegionComboTree.AdvTree.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, "Groupe", "Groups", "Group");
            RegionComboTree.AdvTree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, "Liste des règles du groupe", "Rules list of the group", "Rule list of the group");
            DataTable dtLanguage = new DataTable();
            DataColumn languageDisplayMember = dtLanguage.Columns.Add("displayMember", typeof(string));
            // The value column copies the data type of the bound column so stored values and list
            // keys are comparable.
            DataColumn languageValueMember = dtLanguage.Columns.Add("valueMember", dataTable.Columns[StringPool.GetString(1570690)].DataType);
            Int32 intKeyCode = 0;
            // "ALL" gets key 0 and the ten names keys 1 to 10; all three language lists keep the
            // same order, so a stored key means the same entry in any language.
            string[] languages = ("ALL," + _Divers.Iif_langue(Globals.Langue, "Afrique du Sud,Allemagne,Autriche,Belgique,Brésil,Canada,Espagne,France,Italie,Sénégal", "South Africa,Germany,Austria,Belgium,Brasil,Canada,Spain,France,Italia,Senegal", "Sudáfrica,Alemania,Austria,Bélgica,Brasil,Canadá,España,Francia,Italia,Senegal")).Split(',');
            foreach (string str in languages)
            {
                DataRow drow0 = dtLanguage.NewRow();
                drow0["valueMember"] = intKeyCode;
                drow0["displayMember"] = str;
                dtLanguage.Rows.Add(drow0);
                intKeyCode++;
            }
            DefaultDepotComboBox.DisplayMember = "displayMember";
            DefaultDepotComboBox.ValueMember = "valueMember";
            DefaultDepotComboBox.DataSource = dtLanguage;
            // The file-type combo is filled only when the pooled option is active, matching the
            // option-dependent statement in the query.
            if (Globals.OptionsValue.IndexOf(StringPool.GetString(179126)) > -1)
            {
                InsertBlankRow(UsersDataSet.Tables[4]);
                FileTypeComboBox.ValueMember = "innerPk";
                FileTypeComboBox.DisplayMember = "shortName";
                FileTypeComboBox.DataSource = UsersDataSet.Tables[4];
            }

            // With no rows there is nothing to bind, so bindings are cleared and CloseButton is
            // disabled until EditMenuNew adds a row.
            if (dataTable.Rows.Count > 0)
                CreateBindings();
            else
            {
                ClearBindings();
                CloseButton.Enabled = false;
            }
            // Read-only mode disables the saving and editing controls; the null checks cover
            // optional controls.
            if (IsDataChanged)
            {
                TemplateEditItem.Enabled = false;
                SaveButton.Enabled = false;
                ResetButton.Enabled = false;
                if (SaveTemplateButton != null)
                    SaveTemplateButton.Enabled = false;
                if (AvatarPathTextBox != null)
                    AvatarPathTextBox.ButtonCustom.Enabled = false;
            }

            // Runs last so the customizer sees the form fully loaded and bound.
            if (CurrentItem is ICustomizers.IFormLoadCustomizer)
            {
                var cust = (ICustomizers.IFormLoadCustomizer)CurrentItem;
                cust.FormLoadCustomize(this);
            }
        }

        private void HandleRefreshRequest(object sender, EventArgs e)
        {
            // Skips the refresh when loading returned early and left no data.
            if (UsersDataSet == null)
                return;
            RefreshBrowser();
        }

        public DataTable Dt
        {
            get { return dataTable; }
        }

        /// <summary>
        /// Exposes the read-only flag read from the last result table during load.
        /// </summary>
        public bool OpenAsReadOnly
        {
            get { return IsDataChanged; }
        }

        /// <summary>
        /// These properties expose internal controls through the implemented interfaces.
        /// </summary>
        public ButtonXPro ButtonXProForNewDuplicateDelete
        {
            get { return ApplyButton; }
        }

        public TabControlClassic TabControlMain
        {
            get { return MainTabControl; }
        }

        public TabControlClassic TabControlBlock
        {
            get { return DetailsTabControl; }
        }

        public TabControlClassic TabControlCrm
        {
            get { return ContentTabControl; }
        }

        public TabControlClassic TabControlProfile
        {
            get { return RightsTabControl; }
        }

        /// <summary>
        /// Puts a row with empty first and second columns at the top of the table, or as its only
        /// row when it is empty.
        /// </summary>
        private void InsertBlankRow(DataTable dataTableToComplete)
        {
            DataRow drow0 = dataTableToComplete.NewRow();
            drow0[dataTableToComplete.Columns[0]] = "";
            drow0[dataTableToComplete.Columns[1]] = "";
            if (dataTableToComplete.Rows.Count == 0)
            {
                dataTableToComplete.Rows.Add(drow0);
                return;
            }
            dataTableToComplete.Rows.InsertAt(drow0, 0);
        }

        public void EditMenuNew()
        {
            // No row is added when CanMoveToRow returns false or the form is read-only.
            if (!CanMoveToRow() || IsDataChanged) return;
            DataRow drow0 = dataTable.NewRow();
            Api.DataRowResetContent(drow0);
            drow0["cretime"] = Api.Ident();
            drow0["Login"] = Globals.DepotDefault;
            drow0["password"] = Globals.DepotDefaultName;
            // In new-user mode the language comes from Globals.Langue, otherwise from a ParamsMap
            // entry.
            drow0[StringPool.GetString(12464)] = (IsNewUser ? Globals.Langue.ToString() :
                                                        Globals.ParamsMap[StringPool.GetString(27538)]);
            drow0["user_col"] = 100;
            drow0["isActive"] = true;
            drow0["userTypeId"] = 99;
            drow0["isEditable"] = true;
            drow0["isNewAndDuplicate"] = true;
            drow0["isDeletable"] = StringPool.GetString(5728);
            drow0["isForbidForChangePwd"] = true;
            drow0[StringPool.GetString(1571285)] = true;
            drow0[StringPool.GetString(1571302)] = true;
            // The new row starts with every module right granted whose column exists in the table.
            foreach (SigBase item in _SigsStatic.SigRegistry)
            {
                if (dataTable.Columns.Contains(Api.Left(item.Module.ToString(), 5) + "_C"))
                    drow0[Api.Left(item.Module.ToString(), 5) + "_C"] = true;
                if (dataTable.Columns.Contains(item.Module.ToString() + "_PPane"))
                    drow0[item.Module.ToString() + "_PPane"] = true;
            }
            dataTable.Rows.Add(drow0);
            // The first row needs bindings created, since load cleared them on an empty table;
            // otherwise the currency manager moves to the last position, which is the new row.
            if (dataTable.Rows.Count == 1)
            {
                CloseButton.Enabled = true;
                CreateBindings();
            }
            else
            {
                ((CurrencyManager)(this.BindingContext[Dt])).Position = ((CurrencyManager)(this.BindingContext[Dt])).Count - 1;
            }
            // Refreshes the browser so it shows the added row.
            RefreshBrowser();
        }
    }
}

/*
 * Lets the user filter the two-level options tree by search terms, import accounting parameters
 * from a DBF file, and add, update or remove numbered option entries under the accounting node.
 * Searching works in two passes over every child node: the first stores a match flag in each
 * node's Tag, and the second uses that flag to set visibility, so nothing is hidden when no node
 * matches. ShowAllOptions reverses the filter, and the apply button is enabled only while a filter
 * is active. Import and option editing both add formatted entries to changeLog, and both rebuild
 * or change the children of accountingNode.
 */
namespace RennoRio.Forms.Param {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using System.Windows.Forms;
    using DevComponents.AdvTree;
    using Dialogs2;
    using MercatorApi;

    using RennoRio;
    using RennoRio._BaseClasses;
    using RennoRio.Interfaces;
    using RennoRio.Forms.Param.ParamClasses;

    public partial class ParamOptionsForm: BaseForm, IExternalForm, IDisposable {

        /// <summary>
        /// Returns the text unchanged for language F and for excluded item ids or texts. Otherwise
        /// it swaps the upper-cased localized words at indexes 2 and 3 back to pooled strings,
        /// which is the reverse of the replacement the DBF import makes.
        /// </summary>
        private string Localize(string itemId, string text)
        {
            if (Globals.Langue == ApiLangues.F)
            {
                return text;
            }
            if (itemId.StartsWith(StringPool.GetString(23985)) || (itemId.StartsWith(StringPool.GetString(1507936)) || (itemId.StartsWith(StringPool.GetString(978646)) || ((itemId == StringPool.GetString(851050)) || (text == StringPool.GetString(1507943))))))
            {
                return text;
            }
            return text.Replace(Api.Iif_langue(Globals.Langue, 2).ToUpper(), StringPool.GetString(1878)).Replace(Api.Iif_langue(Globals.Langue, 3).ToUpper(), StringPool.GetString(10951));
        }

        /// <summary>
        /// Looks only at the second level of the tree and returns the first match, or "" when no
        /// node has the id. The cast requires each child to host a ParamOptionsBaseNode.
        /// </summary>
        private string GetOptionValue(string itemId)
        {
            foreach (Node node in this.optionsTree.Nodes)
            {
                foreach (Node node2 in node.Nodes)
                {
                    ParamOptionsBaseNode hostedControl = (ParamOptionsBaseNode)node2.HostedControl;
                    if (hostedControl.itemId == itemId)
                    {
                        return hostedControl.CurrentValue;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Keeps both buttons at fixed distances from the right edge (285 and 153 pixels), so the
        /// import button sits left of cancel. A width of 800 puts them at 515 and 647.
        /// </summary>
        private void PositionButtons(object sender, EventArgs e)
        {
            this.importButton.Left = base.Width - 0x11d;
            this.cancelButton.Left = base.Width - 0x99;
        }

        /// <summary>
        /// Text made only of spaces counts as empty and leaves the search button disabled.
        /// </summary>
        private void UpdateSearchButton(object sender, EventArgs e)
        {
            this.okButton.Enabled = this.searchBox.Text.Trim() != "";
        }

        /// <summary>
        /// Filter mode 1 searches the label, 2 the initial value and 4 the item id. Any other
        /// value, including 0 from a null selection, searches the label or the initial value. The
        /// terms are upper-cased here, but the fields are upper-cased per node in each branch
        /// below.
        /// </summary>
        private void RunSearch(object sender, EventArgs e)
        {
            int num = Convert.ToInt32(this.filterCombo.SelectedValue);
            // Splitting on single spaces leaves empty terms when spaces repeat, and
            // MatchesTermsInOrder skips them.
            string[] strArray = this.searchBox.Text.Trim().ToUpper().Split(new char[] { ' ' });
            bool flag = false;
            foreach (Node node in this.optionsTree.Nodes)
            {
                foreach (Node node2 in node.Nodes)
                {
                    bool flag2;
                    ParamOptionsBaseNode hostedControl = (ParamOptionsBaseNode)node2.HostedControl;
                    if (num == 1)
                    {
                        flag2 = this.MatchesTermsInOrder(hostedControl.labelText.ToUpper(), strArray);
                    }
                    else if (num == 2)
                    {
                        flag2 = this.MatchesTermsInOrder(hostedControl.initialValue.ToUpper(), strArray);
                    }
                    else if (num == 4)
                    {
                        flag2 = this.MatchesTermsInOrder(hostedControl.itemId.ToUpper(), strArray);
                    }
                    else
                    {
                        flag2 = this.MatchesTermsInOrder(hostedControl.labelText.ToUpper(), strArray) || this.MatchesTermsInOrder(hostedControl.initialValue.ToUpper(), strArray);
                    }
                    // The flag is kept for the second pass, which reads it back with
                    // Convert.ToBoolean.
                    node2.Tag = flag2;
                    if (flag2)
                    {
                        flag = true;
                    }
                }
            }
            // When nothing matches, the message is shown and the tree keeps its current
            // visibility.
            if (!flag)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            foreach (Node node3 in this.optionsTree.Nodes)
            {
                foreach (Node node4 in node3.Nodes)
                {
                    bool flag3 = Convert.ToBoolean(node4.Tag);
                    node4.Visible = flag3;
                    // Parents are only ever expanded here, never collapsed. A parent with no
                    // matching children stays visible with all its children hidden.
                    if (flag3 && !node3.Expanded)
                    {
                        node3.Expanded = true;
                    }
                }
            }
            this.applyButton.Enabled = true;
        }

        /// <summary>
        /// With several terms, each non-blank term must occur after the previous one, using each
        /// term's first occurrence. For text "ABCD" and terms AB, CD the positions are 0 then 2, so
        /// it matches. For CD, AB they are 2 then 0, so it fails. A missing term gives -1, which is
        /// never greater than startIndex, so it fails.
        /// </summary>
        private bool MatchesTermsInOrder(string text, string[] terms)
        {
            // A single term only needs to be a substring. Callers pass text that is already
            // upper-cased.
            if (terms.Length == 1)
            {
                return text.ToUpper().Contains(terms[0]);
            }
            int startIndex = -1;
            foreach (string str in terms)
            {
                if (str.Trim() != "")
                {
                    int num2 = text.IndexOf(str.Trim());
                    if (num2 <= startIndex)
                    {
                        return false;
                    }
                    startIndex = num2;
                }
            }
            return true;
        }

        /// <summary>
        /// Only visibility is reset. The Tag flags and the expanded state of parents stay as the
        /// last search left them.
        /// </summary>
        private void ShowAllOptions(object sender, EventArgs e)
        {
            foreach (Node node in this.optionsTree.Nodes)
            {
                foreach (Node node2 in node.Nodes)
                {
                    node2.Visible = true;
                }
            }
            this.applyButton.Enabled = false;
        }

        /// <summary>
        /// Applies the same non-empty check as the search button, so Enter cannot search with blank
        /// text. The null arguments are not used by RunSearch.
        /// </summary>
        private void OnSearchKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (this.searchBox.Text.Trim() != "")
                {
                    this.RunSearch(null, null);
                }
            }
        }

        /// <summary>
        /// An empty file name means no file was chosen, and a null table means the DBF could not be
        /// read. In both cases nothing happens.
        /// </summary>
        private void ImportParamsFromDbf(object sender, EventArgs e)
        {
            string strFilenameParam = Dialogs.GetFile(StringPool.GetString(1522169), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1522254), StringPool.GetString(1522305), StringPool.GetString(1522360)), StringPool.GetString(1522415), false, Globals.Langue, Globals.MercatorVersion, Globals.RepData);
            if (strFilenameParam != "")
            {
                DataTable table = Api.DataTableFromDbf(strFilenameParam);
                if (table != null)
                {
                    // Three columns are required. Without them a stop message is shown and the
                    // tree is left untouched.
                    if ((table.Columns.Contains(StringPool.GetString(69816)) && table.Columns.Contains(StringPool.GetString(108226))) && table.Columns.Contains(StringPool.GetString(1514908)))
                    {
                        Api.TrimEndDataTable(table);
                        // Each of the three filters must select at least one row, otherwise the
                        // import is refused with a message.
                        if (((table.Select(StringPool.GetString(1522440)).Length != 0) && (table.Select(StringPool.GetString(1522471)).Length != 0)) && (table.Select(StringPool.GetString(1522504)).Length != 0))
                        {
                            if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1522676), StringPool.GetString(1522781), StringPool.GetString(1522872)), strFilenameParam)))
                            {
                                // The log is written before the label rewrite below, so it records
                                // the values exactly as read from the file.
                                this.changeLog.AppendFormat(StringPool.GetString(1522963), ParamPosStem());
                                foreach (DataRow row in table.Rows)
                                {
                                    // The last three values fall back to the column read just
                                    // before them when their optional columns are missing.
                                    this.changeLog.AppendFormat(StringPool.GetString(1523042), MercatorApi.Api.UnquoteSql(row[StringPool.GetString(9782)].ToString()), MercatorApi.Api.UnquoteSql(row[StringPool.GetString(1450)].ToString()), ParamPosStem(), MercatorApi.Api.UnquoteSql(row[StringPool.GetString(1509191)].ToString()), MercatorApi.Api.UnquoteSql(row[table.Columns.Contains(StringPool.GetString(1509231)) ? StringPool.GetString(1509231) : StringPool.GetString(1509191)].ToString()), MercatorApi.Api.UnquoteSql(row[table.Columns.Contains(StringPool.GetString(1509271)) ? StringPool.GetString(1509271) : StringPool.GetString(1509191)].ToString()), MercatorApi.Api.UnquoteSql(row[table.Columns.Contains(StringPool.GetString(1509311)) ? StringPool.GetString(1509311) : StringPool.GetString(1509191)].ToString()));
                                }
                                // The existing accounting children are discarded. childNodeItems
                                // is reset so the loop below attaches only the items gathered
                                // during this import.
                                this.accountingNode.Nodes.Clear();
                                this.childNodeItems = new List<ParamOptionsNodeListItem>();
                                foreach (DataRow row2 in table.Rows)
                                {
                                    if (Globals.Langue != ApiLangues.F)
                                    {
                                        // For languages other than F, the pooled words in the
                                        // label are replaced by the upper-cased localized words,
                                        // which Localize later reverses.
                                        row2[StringPool.GetString(1450)] = row2[StringPool.GetString(1450)].ToString().Replace(StringPool.GetString(1878), MercatorApi.Api.Iif_langue(Globals.Langue, 2).ToUpper()).Replace(StringPool.GetString(10951), MercatorApi.Api.Iif_langue(Globals.Langue, 3).ToUpper());
                                    }
                                    this.BuildParamNode(row2, this.accountingNode, OtherParamsDescriptorExternalAccounting.none);
                                }
                                foreach (ParamOptionsNodeListItem item in this.childNodeItems)
                                {
                                    this.accountingNode.Nodes.Add(item.Child);
                                }
                            }
                        }
                        else
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1522535), StringPool.GetString(1522574), StringPool.GetString(1522621)));
                        }
                    }
                    else
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(525641), StringPool.GetString(525684), StringPool.GetString(15891)));
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the existing numbered text entries, keyed by the number after the first eight
        /// characters of their id. A non-numeric suffix makes int.Parse throw, and a repeated
        /// number makes Dictionary.Add throw.
        /// </summary>
        private void EditSelectedOption(object sender, EventArgs e)
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            foreach (Node node in this.accountingNode.Nodes)
            {
                if (node.HostedControl is TextParamOptionsNode)
                {
                    TextParamOptionsNode hostedControl = (TextParamOptionsNode)node.HostedControl;
                    if (hostedControl.itemId.StartsWith(StringPool.GetString(951572)))
                    {
                        dictionary.Add(int.Parse(hostedControl.itemId.Substring(8)), hostedControl.textBox.Text);
                    }
                }
            }
            ParamOptionPickerDialog form = new ParamOptionPickerDialog(dictionary);
            try
            {
                Node node4;
                // No means delete. The entry whose id matches the chosen number is removed, and it
                // is logged only if found.
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.No)
                {
                    node4 = null;
                    foreach (object obj3 in this.accountingNode.Nodes)
                    {
                        Node node5 = (Node)obj3;
                        if (node5.HostedControl is TextParamOptionsNode)
                        {
                            TextParamOptionsNode node6 = (TextParamOptionsNode)node5.HostedControl;
                            if (node6.itemId == (StringPool.GetString(951572) + form.numberInput.Value.ToString()))
                            {
                                // If several nodes share the id, the last one found is the one
                                // removed.
                                node4 = node5;
                            }
                        }
                    }
                    if (node4 != null)
                    {
                        this.changeLog.AppendFormat(StringPool.GetString(1523308), ParamPosStem(), StringPool.GetString(951572) + form.numberInput.Value.ToString());
                        this.accountingNode.Nodes.Remove(node4);
                    }
                    return;
                }
                // Any result other than No or OK, such as Cancel, leaves the tree unchanged.
                if (form.DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                bool flag = false;
                foreach (Node node7 in this.accountingNode.Nodes)
                {
                    if (node7.HostedControl is TextParamOptionsNode)
                    {
                        TextParamOptionsNode text3 = (TextParamOptionsNode)node7.HostedControl;
                        if (text3.itemId == (StringPool.GetString(951572) + form.numberInput.Value.ToString()))
                        {
                            // Every node with the matching id gets the new selection. Updates are
                            // not written to changeLog; only new entries below are.
                            text3.textBox.Text = form.GetSelectedOptions();
                            flag = true;
                        }
                    }
                }
                // When no node has this number, a new editable text node is created, its creation
                // is logged, and it is appended to the end of the accounting node.
                if (!flag)
                {
                    this.changeLog.AppendFormat(StringPool.GetString(1523425), new object[] { StringPool.GetString(951572) + form.numberInput.Value.ToString(), MercatorApi.Api.UnquoteSql(form.GetSelectedOptions()), ParamPosStem(), StringPool.GetString(1523691) + form.numberInput.Value.ToString() });
                    Node node8 = new Node();
                    node8.HostedControl = new TextParamOptionsNode(node8, StringPool.GetString(951572) + form.numberInput.Value.ToString(), StringPool.GetString(1523691) + form.numberInput.Value.ToString(), "", form.GetSelectedOptions(), this.isEditable);
                    this.accountingNode.Nodes.Add(node8);
                }
            }
            finally
            {
                // The dialog is disposed even when a parse or lookup above throws.
                if (form != null)
                {
                    ((IDisposable)form).Dispose();
                }
            }
        }
    }
}

/*
 * Lists the rows of a DataTable and lets the user pick one row or tick several, returning their
 * TT_ID values, each padded to ten characters, in SelectedKey. The constructor adds one list item
 * per table row in row order, so an item's index is also its row index in Table, and every handler
 * relies on this to map items back to rows. When the table has a TT_ACTIF column the form runs in
 * search mode: OK no longer closes the dialog by itself, Searchtt must accept the ticked rows, and
 * Code_action also fills CheckedRows, Preview and IsFixed. The save and open buttons write and
 * read the ticked keys as fixed-width text that starts with a ten-character header and the owner
 * code.
 */
namespace Dialogs2
{
    using DevComponents.DotNetBar;
    using RennoRio;
    using RennoRio._BaseClasses;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    internal class ListSelectionForm : BaseForm2007
    {
        /// <summary>
        /// Filled only in search mode by Code_action, with the chosen or ticked rows in list order.
        /// </summary>
        internal DataRow[] CheckedRows;
        /// <summary>
        /// Ten-character TT_ID blocks joined together, e.g. ticked ids "A1" and "B22" give "A1
        /// B22       " (20 characters); it stays empty when nothing was chosen.
        /// </summary>
        internal string SelectedKey = "";
        internal bool Preview = true;
        internal bool IsFixed;
        internal DataTable Table;
        /// <summary>
        /// Written after the header when saving, and compared exactly with characters 10 to 19 of a
        /// loaded file, so only a ten-character value can ever match.
        /// </summary>
        internal string OwnerCode;
        internal string InitialDirectory;
        /// <summary>
        /// The item matching Defaultvalue; it is selected in Selection_Load instead of in the
        /// constructor.
        /// </summary>
        private ListViewItem LVIselected;
        private bool Search;
        /// <summary>
        /// Only changes where Selection_Resize places the OK button.
        /// </summary>
        private bool OkOnly;
        private IContainer components;
        internal PanelEx HeaderPanel;
        internal ButtonX OkBtn;
        internal ButtonX CancelBtn;
        internal TorlevikListViewEx ItemList;
        internal ButtonX SaveButton;
        internal ButtonX OpenButton;
        internal PictureBox IconBox;
        internal string DialogTitle = _Divers.Mil_langue_Code;

        /// <summary>
        /// TTi needs a TT_ID column, because Code_action reads it for every choice; the constructor
        /// also reads it when Defaultvalue is not empty or MultiSelecti is set.
        /// </summary>
        public ListSelectionForm(DataTable TTi, string Defaultvalue, bool MultiSelecti, bool OkOnlyi)
        {
            this.Table = TTi;
            this.OkOnly = OkOnlyi;
            this.InitializeComponent();
            this.Search = this.Table.Columns.Contains("TT_ACTIF");
            if (this.Search)
            {
                // In search mode OK must not close the dialog on its own; OkBtn_Click sets
                // DialogResult only after Searchtt accepts the ticks.
                this.OkBtn.DialogResult = DialogResult.None;
            }
            this.IconBox.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(this.HeaderPanel);
            // Multi-select adds check boxes and a context menu whose two items share the menu
            // handler, which tells them apart by Name.
            if (MultiSelecti)
            {
                this.ItemList.CheckBoxes = true;
                this.ItemList.MultiSelect = true;
                this.ItemList.ContextMenuStrip = new ContextMenuStrip();
                ToolStripMenuItem item = new ToolStripMenuItem(_Divers.Iif_langue(RennoRio.Globals.Langue, "Tout cocher", "Check all", "Todo seleccionado")) {
                    Name = "menu_general_cocher"
                };
                item.Click += new EventHandler(this.menu);
                ToolStripMenuItem item2 = new ToolStripMenuItem(_Divers.Iif_langue(RennoRio.Globals.Langue, "Tout décocher", "Uncheck all", "Ningun seleccionado")) {
                    Name = "menu_general_decocher"
                };
                item2.Click += new EventHandler(this.menu);
                this.ItemList.ContextMenuStrip.Items.AddRange(new ToolStripMenuItem[] { item, item2 });
            }
            else
            {
                this.ItemList.MultiSelect = false;
                this.ItemList.FullRowSelect = true;
            }
            // Index of the row matching Defaultvalue, -1 when none; if several rows match, the
            // last one wins.
            int num = -1;
            this.ItemList.BeginUpdate();
            try
            {
                this.ItemList.View = View.Details;
                this.ItemList.UseCompatibleStateImageBehavior = false;
                this.ItemList.GridLines = true;
                this.ItemList.HeaderStyle = ColumnHeaderStyle.None;
                // The single headerless column is 18 pixels narrower than the list, the same rule
                // Selection_Resize keeps.
                this.ItemList.Columns.Add("", (this.ItemList.Width - 0x12), HorizontalAlignment.Left);
                ImageList list = new ImageList();
                // Icons are used only when all three link columns exist; the order of the Add
                // calls below fixes image indices 0 to 6 used further down.
                if ((this.Table.Columns.Contains("TT_LINK_REPORTS_ICON") && this.Table.Columns.Contains("TT_LINK_REPORTS_COLOR")) && this.Table.Columns.Contains("TT_LINK_REPORTS"))
                {
                    list.ImageSize = new Size(0x10, 0x10);
                    list.ColorDepth = ColorDepth.Depth24Bit;
                    list.Images.Add(Resources2.report);
                    list.Images.Add(Resources2.label);
                    list.Images.Add(Resources2.doc);
                    list.Images.Add(Resources2.chart1);
                    list.Images.Add(Resources2.chart2);
                    list.Images.Add(Resources2.chart3);
                    list.Images.Add(Resources2.excel);
                    this.ItemList.SmallImageList = list;
                }
                else
                {
                    // Without icon columns the image list is 1 pixel wide and 16 high and holds no
                    // images.
                    list.ImageSize = new Size(1, 0x10);
                    this.ItemList.SmallImageList = list;
                }
                int num2 = -1;
                foreach (DataRow row in this.Table.Rows)
                {
                    num2++;
                    if (Defaultvalue != "")
                    {
                        // Both sides are padded to ten, so "12" matches "12  "; values longer than
                        // ten are compared in full.
                        if (row["TT_ID"].ToString().PadRight(10) == Defaultvalue.PadRight(10))
                        {
                            num = num2;
                        }
                    }
                    string[] array = new string[1];
                    // Multi-select shows the language column TT_LANGUETT plus the current language
                    // when it exists, else the first column; single-select always shows the first
                    // column.
                    if (MultiSelecti)
                    {
                        if (this.Table.Columns.Contains("TT_LANGUETT" + RennoRio.Globals.Langue.ToString()))
                        {
                            array[0] = row["TT_LANGUETT" + RennoRio.Globals.Langue.ToString()].ToString().Trim();
                        }
                        else
                        {
                            array[0] = row[0].ToString().Trim();
                        }
                    }
                    else
                    {
                        array[0] = row[this.Table.Columns[0].ColumnName].ToString().Trim();
                    }
                    ListViewItem item3 = new ListViewItem(array);
                    if (MultiSelecti)
                    {
                        // Only multi-select items get the trimmed TT_ID as their Name.
                        item3.Name = row["TT_ID"].ToString().Trim();
                    }
                    if (this.Table.Columns.Contains("TT_LINK_REPORTS_ICON"))
                    {
                        if (this.Table.Columns.Contains("TT_LINK_REPORTS_COLOR"))
                        {
                            if (this.Table.Columns.Contains("TT_LINK_REPORTS"))
                            {
                                // Example: icon type 1 with a path ending in ".rdt" (any case)
                                // gets image 1, and icon type 3 with colour 2 gets image 4;
                                // combinations not listed here keep no ImageIndex.
                                int num3 = Convert.ToInt32(row["TT_LINK_REPORTS_ICON"]);
                                string path = row["TT_LINK_REPORTS"].ToString().Trim();
                                int num4 = Convert.ToInt32(row["TT_LINK_REPORTS_COLOR"]);
                                if ((num3 == 1) && (MercatorApi.Api.JustExt(path).ToUpper() == ".RDC"))
                                {
                                    item3.ImageIndex = 0;
                                }
                                else if ((num3 == 1) && (MercatorApi.Api.JustExt(path).ToUpper() == ".RDT"))
                                {
                                    item3.ImageIndex = 1;
                                }
                                else if (num3 == 2)
                                {
                                    item3.ImageIndex = 2;
                                }
                                else if ((num3 == 3) && (num4 == 1))
                                {
                                    item3.ImageIndex = 3;
                                }
                                else if ((num3 == 3) && (num4 == 2))
                                {
                                    item3.ImageIndex = 4;
                                }
                                else if ((num3 == 3) && (num4 == 3))
                                {
                                    item3.ImageIndex = 5;
                                }
                                else if (num3 == 4)
                                {
                                    item3.ImageIndex = 6;
                                }
                            }
                        }
                    }
                    // In search mode an inactive row is shown in italics; otherwise a true
                    // TT_CLASS_NAME value does the same.
                    if (this.Search && !Convert.ToBoolean(row["TT_ACTIF"]))
                    {
                        item3.Font = new Font(item3.Font, FontStyle.Italic);
                    }
                    else if (this.Table.Columns.Contains("TT_CLASS_NAME"))
                    {
                        if (Convert.ToBoolean(row["TT_CLASS_NAME"]))
                        {
                            item3.Font = new Font(item3.Font, FontStyle.Italic);
                        }
                    }
                    this.ItemList.Items.Add(item3);
                }
            }
            finally
            {
                // EndUpdate sits in finally so the list resumes drawing even if a row fails to
                // convert.
                this.ItemList.EndUpdate();
            }
            // A matching item is only remembered here; with no match the first item is selected
            // now, and an empty table leaves OK disabled.
            if (num > -1)
            {
                this.LVIselected = this.ItemList.Items[num];
            }
            else if (this.Table.Rows.Count > 0)
            {
                this.ItemList.Items[0].Selected = true;
            }
            else
            {
                this.OkBtn.Enabled = false;
            }
            // Pairs with SuspendLayout in InitializeComponent and runs only after the list has
            // been filled.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Selects and focuses the item remembered from Defaultvalue once the form loads, then
        /// shows the cursor.
        /// </summary>
        private void Selection_Load(object sender, EventArgs e)
        {
            if (this.LVIselected != null)
            {
                this.LVIselected.Selected = true;
                this.LVIselected.Focused = true;
            }
            Cursor.Show();
        }

        private void Selection_Activated(object sender, EventArgs e)
        {
            // Puts focus on the list each time the form is activated; the returned flag is not
            // used.
            bool flag = this.ItemList.Focus();
        }

        private void menu(object sender, EventArgs e)
        {
            // "menu_general_decocher" contains "decocher" and unticks every item;
            // "menu_general_cocher" does not, so it ticks every item.
            bool check = !((ToolStripMenuItem)sender).Name.Contains("decocher");
            foreach (ListViewItem item in this.ItemList.Items)
            {
                item.Checked = check;
            }
        }

        /// <summary>
        /// Outside search mode OkBtn already carries DialogResult.OK, so this handler only records
        /// SelectedKey. SelectedKey is recomputed only while an item is highlighted, even if boxes
        /// are ticked.
        /// </summary>
        private void OkBtn_Click(object sender, EventArgs e)
        {
            if (this.ItemList.SelectedItems != null)
            {
                if (this.ItemList.SelectedItems.Count > 0)
                {
                    this.SelectedKey = this.Code_action();
                }
            }
            // A rejected search selection keeps the dialog open, because DialogResult stays None.
            if (this.Search && !this.Searchtt())
            {
                return;
            }
            if (this.Search)
            {
                base.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// A double-click needs a highlighted item and must pass Searchtt in search mode.
        /// </summary>
        private void ItemList_DoubleClick(object sender, EventArgs e)
        {
            if ((this.ItemList.SelectedItems == null) || (this.ItemList.SelectedItems.Count == 0))
            {
                return;
            }
            if (this.Search && !this.Searchtt())
            {
                return;
            }
            this.SelectedKey = this.Code_action();
            if (!string.IsNullOrEmpty(this.SelectedKey))
            {
                // The form closes either way, but DialogResult becomes OK only when a key was
                // produced.
                base.DialogResult = DialogResult.OK;
            }
            base.Close();
        }

        /// <summary>
        /// With no ticked boxes, or no check boxes at all, the key comes from the single
        /// highlighted item; otherwise it joins the TT_ID of every ticked item in list order and
        /// ignores the highlight.
        /// </summary>
        private string Code_action()
        {
            string str = "";
            if (this.Nbitempochck() == 0)
            {
                if ((this.ItemList.SelectedItems != null) && (this.ItemList.SelectedIndices.Count == 1))
                {
                    // The selected index is used directly as the row index.
                    str = this.Table.Rows[this.ItemList.SelectedIndices[0]]["TT_ID"].ToString().PadRight(10);
                    if (this.Search)
                    {
                        this.CheckedRows = new DataRow[] { this.Table.Rows[this.ItemList.SelectedIndices[0]] };
                        // Preview is true when the chosen row is not validated (TT_VALIDATE
                        // false). IsFixed is true when its icon type is 1.
                        this.Preview = !Convert.ToBoolean(this.Table.Rows[this.ItemList.SelectedIndices[0]]["TT_VALIDATE"]);
                        this.IsFixed = Convert.ToInt32(this.Table.Rows[this.ItemList.SelectedIndices[0]]["TT_LINK_REPORTS_ICON"]) == 1;
                    }
                }
                return str;
            }
            // The first pass builds the key and counts the ticks so that the second pass can size
            // CheckedRows.
            int num = 0;
            int count = 0;
            foreach (ListViewItem item in this.ItemList.Items)
            {
                if (item.Checked)
                {
                    str = str + this.Table.Rows[num]["TT_ID"].ToString().PadRight(10);
                    count++;
                }
                num++;
            }
            if (this.Search)
            {
                int num2 = 0;
                num = 0;
                // The array is sized to the ticked count from the pass above and filled in list
                // order. Preview and IsFixed are taken from the first ticked row only.
                this.CheckedRows = new DataRow[count];
                foreach (ListViewItem item2 in this.ItemList.Items)
                {
                    if (item2.Checked)
                    {
                        this.CheckedRows[num2] = this.Table.Rows[num];
                        if (num2 == 0)
                        {
                            this.Preview = !Convert.ToBoolean(this.Table.Rows[num]["TT_VALIDATE"]);
                            this.IsFixed = Convert.ToInt32(this.Table.Rows[num]["TT_LINK_REPORTS_ICON"]) == 1;
                        }
                        num2++;
                    }
                    num++;
                }
            }
            return str;
        }

        /// <summary>
        /// Returns false, after showing a stop message, at the first broken rule. As a side effect
        /// it sets Preview and IsFixed from the first ticked row.
        /// </summary>
        private bool Searchtt()
        {
            // These checks only run when more than one item is ticked. Otherwise the selection
            // is accepted as is.
            if (this.Nbitempochck() > 1)
            {
                foreach (ListViewItem item in this.ItemList.Items)
                {
                    if (item.Checked)
                    {
                        // A ticked row whose TT_LINK_REPORTS starts with "S:\" (as written) or
                        // with "http" (any case) rejects the whole selection; the message names
                        // the row's TT_LANGUETT text, so that column must exist.
                        string str2 = this.Table.Rows[item.Index]["TT_LINK_REPORTS"].ToString();
                        if (str2.StartsWith(@"S:\") || str2.ToLower().StartsWith("http"))
                        {
                            Dialogs.Stop(string.Format(_Divers.Iif_langue(RennoRio.Globals.Langue, "SET11A", "SET11C", "SET11E"), this.Table.Rows[item.Index]["TT_LANGUETT" + RennoRio.Globals.Langue.ToString()].ToString()));
                            return false;
                        }
                    }
                }
                // All ticked rows must share the same TT_VALIDATE value. The first ticked row sets
                // the reference stored in Preview, which holds the negated value. Equality
                // with it therefore means a mismatch.
                bool isFirst = true;
                foreach (ListViewItem item2 in this.ItemList.Items)
                {
                    if (item2.Checked)
                    {
                        if (isFirst)
                        {
                            isFirst = false;
                            this.Preview = !Convert.ToBoolean(this.Table.Rows[item2.Index]["TT_VALIDATE"]);
                        }
                        else if (this.Preview == Convert.ToBoolean(this.Table.Rows[item2.Index]["TT_VALIDATE"]))
                        {
                            // Example: a validated first row sets Preview to false; an unvalidated
                            // later row reads false, equal to Preview, so this message is shown.
                            Dialogs.Stop(_Divers.Iif_langue(RennoRio.Globals.Langue, "Attention! Sélection mixte : modèles validés et modèles non validés", "Warning! Mixed selection : validated and not validated models", "Atención! Selección mixta : moldelos validados y no validados"));
                            return false;
                        }
                    }
                }
                isFirst = true;
                // All ticked rows must also agree on whether their icon type is 1. The first
                // ticked row sets IsFixed.
                foreach (ListViewItem item3 in this.ItemList.Items)
                {
                    if (item3.Checked)
                    {
                        if (isFirst)
                        {
                            isFirst = false;
                            // Example: a first row with icon type 1 and a later one with type 3
                            // give true and false, which is a mixed selection.
                            this.IsFixed = Convert.ToInt32(this.Table.Rows[item3.Index]["TT_LINK_REPORTS_ICON"]) == 1;
                        }
                        else if (this.IsFixed != (Convert.ToInt32(this.Table.Rows[item3.Index]["TT_LINK_REPORTS_ICON"]) == 1))
                        {
                            Dialogs.Stop(_Divers.Iif_langue(RennoRio.Globals.Langue, "Attention! Sélection mixte : modèles de références et de recherches de dates", "Warning! Mixed selection : models of references and date search", "Atención! Selección mixta : moldelos de referencias y de busquedas de fechas"));
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The list keeps fixed margins of 151 by 129 pixels, so the minimum form size of 426 by
        /// 336 gives a 275 by 207 list, the designer size. The buttons stay 70 pixels above the
        /// bottom edge.
        /// </summary>
        private void Selection_Resize(object sender, EventArgs e)
        {
            this.ItemList.Size = new System.Drawing.Size(base.Width - 0x97, base.Height - 0x81);
            if (!this.OkOnly)
            {
                // Without OkOnly, OK sits 85 pixels left of the centre and Cancel 2 pixels right
                // of it; with OkOnly, OK alone is centred.
                this.OkBtn.Location = new Point((base.Width / 2) - 0x55, base.Height - 70);
                this.CancelBtn.Location = new Point((base.Width / 2) + 2, base.Height - 70);
            }
            else
            {
                this.OkBtn.Location = new Point((base.Width / 2) - (this.OkBtn.Width / 2), base.Height - 70);
            }
            if (this.ItemList.Columns.Count > 0)
            {
                this.ItemList.Columns[0].Width = this.ItemList.Width - 0x12;
            }
            // Save and Open stay at the bottom right; the designer hides both, so they only appear
            // when made visible.
            this.SaveButton.Location = new Point(base.Width - 0x2f, base.Height - 0x47);
            this.OpenButton.Location = new Point(base.Width - 80, base.Height - 0x47);
        }

        /// <summary>
        /// Returns 0 when check boxes are off, which sends single-select forms down the
        /// highlighted-item path of Code_action.
        /// </summary>
        private int Nbitempochck()
        {
            if (!this.ItemList.CheckBoxes)
            {
                return 0;
            }
            int num = 0;
            foreach (ListViewItem item in this.ItemList.Items)
            {
                if (item.Checked)
                {
                    num++;
                }
            }
            return num;
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // Nothing happens when no box is ticked.
            if (this.Nbitempochck() != 0)
            {
                // The header is "ENEO" padded with spaces to ten characters, followed by OwnerCode
                // and then one ten-character TT_ID for each ticked item.
                string sT_Out = "ENEO" + new string(' ', 10 - (string.IsNullOrWhiteSpace("ENEO") ? 0 : "ENEO".Length)) + this.OwnerCode;
                int num = 0;
                foreach (ListViewItem item in this.ItemList.Items)
                {
                    if (item.Checked)
                    {
                        sT_Out = sT_Out + this.Table.Rows[num]["TT_ID"].ToString().PadRight(10);
                    }
                    num++;
                }
                // With no VirtualUI a local save dialog picks the file; otherwise the text goes to
                // a temporary .mfl file that VirtualUI.DownloadFile then offers.
                if (RennoRio.Globals.VirtualUI == null)
                {
                    using (SaveFileDialog dialog = new SaveFileDialog())
                    {
                        dialog.Filter = "Toc file (*.mfl)|*.mfl";
                        dialog.DefaultExt = ".mfl";
                        dialog.InitialDirectory = this.InitialDirectory;
                        if ((dialog.ShowDialog(this) == DialogResult.Cancel) || (dialog.FileName == ""))
                        {
                            return;
                        }
                        MercatorApi.Api.StrToFile(sT_Out, dialog.FileName);
                    }
                }
                else
                {
                    string str = MercatorApi.Api.TmpFilename(".mfl");
                    MercatorApi.Api.StrToFile(sT_Out, str);
                    RennoRio.Globals.VirtualUI.DownloadFile(str, MercatorApi.Api.JustFName(str), "mfl files (*.mfl) | *.mfl");
                }
            }
        }

        /// <summary>
        /// Loading needs at least 30 characters, a length that is a multiple of 10, the same
        /// ten-character header and an owner block equal to OwnerCode; otherwise a stop message is
        /// shown and the ticks stay unchanged.
        /// </summary>
        private void OpenButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Toc file (*.mfl)|*.mfl";
                dialog.DefaultExt = ".mfl";
                dialog.InitialDirectory = this.InitialDirectory;
                if ((dialog.ShowDialog(this) == DialogResult.Cancel) || (dialog.FileName == ""))
                {
                    return;
                }
                string sT_Out = MercatorApi.Api.FileToStr(dialog.FileName);
                if ((sT_Out.Length < 30) || ((sT_Out.Length % 10) != 0) || (sT_Out.Substring(0, 10) != ("ENEO" + new string(' ', 10 - (string.IsNullOrWhiteSpace("ENEO") ? 0 : "ENEO".Length)))))
                {
                    // The language argument here is DialogTitle, not Globals.Langue as in the
                    // other calls.
                    Dialogs.Stop(_Divers.Iif_langue(this.DialogTitle, "The TOC that was not generated withso not loaded. the current version ,", "This file is not a correct Toc, so it was not loaded.", ""));
                }
                else if (sT_Out.Substring(10, 10) != this.OwnerCode)
                {
                    Dialogs.Stop(_Divers.Iif_langue(this.DialogTitle, "You load a TOC from another pack, Pack=", "You load a TOC from another pack, Pack=", ""));
                }
                else
                {
                    // Every tick is cleared first, so the file replaces the current selection.
                    foreach (ListViewItem item in this.ItemList.Items)
                    {
                        item.Checked = false;
                    }
                    // Example: a 40-character file leaves 20 characters after header and owner,
                    // which is two ids, each checked against every row.
                    sT_Out = sT_Out.Substring(20, sT_Out.Length - 20);
                    while (sT_Out != "")
                    {
                        int num = 0;
                        foreach (ListViewItem item2 in this.ItemList.Items)
                        {
                            // Ids not found in the list are skipped; an item is ticked when its
                            // padded TT_ID equals the block.
                            if (this.Table.Rows[num]["TT_ID"].ToString().PadRight(10) == sT_Out.Substring(0, 10))
                            {
                                item2.Checked = true;
                            }
                            num++;
                        }
                        sT_Out = sT_Out.Substring(10, sT_Out.Length - 10);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer container, when one exists, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The SuspendLayout started here is resumed at the end of the constructor, after the list
        /// is filled. AcceptButton and CancelButton bind Enter and Escape to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.IconBox = new PictureBox();
            this.HeaderPanel = new PanelEx();
            this.CancelBtn = new ButtonX();
            this.OkBtn = new ButtonX();
            this.ItemList = new TorlevikListViewEx();
            this.SaveButton = new ButtonX();
            this.OpenButton = new ButtonX();
            ((ISupportInitialize)this.IconBox).BeginInit();
            this.SuspendLayout();
            // 
            // IconBox
            // 
            this.IconBox.BackColor = Color.Transparent;
            this.IconBox.Location = new Point(10, 10);
            this.IconBox.Name = "IconBox";
            this.IconBox.Size = new Size(32, 32);
            this.IconBox.TabIndex = 8;
            this.IconBox.TabStop = false;
            // 
            // HeaderPanel
            // 
            this.HeaderPanel.AntiAlias = false;
            this.HeaderPanel.CanvasColor = SystemColors.Control;
            this.HeaderPanel.Location = new Point(55, 16);
            this.HeaderPanel.Name = "HeaderPanel";
            this.HeaderPanel.Size = new Size(351, 30);
            this.HeaderPanel.Style.Border = eBorderType.SingleLine;
            this.HeaderPanel.Style.BorderWidth = 0;
            this.HeaderPanel.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.HeaderPanel.Style.GradientAngle = 90;
            this.HeaderPanel.Style.LineAlignment = StringAlignment.Near;
            this.HeaderPanel.Style.WordWrap = true;
            this.HeaderPanel.TabIndex = 1;
            // 
            // CancelBtn
            // 
            this.CancelBtn.AccessibleRole = AccessibleRole.PushButton;
            this.CancelBtn.ColorTable = eButtonColor.OrangeWithBackground;
            this.CancelBtn.DialogResult = DialogResult.Cancel;
            this.CancelBtn.Location = new Point(211, 266);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new Size(77, 24);
            this.CancelBtn.TabIndex = 4;
            this.CancelBtn.Text = "Cancel";
            // 
            // OkBtn
            // 
            this.OkBtn.AccessibleRole = AccessibleRole.PushButton;
            this.OkBtn.ColorTable = eButtonColor.OrangeWithBackground;
            this.OkBtn.DialogResult = DialogResult.OK;
            this.OkBtn.Location = new Point(128, 266);
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.Size = new Size(77, 24);
            this.OkBtn.TabIndex = 3;
            this.OkBtn.Text = "OK";
            this.OkBtn.Click += new EventHandler(this.OkBtn_Click);
            // 
            // ItemList
            // 
            this.ItemList.Border.Class = "ListViewBorder";
            this.ItemList.Border.CornerType = eCornerType.Square;
            this.ItemList.ButtonOkToDisable = null;
            this.ItemList.Location = new Point(70, 48);
            this.ItemList.Name = "ItemList";
            this.ItemList.Size = new Size(275, 207);
            this.ItemList.TabIndex = 2;
            this.ItemList.UseCompatibleStateImageBehavior = false;
            this.ItemList.DoubleClick += new EventHandler(this.ItemList_DoubleClick);
            // 
            // SaveButton
            // 
            this.SaveButton.AccessibleRole = AccessibleRole.PushButton;
            this.SaveButton.ColorTable = eButtonColor.OrangeWithBackground;
            this.SaveButton.Image = Resources2.save16;
            this.SaveButton.Location = new Point(383, 267);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new Size(23, 23);
            this.SaveButton.TabIndex = 6;
            this.SaveButton.Visible = false;
            this.SaveButton.Click += new EventHandler(this.SaveButton_Click);
            // 
            // OpenButton
            // 
            this.OpenButton.AccessibleRole = AccessibleRole.PushButton;
            this.OpenButton.ColorTable = eButtonColor.OrangeWithBackground;
            this.OpenButton.Image = Resources2.open16;
            this.OpenButton.Location = new Point(354, 267);
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Size = new Size(23, 23);
            this.OpenButton.TabIndex = 5;
            this.OpenButton.Visible = false;
            this.OpenButton.Click += new EventHandler(this.OpenButton_Click);
            // 
            // ListSelectionForm
            // 
            this.AcceptButton = this.OkBtn;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new Size(418, 302);
            this.Controls.Add(this.OpenButton);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.ItemList);
            this.Controls.Add(this.HeaderPanel);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.IconBox);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(426, 336);
            this.Name = "ListSelectionForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Activated += new EventHandler(this.Selection_Activated);
            this.Load += new EventHandler(this.Selection_Load);
            this.Resize += new EventHandler(this.Selection_Resize);
            ((ISupportInitialize)this.IconBox).EndInit();
        }
    }
}

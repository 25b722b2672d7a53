using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Dialogs2
{
    class PieceSelectionDialog : RennoRio._BaseClasses.BaseForm2007
    {
        // FORM DECLARATIONS
        private DataTable documentsTable;
        private bool allowTypeChange;
        private PieceListItem initialPieceItem;
        private bool isSpecialFilter;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox iconPicture;
        protected internal DevComponents.DotNetBar.ButtonX okButton;
        protected internal DevComponents.DotNetBar.ButtonX cancelButton;
        protected internal DevComponents.DotNetBar.PanelEx headerPanel;
        public RennoRio._BaseClasses.TorlevikListViewEx detailList;
        public RennoRio._BaseClasses.Integer64InputReadOnlyPro numberInput;
        private RennoRio._BaseClasses.LabelX typeLabel;
        public RennoRio._BaseClasses.TorlevikListViewEx pieceList;
        private System.Windows.Forms.ColumnHeader pieceColumn;
        private RennoRio._BaseClasses.LabelX numberLabel;

        public PieceSelectionDialog(RennoRio._Dialogs.AskPieceEnum pieceType, int selectedType, bool canChangeType, bool hideNumber, string filter, int minType, int maxType, bool showUnavailable)
        {
            // CONSTRUCTOR

            isSpecialFilter = (filter != null) &&
                filter.ToLower().Contains(StringPool.GetString(23868));
            allowTypeChange = canChangeType;

            // initiate the ui.
            InitializeComponent();

            iconPicture.Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(headerPanel);

            typeLabel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(23885), StringPool.GetString(23908), StringPool.GetString(23931));
            numberLabel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(23952), StringPool.GetString(23952), StringPool.GetString(23952));

            if (hideNumber)
            {
                numberLabel.Visible = false;
                numberInput.Visible = false;

                // Both lists grow by 32 pixels to take the space of the hidden number row.
                pieceList.Height += 32;
                detailList.Height += 32;
            }

            pieceList.UseCompatibleStateImageBehavior = false;

            // list all docs
            int typeCount = (pieceType == RennoRio._Dialogs.AskPieceEnum.C) ? 4 : 5; //4 to 5
            // The extra type is never offered for C, which stays at 4 types.
            if ((RennoRio.Globals.OptionsValue.Contains(StringPool.GetString(23975))) && (pieceType != RennoRio._Dialogs.AskPieceEnum.C))
            {
                typeCount++;
            }
            for (int index = 1; index <= typeCount; index++)
            {
                // Types outside minType..maxType are skipped. An empty range leaves the list
                // empty, so OK can never be enabled.
                if ((index >= minType) && (index <= maxType))
                {
                    var item = new PieceListItem(MercatorController.xFunctions.xLibTypeDoc(isSpecialFilter ? StringPool.GetString(23982) : pieceType.ToString(), index, RennoRio.Globals.Langue), index);
                    var addedItem = pieceList.Items.Add(item);
                    if (index == selectedType)
                    {
                        initialPieceItem = item;
                    }
                }
            }
            //initial decision in the 850 gateway to include -TRAV in the list of choices
            if (RennoRio.Globals.VersionNumber >= 850 && pieceType != RennoRio._Dialogs.AskPieceEnum.C && isSpecialFilter == false && maxType == 7)
            {
                //here in case a user enters 750 gateway jobs in the 850 gateway can't select the -trav
                if (RennoRio.Globals.OptionsValue.Contains(StringPool.GetString(23985)) == false)
                {
                    if (RennoRio.Globals.NomSiteValue != StringPool.GetString(23992))
                    {
                        // Type 7 is added outside the range loop. The loop stops at 6 at most, so
                        // this never duplicates a row. It appears only when maxType is exactly 7.
                        var travelItem = new PieceListItem(MercatorController.xFunctions.xLibTypeDoc(pieceType.ToString(), 7, RennoRio.Globals.Langue), 7);
                        var addedItem = pieceList.Items.Add(travelItem);
                        if (7 == selectedType)
                        {
                            initialPieceItem = travelItem;
                        }
                    }
                }
            }
            cancelButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);

            // read which piece to list

            string whereClause = "";
            if (pieceType == RennoRio._Dialogs.AskPieceEnum.V)
            {
                whereClause = StringPool.GetString(24003);
            }
            else if (pieceType == RennoRio._Dialogs.AskPieceEnum.A)
            {
                whereClause = StringPool.GetString(24024);
            }
            else if (pieceType == RennoRio._Dialogs.AskPieceEnum.C)
            {
                whereClause = StringPool.GetString(24045);
            }
            if (!string.IsNullOrEmpty(filter))
            {
                whereClause = whereClause + StringPool.GetString(24066) + filter + StringPool.GetString(16911);
            }

            // toujours filtrer sur le type de dossier
            if (RennoRio.Globals.ParamsMap[StringPool.GetString(24077)] != "")
            {
                whereClause = whereClause + StringPool.GetString(24066) + RennoRio.Globals.ParamsMap[StringPool.GetString(24077)] + StringPool.GetString(16911);
            }

            if (pieceType == RennoRio._Dialogs.AskPieceEnum.V)
            {
                RennoRio.Forms.Param.ParamSequencesForm.AppendSuffix(ref whereClause);
            }

            string query = string.Format(StringPool.GetString(24098) +
                                                      (!showUnavailable ? StringPool.GetString(24270) : "") +
                                                      MercatorApi.Api.Iif(RennoRio.Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "",
                                                      StringPool.GetString(24320) +
                                                      RennoRio.Globals.CurrentUser[StringPool.GetString(24301)].ToString() +
                                                      StringPool.GetString(24373), "") + StringPool.GetString(24384), RennoRio.Globals.Langue, RennoRio.Globals.CurrentUser[StringPool.GetString(24437)], whereClause);
            DataSet dataSet = MercatorApi.Api.Zselect(RennoRio.Globals.RepDataValue, query);
            // On a failed query everything is disabled and the constructor stops. documentsTable
            // stays null and pieceList never gets ButtonOkToDisable, so only Cancel can close the
            // dialog.
            if (dataSet == null)
            {
                okButton.Enabled = false;
                pieceList.Enabled = false;
                detailList.Enabled = false;
                numberInput.Enabled = false;
                return;
            }
            // Trailing spaces are trimmed once here, before any per-type filtering, so every
            // filtered view shares the trimmed values.
            MercatorApi.Api.TrimEndDataTable(dataSet.Tables[0]);

            documentsTable = dataSet.Tables[0];

            detailList.BeginUpdate();
            detailList.View = View.Details;
            detailList.UseCompatibleStateImageBehavior = false;
            detailList.MultiSelect = false;
            detailList.FullRowSelect = true;
            detailList.GridLines = true;
            detailList.HeaderStyle = ColumnHeaderStyle.None;
            ColumnHeader col1 = detailList.Columns.Add(StringPool.GetString(24450), 50, HorizontalAlignment.Left);
            // Fills what the 50-pixel first column leaves, minus 15 and 6 more pixels. With the
            // designer width of 243 this gives 172.
            ColumnHeader col2 = detailList.Columns.Add(StringPool.GetString(24465), detailList.Width - 15 - 6 - 50, HorizontalAlignment.Left);
            detailList.EndUpdate();

            if (pieceList.Items.Count > 0)
            {
                // Selecting here raises SelectedIndexChanged, which filters documentsTable. It
                // must come after documentsTable is assigned, or the filter runs on null.
                pieceList.Items[0].Selected = true;
            }
            pieceList.ButtonOkToDisable = okButton;
        }

        private void PieceSelectionDialog_Load(object sender, EventArgs e)
        {
            pieceList.ResetItemColors();
            if ((initialPieceItem != null) && (documentsTable != null))
            {
                // Runs after the constructor's default of the first row. MultiSelect is off, so
                // this replaces that selection. If selectedType fell outside the listed types,
                // this stays null and the first row is kept.
                initialPieceItem.Selected = true;
            }
            // Locked only after the initial selection is applied, so a fixed type can still be
            // preselected.
            pieceList.ReadOnly = !allowTypeChange;
        }

        private void PieceSelectionDialog_Shown(object sender, EventArgs e)
        {
            if (allowTypeChange == false)
            {
                detailList.Focus();
                pieceList.TabStop = false;
                // Moves the locked type list to the end of the tab order, so focus starts and
                // stays on the journal list.
                pieceList.TabIndex = 99;
            }
        }

        private void pieceList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedType = -1;
            if (pieceList.SelectedItems != null)
            {
                if (pieceList.SelectedItems.Count == 1)
                {
                    selectedType = ((PieceListItem)pieceList.SelectedItems[0]).Index;
                }
            }

            // update the list of docs.
            if (selectedType > -1)
            {
                // Cleared only when exactly one type is selected. With no selection the old rows
                // stay, but IsSelectionValid still returns false.
                detailList.Items.Clear();
                DataTable filteredTable = MercatorApi.Api.DataTableFilter(documentsTable, StringPool.GetString(23590) + selectedType.ToString());
                foreach (DataRow row in filteredTable.Rows)
                {
                    var listItem = new GreyableListViewItem(new string[] { row[StringPool.GetString(23601)].ToString(), row[StringPool.GetString(23616)].ToString() });
                    var addedItem = detailList.Items.Add(listItem);
                }

                // select the first one
                if (detailList.Items.Count > 0)
                {
                    detailList.Items[0].Selected = true;
                    detailList.ResetItemColors();
                }
            }
            // Defers the OK check past this event. When the selection moves, the list can raise
            // this handler with nothing selected before the new item is selected, and checking
            // only once the handler has finished sees the final state.
            new RennoRio._BaseClasses.TimerOneShot(
                OnUpdateOkButton);
        }

        private void OnUpdateOkButton(object sender, EventArgs e)
        {
            okButton.Enabled = IsSelectionValid();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (IsSelectionValid())
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private bool IsSelectionValid()
        {
            int selectedIndex = 0;
            if (pieceList.SelectedIndices != null)
            {
                if (pieceList.SelectedIndices.Count == 1)
                {
                    // The +1 only makes row 0 count as "selected". The value is a flag, not the
                    // document type, so a zero means nothing is selected.
                    selectedIndex = pieceList.SelectedIndices[0] + 1;
                }
            }

            if (selectedIndex != 0)
            {
                // OK needs a selected type and a selected journal. A type with no matching rows
                // leaves detailList empty and OK disabled.
                return (detailList.SelectedItems.Count != 0);
            }
            else
            {
                return false;
            }
        }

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

        private void InitializeComponent()
        {
            this.headerPanel = new DevComponents.DotNetBar.PanelEx();
            this.iconPicture = new System.Windows.Forms.PictureBox();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.detailList = new RennoRio._BaseClasses.TorlevikListViewEx();
            this.numberInput = new RennoRio._BaseClasses.Integer64InputReadOnlyPro();
            this.typeLabel = new RennoRio._BaseClasses.LabelX();
            this.pieceList = new RennoRio._BaseClasses.TorlevikListViewEx();
            this.pieceColumn = new System.Windows.Forms.ColumnHeader();
            this.numberLabel = new RennoRio._BaseClasses.LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.iconPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numberInput)).BeginInit();
            this.SuspendLayout();
            //
            // headerPanel
            //
            this.headerPanel.AntiAlias = false;
            this.headerPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.headerPanel.Location = new System.Drawing.Point(53, 17);
            this.headerPanel.Name = StringPool.GetString(22087);
            this.headerPanel.Size = new System.Drawing.Size(427, 53);
            this.headerPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.headerPanel.Style.BorderWidth = 0;
            this.headerPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.headerPanel.Style.GradientAngle = 90;
            this.headerPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.headerPanel.Style.WordWrap = true;
            this.headerPanel.TabIndex = 0;
            //
            // iconPicture
            //
            this.iconPicture.BackColor = System.Drawing.Color.Transparent;
            this.iconPicture.Location = new System.Drawing.Point(10, 10);
            this.iconPicture.Name = StringPool.GetString(22106);
            this.iconPicture.Size = new System.Drawing.Size(32, 32);
            this.iconPicture.TabIndex = 7;
            this.iconPicture.TabStop = false;
            //
            // cancelButton
            //
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(257, 239);
            this.cancelButton.Name = StringPool.GetString(8806);
            this.cancelButton.Size = new System.Drawing.Size(77, 24);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = StringPool.GetString(8831);
            //
            // okButton
            //
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.okButton.Location = new System.Drawing.Point(174, 239);
            this.okButton.Name = StringPool.GetString(8846);
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 6;
            this.okButton.Text = StringPool.GetString(8863);
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            //
            // detailList
            //
            this.detailList.Border.Class = StringPool.GetString(23623);
            this.detailList.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.detailList.ButtonOkToDisable = null;
            this.detailList.FullRowSelect = true;
            this.detailList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.detailList.LabelWrap = false;
            this.detailList.Location = new System.Drawing.Point(237, 76);
            this.detailList.MultiSelect = false;
            this.detailList.Name = StringPool.GetString(23652);
            this.detailList.ShowGroups = false;
            this.detailList.Size = new System.Drawing.Size(243, 104);
            this.detailList.TabIndex = 3;
            this.detailList.UseCompatibleStateImageBehavior = false;
            this.detailList.View = System.Windows.Forms.View.Details;
            //
            // numberInput
            //
            this.numberInput.Border.Class = StringPool.GetString(9106);
            this.numberInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.numberInput.Location = new System.Drawing.Point(137, 192);
            this.numberInput.MaxValue = 9999999999L;
            this.numberInput.MinValue = 0L;
            this.numberInput.Name = StringPool.GetString(23685);
            this.numberInput.Size = new System.Drawing.Size(90, 20);
            this.numberInput.TabIndex = 5;
            this.numberInput.Text = StringPool.GetString(4747);
            this.numberInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            //
            // typeLabel
            //
            this.typeLabel.BackgroundStyle.Class = "";
            this.typeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.typeLabel.Location = new System.Drawing.Point(12, 76);
            this.typeLabel.Name = StringPool.GetString(23722);
            this.typeLabel.Size = new System.Drawing.Size(106, 23);
            this.typeLabel.TabIndex = 1;
            this.typeLabel.Text = StringPool.GetString(23747);
            this.typeLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            //
            // pieceList
            //
            this.pieceList.Border.Class = StringPool.GetString(23623);
            this.pieceList.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.pieceList.ButtonOkToDisable = null;
            this.pieceList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.pieceColumn});
            this.pieceList.FullRowSelect = true;
            this.pieceList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.pieceList.LabelWrap = false;
            this.pieceList.Location = new System.Drawing.Point(137, 76);
            this.pieceList.MultiSelect = false;
            this.pieceList.Name = StringPool.GetString(23766);
            this.pieceList.ShowGroups = false;
            this.pieceList.Size = new System.Drawing.Size(90, 104);
            this.pieceList.TabIndex = 2;
            this.pieceList.UseCompatibleStateImageBehavior = false;
            this.pieceList.View = System.Windows.Forms.View.Details;
            this.pieceList.SelectedIndexChanged += new System.EventHandler(this.pieceList_SelectedIndexChanged);
            //
            // pieceColumn
            //
            this.pieceColumn.Width = 88;
            //
            // numberLabel
            //
            this.numberLabel.BackgroundStyle.Class = "";
            this.numberLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.numberLabel.Location = new System.Drawing.Point(28, 190);
            this.numberLabel.Name = StringPool.GetString(23791);
            this.numberLabel.Size = new System.Drawing.Size(90, 23);
            this.numberLabel.TabIndex = 4;
            this.numberLabel.Text = StringPool.GetString(23818);
            this.numberLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            //
            // PieceSelectionDialog
            //
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(508, 277);
            this.Controls.Add(this.detailList);
            this.Controls.Add(this.numberInput);
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.pieceList);
            this.Controls.Add(this.numberLabel);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.iconPicture);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetString(23839);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.PieceSelectionDialog_Load);
            this.Shown += new System.EventHandler(this.PieceSelectionDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.iconPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numberInput)).EndInit();
            this.ResumeLayout(false);
        }

        // FORM INTERNAL CLASSES
        // listViewItemObjectDatas
        internal class PieceListItem : GreyableListViewItem
        {
            /// <summary>
            /// Hides ListViewItem.Index, which is the row position. This field holds the document
            /// type number (1..7). Code reading the type must cast to PieceListItem first, or it
            /// gets the position instead.
            /// </summary>
            internal new int Index;

            internal PieceListItem(string text, int index)
                : base(text)
            {
                Index = index;
            }
        }

    }

}

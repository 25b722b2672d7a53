/*
 * Provides a strip of four buttons (add, insert, delete, delete all) that edit the DataTable bound
 * to a MovableGrid. Each click first raises BeforeClickInGridButtons, which handlers can cancel
 * through DoNotClick. It then changes the table and raises AfterClickInGridButtons. New rows come
 * from NewRow, which resets the fields, assigns an id when IdField is set and applies the
 * DicoForNewRow defaults. Deleting a row reports that row's id to the After handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevComponents.DotNetBar;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Sig;
using Dialogs2;

namespace RennoRio.MovableControls.Tools
{
    [System.ComponentModel.ToolboxItem(false)]
    public class GridButtons : System.Windows.Forms.UserControl
    {
        private SigForm SigForm;
        private MovableGrid MovableGrid;
        /// <summary>
        /// An empty string means there is no id column, and both NewRow and Delete then skip the
        /// id.
        /// </summary>
        private string IdField;
        /// <summary>
        /// Maps a column name to the value written into every new row. It is applied after the id,
        /// so an entry for IdField overrides the generated id.
        /// </summary>
        internal Dictionary<string, object> DicoForNewRow;

        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.ButtonX buttonXAdd;
        private DevComponents.DotNetBar.ButtonX buttonXInsert;
        private DevComponents.DotNetBar.ButtonX buttonXDelete;
        private DevComponents.DotNetBar.ButtonX buttonXDeleteAll;

        public delegate void BeforeClickInGridButtonsHandler(object sender, BeforeClickInGridButtonsEventArgs e);
        public delegate void AfterClickInGridButtonsHandler(object sender, AfterClickInGridButtonsEventArgs e);

        // standard
        public GridButtons(SigForm sigForm, MovableGrid movableGrid, string idField, Dictionary<string, object> dicoForNewRow)
        {
            SigForm = sigForm;
            MovableGrid = movableGrid;
            IdField = idField;
            DicoForNewRow = dicoForNewRow;

            InitializeComponent();

            // ToolTip
            buttonXAdd.Tooltip = _Divers.Iif_langue(Globals.Langue, "Ajouter une ligne", "Add a row", "Eine Zeile am Ende des Gitters hinzufügen");
            buttonXInsert.Tooltip = _Divers.Iif_langue(Globals.Langue, "Insérer une ligne", "Insert a row", "Eine Zeile an der Cursorposition einfügen");
            buttonXDelete.Tooltip = _Divers.Iif_langue(Globals.Langue, "Supprimer la ligne", "Delete the row", "Markierte Zeile löschen");
            buttonXDeleteAll.Tooltip = _Divers.Iif_langue(Globals.Langue, "Supprimer toutes les lignes", "Delete all rows", "Alle Zeilen löschen");
        }

        /// <summary>
        /// Moves Delete and DeleteAll one slot left, so 110 becomes 78 and 78 becomes 46.
        /// ShowInsert reverses this by adding 32 when Insert is hidden.
        /// </summary>
        public void HideInsert()
        {
            buttonXInsert.Visible = false;
            buttonXDeleteAll.Left = buttonXDelete.Left;
            buttonXDelete.Left = buttonXInsert.Left;
        }

        public void ShowInsert()
        {
            // The shift happens only when Insert is hidden, so repeated calls do not move the
            // buttons further.
            if (!buttonXInsert.Visible)
            {
                buttonXDeleteAll.Left = buttonXDeleteAll.Left + 32; 
                buttonXDelete.Left = buttonXDelete.Left + 32;
            }
            buttonXInsert.Visible = true;
        }

        public void HideDeleteAll()
        {
            buttonXDeleteAll.Visible = false;
        }

        /// <summary>
        /// Shows the DeleteAll button again after HideDeleteAll.
        /// </summary>
        public void ShowDelete()
        {
            buttonXDeleteAll.Visible = true;
        }

        // standard
        private DataRow NewRow()
        {
            // The grid's DataSource must be a DataTable, because the cast throws otherwise.
            DataTable dataTable = (DataTable)MovableGrid._grid.DataSource;
            DataRow dataRow = dataTable.NewRow();
            // champs à null by default.
            Api.DataRowResetContent(dataRow);
            if (IdField != "")
            {
                dataRow[IdField] = Api.Ident();
            }
            // Each key must be a column of the table, because the DataRow indexer throws for an
            // unknown name.
            foreach (KeyValuePair<string, object> keyValuePair in DicoForNewRow)
            {
                dataRow[keyValuePair.Key] = keyValuePair.Value;
            }
            return dataRow;
        }

        // standard
        internal void buttonXAdd_Click(object sender, EventArgs e)
        {
            // A handler that sets DoNotClick cancels before anything changes, and the After event
            // is then not raised.
            BeforeClickInGridButtonsEventArgs bcibgbea = new BeforeClickInGridButtonsEventArgs(ButtonsForGrid.Add);
            OnBeforeClickInGridButtons(bcibgbea);
            if (bcibgbea.DoNotClick) { return; }

            DataTable dataTable = (DataTable)MovableGrid._grid.DataSource;
            dataTable.Rows.Add(NewRow());
            // The new row's table position is used as the grid row index, which assumes the grid
            // rows follow the table order. The cursor goes to the first visible column when there
            // is one.
            DataGridViewColumn dataGridViewColumn = MovableGrid._grid.FirstVisibleColumn();
            if (dataGridViewColumn != null)
            { MovableGrid._grid.CurrentCell = MovableGrid._grid.Rows[dataTable.Rows.Count - 1].Cells[dataGridViewColumn.Index]; }
            MovableGrid._grid.Focus();

            OnAfterClickInGridButtons(new AfterClickInGridButtonsEventArgs(ButtonsForGrid.Add));
        }

        // standard
        internal void buttonXInsert_Click(object sender, EventArgs e)
        {
            // Insert needs at least one selected cell and inserts above the row of the first one.
            if (MovableGrid._grid.SelectedCells != null)
            {
                if (MovableGrid._grid.SelectedCells.Count > 0)
                {
                    BeforeClickInGridButtonsEventArgs bcibgbea = new BeforeClickInGridButtonsEventArgs(ButtonsForGrid.Insert);
                    OnBeforeClickInGridButtons(bcibgbea);
                    if (bcibgbea.DoNotClick) { return; }

                    DataTable dataTable = (DataTable)MovableGrid._grid.DataSource;
                    // A selected row at or past the table's row count inserts nothing, but the
                    // After event still fires.
                    if (MovableGrid._grid.SelectedCells[0].RowIndex < dataTable.Rows.Count)
                    {
                        dataTable.Rows.InsertAt(NewRow(), MovableGrid._grid.SelectedCells[0].RowIndex);
                    }
                    MovableGrid._grid.Focus();

                    OnAfterClickInGridButtons(new AfterClickInGridButtonsEventArgs(ButtonsForGrid.Insert));
                }
            }
        }

        // standard
        internal void buttonXDelete_Click(object sender, EventArgs e)
        {
            if (MovableGrid._grid.SelectedCells != null)
            {
                if (MovableGrid._grid.SelectedCells.Count > 0)
                {
                    BeforeClickInGridButtonsEventArgs bcibgbea = new BeforeClickInGridButtonsEventArgs(ButtonsForGrid.Delete);
                    OnBeforeClickInGridButtons(bcibgbea);
                    if (bcibgbea.DoNotClick) { return; }

                    string idOfDeletedRow = null;

                    // The flag is set before the row check, so it is true even when no row is
                    // removed.
                    MovableGrid.ModifDeleted = true;
                    DataTable dataTable = (DataTable)MovableGrid._grid.DataSource;
                    if (MovableGrid._grid.SelectedCells[0].RowIndex < dataTable.Rows.Count)
                    {
                        Api.DataTableNumIndexAdd(MovableGrid._grid);

                        // The row to remove is found through the value in the grid's Index cell
                        // rather than the grid row index, so the grid's display order need not
                        // match the table order.
                        int index = Convert.ToInt32(MovableGrid._grid.Rows[MovableGrid._grid.SelectedCells[0].RowIndex].Cells["Index"].Value);
                        if (IdField != "")
                        {
                            // The id is read before Remove, because the row is no longer available
                            // afterwards.
                            idOfDeletedRow = dataTable.Rows[index][IdField].ToString();
                        }
                        dataTable.Rows.Remove(dataTable.Rows[index]);
                    }

                    // idOfDeletedRow stays null when there is no IdField or no row was removed.
                    OnAfterClickInGridButtons(new AfterClickInGridButtonsEventArgs(ButtonsForGrid.Delete, idOfDeletedRow));
                }
            }
        }

        // standard
        internal void buttonXDeleteAll_Click(object sender, EventArgs e)
        {
            DataTable dataTable = (DataTable)MovableGrid._grid.DataSource;
            // An empty table returns without asking anything. The user confirms before the Before
            // handlers can cancel.
            if (dataTable.Rows.Count == 0) { return; }
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Voulez-vous vraiment vider la liste ?", "Do you really want to clear the list ?", "Wollen Sie wirklich alle Zeile löschen?"))) { return; }

            BeforeClickInGridButtonsEventArgs bcibgbea = new BeforeClickInGridButtonsEventArgs(ButtonsForGrid.DeleteAll);
            OnBeforeClickInGridButtons(bcibgbea);
            if (bcibgbea.DoNotClick) { return; }

            dataTable.Rows.Clear();
            MovableGrid.ModifDeleted = true;

            OnAfterClickInGridButtons(new AfterClickInGridButtonsEventArgs(ButtonsForGrid.DeleteAll));
        }

        #region delegate

        [Browsable(true)]
        [Category("Mercator")]
        [Description("Before click on one button")]
        public event BeforeClickInGridButtonsHandler BeforeClickInGridButtons;

        /// <summary>
        /// Raised only when there are subscribers; the same args object is then read by the caller.
        /// </summary>
        public virtual void OnBeforeClickInGridButtons(BeforeClickInGridButtonsEventArgs e)
        {
            if (BeforeClickInGridButtons != null)
            {
                BeforeClickInGridButtons(this, e);
            }
        }

        [Browsable(true)]
        [Category("Mercator")]
        [Description("After click on one button")]
        public event AfterClickInGridButtonsHandler AfterClickInGridButtons;

        public virtual void OnAfterClickInGridButtons(AfterClickInGridButtonsEventArgs e)
        {
            if (AfterClickInGridButtons != null)
            {
                AfterClickInGridButtons(this, e);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The four 26-pixel buttons sit at x 14, 46, 78 and 110, 32 apart, which is the step used
        /// by HideInsert and ShowInsert.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonXAdd = new DevComponents.DotNetBar.ButtonX();
            this.buttonXInsert = new DevComponents.DotNetBar.ButtonX();
            this.buttonXDelete = new DevComponents.DotNetBar.ButtonX();
            this.buttonXDeleteAll = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // buttonXAdd
            // 
            this.buttonXAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonXAdd.Image = Resources2.wadd16;
            this.buttonXAdd.Location = new System.Drawing.Point(14, 7);
            this.buttonXAdd.Name = "buttonXAdd";
            this.buttonXAdd.Size = new System.Drawing.Size(26, 26);
            this.buttonXAdd.TabIndex = 0;
            this.buttonXAdd.Click += new System.EventHandler(this.buttonXAdd_Click);
            // 
            // buttonXInsert
            // 
            this.buttonXInsert.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXInsert.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonXInsert.Image = Resources2.wins16;
            this.buttonXInsert.Location = new System.Drawing.Point(46, 7);
            this.buttonXInsert.Name = "buttonXInsert";
            this.buttonXInsert.Size = new System.Drawing.Size(26, 26);
            this.buttonXInsert.TabIndex = 1;
            this.buttonXInsert.Click += new System.EventHandler(this.buttonXInsert_Click);
            // 
            // buttonXDelete
            // 
            this.buttonXDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonXDelete.Image = Resources2.wrem16;
            this.buttonXDelete.Location = new System.Drawing.Point(78, 7);
            this.buttonXDelete.Name = "buttonXDelete";
            this.buttonXDelete.Size = new System.Drawing.Size(26, 26);
            this.buttonXDelete.TabIndex = 2;
            this.buttonXDelete.Click += new System.EventHandler(this.buttonXDelete_Click);
            // 
            // buttonXDeleteAll
            // 
            this.buttonXDeleteAll.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXDeleteAll.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonXDeleteAll.Image = Resources2.wdel16;
            this.buttonXDeleteAll.Location = new System.Drawing.Point(110, 7);
            this.buttonXDeleteAll.Name = "buttonXDeleteAll";
            this.buttonXDeleteAll.Size = new System.Drawing.Size(26, 26);
            this.buttonXDeleteAll.TabIndex = 3;
            this.buttonXDeleteAll.Click += new System.EventHandler(this.buttonXDeleteAll_Click);
            // 
            // GridButtons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.buttonXDeleteAll);
            this.Controls.Add(this.buttonXDelete);
            this.Controls.Add(this.buttonXInsert);
            this.Controls.Add(this.buttonXAdd);
            this.Name = "GridButtons";
            this.Size = new System.Drawing.Size(154, 40);
            this.ResumeLayout(false);
        }

    }
    /// <summary>
    /// One instance is shared by every handler, so the DoNotClick value left after all handlers
    /// have run decides whether the click goes ahead.
    /// </summary>
    public class BeforeClickInGridButtonsEventArgs : EventArgs
    {
        private ButtonsForGrid _clickedButtonX;
        private bool _doNotClick;

        public BeforeClickInGridButtonsEventArgs(ButtonsForGrid clickedButtonX)
        {
            _clickedButtonX = clickedButtonX;
        }

        public ButtonsForGrid ClickedButtonX
        {
            get { return _clickedButtonX; }
        }

        /// <summary>
        /// true si le clique doit être annulé, false par défaut
        /// </summary>
        public bool DoNotClick
        {
            get { return _doNotClick; }
            set { _doNotClick = value; }
        }

    }
    /// <summary>
    /// IdOfDeletedRow is filled only through the two-argument constructor used by Delete, and is
    /// null otherwise.
    /// </summary>
    public class AfterClickInGridButtonsEventArgs : EventArgs
    {
        private ButtonsForGrid _clickedButtonX;

        public AfterClickInGridButtonsEventArgs(ButtonsForGrid clickedButtonX)
        {
            _clickedButtonX = clickedButtonX;
        }

        private string _idOfDeletedRow;

        public AfterClickInGridButtonsEventArgs(ButtonsForGrid clickedButtonX, string idOfDeletedRow)
        {
            _clickedButtonX = clickedButtonX;
            _idOfDeletedRow = idOfDeletedRow;
        }

        public ButtonsForGrid ClickedButtonX
        {
           get { return _clickedButtonX; }
        }
        
        public string IdOfDeletedRow
        {
            get { return _idOfDeletedRow; }
        }
    }
}

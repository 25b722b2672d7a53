/*
 * Edits a list of path entries kept in an in-memory DataTable with three string columns, shown in
 * a grid that displays only the three columns built in the constructor. The toolbar buttons append
 * a row, remove the current row, or clear every row after a confirmation. The first column's cell
 * button fills the path from a folder browser or an SQL directory picker. Grid row indexes are
 * used directly as table row indexes, which holds because the grid can't add, sort or reorder
 * rows. Each change sets the shared Modified flag, which nothing in this class resets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Dialogs2
{
	#pragma warning disable 1591 // Missing XML comment for publicly visible type or member 'Type_or_Member'

	[ToolboxItem(false)]
	internal partial class PathListEditor : RennoRio.Forms.Param.ParamClasses.ParamOptionsBaseNode
	{
		/// <summary>
		/// Parameterless form used by the designer: no tree node, empty id, caption, description
		/// and value, and editing allowed.
		/// </summary>
		public PathListEditor()
			: this(null, "", "", "", "", false)
		{
			
		}
		
		public PathListEditor(DevComponents.AdvTree.Node node, string id, string caption, string description, string value, bool readOnly)
			: base(node, id, caption, description, value)
		{
			InitializeComponent();
			// Each tooltip and header text picks one of three pooled strings according to
			// RennoRio.Globals.Langue.
			btnAfr.Tooltip = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(21378), StringPool.GetString(674097), StringPool.GetString(21363));
			btnUp.Tooltip = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(21518), StringPool.GetString(577044), StringPool.GetString(577057));
			btnDel.Tooltip = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(577072), StringPool.GetString(577093), StringPool.GetString(577118));
			// Backing store for the grid; the three column names here must match the
			// DataPropertyName of the grid columns added below, or the cells show nothing.
			Paths = new DataTable();
			Paths.TableName = StringPool.GetString(1471858);
			DataColumn c1 = Paths.Columns.Add(StringPool.GetString(1471752), typeof(string));			
			DataColumn c2 = Paths.Columns.Add(StringPool.GetString(1471771), typeof(string));
			DataColumn c3 = Paths.Columns.Add(StringPool.GetString(1471792), typeof(string));

			// With auto-generation off, only the three columns added below appear, each bound to
			// the table column of the same pooled name.
			grd.AutoGenerateColumns = false;
			// Overrides the designer's true so the column order stays fixed; together with no
			// user-added rows this keeps grid rows one-to-one with Paths rows.
			grd.AllowUserToOrderColumns = false;
			grd.AllowUserToAddRows = false;
			grd.DataSource = Paths;
			grd.ReadOnly = readOnly;
			DevComponents.DotNetBar.Controls.DataGridViewMaskedTextBoxAdvColumn col1 = new DevComponents.DotNetBar.Controls.DataGridViewMaskedTextBoxAdvColumn();
			col1.Width = 197;
			col1.SortMode = DataGridViewColumnSortMode.NotSortable;
			col1.DataPropertyName = StringPool.GetString(1471752);
			col1.Name = StringPool.GetString(1471752);
			col1.ButtonClear.Visible = false;
			// Only the first column shows the custom cell button; a click or Ctrl+Enter runs
			// btnAfr_Click to browse for a path.
			col1.ButtonCustom.Visible = true;
			col1.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
			col1.ButtonCustomClick += new EventHandler<EventArgs>(btnAfr_Click);
			col1.HeaderText = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1471883), StringPool.GetString(1471914), StringPool.GetString(1471935));
			int ret1 = grd.Columns.Add(col1);
			DevComponents.DotNetBar.Controls.DataGridViewMaskedTextBoxAdvColumn col2 = new DevComponents.DotNetBar.Controls.DataGridViewMaskedTextBoxAdvColumn();
			col2.Width = 197;
			col2.SortMode = DataGridViewColumnSortMode.NotSortable;
			col2.DataPropertyName = StringPool.GetString(1471771);
			col2.Name = StringPool.GetString(1471771);
			col2.ButtonClear.Visible = false;
			col2.ButtonCustom.Visible = false;
			col2.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
			col2.HeaderText = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1471968), StringPool.GetString(1472001), StringPool.GetString(1472022));
			int ret2 = grd.Columns.Add(col2);
			// Third column is a drop-down list, so a cell can only take one of the three values in
			// the small lookup table below.
			DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn col7 = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
			col7.DropDownStyle = ComboBoxStyle.DropDownList;
			col7.Name = StringPool.GetString(1471792);
			col7.DataPropertyName = StringPool.GetString(1471792);
			col7.Width = 60;
			col7.SortMode = DataGridViewColumnSortMode.NotSortable;
			col7.HeaderText = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1472059), StringPool.GetString(1472078), StringPool.GetString(1472059));
			DataTable dtbl = new DataTable();
			DataColumn rc7 = dtbl.Columns.Add(StringPool.GetString(1472095), typeof(string));
			DataRow row = dtbl.Rows.Add(StringPool.GetString(725292));
			DataRow row2 = dtbl.Rows.Add(StringPool.GetString(814106));
			DataRow row3 = dtbl.Rows.Add(StringPool.GetString(1472104));
			col7.DisplayMember = StringPool.GetString(1472095);
			// Display and stored value both come from the lookup table's single column, so the raw
			// string is written into Paths.
			col7.ValueMember = StringPool.GetString(1472095);
			col7.DataSource = dtbl;
            int ret7 = grd.Columns.Add(col7);
			// Hooks every editing control the grid shows, so typed edits also set Modified.
			grd.EditingControlShowing +=new DataGridViewEditingControlShowingEventHandler(grd_EditingControlShowing);
			
			// In read-only mode the grid refuses edits and all three toolbar buttons are disabled.
			this.btnAfr.Enabled = !readOnly;
			this.btnUp.Enabled = !readOnly;
			this.btnDel.Enabled = !readOnly;
		}

		#pragma warning restore 1591 // Missing XML comment for publicly visible type or member 'Type_or_Member'
		

		#region Propriétés publiques

		internal override string CurrentValue
        {
            get { return ""; }
        }

		#endregion Propriétés publiques

		#region Evènements

		/// <summary>
		/// Once Modified is true no more hooks are needed, so the check skips them.
		/// </summary>
		private void grd_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (!Modified)
			{
                var cb = e.Control as DevComponents.DotNetBar.Controls.ComboBoxEx;
				if (cb != null)
				{
					// DataGridView reuses its editing controls, so the handler is removed before
					// it is added; otherwise each new edit would subscribe it again.
					cb.SelectedIndexChanged -= new EventHandler(Modif);
					cb.SelectedIndexChanged += new EventHandler(Modif);
				}
				var tb = e.Control as DevComponents.DotNetBar.Controls.MaskedTextBoxAdv;
				if (tb != null)
				{
					tb.TextChanged -= new EventHandler(Modif);
					tb.TextChanged += new EventHandler(Modif);
				}
			}
		}

		private void Modif(object sender, EventArgs e)
		{
			Modified = true;
		}

		/// <summary>
		/// Runs from the first column's cell button. The drive type stays Disk unless the module
		/// check passes and the user picks another type.
		/// </summary>
		private void btnAfr_Click(object sender, EventArgs e)
		{
            RennoRio.Dialogs.DrivesEnum type = RennoRio.Dialogs.DrivesEnum.Disk;
            if (RennoRio._Divers.IsModuleSelnora(StringPool.GetString(734716)))
            {
                type = RennoRio.Dialogs.AskDriveType();
            }
            if (type == RennoRio.Dialogs.DrivesEnum.Disk)
            {
                // A DBNull cell counts as an empty path; a non-empty path preselects the folder
                // only if it still exists on disk.
                string dir = grd.CurrentRow.Cells[StringPool.GetString(1471752)].Value == DBNull.Value ? "" : grd.CurrentRow.Cells[StringPool.GetString(1471752)].Value.ToString().Trim();
                using (var fld = new FolderBrowserDialog())
                {
                    fld.ShowNewFolderButton = false;
                    fld.Description = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1471336), StringPool.GetString(1471359), StringPool.GetString(1471370));
                    if (dir != "")
                    {
                        if (System.IO.Directory.Exists(dir))
                        {
                            fld.SelectedPath = dir;
                        }
                    }

                    if (fld.ShowDialog(RennoRio.Globals.iw) == DialogResult.OK)
                    {
                        // The grid row index is used as the table row index. The chosen folder is
                        // stored after AddBS.
                        this.Paths.Rows[grd.CurrentRow.Index][StringPool.GetString(1471752)] = MercatorApi.Api.AddBS(fld.SelectedPath);
                        // The one-shot timer runs TimPlusBas later rather than inside this
                        // cell-button handler, moving the current cell to the second column.
                        new RennoRio._BaseClasses.TimerOneShot(new EventHandler(TimPlusBas));
                        Modified = true;
                    }
                }
                // Sets the process working directory back to MainDir after the dialog, whatever
                // the dialog returned.
                System.IO.Directory.SetCurrentDirectory(RennoRio.Globals.MainDir);
            }
            else if (type == RennoRio.Dialogs.DrivesEnum.Sql)
            {
                MercatorApi.Api.SqlFilePathRoots root = MercatorApi.Api.SqlFilePathRoots.SqlDir;
                string dir = RennoRio.Dialogs.GetSqlDir(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1471336), StringPool.GetString(1471359), StringPool.GetString(1471370)), root);
                // An empty result leaves the row untouched and Modified unchanged.
                if (dir != "")
                {
                    this.Paths.Rows[grd.CurrentRow.Index][StringPool.GetString(1471752)] = dir;
                    new RennoRio._BaseClasses.TimerOneShot(new EventHandler(TimPlusBas));
                    Modified = true;
                }
            }
		}

        /// <summary>
        /// Moves the current cell to the second column of the same row, where the next entry goes.
        /// </summary>
        void TimPlusBas(object sender, EventArgs e)
        {
            this.grd.CurrentCell = this.grd.CurrentRow.Cells[StringPool.GetString(1471771)];
        }

		/// <summary>
		/// Wired to btnAfr's Click. Appends a row with empty first and second columns; the third
		/// column takes the same pooled value as the first entry of the drop-down list, so it is a
		/// valid choice.
		/// </summary>
		private void btnDown_Click(object sender, EventArgs e)
		{
			DataRow row = Paths.NewRow();
			row[StringPool.GetString(1471752)] = "";
			row[StringPool.GetString(1471771)] = "";
			row[StringPool.GetString(1471792)] = StringPool.GetString(725292);
			Paths.Rows.Add(row);
			Modified = true;
		}

		/// <summary>
		/// Wired to btnUp's Click. Removes the table row at the grid's current index, and only when
		/// a current row exists and its index is within the table.
		/// </summary>
		private void btnUp_Click(object sender, EventArgs e)
		{
			if (grd.CurrentRow != null)
			{
				if (grd.CurrentRow.Index < Paths.Rows.Count)
				{
					Paths.Rows.Remove(Paths.Rows[grd.CurrentRow.Index]);
					Modified = true;
				}
			}
		}

		/// <summary>
		/// Wired to btnDel's Click. On an empty table it returns at once without asking; otherwise
		/// every row is cleared only after a yes answer.
		/// </summary>
		private void btnDel_Click(object sender, EventArgs e)
		{
			if (Paths.Rows.Count == 0 || !(RennoRio.Dialogs.AnswerYesNo(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(673889), StringPool.GetString(673940), StringPool.GetString(673981)))))
			{
				return;
			}
			Paths.Rows.Clear();
			Modified = true;
		}
		#endregion

		/// <summary>
		/// Only moves input focus to the grid.
		/// </summary>
		internal override void ApplyChanges()
		{
			bool bRes = grd.Focus();
		}

	}
}


#region Code généré par le Concepteur Windows Form

namespace Dialogs2
{
partial class PathListEditor {
	/// <summary> 
	/// Variable nécessaire au concepteur.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	/// <summary> 
	/// Nettoyage des ressources utilisées.
	/// </summary>
	/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
	protected override void Dispose(bool disposing)
	{
		// Only managed components are released, and only when disposing is true; the base class
		// then runs its own cleanup.
		if (disposing)
		{
			if (components != null)
				components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Code généré par le Concepteur de composants

	/// <summary> 
	/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
	/// le contenu de cette méthode avec l'éditeur de code.
	/// </summary>
	private void InitializeComponent()
	{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnDel = new DevComponents.DotNetBar.ButtonX();
            this.btnUp = new DevComponents.DotNetBar.ButtonX();
            this.btnAfr = new DevComponents.DotNetBar.ButtonX();
            this.grd = new RennoRio.GridPro.DataGridViewXPro(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grd)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDel
            // 
            this.btnDel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnDel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnDel.Image = global::Dialogs2.Resources2.wdel16;
            this.btnDel.Location = new System.Drawing.Point(464, 0);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(26, 26);
            this.btnDel.TabIndex = 6;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnUp
            // 
            this.btnUp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnUp.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnUp.Image = global::Dialogs2.Resources2.wrem16;
            this.btnUp.Location = new System.Drawing.Point(432, 0);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(26, 26);
            this.btnUp.TabIndex = 5;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnAfr
            // 
            this.btnAfr.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnAfr.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnAfr.Image = global::Dialogs2.Resources2.wins16;
            this.btnAfr.Location = new System.Drawing.Point(400, 0);
            this.btnAfr.Name = "btnAfr";
            this.btnAfr.Size = new System.Drawing.Size(26, 26);
            this.btnAfr.TabIndex = 4;
            this.btnAfr.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // grd
            // 
            this.grd.AllowFilter = false;
            this.grd.AllowRupture = false;
            this.grd.AllowUserToAddRows = false;
            this.grd.AllowUserToDeleteRows = false;
            this.grd.AllowUserToOrderColumns = true;
            this.grd.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grd.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.grd.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grd.DefaultCellStyle = dataGridViewCellStyle4;
            this.grd.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.grd.Location = new System.Drawing.Point(3, 28);
            this.grd.MultiSelect = false;
            this.grd.Name = "grd";
            this.grd.NoColumnsClear = false;
            this.grd.PrefUserName = null;
            this.grd.RowHeadersWidth = 21;
            this.grd.Size = new System.Drawing.Size(494, 184);
            this.grd.TabIndex = 0;
            // 
            // PathListEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnAfr);
            this.Controls.Add(this.grd);
            this.Name = "InOutImg";
            this.Size = new System.Drawing.Size(500, 215);
            ((System.ComponentModel.ISupportInitialize)(this.grd)).EndInit();
            this.ResumeLayout(false);

	}

	#endregion
    #region Control
    #pragma warning disable 169		// Disable warning: The compiler has detected an unreferenced private class member.
    #pragma warning disable 649		// Disable warning: Field is never assigned to, and will always have its default value 'null'
	/// <summary>
	/// Grid bound to Paths; its columns come from the constructor, not from the designer.
	/// </summary>
	private RennoRio.GridPro.DataGridViewXPro grd;
    /// <summary>
    /// Clicking it appends a row through btnDown_Click.
    /// </summary>
    private DevComponents.DotNetBar.ButtonX btnAfr;
    /// <summary>
    /// Clicking it removes the current row through btnUp_Click.
    /// </summary>
    private DevComponents.DotNetBar.ButtonX btnUp;
    /// <summary>
    /// Clicking it clears all rows through btnDel_Click after confirmation.
    /// </summary>
    private DevComponents.DotNetBar.ButtonX btnDel;

	#pragma warning restore 169
    #pragma warning restore 649
    #endregion
	#region Variables
	#pragma warning disable 169     // Disable warning: The compiler has detected an unreferenced private class member.
	#pragma warning disable 649     // Disable warning: Field is never assigned to, and will always have its default value 'null'
    /// <summary>
    /// Created in the constructor; its row order and indexes match the grid's rows.
    /// </summary>
    internal System.Data.DataTable Paths;
	/// <summary>
	/// Set to true by every editing path in this class and never reset here.
	/// </summary>
	internal bool Modified = false;

	#pragma warning restore 169
    #pragma warning restore 649
	#endregion
}
}

#endregion

/*
 * Shows every table of a DataSet in its own tab, each holding a read-only grid that generates its
 * columns from the table. The constructor builds the grids and tabs with layout suspended, then
 * resumes it once all pages exist. As each column is added, its header takes the table column's
 * Caption when that is not empty. A bottom panel with OK and copy buttons stays hidden unless the
 * caller asks for it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio.GridPro;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Other
{
	public class DataSetViewerForm : BaseForm
	{
		private IContainer components;
		private Panel gridPanel;
		private TabControlClassic _tabControlClassic;
		private ButtonX _btCopyToClip;
		private ButtonX _btOk;

	    /// <summary>
	    /// Chains to the main constructor with the bottom panel left hidden.
	    /// </summary>
	    public DataSetViewerForm(DataSet ds) : this(ds, false)
	    {
	    }

	    public DataSetViewerForm(DataSet ds, bool showBottomPanel) : base("DataSetViewer")
		{
			InitializeComponent();

			// TouchControls registration happens only at run time, not inside the designer.
			if (!Globals.DesignMode)
			{
                TouchControls.Add(gridPanel);
			}

			_btCopyToClip.Text = Api.Iif_langue(Globals.Langue, 1);

			// InitializeComponent has already set Text to "DataSet", so a DataSet named "Ventes"
			// gives the title "DataSet : Ventes".
			Text += @" : " + ds.DataSetName;

			// Both style objects are shared by every grid, and the loop writes the same values on
			// each pass, so all tabs get identical header and cell styles.
			var dataGridViewCellStyle1 = new DataGridViewCellStyle();
			var dataGridViewCellStyle2 = new DataGridViewCellStyle();

			_tabControlClassic.SuspendLayout();

			// Counter for control names, starting at 1: the second table gives "_grid2" and
			// "_tpResult2".
			var i = 1;
		    foreach (DataTable tbl in ds.Tables)
			{
				dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
				dataGridViewCellStyle1.BackColor = SystemColors.Control;
				dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point,
					((byte) (0)));
				dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
				dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
				dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
				dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;

				dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
				dataGridViewCellStyle2.BackColor = SystemColors.Window;
				dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point,
					((byte) (0)));
				dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
				dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
				dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
				dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;

			    var grid = new GridPro.DataGridViewXPro
			    {
			        AllowUserToAddRows = false,
			        AllowUserToDeleteRows = false,
			        AutoEnterPressedIgnoredColumns = null,
			        BackgroundColor = Color.White,
			        ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1,
			        ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
			        ColumnWhereEnterSimulatesClick = null,
			        DefaultCellStyle = dataGridViewCellStyle2,
			        Dock = DockStyle.Fill,
			        GridColor = Color.FromArgb(208, 215, 229),
			        Location = new Point(3, 3),
			        MultiSelect = false,
			        Name = "_grid" + i,
			        PrefUserName = null,
			        ReadOnly = true,
			        Size = new Size(698, 457),
			        TabIndex = 0,
			        AllowRupture = false,
			        AllowFilter = false,
			        AutoGenerateColumns = true,
			        DataSource = tbl
			    };
			    // Attaching any DataError handler, even this empty one, stops DataGridView from
			    // showing its default error dialog.
			    grid.DataError += grid_DataError;
				grid.ColumnAdded += tg_ColumnAdded;

				var page = new TabPage();
				page.SuspendLayout();
				page.Controls.Add(grid);
				page.Location = new Point(4, 22);
				page.Name= "_tpResult"+i;
				page.Padding = new Padding(3);
				page.Size = new Size(704, 463);
				page.TabIndex = 0;
				page.Text = tbl.TableName;
				page.UseVisualStyleBackColor = true;
				_tabControlClassic.Controls.Add(page);

				i++;
			}

			// Matches the SuspendLayout calls, first on the tab control and then on each page.
			_tabControlClassic.ResumeLayout(false);

			foreach (TabPage page in _tabControlClassic.TabPages)
			{
				page.ResumeLayout(false);
			}

            // The panel starts hidden in InitializeComponent, so only this branch shows its
            // buttons.
            if (showBottomPanel)
            {
				// Application de la couleur du formulaire au panel
				gridPanel.BackColor = BackColor;
				gridPanel.Visible = true;
			}
		}

		private void tg_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
		{
			var grid = (DataGridViewXPro) sender;
			var table = (DataTable) grid.DataSource;

			if (!string.IsNullOrEmpty(table.Columns[e.Column.Index].Caption))
			{
				grid.Columns[e.Column.Index].HeaderText = table.Columns[e.Column.Index].Caption;
			}
		}

		private void grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

        protected override void Dispose( bool disposing )
		{
			// n English : Clean up any resources being used
            // In French : Nettoyer les ressources utilisees
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The copy button carries DialogResult.Cancel, so on a modal form clicking it also closes
		/// the form with Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(DataSetViewerForm));
			gridPanel = new Panel();
			_tabControlClassic = new TabControlClassic();
			_btCopyToClip = new ButtonX();
			_btOk = new ButtonX();
			gridPanel.SuspendLayout();
			SuspendLayout();
			// 
			// gridPanel
			// 
			gridPanel.Controls.Add(_btCopyToClip);
			gridPanel.Controls.Add(_btOk);
			gridPanel.Dock = DockStyle.Bottom;
			gridPanel.Location = new Point(0, 443);
			gridPanel.Name = "gridPanel";
			gridPanel.Size = new Size(712, 46);
			gridPanel.TabIndex = 1;
			gridPanel.Visible = false;
			// 
			// _tabControlClassic
			// 
			_tabControlClassic.Dock = DockStyle.Fill;
			_tabControlClassic.Location = new Point(0, 0);
			_tabControlClassic.Name = "_tabControlClassic";
			_tabControlClassic.SelectedIndex = 0;
			_tabControlClassic.Size = new Size(712, 443);
			_tabControlClassic.TabIndex = 2;
			// 
			// _btCopyToClip
			// 
			_btCopyToClip.AccessibleRole = AccessibleRole.PushButton;
			_btCopyToClip.Anchor = AnchorStyles.Top;
			_btCopyToClip.ColorTable = eButtonColor.BlueWithBackground;
			_btCopyToClip.DialogResult = DialogResult.Cancel;
			_btCopyToClip.Location = new Point(359, 11);
			_btCopyToClip.Name = "_btCopyToClip";
			_btCopyToClip.Size = new Size(77, 24);
			_btCopyToClip.TabIndex = 3;
			_btCopyToClip.Text = "Copier";
			// 
			// _btOk
			// 
			_btOk.AccessibleRole = AccessibleRole.PushButton;
			_btOk.Anchor = AnchorStyles.Top;
			_btOk.ColorTable = eButtonColor.BlueWithBackground;
			_btOk.DialogResult = DialogResult.OK;
			_btOk.Location = new Point(276, 11);
			_btOk.Name = "_btOk";
			_btOk.Size = new Size(77, 24);
			_btOk.TabIndex = 2;
			_btOk.Text = "OK";
			// 
			// DataSetViewerForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(712, 489);
			Controls.Add(_tabControlClassic);
			Controls.Add(gridPanel);
			Icon = (Icon) resources.GetObject("$this.Icon");
			Name = "DataSetViewerForm";
			Text = "DataSet";
			gridPanel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.GridPro;

namespace RennoRio.Forms.Billing.BillingObjects
{
    public partial class LinesEditor
    {
        /// <summary>
        /// Designer-built layout, as the sibling line editors: the grid fills the control, one
        /// selected row at a time, columns can be reordered, rows not deleted.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            this.grid = new DataGridViewXPro(this.components);
            ((ISupportInitialize)this.grid).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowFilter = false;
            this.grid.AllowRupture = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.BackgroundColor = Color.White;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font(StringTable.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = headerStyle;
            this.grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font(StringTable.StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            this.grid.DefaultCellStyle = cellStyle;
            this.grid.Dock = DockStyle.Fill;
            this.grid.GridColor = Color.FromArgb(208, 215, 229);
            this.grid.Location = new Point(0, 0);
            this.grid.MultiSelect = false;
            this.grid.Name = StringTable.StringPool.GetString(948609);
            this.grid.NoColumnsClear = false;
            this.grid.PrefUserName = null;
            this.grid.Size = new Size(448, 292);
            this.grid.TabIndex = 0;
            // 
            // LinesEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Name = StringTable.StringPool.GetString(948624);
            this.Size = new Size(448, 292);
            ((ISupportInitialize)this.grid).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Lays out the editor as one grid filling the control and exposes it. It also reads two PIEDS_C
 * entries from the booking engine and finds the hosting booking form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RennoRio.Engine.Cpta;
using RennoRio.GridPro;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls;


namespace RennoRio.Forms.Booking.BookingObjects
{
    public partial class LinesEditor : UserControl, IMovableControlWithEnterStop
    {
        #region Designer

        /// <summary>
        /// Header text wraps but cell text does not. Setup sits between BeginInit and EndInit so
        /// the grid applies its properties together.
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
            this.Name = StringTable.StringPool.GetString(1437350);
            this.Size = new Size(448, 292);
            ((ISupportInitialize)this.grid).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Public methods

        public DataGridViewXPro GridGen
        {
            get { return grid; }
        }

        #endregion

        #region Private properties

        private int Mode
        {
            get { return Convert.ToInt32(bookingEngine.PIEDS_C[StringTable.StringPool.GetString(9782)]); }
        }

        private bool HasFeet
        {
            get { return Convert.ToBoolean(bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26513)]); }
        }

        /// <summary>
        /// Null when Form is not a BookingForm.
        /// </summary>
        private BookingForm OwnerForm
        {
            get { return Form as BookingForm; }
        }

        #endregion
    }
}

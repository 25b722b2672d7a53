/*
 * Edits the date, begin, end and pause times of a billing line and turns them into a worked
 * quantity in hours. Initialize must run before anything else: it stores the engine, row, grid
 * cell and mode, fills the fields, computes the worked time and raises the engine's loaded event.
 * Every text change in the three time boxes recomputes the worked text and the quantity. OK raises
 * a cancellable engine event, writes the values back to the row, then pushes the quantity either
 * into the row or through the grid cell.
 */
using System;
using System.ComponentModel;
using System.Data;
using DevComponents.DotNetBar;
using RennoRio.Engine.Gescom;
using System.Windows.Forms;
using RennoRio.GridPro;
using RennoRio.Sig;
using RennoRio.Forms.Billing.BillingObjects;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Billing.BillingClasses
{
    // A control to edit the times of a billing line
    [ToolboxItem(false)]
    public partial class ProviderTimePanel : UserControl
    {
        /// <summary>
        /// Set only by Initialize; ButtonOK_Click reads it, so OK must not be reachable before
        /// Initialize.
        /// </summary>
        private BillingEngine _engine;
        private DataRow _drLigne;
        private DataGridViewDoubleTextBoxCell _cell;
        private bool _createMode;
        /// <summary>
        /// Worked hours rounded to Globals.N_DEC_Q decimals, recomputed by UpdateWorked; for
        /// example 90 minutes gives 1.5.
        /// </summary>
        private double _retQ;

        #region Public methodes
        public ProviderTimePanel()
        {
            InitializeComponent();
        }

        public DataRow DrLigne
        {
            get { return _drLigne; }
        }

        public BindableDateTimeBox DateTimeBox
        {
            get { return dateTimeBox; }
        }

        public HourMinTextBox HourMinBegin
        {
            get { return hourMinBeginBox; }
        }

        public HourMinTextBox HourMinEnd
        {
            get { return hourMinEndBox; }
        }

        public HourMinTextBox HourMinInterruption
        {
            get { return hourMinInterruptionBox; }
        }

        // Open the editor with the times of the line
        internal void Initialize(BillingEngine engine,
            DataRow drSupp, DataRow drLigne,
            bool createMode, DataGridViewDoubleTextBoxCell cell)
        {
            _engine = engine;
            _drLigne = drLigne;
            _cell = cell;
            _createMode = createMode;

            // The header text is resolved from the supplier row through the stock module in the
            // current language, and the underline takes the label's colour.
            var sig =
                (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
            labelSuppliers.Text =
                sig.ResolveLocalizedText(drSupp, Globals.Langue.ToString());
            mercatorLineLabelSuppliers.LineColor = labelSuppliers.ForeColor;

            // In create mode only a wider OK button shows, centred: with the designer width of 219
            // its left edge is (219 - 96) / 2 = 61. Neither button carries a dialog result, so
            // clicking does not close a host form.
            if (createMode)
            {
                okButton.Size = new System.Drawing.Size(96, 22);
                cancelButton.Visible = false;
                okButton.Left = (Width - 96) / 2;
                okButton.DialogResult = DialogResult.None;
                cancelButton.DialogResult = DialogResult.None;

                // Date_hr
                if (drLigne.Table.Columns.Contains("Date_hr"))
                    dateTimeBox.Value = Convert.ToDateTime(drLigne["Date_hr"]);
                else
                    dateTimeBox.Value = Convert.ToDateTime(engine.PIEDS["Date_hr"]);

                // Heure de début
                if (drLigne.Table.Columns.Contains("Heure_D") &&
                    drLigne["Heure_D"].ToString().Contains(":"))
                {
                    // Values are copied only when the column exists and holds a colon; otherwise
                    // the box stays empty.
                    hourMinBeginBox.Text = drLigne["Heure_D"].ToString();
                }

                // Heure de Fin
                if (drLigne.Table.Columns.Contains("Heure_F") &&
                    drLigne["Heure_F"].ToString().Contains(":"))
                {
                    hourMinEndBox.Text = drLigne["Heure_F"].ToString();
                }

                // Interruption
                if (drLigne.Table.Columns.Contains("Temps_pause") &&
                    drLigne["Temps_pause"].ToString().Contains(":"))
                {
                    hourMinInterruptionBox.Text = drLigne["Temps_pause"].ToString();
                }
            }
            else
            {
                // Otherwise the whole day is the default: 00:00 to 23:59 with no pause is 1439
                // minutes, shown as 23:59, and with two decimals the quantity is 23.98.
                BorderStyle = System.Windows.Forms.BorderStyle.None;

                if (Globals.MomentFixedValue != DateTime.MinValue)
                    dateTimeBox.Value = Globals.MomentFixedValue.Date;
                else
                    dateTimeBox.Value = DateTime.Today;

                hourMinBeginBox.Text = "00:00";
                hourMinEndBox.Text = "23:59";
                hourMinInterruptionBox.Text = "00:00";
            }

            // This explicit call keeps Quantity current even when no box text was set, so handlers
            // of the loaded event see the computed value.
            UpdateWorked();

            engine.RaiseProviderTimePanelLoaded(this);
        }

        public double Quantity
        {
            get { return _retQ; }
        }
        #endregion

        #region Private methodes

        private void UpdateWorked()
        {
            // Worked minutes are end minus begin minus pause; 08:30 to 17:15 with 00:45 gives 1035
            // - 510 - 45 = 480, shown as "8:00" with a quantity of 8.
            int irefflowedminutes =
                hourMinEndBox.ValueMinutes - hourMinBeginBox.ValueMinutes -
                hourMinInterruptionBox.ValueMinutes;

            var hh =
                (int)Math.Truncate((1.0 * irefflowedminutes) / 60);
            var mm =
                irefflowedminutes % 60;
            textBoxXWorked.Text =
                hh + ":" + mm.ToString().PadLeft(2, '0');

            _retQ = Math.Round(((1.0 * irefflowedminutes) / 60), Globals.N_DEC_Q);
        }

        private void ButtonOK_Click(Object sender, EventArgs e)
        {
            // A handler that sets Cancel stops the click before anything is written, and the panel
            // stays open.
            var ev = new BillingEngine.ProviderTimeBeforeOkEventArgs(this);
            _engine.RaiseProviderTimeBeforeOk(ev);
            if (ev.Cancel)
                return;

            // Each time is written only if the row has its column; the date falls back to the
            // engine's PIEDS row.
            if (_drLigne.Table.Columns.Contains("Heure_D"))
                _drLigne["Heure_D"] = hourMinBeginBox.Value;
            if (_drLigne.Table.Columns.Contains("Heure_F"))
                _drLigne["Heure_F"] = hourMinEndBox.Value;
            if (_drLigne.Table.Columns.Contains("Temps_pause"))
                _drLigne["Temps_pause"] = hourMinInterruptionBox.Value;

            if (_drLigne.Table.Columns.Contains("Date_hr"))
                _drLigne["Date_hr"] = dateTimeBox.Value;
            else
                _engine.PIEDS["Date_hr"] = dateTimeBox.Value;

            if (_cell == null)
            {
                // With no grid cell the quantity goes straight into the engine's quantity column of
                // the row.
                _drLigne[_engine.quantityColumn] = _retQ;
            }
            else
            {
                // With a grid cell the value goes through the cell, the edit is committed, and the
                // editor's Enter handling runs on the quantity column of the current row.
                _cell.Value = _retQ;
                var grid = _cell.DataGridView;
                // The edit is committed before the Enter handling runs. The grid's parent must be
                // a LinesEditor or the cast throws, and the event targets the grid's current row.
                grid.EndEdit();
                LinesEditor editor = ((LinesEditor)((DataGridViewTextBoxCell)_cell).
                    DataGridView.Parent);
                editor.RaiseEnterPressed(grid,
                    new DataGridViewCellEventArgs(grid.Columns[_engine.quantityColumn].Index,
                        grid.CurrentRow.Index));
            }

            // Outside create mode the panel sits directly in a Form, which is closed with OK; in
            // create mode it stays open.
            if (!_createMode)
            {
                okButton.DialogResult = DialogResult.OK;
                ((Form)this.Parent).DialogResult = DialogResult.OK;
                ((Form)this.Parent).Close();
            }
        }

        /// <summary>
        /// Shared by the three time boxes, so any change refreshes the worked time and the
        /// quantity.
        /// </summary>
        private void fields_TextChanged(Object sender, EventArgs e)
        {
            UpdateWorked();
        }
        #endregion
    }
}

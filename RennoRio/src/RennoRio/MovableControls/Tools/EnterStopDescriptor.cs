/*
 * Decides where focus goes when Enter is pressed, in one of two modes. The control constructor
 * links a control to the next control, and FocusNextEnterStop focuses that next control. The
 * column constructor, followed by Add, builds a map from each grid column to the next one.
 * FocusInLinesEditor uses that map to move to the next cell, then to the first column of the next
 * visible row, or calls the add-row handler when the last row is reached. IsControlEnterStop
 * decides which controls take part in this.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RennoRio.Forms.Booking.BookingObjects;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Forms.Billing.BillingObjects;
using RennoRio.GridPro;
using RennoRio._BaseClasses;

namespace RennoRio.MovableControls.Tools
{
	public class EnterStopDescriptor
	{
        // control enterstop
		private IMovableControlWithEnterStop _linkedControl;
		internal IMovableControlWithEnterStop _nextControl;

        /// <summary>
        /// Set only as a side effect of isLastLine when it returns false, and read straight after
        /// that call; it stays -1 until then.
        /// </summary>
        private int nextRowIndex = -1;

        // pour les : lignes avec type d'objet et libellé dans la même grille
        internal string column1Name;
        /// <summary>
        /// Keys and values are lower-cased column Source names; a null value marks the last column
        /// of a row.
        /// </summary>
        internal Dictionary<string, string> dicoColumns;
        internal bool replaceQByQunite = false;

		/// <summary>
		/// Leaves dicoColumns null, so Add must not be called on a descriptor built here, and
		/// FocusInLinesEditor then does nothing.
		/// </summary>
		internal EnterStopDescriptor(IMovableControlWithEnterStop linkedControl, IMovableControlWithEnterStop nextControl)
		{
			_linkedControl = linkedControl;
			_nextControl = nextControl;
		}

		internal EnterStopDescriptor(Column column, Column nextColumn)
		{
            if (dicoColumns == null) { dicoColumns = new Dictionary<string, string>(); }
            column1Name = column.Source.ToLower();
            Add(column, nextColumn);
        }
		internal void Add(Column column, Column nextColumn)
		{
            // Dictionary.Add throws on a duplicate key, so each column can be registered only
            // once.
            if (nextColumn == null) { dicoColumns.Add(column.Source.ToLower(), null); return; }
            dicoColumns.Add(column.Source.ToLower(), nextColumn.Source.ToLower());
        }

        // control enterstop
		internal bool FocusNextEnterStop()
		{
			if (_nextControl is IControlWithFocusForEnterStop)
			{
                // A LinesEditor that cannot take the stop falls through to the normal focus path
                // below.
                if (_nextControl is Forms.Booking.BookingObjects.LinesEditor)
                {
                    var linesEditor = (Forms.Booking.BookingObjects.LinesEditor)_nextControl;
                    if (linesEditor.CanEnterStop())
                    {
                        ((Control)linesEditor.anaControl._grid).Focus();
                        return true;
                    }
                }

                // When hosted with the flag set, focus on Payments is deferred through a one-shot
                // timer that carries the control as its tag. Every other control is focused at
                // once.
                if (Globals.HostedInVfpFlag && _nextControl is Payments)
                {
                    new TimerOneShot(timerFocusForEnterStop_Tick, _nextControl);
                }
                else
                {
                    ((IControlWithFocusForEnterStop)_nextControl).FocusForEnterStop();
                }
            }
			else
			{
				// For date and combo controls, the current value is stored as the value at entry
				// before focus moves.
				if (_nextControl is MovableTextBox) ((MovableTextBox)_nextControl).TextWhenEnter = ((MovableTextBox)_nextControl).TextWhenEnter;
                else if (_nextControl is MovableMaskedTextBox) ((MovableMaskedTextBox)_nextControl).TextWhenEnter = ((MovableMaskedTextBox)_nextControl).TextWhenEnter;
                else if (_nextControl is MovableDateTimeBox) ((MovableDateTimeBox)_nextControl).ValueWhenEnter = ((MovableDateTimeBox)_nextControl).Value;
				else if (_nextControl is MovableComboBox) ((MovableComboBox)_nextControl).SelectedValueWhenEnter = ((MovableComboBox)_nextControl).SelectedValue;
				else if (_nextControl is MovableComboTree) ((MovableComboTree)_nextControl).SelectedValueWhenEnter = ((MovableComboTree)_nextControl).SelectedValue;
				((Control)_nextControl).Focus();
			}
			// Returns true on every path.
			return true;
		}

		private void timerFocusForEnterStop_Tick(object sender, EventArgs e)
		{
			// The timer's Tag is the control that was passed to TimerOneShot.
			TimerOneShot timer = (TimerOneShot)sender;
			((Control)timer.Tag).Focus();
		}

        // pour les : lignes avec type d'objet et libellé dans la même grille
        internal void FocusInLinesEditor(DataGridViewXPro grid, EnterPressedEventArgs e, EventHandler lignesAdd_Execute)
        {
            if (dicoColumns != null)
            {
                if (grid.CurrentCell != null)
                {
                    string source = grid.Columns[grid.CurrentCell.ColumnIndex].Name.ToLower();
                    // With replaceQByQunite set, this column is looked up under the "n_qu" key,
                    // and the next line maps an "n_qu" target back to it.
                    if (source == "c_baremevaleurtotalemecanisee" && replaceQByQunite) { source = "n_qu"; }
                    if (dicoColumns.ContainsKey(source))
                    {
                        // A blocked Enter returns without setting e.Handled.
                        if (grid.ShouldBlockEnterPressed()) { return; }

                        int theRowIndex = grid.CurrentCell.RowIndex;
                        string nextSource = dicoColumns[source];
                        if (nextSource == "n_qu" && replaceQByQunite) { nextSource = "c_baremevaleurtotalemecanisee"; }
                        if (nextSource != null)
                        {
                            // The next column is in the same row, so the cursor moves across and
                            // the handling ends here.
                            if (grid.Columns.Contains(nextSource))
                            {
                                grid.CurrentCell = grid.Rows[theRowIndex].Cells[nextSource];
                                e.Handled = true;
                                return;
                            }
                        }

                        // Example: the current row is 2, row 3 is hidden, row 4 is visible and
                        // there are 6 rows. isLastLine sets nextRowIndex to 4, and the cursor goes
                        // to column1Name in row 4.
                        if (!isLastLine(theRowIndex, grid))
                        {
                            if (column1Name != null)
                            {
                                if (grid.Columns.Contains(column1Name))
                                {
                                    grid.CurrentCell = grid.Rows[nextRowIndex].Cells[column1Name];
                                }
                            }
                            e.Handled = true;
                            return;
                        }

                        // On the last visible row, the handler is called with null arguments and
                        // the cursor goes to the last row, which is taken to be the new one.
                        lignesAdd_Execute.Invoke(null, null);
                        if (column1Name != null)
                        {
                            if (grid.Columns.Contains(column1Name))
                            {
                                grid.CurrentCell = grid.Rows[grid.Rows.Count - 1].Cells[column1Name];
                            }
                        } e.Handled = true;
                        return;
                    }
                }
                else
                {
                    // With no current cell, a row is added straight away.
                    lignesAdd_Execute.Invoke(null, null);
                    if (column1Name != null)
                    {
                        if (grid.Columns.Contains(column1Name))
                        {
                            grid.CurrentCell = grid.Rows[grid.Rows.Count - 1].Cells[column1Name];
                        }
                    }
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// True when rowIndex is the final row or beyond it, or when every later row is hidden.
        /// Otherwise it stores the first visible later row in nextRowIndex.
        /// </summary>
        private bool isLastLine(int rowIndex, DataGridViewXPro grid)
        {
            if (rowIndex >= grid.Rows.Count - 1) { return true; }
            for (int index = rowIndex + 1; index < grid.Rows.Count; index++)
            {
                if (grid.Rows[index].Visible)
                {
                    nextRowIndex = index;
                    return false;
                }
            }
            return true;
        }

        // control enterstop
        internal static bool IsControlEnterStop(Control c)
		{
			// Only parameter controls qualify. Multi-line text boxes are excluded, object
			// parameters qualify only for the listed object types, and every other parameter
			// control qualifies.
			if (c is IMovableControlParamWithEnterStop)
			{
				if (c is MovableTextBoxParam)
				{
					return !((MovableTextBoxParam)c).Multiline;
				}
				if (c is MovableObjectParam)
				{
					string objectType = ((MovableObjectParam)c).ObjectType;
					return (objectType == "typeLigne" ||
						objectType.StartsWith("eb.refelement"));
				}
				return true;
			}
			return false;
		}

    }
}

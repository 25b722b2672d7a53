/*
 * Records one add or removal of several controls as a single undoable step. The controls and their
 * containers are kept in parallel arrays. Undo reverses the original action and Redo repeats it,
 * and each then moves this entry between the tab's undo and redo lists through the base class
 * helpers. Removal checks Contains first, so a control that is already gone is skipped.
 */
using System;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls;

namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// Deletes and restores a moving control.
    /// </summary>
    class UndoRedoControl : UndoRedoBase
    {
        Control[] _controls;
        /// <summary>
        /// _parents[i] is the container of _controls[i]. The loops index both arrays by position,
        /// so the parents array must be at least as long as the controls array.
        /// </summary>
        IContainerForMovableControls[] _parents;
        // When true, the Undo will consist of removing the control.
        // Otherwise, Undo will add the control.
        bool _whenAdded;

        public UndoRedoControl(IMovableTabItem tab, Control[] controls, IContainerForMovableControls[] parents, bool whenAdded)
        {
            _tab = tab;
            _controls = controls;
            _parents = parents;
            _whenAdded = whenAdded;
        }

        internal override void Undo()
        {
            for (int i = 0; i < _controls.Length; i++)
            {
                // The action depends on _whenAdded. When it records an add, Undo removes the
                // controls and Redo adds them back. When it records a removal, Undo re-adds them
                // and Redo removes them again.
                if (!_whenAdded)
                    _parents[i].Controls.Add(_controls[i]);
                else if (_parents[i].Controls.Contains(_controls[i]))
                    _parents[i].Controls.Remove(_controls[i]);
            }
            // Moves this entry from ListUndo to ListRedo, so the next Redo finds it there.
            undoSuite();
        }

        internal override void Redo()
        {
            for (int i = 0; i < _controls.Length; i++)
            {
                if (_whenAdded)
                    _parents[i].Controls.Add(_controls[i]);
                else if (_parents[i].Controls.Contains(_controls[i]))
                    _parents[i].Controls.Remove(_controls[i]);
            }
            redoSuite();
        }

        public override void Dispose()
        {
            // Disposes every recorded control and every recorded container, then drops both
            // arrays.
            if( _controls != null )
                foreach( Control ctrl in _controls )
                    ctrl.Dispose();
            _controls = null;

            if (_parents != null)
                foreach( IContainerForMovableControls ctrl in _parents )
                {
                    Control ctrl2 = (Control)ctrl;
                    ctrl2.Dispose();
                }
            _parents = null;
        }
    }
}

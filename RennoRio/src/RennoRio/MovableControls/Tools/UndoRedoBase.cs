using System;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// Base class for all operations which can be canceled or restored.
    /// </summary>
    public abstract class UndoRedoBase : IDisposable
    {
        /// <summary>
        /// Current tab.
        /// </summary>
        protected IMovableTabItem _tab;

        internal abstract void Undo();

        internal abstract void Redo();

        public abstract void Dispose();

        /// <summary>
        /// Moves this operation from ListUndo to ListRedo, and redoSuite does the reverse, so it
        /// sits in one list at a time. _tab must be set by the subclass first.
        /// </summary>
        protected void undoSuite()
        {
            _tab.ListUndo.Remove(this);
            _tab.ListRedo.Add(this);
        }

        protected void redoSuite()
        {
            _tab.ListRedo.Remove(this);
            _tab.ListUndo.Add(this);
        }
    }
}

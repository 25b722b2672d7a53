/*
 * Parameter-side contract for a movable control. It holds a MoverResizer and a PropExposer, links
 * to a property grid, and reacts after drag-drop, after reading from a DataRow and when saving
 * under a module and a parent name.
 */
using System;
using System.Data;
using RennoRio.MovableControls.Tools;
using RennoRio.Interfaces;

namespace RennoRio.MovableControls.Interfaces
{
    public interface IMovableControlParam : IDisposable, IControl
    {
        #region members

        MoverResizer MoverResizer { get; set; }
        PropExposer Exposer { get; set; }
        bool AfterDone { get; set; }

        #endregion members

        void LinkToPropGrid(bool ignoreShiftKey);

        void AfterDragDrop(bool IsParamMode);

        void AfterReadFromCtl(DataRow dr, bool IsParamMode);

        bool SaveToCtl(String Module, String ParentName);

    }
}

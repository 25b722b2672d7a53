/*
 * Describes the form that hosts movable controls, as those controls see it. Many members copy
 * System.Windows.Forms.Form signatures, so a Form subclass satisfies them directly. The others add
 * form-level data: a DataTable source, a string-keyed dictionary of movable controls with lookups
 * by type or by source, a TabStrip, a touch keyboard, and callbacks that controls call on leaving
 * focus and on key events. Extending IWin32Window lets the form be passed as the owner window of
 * dialogs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Validator;
using RennoRio.Forms.Other;

namespace RennoRio.MovableControls.Interfaces
{
    public interface IFormForMovableControls : IWin32Window
    {
        #region members

        string Name { get; set; }
        bool Saved { get; set; }
        bool Enabled { get; set; }
        Highlighter Highlighter { get; }
        string Smodule { get; }

        Control.ControlCollection Controls { get; }

        DataTable DataSource { get; }

        Dictionary<string, Control> MovableControls { get; }

        BindingContext BindingContext { get; }
        System.ComponentModel.IContainer Components { get; }

        DataTable Assemblies { get; }

        bool IsParamMode { get; }

        #endregion members

        #region methods

        void Close();
        void Show();

        void SuspendLayout();
        void ResumeLayout(bool b);

        /// <summary>
        /// Both lookups return a list, so callers must handle zero or several matches.
        /// </summary>
        List<Control> FindMovableControlsByType(Type t);
        List<Control> FindMovableControlsBySource(string source);

        TabStrip TabStrip { get; }

        TouchKeyboardPopup TouchKeyboardPopup { get; set; }

        void AfterLeaveControl(Control control);

        void EndKeyAction(KeyEventArgs e);
        void PassKeyDown(KeyEventArgs e);
       

        #endregion methods

    }
}

/*
 * Wraps a MovablePage as a tab page of an ActionForm, keeping a reference to that form and passing
 * the param-mode flag to the base page. Every IMovableTabPage member is implemented explicitly and
 * forwards directly to the control's own member of the same name. Code that holds only the
 * interface therefore drives the real control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using RennoRio.Forms.Action.ActionClasses;
using DevComponents.DotNetBar;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls;

namespace RennoRio.Forms.Action.ActionClasses
{
    [ToolboxItem(false)]
    public class ActionPage : MovablePage, IMovableTabPage
    {
        ActionForm _actionForm;
        /// <summary>
        /// isParamMode goes only to the MovablePage base, and this class stores just the form.
        /// </summary>
        public ActionPage(ActionForm actionForm,
                    bool isParamMode) : base(isParamMode)
        {
            this._actionForm = actionForm;
        }

        public ActionForm ActionForm
        {
            get { return _actionForm; }
        }
        #region interface

        Point IMovableTabPage.Location
        {
            get { return this.Location; }
            set { this.Location = value; }
        }

        Size IMovableTabPage.Size
        {
            get { return this.Size; }
            set { this.Size = value; }
        }

        bool IMovableTabPage.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        string IMovableTabPage.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        Control.ControlCollection IMovableTabPage.Controls
        {
            get { return this.Controls; }
        }

        void IMovableTabPage.SuspendLayout()
        {
            this.SuspendLayout();
        }

        void IMovableTabPage.BringToFront()
        {
            this.BringToFront();
        }

        /// <summary>
        /// Passes the flag unchanged to Control.ResumeLayout, so calls should pair with
        /// IMovableTabPage.SuspendLayout.
        /// </summary>
        void IMovableTabPage.ResumeLayout(bool performLayou)
        {
            this.ResumeLayout(performLayou);
        }
        #endregion

    }

}

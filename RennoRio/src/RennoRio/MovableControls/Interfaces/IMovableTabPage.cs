/*
 * Describes the page shown under a movable tab. Most of its members copy Control signatures
 * (Location, Size, Dock, Visible, Controls, layout suspension, BringToFront, Dispose), so a
 * WinForms panel can implement it. It links back to its MovableTabItem, whose Page returns this
 * interface, and it keeps the same tab-order counters as IContainerForMovableControls. It also
 * records the first control with EnterStop and that control's tab index.
 */
using System;
using RennoRio.MovableControls.Tools;
using System.Windows.Forms;

namespace RennoRio.MovableControls.Interfaces
{
    public interface IMovableTabPage
    {
        #region members

        IMovableControlWithEnterStop FirstControlWithEnterStop { get; set; }
        int TabIndexFirstControlWithEnterStop { get; set; }

        bool DoNotUpdateAmbientProperties { get; }

        #endregion members

        #region properties
        
        System.Drawing.Point Location { get; set; }
        System.Drawing.Size Size { get; set; }
        DockStyle Dock { get; set; }

        //CustomPanelPage
        int LastShowTabIndex { get; set; }
        int MaxTabIndex { get; set; }

        bool Visible { get; set; }
        bool AutoScroll { get; set; }
        String Name {get;set;}
        System.Drawing.Color BackColor { get; set; }

        Control.ControlCollection Controls { get; }

        MovableTabItem TabItem { get; }

        Control ActiveControl { get; }
        #endregion properties

        #region methods

        void FocusFirstControl();

        void SuspendLayout();
        void BringToFront();
        void ResumeLayout(bool performLayout);
        void Dispose();
       
        #endregion methods
    }
}

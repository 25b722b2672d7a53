/*
 * SigPage is a movable page that belongs to a SigForm, and it can be hosted by a SigTabItem. Its
 * constructor passes the parameter-mode flag to MovablePage. Every IMovableTabPage member is
 * implemented explicitly and simply forwards to the matching member of the underlying control.
 * Code that only has the interface can therefore move, size, show, rename and lay out the page.
 * SigTabItem's constructor fills in the page's _tabItem back-reference.
 */
using System.ComponentModel;
using System.Drawing;
using RennoRio.MovableControls.Interfaces;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio.MovableControls.Tools;
using MercatorApi;
using PelnoVik;

namespace RennoRio.Forms.Sig.SigClasses
{
	[ToolboxItem(false)]
	public class SigPage : MovablePage, IMovableTabPage
	{
		SigForm sigForm;

		public SigPage(SigForm sigForm, bool isParamMode):base(isParamMode)
		{
            this.sigForm = sigForm;
		}

        public SigForm SigForm
        {
            get { return sigForm; }
        }

        #region IMovableTabPage Members

        /// <summary>
        /// The interface members are explicit, so they are reached only through an IMovableTabPage
        /// reference. Each one delegates to base, so the interface and the control always read and
        /// write the same state.
        /// </summary>
        Point IMovableTabPage.Location
        {
            get{ return base.Location; }
            set{ base.Location = value; }
        }

        Size IMovableTabPage.Size
        {
            get{  return base.Size; }
            set{  base.Size = value; }
        }

        bool IMovableTabPage.Visible
        {
            get{ return base.Visible; }
            set{ base.Visible = value; }
        }

        string IMovableTabPage.Name
        {
            get{ return base.Name; }
            set{ base.Name = value; }
        }

        Control.ControlCollection IMovableTabPage.Controls
        {
            get{ return base.Controls; }
        }

        void IMovableTabPage.SuspendLayout()
        {
            base.SuspendLayout();
        }

        void IMovableTabPage.BringToFront()
        {
            base.BringToFront();
        }

        void IMovableTabPage.ResumeLayout(bool performLayout)
        {
            base.ResumeLayout(performLayout);
        }
        #endregion
    }
}

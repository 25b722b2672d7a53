/*
 * Hosts movable controls on a tab page as a flow layout rather than at free positions. The
 * constructor maps a flow-direction name to the WinForms direction and halves the given padding.
 * Every added child is then anchored top-left and gets that halved padding as its margin. The
 * child with tab index 1 is remembered so that FocusFirstControl can fall back to it when no
 * enter-stop control is recorded. ActiveControl searches two levels of children for focus, and the
 * explicit interface members forward to the panel itself.
 */
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using RennoRio;
using RennoRio.MovableControls.Interfaces;
using RennoRio._BaseClasses;
using System;
using System.Windows.Forms;

namespace RennoRio.MovableControls.Tools
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class MovablePageFlow : FlowLayoutPanel, IContainerForMovableControls, IMovableTabPage
    {
        internal MovableTabItem _tabItem;
        /// <summary>
        /// Starts at int.MaxValue, meaning that no enter-stop tab index is known yet.
        /// </summary>
        private int _tabIndexFirstControlWithEnterStop = int.MaxValue;
        protected IMovableControlWithEnterStop _firstControlWithEnterStop;
        Control firstControl;
        int _maxTabIndex;
        int _lastShowTabIndex;
        internal TouchKeyboard touchKeyboard;
        internal RennoRio.Forms.Billing.BillingObjects.TouchNumKeyboard touchNumKeyboard;

        internal ContainerControl containerControl = new ContainerControl();

        /// <summary>
        /// The name is trimmed of trailing spaces and compared with the names of the RennoRio
        /// FlowDirection values. A name that matches none of the four, such as an empty one, leaves
        /// the panel's default LeftToRight.
        /// </summary>
        internal MovablePageFlow(string flowDirection, Padding padding)
        {
            flowDirection = flowDirection.TrimEnd();
            if (flowDirection == RennoRio.FlowDirection.BottomUp.ToString())
            {
                this.FlowDirection = System.Windows.Forms.FlowDirection.BottomUp;
            }
            else if (flowDirection == RennoRio.FlowDirection.LeftToRight.ToString())
            {
                this.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            }
            else if (flowDirection == RennoRio.FlowDirection.RightToLeft.ToString())
            {
                this.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            }
            else if (flowDirection == RennoRio.FlowDirection.TopDown.ToString())
            {
                this.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            }
            // Integer halving turns (10, 6, 10, 7) into (5, 3, 5, 3). Because OnControlAdded gives
            // every child this value as its margin, two neighbours end up 5 + 5 = 10 pixels apart,
            // and the outer gap, padding plus margin, is also 10, matching the requested value
            // when it is even.
            this.Padding = new Padding(padding.Left / 2, padding.Top / 2, padding.Right / 2, padding.Bottom / 2);
            this.BackColor = Globals.FormBackColorValue;
        }

        //#########################################################################
        //Properties
        public MovableTabItem TabItem
        {
            get { return _tabItem; }
        }
        public IMovableControlWithEnterStop FirstControlWithEnterStop
        {
            get { return _firstControlWithEnterStop; }
            set { _firstControlWithEnterStop = value; }
        }
        public int TabIndexFirstControlWithEnterStop
        {
            get { return _tabIndexFirstControlWithEnterStop; }
            set { _tabIndexFirstControlWithEnterStop = value; }
        }
        public int MaxTabIndex
        {
            get { return _maxTabIndex; }
            set { _maxTabIndex = value; }
        }
        public int LastShowTabIndex
        {
            get { return _lastShowTabIndex; }
            set { _lastShowTabIndex = value; }
        }
        public bool DoNotUpdateAmbientProperties
        {
            get { return true; }
        }
        /// <summary>
        /// Returns the first top-level child that holds focus. A top-level or second-level
        /// UserControl with an active control yields the top-level child, while a focused
        /// second-level control yields that control itself. Deeper focus is seen only through a
        /// UserControl's ActiveControl, and null means nothing focused was found.
        /// </summary>
        public Control ActiveControl
        {
            get
            {
                foreach (Control c in this.Controls)
                {
                    if (c is UserControl)
                    {
                        UserControl uC = (UserControl)c;
                        if (uC.ActiveControl != null) return c;
                    }
                    foreach (Control childInC in c.Controls)
                    {
                        if (childInC is UserControl)
                        {
                            UserControl uChildInC = (UserControl)childInC;
                            if (uChildInC.ActiveControl != null) return c;
                        }
                        if (childInC.Focused) return childInC;
                    }
                    if (c.Focused) return c;
                }
                return null;
            }
        }

        //#########################################################################
        //Overrides

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Runs for every added control; a later control with TabIndex 1 replaces an earlier
            // one.
            if (e.Control.TabIndex == 1)
            {
                firstControl = e.Control;
            }
            // Anchor and margin are overwritten on each add, so values set on the child beforehand
            // are lost.
            e.Control.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
            e.Control.Margin = this.Padding;
        }
        /// <summary>
        /// Focus goes to the enter-stop control when one is recorded, else to firstControl, else
        /// nowhere.
        /// </summary>
        public void FocusFirstControl()
        {
            if (_firstControlWithEnterStop != null)
            {
                // Without IControlWithFocusForEnterStop the enter-stop control must be a Control,
                // or the cast below throws InvalidCastException.
                IControlWithFocusForEnterStop iCTWFFES = _firstControlWithEnterStop as IControlWithFocusForEnterStop;
                if (iCTWFFES != null)
                {
                    iCTWFFES.FocusForEnterStop();
                }
                else
                {
                    ((Control)this._firstControlWithEnterStop).Focus();
                }
            }
            else if (firstControl != null)
            {
                // For display-only or container types, the parent takes focus and
                // SelectNextControl moves forward from firstControl to the next tab stop, nested
                // and wrapping.
                if (firstControl.CanFocus && !(
                    (firstControl is Label) ||
                    (firstControl is GroupBox) ||
                    (firstControl is PictureBox) ||
                    (firstControl is Splitter) ||
                    (firstControl is LinkLabel) ||
                    (firstControl is MovableLabel) ||
                    (firstControl is MovableControls.Interfaces.ISubContainerForMovableControls) || //if the first control of the page is a subcontainer with a label inside you must have a specific process otherwise object reference  can poping up when you click on the label
                    (firstControl is MovablePictureBox))) //if the first control of the page is a picturebox you must have a specific process otherwise object reference  can poping up when you click on the label
                {
                    firstControl.Focus();
                }
                else if (firstControl.Parent != null)
                {
                    firstControl.Parent.Focus();
                    firstControl.Parent.SelectNextControl(firstControl, true, true, true, true);
                }
            }
        }

        #region IContainerForMovableControls Members

        /// <summary>
        /// The explicit interface members let callers that hold the page as
        /// IContainerForMovableControls or IMovableTabPage reach the panel's own members.
        /// </summary>
        Control.ControlCollection IContainerForMovableControls.Controls
        {
            get { return base.Controls; }
        }

        Size IContainerForMovableControls.Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        string IContainerForMovableControls.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        Point IContainerForMovableControls.PointToClient(Point p)
        {
            return base.PointToClient(p);
        }
        #endregion

        #region IMovableTabPage Members

        Point IMovableTabPage.Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                base.Location = value;
            }
        }

        Size IMovableTabPage.Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        bool IMovableTabPage.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        string IMovableTabPage.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        Control.ControlCollection IMovableTabPage.Controls
        {
            get { return base.Controls; }
        }

        /// <summary>
        /// Callers can suspend layout while adding many children, so the panel reflows only when
        /// ResumeLayout runs; passing true performs any pending layout at once.
        /// </summary>
        void IMovableTabPage.SuspendLayout()
        {
            base.SuspendLayout();
        }

        void IMovableTabPage.BringToFront()
        {
            base.BringToFront();
        }

        void IMovableTabPage.ResumeLayout(bool value)
        {
            base.ResumeLayout(value);
        }
        #endregion
    }
}

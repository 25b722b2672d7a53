/*
 * Provides a small tool window of nine buttons that align, center or equalize the size of the
 * controls in MovableStatic.PropertyGridSelectedObjects. Each operation makes two passes over that
 * shared selection: the first computes a target value, and the second applies it to every control
 * while recording old and new values. One undo entry is then pushed onto the selected tab's
 * ListUndo, and MovableStatic.Modif is set. All three operations return without doing anything
 * when fewer than two objects are selected. A right-click menu on the title bar switches the
 * buttons between a column and a row, and Ctrl+Z and Ctrl+Y are handed to
 * MovableStatic.ProcessCmdKey.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.MovableControls.Tools
{
    public class ToolBoxLayout : RennoRio._BaseClasses.BaseForm
    {
        #region Declaration Variables

        /// <summary>
        /// True while the buttons sit in a row. It starts false to match the column built by
        /// InitializeComponent, and only mi_orientation flips it.
        /// </summary>
        private bool horizontal;
        /// <summary>
        /// Set while mi_orientation changes Size, so that ToolBoxLayout_Resize does not start
        /// another orientation change.
        /// </summary>
        private bool ignore_resize;

        private IContainer components;
        private DevComponents.DotNetBar.ButtonX buttonAlignLeft;
        private DevComponents.DotNetBar.ButtonX buttonAlignRight;
        private DevComponents.DotNetBar.ButtonX buttonAlignTop;
        private DevComponents.DotNetBar.ButtonX buttonAlignBottom;
        private DevComponents.DotNetBar.ButtonX buttonCenterVertical;
        private DevComponents.DotNetBar.ButtonX buttonCenterHorizontal;
        private DevComponents.DotNetBar.ButtonX buttonSameWidth;
        private DevComponents.DotNetBar.ButtonX buttonSameHeight;
        private DevComponents.DotNetBar.ButtonX buttonSameSize;

        #endregion

        public ToolBoxLayout()
            : base("ToolBoxLayout")
        {
            InitializeComponent();
            // Every button starts disabled. EnableAllButtons is internal, so enabling them is left
            // to other code.
            EnableAllButtons(false);
        }

        #region Private functions

        /// <summary>
        /// Only direct children of type ButtonX are changed, so any other control on the form keeps
        /// its Enabled state.
        /// </summary>
        internal void EnableAllButtons(bool Value)
        {
            foreach (Control c in Controls)
            {
                if (c is DevComponents.DotNetBar.ButtonX) c.Enabled = Value;
            }
        }

        /// <summary>
        /// The first pass finds the extreme edge of the selection: smallest Left or Top, or largest
        /// right or bottom edge. For example, with Right and controls at Left 10, Width 50 and Left
        /// 30, Width 20, w = max(60, 50) = 60. The second pass then moves their Lefts to 10 and 40.
        /// </summary>
        private void DoAlign(Align align)
        {
            if (MovableStatic.PropertyGridSelectedObjects == null || MovableStatic.PropertyGridSelectedObjects.Length <= 1) return;
            // w is seeded with int.MaxValue for minimum searches and int.MinValue for maximum
            // searches, so the first control always replaces the seed.
            int w;
            if (align == Align.Left || align == Align.Top)
            {
                w = int.MaxValue;
            }
            else
            {
                w = int.MinValue;
            }
            foreach (PropExposer obj in MovableStatic.PropertyGridSelectedObjects)
            {
                Control c = (Control)obj.Control;

                if (align == Align.Left)
                {
                    w = c.Left < w ? c.Left : w;
                }
                else if (align == Align.Top)
                {
                    w = c.Top < w ? c.Top : w;
                }
                else if (align == Align.Right)
                {
                    w = c.Left + c.Width > w ? c.Left + c.Width : w;
                }
                else if (align == Align.Bottom)
                {
                    w = c.Top + c.Height > w ? c.Top + c.Height : w;
                }
            }

            {
                // obj, pre and post share index j in selection order, so entry j of each array
                // describes the same control. propertyName ends up holding the value set on the
                // last pass, which is the same for every control.
                string propertyName = null;
                PropExposer[] obj = new PropExposer[MovableStatic.PropertyGridSelectedObjects.Length];
                object[] pre = new object[MovableStatic.PropertyGridSelectedObjects.Length];
                object[] post = new object[MovableStatic.PropertyGridSelectedObjects.Length];

                int j = 0;
                foreach (object obj2 in MovableStatic.PropertyGridSelectedObjects)
                {
                    PropExposer e2 = (PropExposer)obj2;
                    Control c = (Control)e2.Control;

                    obj[j] = e2;

                    if (align == Align.Left)
                    {
                        propertyName = "Left";
                        pre[j] = c.Left;
                        c.Left = w;
                        post[j] = c.Left;
                    }
                    else if (align == Align.Top)
                    {
                        propertyName = "Top";
                        pre[j] = c.Top;
                        c.Top = w;
                        post[j] = c.Top;
                    }
                    else if (align == Align.Right)
                    {
                        // Right alignment keeps each width and moves Left, so the undo entry
                        // records Left values rather than a right edge.
                        propertyName = "Left";
                        pre[j] = c.Left;
                        c.Left = w - c.Width;
                        post[j] = c.Left;
                    }
                    else if (align == Align.Bottom)
                    {
                        propertyName = "Top";
                        pre[j] = c.Top;
                        c.Top = w - c.Height;
                        post[j] = c.Top;
                    }
                    j++;
                }

                IMovableTabItem i = MovableStatic.Form.TabStrip.SelectedTab as IMovableTabItem;

                // UndoRedoProperties receives the new values before the old ones, and the same
                // order is used in DoCenter and DoSame.
                i.ListUndo.Add(new UndoRedoProperties(i, obj, propertyName, post, pre));

                MovableStatic.Modif = true;
            }
        }

        private void buttonAlignLeft_Click(object sender, EventArgs e)
        {
            DoAlign(Align.Left);
        }

        private void buttonAlignRight_Click(object sender, EventArgs e)
        {
            DoAlign(Align.Right);
        }

        private void buttonAlignTop_Click(object sender, EventArgs e)
        {
            DoAlign(Align.Top);
        }

        private void buttonAlignBottom_Click(object sender, EventArgs e)
        {
            DoAlign(Align.Bottom);
        }

        /// <summary>
        /// Averages the integer centers of the selection and moves every control so its center
        /// lands on that average. With isVertical true, controls at Left 0, Width 40 (center 20)
        /// and Left 100, Width 20 (center 110) give w = 130 and an average of 65, so their Lefts
        /// become 45 and 55.
        /// </summary>
        private void DoCenter(bool isVertical)
        {
            if (MovableStatic.PropertyGridSelectedObjects == null || MovableStatic.PropertyGridSelectedObjects.Length <= 1) return;

            // Each center uses integer division of the size by 2, so odd sizes round down before
            // they are summed.
            int w = 0;
            foreach (PropExposer obj in MovableStatic.PropertyGridSelectedObjects)
            {
                PropExposer e2 = obj;
                Control c = (Control)e2.Control;

                if (isVertical)
                {
                    w += c.Left + c.Width / 2;
                }
                else
                {
                    w += c.Top + c.Height / 2;
                }
            }

            {
                string propertyName = isVertical ? "Left" : "Top";
                PropExposer[] obj = new PropExposer[MovableStatic.PropertyGridSelectedObjects.Length];
                object[] pre = new object[MovableStatic.PropertyGridSelectedObjects.Length];
                object[] post = new object[MovableStatic.PropertyGridSelectedObjects.Length];

                int j = 0;
                foreach (object obj2 in MovableStatic.PropertyGridSelectedObjects)
                {
                    PropExposer e2 = (PropExposer)obj2;
                    Control c = (Control)e2.Control;

                    obj[j] = e2;

                    pre[j] = isVertical ? c.Left : c.Top;

                    if (isVertical)
                    {
                        // The average center is truncated by integer division before half the
                        // control's width is subtracted. Controls can therefore land up to one
                        // pixel off a true common center.
                        c.Left = w / MovableStatic.PropertyGridSelectedObjects.Length - c.Width / 2;
                    }
                    else
                    {
                        c.Top = w / MovableStatic.PropertyGridSelectedObjects.Length - c.Height / 2;
                    }

                    post[j] = isVertical ? c.Left : c.Top;

                    j++;
                }

                IMovableTabItem i = MovableStatic.Form.TabStrip.SelectedTab as IMovableTabItem;

                i.ListUndo.Add(new UndoRedoProperties(i, obj, propertyName, post, pre));

                MovableStatic.Modif = true;
            }
        }

        private void buttonCenterVertical_Click(object sender, EventArgs e)
        {
            DoCenter(true);
        }

        private void buttonCenterHorizontal_Click(object sender, EventArgs e)
        {
            DoCenter(false);
        }

        /// <summary>
        /// Finds the largest width and the largest height separately, then applies one or both to
        /// every control. With Same.Size, 50x10 and 20x30 both become 50x30, even though no single
        /// control had that size.
        /// </summary>
        private void DoSame(Same same)
        {
            if (MovableStatic.PropertyGridSelectedObjects == null || MovableStatic.PropertyGridSelectedObjects.Length <= 1) return;

            // Starting at 0x0 makes the loop a plain maximum over the selection, because control
            // sizes are not negative.
            Size s = new Size(0, 0);
            foreach (PropExposer obj in MovableStatic.PropertyGridSelectedObjects)
            {
                PropExposer e2 = (PropExposer)obj;
                Control c = (Control)e2.Control;

                int w = Math.Max(c.Width, s.Width);
                int h = Math.Max(c.Height, s.Height);

                s = new Size(w, h);
            }

            {
                string propertyName = null;
                PropExposer[] obj = new PropExposer[MovableStatic.PropertyGridSelectedObjects.Length];
                object[] post = new object[MovableStatic.PropertyGridSelectedObjects.Length];
                object[] pre = new object[MovableStatic.PropertyGridSelectedObjects.Length];

                int j = 0;
                foreach (object obj2 in MovableStatic.PropertyGridSelectedObjects)
                {
                    PropExposer e2 = (PropExposer)obj2;
                    Control c = (Control)e2.Control;

                    obj[j] = e2;

                    if (same == Same.Height)
                    {
                        propertyName = "Height";
                        pre[j] = c.Height;
                        c.Height = s.Height;
                        post[j] = c.Height;
                    }
                    else if (same == Same.Width)
                    {
                        propertyName = "Width";
                        pre[j] = c.Width;
                        c.Width = s.Width;
                        post[j] = c.Width;
                    }
                    else
                    {
                        // Every value other than Height and Width takes this branch, and the undo
                        // entry then records whole Size values.
                        propertyName = "Size";
                        pre[j] = c.Size;
                        c.Size = s;
                        post[j] = c.Size;
                    }
                    j++;
                }

                IMovableTabItem i = MovableStatic.Form.TabStrip.SelectedTab as IMovableTabItem;

                i.ListUndo.Add(new UndoRedoProperties(i, obj, propertyName, post, pre));
                MovableStatic.Modif = true;
            }
        }

        private void buttonSameWidth_Click(object sender, EventArgs e)
        {
            DoSame(Same.Width);
        }

        private void buttonSameHeight_Click(object sender, EventArgs e)
        {
            DoSame(Same.Height);
        }

        private void buttonSameSize_Click(object sender, EventArgs e)
        {
            DoSame(Same.Size);
        }

        #endregion

        #region Resize form

        protected override void WndProc(ref Message m)
        {
            // The menu item's label names the orientation the window would switch to, and both
            // labels call mi_orientation.
            if (m.Msg == 0xa4)
            {
                // right click on the title bar, show orientation context menu
                MenuItem mi;

                if (horizontal)
                {
                    mi = new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Vertical", "Vertical", "Вертикально"), new EventHandler(mi_orientation));
                }
                else
                {
                    mi = new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Horizontal", "Horizontal", "Горизонтально"), new EventHandler(mi_orientation));
                }
                ContextMenu mc = new ContextMenu(new MenuItem[] { mi });
                // Control.MousePosition is in screen coordinates, so it is converted to client
                // coordinates before the menu is shown.
                mc.Show(this, this.PointToClient(Control.MousePosition));
                // Returning without calling base.WndProc stops default processing of this message.
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Rearranges the buttons in Controls order, which is the order they were added in
        /// InitializeComponent. The first control is skipped because (5, 7) is its place in both
        /// layouts. The others are spaced 36 pixels apart: the third control goes to (5, 79) in the
        /// column and (77, 7) in the row.
        /// </summary>
        private void mi_orientation(object sender, EventArgs e)
        {
            // ignore_resize must be set before Size is assigned, because that assignment raises
            // Resize.
            SuspendLayout();
            ignore_resize = true;
            int x = 0;
            if (horizontal)
            {
                // lay out buttons vertically
                Size = new Size(47, 355);
                foreach (Control c in Controls)
                {
                    x++;
                    if (x > 1) c.Location = new Point(5, 7 + 36 * (x - 1));
                }
            }
            else
            {
                Size = new Size(333, 67);
                foreach (Control c in Controls)
                {
                    x++;
                    if (x > 1) c.Location = new Point(5 + 36 * (x - 1), 7);
                }
            }
            ignore_resize = false;
            ResumeLayout(false);
            // The flag is flipped last, because the branch above tests the orientation that is
            // being left.
            horizontal = !horizontal;
        }

        /// <summary>
        /// Only reacts to size changes that mi_orientation did not cause. Since mi_orientation
        /// toggles rather than forcing one layout, the result depends on the current value of
        /// horizontal.
        /// </summary>
        private void ToolBoxLayout_Resize(object sender, EventArgs e)
        {
            if (!ignore_resize)
            {
                Size size = Size;
                if (size.Width > Size.Height)
                {
                    // become horizontal
                    mi_orientation(null, null);
                }
            }
        }

        #endregion

        #region Undo/Redo & Animation

        /// <summary>
        /// Only Ctrl+Z and Ctrl+Y go to MovableStatic.ProcessCmdKey. If it returns false, or for
        /// any other key, normal key handling continues.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData == (Keys.Control | Keys.Z)) || (keyData == (Keys.Control | Keys.Y)))
                if (MovableStatic.ProcessCmdKey(keyData))
                    return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds nine 30x30 buttons in a column at x = 5, with y starting at 7 and stepping by 36.
        /// They are added to Controls in the order that mi_orientation relies on when it places
        /// them, and the Resize handler is attached last.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ToolBoxLayout));
            buttonAlignLeft = new DevComponents.DotNetBar.ButtonX();
            buttonAlignRight = new DevComponents.DotNetBar.ButtonX();
            buttonAlignTop = new DevComponents.DotNetBar.ButtonX();
            buttonAlignBottom = new DevComponents.DotNetBar.ButtonX();
            buttonCenterVertical = new DevComponents.DotNetBar.ButtonX();
            buttonCenterHorizontal = new DevComponents.DotNetBar.ButtonX();
            buttonSameWidth = new DevComponents.DotNetBar.ButtonX();
            buttonSameHeight = new DevComponents.DotNetBar.ButtonX();
            buttonSameSize = new DevComponents.DotNetBar.ButtonX();
            SuspendLayout();
            // 
            // buttonAlignLeft
            // 
            buttonAlignLeft.AccessibleRole = AccessibleRole.PushButton;
            buttonAlignLeft.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            buttonAlignLeft.Image = (Image)resources.GetObject("buttonAlignLeft.Image");
            buttonAlignLeft.Location = new Point(5, 7);
            buttonAlignLeft.Name = "buttonAlignLeft";
            buttonAlignLeft.Size = new Size(30, 30);
            buttonAlignLeft.TabIndex = 0;
            buttonAlignLeft.Tooltip = "Align left";
            buttonAlignLeft.Click += new EventHandler(buttonAlignLeft_Click);
            // 
            // buttonAlignRight
            // 
            buttonAlignRight.AccessibleRole = AccessibleRole.PushButton;
            buttonAlignRight.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            buttonAlignRight.Image = (Image)resources.GetObject("buttonAlignRight.Image");
            buttonAlignRight.Location = new Point(5, 43);
            buttonAlignRight.Name = "buttonAlignRight";
            buttonAlignRight.Size = new Size(30, 30);
            buttonAlignRight.TabIndex = 1;
            buttonAlignRight.Tooltip = "Align right";
            buttonAlignRight.Click += new EventHandler(buttonAlignRight_Click);
            // 
            // buttonAlignTop
            // 
            buttonAlignTop.AccessibleRole = AccessibleRole.PushButton;
            buttonAlignTop.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            buttonAlignTop.Image = (Image)resources.GetObject("buttonAlignTop.Image");
            buttonAlignTop.Location = new Point(5, 79);
            buttonAlignTop.Name = "buttonAlignTop";
            buttonAlignTop.Size = new Size(30, 30);
            buttonAlignTop.TabIndex = 2;
            buttonAlignTop.Tooltip = "Align top";
            buttonAlignTop.Click += new EventHandler(buttonAlignTop_Click);
            // 
            // buttonAlignBottom
            // 
            buttonAlignBottom.AccessibleRole = AccessibleRole.PushButton;
            buttonAlignBottom.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            buttonAlignBottom.Image = (Image)resources.GetObject("buttonAlignBottom.Image");
            buttonAlignBottom.Location = new Point(5, 115);
            buttonAlignBottom.Name = "buttonAlignBottom";
            buttonAlignBottom.Size = new Size(30, 30);
            buttonAlignBottom.TabIndex = 3;
            buttonAlignBottom.Tooltip = "Align bottom";
            buttonAlignBottom.Click += new EventHandler(buttonAlignBottom_Click);
            // 
            // buttonCenterVertical
            // 
            buttonCenterVertical.AccessibleRole = AccessibleRole.PushButton;
            buttonCenterVertical.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            buttonCenterVertical.Image = (Image)resources.GetObject("buttonCenterVertical.Image");
            buttonCenterVertical.Location = new Point(5, 151);
            buttonCenterVertical.Name = "buttonCenterVertical";
            buttonCenterVertical.Size = new Size(30, 30);
            buttonCenterVertical.TabIndex = 4;
            buttonCenterVertical.Tooltip = "Center vertically";
            buttonCenterVertical.Click += new EventHandler(buttonCenterVertical_Click);
            // 
            // buttonCenterHorizontal
            // 
            buttonCenterHorizontal.AccessibleRole = AccessibleRole.PushButton;
            buttonCenterHorizontal.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            buttonCenterHorizontal.Image = (Image)resources.GetObject("buttonCenterHorizontal.Image");
            buttonCenterHorizontal.Location = new Point(5, 187);
            buttonCenterHorizontal.Name = "buttonCenterHorizontal";
            buttonCenterHorizontal.Size = new Size(30, 30);
            buttonCenterHorizontal.TabIndex = 5;
            buttonCenterHorizontal.Tooltip = "Center horizontally";
            buttonCenterHorizontal.Click += new EventHandler(buttonCenterHorizontal_Click);
            // 
            // buttonSameWidth
            // 
            buttonSameWidth.AccessibleRole = AccessibleRole.PushButton;
            buttonSameWidth.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            buttonSameWidth.Image = (Image)resources.GetObject("buttonSameWidth.Image");
            buttonSameWidth.Location = new Point(5, 223);
            buttonSameWidth.Name = "buttonSameWidth";
            buttonSameWidth.Size = new Size(30, 30);
            buttonSameWidth.TabIndex = 6;
            buttonSameWidth.Tooltip = "Same width";
            buttonSameWidth.Click += new EventHandler(buttonSameWidth_Click);
            // 
            // buttonSameHeight
            // 
            buttonSameHeight.AccessibleRole = AccessibleRole.PushButton;
            buttonSameHeight.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            buttonSameHeight.Image = (Image)resources.GetObject("buttonSameHeight.Image");
            buttonSameHeight.Location = new Point(5, 259);
            buttonSameHeight.Name = "buttonSameHeight";
            buttonSameHeight.Size = new Size(30, 30);
            buttonSameHeight.TabIndex = 7;
            buttonSameHeight.Tooltip = "Same height";
            buttonSameHeight.Click += new EventHandler(buttonSameHeight_Click);
            // 
            // buttonSameSize
            // 
            buttonSameSize.AccessibleRole = AccessibleRole.PushButton;
            buttonSameSize.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            buttonSameSize.Image = (Image)resources.GetObject("buttonSameSize.Image");
            buttonSameSize.Location = new Point(5, 295);
            buttonSameSize.Name = "buttonSameSize";
            buttonSameSize.Size = new Size(30, 30);
            buttonSameSize.TabIndex = 8;
            buttonSameSize.Tooltip = "Same size";
            buttonSameSize.Click += new EventHandler(buttonSameSize_Click);
            // 
            // ToolBoxLayout
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(41, 331);
            Controls.Add(buttonAlignLeft);
            Controls.Add(buttonAlignRight);
            Controls.Add(buttonAlignTop);
            Controls.Add(buttonAlignBottom);
            Controls.Add(buttonCenterVertical);
            Controls.Add(buttonCenterHorizontal);
            Controls.Add(buttonSameWidth);
            Controls.Add(buttonSameHeight);
            Controls.Add(buttonSameSize);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ToolBoxLayout";
            Resize += new EventHandler(ToolBoxLayout_Resize);
            ResumeLayout(false);
        }

        #endregion
    }
}

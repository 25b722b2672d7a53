/*
 * Wraps one widget in a bordered 148×148 panel with an info icon at top left, whose tooltip shows
 * the file and class name, and a close icon at top right. When a WidgetBaseControl child is added,
 * the close icon's visibility is set from that widget's Closable flag and a per-user option row in
 * Globals. Clicking the close icon lets the widget cancel its own destruction before the whole
 * container is removed from the main form's Hublot. When the border is FixedSingle and the gray
 * flag is set, a light-gray rectangle is painted over the standard border through a window device
 * context.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RennoRio.Widgets;

namespace RennoRio.Widgets
{
    [System.ComponentModel.DesignerCategory("")]
    public class WidgetContainer : UserControl
    {
        /// <summary>
        /// Set only by the constructor and exposed read-only, so a container keeps the same
        /// identity and options for its whole life.
        /// </summary>
        private string _File;
        private bool _SaveSize, _IsBorderGray;
        private string _ClassName;

        private System.ComponentModel.IContainer components = null;
        private PictureBox pbClose;
        private PictureBox pbInfo;

        public WidgetContainer()
            : this("", "", false, false)
        {
        }

        public WidgetContainer(string File, string ClassName, bool SaveSize, bool IsBorderGray)
        {
            _File = File;
            _ClassName = ClassName;
            _SaveSize = SaveSize;
            _IsBorderGray = IsBorderGray;
            InitializeComponent();

            // The tooltip joins the file and class name with " - ", for example "a.dll - Clock";
            // the parameterless constructor gives the text " - ".
            ToolTip tooltip = new ToolTip();
            tooltip.SetToolTip(pbInfo, File + " - " + ClassName);
        }
        //*******************************************************************//
        public string File
        {
            get { return _File; }
        }
        public string ClassName
        {
            get { return _ClassName; }
        }
        public bool SaveSize
        {
            get { return _SaveSize; }
        }
        //*******************************************************************//
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // The close icon is hidden when the user option row marks the flag true, even for a
            // closable widget, and Convert.ToBoolean throws if that column cannot be read as a
            // boolean.
            if (e.Control is WidgetBaseControl)
                pbClose.Visible = ((WidgetBaseControl)e.Control).Closable && !Convert.ToBoolean(Globals.CurrentUserRow["OptAutoAdjust zoom and disable close"]);
        }
        //*******************************************************************//
        private void pbClose_Click(object sender, EventArgs e)
        {
            // Only the first WidgetBaseControl child is asked; the break below stops the loop
            // whether it is removed or not.
            foreach (Control control in Controls)
            {
                if (control is WidgetBaseControl)
                {
                    WidgetBaseControl.DestroyEventArgs dea = new WidgetBaseControl.DestroyEventArgs(WidgetBaseControl.DestroyReasons.UserRequest);
                    ((WidgetBaseControl)control).OnDestroy(dea);
                    // The widget's OnDestroy handler can set Cancel to veto a user close, in which
                    // case the container stays on the form.
                    if (dea.Cancel)
                        return;

                    // Removes this container from the main form's Hublot, not the widget from this
                    // container.
                    Globals.StarterMainFormInstance.Hublot.Controls.Remove(this);
                    break;
                }
            }
        }
        //*******************************************************************//
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
            {
                // A window device context is used because the FixedSingle border lies outside the
                // client area that e.Graphics can paint.
                if (_IsBorderGray)
                {
                    // Draw a custom border
                    IntPtr hdc = WidgetContainer.GetDCEx(this.Handle, IntPtr.Zero, (int)(DeviceContextValues.Window | DeviceContextValues.Cache | DeviceContextValues.LockWindowUpdate));
                    using (Graphics g = Graphics.FromHdc(hdc))
                    {
                        // Width-1 and Height-1 keep the right and bottom edges inside the window,
                        // covering the one-pixel standard border.
                        Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
                        Pen p = new Pen(Color.LightGray);
                        g.DrawRectangle(p, rect);
                    }
                    // The device context is handed back after the Graphics using it is disposed,
                    // as each GetDCEx needs a matching ReleaseDC.
                    WidgetContainer.ReleaseDC(this.Handle, hdc);
                }

            }
        }

        [DllImport("User32.dll")]
        static internal extern IntPtr GetDCEx(IntPtr ptr, IntPtr r, int flag);

        [DllImport("User32.dll")]
        static private extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        //*******************************************************************//
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //*******************************************************************//
        private void InitializeComponent()
        {
            this.pbClose = new System.Windows.Forms.PictureBox();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // pbClose
            // 
            this.pbClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbClose.Image = Dialogs2.Resources2.verysmallclose;
            this.pbClose.Location = new System.Drawing.Point(138, 1);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(8, 8);
            this.pbClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbClose.TabIndex = 0;
            this.pbClose.TabStop = false;
            this.pbClose.Click += new System.EventHandler(this.pbClose_Click);
            // 
            // pbInfo
            // 
            this.pbInfo.Image = Dialogs2.Resources2.verysmallinfo;
            this.pbInfo.Location = new System.Drawing.Point(2, 1);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(8, 8);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbInfo.TabIndex = 1;
            this.pbInfo.TabStop = false;
            // 
            // WidgetContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.pbInfo);
            this.Controls.Add(this.pbClose);
            this.Name = "WidgetContainer";
            this.Size = new System.Drawing.Size(148, 148);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

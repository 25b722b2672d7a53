using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// Floating properties toolbox of the screen designer: the property grid of the selected
    /// movable control. Until FormClosable is set, closing it only hides it.
    /// </summary>
    public class ToolBoxProperties : RennoRio._BaseClasses.BaseForm
    {
        internal PropertyGrid advPropertyGrid1;

        public ToolBoxProperties()
            : base("Properties ToolBox")
        {
            advPropertyGrid1 = new PropertyGrid { Dock = DockStyle.Fill };
            Controls.Add(advPropertyGrid1);
            Text = "Properties";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 500);
        }

        public bool FormClosable { get; set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!FormClosable && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnFormClosing(e);
        }
    }
}

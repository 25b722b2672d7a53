using System;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio
{
    /// <summary>
    /// Progress window of the long treatments run on the UI thread: ProgressCreate shows it for a
    /// number of steps, ProgressIncrement advances it, ProgressDestroy closes it.
    /// </summary>
    public static class Progress
    {
        private static Form window;
        private static ProgressBar bar;

        public static void ProgressCreate(int steps)
        {
            if (MercatorApi.Api.IsWeb) return;
            ProgressDestroy();
            bar = new ProgressBar { Dock = DockStyle.Fill, Minimum = 0, Maximum = Math.Max(1, steps), Step = 1 };
            window = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ControlBox = false,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.CenterScreen,
                ClientSize = new Size(320, 24),
                Text = "",
            };
            window.Controls.Add(bar);
            window.Show();
            Application.DoEvents();
        }

        public static void ProgressIncrement(int steps)
        {
            if (window == null) return;
            bar.Value = Math.Min(bar.Maximum, bar.Value + steps);
            window.Refresh();
        }

        public static void ProgressDestroy()
        {
            if (window == null) return;
            window.Close();
            window.Dispose();
            window = null;
            bar = null;
        }
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// The controls of a form that scroll by dragging with the finger on a touch screen: a
    /// scrollable control added here follows a left-button drag on its background.
    /// </summary>
    public class TouchableControls : Collection<Control>
    {
        private Point dragStart;
        private Point scrollStart;

        public void AddRange(IEnumerable<Control> controls)
        {
            foreach (Control control in controls) Add(control);
        }

        protected override void InsertItem(int index, Control item)
        {
            base.InsertItem(index, item);
            if (item is ScrollableControl)
            {
                item.MouseDown += OnMouseDown;
                item.MouseMove += OnMouseMove;
            }
        }

        protected override void RemoveItem(int index)
        {
            Control item = this[index];
            item.MouseDown -= OnMouseDown;
            item.MouseMove -= OnMouseMove;
            base.RemoveItem(index);
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (!Globals.TouchScreen || e.Button != MouseButtons.Left) return;
            ScrollableControl control = (ScrollableControl)sender;
            dragStart = Control.MousePosition;
            scrollStart = new Point(-control.AutoScrollPosition.X, -control.AutoScrollPosition.Y);
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!Globals.TouchScreen || e.Button != MouseButtons.Left) return;
            ScrollableControl control = (ScrollableControl)sender;
            Point now = Control.MousePosition;
            control.AutoScrollPosition = new Point(scrollStart.X - (now.X - dragStart.X), scrollStart.Y - (now.Y - dragStart.Y));
        }
    }
}

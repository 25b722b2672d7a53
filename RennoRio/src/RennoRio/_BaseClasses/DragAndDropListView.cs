using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
	/// <summary>
	/// List view whose items can be moved by dragging them (AllowReorder); a line of LineColor shows
	/// where they will be inserted.
	/// </summary>
	[DesignerCategory("")]
	[ToolboxItem(false)]
	public class DragAndDropListView : DevComponents.DotNetBar.Controls.ListViewEx
	{
		private int insertIndex = -1;

		[DefaultValue(false)]
		public bool AllowReorder { get; set; }

		public Color LineColor { get; set; } = Color.Red;

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);
			if (AllowReorder && SelectedItems.Count > 0) DoDragDrop(this, DragDropEffects.Move);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			if (!AllowReorder || e.Data.GetData(typeof(DragAndDropListView)) != this) return;
			e.Effect = DragDropEffects.Move;
			SetInsertIndex(IndexAt(PointToClient(new Point(e.X, e.Y))));
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			SetInsertIndex(-1);
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			int index = insertIndex;
			SetInsertIndex(-1);
			if (!AllowReorder || index < 0 || e.Data.GetData(typeof(DragAndDropListView)) != this) return;
			ListViewItem[] moved = new ListViewItem[SelectedItems.Count];
			SelectedItems.CopyTo(moved, 0);
			BeginUpdate();
			foreach (ListViewItem item in moved)
			{
				if (item.Index < index) index--;
				Items.Remove(item);
			}
			foreach (ListViewItem item in moved) Items.Insert(index++, item);
			EndUpdate();
		}

		private int IndexAt(Point p)
		{
			ListViewItem item = GetItemAt(4, p.Y);
			if (item == null) return Items.Count;
			Rectangle r = item.Bounds;
			return p.Y > r.Top + r.Height / 2 ? item.Index + 1 : item.Index;
		}

		private void SetInsertIndex(int index)
		{
			if (index == insertIndex) return;
			insertIndex = index;
			Invalidate();
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			const int WM_PAINT = 0x000F;
			if (m.Msg != WM_PAINT || insertIndex < 0 || Items.Count == 0) return;
			int y = insertIndex < Items.Count ? Items[insertIndex].Bounds.Top : Items[Items.Count - 1].Bounds.Bottom;
			using (Graphics g = CreateGraphics())
			using (Pen pen = new Pen(LineColor, 2))
				g.DrawLine(pen, 0, y, ClientSize.Width, y);
		}
	}
}

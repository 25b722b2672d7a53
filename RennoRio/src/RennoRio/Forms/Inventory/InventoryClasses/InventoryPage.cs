/*
 * Tab page for the inventory form that keeps a reference to its owning form and satisfies
 * IMovableTabPage through explicit members. Each member forwards to the control's own property or
 * method of the same name.
 */
using System.Windows.Forms;
using System.Drawing;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

namespace RennoRio.Forms.Inventory.InventoryClasses
{
	[System.ComponentModel.ToolboxItem(false)]
	public class InventoryPage : MovablePage, IMovableTabPage
	{
		private InventoryForm inventoryForm;

		/// <summary>
		/// isParamMode is only passed on to MovablePage; this class stores nothing from it.
		/// </summary>
		public InventoryPage(InventoryForm inventoryForm, bool isParamMode) 
            : base(isParamMode)
		{
			this.inventoryForm = inventoryForm;
		}

		public InventoryForm InventoryForm { get { return inventoryForm; } }

		#region IMovableTabPage Members

		/// <summary>
		/// These explicit implementations read and write the same underlying control state, so code
		/// holding only an IMovableTabPage moves, resizes and lays out this very page.
		/// </summary>
		Point IMovableTabPage.Location { get { return this.Location; } set { this.Location = value; } }
		Size IMovableTabPage.Size { get { return this.Size; } set { this.Size = value; } }
		bool IMovableTabPage.Visible { get { return this.Visible; } set { this.Visible = value; } }
		string IMovableTabPage.Name { get { return this.Name; } set { this.Name = value; } }
		Control.ControlCollection IMovableTabPage.Controls { get { return this.Controls; } }
		void IMovableTabPage.SuspendLayout() { this.SuspendLayout(); }
		void IMovableTabPage.BringToFront() { this.BringToFront(); }
		void IMovableTabPage.ResumeLayout(bool performLayout) { this.ResumeLayout(performLayout); }

		#endregion
	}
}

/*
 * Tab item for the inventory form's strip that ties itself to one page and, in Param mode, also to
 * a property-grid exposer and undo/redo lists. The constructor links the page back to this item
 * and attaches it as the tab's control. A click selects the tab, then either shows the exposer in
 * the shared property grid (Param mode) or focuses the page's first control (any other mode).
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using DevComponents.DotNetBar;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Inventory.InventoryClasses
{
	[DesignerCategory("")]
	public class InventoryTabItem : MovableTabItem, IMovableTabItem
	{
		private InventoryTabItemExposer invenTabItemExposer = null;

		// design mode
		InventoryFormMode designMode;

		public InventoryTabItem(
			IContainer container,
			IMovableTabPage page,
			InventoryFormMode mode) 
			: base(container)
		{
			this.designMode = mode;

			this._page = page;
			// Any page that is not an InventoryPage is cast to MovablePageFlow, so another
			// IMovableTabPage type makes this cast throw InvalidCastException.
			if (_page is InventoryPage)
				((InventoryPage)_page)._tabItem = this;
			else
				((MovablePageFlow)_page)._tabItem = this;

			this.AttachedControl = (Control)page;

			// Outside Param mode the exposer and undo/redo lists stay null; the click handler
			// reads the exposer only in Param mode.
			if (mode == InventoryFormMode.Param)
			{
				invenTabItemExposer = new InventoryTabItemExposer(this);
				this._listUndo = new List<UndoRedoBase>();
				this._listRedo = new List<UndoRedoBase>();
			}

			this.Click += new EventHandler(InventoryTabItem_Click);
		}

		void InventoryTabItem_Click(object sender, EventArgs e)
		{
			TabStrip strip = this.Parent;
			if (strip.SelectedTab != this)
				strip.SelectedTab = this;

			if (designMode == InventoryFormMode.Param)
			{
				// Both selection properties are reset to null only when a property grid exists,
				// while the exposer is assigned either way.
				if (MovableStatic.PropertyGrid != null)
				{
					MovableStatic.PropertyGridSelectedObject = null;
					MovableStatic.PropertyGridSelectedObjects = null;
				}
				MovableStatic.PropertyGridSelectedObject = invenTabItemExposer;
			}

			if (designMode != InventoryFormMode.Param)
				_page.FocusFirstControl();
		}

		#region IMovableTabItem Members

		Control IMovableTabItem.AttachedControl { get { return AttachedControl; } }

		#endregion
	}
}

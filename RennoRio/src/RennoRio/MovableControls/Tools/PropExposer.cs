/*
 * Base class for objects shown in the property grid in place of a control, a tab item or a tab
 * strip. Each constructor fills exactly one of the three public fields and leaves the others null.
 * The shared properties pick their source by testing the fields in the order Control, TabItem,
 * TabStrip. Subclasses supply CloneExposer.
 */
using System.Windows.Forms;
using System.ComponentModel;
using DevComponents.DotNetBar;
using RennoRio.MovableControls.Interfaces;
using RennoRio._BaseClasses;
using MercatorApi;
using MercatorTunnel;
using RennoRio.Forms.Inventory.InventoryClasses;

namespace RennoRio.MovableControls.Tools
{
	public abstract class PropExposer
	{
		public IMovableControlParam Control = null;
		public TabItem TabItem = null;
		public RennoRio._BaseClasses.TabStrip TabStrip = null;
		internal abstract void CloneExposer(PropExposer targetExposer);
		public PropExposer(IMovableControlParam _control) { Control = _control; }
		public PropExposer(TabItem _tabItem) { TabItem = _tabItem; }
		public PropExposer(RennoRio._BaseClasses.TabStrip _tabStrip) { TabStrip = _tabStrip; }


		#region PropertyGrid Properties

		[Description("Id/Name in Ctl (read-only property)")]
		[Category("Design")]
		public string Id
		{
			get
			{
				if (Control != null)
					return Control.Name;
				else if (TabItem != null)
					return TabItem.Name.Substring(8, TabItem.Name.Length - 8);
				else if (TabStrip != null)
					return TabStrip.Name;
				return "";
			}
			// The empty setter lets the grid show Id while discarding any edit.
			set { }
		}

		[Description("AfterDone")]
		[DefaultValue(false)]
		[MovableControlsCategory("Behavior")]
		public bool AfterDone
		{
			get
			{
				// Only control-backed exposers carry AfterDone; for tab items and strips it reads
				// false and writes are ignored.
				if (Control == null)
					return false;
				else
					return Control.AfterDone;
			}
			set
			{
				if (Control != null)
					Control.AfterDone = value;
			}
		}

		#endregion
	}
}

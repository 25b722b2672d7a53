/*
 * Builds a transfer-form tab item that is tied to its TransferPage and, in Param mode, a
 * property-grid exposer for that tab. A click selects the tab in its strip. In Param mode the
 * click then shows the exposer in the shared property grid; in other modes it moves focus to the
 * page's first control. The exposer's setters write straight into the tab item's fields, and the
 * text and color setters refresh the visible tab text or page background at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;
using MercatorApi;


namespace RennoRio.Forms.Transfer.TransferClasses
{
	[DesignerCategory("")]
	public class TransferTabItem : MovableTabItem, IMovableTabItem
	{
		#region Variables
		/// <summary>
		/// Created only in Param mode; in other modes it stays null, and the click handler never
		/// uses it.
		/// </summary>
		private TransferTabItemExposer transferTabItemExposer;
		private TransferFormMode _transferFormMode;
		#endregion

		#region Constructor
		public TransferTabItem(IContainer container, IMovableTabPage page, TransferFormMode mode)
			: base(container)
		{
			this._transferFormMode = mode;

			// The page must be a TransferPage, since the cast below throws otherwise; the cast
			// lets the page keep a back-reference to this tab item.
			_page = page;
			((TransferPage)_page)._tabItem = this;

			AttachedControl = (System.Windows.Forms.Control)page;

			// The exposer and the undo and redo lists exist only in Param mode, where the tab is
			// edited through the property grid.
			if (mode == TransferFormMode.Param)
			{
				transferTabItemExposer = new TransferTabItemExposer(this);
				_listUndo = new List<UndoRedoBase>();
				_listRedo = new List<UndoRedoBase>();
			}

			this.Click += new EventHandler(TransferTabItem_Click);
		}
		#endregion

		#region Events
		private void TransferTabItem_Click(object sender, EventArgs e)
		{
			DevComponents.DotNetBar.TabStrip tabStrip = this.Parent;
			// The tab is assigned only when it is not already selected, so a click on the current
			// tab does not set the selection again.
			if (tabStrip.SelectedTab != (DevComponents.DotNetBar.TabItem)this)
			{
				tabStrip.SelectedTab = (DevComponents.DotNetBar.TabItem)this;
			}

			if (_transferFormMode == TransferFormMode.Param)
			{
				// When a grid exists, both its single and its multiple selection are cleared
				// before the exposer becomes the selected object.
				if (MovableStatic.PropertyGrid != null)
				{
					MovableStatic.PropertyGridSelectedObject = null;
					MovableStatic.PropertyGridSelectedObjects = null;
				}
				MovableStatic.PropertyGridSelectedObject = transferTabItemExposer;
			}
			if (_transferFormMode != TransferFormMode.Param)
			{
				_page.FocusFirstControl();
			}
		}
		#endregion

		#region IMovableTabItem membres
		Control IMovableTabItem.AttachedControl
		{
			get { return base.AttachedControl; }
		}
		#endregion
	}

	#region TransferTabItemExposer
	internal class TransferTabItemExposer : PropExposer, ITabItemExposer
	{
		#region Variables
		private TransferTabItem transfTabItem;
		#endregion

		#region Constructor
		public TransferTabItemExposer(TransferTabItem _transfTabItem)
			: base(_transfTabItem)
		{
			transfTabItem = _transfTabItem;
		}
		#endregion

		#region Textes
		[MovableControlsCategory("Appearance")]
		[DefaultValue("")]
		[Description("Text FR")]
		public string TextF
		{
			get { return transfTabItem._textF; }
			set
			{
				transfTabItem._textF = value;
				// Each text setter stores one language's text, then passes all four stored texts
				// and Globals.Langue to Api.Iif_langue and uses the result as Text, so Text is
				// rebuilt from every stored text on each edit, not only from the one just edited.
				transfTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
			}
		}

		[MovableControlsCategory("Appearance")]
		[DefaultValue("")]
		[Description("Text NL")]
		public string TextN
		{
			get { return transfTabItem._textN; }
			set
			{
				transfTabItem._textN = value;
				transfTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
			}
		}

		[MovableControlsCategory("Appearance")]
		[DefaultValue("")]
		[Description("Text EN")]
		public string TextE
		{
			get { return transfTabItem._textE; }
			set
			{
				transfTabItem._textE = value;
				transfTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
			}
		}

		[MovableControlsCategory("Appearance")]
		[DefaultValue("")]
		[Description("Text DE")]
		public string TextD
		{
			get { return transfTabItem._textD; }
			set
			{
				transfTabItem._textD = value;
				transfTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
			}
		}
		#endregion

		#region Comportement Onglet

		[MovableControlsCategory("Behavior")]
		[Description("Niveau Hide")]
		[DevComponents.DotNetBar.PropertyIntegerEditor(0, 99)]
		public int Niveau
		{
			get { return transfTabItem._niveau; }
			set { transfTabItem._niveau = value; }
		}

		[MovableControlsCategory("Behavior")]
		[Description("Department Hide")]
		public string Dept
		{
			get { return transfTabItem._dept; }
			set { transfTabItem._dept = value; }
		}

		[MovableControlsCategory("Behavior")]
		[Description("Accounting Rights Required")]
		public bool RequireCompta
		{
			get { return transfTabItem._requireAccounting; }
			set { transfTabItem._requireAccounting = value; }
		}

		[MovableControlsCategory("Behavior")]
		[Description("Gescom Rights Required")]
		public bool RequireTransf
		{
			get { return transfTabItem._requireGescom; }
			set { transfTabItem._requireGescom = value; }
		}
		#endregion

		#region Layout

		[MovableControlsCategory("Layout")]
		[Description("Tab background color")]
		[DefaultValue(DevComponents.DotNetBar.eTabItemColor.Default)]
		public DevComponents.DotNetBar.eTabItemColor TabColor
		{
			get { return transfTabItem.PredefinedColor; }
			set
			{
				transfTabItem.PredefinedColor = value;
				// The page background follows the tab color only while PageColoredAsTab is on:
				// Default gives the form background color, and any other color gives the second
				// color returned by GetPredefinedColors, with the first left unused.
				if (transfTabItem._pageColoredAsTab == true)
				{
					if (value == DevComponents.DotNetBar.eTabItemColor.Default)
					{
						transfTabItem.Page.BackColor = Globals.FormBackColorValue;
					}
					else
					{
						Color _bg;
						Color _txt;
						DevComponents.DotNetBar.TabColorScheme.GetPredefinedColors(value, out _bg, out _txt);
						transfTabItem.Page.BackColor = _txt;
					}
				}
			}
		}

		[MovableControlsCategory("Layout")]
		[Description("Indicates that the page should have the same background color as the tab")]
		[DefaultValue(false)]
		public bool PageColoredAsTab
		{
			get { return transfTabItem._pageColoredAsTab; }
			set
			{
				transfTabItem._pageColoredAsTab = value;
				// Turning the option on applies the same mapping as TabColor at once; turning it
				// off restores the form background whatever the tab color is.
				if (value == true)
				{
					if (transfTabItem.PredefinedColor == DevComponents.DotNetBar.eTabItemColor.Default)
					{
						transfTabItem.Page.BackColor = Globals.FormBackColorValue;
					}
					else
					{
						Color _bg;
						Color _txt;
						DevComponents.DotNetBar.TabColorScheme.GetPredefinedColors(transfTabItem.PredefinedColor, out _bg, out _txt);
						transfTabItem.Page.BackColor = _txt;
					}
				}
				else
				{
					transfTabItem.Page.BackColor = Globals.FormBackColorValue;
				}
			}
		}

		[MovableControlsCategory("Layout")]
		[Description("AutoScroll")]
		[DefaultValue(false)]
		public bool AutoScroll
		{
			get { return transfTabItem._autoScroll; }
			set { transfTabItem._autoScroll = value; }
		}

		[MovableControlsCategory("Layout")]
		[Description("Padding when FlowDirection is used")]
		public Padding Padding
		{
			get { return transfTabItem._padding; }
			set { transfTabItem._padding = value; }
		}

		[MovableControlsCategory("Layout")]
		[Description("FlowDirection")]
		[DefaultValue(FlowDirection.Inactive)]
		public new FlowDirection FlowDirection
		{
			get { return transfTabItem.FlowDirection; }
			set
			{
				// Below a Globals.MercatorVersion of 870 the given value is ignored and Inactive
				// is stored; for example, at version 860 setting any direction still leaves
				// Inactive.
				if (Globals.MercatorVersion < 870)
				{
					transfTabItem.FlowDirection = FlowDirection.Inactive;
				}
				else
				{
					transfTabItem.FlowDirection = value;
					if (value == FlowDirection.Inactive)
					{
                        // Inactive resets Padding to an empty Padding and hides Padding in the
                        // grid by adding it to IgnoredProperties. The contains checks stop the
                        // name from being added twice or removed when absent. Any other direction
                        // shows Padding in the grid again.
                        this.Padding = new Padding();

                        if (!Api.StringArrayContains(MovableStatic.PropertyGrid.IgnoredProperties, "Padding"))
                            MovableStatic.PropertyGrid.IgnoredProperties = Api.StringArrayAdd(MovableStatic.PropertyGrid.IgnoredProperties, "Padding");
					}
					else
					{
						if (Api.StringArrayContains(MovableStatic.PropertyGrid.IgnoredProperties, "Padding"))
							MovableStatic.PropertyGrid.IgnoredProperties = Api.StringArrayRemove(MovableStatic.PropertyGrid.IgnoredProperties, "Padding");
					}
				}
			}
		}
		#endregion

		#region Fonctions Internes
		internal override void CloneExposer(PropExposer targetBaseExposer)
		{
			// Cloning a tab exposer always throws ApplicationException, so this exposer type
			// cannot be cloned.
			throw new ApplicationException("illegal operation");
		}
		#endregion
	}
	#endregion
}

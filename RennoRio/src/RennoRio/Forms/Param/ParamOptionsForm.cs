/*
 * Sets up a parameter-options window whose tree holds fixed section nodes. The constructor builds
 * the controls, then gives each node a caption chosen by Globals.Langue through
 * _Divers.Iif_langue. The option node's caption depends on a flag of the current user, and the
 * advanced node is dropped before version 810. Every top-level node then gets an image folder path
 * as its Description. Only the fromEasyJob path fills the tree inside the constructor; the other
 * path just positions the buttons.
 */
using Dialogs2;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RennoRio;
using RennoRio.BoutonsPro;
using RennoRio.Forms.Param.ParamClasses;
using RennoRio.Interfaces;
using RennoRio.McdClient.McdClientClasses;
using RennoRio._BaseClasses;
using TextBoxX = DevComponents.DotNetBar.Controls.TextBoxX;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Param
{
	public partial class ParamOptionsForm : BaseForm, IExternalForm, IDisposable
	{
		private bool isInitialized;

		private bool fromEasyJob;

		private bool hasChanges;

		private DescribedNode rootNode;

		private PathListEditor changeState;

		private string currentPath;

		private DescribedNode accountingNode;

		private bool isEditable;

		private Dictionary<McdBaseDicoKeyEnum, McdItemDescriptor> itemDescriptors;

		private DataSet dataSet;

		private ParamOptionsForm.AddingNodeEventHandler addingNodeHandler;

		private IContainer components;

		private BleuPro acceptButton;

		private ButtonXPro cancelButton;

		private ButtonXPro importButton;

		private SplitContainer mainSplitter;

		private SplitContainer detailSplitter;

		private DevComponents.AdvTree.AdvTree optionsTree;

		private DescribedNode headerNode;

		private DescribedNode rowNode;

		private DescribedNode optionNode;

		private DescribedNode summaryNode;

		private DescribedNode footerNode;

		private DescribedNode detailNode;

		private DescribedNode remarkNode;

		private DescribedNode helpNode;

		private NodeConnector nodeConnector;

		private DevComponents.DotNetBar.ElementStyle elementStyle;

		private TextPanelWithCopy copyPanel;

		private Panel sidePanel;

		private ComboBoxEx filterCombo;

		private TextBoxX searchBox;

		private TorlevikLabelX firstLabel;

		private TorlevikLabelX secondLabel;

		private ButtonX okButton;

		private ButtonX applyButton;

		private DescribedNode advancedNode;

		/// <summary>
		/// Passes false, so this overload never populates the tree during construction and only
		/// positions the buttons.
		/// </summary>
		public ParamOptionsForm() : this(false)
		{
		}

		/// <summary>
		/// ListChildNodes returns this same list instance, so items that callers add or remove
		/// change the form's own list.
		/// </summary>
		private List<ParamOptionsNodeListItem> childNodeItems = new List<ParamOptionsNodeListItem>();

		private StringBuilder changeLog = new StringBuilder();

		/// <summary>
		/// As a field initializer this reflection call runs on every construction, before the
		/// constructor body and InitializeComponent.
		/// </summary>
		private object customizer = _Divers.InstanciateObjectWithReflection(StringPool.GetString(704897), StringPool.GetString(704908));

		public ParamOptionsForm(bool fromEasyJob)
		{
			this.fromEasyJob = fromEasyJob;
			// Must come first: every node and control used below is created here, and touching
			// them earlier would throw NullReferenceException.
			this.InitializeComponent();
			// In design mode the minimum size and touch-control registration are skipped, but the
			// captions below are still set.
			if (!Globals.DesignModeFlag)
			{
				base.MinimumSize = new System.Drawing.Size(900, 590);
				base.TouchControls.AddRange(new Control[]
				{
					this.sidePanel,
					this.copyPanel
				});
			}
			this.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1525540), StringPool.GetString(1525555), StringPool.GetString(1525540));
			this.headerNode.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1525568), StringPool.GetString(1525577), StringPool.GetString(1524888));
			this.rowNode.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1525594), StringPool.GetString(1525605), StringPool.GetString(1524914));
			// The user value goes through Convert.ToBoolean; false keeps the first caption set and
			// true selects the second.
			if (!Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(739792)]))
			{
				this.optionNode.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(967045), StringPool.GetString(967060), StringPool.GetString(962014));
			}
			else
			{
				this.optionNode.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1525624), StringPool.GetString(1525645), StringPool.GetString(1524964));
			}
			this.summaryNode.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(967192), StringPool.GetString(967205), StringPool.GetString(267490));
			this.footerNode.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(972175), StringPool.GetString(972180), StringPool.GetString(972185));
			this.detailNode.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(913304), StringPool.GetString(913315), StringPool.GetString(1525042));
			this.remarkNode.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1525668), StringPool.GetString(1525683), StringPool.GetString(1525084));
			this.helpNode.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1431238), StringPool.GetString(24684), StringPool.GetString(24699));
			// Below 810 the node is removed from the tree and the field is nulled, so any later
			// code using advancedNode must allow for null.
			if (Globals.VersionNumber >= 810)
			{
				this.advancedNode.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1525594), StringPool.GetString(1525605), StringPool.GetString(1525120));
			}
			else
			{
				this.optionsTree.Nodes.Remove(this.advancedNode);
				this.advancedNode = null;
			}

			string imageFolder;
			// A non-empty PathPrincipalValue takes priority; an empty one falls back to
			// MainDirectory, and the same suffix is appended in both cases.
			if (Globals.PathPrincipalValue != "")
			{
				imageFolder = Globals.PathPrincipalValue + StringPool.GetString(1525706);
			}
			else
			{
				imageFolder = Globals.MainDirectory + StringPool.GetString(1525706);
			}

			// The loop only covers top-level nodes that are still in the tree, so a removed
			// advanced node gets no path. The foreach cast to DescribedNode throws if any node is
			// of another type.
			foreach (DescribedNode node in this.optionsTree.Nodes)
			{
				node.Description = imageFolder;
			}

			if (!fromEasyJob)
			{
				// Null sender and args are passed because the method has the event-handler
				// signature.
				this.PositionButtons(null, null);
				return;
			}
			// Runs only after the Description paths are set, so population can rely on them.
			this.PopulateOptionsTree(this, EventArgs.Empty);
		}

		public List<ParamOptionsNodeListItem> ListChildNodes
		{
			get
			{
				return this.childNodeItems;
			}
		}
	}
}

/*
 * Provides the tab item for an action form's pages and, in param mode, a property-grid facade for
 * editing it. Clicking the tab selects it. In param mode the click hands the exposer to the shared
 * property grid. In normal mode it refills grids whose last loaded ID differs from the current
 * record's ID. The exposer's setters write straight into the tab item's fields and keep the
 * caption, the page colour and the grid's hidden properties in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using RennoRio.Forms.Action.ActionClasses;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

namespace RennoRio.Forms.Action.ActionClasses
{
    [DesignerCategory("")] 
    public class ActionTabItem : MovableTabItem, IMovableTabItem
    {
        ActionTabItemExposer _exposer;
        ActionFormMode _mode;

        /// <summary>
        /// The page must be an ActionPage or a MovablePageFlow, because the back-link from page to
        /// tab item is set through one of those two casts.
        /// </summary>
        public ActionTabItem(System.ComponentModel.IContainer container, IMovableTabPage page, ActionFormMode mode)
            : base(container)
        {

            this._mode = mode;
            this._page= page;
            if (this._page is ActionPage)
                (this._page as ActionPage)._tabItem = this;
            else
                (this._page as MovablePageFlow)._tabItem = this;
            
            this.AttachedControl = page as Control;
            // _exposer and the undo/redo lists are created only in Param mode, so they stay null
            // in every other mode.
            if (mode == ActionFormMode.Param)
            {
                _exposer = new ActionTabItemExposer(this);
                _listUndo = new List<UndoRedoBase>();
                _listRedo = new List<UndoRedoBase>();
            }
            
            this.Click += new EventHandler(ActionTabItem_Click);
        }

        void ActionTabItem_Click(object sender, EventArgs e)
        {
            // Assumes the item sits in a TabStrip, and selects the tab only when it is not already
            // selected.
            TabStrip tabStrip = Parent as TabStrip;
            if (tabStrip.SelectedTab != this)
            {
                tabStrip.SelectedTab = this;
            }
            if (this._mode == ActionFormMode.Param)
            {
                // The exposer becomes the selected object whether or not a property grid exists.
                // Only clearing the previous single and multiple selections depends on the grid.
                if (MovableStatic.PropertyGrid != null)
                {
                    MovableStatic.PropertyGridSelectedObject = null;
                    MovableStatic.PropertyGridSelectedObjects = null;
                }
                MovableStatic.PropertyGridSelectedObject = this._exposer;
            }
            if (this._mode == ActionFormMode.Normal)
            {
                // The ActionForm is found two parents up, above the TabStrip.
                ActionForm actionForm = this.Parent.Parent as ActionForm;
                foreach (Control control in this.Page.Controls)
                {
                    if (control is MovableGrid)
                    {
                        MovableGrid grid = control as MovableGrid;
                        // The key column is the first character of Smodule followed by "ID", so
                        // Smodule "Xyz" reads column "XID". A grid reloads only when its
                        // _lastIdFilled differs, so revisiting a tab on the same record does not
                        // refetch.
                        string id = actionForm.DataSourceRow[actionForm.Smodule.Substring(0, 1) + "ID"].ToString();
                        if (grid._lastIdFilled != id)
                        {
                            grid.FillWithData();
                        }
                    }
                    else if (control is IContainerForMovableControls)
                    {
                        // Only one level of nesting is searched: grids directly on the page, or
                        // directly inside an IContainerForMovableControls. Grids nested deeper are
                        // not refreshed here.
                        foreach (Control control2 in control.Controls)
                        {
                            if (control2 is MovableGrid)
                            {
                                MovableGrid grid = control2 as MovableGrid;
                                string id = actionForm.DataSourceRow[actionForm.Smodule.Substring(0, 1) + "ID"].ToString();
                                if (grid._lastIdFilled != id)
                                {
                                    grid.FillWithData();
                                }
                            }
                        }
                    }
                }
            }
            // Focus moves to the page's first control in every mode except Param.
            if (this._mode != ActionFormMode.Param)
                this._page.FocusFirstControl();
        }

        #region Interface

        Control IMovableTabItem.AttachedControl
        {
            get { return this.AttachedControl; }
        }



        #endregion

    }

    /// <summary>
    /// Property-grid facade over an ActionTabItem. Each property reads and writes the item's fields
    /// directly, so edits take effect on the item at once.
    /// </summary>
    internal class ActionTabItemExposer : PropExposer, ITabItemExposer
    {
        ActionTabItem actionTabItem;
        public ActionTabItemExposer(ActionTabItem _actionTabItem)
            : base(_actionTabItem)
        {
            this.actionTabItem = _actionTabItem;
        }

    #region properties
        [Description("Text FR")]
        [MovableControlsCategory("Appearance")]
        [DefaultValue("")]
        public string TextF
        {
            get { return actionTabItem._textF; }
            set 
            {
                actionTabItem._textF = value;
                // Each of the four text setters stores its value and then recomputes the visible
                // Text from all four stored texts through Api.Iif_langue with Globals.Langue.
                // Editing any one language's text therefore refreshes the caption.
                actionTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF); 
            } 
        }

        [Description("Text NL")]
        [MovableControlsCategory("Appearance")]
        [DefaultValue("")]
        public string TextN
        {
            get { return actionTabItem._textN; }
            set
            {
                actionTabItem._textN = value;
                actionTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        [Description("Text EN")]
        [MovableControlsCategory("Appearance")]
        [DefaultValue("")]
        public string TextE
        {
            get { return actionTabItem._textE; }
            set
            {
                actionTabItem._textE = value;
                actionTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        [Description("Text DE")]
        [MovableControlsCategory("Appearance")]
        [DefaultValue("")]
        public string TextD
        {
            get { return actionTabItem._textD; }
            set
            {
                actionTabItem._textD = value;
                actionTabItem.Text = Api.Iif_langue(Globals.Langue, TextD, TextE, TextN, TextF);
            }
        }

        /// <summary>
        /// The editor limits input to 0 through 99, but the setter stores any value it receives.
        /// </summary>
        [Description("Niveau Hide")]
        [MovableControlsCategory("Behavior")]
        [PropertyIntegerEditor(0, 99)]
        public int Niveau
        {
            get { return actionTabItem._niveau; }
            set { actionTabItem._niveau = value; }
        }
        
        [Description("Department Hide")]
        [MovableControlsCategory("Behavior")]
        public string Dept
        {
            get { return actionTabItem._dept; }
            set { actionTabItem._dept = value; }
        }
        
        [Description("Accounting Rights Required")]
        [MovableControlsCategory("Behavior")]
        public bool RequireCompta
        {
            get { return actionTabItem._requireAccounting; }
            set { actionTabItem._requireAccounting = value; }
        }

        [Description("Gescom Rights Required")]
        [MovableControlsCategory("Behavior")]
        public bool RequireGescom
        {
            get { return actionTabItem._requireGescom; }
            set { actionTabItem._requireGescom = value; }
        }
        
        [Description("Tab background color")]
        [MovableControlsCategory("Layout")]
        [DefaultValue(eTabItemColor.Default)]
        public eTabItemColor TabColor
        {
            get { return actionTabItem.PredefinedColor; }
            set 
            { 
                actionTabItem.PredefinedColor = value;
                // The page background follows the tab only when PageColoredAsTab is on. Default
                // maps to Globals.FormBackColorValue, and any other colour maps to the second
                // value GetPredefinedColors returns (tabTextColor), not tabColor.
                if (actionTabItem._pageColoredAsTab)
                {
                    if (value == eTabItemColor.Default)
                        actionTabItem.Page.BackColor = Globals.FormBackColorValue;
                    else
                    {
                        Color tabColor, tabTextColor;
                        TabColorScheme.GetPredefinedColors(value, out tabColor, out tabTextColor);
                        actionTabItem.Page.BackColor = tabTextColor;
                    }
                }
            }
        }

        [Description("Indicates that the page should have the same background color as the tab")]
        [DefaultValue(false)]
        [MovableControlsCategory("Layout")]
        public bool PageColoredAsTab
        {
            get { return actionTabItem._pageColoredAsTab; }
            // Mirrors the TabColor logic from the other side. Switching it off always restores
            // Globals.FormBackColorValue, whatever the tab colour.
            set 
            {
                actionTabItem._pageColoredAsTab = value;
                if (value)
                {
                    if (actionTabItem.PredefinedColor == eTabItemColor.Default)
                        actionTabItem.Page.BackColor = Globals.FormBackColorValue;
                    else
                    {
                        Color tabColor, tabTextColor;
                        TabColorScheme.GetPredefinedColors(actionTabItem.PredefinedColor, out tabColor, out tabTextColor);
                        actionTabItem.Page.BackColor = tabTextColor;
                    }
                }
                else
                {
                    actionTabItem.Page.BackColor = Globals.FormBackColorValue;
                }
            }
        }

        [Description("AutoScroll")]
        [DefaultValue(false)]
        [MovableControlsCategory("Layout")]
        public bool AutoScroll
        {
            // AutoScroll and Padding are only stored on the tab item here, and nothing in this
            // class applies them to the page.
            get { return actionTabItem._autoScroll; }
            set { actionTabItem._autoScroll = value; }
        }

        [Description("Padding when FlowDirection is used")]
        [MovableControlsCategory("Layout")]
        public Padding Padding
        {
            get { return actionTabItem._padding; }
            set { actionTabItem._padding = value; }
        }

        [Description("FlowDirection")]
        [MovableControlsCategory("Layout")]
        [DefaultValue(FlowDirection.Inactive)]
        public FlowDirection FlowDirection
        {
            get
            {
                return actionTabItem.FlowDirection;
            }
            set
            {
                // When Globals.MercatorVersion is below 870, any requested value is replaced with
                // Inactive and the Padding handling below is skipped.
                if (Globals.MercatorVersion < 870)
                {
                    actionTabItem.FlowDirection = FlowDirection.Inactive;
                    return;
                }
                actionTabItem.FlowDirection = value;
                // With Inactive, Padding is reset through this exposer's own property and hidden
                // from the property grid, while any other direction shows it again. The Contains
                // checks avoid adding a duplicate or removing an absent entry. Both branches
                // assume MovableStatic.PropertyGrid is set.
                if (value == FlowDirection.Inactive)
                {
                    Padding = new Padding();
                    if (!Api.StringArrayContains(MovableControls.Tools.MovableStatic.PropertyGrid.IgnoredProperties, "Padding"))
                        MovableControls.Tools.MovableStatic.PropertyGrid.IgnoredProperties = Api.StringArrayAdd(MovableControls.Tools.MovableStatic.PropertyGrid.IgnoredProperties, "Padding");
                }
                else
                {
                    if (Api.StringArrayContains(MovableControls.Tools.MovableStatic.PropertyGrid.IgnoredProperties, "Padding"))
                        MovableControls.Tools.MovableStatic.PropertyGrid.IgnoredProperties = Api.StringArrayRemove(MovableControls.Tools.MovableStatic.PropertyGrid.IgnoredProperties, "Padding");
                }
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Cloning a tab-item exposer always throws an ApplicationException.
        /// </summary>
        internal override void CloneExposer(PropExposer targetBaseExposer)
        {
            throw new ApplicationException("Here");
        }
        #endregion
    }
}

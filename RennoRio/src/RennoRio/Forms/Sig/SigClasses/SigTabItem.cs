/*
 * SigTabItem is a tab that links one page with its tab strip, and its behaviour depends on the
 * form mode. The constructor attaches the page and sets the page's back-reference to this tab. In
 * Param mode it also creates the property exposer and the undo and redo lists. On click, the tab
 * selects itself and then acts by mode. In Param mode it puts its exposer in the shared property
 * grid. In Normal or Search mode it reloads data controls whose last fill belongs to another
 * record. In every mode except Param it then focuses the page's first control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio.Forms;

namespace RennoRio.Forms.Sig.SigClasses
{
    [DesignerCategory("")]
	public class SigTabItem : MovableTabItem, IMovableTabItem
	{
		SigTabItemExposer propExposer;
		SigFormMode sigFormMode;
	
		internal SigTabItem(IContainer container,
            IMovableTabPage mPage, SigFormMode sigFormMode  )
            : base(container)
		{
			this.sigFormMode = sigFormMode;
			this._page = mPage;

            // Any page that is not a SigPage is cast to MovablePageFlow, so any other page type
            // throws InvalidCastException here.
            if (this._page is SigPage)
            {
                ((SigPage)this._page)._tabItem = this;
            }
            else
            {
                ((MovablePageFlow)this._page)._tabItem = this;
            }
            
						
			AttachedControl = (Control)mPage;
			
			// The exposer and the undo/redo lists exist only in Param mode and stay null in the
			// other modes.
			if( sigFormMode == SigFormMode.Param )
			{
				this.propExposer = new SigTabItemExposer(this);
				this._listUndo = new List<UndoRedoBase>();
				this._listRedo = new List<UndoRedoBase>();
			}

			this.Click += new EventHandler( MovableTabItem_Click );
		}

        private void MovableTabItem_Click(object sender, EventArgs e)
        {
            TabStrip tabStrip = Parent;

            if (tabStrip.SelectedTab != this)
            {
                tabStrip.SelectedTab = this;
            }

            if (sigFormMode == SigFormMode.Param)
            {
                if (MovableStatic.PropertyGrid != null)
                {
                    // Both the single selection and the multiple selection are cleared before the
                    // exposer is assigned, so no earlier multi-selection stays in the grid.
                    MovableStatic.PropertyGridSelectedObject = null;
                    MovableStatic.PropertyGridSelectedObjects = null;
                }

                MovableStatic.PropertyGridSelectedObject = propExposer;
            }

            if (sigFormMode == SigFormMode.Normal || sigFormMode == SigFormMode.Search)
            {
                // The tab strip's own parent is expected to be the SigForm, and the cast throws if
                // it is not.
                SigForm sigForm = (SigForm)Parent.Parent;

                foreach (Control control in Page.Controls)
                {
                    if (control is IFillWhenVisible)
                    {
                        IFillWhenVisible fillControl = (IFillWhenVisible)control;
                        // The key column name is the first letter of Smodule plus "_NUMERO":
                        // Smodule "CLI" gives "C_NUMERO". An empty Smodule makes Substring throw.
                        string id = sigForm.DataSourceRow[sigForm.Smodule.Substring(0, 1) + "_NUMERO"].ToString();

                        // A control is filled again only when it was last filled for a different
                        // record id, so reopening the tab on the same record does no reload.
                        if (fillControl.LastIdFilled != id)
                        {
                            fillControl.FillWithData();
                        }
                    }
                    else if (control is IContainerForMovableControls)
                    {
                        // Only one level of nesting is searched, and only MovableGrid children of
                        // a container are refreshed.
                        foreach (Control control2 in control.Controls)
                        {
                            if (control2 is MovableGrid)
                            {
                                IFillWhenVisible fillControl = (IFillWhenVisible)control2;
                                string id = sigForm.DataSourceRow[sigForm.Smodule.Substring(0, 1) + "_NUMERO"].ToString();

                                if (fillControl.LastIdFilled != id)
                                {
                                    fillControl.FillWithData();
                                }
                            }
                        }

                    }
                }
            }

            if (sigFormMode != SigFormMode.Param)
            {
                _page.FocusFirstControl();
            }
        }
		
        #region IMovableTabItem Members

        Control IMovableTabItem.AttachedControl
        {
            get { return base.AttachedControl; }
        }
        #endregion
	}

}

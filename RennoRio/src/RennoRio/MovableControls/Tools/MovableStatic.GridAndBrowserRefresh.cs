/*
 * Refreshes grids and inline browsers on movable forms. The timer tick reads the form from the
 * timer's Tag and reloads each MovableGrid on the first tab, whether placed directly on the page
 * or one level inside a container. The validation handler copies a value from the first data row
 * into the Url of each bound inline browser. Two helpers test control types: one recognises the
 * line editor types, the other tells whether a tab page holds anything besides labels.
 */
using System;
using System.Linq;
using System.Media;
using System.Windows.Forms;

using RennoRio.MovableControls.Interfaces;

using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigClasses;

namespace RennoRio.MovableControls.Tools
{
    internal static partial class MovableStatic
    {
        #region fonctions privées
        
        private static bool isLinesEditor(Control c1) {
            if (c1 is RennoRio.Forms.Billing.BillingObjects.LinesEditor || c1 is RennoRio.Forms.Booking.BookingObjects.LinesEditor || c1 is RennoRio.Forms.Transfer.TransferObjects.LinesEditor || c1 is RennoRio.Forms.Inventory.InventoryObjects.LinesEditor)
                return true;
            return false;
        }

        /// <summary>
        /// Returns true at the first control that is not a MovableLabel, looking one level into
        /// containers; an empty page, or one holding only labels, returns false.
        /// </summary>
        private static bool garde_page(IMovableTabPage page) {
            foreach (Control container in page.Controls) {
                if (container is IContainerForMovableControls) {
                    foreach (Control control in container.Controls) {
                        if (control as MovableLabel == null)
                            return true;
                    }
                    // The container itself is not tested, so an empty container or one holding
                    // only labels adds nothing to the result.
                    continue;
                }
                if (container as MovableLabel == null)
                    return true;
            }
            return false;
        }

        private static void timer_grid_tab1_Tick(object sender, EventArgs e)
        {
            // The timer's Tag must hold a SigForm, or this cast throws.
            SigForm currentForm = (SigForm)((Timer)sender).Tag;

            // Only the first tab is scanned, and grids nested deeper than one container level are
            // not refreshed.
            foreach (Control control in ((SigTabItem)currentForm.TabStrip.Tabs[0]).Page.Controls)
            {
                if (control is MovableGrid)
                {
                    MovableGrid grid = (MovableGrid)control;
                    grid.FillWithData();
                }
                else if (control is IContainerForMovableControls)
                    foreach (Control control2 in control.Controls)
                        if (control2 is MovableGrid)
                        {
                            MovableGrid grid = (MovableGrid)control2;
                            grid.FillWithData();
                        }
            }
        }

        #endregion

        #region Fonctions internes
       
        internal static void ValidatedForInlineBrowsers(object sender, EventArgs e) {
            // Senders that do not implement IMovableControlWithSource are ignored.
            if (sender is IMovableControlWithSource) {
                IMovableControlWithSource movableControl = (IMovableControlWithSource)sender;
                if (movableControl.BoundInlineBrowsers != null) {
                    foreach (MovableInlineBrowser inlineBrowser in movableControl.BoundInlineBrowsers) {
                        // An empty Source skips every browser.
                        if (movableControl.Source != "") {
                            if (inlineBrowser.Form.DataSource.Columns.Contains(movableControl.Source) && inlineBrowser.Form.DataSource.Rows.Count > 0) {
                                // Only the first row of the data source is read; a form whose
                                // data source has no rows skips the browser.
                                if (inlineBrowser.Form.DataSource.Rows[0][movableControl.Source].ToString() != "") {
                                    // A blank cell leaves the browser's current Url unchanged.
                                    inlineBrowser.Url = inlineBrowser.Form.DataSource.Rows[0][movableControl.Source].ToString();
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

    }
}

/*
 * Implements the keyboard shortcuts and the copy, cut and paste of movable controls while a form's
 * layout is edited, along with helpers that map a module name to a form type, fetch the active
 * form's customizer and release a form's controls. ProcessCmdKey is the entry point: it routes
 * Ctrl+Z and Ctrl+Y to the selected tab's undo and redo lists, Ctrl+C, Ctrl+X and Ctrl+V to
 * PerformCopy and PerformPaste, and Delete and the (Shift+)arrow keys to the objects selected in
 * the property grid. Copy turns the selection into exposers of newly built controls and stores
 * them in copiedControlExposers. Each paste builds fresh controls from those stored exposers, so
 * one copy can be pasted many times. The methods share the class's static state: Form,
 * PropertyGrid, PropertyGridSelectedObjects, copiedControlExposers, tabIndexGrips and
 * contextMenuMousePosition.
 */
using System;
using System.Collections.Generic;

using DevComponents.DotNetBar;

using MercatorApi;

using RennoRio.MovableControls.Interfaces;


using RennoRio.Forms.Action;
using RennoRio.Forms.Transfer;
using RennoRio.Forms.Inventory;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Billing;
using System.Windows.Forms;
using MercatorTunnel;
using RennoRio.Forms.Sig;
using RennoRio.Sig;
using System.Drawing;

namespace RennoRio.MovableControls.Tools
{
    static partial class MovableStatic
    {
        #region MovableControls

        /// <summary>
        /// Builds a new dictionary on every call, so a caller may add to it or change it without
        /// affecting later calls. It holds five entries: three mapped to an empty string and two
        /// mapped to false.
        /// </summary>
        internal static Dictionary<string, object> DicoMissingFields()
        {
            return new Dictionary<string, object>()
            {
                {"L_", ""},
                {"LC", false},
                {"DB", false},
                {"D_", ""},
                {"SP", ""}
            };
        }

        /// <summary>
        /// Picks the form type for a module name by testing, in order, the "Action", "Transfer" and
        /// "Inventory" prefixes, then the second character, then an exact "Sig" plus enum-member
        /// match. A null module throws at StartsWith. A module shorter than two characters that
        /// misses the three prefixes throws at Substring.
        /// </summary>
        private static Type FormTypeByModule(string module)
        {
            // BillingForm is the default, returned for any name that no test claims, including
            // "Sig_none" and an unknown "Sig" suffix.
            var type = typeof(BillingForm);

            if (module.StartsWith("Action"))
            {
                type = typeof(ActionForm);
            }
            else if (module.StartsWith("Transfer"))
            {
                type = typeof(TransferForm);
            }
            else if (module.StartsWith("Inventory"))
            {
                type = typeof(InventoryForm);
            }
            else if (Api.IsNumeric(module.Substring(1, 1))) // section's number
            {
                // Reached only when none of the three prefixes matched and Api.IsNumeric accepts
                // the second character. For example, "B2" has no known prefix and a digit in
                // second place, so it yields BookingForm.
                type = typeof(BookingForm);
            }
            else
            {
                // Looks for the module name "Sig" followed by an enum member name. The _none member
                // is skipped, so "Sig_none" still maps to BillingForm.
                foreach (_SigEnum sigEnum in Enum.GetValues(typeof(_SigEnum)))
                {
                    // The == comparison is exact and case-sensitive, so the suffix must spell the
                    // member just as ToString() returns it.
                    if (sigEnum != _SigEnum._none && module == "Sig" + sigEnum.ToString())
                    {
                        type = typeof(SigForm);
                        break;
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Returns the Customizer of the engine behind the shared Form, typed as object because
        /// each form type reaches it through a different engine class. It yields null when Form is
        /// null, when the form's engine (SigData for a SigForm) is not set, or when Form is none of
        /// the six listed types.
        /// </summary>
        internal static object currentCustomizer()
        {
            if (Form == null)
            {
                return null;
            }
            else if (Form is ActionForm)
            {
                var a = Form as ActionForm;
                if (a.CurrentEngine != null)
                {
                    return a.CurrentEngine.Customizer;
                }
                else
                {
                    return null;
                }
            }
            else if (Form is TransferForm)
            {
                var a = Form as TransferForm;
                if (a.TransferEngine != null)
                {
                    return a.TransferEngine.Customizer;
                }
                else
                {
                    return null;
                }
            }
            else if (Form is InventoryForm)
            {
                var a = Form as InventoryForm;
                if (a.InventoryEngine != null)
                {
                    return a.InventoryEngine.Customizer;
                }
                else
                {
                    return null;
                }
            }
            else if (Form is BookingForm)
            {
                var a = Form as BookingForm;
                if (a.BookingEngine != null)
                {
                    return a.BookingEngine.Customizer;
                }
                else
                {
                    return null;
                }
            }
            else if (Form is BillingForm)
            {
                var a = Form as BillingForm;
                if (a.BillingEngine != null)
                {
                    return a.BillingEngine.Customizer;
                }
                else
                {
                    return null;
                }
            }
            else if (Form is SigForm)
            {
                var a = Form as SigForm;
                if (a.SigData != null)
                {
                    return a.SigData.Customizer;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Detaches every movable control registered on the form. Controls implementing
        /// IReleasableMovableControl get Release() first, then each control has its Form link
        /// cleared, and finally the dictionary is emptied. Every value must implement
        /// IMovableControl, or the cast throws InvalidCastException. A null MovableControls
        /// dictionary makes the call do nothing.
        /// </summary>
        internal static void ReleaseIFormForMovableControls(IFormForMovableControls form)
        {
            if (form.MovableControls != null)
            {
                foreach (Control c in form.MovableControls.Values)
                {
                    if (c is IReleasableMovableControl)
                    {
                        var cc = (IReleasableMovableControl)c;
                        cc.Release();
                    }
                    ((IMovableControl)c).Form = null;
                }
                // Clearing waits until after the loop, because changing the dictionary while
                // enumerating Values would invalidate the enumerator.
                form.MovableControls.Clear();
            }
        }

        /// <summary>
        /// Handles a layout-editing shortcut and returns true when it consumed the key. While the
        /// tab index grips are visible, no key is handled here. Undo, redo, copy, cut and paste are
        /// tried regardless of selection. Delete and the arrow keys act only when
        /// PropertyGridSelectedObjects is non-null.
        /// </summary>
        internal static bool ProcessCmdKey(Keys keyData)
        {
            if (tabIndexGripsVisible)
            {
                return false;
            }
            // Keys flags combine with |, so this test matches Ctrl+Z exactly and not Ctrl+Shift+Z.
            if (keyData == (Keys.Z | Keys.Control))
            {
                IMovableTabItem tabItem = Form.TabStrip.SelectedTab as IMovableTabItem;
                if (tabItem != null)
                {
                    // With an empty list the key is not consumed. Control then falls through to
                    // the checks below, and since Ctrl+Z matches none of them, the method returns
                    // false.
                    if (tabItem.ListUndo.Count > 0)
                    {
                        // The newest action sits at the end of the list, because the arrow keys
                        // and paste in this file append with Add.
                        UndoRedoBase u = tabItem.ListUndo[tabItem.ListUndo.Count - 1];
                        u.Undo();
                        return true;
                    }
                }
            }
            else if (keyData == (Keys.Y | Keys.Control))
            {
                IMovableTabItem tabItem = Form.TabStrip.SelectedTab as IMovableTabItem;
                if (tabItem != null)
                {
                    if (tabItem.ListRedo.Count > 0)
                    {
                        // Redo mirrors undo and applies the newest entry of ListRedo.
                        UndoRedoBase u = tabItem.ListRedo[tabItem.ListRedo.Count - 1];
                        u.Redo();
                        return true;
                    }
                }
            }
            else if (keyData == (Keys.C | Keys.Control))
            {
                // Ctrl+X copies with withDel set, so the selection is stored first and the
                // originals are removed only afterwards.
                return PerformCopy(false);
            }
            else if (keyData == (Keys.X | Keys.Control))
            {
                return PerformCopy(true);
            }
            else if (keyData == (Keys.V | Keys.Control))
            {
                // Ctrl+V pastes using the overlap-offset placement, not the mouse position used by
                // a paste with atMouseLocation set.
                bool returnTrue = PerformPaste(false);
            }
            // Every branch below acts on the property-grid selection, so with nothing selected the
            // key is left unhandled.
            if (PropertyGridSelectedObjects == null)
            {
                return false;
            }
            // Delete is reported as handled whenever something is selected, even if PropertyGrid
            // is null and nothing gets removed.
            if (keyData == Keys.Delete)
            {
                if (PropertyGrid != null)
                {
                    PropertyGrid.buttonRemove_Click(null, null);
                }
                return true;
            }
            else if (keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right)
            {
                // Plain arrows nudge each selected control by one pixel and log one
                // UndoRedoProperties entry per moved control. Up and Left stop at 0, so a control
                // at Top 0 stays put, while Down and Right have no upper bound. Selected objects
                // without a Control are skipped. Each selected object must be a PropExposer, as
                // the cast throws otherwise.
                foreach (var o in PropertyGridSelectedObjects)
                {
                    IMovableTabItem tabItem = Form.TabStrip.SelectedTab as IMovableTabItem;
                    var propExposer = (PropExposer)o;
                    if (propExposer.Control != null)
                    {
                        Control movableControl = (Control)propExposer.Control;
                        if (keyData == Keys.Up)
                        {
                            if (movableControl.Top > 0)
                            {
                                // The undo entry is recorded before the change, with the target
                                // value first and the current value second. For example, Top 12
                                // logs (11, 12) and then becomes 11.
                                tabItem.ListUndo.Add(new UndoRedoProperties(tabItem, propExposer, "Top", movableControl.Top - 1, movableControl.Top));
                                movableControl.Top--;
                                continue;
                            }
                        }
                        else if (keyData == Keys.Down)
                        {
                            tabItem.ListUndo.Add(new UndoRedoProperties(tabItem, propExposer, "Top", movableControl.Top + 1, movableControl.Top));
                            movableControl.Top++;
                        }
                        else if (keyData == Keys.Left)
                        {
                            if (movableControl.Left > 0)
                            {
                                tabItem.ListUndo.Add(new UndoRedoProperties(tabItem, propExposer, "Left", movableControl.Left - 1, movableControl.Left));
                                movableControl.Left--;
                                continue;
                            }
                        }
                        else if (keyData == Keys.Right)
                        {
                            tabItem.ListUndo.Add(new UndoRedoProperties(tabItem, propExposer, "Left", movableControl.Left + 1, movableControl.Left));
                            movableControl.Left++;
                        }
                    }
                }
                // A single refresh after the loop updates the grid for the whole selection rather
                // than once per control.
                PropertyGrid.RefreshPropertyValues();
                return true;
            }
            else if (keyData == (Keys.Shift | Keys.Up) ||
                     keyData == (Keys.Shift | Keys.Down) ||
                     keyData == (Keys.Shift | Keys.Left) ||
                     keyData == (Keys.Shift | Keys.Right))
            {
                // Shift+arrows resize by one pixel: Left and Right change Width, Up and Down
                // change Height. Undo entries follow the same value order as the plain arrows.
                foreach (var o in PropertyGridSelectedObjects)
                {
                    IMovableTabItem tabItem = Form.TabStrip.SelectedTab as IMovableTabItem;
                    var propExposer = (PropExposer)o;
                    if (propExposer.Control != null)
                    {
                        // Height changes are allowed unless the control's MoverResizer uses
                        // GripStyle.Right; a control with no MoverResizer can change both
                        // dimensions.
                        bool resizeHeight = true;
                        if (propExposer.Control.MoverResizer != null)
                        {
                            if (propExposer.Control.MoverResizer.gripstyle == GripStyle.Right)
                            {
                                resizeHeight = false;
                            }
                        }
                        Control movableControl = (Control)propExposer.Control;
                        if (keyData == (Keys.Shift | Keys.Left))
                        {
                            // Shrinking requires more than 5 pixels, so the floor is 5. Width 6
                            // goes to 5, and at Width 5 the key changes nothing but is still
                            // reported as handled.
                            if (movableControl.Width > 5)
                            {
                                tabItem.ListUndo.Add(new UndoRedoProperties(tabItem, propExposer, "Width", movableControl.Width - 1, movableControl.Width));
                                movableControl.Width--;
                                continue;
                            }
                        }
                        else if (keyData == (Keys.Shift | Keys.Right))
                        {
                            tabItem.ListUndo.Add(new UndoRedoProperties(tabItem, propExposer, "Width", movableControl.Width + 1, movableControl.Width));
                            movableControl.Width++;
                        }
                        else if (keyData == (Keys.Shift | Keys.Up))
                        {
                            // With resizeHeight false, Shift+Up and Shift+Down leave both the
                            // control and the undo list unchanged.
                            if (resizeHeight)
                            {
                                if (movableControl.Height > 5)
                                {
                                    tabItem.ListUndo.Add(new UndoRedoProperties(tabItem, propExposer, "Height", movableControl.Height - 1, movableControl.Height));
                                    movableControl.Height--;
                                    continue;
                                }
                            }
                        }
                        else if (keyData == (Keys.Shift | Keys.Down))
                        {
                            if (resizeHeight)
                            {
                                tabItem.ListUndo.Add(new UndoRedoProperties(tabItem, propExposer, "Height", movableControl.Height + 1, movableControl.Height));
                                movableControl.Height++;
                            }
                        }
                    }
                }
                PropertyGrid.RefreshPropertyValues();
                return true;
            }
            return false;
        }

        #region Copie/Coller

        /// <summary>
        /// Copies the property-grid selection into copiedControlExposers and, when withDel is true,
        /// then removes the originals as a cut. It returns true only if the selection is non-empty
        /// and its first item is a PropExposer bound to a control. Otherwise copiedControlExposers
        /// keeps whatever it held before.
        /// </summary>
        private static bool PerformCopy(bool withDel)
        {
            if (PropertyGridSelectedObjects != null)
            {
                if (PropertyGridSelectedObjects.Length > 0)
                {
                    // Only the first item is checked here. Every other selected item is cast to
                    // PropExposer below, which throws if it is not one.
                    if (PropertyGridSelectedObjects[0] is PropExposer && ((PropExposer)PropertyGridSelectedObjects[0]).Control != null)
                    {
                        // Earlier clipboard content is replaced as a whole, with one slot per
                        // selected item in selection order.
                        copiedControlExposers = new PropExposer[PropertyGridSelectedObjects.Length];
                        int i = 0;
                        foreach (var o in PropertyGridSelectedObjects)
                        {
                            PropExposer exposer = null;
                            #region MovableControl
                            // Each exposer type gets a freshly built control, and that control's
                            // own exposer receives the clone. A new movable control type must be
                            // added to this chain and to the matching chains in PerformPaste and
                            // DuplicateContentOfContainer. An unmatched type leaves exposer null,
                            // and the later exposer.Control access then throws.
                            if (o is ButtonPropExposer)
                            {
                                var mb = new MovableButtonParam(false);
                                exposer = mb.exposer;
                            }
                            else if (o is CheckBoxPropExposer)
                            {
                                var mcb = new MovableCheckBoxParam(false);
                                exposer = mcb.exposer;
                            }
                            else if (o is ComboBoxPropExposer)
                            {
                                var mcb = new MovableComboBoxParam(false);
                                exposer = mcb.exposer;
                            }
                            else if (o is ExpressionPropExposer)
                            {
                                var me = new MovableExpressionParam(false);
                                exposer = me.exposer;
                            }
                            else if (o is GridPropExposer)
                            {
                                var mg = new MovableGridParam(false);
                                exposer = mg.exposer;
                            }
                            else if (o is GroupBoxPropExposer)
                            {
                                var mgb = new MovableGroupBoxParam(false);
                                exposer = mgb.exposer;
                            }
                            else if (o is DetachablePropExposer)
                            {
                                var md = new MovableDetachableParam(false);
                                exposer = md.exposer;
                            }
                            else if (o is HtmlBoxPropExposer)
                            {
                                var mb = new MovableHtmlBoxParam(false);
                                exposer = mb.exposer;
                            }
                            else if (o is InlineBrowserPropExposer)
                            {
                                var mib = new MovableInlineBrowserParam(false);
                                exposer = mib.exposer;
                            }
                            else if (o is LabelPropExposer)
                            {
                                var ml = new MovableLabelParam(false);
                                exposer = ml.exposer;
                            }
                            else if (o is LinePropExposer)
                            {
                                var ml = new MovableLineParam(false);
                                exposer = ml.exposer;
                            }
                            else if (o is ObjectPropExposer)
                            {
                                var mo = new MovableObjectParam(false);
                                exposer = mo.exposer;
                            }
                            else if (o is PictureBoxPropExposer)
                            {
                                var mpb = new MovablePictureBoxParam(false);
                                exposer = mpb.exposer;
                            }
                            else if (o is RatingStarsPropExposer)
                            {
                                var mrs = new MovableRatingStarsParam(false);
                                exposer = mrs.exposer;
                            }
                            else if (o is RectanglePropExposer)
                            {
                                var mr = new MovableRectangleParam(false);
                                exposer = mr.exposer;
                            }
                            else if (o is TextBoxPropExposer)
                            {
                                var mtb = new MovableTextBoxParam(false);
                                exposer = mtb.exposer;
                            }
                            #endregion MovableControl
                            ((PropExposer)o).CloneExposer(exposer);
                            // The stored exposer belongs to a newly built control, not to the
                            // original, so removing the original in a cut does not remove what
                            // will be pasted.
                            copiedControlExposers[i] = exposer;
                            i++;
                            // Duplication du contenu du rectangle, de la GroupBox ou du Detachable (avec un d, pas un t)
                            if (exposer.Control is MovableRectangleParam)
                            {
                                // Children are duplicated at copy time because PerformPaste
                                // rebuilds a pasted container's content from this stored
                                // container, not from the original one.
                                DuplicateContentOfContainer((IContainerForMovableControls)((RectanglePropExposer)o).Control, (IContainerForMovableControls)exposer.Control);
                            }
                            else if (exposer.Control is MovableGroupBoxParam)
                            {
                                DuplicateContentOfContainer((IContainerForMovableControls)((GroupBoxPropExposer)o).Control, (IContainerForMovableControls)exposer.Control);
                            }
                            else if (exposer.Control is MovableDetachableParam)
                            {
                                DuplicateContentOfContainer((IContainerForMovableControls)((DetachablePropExposer)o).Control, (IContainerForMovableControls)exposer.Control);
                            }
                        }
                        // Removal runs only after every item has been stored, and it goes through
                        // the same remove handler that the Delete key uses.
                        if (withDel && PropertyGrid != null)
                        {
                            PropertyGrid.buttonRemove_Click(null, null);
                        }
                        // A cut with a null PropertyGrid still returns true, having copied without
                        // removing anything.
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Creates new controls from copiedControlExposers inside a target chosen from the current
        /// selection, and logs the whole paste as one undo entry. It returns false when nothing has
        /// been copied, or when the paste would put a container into a container. The stored
        /// exposers are only read, so repeated pastes of one copy each produce a fresh set of
        /// controls with new names.
        /// </summary>
        private static bool PerformPaste(bool atMouseLocation)
        {
            if (copiedControlExposers != null)
            {
                Control parentControl = null;
                // The target is chosen as follows: a single selected container receives the
                // controls. Otherwise they go beside the first selected control, into its parent.
                // With no usable selection, they go onto the selected tab's attached control.
                if (PropertyGridSelectedObjects != null && PropertyGridSelectedObjects.Length == 1 && PropertyGridSelectedObjects[0] is PropExposer && ((PropExposer)PropertyGridSelectedObjects[0]).Control is IContainerForMovableControls)
                {
                    parentControl = (Control)((PropExposer)PropertyGridSelectedObjects[0]).Control;
                }
                else if (PropertyGridSelectedObjects != null && PropertyGridSelectedObjects.Length > 0 && PropertyGridSelectedObjects[0] is PropExposer && ((PropExposer)PropertyGridSelectedObjects[0]).Control != null)
                {
                    parentControl = ((PropExposer)PropertyGridSelectedObjects[0]).Control.Parent;
                }
                else
                {
                    TabItem tabItem = Form.TabStrip.SelectedTab;
                    parentControl = tabItem.AttachedControl;
                }
                // The refusal is decided before any control is created, so a copy that mixes
                // ordinary controls with one container adds nothing at all.
                if (parentControl is MovableRectangleParam || parentControl is MovableGroupBoxParam || parentControl is MovableDetachableParam)
                {
                    foreach (var e in copiedControlExposers) // on refuse d'imbriquer un conteneur dans un conteneur
                    {
                        if (e.Control is MovableRectangleParam || e.Control is MovableGroupBoxParam || e.Control is MovableDetachableParam)
                        {
                            return false;
                        }
                    }
                }
                // These two arrays pair each new control with its parent, in paste order, for the
                // single UndoRedoControl entry made at the end.
                Control[] controls = new Control[copiedControlExposers.Length];
                IContainerForMovableControls[] containers = new IContainerForMovableControls[copiedControlExposers.Length];
                int i = 0;
                // firstLocation keeps the first stored control's original position, so that a
                // paste at the mouse can keep the other controls' offsets from it.
                Point firstLocation = new Point(0, 0);
                foreach (var o in copiedControlExposers)
                {
                    PropExposer exposer = null;
                    #region MovableControl
                    if (o is ButtonPropExposer)
                    {
                        var mb = new MovableButtonParam(false);
                        exposer = mb.exposer;
                    }
                    else if (o is CheckBoxPropExposer)
                    {
                        var mcb = new MovableCheckBoxParam(false);
                        exposer = mcb.exposer;
                    }
                    else if (o is ComboBoxPropExposer)
                    {
                        var mcb = new MovableComboBoxParam(false);
                        exposer = mcb.exposer;
                    }
                    else if (o is ExpressionPropExposer)
                    {
                        var me = new MovableExpressionParam(false);
                        exposer = me.exposer;
                    }
                    else if (o is GridPropExposer)
                    {
                        var mg = new MovableGridParam(false);
                        exposer = mg.exposer;
                    }
                    else if (o is GroupBoxPropExposer)
                    {
                        var mgb = new MovableGroupBoxParam(false);
                        exposer = mgb.exposer;
                    }
                    else if (o is DetachablePropExposer)
                    {
                        var md = new MovableDetachableParam(false);
                        exposer = md.exposer;
                    }
                    else if (o is HtmlBoxPropExposer)
                    {
                        var mb = new MovableHtmlBoxParam(false);
                        exposer = mb.exposer;
                    }
                    else if (o is InlineBrowserPropExposer)
                    {
                        var mib = new MovableInlineBrowserParam(false);
                        exposer = mib.exposer;
                    }
                    else if (o is LabelPropExposer)
                    {
                        var ml = new MovableLabelParam(false);
                        exposer = ml.exposer;
                    }
                    else if (o is LinePropExposer)
                    {
                        var ml = new MovableLineParam(false);
                        exposer = ml.exposer;
                    }
                    else if (o is ObjectPropExposer)
                    {
                        var mo = new MovableObjectParam(false);
                        exposer = mo.exposer;
                    }
                    else if (o is PictureBoxPropExposer)
                    {
                        var mpb = new MovablePictureBoxParam(false);
                        exposer = mpb.exposer;
                    }
                    else if (o is RatingStarsPropExposer)
                    {
                        var mrs = new MovableRatingStarsParam(false);
                        exposer = mrs.exposer;
                    }
                    else if (o is RectanglePropExposer)
                    {
                        var mr = new MovableRectangleParam(false);
                        exposer = mr.exposer;
                    }
                    else if (o is TextBoxPropExposer)
                    {
                        var mtb = new MovableTextBoxParam(false);
                        exposer = mtb.exposer;
                    }
                    #endregion MovableControl
                    // The new control gets its own MoverResizer before the properties are cloned
                    // onto it. It then gets a fresh name from Api.Ident(); setting the name after
                    // CloneExposer keeps the clone from overwriting it.
                    IMovableControlParam control = exposer.Control;
                    control.MoverResizer = new MoverResizer((Control)control);
                    o.CloneExposer(exposer);
                    control.Name = Api.Ident();
                    if (!atMouseLocation)
                    {
                        foreach (Control c in parentControl.Controls)
                        {
                            // Without the mouse, a control that would sit exactly on an existing
                            // child (same location and size) is moved 5 pixels right and down. For
                            // example, a copy of a control at (10,10) lands at (15,15).
                            if (c.Location == control.Location && c.Size == control.Size)
                            {
                                control.Left += 5;
                                control.Top += 5;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // At the mouse, the first control goes to contextMenuMousePosition
                        // converted into parentControl's client coordinates. Each later control
                        // keeps the offset it had from the first one in the copy. For example,
                        // stored positions (20,30) and (50,40) put the second control 30 pixels
                        // right of and 10 pixels below the first.
                        if (i == 0)
                        {
                            firstLocation = control.Location;
                            control.Location = parentControl.PointToClient(new Point(contextMenuMousePosition.X, contextMenuMousePosition.Y));
                        }
                        else
                        {
                            int deltaX = control.Left - firstLocation.X;
                            int deltaY = control.Top - firstLocation.Y;
                            control.Location = parentControl.PointToClient(new Point(contextMenuMousePosition.X + deltaX, contextMenuMousePosition.Y + deltaY));
                        }
                    }
                    // Adding the control to parentControl before BringToFront places it above its
                    // siblings in z-order.
                    parentControl.Controls.Add((Control)control);
                    ((Control)control).BringToFront();
                    // A tab index grip is attached only when the tabIndexGrips collection exists.
                    if (control is IMovableControlParamWithTabIndexGrip && tabIndexGrips != null)
                    {
                        ((IMovableControlParamWithTabIndexGrip)control).TabIndexGrip = new TabIndexGrip((Control)control);
                    }
                    // parentControl must implement IContainerForMovableControls, or this cast
                    // throws after the control has already been added.
                    containers[i] = (IContainerForMovableControls)parentControl;
                    controls[i] = (Control)control;
                    i++;
                    // Duplication du contenu de la rectangle et de la GroupBox ou du Detachable (avec un d, pas un t)
                    if (control is MovableRectangleParam || control is MovableGroupBoxParam || control is MovableDetachableParam)
                    {
                        // The children come from the container built at copy time (o.Control),
                        // which already holds the duplicated content, not from the original
                        // container.
                        DuplicateContentOfContainer((IContainerForMovableControls)o.Control, (IContainerForMovableControls)control);
                    }
                }
                // The whole paste is logged as one entry on the selected tab's undo list.
                var tabItem2 = Form.TabStrip.SelectedTab as IMovableTabItem;
                tabItem2.ListUndo.Add(new UndoRedoControl(tabItem2, controls, containers, true));
                // The selection is cleared after pasting; this method does not select the pasted
                // controls.
                PropertyGridSelectedObjects = null;
                PropertyGridSelectedObject = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds, inside targetContainer, a new control for every child of sourceContainer that
        /// implements IMovableControlParam; other children are skipped. The method does not recurse
        /// into a child that is itself a container. Copy uses it to fill the stored container, and
        /// paste uses it to fill the new container from that stored one.
        /// </summary>
        private static void DuplicateContentOfContainer(IContainerForMovableControls sourceContainer, IContainerForMovableControls targetContainer)
        {
            foreach (Control c in sourceContainer.Controls)
            {
                if (c is IMovableControlParam)
                {
                    PropExposer o = ((IMovableControlParam)c).Exposer;
                    PropExposer exposer = null;
                    #region MovableControl
                    if (o is ButtonPropExposer)
                    {
                        var mb = new MovableButtonParam(false);
                        exposer = mb.exposer;
                    }
                    else if (o is CheckBoxPropExposer)
                    {
                        var mcb = new MovableCheckBoxParam(false);
                        exposer = mcb.exposer;
                    }
                    else if (o is ComboBoxPropExposer)
                    {
                        var mcb = new MovableComboBoxParam(false);
                        exposer = mcb.exposer;
                    }
                    else if (o is ExpressionPropExposer)
                    {
                        var me = new MovableExpressionParam(false);
                        exposer = me.exposer;
                    }
                    else if (o is GridPropExposer)
                    {
                        var mg = new MovableGridParam(false);
                        exposer = mg.exposer;
                    }
                    else if (o is GroupBoxPropExposer)
                    {
                        var mgb = new MovableGroupBoxParam(false);
                        exposer = mgb.exposer;
                    }
                    else if (o is DetachablePropExposer)
                    {
                        var md = new MovableDetachableParam(false);
                        exposer = md.exposer;
                    }
                    else if (o is HtmlBoxPropExposer)
                    {
                        var mb = new MovableHtmlBoxParam(false);
                        exposer = mb.exposer;
                    }
                    else if (o is InlineBrowserPropExposer)
                    {
                        var mib = new MovableInlineBrowserParam(false);
                        exposer = mib.exposer;
                    }
                    else if (o is LabelPropExposer)
                    {
                        var ml = new MovableLabelParam(false);
                        exposer = ml.exposer;
                    }
                    else if (o is LinePropExposer)
                    {
                        var ml = new MovableLineParam(false);
                        exposer = ml.exposer;
                    }
                    else if (o is ObjectPropExposer)
                    {
                        var mo = new MovableObjectParam(false);
                        exposer = mo.exposer;
                    }
                    else if (o is PictureBoxPropExposer)
                    {
                        var mpb = new MovablePictureBoxParam(false);
                        exposer = mpb.exposer;
                    }
                    else if (o is RatingStarsPropExposer)
                    {
                        var mrs = new MovableRatingStarsParam(false);
                        exposer = mrs.exposer;
                    }
                    else if (o is RectanglePropExposer)
                    {
                        var mr = new MovableRectangleParam(false);
                        exposer = mr.exposer;
                    }
                    else if (o is TextBoxPropExposer)
                    {
                        var mtb = new MovableTextBoxParam(false);
                        exposer = mtb.exposer;
                    }
                    #endregion MovableControl
                    IMovableControlParam control = exposer.Control;
                    control.MoverResizer = new MoverResizer((Control)control);
                    // Unlike paste, no overlap offset or mouse placement is applied, so each child
                    // keeps whatever position the clone gives it within the new container.
                    o.CloneExposer(exposer);
                    control.Name = Api.Ident();
                    targetContainer.Controls.Add((Control)control);
                    if (control is IMovableControlParamWithTabIndexGrip && tabIndexGrips != null)
                    {
                        ((IMovableControlParamWithTabIndexGrip)control).TabIndexGrip = new TabIndexGrip((Control)control);
                    }
                }
            }
        }

        #endregion Copie/Coller

        #endregion
    }
}

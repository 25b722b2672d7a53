/*
 * Applies stored tab colours to movable tab items, brings a control into view by selecting the tab
 * page that holds it, and shows an on-screen keyboard suited to the control type on touch screens.
 * ParentTabPage searches at most two levels up the parent chain, and ParentTabItem and the
 * keyboard suppression checks rely on it. ShowTouchKeyboard runs a chain of early-return checks,
 * picks a layout, then defers the popup through a one-shot timer whose Tag carries the control,
 * form and layout. The tick handler keeps one popup per form in form.TouchKeyboardPopup.
 * endCurrentEditFixForDetachables copies a control's current value into the first row of a table
 * when the control sits directly on a detachable form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Other;
using RennoRio.Forms.Sig;
using static RennoRio._BaseClasses.DetachableContainer;
using RennoRio.MovableControls.Interfaces;
using System.Data;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Keyboard;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using Dialogs2;

namespace RennoRio.MovableControls.Tools
{
    internal static partial class MovableStatic
    {
        internal static void TabAndPageColor(DataRow dr, IMovableTabItem tabItem)
        {
            // An empty or "-1" value means no colour is applied. Any other text must parse as an
            // eTabItemColor name or number, or Enum.Parse throws.
            string threeState = dr["TABITEMCOLOR"].ToString().Trim(); 
            if (threeState == "")
                return;
            if (threeState == "-1")
                return;
            tabItem.PredefinedColor =
                (eTabItemColor) Enum.Parse(typeof (eTabItemColor), threeState);

            // The page background is recoloured only when this flag is set. Otherwise only the tab
            // item itself takes the predefined colour.
            if (Convert.ToBoolean(dr["TABITEMDOPAGECOLOR"]))
            {
                Color c;
                Color p;
                // Both colours of the predefined scheme are fetched, but only the second one (p)
                // is used, as the page back colour.
                TabColorScheme.GetPredefinedColors(
                   tabItem.PredefinedColor, out c, out p);

                tabItem.Page.BackColor = p;
                tabItem.PageColoredAsTab = true;
            }            
        }

        /// <summary>
        /// Same as the two-argument overload, but without the red highlight.
        /// </summary>
        internal static void SuperFocus(IMovableControl movableControl)
        {
            SuperFocus(movableControl, false);
        }

        /// <summary>
        /// Checks the direct parent, then the grandparent, and selects each one that is a tab page
        /// before focusing the control. A null parent or grandparent returns early, so such a
        /// control never gets the red highlight either.
        /// </summary>
        internal static void SuperFocus(IMovableControl movableControl, bool withRedHighlighter)
        {
            if (movableControl.Parent == null)
                return;
            if (movableControl.Parent is IMovableTabPage)
            {
                IMovableTabPage page = (IMovableTabPage)movableControl.Parent;
                TabItem tabItem = (TabItem) page.TabItem;
                // Clicking the tab item selects its page, so the control is visible before Focus
                // is called. The click is skipped when that tab is already selected.
                if (movableControl.Form.TabStrip.SelectedTab != tabItem)
                    tabItem.PerformClick();
                movableControl.Focus();
            }
            if (movableControl.Parent.Parent == null)
                return;
            if (movableControl.Parent.Parent is IMovableTabPage)
            {
                IMovableTabPage page = (IMovableTabPage)movableControl.Parent.Parent;
                TabItem tabItem = (TabItem) page.TabItem;
                if (movableControl.Form.TabStrip.SelectedTab != tabItem)
                    tabItem.PerformClick();
                movableControl.Focus();
            }
            if (withRedHighlighter)
            {
                // The highlighter's container is moved to this control's parent only if it
                // differs, then the control is marked red.
                DevComponents.DotNetBar.Validator.Highlighter hl = movableControl.Form.Highlighter;
                if (hl.ContainerControl != movableControl.Parent)
                    hl.ContainerControl = movableControl.Parent;
                hl.SetHighlightColor((Control)movableControl,
					DevComponents.DotNetBar.Validator.eHighlightColor.Red);

            }
        }
        /// <summary>
        /// Example: a control on a panel on a page returns that page, while a control nested three
        /// levels deep returns null.
        /// </summary>
        internal static IMovableTabPage ParentTabPage(IMovableControl movableControl)
        {
            if (movableControl.Parent == null)
                return null;
            if (movableControl.Parent is IMovableTabPage)
                return (IMovableTabPage) movableControl.Parent;
            if (movableControl.Parent.Parent == null)
                return null;
            if (movableControl.Parent.Parent is IMovableTabPage)
                return (IMovableTabPage) movableControl.Parent.Parent;
            return null;
        }

        internal static IMovableTabItem ParentTabItem(IMovableControl movableControl)
        {
            IMovableTabPage tabPage = ParentTabPage(movableControl);
            if (tabPage == null)
                return null;
            // The page's TabItem is cast to IMovableTabItem, so it must implement that interface.
            return (IMovableTabItem) tabPage.TabItem;
        }

        #region TOUCH KEYBOARD

        internal static void ShowTouchKeyboard(IMovableControl controlToAttach)
        {
            ShowTouchKeyboard((Control)controlToAttach, controlToAttach.Form);
        }

        internal static void ShowTouchKeyboard(Control controlToAttach,
            IFormForMovableControls form)
        {
            // The popup is suppressed when the version is below 820, when the option value lacks
            // the text-box check value, when parameter noNumKeyboardPopUp is "1", when the current
            // user's USEKEYBOARD flag is false, or when this is not a touch screen.
            if (Globals.VersionNumber < 820
                || !Globals.OptionsValue.Contains(MovableTextBox.NoBltTextBoxCheckValue))
                return;
            if (Globals.ParamsMap.ContainsKey("noNumKeyboardPopUp"))
                if (Globals.ParamsMap["noNumKeyboardPopUp"] == "1")
                    return;
            if (!Convert.ToBoolean(Globals.CurrentUser["USEKEYBOARD"]))
                return;
            if (Globals.TouchScreen == false)
                return;
            // Billing forms also honour the engine's SEQUENC USEKEYBOARD flag (when an engine
            // exists), and skip the popup if the page owns a numeric keyboard. Sig forms skip it
            // if the page owns a general keyboard.
            if (form is BillingForm)
            {
                BillingForm billingForm = (BillingForm)
                    form;
                if (billingForm.BillingEngine != null)
                    if (!Convert.ToBoolean(billingForm.BillingEngine.SEQUENC["USEKEYBOARD"]))
                        return;

                if (doNoShowNumKeyboardPopup(controlToAttach))
                    return;
            }
            else if (form is SigForm)
            {
                SigForm sigForm = (SigForm)form;
                if (doNoShowKeyboardPopup(controlToAttach))
                    return;
            }
            // SystemKeyboard acts as "no popup". Control types not matched below keep it, so
            // nothing is shown for them.
            KbLayoutEnum kbLayout = KbLayoutEnum.SystemKeyboard;
            if (controlToAttach is DoubleInputReadOnlyPro &&
                controlToAttach.Parent != null &&
                controlToAttach.Parent is PaymentLineControl)
            {
                // A double input inside a payment line gets the numeric layout with a decimal
                // point and a 00 key. Other numeric inputs get the plain numeric layout.
                kbLayout = KbLayoutEnum.NumKeyboardWithDecimalPointAnd00;                
            }
            else if (controlToAttach is DoubleInputReadOnlyPro ||
                     controlToAttach is IntegerInputReadOnlyPro ||
                     controlToAttach is Integer64InputReadOnlyPro ||
                     controlToAttach is BindableIntegerInput)
            {
                kbLayout = KbLayoutEnum.OnlyNumKeyboard;
            }
            else if (controlToAttach is _BaseClasses.TextBoxX ||
                    controlToAttach is MaskedTextBoxAdv)
            {
                // The key is checked in ParamPosMap but read from ParamPos. FRENCH and ENGLISH
                // select their layouts, and anything else, including a missing key, gives the
                // Belgian layout.
                if (Globals.ParamPosMap.ContainsKey("KEYBOARDLANGUAGE") &&
                    Globals.ParamPos["KEYBOARDLANGUAGE"] == "FRENCH")
                    kbLayout = KbLayoutEnum.FrenchKeyboard;
                else if (Globals.ParamPosMap.ContainsKey("KEYBOARDLANGUAGE") &&
                    Globals.ParamPos["KEYBOARDLANGUAGE"] == "ENGLISH")
                    kbLayout = KbLayoutEnum.EnglishKeyboard;
                else
                    kbLayout = KbLayoutEnum.BelgianKeyboard;
            }
            // The popup is opened later by a one-shot timer. The array order (control, form,
            // layout) must match the indexes unpacked in timerTouchKeyboard_Tick.
            if (kbLayout != KbLayoutEnum.SystemKeyboard)
                new TimerOneShot(timerTouchKeyboard_Tick,
                    new object[] { controlToAttach, form, kbLayout });    
        }

        /// <summary>
        /// Expects the sender to be the TimerOneShot created in ShowTouchKeyboard, whose Tag holds
        /// the three-element array.
        /// </summary>
        private static void timerTouchKeyboard_Tick(object sender, EventArgs e)
        {
            TimerOneShot enclosure = (TimerOneShot) sender;
            object[] tab = (object[]) enclosure.Tag;
            Control controlToAttach = (Control) tab[0];
            IFormForMovableControls form = (IFormForMovableControls) tab[1];
            KbLayoutEnum kbLayout = (KbLayoutEnum) tab[2];

            // The popup is created once per form. Later calls hide a visible popup and swap its
            // layout instead of building a new one.
            if (form.TouchKeyboardPopup == null)
                form.TouchKeyboardPopup = new TouchKeyboardPopup(kbLayout);
            else
            {
                if (form.TouchKeyboardPopup.Visible)
                    form.TouchKeyboardPopup.Hide();
                form.TouchKeyboardPopup.KbLayout = kbLayout;
            }

            // The popup is repositioned next to the new control before being shown.
            form.TouchKeyboardPopup.PositionNearControl(controlToAttach);
            // Keystrokes are sent to the control's window handle, and reading Handle creates that
            // handle if it does not yet exist.
            form.TouchKeyboardPopup.KeyboardView.HandleDestControl =
                controlToAttach.Handle;
            // The popup is shown with Globals.ScreenWindow as its owner.
            form.TouchKeyboardPopup.Show(Globals.ScreenWindow);

        }

        /// <summary>
        /// Returns true when the control's page already has its own numeric keyboard, so the popup
        /// would duplicate it. Any page that is not a MovablePage is treated as a MovablePageFlow.
        /// A control without a page returns false.
        /// </summary>
        private static bool doNoShowNumKeyboardPopup(Control c)
        {
            if (c is IMovableControl)
            {

                IMovableTabPage tabPage
                        = ParentTabPage((IMovableControl)c);
                if (tabPage is MovablePage)
                    return ((MovablePage)
                        tabPage).touchNumKeyboard != null;
                else if (tabPage != null)
                    return ((MovablePageFlow)
                        tabPage).touchNumKeyboard != null;
            }
            return false;
        }

        /// <summary>
        /// Same rule as doNoShowNumKeyboardPopup, but checks the page's general touchKeyboard
        /// instead of the numeric one.
        /// </summary>
        private static bool doNoShowKeyboardPopup(Control c)
        {
            if (c is IMovableControl)
            {

                IMovableTabPage tabPage
                        = ParentTabPage((IMovableControl)c);
                if (tabPage is MovablePage)
                    return ((MovablePage)
                        tabPage).touchKeyboard != null;
                else if (tabPage != null)
                    return ((MovablePageFlow)
                        tabPage).touchKeyboard != null;
            }
            return false;
        }

        #endregion TOUCH KEYBOARD

        #region FIXING DETACHABLES


        /// <summary>
        /// Acts only when the control's direct parent is a DetachableMetroForm or DetachableForm.
        /// The value is written into Rows[0], so the table needs at least one row. It is skipped
        /// when Source is empty or names no column. The first matching type test wins.
        /// </summary>
        internal static void endCurrentEditFixForDetachables
            (Control control, DataTable dataSource)
        {
            if (control.Parent is DetachableMetroForm ||
                control.Parent is DetachableForm)
            {

                if (control is MovableTextBox)
                {
                    // Text boxes store their Text.
                    MovableTextBox c = (MovableTextBox)control;
                    if (!string.IsNullOrEmpty(c.Source))
                        if (dataSource.Columns.Contains(c.Source))
                            Api.SmartReplace(dataSource.Rows[0],
                                c.Source, c.Text);
                }
                else if (control is MovableDoubleBox)
                {
                    // Numeric and date boxes store their Value.
                    MovableDoubleBox c = (MovableDoubleBox)control;
                    if (!string.IsNullOrEmpty(c.Source))
                        if (dataSource.Columns.Contains(c.Source))
                            Api.SmartReplace(dataSource.Rows[0],
                                c.Source, c.Value);
                }
                else if (control is MovableIntegerBox)
                {
                    MovableIntegerBox c = (MovableIntegerBox)control;
                    if (!string.IsNullOrEmpty(c.Source))
                        if (dataSource.Columns.Contains(c.Source))
                            Api.SmartReplace(dataSource.Rows[0],
                                c.Source, c.Value);
                }
                else if (control is MovableDateTimeBox)
                {
                    MovableDateTimeBox c = (MovableDateTimeBox)control;
                    if (!string.IsNullOrEmpty(c.Source))
                        if (dataSource.Columns.Contains(c.Source))
                            Api.SmartReplace(dataSource.Rows[0],
                                c.Source, c.Value);
                }
                else if (control is IMovableComboBoxOrTree)
                {
                    // Combo boxes and trees store their SelectedValue.
                    IMovableComboBoxOrTree c = (IMovableComboBoxOrTree)control;
                    if (!string.IsNullOrEmpty(c.Source))
                        if (dataSource.Columns.Contains(c.Source))
                            Api.SmartReplace(dataSource.Rows[0],
                                c.Source, c.SelectedValue);
                }
                else if (control is MovableMaskedTextBox)
                {
                    MovableMaskedTextBox c = (MovableMaskedTextBox)control;
                    if (!string.IsNullOrEmpty(c.Source))
                        if (dataSource.Columns.Contains(c.Source))
                            Api.SmartReplace(dataSource.Rows[0],
                                c.Source, c.Text);
                }
                else if (control is MovableCheckBox)
                {
                    // Check boxes store their Checked state.
                    MovableCheckBox c = (MovableCheckBox)control;
                    if (!string.IsNullOrEmpty(c.Source))
                        if (dataSource.Columns.Contains(c.Source))
                            Api.SmartReplace(dataSource.Rows[0],
                                c.Source, c.Checked);
                }
                else if (control is MovableRatingStars)
                {
                    MovableRatingStars c = (MovableRatingStars)control;
                    if (!string.IsNullOrEmpty(c.Source))
                        if (dataSource.Columns.Contains(c.Source))
                            Api.SmartReplace(dataSource.Rows[0],
                                c.Source, c.Value);
                }
                else if (control is MovableHtmlBox)
                {
                    // HTML boxes store their HtmlText rather than Text.
                    MovableHtmlBox c = (MovableHtmlBox)control;
                    if (!string.IsNullOrEmpty(c.Source))
                        if (dataSource.Columns.Contains(c.Source))
                            Api.SmartReplace(dataSource.Rows[0],
                                c.Source, c.HtmlText);
                }
            }
        }

        #endregion FIXING DETACHABLES
    }
}

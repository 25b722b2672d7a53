/*
 * Flattens the gradients in an Office2007ColorTable so that every touched area paints in a single
 * solid color. Remove3D edits the given table in place, one area at a time: ribbon, quick access
 * toolbar, form caption, tabs, buttons, system buttons, combo boxes, grid rows and toolbars. Each
 * gradient is rebuilt by removeColor from its own start color. Where an area has paired top and
 * bottom (or highlight) fields, the bottom is flattened first and that same object is then
 * assigned to its partners. As a result, the whole area shows the bottom's start color.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using System;

namespace Mercator
{
    /// <summary>
    /// Stateless static holder for the color-table flattening routine and its helper; nothing is
    /// cached between calls.
    /// </summary>
    public static class ZallarelRenderer
    {
        /// <summary>
        /// Removes 3D effect from color table.
        /// </summary>
        /// <param name="ct">Color table to remove 3D effect from.</param>
        public static void Remove3D(Office2007ColorTable ct)
        {
            // BottomBackground must be flattened before the top is assigned from it. If the order
            // were swapped, the top would receive the original, unflattened gradient.
            ct.RibbonBar.Default.BottomBackground = removeColor(ct.RibbonBar.Default.BottomBackground);
            ct.RibbonBar.Default.TitleBackground = removeColor(ct.RibbonBar.Default.TitleBackground);
            // Top gets the very same instance as the bottom, not a copy, so any later change to
            // one of the pair shows in both.
            ct.RibbonBar.Default.TopBackground = ct.RibbonBar.Default.BottomBackground;

            ct.RibbonBar.MouseOver.BottomBackground = removeColor(ct.RibbonBar.MouseOver.BottomBackground);
            ct.RibbonBar.MouseOver.TitleBackground = removeColor(ct.RibbonBar.MouseOver.TitleBackground);
            ct.RibbonBar.MouseOver.TopBackground = ct.RibbonBar.MouseOver.BottomBackground;

            // These three ribbon fields are flattened independently rather than copied from one
            // another, so each keeps its own start color.
            ct.RibbonControl.PanelBottomBackground = removeColor(ct.RibbonControl.PanelBottomBackground);
            ct.RibbonControl.PanelTopBackground = removeColor(ct.RibbonControl.PanelTopBackground);
            ct.RibbonControl.TabsBackground = removeColor(ct.RibbonControl.TabsBackground);

            // Only the Active quick access toolbar state is flattened here, with its top sharing
            // the flattened bottom instance.
            ct.QuickAccessToolbar.Active.BottomBackground = removeColor(ct.QuickAccessToolbar.Active.BottomBackground);
            ct.QuickAccessToolbar.Active.TopBackground = ct.QuickAccessToolbar.Active.BottomBackground;

            // The active form caption collapses to its bottom start color, with the top sharing
            // the same table.
            ct.Form.Active.CaptionBottomBackground = removeColor(ct.Form.Active.CaptionBottomBackground);
            ct.Form.Active.CaptionTopBackground = ct.Form.Active.CaptionBottomBackground;

            ct.TabControl.Default.BottomBackground = removeColor(ct.TabControl.Default.BottomBackground);
            ct.TabControl.Default.TopBackground = ct.TabControl.Default.BottomBackground;

            // Enum.GetNames returns the eButtonColor names ordered by underlying value, and each
            // name is used as the key into ButtonItemColors.
            foreach (string s in Enum.GetNames(typeof(eButtonColor)))
            {
                // The loop stops at the first name equal to "Flat", so that entry and every name
                // ordered after it keep their gradients untouched.
                if (s == "Flat") break;
                // For each state, the flattened bottom object is reused for the bottom highlight,
                // top and top highlight. As a result, all four fields show the bottom's start
                // color.
                ct.ButtonItemColors[s].Default.BottomBackground = removeColor(ct.ButtonItemColors[s].Default.BottomBackground);
                ct.ButtonItemColors[s].Default.BottomBackgroundHighlight = ct.ButtonItemColors[s].Default.BottomBackground;
                ct.ButtonItemColors[s].Default.TopBackground = ct.ButtonItemColors[s].Default.BottomBackground;
                ct.ButtonItemColors[s].Default.TopBackgroundHighlight = ct.ButtonItemColors[s].Default.BottomBackground;

                ct.ButtonItemColors[s].MouseOver.BottomBackground = removeColor(ct.ButtonItemColors[s].MouseOver.BottomBackground);
                ct.ButtonItemColors[s].MouseOver.BottomBackgroundHighlight = ct.ButtonItemColors[s].MouseOver.BottomBackground;
                ct.ButtonItemColors[s].MouseOver.TopBackground = ct.ButtonItemColors[s].MouseOver.BottomBackground;
                ct.ButtonItemColors[s].MouseOver.TopBackgroundHighlight = ct.ButtonItemColors[s].MouseOver.BottomBackground;

                // The assignment order differs from the other two states, but every copy reads
                // BottomBackground only after it has been flattened on this line, so the result is
                // the same.
                ct.ButtonItemColors[s].Pressed.BottomBackground = removeColor(ct.ButtonItemColors[s].Pressed.BottomBackground);
                ct.ButtonItemColors[s].Pressed.TopBackground = ct.ButtonItemColors[s].Pressed.BottomBackground;
                ct.ButtonItemColors[s].Pressed.BottomBackgroundHighlight = ct.ButtonItemColors[s].Pressed.BottomBackground;
                ct.ButtonItemColors[s].Pressed.TopBackgroundHighlight = ct.ButtonItemColors[s].Pressed.BottomBackground;
            }

            // The ribbon and menu button color collections are emptied outright instead of being
            // flattened entry by entry.
            ct.RibbonButtonItemColors.Clear();
            ct.MenuButtonItemColors.Clear();
            // Each ribbon tab color name is processed through four states: default, mouse over,
            // selected and selected mouse over.
            foreach (string s in Enum.GetNames(typeof(eRibbonTabColor)))
            {
                ct.RibbonTabItemColors[s].Default.Background = removeColor(ct.RibbonTabItemColors[s].Default.Background);
                // The highlight is built from the already flattened Background, so it gets the
                // same color as a separate new instance. This differs from the button fields
                // above, which share one object.
                ct.RibbonTabItemColors[s].Default.BackgroundHighlight = removeColor(ct.RibbonTabItemColors[s].Default.Background);

                ct.RibbonTabItemColors[s].MouseOver.Background = removeColor(ct.RibbonTabItemColors[s].MouseOver.Background);
                ct.RibbonTabItemColors[s].MouseOver.BackgroundHighlight = removeColor(ct.RibbonTabItemColors[s].MouseOver.Background);

                ct.RibbonTabItemColors[s].Selected.Background = removeColor(ct.RibbonTabItemColors[s].Selected.Background);
                ct.RibbonTabItemColors[s].Selected.BackgroundHighlight = removeColor(ct.RibbonTabItemColors[s].Selected.Background);

                ct.RibbonTabItemColors[s].SelectedMouseOver.Background = removeColor(ct.RibbonTabItemColors[s].SelectedMouseOver.Background);
                ct.RibbonTabItemColors[s].SelectedMouseOver.BackgroundHighlight = removeColor(ct.RibbonTabItemColors[s].SelectedMouseOver.Background);
            }
            // For each tab group color, the highlight shares the flattened Background instance.
            foreach (string s in Enum.GetNames(typeof(eRibbonTabGroupColor)))
            {
                ct.RibbonTabGroupColors[s].Background = removeColor(ct.RibbonTabGroupColors[s].Background);
                ct.RibbonTabGroupColors[s].BackgroundHighlight = ct.RibbonTabGroupColors[s].Background;
            }

            // On system buttons only the bottom pair is touched; the top fields keep their
            // gradients.
            ct.SystemButton.Default.BottomBackground = removeColor(ct.SystemButton.Default.BottomBackground);
            ct.SystemButton.Default.BottomHighlight = ct.SystemButton.Default.BottomBackground;

            ct.SystemButton.MouseOver.BottomBackground = removeColor(ct.SystemButton.MouseOver.BottomBackground);
            ct.SystemButton.MouseOver.BottomHighlight = ct.SystemButton.MouseOver.BottomBackground;

            ct.SystemButton.Pressed.BottomBackground = removeColor(ct.SystemButton.Pressed.BottomBackground);
            ct.SystemButton.Pressed.BottomHighlight = ct.SystemButton.Pressed.BottomBackground;

            // TabControl.Default was already flattened above. Passing a flat table through
            // removeColor again yields an equal flat table, because Start is kept.
            ct.TabControl.Default.BottomBackground = removeColor(ct.TabControl.Default.BottomBackground);
            ct.TabControl.Default.TopBackground = ct.TabControl.Default.BottomBackground;
            ct.TabControl.MouseOver.BottomBackground = removeColor(ct.TabControl.MouseOver.BottomBackground);
            ct.TabControl.MouseOver.TopBackground = ct.TabControl.MouseOver.BottomBackground;
            ct.TabControl.Selected.BottomBackground = removeColor(ct.TabControl.Selected.BottomBackground);
            ct.TabControl.Selected.TopBackground = ct.TabControl.Selected.BottomBackground;
            ct.TabControl.TabBackground = removeColor(ct.TabControl.TabBackground);
            ct.TabControl.TabPanelBackground = removeColor(ct.TabControl.TabPanelBackground);

            // The combo box expand button background is flattened in all four states, each with
            // its own start color.
            ct.ComboBox.Default.ExpandBackground = removeColor(ct.ComboBox.Default.ExpandBackground);
            ct.ComboBox.DefaultStandalone.ExpandBackground = removeColor(ct.ComboBox.DefaultStandalone.ExpandBackground);
            ct.ComboBox.DroppedDown.ExpandBackground = removeColor(ct.ComboBox.DroppedDown.ExpandBackground);
            ct.ComboBox.MouseOver.ExpandBackground = removeColor(ct.ComboBox.MouseOver.ExpandBackground);

            // The grid row and selector tables are flattened field by field; there is no sharing
            // between fields.
            ct.DataGridView.RowMouseOverBackground = removeColor(ct.DataGridView.RowMouseOverBackground);
            ct.DataGridView.RowNormalBackground = removeColor(ct.DataGridView.RowNormalBackground);
            ct.DataGridView.RowPressedBackground = removeColor(ct.DataGridView.RowPressedBackground);
            ct.DataGridView.RowSelectedBackground = removeColor(ct.DataGridView.RowSelectedBackground);
            ct.DataGridView.RowSelectedMouseOverBackground = removeColor(ct.DataGridView.RowSelectedMouseOverBackground);
            ct.DataGridView.SelectorBackground = removeColor(ct.DataGridView.SelectorBackground);
            ct.DataGridView.SelectorMouseOverBackground = removeColor(ct.DataGridView.SelectorMouseOverBackground);
            ct.DataGridView.SelectorSign = removeColor(ct.DataGridView.SelectorSign);
            ct.DataGridView.SelectorBackground = removeColor(ct.DataGridView.SelectorBackground);
            ct.DataGridView.SelectorMouseOverBackground = removeColor(ct.DataGridView.SelectorMouseOverBackground);

            // The toolbar top shares the flattened bottom instance, as in the other top/bottom
            // pairs.
            ct.Bar.ToolbarBottomBackground = removeColor(ct.Bar.ToolbarBottomBackground);
            ct.Bar.ToolbarTopBackground = ct.Bar.ToolbarBottomBackground;
        }

        /// <summary>
        /// Returns a new two-stop gradient whose start and end both equal the input's Start; the
        /// input table itself is not modified.
        /// </summary>
        private static LinearGradientColorTable removeColor(LinearGradientColorTable ct)
        {
            // A missing table stays null instead of causing a NullReferenceException when Start is
            // read.
            if (ct is null) return null; // Fix pour la 22.74 de DOTNETBAR
            // For example, Start=White with End=LightBlue gives (White, White). Feeding (White,
            // White) back in returns (White, White) again.
            return new LinearGradientColorTable(ct.Start, ct.Start);
        }
    }
}

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// Postal code box: offers the known postal codes and, when left with a known code, fills an
    /// empty CityControl with the matching locality.
    /// </summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class BindableTextBoxZip : BindableTextBox
    {
        [DefaultValue(null)]
        public BindableTextBoxCity CityControl { get; set; }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (Globals.AutoCompleteLoadedFlag && AutoCompleteSource == AutoCompleteSource.CustomSource && Globals.AutoCompleteNames != null)
                AutoCompleteCustomSource = Globals.AutoCompleteNames;
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            if (CityControl != null && CityControl.Text.Trim() == "")
            {
                string city = PostalLists.Lookup(Globals.AutoCompleteNames, Globals.AutoCompleteCodes, Text);
                if (city != null) CityControl.Text = city;
            }
        }
    }

    /// <summary>The postal codes (AutoCompleteNames) and localities (AutoCompleteCodes) are loaded in pairs, index by index.</summary>
    internal static class PostalLists
    {
        internal static string Lookup(AutoCompleteStringCollection from, AutoCompleteStringCollection to, string value)
        {
            if (from == null || to == null || string.IsNullOrWhiteSpace(value)) return null;
            int i = from.IndexOf(value.Trim());
            return i >= 0 && i < to.Count ? to[i] : null;
        }
    }
}

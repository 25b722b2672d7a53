using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// Locality box: offers the known localities and, when left with a known one, fills an empty
    /// ZipControl with its postal code.
    /// </summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class BindableTextBoxCity : BindableTextBox
    {
        [DefaultValue(null)]
        public BindableTextBoxZip ZipControl { get; set; }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (Globals.AutoCompleteLoadedFlag && AutoCompleteSource == AutoCompleteSource.CustomSource && Globals.AutoCompleteCodes != null)
                AutoCompleteCustomSource = Globals.AutoCompleteCodes;
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            if (ZipControl != null && ZipControl.Text.Trim() == "")
            {
                string zip = PostalLists.Lookup(Globals.AutoCompleteCodes, Globals.AutoCompleteNames, Text);
                if (zip != null) ZipControl.Text = zip;
            }
        }
    }
}

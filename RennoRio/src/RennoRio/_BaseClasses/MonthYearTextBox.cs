/*
 * Masked text box for a month and year entered as "99/9999". Value turns the text into a
 * zero-padded "MM/YYYY" string. It returns "0" when the text is incomplete or out of range, or
 * null for an empty box when AllowNullValue is set. OnValidating applies the same checks and
 * cancels on bad input. The highest accepted month comes from the overridable maxFirstArgument.
 */
using System;
using System.Windows.Forms;

namespace RennoRio._BaseClasses
{
    [System.ComponentModel.DesignerCategory("")]   
    [System.ComponentModel.ToolboxItem(false)]
    public class MonthYearTextBox : DevComponents.DotNetBar.Controls.MaskedTextBoxAdv
    {

        public MonthYearTextBox()
        {
            BackgroundStyle.Class = "TextBoxBorder";
            BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            CutCopyMaskFormat = MaskFormat.IncludeLiterals;
            InsertKeyMode = InsertKeyMode.Default;
            Mask = "99/9999";
            Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            Text = "";
            TextAlign = HorizontalAlignment.Left;
            TextMaskFormat = MaskFormat.IncludeLiterals;
            base.ButtonClear.Visible = false;
        }
        

        private bool allowNullValue;

        [System.ComponentModel.DefaultValue(false)]
        public bool AllowNullValue
        {
            get
            {
                return allowNullValue;
            }
            set
            {
                allowNullValue = value;
            }
        }


        public string Value {
            get 
            {
                // Literals are included in the text, so an empty box is recognised by its trimmed
                // text being just the slash.
                if (allowNullValue)
                    if (this.Text.Trim() == "/")
                        return null;

                // The text is split at the first slash and each part is trimmed; for parts "3" and
                // "2024" the result is "03/2024".
                string a = this.Text.Substring(0, this.Text.IndexOf('/'));
                string b = this.Text.Substring(this.Text.IndexOf('/') + 1,this.Text.Length - this.Text.IndexOf('/') - 1);
                if (a.Trim() == "" || b.Trim() == "")
                    return "0";

                int x = int.Parse(a.Trim());
                int y = int.Parse(b.Trim());
                if (x < 1 || x > maxFirstArgument(y))
                    return "0";

                return a.Trim().PadLeft(2, '0') + "/" + b.Trim().PadLeft(4, '0'); 
            }
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // Validation is skipped only for an empty box when nulls are allowed. Otherwise a
            // blank part, a non-numeric part, or a month outside 1 to maxFirstArgument(year) sets
            // Cancel.
            if (!allowNullValue || !(this.Text.Trim() == "/"))
            {
                string a = this.Text.Substring(0, this.Text.IndexOf('/'));
                string b = this.Text.Substring(this.Text.IndexOf('/') + 1, this.Text.Length - this.Text.IndexOf('/') - 1);
                if (a.Trim() == "" || b.Trim() == "")
                {
                    e.Cancel = true;
                    base.OnValidating(e);
                    return;
                }

                int x, y;
                if (!int.TryParse(a.Trim(), out x) || !int.TryParse(b.Trim(), out y) || x < 1 || x > maxFirstArgument(y))
                    e.Cancel = true;
            }
            base.OnValidating(e);
        }

        /// <summary>
        /// Receives the parsed year and returns 12 here. A derived class can override it to change
        /// the highest accepted month.
        /// </summary>
        protected virtual int maxFirstArgument(int year)
        {
            return 12;
        }



    }
}

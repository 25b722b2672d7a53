/*
 * Label whose Text setter can be called from any thread. Off the UI thread it passes the
 * assignment through Invoke, which blocks until the UI thread has run LabelSetText.
 */
using DevComponents.DotNetBar;
using System.ComponentModel;

namespace RennoRio._BaseClasses
{
    [ToolboxItem(false)]
    public class LabelThreadSafe : LabelX
    {
        public LabelThreadSafe()
            : base() {}

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                if (this.InvokeRequired)
                {
                    SetTextDelegate d = new SetTextDelegate(LabelSetText);
                    this.Invoke(d, new object[] { value });
                }
                else
                    base.Text = value;
            }
        }

        delegate void SetTextDelegate(string text);

        /// <summary>
        /// Writes base.Text directly, because assigning the Text property here would re-enter the
        /// overridden setter.
        /// </summary>
        private void LabelSetText(string text) { base.Text = text; }
    }
}

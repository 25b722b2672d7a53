/*
 * Defines a button column whose cell template is a hidable button cell with the chosen hide and
 * disable defaults, so rows added later copy that state. The defaults are fixed at construction
 * and only read afterwards; the parameterless constructor uses false for both.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace RennoRio.GridPro
{
    public class DataGridViewHidableButtonXColumn : DataGridViewButtonXColumn
    {
        private bool defaultHide;
        private bool defaultDisable;

        public DataGridViewHidableButtonXColumn() : this(false, false) { }

        public DataGridViewHidableButtonXColumn(bool defaultHide, bool defaultDisable)
        {
            this.defaultHide = defaultHide;
            this.defaultDisable = defaultDisable;
            base.CellTemplate = new DataGridViewHidableButtonXCell(defaultHide, defaultDisable);
            this.ColorTable = eButtonColor.MagentaWithBackground;
        }

        public bool DefaultHide
        {
            get { return defaultHide; }
        }

        public bool DefaultDisable
        {
            get { return defaultDisable; }
        }
    }
}

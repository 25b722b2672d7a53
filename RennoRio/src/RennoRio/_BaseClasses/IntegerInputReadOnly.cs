/*
 * Wraps the DevComponents IntegerInput with a ReadOnly that maps to IsInputReadOnly and a zero
 * default Increment, and keeps BackgroundStyle's colour matched to BackColor.
 */
using DevComponents.Editors;

namespace RennoRio._BaseClasses {
    [System.ComponentModel.ToolboxItem(false)]
    [System.ComponentModel.DesignerCategory("")]
    public class IntegerInputReadOnly : IntegerInput {
        public IntegerInputReadOnly() {
            Increment = 0;
        }

        [System.ComponentModel.DefaultValue(typeof(bool), "False")]
        public bool ReadOnly {
            get { return IsInputReadOnly; }
            set { IsInputReadOnly = value; }
        }

        public override System.Drawing.Color BackColor {
            get {
                return base.BackColor;
            }
            set {
                base.BackColor = value;
                // Copies the colour so the styled background matches BackColor.
                BackgroundStyle.BackColor = value;
            }
        }
    }
}

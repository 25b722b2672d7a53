/*
 * Double input box with its increment set to zero, exposing a `ReadOnly` property that passes
 * straight through to the base `IsInputReadOnly` flag.
 */
using DevComponents.Editors;
using System.ComponentModel;

namespace RennoRio._BaseClasses
{
    [ToolboxItem(false)]
    [DesignerCategory("")]
    public class DoubleInputReadOnly : DoubleInput
    {
        public DoubleInputReadOnly()
            : base()
        {
            // With a zero increment, any step adds nothing to the value.
            base.Increment = 0;
        }

        /// <summary>
        /// The designer treats false as the default and does not serialize it.
        /// </summary>
        [DefaultValue(typeof(bool), "False")]
        public bool ReadOnly
        {
            get
            {
                return base.IsInputReadOnly;
            }
            set
            {
                base.IsInputReadOnly = value;
            }
        }
    }
}

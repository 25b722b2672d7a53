/*
 * A grid text cell that edits and reports its text in upper case.
 */
namespace RennoRio.GridPro
{
    public class DataGridViewUpperCaseTextBoxCell : System.Windows.Forms.DataGridViewTextBoxCell
    {
        public DataGridViewUpperCaseTextBoxCell()
        {
        }

        public override System.Type EditType
        {
            get
            {
                return typeof(DataGridViewUpperCaseTextBoxEditingControl);
            }
        }

        /// <summary>
        /// String values are upper-cased on read, whatever was stored, so "abc" reads back as
        /// "ABC". Non-string and null values pass through unchanged.
        /// </summary>
        protected override object GetValue(int rowIndex)
        {
            object value = base.GetValue(rowIndex);
            if (value != null)
            {
                if (value is string)
                {
                    return value.ToString().ToUpper();
                }
            }
            return value;
        }
    }
}

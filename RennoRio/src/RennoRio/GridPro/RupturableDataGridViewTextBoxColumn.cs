/*
 * Defines a text box column that sorts automatically and carries a public IsRupturable flag, true
 * by default. The two-argument constructor runs the default one first, then sets the name and
 * header.
 */
using System.Windows.Forms;

namespace RennoRio.GridPro
{
    public class RupturableDataGridViewTextBoxColumn : DataGridViewTextBoxColumn
    {
        public bool IsRupturable = true;

        public RupturableDataGridViewTextBoxColumn()
        {
            SortMode = DataGridViewColumnSortMode.Automatic;
        }

        public RupturableDataGridViewTextBoxColumn(string name, string headerText)
            : this()
        {
            Name = name;
            HeaderText = headerText;
        }
    }
}

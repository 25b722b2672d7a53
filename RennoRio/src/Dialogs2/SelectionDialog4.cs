using System.Data;
using System.Windows.Forms;
using RennoRio;

namespace Dialogs2
{
    /// <summary>
    /// Lets the user tick rows of a table: the first column is shown, the third (a flag) is ticked.
    /// OK writes the ticks back into the table. The option box (shown on request) is read by the
    /// caller.
    /// </summary>
    internal class SelectionDialog4 : SimpleInputDialog
    {
        private readonly DataTable table;
        private readonly CheckedListBox rowsList;
        internal readonly RennoRio._BaseClasses.CheckBoxX OptionCheckBox;

        public SelectionDialog4(DataTable table, bool showOption, bool optionChecked)
        {
            this.table = table;
            rowsList = AddInput(new CheckedListBox { CheckOnClick = true, IntegralHeight = false }, 200);
            foreach (DataRow row in table.Rows)
                rowsList.Items.Add(row[0].ToString(), row[2] is bool && (bool)row[2]);
            OptionCheckBox = AddInput(new RennoRio._BaseClasses.CheckBoxX { Text = _Divers.Iif_langue(Globals.Langue, "Grouper par propriétaire", "Group by owner", "Nach Besitzer gruppieren"), Checked = optionChecked, Visible = showOption });
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                    table.Rows[i][2] = rowsList.GetItemChecked(i);
            }
            base.OnFormClosing(e);
        }
    }
}

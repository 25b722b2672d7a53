/*
 * Grid text column whose string Tag field hides the inherited object Tag.
 */
using System.Windows.Forms;

namespace Dialogs2
{
   internal class PanelTextColumn : DataGridViewTextBoxColumn
   {
      internal new string Tag;

      public PanelTextColumn()
      {
      }
   }
}

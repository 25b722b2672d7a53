// Stand-in for DevComponents DotNetBar.Controls (outside library): styled list view, only the members the project uses.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class ListViewEx : ListView
    {
        public ListViewEx() { Border = new ElementStyle(); }
        public ElementStyle Border { get; private set; }
    }
}

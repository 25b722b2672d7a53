using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RennoRio.MovableControls.Tools
{
}

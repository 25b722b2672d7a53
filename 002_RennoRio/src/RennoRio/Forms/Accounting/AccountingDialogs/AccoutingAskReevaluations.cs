#region Using directives

using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using TorlevikControlsForm;
using TorlevikApi;
using TorlevikTypes;
#endregion

namespace RennoRio.Forms.Accounting.AccountingDialogs
{
    public partial class AccoutingAskReevaluations
    {
    }
}

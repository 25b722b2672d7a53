#region Using directives

using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

using MercatorApi;
#endregion

namespace RennoRio.Forms.Accounting.AccountingDialogs
{
    public partial class AccoutingAskReevaluations
    {
    }
}

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    public partial class GescomAskRestock
    {
        public partial class GescomAskRestockRet
        {
            /// <summary>Shows the stock-out rate column; the dialog offers no option for it, so it stays off.</summary>
            internal bool ShowRupture;
            /// <summary>Shows the average sale time column; the dialog offers no option for it, so it stays off.</summary>
            internal bool ShowAverageSaleTime;
        }
    }
}

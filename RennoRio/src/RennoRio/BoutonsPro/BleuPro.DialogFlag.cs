namespace RennoRio.BoutonsPro
{
    public partial class BleuPro
    {
        /// <summary>
        /// Whether the sheet's text boxes take typed keys; while false they swallow them.
        /// </summary>
        internal bool OnGoingDialog = true;
    }
}

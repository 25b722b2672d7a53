namespace RennoRio.BoutonsPro
{
    public partial class ButtonXPro
    {
        /// <summary>Whether the button's text follows the form's texts; kept as set.</summary>
        public bool SyncTextWithForm { get; set; } = true;
    }
}

using DevComponents.DotNetBar;

namespace RennoRio.BoutonsPro
{
    public partial class ButtonItemPro
    {
        /// <summary>Where the image sits against the text.</summary>
        public eImagePosition ImagePosition { get; set; }

        /// <summary>Unique name under which the item is saved in PrefUser, as on BleuPro.</summary>
        public string PrefUserName { get; set; }
    }
}

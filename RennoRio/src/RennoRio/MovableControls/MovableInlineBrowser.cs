namespace RennoRio.MovableControls
{
    using System.Windows.Forms;

    using DevComponents.DotNetBar;

    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;
    using RennoRio.Validators;

    using MercatorHtml;
}

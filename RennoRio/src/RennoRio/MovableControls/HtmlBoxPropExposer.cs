namespace RennoRio.MovableControls
{
    using System.Windows.Forms;

    using MercatorApi;

    using DevComponents.DotNetBar;

    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;
}

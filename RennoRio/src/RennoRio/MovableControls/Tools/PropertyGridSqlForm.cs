using System.Windows.Forms;
using RennoRio.MovableControls.Tools;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.MovableControls.Tools
{
}

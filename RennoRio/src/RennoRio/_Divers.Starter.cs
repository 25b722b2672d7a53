using MercatorTunnel;
using RennoRio.Interfaces;

namespace RennoRio
{
    public partial class _Divers
    {
        /// <summary>
        /// The desktop start hands its main window over once it is created.
        /// </summary>
        public static void MainFormCreated(IStarterMainForm starterMainForm)
        {
            Globals.StarterMainFormInstance = starterMainForm;
            Globals.ScreenWindow = new WindowWrapper(starterMainForm.Handle);
        }

        public static void ChangeCulture()
        {
            SetCultureFromLangue(Globals.Langue, Globals.DateMdyFlag);
        }

        public static void DisposeAll()
        {
            Globals.MainInstance?.Dispose();
        }
    }
}

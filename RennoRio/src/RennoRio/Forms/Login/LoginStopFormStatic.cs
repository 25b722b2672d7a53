using System.Windows.Forms;

using Dialogs2;

namespace RennoRio.Forms.Login
{
    /// <summary>
    /// API qui permet d'afficher la fenetre login trop de session à l'initialisation de mercator.exe (quand trop de sessions en cours)
    /// </summary>
    public static class LoginStopFormStatic
    {
        /// <summary>
        /// Modal warning owned by the window attached from screenHwnd; the form is disposed once it
        /// closes.
        /// </summary>
        public static void Show(string ChaineStop, string Style, int screenX, int screenY, int screenW, int screenH, int screenHwnd)
        {
            var FenStop = new LoginStopForm(screenX, screenY, screenW, screenH) { MessageLabel = { Text = ChaineStop } };
            FenStop.ApplyStyle(Style);
            FenStop.ShowDialog(Globals.AttachScreen(screenHwnd));
            FenStop.Dispose();
        }
    }
}

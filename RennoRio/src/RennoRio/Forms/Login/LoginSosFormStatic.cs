/*
 * Shows the login dialog modally over a given screen window and returns true only if it ends with
 * an OK result.
 */
namespace RennoRio.Forms.Login
{
    public static class LoginSosFormStatic
    {
        public static bool Show(string Langue, string Style, int screenX, int screenY, int screenW, int screenH, int screenHwnd)
        {
            _Divers.ChangeStyle(Style);
            Dialogs2.LoginForm f = new Dialogs2.LoginForm(screenX, screenY, screenW, screenH, Langue, Style);

		    // Preset to Cancel, so any close that sets no other result returns false.
		    f.DialogResult = System.Windows.Forms.DialogResult.Cancel;           
            f.ShowDialog(Globals.AttachScreen(screenHwnd));
            bool ret = f.DialogResult == System.Windows.Forms.DialogResult.OK;
            // Disposed by hand because ShowDialog does not dispose the form.
            f.Dispose();

            return ret;
        }
    }
}

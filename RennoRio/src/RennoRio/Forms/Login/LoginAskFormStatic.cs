/*
 * Shows a login dialog over a given screen rectangle, translates a few labels, and returns the
 * typed password and new password, uppercased and padded, joined by a slash, or an empty string
 * when the dialog is not confirmed. ShowDirect reuses that dialog with the change-password button
 * disabled. It takes the rectangle from the host window, the starter form or a fixed 800x600 area,
 * then matches the typed code against decrypted ZQ rows of SQL_zzzpro to return the matching ID.
 * UpdateCommonUsers writes an encrypted value into ezz_UserLevel of zzzpro for one code over its
 * own SQL connection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using MercatorWM;

using Dialogs2;

namespace RennoRio.Forms.Login
{
    /// <summary>
    /// API qui permet d'afficher une fenetre de login à l'initialisation de mercator.exe (quand aucun en-cours)
    /// </summary>
    public static class LoginAskFormStatic
    {
        public static string Show(string Langue, string ChaineAsk, string Style, int MaxLen, int screenX, int screenY, int screenW, int screenH, int screenHwnd, bool premier)
        {
            // Passing false keeps the change-password button enabled.
            return Show(Langue, ChaineAsk, Style, MaxLen, screenX, screenY, screenW, screenH, screenHwnd, premier, false);
        }
        public static string Show(string Langue, string ChaineAsk, string Style, int MaxLen, int screenX, int screenY, int screenW, int screenH, int screenHwnd, bool premier, bool disableButtonChangePwd)
        {
            // MaxLen limits all three password boxes, and it is also the PadRight width used to
            // build the result.
            var FenStop = new LoginDialog(screenX, screenY, screenW, screenH) { titleLabel = { Text = ChaineAsk }, passwordBox = { MaxLength = MaxLen }, newPasswordBox = { MaxLength = MaxLen }, repeatPasswordBox = { MaxLength = MaxLen } };
            FenStop.cancelButton.Text = MercatorApi.Api.Iif_langue(Langue, 1);
            FenStop.changePasswordButton.Enabled = !(disableButtonChangePwd);

            // Only EN, F1 and DE get translated texts; any other language keeps the dialog's
            // existing label texts. F1 and DE set the button text directly instead of going
            // through Iif_langue.
            switch (Langue)
            {
                case "EN":
                    FenStop.passwordLabel.Text = _Divers.Iif_langue(Langue, FenStop.passwordLabel.Text);
                    FenStop.confirmLabel.Text = _Divers.Iif_langue(Langue, FenStop.confirmLabel.Text);
                    FenStop.changePasswordButton.Text = _Divers.Iif_langue(Langue, FenStop.changePasswordButton.Text);
                    break;
                case "F1":
                    FenStop.passwordLabel.Text = _Divers.Iif_langue(Langue, FenStop.passwordLabel.Text);
                    FenStop.confirmLabel.Text = _Divers.Iif_langue(Langue, FenStop.confirmLabel.Text);
                    FenStop.changePasswordButton.Text = "Change Password";
                    break;
                case "DE":
                    FenStop.passwordLabel.Text = _Divers.Iif_langue(Langue, FenStop.passwordLabel.Text);
                    FenStop.confirmLabel.Text = _Divers.Iif_langue(Langue, FenStop.confirmLabel.Text);
                    FenStop.changePasswordButton.Text = "Modif.";
                    break;
            }

            FenStop.ApplyStyle(Style);

            // Chooses the dialog owner. With the Majuro flag or in expired-password mode,
            // Globals.ScreenWindow is the owner. On the first call, the window attached from
            // screenHwnd is the owner. Otherwise the dialog has no owner.
            if (Globals.IsMajuroFlag)
            {
                FenStop.ShowDialog(Globals.ScreenWindow);
            }
            else if (disableButtonChangePwd == true) // c'est la saisie de mot de passe expiré
            {
                FenStop.ShowDialog(Globals.ScreenWindow);
            }
            else if (premier == true)
            {
                FenStop.ShowDialog(Globals.AttachScreen(screenHwnd));
            }
            else
            {
                FenStop.ShowDialog();
            }

            var le_login_password = "";

            if (FenStop.DialogResult == DialogResult.OK)
            {
                // Example: with MaxLen 8, password "abc" and an empty new password, the result is
                // "ABC     /        " (8 + 1 + 8 = 17 characters). Each field therefore sits at a
                // fixed offset.
                le_login_password = FenStop.passwordBox.Text.ToUpper().PadRight(MaxLen) + "/" + FenStop.newPasswordBox.Text.ToUpper().PadRight(MaxLen);
            }

            // DialogResult has already been read, so disposing here loses nothing.
            FenStop.Dispose();

            return le_login_password;
        }
        public static string ShowDirect(string chaine_ask)
        {
            Rectangle r;

            if (Globals.HostedInVfpFlag)
            {
                r = WMdll.GetWindowRectangle(Globals.ScreenHandle);
            }
            else if (Globals.IsMajuroFlag)
            {
                r = new Rectangle(Globals.StarterMainFormInstance.Left, Globals.StarterMainFormInstance.Top, Globals.StarterMainFormInstance.Width, Globals.StarterMainFormInstance.Height);
            }
            else
            {
                // This fixed 800x600 area at the origin is used when the code runs neither in the
                // VFP host nor in Majuro.
                r = new Rectangle(0, 0, 800, 600);
            }

            // MaxLen is UserCodeLength and disableButtonChangePwd is true, so the
            // Globals.ScreenWindow owner is used and the 0 handle is never attached.
            String newPass = Show(Globals.Langue.ToString(), chaine_ask, Globals.StyleName, Globals.UserCodeLength, r.Left, r.Top, r.Width, r.Height, 0, false, true);
            // An empty string means the dialog was cancelled. Null is kept for a failed query or
            // no match.
            if (newPass == "")
            {
                return "";
            }

            // From version 860 on, rows with status '9' are excluded as well.
            var ds = MercatorApi.Api.Zselect(Globals.RepDataValue, "SELECT ezz_lib as LIB,ezz_zzz_code as ID FROM SQL_zzzpro WHERE ezz_code_application = 'ZQ' and ezz_userAccess = '' " + (Globals.VersionNumber < 860 ? "" : " and ezz_status <> '9' "));
            if (ds == null)
            {
                return null;
            }

            // The result is at least UserCodeLength characters long, so this Substring takes
            // exactly the first field, the password box.
            var lib = newPass.Substring(0, Globals.UserCodeLength).TrimEnd().ToUpper();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each stored LIB is decrypted with its own ID, padded to 10 characters, as the
                // second argument, then trimmed before the comparison.
                var lib_dr = MercatorApi.Api.DecryptStr(dr["LIB"].ToString().PadRight(Globals.UserCodeLength), dr["ID"].ToString().PadRight(10)).TrimEnd();
                if (lib_dr == lib)
                {
                    return dr["ID"].ToString();
                }
            }

            // No row matched, so an error is shown in the current language and null is returned.
            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Error reading USERS table", "Erreur lecture table USERS", "Fehler beim Lesen der Tabelle USERS"));

            return null;
        }
        /// <summary>
        /// MAJ de la table USER dans le common de Mercator
        /// </summary>
        public static bool UpdateCommonUsers(string dir_merc, string le_crypt, string l_id, string lib_err)
        {
            // The using block disposes the connection on every return path, including the early
            // false.
            using (var sqlConnection = new MercatorApi.MercatorSqlConnection(dir_merc))
            {
                var c = sqlConnection.Connection;
                if (c == null)
                {
                    MercatorApi.Api.Stop(lib_err + " : " + sqlConnection.LastError);
                    return false;
                }
                bool retError = false;
                // ---
                using (var cmd = new System.Data.SqlClient.SqlCommand(""
                                                                      + " update zzzpro "
                                                                      + " set ezz_UserLevel = @UserLevel "
                                                                      + " where ezz_zzz_code = @ZZZCODE ", c))
                {
                    cmd.CommandTimeout = Globals.SqlTimeoutSeconds;
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("UserLevel", SqlDbType.Char)).Value = le_crypt;
                    cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("ZZZCODE", SqlDbType.Char)).Value = l_id;
                    // Stores lib_err in the API's shared error string before the command runs.
                    MercatorApi.Api.ZstoperrorString1 = lib_err;
                    if (!MercatorApi.Api.SqlExec(cmd))
                    {
                        retError = true;
                    }
                }
                // Returns true only when SqlExec reported success.
                return (retError ? false : true);
            }
        }
    }
}

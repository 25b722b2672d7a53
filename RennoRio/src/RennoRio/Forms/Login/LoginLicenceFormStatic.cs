/*
 * Static helpers for the licence dialog and its SQL registration. Show applies the style, opens
 * LicenceForm modally over the attached screen handle and reports whether it closed with OK.
 * LicenceForm itself calls LicenceText to fill its text box with the licence for the language
 * code. UpdateCommonUsers opens its own connection, tries to drop an older procedure, then runs
 * ws_LicenceUtilisateurs with two char parameters and returns false on any failure.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Windows.Forms;
using MercatorApi;
using Dialogs2;

// Formulaire des accords de licences

namespace RennoRio.Forms.Login
{
    public static class LoginLicenceFormStatic
    {
        public static bool Show(string Langue, string Style, int screenX, int screenY, int screenW, int screenH,
            int screenHwnd, bool forceAccept)
        {

            _Divers.ChangeStyle(Style);

            LicenceForm f = new LicenceForm(screenX, screenY, screenW, screenH, Langue, forceAccept, Style);
            f.DialogResult = DialogResult.Cancel;

            f.ShowDialog(Globals.AttachScreen(screenHwnd));
            // Only OK, which the agree button sets, counts as acceptance; any other result returns
            // false.
            bool ret = (f.DialogResult == DialogResult.OK) ? true : false;
            f.Dispose();

            return ret;
        }

        public static bool UpdateCommonUsers(string dir_merc, string la_sha, string l_id)
        {
            var con = new MercatorSqlConnection(dir_merc);
            if (con.Connection == null)
            {
                // A failed connection is reported through Api.Stop and returns false before any
                // command runs.
                Api.Stop("Error : SQL Connection Failure : " + con.LastError);
                return (false);
            }

            // Suppression ancien update UpdateCommonUsers
            try
            {
                // Any error from the drop, including a missing procedure, is swallowed so the
                // registration below still runs.
                using (var com = new SqlCommand("DROP PROCEDURE dbo.UpdateUser", con.Connection))
                {
                    com.CommandTimeout = Globals.SqlTimeoutSeconds;
                    com.ExecuteNonQuery();
                }
            }
            catch { };

            bool Erreur = false;

            using (var com = new SqlCommand("CodeP_Admin.ws_LicenceUtilisateurs", con.Connection))
            {
                com.CommandTimeout = Globals.SqlTimeoutSeconds;
                // SQL errors go to Zstoperror along with the command; other errors go to Stop;
                // both mark the call as failed.
                try
                {
                    com.Parameters.Add(new SqlParameter("la_sha", System.Data.SqlDbType.Char)).Value = la_sha;
                    com.Parameters.Add(new SqlParameter("l_id", System.Data.SqlDbType.Char)).Value = l_id;
                    com.ExecuteNonQuery();

                }
                // Pas trouve ou autre erreur
                catch (Exception e) { if (e is SqlException) { Api.Zstoperror("CodeP_Admin.ws_LicenceUtilisateurs", com, (SqlException)e); Erreur = true; } else { Api.Stop("Error : SQL Connection Failure : " + e.Message); Erreur = true; } };
            }
            con.Connection.Close();
            con.Connection.Dispose();
            return (!Erreur);
        }

        /// <summary>
        /// Language code N, E or D picks Dutch, English or German text; any other code, including
        /// null, falls back to French.
        /// </summary>
        public static string LicenceText(string Langue)
        {
            StringReader strR;
            if (Langue == "N")
                strR = new StringReader(Resources2.licence_n); // Nederlands
            else
            {
                if (Langue == "E")
                    strR = new StringReader(Resources2.licence_e); // English
                else
                {
                    if (Langue == "D")
                        strR = new StringReader(Resources2.licence_d); // Deutsch
                    else
                        strR = new StringReader(Resources2.licence_f); // Francais
                }
            }


            string ret = strR.ReadToEnd();
            strR.Close();
            strR.Dispose();

            return (ret);

        }

    }
}

/*
 * Ends a user's session and runs related checks for the main controller. A one-shot timer's tag
 * carries a link type and a document id, and OnBillingTimerTick uses them to open a booking or
 * billing view. Logoff runs ResetSession only after all forms close. ResetSession runs a
 * session-keyed command, clears the current user state in Globals, posts messages and resets pay
 * terms and pending items. The two activity-warning methods query rows for the current session and
 * a hashed user name, then show a stopping dialog listing those rows once their count reaches a
 * limit.
 */
#region Using directives

using RennoRio._BaseClasses;
using Microsoft.Win32;
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Text;
using Dialogs2;

#endregion




namespace RennoRio
{
    public partial class Main : MercatorController.IMainRennoRio, IDisposable
    {
        private void OnBillingTimerTick(object sender, EventArgs e)
        {
            // The sender must be a TimerOneShot whose Tag holds an object array; any other sender
            // or tag makes these casts throw InvalidCastException.
            var timer = (TimerOneShot)sender;
            var tagValues = (Object[])(timer.Tag);
            // Tag element 0 is the link type and element 1 the document id; both pass through
            // Convert.ToInt32, so any convertible stored type works.
            var linkType = Convert.ToInt32(tagValues[0]);
            int documentId = Convert.ToInt32(tagValues[1]);

            // Link type 9 opens the booking view and returns early; every other value falls
            // through to billing.
            if (linkType == 9)
            {
                Globals.MainInstance.ShowBookingNew(documentId, 
                                                    Globals.CurrentUser[StringPool.GetString(741488)].ToString());
                return;
            }

            // Only link type 1 selects the first pool string as the billing kind; any other non-9
            // value, such as 2, selects the second.
            Globals.MainInstance.ShowBillingNew(
                (linkType == 1 ?
                        StringPool.GetString(113909) : 
                        StringPool.GetString(12802)),
                documentId, 
                Globals.CurrentUser[StringPool.GetString(741488)].ToString());
        }

        /// <summary>
        /// Reads a single boolean from the first cell of the first row of a query on the default
        /// data connection; a null dataset gives false.
        /// </summary>
        private bool HasPendingFlag()
        {
            string query = StringPool.GetString(741729);
            var result = MercatorApi.Api.Zselect(
                    Globals.RepDataValue,
                    query);

            if (result == null)
				return false;

            return Convert.ToBoolean(result.Tables[0].Rows[0][0]);
        }

 
        /// <summary>
        /// The cash drawer and both in-sequence modes skip all clearing; for them only
        /// closeConnection has any effect.
        /// </summary>
        private void ResetSession(LoginModeEnum mode, bool closeConnection, MercatorApi.MercatorSqlConnection connection)
        {
            switch (mode)
                {
                case LoginModeEnum.OpenCashDrawer:
                case LoginModeEnum.InSequenceV:
                case LoginModeEnum.InSequenceA:

                break;

                default:
                    // A mode value of 0 skips the session command but still clears the user state
                    // below.
                    if (mode != 0)
                    {
                        // The session id is bound as a Char parameter; the supplied connection is
                        // used when present, otherwise the default data connection.
                        using (var command = new SqlCommand(StringPool.GetString(741973)))
                        {
                            command.Parameters.AddWithValue(StringPool.GetString(152796), 
                                                            Globals.SessionIdValue).SqlDbType = SqlDbType.Char; 

                            if (connection != null)
							    MercatorApi.Api.SqlExec(connection, command);
                            else
                                MercatorApi.Api.SqlExec(Globals.RepDataValue, command);
                        }
                    }

                    // Widgets are removed only from version 850 on, and only while a user row
                    // still exists, because the row is nulled just after.
                    if (Globals.VersionNumber >= 850)
                    {
                        if (Globals.CurrentUserRow != null)
                        {
                            Globals.StarterMainFormInstance.MajuroRemoveWidgets(
                                                    Globals.CurrentUserRow[StringPool.GetString(4610)].ToString(),
                                                    Globals.CurrentUserRow[StringPool.GetString(739201)].ToString());
                        }
                    }

                    // The timer is disabled and the globals update runs with false only after the
                    // user row and user id are cleared.
                    Globals.StarterMainFormInstance.SetTimerMmailMajuroEnabled(false);
                    Globals.CurrentUserRow = null;
                    Globals.UserIdValue = "";
                    Globals.StarterMainFormInstance.MajuroUpdateGlobals(false);

                    _Divers.PostMercatorMessage(StringPool.GetString(742123));
                    // The second message is sent only when the options contain a given entry and
                    // the application kind is nonzero. The multi-dossier id is padded to 10
                    // characters, so "AB" gains eight trailing spaces.
                    if (Globals.OptionsValue.Contains(StringPool.GetString(179126)))
                        if (Globals.ApplicationKind != 0)
                            _Divers.PostMercatorMessage(StringPool.GetString(742144) + Globals.MultiDossiersIdValue.PadRight(10));

                    // Modes paiements
                    Globals.PayTerms.ForEach(pt => pt.AfterLogoff());
                    // PendingItems can be null, so it is checked before each item's extras are
                    // cleared.
                    if (Globals.PendingItems != null)
                        Globals.PendingItems.ForEach(ta => ta.extras = null);

                    break;
            }

            // The connection closes only after the switch, so the session command can still use
            // it.
            if (closeConnection)
                CloseConnection(connection);
        }

        /// <summary>
        /// Throws below version 860. Otherwise it resets in FromMenu mode on the default connection
        /// without closing it, and only when CloseAllForms returns true.
        /// </summary>
        public void Logoff()
        {
            if (Globals.VersionNumber < 860)
                throw new ApplicationException(StringPool.GetString(742169));
            if (_Divers.CloseAllForms())
                ResetSession(LoginModeEnum.FromMenu, false, null);
        }



        /// <summary>
        /// Returns true only when the dialog was shown. A zero application kind or a zero limit
        /// returns false before any query runs, and a null query result also returns false.
        /// </summary>
        internal bool ShowRecentActivityWarning(int limit, MercatorApi.MercatorSqlConnection connection)
        {
            if (Globals.ApplicationKind == 0)
                return false;
            if (limit == 0)
                return false;

			// A fixed pool string is prefixed to the user name, the result is hashed with Xsha1,
			// and the hash is cut to its first 20 characters.
			var hashedName = MercatorApi.Api.Left(
				MercatorApi.Api.Xsha1(StringPool.GetString(742232) + Globals.NomUtilValue), 20);

            var sessions = 
				MercatorApi.Api.Zselect(connection,
                                StringPool.GetString(742253),
                                new MercatorApi.MercatorSqlParam(StringPool.GetString(152796), Globals.SessionIdValue, SqlDbType.Char),
                                new MercatorApi.MercatorSqlParam(StringPool.GetString(741119), hashedName, SqlDbType.Char));
            if (sessions == null)
                return false;

            // Trailing spaces are trimmed from the whole dataset before its values go into the
            // detail lines.
            MercatorApi.Api.TrimEndDataSet(sessions);

            int count = 0;
			var details = new StringBuilder();
            // Each row adds a new line holding its date and time, joined by a pool string, plus
            // two more columns.
            foreach(DataRow row in sessions.Tables[0].Rows)
            {
                count++;
                details.AppendLine();
                details.AppendFormat(StringPool.GetString(742583),
                        Convert.ToDateTime(row[StringPool.GetString(129810)]).ToShortDateString() +
                        StringPool.GetString(5243) + 
                        Convert.ToDateTime(row[StringPool.GetString(129810)]).ToShortTimeString(),
                        row[StringPool.GetString(17453)], row[StringPool.GetString(742620)]);
            }
            // With a limit of 3, three or more rows show the dialog and two do not. The localized
            // message takes the limit through string.Format, has one pool string replaced by
            // another, and then gets the detail lines appended.
            if (count >= limit)
            {
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,
                                                             StringPool.GetString(742635), 
                                                             StringPool.GetString(742785),
                                                             StringPool.GetString(742925)),
                                                             limit).Replace(
								StringPool.GetString(1312), 
								StringPool.GetString(1835)) + 
								details.ToString());
                return true;
            }
            return false;
        }


        /// <summary>
        /// Follows the same flow as ShowRecentActivityWarning, but is gated on a different
        /// availability flag instead of the application kind.
        /// </summary>
        internal bool ShowComptaActivityWarning(int limit, MercatorApi.MercatorSqlConnection connection)
        {
            if (!Globals.MercatorComptaAvailable)
                return false;
            if (limit == 0)
                return false;

            var hashedName = MercatorApi.Api.Left(
                MercatorApi.Api.Xsha1(StringPool.GetString(742232) + Globals.NomUtilValue), 20);

            // Uses its own query with the same session and hashed-name parameters, so the detail
            // lines expect the same column names.
            var sessions =
                MercatorApi.Api.Zselect(connection,
                                StringPool.GetString(743079),
                                new MercatorApi.MercatorSqlParam(StringPool.GetString(152796), Globals.SessionIdValue, SqlDbType.Char),
                                new MercatorApi.MercatorSqlParam(StringPool.GetString(741119), hashedName, SqlDbType.Char));
            if (sessions == null)
                return false;

            MercatorApi.Api.TrimEndDataSet(sessions);

            var count = 0;
            var details = new StringBuilder();
            foreach (DataRow row in sessions.Tables[0].Rows)
            {
                count++;
                details.AppendLine();
                details.AppendFormat(StringPool.GetString(742583),
                        Convert.ToDateTime(row[StringPool.GetString(129810)]).ToShortDateString() +
                        StringPool.GetString(5243) +
                        Convert.ToDateTime(row[StringPool.GetString(129810)]).ToShortTimeString(),
                        row[StringPool.GetString(17453)], row[StringPool.GetString(742620)]);
            }
            // Uses the same threshold rule, with separate localized message texts.
            if (count >= limit)
            {
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,
                                                             StringPool.GetString(743409),
                                                             StringPool.GetString(743541),
                                                             StringPool.GetString(743671)),
                                                             limit).Replace(
                                StringPool.GetString(1312),
                                StringPool.GetString(1835)) +
                                details.ToString());
                return true;
            }
            return false;
        }
    }
}

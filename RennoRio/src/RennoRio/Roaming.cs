/*
 * Moves an open booking, billing or action document from the workstation whose form holds its lock
 * ident to the workstation asking for it, using request strings and transfer files. A requester
 * first calls AcquireDocLock or AcquireTypedDocLock, which looks up a server for the ident, stores
 * it in the shared roamingServer field and sends it a request. The Confiscate* methods later reuse
 * that field and then clear it, so they depend on that order. On the holder, the server_ methods
 * either list matching open forms into an XML file, or save a form's data and engine state to
 * files named fichier_tmp plus fixed suffixes and then close the form. On the requester, the
 * suite_ methods read files named with the same suffixes through LoadTransferFiles, let the user
 * pick a document or rebuild its engine, and open a new form in place of any local form with the
 * same lock ident.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using MercatorApi;
using MercatorTunnel;
using MercatorClientServer;

namespace RennoRio
{
    /// <summary>
    /// Cette classe regroupe des méthodes statiques qui serviront au travail collaboratif via Internet (roaming). Il y a des routines côté client et des routines côté serveur.
    /// </summary>
    public static class Roaming
    {
        /// <summary>
        /// Enumération pour les types de document gérés.
        /// </summary>
        public enum DocType : int
        {
            /// <summary>
            /// Billing, Action and Booking have the values 0, 1 and 2. AcquireTypedDocLock sends
            /// the member name, such as "Booking", inside its request, and server_getopendocbyident
            /// parses a name with Enum.Parse, so renaming a member changes the request text.
            /// </summary>
            Billing,
            Action,
            Booking,
        }

        /// <summary>
        /// Sends the booking take-over request for ident to the server stored by an earlier lock
        /// call. The request is the pooled prefix, then the ident, then one of two pooled endings
        /// chosen by confirm; every caller in this class passes true.
        /// </summary>
        private static void ConfiscateBookingDoc(string ident, bool confirm)
        {
            string server = roamingServer;
            string request = StringTable.StringPool.GetString(976523);
            string answer = SendImmediateRequest(server, request + ident + (confirm ? StringTable.StringPool.GetString(811444) : StringTable.StringPool.GetString(5243)));
            // A non-empty StrExtract result between the two pooled markers is treated as error
            // text and shown; an empty result is taken as success and nothing is shown.
            string error = Api.StrExtract(answer, StringTable.StringPool.GetString(836943), StringTable.StringPool.GetString(836954));
            // The field is cleared before the error test, so both outcomes leave no server stored
            // for a later take-over.
            roamingServer = null;
            if (error != "")
            {
                Dialogs.Stop(error);
            }
        }

        /// <summary>
        /// Rebuilds a booking here from three files named chaine plus a suffix: a message file, a
        /// data file and an engine-state file, which are the suffixes server_confiscatecpta writes
        /// to. The checks run in that order. A message file, when present, is shown instead of
        /// loading anything, and a missing data or state file is reported by its full name.
        /// </summary>
        public static void suite_roaming_confiscatecpta(string chaine)
        {
            // The same marker pair used on request answers is applied to chaine itself; a
            // non-empty result is shown and roamingServer is cleared.
            string message = Api.StrExtract(chaine, StringTable.StringPool.GetString(836943), StringTable.StringPool.GetString(836954));
            if (message != "")
            {
                Dialogs.Stop(message);
                roamingServer = null;
            }
            // Rows are fetched by the file-name part of chaine. The lookups below pass chaine plus
            // a suffix to HasFile and GetFileContent, which also compare only the file-name part.
            DataTable files = LoadTransferFiles(Api.JustFName(chaine));
            // This suffix is the one the server_ methods use for refusal and not-found texts; the
            // content of that file is shown, and the method ends there.
            if (HasFile(files, chaine + StringTable.StringPool.GetString(975752)))
            {
                message = GetFileContent(files, chaine + StringTable.StringPool.GetString(975752));
                Dialogs.Stop(message);
                return;
            }
            if (!HasFile(files, chaine + StringTable.StringPool.GetString(975765)))
            {
                Dialogs.Stop(StringTable.StringPool.GetString(14101) + chaine + StringTable.StringPool.GetString(975765));
                return;
            }
            if (!HasFile(files, chaine + StringTable.StringPool.GetString(975778)))
            {
                Dialogs.Stop(StringTable.StringPool.GetString(14101) + chaine + StringTable.StringPool.GetString(975778));
                return;
            }
            // The engine is constructed from the state string, which the holder produced with
            // BookingEngine.ToString(), before any data set is attached.
            RennoRio.Engine.Cpta.BookingEngine bookingEngine = new RennoRio.Engine.Cpta.BookingEngine(GetFileContent(files, chaine + StringTable.StringPool.GetString(975778)));
            try
            {
                // The data file holds the XML the holder wrote with DataSetToXmlFile. A parse
                // exception is shown with the inner message appended but is not rethrown, so
                // control still reaches the null test below.
                bookingEngine.Data = Api.DataSetFromXmlString(GetFileContent(files, chaine + StringTable.StringPool.GetString(975765)));
            }
            catch (Exception ex)
            {
                Dialogs.Stop(ex.Message + (ex.InnerException != null ? StringTable.StringPool.GetString(5503) + ex.InnerException.Message : ""));
            }
            // This test ends the method whenever Data is still null here, whether parsing threw or
            // returned null.
            if (bookingEngine.Data == null)
            {
                Dialogs.Stop(StringTable.StringPool.GetString(975791));
                return;
            }
            // Initialize is called once Data holds the received set, and before the engine's
            // DocLockIdent is compared with the open forms.
            bookingEngine.Initialize();
            RennoRio.Forms.Booking.BookingForm originalForm = null;
            // Looks for a booking form already open here with the same lock ident. The first match
            // is closed after the new form opens; null means there is none.
            foreach (Form form in Application.OpenForms)
            {
                if (form is RennoRio.Forms.Booking.BookingForm)
                {
                    RennoRio.Forms.Booking.BookingForm bookingForm = (RennoRio.Forms.Booking.BookingForm)form;
                    if (bookingForm.BookingEngine.DocLockIdent == bookingEngine.DocLockIdent)
                    {
                        originalForm = bookingForm;
                        break;
                    }
                }
            }
            // With Globals.HostedInVfpFlag set, the new form is opened on ThreadMainForm's thread
            // through BeginInvoke, which queues the call and returns at once. Otherwise it is
            // opened on the calling thread.
            if (Globals.HostedInVfpFlag)
            {
                BookingEngineHandler handler = new BookingEngineHandler(OpenConfiscatedBooking);
                RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(handler, new object[] { originalForm, bookingEngine });
                return;
            }
            OpenConfiscatedBooking(originalForm, bookingEngine);
        }

        /// <summary>
        /// Signature matches OpenConfiscatedBooking, so the method can be queued with BeginInvoke
        /// and an object array holding the original form and the engine.
        /// </summary>
        private delegate void BookingEngineHandler(RennoRio.Forms.Booking.BookingForm bookingFormOrig, RennoRio.Engine.Cpta.BookingEngine bookingEngine);
        /// <summary>
        /// Runs the pooled SQL command with the lock ident and Globals.SpIdValue against
        /// Globals.RepDataValue; when Api.SqlExec returns false, the engine gets DataLocked set
        /// before the form is built. The new form is shown owned by Globals.iw, and only afterwards
        /// is any original form closed.
        /// </summary>
        private static void OpenConfiscatedBooking(RennoRio.Forms.Booking.BookingForm originalForm, RennoRio.Engine.Cpta.BookingEngine bookingEngine)
        {
            using (SqlCommand command = new SqlCommand(StringTable.StringPool.GetString(975888)))
            {
                // The ident parameter is typed Char explicitly, because AddWithValue alone infers
                // NVarChar from a .NET string.
                command.Parameters.AddWithValue(StringTable.StringPool.GetString(26489), bookingEngine.DocLockIdent).SqlDbType = System.Data.SqlDbType.Char;
                SqlParameter p = command.Parameters.AddWithValue(StringTable.StringPool.GetString(26502), Globals.SpIdValue);
                if (!Api.SqlExec(Globals.RepDataValue, command))
                {
                    bookingEngine.DataLocked = true;
                }
            }
            // The first constructor argument is the name of the engine's Type followed by Journal.
            RennoRio.Forms.Booking.BookingForm newForm = new RennoRio.Forms.Booking.BookingForm(bookingEngine.Type.ToString() + bookingEngine.Journal, RennoRio.Forms.Booking.BookingClasses.BookingFormMode.Normal , bookingEngine , null );
            newForm.Show(Globals.iw);
            // CheckLockedLines runs after Show, on a form that is already displayed.
            newForm.CheckLockedLines();
            if (originalForm != null)
            {
                originalForm.Close();
            }
        }

        /// <summary>
        /// Runs where the booking with lock ident is open. It either writes a message to
        /// fichier_tmp plus the message suffix and returns, or it exports the form's data and
        /// engine state and then closes the form as read-only. A TunnelInstance whose EvalBool of
        /// the pooled expression is false yields a refusal text, and the absence of a matching form
        /// yields a not-found text.
        /// </summary>
        public static void server_confiscatecpta(string fichier_tmp, string ident)
        {
            // When there is no TunnelInstance, the EvalBool check is skipped and the method goes
            // straight to the form search.
            if (Globals.TunnelInstance != null)
            {
                if (!Globals.TunnelInstance.EvalBool(StringTable.StringPool.GetString(975985)))
                {
                    // The first two texts passed to Iif_langue come from the same pool key, so two
                    // of the three language choices produce the same refusal.
                    Api.StrToFile(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(976020), StringTable.StringPool.GetString(976020), StringTable.StringPool.GetString(976099)), fichier_tmp + StringTable.StringPool.GetString(975752));
                    return;
                }
            }
            RennoRio.Forms.Booking.BookingForm bookingForm = null;
            bool found = false;
            // bookingForm keeps the last booking form examined even when nothing matches, so found
            // is what tells a real match apart.
            foreach (Form form in Application.OpenForms)
            {
                if (form is RennoRio.Forms.Booking.BookingForm)
                {
                    bookingForm = (RennoRio.Forms.Booking.BookingForm)form;
                    if (bookingForm.BookingEngine != null)
                    {
                        if (bookingForm.BookingEngine.DocLockIdent == ident)
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }
            if (!found || bookingForm == null)
            {
                Api.StrToFile(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(59045), StringTable.StringPool.GetString(59084), StringTable.StringPool.GetString(59131)), fichier_tmp + StringTable.StringPool.GetString(975752));
                return;
            }
            // Without Globals.IsMajuroFlag, Invoke waits until ThreadMainForm's thread has run
            // ActivateForm, so the export below starts only after activation. With the flag set,
            // the form is activated on the current thread.
            if (!Globals.IsMajuroFlag)
            {
                // The BookingFormHandler delegate type selects the ActivateForm overload that
                // takes a BookingForm.
                RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.Invoke(new BookingFormHandler(ActivateForm), new object[] { bookingForm });
            }
            else
            {
                bookingForm.BringToFront();
                bookingForm.annuler.Focus();
            }
            // EndCurrentEdit pushes any edit still pending in the form's binding into the data
            // source, so the XML written next includes it.
            bookingForm.BindingContext[bookingForm.DataSource].EndCurrentEdit();
            // The data suffix and the state suffix are the ones suite_roaming_confiscatecpta reads
            // back from the transfer rows.
            bookingForm.BookingEngine.DataSetToXmlFile(fichier_tmp + StringTable.StringPool.GetString(975765));
            Api.StrToFile(bookingForm.BookingEngine.ToString(), fichier_tmp + StringTable.StringPool.GetString(975778));
            // Saved and IsReadOnlyMode are set before the close is queued, so the form is
            // read-only while it waits to close.
            bookingForm.Saved = true;
            bookingForm.BookingEngine.IsReadOnlyMode = true;
            if (!Globals.IsMajuroFlag)
            {
                // BeginInvoke only queues CloseForm, so this method returns before the form has
                // closed. With IsMajuroFlag set, the form is closed directly instead.
                RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(new BookingFormHandler(CloseForm), new object[] { bookingForm });
                return;
            }
            bookingForm.Close();
        }

        /// <summary>
        /// Used with Invoke and BeginInvoke so that the booking overloads of ActivateForm and
        /// CloseForm run on ThreadMainForm's thread.
        /// </summary>
        private delegate void BookingFormHandler(RennoRio.Forms.Booking.BookingForm bookingForm );
        private static void ActivateForm(RennoRio.Forms.Booking.BookingForm bookingForm)
        {
            bookingForm.BringToFront();
            bookingForm.annuler.Focus();
        }

        private static void CloseForm(RennoRio.Forms.Booking.BookingForm bookingForm)
        {
            bookingForm.Close();
        }

        /// <summary>
        /// Queries Globals.RepDataValue with SpIdValue, the ident as Char and the ParamsMap entry
        /// as BigInt, and takes the server from the first row. It then sends that server the pooled
        /// request prefix directly followed by ident.
        /// </summary>
        internal static void AcquireDocLock(string ident)
        {
            string query = StringTable.StringPool.GetString(976554);
            // The same ParamsMap entry is parsed again by SendImmediateRequest, which adds it to
            // SpIdValue.
            DataSet dataSet = Api.Zselect(Globals.RepDataValue, query, new MercatorSqlParam(StringTable.StringPool.GetString(26502), Globals.SpIdValue), new MercatorSqlParam(StringTable.StringPool.GetString(26489), ident, System.Data.SqlDbType.Char), new MercatorSqlParam(StringTable.StringPool.GetString(977382), Globals.ParamsMap[StringTable.StringPool.GetString(977405)], System.Data.SqlDbType.BigInt));
            // A null DataSet ends the method without any message. An empty first table shows
            // Api.Iif_langue's text for Globals.Langue and 7, and nothing is sent.
            if (dataSet == null)
            {
                return;
            }
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            // Only the first row is read. TrimEnd with an empty char array removes trailing white
            // space, such as the padding of a fixed-width char column.
            string server = dataSet.Tables[0].Rows[0][StringTable.StringPool.GetString(4610)].ToString().TrimEnd(new char[0]);
            // The server is stored before the request and is reset to null only when the answer
            // carries an error, leaving it ready for the Confiscate* call that follows the user's
            // choice.
            roamingServer = server;
            string answer = SendImmediateRequest(server, StringTable.StringPool.GetString(977426) + ident);
            string error = Api.StrExtract(answer, StringTable.StringPool.GetString(836943), StringTable.StringPool.GetString(836954));
            if (error != "")
            {
                Dialogs.Stop(error);
                roamingServer = null;
            }
        }

        /// <summary>
        /// Shows the action documents the holder listed and asks for the chosen one with
        /// ConfiscateActionDoc. A missing or unparsable list file, an empty list or no choice
        /// clears roamingServer and ends the method.
        /// </summary>
        public static void suite_roaming_getopenactionbyident(string chaine)
        {
            string message = Api.StrExtract(chaine, StringTable.StringPool.GetString(836943), StringTable.StringPool.GetString(836954));
            if (message != "")
            {
                Dialogs.Stop(message);
                roamingServer = null;
            }
            // The list is a single file named chaine itself, with no suffix, matching the
            // fichier_tmp name server_getopenactionbyident writes to.
            DataTable files = LoadTransferFiles(Api.JustFName(chaine));
            if (!HasFile(files, chaine))
            {
                Dialogs.Stop(StringTable.StringPool.GetString(977469) + chaine);
                roamingServer = null;
                return;
            }
            // Only the first table of the parsed set is used below.
            DataSet openDocs = Api.DataSetFromXmlString(GetFileContent(files, chaine));
            if (openDocs == null)
            {
                Dialogs.Stop(StringTable.StringPool.GetString(977510) + chaine + StringTable.StringPool.GetString(977601));
                roamingServer = null;
                return;
            }
            string selected = "";
            // An empty list skips the dialog, and selected stays empty, so the next test ends the
            // method.
            if (openDocs.Tables[0].Rows.Count > 0)
            {
                // AskList gets the whole first table, and its returned string is passed on
                // unchanged as the ident for ConfiscateActionDoc.
                selected = Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(120329), StringTable.StringPool.GetString(120358), StringTable.StringPool.GetString(120385)), "", Globals.Langue.ToString(), "", null, openDocs.Tables[0]);
            }
            if (string.IsNullOrEmpty(selected))
            {
                roamingServer = null;
                return;
            }
            ConfiscateActionDoc(selected, true);
        }

        /// <summary>
        /// Writes to fichier_tmp an XML table of the action forms open here whose engine lock ident
        /// equals ident, with one row per form holding a display text and the ident. When no form
        /// matches, the table is still written, with no rows.
        /// </summary>
        public static void server_getopenactionbyident(string fichier_tmp, string ident)
        {
            DataTable openDocs = new DataTable(StringTable.StringPool.GetString(977676));
            openDocs.Columns.Add(StringTable.StringPool.GetString(17453), typeof(string));
            openDocs.Columns.Add(StringTable.StringPool.GetString(4610), typeof(string));
            foreach (Form form in Application.OpenForms)
            {
                if (form is RennoRio.Forms.Action.ActionForm)
                {
                    RennoRio.Forms.Action.ActionForm actionForm = (RennoRio.Forms.Action.ActionForm)form;
                    if (actionForm.ActionEngine != null)
                    {
                        if (actionForm.ActionEngine.DocLockIdent == ident)
                        {
                            DataRow row = openDocs.NewRow();
                            // The display text is the form title, followed, when SigInfo is set,
                            // by a pooled separator and a SIG field. For the STOCK module that
                            // field has a fixed pooled name; otherwise it is SigInfo.Letter1
                            // followed by a pooled suffix.
                            row[StringTable.StringPool.GetString(17453)] = actionForm.Text + (actionForm.ActionEngine.SigInfo != null ? StringTable.StringPool.GetString(5243) + actionForm.ActionEngine.SIG[actionForm.ActionEngine.SigInfo.Module == RennoRio.Sig._SigEnum.STOCK ? StringTable.StringPool.GetString(119682) : actionForm.ActionEngine.SigInfo.Letter1 + StringTable.StringPool.GetString(119699)].ToString() : "");
                            row[StringTable.StringPool.GetString(4610)] = ident;
                            openDocs.Rows.Add(row);
                        }
                    }
                }
            }
            Api.DataTableToXmlFile(openDocs, fichier_tmp);
        }

        /// <summary>
        /// Same list-and-pick step for booking or billing documents. stype equal to the pooled
        /// value shows the booking title and leads to ConfiscateBookingDoc; any other value shows
        /// the billing title and leads to ConfiscateBillingDoc.
        /// </summary>
        public static void suite_roaming_getopendocbyident(string chaine, string stype)
        {
            string message = Api.StrExtract(chaine, StringTable.StringPool.GetString(836943), StringTable.StringPool.GetString(836954));
            if (message != "")
            {
                Dialogs.Stop(message);
                roamingServer = null;
            }
            DataTable files = LoadTransferFiles(Api.JustFName(chaine));
            if (!HasFile(files, chaine))
            {
                Dialogs.Stop(StringTable.StringPool.GetString(977469) + chaine);
                roamingServer = null;
                return;
            }
            DataSet openDocs = Api.DataSetFromXmlString(GetFileContent(files, chaine));
            if (openDocs == null)
            {
                Dialogs.Stop(StringTable.StringPool.GetString(977510) + chaine + StringTable.StringPool.GetString(977750));
                roamingServer = null;
                return;
            }
            string selected = "";
            if (openDocs.Tables[0].Rows.Count > 0)
            {
                string title;
                if (stype == StringTable.StringPool.GetString(29574))
                {
                    title = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(977819), StringTable.StringPool.GetString(977850), StringTable.StringPool.GetString(977881));
                }
                else
                {
                    title = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(977916), StringTable.StringPool.GetString(977949), StringTable.StringPool.GetString(977980));
                }
                selected = Dialogs.AskList(title, "", Globals.Langue.ToString(), "", null, openDocs.Tables[0]);
            }
            if (string.IsNullOrEmpty(selected))
            {
                roamingServer = null;
                return;
            }
            // The stype comparison is the same as the one used for the title, so the dialog title
            // and the request sent always agree.
            if (stype == StringTable.StringPool.GetString(29574))
            {
                ConfiscateBookingDoc(selected, true);
                return;
            }
            ConfiscateBillingDoc(selected, true);
        }

        public static void server_getopendocbyident(string fichier_tmp, string stype, string ident)
        {
            // Enum.Parse throws ArgumentException when stype names no DocType member, and
            // ArgumentNullException for null, so such input fails before any file is written.
            Enum.Parse(typeof(Roaming.DocType), stype);
            ExportOpenDocsByIdent(fichier_tmp, Roaming.DocType.Booking, ident);
        }

        /// <summary>
        /// Writes to fileName an XML table of open documents whose engine lock ident equals ident.
        /// Booking forms are listed only for DocType.Booking, while the billing-form test sits
        /// outside that branch and runs for every docType.
        /// </summary>
        internal static void ExportOpenDocsByIdent(string fileName, Roaming.DocType docType, string ident)
        {
            DataTable openDocs = new DataTable(StringTable.StringPool.GetString(977676));
            openDocs.Columns.Add(StringTable.StringPool.GetString(17453), typeof(string));
            openDocs.Columns.Add(StringTable.StringPool.GetString(4610), typeof(string));
            foreach (Form form in Application.OpenForms)
            {
                if (docType == Roaming.DocType.Booking)
                {
                    if (form is RennoRio.Forms.Booking.BookingForm)
                    {
                        RennoRio.Forms.Booking.BookingForm bookingForm = (RennoRio.Forms.Booking.BookingForm)form;
                        if (bookingForm.BookingEngine != null)
                        {
                            if (bookingForm.BookingEngine.DocLockIdent == ident)
                            {
                                System.Data.DataRow bookingRow = openDocs.NewRow();
                                // The display text drops a prefix whose length is the current
                                // user's name column plus a pooled separator; for example, a
                                // 5-character name and a 2-character separator skip the first 7
                                // characters. A shorter title makes Substring throw
                                // ArgumentOutOfRangeException.
                                bookingRow[StringTable.StringPool.GetString(17453)] = bookingForm.Text.Substring((Globals.CurrentUser[StringTable.StringPool.GetString(17453)].ToString() + StringTable.StringPool.GetString(113273)).Length);
                                bookingRow[StringTable.StringPool.GetString(4610)] = ident;
                                openDocs.Rows.Add(bookingRow);
                            }
                        }
                    }
                }
                if (form is RennoRio.Forms.Billing.BillingForm)
                {
                    RennoRio.Forms.Billing.BillingForm billingForm = (RennoRio.Forms.Billing.BillingForm)form;
                    if (billingForm.BillingEngine != null)
                    {
                        if (billingForm.BillingEngine.DocLockIdent == ident)
                        {
                            System.Data.DataRow billingRow = openDocs.NewRow();
                            billingRow[StringTable.StringPool.GetString(17453)] = billingForm.Text.Substring((Globals.CurrentUser[StringTable.StringPool.GetString(17453)].ToString() + StringTable.StringPool.GetString(113273)).Length);
                            billingRow[StringTable.StringPool.GetString(4610)] = ident;
                            openDocs.Rows.Add(billingRow);
                        }
                    }
                }
            }
            Api.DataTableToXmlFile(openDocs, fileName);
        }

        /// <summary>
        /// Builds a payload of seven segments, each framed by its own pooled opening and closing
        /// text: language, application kind, NomUtilValue, the current user's name column, the
        /// machine name joined to an environment variable, the computed spId, and request. It then
        /// returns whatever MercatorImmediateClient.Request answers for server.
        /// </summary>
        internal static string SendImmediateRequest(string server, string request)
        {
            int spId = 0;
            if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(977405)))
            {
                // spId is the ParamsMap value parsed as int plus SpIdValue; for example, "1000"
                // and 52 give 1052. A non-numeric value throws FormatException, and one outside
                // the int range throws OverflowException.
                spId = int.Parse(Globals.ParamsMap[StringTable.StringPool.GetString(977405)]) + Globals.SpIdValue;
            }
            else
            {
                // When the key is missing, nothing is sent and a pooled text is returned in place
                // of an answer; callers run StrExtract on it like on any reply.
                return StringTable.StringPool.GetString(978011);
            }
            StringBuilder builder = new StringBuilder();
            builder.Append(StringTable.StringPool.GetString(978098) + Globals.Langue + StringTable.StringPool.GetString(978115));
            builder.Append(StringTable.StringPool.GetString(978134) + Globals.ApplicationKind.ToString() + StringTable.StringPool.GetString(978151));
            builder.Append(StringTable.StringPool.GetString(978170) + Globals.NomUtilValue + StringTable.StringPool.GetString(978191));
            builder.Append(StringTable.StringPool.GetString(978214) + Globals.CurrentUser[StringTable.StringPool.GetString(17453)].ToString() + StringTable.StringPool.GetString(978235));
            builder.Append(StringTable.StringPool.GetString(978258) + System.Environment.MachineName + StringTable.StringPool.GetString(16805) + Api.GetEnv(StringTable.StringPool.GetString(751653)) + StringTable.StringPool.GetString(978277));
            builder.Append(StringTable.StringPool.GetString(978300) + spId.ToString() + StringTable.StringPool.GetString(978325));
            builder.Append(StringTable.StringPool.GetString(978352) + request + StringTable.StringPool.GetString(978363));
            return MercatorImmediateClient.Request(server, builder.ToString());
        }

        /// <summary>
        /// Billing counterpart of ConfiscateBookingDoc, differing only in the pooled request
        /// prefix. It also clears roamingServer before showing any error.
        /// </summary>
        private static void ConfiscateBillingDoc(string ident, bool confirm)
        {
            string server = roamingServer;
            string request = StringTable.StringPool.GetString(975723);
            string answer = SendImmediateRequest(server, request + ident + (confirm ? StringTable.StringPool.GetString(811444) : StringTable.StringPool.GetString(5243)));
            string error = Api.StrExtract(answer, StringTable.StringPool.GetString(836943), StringTable.StringPool.GetString(836954));
            roamingServer = null;
            if (error != "")
            {
                Dialogs.Stop(error);
            }
        }

        /// <summary>
        /// Rebuilds a billing document here from the message, data and state files written by
        /// server_confiscatedoc, checked in the same order as for bookings. Before the form opens,
        /// the received line tables are reshaped into the engine's LineRows and LineTable.
        /// </summary>
        public static void suite_roaming_confiscatedoc(string chaine)
        {
            string message = Api.StrExtract(chaine, StringTable.StringPool.GetString(836943), StringTable.StringPool.GetString(836954));
            if (message != "")
            {
                Dialogs.Stop(message);
                roamingServer = null;
            }
            DataTable files = LoadTransferFiles(Api.JustFName(chaine));
            if (HasFile(files, chaine + StringTable.StringPool.GetString(975752)))
            {
                message = GetFileContent(files, chaine + StringTable.StringPool.GetString(975752));
                Dialogs.Stop(message);
                return;
            }
            if (!HasFile(files, chaine + StringTable.StringPool.GetString(975765)))
            {
                Dialogs.Stop(StringTable.StringPool.GetString(14101) + chaine + StringTable.StringPool.GetString(975765));
                return;
            }
            if (!HasFile(files, chaine + StringTable.StringPool.GetString(975778)))
            {
                Dialogs.Stop(StringTable.StringPool.GetString(14101) + chaine + StringTable.StringPool.GetString(975778));
                return;
            }
            RennoRio.Engine.Gescom.BillingEngine billingEngine = new RennoRio.Engine.Gescom.BillingEngine(GetFileContent(files, chaine + StringTable.StringPool.GetString(975778)));
            try
            {
                billingEngine.WorkingData = Api.DataSetFromXmlString(GetFileContent(files, chaine + StringTable.StringPool.GetString(975765)));
            }
            catch (Exception ex)
            {
                Dialogs.Stop(ex.Message + (ex.InnerException != null ? StringTable.StringPool.GetString(5503) + ex.InnerException.Message : ""));
            }
            if (billingEngine.WorkingData == null)
            {
                Dialogs.Stop(StringTable.StringPool.GetString(975791));
                return;
            }
            // When the received data carries the pooled line table, each of its rows becomes the
            // only row of its own table cloned from PIEDS.Table's schema. Those rows are gathered
            // into a new LineRows list, and the source table is then removed from WorkingData.
            if (billingEngine.WorkingData.Tables.Contains(StringTable.StringPool.GetString(151161)))
            {
                billingEngine.LineRows = new System.ComponentModel.BindingList<DataRow>();
                foreach (DataRow sourceRow in billingEngine.WorkingData.Tables[StringTable.StringPool.GetString(151161)].Rows)
                {
                    // Clone copies columns and constraints but no rows, so every line row gets a
                    // separate table with the PIEDS schema.
                    DataTable lineTable = billingEngine.PIEDS.Table.Clone();
                    DataRow lineRow = lineTable.NewRow();
                    lineTable.Rows.Add(lineRow);
                    // The row is already attached to lineTable when Api.DataRowMerge copies the
                    // source values into it.
                    Api.DataRowMerge(lineRow, sourceRow);
                    // The two bool columns are added only when the cloned schema lacks them, and
                    // are set to false on this row. Since lineTable holds just this row, no other
                    // row needs a value.
                    if (!lineTable.Columns.Contains(StringTable.StringPool.GetString(182134)))
                    {
                        lineTable.Columns.Add(StringTable.StringPool.GetString(182134), typeof(bool));
                        lineRow[StringTable.StringPool.GetString(182134)] = false;
                    }
                    if (!lineTable.Columns.Contains(StringTable.StringPool.GetString(182149)))
                    {
                        lineTable.Columns.Add(StringTable.StringPool.GetString(182149), typeof(bool));
                        lineRow[StringTable.StringPool.GetString(182149)] = false;
                    }
                    billingEngine.LineRows.Add(lineRow);
                    // AcceptChanges marks the row Unchanged, so the merged values and added flags
                    // do not count as user edits.
                    lineRow.AcceptChanges();
                }
                billingEngine.WorkingData.Tables.Remove(StringTable.StringPool.GetString(151161));
            }
            if (billingEngine.WorkingData.Tables.Contains(StringTable.StringPool.GetString(151174)))
            {
                // Copy takes both schema and rows, so LineTable stays filled after the source
                // table is removed from WorkingData on the next line.
                billingEngine.LineTable = billingEngine.WorkingData.Tables[StringTable.StringPool.GetString(151174)].Copy();
                billingEngine.WorkingData.Tables.Remove(StringTable.StringPool.GetString(151174));
            }
            // A Sale document gets the CLI module signature; every other TypeVA gets the FOU one.
            billingEngine.signature = billingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale ? RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI) : RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
            billingEngine.userName = Globals.CurrentUser[StringTable.StringPool.GetString(17453)].ToString();
            // AcceptChanges after GenerateDocument makes the rebuilt data the baseline, so
            // WorkingData starts with no pending changes.
            billingEngine.GenerateDocument(true, true);
            billingEngine.WorkingData.AcceptChanges();
            RennoRio.Forms.Billing.BillingForm originalForm = null;
            foreach (Form form in Application.OpenForms)
            {
                if (form is RennoRio.Forms.Billing.BillingForm)
                {
                    RennoRio.Forms.Billing.BillingForm billingForm = (RennoRio.Forms.Billing.BillingForm)form;
                    if (billingForm.BillingEngine.DocLockIdent == billingEngine.DocLockIdent)
                    {
                        originalForm = billingForm;
                        break;
                    }
                }
            }
            // Same threading choice as for bookings: BeginInvoke on ThreadMainForm when hosted, a
            // direct call otherwise.
            if (Globals.HostedInVfpFlag)
            {
                BillingEngineHandler handler = new BillingEngineHandler(OpenConfiscatedBilling);
                RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(handler, new object[] { originalForm, billingEngine });
                return;
            }
            OpenConfiscatedBilling(originalForm, billingEngine);
        }

        private delegate void BillingEngineHandler(RennoRio.Forms.Billing.BillingForm billingFormOrig, RennoRio.Engine.Gescom.BillingEngine billingEngine);
        /// <summary>
        /// Billing version of OpenConfiscatedBooking. A false result from Api.SqlExec sets
        /// DataReadOnly, the form key is TypeVA, Type and Journal concatenated, and nothing runs on
        /// the new form after Show.
        /// </summary>
        private static void OpenConfiscatedBilling(RennoRio.Forms.Billing.BillingForm originalForm, RennoRio.Engine.Gescom.BillingEngine billingEngine)
        {
            using (SqlCommand command = new SqlCommand(StringTable.StringPool.GetString(975888)))
            {
                command.Parameters.AddWithValue(StringTable.StringPool.GetString(26489), billingEngine.DocLockIdent).SqlDbType = System.Data.SqlDbType.Char;
                command.Parameters.AddWithValue(StringTable.StringPool.GetString(26502), Globals.SpIdValue);
                if (!Api.SqlExec(Globals.RepDataValue, command))
                {
                    billingEngine.DataReadOnly = true;
                }
            }
            RennoRio.Forms.Billing.BillingForm newForm = new RennoRio.Forms.Billing.BillingForm(billingEngine.TypeVA.ToString() + billingEngine.Type.ToString() + billingEngine.Journal, RennoRio.Forms.Billing.BillingClasses.BillingFormMode.Normal , billingEngine , null );
            newForm.Show(Globals.iw);
            if (originalForm != null)
            {
                originalForm.Close();
            }
        }

        /// <summary>
        /// Billing counterpart of server_confiscatecpta, using the same refusal check, file
        /// suffixes and thread handling. Its own pooled not-found text is used, and IsBlocked is
        /// the flag set before the close.
        /// </summary>
        public static void server_confiscatedoc(string fichier_tmp, string ident)
        {
            if (Globals.TunnelInstance != null)
            {
                if (!Globals.TunnelInstance.EvalBool(StringTable.StringPool.GetString(975985)))
                {
                    Api.StrToFile(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(976020), StringTable.StringPool.GetString(976020), StringTable.StringPool.GetString(976099)), fichier_tmp + StringTable.StringPool.GetString(975752));
                    return;
                }
            }
            RennoRio.Forms.Billing.BillingForm billingForm = null;
            bool found = false;
            foreach (Form form in Application.OpenForms)
            {
                if (form is RennoRio.Forms.Billing.BillingForm)
                {
                    billingForm = (RennoRio.Forms.Billing.BillingForm)form;
                    if (billingForm.BillingEngine != null)
                    {
                        if (billingForm.BillingEngine.DocLockIdent == ident)
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }
            if (!found || billingForm == null)
            {
                Api.StrToFile(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(180323), StringTable.StringPool.GetString(180364), StringTable.StringPool.GetString(180413)), fichier_tmp + StringTable.StringPool.GetString(975752));
                return;
            }
            if (!Globals.IsMajuroFlag)
            {
                // BillingFormHandler selects the BillingForm overload of ActivateForm among the
                // three overloads.
                RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.Invoke(new BillingFormHandler(ActivateForm), new object[] { billingForm });
            }
            else
            {
                billingForm.BringToFront();
                billingForm.annuler.Focus();
            }
            // Pending binding edits are committed before export, so the data file reflects what is
            // on screen.
            billingForm.BindingContext[billingForm.DataSource].EndCurrentEdit();
            billingForm.BillingEngine.DataSetToXmlFile(fichier_tmp + StringTable.StringPool.GetString(975765));
            Api.StrToFile(billingForm.BillingEngine.ToString(), fichier_tmp + StringTable.StringPool.GetString(975778));
            billingForm.Saved = true;
            // IsBlocked is set before CloseForm is queued, so the engine is blocked while the
            // close waits on ThreadMainForm.
            billingForm.BillingEngine.IsBlocked = true;
            if (!Globals.IsMajuroFlag)
            {
                RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(new BillingFormHandler(CloseForm), new object[] { billingForm });
                return;
            }
            billingForm.Close();
        }

        private delegate void BillingFormHandler(RennoRio.Forms.Billing.BillingForm billingForm);
        /// <summary>
        /// Billing overload used through Invoke or inline; it brings the form forward and focuses
        /// its annuler control.
        /// </summary>
        private static void ActivateForm(RennoRio.Forms.Billing.BillingForm billingForm)
        {
            billingForm.BringToFront();
            billingForm.annuler.Focus();
        }

        private static void CloseForm(RennoRio.Forms.Billing.BillingForm billingForm)
        {
            billingForm.Close();
        }

        /// <summary>
        /// Action counterpart of ConfiscateBookingDoc with its own pooled request prefix. It uses
        /// and then clears roamingServer in the same way.
        /// </summary>
        private static void ConfiscateActionDoc(string ident, bool confirm)
        {
            string server = roamingServer;
            string request = StringTable.StringPool.GetString(976190);
            string answer = SendImmediateRequest(server, request + ident + (confirm ? StringTable.StringPool.GetString(811444) : StringTable.StringPool.GetString(5243)));
            string error = Api.StrExtract(answer, StringTable.StringPool.GetString(836943), StringTable.StringPool.GetString(836954));
            roamingServer = null;
            if (error != "")
            {
                Dialogs.Stop(error);
            }
        }

        /// <summary>
        /// Rebuilds an action here from the message, data and state files written by
        /// server_confiscateaction. Unlike booking and billing, the data file uses a separate
        /// pooled suffix, and its parse failures have their own pooled message.
        /// </summary>
        public static void suite_roaming_confiscateaction(string chaine)
        {
            string message = Api.StrExtract(chaine, StringTable.StringPool.GetString(836943), StringTable.StringPool.GetString(836954));
            if (message != "")
            {
                Dialogs.Stop(message);
                roamingServer = null;
            }
            DataTable files = LoadTransferFiles(Api.JustFName(chaine));
            if (HasFile(files, chaine + StringTable.StringPool.GetString(975752)))
            {
                message = GetFileContent(files, chaine + StringTable.StringPool.GetString(975752));
                Dialogs.Stop(message);
                return;
            }
            // This data suffix is the one server_confiscateaction passes to DataSetToXmlFile, so
            // both sides must keep the same key.
            if (!HasFile(files, chaine + StringTable.StringPool.GetString(976225)))
            {
                Dialogs.Stop(StringTable.StringPool.GetString(14101) + chaine + StringTable.StringPool.GetString(976225));
                return;
            }
            if (!HasFile(files, chaine + StringTable.StringPool.GetString(975778)))
            {
                Dialogs.Stop(StringTable.StringPool.GetString(14101) + chaine + StringTable.StringPool.GetString(975778));
                return;
            }
            RennoRio.Engine.Crm.ActionEngine actionEngine = new RennoRio.Engine.Crm.ActionEngine(GetFileContent(files, chaine + StringTable.StringPool.GetString(975778)));
            try
            {
                actionEngine.DataContent = Api.DataSetFromXmlString(GetFileContent(files, chaine + StringTable.StringPool.GetString(976225)));
            }
            catch (Exception ex)
            {
                Dialogs.Stop(ex.Message + (ex.InnerException != null ? StringTable.StringPool.GetString(5503) + ex.InnerException.Message : ""));
            }
            if (actionEngine.DataContent == null)
            {
                Dialogs.Stop(StringTable.StringPool.GetString(976238));
                return;
            }
            // InitializeEngine runs once DataContent holds the received set, before the lock ident
            // is compared with the open action forms.
            actionEngine.InitializeEngine();
            RennoRio.Forms.Action.ActionForm originalForm = null;
            foreach (Form form in Application.OpenForms)
            {
                if (form is RennoRio.Forms.Action.ActionForm)
                {
                    RennoRio.Forms.Action.ActionForm actionForm = (RennoRio.Forms.Action.ActionForm)form;
                    if (actionForm.ActionEngine.DocLockIdent == actionEngine.DocLockIdent)
                    {
                        originalForm = actionForm;
                        break;
                    }
                }
            }
            // Hosted mode queues OpenConfiscatedAction on ThreadMainForm; otherwise it runs on the
            // current thread.
            if (Globals.HostedInVfpFlag)
            {
                ActionEngineHandler handler = new ActionEngineHandler(OpenConfiscatedAction);
                RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(handler, new object[] { originalForm, actionEngine });
                return;
            }
            OpenConfiscatedAction(originalForm, actionEngine);
        }

        private delegate void ActionFormHandler(RennoRio.Forms.Action.ActionForm actionForm);
        private delegate void ActionEngineHandler(RennoRio.Forms.Action.ActionForm actionFormOrig, RennoRio.Engine.Crm.ActionEngine actionEngine);
        /// <summary>
        /// Same lock-and-open steps as the booking version. The try/finally disposes the command
        /// just as a using block would, and a false SqlExec result sets ReadOnlyState.
        /// </summary>
        private static void OpenConfiscatedAction(RennoRio.Forms.Action.ActionForm originalForm, RennoRio.Engine.Crm.ActionEngine actionEngine)
        {
            SqlCommand command = new SqlCommand(StringTable.StringPool.GetString(975888));
            try
            {
                command.Parameters.AddWithValue(StringTable.StringPool.GetString(26489), actionEngine.DocLockIdent).SqlDbType = System.Data.SqlDbType.Char;
                SqlParameter spIdParameter = command.Parameters.AddWithValue(StringTable.StringPool.GetString(26502), Globals.SpIdValue);
                if (!Api.SqlExec(Globals.RepDataValue, command))
                {
                    actionEngine.ReadOnlyState = true;
                }
            }
            finally
            {
                if (command != null)
                {
                    ((IDisposable)command).Dispose();
                }
            }
            // The form key is the ACTTEMPL column without its first character; for example, "ABC"
            // gives "BC". An empty value makes Substring(1) throw ArgumentOutOfRangeException.
            RennoRio.Forms.Action.ActionForm newForm = new RennoRio.Forms.Action.ActionForm(actionEngine.ACTTEMPL[StringTable.StringPool.GetString(4610)].ToString().Substring(1), RennoRio.Forms.Action.ActionClasses.ActionFormMode.Normal , actionEngine , null );
            newForm.Show(Globals.iw);
            // PromptCompletionState runs after Show, and before any original form is closed.
            newForm.PromptCompletionState();
            if (originalForm != null)
            {
                originalForm.Close();
            }
        }

        /// <summary>
        /// Action counterpart of server_confiscatecpta. The data goes to the action data suffix and
        /// the state string to the shared state suffix, and ReadOnlyFlag is set before the close.
        /// </summary>
        public static void server_confiscateaction(string fichier_tmp, string ident)
        {
            if (Globals.TunnelInstance != null)
            {
                if (!Globals.TunnelInstance.EvalBool(StringTable.StringPool.GetString(975985)))
                {
                    Api.StrToFile(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(976020), StringTable.StringPool.GetString(976020), StringTable.StringPool.GetString(976099)), fichier_tmp + StringTable.StringPool.GetString(975752));
                    return;
                }
            }
            RennoRio.Forms.Action.ActionForm actionForm = null;
            bool found = false;
            foreach (Form form in Application.OpenForms)
            {
                if (form is RennoRio.Forms.Action.ActionForm)
                {
                    actionForm = (RennoRio.Forms.Action.ActionForm)form;
                    if (actionForm.ActionEngine != null)
                    {
                        if (actionForm.ActionEngine.DocLockIdent == ident)
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }
            if (!found || actionForm == null)
            {
                Api.StrToFile(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(976402), StringTable.StringPool.GetString(976439), StringTable.StringPool.GetString(976482)), fichier_tmp + StringTable.StringPool.GetString(975752));
                return;
            }
            if (!Globals.IsMajuroFlag)
            {
                // ActionFormHandler selects the ActionForm overload of ActivateForm, and Invoke
                // waits for it to finish before the export.
                RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.Invoke(new ActionFormHandler(ActivateForm), new object[] { actionForm });
            }
            else
            {
                actionForm.BringToFront();
                actionForm.annuler.Focus();
            }
            actionForm.BindingContext[actionForm.DataSource].EndCurrentEdit();
            actionForm.ActionEngine.DataSetToXmlFile(fichier_tmp + StringTable.StringPool.GetString(976225));
            Api.StrToFile(actionForm.ActionEngine.ToString(), fichier_tmp + StringTable.StringPool.GetString(975778));
            actionForm.Saved = true;
            actionForm.ActionEngine.ReadOnlyFlag = true;
            if (!Globals.IsMajuroFlag)
            {
                RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(new ActionFormHandler(CloseForm), new object[] { actionForm });
                return;
            }
            actionForm.Close();
        }

        /// <summary>
        /// Action overload of ActivateForm; it brings the form forward and focuses annuler.
        /// </summary>
        private static void ActivateForm(RennoRio.Forms.Action.ActionForm actionForm)
        {
            actionForm.BringToFront();
            actionForm.annuler.Focus();
        }

        private static void CloseForm(RennoRio.Forms.Action.ActionForm actionForm)
        {
            actionForm.Close();
        }

        /// <summary>
        /// Same lookup as AcquireDocLock, but the request is the pooled prefix, the DocType name
        /// and the ident, joined with no separator; for example, Billing with ident "42" sends the
        /// prefix followed by "Billing42".
        /// </summary>
        internal static void AcquireTypedDocLock(Roaming.DocType docType, string ident)
        {
            string query = StringTable.StringPool.GetString(976554);
            DataSet dataSet = Api.Zselect(Globals.RepDataValue, query, new MercatorSqlParam(StringTable.StringPool.GetString(26502), Globals.SpIdValue), new MercatorSqlParam(StringTable.StringPool.GetString(26489), ident, System.Data.SqlDbType.Char), new MercatorSqlParam(StringTable.StringPool.GetString(977382), Globals.ParamsMap[StringTable.StringPool.GetString(977405)], System.Data.SqlDbType.BigInt));
            if (dataSet == null)
            {
                return;
            }
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            // As in AcquireDocLock, only the first row is used and its trailing white space is
            // trimmed before it becomes roamingServer.
            string server = dataSet.Tables[0].Rows[0][StringTable.StringPool.GetString(4610)].ToString().TrimEnd(new char[0]);
            roamingServer = server;
            string answer = SendImmediateRequest(server, StringTable.StringPool.GetString(977713) + docType.ToString() + ident);
            string error = Api.StrExtract(answer, StringTable.StringPool.GetString(836943), StringTable.StringPool.GetString(836954));
            if (error != "")
            {
                Dialogs.Stop(error);
                roamingServer = null;
            }
        }

        /// <summary>
        /// Fetches the transfer rows for fileName, passed as a Char parameter, from
        /// Globals.RepDataValue. Returns null when Zselect yields no DataSet; otherwise returns the
        /// first table after TrimEndDataTable.
        /// </summary>
        private static System.Data.DataTable LoadTransferFiles(string fileName)
        {
            System.Data.DataSet dataSet = Api.Zselect(Globals.RepDataValue, StringTable.StringPool.GetString(978376), new MercatorSqlParam(StringTable.StringPool.GetString(978596), fileName, System.Data.SqlDbType.Char));
            if (dataSet == null)
            {
                return null;
            }
            Api.TrimEndDataTable(dataSet.Tables[0]);
            return dataSet.Tables[0];
        }

        /// <summary>
        /// Filters with the pooled pattern formatted with the file-name part of fileName, passed
        /// through Api.UnquoteSql; returns true when at least one row matches.
        /// </summary>
        private static bool HasFile(System.Data.DataTable files, string fileName)
        {
            System.Data.DataRow[] rows = files.Select(string.Format(StringTable.StringPool.GetString(72234), Api.UnquoteSql(Api.JustFName(fileName))));
            return rows.Length > 0;
        }

        /// <summary>
        /// Uses the same filter as HasFile and returns the pooled content column of the first match
        /// as a string. No match gives "", and a DBNull content also becomes "" through ToString.
        /// </summary>
        private static string GetFileContent(System.Data.DataTable files, string fileName)
        {
            System.Data.DataRow[] rows = files.Select(string.Format(StringTable.StringPool.GetString(72234), Api.UnquoteSql(Api.JustFName(fileName))));
            if (rows.Length > 0)
            {
                return rows[0][StringTable.StringPool.GetString(978611)].ToString();
            }
            return "";
        }

        /// <summary>
        /// Server found by the last lock call. It is set by AcquireDocLock and AcquireTypedDocLock,
        /// read and then cleared by the Confiscate* methods, and cleared by the suite_ methods on
        /// errors or when no document is chosen. Because it is static, a second lock call before
        /// the take-over replaces the stored server.
        /// </summary>
        private static string roamingServer;
    }
}

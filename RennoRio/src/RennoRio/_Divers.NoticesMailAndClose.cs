/*
 * Builds certification log lines and notices and routes each through PostMercatorMessage, which
 * hands it to the main form (marshalled onto its UI thread with BeginInvoke when needed) or, when
 * HostedInVfpFlag is set, to WmSenderInstance. Also merges the values held in FiduVersionValue
 * into an options string, checks session access with a parameterised query, combines images,
 * resolves Metro themes by name and chooses a mail path (a VirtualUI link, MAPI or Outlook) from a
 * ParamsMap entry. Shutdown runs in two ways: a stop dialog plus a one-shot timer that closes
 * through the tunnel, the application or the dossier, or an SQL call followed by killing the
 * process. All shared state is read from Globals flags and instances.
 */
namespace RennoRio
{
     public partial class _Divers
    {
        /// <summary>
        /// Fills pooled format strings in a fixed order: options value, legacy version, a data
        /// path, the interactive flag, the date, then an optional trailing segment when
        /// requestResult is true. The finished text is handed to PostMercatorMessage, so it is
        /// dropped when neither Majuro mode nor VFP hosting applies.
        /// </summary>
        internal static void WriteCertifLog(System.DateTime date, bool interactive, bool requestResult)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder( StringTable.StringPool.GetString( 2281987));
            builder.AppendFormat( StringTable.StringPool.GetString( 2282026)  , Globals.OptionsValue);
            builder.AppendFormat( StringTable.StringPool.GetString( 2282079)  , Globals.LegacyVersionValue);
            if ( Globals.HostedInVfpFlag )
            {
                // In VFP hosting the file under RepDataValue is reported only if it exists;
                // otherwise a path under MainDirectory is reported instead.
                if ( System.IO.File.Exists( Globals.RepDataValue + StringTable.StringPool.GetString( 2282132)  ) )
                {
                    builder.AppendFormat( StringTable.StringPool.GetString( 2282173), Globals.RepDataValue + StringTable.StringPool.GetString( 2282132));
                }
                else
                {
                    builder.AppendFormat( StringTable.StringPool.GetString( 2282173), Globals.MainDirectory + StringTable.StringPool.GetString( 1525706));
                }
            }
            else
            {
                builder.AppendFormat( StringTable.StringPool.GetString( 2282173), Globals.RepDataValue + StringTable.StringPool.GetString( 744137));
            }
            builder.AppendFormat( StringTable.StringPool.GetString( 2282214) , interactive? StringTable.StringPool.GetString( 81429): StringTable.StringPool.GetString( 4747));
            // Invariant format info keeps the date text the same whatever the user's regional
            // settings are.
            builder.AppendFormat( StringTable.StringPool.GetString( 2282251), date.ToString( StringTable.StringPool.GetString( 573672), System.Globalization.DateTimeFormatInfo.InvariantInfo)  );
            if (requestResult) builder.Append( StringTable.StringPool.GetString( 2282284));
            PostMercatorMessage(builder.ToString());
        }

        /// <summary>Non-interactive log line for the given moment, no result requested.</summary>
        internal static void WriteCertifLog(System.DateTime date)
        {
            WriteCertifLog(date, false, false);
        }

        /// <summary>
        /// Uses local time, not UTC.
        /// </summary>
        internal static void WriteCertifLog()
        {
            WriteCertifLog(System.DateTime.Now);
        }

        /// <summary>
        /// Under SqlAzureFlag a fixed pooled string is returned without logging anything. Outside
        /// Majuro mode, or with no main form, it throws ApplicationException. Otherwise it posts an
        /// interactive log line that requests a result and then reads UpdateCertifResult from the
        /// main form. When called on the UI thread, PostMercatorMessage processes the message
        /// synchronously before that property is read.
        /// </summary>
        public static string UpdateShieldCertif()
        {
            if ( Globals.IsSqlAzureFlag ) return StringTable.StringPool.GetString( 2282323);
            if ( !Globals.IsMajuroFlag ) throw new System.ApplicationException( StringTable.StringPool.GetString( 2282400));
            if ( Globals.StarterMainFormInstance == null) throw new System.ApplicationException( StringTable.StringPool.GetString( 2282517));
            _Divers.WriteCertifLog(System.DateTime.Now, true, true);
            return Globals.StarterMainFormInstance.UpdateCertifResult;

        }

        /// <summary>
        /// roll ranges over 0..99. Values 0–20 (21 outcomes) write a non-interactive log line,
        /// 80–99 (20 outcomes) run RunPeriodicCheck, and 21–79 do neither. For example, a roll of
        /// 50 skips both. VerifyIntegrity then runs in Majuro mode whatever the roll was.
        /// </summary>
        internal static void RunRandomCheck(System.DateTime date)
        {
            System.Random random = new System.Random();
            int roll = random.Next(0, 100);
            if (roll <= 20)
            {
                _Divers.WriteCertifLog(date, false, false);
            }
            else if (roll >= 80)
            {
                RunPeriodicCheck();
            }
            if (Globals.IsMajuroFlag)
            {
                VerifyIntegrity();
            }
        }

        /// <summary>
        /// Off the main form's thread, the message is queued with BeginInvoke and the method
        /// returns at once, so processing is asynchronous. On that thread it is processed inline.
        /// Without Majuro mode or a main form, VFP hosting sends it through WmSenderInstance to
        /// DotnetHandle. If neither applies, nothing is sent.
        /// </summary>
        internal static void PostMercatorMessage(string message)
        {
            if (Globals.IsMajuroFlag)
            {
                if (Globals.StarterMainFormInstance != null)
                {
                    if (Globals.StarterMainFormInstance.InvokeRequired)
                    {
                        Globals.StarterMainFormInstance.BeginInvoke(new Delegates.GenericDelegateVoid1String(ProcessMessageOnUi), message);
                        return;
                    }
                }
            }
            // Reached either on the UI thread or when no main form exists, so the direct call here
            // needs no marshalling.
            if (Globals.IsMajuroFlag && Globals.StarterMainFormInstance != null)
            {
                Globals.StarterMainFormInstance.ProcessTorlevikMessage(message);
            }
            else if (Globals.HostedInVfpFlag)
            {
                Globals.WmSenderInstance.SendUnicode(Globals.DotnetHandle, message, System.IntPtr.Zero);
            }
        }

        /// <summary>
        /// Runs on the form's thread through BeginInvoke and reads StarterMainFormInstance again at
        /// that time, not when the message was queued.
        /// </summary>
        private static void ProcessMessageOnUi(string message)
        {
            Globals.StarterMainFormInstance.ProcessTorlevikMessage(message);
        }

        internal static void BuildNotice(string title, string text)
        {
            BuildNotice(title, text, -1);
        }
        /// <summary>
        /// Title and text are each wrapped in their own pooled delimiters. The duration segment is
        /// added only for duration &gt;= 0, so the -1 from the two-argument overload omits it while
        /// 0 is still written. A pooled prefix is placed in front of the whole notice before
        /// posting.
        /// </summary>
        internal static void BuildNotice(string title, string text, int duration)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append( StringTable.StringPool.GetString( 2282636) + title + StringTable.StringPool.GetString( 2282651));
            builder.Append( StringTable.StringPool.GetString( 2282668) + text + StringTable.StringPool.GetString( 1448819)  );
            if ( duration >= 0) { builder.Append( StringTable.StringPool.GetString( 2282687)+ duration.ToString() + StringTable.StringPool.GetString( 2282696) );}
            PostMercatorMessage(StringTable.StringPool.GetString( 2282707) + builder.ToString());
        }

        /// <summary>
        /// Works in three independent steps, each skipped when its parsed value is not positive.
        /// First, a numeric leading field of FiduVersionValue replaces or prepends the leading
        /// field of options. Second, a first-marker value replaces the one in options. Third, a
        /// second-marker value replaces the one in options or is appended.
        /// </summary>
        public static string ApplyFiduVersionToVersion(string options)
        {
            // The value is wrapped in the separator on both sides before extraction, so a field at
            // the very start or end still lies between two separators.
            string fiduVersionText = MercatorApi.Api.StrExtract( StringTable.StringPool.GetString( 10948) + Globals.FiduVersionValue + StringTable.StringPool.GetString( 10948) , StringTable.StringPool.GetString( 10948), StringTable.StringPool.GetString( 10948));
            int fiduVersion = 0;
            // A failed parse leaves fiduVersion at 0, which skips the first step.
            int.TryParse( fiduVersionText, out fiduVersion);
            if ( fiduVersion > 0 )
            {
                string currentVersion = MercatorApi.Api.StrExtract( StringTable.StringPool.GetString( 10948) + options + StringTable.StringPool.GetString( 10948) , StringTable.StringPool.GetString( 10948), StringTable.StringPool.GetString( 10948));
                // Substring drops the length of the extracted field from the start of options. For
                // example, with a field "12" and fiduVersion 9, the result is "9" followed by
                // options from index 2. A non-numeric or empty field keeps the whole of options
                // behind the new number and a separator.
                if ( currentVersion != "" && MercatorApi.Api.IsNumeric(currentVersion) ) options = fiduVersion.ToString() + options.Substring( currentVersion.Length) ;
                else options = fiduVersion.ToString() + StringTable.StringPool.GetString( 10948) + options;
            }
            if ( Globals.FiduVersionValue.Contains( StringTable.StringPool.GetString( 60805)) )
            {
                string firstOptionText = MercatorApi.Api.StrExtract( Globals.FiduVersionValue + StringTable.StringPool.GetString( 10948), StringTable.StringPool.GetString( 60805), StringTable.StringPool.GetString( 10948));
                int firstOption = 0;
                int.TryParse( firstOptionText, out firstOption);
                if ( firstOption > 0)
                {
                    string currentFirstOption = MercatorApi.Api.StrExtract( options + StringTable.StringPool.GetString( 10948), StringTable.StringPool.GetString( 60805), StringTable.StringPool.GetString( 10948));
                    // Replace changes every occurrence of marker plus old value, not only the
                    // first.
                    options = options.Replace(StringTable.StringPool.GetString( 60805) + currentFirstOption, StringTable.StringPool.GetString( 60805) + firstOption.ToString());
                }
            }
            if ( Globals.FiduVersionValue.Contains( StringTable.StringPool.GetString( 2282740)))
            {
                string secondOptionText = MercatorApi.Api.StrExtract( Globals.FiduVersionValue + StringTable.StringPool.GetString( 10948), StringTable.StringPool.GetString( 2282740), StringTable.StringPool.GetString( 10948));
                int secondOption = 0;
                 int.TryParse( secondOptionText, out secondOption);
                if ( secondOption > 0)
                {
                    if ( options.Contains( StringTable.StringPool.GetString( 2282740)))
                    {
                        string currentSecondOption = MercatorApi.Api.StrExtract(options + StringTable.StringPool.GetString( 10948) , StringTable.StringPool.GetString( 2282740), StringTable.StringPool.GetString( 10948));
                        options = options.Replace(StringTable.StringPool.GetString( 2282740) + currentSecondOption, StringTable.StringPool.GetString( 2282740) + secondOption.ToString());
                    }
                    else options = options + StringTable.StringPool.GetString( 2282755) + secondOption.ToString();
                }
            }
            return options;
        }

        /// <summary>
        /// Runs the pooled query with the session id as a Char parameter. A null DataSet returns
        /// false with no dialog. The query must return at least one row, because the first row's
        /// column is read directly. A true value there shows a stop message in the current language
        /// and denies access.
        /// </summary>
        public static bool CheckAccess()
        {
            string query = StringTable.StringPool.GetString( 2282772);
            System.Data.DataSet result = MercatorApi.Api.Zselect(Globals.RepDataValue, query, new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString( 30963), Globals.SessionIdValue, System.Data.SqlDbType.Char));
            if (result == null) return false;
            if (System.Convert.ToBoolean(result.Tables[0].Rows[0][StringTable.StringPool.GetString( 107352)] ) )
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString( 678103), StringTable.StringPool.GetString( 678194), StringTable.StringPool.GetString( 678299)));
                return false;
            }
            return true;
        }


        /// <summary>
        /// The result is the sum of both widths by the left image's height. The right image is
        /// stretched to that height. For example, a 100x50 left image and a 40x80 right image give
        /// a 140x50 bitmap, with the right image squeezed to 40x50. The Graphics object is disposed
        /// here, and the caller owns the returned bitmap.
        /// </summary>
        internal static System.Drawing.Image CombineImagesSideBySide(System.Drawing.Image leftImage, System.Drawing.Image rightImage)
        {

            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap( leftImage.Width + rightImage.Width, leftImage.Height , System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            bitmap.SetResolution( 72 , 72);
            bitmap.MakeTransparent();
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage( (System.Drawing.Image)bitmap );
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.DrawImage(leftImage, new System.Drawing.Rectangle(0, 0, leftImage.Width, leftImage.Height), 0 , 0 , leftImage.Width, leftImage.Height, System.Drawing.GraphicsUnit.Pixel);
            graphics.DrawImage(rightImage, new System.Drawing.Rectangle(leftImage.Width, 0 , rightImage.Width , leftImage.Height ), 0 , 0 , rightImage.Width, rightImage.Height, System.Drawing.GraphicsUnit.Pixel);
            System.Drawing.Image result = bitmap;
            graphics.Dispose();
            return result;
        }



        /// <summary>
        /// The image must actually be a Bitmap, or the cast throws InvalidCastException.
        /// </summary>
        internal static System.Drawing.Icon ToIcon(System.Drawing.Image image)
        {
            return System.Drawing.Icon.FromHandle(((System.Drawing.Bitmap)image).GetHicon());
        }

        /// <summary>
        /// Uses an exact, case-sensitive comparison; the first predefined theme that matches wins,
        /// and an unknown name falls back to the Default parameters.
        /// </summary>
        public static DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters MetroColorGeneratorParameterByName(string name)
        {
            foreach ( DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters theme in DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters.GetAllPredefinedThemes())
            {
                if ( name == theme.ThemeName )
                {
                    return theme;
                }
            }
            return DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters.Default;
        }
        /// <summary>
        /// Only registered sigs whose FieldList holds Letter1 plus a pooled suffix are considered.
        /// For each one, a user column name is built from a prefix, Left of the module name to 5
        /// characters and a suffix. The first column that converts to true returns true.
        /// </summary>
        public static bool IsCrmForUser()
        {
            foreach ( RennoRio.Sig.SigBase sig in RennoRio.Sig._SigsStatic.SigRegistry )
            {
                if ( sig.FieldList.ContainsKey(sig.Letter1 + StringTable.StringPool.GetString( 1380974)) )
                {
                    if ( System.Convert.ToBoolean( Globals.CurrentUser[StringTable.StringPool.GetString( 577143) + MercatorApi.Api.Left(sig.Module.ToString(), 5) + StringTable.StringPool.GetString( 577152)] ) ) return true;
                }

            }
            return false;
        }
        /// <summary>
        /// When VirtualUI is present this overload returns without sending anything. The ParamsMap
        /// entry selects MAPI only on an exact match with the pooled value; a missing key or any
        /// other value goes to Outlook.
        /// </summary>
        public static void SendMail(MercatorOutlook.SendMailDescriptor sendMailDescriptor)
        {
            if ( Globals.VirtualUI != null) return;
            if ( Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString( 2283074)) )
            {
                if ( Globals.ParamsMap[ StringTable.StringPool.GetString( 2283074)] == StringTable.StringPool.GetString( 2283095) )
                {
                    MercatorMapi.MapiStatic.SendMail(sendMailDescriptor);
                    return;
                }
            }
            MercatorOutlook.OutlookStatic.SendMail(sendMailDescriptor);
        }
        public static void SendMail(string subject, string destName, string destMail, string content, string[] attachments)
        {
            SendMail(subject, destName, destMail, content, attachments, "");

        }
        public static void SendMail(string subject, string destName, string destMail, string content, string[] attachments, string id)
        {
            // Empty strings stand for the missing cc and bcc values. Note the parameter order
            // ccName, ccMail, bccMail, bccName, which is passed unchanged to both backends.
            SendMail(subject, destName, destMail, "", "", "", "", content, attachments, id);
        }
        /// <summary>
        /// Under VirtualUI a link is built from destMail, and subject, cc mail, bcc mail and
        /// content are each appended only when non-empty. Names, attachments and id are not used in
        /// this branch. The link is both navigated to and passed to OpenLinkDlg. Otherwise the same
        /// ParamsMap rule as the descriptor overload picks MAPI or Outlook.
        /// </summary>
        public static void SendMail(string subject, string destName, string destMail, string ccName, string ccMail, string bccMail, string bccName, string content, string[] attachments, string id)
        {
            if ( Globals.VirtualUI != null)
            {
                string link = StringTable.StringPool.GetString( 2283104) + destMail;
                if (!string.IsNullOrEmpty( subject ) ) link += StringTable.StringPool.GetString( 2283119) + System.Uri.EscapeDataString( subject );
                // The separator depends on whether the link already contains the first pooled
                // separator: the first parameter added uses it, and any later one uses the other.
                if (!string.IsNullOrEmpty( ccMail ) ) link += (link.Contains(StringTable.StringPool.GetString( 10541)) ? StringTable.StringPool.GetString( 578800) :StringTable.StringPool.GetString( 10541)) + StringTable.StringPool.GetString( 2283138)+ System.Uri.EscapeDataString( ccMail );
                if (!string.IsNullOrEmpty( bccMail ) ) link += (link.Contains(StringTable.StringPool.GetString( 10541)) ? StringTable.StringPool.GetString( 578800) :StringTable.StringPool.GetString( 10541))+ StringTable.StringPool.GetString( 2283145)+ System.Uri.EscapeDataString( bccMail );
                if ( !string.IsNullOrEmpty( content ) ) link += (link.Contains(StringTable.StringPool.GetString( 10541)) ? StringTable.StringPool.GetString( 578800) :StringTable.StringPool.GetString( 10541)) + StringTable.StringPool.GetString( 2283154) + System.Uri.EscapeDataString( content );
                MercatorApi.Api.WebNavigate( link );
                Globals.VirtualUI.OpenLinkDlg(link, "");
                return;
            }
            if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString( 2283074)) )
            {
                if ( Globals.ParamsMap[ StringTable.StringPool.GetString( 2283074)] == StringTable.StringPool.GetString( 2283095) )
                {
                   MercatorMapi.MapiStatic.SendMail( subject, destName, destMail, ccName, ccMail, bccMail, bccName, content, attachments, id);
                    return;
                }
            }
            MercatorOutlook.OutlookStatic.SendMail(subject, destName, destMail, ccName, ccMail, bccMail,bccName,content, attachments, id);
        }


        /// <summary>
        /// Shows a localized stop message, then starts a one-shot timer whose tick runs
        /// OnForcedCloseTimer, and sets ForcedClosing. This is the same sequence as ForceClose,
        /// differing only in the fixed message.
        /// </summary>
        public static void ForceRestart()
        {
            Dialogs.Stop( _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString( 2283165), StringTable.StringPool.GetString( 2283226), StringTable.StringPool.GetString( 2283315)));
            new _BaseClasses.TimerOneShot(new System.EventHandler(OnForcedCloseTimer));
            MercatorController.Globals.ForcedClosing = true;
        }
        public static void ForceClose()
        {
            ForceClose(null);
        }
        public static void ForceClose(string msg)
        {
            // A null or empty message is replaced by the default message for Globals.Langue.
            if ( string.IsNullOrEmpty( msg) ) msg = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString( 2283382), StringTable.StringPool.GetString( 2283437), StringTable.StringPool.GetString( 2283512));
            Dialogs.Stop(msg);
            new _BaseClasses.TimerOneShot(new System.EventHandler(OnForcedCloseTimer));
            MercatorController.Globals.ForcedClosing = true;
        }

        /// <summary>
        /// Checked in order. A tunnel receives a pooled command through BeginInvoke. Otherwise
        /// Majuro mode with an empty MultiDossiersIdValue exits the application, and Majuro mode
        /// with a dossier id only closes that dossier. Without a tunnel or Majuro mode, the tick
        /// does nothing.
        /// </summary>
        private static void OnForcedCloseTimer(object sender, System.EventArgs e)
        {
            if ( Globals.TunnelInstance != null)
            {
                Globals.TunnelInstance.UseBeginInvoke = true;
                Globals.TunnelInstance.DoCmd( StringTable.StringPool.GetString( 2283571));
            }
            else if (Globals.IsMajuroFlag && Globals.MultiDossiersIdValue == "")
            {
                System.Windows.Forms.Application.Exit();
            }
            else if (Globals.IsMajuroFlag)
            {
                Globals.StarterMainFormInstance.MajuroCloseDossier();
            }
        }
        public static void Kill()
        {
            Kill(null);
        }
        /// <summary>
        /// The message is shown only when it is non-empty. The pooled SQL statement runs with
        /// SpIdValue as its parameter, after IsWeb is set to true. The current process is then
        /// killed, so no code after this call runs and no shutdown handlers execute.
        /// </summary>
        public static void Kill(string msg)
        {
            if ( !string.IsNullOrEmpty( msg) ) Dialogs.Stop(msg);

            using (System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(StringTable.StringPool.GetString( 2283608)))
            {
                sqlCommand.Parameters.AddWithValue(StringTable.StringPool.GetString( 26502), Globals.SpIdValue);
                MercatorApi.Api.IsWeb = true;
                MercatorApi.Api.SqlExec(sqlCommand);
            }
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

    }

}

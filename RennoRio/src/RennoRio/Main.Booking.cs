/*
 * Opens accounting booking forms for new entries, existing entries and journal settings, and also
 * loads startup data and picks a database connection for the session user. The public ShowBooking*
 * entry points check that no MovableStatic.Form is open and that the type is between 1 and 4, then
 * marshal to the hosting thread when Globals.HostedInVfpFlag is set. New entries go through
 * CreateBookingForm and existing ones through OpenExistingBooking; both share CanOpenBooking. A
 * background worker fills the autocomplete lists through OnLoadDataWork, and OnWorkerCompleted
 * sets Globals.AutoCompleteLoadedFlag only when that work reported "OK". FindAvailableConnection
 * and OnCommandDisposed share the connections list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Delegates;
using RennoRio.Engine.Cpta;
using RennoRio.Forms.Booking.BookingClasses;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Tools;

namespace RennoRio {
  public partial class Main {
    /// <summary>
    /// Builds the signature string from the application kind and the option flags in
    /// Globals.OptionsValue, then passes it to RegisterSigs with SqlConnection. The later steps
    /// append to the base text, so the first matching branch below decides what every suffix is
    /// added to.
    /// </summary>
    private void BuildSignatures() {
      string signatures=null;
      if (Globals.MercatorAppl==MercatorAppl.MFACT || Globals.MercatorAppl==MercatorAppl.MFD) {
        signatures=StringTable.StringPool.GetString(753373);
      }
      else if (Globals.MercatorAppl==MercatorAppl.MSHOP && Globals.MercatorComptaAvailable) {
        signatures=StringTable.StringPool.GetString(753373);
      }
      else if (Globals.MercatorAppl==MercatorAppl.MSHOP || Globals.MercatorAppl==MercatorAppl.MCD || Globals.MercatorAppl==MercatorAppl.MREST) {
        signatures=StringTable.StringPool.GetString(753400);
      }
      else if (Globals.MercatorAppl==default(MercatorAppl)) {
        signatures=StringTable.StringPool.GetString(753419);
      }
      if (Globals.MercatorComptaAvailable) {
        if (!signatures.Contains(StringTable.StringPool.GetString(104453))) {
          signatures+=StringTable.StringPool.GetString(753442);
        }
      }
      if (Globals.MercatorComptaAvailable) {
        if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543))) {
          signatures+=StringTable.StringPool.GetString(753451);
        }
      }
      if (Globals.MercatorComptaAvailable) {
        if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(753460))) {
          signatures+=StringTable.StringPool.GetString(753467);
        }
      }
      // This replacement runs after the three accounting suffixes are added, so it can also change
      // them, but it never reaches the suffixes appended after it.
      if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(58649))) {
        signatures=signatures.Replace(StringTable.StringPool.GetString(753476),StringTable.StringPool.GetString(753485));
      }
      if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(753504))) {
        signatures+=StringTable.StringPool.GetString(753513);
      }
      if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(139849))) {
        signatures+=StringTable.StringPool.GetString(753524);
      }
      if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(179126))) {
        signatures+=StringTable.StringPool.GetString(753537);
      }
      if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(58306))) {
        signatures+=StringTable.StringPool.GetString(753552);
      }
      if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(753563))) {
        signatures+=StringTable.StringPool.GetString(753570);
      }
      RegisterSigs(signatures,SqlConnection);
    }
        /// <summary>
        /// Completion handler for the autocomplete loading worker; it receives the Result string
        /// that OnLoadDataWork set.
        /// </summary>
        private void OnWorkerCompleted(object sender,System.ComponentModel.RunWorkerCompletedEventArgs e) {
            if (backgroundWorker.IsBusy) {
                try {
                    // Any exception from ReportProgress is swallowed so completion handling goes
                    // on.
                    backgroundWorker.ReportProgress(100);
                } catch {
                }
            }
            else {
                Globals.StarterMainForm.BeginInvoke(new RennoRio.Delegates.GenericDelegateVoidNoParam(ShowStartupMessage));
            }
            // The worker reference is cleared on every path, before the result is checked.
            backgroundWorker=null;
            if (e!=null) {
                // On any result other than "OK" a notice is shown and AutoCompleteLoadedFlag stays unset.
                if (e.Error!=null || e.Result.ToString()!="OK") {
                    _Divers.BuildNotice("L'initialisation de la base de données locale a échoué.",e.Error!=null ? e.Error.Message : e.Result.ToString());
                    return;
                }
            }
            Globals.AutoCompleteLoadedFlag=true;
        }
        private void ShowStartupMessage() {
            _Divers.PostMercatorMessage("Merci de votre patience pendant l'initialisation de la base de données...");
        }
        /// <summary>
        /// Reads every row of sys_champs and adds name_table and name_field, trimmed, to
        /// AutoCompleteNames and AutoCompleteCodes, so each table name and its field share the same
        /// index in the two lists.
        /// </summary>
        private void OnLoadDataWork(object sender,System.ComponentModel.DoWorkEventArgs e) {
            bool wasWeb=MercatorApi.Api.IsWeb;
            // Api.IsWeb is forced to true only for the query and then set back to its previous
            // value.
            MercatorApi.Api.IsWeb=true;
            System.Data.DataSet structure=MercatorApi.Api.Zselect(Globals.RepDataValue,"select * from sys_champs");
            MercatorApi.Api.IsWeb=wasWeb;
            if (structure!=null) {
                foreach (System.Data.DataRow row in structure.Tables[0].Rows) {
                    Globals.AutoCompleteNames.Add(row["name_table"].ToString().Trim());
                    Globals.AutoCompleteCodes.Add(row["name_field"].ToString().Trim());
                }
                // OnWorkerCompleted looks for exactly "OK"; any other text is shown as the failure
                // detail.
                e.Result="OK";
            }
            else {
                e.Result="Erreur lors de l'acquisition de la structure: "+MercatorApi.Api.GetLastError();
            }
        }
        /// <summary>
        /// Returns a connection whose session user passes the rights query. With checkProfile
        /// false, only user_admin counts. With checkProfile true, the user also passes when an
        /// mcd_utilisateurs row matches the profile id, negated when the user's equiv is above 0.
        /// </summary>
        internal MercatorApi.MercatorSqlConnection FindAvailableConnection(string connectionString,System.Boolean checkProfile) {
            System.Boolean wasWeb=MercatorApi.Api.IsWeb;
            System.String sql;
            if (checkProfile==false) {
                sql="Select isnull(user_admin,0) from mer_users where id_user=@id_user";
            }
            else {
                sql="Select case when (user_admin=1) or (Exists(Select null From mcd_utilisateurs Where EQUIV>0 And SUP_FAM=0 And EQUIV=Case When (Select equiv From mer_users Where id_user=@id_user)>0 Then -@profil_user Else @profil_user End)) then 1 else 0 end from mer_users where id_user=@id_user";
            }
            System.Data.SqlClient.SqlCommand command;
            System.Data.SqlClient.SqlTransaction transaction;
            System.Data.DataSet result;
            using (command=new System.Data.SqlClient.SqlCommand(sql))
            {
            				// A new list replaces any earlier one; OnCommandDisposed disposes its
            				// entries once the command is disposed at the end of the using block.
            				connections=new List<MercatorApi.MercatorSqlConnection>();
            				command.Disposed+=new System.EventHandler(OnCommandDisposed);
                            // Opens a new connection and runs the rights query for the session
                            // user on it. The same user gets the same answer on any connection,
                            // so a rejected one ends the search with an error; it stays open in
                            // connections until the command is disposed.
                            while (true) {
                                MercatorApi.MercatorSqlConnection candidate=new MercatorApi.MercatorSqlConnection(connectionString,false,StringTable.StringPool.GetString(755035),true);
                                // A candidate with no open connection is returned as is, without
                                // the rights check, so callers must test Connection themselves.
                                if (candidate.Connection==null) {
                                    return candidate;
                                }
                                // The query runs inside a transaction that is committed on both
                                // outcomes.
                                using (transaction=candidate.Connection.BeginTransaction())
                                {
                                 	command.Connection=candidate.Connection;
                                 	command.Transaction=transaction;
                                 	command.Parameters.Clear();
                                 	// The session id is sent as Char so it compares with id_user
                                 	// as a fixed-length text value.
                                 	command.Parameters.AddWithValue("@id_user",Globals.SessionIdValue).SqlDbType=System.Data.SqlDbType.Char;
                                if (checkProfile==true) {
                                    command.Parameters.AddWithValue("@profil_user",Globals.SpIdValue);
                                }
                                    MercatorApi.Api.IsWeb=true;
                                    result=MercatorApi.Api.Zselect(candidate.Connection,command);
                                    MercatorApi.Api.IsWeb=wasWeb;
                                    if (result==null) {
                                        throw new System.ApplicationException(MercatorApi.Api.LastError);
                                    }
                                    // The query returns one row with one column holding 1 or 0; 1
                                    // accepts the candidate, which is returned still open.
                                    if (System.Convert.ToBoolean(result.Tables[0].Rows[0][0])==true) {
                                        MercatorApi.Api.SafeCommit(transaction);
                                        return candidate;
                                    }
                                    else {
                                        connections.Add(candidate);
                                    }
                                    MercatorApi.Api.SafeCommit(transaction);
                                    throw new System.ApplicationException(_Divers.Iif_langue(Globals.Langue,"Accès refusé pour cet utilisateur.","Access denied for this user."));
                                }
                            }
            }
        }
        /// <summary>
        /// Runs when the command from FindAvailableConnection is disposed. It unhooks itself,
        /// disposes every rejected connection kept in connections and clears the list.
        /// </summary>
        private void OnCommandDisposed(object sender,System.EventArgs e) {
            System.Data.SqlClient.SqlCommand command=(System.Data.SqlClient.SqlCommand)sender;
            command.Disposed-=new System.EventHandler(OnCommandDisposed);
            foreach (MercatorApi.MercatorSqlConnection connection in connections) {
                connection.Dispose();
            }
            connections=null;
        }
    /// <summary>
    /// Looks up NUM_EX in MER_JOURNAUX for this journal and passes it on as the booking type, so
    /// the value found must lie between 1 and 4 or ShowBooking does nothing.
    /// </summary>
    public void ShowBookingNewDirect(string journal) {
      int num_ex=MercatorController.xFunctions.xLookUpInt("MER_JOURNAUX","NUM_ACT_FI",journal,"NUM_EX");
      ShowBookingNew(num_ex,journal);
    }
    public void ShowBookingNew(int type,string journal) {
      ShowBooking(type,journal,false);
    }
    /// <summary>
    /// typeJournal puts the single type digit before the journal code; for example, type 2 and
    /// journal "VEN" give "2VEN". When hosted, the form is created asynchronously on the shared
    /// thread, so this method returns before the form exists.
    /// </summary>
    internal void ShowBooking(int type,string journal,Boolean show) {
      if (MovableStatic.Form!=null) {
        return;
      }
      if (type<1 || type>4) {
        return;
      }
      string typeJournal = type.ToString() + journal;
      if (Globals.HostedInVfpFlag) {
        Main.CreateBookingDelegate handler=new Main.CreateBookingDelegate(CreateBookingForm);
          RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(handler,new object[] {typeJournal,show});
      }
      else {
        CreateBookingForm(typeJournal,show);
      }
    }

    /// <summary>
    /// Splits typeJournal again: the first character is parsed as the type and the rest is the
    /// journal. With show false, any cached entry for the trimmed journal is removed from
    /// entriesByKey first, so the engine opens without it.
    /// </summary>
    private RennoRio.Forms.Booking.BookingForm CreateBookingForm(string typeJournal,Boolean show) {
      if (show == false) {
        if (Globals.EngineCptaInstance.entriesByKey.ContainsKey(typeJournal.Substring(1).TrimEnd())) {
          Globals.EngineCptaInstance.entriesByKey.Remove(typeJournal.Substring(1).TrimEnd());
        }
      }
      var THE_BOOKENGINE=BookingEngine.Open(int.Parse(typeJournal.Substring(0,1)),typeJournal.Substring(1,typeJournal.Length-1),false,null,BookingEngine.ContextEnum.UserInterface);
      // A null Data from the engine means the booking could not be opened; no form is created.
      if (THE_BOOKENGINE.Data==null) {
        return null;
      }
      if (!CanOpenBooking(THE_BOOKENGINE)) {
        return null;
      }
      var theBookForm=new RennoRio.Forms.Booking.BookingForm(typeJournal,BookingFormMode.Normal,THE_BOOKENGINE,null);
      theBookForm.Show(Globals.iw);
      if (show == true) {
        // Only when show is true and the sequence is not in direct_pc mode does the form preset
        // its currency combo.
        if (Convert.ToBoolean(THE_BOOKENGINE.SEQUENC["direct_pc"])==false) {

          var listMcd=theBookForm.FindMovableControlsBySource("devise");
          if (listMcd.Count>0) {
            var mcd_old=listMcd[0] as RennoRio.MovableControls.MovableComboTree;
            if (mcd_old!=null) {
              DateTime dateFin=Convert.ToDateTime(THE_BOOKENGINE.PIEDS_C["dte_date"]);
              // Finds the period rows whose dte_date is on or before the booking date and uses the
              // id_Devise of the first row that Select returns.
              DataRow[] drs=Globals.CptaPeriodesTable.Select(String.Format("dte_date <= {0}",Api.DateTimeSelectString(dateFin)));
              if (drs.Length>0) {
                mcd_old.SelectedValueWhenEnter=drs[0]["id_Devise"];
              }
            }
            // Calling the leave handler applies the currency as if the user had left the combo.
            // SelectedValueWhenEnter is then reset to the current value so the next real leave
            // compares against it.
            theBookForm.OnComboTreeLeave(listMcd[0],null);
            if (mcd_old!=null) {
              mcd_old.SelectedValueWhenEnter=mcd_old.SelectedValue;
            }
          }
        }
      }      
      return theBookForm;
    }

    /// <summary>
    /// Only type 4 bookings whose sequence has type_periode 4 and that are not read-only need
    /// confirmation; answering No stops the form from opening, and every other case returns true.
    /// </summary>
    private bool CanOpenBooking(BookingEngine dialogEngine) {
      if (dialogEngine.Type==4) {
        if (Convert.ToInt32(dialogEngine.SEQUENC["type_periode"])==4) {
          if (dialogEngine.IsReadOnlyMode==false) {
            // Iif_langue receives three texts and picks one by Globals.Langue.
            if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,"* Euro currency *"
                  ,"* Euro en mode devise *"
                  ,"* Euro in Currency *"
                )+Environment.NewLine+_Divers.Iif_langue(Globals.Langue,"The date of the closing is later than 2002.\nThe current currency is not the euro or have an euro equivalence.\n\nAre you sure you want to continue ?"
                  ,"La date de la clôture est ultérieure à 2002.\nLa devise courante n'est pas l'euro ou n'a pas d'équivalence euro.\n\nVoulez-vous tout de même continuer ?"
                  ,"The date of the matched is later than 2002.\nThe current currency is not the euro or have an euro equivalence.\n\nDo you want to continue anyway?"))==false) {
              return false;
            }
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Synchronous variant that returns the new form, or null when a movable form is already open
    /// or the booking cannot be opened.
    /// </summary>
    public RennoRio.Forms.Booking.BookingForm ShowBookingNewInThread(int type,string journal) {
      if (Globals.HostedInVfpFlag) {
        // When hosted, the InThread variants must run on thread Globals.UIThreadId. Other callers
        // must use the non-thread entry points.
        if (Thread.CurrentThread.ManagedThreadId!=Globals.UIThreadId) {
          throw new ApplicationException("ShowBookingNewInThread invoked from wrong thread. Use ShowBookingNew instead.");
        }
      }
      // In API mode the "|COMPTA|" option must be present, otherwise an exception is thrown before
      // anything opens.
      if (Globals.IsApiFlag) {
        if (Globals.OptionsValue.Contains("|COMPTA|")==false) {
          throw new ApplicationException("Cpta must be certified");
        }
      }
      if (MovableStatic.Form!=null) {
        return null;
      }
      var theBookForm=CreateBookingForm(type.ToString()+journal,false);
      if (theBookForm!=null) {
        // The returned form gets its visibility handler here, which the non-thread entry points do
        // not attach.
        theBookForm.AttachVisibleChangedHandler();
      }
      return theBookForm;
    }
    public void ShowBookingExisting(int type,int num_ex,string journal,long piece) {
      ShowBookingExisting(type,num_ex,journal,piece,"",null);
    }
    public void ShowBookingExisting(int type,int num_ex,string journal,long piece,string dl_id,string uniqueIdForNextPrev) {
      if (MovableStatic.Form!=null) {
        return;
      }
      if (type<1 || type>4) {
        return;
      }
      // When hosted and called from another thread, the open is done synchronously with Invoke on
      // the shared thread; otherwise it runs on the current thread.
      if (Globals.HostedInVfpFlag) {
          if (RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.InvokeRequired) {
            Main.OpenNumberedBookingHandler handler=new Main.OpenNumberedBookingHandler(OpenExistingBooking);
              RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.Invoke(handler,new object[] {type,num_ex,journal,piece,dl_id,uniqueIdForNextPrev});
            return;
          }
      }
      OpenExistingBooking(type,num_ex,journal,piece,dl_id,uniqueIdForNextPrev);
    }
    private RennoRio.Forms.Booking.BookingForm OpenExistingBooking(int type,int num_ex,string journal,long piece,string dl_id,string uniqueIdForNextPrev) {
      return OpenExistingBooking(type,num_ex,journal,piece,dl_id,uniqueIdForNextPrev,null);
    }
    /// <summary>
    /// Returns null when the same booking is already open, when loading yields no Data, or when
    /// CanOpenBooking refuses. excludedForm is ignored in the duplicate check.
    /// </summary>
    internal RennoRio.Forms.Booking.BookingForm OpenExistingBooking(int type,int num_ex,string journal,long piece,string dl_id,string uniqueIdForNextPrev,RennoRio.Forms.Booking.BookingForm excludedForm) {
      if (IsBookingAlreadyOpen(num_ex,journal,piece,excludedForm)) {
        return null;
      }
      var bookingEngine=BookingEngine.LoadBooking(type,num_ex,journal,piece,OpenModeEnum.Undefined,"",BookingEngine.ContextEnum.UserInterface);
      if (bookingEngine.Data==null) {
        return null;
      }
      if (!CanOpenBooking(bookingEngine)) {
        return null;
      }
      // A non-empty dl_id selects matching LIGNES_C rows with a filter built from a pooled format
      // string and sets a pooled boolean column to true on each of them.
      if (!string.IsNullOrEmpty(dl_id)) {
        if (bookingEngine.LIGNES_C!=null) {
          DataRow[] rows=bookingEngine.LIGNES_C.Select(String.Format(StringTable.StringPool.GetString(61813),Api.UnquoteSql(dl_id)));
          foreach (DataRow row in rows) {
            row[StringTable.StringPool.GetString(25986)]=true;
          }
        }
      }
      var theBookForm=new RennoRio.Forms.Booking.BookingForm(type.ToString()+journal,BookingFormMode.Normal,bookingEngine,uniqueIdForNextPrev);
      theBookForm.Show(Globals.iw);
      // Changes are accepted after Show, so the flags set above and any changes made while showing
      // do not count as pending edits. CheckLockedLines then runs on that accepted state.
      bookingEngine.Data.AcceptChanges();
      theBookForm.CheckLockedLines();
      return theBookForm;
    }
    /// <summary>
    /// Compares fiscal year, trimmed journal and piece against every open form in Normal mode, so
    /// Param forms never count. A match is brought to the front and true is returned.
    /// </summary>
    internal bool IsBookingAlreadyOpen(int num_ex,string journal,long piece,RennoRio.Forms.Booking.BookingForm excludedForm) {
      foreach (Form form in Application.OpenForms) {
        if (form==excludedForm) {
          continue;
        }
        var bookForm=form as RennoRio.Forms.Booking.BookingForm;
        if (bookForm!=null && bookForm.Mode==BookingFormMode.Normal && bookForm.BookingEngine!=null) {
          if (bookForm.BookingEngine.NumEx==num_ex && bookForm.BookingEngine.Journal.Trim()==journal.Trim() && bookForm.BookingEngine.Piece==piece) {
            bookForm.Activate();
            return true;
          }
        }
      }
      return false;
    }
    public RennoRio.Forms.Booking.BookingForm ShowBookingExistingInThread(int type,int num_ex,string journal,long piece) {
      return ShowBookingExistingInThread(type,num_ex,journal,piece,null);
    }
    /// <summary>
    /// Synchronous variant for existing bookings with the same thread and API checks as
    /// ShowBookingNewInThread. It passes no next/previous id and no excluded form.
    /// </summary>
    public RennoRio.Forms.Booking.BookingForm ShowBookingExistingInThread(int type,int num_ex,string journal,long piece,string dl_id) {
      if (Globals.HostedInVfpFlag) {
        if (Thread.CurrentThread.ManagedThreadId!=Globals.UIThreadId) {
          throw new ApplicationException("ShowBookingExistingInThread invoked from wrong thread. Use ShowBookingExisting instead.");
        }
      }
      if (Globals.IsApiFlag) {
        if (Globals.OptionsValue.Contains("|COMPTA|")==false) {
          throw new ApplicationException("Cpta must be certified");
        }
      }
      if (MovableStatic.Form!=null) {
        return null;
      }
      RennoRio.Forms.Booking.BookingForm bookForm=OpenExistingBooking(type,num_ex,journal,piece,dl_id,null,null);
      if (bookForm!=null) {
        bookForm.AttachVisibleChangedHandler();
      }
      return bookForm;
    }
    /// <summary>
    /// askDevice must accept the typeJournal first; when hosted, the settings form is opened
    /// synchronously with Invoke on the shared thread.
    /// </summary>
    public void ShowBookingParam(string typeJournal) {
      if (MovableStatic.Form!=null) {
        return;
      }
      if (!MovableStatic.askDevice(typeJournal,false)) {
        return;
      }
      if (Globals.HostedInVfpFlag) {
          Main.JournalActionHandler handler=new Main.JournalActionHandler(ShowBookingParamForm);
          RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.Invoke(handler,typeJournal);
          return;
      }
      ShowBookingParamForm(typeJournal);
    }

    private void ShowBookingParamForm(string typeJournal) {
      // A Param mode form is built with no engine and no next/previous id, and its bleuButton is
      // hidden.
      var theBookForm=new RennoRio.Forms.Booking.BookingForm(typeJournal,BookingFormMode.Param,null,null) {
        bleuButton = { Visible = false }
      };
      theBookForm.Show(Globals.iw);
      return;
    }
    /// <summary>
    /// Runs cmd through RunCommand. When hosted, the call is queued with BeginInvoke on the shared
    /// thread and this method returns at once.
    /// </summary>
    public void BookingDo(string cmd) {
      if (Globals.HostedInVfpFlag) {
        Main.BookingDoDelegate handler=new Main.BookingDoDelegate(RunCommand);
        RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(handler,cmd);
      }
      else {
        RunCommand(cmd);
      }
    }
  }
}

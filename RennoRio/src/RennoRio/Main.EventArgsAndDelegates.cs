/*
 * Holds the event-argument types and delegates used around form creation and login, plus the
 * instance methods that tear down a dossier and route menu commands to the topmost form.
 * AfterClearEvents releases services in sequence, replaces global registries with fresh empty
 * instances and switches the running part back to Starter. The menu and print entry points find
 * the topmost form, check that it implements the matching interface, and queue a private handler
 * onto that form's thread with BeginInvoke. RefreshGrids maps a module name and a grid class name
 * to a SIG module and a grid type, then refreshes open grids either directly or through the shared
 * hosting thread's main form.
 */
namespace RennoRio
{
	public partial class Main : MercatorController.IMainRennoRio, System.IDisposable
	{
		/// <summary>
		/// Handler signature for the form-creation event; the args carry the form that was just
		/// created.
		/// </summary>
		public delegate void BaseFormCreatingEventHandler(object sender, Main.BaseFormCreatingEventArgs e);
		public class BaseFormCreatingEventArgs : System.EventArgs
		{
			/// <summary>
			/// Set once by the constructor and exposed read-only through Form; no null check is
			/// made, so handlers get exactly what the raiser passed.
			/// </summary>
			private System.Windows.Forms.Form createdForm;
			public BaseFormCreatingEventArgs(System.Windows.Forms.Form form)
			{
				this.createdForm = form;
			}
			public System.Windows.Forms.Form Form
			{
				get
				{
					return this.createdForm;
				}
			}
		}
		public delegate void BeforeLoginEventHandler(object sender, Main.BeforeLoginEventArgs e);
		/// <summary>
		/// Only LoginMode is fixed when the args are built; handlers may set IdLoggedUser, NoAsk
		/// and NoHello, which stay null and false until a handler sets them.
		/// </summary>
		public class BeforeLoginEventArgs : System.EventArgs
		{
			private string idLoggedUser;
			private bool noAsk;
			private bool noHello;
			private LoginModeEnum loginMode;
			public BeforeLoginEventArgs(LoginModeEnum loginMode)
			{
				this.loginMode = loginMode;
			}
			public string IdLoggedUser
			{
				get
				{
					return this.idLoggedUser;
				}
				set
				{
					this.idLoggedUser = value;
				}
			}
			public bool NoAsk
			{
				get
				{
					return this.noAsk;
				}
				set
				{
					this.noAsk = value;
				}
			}
			public bool NoHello
			{
				get
				{
					return this.noHello;
				}
				set
				{
					this.noHello = value;
				}
			}
			public LoginModeEnum LoginMode
			{
				get
				{
					return this.loginMode;
				}
			}
		}
		public delegate void AfterLoginEventHandler(object sender, Main.AfterLoginEventArgs e);
		public class AfterLoginEventArgs : System.EventArgs
		{
			/// <summary>
			/// A public field rather than a property, false by default; a handler sets it to true
			/// to ask that the login be cancelled.
			/// </summary>
			public bool CancelLogin;
			private LoginModeEnum loginMode;
			public AfterLoginEventArgs(LoginModeEnum loginMode)
			{
				this.loginMode = loginMode;
			}
			public LoginModeEnum LoginMode
			{
				get
				{
					return this.loginMode;
				}
			}
		}
		/// <summary>
		/// Carries one DataRow and matches StringPairs against it, so an instance method can serve
		/// as a predicate; Row must be assigned before Matches is called or indexing it throws. A
		/// DBNull column value converts to an empty string through ToString.
		/// </summary>
		private sealed class RowFilter
		{
			public System.Data.DataRow Row;
			public bool Matches(Dialogs2.StringPair pair)
			{
				return pair.primary == this.Row[Dialogs2.StringPool.GetString(673542)].ToString();
			}
		}
		/// <summary>
		/// Tears down per-dossier state in a fixed sequence: customizer notice, reporting, timer,
		/// POS message, plugin, caches and globals, then session rows when the flag is set, and
		/// only at the very end RunningPartValue goes back to Starter.
		/// </summary>
		public void AfterClearEvents()
		{
			if (this.Customizer != null)
			{
				// A customizer that does not implement IExec gets no DossierClose notice.
				if (this.Customizer is RennoRio.ICustomizers.IExec)
				{
					RennoRio.ICustomizers.IExec customizer = (RennoRio.ICustomizers.IExec)this.Customizer;
					customizer.Main(RennoRio.ICustomizers.ExecAction.DossierClose);
				}
			}
			if (RennoRio.Reporting.ReportingStatic.MainReportingInstance != null)
			{
				RennoRio.Reporting.ReportingStatic.MainReportingInstance.Dispose();
				RennoRio.Reporting.ReportingStatic.MainReportingInstance = null;
			}
			// The timer is disabled before its Tick handler is removed and it is disposed, so
			// OnDisplayTick is not raised again while the globals below are being reset.
			if (Globals.TimerInstance != null)
			{
				Globals.TimerInstance.Enabled = false;
				Globals.TimerInstance.Tick -= new System.EventHandler(this.OnDisplayTick);
				Globals.TimerInstance.Dispose();
				Globals.TimerInstance = null;
			}
			// The POS step runs only when the key exists and its value is not empty. When the
			// Occurs call returns 2 or more the plugin is invoked with an empty string; otherwise
			// Send and Stop run only if Start returns true.
			if (Globals.ParamPosMap.ContainsKey(Dialogs2.StringPool.GetString(772029)))
			{
				if (Globals.ParamPosMap[Dialogs2.StringPool.GetString(772029)] != "")
				{
					if (MercatorApi.Api.Occurs(Dialogs2.StringPool.GetString(70254), Globals.ParamPosMap[Dialogs2.StringPool.GetString(772029)]) >= 2)
					{
						_Divers.InvokePlugin("");
					}
					else
					{
						if (MercatorPos.Pos.Start(Globals.ParamPosMap[Dialogs2.StringPool.GetString(772029)]))
						{
							bool dn = MercatorPos.Pos.Send(MercatorPos.Pos.Evaluate(Globals.ParamPosMap[Dialogs2.StringPool.GetString(772076)]));
							MercatorPos.Pos.Stop();
						}
					}
				}
			}
			if (_Divers.pluginInstance != null)
			{
				try
				{
					// The plugin method is looked up by name at run time and called with no
					// arguments; if the lookup returns null, Invoke throws, and like any other
					// exception here that is discarded by the empty catch.
					System.Reflection.MethodInfo methodInfo = _Divers.pluginInstance.GetType().GetMethod(Dialogs2.StringPool.GetString(809363));
					object dr = methodInfo.Invoke(_Divers.pluginInstance, null);
				}
				catch
				{
				}
			}
			// The plugin references are cleared whether or not the call above succeeded.
			_Divers.pluginInstance = null;
			_Divers.pluginMethod = null;
			RennoRio.Forms.Param.ParamIsSelnoraForm.CachedItems = null;
			if (Globals.FidelConnector != null)
			{
				Globals.FidelConnector.ReleaseFidelConnector();
			}
			this.ResetMomentFixed(true);
			// These registries are replaced by new empty objects rather than cleared in place, so
			// any code still holding the old references keeps seeing the old contents.
			RennoRio.Sig._SigsStatic.SigRegistry = new System.Collections.Generic.List<RennoRio.Sig.SigBase>();
			Globals.ParamsMap = new MercatorController.SmartDictionary<string, string>(Dialogs2.StringPool.GetString(274783));
			Globals.ParamPosMap = new MercatorController.SmartDictionary<string, string>(Dialogs2.StringPool.GetString(806711));
			Globals.ExternalObjectsMap = new System.Collections.Generic.Dictionary<string, object>();
			Globals.EngineBillingVInstance = null;
			Globals.EngineBillingAInstance = null;
			Globals.EngineBillingVAInstance = null;
			Globals.EngineDiverseInstance = null;
			if (Globals.EngineCrmInstance != null)
			{
				Globals.EngineCrmInstance.Dispose();
				Globals.EngineCrmInstance = null;
			}
			Globals.ExternalObjectsMap = new System.Collections.Generic.Dictionary<string, object>();
			Globals.HelperInstance = new Dialogs2.StringTable();
			Globals.FlagSixtyOne = false;
			Globals.AccountingAliasValue = null;
			Globals.AccountingTitleValue = null;
			Globals.ExternalGenTable = null;
			Globals.ExternalAnaTables = null;
			Globals.ExternalVatCodesVTable = null;
			Globals.ExternalVatCodesATable = null;
			Globals.StartupErrors = null;
			// Casting to object makes the null test a plain reference comparison, bypassing any ==
			// operator the PayTerm type may overload.
			if ((object)Globals.PayTerm != null)
			{
				Globals.PayTerm = null;
			}
			if ((object)Globals.PayTerm2 != null)
			{
				Globals.PayTerm2 = null;
			}
			if ((object)Globals.PayTerm3 != null)
			{
				Globals.PayTerm3 = null;
			}
			if (Globals.BarcodeTerm != null)
			{
				Globals.BarcodeTerm = null;
			}
			if (Globals.BarcodeTerm2 != null)
			{
				Globals.BarcodeTerm2 = null;
			}
			if (Globals.BarcodeTerm3 != null)
			{
				Globals.BarcodeTerm3 = null;
			}
			if (Globals.MainJobsInstance != null)
			{
				Globals.MainJobsInstance.Dispose();
				Globals.MainJobsInstance = null;
			}
			Globals.FreeTagsMap = new MercatorController.SmartDictionary<string, object>(Dialogs2.StringPool.GetString(809372));
			// Any exception from ending the session is discarded so the remaining teardown still
			// runs.
			if (RennoRio.Forms.Accounting.AccountingIsaGo.IsaGo.IsIsabelInstalled)
			{
				try
				{
					RennoRio.Forms.Accounting.AccountingIsaGo.IsaGo.EndSession(true);
				}
				catch
				{
				}
			}
			// After asking the shared UI thread to exit, this thread polls until it stops, calling
			// DoEvents between 100 ms sleeps so its own message queue keeps being processed while
			// it waits.
			if (RennoRio.ComInteropSharedThead.Tools.Instance != null)
			{
				RennoRio.ComInteropSharedThead.Tools.Instance.ExitUiThread();
				while (RennoRio.ComInteropSharedThead.Tools.Instance.uiThread.IsThreadAlive())
				{
					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(100);
				}
			}
			// Runs only when IsMajuroFlag is set. It unhooks the reconnect handler, drops the key
			// maps and opens its own connection to run session cleanup with the session id bound
			// as a Char parameter.
			if (Globals.IsMajuroFlag)
			{
				MercatorApi.MercatorSqlConnection.AfterSuccessfullAutoReconnect -= new System.EventHandler(this.HandleDiversCheck);
				Globals.TouchesMajuroMap = null;
				Globals.FunctionKeysMajuroMap = null;
				using (MercatorApi.MercatorSqlConnection mercatorSqlConnection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
				{
					if (mercatorSqlConnection.Connection != null)
					{
						using (System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(Dialogs2.StringPool.GetString(809389)))
						{
							// The first statement runs only when OptionsValue contains the given
							// option.
							if (Globals.OptionsValue.Contains(Dialogs2.StringPool.GetString(3193)))
							{
								sqlCommand.Parameters.AddWithValue(Dialogs2.StringPool.GetString(152796), Globals.SessionIdValue).SqlDbType = System.Data.SqlDbType.Char;
								bool el = MercatorApi.Api.SqlExec(mercatorSqlConnection, sqlCommand);
							}
							// The same command object is reused, so the parameter list is cleared
							// before the parameter is added again; adding a second parameter with
							// the same name would make the statement fail.
							sqlCommand.CommandText = Dialogs2.StringPool.GetString(809539);
							sqlCommand.Parameters.Clear();
							sqlCommand.Parameters.AddWithValue(Dialogs2.StringPool.GetString(152796), Globals.SessionIdValue).SqlDbType = System.Data.SqlDbType.Char;
							bool h = MercatorApi.Api.SqlExec(mercatorSqlConnection, sqlCommand);
							// When the plain execution fails, the statement is retried with extra
							// text before and after it inside a transaction. The transaction is
							// committed if SqlExec succeeds and rolled back otherwise, and it is
							// detached from the command before it is disposed.
							if (!h)
							{
								using (System.Data.SqlClient.SqlTransaction sqlTransaction = mercatorSqlConnection.Connection.BeginTransaction())
								{
									sqlCommand.CommandText = Dialogs2.StringPool.GetString(809614) + sqlCommand.CommandText + Dialogs2.StringPool.GetString(809701);
									sqlCommand.Parameters.Clear();
									sqlCommand.Parameters.AddWithValue(Dialogs2.StringPool.GetString(152796), Globals.SessionIdValue).SqlDbType = System.Data.SqlDbType.Char;
									sqlCommand.Transaction = sqlTransaction;
									if (MercatorApi.Api.SqlExec(mercatorSqlConnection, sqlCommand))
									{
										sqlTransaction.Commit();
									}
									else
									{
										MercatorApi.Api.SafeRollback(sqlTransaction);
									}
									sqlCommand.Transaction = null;
								}
							}
						}
					}
				}
				// The starter form's title and memo panel are reset, and this instance's
				// connection is closed, only on this flag branch.
				Globals.StarterMainFormInstance.Text = Dialogs2.StringPool.GetString(361324);
				Globals.StarterMainFormInstance.MemoTextPanel.Text = "";
				Globals.StarterMainFormInstance.MemoTextPanel.Visible = false;
				this.CloseConnection(this.SqlConnection);
			}
			// Set last so the program reports Starter only after every teardown step above has
			// run.
			Globals.RunningPartValue = RunningPartEnum.Starter;
		}
		public string ParamPosStem()
		{
			return RennoRio.Forms.Param.ParamOptionsForm.ParamPosStem();
		}
		/// <summary>
		/// Does nothing unless there is a top form, TunnelInstance is set and the form implements
		/// IPrintableForm. BeginInvoke queues PrintPreviewInvoke on that form's thread and returns
		/// without waiting for it.
		/// </summary>
		public void PrintPrev(int PrintMode)
		{
			System.Windows.Forms.Form activeForm = _Divers.GetTopForm();
			if (activeForm != null)
			{
				if (Globals.TunnelInstance != null)
				{
					RennoRio.Interfaces.IPrintableForm printableForm = activeForm as RennoRio.Interfaces.IPrintableForm;
					if (printableForm != null)
					{
						System.IAsyncResult asyncResult = ((System.Windows.Forms.Form)printableForm).BeginInvoke(new Main.PrintPreviewHandler(this.PrintPreviewInvoke), new object[]
						{
							printableForm,
							PrintMode
						});
					}
				}
			}
		}
		/// <summary>
		/// Maps the numeric mode: 1 preview, 2 print, 3 send, 4 eInvoice. Any other value, such as
		/// 0 or 5, is ignored.
		/// </summary>
		private void PrintPreviewInvoke(RennoRio.Interfaces.IPrintableForm printableForm, int printMode)
		{
			if (printMode == 1)
			{
				printableForm.PrintPrev(PrintPrevEnum.Preview);
				return;
			}
			if (printMode == 2)
			{
				printableForm.PrintPrev(PrintPrevEnum.Print);
				return;
			}
			if (printMode == 3)
			{
				printableForm.PrintPrev(PrintPrevEnum.Send);
				return;
			}
			if (printMode == 4)
			{
				printableForm.PrintPrev(PrintPrevEnum.eInvoice);
			}
		}
		/// <summary>
		/// Follows the same guards as PrintPrev: top form present, TunnelInstance set and interface
		/// implemented. The edit and file menu methods below use this same pattern, each with its
		/// own interface and handler.
		/// </summary>
		public void EditMenuNew()
		{
			// The duplicate, delete, import and export entry points below repeat these checks; a
			// top form that lacks the matching interface gets no call.
			System.Windows.Forms.Form activeForm = _Divers.GetTopForm();
			if (activeForm != null)
			{
				if (Globals.TunnelInstance != null)
				{
					RennoRio.Interfaces.IEditMenuNew editMenuNew = activeForm as RennoRio.Interfaces.IEditMenuNew;
					if (editMenuNew != null)
					{
						System.IAsyncResult asyncResult = ((System.Windows.Forms.Form)editMenuNew).BeginInvoke(new Main.EditMenuNewHandler(this.EditMenuNewInvoke), new object[]
						{
							editMenuNew
						});
					}
				}
			}
		}
		private void EditMenuNewInvoke(RennoRio.Interfaces.IEditMenuNew form)
		{
			form.EditMenuNew();
		}
		public void EditMenuDuplicate()
		{
			System.Windows.Forms.Form activeForm = _Divers.GetTopForm();
			if (activeForm != null)
			{
				if (Globals.TunnelInstance != null)
				{
					RennoRio.Interfaces.IEditMenuDuplicate editMenuDuplicate = activeForm as RennoRio.Interfaces.IEditMenuDuplicate;
					if (editMenuDuplicate != null)
					{
						System.IAsyncResult asyncResult = ((System.Windows.Forms.Form)editMenuDuplicate).BeginInvoke(new Main.EditMenuDuplicateHandler(this.EditMenuDuplicateInvoke), new object[]
						{
							editMenuDuplicate
						});
					}
				}
			}
		}
		private void EditMenuDuplicateInvoke(RennoRio.Interfaces.IEditMenuDuplicate form)
		{
			form.EditMenuDuplicate();
		}
		public void EditMenuDelete()
		{
			System.Windows.Forms.Form activeForm = _Divers.GetTopForm();
			if (activeForm != null)
			{
				if (Globals.TunnelInstance != null)
				{
					RennoRio.Interfaces.IEditMenuDelete editMenuDelete = activeForm as RennoRio.Interfaces.IEditMenuDelete;
					if (editMenuDelete != null)
					{
						System.IAsyncResult asyncResult = ((System.Windows.Forms.Form)editMenuDelete).BeginInvoke(new Main.EditMenuDeleteHandler(this.EditMenuDeleteInvoke), new object[]
						{
							editMenuDelete
						});
					}
				}
			}
		}
		private void EditMenuDeleteInvoke(RennoRio.Interfaces.IEditMenuDelete form)
		{
			form.EditMenuDelete();
		}
		public void FileMenuImport()
		{
			System.Windows.Forms.Form activeForm = _Divers.GetTopForm();
			if (activeForm != null)
			{
				if (Globals.TunnelInstance != null)
				{
					RennoRio.Interfaces.IFileMenuImport fileMenuImport = activeForm as RennoRio.Interfaces.IFileMenuImport;
					if (fileMenuImport != null)
					{
						System.IAsyncResult asyncResult = ((System.Windows.Forms.Form)fileMenuImport).BeginInvoke(new Main.FileMenuImportHandler(this.FileMenuImportInvoke), new object[]
						{
							fileMenuImport
						});
					}
				}
			}
		}
		private void FileMenuImportInvoke(RennoRio.Interfaces.IFileMenuImport form)
		{
			form.FileMenuImport();
		}
		public void FileMenuExport()
		{
			System.Windows.Forms.Form activeForm = _Divers.GetTopForm();
			if (activeForm != null)
			{
				if (Globals.TunnelInstance != null)
				{
					RennoRio.Interfaces.IFileMenuExport fileMenuExport = activeForm as RennoRio.Interfaces.IFileMenuExport;
					if (fileMenuExport != null)
					{
						((System.Windows.Forms.Form)fileMenuExport).BeginInvoke(new Main.FileMenuExportHandler(this.FileMenuExportInvoke), new object[]
						{
							fileMenuExport
						});
					}
				}
			}
		}
		private void FileMenuExportInvoke(RennoRio.Interfaces.IFileMenuExport form)
		{
			form.FileMenuExport();
		}
		/// <summary>
		/// Example: sModule "   " trims to "" and the method returns at once. TrimEnd removes only
		/// trailing whitespace, so " X" is not treated as blank. A name that is not a member of
		/// _SigEnum makes Enum.Parse throw an ArgumentException.
		/// </summary>
		public void RefreshGrids(string sModule, string GridClass)
		{
			if (sModule.TrimEnd(new char[0]) == "")
			{
				return;
			}
			RennoRio.Sig._SigEnum module = (RennoRio.Sig._SigEnum)System.Enum.Parse(typeof(RennoRio.Sig._SigEnum), sModule);
			System.Type t;
			// Exactly four grid class names are recognised; any other name is reported through
			// Dialogs.Stop and nothing is refreshed.
			if (GridClass == Dialogs2.StringPool.GetString(809784))
			{
				t = typeof(RennoRio.Forms.Sig.SigGrids.Actions);
			}
			else
			{
				if (GridClass == Dialogs2.StringPool.GetString(809859))
				{
					t = typeof(RennoRio.Forms.Sig.SigGrids.History);
				}
				else
				{
					if (GridClass == Dialogs2.StringPool.GetString(809934))
					{
						t = typeof(RennoRio.Forms.Sig.SigGrids.Ledger);
					}
					else
					{
						if (GridClass == Dialogs2.StringPool.GetString(810007))
						{
							t = typeof(RennoRio.Forms.Sig.SigGrids.ImmData);
						}
						else
						{
							Dialogs.Stop(Dialogs2.StringPool.GetString(810082) + GridClass + Dialogs2.StringPool.GetString(810095));
							return;
						}
					}
				}
			}
			// When HostedInVfpFlag is set, the refresh is queued onto the shared thread's main
			// form without waiting for it; otherwise it runs directly on the calling thread.
			if (Globals.HostedInVfpFlag)
			{
				Main.SigGridHandler e = new Main.SigGridHandler(this.ShowGrid);
				System.IAsyncResult dr = RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(e, new object[]
				{
					module,
					t
				});
				return;
			}
			this.ShowGrid(module, t);
		}
		/// <summary>
		/// Resolves the SIG object for the module and asks it to refresh its open forms of the
		/// given grid type.
		/// </summary>
		private void ShowGrid(RennoRio.Sig._SigEnum module, System.Type gridType)
		{
			RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(module);
			sig.RefreshOpenForms(gridType);
		}
		/// <summary>
		/// Delegate types used to marshal calls with BeginInvoke; the object[] passed with them
		/// must match each signature in count, order and type, or the queued call fails when it
		/// runs.
		/// </summary>
		private delegate void FileMenuImportHandler(RennoRio.Interfaces.IFileMenuImport form);
		private delegate void BookingDoDelegate(string cmd);
		private delegate RennoRio.Forms.Action.ActionForm OpenActionFormHandler(string id, RennoRio.Sig._SigEnum module, string id_sig, string uniqueIdForNextPrev, bool ignoreIsActionAlreadyOpen, string last_base);
		private delegate void PrintPreviewHandler(RennoRio.Interfaces.IPrintableForm printableForm, int PrintMode);
		private delegate void RunCommandHandler(string cmd);
		private delegate void EditMenuNewHandler(RennoRio.Interfaces.IEditMenuNew form);
		private delegate void OpenActionTemplateHandler(RennoRio.Sig._SigEnum module, string id_actempl);
		private delegate void PdfSendHandler(string action_module, string action_id_sig, string[] files, string nom, string adresse, string titre, bool do_not_delete);
		private delegate void SendCommandHandler(string cmd);
		private delegate RennoRio.Forms.Transfer.TransferForm OpenTransferHandler(int type, string id_doc, long piece, string id, string uniqueIdForNextPrev);
		private delegate RennoRio.Forms.Inventory.InventoryForm OpenExistingInventoryFormHandler(int type, string id_doc, long piece, string id, string uniqueIdForNextPrev);
		private delegate void PostCommandHandler(string cmd);
		private delegate void ModuleActionHandler(string sModule);
		private delegate RennoRio.Forms.Billing.BillingForm OpenBillingHandler(string typeVA, int type, string id, string journal, long piece, string dl_id, string uniqueIdForNextPrev);
		private delegate void OpenImmobilisationHandler(string id_imm);
		private delegate void EditMenuDeleteHandler(RennoRio.Interfaces.IEditMenuDelete form);
		private delegate void BillingCloseHandler(string typeVaTypeJournal, RennoRio.Engine.Gescom.BillingEngine billingEngine, bool fromBouclage);
		private delegate bool CloseAllFormsDelegate(System.Type typeOfForm, string extraFilter);
		private delegate void ReportingCommandDelegate(RennoRio.Forms.Reporting.ReportingForm reportingForm, string cmd, string param);
		private delegate void ShowTransferParamCallback(int type);
		private delegate void LoadAssemblyFormHandler(string AssemblyPath, string ClassFullName, string FormNameForUniqueInstance, object[] arrTemp);
		private delegate void CalendarRefreshHandler(int type_pim, string calendarOwnerKey, System.Data.DataTable dt);
		private delegate RennoRio.Forms.Billing.BillingForm OpenOriginalBillingHandler(string typeVA, int type, string id, string journal, long piece, string dl_id, string uniqueIdForNextPrev, bool isOri);
		private delegate void SigGridHandler(RennoRio.Sig._SigEnum module, System.Type t);
		private delegate void ModuleRefreshHandler(string sModule);
		private delegate RennoRio.Forms.Transfer.TransferForm OpenTransferNewCallback(int type, RennoRio.Engine.Gescom.TransferEngine transferEngine, bool fromBouclage);
		private delegate void FileMenuExportHandler(RennoRio.Interfaces.IFileMenuExport form);
		private delegate RennoRio.Forms.Booking.BookingForm CreateBookingDelegate(string typeJournal, bool fromBouclage);
		private delegate void VatJournalHandler(string typeVatypeJournal);
		private delegate RennoRio.Forms.Inventory.InventoryForm CreateInventoryFormHandler(int type, RennoRio.Engine.Gescom.InventoryEngine inventoryEngine, bool fromBouclage);
		private delegate RennoRio.Forms.Sig.SigForm OpenSigFormHandler(string sModule, string id);
		private delegate void EditMenuDuplicateHandler(RennoRio.Interfaces.IEditMenuDuplicate form);
		private delegate void ShowInventoryParamCallback(int type);
		private delegate RennoRio.Forms.Booking.BookingForm OpenNumberedBookingHandler(int type, int num_ex, string journal, long piece, string dl_id, string uniqueIdForNextPrev);
		private delegate RennoRio.Forms.Action.ActionForm OpenActionHandler(RennoRio.Sig._SigEnum module, string id_sig, string id_actempl);
		private delegate void JournalActionHandler(string typeJournal);
		private delegate void ModuleReloadHandler(string sModule);
		private delegate void RefreshHandler();
		private delegate void SigCommandCallback(RennoRio.Forms.Sig.SigForm sigForm, string cmd);
	}
}

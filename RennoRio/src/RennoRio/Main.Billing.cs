/*
 * Opens billing windows for Main: new documents for a type and journal, existing documents found
 * by id, journal and piece, and the parameter form. Public entry points return early while
 * MovableStatic.Form is set, check thread and API rules, and, when hosted in VFP, marshal onto
 * ThreadMainForm with Invoke or BeginInvoke. Existing documents pass through ResolveBillingForm or
 * ResolveBillingFormByTypeName into CreateOrShowBillingForm. That method reuses a matching open
 * window, or else builds a BillingEngine and then a BillingForm. Form keys join the TypeVA text,
 * the numeric type and the journal.
 */
using System;
using System.Data;
using System.Windows.Forms;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.MovableControls.Tools;
using RennoRio;
using RennoRio.Engine.Gescom;
using static RennoRio.Engine.Gescom.Billing;
using MercatorController;

namespace RennoRio
{
	public partial class  Main : MercatorController.IMainRennoRio, System.IDisposable
	{
		
		/// <summary>
		/// Rebuilds the three inputs by slicing one joined string, so the split only lines up when
		/// typeVA is one character and type is a single digit.
		/// </summary>
		internal void  ShowBillingFromCommand (string  typeVA, int  type, string  journal, bool  flag)
		{
			if (MovableStatic.Form != null)
			{
				return;
			}
			// For example, typeVA "X", type 3 and journal "J1" give "X3J1". The first character is
			// parsed as the enum name, "3" becomes the type and "J1" the journal.
			string s = typeVA + type.ToString () + journal;
			TypeVAEnum typeVa = (TypeVAEnum)System.Enum.Parse (typeof(TypeVAEnum), s.Substring (0, 1));
			string dl = s.Substring (2);
			BillingEngine be = BillingEngine.CreateEngine(typeVa, System.Int32.Parse (s.Substring (1, 1)), dl, BillingEngine.ContextEnum.UserInterface);
			if (be.WorkingData == null) // si erreur
			{
				return;
			}

			// When hosted in VFP, BeginInvoke queues the form creation on ThreadMainForm and
			// returns without waiting, so this method ends before the form is shown.
			if (Globals.HostedInVfpFlag)
			{
				BillingCloseHandler storeParams = new BillingCloseHandler(this.ShowBillingFormInternal);
				IAsyncResult result = RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(storeParams, new object[] { s, be, flag });
			}
			else
			{
				this.ShowBillingFormInternal(s, be, flag);
			}
		}

		private void  ShowBillingFormInternal (string  key, RennoRio.Engine.Gescom.BillingEngine  billingEngine, bool  flag)
		{
			System.Enum.Parse (typeof(TypeVAEnum), key.Substring (0, 1));
			BillingForm b = new BillingForm(key, BillingFormMode.Normal, billingEngine, null);
			b.Show (Globals.iw);
		}

		private bool  CanShowBilling (RennoRio.Engine.Gescom.BillingEngine  billingEngine)
		{
			return true;
		}

		/// <summary>
		/// Unlike the engine overload below, this one also enforces the API option rule and
		/// subscribes to VisibleChanged once the form is shown.
		/// </summary>
		public RennoRio.Forms.Billing.BillingForm ShowBillingNewInThread(TypeVAEnum typeVA, int type, string journal)
		{
			if (Globals.HostedInVfpFlag)
			{
				// Hosted in VFP, the form may only be created on the thread whose id is held in
				// Globals.UIThreadId; any other thread gets an exception instead of a silent
				// marshal.
				if (System.Threading.Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId)
				{
					throw new ApplicationException("Creation BillingForm not thread safe");
				}
			}

			// In API mode, a form may only be created when OptionsValue contains the string-pool
			// entry read here; otherwise an exception is thrown.
			if (Globals.IsApiFlag)
			{
				if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(171249)))
				{
					throw new ApplicationException("CreateNewBilling in other assembly");
				}
			}

			if (MovableStatic.Form != null)
				return null;

			var be = RennoRio.Engine.Gescom.BillingEngine.CreateEngine(typeVA, type, journal, RennoRio.Engine.Gescom.BillingEngine.ContextEnum.UserInterface);
			if (be.WorkingData == null) // si erreur
			{
				return null;
			}

			// The form key has the same shape as the key built in ShowBillingFromCommand.
			var f = new RennoRio.Forms.Billing.BillingForm(typeVA.ToString() + type.ToString() + journal.ToString(), RennoRio.Forms.Billing.BillingClasses.BillingFormMode.Normal, be, null);

			f.Show(Globals.iw);

			f.SubscribeVisibleChanged();

			return f;
		}

		/// <summary>
		/// Takes an engine the caller already built, checks only the VFP thread rule,
		/// MovableStatic.Form and WorkingData, and does not subscribe to VisibleChanged.
		/// </summary>
		public RennoRio.Forms.Billing.BillingForm ShowBillingNewInThread(RennoRio.Engine.Gescom.BillingEngine  billingEngine)
		{
			if (Globals.HostedInVfpFlag)
			{
				if (System.Threading.Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId)
				{
					throw new System.ApplicationException ("Creation BillingForm not thread safe");
				}
			}

			if (RennoRio.MovableControls.Tools.MovableStatic.Form != null)
			{
				return null;
			}
			if (billingEngine.WorkingData == null) // si erreur
			{
				return null;
			}

			var f = new RennoRio.Forms.Billing.BillingForm (billingEngine.TypeVA.ToString () + billingEngine.Type.ToString () + billingEngine.Journal, RennoRio.Forms.Billing.BillingClasses.BillingFormMode.Normal, billingEngine, null);

			f.Show (Globals.iw);

			return f;
		}

		public void  ShowBillingExisting (string  typeVA, int  type, string  id, string  journal, long  piece)
		{
			this.ShowBillingExisting (typeVA, type, id, journal, piece, "", null);
		}

		public void  ShowBillingExisting (string  typeVA, int  type, string  id, string  journal, long  piece, string  dl_id)
		{
			this.ShowBillingExisting (typeVA, type, id, journal, piece, dl_id, null);
		}

		/// <summary>
		/// An empty dl_id from the shorter overloads means no lines get marked later in
		/// CreateOrShowBillingForm.
		/// </summary>
		public void  ShowBillingExisting (string  typeVA, int  type, string  id, string  journal, long  piece, string  dl_id, string  uniqueIdForNextPrev)
		{
			if (MovableStatic.Form != null)
				return;
			string key = type.ToString() + journal;

			if (Globals.HostedInVfpFlag)
			{
				// Invoke is synchronous, so the caller waits for the UI thread. The form it
				// returns is dropped, and callers of this method get nothing back either way.
				if (RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.InvokeRequired)
				{
					OpenBillingHandler storeParams = new OpenBillingHandler(this.ResolveBillingForm);
					object ret = RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.Invoke(storeParams, new object[] { typeVA, type, id, journal, piece, dl_id, uniqueIdForNextPrev });
					return;
				}
			}
			var f = this.ResolveBillingForm(typeVA, type, id, journal, piece, dl_id, uniqueIdForNextPrev);
		}

		private RennoRio.Forms.Billing.BillingForm  ResolveBillingForm (string  typeVA, int  type, string  id, string  journal, long  piece, string  dlId, string  uniqueIdForNextPrev)
		{
			// "9c" is renamed to "At" before Enum.Parse, which throws for any other text that does
			// not name a TypeVAEnum member.
			if (typeVA == "9c")
				typeVA = "At";

			return this.OpenBillingForm((RennoRio.Engine.Gescom.Billing.TypeVAEnum)System.Enum.Parse(typeof(TypeVAEnum), typeVA), type, id, journal, piece, dlId, uniqueIdForNextPrev, null, false, false);
		}

		/// <summary>
		/// Always passes isOri as false. Use ShowBillingExistingWithOri when isOri must be true.
		/// </summary>
		internal RennoRio.Forms.Billing.BillingForm  OpenBillingForm (TypeVAEnum  typeVA, int  type, string  id, string  journal, long  piece, string  dlId, string  uniqueIdForNextPrev, RennoRio.Forms.Billing.BillingForm  formToIgnore, bool  noShow, bool  openReadOnly)
		{
			return this.CreateOrShowBillingForm(typeVA, type, id, journal, piece, dlId, uniqueIdForNextPrev, false, formToIgnore, noShow, openReadOnly);
		}

		/// <summary>
		/// Scans every open form except formToIgnore for a Normal-mode BillingForm whose engine has
		/// the same Id, the same trimmed Journal and the same Piece. It activates the first match
		/// and returns true. Passing the form being replaced as formToIgnore stops it from matching
		/// itself.
		/// </summary>
		internal bool  ActivateOpenBillingForm (string  id, string  journal, long  piece, RennoRio.Forms.Billing.BillingForm  formToIgnore)
		{
			foreach (Form child in Application.OpenForms)
			{
				if (child != formToIgnore)
				{
					if (child is BillingForm)
					{
						BillingForm f = (BillingForm)child;
						if (f.Mode == RennoRio.Forms.Billing.BillingClasses.BillingFormMode.Normal)
						if (f.BillingEngine != null)
						{
							if (f.BillingEngine.Id == id)
							{
								if (f.BillingEngine.Journal.Trim() == journal.Trim())
								{
									if (f.BillingEngine.Piece == piece)
									{
										f.Activate();
										return true;
									}
								}
							}
						}
					}
				}
			}

			return false;
		}

		public RennoRio.Forms.Billing.BillingForm ShowBillingExistingInThread (RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA, int type, string id, string journal, long piece)
		{
			return ShowBillingExistingInThread (typeVA, type, id, journal, piece, null, null, false, false);
		}

		public RennoRio.Forms.Billing.BillingForm ShowBillingExistingInThread (RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA, int type, string id, string journal, long piece, string dl_id)
		{
			return ShowBillingExistingInThread (typeVA, type, id, journal, piece, dl_id, null, false, false);
		}

		public RennoRio.Forms.Billing.BillingForm ShowBillingExistingInThread (RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA, int type, string id, string journal, long piece, string dl_id, string uniqueIdForNextPrev, bool noShow, bool openReadOnly)
		{
			return ShowBillingExistingCore (typeVA, type, id, journal, piece, dl_id, uniqueIdForNextPrev, noShow, openReadOnly, false);
		}

		/// <summary>
		/// skipThreadCheck lets a caller that is already on the right thread skip the VFP thread
		/// rule. The API option rule and MovableStatic.Form still apply.
		/// </summary>
		internal RennoRio.Forms.Billing.BillingForm ShowBillingExistingCore(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA, int type, string id, string journal, long piece, string dlId, string uniqueIdForNextPrev, bool noShow, bool openReadOnly, bool skipThreadCheck)
		{
			if (Globals.HostedInVfpFlag)
			{
				if (!skipThreadCheck) {
				if (System.Threading.Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId)
				{
					throw new ApplicationException("Creation BillingForm not thread safe");
				}
					}
			}

			if (Globals.IsApiFlag)
			{
				if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(171249)))
				{
					throw new ApplicationException("CreateNewBilling in other assembly");
				}
			}

			if (MovableStatic.Form != null)
				return null;

			// A null id becomes "" before the search and the load, so matching in
			// ActivateOpenBillingForm compares strings.
			if (id == null)	id = "";
			
			var f = this.OpenBillingForm(typeVA, type, id, journal, piece, dlId, uniqueIdForNextPrev, null, noShow, openReadOnly);
			// A null result means an error, a blocked open, or an already open window that was
			// activated instead.
			if (f != null)
				f.SubscribeVisibleChanged();
			return f;
		}

		/// <summary>
		/// Same routing as ShowBillingExisting, but isOri is carried through to
		/// BillingEngine.CreateDocument.
		/// </summary>
		public void  ShowBillingExistingWithOri (string  typeVA, int  type, string  id, string  journal, long  piece, bool  isOri)
		{
			this.ShowBillingExistingWithOri (typeVA, type, id, journal, piece, "", null, isOri);
		}

		public void  ShowBillingExistingWithOri (string  typeVA, int  type, string  id, string  journal, long  piece, string  dl_id, string  uniqueIdForNextPrev, bool  isOri)
		{
			if (MovableStatic.Form != null)
				return;
			string key = type.ToString() + journal;

			if (Globals.HostedInVfpFlag)
			{
				if (RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.InvokeRequired)
				{
					OpenOriginalBillingHandler storeParams = new OpenOriginalBillingHandler(this.ResolveBillingFormByTypeName);
					object ret = RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.Invoke(storeParams, new object[] { typeVA, type, id, journal, piece, dl_id, uniqueIdForNextPrev, isOri });
					return;
				}
			}
			var f = this.ResolveBillingFormByTypeName(typeVA, type, id, journal, piece, dl_id, uniqueIdForNextPrev, isOri);
		}

		private RennoRio.Forms.Billing.BillingForm ResolveBillingFormByTypeName(string typeVA, int type, string id, string journal, long piece, string dlId, string uniqueIdForNextPrev, bool isOri)
		{
			if (typeVA == "9c")
				typeVA = "At";

			return this.CreateOrShowBillingForm((RennoRio.Engine.Gescom.Billing.TypeVAEnum)System.Enum.Parse(typeof(TypeVAEnum), typeVA), type, id, journal, piece, dlId, uniqueIdForNextPrev, isOri, null,false, false);
		}

		internal RennoRio.Forms.Billing.BillingForm  CreateOrShowBillingForm (TypeVAEnum typeVA, int type, string id, string journal, long piece, string dlId, string uniqueIdForNextPrev, bool isOri, RennoRio.Forms.Billing.BillingForm formToIgnore, bool noShow, bool openReadOnly)
		{
			// When the document is already open, that window is brought forward and null is
			// returned, so callers cannot tell this case from a failure.
			if (ActivateOpenBillingForm(id, journal, piece, formToIgnore)) return null;

			var be = BillingEngine.CreateDocument(typeVA, type, id, journal, piece, openReadOnly, BillingEngine.ContextEnum.UserInterface, isOri);
			if (be.WorkingData == null) // si erreur
			{
				return null;
			}

			if (!CanShowBilling(be))
			{
				return null;
			}

#region marquer commande en cours
			// If a line id is given, each LIGNES row whose DL_Id equals it, after
			// MercatorApi.Api.UnquoteSql, gets the flag column set to true.
			if (!string.IsNullOrEmpty(dlId))
			foreach (DataRow dr in be.LIGNES.Select(string.Format("DL_Id = '{0}'", MercatorApi.Api.UnquoteSql(dlId))))
			{
					dr["onus7xnpdphrgmquo54jhy5l98s9yyakf7"] = true;
				}
#endregion

			{
				// The key holds no id or piece, so every document of the same type and journal
				// shares it.
				BillingForm bf = new BillingForm((typeVA).ToString () + type.ToString () + journal, BillingFormMode.Normal, be, uniqueIdForNextPrev);
				// With noShow the form is built but not shown, and the caller gets it to show or
				// use later.
				if (!noShow)
					bf.Show (Globals.iw);

				// Runs after the marking and after the form is built, so those edits count as the
				// loaded state and not as pending changes.
				be.WorkingData.AcceptChanges();
		        return bf;
			}
		}

		/// <summary>
		/// typeVatypeJournal must have at least two characters. askDevice gets it with the second
		/// character removed; for example, "X3J1" becomes "XJ1". A false answer stops the open.
		/// </summary>
		public void  ShowBillingParam (string  typeVatypeJournal)
		{
			if (MovableStatic.Form != null)
				return;
			if (!MovableStatic.askDevice(typeVatypeJournal.Substring(0,1)+typeVatypeJournal.Substring(2), false))
				return;

			// Unlike ShowBillingExisting, hosting in VFP always goes through a synchronous Invoke,
			// whatever thread the call comes from.
			if (Globals.HostedInVfpFlag)
			{
				VatJournalHandler storeParams = new VatJournalHandler(this.ShowBillingParamForm);
				object ret = RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.Invoke(storeParams, new object[] { typeVatypeJournal });
			}
			else
			{
				this.ShowBillingParamForm(typeVatypeJournal);
			}
		}

		private void  ShowBillingParamForm (string  typeVatypeJournal)
		{
			// Param mode has no engine and no next/previous id, and the accent button is hidden.
			new BillingForm(typeVatypeJournal, BillingFormMode.Param, null, null){accentButton={Visible=false}}.Show(Globals.iw);
		}

		/// <summary>
		/// Hosted in VFP, the command is queued with BeginInvoke and runs later on ThreadMainForm;
		/// otherwise it runs at once on the calling thread.
		/// </summary>
		public void  BillingDo (string  cmd)
		{
			if (Globals.HostedInVfpFlag)
			{
				SendCommandHandler storeParams = new SendCommandHandler(this.BillingDoInternal);
				IAsyncResult result = RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(storeParams, new object[] { cmd });
				return;
			}
			this.BillingDoInternal(cmd);
		}

		private void  BillingDoInternal (string  cmd)
		{
			// Passes the command to HandleCommand with its flag argument set to false.
			this.HandleCommand(cmd, false);
		}
		
	}
}

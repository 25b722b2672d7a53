using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using MercatorController;

using RennoRio.MovableControls.Tools;
using ThreadTools = RennoRio.ComInteropSharedThead.Tools;
using RennoRio.Engine.Crm;
using RennoRio.Engine.Gescom;
using RennoRio.Sig;

using RennoRio.Forms.Sig;
using RennoRio.Forms.Action;
using RennoRio.Forms.Inventory;
using RennoRio.Forms.Transfer;

namespace RennoRio {

	/// <summary>
	/// Point d'entrée des formulaires d'Gescom
	/// </summary>
		
	public partial class Main: IMainRennoRio, IDisposable {

		#region ShowInventory

		#region ShowInventoryExistingInThread

		/// <summary>
		/// Show an exsisting inventory Form. <br/>
		/// <br/>
		/// Ne permettre l'accès aux données que dans la thread principale. <br/>
		/// S'assurer que l'on est bien appellé à partir de la  <br/>
		/// thread principale, sinon erreur (voir Globals.IsApiFlag) <br/>
		/// ou sinon appel à Thread.ShowExisting depuis serveur (voir Globals.HostedInVfpFlag) <br/>
		/// </summary>
		/// <param name="type">Type genre</param>
		/// <param name="id_doc">Nommage de second niveau de ce type</param>
		/// <param name="piece">Numéro de pièce</param> 
		/// <returns>Formulaire si créé</returns>
		public InventoryForm ShowInventoryExistingInThread(int type, string id_doc, long piece, string id) {
			
			// When hosted, the thread must be the one whose managed id is stored in
			// Globals.UIThreadId; any other thread gets an exception before any data is touched.
			if(Globals.HostedInVfpFlag) {
				if(System.Threading.Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId)
					throw new ApplicationException("ShowInventoryExistingInThread call from a non principal thread");
			}
			// In API mode the call is refused unless the options contain "ServerTcpBatch".
			if(Globals.IsApiFlag && (!Globals.OptionsValue.Contains("ServerTcpBatch"))) {
				throw new ApplicationException("Appel Thread.ShowExisting impossible depuis serveur");
			}
			// While MovableStatic.Form is set, no new form is opened and null is returned.
			if(MovableStatic.Form != null){
				return null;
			}
			// The result is used without a null check, so if OpenExistingInventoryForm returns
			// null, the next line throws.
			InventoryForm frm = OpenExistingInventoryForm(type, id_doc, piece, id, null);
			frm.SubscribeVisibleChanged();
			return frm;
			
		}
		#endregion ShowInventoryExistingInThread

		#region ShowInventoryParam

		/// <summary>
		/// Show a param inventory Form
		/// </summary>
		/// <param name="type">Type genre</param>
		public void ShowInventoryParam(int type) {
			
			if(MovableStatic.Form != null){
				return;
			}
			// askDevice is called with a key made of the method name and the type, for example
			// "ShowInventoryParam3" for type 3; if it returns false, nothing is opened.
			bool ok = MovableStatic.askDevice("ShowInventoryParam" + type.ToString(), false);
			if(!ok) return;
			
			if(Globals.HostedInVfpFlag) {
				// When hosted, the form is built through Invoke on ThreadMainForm so it is created
				// on that form's thread. The call waits until the form is shown.
				ShowInventoryParamCallback del = new ShowInventoryParamCallback(OpenInventoryParamForm);
				object retVal = ThreadTools.ThreadMainForm.Invoke(del, new object[] { type });
			}
			else {
				OpenInventoryParamForm(type);
			}
			
		}
		internal void OpenInventoryParamForm(int type) {
			InventoryForm frm = new InventoryForm(type, RennoRio.Forms.Inventory.InventoryClasses.InventoryFormMode.Param, null, null);
			// Param-mode forms hide their bottom bar.
			frm.bottomBar.Visible = false;
			frm.Show(Globals.iw);
		}
		#endregion ShowInventoryParam
		
		#endregion ShowInventory

		#region ShowTransfer

		#region ShowTransferExisting
		/// <summary>
		/// Ouvre une fiche de Transfert deja préalablement déjà en DataSource
		/// </summary>
		/// <param name="type">Type genre</param>
		/// <param name="id_doc">Nommage de second niveau de ce type</param>
		/// <param name="piece">Numéro de pièce</param>
		public void ShowTransferExisting(int type, string id_doc, long piece) {
			
			ShowTransferExisting(type, id_doc, piece, "", null);
			
		}
		public void ShowTransferExisting(int type, string id_doc, long piece, string id) {
			ShowTransferExisting(type, id_doc, piece, id, null);
		}
		/// <summary>
		/// Va après ouverture de la fiche de transfer, selectionner ce qui se trouve dans <br/>
		/// id. Est utile dans le cas de facturation de reliquat.
		/// </summary>
		/// <param name="type">Type genre</param>
		/// <param name="id_doc">Nommage de second niveau de ce type</param>
		/// <param name="piece">Numéro de pièce</param> 
		/// <param name="id">Liste des id de lignes à selectionner</param> 
		public void ShowTransferExisting(int type, string id_doc, long piece, string id, string uniqueIdForNextPrev) {

			// All the steps below are skipped while MovableStatic.Form is set.
			if(MovableStatic.Form != null) return;

			if(Globals.HostedInVfpFlag) {
				// The call is marshalled only when hosted and off the main form's thread; in every
				// other case it runs directly below. With Invoke, the form created on the other
				// thread is not returned here.
				if(ThreadTools.ThreadMainForm.InvokeRequired) {
					OpenTransferHandler del = new OpenTransferHandler(OpenTransferExisting);
					object retVal = ThreadTools.ThreadMainForm.Invoke(del, new object[] { type, id_doc, piece, id, uniqueIdForNextPrev });
					return;
				}
			}
			TransferForm frm = OpenTransferExisting(type, id_doc, piece, id, uniqueIdForNextPrev);

		}
		internal TransferForm OpenTransferExisting(int type, string id_doc, long piece, string reliquat, string uniqueIdForNextPrev) {
			return OpenTransferExisting(type, id_doc, piece, reliquat, uniqueIdForNextPrev, null);
		}
		internal TransferForm OpenTransferExisting(int type, string id_doc, long piece, string reliquat, string uniqueIdForNextPrev, TransferForm frmReuse) {
			// If a Normal-mode transfer form already shows the same id_doc and piece, that form is
			// brought to the front and no second one is opened. frmReuse is left out of the search
			// so a form being reused does not match itself.
			if(FindOpenTransferForm(id_doc, piece, frmReuse)) {
				return null;
			}
			
			TransferEngine engine = TransferEngine.OpenDocument(type, id_doc, piece, false, TransferEngine.ContextEnum.UserInterface);
			// If the document could not be opened, DocumentData is null and no form is shown.
			if(engine.DocumentData == null) return null;

			if(!string.IsNullOrEmpty(reliquat)) {
				// The reliquat string is a list of line ids dropped into an IN (...) filter; it is
				// passed through UnquoteSql first so a quote in it cannot break the filter
				// expression. Every matching line gets its "select" column set to true.
				DataRow[] rows = engine.LIGNES_D.Select(string.Format("id IN ({0}) ", MercatorApi.Api.UnquoteSql(reliquat)));
				foreach(DataRow row in rows) {
					row["select"] = true;
				}
			}
			
			TransferForm frm = new TransferForm(type, RennoRio.Forms.Transfer.TransferClasses.TransferFormMode.Normal, engine, uniqueIdForNextPrev);
			frm.Show(Globals.iw);
			// AcceptChanges runs after the form is shown, so the "select" flags set above, and any
			// changes the form makes while loading, are not seen as pending edits of the document.
			engine.DocumentData.AcceptChanges();
			return frm;
		}
		/// <summary>
		/// Returns true only for a Normal-mode TransferForm with an engine whose IdDoc and Piece
		/// both equal the arguments; that form is activated as a side effect. Param-mode forms and
		/// forms without an engine never match.
		/// </summary>
		internal bool FindOpenTransferForm(string id_doc, long piece, TransferForm frmReuse) {
				
			foreach(Form f in Application.OpenForms) {
				if(f != frmReuse) {
				if(f is TransferForm) {
					TransferForm frm = (TransferForm)f;
					if(frm.Mode == RennoRio.Forms.Transfer.TransferClasses.TransferFormMode.Normal) {
						if(frm.TransferEngine != null) {
							if(frm.TransferEngine.IdDoc == id_doc) {
								if(frm.TransferEngine.Piece == piece) {
									((Form)frm).Activate();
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
		#endregion ShowTransferExisting

		#region ShowTransferExistingInThread
		/// <summary>
		/// Ouvre une fiche de Transfert deja préalablement déjà en table <br/>
		/// <br/>
		/// Ne permettre l'accès aux données que dans la thread principale. <br/>
		/// S'assurer que l'on est bien appellé à partir de la  <br/>
		/// thread principale, sinon erreur (voir Globals.IsApiFlag) <br/>
		/// ou sinon appel à Thread.ShowExisting depuis serveur (voir Globals.HostedInVfpFlag) <br/>
		/// </summary>
		/// <param name="type">Type genre</param>
		/// <param name="id_doc">Nommage de second niveau de ce type</param>
		/// <param name="piece">Numéro de pièce</param> 
		/// <returns>Formulaire si créé</returns>
		public TransferForm ShowTransferExistingInThread(int type, string id_doc, long piece, string id) {
			
			if(Globals.HostedInVfpFlag) {
				if(System.Threading.Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId)
					throw new ApplicationException("ShowTransferExistingInThread call from a non principal thread");
			}
			// This is the same server-mode rule as in ShowInventoryExistingInThread, written as
			// nested ifs.
			if(Globals.IsApiFlag) {
				if(!Globals.OptionsValue.Contains("ServerTcpBatch")) {
					throw new ApplicationException("Appel Thread.ShowExisting impossible depuis serveur");
				}
			}
			if(MovableStatic.Form != null){
				return null;
			}

			TransferForm frm = OpenTransferExisting(type, id_doc, piece, id, null);
			// A null result means the document is already open elsewhere or could not be loaded,
			// so there is nothing to subscribe to.
			if(frm != null)
				frm.SubscribeVisibleChanged();
			
			return frm;
			
		}
		#endregion ShowTransferExistingInThread
		
		#region ShowTransferParam
		/// <summary>
		/// Show a param transfer Form
		/// </summary>
		/// <param name="type">Type genre</param>
		public void ShowTransferParam(int type) {
			
			if(MovableStatic.Form != null){
				return;
			}
			bool ok = MovableStatic.askDevice("ShowTransferParam" + type.ToString(), false);
			if(!ok) return;
			
			if(Globals.HostedInVfpFlag) {
				ShowTransferParamCallback del = new ShowTransferParamCallback(OpenTransferParamForm);
				object retVal = ThreadTools.ThreadMainForm.Invoke(del, new object[] { type });
			}
			else {
				OpenTransferParamForm(type);
			}
			return;
			
			
		}
		internal void OpenTransferParamForm(int type) {
			TransferForm frm = new TransferForm(type, RennoRio.Forms.Transfer.TransferClasses.TransferFormMode.Param, null, null);
			frm.bottomBar.Visible = false;
			frm.Show(Globals.iw);
		}
		#endregion ShowTransferParam
		
		#region ShowTransferNew

		/// <summary>
		/// Ouvre une nouvelle fiche de Transfert
		/// </summary>
		/// <param name="type">Type genre</param>
		public void ShowTransferNew(int type) {
			OpenTransferNew(type, false);
		}
		internal void OpenTransferNew(int type, bool supplierDelivery) {
			
			if(MovableStatic.Form != null){
				return;
			}
			
			TransferEngine.ContextEnum ctx  = TransferEngine.ContextEnum.UserInterface;
			// The supplier-delivery context is used only for the MSHOP application on the site
			// equal to SOC_t, and only when supplierDelivery is true; otherwise the engine is
			// created in the UserInterface context.
			if((Globals.ApplicationKind == MercatorAppl.MSHOP) && (Globals.NomSiteValue == Globals.SOC_t) ) {
				if(supplierDelivery) {
					ctx = TransferEngine.ContextEnum.MshopSupplierDelivery;
				}
			}
			TransferEngine engine =  TransferEngine.Create(type, ctx);
			// The engine is created on the calling thread, before any marshalling; only building
			// the form is moved to the main form's thread.
			if(engine.DocumentData == null) return;

			if(Globals.HostedInVfpFlag) {
				OpenTransferNewCallback del = new OpenTransferNewCallback(OpenTransferForm);
				// BeginInvoke does not wait: this method returns before the form exists, unlike
				// the Invoke used by the param forms.
				ThreadTools.ThreadMainForm.BeginInvoke(del, new object[] { type, engine, supplierDelivery });
			}
			else {
				OpenTransferForm(type, engine, supplierDelivery);
			}
			
		}
		
		private TransferForm OpenTransferForm(int type, TransferEngine engine, bool supplierDelivery) {
			
			TransferForm frm = new TransferForm(type, RennoRio.Forms.Transfer.TransferClasses.TransferFormMode.Normal, engine, null);
			frm.Show(Globals.iw);
			return frm;
		}

		#endregion ShowTransferNew

		#region ShowTransferNewInThread

		/// <summary>
		/// Show a new transfer Form in a thread using a specific TransferEngine based on this TransferEngine <br/>
		/// <br/>
		/// Ne permettre l'accès aux données que dans la thread principale. <br/>
		/// S'assurer que l'on est bien appellé à partir de la  <br/>
		/// thread principale, sinon erreur (voir Globals.IsApiFlag) <br/>
		/// ou sinon appel à Thread.ShowExisting depuis serveur (voir Globals.HostedInVfpFlag) <br/>
		/// </summary>
		public TransferForm ShowTransferNewInThread(TransferEngine transferEngine) {
			
			// This overload has no API/server-mode check, unlike ShowTransferNewInThread(int).
			if(Globals.HostedInVfpFlag) {
				if(System.Threading.Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId)
					throw new ApplicationException("ShowTransferNewInThread call from a non principal thread");
			}
			
			if(MovableStatic.Form != null){
				return null;
			}
			// An engine without document data opens no form and returns null.
			if(transferEngine.DocumentData == null)
				return null;
			
			return OpenTransferForm(transferEngine.Type, transferEngine, false);
			
		}
		
		/// <summary>
		/// Créé une nouvelle fiche de Transfert et ouvre la fiche dans la thread principale pour 
		/// assurer le bon fonctionnement des controles.<br/>
		/// Attend la fermeture de cette fiche pour quitter la methode.
		/// Les données peuvent etre manipulées dans cette methode.
		/// </summary>
		/// <param name="type">Type genre</param>
		/// <returns>Formulaire si créé</returns>
		public TransferForm ShowTransferNewInThread(int type) {
			
			if(Globals.HostedInVfpFlag) {
				if(System.Threading.Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId)
					throw new ApplicationException("ShowTransferExistingInThread call from a non principal thread");
			}
			if(Globals.IsApiFlag) {
				if(!Globals.OptionsValue.Contains("ServerTcpBatch")) {
					throw new ApplicationException("Appel Thread.ShowExisting impossible depuis serveur");
				}
			}
			
			if(MovableStatic.Form != null){
				return null;
			}
			TransferEngine engine = TransferEngine.Create(type, TransferEngine.ContextEnum.UserInterface);
			if(engine.DocumentData == null) return null;

			TransferForm frm = OpenTransferForm(type, engine, false);
			if(frm != null)
				frm.SubscribeVisibleChanged();

			return frm;
			
		}
		#endregion ShowTransferNewInThread

		#endregion ShowTransfer

		#region Event
		
		#region BaseFormCreating

		#region Event pour api
		/// <summary>
		/// Event subscribed in public to
		/// </summary>
		public event BaseFormCreatingEventHandler BaseFormCreating {
			add { baseFormCreatingHandler += value; }
			remove { baseFormCreatingHandler -= value; }
		}
		#endregion Event pour api
		#region Methode pour BaseFormCreating
		/// <summary>
		/// Process OnBaseFormCreating processing for Main.
		/// </summary>
		internal void RaiseBaseFormCreating(Form sender) {
			// The handler is read and invoked with no local copy, so a handler removed from
			// another thread between the check and the call could leave it null.
			if(this.baseFormCreatingHandler != null)
				this.baseFormCreatingHandler(this, new BaseFormCreatingEventArgs(sender));
		}
		#endregion Methode pour BaseFormCreating
		#endregion BaseFormCreating

		#region BeforeLogin

		#region Event pour api
		/// <summary>
		/// Event subscribed in public to
		/// </summary>
		public event BeforeLoginEventHandler BeforeLogin {
			add { beforeLoginHandler += value; }
			remove { beforeLoginHandler -= value; }
		}
		#endregion Event pour api

		#endregion BeforeLogin
		
		#region AfterLogin
		#region Event pour api
		/// <summary>
		/// Event subscribed in public to
		/// </summary>
		public event AfterLoginEventHandler AfterLogin {
			add { afterLoginHandler += value; }
			remove { afterLoginHandler -= value; }
		}
		#endregion Event pour api
		#endregion AfterLogin
		
		#endregion Event

		// =====================================================
		#region ShowActionNew in current module

		/// <summary>
		/// Show a new action form based on parameters passed in argument<br/>
		/// The top form must be a sigform in normal mode
		/// </summary>
		/// <param name="id_actempl">Id action template</param>
		public void ShowActionNew(string id_actempl) {
			
			// A form opens only when the top form is a SigForm in Normal mode with its filter
			// button hidden. The record code is read from the column named Letter1 + "_code".
			Form frm = this.WonTopForm();
			if(frm != null) {
				if(frm is SigForm) {
					SigForm sigFrm = (SigForm)frm;
					if(sigFrm.FormMode == RennoRio.Forms.Sig.SigClasses.SigFormMode.Normal) {
						if(!sigFrm.FilterButton.Visible) {
							this.ShowActionNew(sigFrm.SigData.Module.ToString(), sigFrm.DataSourceRow[sigFrm.SigData.Letter1 + "_code"].ToString(), id_actempl);
						}
					}
				}
			}
		}

		#endregion ShowActionNew in current module

		#region ShowActionNew

		/// <summary>
		/// Show a new action form based on parameters passed in argument<br/>
		/// </summary>
		/// <param name="sModule">id_sig module (Act, Com, ...)</param>
		/// <param name="id_sig">Id_sig</param>
		/// <param name="id_actempl">Id action template</param>
		public void ShowActionNew(string sModule, string id_sig, string id_actempl) {
			
			// TrimEnd keeps trailing padding in the module text from making Enum.Parse fail. An
			// empty text maps to _none, and any other unknown name throws.
			sModule = sModule.TrimEnd();
			_SigEnum module = _SigEnum._none;
			if(sModule != "") {
				module = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
			}
			// The module text is parsed before the MovableStatic.Form check, so an invalid module
			// throws even when no form would be opened.
			if(MovableStatic.Form != null) return;
			if(Globals.HostedInVfpFlag) {
				OpenActionHandler del = new OpenActionHandler(OpenActionNew);
				object retVal = ThreadTools.ThreadMainForm.Invoke(del, new object[] { module, id_sig, id_actempl });
			} 
			else {
				ActionForm frm = this.OpenActionNew(module, id_sig, id_actempl);
			}
			
		}
		internal ActionForm OpenActionNew(_SigEnum module, string id_sig, string id_actempl) {
			return OpenActionNew(module, id_sig, id_actempl, null);
		}
		internal ActionForm OpenActionNew(_SigEnum module, string id_sig, string id_actempl, Dictionary<string, object> acts) {
			ActionEngine engine = ActionEngine.CreateFromTemplate(module, id_sig, id_actempl, null, ActionEngine.ContextEnum.UserInterface);
			if(engine.DataContent == null) return null;

			if(acts != null) {
				foreach(KeyValuePair<string, object> item in acts) {
					// Each entry of acts overwrites or adds the ACTIONS field with that key, after
					// the template values are set and before the form is built.
					engine.ACTIONS[item.Key] = item.Value;
				}
			}

			// Substring(1) drops the first character of the template id and throws if the id is
			// empty.
			ActionForm frm = new ActionForm(id_actempl.Substring(1), RennoRio.Forms.Action.ActionClasses.ActionFormMode.Normal, engine, null);
			frm.Show(Globals.iw);
			return frm;
			
		}
		
		/// <summary>
		/// Show a new action form based on parameters passed in argument<br/>
		/// <br/>
		/// Ne permettre l'accès aux données que dans la thread principale. <br/>
		/// S'assurer que l'on est bien appellé à partir de la  <br/>
		/// thread principale, sinon erreur (voir Globals.IsApiFlag) <br/>
		/// ou sinon appel à Thread.ShowExisting depuis serveur (voir Globals.HostedInVfpFlag) <br/>
		/// </summary>
		/// <param name="module">id_sig module (Act, Com, ...)</param>
		/// <param name="id_sig">Id_sig</param>
		/// <param name="id_actempl">Id action template</param>
		public ActionForm ShowActionNewInThread(_SigEnum module, string id_sig, string id_actempl) {
			
			if(Globals.HostedInVfpFlag) {
				if(System.Threading.Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId)
					throw new ApplicationException("ShowActionNewInThread call from a non principal thread");
			}
			// The server-mode message here says ShowNew instead of ShowExisting; the condition is
			// the same as in the other InThread methods.
			if(Globals.IsApiFlag && (!Globals.OptionsValue.Contains("ServerTcpBatch"))) {
				throw new ApplicationException("Appel Thread.ShowNew impossible depuis serveur");
			}
			if(MovableStatic.Form != null) return null;
			ActionForm frm = this.OpenActionNew(module, id_sig, id_actempl);
			if(frm != null)
				frm.SubscribeVisibleChanged();
			return frm;
			
		}

		#endregion ShowActionNew

		#region ShowActionForGenerate
		
		/// <summary>
		/// Show automatic action template form on active sig form (lead, customer or prospect)
		/// </summary>
		public void ShowActionForGenerate() {
			
			Form frm = this.WonTopForm();
			if(frm != null) {
				if(frm is SigForm) {
					SigForm sigFrm = (SigForm)frm;
					if(sigFrm.FormMode == RennoRio.Forms.Sig.SigClasses.SigFormMode.Normal) {
						if(!sigFrm.FilterButton.Visible) {
							this.ShowActionForGenerate(sigFrm.SigData.Module.ToString());
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Show automatic action template form
		/// </summary>
		/// <param name="sModule">id_sig module (Act, Com, ...)</param>
		public void ShowActionForGenerate(string sModule) {
			
			sModule = sModule.TrimEnd();
			_SigEnum module = _SigEnum._none;
			if(sModule != "") {
				module = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
			}
			// A null result from ChooseAction means no template was chosen, and nothing happens.
			string id_actempl = this.ChooseAction(module);
			
			if(id_actempl == null) return;
			
			// Only templates whose id starts with "Act_Event" open an action form here; every
			// other template is handed to the host through the tunnel and this method returns,
			// even when no tunnel instance exists.
			if(!id_actempl.StartsWith("Act_Event")) {
				if(Globals.TunnelInstance != null) {
					// The tunnel is switched to BeginInvoke before DoCmd, so the host command is
					// queued rather than run while this call is still on the stack.
					Globals.TunnelInstance.UseBeginInvoke = true;
					// The command text is built for the host script; the template id is passed
					// through UnquoteFox before going inside the double quotes, so a quote in the
					// id cannot end the literal early.
					Globals.TunnelInstance.DoCmd(string.Format("Sig_Extern(\"{0}\", \"{1}\")", sModule, MercatorApi.Api.UnquoteFox(id_actempl)), true, true);
				}
				return;
			}
			
			if(MovableStatic.Form != null) return;
			
			if(Globals.HostedInVfpFlag) {
				OpenActionTemplateHandler del = new OpenActionTemplateHandler(OpenActionForGenerate);
				object retVal = ThreadTools.ThreadMainForm.Invoke(del, new object[] { module, id_actempl });
			}
			else {
				OpenActionForGenerate(module, id_actempl);
			}
			
		}
		private void OpenActionForGenerate(_SigEnum module, string id_actempl) {
			ActionEngine engine = ActionEngine.CreateFromTemplate(module, null, id_actempl, null, ActionEngine.ContextEnum.UserInterface);
			if(engine.DataContent == null) return;
			ActionForm frm = new ActionForm(id_actempl.Substring(1), RennoRio.Forms.Action.ActionClasses.ActionFormMode.Normal, engine, null);
			frm.Show(Globals.iw);
		}
		#endregion ShowActionForGenerate

		#region ShowActionExisting
		/// <summary>
		/// Show an existing act event form based on parameters passed in argument<br/>
		/// </summary>
		/// <param name="sModule">id_sig module (Act, Com, ...)</param>
		/// <param name="id_sig">Id_sig</param>
		/// <param name="id">Id internal</param>
		public void ShowActionExisting(string id, string sModule, string id_sig) {
			_SigEnum module = _SigEnum._none;
			if(sModule.TrimEnd() != "") {
				// The trimmed text is only used for the test; Enum.Parse gets the untrimmed
				// sModule, so padded input throws here, unlike ShowActionNew.
				module = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
			}
			ShowActionExisting(id, module, id_sig, null, null);
		}
		/// <summary>
		/// Show an existing act event form based on parameters passed in argument<br/>
		/// </summary>
		/// <param name="module">id_sig module (Act, Com, ...)</param>
		/// <param name="id_sig">Id_sig</param>
		/// <param name="id">Id internal</param>
		public void ShowActionExisting(string id, _SigEnum module, string id_sig) {
			ShowActionExisting(id, module, id_sig, null, null);
		}
		/// <summary>
		/// Show an existing act event form based on parameters passed in argument<br/>
		/// </summary>
		/// <param name="module">id_sig module (Act, Com, ...)</param>
		/// <param name="id_sig">Id_sig</param>
		/// <param name="id">Id internal</param>
		public void ShowActionExisting(string id, _SigEnum module, string id_sig, string uniqueIdForNextPrev, string last_base) {
			
			if(MovableStatic.Form != null) return;
			
			if(Globals.HostedInVfpFlag) {
				// The call is marshalled only when hosted and off the main form's thread. The
				// fifth argument, false, is passed to OpenActionForm on both paths.
				if(ThreadTools.ThreadMainForm.InvokeRequired) {
					OpenActionFormHandler del = new OpenActionFormHandler(OpenActionForm);
					object retVal = ThreadTools.ThreadMainForm.Invoke(del, new object[] { id, module, id_sig, uniqueIdForNextPrev, false, last_base });
					return;
				}
			}
			
			OpenActionForm(id, module, id_sig, uniqueIdForNextPrev, false, last_base);
			
		}

		#endregion ShowActionExisting

	}
}

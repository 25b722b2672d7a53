using System;

namespace RennoRio.Engine.Gescom {
	public partial class BillingEngine : IEngineGescom, RennoRio.Interfaces.IEngine, System.IDisposable, MercatorController.IBillingEngine {
		/// <summary>
		/// This is the main TransformUp function. It should allow the end user to choose a new billing document
		/// in which to tranform the current billing document. It will verify the file isn't saved, read only, and other things
		/// and then show AskJournal
		/// </summary>
		/// <returns>Will return True if TransformUp was successful and False if it failed and should stop.</returns>
		public bool TransformUp() {
			lastError = null;
			hasError = false;

			// Check if data table exists
			if (WorkingData == null) {
				lastError = "There is no DataTable to TransformUp";
				return false;
			}	
			else if ((!WorkingData.Tables.Contains("ENTETES" + typeVa)) || (!WorkingData.Tables.Contains("LIGNES" + typeVa)) || !WorkingData.Tables.Contains("PIEDS"))
			{
				lastError = "There is no DataTable to TransformUp";
				return false;
			}
						
			if (isClosed) {
				lastError = "Document not saved. TransformUp() did not proceed.\n";
				return false;
			}

			//	Check if Invoice is already transformed
			if (isReadOnly) {
				lastError = "Document already transformed. TransformUp was stopped.\n";
				return false;
			}

			// The web check throws instead of returning false, so callers see an exception rather
			// than lastError.
			if (MercatorApi.Api.IsWeb) {
				throw new System.ApplicationException("This function is not supported in the web version.");
			}

			//	Check if Invoice is Read Only
			if (IsLocked) {
				lastError = "Document is read-only, so it can't be transforemd. TransformUp was stopped.\n";
				return false;
			}
			// A disabled confirm button is treated the same as a read-only document.
			if ((billingForm != null) && (!billingForm.ConfirmButton.Enabled)) {
				lastError = "Document is read-only, so it can't be transforemd. TransformUp was stopped.\n";
				return false;
			}

			// A customer category is compared with the document currency; on a mismatch whose
			// looked-up level is at most Type, the user may confirm and the transform goes
			// straight to that category, skipping the journal dialog. Declining falls through to
			// the normal path.
			if (TypeVAP != Billing.TypeVAPEnum.Proforma) {
				if (signature.FieldList.ContainsKey(signature.Letter1 + "_TR1FAM")) {
					if (TIERS != null) {
						if (TIERS[signature.Letter1 + "_TR1FAM"].ToString() != "")
							if (TIERS[signature.Letter1 + "_TR1FAM"].ToString() != PIEDS["V_Devise"].ToString())
								if (MercatorController.xFunctions.xLookUpInt("PIEDS", "CA_VALEUR2", TIERS[signature.Letter1 + "_TR1FAM"].ToString(), "q.AttendreSaisie") <= Type)
									if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Attention : ", "Attention : ", "Attention : ") + TIERS[signature.Letter1 + "_TR1FAM"].ToString() + " est une catégorie tiers différente .\nVoulez vous continuer le transfert ?"))
										return TransformUp(TIERS[signature.Letter1 + "_TR1FAM"].ToString());
					}
				}
			}

			// With the option set, proforma documents use "@" and purchase documents "9" as the
			// pending marker; every other case passes an empty marker.
			bool devt = Globals.OptionsValue.Contains("Autres_DevtTrue_Uc_VNMTrue"
				) && TypeVAP == Billing.TypeVAPEnum.Proforma;
			string pend = (Globals.OptionsValue.Contains("Autres_DevtTrue_Uc_VNMTrue"
				) && TypeVAP == Billing.TypeVAPEnum.Purchase) ? "9" : devt ? "@" : "";

			string ret;
			// Handlers may cancel the transform or supply a target journal in ret, which then
			// bypasses the dialog.
			if (!RaiseInitiateTransform(TransformDirection.Up, pend, out ret)) {
				return false;
			}

			if (string.IsNullOrEmpty(ret)) {
				// The dialog starts one level below the current Type, except Type 7 which starts
				// at 4; for example Type 3 gives 2.
				_Dialogs.DialogAskPieceRet pc = Dialogs.AskJournal(_Divers.Iif_langue(Globals.Langue, "Cliquez sur 'Rajouter' afin de choisir un nouveau document selon la configuration des documents mis en place.\r\n\r\n" +
					"Choisissez les documents désirés et cliquez ensuite sur 'Quitter'. \r\n\r\nPuis sélectionnez le document dans lequel doit s'opérer la transformation en cliquant sur 'Valider'.", "Right click on a document to select a sub type, if this document type has a sub type.", "Right click on a document to select a sub type, if this document type has a sub type."),
					(_Dialogs.AskPieceEnum)Enum.Parse(typeof(_Dialogs.AskPieceEnum), TypeVA.ToString()), (Type == 7 ? 4 : Type - 1), true, pend, 1, (Type == 7 ? 4 : Type - 1));
				// A null result means the user closed the dialog without choosing, so the
				// transform stops.
				if (pc == null) return false;
				return TransformUp(pc.Journal);
			}
			else {
				return TransformUp(ret);
			}
		}
	}
}

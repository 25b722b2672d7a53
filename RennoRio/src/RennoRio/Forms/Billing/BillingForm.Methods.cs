/*
 * Handles the billing form's toolbar actions: saving, reverting, closing, moving to the previous
 * or next document, and deleting. Saving runs a chain of guards (validation, active tab, user
 * confirmation, payment preparation, permission) before SaveDocument. After a successful save it
 * recomputes which confirm and auto-pay buttons stay enabled, from the engine's footer row PIEDS.
 * Navigation saves or skips pending edits, parses the neighbour's pipe-separated key and opens
 * that document in a new form that replaces this one. Deletion checks locks, outstanding amounts
 * and IsDeletable, closes the form, removes the stored payment rows in one SQL transaction, then
 * refreshes other open forms.
 */
namespace RennoRio.Forms.Billing
{
    using Billing.BillingClasses;
    using Billing.BillingObjects;
    using BoutonsPro;
    using Engine.Gescom;
    using static Engine.Gescom.Billing;
    using GridPro;
    using MercatorApi;
    using MercatorHtml;
    using MercatorPayTerm;
    using MovableControls.Interfaces;
    using Properties;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using System.Windows.Forms;
    using _BaseClasses;

    public partial class BillingForm
    {
        /// <summary>
        /// Event traité lors du clic sur le bouton valider de l'entete d'une facture
        /// </summary>
        internal void OnSaveClick(object sender, EventArgs e)
        {
            // Read-only mode is left first and set back to true only after a successful save
            // further down.
            isReadOnlyMode = false;

            // Si la facture n'est pas valide, on ne fait rien
            if (!ValidateBeforeSave())
            {
                return;
            }

            // Up to PreparePayments, each guard simply returns, so a failed check leaves the form
            // enabled and needs no cleanup.
            if (!CheckActiveTab())
            {
                return;
            }

            // Si pas nouvelle facture on demande confirmation
            if (IsModified)
            {
                // Confirmation is asked only for an existing document with unconfirmed payments
                // outside silent mode; new documents and silent saves go straight on.
                if (!engine.IsNew && !PaymentsConfirmed && !isSilent)
                {
                    if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 9)))
                    {
                        return;
                    }
                }
            }

            // Controle avant prise en compte 
            if (!PreparePayments())
            {
                return;
            }

            IsSaving = true;
            Enabled = false;

            // The save runs only when there are edits or an action form is attached; otherwise
            // nothing is written.
            if (IsModified || actionForm != null)
            {
                if (!IsSaveAllowed())
                {
                    return;
                }

                bool valid = SaveDocument(true);
                if (valid)
                {
                    UpdateTitle();
                    isReadOnlyMode = true;

                    // Resetting PrepareState means the payments count as not yet prepared when the
                    // next save starts.
                    if (payments != null)
                    {
                        payments.PrepareState = Payments.PrepareEnum.NotYetPrepared;
                    }

                    // Once dirty tracking has been stopped after a save, the transformer control
                    // becomes usable.
                    if (isDirtyTracking)
                    {
                        isDirtyTracking = false;
                        transformer.Enabled = true;
                    }

                    // ConfirmButton needs a form type code above 1 and an editable engine; a
                    // formTypeCode of 1 leaves it disabled.
                    ConfirmButton.Enabled = (formTypeCode > 1) && !engine.isReadOnly;
                    // Auto-pay is offered only for an unnumbered document (Piece 0) whose footer
                    // FIRSTLINE is empty and whose form type code is below 4, and even then only
                    // if the engine is not read-only.
                    autoPayButton.Enabled = (engine.Piece == 0
                                             && engine.PIEDS["FIRSTLINE"].ToString() == "" && formTypeCode < 4)
                                                ? !engine.isReadOnly
                                                : false;
                    ConfirmAltButton.Enabled = !engine.isReadOnly && ((engine.Piece == 0) || (formTypeCode > 1));

                    // When the parameter "BillingForm_SetItemStateEval" plus TypeVA equals "True",
                    // the extra checks below are skipped and ConfirmAltButton keeps the state
                    // computed above.
                    if (Globals.ParamsMap.ContainsKey("BillingForm_SetItemStateEval" + engine.TypeVA)
                        && Globals.ParamsMap["BillingForm_SetItemStateEval" + engine.TypeVA] == "True")
                    {
                        // Do nothing
                    }
                    else
                    {
                        // For types 2 and 3, ConfirmAltButton is switched off if any pay term
                        // column present in the footer holds something other than "" or "0", or if
                        // NUM_REPE is non-zero; a pay term column holding "12.5" disables it.
                        if (engine.Type == 2 || engine.Type == 3)
                        {
                            foreach (string payment in PayTerm.AllPayTerms)
                            {
                                if (engine.PIEDS.Table.Columns.Contains(payment))
                                {
                                    if (engine.PIEDS[payment].ToString() != "")
                                    {
                                        if (engine.PIEDS[payment].ToString() != "0")
                                        {
                                            ConfirmAltButton.Enabled = false;
                                        }
                                    }
                                }
                            }
                            if (engine.PIEDS.Table.Columns.Contains("NUM_REPE"))
                            {
                                if (Convert.ToInt16(engine.PIEDS["NUM_REPE"]) != 0)
                                {
                                    ConfirmAltButton.Enabled = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A failed save shows a message only when the engine recorded an error.
                    if (engine.hasError)
                    {
                        Dialogs.Stop(engine.LastError);
                    }
                }
            }
        }

        /// <summary>
        /// Event lors du clic sur le bouton fermer
        /// </summary>
        private void OnCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Event lors du clic sur le bouton annuler
        /// </summary>
        private void OnRevertClick(object sender, EventArgs e)
        {
            // Without edits there is nothing to undo; with edits the user must confirm first.
            if (!IsModified)
            {
                return;
            }

            if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
            {
                return;
            }

            // RejectChanges restores the data to its last accepted state, and every movable
            // control then re-reads it through OnAfterRead so the screen shows the restored
            // values.
            engine.WorkingData.RejectChanges();

            foreach (Control control in MovableControls.Values)
            {
                var movablecontrol = (IMovableControl)control;
                movablecontrol.OnAfterRead(new EventArgs());
            }
        }

        /// <summary>
        /// Facture précédente
        /// </summary>
        private void OnPrevClick(object sender, EventArgs e)
        {
            NavigateRecord(NextPrevDir.Prev);
        }

        /// <summary>
        /// Facture suivante
        /// </summary>
        private void OnNextClick(object sender, EventArgs e)
        {
            NavigateRecord(NextPrevDir.Next);
        }

        private void NavigateRecord(NextPrevDir dir)
        {
            // Navigation needs a listing directory; without one the previous and next buttons do
            // nothing.
            if (string.IsNullOrEmpty(pendingDirectory))
            {
                return;
            }

            // On sauve si nécessaire
            if (IsModified)
            {
                // Answer 3 cancels navigation, and answer 1 saves first and stops if that save
                // fails; any other answer moves on without saving.
                int res = Dialogs.AnswerYesNoCancel(Api.Iif_langue(Globals.Langue, 9));

                if (res == 3)
                {
                    return;
                }
                if (res == 1
                    && !engine.Save())
                {
                    return;
                }
            }

            // The accent button configuration is saved before this form is replaced.
            accentButton.save_config();

            bool invoiceFound = false;
            string nextInvoicePK;

            // Directories starting with "AFF" are queried as affaires; that call does not set
            // invoiceFound, so it stays false and the next form opens modelessly below.
            if (pendingDirectory.StartsWith("AFF"))
            {
                nextInvoicePK = Globals.MainInstance.QueryNextPrevAffaire(pendingDirectory, dir, "Affaire");
            }
            else
            {
                nextInvoicePK = Globals.MainInstance.QueryNextPrevRecord(pendingDirectory, dir, BackgroundRequeteType.CACHE_TABLE_STANDARD, out invoiceFound);
            }

            if (nextInvoicePK == "")
            {
                return;
            }

            // The key holds pipe-separated fields: index 1 the TypeVA name, 2 the type, 3 the
            // journal, 4 the code, 5 the piece and, with 8 fields, index 6 the from-temp flag. A
            // key of any other length is ignored.
            string[] nextPKPart = nextInvoicePK.Split('|');

            if (nextPKPart.Length == 7 || nextPKPart.Length == 8)
            {
                var nextTypeVA = (TypeVAEnum)Enum.Parse(typeof(TypeVAEnum), nextPKPart[1]);
                int nextType = int.Parse(nextPKPart[2]);
                string nextJournal = nextPKPart[3];
                string lcodeTILIBRE = nextPKPart[4];
                var nextPiece = Int64.Parse(nextPKPart[5]);
                var nextFromTemp = false;

                if (nextPKPart.Length == 8)
                {
                    nextFromTemp = Boolean.Parse(nextPKPart[6]);
                }

                // If ActivateOpenBillingForm returns true, no new form is created for the target
                // document.
                if (Globals.MainInstance.ActivateOpenBillingForm(lcodeTILIBRE, nextJournal, nextPiece, null))
                {
                    return;
                }

                // même principe de modal pour afficher la fenetre suivante
                bool modal = Modal && engine.isReadOnly;

                BillingEngine oNewBilling = BillingEngine.CreateDocument(nextTypeVA, nextType, nextJournal, lcodeTILIBRE,
                                                                  nextPiece, modal, BillingEngine.ContextEnum.UserInterface, nextFromTemp);

                // A null WorkingData means the document was not loaded, and navigation stops
                // without a message.
                if (oNewBilling.WorkingData != null)
                {
                    var newForm = new BillingForm(string.Concat(nextTypeVA, nextType, lcodeTILIBRE), BillingFormMode.Normal, oNewBilling, pendingDirectory, true);

                    // AcceptChanges makes the freshly loaded values the baseline, so a later
                    // revert through RejectChanges returns to them.
                    oNewBilling.WorkingData.AcceptChanges();
                    newForm.Size = Size;

                    // When hosted, the host screen's rectangle is subtracted; for example Location
                    // (300,200) with the rectangle at (100,50) gives (200,150).
                    if (!Globals.HostedInVfpFlag)
                    {
                        newForm.Location = Location;
                    }
                    else
                    {
                        System.Drawing.Rectangle rc = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
                        newForm.Location = new System.Drawing.Point(Location.X - rc.X, Location.Y - rc.Y);
                    }

                    // When invoiceFound is false, the new form is shown modelessly and this one
                    // closes marked as saved.
                    if (!invoiceFound)
                    {
                        newForm.Show(Globals.ScreenWindow);
                        Saved = true;
                        Close();
                    }
                    else
                    {
                        // Si on est en modal, la fenetre ne peut pas s'ouvrir tant que celle ci n'a pas été fermée
                        // d'où le processus suivant qui permet de venir fermer cette fenetre puis d'ouvrir la seconde en modal
                        Close();
                        // The new form travels in the timer's Tag, and OnDeferredShow takes it
                        // from there.
                        TimerOneShot tosTrans = new TimerOneShot(OnDeferredShow, newForm);
                    }
                }
            }
        }

        private void OnDeferredShow(object sender, EventArgs e)
        {
            // The sender is the one-shot timer created in NavigateRecord; the form opens as a
            // modal dialog over the main screen window, and its result is not used.
            TimerOneShot to = (TimerOneShot)sender;
            var invoiceForm = (BillingForm)to.Tag;
            DialogResult res = invoiceForm.ShowDialog(Globals.ScreenWindow);
        }

        /// <summary>
        /// Permet de savoir si la pièce peut être supprimée
        /// </summary>
        /// <returns></returns>
        internal bool IsDeletable()
        {
            // Deletable when (A) the type is 4, or the type is not 1 and the repe number is zero
            // on this document and, if linked rows exist, on the first of them; and (B) the
            // display parameter is missing, equals "True", or the document has no non-zero values.
            // Failing that, types 4 and 6 are still deletable, so type 4 always is and type 1
            // never is.
            int type = engine.Type;
            var i_num_repe = Convert.ToInt32(engine.PIEDS[SoucheBillingDesc.c_num_repe]);
            string affichage = (engine.TypeVA == TypeVAEnum.Sale ? DisplayDescription.c_affregpe_out : DisplayDescription.c_affregpe_in);
            // Only the first linked footer row's repe number is checked.
            bool hasLinkedFactures = engine.PIEDS2 != null && engine.PIEDS2.Count > 0;
            int i_num_repe2 = -1;

            if (hasLinkedFactures)
            {
                i_num_repe2 = Convert.ToInt32(engine.PIEDS2[0][SoucheBillingDesc.c_num_repe]);
            }

            // For example, type 2 with NUM_REPE 0, no linked rows, the parameter set to "False"
            // and a non-zero amount fails (B) and returns false.
            if ((type == 4 || (type != 1 && ((!hasLinkedFactures && i_num_repe == 0) || (hasLinkedFactures && i_num_repe == 0 && i_num_repe2 == 0))))
                && (!Globals.ParamsMap.ContainsKey(affichage) || Globals.ParamsMap[affichage] == "True" || !engine.HasAnyNonZeroValue()))
            {
                return true;
            }
            else
            {
                if (type == 6 || type == 4)
                {
                    return true;
                }
            }

            return false;
        }

        public void EditMenuDelete()
        {
            var isnew = false;

            // A piece of 0 marks an unsaved document: the lock and amount checks are skipped, and
            // no confirmation or database delete follows.
            if (engine.Piece == 0)
            {
                isnew = true;
            }
            else
            {
                // A read-only or multi-user locked document cannot be deleted. For type 1, neither
                // can any piece other than the one held in SEQUENC.
                if (engine.DataReadOnly || engine.multiUserLocked
                    || ((engine.Piece != Convert.ToInt64(engine.SEQUENC[SoucheBillingDesc.c_piece])) && (engine.Type == 1)))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, 1035, 2412, 3510));
                    return;
                }

                // With automatic installments, a type 2 document whose net to pay is not zero
                // after rounding to NDec decimals is refused; with NDec 2, a value of 0.004 rounds
                // to 0 and passes.
                if (engine.AutoInstallmentAvaible && engine.Type == 2)
                {
                    if (Math.Round(Convert.ToDouble(engine.PIEDS[AddColComplementary.c_net_a_payer]), engine.NDec) != 0)
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, 3199, 3307, 3512)
                                     + "\r\n"
                                     + _Divers.Iif_langue(Globals.Langue, 1047, 2424, 3522));

                        return;
                    }
                }
                // With automatic installments, a type 3 document with intgreg set is refused when
                // the MDR_CONTREXP field exists and is non-zero after rounding to NDec decimals.
                if (engine.AutoInstallmentAvaible)
                {
                    if (engine.Type == 3)
                    {
                        if (Convert.ToBoolean(engine.PIEDS[AddColComplementary.c_intgreg]))
                        {
                            if (engine.billing.FieldListPieds.ContainsKey("MDR_CONTREXP"))
                            {
                                if (Math.Round(Convert.ToDouble(engine.PIEDS["MDR_CONTREXP"]),
                                               engine.NDec) != 0)
                                {
                                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, 3299, 3406, 3523)
                                                 + "\r\n"
                                                 + _Divers.Iif_langue(Globals.Langue, 1047, 2424, 3522));

                                    return;
                                }
                            }
                        }
                    }
                }

                // From version 830 on, a type 1 deletion is refused when the current user's
                // aver_supp flag is set.
                if (Globals.VersionNumber >= 830)
                {
                    if (engine.Type == 1)
                    {
                        if (Convert.ToBoolean(Globals.CurrentUser[UserDesc.c_aver_supp]))
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, 1435, 1920, 2141));

                            return;
                        }
                    }
                }
            }

            // Even a deletable document is refused while it still has non-zero values, with a sale
            // or purchase message; only documents without non-zero values get past this point.
            if (IsDeletable())
            {
                if (engine.HasAnyNonZeroValue())
                {
                    if (engine.TypeVA == TypeVAEnum.Sale)
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, 4215, 4340, 4445));
                    }
                    else
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, 4556, 4692, 4793));
                    }
                    return;
                }
            }
            else
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, 1035, 2412, 3510));
                return;
            }

            // The normal closing handler runs with a fresh UserClosing event, so it can cancel the
            // delete.
            var args = new FormClosingEventArgs(CloseReason.UserClosing, false);
            HandleFormClosing(this, args);
            if (args.Cancel)
            {
                return;
            }

            if (!isnew)
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, 1046, 2423, 3521)))
                {
                    return;
                }
            }

            // The form is closed before the database delete, so the SQL work below runs after it
            // has gone.
            Saved = true;
            Close();

            if (isnew)
            {
                return;
            }

            // A null connection ends the method with nothing deleted, even though the form is
            // already closed.
            var conn = new MercatorSqlConnection(Globals.RepDataValue, true);
            if (conn.Connection == null)
            {
                return;
            }

            bool bSucceeded = false;

            using (SqlTransaction trans = conn.Connection.BeginTransaction())
            {
                // On supprime à la main les anciens payements
                var sSQL = new StringBuilder();
                // Stored payment rows for this document are matched on id, journal and piece. On
                // success the transaction commits, on failure it rolls back, and in both cases the
                // connection is closed.
                sSQL.AppendFormat("DELETE FROM SL_PAYEAVE WHERE IdFactureReferenceVA = @IdFactureReferenceVA AND "
                                  + "JournalReferenceVA = @JournalReferenceVA AND PieceReferenceVA = @PieceReferenceVA",
                                  engine.TypeVA.ToString().ToLower());
                using (var deleteCommand = new SqlCommand(sSQL.ToString(), conn.Connection, trans))
                {
                    deleteCommand.Parameters.Add("@IdFactureReferenceVA", SqlDbType.Char).Value = engine.Id;
                    deleteCommand.Parameters.Add("@JournalReferenceVA", SqlDbType.Char).Value = engine.Journal;
                    deleteCommand.Parameters.Add("@PieceReferenceVA", SqlDbType.Decimal).Value = engine.Piece;

                    if (!Api.SqlExec(deleteCommand))
                    {
                        Api.SafeRollback(trans);
                    }
                    else
                    {
                        trans.Commit();
                        bSucceeded = true;
                    }
                }

                conn.Connection.Close();
                conn.Connection.Dispose();
            }

            // Other forms are refreshed only when the delete committed.
            if (bSucceeded)
            {
                RefreshAfterDelete();
            }
        }

        internal void RefreshAfterDelete()
        {
            // Open forms tied to the engine's TypeVAP are refreshed so they no longer show the
            // deleted document.
            RefreshOpenForms(engine.TypeVAP);
        }
    }
}

/*
 * Handles leaving the customer/supplier and delivery-customer text boxes on the billing form, and
 * keeps the rest of the document in line with the new value. A changed value goes to
 * BillingEngine, which loads the matching row into WorkingData. The handler then reads that row
 * back to update the linked label, may ask before changing a document whose VAT regime is already
 * calculated, and fills the delivery customer. It can also start a document transformation, which
 * is queued on a TimerOneShot and carried out later by OnTransformTimerElapsed. Each leave handler
 * finishes by storing the accepted text as TextWhenEnter and refreshing dependent expressions
 * through AfterLeaveControl.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Management;
using System.Data;
using RennoRio.BoutonsPro;
using DevComponents.DotNetBar;
using RennoRio.Engine.Gescom;
using MercatorApi;

namespace RennoRio.Forms.Billing
{
    public partial class BillingForm : RennoRio._BaseClasses.BaseForm, RennoRio.MovableControls.Interfaces.IFormForMovableControls, RennoRio.Interfaces.IEditMenuDelete, RennoRio.Interfaces.IEditMenuNewDuplicateDelete, RennoRio.Interfaces.IExchangeEmit, RennoRio.Interfaces.IPrintableForm
    {
        #region ---------------------- Events -------------------------------------------

        /// <summary>
        /// Runs only when the text differs from the value stored on entry. Afterwards TextWhenEnter
        /// is overwritten with the final text, so the next leave without edits does nothing.
        /// Passing a null EventArgs selects a shorter path that only refreshes the label from the
        /// loaded row, with no prompts, delivery update or transformation.
        /// </summary>
        internal void OnBillingFieldLeave(object sender, EventArgs e)
        {
            RennoRio.MovableControls.MovableTextBox mtb = (RennoRio.MovableControls.MovableTextBox)sender;
            if (mtb.Text != mtb.TextWhenEnter)
            {
                // When ApplyCustomerSupplier returns false, the typed text is kept as it is and
                // only TextWhenEnter and the expression refresh below are updated.
                if (BillingEngine.ApplyCustomerSupplier(mtb.Text, true))
                {
                    bool applied = false;
                    // Null EventArgs marks a call made from code rather than from the control's
                    // Leave event. In that case only the label is synced, using the
                    // Letter1-prefixed LIB and CODEAST columns of the first loaded row.
                    if (e == null)
                    {
                        if (BillingEngine.WorkingData.Tables.Contains(BillingEngine.signature.Module.ToString()))
                        {
                            DataRow cs = BillingEngine.WorkingData.Tables[BillingEngine.signature.Module.ToString()].Rows[0];
                            mtb.labelTargetSig.UpdateContent(cs[BillingEngine.signature.Letter1 + "LIB"].ToString(), cs[BillingEngine.signature.Letter1 + "CODEAST"].ToString());
                            applied = true;
                        }
                    }
                    // Reached for a real Leave event, or for a null-args call whose module table
                    // was not loaded. A blank entry or a missing or empty table leaves applied
                    // false, and the box is cleared further down.
                    if (!applied && mtb.Text.TrimEnd() != "")
                    {
                        if (BillingEngine.WorkingData.Tables.Contains(BillingEngine.signature.Module.ToString()))
                        {
                            if (BillingEngine.WorkingData.Tables[BillingEngine.signature.Module.ToString()].Rows.Count > 0)
                            {
                                // The returned value is only compared with the literal "always".
                                // Any other value skips both regime confirmation prompts.
                                string isQuestionIfRegime = BillingEngine.GetParameterValue();

                                // Sale side: asks only when a footer regime row exists, its LPMLIB
                                // label differs from the trimmed text, and the document total
                                // incl. tax is non-zero after rounding to 5 decimals. For example,
                                // a total of 0.000001 rounds to 0 and gives no prompt.
                                if (BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
                                    if (BillingEngine.PIEDS2 != null)
                                        if (BillingEngine.PIEDS2[0]["LPMLIB"].ToString() != mtb.Text.TrimEnd())
                                            if (Math.Round(Convert.ToDouble(BillingEngine.PIEDS["PEY_TOTALDOCTTC"]), 5) != 0)
                                                if (isQuestionIfRegime == "always")
                                                    if (!Dialogs.AnswerYesNo(String.Format(_Divers.Iif_langue(Globals.Langue, "Changer le regime TVA ?\r\r Déjà calculé pour un regime TVA de type '{0}' !", "¿Cambiar el regime TVA ?\r\r Ya calculado para un regime TVA de tipo '{0}' !", "Change TVA regime ?\r\rAlready calculated for a TVA regime in '{0}' !"), BillingEngine.PIEDS2[0]["LPMLIB"])))
                                                    {
                                                        // Answering no restores the entry text and label and
                                                        // returns at once. TextWhenEnter is not updated and
                                                        // AfterLeaveControl is not called on this path.
                                                        mtb.Text = mtb.TextWhenEnter;
                                                        mtb.labelTargetSig.UpdateContent(mtb.TextWhenEnter);
                                                        return;
                                                    }

                                // Purchase side mirrors the sale check, using the LPMLI2 column in
                                // place of LPMLIB.
                                if (BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
                                    if (BillingEngine.PIEDS2 != null)
                                        if (BillingEngine.PIEDS2[0]["LPMLI2"].ToString() != mtb.Text.TrimEnd())
                                            if (Math.Round(Convert.ToDouble(BillingEngine.PIEDS["PEY_TOTALDOCTTC"]), 5) != 0)
                                                if (isQuestionIfRegime == "always")
                                                    if (!Dialogs.AnswerYesNo(String.Format(_Divers.Iif_langue(Globals.Langue, "Changer le regime TVA ?\r\r Déjà calculé pour un regime TVA de type '{0}' !", "¿Cambiar el regime TVA ?\r\r Ya calculado para un regime TVA de tipo '{0}' !", "Change TVA regime ?\r\rAlready calculated for a TVA regime in '{0}' !"), BillingEngine.PIEDS2[0]["LPMLI2"])))
                                                    {
                                                        mtb.Text = mtb.TextWhenEnter;
                                                        mtb.labelTargetSig.UpdateContent(mtb.TextWhenEnter);
                                                        return;
                                                    }

                                // The first row of the module table is the customer/supplier
                                // record read by every later step of this branch.
                                DataRow cs = BillingEngine.WorkingData.Tables[BillingEngine.signature.Module.ToString()].Rows[0];
                                ShowRowWaitMessage(BillingEngine.signature, cs);

                                // Sale only. The delivery customer is replaced only when it is
                                // empty or still equals the previous customer code, so a delivery
                                // customer chosen separately is not overwritten. The customer's
                                // LG_ADR1 value is used as the new delivery code.
                                if (BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
                                    if (BillingEngine.PIEDS.Table.Columns.Contains("PEYCLI_LIV"))
                                        if (BillingEngine.PIEDS["PEYCLI_LIV"].ToString() == String.Empty || BillingEngine.PIEDS["PEYCLI_LIV"].ToString() == mtb.TextWhenEnter)  // ne pas ecraser
                                            if (BillingEngine.ApplyCliLiv(cs["LG_ADR1"].ToString()))
                                            {
                                                // Only the first control bound to PEYCLI_LIV is
                                                // refreshed. Its label is cleared when ApplyCliLiv
                                                // produced no CLIENT_LIVRAISON table.
                                                List<Control> lmc = FindMovableControlsBySource("PEYCLI_LIV");
                                                if (lmc.Count > 0)
                                                {
                                                    RennoRio.MovableControls.MovableTextBox mtb_liv = (RennoRio.MovableControls.MovableTextBox)lmc[0];
                                                    if (BillingEngine.WorkingData.Tables.Contains("CLIENT_LIVRAISON"))
                                                    {
                                                        mtb_liv.labelTargetSig.UpdateContent(BillingEngine.WorkingData.Tables["CLIENT_LIVRAISON"].Rows[0]["LG_ADR1"].ToString(), BillingEngine.WorkingData.Tables["CLIENT_LIVRAISON"].Rows[0]["LG_ADR0"].ToString());
                                                    }
                                                    else
                                                    {
                                                        mtb_liv.labelTargetSig.UpdateContent("", "");
                                                    }
                                                }
                                            }

                                // Set as soon as the user accepts the journal change, even if the
                                // lookup then fails. This keeps the BL transformation prompts
                                // below from running on the same leave.
                                bool journalSwitched = false;
                                // Requires the signature to define the Letter1-prefixed FLDTOURNEE
                                // field, a non-empty value for it on the customer, a new document
                                // of Type 4 or below, and a journal different from the current
                                // one.
                                if (BillingEngine.signature.FieldList.ContainsKey(BillingEngine.signature.Letter1 + "FLDTOURNEE"))
                                    if (cs[BillingEngine.signature.Letter1 + "FLDTOURNEE"].ToString() != "") // saut de fiche
                                        if (BillingEngine.Type <= 4 && BillingEngine.isNew)
                                            if (BillingEngine.Journal != cs[BillingEngine.signature.Letter1 + "FLDTOURNEE"].ToString())
                                            {
                                                String message = _Divers.Iif_langue(Globals.Langue, "Transformer ce document en '", "Convertir este documento en '", "Transform this document to '") + cs[BillingEngine.signature.Letter1 + "FLDTOURNEE"].ToString() + _Divers.Iif_langue(Globals.Langue, "' prioritaire sur '", "' prioritaridad sobre '", "' priority on '") + BillingEngine.Journal + "' ?";
                                                if (Dialogs.AnswerYesNo(message))
                                                {
                                                    journalSwitched = true;
                                                    String journal = cs[BillingEngine.signature.Letter1 + "FLDTOURNEE"].ToString();
                                                    // Reads GP2_TYPEFLUX for the journal from GESCOM2,
                                                    // matching on GP2_CODEJOS. A result of 0 is treated
                                                    // as an unknown document type.
                                                    int fdj_type = MercatorController.xFunctions.xLookUpInt("GESCOM2",
                                                                                                            "GP2_TYPEFLUX",
                                                                                                            journal,
                                                                                                            "GP2_CODEJOS",
                                                                                                            "Le code du journal de saut de fiche n'existe pas.");

                                                    // The journal's document type is compared with the
                                                    // current Type to pick the direction. For example,
                                                    // with Type 3, a journal of type 2 queues Up, type 3
                                                    // queues Equal and type 4 queues Down, each carrying
                                                    // the journal code.
                                                    if (fdj_type == 0)
                                                    {
                                                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le type de document du journal de saut de fiche n'existe pas.", "El documento de tipo del diario de cierre no existe.", "The document type of the journal code of closure doesn't exist."));
                                                    }
                                                    else if (fdj_type < BillingEngine.Type)
                                                    {
                                                        // The direction and journal travel in the timer's
                                                        // Tag as a two-element array.
                                                        // OnTransformTimerElapsed reads that Tag, so the
                                                        // transformation runs outside this leave handler.
                                                        RennoRio._BaseClasses.TimerOneShot toswt = new RennoRio._BaseClasses.TimerOneShot(new EventHandler(OnTransformTimerElapsed), new object[] { BillingEngine.TransformDirection.Up, journal });
                                                    }
                                                    else if (fdj_type == BillingEngine.Type)
                                                    {
                                                        RennoRio._BaseClasses.TimerOneShot toset = new RennoRio._BaseClasses.TimerOneShot(new EventHandler(OnTransformTimerElapsed), new object[] { BillingEngine.TransformDirection.Equal, journal });
                                                    }
                                                    else if (fdj_type > BillingEngine.Type)
                                                    {
                                                        RennoRio._BaseClasses.TimerOneShot tosdt = new RennoRio._BaseClasses.TimerOneShot(new EventHandler(OnTransformTimerElapsed), new object[] { BillingEngine.TransformDirection.Down, journal });
                                                    }
                                                }
                                            }

                                // Type 1 without a journal switch: offers a transformation only
                                // when the DI sequence is set, differs from the customer's BINVOBY
                                // value, the customer has ITRANSFORD set, LOCKTRANSFDOC is false,
                                // and ConfirmAltButton is enabled.
                                if (!journalSwitched && BillingEngine.Type == 1)
                                {
                                    if (BillingEngine.SEQUENC["DI"].ToString() != "")
                                    {
                                        if (cs[BillingEngine.signature.Letter1 + "BINVOBY"].ToString() != BillingEngine.SEQUENC["DI"].ToString())
                                        {
                                            if (cs[BillingEngine.signature.Letter1 + "ITRANSFORD"].ToString() != "")
                                            {
                                                if (!System.Convert.ToBoolean(cs[BillingEngine.signature.Letter1 + "LOCKTRANSFDOC"]))
                                                {
                                                    if (ConfirmAltButton.Enabled)
                                                    {
                                                        if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Transformer ce document en BL", "Convertir este documento en BE", "Transform to DD")))
                                                        {
                                                            // A one-element Tag, so OnTransformTimerElapsed
                                                            // calls the parameterless TransformEqual.
                                                            RennoRio._BaseClasses.TimerOneShot toset = new RennoRio._BaseClasses.TimerOneShot(new EventHandler(OnTransformTimerElapsed), new object[] { BillingEngine.TransformDirection.Equal });
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (!journalSwitched && BillingEngine.Type > 1 && BillingEngine.Type < 3)
                                {
                                    if (BillingEngine.SEQUENC["DI"].ToString() != "")
                                    {
                                        if (cs[BillingEngine.signature.Letter1 + "BINVOBY"].ToString() != BillingEngine.SEQUENC["DI"].ToString())
                                        {
                                            if (cs[BillingEngine.signature.Letter1 + "ITRANSFORD"].ToString() != "")
                                            {
                                                if (!System.Convert.ToBoolean(cs[BillingEngine.signature.Letter1 + "LOCKTRANSFDOC"]))
                                                {
                                                    if (ConfirmButton.Enabled)
                                                    {
                                                        if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Transformer ce document en BL", "Convertir este documento en BE", "Transform to DD")))
                                                        {
                                                            RennoRio._BaseClasses.TimerOneShot toset = new RennoRio._BaseClasses.TimerOneShot(new EventHandler(OnTransformTimerElapsed), new object[] { BillingEngine.TransformDirection.Up });
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                applied = true;
                            }
                        }
                    }
                    // Clears both the text and the label, so an entry that produced no loaded row
                    // is not left displayed.
                    if (!applied)
                    {
                        mtb.Text = "";
                        mtb.labelTargetSig.UpdateContent("", "");
                    }
                }
                mtb.TextWhenEnter = mtb.Text;
            }
            // Dependent expressions are refreshed on every leave, including when the text did not
            // change.
            if (mtb.ExpressionsToRefresh != null)
            {
                if (mtb.ExpressionsToRefresh.Count > 0)
                {
                    AfterLeaveControl(mtb);
                }
            }
        }

        /// <summary>
        /// Unpacks the Tag array built in OnBillingFieldLeave. The first element is the direction.
        /// A journal exists only when the array has two elements, which selects the journal
        /// overload. For example, {Up, "J"} calls TransformUp("J"), while {Equal} calls
        /// TransformEqual().
        /// </summary>
        private void OnTransformTimerElapsed(object sender, EventArgs e)
        {
            RennoRio._BaseClasses.TimerOneShot tos = (RennoRio._BaseClasses.TimerOneShot)sender;
            object[] t = (object[])tos.Tag;
            RennoRio.Engine.Gescom.BillingEngine.TransformDirection td = (RennoRio.Engine.Gescom.BillingEngine.TransformDirection)t[0];
            string journal = (t.Length == 2) ? t[1].ToString() : null;
            // Cleared first so that the error shown below can only come from this transformation.
            // The boolean results of the Transform calls are not inspected.
            BillingEngine.lastError = null;

            if (td == RennoRio.Engine.Gescom.BillingEngine.TransformDirection.Up && journal != null) { BillingEngine.TransformUp(journal); }
            else if (td == RennoRio.Engine.Gescom.BillingEngine.TransformDirection.Equal && journal != null) { bool x = BillingEngine.TransformEqual(journal); }
            else if (td == RennoRio.Engine.Gescom.BillingEngine.TransformDirection.Down && journal != null) { BillingEngine.TransformDown(journal); }
            else if (td == RennoRio.Engine.Gescom.BillingEngine.TransformDirection.Up) { bool x = BillingEngine.TransformUp(); }
            else if (td == RennoRio.Engine.Gescom.BillingEngine.TransformDirection.Equal) { BillingEngine.TransformEqual(); }
            else if (td == RennoRio.Engine.Gescom.BillingEngine.TransformDirection.Down) { bool x = BillingEngine.TransformDown(); }

            if (!String.IsNullOrEmpty(BillingEngine.lastError))
            {
                Dialogs.Stop(BillingEngine.lastError);
            }
        }

        #region ---------------------------------------------------------------------- Procedures ----------------------------------------------------------------------

        /// <summary>
        /// Builds the four Letter1-prefixed fields RVAB, SIRET, PRM and MOD into one
        /// newline-separated message and passes it to WaitStatic.WaitWindow. The window is skipped
        /// only when all four are empty. If just SIRET holds text, the message is that text with a
        /// blank line above and two below.
        /// </summary>
        internal void ShowRowWaitMessage(RennoRio.Sig.SigBase sig, DataRow csRow)
        {
            if (csRow[sig.Letter1 + "RVAB"].ToString() + csRow[sig.Letter1 + "SIRET"].ToString() + csRow[sig.Letter1 + "PRM"].ToString() + csRow[sig.Letter1 + "MOD"].ToString() != "")
            {
                String message = csRow[sig.Letter1 + "RVAB"].ToString() +
                    "\n" + csRow[sig.Letter1 + "SIRET"].ToString() +
                    "\n" + csRow[sig.Letter1 + "PRM"].ToString() +
                    "\n" + csRow[sig.Letter1 + "MOD"].ToString();

                RennoRio.Wait.WaitStatic.WaitWindow(message, 3, true);
            }
        }

        #endregion

        /// <summary>
        /// Delivery-customer counterpart of OnBillingFieldLeave. It has no regime prompt or
        /// transformation and shows the wait message from BillingEngine.CLI_LIV. A blank entry, or
        /// a null CLI_LIV after a successful ApplyCliLiv, clears the box and its label.
        /// </summary>
        private void OnDeliveryClientLeave(object sender, EventArgs e)
        {
            RennoRio.MovableControls.MovableTextBox mtb = (RennoRio.MovableControls.MovableTextBox)sender;
            if (mtb.Text != mtb.TextWhenEnter)
            {
                if (BillingEngine.ApplyCliLiv(mtb.Text))
                {
                    bool applied = false;
                    if (mtb.Text.TrimEnd() != "")
                    {
                        if (BillingEngine.CLI_LIV != null)
                        {
                            ShowRowWaitMessage(BillingEngine.signature, BillingEngine.CLI_LIV);
                            applied = true;
                        }
                    }
                    if (!applied)
                    {
                        mtb.Text = "";
                        mtb.labelTargetSig.UpdateContent("", "");
                    }
                }
                // Stored even when ApplyCliLiv returns false, so the rejected text stays in the
                // box and is not re-applied on the next leave.
                mtb.TextWhenEnter = mtb.Text;
            }
            if (mtb.ExpressionsToRefresh != null)
            {
                if (mtb.ExpressionsToRefresh.Count > 0)
                {
                    AfterLeaveControl(mtb);
                }
            }
        }

        #endregion

        /// <summary>
        /// Sets the extra filter the text box appends to its target lookup. The clause starts with
        /// a newline and AND, so it extends an existing WHERE. With an invoicing site set, delivery
        /// types 1 and 3 stay allowed, plus the CODELIVRAISON equal to the site value after
        /// MercatorApi.Api.UnquoteSql. An empty site sets the filter to null, which removes it.
        /// </summary>
        private void UpdateComplWhereClause(object sender, EventArgs e)
        {
            RennoRio.MovableControls.MovableTextBox mtb = (RennoRio.MovableControls.MovableTextBox)sender;
            if (BillingEngine.PIEDS["PEYCLI_FACTURE_SITE"].ToString() != "")
                mtb.complWhereForTargetSig = String.Format("\nAND ([TYPE_LIVRAISON].[CODELIVRAISON] IN (1, 3) OR [TYPE_LIVRAISON].[CODELIVRAISON] = {0})", MercatorApi.Api.UnquoteSql(BillingEngine.PIEDS["PEYCLI_FACTURE_SITE"].ToString()));
            else
                mtb.complWhereForTargetSig = null;
        }

        private void OnRegimeChangedByCustomerSupplier(object sender, RennoRio.Engine.Gescom.BillingEngine.RegimeChangedByCustomerSupplierEventArgs e)
        {
        }

    }
}

/*
 * Handles field events on the booking form: leaving the period combo tree, validating the
 * customer/supplier text box, and editing text that feeds the line labels. When a combo value
 * differs from its value on entry, OnComboTreeLeave asks a three-button question. The first answer
 * clamps the deadline ECEANCE into the chosen period's bounds, recomputes DATE2 and may then
 * update the exchange rate through ConfirmExchangeRateChange. The isHandlingChange flag keeps
 * nested events from re-running that logic while fields are rewritten. Line labels in LIGNES_C are
 * rebuilt from the SEQUENC TYPE value, the booking Type (1 reads the customer row, 2 the supplier
 * row) and a reference or the typed text.
 */
using System;
using System.ComponentModel;
using System.Data;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Engine.Cpta;
using RennoRio.MovableControls;
using RennoRio.Wait;
using DevComponents.DotNetBar.Validator;

namespace RennoRio.Forms.Booking
{
    public partial class BookingForm : BaseForm
    {
		#region ComboCustomerSupplier

		/// <summary>
		/// Does nothing unless the control is editable and both the current and entry values are
		/// non-null and differ as strings, so leaving an unchanged combo is free.
		/// </summary>
		internal void OnComboTreeLeave(object sender, EventArgs e)
		{
			// Leave events raised while the fields below are being set hit this test and return at
			// once; every exit after the flag is set clears it again.
			if(isHandlingChange || Convert.ToBoolean(bookingEngine.SEQUENC["SEQUENC"]))
				return;

			isHandlingChange = true;
			MovableComboTree tb = (MovableComboTree)sender;
			if (!tb.ReadOnly)
			{
				if (tb.SelectedValue != null && tb.SelectedValueWhenEnter != null)
				{
					if (tb.SelectedValue.ToString() != tb.SelectedValueWhenEnter.ToString())
					{
						bool OnlyCorrectPiece = false;
						bool PieceCorrected = false;

						// Answer 1 applies the rules and the period fields, answer 3 restores the
						// entry value and changes nothing else, and any other answer updates only
						// the period fields without touching the dates or the rate.
						int Reponse = Dialogs.Answer3Buttons(Api.Iif_langue(Globals.Langue,38), _Divers.Iif_langue(Globals.Langue,
						                                                                                          "Do you want to apply the application rules and the customer/supplier forms characteristics?",
						                                                                                          "Souhaitez-vous appliquer les règles d'application et les caractéristiques des fiches clients/fournisseurs ?",
						                                                                                          "Möchten Sie die Anwendungsregeln und die Eigenschaften der Kunden-/ Lieferanten-Vorlagen anwenden?"),
						                                                     _Divers.Iif_langue(Globals.Langue,
						                                                                       "Clearing deferral date.",
						                                                                       "Razzo delle date di differimento.",
						                                                                       "Zurücksetzen der Zahlungsdifferenzierungsdaten."), Api.Iif_langue(Globals.Langue, 1));
						if (Reponse == 1)
						{
							// An empty result ends the handling here, and a quote in the code
							// breaks the filter expression.
							DataRow[] Rows = Globals.CptaPeriodesTable.Select("CODE = '" + tb.SelectedValue + "'");
							if (Rows.Length == 0)
							{
								isHandlingChange = false;
								return;
							}
							DateTime EcheanceFournisseur = Convert.ToDateTime(bookingEngine.PIEDS_C["ECEANCE"]);
							// For example, a deadline of 15 March with bounds of 1 January to 28
							// February becomes 28 February; a date inside the bounds is kept.
							if (EcheanceFournisseur > Convert.ToDateTime(Rows[0]["FOR_ECLATEMENT_DATE_MAX"]))
							{
								Api.SmartReplace(bookingEngine.PIEDS_C, "ECEANCE", Rows[0]["FOR_ECLATEMENT_DATE_MAX"]);
							}
							else if (EcheanceFournisseur < Convert.ToDateTime(Rows[0]["FOR_ECLATEMENT_DATE_MIN"]))
							{
								Api.SmartReplace(bookingEngine.PIEDS_C, "ECEANCE", Rows[0]["FOR_ECLATEMENT_DATE_MIN"]);
							}
							if (Type == 1)
							{
								if (bookingEngine.CustomerRow != null)
								{
									// DATE2 is derived from the already clamped ECEANCE, so it
									// must follow the clamping; the shift is JOURS_DECALE passed
									// as text to Api.AddDate, and no counterparty row means DATE2
									// is left alone.
									Api.SmartReplace(bookingEngine.PIEDS_C, "DATE2", Api.AddDate(Convert.ToDateTime(bookingEngine.PIEDS_C["ECEANCE"]), bookingEngine.CustomerRow["JOURS_DECALE"].ToString()));
								}
							}
							else if (Type == 2)
							{
								if (bookingEngine.SupplierRow != null)
								{
									Api.SmartReplace(bookingEngine.PIEDS_C, "DATE2", Api.AddDate(Convert.ToDateTime(bookingEngine.PIEDS_C["ECEANCE"]), bookingEngine.SupplierRow["JOURS_DECALE"].ToString()));
								}
							}
							
							PieceCorrected = true;
						}
						else if (Reponse == 3)
						{
							tb.SelectedValue = tb.SelectedValueWhenEnter;
							OnlyCorrectPiece = true;
						}

						if (!OnlyCorrectPiece) {
							DataRow[] Rows = Globals.CptaPeriodesTable.Select("CODE = '" + tb.SelectedValue + "'");
							Api.SmartReplace(bookingEngine.PIEDS_C, "REGIME_TVA", Rows[0]["FOR_ECLATEMENT_DATE_MIN"]);
							Api.SmartReplace(bookingEngine.PIEDS_C, "REGCLI", Rows[0]["FOR_ECLATEMENT_DATE_MAX"]);
							UpdateCaption();
							// In ELEC mode VAT codes reload whenever the period fields are
							// written; in OPERN mode they reload only after the dates were
							// corrected, further down.
							if (Globals.ParamsMap["COMPTABILITE_MODE"] == "ELEC" && linesEditor != null)
								linesEditor.ReloadVatCodes(true);
						}

						// The rate check reads ECEANCE, so it runs only after the deadline has
						// been settled above.
						if (PieceCorrected) {
							ConfirmExchangeRateChange();
							if (Globals.ParamsMap["COMPTABILITE_MODE"] == "OPERN" && linesEditor != null)
								linesEditor.ReloadVatCodes(true);
						}
					}
				}
			}

			isHandlingChange = false;
		}

		/// <summary>
		/// Applies the same change test as OnComboTreeLeave but with no guard flag and no prompt,
		/// forcing a VAT code reload with true.
		/// </summary>
		private void MarkLinesDirtyOnComboChange(object sender, EventArgs e)
		{
			MovableComboTree tb = (MovableComboTree)sender;
			if (!tb.ReadOnly)
			{
				if (tb.SelectedValue != null && tb.SelectedValueWhenEnter != null)
				{
					if (tb.SelectedValue.ToString() != tb.SelectedValueWhenEnter.ToString() && linesEditor != null)
						linesEditor.ReloadVatCodes(true);
				}
			}
		}
		
		/// <summary>
		/// Turns the combo red when the matching period row's flag column is true; the column name
		/// is a pooled string followed by OPERATIONN for the OD source or by the booking type
		/// number. The highlighter is created once per control and attached to its parent; with no
		/// matching row the current colour stays.
		/// </summary>
		private void UpdateComboTreeHighlight(object sender, EventArgs e)
		{
            MovableComboTree tb = (MovableComboTree)sender;
            if (tb.SelectedValue != null)
            {
                DataRow[] Rows = Globals.CptaPeriodesTable.Select("CODE = '" + tb.SelectedValue + "'");
                if (Rows.Length > 0)
                {
                    if (Convert.ToBoolean(Rows[0][Dialogs2.StringPool.GetString(390552) + (tb.Source == "OD" ? "OPERATIONN" : bookingEngine.Type.ToString())])) {
                        if (tb.periodRedHighlighter == null) {
                            tb.periodRedHighlighter = new Highlighter();
                            tb.periodRedHighlighter.ContainerControl = tb.Parent;
                        }
                        tb.periodRedHighlighter.SetHighlightColor(tb, eHighlightColor.Red);
                    }
                    else if (tb.periodRedHighlighter != null)
                    {
                        tb.periodRedHighlighter.SetHighlightColor(tb, eHighlightColor.None);
                    }
                }
            }
		}

		/// <summary>
		/// Reloads VAT codes with false, unlike the combo handlers, which pass true.
		/// </summary>
		private void OnRegimeChangedByCustomerSupplier(object sender, BookingEngine.RegimeChangedByCustomerSupplierEventArgs e)
		{
			if (linesEditor != null)
				linesEditor.ReloadVatCodes(false);
		}		

		#endregion

		#region Textbox

        /// <summary>
        /// Cancelling keeps focus in the box when the entered code was rejected.
        /// </summary>
        private void OnTextBoxValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool cancel;
            ValidateCustomerSupplierText(sender, out cancel);
            e.Cancel = cancel;
        }

        /// <summary>
        /// Runs after Validating has already stored TextWhenEnter, so it normally finds the text
        /// unchanged and does nothing.
        /// </summary>
        private void OnTextBoxValidated(object sender, EventArgs e)
        {
            bool cancel;
            ValidateCustomerSupplierText(sender, out cancel);
        }

        /// <summary>
        /// Runs only when the text differs from its value on entry. An accepted code with a
        /// non-blank text and rows in the module table shows the counterparty names; otherwise the
        /// text and signature label are cleared and cancel is set. A code that
        /// ApplyCustomerSupplier refuses keeps the text and does not cancel.
        /// </summary>
        private void ValidateCustomerSupplierText(object sender, out bool cancel)
        {
            cancel = false;
            MovableTextBox tb = (MovableTextBox)sender;
            if (tb.Text != tb.TextWhenEnter)
            {
                if (BookingEngine.ApplyCustomerSupplier(tb.Text))
                {
                    DataRow dataRow;
                    if (tb.Text.TrimEnd() != "" && bookingEngine.Data.Tables.Contains(bookingEngine.SignatureObject.Module.ToString()) && bookingEngine.Data.Tables[bookingEngine.SignatureObject.Module.ToString()].Rows.Count > 0)
                    {
                        dataRow = bookingEngine.Data.Tables[bookingEngine.SignatureObject.Module.ToString()].Rows[0];
                        ShowSignatureWait(bookingEngine.SignatureObject, dataRow);
                    }
                    else
                    {
                        tb.Text = "";
                        tb.labelTargetSig.Text = "";
                        cancel = true;
                    }
                }
                // Storing the new text here makes a second call for the same text a no-op.
                tb.TextWhenEnter = tb.Text;

                //LE FAIT DE SAISIR UN DOSSIER FAIT OUBLIER LE FAIT QUE L'UTILISATEUR A MIS UN LIBELLE EN DUR
                
                int SEQUENCE = Convert.ToInt32(bookingEngine.SEQUENC["TYPE"]);
                // Sequence 3 gives the name, 4 gives reference then name, 5 gives name then
                // reference; other sequences or a missing counterparty row leave L null and the
                // labels untouched. For example, REF "F12 " and name "N1" with sequence 4 give
                // "F12 / N1".
                string L = null;
				if (SEQUENCE == 3 && bookingEngine.Type == 1 && bookingEngine.CustomerRow != null)
				{
					L = bookingEngine.CustomerRow["NOM"].ToString();
				}
				else if (SEQUENCE == 3 && bookingEngine.Type == 2 && bookingEngine.SupplierRow != null)
				{
					L = bookingEngine.SupplierRow["NOM"].ToString();
				}
				else if (SEQUENCE == 4 && bookingEngine.Type == 1 && bookingEngine.CustomerRow != null)
				{
					L = bookingEngine.PIEDS_C["REF"].ToString().TrimEnd() +  " / " + bookingEngine.CustomerRow["NOM"].ToString().TrimEnd();
				}
				else if (SEQUENCE == 4 && bookingEngine.Type == 2 && bookingEngine.SupplierRow != null)
				{
					L = bookingEngine.PIEDS_C["REF"].ToString().TrimEnd() + " / " + bookingEngine.SupplierRow["NOM"].ToString().TrimEnd();
				}
				else if (SEQUENCE == 5 && bookingEngine.Type == 1 && bookingEngine.CustomerRow != null) {
					L = bookingEngine.CustomerRow["NOM"].ToString().TrimEnd() + " - " + bookingEngine.PIEDS_C["REF"].ToString().TrimEnd();
				}
				else if (SEQUENCE == 5 && bookingEngine.Type == 2) {
					if (bookingEngine.SupplierRow != null)
						L = bookingEngine.SupplierRow["NOM"].ToString().TrimEnd() + " / " + bookingEngine.PIEDS_C["REF"].ToString().TrimEnd();
				}
				if (L != null)
				{
					foreach (DataRow R in bookingEngine.LIGNES_C.Rows)
					{
						R["LIBELLE"] = L;
					}
				}
			}
		}

		internal void ShowSignatureWait(RennoRio.Sig.SigBase sig, DataRow dataRow)
		{
			// Shows the window only when at least one of the four prefixed fields is non-empty;
			// parts are joined with single spaces, so empty ones leave extra spaces.
			if(dataRow[sig.Letter1 + "_nom"].ToString() + dataRow[sig.Letter1 + "_prenom"].ToString() + dataRow[sig.Letter1 + "_sociente"].ToString() + dataRow[sig.Letter1 + "_raisonsociale"].ToString() != "")
                WaitStatic.WaitWindow(dataRow[sig.Letter1 + "_nom"].ToString() + " " + dataRow[sig.Letter1 + "_prenom"].ToString() + " " + dataRow[sig.Letter1 + "_sociente"].ToString() + " " + dataRow[sig.Letter1 + "_raisonsociale"].ToString(), 3, true);
		}

		private void OnRefreshRequested(object sender, EventArgs e)
		{
			RefreshAmounts();
		}

		/// <summary>
		/// Builds labels like the text validation, but from the typed text: sequence 2 uses the
		/// trimmed text alone, and sequences 4 and 5 join it with the counterparty name. Sequence 3
		/// is not handled here.
		/// </summary>
		private void PropagateTextToLines(object sender, EventArgs e)
		{
			MovableTextBox tb = (MovableTextBox)sender;
			if (tb.TextWhenEnter == tb.Text)
				return;

			int SEQUENCE = Convert.ToInt32(bookingEngine.SEQUENC["TYPE"]);
			string L = null;
			if (SEQUENCE == 2)
			{
				L = tb.Text.Trim();
			}
			else if (SEQUENCE == 4 && bookingEngine.Type == 1 && bookingEngine.CustomerRow != null)
			{
				L = tb.Text.Trim() + " / " + bookingEngine.CustomerRow["NOM"].ToString().TrimEnd();
			}
			else if (SEQUENCE == 4 && bookingEngine.Type == 2 && bookingEngine.SupplierRow != null)
			{
				L = bookingEngine.PIEDS_C["REF"].ToString().TrimEnd() + " / " + bookingEngine.SupplierRow["NOM"].ToString().TrimEnd();
			}
			else if (SEQUENCE == 5 && bookingEngine.Type == 1 && bookingEngine.CustomerRow != null)
			{
				L = bookingEngine.CustomerRow["NOM"].ToString().TrimEnd() + " - " + tb.Text.Trim();
			}
			else if (SEQUENCE == 5 && bookingEngine.Type == 2)
			{
				if (bookingEngine.SupplierRow != null)
					L = bookingEngine.SupplierRow["NOM"].ToString().TrimEnd() + " / " + tb.Text.Trim();
			}

			if (L != null && bookingEngine.LIGNES_C != null)
			{
				foreach (DataRow R in bookingEngine.LIGNES_C.Rows)
				{
					R["LIBELLE"] = L;
				}
			}

			// Analytic tables are looked up by a pooled prefix plus 1 to 9; numbers with no such
			// table are skipped.
			if (L != null && bookingEngine.LIGNES_C_ANA != null)
			{
				for (int i = 1; i <= 9; i++)
				{
					if (bookingEngine.Data.Tables.Contains(Dialogs2.StringPool.GetString(26628) + i))
					{
						foreach (DataRow R in bookingEngine.Data.Tables[Dialogs2.StringPool.GetString(26628) + i].Rows)
						{
							R["LIBELLE"] = L;
						}
					}
				}
			}
		}
		
		#region Date

		/// <summary>
		/// Acts only when the booking currency differs from DEVISEIDE. With ConverInv the stored
		/// rate is inverted before comparing, and a rate that rounds to zero is left as is to avoid
		/// dividing by zero. For example, a stored 0.8 becomes 1.25; a new rate of 1.30 differs by
		/// more than 9e-10, so the user is asked.
		/// </summary>
		private void ConfirmExchangeRateChange()
		{
			if(bookingEngine.PIEDS_C["DEVISE"].ToString() != Globals.ParamsMap["DEVISEIDE"])
			{
				double Cours = Convert.ToDouble(bookingEngine.PIEDS_C["COURSEUR"]);
				if(bookingEngine.ConverInv)
				{
					if(Math.Round(Cours,10) != 0)
						Cours = 1 / Cours;
				}
				double NewCours = MercatorController.xFunctions.xCours(bookingEngine.PIEDS_C["DEVISE"].ToString(), Convert.ToDateTime(bookingEngine.PIEDS_C["ECEANCE"]));
				if(Math.Abs(Cours-NewCours)>0.0000000009)
				{
					if(Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
					                                         "Alert, exchange rate has changed since the previous date.\nConfirm and update the exchange rate?",
					                                         "Attention, le cours de la devise a changé depuis la date précédente.\nConfirmer et mettre à jour le cours ?",
					                                         "Achtung, der Devisenkurs hat sich seit dem vorherigen Datum geändert.\nBestätigen und aktualisieren des Devisenkurses?")))
					{
						// The rate is written back in the same inverted form it was read in, so
						// 1.30 is stored as about 0.769, and the amounts are then recomputed.
						bookingEngine.PIEDS_C["COURSEUR"] = bookingEngine.ConverInv ? (1 / NewCours): NewCours;
                        bookingEngine.UpdateAmounts();
					}
				}
			}
		}
		
		#endregion
		
		#endregion
	}
}

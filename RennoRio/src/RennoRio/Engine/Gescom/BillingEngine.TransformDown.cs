/*
 * Moves the current billing document to a different journal, either one with a higher document
 * type (TransformDown) or one with the same type (TransformEqual). The parameterless entry points
 * run the same guard checks, may offer the journal stored on TIERS, and otherwise get a journal
 * from the InitiateTransform event or a journal dialog before passing it to the string overload.
 * TransformDown(string) reads the target journal's settings with a parameterised query and rejects
 * any journal whose type is not above the current Type. It then rewrites every LIGNES row and
 * resets PIEDS under a fresh identifier, with InitializeBilling run between those two steps.
 * Failures return false and leave the reason in lastError, while web mode throws.
 */
using System;
using System.Data;
using System.Globalization;
using MercatorApi;
using MercatorPayTerm;
using RennoRio.Engine.Gescom.Tools;
using RennoRio.Forms.Param;
using MercatorController;

namespace RennoRio.Engine.Gescom
{
	public partial class BillingEngine : MercatorController.IBillingEngine
	{
		#region OuterMethods
		/// <summary>
		/// Returns false with lastError set when WorkingData lacks one of its three tables, when
		/// the document is closed or read-only, or when the form's autoPayButton is disabled. A
		/// "no" to the TIERS journal offer does not end the call: it falls through to the normal
		/// journal choice.
		/// </summary>
		public bool TransformDown()
		{
			lastError = null;
			hasError = false;
			if(WorkingData == null || (!WorkingData.Tables.Contains(StringTable.StringPool.GetString(122198)+typeVa.ToString())) || !WorkingData.Tables.Contains(StringTable.StringPool.GetString(122413)+typeVa.ToString()) || !WorkingData.Tables.Contains(StringTable.StringPool.GetString(26678))) {
				lastError = StringTable.StringPool.GetString(122211);
				return false;
			}
			if (isClosed) {
				lastError = StringTable.StringPool.GetString(122338);
				return false;
			}
			if(isReadOnly) {
				lastError = StringTable.StringPool.GetString(122428);
				return false;
			}
			if(billingForm != null) {
				if(!billingForm.autoPayButton.Enabled) {
					lastError = StringTable.StringPool.GetString(253856);
					return false;
				}
			}
			// Web mode throws rather than returning false, because the steps below can open modal
			// dialogs.
			if(Api.IsWeb) {
				throw new ApplicationException(StringTable.StringPool.GetString(253937));
			}
			// The TIERS journal is offered only outside Proforma, only when it is set and differs
			// from the current PIEDS journal, and only when its looked-up type is at least the
			// current Type.
			if(TypeVAP != Billing.TypeVAPEnum.Proforma) {
				if (signature.FieldList.ContainsKey(signature.Letter1 + StringTable.StringPool.GetString(254085))) {
					if (TIERS != null) {
						if (TIERS[signature.Letter1 + StringTable.StringPool.GetString(254085)].ToString() != "") {
							if (TIERS[signature.Letter1 + StringTable.StringPool.GetString(254085)].ToString() != PIEDS[StringTable.StringPool.GetString(23601)].ToString()) {
								if (xFunctions.xLookUpInt(StringTable.StringPool.GetString(26678), StringTable.StringPool.GetString(94174), TIERS[signature.Letter1 + StringTable.StringPool.GetString(254085)].ToString(), StringTable.StringPool.GetString(9782)) >= Type) {
									if (
										Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(254102), StringTable.StringPool.GetString(254123),
											StringTable.StringPool.GetString(254152)) + TIERS[signature.Letter1 + StringTable.StringPool.GetString(254085)].ToString() +
										 StringTable.StringPool.GetString(254179))) {
										return TransformDown(TIERS[signature.Letter1 + StringTable.StringPool.GetString(254085)].ToString());
									}
								}
							}
						}
					}
				}
			}
			// px is passed to both the InitiateTransform event and the dialog. It is non-empty
			// only when the option is set and TypeVAP is Proforma or Purchase.
			string px;
			if(Globals.OptionsValue.Contains(StringTable.StringPool.GetString(142787))) {
				if(TypeVAP == Billing.TypeVAPEnum.Proforma) {
					px = StringTable.StringPool.GetString(23868);
				} else if(TypeVAP == Billing.TypeVAPEnum.Purchase) {
					px = StringTable.StringPool.GetString(254184);
				} else {
					px = string.Empty;
				}
			}else{
				px = string.Empty;
			}
			string newJournal;
			// A handler can cancel by returning false, or it can return a journal so that no
			// dialog is shown.
			if(!RaiseInitiateTransform(TransformDirection.Down, px , out newJournal)) {
				return false;
			}
			if(string.IsNullOrEmpty(newJournal)) {
				// The dialog starts at level Type + 1, the first level a downward move can accept.
				// A null result means the user cancelled.
				_Dialogs.DialogAskPieceRet dp = Dialogs.AskJournal(
					 _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(254201), StringTable.StringPool.GetString(254250), StringTable.StringPool.GetString(254307)), (_Dialogs.AskPieceEnum)
					 Enum.Parse(typeof (_Dialogs.AskPieceEnum), TypeVA.ToString()), Type + 1, true, px, (Type+1) , 4);
				if(dp == null) {
					return false;
				}
				return TransformDown(dp.Journal);
			}
			return TransformDown(newJournal);
		}

		/// <summary>
		/// Performs the move into newJournal. Every guard failure returns false before any data
		/// changes, so a rejected journal leaves the document untouched.
		/// </summary>
		public bool TransformDown(string newJournal)
		{
			lastError = null;
			hasError = false;
			if(WorkingData == null || (!WorkingData.Tables.Contains(StringTable.StringPool.GetString(122198)+typeVa.ToString())) || !WorkingData.Tables.Contains(StringTable.StringPool.GetString(122413)+typeVa.ToString()) || !WorkingData.Tables.Contains(StringTable.StringPool.GetString(26678))) {
				lastError = StringTable.StringPool.GetString(122211);
				return false;
			}
			if (isClosed) {
				lastError = StringTable.StringPool.GetString(122338);
				return false;
			}
			if(isReadOnly) {
				lastError = StringTable.StringPool.GetString(122428);
				return false;
			}
			// Type 4 and above cannot move down, since a target must be above Type and no more
			// than 4.
			if(Type >= 4) {
				lastError = String.Format(StringTable.StringPool.GetString(254360), Type);
				return false;
			}
			if(billingForm != null) {
				if(!billingForm.autoPayButton.Enabled) {
					lastError = StringTable.StringPool.GetString(253856);
					return false;
				}
			}
			// Trailing spaces are trimmed so the comparison with the padded stored journal works.
			// Choosing the current journal returns false without setting lastError.
			newJournal = newJournal.TrimEnd();
			if(newJournal == PIEDS[StringTable.StringPool.GetString(23601)].ToString()) {
				return false;
			}
            var args = new BeforeTransformEventArgs(TransformDirection.Down, newJournal);
            RaiseBeforeTransform(args);
            if (args.CancelTransform) {
                return false;
            }

			string sql;
			// The base query depends on an option, and filters are added afterwards. The
			// params-map and current-user clauses are added only when their values are non-empty.
			// The sequence suffix applies to sales only.
			if(!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193))) {
				sql = StringTable.StringPool.GetString(254502);
			}else{
				sql = StringTable.StringPool.GetString(255470);
			}
			sql = sql + StringTable.StringPool.GetString(256632) + String.Format(StringTable.StringPool.GetString(256701), Globals.CurrentUser[StringTable.StringPool.GetString(24437)]);
			if (Globals.ParamsMap[StringTable.StringPool.GetString(24077)] != "") {
				sql = sql + StringTable.StringPool.GetString(256766) + Globals.ParamsMap[StringTable.StringPool.GetString(24077)] + StringTable.StringPool.GetString(16911);
			}
			if (Globals.CurrentUser[StringTable.StringPool.GetString(24301)].ToString() != "") {
				sql = sql + StringTable.StringPool.GetString(24320) + Globals.CurrentUser[StringTable.StringPool.GetString(24301)].ToString() + StringTable.StringPool.GetString(24373);
			}
			if(typeVa == Billing.TypeVAEnum.Sale) {
				ParamSequencesForm.AppendSuffix(ref sql);
			}
			// A fixed moment, when one is set, replaces the clock. The same value later fills the
			// date and time columns of PIEDS.
			DateTime dt = Globals.MomentFixedValue != DateTime.MinValue ? Globals.MomentFixedValue : DateTime.Now;
			AppendClosingDate(ref sql, dt.Date);
			DataSet d = Api.Zselect(Globals.RepDataValue, sql, new MercatorSqlParam[]
            {
                new MercatorSqlParam(StringTable.StringPool.GetString(256779), newJournal, SqlDbType.Char)
            }
				);
			// A null result means the query failed. The API's own error is kept when it has one.
			if(d == null) {
				lastError = String.IsNullOrEmpty(Api.GetLastError()) ? StringTable.StringPool.GetString(256804) : Api.GetLastError();
				return false;
			}
			Api.TrimEndDataSet(d);
			// An empty result gives docType 0, so the range test below rejects it whenever Type is
			// zero or more. For example, with Type 1 a docType of 2 passes, while a docType of 1
			// or 5 fails.
			int docType = d.Tables[0].Rows.Count == 0 ? 0 : Convert.ToInt32(d.Tables[0].Rows[0][StringTable.StringPool.GetString(9782)]);
			if(docType > 4 || docType <= Type) {
				lastError = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(256859), StringTable.StringPool.GetString(256930), StringTable.StringPool.GetString(257019));
				if(billingForm != null) {
					Dialogs.Stop(lastError);
				}
				return false;
			}

			// The lot lock held on the old document is released before the document takes a new
			// identity.
			if(LotSubEngine != null) {
				LotSubEngine.ReleaseDocLock();
			}

			// nbLevel keeps the level from before the move, because the Proforma check below reads
			// Type again after InitializeBilling.
			int nbLevel = Type;
			Api.DataRowMerge(SEQUENC, d.Tables[0].Rows[0]);
#region SEQUENC TYPEINDOC
			// The second result table holds the flag that drives cashAccessControl. It decides
			// below whether protected footer columns must be unlocked before writing.
			cashAccessControl = Convert.ToBoolean(d.Tables[1].Rows[0][0]);
#endregion
			// Every line gets the same new identifier and the target journal.
			string ident = Api.Ident();
			DataRow gridRow;
			foreach(DataRow row in LIGNES.Rows) {
				gridRow = row;
				gridRow[StringTable.StringPool.GetString(4610)] = ident;
				gridRow[StringTable.StringPool.GetString(23601)] = newJournal;
				gridRow[StringTable.StringPool.GetString(26560)] = 0;
				if(docType > 2) {
					gridRow[StringTable.StringPool.GetString(15270)] = "";
				}
				// With the option set, the column is kept in two cases: a Proforma whose docType
				// is 2 or less, and a non-Proforma whose docType is at or below the threshold. The
				// threshold is 3 when the parameter matches and 2 otherwise. Example: a
				// non-Proforma with docType 3 is cleared under threshold 2 and kept under
				// threshold 3. A Proforma with docType 3 or 4 is always cleared.
				if(Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193))) {
					if((TypeVAP != Billing.TypeVAPEnum.Proforma) || docType <= 2) {
						if(TypeVAP == Billing.TypeVAPEnum.Proforma) {
							continue;
						}
						if(docType <= (Globals.Params[StringTable.StringPool.GetString(142566) + (typeVa == Billing.TypeVAEnum.Sale ? StringTable.StringPool.GetString(29574) : StringTable.StringPool.GetString(10194))] == StringTable.StringPool.GetString(1878) ? 3 : 2)) {
							continue;
						}
					}
					gridRow[StringTable.StringPool.GetString(4633)] = "";
				}
			}
			// The lines are rewritten before this call so that they already carry the new
			// identifier and journal when billing reinitialises for the new descriptor.
			InitializeBilling(true, true, new BillingDocDescriptor(typeVa, docType, ident, newJournal, 0L));
#region PIEDS TYPEINDOC
			// The rest of this block stamps the current user, date, time and cash drawer on PIEDS.
			// It then zeroes the totals and payment terms so the moved document starts with empty
			// amounts.
			PIEDS[StringTable.StringPool.GetString(70291)] = Globals.UserIdValue;
			userName = Globals.CurrentUser[StringTable.StringPool.GetString(17453)].ToString();
			// When cashAccessControl is true these columns are read-only. Each one is unlocked
			// only for the write and then locked again.
			if (cashAccessControl) {
				PIEDS.Table.Columns[StringTable.StringPool.GetString(33195)].ReadOnly = false;
			}
			PIEDS[StringTable.StringPool.GetString(33195)] = dt.Date;
			if (cashAccessControl) {
				PIEDS.Table.Columns[StringTable.StringPool.GetString(33195)].ReadOnly = true;
			}
			// The time text uses the invariant culture so its format does not depend on the
			// machine's locale.
			PIEDS[StringTable.StringPool.GetString(70131)] = dt.ToString(StringTable.StringPool.GetString(70306), DateTimeFormatInfo.InvariantInfo);
			PIEDS[StringTable.StringPool.GetString(135691)] = ((decimal)0);
			// Runs for indices 1 to 9, zeroing three suffixed columns each time, 27 values in all.
			for(int i=1 ; i <=9 ; i++) {
				string stri = i.ToString();
				PIEDS[StringTable.StringPool.GetString(135736) + stri] = ((decimal)0);
				PIEDS[StringTable.StringPool.GetString(135755) + stri] = ((decimal)0);
				PIEDS[StringTable.StringPool.GetString(135774) + stri] = ((decimal)0);
			}
			PIEDS[StringTable.StringPool.GetString(135789)] = ((decimal)0);
			MercatorPayTerm.PayTerm.SetPiedToEmpty(PIEDS);
			if (cashAccessControl) {
				PIEDS.Table.Columns[StringTable.StringPool.GetString(142609)].ReadOnly = false;
			}
			PIEDS[StringTable.StringPool.GetString(142609)] = Globals.CashDrawerValue;
			if (cashAccessControl) {
				PIEDS.Table.Columns[StringTable.StringPool.GetString(142609)].ReadOnly = true;
			}

			PIEDS[StringTable.StringPool.GetString(135800)] = ((decimal)0);
			PIEDS[StringTable.StringPool.GetString(135933)] = ((decimal)0);
			PIEDS[StringTable.StringPool.GetString(135946)] = ((decimal)0);
			// PIEDS takes this value from SEQUENC after the merge above, so it comes from the
			// target journal's settings.
			IsNew2 = false;
			PIEDS[StringTable.StringPool.GetString(26560)] = 0;
			PIEDS[StringTable.StringPool.GetString(1892)] = SEQUENC[StringTable.StringPool.GetString(1892)];
#endregion

			// This runs only when a Proforma at level 3 or lower has just reached a Type above 3.
			// Rows matching the filter are then removed.
			if(TypeVAP == Billing.TypeVAPEnum.Proforma && nbLevel <= 3) {
				if (Type > 3) {
					if(billingForm != null) {
                        if (billingForm.LinesEditor != null) {
                            // The grid's current cell is cleared first so it does not sit on a row
                            // that is about to be removed.
                            billingForm.LinesEditor.Grid.CurrentCell = null;
                        }
                    }
					// Select returns an array, so rows can be removed from LIGNES while the loop
					// walks that array.
					foreach(DataRow row in LIGNES.Select(StringTable.StringPool.GetString(257098)))  {
						LIGNES.Rows.Remove(row);
					}
				}
			}
			// Without a form, the amounts are recalculated directly and the result is ignored.
			// AfterTransform is raised only on success.
			if(billingForm != null) {
				billingForm.ResetForm();
			} else {
				bool dummy = UpdateAmounts();
			}
			RaiseAfterTransform(TransformDirection.Down);
			return true;
		}

	    /// <summary>
	    /// Moves the document to another journal of the same type. Its guards match TransformDown,
	    /// except that it checks the form's ConfirmAltButton instead.
	    /// </summary>
	    public bool TransformEqual()
	    {
            lastError = null;
            hasError = false;
            if(WorkingData == null || (!WorkingData.Tables.Contains(StringTable.StringPool.GetString(122198)+typeVa.ToString())) || !WorkingData.Tables.Contains(StringTable.StringPool.GetString(122413)+typeVa.ToString()) || !WorkingData.Tables.Contains(StringTable.StringPool.GetString(26678))) {
                lastError = StringTable.StringPool.GetString(122211);
                return false;
            }
            if (isClosed) {
                lastError = StringTable.StringPool.GetString(122338);
                return false;
            }
            if(isReadOnly) {
                lastError = StringTable.StringPool.GetString(122428);
                return false;
            }
            if(billingForm != null) {
                if(!billingForm.ConfirmAltButton.Enabled) {
                    lastError = StringTable.StringPool.GetString(253856);
                    return false;
                }
            }
            if(Api.IsWeb) {
                throw new ApplicationException(StringTable.StringPool.GetString(257127));
            }
            if (signature.FieldList.ContainsKey(signature.Letter1 + StringTable.StringPool.GetString(254085)))
            {
                if (TIERS != null)
                {
                    if (TIERS[signature.Letter1 + StringTable.StringPool.GetString(254085)].ToString() != "")
                    {
                        if (TIERS[signature.Letter1 + StringTable.StringPool.GetString(254085)].ToString() != PIEDS[StringTable.StringPool.GetString(23601)].ToString())
                        {
                            // Unlike TransformDown, the TIERS journal is offered whatever TypeVAP
                            // is, and only when its type equals Type exactly.
                            if (xFunctions.xLookUpInt(StringTable.StringPool.GetString(26678), StringTable.StringPool.GetString(94174), TIERS[signature.Letter1 + StringTable.StringPool.GetString(254085)].ToString(), StringTable.StringPool.GetString(9782)) == Type)
                            {
                                if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(254102), StringTable.StringPool.GetString(254123),
                                    StringTable.StringPool.GetString(254152)) + TIERS[signature.Letter1 + StringTable.StringPool.GetString(254085)].ToString() +
                                    StringTable.StringPool.GetString(254179)))
                                {
                                    return TransformEqual(TIERS[signature.Letter1 + StringTable.StringPool.GetString(254085)].ToString());
                                }
                            }
                        }
                    }
                }
            }
            string px;
            if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(142787)))
            {
                if (TypeVAP == Billing.TypeVAPEnum.Proforma)
                {
                    px = StringTable.StringPool.GetString(23868);
                }
                else if (TypeVAP == Billing.TypeVAPEnum.Purchase)
                {
                    px = StringTable.StringPool.GetString(254184);
                }
                else
                {
                    px = string.Empty;
                }
            }
            else
            {
                px = string.Empty;
            }
            string newJournal;
            if (!RaiseInitiateTransform(TransformDirection.Equal, px, out newJournal))
            {
                return false;
            }
            if (string.IsNullOrEmpty(newJournal))
            {
                // The dialog is fixed at the current Type for its level arguments and receives
                // false instead of true. The chosen journal goes to TransformEqual(string).
                _Dialogs.DialogAskPieceRet dp = Dialogs.AskJournal(
                    _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(254102), StringTable.StringPool.GetString(257277), StringTable.StringPool.GetString(254152)) + StringTable.StringPool.GetString(257306), (_Dialogs.AskPieceEnum)
                        Enum.Parse(typeof(_Dialogs.AskPieceEnum), TypeVA.ToString()), Type, false, px, Type,
                    Type );
                if (dp == null)
                {
                    return false;
                }
                return TransformEqual(dp.Journal);
            }
            return TransformEqual(newJournal);
        }
		#endregion
	}
}

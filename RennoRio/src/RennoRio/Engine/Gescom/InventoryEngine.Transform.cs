/*
 * Moves a stock document between numbered types and keeps its totals current. The parameterless
 * TransformDown and TransformUp ask for confirmation on the desktop at the edge type, then call
 * their int overloads with Type + 1 or Type - 1. Each overload checks the dataset, the closed and
 * read-only states and user flags, and lets BeforeTransform handlers cancel or replace the target.
 * It then looks up a row for the target, whose type value is offset by 7, merges it into SEQUENC
 * and reinitializes the engine. Next it stamps a fresh Ident() and the new type onto every
 * LIGNES_D row and the PIEDS_D footer, marks the document new and unlocked, and either clears the
 * form's tabs or recalculates totals through UpdateAmounts.
 */
using System;
using System.Data;
using RennoRio;
using RennoRio.Forms;
using RennoRio.Engine;
using RennoRio.Interfaces;
using MercatorApi;

namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Implémentation IEngineGescom du moteur de ligne de document stock
    /// </summary>
	public partial class InventoryEngine : IEngineGescom
    {
        #region INIT

	    /// <summary>
	    /// Sets the column named by StringPool entry 26560 to 0 on the PIEDS_D footer and on every
	    /// LIGNES_D row, but only while isNewDocument is true; an existing document is left
	    /// untouched. Both transform overloads also write this same zero themselves after setting
	    /// isNewDocument.
	    /// </summary>
	    private void ClearLineStatus()
	    {
            if (isNewDocument)
            {
                PIEDS_D[StringTable.StringPool.GetString(26560)] = 0;
                foreach (DataRow row_d in LIGNES_D.Rows)
                {
                    row_d[StringTable.StringPool.GetString(26560)] = 0;
                }
            }
	    }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Sort LIGNES_D table
        /// </summary>
        /// <param name="criteria"></param>
        /// <returns></returns>
        public bool Sort(string criteria)
        {
            // Both error fields are cleared first, so lastError only ever holds what this call
            // sets.
            lastError = null;
            ErrorRaised = false;
            // Only two of the three tables that the transforms require are checked here; sorting
            // does not depend on the table at pool entry 267708's sibling 267723.
            if (WorkingDataSet == null 
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(267708))
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(26678))
                )   
            {
                lastError = StringTable.StringPool.GetString(281404);
                return false;
            }

            // isReadOnly is not tested, so a read-only document that is still open can be sorted.
            if (isClosed)
            {
                lastError = StringTable.StringPool.GetString(281540);
                return false;
            }

            try
            {
                // criteria is passed unchanged to the Mercator API sort of LIGNES_D; any exception
                // it throws is caught below.
                MercatorApi.Api.DataTableSort(LIGNES_D, criteria);
            }
            catch (Exception ex)
            {
                // The prefix is picked from three variants by Globals.Langue. It is followed by
                // the exception message and, when present, the inner exception message, each after
                // the same separator. On this path the error goes only to the dialog and lastError
                // stays null.
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(141912), StringTable.StringPool.GetString(141959), StringTable.StringPool.GetString(142004))
                    + StringTable.StringPool.GetString(5503) + ex.Message
                    + (ex.InnerException != null ? StringTable.StringPool.GetString(5503) + ex.InnerException.Message : ""));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Réalise la transformation au type inférieur avec proposition de type supérieur
        /// </summary>
        /// <returns></returns>
        public bool TransformDown()
        {
            lastError = null;
            ErrorRaised = false;
            if (WorkingDataSet == null
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(267708))
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(267723))
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(26678)))
            {
                lastError = StringTable.StringPool.GetString(281404);
                return false;
            }

            if (isClosed)
            {
                lastError = StringTable.StringPool.GetString(281540);
                return false;
            }
            if (isReadOnly)
            {
                lastError = StringTable.StringPool.GetString(291917);
                return false;
            }

            // The confirmation appears only outside the web host and only when Type is 0.
            // Declining returns false with lastError left null.
            if (!MercatorApi.Api.IsWeb)
            {
                if (Type == 0)
                {
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(295548), StringTable.StringPool.GetString(295595), StringTable.StringPool.GetString(295654))))
                        return false;
                }
            }
            // Asks for the next type, e.g. Type 0 requests 1. Any Type of 1 or more is then
            // refused by the overload's own check.
            return TransformDown(Type + 1);
        }

        /// <summary>
        /// Réalise la transformation au type inférieur avec type spécialisé
        /// </summary>
        /// <param name="newType"></param>
        /// <returns></returns>
        public bool TransformDown(int newType)
        {
            lastError = null;
            ErrorRaised = false;
            if (WorkingDataSet == null
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(267708))
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(267723))
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(26678)))
            {
                lastError = StringTable.StringPool.GetString(281404);
                return false;
            }

            if (isClosed)
            {
                lastError = StringTable.StringPool.GetString(281540);
                return false;
            }
            if (isReadOnly)
            {
                lastError = StringTable.StringPool.GetString(291917);
                return false;
            }

            // Only documents of type 0 or below can go down. Higher types fail, with the current
            // type formatted into the message.
            if (Type >= 1)
            {
                lastError = String.Format(StringTable.StringPool.GetString(295715), Type);
                return false;
            }

            // Either of two flags on the current user's record blocks every downward transform,
            // whatever the target.
            if (Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(282711)]) 
                || Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(285555)]))
            {
                lastError = StringTable.StringPool.GetString(115934);
                return false;
            }

            // The flag key is a prefix plus the target number, so newType 1 reads the prefix
            // followed by "1". The test uses the requested type, before event handlers get a
            // chance to replace it.
            if (Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(282728) + newType.ToString()]))
            {
                lastError = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(295859), StringTable.StringPool.GetString(295956), StringTable.StringPool.GetString(296065));
                return false;
            }

            // Refused only when at least one line matches the filter and the global parameter
            // holds the compared value. Either condition alone lets the transform continue.
            if (LIGNES_D.Select(StringTable.StringPool.GetString(285540)).Length > 0)
            {
                if (Globals.ParamsMap[StringTable.StringPool.GetString(2608)] == StringTable.StringPool.GetString(2627))
                {
                    lastError = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(296170), StringTable.StringPool.GetString(296400), StringTable.StringPool.GetString(296638));
                    return false;
                }
            }

            // Evenement BeforeTransform
            BeforeTransformEventArgs e_BeforeTransform = new BeforeTransformEventArgs(TransformDirection.Up, newType);
            // A handler may cancel, which returns false without setting lastError. It may instead
            // change NewType, which replaces the target for the rest of the method.
            RaiseBeforeTransform(e_BeforeTransform);
            if (e_BeforeTransform.CancelTransform)
            {
                return false;
            }
            newType = e_BeforeTransform.NewType;

            // Recuperation de la situation de base
            string query = StringTable.StringPool.GetString(296880)
                           + string.Format(StringTable.StringPool.GetString(297478), Globals.CurrentUser[StringTable.StringPool.GetString(24437)]);

            // The target goes out offset by 7 as a char parameter, so newType 1 is sent as 8. The
            // query text also embeds the CurrentUser field at pool entry 24437.
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, query,
                                new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(297553), newType + 7, SqlDbType.Char)
            );
            // A null DataSet means the query failed. The API's own last error is kept when it has
            // one, otherwise a generic message is used.
            if (ds == null)
            {
                lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? StringTable.StringPool.GetString(256804) : MercatorApi.Api.GetLastError();
                return false;
            }
            MercatorApi.Api.TrimEndDataSet(ds);

            // The first row's type value is shifted back by 7, so 8 becomes 1. An empty result
            // yields -1, which the next check rejects.
            newType = ds.Tables[0].Rows.Count == 0 ? -1 : Convert.ToInt32(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(9782)]) - 7;
            // Accepts only a target above the current type and not above 1, so from Type 0 only 1
            // passes. The dialog is shown only when a form is attached; otherwise the caller must
            // read lastError.
            if (newType > 1 || newType <= Type)
            {
                lastError = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(256859), StringTable.StringPool.GetString(256930), StringTable.StringPool.GetString(257019));
                if (Form != null)
                {
                    Dialogs.Stop(lastError);
                }
                return false;
            }

            // Any document lock held by the lot sub-engine is released before the keys are
            // reassigned.
            if (LotSubEngine != null)
                LotSubEngine.ReleaseDocLock();

            // Reassignation des clefs primaires
            MercatorApi.Api.DataRowMerge(SEQUENC, ds.Tables[0].Rows[0]);
            // The fetched row is already merged into SEQUENC when InitializeEngine(true, true)
            // runs, and the lines and footer are rewritten after it.
            InitializeEngine(true, true);

            // Mise à jour des lignes
            string qty_auto = MercatorApi.Api.Ident();
            // One Ident() value is shared by every line and the footer. Each line also gets the
            // new type and a 0 in the same column that ClearLineStatus resets.
            foreach (DataRow row_d in LIGNES_D.Rows)
            {
                row_d[StringTable.StringPool.GetString(281121)] = qty_auto;
                row_d[StringTable.StringPool.GetString(9782)] = newType;
                row_d[StringTable.StringPool.GetString(26560)] = 0;

                if (newType > 2)
                {
                    row_d[StringTable.StringPool.GetString(15270)] = "";
                }
            }

            // Mise à jour des pieds
            PIEDS_D[StringTable.StringPool.GetString(281121)] = qty_auto;
            PIEDS_D[StringTable.StringPool.GetString(9782)] = newType;
            PIEDS_D[StringTable.StringPool.GetString(70291)] = Globals.UserIdValue;
            userName = Globals.CurrentUser[StringTable.StringPool.GetString(17453)].ToString();
            // A fixed moment in Globals overrides the clock unless it equals DateTime.MinValue.
            // Its date part fills one column, and another gets a string built with the pattern at
            // pool entry 70306 under the invariant culture, so the text does not vary with the
            // user's locale.
            DateTime dt = Globals.MomentFixedValue != DateTime.MinValue ? Globals.MomentFixedValue : DateTime.Now;
            PIEDS_D[StringTable.StringPool.GetString(33195)] = dt.Date;
            PIEDS_D[StringTable.StringPool.GetString(70131)] = dt.ToString(StringTable.StringPool.GetString(70306), System.Globalization.DateTimeFormatInfo.InvariantInfo);
            PIEDS_D[StringTable.StringPool.GetString(26560)] = 0;

            // From here on the engine treats the document as new and not locked, which also makes
            // ClearLineStatus act on it.
            isNewDocument = true;
            IsDocLocked = false;

            // With a form attached its tabs are cleared. Without one, totals are recalculated
            // directly and the result is discarded. AfterTransform is raised in both cases.
            if (Form != null)
            {
                Form.ClearTabs();
            }
            else
            {
                bool r = UpdateAmounts();
            }
            RaiseAfterTransform(TransformDirection.Up);
            return true;
        }

        /// <summary>
        /// Réalise la transformation au type supérieur avec proposition de type inférieur
        /// </summary>
        /// <returns></returns>
        public bool TransformUp()
        {
            lastError = null;
            ErrorRaised = false;
            if (WorkingDataSet == null
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(267708))
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(267723))
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(26678))
                )
            {
                lastError = StringTable.StringPool.GetString(281404);
                return false;
            }

            if (isClosed)
            {
                lastError = StringTable.StringPool.GetString(281540);
                return false;
            }
            if (isReadOnly)
            {
                lastError = StringTable.StringPool.GetString(291917);
                return false;
            }

            // The confirmation appears only outside the web host and only when Type is 1.
            // Declining returns false with lastError left null.
            if (!MercatorApi.Api.IsWeb)
            {
                if (Type == 1)
                {
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(297572), StringTable.StringPool.GetString(297607), StringTable.StringPool.GetString(297660))))
                        return false;
                }
            }
            // Asks for the previous type, e.g. Type 1 requests 0. Type 0 or below is then refused
            // by the overload.
            return TransformUp(Type - 1);
        }

        /// <summary>
        /// Réalise la transformation au type supérieur avec type spécialisé
        /// </summary>
        /// <param name="newType"></param>
        /// <returns></returns>
        public bool TransformUp(int newType)
        {
            lastError = null;
            ErrorRaised = false;
            if (WorkingDataSet == null
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(267708))
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(267723))
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(26678))
                )
            {
                lastError = StringTable.StringPool.GetString(281404);
                return false;
            }

            if (isClosed)
            {
                lastError = StringTable.StringPool.GetString(281540);
                return false;
            }
            if (isReadOnly)
            {
                lastError = StringTable.StringPool.GetString(291917);
                return false;
            }

            // Only documents of type 1 or higher can go up.
            if (Type < 1)
            {
                lastError = String.Format(StringTable.StringPool.GetString(297717), Type);
                return false;
            }

            // The user flag is consulted only for a target of 0, and against the requested value
            // before handlers may change it.
            if (newType == 0)
            {
                if (Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(297863)]))
                {
                    lastError = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(295859), StringTable.StringPool.GetString(295956), StringTable.StringPool.GetString(296065));
                    return false;
                }
            }

            // Type is copied before the SEQUENC merge and InitializeEngine, so the lot check below
            // tests the type the document had when the call started.
            int type_transfert = Type;

            // Evenement BeforeTransform
            BeforeTransformEventArgs e_BeforeTransform = new BeforeTransformEventArgs(TransformDirection.Down, newType);
            RaiseBeforeTransform(e_BeforeTransform);
            if (e_BeforeTransform.CancelTransform)
            {
                return false;
            }
            newType = e_BeforeTransform.NewType;

            // Recuperation de la situation de base
            string query = StringTable.StringPool.GetString(296880)
                           + string.Format(StringTable.StringPool.GetString(297478), Globals.CurrentUser[StringTable.StringPool.GetString(24437)]);

            DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, query,
                                new MercatorApi.MercatorSqlParam(StringTable.StringPool.GetString(297553), newType + 7, SqlDbType.Char)
            );
            if (ds == null)
            {
                lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? StringTable.StringPool.GetString(256804) : MercatorApi.Api.GetLastError();
                return false;
            }
            MercatorApi.Api.TrimEndDataSet(ds);

            // Same offset as the downward path: a row holding 9 gives 2, and an empty result gives
            // -1.
            newType = ds.Tables[0].Rows.Count == 0 ? -1 : Convert.ToInt32(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(9782)]) - 7;
            // Accepted range is 0 up to Type - 1. From Type 3, a target of 2 passes, while 3 or -1
            // fails.
            if (newType < 0 || newType >= Type)
            {
                lastError = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(256859), StringTable.StringPool.GetString(256930), StringTable.StringPool.GetString(257019));
                if (Form != null)
                {
                    Dialogs.Stop(lastError);
                }
                return false;
            }
            if (LotSubEngine != null)
                LotSubEngine.ReleaseDocLock();

            MercatorApi.Api.DataRowMerge(SEQUENC, ds.Tables[0].Rows[0]);

            // Reassignation des clefs primaires
            InitializeEngine(true, true);

            // Mise à jour des lignes
            string qty_auto = MercatorApi.Api.Ident();
            foreach (DataRow row_d in LIGNES_D.Rows)
            {
                row_d[StringTable.StringPool.GetString(281121)] = qty_auto;
                row_d[StringTable.StringPool.GetString(9782)] = newType;
                row_d[StringTable.StringPool.GetString(26560)] = 0;
            }

            // Mise à jour des pieds
            PIEDS_D[StringTable.StringPool.GetString(281121)] = qty_auto;
            // Unlike TransformDown(int), this path does not touch the footer's date columns and
            // clears no line column by type.
            PIEDS_D[StringTable.StringPool.GetString(9782)] = newType;
            PIEDS_D[StringTable.StringPool.GetString(70291)] = Globals.UserIdValue;
            userName = Globals.CurrentUser[StringTable.StringPool.GetString(17453)].ToString();
            PIEDS_D[StringTable.StringPool.GetString(26560)] = 0;

            isNewDocument = true;
            IsDocLocked = false;

            // Serial completion runs only outside the web host and only when serials are required.
            if (!MercatorApi.Api.IsWeb)
            {
                if (SerialsRequired)
                    SerialEngine.Complete();
            }

            // Lot completion needs all of these at once: an entry in Globals.OptionsValue, the
            // desktop host, an original type of 3, LotsRequired and a matching global parameter.
            if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)) && !MercatorApi.Api.IsWeb && type_transfert == 3)
            {
                if (LotsRequired)
                {
                    if (Globals.ParamsMap[StringTable.StringPool.GetString(297880)] == StringTable.StringPool.GetString(10951))
                        LotEngine.Complete();
                }
            }

            // With a form attached its tabs are cleared; otherwise totals are recalculated and the
            // result is ignored. AfterTransform is then raised either way.
            if (Form != null)
            {
                Form.ClearTabs();
            }
            else
            {
                bool r = UpdateAmounts();
            }
            RaiseAfterTransform(TransformDirection.Down);
            return true;
        }

        /// <summary>
        /// Actualise les totaux du document
        /// </summary>
        /// <returns></returns>
        public bool UpdateAmounts()
        {
            // Errors are reset and the same two-table and closed checks as Sort apply. Read-only
            // documents are not refused here.
            lastError = null;
            ErrorRaised = false;
            if (WorkingDataSet == null
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(267708))
                || !WorkingDataSet.Tables.Contains(StringTable.StringPool.GetString(26678))
                )
            {
                lastError = StringTable.StringPool.GetString(281404);
                return false;
            }

            if (isClosed)
            {
                lastError = StringTable.StringPool.GetString(281540);
                return false;
            }

            // The whole computation is delegated to RecalculateAmounts with the footer row and the
            // lines table, and its result is returned as is.
            return RecalculateAmounts(PIEDS_D, LIGNES_D);
        }
        #endregion
    }
}

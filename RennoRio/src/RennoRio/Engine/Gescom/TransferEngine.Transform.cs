/*
 * Moves a loaded document to another numbered document type, either to a higher type
 * (TransformDown) or to a lower one (TransformUp), and recalculates document totals. Both
 * directions follow the same steps: check that the data set is usable and that the user may do
 * this, raise BeforeTransform, look up the target type's row, release the lot lock, merge that row
 * into SEQUENC, reinitialize the engine, restamp every line and the footer as a new document, then
 * refresh and raise AfterTransform. The checks must come first, because after InitializeEngine the
 * loaded document is already being rebuilt as a new one.
 */
using MercatorApi;
using MercatorController;
using RennoRio.Forms;
using RennoRio.Forms.Transfer;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace RennoRio.Engine.Gescom
{
  public partial class TransferEngine : IEngineGescom
  {
    #region Methods 


    /// <summary>
    /// Moves the document to a higher type. Returns false and sets lastError on any refusal. A
    /// BeforeTransform handler can cancel the move or change the requested type.
    /// </summary>
    public bool TransformDown(int newType)
    {
      lastError = null;
      AbortRequested = false;

      // Do some checking on the data set to make sure things are set.
      if (DocumentData == null || !DocumentData.Tables.Contains(StringTable.StringPool.GetString(267708)) ||
        !DocumentData.Tables.Contains(StringTable.StringPool.GetString(267723)) || !DocumentData.Tables.Contains(StringTable.StringPool.GetString(26678)))
      {
        lastError = StringTable.StringPool.GetString(281702);
        return false;
      }

      if (isClosed)
      {
        lastError = StringTable.StringPool.GetString(281834);
        return false;
      }

      if (IsReadOnly)
      {
        lastError = StringTable.StringPool.GetString(314130);
        return false;
      }

      // Only types below 3 can move up.
      if ((Type >= 3))
      {
        lastError = string.Format(StringTable.StringPool.GetString(318058), Type);
        return false;
      }

      if (Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(308764)])
        || Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(311807)]))
      {
        lastError = StringTable.StringPool.GetString(115934);
        return false;
      }

      // Rights are looked up per target type by adding the type number to a user column prefix, so
      // each type has its own flag.
      if (Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(308781) + newType]))
      {
        lastError = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(295859), StringTable.StringPool.GetString(295956), StringTable.StringPool.GetString(296065));
        return false;
      }
      TransferEngine.BeforeTransformEventArgs ea = new TransferEngine.BeforeTransformEventArgs(TransferEngine.TransformDirection.Up, newType);
      this.OnBeforeTransform(ea);
      if (ea.CancelTransform)
        return false;
      // From here on the handler's value replaces the caller's value.
      newType = ea.NewType;

      string strOption = string.Empty;
      if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
      {
        strOption = StringTable.StringPool.GetString(254502);
      }
      else
      {
        strOption = StringTable.StringPool.GetString(255470);
      }
      // Single quotes in the user value are doubled, so it stays inside a quoted SQL literal once
      // it is formatted into the query text.
      strOption += StringTable.StringPool.GetString(318200) + string.Format(StringTable.StringPool.GetString(297478), Convert.ToString(Globals.CurrentUser[StringTable.StringPool.GetString(24437)]).Replace("'", "''"));

      // The target type is sent as a Char parameter and is not concatenated into the query.
      DataSet ds = Api.Zselect(Globals.RepDataValue, strOption,
        new MercatorSqlParam(StringTable.StringPool.GetString(297553), newType, System.Data.SqlDbType.Char));

      if (ds == null)
      {
        lastError = string.IsNullOrEmpty(Api.GetLastError()) ? StringTable.StringPool.GetString(256804) : Api.GetLastError();
        return false;
      }

      Api.TrimEndDataSet(ds);
      // The type actually used is the one the query returns. An empty result gives -1, which the
      // range check below then handles.
      newType = ds.Tables[0].Rows.Count == 0 ? -1 : Convert.ToInt32(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(9782)]);

      // The target must be above the current type, at most 3 and never 1. For example, with Type
      // 0, a result of 2 or 3 passes and a result of 1 fails. With Type 2, only 3 passes.
      if (newType > 3 || newType <= Type || newType == 1)
      {
        lastError = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(256859),
          StringTable.StringPool.GetString(256930), StringTable.StringPool.GetString(257019));
        // The message box appears only when a form is attached. Without one, the caller has to
        // read lastError.
        if (Form != null)
        {
          Dialogs.Stop(lastError);
        }
        return false;
      }

      // The lot sub-engine's document lock is released before InitializeEngine rebuilds the engine
      // state.
      if (LotSubEngine != null)
      {
        LotSubEngine.ReleaseDocLock();
      }

      // The target type's row is copied into SEQUENC before reinitialization, so the engine starts
      // from the new type's settings.
      Api.DataRowMerge(SEQUENC, ds.Tables[0].Rows[0]);

      this.InitializeEngine(true, true);

      #region Header
      // One fresh identifier is shared by all lines and the footer, so they stay linked as one new
      // document.
      string Identifiant = Api.Ident();
      foreach (DataRow Ligne in LIGNES_D.Rows)
      {
        Ligne[StringTable.StringPool.GetString(281121)] = Identifiant;
        Ligne[StringTable.StringPool.GetString(9782)] = newType;
        Ligne[StringTable.StringPool.GetString(26560)] = 0;
        // Targets above 2 have this line field cleared.
        if (newType > 2)
          Ligne[StringTable.StringPool.GetString(15270)] = "";

        // When the option is active, a line field is cleared for targets above 3 if the parameter
        // matches the pooled value, and for targets above 2 otherwise.
        if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
          if (newType > (Globals.Params[StringTable.StringPool.GetString(297880)] == StringTable.StringPool.GetString(1878) ? 3 : 2))
            Ligne[StringTable.StringPool.GetString(4633)] = "";
      }

      PIEDS_D[StringTable.StringPool.GetString(281121)] = Identifiant;
      PIEDS_D[StringTable.StringPool.GetString(9782)] = newType;
      PIEDS_D[StringTable.StringPool.GetString(70291)] = Globals.UserIdValue;

      this.documentOwner = Globals.CurrentUser[StringTable.StringPool.GetString(17453)].ToString();

      // A fixed moment, when set, replaces the clock, so runs with a fixed moment stamp a
      // repeatable date.
      DateTime date = Globals.MomentFixedValue != DateTime.MinValue ? Globals.MomentFixedValue : DateTime.Now;

      PIEDS_D[StringTable.StringPool.GetString(33195)] = date.Date;
      PIEDS_D[StringTable.StringPool.GetString(70131)] = date.ToString(StringTable.StringPool.GetString(70306), DateTimeFormatInfo.InvariantInfo);
      PIEDS_D[StringTable.StringPool.GetString(26560)] = 0;
      // With isNew set and the lock flag cleared, the transformed document is treated as a new,
      // unlocked record and not as the source document.
      this.isNew = true;
      this.documentLocked = false;

      // This branch tests Type after InitializeEngine and the header changes, and not the value
      // checked on entry.
      if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
        if (Type == 3)
          if (Globals.ParamsMap[StringTable.StringPool.GetString(297880)] == StringTable.StringPool.GetString(10951))
            foreach (DataRow Ligne in LIGNES_D.Rows)
              Ligne[StringTable.StringPool.GetString(4633)] = "";
      #endregion

      // With a form, the tabs are cleared. Without one, totals are recalculated here instead.
      if (Form != null)
      {
        Form.ClearTabs();
      }
      else
      {
        UpdateAmounts();
      }

      this.RaiseAfterTransform(TransferEngine.TransformDirection.Up);

      return true;
    }

    /// <summary>
    /// Picks the target type for a move to a lower type and delegates to the overload. In web mode
    /// no dialog is shown and the target is always Type - 1.
    /// </summary>
    public bool TransformUp()
    {
      lastError = null;
      AbortRequested = false;

      if (DocumentData == null || !DocumentData.Tables.Contains(StringTable.StringPool.GetString(267708)) ||
        !DocumentData.Tables.Contains(StringTable.StringPool.GetString(267723)) || !DocumentData.Tables.Contains(StringTable.StringPool.GetString(26678)))
      {
        lastError = StringTable.StringPool.GetString(281702);
        return false;
      }

      if (isClosed)
      {
        lastError = StringTable.StringPool.GetString(281834);
        return false;
      }

      if (IsReadOnly)
      {
        lastError = StringTable.StringPool.GetString(314130);
        return false;
      }

      if (!Api.IsWeb)
        if (Type == 3)
        {
          // For type 3 the user chooses between the captions for types 2 and 1, or cancels.
          int i = Dialogs.Answer3Buttons(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(317943),
            StringTable.StringPool.GetString(317974), StringTable.StringPool.GetString(318013)),
            MercatorController.xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(30349), 2, Globals.Langue),
            MercatorController.xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(30349), 1, Globals.Langue),
          Api.Iif_langue(Globals.Langue, 1));

          if (i == 3)
            return false;

          // Button 1 maps to type 2 and button 2 maps to type 1 (3 - i). The third button, checked
          // above, cancels.
          return TransformUp(3 - i);

        }
        else
        {
          if (Type == 2)
          {
            // Moving from type 2 to type 1 needs a yes/no confirmation first.
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(318279),
              StringTable.StringPool.GetString(318324), StringTable.StringPool.GetString(318375))))
              return false;
          }
        }

      // For example, from type 2 this asks for type 1. Types below 2 fall through here too, and
      // the overload rejects them.
      return TransformUp(Type - 1); // Classic statement
    }
    /// <summary>
    /// Moves the document to a lower type. It repeats the entry checks so it can be called
    /// directly.
    /// </summary>
    public bool TransformUp(int newType)
    {
      lastError = null;
      AbortRequested = false;

      // Do some checking on the data set to make sure things are set.
      if (DocumentData == null || !DocumentData.Tables.Contains(StringTable.StringPool.GetString(267708)) ||
        !DocumentData.Tables.Contains(StringTable.StringPool.GetString(267723)) || !DocumentData.Tables.Contains(StringTable.StringPool.GetString(26678)))
      {
        lastError = StringTable.StringPool.GetString(281702);
        return false;
      }

      if (isClosed)
      {
        lastError = StringTable.StringPool.GetString(281834);
        return false;
      }

      if (IsReadOnly)
      {
        lastError = StringTable.StringPool.GetString(314130);
        return false;
      }

      if (Type < 2)
      {
        lastError = string.Format(StringTable.StringPool.GetString(318432), Type);
        return false;
      }

      // Rights are checked only when the requested type is 0, 1 or 2. Other values skip this
      // check.
      for (int i = 0; i <= 2; i++)
        if (newType == i)
          if (Convert.ToBoolean(Globals.CurrentUser[StringTable.StringPool.GetString(308781) + i]))
          {
            lastError = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(295859), StringTable.StringPool.GetString(295956), StringTable.StringPool.GetString(296065));
            return false;
          }

      // The entry type is kept so the lot step below decides on the type the document had before
      // InitializeEngine.
      Int32 iOldType = Type;

      TransferEngine.BeforeTransformEventArgs ea = new TransferEngine.BeforeTransformEventArgs(TransferEngine.TransformDirection.Down, newType);
      this.OnBeforeTransform(ea);
      if (ea.CancelTransform)
        return false;
      newType = ea.NewType;

      string strOption = string.Empty;
      if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
      {
        strOption = StringTable.StringPool.GetString(254502);
      }
      else
      {
        strOption = StringTable.StringPool.GetString(255470);
      }
      strOption += StringTable.StringPool.GetString(318200) + string.Format(StringTable.StringPool.GetString(297478), Convert.ToString(Globals.CurrentUser[StringTable.StringPool.GetString(24437)]).Replace("'", "''"));

      DataSet ds = Api.Zselect(Globals.RepDataValue, strOption,
        new MercatorSqlParam(StringTable.StringPool.GetString(297553), newType, System.Data.SqlDbType.Char));

      if (ds == null)
      {
        lastError = string.IsNullOrEmpty(Api.GetLastError()) ? StringTable.StringPool.GetString(256804) : Api.GetLastError();
        return false;
      }

      Api.TrimEndDataSet(ds);
      newType = ds.Tables[0].Rows.Count == 0 ? -1 : Convert.ToInt32(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(9782)]);

      // The target must be at least 1 and below the current type. From type 3, results 1 and 2
      // pass. An empty result (-1) always fails.
      if (newType < 1 || newType >= Type)
      {
        lastError = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(256859),
          StringTable.StringPool.GetString(256930), StringTable.StringPool.GetString(257019));
        if (Form != null)
        {
          Dialogs.Stop(lastError);
        }
        return false;
      }

      if (LotSubEngine != null)
      {
        LotSubEngine.ReleaseDocLock();
      }

      Api.DataRowMerge(SEQUENC, ds.Tables[0].Rows[0]);

      this.InitializeEngine(true, true);

      #region Header
      string Identifiant = Api.Ident();
      // Unlike the move up, only the identifier, type and one field are reset on each line. No
      // line fields are cleared.
      foreach (DataRow Ligne in LIGNES_D.Rows)
      {
        Ligne[StringTable.StringPool.GetString(281121)] = Identifiant;
        Ligne[StringTable.StringPool.GetString(9782)] = newType;
        Ligne[StringTable.StringPool.GetString(26560)] = 0;
      }

      PIEDS_D[StringTable.StringPool.GetString(281121)] = Identifiant;
      PIEDS_D[StringTable.StringPool.GetString(9782)] = newType;
      PIEDS_D[StringTable.StringPool.GetString(70291)] = Globals.UserIdValue;

      this.documentOwner = Globals.CurrentUser[StringTable.StringPool.GetString(17453)].ToString();

      DateTime date = Globals.MomentFixedValue != DateTime.MinValue ? Globals.MomentFixedValue : DateTime.Now;
      PIEDS_D[StringTable.StringPool.GetString(33195)] = date.Date;
      PIEDS_D[StringTable.StringPool.GetString(70131)] = date.ToString(StringTable.StringPool.GetString(70306), DateTimeFormatInfo.InvariantInfo);
      PIEDS_D[StringTable.StringPool.GetString(26560)] = 0;
      this.isNew = true;
      this.documentLocked = false;
      #endregion

      #region Serials
      if (!Api.IsWeb)
      {
        // Because of &&, Complete runs only when serials are required.
        bool bOk_NA = SerialsRequired && serialEngine.Complete();
      }
      #endregion

      // Lots are completed only when all five conditions hold, including that the document was
      // type 3 on entry.
      if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
        if (!Api.IsWeb)
          if (iOldType == 3)
            if (this.LotsRequired)
              if (Globals.ParamsMap[StringTable.StringPool.GetString(297880)] == StringTable.StringPool.GetString(10951))
                LotEngine.Complete();

      if (Form != null)
      {
        Form.ClearTabs();
      }
      else
      {
        UpdateAmounts();
      }

      this.RaiseAfterTransform(TransferEngine.TransformDirection.Down);

      return true;
    }
    

    /// <summary>
    /// Recalculates line and footer amounts. It needs only two of the three tables that the
    /// transforms require, and it does not refuse read-only documents.
    /// </summary>
    public bool UpdateAmounts()
    {
      lastError = null;
      AbortRequested = false;

      // Do some checking on the data set to make sure things are set.
      if (DocumentData == null || !DocumentData.Tables.Contains(StringTable.StringPool.GetString(267708)) ||
        !DocumentData.Tables.Contains(StringTable.StringPool.GetString(26678)))
      {
        lastError = StringTable.StringPool.GetString(281702);
        return false;
      }

      if (isClosed)
      {
        lastError = StringTable.StringPool.GetString(281834);
        return false;
      }

      // The footer row and the lines table are passed together so the footer totals are recomputed
      // from the lines.
      return RecalculateLines(PIEDS_D, LIGNES_D);
    }



    #endregion // Methods 
  }
}

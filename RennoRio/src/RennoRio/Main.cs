/*
 * Connects the application to an external accounting package through a legacy connector and
 * dispatches text commands. ExecInExternalAccounting checks the options and version, asks the user
 * to confirm, and disables the main window and any calling form. It then opens a
 * LegacyAccConnector and runs the action chosen by the tag string. Nomenclature tables fetched
 * from the connector are stored in Globals and then copied into SQL Server by
 * PushAccountingInfosToDatabase. The UI is re-enabled in OnLegacyConnectorDisposing, which runs
 * when the connector raises Disposing, or directly when it fails to start. GescomDo runs a command
 * either on a shared interop thread or inline.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Management;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.ComponentModel;
using System.Collections.Generic;
using System.Security;
using Microsoft.Win32;
using MercatorController;
using MercatorApi;

namespace RennoRio
{
  public partial class Main : IMainRennoRio, IDisposable
  {
    /// <summary>
    /// The form that called ExecInExternalAccounting, if any. It is disabled while the connector
    /// runs, then re-enabled and cleared in OnLegacyConnectorDisposing.
    /// </summary>
    private RennoRio.MovableControls.Interfaces.IFormForMovableControls accountingCallerForm = null;
    private BaseFormCreatingEventHandler baseFormCreatingHandler = null;
    internal MercatorApi.MercatorSqlConnection SqlConnection = null;
    private BackgroundWorker backgroundWorker = null;
    private BeforeLoginEventHandler beforeLoginHandler = null;
    private AfterLoginEventHandler afterLoginHandler = null;
    private List<MercatorApi.MercatorSqlConnection> connections;
    /// <summary>
    /// Any exception from Initialize is caught and shown in a stop dialog with its message, any
    /// inner-exception message and the stack trace, so the constructor itself never throws.
    /// </summary>
    public Main(object FoxObject, string sha1, string langue, string rep_data, string style, bool theme3D, int screenHwnd, string mainDir, int mercatorVersion, int formTalkHwnd)
    {
      try
      {
        Initialize(FoxObject, sha1, langue, rep_data, style, theme3D, screenHwnd, mainDir, mercatorVersion, formTalkHwnd);
      }
      catch (System.Exception excep)
      {
        Dialogs.Stop(StringTable.StringPool.GetString(810162) + excep.Message + (((excep.InnerException == null) ? "" : "\r\nRoot cause: " + excep.InnerException.Message)) + "\r\n" + excep.StackTrace);
      }
    }

    private string styleName = "RennoRio";
    private bool theme3DEnabled = true;

    private int displayOffset;
    private string displayText;
    private int displayWidth;
    private MercatorApi.ApiLangues languages;
    internal object Customizer = null;
    internal object elementSigCustomizer = null;
    internal object sha1Customizer = null;
    internal object disposCustomizer = null;
    internal object downloadYXCustomizer = null;
    private bool formOpening = false;
    static Main()
    {
    }

    /// <summary>
    /// Returns false whenever Mercator's own accounting is available or the version is below 830.
    /// Otherwise it returns true only when the option list holds the pooled key and the accounting
    /// parameter equals one of three literal package codes.
    /// </summary>
    public bool IsExternalAccountingSupportedByMajuro()
    {
      if (Globals.MercatorComptaAvailable || Globals.VersionNumber < 830)
        return false;
      else if ((Globals.OptionsValue.Contains(StringTable.StringPool.GetString(731786)) == true) && (Globals.ParamsMap[StringTable.StringPool.GetString(731795)] == "SAGE" || (Globals.ParamsMap[StringTable.StringPool.GetString(731795)] == "EBP" || (Globals.ParamsMap[StringTable.StringPool.GetString(731795)] == "CIEL"))))
        return true;
      else
        return false;
    }

    /// <summary>
    /// Uses the non-forced path, so the gating checks and the yes/no confirmation in
    /// PushAccountingInfosToDatabase still apply.
    /// </summary>
    public void UpdateExternalAccountingInfos()
    {
      PushAccountingInfosToDatabase(false);
    }

    /// <summary>
    /// With bForceUpdate true, the gating checks and confirmation are skipped.
    /// ExecInExternalAccounting uses this right after it fetches fresh nomenclature.
    /// </summary>
    private void PushAccountingInfosToDatabase(bool bForceUpdate)
    {
      if (!bForceUpdate)
      {
        // Returns silently in these cases: the Majuro flag is set, Mercator accounting is
        // available, no accounting is available, the code is not hosted in VFP, or the option is
        // missing.
        if (Globals.IsMajuroFlag || (Globals.MercatorComptaAvailable || (!Globals.AnyComptaAvailable || !Globals.HostedInVfpFlag || !Globals.MercatorOptions.Contains(StringTable.StringPool.GetString(731786)))))
          return;
        else if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(731849), StringTable.StringPool.GetString(732041), StringTable.StringPool.GetString(732243))))
          return;
      }
      Dictionary<string, System.Data.DataTable> accountingNomenclature = new Dictionary<string, System.Data.DataTable>();
      accountingNomenclature.Add(StringTable.StringPool.GetString(732475), Globals.ExternalGenTable);
      // The analytic tables take 1-based name suffixes. Array slot 0 becomes the name suffixed
      // "1", and so on up to the array length.
      for (int i = 1; i <= Globals.ExternalAnaTables.Length; i++)
        accountingNomenclature.Add(StringTable.StringPool.GetString(732498) + i.ToString(), Globals.ExternalAnaTables[i - 1]);
      accountingNomenclature.Add(StringTable.StringPool.GetString(732521), Globals.ExternalVatCodesVTable);
      accountingNomenclature.Add(StringTable.StringPool.GetString(732556), Globals.ExternalVatCodesATable);
      // The table copies share one transaction, so a failure on any table rolls back every drop
      // and load done before it.
      using (MercatorApi.MercatorSqlConnection conn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
      {
        if (conn.Connection == null)
          return;
        using (SqlTransaction trans = conn.Connection.BeginTransaction())
        {
          using (SqlCommand cmd = new SqlCommand("", conn.Connection, trans))
          {
            foreach (KeyValuePair<string, DataTable> kvp in accountingNomenclature)
            {
              // Drops the target table only if it exists as a user table ('U'), so the first run
              // on a database does not fail.
              cmd.CommandText = string.Format("IF NOT (OBJECT_ID('{0}', N'U') IS NULL) \r\n" + "DROP TABLE [{0}];", kvp.Key);
              if (!MercatorApi.Api.SqlExec(cmd))
              {
                // A rollback returns before the final dialog, so the user sees that message only
                // after a successful commit.
                MercatorApi.Api.SafeRollback(trans);
                return;
              }
              // A null DataTable leaves its SQL table dropped and not recreated, which is how
              // missing analytic or VAT tables are removed.
              if (kvp.Value != null)
              {
                if (!MercatorApi.Api.BulkDataTable(kvp.Value, kvp.Key, conn.Connection, trans, true))
                {
                  MercatorApi.Api.SafeRollback(trans);
                  return;
                }
              }
            }
            trans.Commit();
          }
        }
      }
      Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 14));
    }
    /// <summary>
    /// Same as the two-argument overload with no caller form to disable.
    /// </summary>
    public System.Data.DataTable ExecInExternalAccounting(string tag)
    {
      return ExecInExternalAccounting(tag, null);
    }

    /// <summary>
    /// Returns a DataTable only for a successful customer-statement tag that yields lock data.
    /// Every other path, including cancellations, returns null.
    /// </summary>
    public System.Data.DataTable ExecInExternalAccounting(string tag, RennoRio.MovableControls.Interfaces.IFormForMovableControls sigForm)
    {
      // Stored before the gating checks, so an early return leaves the field set to this form
      // until the next call.
      accountingCallerForm = sigForm;
      if (!Globals.IsMajuroFlag || (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(731786))
        || Globals.VersionNumber < 830 || string.IsNullOrEmpty(Globals.AccountingTitleValue)))
        return null;
      else if (!IsExternalAccountingSupportedByMajuro())
        return null;
      else if (Globals.IsMercator64bits)
      {
        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(732690), StringTable.StringPool.GetString(732715), StringTable.StringPool.GetString(732752)) + Globals.AccountingTitleValue + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(732779), StringTable.StringPool.GetString(732947), StringTable.StringPool.GetString(733131)));
        return null;
      }
      else
      {
        // Tags starting with the statement prefix can run with other windows open. Any other tag
        // requires MajuroCloseAllForms to succeed, or the call aborts.
        if (!tag.StartsWith(StringTable.StringPool.GetString(733315)) && !Globals.StarterMainForm.MajuroCloseAllForms())
          return null;
        string externalAccountingMultiProfile = null;
        _Dialogs.DialogAskComboRet ret;
        // When FlagSixtyOne is set, every tag except the nomenclature-fetch one asks for a
        // multi-profile choice. Cancelling returns null, and the chosen Id is appended to the
        // parameter alias below.
        if (tag != StringTable.StringPool.GetString(733338) && Globals.FlagSixtyOne)
        {
          ret = Dialogs.AskComptaMultiDossier(true);
          if (ret == null)
            return null;
          externalAccountingMultiProfile = ret.Id;
        }
        if (tag == "customers:export")
        {
          if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 17)))
            return null;
        }
        if (tag == "suppliers:export")
        {
          if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 18)))
            return null;
        }
        if (tag == "balances:view")
        {
          if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(567118), StringTable.StringPool.GetString(567195), StringTable.StringPool.GetString(567266))))
            return null;
        }
        if (tag == StringTable.StringPool.GetString(733338))
        {
          if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(733412), StringTable.StringPool.GetString(733582), StringTable.StringPool.GetString(733760))))
            return null;
        }

        // Insets the Hublot area by 10 px on each side, in screen coordinates. For example, an
        // 800x600 area at (100,50) becomes 780x580 at (110,60).
        Rectangle sec = new Rectangle(Globals.StarterMainForm.PointToScreen(Globals.StarterMainForm.Hublot.Location), Globals.StarterMainForm.Hublot.Size);
        sec.X += 10;
        sec.Y += 10;
        sec.Height -= 20;
        sec.Width -= 20;

        // Locks the main window and the caller form while the external package runs.
        // OnLegacyConnectorDisposing undoes both.
        Globals.StarterMainForm.DisableEnableForExtAcc(false);
        Globals.StarterMainForm.FormClosable = false;
        if (!(accountingCallerForm == null))
          accountingCallerForm.Enabled = false;
        using (MercatorLegacyAccConnector.LegacyAccConnector ea = new MercatorLegacyAccConnector.LegacyAccConnector(Globals.ParamsMap[StringTable.StringPool.GetString(731795)], Globals.MainDir, Globals.UserId, Globals.AccountingParamAlias + ((string.IsNullOrEmpty(externalAccountingMultiProfile) ? "" : externalAccountingMultiProfile)), Globals.AccountingTitle, Globals.IsOs64bits, sec, Globals.StarterMainForm.Handle.ToInt32(), tag == StringTable.StringPool.GetString(733974), externalAccountingMultiProfile, (Form)Globals.StarterMainFormInstance))
        {
          if (!ea.IsIntanciated)
          {
            // Called by hand because the Disposing handler is not subscribed yet, so the UI is
            // still unlocked.
            OnLegacyConnectorDisposing(ea, new EventArgs());
            return null;
          }
          // Subscribed after the instantiation check, so disposing the connector at the end of the
          // using block runs the unlock logic once.
          ea.Disposing += new EventHandler(OnLegacyConnectorDisposing);
          if (tag == "customers:export")
          {
            ea.ExportCustomers();
          }
          else if (tag == "suppliers:export")
          {
            ea.ExportSuppliers();
          }
          else if (tag == "balances:view")
          {
            ea.CustomerBalances();
          }
          else if (tag.StartsWith(StringTable.StringPool.GetString(733315)))
          {
            // Everything after the first 11 characters of the tag is passed as the statement
            // argument.
            if (ea.CustomerStatement(tag.Substring(11)))
            {
              System.Data.DataTable lockTable = ea.CursorToDataTable("lockTable");
              if (!(lockTable == null))
              {
                DataSet lockedReminders = MercatorApi.Api.Zselect(Globals.RepDataValue, @"select IdClientFact, NoFactFact, IdClientRegl, NoPieceRegl, NumRelFact, NumRelRegl from CabFact left join PiedFact on CabFact.IdCabFact=PiedFact.IdCabFact group by IdClientFact, NoFactFact, IdClientRegl, NoPieceRegl, NumRelFact, NumRelRegl");
                if (!(lockedReminders == null))
                {
                  MercatorApi.Api.TrimEndDataTable(lockedReminders.Tables[0]);
                  // Renames the connector's columns so the lookup filter on the next lines can
                  // refer to them.
                  lockTable.Columns["id_journal"].ColumnName = "JournalCode";
                  lockTable.Columns["numeropiece"].ColumnName = StringTable.StringPool.GetString(734122);
                  // Any column with this name from the connector is replaced, so each row starts
                  // with a bool false.
                  if (lockTable.Columns.Contains("lockReminderIfPiece"))
                    lockTable.Columns.Remove("lockReminderIfPiece");
                  System.Data.DataColumn notrans = lockTable.Columns.Add("lockReminderIfPiece", typeof(bool));
                  System.Data.DataColumn resto = lockTable.Columns.Add(StringTable.StringPool.GetString(70284), typeof(int));
                  foreach (DataRow dr in lockTable.Rows)
                  {
                    dr["lockReminderIfPiece"] = false;
                    // Finds reminder rows for the same piece. The first match's value is copied,
                    // and unmatched rows get 2.
                    DataRow[] lrs = lockedReminders.Tables[0].Select(string.Format(StringTable.StringPool.GetString(734156), MercatorApi.Api.UnquoteSql(dr[StringTable.StringPool.GetString(734175)].ToString())));
                    if (lrs.Length > 0)
                      dr[StringTable.StringPool.GetString(70284)] = lrs[0][StringTable.StringPool.GetString(70284)];
                    else
                      dr[StringTable.StringPool.GetString(70284)] = 2;
                  }
                  return lockTable;
                }
              }
            }
          }
          else if (tag == StringTable.StringPool.GetString(733338))
          {
            System.Collections.Generic.Dictionary<string, System.Data.DataTable> accountingNomenclature = ea.GetAccountingAccountingInfos();
            if (!(accountingNomenclature == null))
            {
              if (accountingNomenclature.Count > 0)
              {
                Globals.ExternalGenTable = accountingNomenclature[StringTable.StringPool.GetString(734188)];
                // Always nine analytic slots; indexes with no matching key are set to null, so
                // stale tables from an earlier fetch are cleared.
                Globals.ExternalAnaTables = new DataTable[9];
                for (int i = 1; i <= 9; i++)
                {
                  if (accountingNomenclature.ContainsKey(StringTable.StringPool.GetString(734211) + i.ToString()))
                    Globals.ExternalAnaTables[i - 1] = accountingNomenclature[StringTable.StringPool.GetString(734211) + i.ToString()];
                  else
                    Globals.ExternalAnaTables[i - 1] = null;
                }
                if (accountingNomenclature.ContainsKey(StringTable.StringPool.GetString(734234)))
                  Globals.ExternalVatCodesVTable = accountingNomenclature[StringTable.StringPool.GetString(734234)];
                else
                  Globals.ExternalVatCodesVTable = null;
                if (accountingNomenclature.ContainsKey(StringTable.StringPool.GetString(734253)))
                  Globals.ExternalVatCodesATable = accountingNomenclature[StringTable.StringPool.GetString(734253)];
                else
                  Globals.ExternalVatCodesATable = null;
                // Forced, so the fresh tables are written without the option checks or the
                // confirmation prompt.
                PushAccountingInfosToDatabase(true);
              }
            }
          }
          else if (tag == StringTable.StringPool.GetString(733974))
          {
            if (Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 17)))
              ea.ExportCustomers();
            // Suppliers are offered for export only in the MFACT application kind; customers are
            // offered in every kind.
            if (Globals.ApplicationKind == MercatorAppl.MFACT)
              if (Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 18)))
                ea.ExportSuppliers();
            DateTime firstday = DateTime.Today;
            DateTime lastday = DateTime.Today;
            // Builds the default range as the current month. If today is day 17, AddDays(-16)
            // gives day 1, and one month later minus one day gives the month's last day.
            firstday = firstday.AddDays(-lastday.Day + 1);
            lastday = firstday.AddMonths(1).AddDays(-1);
            DateTime[] dates = Dialogs.AskDates(MercatorApi.Api.Iif_langue(Globals.Langue, 19), firstday, lastday);
            if (dates == null)
              return null;
            // The post-processing script runs only when posting reports success and a database
            // connection opens.
            if (ea.PostIntoAccounting(dates[0], dates[1]))
            {
              using (MercatorApi.MercatorSqlConnection conn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue))
              {
                if (conn.Connection != null)
                {
                  using (System.Data.SqlClient.SqlCommand spCmd = new System.Data.SqlClient.SqlCommand())
                  {
                    RennoRio.Forms.Accounting.AccountingProcedures.Procedures.RunScriptWithWait(conn, spCmd);
                  }
                }
              }
            }
          }
        }
        return null;
      }
    }
    /// <summary>
    /// Reverses the UI lock from ExecInExternalAccounting. It unsubscribes first so it runs once
    /// per connector.
    /// </summary>
    private void OnLegacyConnectorDisposing(object sender, EventArgs e)
    {
      MercatorLegacyAccConnector.LegacyAccConnector ea = (MercatorLegacyAccConnector.LegacyAccConnector)sender;
      ea.Disposing -= new EventHandler(OnLegacyConnectorDisposing);

      Globals.StarterMainForm.DisableEnableForExtAcc(true);
      Globals.StarterMainForm.FormClosable = true;
      if (!(accountingCallerForm == null))
      {
        accountingCallerForm.Enabled = true;
        accountingCallerForm = null;
      }
      IntPtr sw = new IntPtr(0);
      // Flags 0x3 with a zero insert-after handle match the Win32 SetWindowPos convention: size
      // and position are kept and the main window is raised to the top of the z-order.
      bool b = MercatorWM.WMdll.SetWindowPos(Globals.StarterMainForm.Handle, sw, 0, 0, 0, 0, 0x3);
      Progress.ProgressDestroy();
    }
    /// <summary>
    /// When hosted in VFP, the command is queued onto ThreadMainForm's thread with BeginInvoke, and
    /// this method returns without waiting. Otherwise it runs synchronously on the caller's thread.
    /// </summary>
    public void GescomDo(string cmd)
    {
      if (Globals.HostedInVfpFlag)
      {
        BookingDoDelegate del = new BookingDoDelegate(ExecuteCommand);
        System.IAsyncResult ret = RennoRio.ComInteropSharedThead.Tools.ThreadMainForm.BeginInvoke(del, new object[] { cmd });
      }
      else
        ExecuteCommand(cmd);
    }
  }
}

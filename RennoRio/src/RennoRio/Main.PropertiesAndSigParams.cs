/*
 * Exposes the main object's language, style and theme settings, pushing each change into Globals
 * and other static holders, plus read-only views of the current user, SQL Server version and
 * holidays taken from Globals. The signature entry points take a module name as text and parse it
 * into _SigEnum. They then fetch the matching SigBase through _SigsStatic and open a form, run a
 * search or browse, or return a formatted string. Several of them return early while
 * MovableStatic.Form is set. When Globals.HostedInVfpFlag is set, form-opening work is marshalled
 * through ComInteropSharedThead.Tools.ThreadMainForm.Invoke; otherwise it runs directly.
 * RegisterSigs fills the registry that SigByModule lookups read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Globalization;
using System.Management;

using MercatorApi;
using MercatorController;

using Dialogs2;
using RennoRio.Forms.Action;
using RennoRio.GridPro;
using RennoRio.Sig;
using RennoRio.MovableControls.Tools;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigDialogs.Ress;
using RennoRio.Forms.Sig.SigClasses;

namespace RennoRio
{
    public partial class Main : IMainRennoRio, IDisposable
    {
        #region ApiLangue
        /// <summary>
        /// The setter copies the value into the local field, Api.ApiLangue and both Globals.Langue
        /// holders, then resets the culture from the new language and Globals.DateMdyFlag once
        /// every holder has been updated.
        /// </summary>
        internal ApiLangues Language
        {
            get { return languages; }
            set
            {
                languages = value;
                Api.ApiLangue = value;
                Globals.Langue = value;
                MercatorController.Globals.Langue = value;
                _Divers.SetCultureFromLangue(languages, Globals.DateMdyFlag);
            }
        }
        #endregion
        #region Style
        public string Style
        {
            get
            {
                return styleName;
            }
            set
            {
                // A value that starts with either pooled prefix is cut back to exactly that
                // prefix, and any other value is stored as given. A null value throws here, before
                // any field changes.
                if (value.StartsWith(StringPool.GetString(5658)))
                {
                    styleName = StringPool.GetString(5658);
                }
                else
                {
                    if (value.StartsWith(StringPool.GetString(5669)))
                    {
                        styleName = StringPool.GetString(5669);
                    }
                    else
                    {
                        styleName = value;
                    }
                }
                Globals.StyleName = styleName;

                // ChangeStyle receives the original value, not the shortened name. So for a value
                // made of a pooled prefix plus extra text, styleName and Globals.StyleName keep
                // only the prefix while ChangeStyle sees the full string.
                _Divers.ChangeStyle(value);
            }
        }
        public bool Theme3D
        {
            get
            {
                return theme3DEnabled;
            }
            set
            {
                // The flag is kept both locally and in Globals.Theme3DEnabled so other code
                // reading Globals sees the same setting.
                theme3DEnabled = value;
                Globals.Theme3DEnabled = value;
            }
        }
        #endregion

        #region CurrentUser
        public DataRow CurrentUser
        {
            get
            {
                // Reads Globals on every access, so a change to Globals.CurrentUser is seen at
                // once. SqlServerMajorVersion and Holidays below work the same way.
                return Globals.CurrentUser;
            }
        }
        #endregion
        #region SqlServerMajorVersion
        public int SqlServerMajorVersion
        {
            get
            {
                return Globals.SqlServerMajorVersion;
            }
        }
        #endregion

        #region Holidays
        public DataTable Holidays
        {
            get
            {
                return Globals.HolidaysTable;
            }
        }
        #endregion
        public object CustomizerMain
        {
            get
            {
                // Hands out the Customizer field typed only as object.
                return Customizer;
            }
        }

        #region NextPrev
        /// <summary>
        /// Finds the open ActionForm and control named in sourceKey and asks that control for the
        /// next or previous key. If nothing matches, it returns an empty string.
        /// </summary>
        internal string FindNextPrevControl2(string sourceKey, NextPrevDir direction, string mainKeyField)
        {
            // StrExtract splits sourceKey on the tab and '=' delimiters into a form name and a
            // control name. If either piece is empty, the method returns "" without scanning any
            // forms.
            string sourceForm = Api.StrExtract(sourceKey, "", "\t");
            string sourceControl = Api.StrExtract(sourceKey, "\t", "=");

            if (sourceForm == "" || sourceControl == "")
            {
                return "";
            }
            // The scan goes through every open form. A form with a matching name whose control is
            // missing or is not an INextPrevProvider does not end the search; later forms with the
            // same name are still checked.
            foreach (Form f in Application.OpenForms)
            {
                if (f is ActionForm)
                {
                    ActionForm af = (ActionForm)f;

                    if (af.Name == sourceForm)
                    {
                        if (af.MovableControls.ContainsKey(sourceControl))
                        {
                            Control c = af.MovableControls[sourceControl];
                            if (c is INextPrevProvider)
                            {
                                // mainKeyField holds pipe-separated field names, so "A|B" reaches
                                // NextPrev as { "A", "B" }.
                                string[] mainKeyFieldSplit = mainKeyField.Split('|');
                                return ((INextPrevProvider)c).NextPrev(direction, mainKeyFieldSplit);
                            }
                        }
                    }
                }
            }
            return "";
        }
        #endregion NextPrev

        #region ShowSigParam
        public void ShowSigParam(string sModule)
        {
            // Nothing opens while a movable-controls form is active, and the call then returns
            // silently.
            if (MovableStatic.Form != null)
            {
                return;
            }
            // askDevice is called with false and can refuse the module, which also ends the call
            // without opening anything.
            if (!MovableStatic.askDevice(sModule, false))
            {
                return;
            }

            if (Globals.HostedInVfpFlag)
            {
                // Invoke runs ApplySigParam on the thread that owns ThreadMainForm and waits for
                // it to finish before returning.
                ModuleRefreshHandler del = ApplySigParam;
                object ret = ComInteropSharedThead.Tools.ThreadMainForm.Invoke(del, new object[] { sModule });
            }
            else
            {
                ApplySigParam(sModule);
            }
        }

        private void ApplySigParam(string sModule)
        {
            // Enum.Parse throws ArgumentException for a name that is not a _SigEnum member, so
            // callers must pass exact module names.
            _SigEnum moduleEnum = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
            SigBase sig = _SigsStatic.SigByModule(moduleEnum);
            SigForm f = new SigForm(sig, SigFormMode.Param, null)
            {
                BlueTheme = { Visible = false }
            };
            // The form opens modeless, owned by Globals.iw, with its BlueTheme element hidden.
            f.Show(Globals.iw);

        }
        #endregion ShowSigParam
        #region ShowSigParamAnnul
        /// <summary>
        /// Unlike ShowSigParam, this skips the device check and the thread marshalling and just
        /// reapplies the device scripts of the registered signature.
        /// </summary>
        public void ShowSigParamAnnul(string sModule)
        {
            if (MovableStatic.Form != null)
            {
                return;
            }
            _SigEnum moduleEnum = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
            SigBase sig = _SigsStatic.SigByModule(moduleEnum);
            sig.ApplyDeviceScripts();
        }
        #endregion ShowSigParamAnnul
        #region ShowSigDefault
        public void ShowSigDefault(string sModule)
        {
            if (MovableStatic.Form != null)
            {
                return;
            }

            // Same marshalling as ShowSigParam, but no askDevice check is made before the form
            // opens in Default mode.
            if (Globals.HostedInVfpFlag)
            {
                ModuleReloadHandler del = ApplySigDefault;
                object ret = ComInteropSharedThead.Tools.ThreadMainForm.Invoke(del, new object[] { sModule });
            }
            else
            {
                ApplySigDefault(sModule);
            }
        }

        private void ApplySigDefault(string sModule)
        {
            _SigEnum moduleEnum = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
            SigBase sig = _SigsStatic.SigByModule(moduleEnum);
            SigForm f = new SigForm(sig, SigFormMode.Default, null)
            {
                BlueTheme = { Visible = false }
            };
            f.Show(Globals.iw);
        }
        #endregion ShowSigDefault

        #region ShowSigSearch2
        public bool ShowSigSearch2(string sModule, string compl_where)
        {
            if (MovableStatic.Form != null)
            {
                return false;
            }
            _SigEnum moduleEnum = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
            SigBase sig = _SigsStatic.SigByModule(moduleEnum);
            // Search2 filters with compl_where. A null row means no match or a cancelled search,
            // and the method reports false.
            DataRow row = sig.Search2(compl_where);
            if (row == null)
            {
                return false;
            }
            // On a hit, the whole table holding the row is sent to the tunnel as a cursor named
            // after the module plus a pooled suffix. True is returned even when no tunnel exists.
            if (Globals.TunnelInstance != null)
            {
                Globals.TunnelInstance.DataTableToNewCursor(row.Table, sModule + StringPool.GetString(773357));
            }
            return true;
        }
        #endregion ShowSigSearch2
        #region SigSelectFilter
        public string SigSelectFilter(string sModule)
        {
            _SigEnum moduleEnum = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
            SigBase sig = _SigsStatic.SigByModule(moduleEnum);
            // Passes straight through to the registered signature's SelectFilter.
            return sig.SelectFilter();
        }
        #endregion SigSelectFilter
        #region RessSelect
        public string RessSelect(string sModule, string id_sig, DateTime moment1, DateTime moment2)
        {
            _SigEnum moduleEnum = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
            // The using block disposes the modal dialog on both the OK and the cancel path.
            using (RessSelect f = new RessSelect(moduleEnum, id_sig, moment1, moment2))
            {
                f.ShowDialog(Globals.ScreenWindow);
                if (f.DialogResult == DialogResult.OK)
                {
                    DateTime ret_moment1 = f.ret_moment1;
                    DateTime ret_moment2 = f.ret_moment2;
                    string ret_id_sig = f.ReturnIdSig;
                    // The result is the id padded to 10 characters, followed by both moments
                    // formatted with invariant culture in a pattern chosen by DateMdyFlag. For
                    // example, id "R1" becomes "R1" plus eight spaces ahead of the two dates.
                    // PadRight never truncates, so a longer id moves the dates to the right.
                    return ret_id_sig.PadRight(10) +
                        ret_moment1.ToString(Globals.DateMdyFlag ? StringPool.GetString(573672) : StringPool.GetString(22736), DateTimeFormatInfo.InvariantInfo) +
                        ret_moment2.ToString(Globals.DateMdyFlag ? StringPool.GetString(573672) : StringPool.GetString(22736), DateTimeFormatInfo.InvariantInfo);
                }
                else
                {
                    // Any dialog result other than OK yields an empty string.
                    return "";
                }
            }
        }
        #endregion RessSelect

        #region SigImmCheckRealise
        public void SigImmCheckRealise(string id_imm)
        {
            // When hosted in VFP, the update is marshalled onto the ThreadMainForm thread because
            // it touches open forms and their bound data.
            if (Globals.HostedInVfpFlag)
            {
                OpenImmobilisationHandler del = ApplySigImmCheck;
                object ret = ComInteropSharedThead.Tools.ThreadMainForm.Invoke(del, new object[] { id_imm });
            }
            else
            {
                ApplySigImmCheck(id_imm);
            }
        }

        private void ApplySigImmCheck(string id_imm)
        {
            // Every open SigForm for module IMM is checked, so several forms showing the same
            // record are all updated.
            foreach (Form f in Application.OpenForms)
            {
                if (f is SigForm)
                {
                    SigForm sigForm = (SigForm)f;
                    if (sigForm.SigData.Module == _SigEnum.IMM)
                    {
                        // Both sides are padded to 10 characters before comparing, so "42" matches
                        // a stored "42        ".
                        if (sigForm.DataSourceRow[StringPool.GetString(773372)].ToString().PadRight(10) == id_imm.PadRight(10))
                        {
                            sigForm.DataSourceRow[StringPool.GetString(773323)] = true;
                            // AcceptChanges makes the new value part of the accepted data, so it
                            // does not remain a pending edit on the form's source.
                            sigForm.DataSource.AcceptChanges();
                        }
                    }
                }
            }
        }
        #endregion ShowSigImmCheckRealise

        #region RegisterSigs
        public void RegisterSigs(string sModules)
        {
            // Passing null makes the overload open its own connection and close it when done.
            RegisterSigs(sModules, null);
        }

        public void RegisterSigs(string sModules, MercatorSqlConnection permanentSqlConnection)
        {
            // needCloseConnection records whether this method owns the connection. An owned
            // connection is closed at the end, while a caller's connection stays open and is
            // instead updated through the SQL function below.
            bool needCloseConnection = false;
            if (permanentSqlConnection == null)
            {
                permanentSqlConnection = new MercatorSqlConnection(Globals.RepDataValue, true);
                needCloseConnection = true;
            }

            if (permanentSqlConnection.Connection == null)
            {
                // Returning here, before the registry is replaced, leaves any earlier
                // registrations in place.
                return;
            }
            // Each call starts a fresh registry, so modules registered by an earlier call are
            // dropped unless sModules lists them again.
            _SigsStatic.SigRegistry = new List<SigBase>();
            DataTable transparentConfig = null;

            // The period table is loaded only when not running as Multi and when ConsoleModeFlag is
            // false; otherwise signatures are created with a null config.
            if (Globals.RunningPartValue != RunningPartEnum.Multi)
            {
                if (Globals.ConsoleModeFlag == false)
                {
                    transparentConfig = _Divers.LoadPeriodTable();
                }
            }

            // sModules is a comma-separated list of _SigEnum names. An unknown name throws partway
            // through and leaves the registry holding only the modules handled so far.
            string[] modulesSplit = sModules.Split(',');
            foreach (string s in modulesSplit)
            {
                _SigEnum module = (_SigEnum)Enum.Parse(typeof(_SigEnum), s);
                // Modules that SigByModule already resolves, such as a name repeated in sModules,
                // are not created twice.
                if (_SigsStatic.SigByModule(module) == null)
                {
                    _SigsStatic.SigRegistry.Add(SignatureTables.CreateSignature(module, permanentSqlConnection, transparentConfig));
                }
            }
            if (needCloseConnection)
            {
                CloseConnection(permanentSqlConnection);
            }
            else
            {
                string sql = "select dbo.mar_UpdateSigDatasourceConnection(@modules)";
                using (SqlCommand cfg = new SqlCommand(sql, permanentSqlConnection.Connection))
                {
                    // The whole comma list is sent as a single Char parameter to the database
                    // function.
                    cfg.Parameters.AddWithValue("@modules", sModules).SqlDbType = SqlDbType.Char;
                    MercatorApi.Api.SqlExec(cfg);
                }
            }
        }

        #endregion RegisterSigs

        #region ShowSigInThread
        /// <summary>
        /// Reads signature rows into a SigForm. It returns null when a movable form is active or
        /// when the query gives no rows.
        /// </summary>
        public SigForm ShowSigInThread(SigBase sig, string id)
        {
            if (Globals.HostedInVfpFlag)
            {
                // When hosted in VFP, this method must be called on the thread whose id is stored
                // in UIThreadId; any other thread gets an exception before any query runs.
                if (Thread.CurrentThread.ManagedThreadId != Globals.UIThreadId)
                {
                    throw new ApplicationException(StringPool.GetString(738073));
                }
            }
            if (MovableStatic.Form != null)
            {
                return null;
            }

            string clause_where = "";
            // The department-level filter comes back through the ref string. Each query below adds
            // it only when it is non-empty.
            sig.AddDeptNiveauInWhereClause(ref clause_where);

            string moduleString = sig.Module.ToString();
            string select = "";
            if (id != "")
            {
                // For a given id, an already open form for that record is returned as is and no
                // query runs.
                SigForm ret = sig.FindOpenForm(id);
                if (ret != null)
                {
                    return ret;
                }
                // The id is passed through UnquoteSql and placed into the pooled query text by
                // string.Format.
                select = string.Format(StringPool.GetString(772108) + sig.FieldsListForSelectRtrim + StringPool.GetString(37802) + moduleString + StringPool.GetString(772203) + moduleString.Substring(0, 1) + StringPool.GetString(772238) + (clause_where == "" ? "" : StringPool.GetString(140003) + clause_where)
                            , Api.UnquoteSql(id))
                            ;
            }
            else
            {
                if (id == "")
                {
                    if (sig.ExtraClause == "")
                    {
                        // With no id and no ExtraClause, every row of the module is selected,
                        // ordered by sig.DefaultTri.
                        select = StringPool.GetString(772108) + sig.FieldsListForSelectRtrim + StringPool.GetString(37802) + moduleString + StringPool.GetString(772135) + (clause_where == "" ? "" : StringPool.GetString(763716) + clause_where) + StringPool.GetString(608469) + sig.DefaultTri;
                    }
                }
                if (id == "")
                {
                    if (sig.ExtraClause != "")
                    {
                        // With no id and a non-empty ExtraClause, a longer three-part query is
                        // built. The module table, the field list and the department filter are
                        // repeated in each part, and the unquoted ExtraClause is formatted in.
                        select = string.Format(StringPool.GetString(772154) + moduleString + StringPool.GetString(772203) + moduleString.Substring(0, 1) + StringPool.GetString(772238) + (clause_where == "" ? "" : StringPool.GetString(256766) + clause_where + StringPool.GetString(16911))
                            + StringPool.GetString(772259) + sig.FieldsListForSelectRtrim + StringPool.GetString(37802) + moduleString + StringPool.GetString(772203) + moduleString.Substring(0, 1) + StringPool.GetString(772238) + (clause_where == "" ? "" : StringPool.GetString(256766) + clause_where + StringPool.GetString(16911))
                            + StringPool.GetString(772294) + sig.FieldsListForSelectRtrim + StringPool.GetString(37802) + moduleString + StringPool.GetString(772135) + (clause_where == "" ? "" : StringPool.GetString(763716) + clause_where) + StringPool.GetString(608469) + sig.DefaultTri
                            , Api.UnquoteSql(sig.ExtraClause));
                    }
                }
                else
                {
                    return null;
                }
            }

            DataSet ds = Api.Zselect(Globals.RepData, select);
            // Api.Zselect returning null is treated the same as an empty first table.
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return sig.Read(ds.Tables[0]);
        }
        #endregion ShowSigInThread

        #region ShowSigBrowseForm
        public string ShowSigBrowseForm(string sModule, string WhereClause, string OrderClause, string IdDefaultRow, string sSearchType, string parameters)
        {
            SigBrowseSearchType searchType = (SigBrowseSearchType)Enum.Parse(typeof(SigBrowseSearchType), sSearchType);
            _SigEnum moduleEnum = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
            // Unlike the other entry points, this one uses GetOrCreateSig instead of SigByModule.
            // sSearchType must parse as a SigBrowseSearchType name or Enum.Parse throws.
            SigBase sig = _SigsStatic.GetOrCreateSig(moduleEnum, true, null);
            string ret = sig.ShowBrowseForm(WhereClause, OrderClause, IdDefaultRow, searchType, parameters);

            return ret;
        }
        #endregion ShowSigBrowseForm

        #region ShowSigBrowseListes

        public void ShowBrowseListesForm(string sModule)
        {
            _SigEnum moduleEnum = (_SigEnum)Enum.Parse(typeof(_SigEnum), sModule);
            SigBase sig = _SigsStatic.SigByModule(moduleEnum);
            // Passes straight through to the registered signature's ShowBrowseListesForm.
            sig.ShowBrowseListesForm();
        }
        #endregion ShowSigBrowseListes
    }
}

/*
 * Exposes a module's SQL texts, field lists and column settings as read-only properties, and loads
 * one record into a SigForm. Show builds extra conditions from the current user's settings,
 * selects the record through MercatorApi and hands the table to Read. Read either creates a new
 * form or merges the row into an existing one, then rebinds combo boxes, points file views at the
 * record's folders, sets captions and calls ApplyToForm. ActivateOpenForm and FindOpenForm scan
 * Application.OpenForms so that a record already shown in Normal mode is reused. Both compare ids
 * padded to ten characters. After loading, a one-shot timer focuses the first invalid control on
 * the selected tab.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using RennoRio.Forms.Sig;
using RennoRio;
using RennoRio.Sig.Tools;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Forms.Sig.SigClasses;
using static RennoRio._BaseClasses.DetachableContainer;

namespace RennoRio.Sig
{
    public abstract partial class SigBase
    {
        /// <summary>
        /// The module kind of this instance; Letter1, the table name in Show and most column names
        /// below are derived from it.
        /// </summary>
        public _SigEnum Module
        {
            get { return moduleKind; }
        }

        /// <summary>
        ///  First letter of the module name
        /// </summary>
        public string Letter1
        {
            // Takes the first character of the enum name, so STOCK gives "S". Column names
            // throughout this class are built as this letter plus a resource suffix.
            get { return moduleKind.ToString().Substring(0, 1); }
        }

        public string ReqSqlBrowse
        {
            get
            {
                return browseSql;
            }
        }

        public string ReqSqlUpdate
        {
            // Returns whatever keyField holds; no SQL text is built here.
            get { return keyField; }
        }

        public string ReqSqlInsert
        {
            get { return insertSql; }
        }

        public string FieldsListForSelect
        {
            get { return fieldsForSelect; }
        }

        /// <summary>
        /// Memo and Image fields are not included
        /// </summary>
        public string FieldsListForSelectNoMemoNoBytes
        {
            // Returns the stored columnList string as is.
            get { return columnList; }
        }

        /// <summary>
        /// Text fields are right-trimmed.
        /// </summary>
        public string FieldsListForSelectRtrim
        {
            // Returns the stored displayName string as is.
            get { return displayName; }
        }

        /// <summary>
        /// Text fields are right-trimmed.
        /// Memo and Image fields are not included
        /// </summary>
        public string FieldsListForSelectRtrimNoBytes
        {
            // Returns the stored description string as is.
            get { return description; }
        }


        public List<ListeConfig> ListListeConfig
        {
            get { return columnConfigs; }
        }

        public string LabelTargetSigSource
        {
            // The getter has no module check; only assignment is restricted.
            get { return filter; }
            set
            {
                // For the STOCK module any assignment, even of the current value, throws an
                // ApplicationException with a localized message and leaves filter unchanged.
                if (moduleKind == _SigEnum.STOCK)
                {
                    throw new ApplicationException(LocalStrings.ResourceStrings.GetString(1859315));
                }
                filter = value;
            }
        }

        public bool TriChrono
        {
            // Reports isAlternateLetter, which DefaultTri uses to decide whether the default sort
            // is wrapped.
            get { return isAlternateLetter; }
        }

        public string DefaultTri
        {
            get
            {
                // The sort starts from a module parameter whose key is a resource prefix plus
                // Letter1; a missing key or an empty value leaves it null.
                string sortExpression = null;
                if (Globals.ParamsMap.ContainsKey(LocalStrings.ResourceStrings.GetString(806702) + Letter1))
                {
                    if (Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(806702) + Letter1] != "")
                    {
                        sortExpression = Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(806702) + Letter1];
                    }
                }
                // With no usable parameter, the default sort is the module's id column, Letter1
                // plus the id suffix.
                if (sortExpression == null) sortExpression = Letter1 + LocalStrings.ResourceStrings.GetString(716470);
                // Only the unchanged default sort is wrapped between two resource fragments, and
                // only when isAlternateLetter is set.
                if (sortExpression == Letter1 + LocalStrings.ResourceStrings.GetString(716470) && isAlternateLetter)
                {
                    sortExpression = LocalStrings.ResourceStrings.GetString(772822) + sortExpression + LocalStrings.ResourceStrings.GetString(16911);
                }
                else if (sortExpression != Letter1 + LocalStrings.ResourceStrings.GetString(716470) && !sortExpression.ToUpper().StartsWith(Letter1 + LocalStrings.ResourceStrings.GetString(1859412)))
                {
                    if (!sortExpression.ToUpper().EndsWith(LocalStrings.ResourceStrings.GetString(1283) + Letter1 + LocalStrings.ResourceStrings.GetString(716470)))
                    {
                        sortExpression = sortExpression + LocalStrings.ResourceStrings.GetString(1283) + Letter1 + LocalStrings.ResourceStrings.GetString(716470);
                    }
                }
                return sortExpression;
            }
        }

        public object Customizer
        {
            get { return customizer; }
        }

        public Dictionary<string, FieldDescriptor> FieldList
        {
            get { return _fieldList; }
        }

        /// <summary>
        /// This method displays the Sig_Form for the record specified as parameter.
        /// If the form is already open, it is only set to the foreground.
        /// </summary>
        /// <param name="id">The record Id</param>
        public void Show (string id)
        {
            // Passing no form lets the overload below reuse an open form for this id before
            // querying.
            Show(id, null);
        }

        /// <summary>
        /// This method refreshes the Sig_Form for the record specified as parameter.
        /// </summary>
        /// <param name="id">The record Id</param>
        /// <param name="sigForm">The form to refresh (if null, the form is created if necessary)</param>
        public void Show(string id, SigForm sigForm)
        {
            // Only when no form is given is an already open form reused; passing a form always
            // reloads the record into it.
            if (sigForm == null)
            {
                if (ActivateOpenForm(id))
                {
                    return;
                }
            }

            // extraFilter collects up to three conditions from the current user's record. Each is
            // added only when the user value is set and this module's field list holds the
            // matching column, so a module without that column gets no restriction from it.
            string extraFilter = "";
            if (Globals.CurrentUser[LocalStrings.ResourceStrings.GetString(571266)].ToString() != "")
            {
                if (_fieldList.ContainsKey(Letter1 + LocalStrings.ResourceStrings.GetString(1358379)))
                {
                    extraFilter += LocalStrings.ResourceStrings.GetString(938914) + Globals.CurrentUser[LocalStrings.ResourceStrings.GetString(571266)].ToString() + LocalStrings.ResourceStrings.GetString(1358390) + Letter1.ToLower() + LocalStrings.ResourceStrings.GetString(1358395);
                }
            }
            // The user value is converted to an integer; at 99 or above no condition is added,
            // below 99 the module column is compared with the user's value.
            if (Convert.ToInt32(Globals.CurrentUser[LocalStrings.ResourceStrings.GetString(24437)]) < 99)
            {
                if (_fieldList.ContainsKey(Letter1 + LocalStrings.ResourceStrings.GetString(1358414)))
                {
                    extraFilter += LocalStrings.ResourceStrings.GetString(256766) + Letter1.ToLower() + LocalStrings.ResourceStrings.GetString(1358429) + Globals.CurrentUser[LocalStrings.ResourceStrings.GetString(24437)].ToString() + LocalStrings.ResourceStrings.GetString(16911);
                }
            }

            if (Globals.CurrentUser[LocalStrings.ResourceStrings.GetString(24301)].ToString() != "")
            {
                if (_fieldList.ContainsKey(Letter1 + LocalStrings.ResourceStrings.GetString(814134)))
                {
                    extraFilter += LocalStrings.ResourceStrings.GetString(1614989) + Letter1.ToLower() + LocalStrings.ResourceStrings.GetString(1615022) + Globals.CurrentUser[LocalStrings.ResourceStrings.GetString(24301)].ToString() + LocalStrings.ResourceStrings.GetString(24373);
                }
            }

            DataSet ds;
            // The query text is built from resource fragments, the module name, its lower-case
            // first letter and extraFilter. The id goes in as a Char parameter.
            ds = MercatorApi.Api.Zselect(Globals.RepData, LocalStrings.ResourceStrings.GetString(716006) + moduleKind.ToString() + LocalStrings.ResourceStrings.GetString(772203) + moduleKind.ToString().Substring(0, 1).ToLower() + LocalStrings.ResourceStrings.GetString(1859421) + extraFilter, new MercatorApi.MercatorSqlParam(LocalStrings.ResourceStrings.GetString(30963), id, SqlDbType.Char));

            //Connection error : exit.
            if (ds == null)
            {
                // A null DataSet means the select did not run; the method returns without a
                // message or a form.
                return;
            }

            if (ds.Tables[0].Rows.Count == 0)
            {
                // When no row matches, the user gets a localized stop message and no form is
                // opened or changed.
                Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 10));
                return;
            }

            // sigForm may still be null here, in which case Read creates and shows a new form.
            Read(sigForm, ds.Tables[0]);
        }

        /// <summary>
        /// This method activates any Sig_Form for the record specified as parameter.
        /// </summary>
        /// <param name="id">The record Id</param>
        /// <returns>True if the form was already open, set to front then return</returns>
        internal bool ActivateOpenForm(string id)
        {
            // Padding makes "AB" and a stored "AB" with trailing spaces compare equal, since both
            // become ten characters. PadRight never truncates, so ids longer than ten characters
            // match only when they are exactly equal.
            id = id.PadRight(10);
            foreach (Form openForm in Application.OpenForms)
            {
                if (openForm is SigForm)
                {
                    SigForm sigForm = (SigForm)(openForm);
                    // Only forms of the same module in Normal mode count; forms of this module in
                    // other modes are skipped.
                    if (sigForm.SigData.moduleKind == moduleKind && sigForm.FormMode == SigFormMode.Normal)
                    {
                        // The form's id column is padded the same way as the argument before
                        // comparing.
                        if (sigForm.DataSourceRow[Letter1 + LocalStrings.ResourceStrings.GetString(716470)].ToString().PadRight(10) == id)
                        {
                            sigForm.BringToFront();
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This method returns the open Sig_Form for the record specified as parameter, or null.
        /// </summary>
        /// <param name="id">The record Id</param>
        /// <returns></returns>
        internal SigForm FindOpenForm(string id)
        {
            // Same matching rule as ActivateOpenForm, but the matched form is returned as well as
            // brought to the front.
            id = id.PadRight(10);
            foreach (Form openForm in Application.OpenForms)
            {
                if (openForm is SigForm)
                {
                    SigForm sigForm = (SigForm)(openForm);
                    if (sigForm.SigData.moduleKind == moduleKind)
                    {
                        // Only the Normal case is handled; forms in any other mode fall through
                        // and are never returned.
                        switch (sigForm.FormMode)
                        {
                            case SigFormMode.Normal:
                                if (sigForm.DataSourceRow[Letter1 + LocalStrings.ResourceStrings.GetString(716470)].ToString().PadRight(10) == id)
                                {
                                    sigForm.BringToFront();
                                    return sigForm;
                                }
                                break;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Return the file view folder of the record shown in the form.
        /// </summary>
        public string FileViewFolder(SigForm sigForm)
        {
            // Uses the trimmed id column of the form's current row.
            return FileViewFolder(sigForm.DataSourceRow[Letter1 + LocalStrings.ResourceStrings.GetString(716470)].ToString().Trim());
        }

        /// <summary>
        /// Return the file view folder of the record.
        /// </summary>
        public string FileViewFolder(string id)
        {
            // The root is the configured parameter when it exists and is non-empty, otherwise
            // Globals.RepData. AddBS is applied to the root before a resource fragment, the module
            // name, a separator and the id passed through CleanRep.
            return MercatorApi.Api.AddBS(Globals.Params.ContainsKey(LocalStrings.ResourceStrings.GetString(115705)) && Globals.Params[LocalStrings.ResourceStrings.GetString(115705)] != "" ? Globals.Params[LocalStrings.ResourceStrings.GetString(115705)] : Globals.RepData) + LocalStrings.ResourceStrings.GetString(1344886) + moduleKind.ToString() + LocalStrings.ResourceStrings.GetString(24849) + MercatorApi.Api.CleanRep(id.Trim());
        }

        /// <summary>
        /// Return the Sql file view folder of the record shown in the form.
        /// </summary>
        public string SqlFileViewFolder(SigForm sigForm)
        {
            // Reads and trims the id column from the form's row, as FileViewFolder does.
            return SqlFileViewFolder(sigForm.DataSourceRow[Letter1 + LocalStrings.ResourceStrings.GetString(716470)].ToString().Trim());
        }
        
        /// <summary>
        /// Return the Sql file view folder of the record.
        /// </summary>
        public string SqlFileViewFolder(string id)
        {
            // The path starts from the name of the Sql root in SqlFilePathRoots rather than a disk
            // folder. It then uses the same module-name and cleaned-id layout as FileViewFolder.
            return LocalStrings.ResourceStrings.GetString(24846) + MercatorApi.Api.SqlFilePathRoots.Sql.ToString() + LocalStrings.ResourceStrings.GetString(24849) + moduleKind.ToString() + LocalStrings.ResourceStrings.GetString(24849) + MercatorApi.Api.CleanRep(id.Trim());
        }

        /// <summary>
        /// This method refreshes a Sig_Form with a new record. 
        /// </summary>
        /// <param name="dt">The DataSource for the Sig_Form. </param>
        /// <returns></returns>
        public SigForm Read(DataTable dt)
        {
            // Passes no form, so Read creates a new form from dt.
            return Read(null, dt);
        }

        /// <summary>
        /// This method refreshes a Sig_Form with a new DataSource. 
        /// </summary>
        /// <param name="sigForm">The form to refresh (if null, the form is created if necessary)</param>
        /// <param name="dt">The DataSource for the Sig_Form. </param>
        /// <returns>The Sig_Form refreshed. </returns>
        public SigForm Read(SigForm sigForm, DataTable dt)
        {
            // Before reloading an existing form its details and helper are dropped, it is marked
            // uninitialized and user mode is switched off. ChangedByUser is cleared so that the
            // reload is not taken for an edit.
            if (sigForm != null)
            {
                sigForm.TactSigDetails = null;
                sigForm.SigHelperInstance = null;
                sigForm.IsInitialized = false;
                SetUserMode(sigForm, false);
                sigForm.ChangedByUser = false;
            }

            if (dt == null)
            {
                // A null table means a refresh. The form's own DataSource is reused, and the
                // new-record, form-creation and merge steps are skipped.
                dt = sigForm.DataSource; //On refresh a form
            }
            else
            {
                if (dt.Rows.Count == 0)
                {
                    // An empty table gets a new record through FillNewRecord, because every later
                    // step reads row 0.
                    FillNewRecord(dt, false);
                }
                MercatorApi.Api.TrimEndDataTable(dt, true, new string[] { moduleKind.ToString().Substring(0, 1) + LocalStrings.ResourceStrings.GetString(716470) });

                if (sigForm == null)
                {
                    // A new form is shown at once unless HostedInVfpFlag is set; in that case it
                    // stays hidden until the Visible check further down shows it with Globals.iw
                    // as owner.
                    sigForm = new SigForm(this, SigFormMode.Normal, dt);
                    if (!Globals.HostedInVfpFlag)
                    {
                        sigForm.Show();
                    }                    
                }
                else
                {
                    //Remove combobox data binding, but keep data binding for the other controls
                    foreach (Control control in sigForm.ControlsByName.Values)
                    {
                        if (control is IMovableComboBoxOrTree)
                        {
                            ((IMovableComboBoxOrTree)(control)).DataBindings.Clear();
                        }
                    }                    

                    // Copies the incoming row into the existing form's first row, so the form
                    // keeps its own table and the bindings that point to it.
                    MercatorApi.Api.DataRowMerge(sigForm.SourceTable.Rows[0], dt.Rows[0]);
                }
            }

            // Marks the loaded values as unchanged, so only later edits count as pending changes
            // on the row.
            sigForm.SourceTable.Rows[0].AcceptChanges();

            //Page title
            SetFormCaptions(sigForm, dt);

            foreach (Control control in sigForm.ControlsByName.Values)
            {
                // File views are pointed at the record's folder only when the id column is
                // non-blank; a new blank record leaves the view's folder as it was.
                if (control is MovableFileView && sigForm.DataSourceRow[sigForm.Sig.Letter1 + LocalStrings.ResourceStrings.GetString(716470)].ToString().TrimEnd() != "")
                {
                    MovableFileView mfv = (MovableFileView)(control);
                    mfv.SetCurrentFolder(FileViewFolder(sigForm));
                }
                else if (control is MovableSqlFileView && sigForm.DataSourceRow[sigForm.Sig.Letter1 + LocalStrings.ResourceStrings.GetString(716470)].ToString().TrimEnd() != "")
                {
                    MovableSqlFileView msfv = (MovableSqlFileView)(control);
                    msfv.SetCurrentFolder(SqlFileViewFolder(sigForm));
                }
                else if (control is IMovableComboBoxOrTree)
                {
                    IMovableComboBoxOrTree ci = (IMovableComboBoxOrTree)(control);
                    // A combo or tree that depends on a parent field is unbound and refilled. The
                    // parent column's value from row 0 is passed as a Char parameter of length 10,
                    // with the module name.
                    if (ci.ParentField != "")
                    {
                        ci.DataBindings.Clear();
                        List<MercatorApi.MercatorSqlParam> darrDefine = new List<MercatorApi.MercatorSqlParam>();
                        darrDefine.Add(new MercatorApi.MercatorSqlParam(LocalStrings.ResourceStrings.GetString(717095), dt.Rows[0][ci.ParentField], SqlDbType.Char, 10));
                        ci.PopulateList(Module.ToString(), darrDefine);
                    }
                    // Controls still bound, such as unparented ones on an existing form, are not
                    // rebound. The others bind to their Source column only if the DataSource has
                    // that column.
                    if (ci.DataBindings.Count == 0)
                    {
                        if (sigForm.DataSource.Columns.Contains(ci.Source))
                        {
                            try
                            {
                                // Binding updates the data source on validation. Any exception is
                                // swallowed, leaving the control unbound.
                                ci.DataBindings.Add(LocalStrings.ResourceStrings.GetString(1360184), sigForm.DataSource, ci.Source, false, DataSourceUpdateMode.OnValidation);
                            }
                            catch { }
                        }
                    }
                }                
                else if (control is MovableTextBox)
                {
                    MovableTextBox mc = (MovableTextBox)(control);
                    // Text boxes with a label target refresh it from their Source column. With no
                    // usable column they call the argument-less UpdateContent.
                    if (mc.labelTargetSig != null)
                    {
                        if (mc.Source != "" && sigForm.DataSource.Columns.Contains(mc.Source))
                        {
                            mc.labelTargetSig.UpdateContent(sigForm.DataSourceRow[mc.Source].ToString());
                        }
                        else
                        {
                            mc.labelTargetSig.UpdateContent();
                        }
                    }
                }

                // The cast expects every control in ControlsByName to implement IMovableControl;
                // any other control raises InvalidCastException. Each control gets OnAfterRead and
                // then has user mode switched back on.
                IMovableControl mcCi = (IMovableControl)(control);
                mcCi.OnAfterRead(new EventArgs());
                mcCi.UserMode = true;
            }

            ApplyToForm(sigForm);

            // The form adapter, when present, is told to track this SigBase after the data is
            // applied.
            if (sigForm.FormAdapterInstance != null)
            {
                sigForm.FormAdapterInstance.TrackCurrentSig();
            }

            if (sigForm.Visible == false)
            {
                sigForm.Show(Globals.iw);
            }

            //Set focus on the first control that fails validation
            new RennoRio._BaseClasses.TimerOneShot(FocusFirstInvalidControl, sigForm);
            return sigForm;
        }

        private void FocusFirstInvalidControl(object sender, EventArgs e)
        {
            RennoRio._BaseClasses.TimerOneShot timer = (RennoRio._BaseClasses.TimerOneShot)(sender);
            SigForm sigForm = (SigForm)(timer.Tag);
            // Clearing Tag drops the timer's reference to the form before the form is used.
            timer.Tag = null;
            // Nothing happens if the form is hidden, disposing or already disposed by the time the
            // timer fires.
            if (sigForm.Visible)
            {
                if (!sigForm.Disposing)
                {
                    if (!sigForm.IsDisposed)
                    {
                        foreach (Control control in sigForm.ControlsByName.Values)
                        {
                            //Focus goes to the first control in error.
                            if (control is IMovableControlWithSource)
                            {
                                IMovableTabPage imtpi = null;
                                // The tab page is found by parent chain. An attached rectangle
                                // sits four levels below its tab page, and a detachable form gives
                                // its VirtualParent. Otherwise the parent or grandparent is taken
                                // when it is a tab page.
                                if (control.Parent is MovableRectangle && !string.IsNullOrEmpty(((MovableRectangle)(control.Parent)).attachedRectangleId))
                                {
                                    imtpi = (IMovableTabPage)(control.Parent.Parent.Parent.Parent);
                                }
                                else if (control.Parent is IDetachableForm)
                                {
                                    imtpi = (IMovableTabPage)(((IDetachableForm)(control.Parent)).VirtualParent);
                                }
                                else if (control.Parent is IMovableTabPage)
                                {
                                    imtpi = (IMovableTabPage)(control.Parent);
                                }
                                else if (control.Parent != null && control.Parent.Parent is IMovableTabPage)
                                {
                                    imtpi = (IMovableTabPage)(control.Parent.Parent);
                                }

                                // Only controls on the currently selected tab are validated, so
                                // errors on other tabs do not move focus.
                                if (imtpi.TabItem == (MovableTabItem)(sigForm.TabStrip.SelectedTab))
                                {
                                    IMovableControlWithSource imcws = (IMovableControlWithSource)(control);
                                    if (imcws.Validator != null)
                                    {
                                        // The first control whose validator fails gets focus, a
                                        // resource key sequence is sent to it, and the loop stops.
                                        if (!imcws.Validator.ValidateNow())
                                        {
                                            control.Focus();
                                            SendKeys.Send(LocalStrings.ResourceStrings.GetString(1037922));
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        internal void SetFormCaptions(SigForm sigForm, DataTable dt)
        {
            // For STOCK with a matching parameter value, the title comes from a module-specific
            // column; every other case uses the trimmed id column.
            if (Module == _SigEnum.STOCK
                && Globals.ParamsMap.ContainsKey(LocalStrings.ResourceStrings.GetString(1358920))
                && Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1358920)] == LocalStrings.ResourceStrings.GetString(10951))
            {
                sigForm.TitleLabel.Text = dt.Rows[0][LocalStrings.ResourceStrings.GetString(150178)].ToString().Trim();
            }
            else
            {
                sigForm.TitleLabel.Text = dt.Rows[0][moduleKind.ToString().Substring(0, 1) + LocalStrings.ResourceStrings.GetString(716470)].ToString().Trim();
            }

            string caption;
            if (Module == _SigEnum.STOCK)
            {
                // For STOCK, a GamTypCount of zero makes the caption the language-specific
                // description column when present and non-empty, else the base column. A non-zero
                // count passes another column through xDesign.
                if (Globals.GamTypCount == 0)
                {
                    if (dt.Columns.Contains(LocalStrings.ResourceStrings.GetString(119682) + Globals.Langue.ToString())
                        && dt.Rows[0][LocalStrings.ResourceStrings.GetString(119682) + Globals.Langue.ToString()].ToString() != "")
                    {
                        caption = dt.Rows[0][LocalStrings.ResourceStrings.GetString(119682) + Globals.Langue.ToString()].ToString();
                    }
                    else
                    {
                        caption = dt.Rows[0][LocalStrings.ResourceStrings.GetString(119682)].ToString();
                    }
                }
                else
                {
                    caption = MercatorController.xFunctions.xDesign(dt.Rows[0][LocalStrings.ResourceStrings.GetString(1989)].ToString());
                }
            }
            else
            {
                // Other modules start from the letter-prefixed column and switch to its
                // language-suffixed variant only when that column exists and is non-empty.
                caption = dt.Rows[0][moduleKind.ToString().Substring(0, 1) + LocalStrings.ResourceStrings.GetString(119699)].ToString();
                if (dt.Columns.Contains(moduleKind.ToString().Substring(0, 1) + LocalStrings.ResourceStrings.GetString(119699) + Globals.Langue.ToString()))
                {
                    if (dt.Rows[0][moduleKind.ToString().Substring(0, 1) + LocalStrings.ResourceStrings.GetString(119699) + Globals.Langue.ToString()].ToString() != "")
                    {
                        caption = dt.Rows[0][moduleKind.ToString().Substring(0, 1) + LocalStrings.ResourceStrings.GetString(119699) + Globals.Langue.ToString()].ToString();
                    }
                }
            }

            sigForm.StatusLabel.Text = caption;

            // The creation date column must hold a value Convert.ToDateTime accepts; a DBNull
            // there throws.
            DateTime date_cre = Convert.ToDateTime(dt.Rows[0][moduleKind.ToString().Substring(0, 1) + LocalStrings.ResourceStrings.GetString(1783184)]);
            // DateMDY chooses between two resource format strings for the subtitle date.
            sigForm.SubtitleLabel.Text = date_cre.ToString(Globals.DateMDY ? LocalStrings.ResourceStrings.GetString(446004) : LocalStrings.ResourceStrings.GetString(445983));
        }
    }
}

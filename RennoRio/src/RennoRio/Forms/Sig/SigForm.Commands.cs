/*
 * Handles the commands of the record form: edit-menu actions, the save and cancel variants,
 * filters, document preview, export and import, Outlook export and label printing. Most commands
 * first call SigData.Write and stop if it returns false, so each action works on a stored record.
 * The public wrappers (SaveOnly, SaveClose and the rest) call their private handler only when the
 * matching ActionItem is enabled, so callers outside the buttons follow the same enabled state.
 * Movable controls are found in the MovableControls dictionary by exact type or by source, and
 * AfterLeaveControl commits the binding, runs stored scripts and refreshes dependent expressions.
 * Outlook export loads an assembly from a database blob and invokes its NewLink method to build a
 * contact, which it then shows or links into a new item.
 */
using DevComponents.DotNetBar;
using MercatorApi;
using MercatorIni;
using RennoRio.BoutonsPro;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio.Forms.Sig.SigDialogs;
using RennoRio.Forms.Sig.SigGrids;
using RennoRio.Forms.Sig.SigObjects;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Sig;
using MercatorOutlook;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace RennoRio.Forms.Sig
{
    public partial class SigForm : _BaseClasses.BaseForm,
        IFormForMovableControls,
        IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {
        /// <summary>
        /// Builds the dialog from the sub-items of ActionItemH. The combined expression is applied
        /// only after an OK result and a successful placeholder replacement.
        /// </summary>
        void OnCombineFiltersClick(object sender, EventArgs e)
        {
            using (SigAskCombineFilters sigF = new SigAskCombineFilters(ActionItemH.SubItems))
            {
                DialogResult dr = sigF.ShowDialog(Globals.ScreenWindow);
                // The dialog's own DialogResult property is tested here. Any result other than OK
                // leaves the current filter unchanged.
                if (sigF.DialogResult != DialogResult.OK)
                {
                    return;
                }
                string expr = sigF.FilterSummary.ToString();
                // ReplaceQueryPlaceholders may rewrite expr in place through the ref parameter. A
                // false return stops the command before any filter is applied.
                if (!ReplaceQueryPlaceholders(ref expr, sigF.SelectedEntry))
                {
                    return;
                }
                SigData.FilterExpression(this, expr);
            }
        }

        /// <summary>
        /// On the first click the tag is still a string. Its '#'-delimited segments are scanned,
        /// and each segment whose third '$'-delimited field is "S" gives a path taken with
        /// StrExtract's default occurrence. Later clicks reuse the cached list.
        /// </summary>
        void OnDocumentTagClick(object sender, EventArgs e)
        {
            ButtonItemPro btnItem = (ButtonItemPro)sender;
            if (btnItem.Tag is string)
            {
                string s = btnItem.Tag.ToString();
                List<string> files = new List<string>();
                int i1 = 1;
                string s1 = Api.StrExtract(s, "#", "#", i1);
                // The occurrence number starts at 1 and grows by one per pass. The first
                // extraction that yields an empty string ends the scan.
                while (s1 != "")
                {
                    if (Api.StrExtract(s1, "$", "$", 3) == "S")
                    {
                        files.Add(Api.StrExtract(s1, "$", "$"));
                    }
                    i1++;
                    s1 = Api.StrExtract(s, "#", "#", i1);
                }
                // With no selected entries the button is disabled and its tag set to null. Any
                // later click then matches neither branch and does nothing.
                if (files.Count == 0)
                {
                    btnItem.Enabled = false;
                    btnItem.Tag = null;
                    return;
                }
                // Storing the parsed list in the tag sends later clicks to the List<string>
                // branch, so the tag string is parsed only once.
                btnItem.Tag = files;
                SigData.Previsual(this, files);
            }
            else if (btnItem.Tag is List<string>)
            {
                SigData.Previsual(this, (List<string>)btnItem.Tag);
            }
        }

        void OnEditMenuNewClick(object sender, EventArgs e)
        {
            EditMenuNew();
        }

        void OnEditMenuDuplicateClick(object sender, EventArgs e)
        {
            EditMenuDuplicate();
        }

        void OnEditMenuDeleteClick(object sender, EventArgs e)
        {
            EditMenuDelete();
        }

        /// <summary>
        /// ActionItemO is enabled only when the current row's column named by SigData.Letter1
        /// followed by "Aref" holds a non-empty value.
        /// </summary>
        void UpdateEnabledFromRow(object sender, EventArgs e)
        {
            string type = DataSourceRow[SigData.Letter1 + "Aref"].ToString();
            ActionItemO.Enabled = (type != "");
        }

        internal void CenterControlHorizontally(object sender, EventArgs e)
        {
            // Integer division centers the button inside BlueTheme. For example, a width of 401
            // and a button of 100 give Left = 150, dropping the odd pixel.
            FilterButton.Left = (BlueTheme.Width - FilterButton.Width) / 2;
        }

        void OnFindClick(object sender, EventArgs e)
        {
            SigData.Find(this);
        }

        /// <summary>
        /// Only in Param mode do keystrokes go first to MovableStatic. Returning true marks the key
        /// as handled; otherwise the default form processing runs.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (FormMode == Forms.Sig.SigClasses.SigFormMode.Param)
            {
                if (MovableStatic.ProcessCmdKey(keyData))
                {
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Matching uses exact runtime type equality, so controls of subclasses of t are not
        /// returned.
        /// </summary>
        public List<Control> FindMovableControlsByType(Type t)
        {
            List<Control> list = new List<Control>();
            foreach (Control control in MovableControls.Values)
            {
                if (control.GetType() == t)
                {
                    list.Add(control);
                }
            }
            return list;
        }

        /// <summary>
        /// Sources are compared case-insensitively by upper-casing both sides. Controls that do not
        /// implement IMovableControlWithSource are skipped.
        /// </summary>
        public List<Control> FindMovableControlsBySource(string source)
        {
            List<Control> list = new List<Control>();
            foreach (Control control in MovableControls.Values)
            {
                if (control is IMovableControlWithSource)
                {
                    if (((IMovableControlWithSource)control).Source.ToUpper() == source.ToUpper())
                    {
                        list.Add(control);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The order matters: the detachable fix and EndCurrentEdit push the edited value into
        /// DataSourceRow before scripts and expressions read it. SigData.AfterLeaveControl runs
        /// last.
        /// </summary>
        public void AfterLeaveControl(Control control)
        {
            MovableStatic.endCurrentEditFixForDetachables(control, SourceTable);
            this.BindingContext[DataSource].EndCurrentEdit();
            // A ScriptCalculator always runs the stored script. Any other control runs it only
            // when the source has the Letter1+"Ascript" column and the control implements
            // IExecScript with ExecScript set.
            if (control is ScriptCalculator)
            {
                ScriptCalculator.RunStoredScript(this);
            }
            else if (DataSource.Columns.Contains(SigData.Letter1 + "Ascript") && (control is IExecScript))
            {
                if (((IExecScript)control).ExecScript)
                {
                    ScriptCalculator.RunStoredScript(this);
                }
            }
            // Each expression listed on the control is evaluated again and its Text replaced, so
            // displays that depend on the edited value stay current.
            if (control is IMovableControl)
            {
                IMovableControl mov = (IMovableControl)control;
                if (mov.ExpressionsToRefresh != null)
                {
                    foreach (MovableExpression exp in mov.ExpressionsToRefresh)
                    {
                        exp.Text = exp.Evaluate();
                    }
                }
            }
            SigData.AfterLeaveControl(this, control);
        }

        /// <summary>
        /// Lorsque de menues cliqué et enregistrer l'entrée actuel et lance une nouvelle entrée.
        /// </summary>
        public void EditMenuNew()
        {
            // Guards shared with duplicate and delete: the form must be in Normal mode,
            // FilterButton must be hidden and valider must be enabled.
            if (FormMode != Forms.Sig.SigClasses.SigFormMode.Normal) return;
            if (FilterButton.Visible) return;
            if (!valider.Enabled) return;
            // If the write fails, the user stays on the current record and no new record is
            // started.
            if (!SigData.Write(this)) return;
            SigData.RecordNew(this);
        }

        /// <summary>
        /// Lorsque de menues cliqué et enregistrer l'entrée actuel et lance une copier l'entrée.
        /// </summary>
        public void EditMenuDuplicate()
        {
            if (FormMode != Forms.Sig.SigClasses.SigFormMode.Normal) return;
            if (FilterButton.Visible) return;
            if (!valider.Enabled) return;
            if (!SigData.Write(this)) return;
            SigData.RecordDuplicate(this);
        }

        /// <summary>
        /// Lorsque de menues cliqué, lance une suppression de l'entrée actuel.
        /// </summary>
        public void EditMenuDelete()
        {
            // Unlike new and duplicate, delete does not write the current record first.
            if (FormMode != Forms.Sig.SigClasses.SigFormMode.Normal) return;
            if (FilterButton.Visible) return;
            if (!valider.Enabled) return;
            SigData.RecordDelete(this);
        }

        public void SaveOnly()
        {
            if (ActionItemN.Enabled)
                OnSaveOnlyClick(null, null);
        }

        void OnSaveOnlyClick(object sender, EventArgs e)
        {
            // After a successful write, the record is read back through SigData.Read with a null
            // table.
            if (!SigData.Write(this))
                return;

            SigForm sigForm1;
            sigForm1 = SigData.Read(this, null);

            // In the STOCK module, price-depot grids are refreshed only when Globals.NrGamTyp is
            // positive.
            if (SigData.Module == _SigEnum.STOCK)
            {
                if (Globals.NrGamTyp > 0)
                {
                    foreach (Control ctrl in FindMovableControlsByType(typeof(PriceDepotGrid)))
                    {
                        ((PriceDepotGrid)ctrl).RefreshContent();
                    }
                }
            }

            if (SigData.Module == _SigEnum.STOCK)
            {
                // Stock-availability grids are refreshed only when their contents disagree with
                // the IstkAprestock flag. A true flag with an empty grid refreshes, and so does a
                // false flag with rows present. A true flag with rows, or a false flag with an
                // empty grid, is left alone.
                if (SigData.FieldList.ContainsKey("IstkAprestock"))
                {
                    bool b = Convert.ToBoolean(DataSourceRow["IstkAprestock"]);
                    foreach (Control ctrl in FindMovableControlsByType(typeof(StockDispo)))
                    {
                        StockDispo sc = (StockDispo)ctrl;
                        if (b)
                        {
                            if (sc.Grid.Rows.Count == 0)
                                sc.RefreshContent();
                            continue;
                        }
                        if (!b)
                        {
                            if (sc.Grid.Rows.Count > 0)
                                sc.RefreshContent();
                        }
                    }
                }
            }
        }

        public void SaveClose()
        {
            if (ActionItemA.Enabled)
                OnSaveCloseClick(null, null);
        }

        void OnSaveCloseClick(object sender, EventArgs e)
        {
            if (SigData.Write(this))
            {
                // Saved is set only after a successful write and just before Close, so a failed
                // write keeps the form open.
                Saved = true;
                Close();
            }
        }

        public void SaveNew()
        {
            if (ActionItemB.Enabled)
                OnSaveNewClick(null, null);
        }

        void OnSaveNewClick(object sender, EventArgs e)
        {
            if (!SigData.Write(this))
                return;
            // lance une nouvelle fiche
            SigData.RecordNew(this);
        }

        public void SaveDuplicate()
        {
            if (ActionItemM.Enabled)
                OnSaveDuplicateClick(null, null);
        }

        void OnSaveDuplicateClick(object sender, EventArgs e)
        {
            if (!SigData.Write(this))
                return;
            // lance une copie de la fiche
            SigData.RecordDuplicate(this);
        }

        public void CancelClose()
        {
            if (ActionItemC.Enabled)
                OnCancelCloseClick(null, null);
        }

        void OnCancelCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        public void CancelNoClose()
        {
            if (ActionItemL.Enabled)
                OnCancelNoCloseClick(null, null);
        }

        void OnCancelNoCloseClick(object sender, EventArgs e)
        {
            // The reload happens only when the record is modified and the user answers yes to
            // message 8 in the current language.
            if (!SigData.IsModified(this))
                return;
            if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                return;
            ReloadRecord();
        }

        /// <summary>
        /// A blank reference means the row cannot be fetched again. In that case the table's
        /// changes are rejected, each movable control is notified, and the form re-reads from
        /// DataSource. Every value in MovableControls must implement IMovableControl for the cast
        /// to succeed.
        /// </summary>
        internal void ReloadRecord()
        {
            if (DataSourceRow[SigData.Letter1 + "Aref"].ToString().Trim() == "")
            {
                SourceTable.RejectChanges();
                foreach (Control c in MovableControls.Values)
                {
                    IMovableControl mov = (IMovableControl)c;
                    mov.OnAfterRead(new EventArgs());
                }
                SigData.Read(this, DataSource);
            }
            else
            {
                // The query takes the index column aliased as Letter1+"Aid" plus the fields in
                // Sig.FieldsListForSelectRtrim, matching on the reference as a Char parameter.
                // With a hypothetical Letter1 of "X", the alias is XAid and the filter is
                // Xref=@ref.
                DataSet ds = Api.Zselect(Globals.RepData, string.Format("SELECT {0}.{1}idx AS {1}Aid,{2} FROM [{0}] WITH(NOLOCK) WHERE {1}ref=@ref", SigData.Module, SigData.Letter1, Sig.FieldsListForSelectRtrim),
                    new MercatorSqlParam("@ref", DataSourceRow[SigData.Letter1 + "Aref"], SqlDbType.Char));
                if (ds != null)
                {
                    // Only a single matching row is read back. If no row or several rows match,
                    // the form is left as it is.
                    if (ds.Tables[0].Rows.Count == 1)
                    {
                        SigForm sigForm1;
                        sigForm1 = SigData.Read(this, ds.Tables[0]);
                    }
                }
            }
        }

        void OnDocumentClick(object sender, EventArgs e)
        {
            if (!SigData.Write(this))
                return;

            SigData.Docum(this);
        }

        /// <summary>
        /// Export and Import use the same mode and FilterButton guards as the edit menu but do not
        /// check valider.
        /// </summary>
        public void Export()
        {
            if (FormMode != Forms.Sig.SigClasses.SigFormMode.Normal) return;
            if (FilterButton.Visible) return;
            OnExportClick(null, null);
        }

        void OnExportClick(object sender, EventArgs e)
        {
            if (!SigData.Write(this))
            {
                return;
            }
            SigData.Export(this);
        }

        public void Import()
        {
            if (FormMode != Forms.Sig.SigClasses.SigFormMode.Normal) return;
            if (FilterButton.Visible) return;
            OnImportClick(null, null);
        }

        void OnImportClick(object sender, EventArgs e)
        {
            if (!SigData.Write(this))
            {
                return;
            }
            SigData.Import(this);
        }

        /// <summary>
        /// Builds an Outlook contact from the current row with a type loaded from the database. The
        /// fold argument picks the outcome: Contacts only displays the contact, while any other
        /// folder saves it and links it into a new item there.
        /// </summary>
        void ExportToOutlook(DefaultFoldersEnum fold)
        {
            // The row for the current module supplies AsbPiecej, an assembly stored as bytes, and
            // AsbNared, the name of a type looked up under the Microsoft.Office.Interop.Outlook
            // namespace.
            DataSet res = Api.Zselect(Globals.RepData, "SELECT AsbPiecej, AsbNared FROM AypAsbtyp WITH(NOLOCK) WHERE AsbNumer=@AsbNumer",
                new MercatorSqlParam("@AsbNumer", Sig.Module, SqlDbType.Char));
            // A null dataset ends the export without a message. Missing rows, a null blob and an
            // empty blob each show their own stop message.
            if (res == null) return;
            if (res.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucune fiche type n'est paramétrée, \r\nvous pouvez modifier votre dossier bureautique ou\n" +
                    "nous contacter à \r\nsupport@vendor.example", "No card is parameterized,\r\n"
                    + "you can change your office directory moreover\r\n" + "contact us at support@vendor.example",
                    "Er is geen typefiche ingesteld,\r\n" + "u kunt uw kantoormap wijzigen of\r\n" + "ons contacteren op support@vendor.example"));
                return;
            }
            if (res.Tables[0].Rows[0]["AsbPiecej"] == System.DBNull.Value)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur de lecture des fiches types.\r\n", "Read error in the type files.\r\n", "Leesfout in de typefiches.\r\n") +
                    "Le fichier des fiches types n'existe pas");
                return;
            }
            byte[] blob = (byte[])res.Tables[0].Rows[0]["AsbPiecej"];
            string baseType = res.Tables[0].Rows[0]["AsbNared"].ToString();
            if (blob.Length == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur de lecture des fiches types.\r\n", "Read error in the type files.\r\n", "Leesfout in de typefiches.\r\n") +
                    "Le fichier des fiches types est vide");
                return;
            }
            MethodInfo mi = null;
            try
            {
                // GetType is called with throwOnError true and ignoreCase false, so a missing type
                // is caught and reported here. A missing NewLink leaves mi null, and the failure
                // surfaces in the invoke below instead.
                Assembly ass = Assembly.Load(blob);
                Type ty = ass.GetType("Microsoft.Office.Interop.Outlook." + baseType, true, false);
                mi = ty.GetMethod("NewLink");
            }
            catch (Exception ex)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur de lecture des fiches types.\r\n", "Read error in the type files.\r\n", "Leesfout in de typefiches.\r\n") +
                    "\r\n" + ex.Message + (ex.InnerException != null ? "\r\n" + ex.InnerException.Message : ""));
                return;
            }
            using (OutlookApplication oApp = new OutlookApplication(Globals.Langue))
            {
                if (oApp == null) return;
                using (NameSpace ns = oApp.NameSpace)
                {
                    if (ns == null) return;
                    Folder fold1 = null;
                    // A folder id stored in MercMail.ini under the key formed from the
                    // proper-cased module name plus ".Folder" takes priority. If that id does not
                    // resolve to a folder, the export stops rather than falling back to the
                    // default Contacts folder.
                    if (File.Exists(Globals.AppDataDirectory + @"MercMail.ini"))
                    {
                        IniFile inifile = new IniFile(Globals.AppDataDirectory + @"MercMail.ini");
                        string folderId = inifile.IniReadValue(SigOutlookForm.GetIniSection(), Api.Proper(Sig.Module.ToString()) + ".Folder");
                        if (folderId != "")
                        {
                            fold1 = ns.GetFolderFromId(folderId);
                            if (fold1 == null)
                                return;
                        }
                    }
                    if (fold1 == null)
                        fold1 = ns.GetDefaultFolder(DefaultFoldersEnum.Contacts);
                    if (fold1 == null)
                        return;
                    Contact cont = null;
                    try
                    {
                        // NewLink is invoked as a static method with the folder, the current
                        // DataRow and true. Its result is cast to Contact, and any exception,
                        // including one from a null mi, is reported and ends the export.
                        cont = (Contact)mi.Invoke(null, new object[] { fold1, DataSourceRow, true });
                    }
                    catch (Exception ex)
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur de lecture des fiches types.\r\n", "Read error in the type files.\r\n", "Leesfout in de typefiches.\r\n") +
                            "\r\n" + ex.Message + (ex.InnerException != null ? "\r\n" + ex.InnerException.Message : ""));
                        fold1.Dispose();
                        return;
                    }
                    if (cont == null)
                        return;
                    // For the Contacts target the contact is only shown. For other targets it is
                    // saved first so it can be linked into the new item.
                    if (fold == DefaultFoldersEnum.Contacts)
                    {
                        cont.Display();
                        cont.Dispose();
                        return;
                    }
                    cont.Save();
                    Folder fold2 = ns.GetDefaultFolder(fold);
                    try
                    {
                        if (fold2 == null)
                        {
                            fold1.Dispose();
                            cont.Dispose();
                            return;
                        }
                        Item msg = fold2.Add();
                        try
                        {
                            if (msg == null) return;
                            // Only Inbox items get a recipient, and only when the source has the
                            // Letter1+"Aclient" column.
                            if (fold == DefaultFoldersEnum.Inbox)
                            {
                                if (DataSource.Columns.Contains(Sig.Letter1 + "Aclient"))
                                {
                                    msg.To = DataSourceRow[Sig.Letter1 + "Aclient"].ToString();
                                }
                            }
                            msg.LinksAdd(cont);
                            msg.Display();
                        }
                        finally
                        {
                            if (msg != null)
                                ((IDisposable)msg).Dispose();
                        }
                    }
                    finally
                    {
                        if (fold2 != null)
                            fold2.Dispose();
                    }
                    cont.Dispose();
                    fold1.Dispose();
                }
            }
        }

        /// <summary>
        /// Each Outlook handler writes the record through Sig.Write first and exports only on
        /// success, differing only in the target default folder.
        /// </summary>
        void OnOutlookContactClick(object sender, EventArgs e)
        {
            if (!Sig.Write(this))
                return;
            ExportToOutlook(DefaultFoldersEnum.Contacts);
        }

        void OnOutlookMailClick(object sender, EventArgs e)
        {
            if (!Sig.Write(this))
                return;
            ExportToOutlook(DefaultFoldersEnum.Inbox);
        }

        void OnOutlookCalendarClick(object sender, EventArgs e)
        {
            if (!Sig.Write(this))
                return;
            ExportToOutlook(DefaultFoldersEnum.Calendar);
        }

        void OnOutlookTaskClick(object sender, EventArgs e)
        {
            if (!Sig.Write(this))
                return;
            ExportToOutlook(DefaultFoldersEnum.Tasks);
        }

        void OnOutlookNoteClick(object sender, EventArgs e)
        {
            if (!Sig.Write(this))
                return;
            ExportToOutlook(DefaultFoldersEnum.Notes);
        }

        /// <summary>
        /// Label printing starts directly, without writing the current record first.
        /// </summary>
        void OnPrintClick(object sender, EventArgs e)
        {
            SigData.Labels(this);
        }
    }
}

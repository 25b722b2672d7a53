/*
 * Event handlers for the partial SigForm class cover edits, combo side effects, keyboard
 * shortcuts, activation and closing. Combo handlers watch a move from an unset or first choice to
 * a later one, ask for a date and run a parameterized SQL statement against the record's key
 * column. Other combo changes copy family, sub-family and purchase price into the bound row
 * through a one-shot timer. Several actions are deferred with TimerOneShot and run after the
 * current event returns. Closing asks before losing changes, remembers the current key, saves grid
 * layouts and theme state, and then calls an optional customizer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;

using RennoRio;
using RennoRio.Wait;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using MercatorApi;

namespace RennoRio.Forms.Sig
{
    public partial class SigForm : RennoRio._BaseClasses.BaseForm, IFormForMovableControls, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
    {
        void OnMovableControlChanged(object sender, EventArgs e)
        {
            // Any control wired to this handler must implement IMovableControl, or the cast
            // throws.
            RennoRio.MovableControls.Interfaces.IMovableControl IC = (RennoRio.MovableControls.Interfaces.IMovableControl)sender;
            // Only changes made while the control is in user mode and enabled set ChangedByUser,
            // so changes made while loading or filling a record are not counted.
            if (IC.UserMode)
            {
                if (IC.Enabled)
                {
                    ChangedByUser = true;
                }
            }
        }

        /// <summary>
        /// Runs when the user leaves or changes a combo. It acts only when the value moves from 1
        /// or unset to a value above 1. For example, entering with null (treated as 1) and picking
        /// 3 asks for new rental dates and runs the update for the current record.
        /// </summary>
        void ApplyComboDateUpdate(object sender, EventArgs e)
        {
            RennoRio.MovableControls.MovableComboBox IList = (RennoRio.MovableControls.MovableComboBox)sender;
            if (!IList.UserMode) return;

            short ValeurColonne;

            // SelectedValueWhenEnter is the value held when the control got focus. Null counts as
            // 1. Values outside the Int16 range make Convert.ToInt16 throw.
            if (IList.SelectedValueWhenEnter == null)
                ValeurColonne = 1;
            else
                ValeurColonne = System.Convert.ToInt16(IList.SelectedValueWhenEnter);

            int ValeurControle;

            if (IList.SelectedValue == null)
                ValeurControle = 1;
            else
                ValeurControle = System.Convert.ToInt16(IList.SelectedValue);

            // Moving back from a higher value to 1, or between two values above 1, does nothing
            // here.
            if (ValeurColonne <= 1 && ValeurControle > 1)
            {
                // Without a key in the record's "REG" column there is no row to update, so no date
                // is asked.
                if (DataSourceRow[SigData.Letter1 + "REG"].ToString().Trim() != "")
                {
                    DateTime[] ChoixDate = Dialogs.AskDate(_Divers.Iif_langue(Globals.Langue,
                        "Saisissez de nouvelles dates de début et de fin de location", "Enter new start and end of rental dates", "Ingresar nuevas fechas de inicio y término del alquiler"),
                        new System.DateTime(1900, 1, 1));
                    // A cancelled date dialog puts the combo back to its value on entry and leaves
                    // the database unchanged. This return comes before the wait window opens, so
                    // no WaitClear is needed.
                    if (ChoixDate == null)
                    {
                        IList.SelectedValue = ValeurColonne;
                        return;
                    }

                    // The statement is built from four lines taken from the string pool. Only the
                    // first returned date, ChoixDate[0], is used as a parameter.
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(Dialogs2.StringPool.GetString(1746945));
                    sb.AppendLine(Dialogs2.StringPool.GetString(1747099));
                    sb.AppendLine(Dialogs2.StringPool.GetString(1747162));
                    sb.AppendLine(Dialogs2.StringPool.GetString(508939));
                    // For every module except GEN, one pooled fragment is replaced with another
                    // fragment followed by the lower-case module name. The CLI check runs after
                    // this, so a CLI record gets both replacements.
                    if (SigData.Module != RennoRio.Sig._SigEnum.GEN)
                    {
                        sb.Replace(Dialogs2.StringPool.GetString(83515), Dialogs2.StringPool.GetString(1743094) + SigData.Module.ToString().ToLower());
                    }
                    if (SigData.Module == RennoRio.Sig._SigEnum.CLI)
                    {
                        sb.Replace(Dialogs2.StringPool.GetString(140003), Dialogs2.StringPool.GetString(1747312));
                    }
                    RennoRio.Wait.WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 6));
                    using (SqlCommand cmd = new SqlCommand(sb.ToString()))
                    {
                        SqlParameter p1 = cmd.Parameters.AddWithValue(Dialogs2.StringPool.GetString(547720), ChoixDate[0]);
                        SqlParameter p2 = cmd.Parameters.AddWithValue(Dialogs2.StringPool.GetString(30963), DataSourceRow[SigData.Letter1 + "REG"]);

                        // If the statement fails, the combo goes back to its value on entry, so
                        // the screen does not show a state the database lacks.
                        if (!Api.SqlExec(Globals.RepData, cmd))
                        {
                            IList.SelectedValue = ValeurColonne;
                        }
                    }
                    RennoRio.Wait.WaitStatic.WaitClear();
                }
            }
        }

        /// <summary>
        /// Works like ApplyComboDateUpdate, but asks for a single reservation date. It keys on the
        /// AGE_RES column and uses a fixed statement with no module-based replacements.
        /// </summary>
        void ApplyComboDateOnly(object sender, EventArgs e)
        {
            RennoRio.MovableControls.MovableComboBox IList = (RennoRio.MovableControls.MovableComboBox)sender;
            if (!IList.UserMode) return;

            short ValeurColonne;

            if (IList.SelectedValueWhenEnter == null)
                ValeurColonne = 1;
            else
                ValeurColonne = System.Convert.ToInt16(IList.SelectedValueWhenEnter);

            int ValeurControle;

            if (IList.SelectedValue == null)
                ValeurControle = 1;
            else
                ValeurControle = System.Convert.ToInt16(IList.SelectedValue);

            // As in ApplyComboDateUpdate, only a move from 1 or unset to a value above 1 triggers
            // the prompt.
            if (ValeurColonne <= 1 && ValeurControle > 1)
            {
                if (DataSourceRow["AGE_RES"].ToString().Trim() != "")
                {
                    DateTime[] ChoixDate = Dialogs.AskDate(_Divers.Iif_langue(Globals.Langue,
                        "Saisissez une nouvelle date pour la réservation", "Enter a new date for the reservation", "Ingresar una nueva fecha para la reserva"),
                        new System.DateTime(1900, 1, 1));
                    // On cancel the combo returns to its value on entry before any wait window or
                    // SQL.
                    if (ChoixDate == null)
                    {
                        IList.SelectedValue = ValeurColonne;
                        return;
                    }

                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(Dialogs2.StringPool.GetString(1746945));
                    sb.AppendLine(Dialogs2.StringPool.GetString(1747688));
                    sb.AppendLine(Dialogs2.StringPool.GetString(1747747));
                    sb.AppendLine(Dialogs2.StringPool.GetString(508939));

                    RennoRio.Wait.WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 6));
                    using (SqlCommand cmd = new SqlCommand(sb.ToString()))
                    {
                        SqlParameter p1 = cmd.Parameters.AddWithValue(Dialogs2.StringPool.GetString(547720), ChoixDate[0]);
                        SqlParameter p2 = cmd.Parameters.AddWithValue(Dialogs2.StringPool.GetString(30963), DataSourceRow["AGE_RES"]);

                        // A failed update puts back the value the combo had when it got focus.
                        if (!Api.SqlExec(Globals.RepData, cmd))
                        {
                            IList.SelectedValue = ValeurColonne;
                        }
                    }
                    RennoRio.Wait.WaitStatic.WaitClear();
                }
            }
        }

        /// <summary>
        /// Copies values tied to the chosen code into the bound row. The isClosing flag is used as
        /// a re-entrancy guard, so a nested call made while this runs returns at once. The finally
        /// block clears the flag on every exit path.
        /// </summary>
        void RefreshComboRelatedValues(object sender, EventArgs e)
        {
            if (isClosing) return;
            isClosing = true;
            try
            {

            RennoRio.MovableControls.MovableComboBox IList = (RennoRio.MovableControls.MovableComboBox) sender;
            // Nothing is copied outside user mode, with no selection, while the filter button
            // shows, for a combo without a data source, or for a read-only combo.
            if (!IList.UserMode || IList.SelectedValue == null || FilterButton.Visible || IList.DataSource == null || IList.ReadOnly)
            {
                isClosing = false;
                return;
            }

            DataTable DT = (DataTable)IList.DataSource;
            // The data source is expected to be a DataTable with a Code column. The selected value
            // goes through Api.UnquoteSql before it is placed inside the quoted filter expression.
            // Only the first matching row is used.
            DataRow[] R = DT.Select(string.Format("Code = '{0}'", Api.UnquoteSql(IList.SelectedValue.ToString())));
            if (R.Length > 0)
            {
                Dictionary<string, object> vals = new Dictionary<string, object>();

                // Family is copied only when accounting is available or an external general table
                // is set. Sub-family is copied only for the MFACT and MFD application kinds. Empty
                // texts are skipped, so existing row values are not cleared.
                if (Globals.MercatorComptaAvailable || Globals.ExternalGenTable != null)
                {
                    if (R[0]["FAMILLE"].ToString() != "")
                        vals.Add("GES_FAM", R[0]["FAMILLE"]);
                    if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
                    {
                        if (R[0]["SOUS_FAMILLE"].ToString() != "") 
                            vals.Add("GES_SFAM", R[0]["SOUS_FAMILLE"]);
                    }
                }
                // A zero price is not copied, so an existing purchase price stays.
                if (Convert.ToDouble(R[0]["PRIX_HT"]) != 0)
                    vals.Add("GES_HTACH", R[0]["PRIX_HT"]);

                // The row is not written here. The dictionary goes to a one-shot timer, and
                // ApplyPendingValues applies it when the timer fires.
                if (vals.Count != 0) new RennoRio._BaseClasses.TimerOneShot(ApplyPendingValues, vals);
            }
            }
            finally
            {
                isClosing = false;
            }
        }

        /// <summary>
        /// Timer callback for RefreshComboRelatedValues. It expects the dictionary of column names
        /// and values in the timer's Tag. It writes each one into DataSourceRow through
        /// Api.SmartReplace.
        /// </summary>
        void ApplyPendingValues(object sender, EventArgs e)
        {
            RennoRio._BaseClasses.TimerOneShot T = (RennoRio._BaseClasses.TimerOneShot) sender;
            Dictionary<string, object> vals = (Dictionary<string, object>)T.Tag;
            foreach (var val in vals)
            {
                Api.SmartReplace(DataSourceRow, val.Key, val.Value);
            }
        }

        void OnFormActivated(object sender, EventArgs e)
        {
            // Each time the form is activated, focus returns to the first control of the selected
            // tab's page. Every tab item must be a SigTabItem.
            if (MainTabStrip.SelectedTab != null)
            {
                ((SigTabItem)MainTabStrip.SelectedTab).Page.FocusFirstControl();
            }

            // Activation turns user mode on in every mode except Normal and Param.
            if (Mode != SigFormMode.Normal)
            {
                if (Mode != SigFormMode.Param)
                {
                    SigData.SetUserMode(this, true);
                }
            }
        }

        /// <summary>
        /// Runs when the form is first shown. With HostedInVfp set in Normal mode, it schedules
        /// RunDoCmdOnTimer with a 400 interval argument and returns, so the menu update below is
        /// skipped in that case.
        /// </summary>
        void UpdateSigMenuOnShown(object sender, EventArgs e)
        {
            if (Globals.HostedInVfp)
            {
                if (FormMode == SigFormMode.Normal)
                {
                    new TimerOneShot(400, RunDoCmdOnTimer);
                    return;
                }
            }

            if (Globals.IsMajuroFlag && FormMode == SigFormMode.Normal)
            {
                // The starter main form's menu gets the form's data, the signature code with its
                // wrapper stripped, and this window's handle.
                Globals.StarterMainFormInstance.UpdateSigMenu(SigData, SigData.StripSignatureWrapper(SigCode), this.Handle);
            }
        }

        void RunDoCmdOnTimer(object sender, EventArgs e)
        {
            if (Globals.TunnelInstance != null)
            {
                // Sends a command to the tunnel built from the lower-case module name and the
                // stripped signature code. For a CLI module it begins "DO SigCli WITH 'cli', ...".
                // If there is no tunnel instance, nothing is sent.
                Globals.TunnelInstance.DoCmdAsync(string.Format("DO SigCli WITH '{0}', '{1}'", SigData.Module.ToString().ToLower(), SigData.StripSignatureWrapper(SigCode)));
            }
        }

        void OnFormClosingCheckSave(object sender, FormClosingEventArgs e)
        {
            // Search forms close without checks. So do Normal forms while the filter button shows.
            if (FormMode == SigFormMode.Search) return;
            if (FormMode == SigFormMode.Normal && FilterButton.Visible) return;


            // In Param mode the global MovableStatic.Modif flag decides whether there are changes.
            // Other modes ask SigData.IsModified for this form.
            if (FormMode == SigFormMode.Param)
            {
                if (MovableStatic.Modif)
                {
                    if (!Saved)
                    {
                        // Answering no cancels the close. Answering yes lets the form close, and
                        // nothing is saved here.
                        if (Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)) == false)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
            else
            {
                if (SigData.IsModified(this))
                {
                    if (!Saved)
                    {
                        if (Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)) == false)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
            if (FormMode == SigFormMode.Normal)
            {
                if (!e.Cancel)
                {
                    // When a Normal form really closes, the current record key is kept in
                    // ExtraClause. The column name is the first letter of the module plus "REG";
                    // for example, module CLI reads CREG.
                    SigData.ExtraClause = DataSourceRow[SigData.Module.ToString().Substring(0, 1) + "REG"].ToString();
                }
            }
        }

        /// <summary>
        /// Runs after the close has gone through. Param mode ends parameter editing. Every other
        /// mode saves the theme configuration.
        /// </summary>
        void OnFormClosedSaveState(object sender, FormClosedEventArgs e)
        {
            if (FormMode == SigFormMode.Param)
            {
                MovableStatic.EndParam();
            }

            if (FormMode != SigFormMode.Param)
            {
                BlueTheme.save_config();
            }

            if (FormMode == SigFormMode.Normal)
            {
                //tous les grids
                foreach (System.Windows.Forms.Control C in ControlsByName.Values)
                {
                    // Grid column layouts are saved only for grids that have an inner grid and a
                    // PrefUserName. Other controls implementing IControlWithGridPrefUserSave save
                    // their own preferences.
                    if (C is MovableGrid)
                    {
                        MovableGrid V = (MovableGrid)C;
                        if (V._grid != null && V._grid.PrefUserName != null)
                        {
                            V._grid.SaveColumnLayout();
                        }
                    }
                    else if (C is IControlWithGridPrefUserSave)
                    {
                        IControlWithGridPrefUserSave V = (IControlWithGridPrefUserSave)C;
                        V.DoPrefUserSave();
                    }
                }
            }

            if (FormMode != SigFormMode.Param && FormMode != SigFormMode.Search)
            {
                // Param and Search forms skip the closed customizer. Normal forms and any other
                // mode call it.
                NotifyFormClosedCustomizer();
            }
        }

        /// <summary>
        /// Execute le code global FormClosed
        /// </summary>
        internal void NotifyFormClosedCustomizer()
        {
            //s'il y a un code global a executer
            if (SigData.customizer != null && SigData.customizer is RennoRio.ICustomizers.IFormClosedCustomizer)
            {
                // The customizer is called only when it implements IFormClosedCustomizer. It
                // receives this form.
                RennoRio.ICustomizers.IFormClosedCustomizer CC = (RennoRio.ICustomizers.IFormClosedCustomizer)SigData.customizer;
                CC.FormClosedCustomize(this);
            }
        }

        /// <summary>
        /// Handles the End key. Param mode clicks the parameter panel's validate button. Otherwise
        /// an open helper popup with a visible save button gets the click, first
        /// ExtraHelperInstance, then ControlHelperInstance. Only when neither applies is the main
        /// validate button used.
        /// </summary>
        public void EndKeyAction(KeyEventArgs e)
        {
            if (FormMode == SigFormMode.Param)
            {
                e.Handled = true;
                MovableStatic.bleuProParam.buttonXProValide.Focus();
                MovableStatic.bleuProParam.buttonXProValide.PerformClickInButton();
            }
            else
            {
                if (ExtraHelperInstance != null)
                {
                    if (ExtraHelperInstance.Visible)
                    {
                        if (ExtraHelperInstance.SaveCloseButton.Visible)
                        {
                            // The click waits for a one-shot timer so it runs after the key event.
                            // e.Handled is not set on this path.
                            TimerOneShot T = new TimerOneShot(ClickFirstPopupItem);
                            return;
                        }
                    }
                }

                if (ControlHelperInstance != null)
                {
                    if (ControlHelperInstance.Visible)
                    {
                        if (ControlHelperInstance.saveButton.Visible)
                        {
                            TimerOneShot T = new TimerOneShot(ClickSecondPopupItem);
                            return;
                        }
                    }
                }

                if (valider.Enabled)
                {
                    e.Handled = true;
                    // ValidateSelectedTab's result rides in the timer's Tag. When it is true,
                    // ClickValiderOnTimer only moves focus and does not click validate.
                    bool TabDrawn = RennoRio.Validators.ControlValidator.ValidateSelectedTab(MainTabStrip); // pour dessiner un selected tab
                    TimerOneShot T = new TimerOneShot(ClickValiderOnTimer, TabDrawn);
                }
            }
        }

        /// <summary>
        /// Lets code outside the form feed key presses into the same shortcut handling as the
        /// form's own key events.
        /// </summary>
        public void PassKeyDown(KeyEventArgs e)
        {
            HandleKeyShortcuts(this, e);
        }

        /// <summary>
        /// Page Down and Page Up change pages in the tab strip. End validates. In Normal mode Ctrl
        /// with R, L, I, D or E runs find, browse, clear filter, documents or labels. Each shortcut
        /// first moves focus to its matching toolbar button, and then calls the handler with null
        /// arguments.
        /// </summary>
        void HandleKeyShortcuts(object sender, KeyEventArgs e)
        {
            // Page Down needs more than one tab, while Page Up needs only one. Both need a
            // selected tab.
            if (e.KeyCode == Keys.Next)
            {
                //changement de page
                if (MainTabStrip.Tabs.Count > 1)
                {
                    if (MainTabStrip.SelectedTab != null)
                    {
                        MovableStatic.InterceptPageDown(this, e);
                        return;
                    }
                }
            }

            if (e.KeyCode == Keys.Prior)
            {
                //changement de page
                if (MainTabStrip.Tabs.Count > 0)
                {
                    if (MainTabStrip.SelectedTab != null)
                    {
                        MovableStatic.InterceptPageUp(this, e);
                        return;
                    }
                }
            }


            // Focus goes to the validate button before EndKeyAction. This moves focus off the
            // field being edited. The End key is ignored while the filter button shows.
            if (e.KeyCode == Keys.End && !FilterButton.Visible)
            {
                valider.Focus();
                EndKeyAction(e);
                return;
            }



            if (FormMode == SigFormMode.Normal)
            {
                if (e.KeyData == (Keys.R | Keys.Control))
                {
                    chercherfiltrer.Focus();
                    OnFindClick(null, null);
                    return;
                }
            }
            if (FormMode == SigFormMode.Normal)
            {
                if (e.KeyData == (Keys.L | Keys.Control))
                {
                    browser.Focus();
                    OnBrowseClick(null, null);
                    return;
                }
            }
            if (FormMode == SigFormMode.Normal)
            {
                if (e.KeyData == (Keys.I | Keys.Control))
                {
                    chercherfiltrer.Focus();
                    OnFilterNoneClick(null, null);
                    return;
                }
            }
            if (FormMode == SigFormMode.Normal)
            {
                if (e.KeyData == (Keys.D | Keys.Control))
                {
                    divers.Focus();
                    OnDocumentClick(null, null);
                    return;
                }
            }
            if (FormMode == SigFormMode.Normal)
            {
                if (e.KeyData == (Keys.E | Keys.Control))
                {
                    divers.Focus();
                    SigData.Labels(this);
                    return;
                }
            }
            if (FormMode == SigFormMode.Normal && !FilterButton.Visible)
            {
                // Space with the mouse-button flags forms the arrow key codes:
                // Space|LButton|MButton|RButton is Keys.Right, and Space|LButton|MButton is
                // Keys.Left. So Ctrl+Right goes to the next record, Ctrl+Left to the previous one,
                // Ctrl+Shift+Right to the last and Ctrl+Shift+Left to the first.
                if (e.KeyData == (Keys.Control | Keys.Space | Keys.LButton | Keys.MButton | Keys.RButton))
                {
                    chercherfiltrer.Focus();
                    e.Handled = true;
                    NavigateToNext(null, null);
                    return;
                }
                if (e.KeyData == (Keys.Control | Keys.Space | Keys.LButton | Keys.MButton))
                {
                    chercherfiltrer.Focus();
                    e.Handled = true;
                    NavigateToPrevious(null, null);
                    return;
                }
                if (e.KeyData == (Keys.Control | Keys.Space | Keys.LButton | Keys.MButton | Keys.RButton | Keys.Shift))
                {
                    chercherfiltrer.Focus();
                    e.Handled = true;
                    OnNavigateBottomClick(null, null);
                    return;
                }
                if (e.KeyData == (Keys.Control | Keys.Space | Keys.LButton | Keys.MButton | Keys.Shift))
                {
                    chercherfiltrer.Focus();
                    e.Handled = true;
                    NavigateToTop(null, null);
                    return;
                }
            }
        }

        /// <summary>
        /// Timer callback for EndKeyAction. It moves focus to the validate button, and then clicks
        /// the extra helper's save-and-close button.
        /// </summary>
        void ClickFirstPopupItem(object sender, EventArgs e)
        {
            valider.Focus();
            ExtraHelperInstance.SaveCloseButton.PerformClick();
        }

        /// <summary>
        /// Timer callback for EndKeyAction. It does the same for the control helper's save button.
        /// </summary>
        void ClickSecondPopupItem(object sender, EventArgs e)
        {
            valider.Focus();
            ControlHelperInstance.saveButton.PerformClick();
        }

        void ClickValiderOnTimer(object sender, EventArgs e)
        {
            valider.Focus();
            // The sender must be a Timer whose Tag holds the bool from ValidateSelectedTab.
            // Validate is clicked only when that value is false.
            if (!Convert.ToBoolean(((Timer)sender).Tag))
            {
                valider.PerformClickInButton();
            }
        }

        /// <summary>
        /// Thin wrappers that pass one navigation direction and this form to SigData.Naviguate.
        /// Shortcuts and buttons share them.
        /// </summary>
        void NavigateToTop(object sender, EventArgs e)
        {
            SigData.Naviguate(RennoRio.Sig.NavigateInSig.Top, this);
        }

        void NavigateToPrevious(object sender, EventArgs e)
        {
            SigData.Naviguate(RennoRio.Sig.NavigateInSig.Previous, this);
        }

        void NavigateToNext(object sender, EventArgs e)
        {
            SigData.Naviguate(RennoRio.Sig.NavigateInSig.Next, this);
        }
    }
}

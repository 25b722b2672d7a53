/*
 * Runs two record-form actions: a search dialog that finds a record and loads it into the form,
 * and a switch of the form into filter-entry mode. ShowSearchDialog saves the form unless told not
 * to, opens SigFindForm, builds a filter from what the user typed, passes it to Sig_ to pick a
 * record, then re-reads that record with Api.Zselect and loads it through Read. FilterPrepare also
 * saves first, then wraps its changes between SetUserMode(false) and SetUserMode(true). It clears
 * the form's source row, unlocks read-only controls while keeping their original state in
 * ReadOnlyOri, and leaves only the filter button visible.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using DevComponents.DotNetBar.Controls;
using RennoRio.Forms.Sig.SigDialogs;
using RennoRio.MovableControls;
using MercatorApi;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Forms.Sig;

namespace RennoRio.Sig
{
    public abstract partial class SigBase
    {
#region PRIVATE

        /// <summary>
        /// Opens the search dialog and, if a record is chosen, loads it into pSigForm. With
        /// pSkipWrite false, the current record is saved first and a failed Write aborts the
        /// search.
        /// </summary>
        internal void ShowSearchDialog(RennoRio.Forms.Sig.SigForm pSigForm, bool pSkipWrite)
        {
            if (!pSkipWrite)
            {
                if (!Write(pSigForm))
                {
                    return;
                }
            }

            SigFindForm F = new SigFindForm(this, pSigForm);
            try
            {
                // With no form, the dialog is owned by Globals.ScreenWindow. Otherwise the calling
                // form owns it.
                DialogResult Dr = pSigForm == null ? F.ShowDialog(Globals.ScreenWindow) : F.ShowDialog(pSigForm);

                if (F.DialogResult == DialogResult.Cancel)
                {
                    return;
                }

                string[] wArrayCols;
                // Picks the searchable column names. STOCK under MFACT or MFD gets six entries,
                // other STOCK gets five, and other modules get five names prefixed with Letter1.
                // Their order matters, because the text boxes at the fallback branch map to these
                // entries by position.
                if (Module == _SigEnum.STOCK && (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD))
                {
                    wArrayCols = new string[] { LocalStrings.ResourceStrings.GetString(119682), LocalStrings.ResourceStrings.GetString(150178), LocalStrings.ResourceStrings.GetString(978620), LocalStrings.ResourceStrings.GetString(978633), LocalStrings.ResourceStrings.GetString(1989), LocalStrings.ResourceStrings.GetString(213817) };
                }
                else if (Module == _SigEnum.STOCK && (Globals.ApplicationKind != MercatorAppl.MFACT && Globals.ApplicationKind != MercatorAppl.MFD))
                {
                    wArrayCols = new string[] { LocalStrings.ResourceStrings.GetString(119682), LocalStrings.ResourceStrings.GetString(150178), LocalStrings.ResourceStrings.GetString(978620), LocalStrings.ResourceStrings.GetString(978633), LocalStrings.ResourceStrings.GetString(1989) };
                }
                else
                {
                    wArrayCols = new string[] { Letter1 + LocalStrings.ResourceStrings.GetString(119699), Letter1 + LocalStrings.ResourceStrings.GetString(1615346), Letter1 + LocalStrings.ResourceStrings.GetString(1615395), Letter1 + LocalStrings.ResourceStrings.GetString(1615417), Letter1 + LocalStrings.ResourceStrings.GetString(716470) };
                }

                string wFilter;
                StringBuilder wSbDatainfos;
                string wKey;
                // Free-text search, used when VersionNumber is at least 850 and the extra box has
                // text. It builds one fragment per column, so the same text is matched against all
                // of them.
                if (Globals.VersionNumber >= 850 && F.textBoxExtra.Text.Trim() != "")
                {
                    wSbDatainfos = new StringBuilder();
                    foreach (string s in wArrayCols)
                    {
                        // Columns whose name contains this marker take part only when ParamsMap
                        // has a non-empty value for a key built from part of the name, Letter1 and
                        // the current language. Otherwise they are skipped.
                        if (s.Contains(LocalStrings.ResourceStrings.GetString(1815587)))
                        {
                            string wKey0 = s.Substring(2, 4) + LocalStrings.ResourceStrings.GetString(115331) + Letter1 + LocalStrings.ResourceStrings.GetString(115331) + Globals.Langue.ToString();
                            wKey = wKey0;
                            if (!Globals.ParamsMap.ContainsKey(wKey))
                            {
                                continue;
                            }

                            if (Globals.ParamsMap[wKey] == "")
                            {
                                continue;
                            }
                        }

                        // The separator goes in only once something is already appended. Skipped
                        // columns therefore leave no leading or doubled separator.
                        if (wSbDatainfos.Length != 0)
                        {
                            wSbDatainfos.Append(LocalStrings.ResourceStrings.GetString(578408));
                        }

                        if (s != LocalStrings.ResourceStrings.GetString(213817))
                        {
                            // The fragment's wording depends on one Params entry. The continue
                            // keeps the default fragment below from being appended a second time.
                            if (Globals.Params.ContainsKey(LocalStrings.ResourceStrings.GetString(1870781)))
                            {
                                if (Globals.Params[LocalStrings.ResourceStrings.GetString(1870781)] == LocalStrings.ResourceStrings.GetString(10951))
                                {
                                    wSbDatainfos.Append(LocalStrings.ResourceStrings.GetString(140014) + s + LocalStrings.ResourceStrings.GetString(1870802));
                                    continue;
                                }
                            }
                            wSbDatainfos.Append(LocalStrings.ResourceStrings.GetString(140014) + s + LocalStrings.ResourceStrings.GetString(1870829));
                        }
                        else
                        {
                            wSbDatainfos.Append(LocalStrings.ResourceStrings.GetString(1870846));
                        }
                    }

                    // The user text, trimmed and passed through Api.UnquoteSql, is inserted by
                    // String.Format into every column fragment at once. The whole expression is
                    // then wrapped in opening and closing fragments.
                    wFilter = LocalStrings.ResourceStrings.GetString(140014) + String.Format(wSbDatainfos.ToString(), Api.UnquoteSql(F.textBoxExtra.Text.Trim())) + LocalStrings.ResourceStrings.GetString(16911);
                }
                else
                {
                    // The six boxes line up with wArrayCols by index. The loop runs only to
                    // wArrayCols.Length, so with a five-column list textBoxStock is never looked
                    // at. Only the first non-empty box is used; text in later boxes is ignored.
                    TextBoxX[] wArrayTbx = new TextBoxX[] { F.textBoxCode, F.textBoxKey, F.textBoxSecondKey, F.textBoxThirdKey, F.textBoxLimited, F.textBoxStock };
                    int wIndexArray = -1;
                    for (int j = 0; j < wArrayCols.Length; j++)
                    {
                        if (wArrayTbx[j].Text.Trim() != "")
                        {
                            wIndexArray = j;
                            break;
                        }
                    }

                    // Nothing was typed in any examined box, so the method returns without
                    // searching.
                    if (wIndexArray == -1)
                    {
                        return;
                    }

                    string wWhereInFilter = "";
                    // Indices 0 to 4 are the column boxes. Index 5, textBoxStock, can only be
                    // reached with the six-column list and uses the same fragment as the special
                    // column in the free-text branch.
                    if (wIndexArray < 5)
                    {
                        if (Globals.Params.ContainsKey(LocalStrings.ResourceStrings.GetString(1870781)))
                        {
                            if (Globals.Params[LocalStrings.ResourceStrings.GetString(1870781)] == LocalStrings.ResourceStrings.GetString(10951))
                            {
                                wFilter = LocalStrings.ResourceStrings.GetString(140014) + wArrayCols[wIndexArray] + LocalStrings.ResourceStrings.GetString(1870802);
                            }
                            else
                            {
                                wFilter = LocalStrings.ResourceStrings.GetString(140014) + wArrayCols[wIndexArray] + LocalStrings.ResourceStrings.GetString(1870829);
                            }
                        }
                        else
                        {
                            wFilter = LocalStrings.ResourceStrings.GetString(140014) + wArrayCols[wIndexArray] + LocalStrings.ResourceStrings.GetString(1870829);
                        }

                        if (Module == _SigEnum.STOCK)
                        {
                            wWhereInFilter = LocalStrings.ResourceStrings.GetString(1871040);
                        }
                        else
                        {
                            wWhereInFilter = LocalStrings.ResourceStrings.GetString(1871145);
                        }
                        // The position is passed one-based: text first found in textBoxKey gives j
                        // = 1, so 2 is formatted in. The result is sent to TunnelInstance only
                        // when one exists.
                        wWhereInFilter = string.Format(wWhereInFilter, wIndexArray + 1);

                        // The sort code becomes the chosen column followed by the Letter1 + 716470
                        // column. When the chosen column is that column itself, it is used alone,
                        // or replaced by another code when isAlternateLetter is set.
                        pSigForm.SigCode = wArrayCols[wIndexArray];
                        if (pSigForm.SigCode != Letter1 + LocalStrings.ResourceStrings.GetString(716470))
                        {
                            pSigForm.SigCode = pSigForm.SigCode + LocalStrings.ResourceStrings.GetString(1283) + Letter1 + LocalStrings.ResourceStrings.GetString(716470);
                        }
                        else
                        {
                            if (isAlternateLetter)
                            {
                                pSigForm.SigCode = LocalStrings.ResourceStrings.GetString(772822) + Letter1 + LocalStrings.ResourceStrings.GetString(1338766);
                            }
                        }
                        if (Globals.TunnelInstance != null)
                        {
                            Globals.TunnelInstance.DoCmd(wWhereInFilter);
                        }
                    }
                    else
                    {
                        wFilter = LocalStrings.ResourceStrings.GetString(1870846);
                    }
                    // Both fallback paths fill their single placeholder with the trimmed, unquoted
                    // text of the box that was chosen.
                    wFilter = String.Format(wFilter, Api.UnquoteSql(wArrayTbx[wIndexArray].Text.Trim()));
                }

                // With "in filter" checked, the form's current FilterCriteria is joined onto the
                // new filter, so the search is narrowed to the records already filtered.
                if (F.checkBoxInFilter.Checked)
                {
                    wFilter = wFilter + LocalStrings.ResourceStrings.GetString(256766) + pSigForm.FilterCriteria + LocalStrings.ResourceStrings.GetString(16911);
                }

                // Sig_ returns the key of the record the user picked, or an empty string when
                // nothing was picked, which ends the search here.
                string wRet = Sig_(wFilter, pSigForm.SigCode, "", SigBrowseSearchType.InSig, "", null, false, pSigForm);

                if (wRet == "")
                {
                    return;
                }

                string wSqlSig = Globals.RepData;
                string wSel = LocalStrings.ResourceStrings.GetString(716006) + Module.ToString() + LocalStrings.ResourceStrings.GetString(772349) + Letter1 + LocalStrings.ResourceStrings.GetString(1870598);

                // The picked key is passed as a Char SQL parameter to a select built from the
                // module name and Letter1, run against Globals.RepData.
                DataSet wDs = Api.Zselect(wSqlSig, wSel, new MercatorSqlParam(LocalStrings.ResourceStrings.GetString(30963), wRet, SqlDbType.Char));
                if ((wDs != null) && (wDs.Tables[0].Rows.Count > 0))
                {
                    RennoRio.Forms.Sig.SigForm wTargetSigForm = Read(pSigForm, wDs.Tables[0]);
                    // FilterCriteria is cleared only when a record was loaded and "in filter" was
                    // unchecked. A search made inside the filter keeps the filter.
                    if (!F.checkBoxInFilter.Checked)
                    {
                        pSigForm.FilterCriteria = "";
                    }
                }
            }
            finally
            {
                // The dialog is disposed on every path, including each early return above.
                F.Dispose();
            }
        }

        /// <summary>
        /// Switches sigForm into filter-entry mode. If saving the current record fails, the form is
        /// left as it is.
        /// </summary>
        public void FilterPrepare(RennoRio.Forms.Sig.SigForm sigForm, FilterMode filterMode)
        {
            if (!Write(sigForm))
            {
                return;
            }

            SetUserMode(sigForm, false);

            sigForm.FilterStyle = filterMode;

            // Prefix is read from the current row before DataTableResetContent clears it below.
            // Reading it after the reset would get the cleared value.
            Prefix = sigForm.SourceTable.Rows[0][Letter1 + LocalStrings.ResourceStrings.GetString(716470)].ToString();

            sigForm.TitleLabel.Text = "";
            sigForm.StatusLabel.Text = "";
            sigForm.SubtitleLabel.Text = "";

            // Combo boxes keep their ReadOnly state in ReadOnlyOri and are unlocked so criteria
            // can be picked. They are handled here and skipped in the later ReadOnlyOri pass, so
            // their saved state is not overwritten with false.
            foreach (Control wCtl in sigForm.ControlsByName.Values)
            {
                if (wCtl is MovableComboBox)
                {
                    switch (wCtl)
                    {
                        case MovableComboBox wCombo:
                            wCombo.ReadOnlyOri = wCombo.ReadOnly;
                            wCombo.ReadOnly = false;
                            wCombo.UserMode = true;
                            break;
                    }
                }
            }

            // Permet de réinitialiser les contrôles de type texte / date / entier.
            Api.DataTableResetContent(sigForm.SourceTable);
            // Marks the reset row as unchanged, so the cleared values do not show up as pending
            // edits.
            sigForm.SourceTable.Rows[0].AcceptChanges();

            foreach (Control wCtl in sigForm.ControlsByName.Values)
            {
                if (wCtl is IMovableControlWithSource)
                {
                    IMovableControlWithSource wMovSrc = (IMovableControlWithSource)wCtl;

                    // Switches on moduleKind. For ANA and IMM, controls bound to the listed
                    // sources are re-enabled for filtering; other modules change nothing here.
                    switch (moduleKind)
                    {
                        case _SigEnum.ANA:
                            if (wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1693274))
                            {
                                wMovSrc.Enabled = true;
                            }
                            break;
                        case _SigEnum.IMM:
                            if (wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1696973) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1746575) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1746596) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1697676) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1697693) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1697712) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1696994) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1746609) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(773323) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1697667) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1801094) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1871220) ||
                                wMovSrc.Source == LocalStrings.ResourceStrings.GetString(1786153))
                            {
                                wMovSrc.Enabled = true;
                            }
                            break;
                    }
                }

                // Because && binds tighter than ||, the IObjectFiltrable and MovableDetachable
                // exclusions apply only to plain UserControls. File views match whatever they
                // implement.
                if (wCtl is MovableFileView ||
                    wCtl is MovableSqlFileView ||
                    wCtl is UserControl && !(wCtl is IObjectFiltrable) && !(wCtl is MovableDetachable))
                {
                    // SQL file views stay enabled but have their current folder cleared. Every
                    // other control matched here is disabled.
                    if (wCtl is MovableSqlFileView)
                    {
                        ((MovableSqlFileView)wCtl).SetCurrentFolder(null);
                    }
                    else
                    {
                        wCtl.Enabled = false;
                    }
                }
                else if (wCtl is MovableGrid)
                {
                    // The grid's last filled id is cleared. Filterable grids prepare their own
                    // filter input; all other grids are hidden.
                    MovableGrid wGrd = (MovableGrid)wCtl;
                    wGrd._lastIdFilled = "";
                    if (wGrd.Filtrable)
                    {
                        wGrd.FilterPrepare();
                    }
                    else
                    {
                        wGrd.Visible = false;
                    }
                }
                else if (wCtl is IObjectFiltrable)
                {
                    ((IObjectFiltrable)wCtl).FilterPrepare();
                }

                if (wCtl is MovableTextBox)
                {
                    MovableTextBox wMTx = (MovableTextBox)wCtl;
                    // A custom button with no linked label is disabled. A linked label is emptied
                    // so it does not show the previous record's lookup.
                    if (wMTx.ButtonCustom.Visible && (wMTx.labelTargetSig == null))
                    {
                        wMTx.ButtonCustom.Enabled = false;
                    }

                    if (wMTx.labelTargetSig != null)
                    {
                        wMTx.labelTargetSig.UpdateContent("");
                    }
                }

                // Other read-only-aware controls save their state and are unlocked as well. Combo
                // boxes are excluded because the first loop already did this for them.
                if (wCtl is IMovableControlReadOnlyReadOnlyOri && !(wCtl is MovableComboBox))
                {
                    switch (wCtl)
                    {
                        case IMovableControlReadOnlyReadOnlyOri wMRo:
                            wMRo.ReadOnlyOri = wMRo.ReadOnly;
                            wMRo.ReadOnly = false;
                            break;
                    }
                }

                if (wCtl is IMovableControlWithSource)
                {
                    IMovableControlWithSource wMwS = (IMovableControlWithSource)wCtl;
                    // Validators are switched off, so partial or empty criteria are not checked
                    // against the field rules while filtering.
                    if (wMwS.Validator != null)
                    {
                        wMwS.Validator.Enabled = false;
                    }
                }
            }

            // Every toolbar button is hidden except the filter button. Making it the AcceptButton
            // lets Enter run the filter.
            sigForm.BlueTheme.SetVisibleAllButtons(false);
            sigForm.FilterButton.Enabled = true;
            sigForm.FilterButton.Visible = true;

            sigForm.CenterControlHorizontally(null, null);
            sigForm.AcceptButton = sigForm.FilterButton;
            sigForm.FocusFirstControlInCurrentTab();

            // User mode is restored only after all control changes above are done.
            SetUserMode(sigForm, true);
        }

#endregion PRIVATE
    }
}

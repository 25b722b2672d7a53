/*
 * Handles the edit-menu actions (new, duplicate, delete) for the sequence table shown through
 * bindingSource, and also sets defaults for new grid rows and opens print layouts for editing.
 * Every action finds the current sequence through the CurrencyManager position of bindingSource
 * and uses it as an index into sequenceTable.Rows. New and Duplicate ask SequenceSelectDialog for
 * a code and type, add the built row, then either bind the tab controls (first row) or move the
 * position to the new last row. Duplicate also clones the matching gridTable rows and the
 * movable-control layout under the new code. Delete removes the current row and records its code
 * and type in deletedCodes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using RennoRio.BoutonsPro;
using RennoRio.MovableControls;
using RennoRio._BaseClasses;
using RennoRio.MovableControls.Tools;
using MercatorController;
using RennoRio.Interfaces;
using System.ComponentModel;
using System.Linq;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Billing;
using MercatorApi;
using Dialogs2;

namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
    {
        /// <summary>
        /// Both checkboxes can be used only when a limit unit with a non-empty value is selected;
        /// when they are disabled, any tick is also cleared so that a hidden option does not stay
        /// on.
        /// </summary>
        private void UpdateCheckStates(object sender, EventArgs e)
        {
            optionCheckBox.Enabled = this.limitUnitComboBox.SelectedValue != null && this.limitUnitComboBox.SelectedValue.ToString() != "";
           // The autosave box takes its enabled state from the option box rather than testing the
           // combo again.
           autoSaveCheckBox.Enabled=optionCheckBox.Enabled;
            if (!optionCheckBox.Enabled && optionCheckBox.Checked)
            {
                optionCheckBox.Checked = false;
            }
            if (!autoSaveCheckBox.Enabled)
            {
                if (autoSaveCheckBox.Checked)
                {
                    autoSaveCheckBox.Checked = false;
                }
            }
        }

        /// <summary>
        /// Finds an open BillingForm whose engine journal equals the Code of the current sequence
        /// row. It builds that form's print data and parameters and opens the typed layout in the
        /// reporting editor, or offers to create the layout when the file cannot be found.
        /// </summary>
        private void PrintLayoutToFile(object sender, EventArgs e)
        {
            var pipi = (BindableTextBoxFile)sender;
            if (pipi.Text.Trim() != "")
            {
                if (!pipi.Text.ToUpper().EndsWith(".layout"))
                {
                    // A bare name with no slash or backslash is passed through Api.ForceExt with
                    // ".layout"; a typed path is left unchanged.
                    if (!pipi.Text.Contains("\\") && !pipi.Text.Contains("/"))
                    {
                        pipi.Text = Api.ForceExt(pipi.Text, ".layout");
                    }
                }
                BillingForm form = null;
                CurrencyManager cm = (CurrencyManager)this.BindingContext[bindingSource];
                int pos = cm.Position;
                // A position of -1 means the list has no current row, so there is no journal code
                // to match and nothing happens.
                if (pos == -1)
                {
                    return;
                }
                var journal = sequenceTable.Rows[pos]["Code"].ToString();
                // The first BillingForm with a matching journal decides the outcome: if its TIERS
                // is null the user gets a stop message (invoice wording for Sale, document wording
                // otherwise) and the search ends without looking at later forms.
                foreach (Form frm in Application.OpenForms)
                {
                    if (frm is BillingForm)
                    {
                        var frmBill = (BillingForm)frm;
                        if (frmBill.BillingEngine != null)
                        {
                            if (frmBill.BillingEngine.Journal == journal)
                            {
                                if (frmBill.BillingEngine.TIERS == null)
                                {
                                    if (frmBill.BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
                                    {
                                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "ouvrez la facture en premier", "Open invoice first", "voorop brengen factuur"));
                                    }
                                    else
                                    {
                                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "ouvrez le document en premier", "Open document first", "voorop brengen document"));
                                    }
                                    return;
                                }
                                else
                                {
                                    form = frmBill;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Reached when no open billing form had an engine with this journal.
                if (form == null)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "facture non trouvée. le pied doit être affiché dans les colonnes de droite", "bill not found. display footer on right side", "factuur niet gevonden. voettekst moet worden weergegeven aan de rechterkant"));
                    return;
                }
                // The data set and parameters are built before the file checks because both editor
                // calls below, the create and the open, receive the same pair.
                var ds1 = form.BillingEngine.BuildPrintDataSet(false);
                var dicoparm = form.BillingEngine.PrepareParametersForPrint();
                var filelayout = form.BillingEngine.ResolveFilePath(pipi.Text, 3);
                form.BillingEngine.OnPrintPrevPrepared(ds1, dicoparm, filelayout);

                // An empty resolved path ends the handler without any message.
                if (string.IsNullOrEmpty(filelayout))
                {
                    return;
                }
                // The file is looked up three ways: as given, appended to Globals.MainDirectory,
                // and under Globals.RepDataValue after a backslash. Only when all three fail is
                // the user asked about creating it, and either answer returns before the open call
                // below.
                if (!Api.FileExists(filelayout))
                {
                    if (!System.IO.File.Exists(Globals.MainDirectory + filelayout))
                    {
                        if (!System.IO.File.Exists(Globals.RepDataValue + "\\" + filelayout))
                        {
                            if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,
                                        "La maquette suivante est inconnue du système: \r\n{0}\r\n\r\nVoulez-vous créer une nouvelle maquette?",
                                        "The folowing sample of paper is not identify in the system: \r\n{0}\r\n\r\nDo you want to create a new sample of paper?",
                                        "De volgende steekproef van papier wordt niet geïdentificeerd in het systeem: \r\n{0}\r\n\r\nWilt u een nieuwe steekproef van het papier te creeren?"),
                                    filelayout)))
                            {
                                RennoRio.Reporting.ReportingStatic.MainReportingInstance.EditLayoutInNewFile(subtitleLabel.Text, filelayout, ds1, dicoparm);
                            }
                            return;
                        }
                    }
                }

                // Reached when one of the three lookups found the file; it is opened with the same
                // data and parameters.
                var filepath = RennoRio.Reporting.ReportingStatic.MainReportingInstance.EditLayout(subtitleLabel.Text, filelayout, ds1, dicoparm);
            }
        }

        /// <summary>
        /// A row added by the user in the grid takes the Code of the current sequence so it is
        /// linked to that sequence. The code is empty when there is no current row; position0
        /// starts at 0 and UserName comes from Api.Ident.
        /// </summary>
        private void OnUserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            CurrencyManager cm = (CurrencyManager)this.BindingContext[bindingSource];
            int pos = cm.Position;
            e.Row.Cells["Code"].Value = (pos == -1 ? "" : sequenceTable.Rows[pos]["Code"]);
            e.Row.Cells["position0"].Value = (short)0x00;
            e.Row.Cells["LayoutName"].Value = "";
            e.Row.Cells["description"].Value = "";
            e.Row.Cells["UserName"].Value = Api.Ident();
        }
        /// <summary>
        /// Grid data errors are received here and left unhandled.
        /// </summary>
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Validates the current row before anything else, so a pending invalid edit blocks
        /// creation. The dialog gets -1 where Duplicate passes the current row's type.
        /// </summary>
        public void EditMenuNew()
        {
            if (!ValidateCurrentRow()) return;
            using (var frm = new SequenceSelectDialog(this.sequenceKind, this.sequenceTable, -1))
            {
                var res = frm.ShowDialog(Globals.iw);
                if (frm.DialogResult != DialogResult.OK) return;
                // For kind V with version 860 or later on Majuro, picking type 1 also appends the
                // new code to comboBoxExtra's BindingList, with the code used as both value and
                // text.
                if (Globals.VersionNumber >= 860 && sequenceKind == SequencesEnum.V)
                {
                    if (comboBoxExtra.DataSource != null)
                    {
                        if (Globals.IsMajuro)
                        {
                            if (frm.SelectedType == 1)
                            {
                                ((BindingList<TorlevikComboItem>)comboBoxExtra.DataSource).Add(new TorlevikComboItem(frm.SelectedCode, frm.SelectedCode));
                            }
                        }
                    }
                }
                var rnew = sequenceTable.NewRow();

                Api.DataRowResetContent(rnew);
                rnew["Code"] = frm.SelectedCode;
                rnew["TYPE_LIBDOC_PARAM"] = frm.SelectedType;
                rnew["FTP_TYPE_LIBDOC"] = MercatorController.xFunctions.xLibTypeDoc(sequenceKind.ToString(), frm.SelectedType, Globals.Langue);
                rnew["datecre"] = Globals.DepotDefault;
                rnew["datemaj"] = Globals.DepotDefaultName;
                rnew["Modifiable"] = 0x01;
                // Kind C gets 20 columns and every other kind 16; all kinds get 8 rows.
                rnew["nbr_cols"] = (sequenceKind == SequencesEnum.C) ? 20 : 16;
                rnew["nbr_rows"] = 8;
                rnew["date_modele_paysage"] = new DateTime(1900, 12, 31);
                // ToArgb includes the alpha byte, so masking with 0xFFFFFF keeps only RGB: Silver
                // 0xFFC0C0C0 is stored as 0xC0C0C0, and Gray as 0x808080.
                rnew["bk_color"] = Color.Silver.ToArgb() & 0xFFFFFF;
                rnew["line_color"] = Color.Gray.ToArgb() & 0xFFFFFF;
                rnew["line_width"] = 01;
                // Type 5 turns on line_width_antet, and kind P turns on line_width_cumux,
                // independently of each other.
                if (frm.SelectedType == 5)
                {
                    rnew["line_width_antet"] = true;
                }
                if (sequenceKind == SequencesEnum.P)
                {
                    rnew["line_width_cumux"] = true;
                }
                rnew["bool_editable_at_once"] = true;
                // Kind C gets its own text and row settings. Type 3 additionally takes its
                // counterpart account from ParamsMap["compte_contrepartie_position"], turns on the
                // auto-add and autocomplete settings, and is created with automatic billing.
                if (sequenceKind == SequencesEnum.C)
                {
                    rnew["max_txt"] = 09;
                    rnew["row_detail_height"] = 01;
                    rnew["with_code_TVA_for_all_line"] = 01;
                    if (frm.SelectedType == 3)
                    {
                        rnew["pref_compteClient"] = Globals.ParamsMap["compte_contrepartie_position"];
                        rnew["AutoAddTierId"] = true;
                        rnew["AutoAddTierRib"] = true;
                        rnew["AutocompleteCell"] = 0x02;
                        rnew["withCustomerCompteForAddLine"] = 0x01;
                    }
                    if (frm.SelectedType == 3)
                    {
                        rnew["CreateBillingAutomatically"] = true;
                    }
                    // The restriction is on only when ParamsMap["aux_to_cpt"] is exactly "P".
                    rnew["AutoSetCptRestrict"] = (Globals.ParamsMap["aux_to_cpt"] == "P");
                }
                else
                {
                    // For kinds other than C, max_txt is 1 for V and 2 for every other kind.
                    rnew["max_txt"] = (sequenceKind == SequencesEnum.V) ? 01 : 02;
                    rnew["line_width"] = 01;
                    rnew["with_code_TVA_for_all_line"] = 0x01;
                }
                sequenceTable.Rows.Add(rnew);
            }
            // A cancelled dialog has already returned from the method. When the table just went
            // from empty to one row, the tab controls are bound and Close is re-enabled; otherwise
            // the position moves to the last row, which is the one just added.
            if (sequenceTable.Rows.Count == 1)
            {
                closeButton.Enabled = true;
                BindTabControls();
                RefreshRowState();
            }
            else
            {
                CurrencyManager cm = (CurrencyManager)this.BindingContext[bindingSource];
                cm.Position = cm.Count - 1;
            }
            RefreshRowState();
        }
        /// <summary>
        /// Copies the current row into a new one through DataRowMerge, then gives it the chosen
        /// code, clears LayoutName and description, and turns AutoAddTierId off. The table must not
        /// be empty and the current row must validate.
        /// </summary>
        public void EditMenuDuplicate()
        {
            if (sequenceTable.Rows.Count == 0) return;
            if (!ValidateCurrentRow()) return;

            CurrencyManager cm = (CurrencyManager)this.BindingContext[bindingSource];
            // The source code is read before the new row is added, because the position moves
            // afterwards; it keys both the grid copy and the layout copy.
            string Codecpy = sequenceTable.Rows[cm.Position]["Code"].ToString();
            using (var frm = new SequenceSelectDialog(this.sequenceKind, this.sequenceTable, Convert.ToInt32(sequenceTable.Rows[cm.Position]["TYPE_LIBDOC_PARAM"])))
            {
                var res = frm.ShowDialog(Globals.iw);
                if (frm.DialogResult != DialogResult.OK) return;
                if (Globals.VersionNumber >= 860)
                {
                    if (sequenceKind == SequencesEnum.V)
                    {
                        if (comboBoxExtra.DataSource != null)
                        {
                            if (Globals.IsMajuro)
                            {
                                if (frm.SelectedType == 1)
                                {
                                    ((BindingList<TorlevikComboItem>)comboBoxExtra.DataSource).Add(new TorlevikComboItem(frm.SelectedCode, frm.SelectedCode));
                                }
                            }
                        }
                    }
                }

                var rnew = sequenceTable.NewRow();
                Api.DataRowMerge(rnew, sequenceTable.Rows[cm.Position]);
                rnew["Code"] = frm.SelectedCode;
                rnew["LayoutName"] = "";
                rnew["datecre"] = NormalizeYearCode(Convert.ToInt64(rnew["datecre"]));
                rnew["datemaj"] = NormalizeYearCode(Convert.ToInt64(rnew["datemaj"]));
                rnew["description"] = "";
                rnew["AutoAddTierId"] = false;
                sequenceTable.Rows.Add(rnew);
                if (sequenceTable.Rows.Count == 1)
                {
                    closeButton.Enabled = true;
                    BindTabControls();
                    RefreshRowState();
                }
                else
                {
                    cm.Position = cm.Count - 1;
                }

                // Position now points at the new row, whose type was copied from the source, so
                // iPos is the source row's type.
                int iPos = Convert.ToInt32(sequenceTable.Rows[cm.Position]["TYPE_LIBDOC_PARAM"]);
                // Action rows are cloned only for kinds other than C and P, when the actions tab
                // is shown, and when the type is neither 4 nor 6.
                if (sequenceKind != SequencesEnum.C && sequenceKind != SequencesEnum.P && actionsTabPage != null && tabControl.TabPages.Contains(actionsTabPage) && iPos != 4 && iPos != 6)
                {
                    if (gridTable != null)
                    {
                        // Each gridTable row of the source code is copied in position0 order, with
                        // the new code and the current user as UserName.
                        foreach (DataRow rdupli in gridTable.Select(string.Format("Code='{0}'", Api.UnquoteSql(Codecpy)), "position0"))
                        {
                            var ndupli = gridTable.NewRow();
                            Api.DataRowMerge(ndupli, rdupli);
                            ndupli["Code"] = frm.SelectedCode;
                            ndupli["UserName"] = Api.Ident();
                            gridTable.Rows.Add(ndupli);
                        }
                    }
                }

                // Source key is "Sequences|", then "Compta" for V, "Location" for A or the type
                // number, then the code padded to 5: kind V with code "AB" gives
                // "Sequences|ComptaAB   ", and kind C type 3 gives "Sequences|3AB   ".
                var doctype = "Sequences|" + (sequenceKind == SequencesEnum.V ? "Compta" : (sequenceKind == SequencesEnum.A ? "Location" : iPos.ToString())) + Codecpy.PadRight(5);

                var newdoctype = "";
                // The target key must follow the same shape as the source key for the copy to land
                // under the new code; V maps to "Compta", A to "Location" and other kinds to the
                // numeric type.
                if (sequenceKind == SequencesEnum.C)
                    newdoctype = "Sequences|" + iPos + frm.SelectedCode.PadRight(5);
                else
                    newdoctype = "Sequences|" + (sequenceKind == SequencesEnum.V ? "Compta" : (sequenceKind == SequencesEnum.A ? "Location" : iPos.ToString())) + frm.SelectedCode.PadRight(5);

                // Filter names are passed to the layout copy. C uses BookingForm.GetStringKeys and
                // other kinds use BillingForm.GetExcludedFieldNames; V, A and C also add the
                // footer field keys of their own engine, while P adds none.
                var filters = new List<string>();
                if (sequenceKind == SequencesEnum.C)
                    filters.AddRange(BookingForm.GetStringKeys());
                else
                    filters.AddRange(BillingForm.GetExcludedFieldNames());
                if (sequenceKind == SequencesEnum.V)
                    filters.AddRange(Globals.EngineBillingV.FieldListPieds.Keys);
                else if (sequenceKind == SequencesEnum.A)
                    filters.AddRange(Globals.EngineBillingA.FieldListPieds.Keys);
                else if (sequenceKind == SequencesEnum.C)
                    filters.AddRange(Globals.EngineCpta.FieldListPieds.Keys);

                // Copies the movable controls stored under the source key to the target key within
                // "Interface_Sequence", passing the filter names along.
                var ok = MovableStatic.duplicateCtl(doctype, "Interface_Sequence", newdoctype, null, filters.ToArray());
            }

            RefreshRowState();
        }

        /// <summary>
        /// After a yes/no confirmation, removes the current sequence row and records its code and
        /// type in deletedCodes; the table itself is changed only in memory here.
        /// </summary>
        public void EditMenuDelete()
        {
            if (sequenceTable.Rows.Count == 0) return; // Aucun element à supprimer
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                "Les paramètres seront supprimés dans la table protect_docmsg.\r\n\r\nLes appels dans les paramètres de facturation ou saisie devront être modifiés.\r\n\r\nvoulez-vous continuer?",
                "Most parameters will be removed from the table protect_docmsg.\r\n\r\nThe callings should be modified in the billing or booking parameter.\r\n\r\nDo you want to continue?",
                "De meeste parameters worden uit de tabel protect_docmsg.\r\n\r\ngesloopt De oproepen moeten in de declaratie of de boekingsparameter worden gewijzigd.\r\n\r\nU wilt doorgaan?")))
            {
                return;
            }
            int otype = 0;
            string ocode = "";
            // With a single row, bindings are cleared and Close is disabled before the row is
            // removed, so no control stays bound to a row that no longer exists.
            if (sequenceTable.Rows.Count == 1)
            {
                ClearBindings();
                closeButton.Enabled = false;

                ocode = sequenceTable.Rows[0]["Code"].ToString();
                otype = Convert.ToInt32(sequenceTable.Rows[0]["TYPE_LIBDOC_PARAM"]);

                sequenceTable.Rows.RemoveAt(0);
            }
            else
            {
                //Suppression de la ligne courante
                CurrencyManager cm = (CurrencyManager)this.BindingContext[bindingSource];
                int pos = cm.Position;
                ocode = sequenceTable.Rows[pos]["Code"].ToString();
                otype = Convert.ToInt32(sequenceTable.Rows[pos]["TYPE_LIBDOC_PARAM"]);

                // The position moves off the row before it is removed, back one row or forward
                // from the first. From rows 0 to 2 at position 0, the position goes to 1, and
                // after RemoveAt(0) that row becomes index 0.
                if (cm.Position > 0) cm.Position--;
                else cm.Position++;

                sequenceTable.Rows.RemoveAt(pos);
            }
            // A row with an empty code is removed without being recorded.
            if (ocode != "")
            {
                deletedCodes.Add(ocode, otype);
            }

            RefreshRowState();
        }

    }
}

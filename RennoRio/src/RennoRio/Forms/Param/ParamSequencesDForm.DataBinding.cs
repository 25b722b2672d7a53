/*
 * Loads the sequence records for this form with one SQL batch and wires the results into the
 * editing controls. The query text is a prefix from the main instance plus a formatted template,
 * extended by option-dependent columns and clauses, and possibly rewritten by a customizer. Table
 * 0 becomes the sequence list behind bindingSource, table 1 supplies the record path kept in
 * currentFilter, table 2 the detail table, and tables 3 and 4 are used only under the ETI option
 * and the IsSelnora flag. RefreshCurrentRow then reads the row at the binding position to enable
 * or hide controls, so bindingSource and sequenceTable must be set before it runs.
 */
namespace RennoRio.Forms.Param
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using MercatorApi;
    using MercatorController;
    using Globals = RennoRio.Globals;
    using RennoRio.BoutonsPro;
    using RennoRio.ICustomizers;
    using RennoRio.Interfaces;
    using RennoRio._BaseClasses;
    using System.Windows.Forms;

    public partial class ParamSequencesDForm : BaseForm, IExternalForm, IDisposable
    {
        private void LoadSequenceData(object sender, EventArgs e)
        {
            //SQL de chargement
            string tsSql1 = Globals.MainInstance.GetReqSqlUpdateSequenc(null);
            string tSQL = StringTable.StringPool.GetString(954918);

            object[] sqlArgs = new object[4];
            sqlArgs[0] = _Divers.Iif_langue(Globals.Langue, "LIB_NOM_FR", "LIB_NOM_NL", "LIB_NOM_UK") + "-" +
                MercatorController.xFunctions.xLibTypeDoc("SEQ_RETOUR1", 0, Globals.Langue);
            sqlArgs[1] = _Divers.Iif_langue(Globals.Langue, "LIB_NOM_FR", "LIB_NOM_NL", "LIB_NOM_UK") + "-" +
                MercatorController.xFunctions.xLibTypeDoc("SEQ_RETOUR1", 1, Globals.Langue);
            // Under MANUEL the third argument is a quoted literal; otherwise it is text built
            // around the current language.
            sqlArgs[2] = (Globals.NomSiteValue == "MANUEL" ?
                "'" + MercatorController.xFunctions.xLibTypeDoc("SEQ_RETOUR2", 0, Globals.Langue) + "'" :
                StringTable.StringPool.GetString(956340) + Globals.Langue + StringTable.StringPool.GetString(69811));
            sqlArgs[3] = Globals.HelperInstance["CALL_CODE"];

            // The template's placeholders {0} to {3} take the four arguments, and the prefix goes
            // in front.
            tSQL = tsSql1 + string.Format(tSQL, sqlArgs);

            // Either branch yields a SEQ_NBEXPBROU column, so later reads of it never miss;
            // without ETI every row gets the constant 1.
            if (Globals.OptionsValue.Contains("ETI"))
            {
                tSQL = tSQL + ", SEQ_NBEXPBROU ";
            }
            else
            {
                tSQL = tSQL + ", 1 SEQ_NBEXPBROU ";
            }

            if (ParamSequencesForm.IsSelnora)
            {
                tSQL = tSQL + StringTable.StringPool.GetString(5503) + string.Format(StringTable.StringPool.GetString(956519), Globals.Langue);
            }

            // The customizer sees the complete query and may replace it before it runs.
            if (this.customizer != null
                && this.customizer is IStringUpdater)
            {
                var cStringUpdater = (IStringUpdater)this.customizer;
                tSQL = cStringUpdater.StringUpdate(tSQL);
            }

            DataSet tdSet1 = Api.Zselect(
                Globals.RepData, 
                tSQL, 
                new List<MercatorApi.MercatorSqlParam>(), 
                true);
            
            // A null result leaves nothing bound, so the panel is disabled and the remaining setup
            // is skipped.
            if (tdSet1 == null)
            {
                bluePanel.Enabled = false;
                return;
            }
            
            MercatorApi.Api.TrimEndDataSet(tdSet1);
            
            tdSet1.Tables[0].TableName = "SPR_SEQ2";
            
            // Assumes table 1 has at least one row; a trailing backslash is added to the path.
            this.currentFilter = tdSet1.Tables[1].Rows[0]["WRD_RECORDSAVEPATH"].ToString() + @"\";
            
            this.sequenceTable = tdSet1.Tables[0];
            // Dropping constraints means later edits, such as the SEQ_NOM renaming below, are not
            // checked against constraints loaded with the table.
            this.sequenceTable.Constraints.Clear();
            
            this.bindingSource = new BindingSource();
            this.bindingSource.DataSource = tdSet1;
            this.bindingSource.DataMember = this.sequenceTable.TableName;
            
            tdSet1.Tables[2].TableName = "VUE_SPR_SEQ";
            this.detailTable = tdSet1.Tables[2];
            
            if (Globals.OptionsValue.Contains("ETI"))
            {
                tdSet1.Tables[3].TableName = "VUE_SEQ_ADD";
                this.detailTable2 = tdSet1.Tables[3];
            }
                                    
            if (ParamSequencesForm.IsSelnora)
            {
                // A blank row placed first gives the formula combo an empty choice; both branches
                // put it at position 0.
                DataRow dataRow = tdSet1.Tables[4].NewRow();
                dataRow[StringTable.StringPool.GetString(4610)] = "";
                dataRow[StringTable.StringPool.GetString(23616)] = "";
                
                if (tdSet1.Tables[4].Rows.Count == 0)
                {
                    tdSet1.Tables[4].Rows.Add(dataRow);
                }
                else
                {
                    tdSet1.Tables[4].Rows.InsertAt(dataRow, 0);
                }

                formulaCombo.ValueMember = StringTable.StringPool.GetString(4610);
                formulaCombo.DisplayMember = StringTable.StringPool.GetString(23616);
                formulaCombo.DataSource = tdSet1.Tables[4];
            }

            // The name prefix below lengthens SEQ_NOM, and a value longer than MaxLength would
            // throw, so the limit is lifted first.
            sequenceTable.Columns["SEQ_NOM"].MaxLength = int.MaxValue;
            // The filter keeps rows whose SEQ_ACTIVE is true; under MANUEL, rows with
            // SEQ_NBEXPBROU of 0 keep their plain name.
            foreach (DataRow row in sequenceTable.Select("SEQ_ACTIVE"))
            {
                if (Globals.NomSiteValue == "MANUEL") 
                {
                    if (Convert.ToInt32(row["SEQ_NBEXPBROU"]) == 0) { continue; }
                }
                
                row["SEQ_NOM"] = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(308351), StringTable.StringPool.GetString(308406), StringTable.StringPool.GetString(308451)) + "-" + row["SEQ_NOM"].ToString();
            }

            // Marks the renamed rows as unchanged, so the prefixes are not pending modifications.
            tdSet1.AcceptChanges();

            this.noteLabel.Visible = Globals.OptionsValue.Contains("ETI");
            this.noteTextBox.Visible = Globals.OptionsValue.Contains("ETI");

            var personne = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(721221), StringTable.StringPool.GetString(721312), StringTable.StringPool.GetString(721405)) +
                (Globals.OptionsValue.Contains("FORM") ? StringTable.StringPool.GetString(957909) : "");

            List<TorlevikComboItem> itemsAdresser = new List<TorlevikComboItem>();
            // Values are numbered by position and capped at three: "A,B,C,D" gives A=1, B=2, C=3
            // and drops D.
            foreach (var item in personne.Split(','))
            {
                itemsAdresser.Add(new TorlevikComboItem(item, Convert.ToInt16(itemsAdresser.Count + 1)));

                if (itemsAdresser.Count == 3) break;
            }

            // The FORM entry takes value 6, not the next position.
            if (Globals.OptionsValue.Contains("FORM")) itemsAdresser.Add(new TorlevikComboItem("print($imprime.SEQ_PRINTERDEVICE,$phrase5)", Convert.ToInt16(6)));

            this.categoryComboBox.ValueMember = "Value";
            this.categoryComboBox.DisplayMember = "Description";
            this.categoryComboBox.DataSource = itemsAdresser;

            this.extraCheckBox.Enabled = Globals.OptionsValue.Contains("FORM");
            this.extraLabel.Enabled = Globals.OptionsValue.Contains("FORM");

            var tooltip = new ToolTip { ShowAlways = true };

            var tooltipDataSequencd = _Divers.Iif_langue(Globals.Langue, "Enregistrement data résultat utilise la fiche sélectionnée", "Uw resultaten uitvoer bestand zal volgende fiche gebruiken om haar enregistreren \"resultaten gegeven\" tabel", "Your result data file record will use the selected data form");

            // The nine script controls are named with suffixes 1 to 9; the tooltip goes on each of
            // them except the first.
            for (int i = 1; i <= 9; i++)
            {
                this.detailPage.Controls["SEQ_LIEN_SCRIPT_" + i.ToString()].Text = _Divers.Iif_langue(Globals.Langue, "SCRIPT ", "SCRIPT ", "SCRIPT") + i.ToString() + ".vbs";

                if (i > 1)
                {
                    tooltip.SetToolTip(this.detailPage.Controls[StringTable.StringPool.GetString(958336) + i.ToString()], tooltipDataSequencd);
                }

                // Each file box shows its second custom button with an image, and a click runs
                // FileBoxValidating.
                var tc = (BindableTextBoxFile)this.detailPage.Controls[StringTable.StringPool.GetString(958336) + i.ToString()];
                tc.ButtonCustom2.Visible = true;
                tc.ButtonCustom2.Image = StringTable.Resources2.tinyreportdesigner;
                tc.ButtonCustom2Click += new EventHandler(FileBoxValidating);
            }

            this.rankInput.Increment = 1;
            this.lengthInput.Increment = 1;
            this.countInput.Increment = 1;
            this.limitInput.Increment = 1;

            // With no rows there is no current position to bind, so bindings are cleared and the
            // action button disabled.
            if (sequenceTable.Rows.Count > 0)
            {
                BindControls();
                RefreshCurrentRow();
            }
            else
            {
                ClearBindings();
                actionButton.Enabled = false;
            }

            // Runs last, so the customizer sees the fully loaded and bound form.
            if (this.customizer != null
                && this.customizer is IFormLoadCustomizer)
            {
                //Cast into interface to access interface members
                var cFormCustomizer = (IFormLoadCustomizer)this.customizer;
                cFormCustomizer.FormLoadCustomize(this);
            }
        }

        private void BindControls()
        {
            // The header shows SEQ_NOM one way only; DataSourceUpdateMode.Never keeps label text
            // from being written back.
            Binding binding = headerLabel.DataBindings.Add("Text", bindingSource, "SEQ_NOM", false, DataSourceUpdateMode.Never);
            // Only controls placed directly on a tab page are visited; controls nested inside
            // containers are not bound here.
            foreach (TabPage tp in mainTabs.TabPages)
            {
                foreach (System.Windows.Forms.Control c in tp.Controls)
                {
                    if (c is IBindableControl)
                    {
                        var _ibc = (IBindableControl)c;
                        _ibc.CreateBinding(bindingSource);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors BindControls over the same controls, also blanking the header text.
        /// </summary>
        private void ClearBindings()
        {
            headerLabel.Text = "";
            headerLabel.DataBindings.Clear();

            foreach (TabPage tp in mainTabs.TabPages)
            {
                foreach (System.Windows.Forms.Control c in tp.Controls)
                {
                    if (c is IBindableControl)
                    {
                        var _ibc = (IBindableControl)c;
                        _ibc.ClearBinding();
                    }
                }
            }
        }

        internal void RefreshCurrentRow()
        {
            // The position indexes sequenceTable.Rows directly, which matches only while the
            // binding source shows rows in table order.
            CurrencyManager currencyManager = (CurrencyManager)BindingContext[bindingSource];
            int currentRowsIndex = currencyManager.Position;
            // Position is -1 when there is no current item, and nothing is updated.
            if (currentRowsIndex == -1)
            {
                return;
            }

            int nbExp = Convert.ToInt32(sequenceTable.Rows[currentRowsIndex]["SEQ_NBEXPBROU"]);

            // MTQ_ENGLOBE chooses between the two path inputs: exactly one of altPathTextBox and
            // fileBox is visible.
            altPathTextBox.Visible = Convert.ToBoolean(sequenceTable.Rows[currentRowsIndex]["MTQ_ENGLOBE"]);
            fileBox.Visible = !Convert.ToBoolean(sequenceTable.Rows[currentRowsIndex]["MTQ_ENGLOBE"]);
            activeCheckBox.Enabled = Convert.ToBoolean(sequenceTable.Rows[currentRowsIndex]["SEQ_ESSAI"]);

            int row = Convert.ToInt32(sequenceTable.Rows[currentRowsIndex]["SEQ_RETOUR1"]);
            ApplyMode(row);

            if (Globals.OptionsValue.Contains("ETI"))
            {
                // The threshold is 3 when SEQ_AVEC_FILIALE is "TRUE", otherwise 2.
                this.noteTextBox.Enabled = nbExp <= (Globals.Params["SEQ_AVEC_FILIALE"] == "TRUE" ? 3 : 2);
            }

            // Example: nbExp 5 enables both boxes, nbExp 7 or more disables them.
            limitTextBox.Enabled = (nbExp < 7);
            noteTextBox.Enabled = (nbExp < 7);

            // Both handlers are called directly with null arguments to sync their buttons with the
            // new row.
            UpdateFileButton(null, null);
            UpdateDbButton(null, null);

            // Example: ETI on, SEQ_AVEC_FILIALE "TRUE", nbExp 5 gives 5 <= 3 false, so the cyclic
            // box is disabled; nbExp 8 skips this and enables it whenever ETI is on.
            if (nbExp < 7)
            {
                isCyclicCheckBox.Enabled = (Globals.OptionsValue.Contains("ETI") && (nbExp <= (Globals.Params["SEQ_AVEC_FILIALE"] == "TRUE" ? 3 : 2)));
                return;
            }

            isCyclicCheckBox.Enabled = Globals.OptionsValue.Contains("ETI");
        }
    }
}

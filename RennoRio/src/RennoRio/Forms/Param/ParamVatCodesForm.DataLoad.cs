/*
 * Loads VAT codes and their lookup lists for the form in one batched query, fills the combos and
 * binds the panel controls. It also adds, copies and removes rows in the in-memory table, without
 * touching the database. LoadVatCodes must run first: it fills dataSet and dataTable, which every
 * other method reads. The legislation code, codeVersion, isInitializing and whether
 * categoryComboBox exists steer the SQL, the defaults and which controls stay visible. Bindings
 * exist only while dataTable has rows: BindControls is called when the first row appears, and
 * ClearBindings when the last one goes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Param
{
    public partial class ParamVatCodesForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuImport, IFileMenuExport
    {
        #region LoadVatCodes
        private void LoadVatCodes(object sender, EventArgs e)
        {
            if (mainPanel != null)
            {
                mainPanel.BackColor = this.BackColor;
            }

            //Définition de la requête
            StringBuilder sSql = new StringBuilder();
            sSql.AppendLine("SELECT * FROM vat_codes");
            sSql.AppendLine();
            // Picks the extra filter for the message query. For example, legislation "F" with
            // LuFrom2015 and no category combo gives "AND (vat_country = 'LU') ". The same case
            // with a category combo gives "<> 'LU'". Any legislation other than "F" gives an empty
            // string.
            string vatCodeCondition = (legislation == "F" && codeVersion != VatCodeVersion.LuFrom2015) ? "AND (vat_code_version = 2 OR vat_per_country = 1) " : (legislation == "F" && codeVersion == VatCodeVersion.LuFrom2015 && categoryComboBox == null) ? "AND (vat_country = 'LU') " : (legislation == "F" && codeVersion == VatCodeVersion.LuFrom2015 && categoryComboBox != null) ? "AND (vat_country <> 'LU') " : "";
            sSql.AppendFormat("SELECT * FROM vat_codes_msg WHERE (language = '{0}') {1}", Globals.Langue, vatCodeCondition);
            // Chooses the date expression for the rate query using the same three cases as the
            // filter above. It falls back to an empty string when legislation is not "F".
            string vatRateCondition = (legislation == "F" && codeVersion != VatCodeVersion.LuFrom2015) ? StringTable.StringPool.GetString(1599116) : (legislation == "F" && codeVersion == VatCodeVersion.LuFrom2015 && categoryComboBox == null) ? StringTable.StringPool.GetString(1599171) : (legislation == "F" && codeVersion == VatCodeVersion.LuFrom2015 && categoryComboBox != null) ? StringTable.StringPool.GetString(1599224) : "";
            // The country placeholder is left empty when a category combo exists; otherwise it
            // comes from the string pool.
            sSql.AppendFormat("SELECT Code_{0} AS Code FROM Vat_Rates WHERE (vat_country = '{1}' and {2} BETWEEN date_beg AND date_end) order by code_{0}", Globals.Langue, (categoryComboBox != null) ? "" : StringTable.StringPool.GetString(1599801), vatRateCondition);
            sSql.AppendLine();
            sSql.AppendLine("SELECT * FROM vat_code_types ORDER BY 2");
            sSql.AppendLine(StringTable.StringPool.GetString(1599984));

            if (categoryComboBox != null)
            {
                sSql.AppendFormat("SELECT Code_{0} AS code FROM cpt_circuits ORDER BY 1", Globals.Langue);
            }
            string sql = sSql.ToString();
            // A customizer implementing IStringUpdater may rewrite the whole batch before it runs.
            // Later code still reads result tables by fixed index.
            if (customizer != null && customizer is IStringUpdater)
            {
                IStringUpdater iStringUpdater = (IStringUpdater)customizer;
                sql = iStringUpdater.StringUpdate(sql);
            }

            //Exécution de la requête principale
            dataSet = Api.Zselect(
                source: Globals.RepData, 
                sql: sql, 
                sqlParams: new List<MercatorSqlParam> {
                    new MercatorSqlParam(
                        sqlName: "@moduleOwner", 
                        obj: (isInitializing ? 2 : 1), 
                        type: SqlDbType.SmallInt),
                    new MercatorSqlParam(
                        sqlName: "@vat_code_first_character", 
                        obj: legislation, 
                        type: SqlDbType.Char, 
                        len: 2)
                }, 
                isSelectFormat: true);

            //On Vérifie que la selection ne soit pas vide
            if (dataSet == null)
            {
                // With no result, the method stops here. Nothing is bound and the combos stay
                // unfilled.
                autoLayout.Enabled = false;
                return;
            }
            Api.TrimEndDataSet(dataSet);

            dataTable = dataSet.Tables[0];
            // Primary key is dropped and changes accepted, so rows loaded now count as unchanged
            // and later edits show up as changes.
            dataTable.PrimaryKey = null;
            dataTable.AcceptChanges();


            // Builds a blank entry and puts it at position 0 of result table 1. Adding to an empty
            // table and inserting into a non-empty one both leave it as the first row.
            DataRow drDelete = dataSet.Tables[1].NewRow();
            drDelete["code"] = "";
            drDelete["code"] = "";
            drDelete["error_code2"] = "";
            drDelete["branch_standarize"] = "INSERT";
            if (dataSet.Tables[1].Rows.Count == 0)
            {
                dataSet.Tables[1].Rows.Add(drDelete);
            }
            else
            {
                dataSet.Tables[1].Rows.InsertAt(drDelete, 0);
            }


            // Assumes result table 2 has at least one row; reading row 0 of an empty table throws.
            defaultText = dataSet.Tables[2].Rows[0]["version_Name"].ToString();

            vatCodesTable = dataSet.Tables[3];

            //Remplissage Combo VAT_CODES_TYPE
            List<TorlevikComboItem> items = new List<TorlevikComboItem>();
            // The comma-separated list becomes combo items valued 1, 2, 3… in order. An extra
            // blank item valued 0 goes first only when the module check passes.
            string[] list = Api.StrExtract(RennoRio.MovableControls.ComboBoxSatic.QueryForList(StringTable.StringPool.GetString(26589), "AdvCode_1"), "Code_{z}", "IIF").Split(',');
            if (_Divers.IsModuleSelnora("AdvCode"))
            {
                items.Add(new TorlevikComboItem("", (short)0));
            }
            int i = 1;
            foreach (string element in list)
            {
                items.Add(new TorlevikComboItem(element, (short)i));
                i++;
            }
            comboLegislationSecond.DisplayMember = "text";
            comboLegislationSecond.ValueMember = "value";
            comboLegislationSecond.DataSource = items;

            // The ten trees are configured after the blank row is inserted into table 1, so every
            // copy they receive starts with that blank entry.
            foreach (BindableComboTree comboTree in new BindableComboTree[] { comboTreeOne, comboTreeTen, comboTreeThree, comboTreeNine, comboTreeTwo, comboTreeEight, comboTreeFive, comboTreeSeven, comboTreeFour, comboTreeSix })
            {
                ConfigureComboTree(comboTree);
            }

            //FIN Remplissage Combo VAT_CODES_TYPE

            //Gestion Lexique Multilingue
            if (!isInitializing && legislation != "F" && legislation != "B")
            {
                comboLegislation.Visible = false;
                comboLegislation.Source = "";
            }
            else
            {
                string[] lexiqueMultilingue;
                if (!isInitializing && (legislation == "F" || legislation == "B"))
                {
                    // The leading comma makes the first split entry empty. "Vat
                    // Rates,Luxembourg,View All" yields four items valued 0 to 3, with 0 as the
                    // blank choice.
                    lexiqueMultilingue = ("," + _Divers.Iif_langue(Globals.Langue, "Vat Rates,Luxembourg,View All", "MWSt Raten,Luxemburg,View All", "Taux D'Exonération,Luxembourg,View All")).Split(',');
                }
                else
                {
                    lexiqueMultilingue = ("," + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1600332), StringTable.StringPool.GetString(1600437), StringTable.StringPool.GetString(1600552))).Split(',');
                }

                int item_pos = 0;
                List<TorlevikComboItem> items2 = new List<TorlevikComboItem>();
                foreach (string str in lexiqueMultilingue)
                {
                    items2.Add(new TorlevikComboItem(str, (short)item_pos));
                    item_pos++;
                }
                comboLegislation.DisplayMember = "text";
                comboLegislation.ValueMember = "value";
                comboLegislation.DataSource = items2;
            }
            //FIN Gestion lexique multilingue

            if (categoryComboBox != null)
            {
                // Same blank-first pattern as table 1, so the category combo offers an empty
                // choice at the top.
                DataRow drTmp = dataSet.Tables[4].NewRow();
                drTmp["mod_public_code_text"] = "";
                drTmp["code"] = "";
                if (dataSet.Tables[4].Rows.Count == 0)
                {
                    dataSet.Tables[4].Rows.Add(drTmp);
                }
                else
                {
                    dataSet.Tables[4].Rows.InsertAt(drTmp, 0);
                }
                categoryComboBox.DisplayMember = "code";
                categoryComboBox.ValueMember = "mod_public_code_text";
                categoryComboBox.DataSource = dataSet.Tables[4];
            }

            // The main-rate label and field are shown only for legislation "E" when dataTable has
            // a MercatorId column. In every other case they are hidden and the field's Source is
            // cleared.
            if (legislation != "E" || !dataTable.Columns.Contains("MercatorId"))
            {
                labelRateMain.Visible = false;
                textCodeMain.Source = "";
                textCodeMain.Visible = false;
            }

            //Si il n'y a pas d'enregistrement, mise à partir de l'écran
            if (dataTable.Rows.Count > 0)
            {
                // Binding an empty table is skipped. The next button stays disabled until
                // EditMenuNew adds the first row.
                BindControls();
            }
            else
            {
                ClearBindings();
                buttonNext.Enabled = false;
            }

            //Customisation
            if (customizer != null && customizer is IFormLoadCustomizer)
            {
                IFormLoadCustomizer iFormLoadCustomizer = (IFormLoadCustomizer)customizer;
                iFormLoadCustomizer.FormLoadCustomize(this);
            }

        }
        #endregion


        #region ConfigureComboTree
        /// <summary>
        /// Each tree gets its own copy of result table 1, so its selections do not move the rows of
        /// the shared table.
        /// </summary>
        private void ConfigureComboTree(BindableComboTree advcpt)
        {
            advcpt.ValueMember = "code";
            advcpt.DisplayMembers = "account_number";
            advcpt.GroupingMembers = "branch_standarize";

            advcpt.DataSource = dataSet.Tables[1].Copy();


            // Column widths depend on legislation. With Width 300 and legislation "F", column 0 is
            // 50 and column 1 is 300 − 50 − 40 − 10 = 200. With "B" they are 40 and 220.
            advcpt.AdvTree.Columns[0].Width.Absolute = 40 + (legislation != "B" ? 10 : 0);
            advcpt.AdvTree.Columns[1].Width.Absolute = advcpt.Width - advcpt.AdvTree.Columns[0].Width.Absolute - 40 - (legislation != "B" ? 10 : 0);

            advcpt.AdvTree.Columns[0].Text =  _Divers.Iif_langue(Globals.Langue, "Num" , "Num.", "Num.");
            advcpt.AdvTree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, "Comptes", "Kontos", "Cptes");

            // When this parameter is "F", column 1 grows by 135 and the drop-down widens by the
            // tree's own width plus 120.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(249840)] == "F")
            {
                advcpt.AdvTree.Columns[1].Width.Absolute = advcpt.AdvTree.Columns[1].Width.Absolute + 135;
                advcpt.DropDownWidth = advcpt.DropDownWidth + advcpt.Width + 120;
            }
        }
        #endregion

        #region EditMenuNew
        /// <summary>
        /// Appends a row filled with defaults, then makes it the current record.
        /// </summary>
        public void EditMenuNew()
        {
            // CanNavigate can veto the action, and then nothing is added.
            if (!CanNavigate())
            {
                return;
            }
            DataRow dr = dataTable.NewRow();
            Api.DataRowResetContent(dr);
            dr["system_code"] = (short)(isInitializing ? 2 : 1);
            dr["is_valid"] = (short)1;
            dr["advanced_version"] = (short)(isInitializing ? 1 : 0);
            dr["vat_code_first_character"] = legislation;

            // Validity dates follow codeVersion. LuFrom2015 gives 2015-01-01 to 2099-12-31,
            // LuBefore2015 gives 1900-01-01 to 2014-12-31, and any other version gives 1900-01-01
            // to 2099-12-31.
            if (codeVersion == VatCodeVersion.LuFrom2015)
            {
                dr["date_beg"] = new DateTime(2015, 1, 1);
            }
            else
            {
                dr["date_beg"] = new DateTime(1900, 1, 1);
            }
            if (codeVersion == VatCodeVersion.LuBefore2015)
            {
                dr["date_end"] = new DateTime(2014, 12, 31);
            }
            else
            {
                dr["date_end"] = new DateTime(2099, 12, 31);
            }

            dataTable.Rows.Add(dr);
            // With a single row, the table was empty before, so no bindings existed. This branch
            // creates them and enables the next button instead of moving the position.
            if (dataTable.Rows.Count == 1)
            {
                buttonNext.Enabled = true;
                BindControls();
            }
            else
            {
                CurrencyManager cm = (CurrencyManager)BindingContext[dataTable];
                cm.Position = cm.Count - 1;
            }

            RefreshPosition();
        }
        #endregion

        #region EditMenuDuplicate
        /// <summary>
        /// Copies the current row, marks its label as a copy, blanks its code and moves to the new
        /// row.
        /// </summary>
        public void EditMenuDuplicate()
        {
            if (dataTable.Rows.Count == 0)
            {
                return;
            }
            if (!CanNavigate())
            {
                return;
            }
            CurrencyManager cm = (CurrencyManager)BindingContext[dataTable];
            DataRow dr = dataTable.NewRow();
            Api.DataRowMerge(dr, dataTable.Rows[cm.Position]);

            // 999 serves when the column reports no usable MaxLength; "Copie de " is put in front
            // of the copied label and the result is cut to length characters.
            int length = 999;
            // A column with no length limit reports a MaxLength of −1, which this test excludes.
            if (dataTable.Columns["label_" + Globals.Langue.ToString()].MaxLength > 2)
            {
                length = dataTable.Columns["label_" + Globals.Langue.ToString()].MaxLength;
            }
            dr["label_" + Globals.Langue.ToString()] = Api.Left("Copie de " + dr["label_" + Globals.Langue.ToString()].ToString(), length);
            // The code is blanked so the copy does not repeat the original's key.
            dr["code"] = "";
            dataTable.Rows.Add(dr);
            cm.Position = cm.Count - 1;
            RefreshPosition();
        }
        #endregion

        #region EditMenuDelete
        /// <summary>
        /// After the user confirms, removes the current row, moves the position to a neighbour and
        /// remembers the removed code.
        /// </summary>
        public void EditMenuDelete()
        {
            if (dataTable.Rows.Count == 0)
            {
                return;
            }
            if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Etes-vous sur de vouloir effacer ces données ?", "Wollen Sie diese Daten wirklich löschen ?", "Voulez-vous effacer réellement cette donnée ?")) == false)
            {
                return;
            }

            string varCode = "";
            if (dataTable.Rows.Count == 1)
            {
                // Removing the only row would leave the bindings on nothing, so they are cleared
                // first and the next button disabled.
                ClearBindings();
                buttonNext.Enabled = false;
                varCode = dataTable.Rows[0]["code"].ToString();
                dataTable.Rows.RemoveAt(0);
            }
            else
            {
                CurrencyManager cm = (CurrencyManager)BindingContext[dataTable];
                int position = cm.Position;
                varCode = dataTable.Rows[position]["code"].ToString();
                // The position moves before the row is removed. From position 0 it steps to 1, and
                // after row 0 goes that record becomes index 0.
                if (cm.Position > 0)
                {
                    cm.Position--;
                }
                else
                {
                    cm.Position++;
                }
                dataTable.Rows.RemoveAt(position);
            }
            // Only non-empty codes are added to codeList, so a removed row that never received a
            // code leaves no entry.
            if (varCode != "")
            {
                codeList.Add(varCode);
            }
            RefreshPosition();
        }
        #endregion

        #region BindControls
        private void BindControls()
        {
            // Both labels are display-only bindings: DataSourceUpdateMode.Never keeps control text
            // from being written back to the table.
            Binding drBinding = labelSecondary.DataBindings.Add("text", dataTable, "label_" + Globals.Langue.ToString(), false, DataSourceUpdateMode.Never);
            Binding crBinding = firstLabel.DataBindings.Add("text", dataTable, "cr_" + Globals.Langue.ToString(), false, DataSourceUpdateMode.Never);

            // Only the direct children of each panel in formPanels are scanned. A bindable control
            // nested one level deeper gets no binding.
            foreach (Control c in formPanels)
            {
                foreach (Control c1 in c.Controls)
                {
                    if (c1 is IBindableControl)
                    {
                        ((IBindableControl)c1).CreateBinding(dataTable);
                    }
                }
            }
        }

        #endregion
    }
}

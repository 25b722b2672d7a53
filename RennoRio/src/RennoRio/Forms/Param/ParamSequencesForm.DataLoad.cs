/*
 * Loads the sequence records and all their lookup data with one multi-result query, then wires the
 * results into bindings and controls. The query is assembled from pooled string fragments, altered
 * by sequence kind, option flags and accounting availability, and can be rewritten by a customizer
 * before Api.Zselect runs it. The returned DataSet is read strictly by table index, so the number
 * and order of result sets produced by the SQL must match the indexes used below. Kind C uses one
 * bound table and its own combo boxes. The other kinds add parent, formula, audit and grid tables,
 * a master-detail relation and schedule controls. Binding, the form-load customizer and the tunnel
 * command come last, once every table is in place.
 */
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.Sig;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesForm : BaseForm, IExternalForm, IDisposable, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
    {
        /// <summary>
        /// Runs with an event-handler signature, but sender and e are never read. A null query
        /// result, or a failure while building the master-detail relation, leaves the method early
        /// and skips all later setup.
        /// </summary>
        private void InitializeSequenceData(object sender, EventArgs e)
        {
            this.contentPanel.BackColor = Globals.FormBackColorValue;
            // The base query takes four format arguments: the sequence kind, the language, the
            // type name returned by GetSequenceTypeName and a value read from
            // Globals.HelperInstance.
            string Sql = string.Format(StringTable.StringPool.GetString(1533954), this.sequenceKind, Globals.Langue, this.GetSequenceTypeName(this.sequenceKind), Globals.HelperInstance[StringTable.StringPool.GetString(26678)]);
            if (this.sequenceKind != SequencesEnum.C)
            {
                // Each Replace works on the output of the previous call. A later search fragment
                // therefore also matches text inserted by an earlier replacement, so the chain
                // must stay in this order.
                Sql = Sql.Replace(StringTable.StringPool.GetString(1535282), StringTable.StringPool.GetString(1535343)).Replace(StringTable.StringPool.GetString(1535372), StringTable.StringPool.GetString(368463)).Replace(StringTable.StringPool.GetString(1535491), StringTable.StringPool.GetString(1535518)).Replace(StringTable.StringPool.GetString(1337835), StringTable.StringPool.GetString(1536014));
                // Appends a second formatted query after the base one. Kind V picks one pair of
                // pooled fragments for the last two arguments, and every other non-C kind picks
                // the other pair.
                Sql += string.Format(StringTable.StringPool.GetString(1536520), Globals.Langue, this.GetSequenceTypeName(this.sequenceKind), this.sequenceKind == SequencesEnum.V ? StringTable.StringPool.GetString(26582) : StringTable.StringPool.GetString(26589), this.sequenceKind == SequencesEnum.V ? StringTable.StringPool.GetString(113909) : StringTable.StringPool.GetString(12802));
                // This option test is repeated further down, where it decides whether ds.Tables[8]
                // is kept as the audit table. Keep both tests in step so the indexes still line
                // up.
                if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
                {
                    Sql += StringTable.StringPool.GetString(956395);
                }
                else
                {
                    Sql += StringTable.StringPool.GetString(956462);
                }
                // This is a three-way choice of accounting fragment. The first flag wins,
                // AnyComptaAvailable is tried next, and the fixed fragment is the fallback. The
                // first two also need a kind other than P and an ApplicationKind other than MCD
                // and MFD, so kind P always gets the fallback.
                if (Globals.MercatorComptaAvailable && this.sequenceKind != SequencesEnum.P && Globals.ApplicationKind != MercatorAppl.MCD && Globals.ApplicationKind != MercatorAppl.MFD)
                {
                    Sql += string.Format(StringTable.StringPool.GetString(1537540), this.GetSequenceTypeName(this.sequenceKind));
                    // The replacement below is made only when the current language differs from
                    // the language stored in Globals.Params and the GEN signature has a field
                    // named with a pooled prefix plus that language name.
                    SigBase s = _SigsStatic.SigByModule(_SigEnum.GEN);
                    string LangueNom = Globals.Langue.ToString();
                    if (LangueNom != Globals.Params[StringTable.StringPool.GetString(27538)])
                    {
                        if (s.FieldList.ContainsKey(StringTable.StringPool.GetString(32667) + LangueNom))
                        {
                            // Replaces the fragment across the whole query, not only the part just
                            // appended. The lowercased language name is inserted twice. For a
                            // language whose ToString gives X, both spots receive x.
                            Sql = Sql.Replace(StringTable.StringPool.GetString(356555), StringTable.StringPool.GetString(440377) + LangueNom.ToLower() + StringTable.StringPool.GetString(440410) + LangueNom.ToLower() + StringTable.StringPool.GetString(454765));
                        }
                    }
                }
                else if (Globals.AnyComptaAvailable && this.sequenceKind != SequencesEnum.P && Globals.ApplicationKind != MercatorAppl.MCD && Globals.ApplicationKind != MercatorAppl.MFD)
                {
                    Sql += string.Format(StringTable.StringPool.GetString(1538048), this.GetSequenceTypeName(this.sequenceKind));
                }
                else
                {
                    Sql += StringTable.StringPool.GetString(1538446);
                }
                // Builds an extra query formatted with the language. V and A/P each swap the same
                // search fragment for a different text. The kinds are exclusive, so at most one
                // swap happens, and any other kind keeps the fragment unchanged. The result is
                // appended after a pooled separator.
                if (IsSelnora)
                {
                    string sql = string.Format(StringTable.StringPool.GetString(1538517), Globals.Langue);
                    if (this.sequenceKind == SequencesEnum.V)
                    {
                        sql = sql.Replace(StringTable.StringPool.GetString(1538741), StringTable.StringPool.GetString(1538784));
                    }
                    if (this.sequenceKind == SequencesEnum.A || this.sequenceKind == SequencesEnum.P)
                    {
                        sql = sql.Replace(StringTable.StringPool.GetString(1538741), StringTable.StringPool.GetString(1538871));
                    }
                    Sql += StringTable.StringPool.GetString(5503) + sql;
                }
            }
            // A customizer that implements IStringUpdater gets the final SQL for every kind, C
            // included. Because this runs after all kind-specific edits, whatever it returns is
            // run exactly as is.
            if (this.customizer != null && this.customizer is IStringUpdater)
            {
                IStringUpdater stringUpdater = (IStringUpdater)this.customizer;
                Sql = stringUpdater.StringUpdate(Sql);
            }
            // The query runs with an empty parameter list. A null DataSet disables bleuButton and
            // ends the load with no bindings created.
            DataSet ds = Api.Zselect(Globals.RepData, Sql, new List<MercatorSqlParam>(), true);
            if (ds == null)
            {
                this.bleuButton.Enabled = false;
                return;
            }
            Api.TrimEndDataSet(ds);
            // Tables 0 to 2 are named here because sequenceTable is later bound through its
            // TableName as the BindingSource DataMember.
            ds.Tables[0].TableName = StringTable.StringPool.GetString(131163);
            ds.Tables[1].TableName = StringTable.StringPool.GetString(919441);
            ds.Tables[2].TableName = StringTable.StringPool.GetString(625804);
            // Seeds columnNames from the kind and the first-row values of tables 4 and then 3, in
            // that order. Both tables must return at least one row, or Rows[0] throws.
            this.columnNames = new StringBuilder(StringTable.StringPool.GetString(1538958) + this.sequenceKind.ToString() + StringTable.StringPool.GetString(1538981) + ds.Tables[4].Rows[0][StringTable.StringPool.GetString(107352)].ToString() + StringTable.StringPool.GetString(276630) + ds.Tables[3].Rows[0][StringTable.StringPool.GetString(107352)].ToString());
            if (this.sequenceKind == SequencesEnum.C)
            {
                // For kind C, strips the pooled prefix followed by each digit from 1 to 9, plus
                // one more token. StringBuilder.Replace removes every occurrence, not just the
                // first.
                for (int index = 1; index <= 9; ++index)
                {
                    this.columnNames.Replace(StringTable.StringPool.GetString(1539119) + index.ToString(), StringTable.StringPool.GetString(368463));
                }
                this.columnNames.Replace(StringTable.StringPool.GetString(1539138), StringTable.StringPool.GetString(368463));
            }
            else
            {
                // Every kind other than C gets eight more pooled lines, each ended by AppendLine's
                // newline.
                this.columnNames.AppendLine(StringTable.StringPool.GetString(5503));
                this.columnNames.AppendLine(StringTable.StringPool.GetString(1539157));
                this.columnNames.AppendLine(StringTable.StringPool.GetString(1539389));
                this.columnNames.AppendLine(StringTable.StringPool.GetString(1539426));
                this.columnNames.AppendLine(StringTable.StringPool.GetString(1539686));
                this.columnNames.AppendLine(StringTable.StringPool.GetString(1539723));
                this.columnNames.AppendLine(StringTable.StringPool.GetString(1539983));
                this.columnNames.AppendLine(StringTable.StringPool.GetString(1540020));
            }
            this.sequenceTable = ds.Tables[0];
            // Clears any constraints loaded with the table. A primary key is set again only in the
            // grid case further down.
            this.sequenceTable.Constraints.Clear();
            if (this.sequenceKind == SequencesEnum.C)
            {
                // For kind C, drops the numbered columns 1 to 9 and one other column. The Contains
                // check avoids the ArgumentException that Columns.Remove throws for a missing
                // name.
                for (int index = 1; index <= 9; ++index)
                {
                    string columnName = StringTable.StringPool.GetString(215508) + index.ToString();
                    if (this.sequenceTable.Columns.Contains(columnName))
                    {
                        this.sequenceTable.Columns.Remove(columnName);
                    }
                }
                if (this.sequenceTable.Columns.Contains(StringTable.StringPool.GetString(1540280)))
                {
                    this.sequenceTable.Columns.Remove(StringTable.StringPool.GetString(1540280));
                }
                // Raises any value below 1 in this column to 1. A DBNull cell makes
                // Convert.ToInt32 throw, so this column must hold a value in every row.
                foreach (DataRow row in this.sequenceTable.Rows)
                {
                    if (Convert.ToInt32(row[StringTable.StringPool.GetString(30371)]) < 1)
                    {
                        row[StringTable.StringPool.GetString(30371)] = 1;
                    }
                }
                // Kind C binds straight to the DataSet with sequenceTable's name as DataMember. It
                // also hides the retry label and the delay input, which this kind does not use.
                this.bindingSource = new BindingSource();
                this.bindingSource.DataSource = ds;
                this.bindingSource.DataMember = this.sequenceTable.TableName;
                this.retryLabel.Visible = false;
                this.delayInput.Visible = false;
            }
            else
            {
                // Makes the column writable so values loaded from the query can be edited through
                // the bindings.
                this.sequenceTable.Columns[StringTable.StringPool.GetString(1540299)].ReadOnly = false;
                foreach (DataRow row in this.sequenceTable.Rows)
                {
                    // Rounds to five decimals before comparing. For example, -0.000001 rounds to
                    // -0, which is not below 0.0 and is kept, while -0.5 is reset to 0.
                    if (Math.Round(Convert.ToDouble(row[StringTable.StringPool.GetString(181332)]), 5) < 0.0)
                    {
                        row[StringTable.StringPool.GetString(181332)] = 0;
                    }
                    // These two columns are raised to at least 1. The path combo built later
                    // numbers its items from 1, so every stored value has an item to show.
                    if (Convert.ToInt32(row[StringTable.StringPool.GetString(114931)]) < 1)
                    {
                        row[StringTable.StringPool.GetString(114931)] = 1;
                    }
                    if (Convert.ToInt32(row[StringTable.StringPool.GetString(265654)]) < 1)
                    {
                        row[StringTable.StringPool.GetString(265654)] = 1;
                    }
                    // When the site name equals the pooled value or the option is present, this
                    // column is zeroed in every row, whatever was loaded.
                    if (Globals.NomSiteValue == StringTable.StringPool.GetString(23992) || Globals.OptionsValue.Contains(StringTable.StringPool.GetString(23985)))
                    {
                        row[StringTable.StringPool.GetString(266904)] = 0;
                    }
                }
                // Table 5 becomes parentTable. Table 6 holds a single settings row whose first row
                // supplies currentCode and allowSubfolders. Table 7 is the formula table.
                ds.Tables[5].TableName = StringTable.StringPool.GetString(618181);
                this.parentTable = ds.Tables[5];
                this.currentCode = ds.Tables[6].Rows[0][StringTable.StringPool.GetString(1540324)].ToString();
                this.allowSubfolders = Convert.ToBoolean(ds.Tables[6].Rows[0][StringTable.StringPool.GetString(1540347)]);
                ds.Tables[7].TableName = StringTable.StringPool.GetString(876485);
                this.formulaTable = ds.Tables[7];
                // Same option test as during query building. Without the option, table 8 is left
                // unnamed and auditTable is not assigned here.
                if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
                {
                    ds.Tables[8].TableName = StringTable.StringPool.GetString(300301);
                    this.auditTable = ds.Tables[8];
                }
                // The grid is set up only when table 9 lacks the pooled column. Otherwise
                // gridTable is not assigned here, and the later relation and grid-column steps
                // test it for null.
                if (!ds.Tables[9].Columns.Contains(StringTable.StringPool.GetString(1540378)))
                {
                    // Starts an empty list of deleted keys for this load. It then clears the grid
                    // table's constraints so rows can be edited before the relation is created.
                    this.deletedKeys = new List<string>();
                    ds.Tables[9].TableName = StringTable.StringPool.GetString(1540401);
                    this.gridTable = ds.Tables[9];
                    this.gridTable.Constraints.Clear();
                    // Lifting MaxLength to int.MaxValue lets longer text than the loaded schema
                    // allows be written into these columns, such as the descriptions filled in
                    // just below.
                    this.gridTable.Columns[StringTable.StringPool.GetString(71970)].ReadOnly = false;
                    this.gridTable.Columns[StringTable.StringPool.GetString(71970)].MaxLength = int.MaxValue;
                    this.gridTable.Columns[StringTable.StringPool.GetString(27826)].MaxLength = int.MaxValue;
                    if (!Globals.MercatorComptaAvailable)
                    {
                        // Without the first accounting flag, each grid row's description comes
                        // from Globals.ExternalGenTable. The lookup filter is built from the row's
                        // key after Api.UnquoteSql. The first match supplies the text, and a row
                        // with no match gets the pooled fallback text.
                        foreach (DataRow row in this.gridTable.Rows)
                        {
                            DataRow[] dataRowArray = Globals.ExternalGenTable.Select(string.Format(StringTable.StringPool.GetString(180749), Api.UnquoteSql(row[StringTable.StringPool.GetString(27826)].ToString())));
                            if (dataRowArray.Length > 0)
                            {
                                row[StringTable.StringPool.GetString(71970)] = dataRowArray[0][StringTable.StringPool.GetString(23616)].ToString();
                            }
                            else
                            {
                                row[StringTable.StringPool.GetString(71970)] = StringTable.StringPool.GetString(180791);
                            }
                        }
                    }
                    else
                    {
                        // With that flag set, descriptions came from the query, so only DBNull
                        // cells receive the fallback text.
                        foreach (DataRow row in this.gridTable.Rows)
                        {
                            if (row[StringTable.StringPool.GetString(71970)] == DBNull.Value)
                            {
                                row[StringTable.StringPool.GetString(71970)] = StringTable.StringPool.GetString(180791);
                            }
                        }
                    }
                }
                if (IsSelnora)
                {
                    // A blank row with empty value and display columns is put first in table 10.
                    // This gives the limit unit combo an empty choice ahead of the loaded units.
                    DataRow row = ds.Tables[10].NewRow();
                    row[StringTable.StringPool.GetString(4610)] = "";
                    row[StringTable.StringPool.GetString(23616)] = "";
                    // Add is used on an empty table and InsertAt(0) otherwise. Either way the
                    // blank row ends up first.
                    if (ds.Tables[10].Rows.Count == 0)
                    {
                        ds.Tables[10].Rows.Add(row);
                    }
                    else
                    {
                        ds.Tables[10].Rows.InsertAt(row, 0);
                    }
                    this.limitUnitComboBox.ValueMember = StringTable.StringPool.GetString(4610);
                    this.limitUnitComboBox.DisplayMember = StringTable.StringPool.GetString(23616);
                    this.limitUnitComboBox.DataSource = ds.Tables[10];
                }
                // One ToolTip is shared by all nine file boxes, and the text is chosen once by
                // language. Boxes 2 to 9 get that tooltip, and box 1 gets none.
                ToolTip toolTip = new ToolTip();
                toolTip.ShowAlways = true;
                string s3 = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(957937), StringTable.StringPool.GetString(958018), StringTable.StringPool.GetString(958127));
                for (int index = 1; index <= 9; ++index)
                {
                    // Controls are found by a pooled name prefix plus the index. A missing name
                    // returns null, and a control of another type makes the cast to
                    // BindableTextBoxFile throw.
                    this.filesTabPage.Controls[StringTable.StringPool.GetString(958216) + index.ToString()].Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(958239), StringTable.StringPool.GetString(958270), StringTable.StringPool.GetString(958303)) + index.ToString() + StringTable.StringPool.GetString(518576);
                    if (index > 1)
                    {
                        toolTip.SetToolTip(this.filesTabPage.Controls[StringTable.StringPool.GetString(958336) + index.ToString()], s3);
                    }
                    BindableTextBoxFile linkedTextBox = (BindableTextBoxFile)this.filesTabPage.Controls[StringTable.StringPool.GetString(958336) + index.ToString()];
                    linkedTextBox.ButtonCustom2.Visible = true;
                    linkedTextBox.ButtonCustom2.Image = (Image)StringTable.Resources2.tinyreportdesigner;
                    // Each file box shows its second custom button with the report designer image,
                    // and clicking it runs PrintLayoutToFile.
                    linkedTextBox.ButtonCustom2Click += new EventHandler(this.PrintLayoutToFile);
                }
                // Appends a reset, empty row to parentTable. The schedule mode and sort combos and
                // the grid's combo column all read parentTable or copies of it, so each list gains
                // this blank entry.
                DataRow row1 = this.parentTable.NewRow();
                Api.DataRowResetContent(row1);
                this.parentTable.Rows.Add(row1);
                if (this.gridTable != null)
                {
                    try
                    {
                        // The relation needs a non-null primary key on the master column and a
                        // non-null key on the detail column. Adding the relation also creates a
                        // unique constraint on the parent and a foreign key on the child.
                        this.sequenceTable.Columns[StringTable.StringPool.GetString(23601)].AllowDBNull = false;
                        this.sequenceTable.PrimaryKey = new DataColumn[1]
                        {
                            this.sequenceTable.Columns[StringTable.StringPool.GetString(23601)]
                        };
                        this.gridTable.Columns[StringTable.StringPool.GetString(23601)].AllowDBNull = false;
                        this.masterDetailRelation = new DataRelation(StringTable.StringPool.GetString(1540418), this.sequenceTable.Columns[StringTable.StringPool.GetString(23601)], this.gridTable.Columns[StringTable.StringPool.GetString(23601)]);
                        // Relations.Add throws when master keys repeat or when a grid row's key
                        // has no matching master row. That exception is caught just below.
                        ds.Relations.Add(this.masterDetailRelation);
                    }
                    catch (Exception ex)
                    {
                        // The error shows the exception message and, when present, the inner
                        // exception message. It then disables bleuButton, accepts pending changes
                        // and returns, skipping detailTable, the combo setup, binding, the
                        // customizer and the tunnel command.
                        Dialogs.Stop(StringTable.StringPool.GetString(1071860) + ex.Message + (ex.InnerException != null ? StringTable.StringPool.GetString(5503) + ex.InnerException.Message : ""));
                        this.bleuButton.Enabled = false;
                        ds.AcceptChanges();
                        return;
                    }
                    // detailBindingSource uses the master BindingSource as its DataSource and the
                    // relation name as its DataMember. The grid therefore shows only the child
                    // rows of the current master row and follows it as the master position moves.
                    this.bindingSource = new BindingSource();
                    this.detailBindingSource = new BindingSource();
                    this.bindingSource.DataSource = this.masterDetailRelation.DataSet;
                    this.bindingSource.DataMember = this.masterDetailRelation.ParentTable.TableName;
                    this.detailBindingSource.DataSource = this.bindingSource;
                    this.detailBindingSource.DataMember = this.masterDetailRelation.RelationName;
                }
                else
                {
                    // With no grid table, no relation exists, and sequenceTable is bound directly
                    // by table name.
                    this.bindingSource = new BindingSource();
                    this.bindingSource.DataSource = ds;
                    this.bindingSource.DataMember = this.sequenceTable.TableName;
                }
                this.actionsPanel.BackColor = Globals.FormBackColorValue;
                this.runButton.Tooltip = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(21378), StringTable.StringPool.GetString(674097), StringTable.StringPool.GetString(21363));
                this.resetButton.Tooltip = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1413756), StringTable.StringPool.GetString(1413769), StringTable.StringPool.GetString(1413786));
                this.applyButton.Tooltip = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(21518), StringTable.StringPool.GetString(577044), StringTable.StringPool.GetString(577057));
                this.refreshButton.Tooltip = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(577072), StringTable.StringPool.GetString(577093), StringTable.StringPool.GetString(577118));
                // Several controls are shown only for kind V. Three of them also need
                // Globals.IsFreedelityAvailable.
                this.checkBoxMatched.Visible = this.sequenceKind == SequencesEnum.V;
                this.discountCheckBox.Visible = this.sequenceKind == SequencesEnum.V;
                this.sortDescendingCheckBox.Visible = (this.sequenceKind == SequencesEnum.V && Globals.IsFreedelityAvailable);
                this.filterLabel.Visible = (this.sequenceKind == SequencesEnum.V && Globals.IsFreedelityAvailable);
                this.filterTextBox.Visible = (this.sequenceKind == SequencesEnum.V && Globals.IsFreedelityAvailable);
                this.directoryTextBox.DialogPrompt = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1540469), StringTable.StringPool.GetString(1540522), StringTable.StringPool.GetString(1540563));
                this.limitLabel.Visible = this.sequenceKind == SequencesEnum.V;
                this.indexInput.Visible = this.sequenceKind == SequencesEnum.V;
                this.limitNoteLabel.Visible = Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193));
                this.lFormulaTextBox.Visible = Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193));
                // Auto-close and auto-print stay disabled below version number 860.
                this.autoCloseCheckBox.Enabled = Globals.VersionNumber >= 860;
                this.autoPrintCheckBox.Enabled = Globals.VersionNumber >= 860;
                // The extra combo is filled only for kind V, version 860 or later, no tunnel
                // instance and the license flag set. It starts with an empty item, then adds each
                // key matched by the pooled filter on sequenceTable, using the key as both text
                // and value.
                if (Globals.VersionNumber >= 860 && this.sequenceKind == SequencesEnum.V && Globals.TunnelInstance == null)
                {
                    if (Globals.LicenseFileFlag)
                    {
                        this.filterNoteLabel.Visible = true;
                        this.comboBoxExtra.Visible = true;
                        BindingList<TorlevikComboItem> codeItems = new BindingList<TorlevikComboItem>();
                        codeItems.Add(new TorlevikComboItem("", ""));
                        foreach (DataRow dataRow in this.sequenceTable.Select(StringTable.StringPool.GetString(1540618)))
                        {
                            codeItems.Add(new TorlevikComboItem(dataRow[StringTable.StringPool.GetString(23601)].ToString(), dataRow[StringTable.StringPool.GetString(23601)].ToString()));
                        }
                        this.comboBoxExtra.ValueMember = StringTable.StringPool.GetString(9708);
                        this.comboBoxExtra.DisplayMember = StringTable.StringPool.GetString(9685);
                        this.comboBoxExtra.DataSource = codeItems;
                        this.comboBoxExtra.Source = StringTable.StringPool.GetString(219657);
                    }
                }
            }
            // Accepting changes here turns the clamped values, zeroed columns, filled descriptions
            // and inserted blank rows into original values. RowState and GetChanges no longer
            // report them as user edits.
            ds.AcceptChanges();
            // Tables 1 and 2 feed the filter and secondary combos, both using the same pooled
            // value and display member names.
            this.detailTable = ds.Tables[1];
            this.filterComboBox.ValueMember = StringTable.StringPool.GetString(4610);
            this.filterComboBox.DisplayMember = StringTable.StringPool.GetString(17453);
            this.filterComboBox.DataSource = this.detailTable;
            this.lookupTable = ds.Tables[2];
            this.comboBoxSecondary.ValueMember = StringTable.StringPool.GetString(4610);
            this.comboBoxSecondary.DisplayMember = StringTable.StringPool.GetString(17453);
            this.comboBoxSecondary.DataSource = this.lookupTable;
            if (this.sequenceKind == SequencesEnum.C)
            {
                List<TorlevikComboItem> mercatorComboItemList = new List<TorlevikComboItem>();
                // Each comma-split item gets a 1-based short value from Convert.ToInt16(Count +
                // 1). For example, a list "a,b,c" yields values 1, 2 and 3.
                foreach (string text in _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1540631), StringTable.StringPool.GetString(1540674), StringTable.StringPool.GetString(1540719)).Split(','))
                {
                    mercatorComboItemList.Add(new TorlevikComboItem(text, Convert.ToInt16(mercatorComboItemList.Count + 1)));
                }
                this.comboBoxPrimary.DisplayMember = StringTable.StringPool.GetString(9685);
                this.comboBoxPrimary.ValueMember = StringTable.StringPool.GetString(10197);
                this.comboBoxPrimary.DataSource = mercatorComboItemList;
                mercatorComboItemList = new List<TorlevikComboItem>();
                foreach (string text in _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1540768), StringTable.StringPool.GetString(1540825), StringTable.StringPool.GetString(1540888)).Split(','))
                {
                    mercatorComboItemList.Add(new TorlevikComboItem(text, Convert.ToInt16(mercatorComboItemList.Count + 1)));
                }
                // These two items drop their first character through Substring(1) and take fixed
                // values 4 and 5. They follow on without a gap or clash only when the split list
                // above gives exactly three items.
                mercatorComboItemList.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1540941), StringTable.StringPool.GetString(1540998), StringTable.StringPool.GetString(1541055)).Substring(1), (short)4));
                mercatorComboItemList.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1541098), StringTable.StringPool.GetString(1541127), StringTable.StringPool.GetString(1541168)).Substring(1), (short)5));
                // Value 6 is offered only from version number 850.
                if (Globals.VersionNumber >= 850)
                {
                    mercatorComboItemList.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1541193), StringTable.StringPool.GetString(1541232), StringTable.StringPool.GetString(1541269)), (short)6));
                }
                this.typeComboBox.DisplayMember = StringTable.StringPool.GetString(9685);
                this.typeComboBox.ValueMember = StringTable.StringPool.GetString(10197);
                this.typeComboBox.DataSource = mercatorComboItemList;
                mercatorComboItemList = new List<TorlevikComboItem>();
                // The item values use the same numeric type as the bound column, byte or short.
                // ValueMember switches to the matching property so the selected value has that
                // column's type.
                if (this.sequenceTable.Columns[StringTable.StringPool.GetString(1541300)].DataType == typeof(byte))
                {
                    mercatorComboItemList.Add(new TorlevikComboItem("", (byte)0));
                    mercatorComboItemList.Add(new TorlevikComboItem(MercatorController.xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(29574), 1, Globals.Langue), (byte)1));
                    mercatorComboItemList.Add(new TorlevikComboItem(MercatorController.xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(29574), 2, Globals.Langue), (byte)2));
                    this.comboBoxHidden.ValueMember = StringTable.StringPool.GetString(703053);
                }
                else
                {
                    mercatorComboItemList.Add(new TorlevikComboItem("", (short)0));
                    mercatorComboItemList.Add(new TorlevikComboItem(MercatorController.xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(29574), 1, Globals.Langue), (short)1));
                    mercatorComboItemList.Add(new TorlevikComboItem(MercatorController.xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(29574), 2, Globals.Langue), (short)2));
                    this.comboBoxHidden.ValueMember = StringTable.StringPool.GetString(10197);
                }
                this.comboBoxHidden.DisplayMember = StringTable.StringPool.GetString(9685);
                this.comboBoxHidden.DataSource = mercatorComboItemList;
                mercatorComboItemList = new List<TorlevikComboItem>();
                if (this.sequenceTable.Columns[StringTable.StringPool.GetString(1541321)].DataType == typeof(byte))
                {
                    mercatorComboItemList.Add(new TorlevikComboItem("", (byte)0));
                    mercatorComboItemList.Add(new TorlevikComboItem(MercatorController.xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(29574), 1, Globals.Langue), (byte)1));
                    mercatorComboItemList.Add(new TorlevikComboItem(MercatorController.xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(29574), 2, Globals.Langue), (byte)2));
                    this.comboBoxAltPrimary.ValueMember = StringTable.StringPool.GetString(703053);
                }
                else
                {
                    mercatorComboItemList.Add(new TorlevikComboItem("", (short)0));
                    mercatorComboItemList.Add(new TorlevikComboItem(MercatorController.xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(29574), 1, Globals.Langue), (short)1));
                    mercatorComboItemList.Add(new TorlevikComboItem(MercatorController.xFunctions.xLibTypeDoc(StringTable.StringPool.GetString(29574), 2, Globals.Langue), (short)2));
                    this.comboBoxAltPrimary.ValueMember = StringTable.StringPool.GetString(10197);
                }
                this.comboBoxAltPrimary.DisplayMember = StringTable.StringPool.GetString(9685);
                this.comboBoxAltPrimary.DataSource = mercatorComboItemList;
                // comboBoxAltPrimary is placed exactly over comboBoxHidden, so both occupy the
                // same spot on the form.
                this.comboBoxAltPrimary.Location = this.comboBoxHidden.Location;
                // This list uses Api.Iif_langue with four language texts and a pooled prefix.
                // Unlike the other combos, its values are zero-based: a list "x,y,z" gives 0, 1
                // and 2.
                string s5 = StringTable.StringPool.GetString(1283) + Api.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1170756), StringTable.StringPool.GetString(1170859), StringTable.StringPool.GetString(1170954), StringTable.StringPool.GetString(1171061));
                mercatorComboItemList = new List<TorlevikComboItem>();
                if (this.sequenceTable.Columns[StringTable.StringPool.GetString(1541342)].DataType == typeof(byte))
                {
                    foreach (string text in s5.Split(','))
                    {
                        mercatorComboItemList.Add(new TorlevikComboItem(text, (byte)mercatorComboItemList.Count));
                    }
                    this.comboBoxLocked.ValueMember = StringTable.StringPool.GetString(703053);
                }
                else
                {
                    foreach (string text in s5.Split(','))
                    {
                        mercatorComboItemList.Add(new TorlevikComboItem(text, (short)mercatorComboItemList.Count));
                    }
                    this.comboBoxLocked.ValueMember = StringTable.StringPool.GetString(10197);
                }
                this.comboBoxLocked.DisplayMember = StringTable.StringPool.GetString(9685);
                this.comboBoxLocked.DataSource = mercatorComboItemList;
                mercatorComboItemList = new List<TorlevikComboItem>();
                if (this.sequenceTable.Columns[StringTable.StringPool.GetString(1541363)].DataType == typeof(byte))
                {
                    foreach (string text in s5.Split(','))
                    {
                        mercatorComboItemList.Add(new TorlevikComboItem(text, (byte)mercatorComboItemList.Count));
                    }
                    this.comboBoxAltEnabled.ValueMember = StringTable.StringPool.GetString(703053);
                }
                else
                {
                    foreach (string text in s5.Split(','))
                    {
                        mercatorComboItemList.Add(new TorlevikComboItem(text, (short)mercatorComboItemList.Count));
                    }
                    this.comboBoxAltEnabled.ValueMember = StringTable.StringPool.GetString(10197);
                }
                this.comboBoxAltEnabled.DisplayMember = StringTable.StringPool.GetString(9685);
                this.comboBoxAltEnabled.DataSource = mercatorComboItemList;
                // comboBoxAltEnabled is likewise placed over comboBoxLocked.
                this.comboBoxAltEnabled.Location = this.comboBoxLocked.Location;
                mercatorComboItemList = new List<TorlevikComboItem>();
                // Alignment items are numbered from 1, like the primary combo.
                foreach (string text in _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1541384), StringTable.StringPool.GetString(1541564), StringTable.StringPool.GetString(1541756)).Split(','))
                {
                    mercatorComboItemList.Add(new TorlevikComboItem(text, Convert.ToInt16(mercatorComboItemList.Count + 1)));
                }
                this.alignmentComboBox.DisplayMember = StringTable.StringPool.GetString(9685);
                this.alignmentComboBox.ValueMember = StringTable.StringPool.GetString(10197);
                this.alignmentComboBox.DataSource = mercatorComboItemList;
            }
            else
            {
                // When the column is absent, the purge box is disabled and its Source emptied.
                // When the column exists, the option flag decides whether the box is enabled.
                if (!this.sequenceTable.Columns.Contains(StringTable.StringPool.GetString(209271)))
                {
                    this.historyPurgeCheckBox.Enabled = false;
                    this.historyPurgeCheckBox.Source = "";
                }
                else
                {
                    this.historyPurgeCheckBox.Enabled = Globals.OptionsValue.Contains(StringTable.StringPool.GetString(209253));
                }
                if (!this.sequenceTable.Columns.Contains(StringTable.StringPool.GetString(1337877)))
                {
                    this.historyPathTextBox.Enabled = false;
                    this.historyPathTextBox.Source = "";
                }
                // Kind V targets the CLI signature. Kinds A and P target FOU.
                if (this.sequenceKind == SequencesEnum.V)
                {
                    this.scheduleTargetTextBox.TargetSig = _SigEnum.CLI;
                }
                else
                {
                    this.scheduleTargetTextBox.TargetSig = _SigEnum.FOU;
                }
                this.scheduleModeComboBox.DisplayMember = StringTable.StringPool.GetString(71970);
                this.scheduleModeComboBox.ValueMember = StringTable.StringPool.GetString(9782);
                // The sort combo gets a Copy of parentTable, not the table itself. Two controls
                // bound to the same list share one position through the BindingContext, so a
                // shared source would make one combo's selection move the other.
                this.scheduleModeComboBox.DataSource = this.parentTable;
                this.sortComboBox.DisplayMember = StringTable.StringPool.GetString(71970);
                this.sortComboBox.ValueMember = StringTable.StringPool.GetString(9782);
                this.sortComboBox.DataSource = this.parentTable.Copy();
                this.amountRadioButton.ForeColor = this.checkBoxAllowed.ForeColor;
                this.radioButtonSecond.ForeColor = this.checkBoxAllowed.ForeColor;
                this.dailyRadioButton.ForeColor = this.checkBoxAllowed.ForeColor;
                this.radioButtonSecond.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(847211), StringTable.StringPool.GetString(847222), StringTable.StringPool.GetString(847211));
                this.dailyRadioButton.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1541896), StringTable.StringPool.GetString(1541905), StringTable.StringPool.GetString(1541912));
                // The parent list gains an extra pooled item when the option is present. The same
                // option also enables checkBoxTargetA and the encoding note further down.
                string s1 = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(721221), StringTable.StringPool.GetString(721312), StringTable.StringPool.GetString(721405)) + (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(215610)) ? StringTable.StringPool.GetString(957909) : "");
                List<TorlevikComboItem> mercatorComboItemList1 = new List<TorlevikComboItem>();
                foreach (string text in s1.Split(','))
                {
                    // Parent items are numbered from 1 as shorts, so an extra item, when present,
                    // simply takes the next number.
                    mercatorComboItemList1.Add(new TorlevikComboItem(text, (short)(mercatorComboItemList1.Count + 1)));
                }
                this.parentComboBox.ValueMember = StringTable.StringPool.GetString(10197);
                this.parentComboBox.DisplayMember = StringTable.StringPool.GetString(9685);
                this.parentComboBox.DataSource = mercatorComboItemList1;
                string s2 = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1541921), StringTable.StringPool.GetString(1542018), StringTable.StringPool.GetString(1542143));
                List<TorlevikComboItem> mercatorComboItemList2 = new List<TorlevikComboItem>();
                // The path combo follows the type of the column clamped to at least 1 earlier,
                // with values starting at 1 in either byte or short form.
                if (this.sequenceTable.Columns[StringTable.StringPool.GetString(265654)].DataType == typeof(byte))
                {
                    foreach (string text in s2.Split(','))
                    {
                        mercatorComboItemList2.Add(new TorlevikComboItem(text, (byte)(mercatorComboItemList2.Count + 1)));
                    }
                    this.pathComboBox.ValueMember = StringTable.StringPool.GetString(703053);
                }
                else
                {
                    foreach (string text in s2.Split(','))
                    {
                        mercatorComboItemList2.Add(new TorlevikComboItem(text, (short)(mercatorComboItemList2.Count + 1)));
                    }
                    this.pathComboBox.ValueMember = StringTable.StringPool.GetString(10197);
                }
                this.pathComboBox.DisplayMember = StringTable.StringPool.GetString(9685);
                this.pathComboBox.DataSource = mercatorComboItemList2;
                this.checkBoxTargetA.Enabled = Globals.OptionsValue.Contains(StringTable.StringPool.GetString(215610));
                this.encodingNoteLabel.Enabled = Globals.OptionsValue.Contains(StringTable.StringPool.GetString(215610));
                // Kind P hides the schedule, rate and encoding controls and shifts
                // scheduleEndCheckBox into the skip box's slot. It also removes the actions tab,
                // which other kinds lose only when no accounting is available.
                if (this.sequenceKind == SequencesEnum.P)
                {
                    this.scheduleTargetLabel.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1542234), StringTable.StringPool.GetString(1542255), StringTable.StringPool.GetString(1542280));
                    this.scheduleModeComboBox.Visible = false;
                    this.sortComboBox.Visible = false;
                    this.sortLabel.Visible = false;
                    this.rateLabel.Visible = false;
                    this.amountRadioButton.Visible = false;
                    this.radioButtonSecond.Visible = false;
                    this.dailyRadioButton.Visible = false;
                    this.amountInput.Visible = false;
                    this.scheduleSkipCheckBox.Visible = false;
                    this.scheduleStartCheckBox.Visible = false;
                    this.encodingLabel.Visible = false;
                    this.roundingCheckBox.Visible = false;
                    this.scheduleEndCheckBox.Left = this.scheduleSkipCheckBox.Left;
                    this.tabControl.TabPages.Remove(this.actionsTabPage);
                }
                else if (!Globals.AnyComptaAvailable)
                {
                    this.tabControl.TabPages.Remove(this.actionsTabPage);
                }
                if (this.gridTable != null)
                {
                    // Turning off AutoGenerateColumns limits the grid to the five columns added
                    // here, even though the bound table may hold more.
                    this.dataGrid.AutoGenerateColumns = false;
                    this.dataGrid.AllowUserToAddRows = true;
                    this.dataGrid.AllowFilter = false;
                    this.dataGrid.DataSource = this.detailBindingSource;
                    DataGridViewComboBoxExColumn viewComboBoxExColumn = new DataGridViewComboBoxExColumn();
                    viewComboBoxExColumn.DropDownStyle = ComboBoxStyle.DropDownList;
                    viewComboBoxExColumn.Name = StringTable.StringPool.GetString(74378);
                    viewComboBoxExColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1542299), StringTable.StringPool.GetString(1542326), StringTable.StringPool.GetString(1542351));
                    viewComboBoxExColumn.DataPropertyName = StringTable.StringPool.GetString(74378);
                    // The grid's combo column also gets its own copy of parentTable, so its lists
                    // do not share a position with the schedule mode combo.
                    viewComboBoxExColumn.DataSource = this.parentTable.Copy();
                    viewComboBoxExColumn.DisplayMember = StringTable.StringPool.GetString(71970);
                    viewComboBoxExColumn.ValueMember = StringTable.StringPool.GetString(9782);
                    viewComboBoxExColumn.Width = 180;
                    this.dataGrid.Columns.Add((DataGridViewColumn)viewComboBoxExColumn);
                    DataGridViewUpperCaseTextBoxColumn view2 = new DataGridViewUpperCaseTextBoxColumn();
                    view2.Name = StringTable.StringPool.GetString(27826);
                    view2.HeaderText = Api.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(318576), StringTable.StringPool.GetString(318591), StringTable.StringPool.GetString(318608));
                    view2.Width = 75;
                    view2.DataPropertyName = StringTable.StringPool.GetString(27826);
                    this.dataGrid.Columns.Add((DataGridViewColumn)view2);
                    this.dataGrid.Columns.Add(StringTable.StringPool.GetString(71970), Api.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(703296), StringTable.StringPool.GetString(670392), StringTable.StringPool.GetString(353387)));
                    this.dataGrid.Columns[StringTable.StringPool.GetString(71970)].DataPropertyName = StringTable.StringPool.GetString(71970);
                    this.dataGrid.Columns[StringTable.StringPool.GetString(71970)].Width = 210;
                    // The description column is read-only because its text comes from the lookup
                    // during load, not from typing.
                    this.dataGrid.Columns[StringTable.StringPool.GetString(71970)].ReadOnly = true;
                    this.dataGrid.Columns.Add(StringTable.StringPool.GetString(23601), StringTable.StringPool.GetString(23601));
                    this.dataGrid.Columns[StringTable.StringPool.GetString(23601)].DataPropertyName = StringTable.StringPool.GetString(23601);
                    // The key column linking each grid row to its master row and the id column are
                    // bound but hidden.
                    this.dataGrid.Columns[StringTable.StringPool.GetString(23601)].Visible = false;
                    this.dataGrid.Columns.Add(StringTable.StringPool.GetString(4610), StringTable.StringPool.GetString(4610));
                    this.dataGrid.Columns[StringTable.StringPool.GetString(4610)].DataPropertyName = StringTable.StringPool.GetString(4610);
                    this.dataGrid.Columns[StringTable.StringPool.GetString(4610)].Visible = false;
                    // New rows get their defaults from OnUserAddedRow, and value changes,
                    // validation and binding errors go to the handlers wired here.
                    this.dataGrid.DefaultValuesNeeded += new DataGridViewRowEventHandler(this.OnUserAddedRow);
                    this.dataGrid.CellValueChanged += new DataGridViewCellEventHandler(this.OnGridCellEnter);
                    this.dataGrid.CellValidated += new DataGridViewCellEventHandler(this.ValidateCellValue);
                    this.dataGrid.DataError += new DataGridViewDataErrorEventHandler(this.OnDataError);
                }
            }
            // Tab controls are bound and the row state refreshed only when at least one sequence
            // exists. With no rows, the bindings are cleared and closeButton is disabled.
            if (this.sequenceTable.Rows.Count > 0)
            {
                this.BindTabControls();
                this.RefreshRowState();
            }
            else
            {
                this.ClearBindings();
                this.closeButton.Enabled = false;
            }
            if (this.sequenceKind != SequencesEnum.C)
            {
                if (!this.sequenceTable.Columns.Contains(StringTable.StringPool.GetString(1337877)))
                    this.historyPathTextBox.Enabled = false;
                // qFormulaTextBox is disabled when the billing engine's line field list contains
                // the pooled key. Kind V checks EngineBillingV and every other non-C kind checks
                // EngineBillingA.
                if ((this.sequenceKind == SequencesEnum.V && Globals.EngineBillingV.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(148797))) || (this.sequenceKind != SequencesEnum.V && Globals.EngineBillingA.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(148797))))
                    this.qFormulaTextBox.Enabled = false;
            }
            // The form-load customizer runs after every table, binding and combo is set, so it
            // sees, and can override, the finished form.
            if (this.customizer != null && this.customizer is IFormLoadCustomizer)
            {
                IFormLoadCustomizer mainCustomizer = (IFormLoadCustomizer)this.customizer;
                mainCustomizer.FormLoadCustomize(this);
            }
            if (Globals.TunnelInstance != null)
            {
                string command = StringTable.StringPool.GetString(1542378);
                // UseBeginInvoke is set before DoCmd so that the tunnel runs the pooled command
                // with BeginInvoke.
                Globals.TunnelInstance.UseBeginInvoke = true;
                Globals.TunnelInstance.DoCmd(command);
            }
        }
    }
}

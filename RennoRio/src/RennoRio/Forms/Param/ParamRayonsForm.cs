/*
 * Edits the tlmp records in a grid. The constructor runs a select, which a plug-in object loaded
 * by reflection may rewrite, adds label columns from Globals.ExternalGenTable, and creates grid
 * columns only for the fields the result contains. CellValueChanged marks a rubcom or rurcom cell
 * as changed, and CellValidated then resolves it to a code and label, through the GEN Sig search
 * or through ExternalGenTable with a pick list when several rows match. Removing a row records its
 * IdLmp. The save handler deletes those ids and upserts each added or modified row with a
 * non-blank lmp, all in one transaction. DataIsChanged drives the prompt on closing, and a flag
 * set after a successful save suppresses that prompt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using RennoRio.ICustomizers;
using RennoRio.Sig;
using RennoRio.Validators;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Implements IExternalForm through explicit members that forward to the Form's own Close and
    /// Name.
    /// </summary>
    public class ParamRayonsForm : BaseForm, IExternalForm
    {
        #region Private Members

        /// <summary>
        /// IdLmp values of rows that refreshBi removed after they had been saved. The save deletes
        /// them first inside its transaction, and a non-empty list alone makes DataIsChanged report
        /// a change.
        /// </summary>
        private List<String> _lstDeletedRayons = new List<String>();
        /// <summary>
        /// Set only after a successful commit. DataIsChanged then returns false, so the close that
        /// follows skips the unsaved-changes prompt even though the saved rows keep their Added or
        /// Modified state.
        /// </summary>
        private Boolean _fIgnoreDelete = false;
        /// <summary>
        /// True when a rubcom cell changed since its last validation. CellValidated runs the code
        /// lookup only while this is set, then clears it.
        /// </summary>
        private Boolean _fIgnoreRubCom = false;
        /// <summary>
        /// Same role as the rubcom flag, for rurcom cells.
        /// </summary>
        private Boolean _fIgnoreRubRur = false;
        private IContainer components;
        private BleuPro bottomPanel;
        private ButtonXPro refreshBt;
        private ButtonItemPro refreshBi;
        private ButtonItemPro dupBi;
        private ButtonXPro deleteBt;
        private ButtonXPro saveBt;
        private DataGridViewXPro dataGridViewPro;
        /// <summary>
        /// Plug-in object created by reflection from the Mercator plug-in path, or null. As a field
        /// initializer it exists before the constructor body runs, so the query rewrite there can
        /// use it. The form tests it against four interfaces and calls each one only when the
        /// object implements it.
        /// </summary>
        private object _oCustomizer = _Divers.InstanciateObjectWithReflection(_Divers.GetMercatorPluginPath(), new StringBuilder("MercatorCustomizer.Form.Param.TableRayons").ToString());

        #endregion Private Members

        #region Constructor

        /// <summary>
        /// Builds and runs the select, then creates grid columns from what the result holds. The
        /// order matters: column creation tests the DataTable for librub, librur, printRay and the
        /// lib columns, so the data must be loaded and extended first.
        /// </summary>
        public ParamRayonsForm()
            : base()
        {
            InitializeComponent();

            // The minimum size is applied only outside design mode.
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new System.Drawing.Size(433, 410);
            }
            this.Text = _Divers.Iif_langue(Globals.Langue, "Liste des LMP", "List of LMP", "Lista de LMP");

            StringBuilder q = new StringBuilder();

            // The Selnora option switches the source columns. The code columns and lib columns start
            // empty here and may be changed by the plug-in's StringUpdate.
            if (Globals.OptionsValue.IndexOf("Selnora") > -1)
                q.Append("SELECT shr_code AS code, shr_lib AS lib, '' AS rubcom, '' AS rublib, '' AS rurcom, '' AS rurlib");
            else
                q.Append("SELECT scom_code AS code, scom_lib AS lib, '' AS rubcom, '' AS rublib, '' AS rurcom, '' AS rurlib");

#pragma warning disable 219
            // Adds one empty lib column per ApiLangues value, as ", '' AS libX" for a value X. The
            // same names are reused for the per-language grid columns and for the SET and INSERT
            // lists built on save.
            foreach (ApiLangues i in Enum.GetValues(typeof(ApiLangues)))
            {
                q.AppendFormat(", '' AS lib{0}", i);

            }
#pragma warning restore 219

            q.Append(" FROM tscom WHERE 1 = 1");

            String s = q.ToString();

            IStringUpdater customizer;

            // Only a customizer implementing IStringUpdater may rewrite the query; otherwise the
            // base text is sent unchanged.
            if (_oCustomizer != null && _oCustomizer is IStringUpdater)
            {
                customizer = (IStringUpdater)_oCustomizer;
                s = customizer.StringUpdate(s);
            }

            DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, s);

            // A null DataSet disables the grid and the button panel and returns before any column
            // or handler is set up, so the form opens empty and nothing can be saved from it.
            if (ds == null)
            {
                bottomPanel.Enabled = false;
                dataGridViewPro.Enabled = false;
                return;
            }

            Api.TrimEndDataSet(ds);

            // librub and librur are added only when Selnora is off and ExternalGenTable is loaded.
            // Their presence later decides whether the rubcom and rurcom grid columns are created
            // at all.
            if (Globals.OptionsValue.IndexOf("Selnora") == -1 && Globals.ExternalGenTable != null)
            {
                DataColumn dcLibRub = ds.Tables[0].Columns.Add("librub", typeof(string));
                ds.Tables[0].Columns.Add("librur", typeof(string));

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // The code goes through Api.UnquoteSql before being placed in the filter. The
                    // first match wins: a code found twice shows the first row's lib, and an
                    // unknown code gives an empty label.
                    DataRow[] dra = Globals.ExternalGenTable.Select(string.Format("code = '{0}'", MercatorApi.Api.UnquoteSql(dr["rubcom"].ToString())));
                    dr["librub"] = (dra.Length > 0 ? dra[0]["lib"] : "");

                    // For MSHOP and MREST the librur column exists but stays null, and its grid
                    // column is not created further down.
                    if (Globals.ApplicationKind != MercatorAppl.MSHOP && Globals.ApplicationKind != MercatorAppl.MREST)
                    {
                        dra = Globals.ExternalGenTable.Select(string.Format("code = '{0}'", MercatorApi.Api.UnquoteSql(dr["rurcom"].ToString())));
                        dr["librur"] = (dra.Length > 0 ? dra[0]["lib"] : "");
                    }
                }
            }

            // Marks every row Unchanged, so the labels just filled in are not seen as edits by
            // DataIsChanged and are not saved.
            ds.Tables[0].AcceptChanges();

            // With auto-generation off, only the columns added below appear; other result columns
            // such as code and lib stay in the DataTable but are not shown.
            dataGridViewPro.AutoGenerateColumns = false;
            // Overrides the designer's false, so the grid shows a placeholder new row; the bound
            // check in refreshBi_Execute keeps that row from being removed as a table row.
            dataGridViewPro.AllowUserToAddRows = true;
            dataGridViewPro.AllowFilter = false;
            dataGridViewPro.DataSource = ds.Tables[0];

            DataGridViewTextBoxColumn tbcRayon = new DataGridViewTextBoxColumn();
            tbcRayon.Name = "lmp";
            tbcRayon.HeaderText = _Divers.Iif_langue(Globals.Langue, "Le Magasin Parle", "Magazine Talk", "Tienda habla");
            tbcRayon.Width = 150;
            tbcRayon.DataPropertyName = "lmp";
            // The length limit comes from lmp_length in the first row of the second result table.
            // The query as finally sent must return that table with at least one row, or this
            // indexing throws.
            tbcRayon.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["lmp_length"]);
            tbcRayon.SortMode = DataGridViewColumnSortMode.NotSortable;
            int rayonColIdx = dataGridViewPro.Columns.Add(tbcRayon);

#pragma warning disable 219
            foreach (ApiLangues i in Enum.GetValues(typeof(ApiLangues)))
            {
                // A per-language column is shown only if the result still has lib<language>. Its
                // length limit is read from lib_length<language> in the same second table.
                if (ds.Tables[0].Columns.Contains("lib" + i.ToString()))
                {
                    DataGridViewTextBoxColumn tb = new DataGridViewTextBoxColumn();
                    tb.Name = "lib" + i.ToString();
                    tb.HeaderText = _Divers.Iif_langue(Globals.Langue, "Le Magasin Parle", "Magazine Talk", "Tienda habla") + " " + i.ToString();
                    tb.Width = 150;
                    tb.DataPropertyName = "lib" + i.ToString();
                    tb.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["lib_length" + i.ToString()]);
                    tb.SortMode = DataGridViewColumnSortMode.NotSortable;
                    int libColIdx = dataGridViewPro.Columns.Add(tb);
                }
            }
#pragma warning restore 219

            // champ rubrique commerciale
            if (ds.Tables[0].Columns.Contains("rubcom"))
            {
                // champ rubrique commerciale
                if (ds.Tables[0].Columns.Contains("librub"))
                {
                    // Number-only code column. An edit here raises CellValueChanged and then
                    // CellValidated, which resolve the code and fill the grey read-only librub
                    // label beside it.
                    DataGridViewNumOnlyTextBoxColumn tbcRubcom = new DataGridViewNumOnlyTextBoxColumn();
                    tbcRubcom.Name = "rubcom";
                    tbcRubcom.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code rubrique", "Section code", "Código de la Sección");
                    tbcRubcom.Width = 90;
                    tbcRubcom.DataPropertyName = "rubcom";
                    tbcRubcom.SortMode = DataGridViewColumnSortMode.NotSortable;
                    int cmpColIdx = dataGridViewPro.Columns.Add(tbcRubcom);

                    //champ libelle
                    int poiColIdx = dataGridViewPro.Columns.Add("librub", "");
                    dataGridViewPro.Columns["librub"].DataPropertyName = "librub";
                    dataGridViewPro.Columns["librub"].ReadOnly = true;
                    dataGridViewPro.Columns["librub"].SortMode = DataGridViewColumnSortMode.NotSortable;
                    dataGridViewPro.Columns["librub"].Width = 150;
                    dataGridViewPro.Columns["librub"].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
                }
            }

            // champ rayon commercial
            if (ds.Tables[0].Columns.Contains("rurcom"))
            {
                // Shown only when librur exists and the application is neither MSHOP nor MREST,
                // matching the rule used when the labels were filled.
                if (ds.Tables[0].Columns.Contains("librur") && Globals.ApplicationKind != MercatorAppl.MSHOP && Globals.ApplicationKind != MercatorAppl.MREST)
                {
                    // champ rayon commercial
                    DataGridViewNumOnlyTextBoxColumn tbcRurcom = new DataGridViewNumOnlyTextBoxColumn();
                    tbcRurcom.Name = "rurcom";
                    tbcRurcom.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code rayon", "Shelf code", "Código de la Sección");
                    tbcRurcom.Width = 90;
                    tbcRurcom.DataPropertyName = "rurcom";
                    tbcRurcom.SortMode = DataGridViewColumnSortMode.NotSortable;
                    int rurColIdx = dataGridViewPro.Columns.Add(tbcRurcom);

                    //champ libelle
                    int poiColIdx = dataGridViewPro.Columns.Add("librur", "");
                    dataGridViewPro.Columns["librur"].DataPropertyName = "librur";
                    dataGridViewPro.Columns["librur"].ReadOnly = true;
                    dataGridViewPro.Columns["librur"].SortMode = DataGridViewColumnSortMode.NotSortable;
                    dataGridViewPro.Columns["librur"].Width = 150;
                    dataGridViewPro.Columns["librur"].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
                }
            }

            // Width column bound to larg, displayed with no decimals (n0); on save a null larg is
            // sent as 0.
            DataGridViewDoubleTextBoxColumn tbcLarg = new DataGridViewDoubleTextBoxColumn();
            tbcLarg.Name = "larg";
            tbcLarg.HeaderText = _Divers.Iif_langue(Globals.Langue, "Largeur (cm)", "Width", "Ancho");
            tbcLarg.Width = 45;
            tbcLarg.DisplayFormat = "n0";
            tbcLarg.DataPropertyName = "larg";
            tbcLarg.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            tbcLarg.SortMode = DataGridViewColumnSortMode.NotSortable;
            tbcLarg.Increment = 0;
            int largColIdx = dataGridViewPro.Columns.Add(tbcLarg);

            // The print flag column appears only when the result has printRay; DefaultValuesNeeded
            // gives new grid rows false.
            if (ds.Tables[0].Columns.Contains("printRay"))
            {
                Dialogs2.CheckBoxColumn tbcPrint = new Dialogs2.CheckBoxColumn();
                tbcPrint.Name = "printRay";
                tbcPrint.HeaderText = "Print Rayons";
                tbcPrint.CheckValueChecked = true;
                tbcPrint.CheckValueUnchecked = false;
                tbcPrint.DataPropertyName = "printRay";
                tbcPrint.Width = 30;
                tbcPrint.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                int rzline = dataGridViewPro.Columns.Add(tbcPrint);
            }

            // Hidden column bound to IdLmp, the row key used for deletes and for the upsert. Rows
            // without one get a fresh id from Api.Ident on save.
            int IdLmpColIndex = dataGridViewPro.Columns.Add("IdLmp", "IdLmp");
            dataGridViewPro.Columns["IdLmp"].DataPropertyName = "IdLmp";
            dataGridViewPro.Columns["IdLmp"].Visible = false;


            // Handlers are attached after binding and column setup; when the select fails, the
            // early return above leaves them unattached.
            dataGridViewPro.CellValueChanged += new DataGridViewCellEventHandler(dataGridViewPro_CellValueChanged);
            dataGridViewPro.CellValidated += new DataGridViewCellEventHandler(dataGridViewPro_CellValidated);
            dataGridViewPro.DefaultValuesNeeded += new DataGridViewRowEventHandler(dataGridViewPro_DefaultValuesNeeded);


            _Divers.FitFormToGridWidth(this, dataGridViewPro);
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Returns the grid control itself.
        /// </summary>
        public DataGridViewXPro Grid
        {
            get
            {
                return this.dataGridViewPro;
            }
        }

        #endregion Public Properties

        /// <summary>
        /// Gives a row entered through the grid's placeholder a false printRay, so its bit
        /// parameter carries a value on save. Rows added by dupBi_Execute go straight into the
        /// DataTable and do not pass through here.
        /// </summary>
        private void dataGridViewPro_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            if (dataGridViewPro.Columns.Contains("printRay"))
            {
                e.Row.Cells["printRay"].Value = false;
            }
        }

        /// <summary>
        /// Writes a lookup result into the row. A suff of "cur" targets rurcom/librur; any other
        /// suffix is appended to rubcom/librub, so "" gives rubcom/librub. A null row writes
        /// nothing and returns false, which makes CellValidated clear the cell.
        /// </summary>
        private bool SearchRubriqueOrRayon(DataRow dr, int RowIndex, String suff)
        {
            if (dr != null)
            {
                dataGridViewPro.Rows[RowIndex].Cells[(suff == "cur" ? "rurcom" : "rubcom" + suff)].Value = dr["code"];
                dataGridViewPro.Rows[RowIndex].Cells[(suff == "cur" ? "librur" : "librub" + suff)].Value = dr["lib"];
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Resolves a typed code against ExternalGenTable. A blank code or no match returns false,
        /// and a single match is written directly. Several matches are copied into a clone of the
        /// table and offered in a FormSeekBrowse pick list, where picking nothing returns false.
        /// There is no null check on ExternalGenTable; the code columns that lead here are created
        /// only when that table was non-null at construction.
        /// </summary>
        private bool SearchManualRubriqueOrRayon(String code, int RowIndex, String suff)
        {
            DataRow[] drr;
            if (!code.Trim().Equals(""))
            {
                drr = Globals.ExternalGenTable.Select(string.Format("code = '{0}'", MercatorApi.Api.UnquoteSql(code)));
                if (drr.Length == 0) return false;
                else if (drr.Length == 1)
                {
                    dataGridViewPro.Rows[RowIndex].Cells[(suff == "cur" ? "rurcom" : "rubcom" + suff)].Value = drr[0]["code"];
                    dataGridViewPro.Rows[RowIndex].Cells[(suff == "cur" ? "librur" : "librub" + suff)].Value = drr[0]["lib"];
                    return true;
                }
                else
                {
                    // Clone copies only the schema; ImportRow then adds the matching rows with
                    // their values.
                    DataTable dt = Globals.ExternalGenTable.Clone();
                    foreach (DataRow foo in drr)
                        dt.ImportRow(foo);

                    System.Windows.Forms.DataGridViewTextBoxColumn textBoxColumn1 = new DataGridViewTextBoxColumn();
                    textBoxColumn1.Width = 80;
                    textBoxColumn1.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Code");
                    textBoxColumn1.DataPropertyName = "code";
                    textBoxColumn1.Name = "code";

                    System.Windows.Forms.DataGridViewTextBoxColumn textBoxColumn2 = new DataGridViewTextBoxColumn();
                    textBoxColumn2.Width = 360;
                    textBoxColumn2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Libellé", "Libelle", "Libelle");
                    textBoxColumn2.DataPropertyName = "lib";
                    textBoxColumn2.Name = "lib";

                    FormSeekBrowse frmSeek = new FormSeekBrowse(dt, textBoxColumn1, textBoxColumn2);

                    // The finally block disposes the dialog whether it returns a pick, returns
                    // none or throws.
                    try
                    {
                        frmSeek.ShowDialog(Globals.ScreenWindow);
                        if (frmSeek.result != null)
                        {
                            dataGridViewPro.Rows[RowIndex].Cells[(suff == "cur" ? "rurcom" : "rubcom" + suff)].Value = frmSeek.result.Code;
                            dataGridViewPro.Rows[RowIndex].Cells[(suff == "cur" ? "librur" : "librub" + suff)].Value = frmSeek.result.Lib;
                            return true;
                        }
                        else return false;
                    }
                    finally
                    {
                        if (frmSeek != null)
                            ((IDisposable)(frmSeek)).Dispose();
                    }
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Runs when a cell loses focus after editing. The lookup happens only if CellValueChanged
        /// set the matching flag, so leaving an untouched code cell does nothing. A failed lookup
        /// or an empty code clears both the code and its label.
        /// </summary>
        private void dataGridViewPro_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (this.dataGridViewPro.Columns[e.ColumnIndex].Name == "rubcom")
                    {
                        if (_fIgnoreRubCom)
                        {
                            // Trailing spaces are dropped, so a blank padded value counts as
                            // empty.
                            String code = dataGridViewPro.Rows[e.RowIndex].Cells["rubcom"].Value.ToString().TrimEnd();

                            Boolean fNotOk = true;

                            if (code != "")
                            {
                                // With the accounting module available, the code is resolved
                                // through the GEN Sig's section search, which yields a row or
                                // null; otherwise the ExternalGenTable lookup is used.
                                if (Globals.MercatorComptaAvailable)
                                {
                                    SigBase sig = _SigsStatic.SigByModule(_SigEnum.GEN);
                                    fNotOk = !SearchRubriqueOrRayon(sig.SearchInSelnoraOrLegacy(code, "section", this.Handle), e.RowIndex, "");
                                }
                                else
                                    fNotOk = !SearchManualRubriqueOrRayon(code, e.RowIndex, "");
                            }


                            if (fNotOk)
                            {
                                this.dataGridViewPro.Rows[e.RowIndex].Cells["rubcom"].Value = "";
                                this.dataGridViewPro.Rows[e.RowIndex].Cells["librub"].Value = "";
                            }
                        }

                        // Cleared after the lookup on purpose. Writing the code and label above
                        // raises CellValueChanged again and sets the flag, and resetting it here
                        // stops the next validation of this cell from repeating the search.
                        _fIgnoreRubCom = false;
                    }
                    else if (this.dataGridViewPro.Columns[e.ColumnIndex].Name == "rurcom")
                    {
                        if (_fIgnoreRubRur)
                        {
                            String code = dataGridViewPro.Rows[e.RowIndex].Cells["rurcom"].Value.ToString().TrimEnd();

                            bool fNotOk = true;

                            if (code != "")
                            {
                                // For rurcom, the choice between the Sig search and the table
                                // lookup depends on the Selnora option, not on
                                // MercatorComptaAvailable as for rubcom.
                                if (Globals.OptionsValue.IndexOf("Selnora") > -1)
                                {
                                    SigBase sig = _SigsStatic.SigByModule(_SigEnum.GEN);
                                    fNotOk = !SearchRubriqueOrRayon(sig.SearchInSelnoraOrLegacy(code, "section", this.Handle), e.RowIndex, "cur");
                                }
                                else
                                    fNotOk = !SearchManualRubriqueOrRayon(code, e.RowIndex, "cur");
                            }

                            if (fNotOk)
                            {
                                this.dataGridViewPro.Rows[e.RowIndex].Cells["rurcom"].Value = "";
                                this.dataGridViewPro.Rows[e.RowIndex].Cells["librur"].Value = "";
                            }
                        }

                        _fIgnoreRubRur = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only marks rubcom or rurcom as needing a lookup; the search itself waits for
        /// CellValidated, so it runs once when the edited cell is left.
        /// </summary>
        private void dataGridViewPro_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (this.dataGridViewPro.Columns[e.ColumnIndex].Name == "rubcom")
                    {
                        _fIgnoreRubCom = true;
                    }
                    else if (this.dataGridViewPro.Columns[e.ColumnIndex].Name == "rurcom")
                    {
                        _fIgnoreRubRur = true;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the two right-hand buttons at fixed offsets from the right edge; for example, at a
        /// form width of 485, refreshBt sits at 200 and saveBt at 332.
        /// </summary>
        private void ParamRayonsForm_Resize(object sender, EventArgs e)
        {
            refreshBt.Left = this.Width - 285;
            saveBt.Left = this.Width - 153;
        }

        /// <summary>
        /// Appends an empty row to the bound DataTable in Added state. The save writes it only once
        /// its lmp is non-blank.
        /// </summary>
        private void dupBi_Execute(object sender, EventArgs e)
        {
            DataTable dt = ((DataTable)(dataGridViewPro.DataSource));
            dt.Rows.Add(dt.NewRow());
        }

        /// <summary>
        /// Removes the row holding the first selected cell, using the grid row index as the
        /// DataTable row index, which holds while the grid shows rows in table order. Example: with
        /// 3 table rows, the placeholder new row has index 3, fails the &lt; 3 test and is ignored.
        /// </summary>
        private void refreshBi_Execute(object sender, EventArgs e)
        {
            DataTable dt = ((DataTable)(dataGridViewPro.DataSource));
            if (dataGridViewPro.SelectedCells != null)
            {
                if (dataGridViewPro.SelectedCells.Count > 0)
                {
                    if (dataGridViewPro.SelectedCells[0].RowIndex < dt.Rows.Count)
                    {
                        // on memorise les suppressions pour les faire au niveau de la base
                        String lstr = "";
                        // Rows.Remove detaches the row, so it is gone from dt.Rows at save time; a
                        // saved row's IdLmp is therefore kept in the list for the SQL delete. Rows
                        // never saved have no IdLmp and simply vanish.
                        if (dt.Rows[dataGridViewPro.SelectedCells[0].RowIndex]["IdLmp"] != DBNull.Value)
                            lstr = dt.Rows[dataGridViewPro.SelectedCells[0].RowIndex]["IdLmp"].ToString();

                        if (lstr != "")
                            _lstDeletedRayons.Add(lstr);

                        dt.Rows.Remove(dt.Rows[dataGridViewPro.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Tells the close prompt and the save handler whether there is unsaved work. It checks, in
        /// order, the post-save flag, a disabled save button, a missing data source and pending
        /// deletes, then any Added or Modified row. An added row with a blank lmp still counts,
        /// although the save skips it.
        /// </summary>
        private Boolean DataIsChanged()
        {
            if (_fIgnoreDelete)
                return false;

            if (!saveBt.Enabled)
                return false;

            if (dataGridViewPro.DataSource == null)
                return false;

            if (_lstDeletedRayons.Count > 0)
                return true;

            DataTable dt = ((DataTable)(dataGridViewPro.DataSource));

            foreach (DataRow dr in dt.Rows)
            {

                if (dr.RowState == DataRowState.Added | dr.RowState == DataRowState.Modified)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only closes; FormClosing asks before unsaved changes are lost.
        /// </summary>
        private void cancelBt_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Save handler, wired to saveBt.Click. With nothing changed it just closes. Otherwise, in
        /// one transaction, it deletes the recorded IdLmp values and then upserts each qualifying
        /// row. Any failed statement rolls back, closes the connection and returns with the form
        /// still open.
        /// </summary>
        private void deleteBt_Click(object sender, EventArgs e)
        {
            if (!DataIsChanged())
            {
                this.Close();
                return;
            }

            DataTable dt = ((DataTable)(dataGridViewPro.DataSource));
            MercatorApi.MercatorSqlConnection conn = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
            // Without a connection it returns, leaving the form open with its edits.
            if (conn.Connection == null)
            {
                return;
            }

            using (System.Data.SqlClient.SqlTransaction tr = conn.Connection.BeginTransaction())
            {
                // Dans le cas d'un delete ou la ligne est existente mais qui vient
                // d'être supprimée, la valeur de la colonne n'existe pas
                using (SqlCommand cmd1 = new SqlCommand("delete from tlmp where IdLmp = @IdLmp", conn.Connection, tr))
                {

                    Object l;
                    // cmd1 is reused for each id with a fresh @IdLmp parameter, cleared after each
                    // run, and ZstoperrorString2 names the id being deleted. On failure the list
                    // is not emptied, so a later save retries every delete.
                    foreach (Object L in _lstDeletedRayons)
                    {
                        l = L;

                        cmd1.Parameters.Add("@IdLmp", System.Data.SqlDbType.Char, 10).Value = l;
                        Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Suppression LMP : ", "Magazine Talk : ", "Magazine Talk : ") + l;
                        if (!Api.SqlExec(cmd1))
                        {
                            Api.SafeRollback(tr);
                            conn.Connection.Close();
                            conn.Connection.Dispose();
                            return;
                        }
                        cmd1.Parameters.Clear();
                    }
                }

                // Upsert keyed on IdLmp: an existing row is updated, otherwise a new one is
                // inserted, with lmpup set to GetDate() either way. The anchors ", lmpup =
                // GetDate() WHERE", ", lmpup) VALUES" and ", GetDate())" each occur once, and each
                // Replace below inserts a column before its anchor while keeping the anchor, so
                // optional columns stack in order.
                StringBuilder q = new StringBuilder("IF EXISTS (SELECT IdLmp FROM tlmp WHERE IdLmp = @IdLmp) UPDATE tlmp SET lmp = @lmp, larg = @larg, lmpup = GetDate() WHERE IdLmp = @IdLmp ELSE INSERT INTO tlmp (IdLmp, lmp, larg, lmpup) VALUES (@IdLmp, @lmp, @larg, GetDate())");

                // Example with printRay and rubcom present: SET becomes lmp = @lmp, larg = @larg,
                // printRay = @printRay, rubcom = @rubcom, lmpup = GetDate(). The insert lists
                // (IdLmp, lmp, larg, printRay, rubcom, lmpup) with values (@IdLmp, @lmp, @larg,
                // @printRay, @rubcom, GetDate()).
                if (dt.Columns.Contains("printRay"))
                {
                    q.Replace(", lmpup = GetDate() WHERE", ", printRay = @printRay, lmpup = GetDate() WHERE");
                    q.Replace(", lmpup) VALUES", ", printRay, lmpup) VALUES");
                    q.Replace(", GetDate())", ", @printRay, GetDate())");
                }
                // rubcom and rurcom come from the base select even when no grid column shows them.
                // They are written whenever the DataTable has them, as '' when null.
                if (dt.Columns.Contains("rubcom"))
                {
                    q.Replace(", lmpup = GetDate() WHERE", ", rubcom = @rubcom, lmpup = GetDate() WHERE");
                    q.Replace(", lmpup) VALUES", ", rubcom, lmpup) VALUES");
                    q.Replace(", GetDate())", ", @rubcom, GetDate())");
                }
                if (dt.Columns.Contains("rurcom"))
                {
                    q.Replace(", lmpup = GetDate() WHERE", ", rurcom = @rurcom, lmpup = GetDate() WHERE");
                    q.Replace(", lmpup) VALUES", ", rurcom, lmpup) VALUES");
                    q.Replace(", GetDate())", ", @rurcom, GetDate())");
                }

                // Per-language lib columns are appended in enum order, the same test and order
                // used for the parameters added per row below.
                foreach (ApiLangues i in Enum.GetValues(typeof(ApiLangues)))
                {
                    if (dt.Columns.Contains("lib" + i.ToString()))
                    {
                        q.Replace(", lmpup = GetDate() WHERE", ", lib" + i.ToString() + " = @lib" + i.ToString() + ", lmpup = GetDate() WHERE");
                        q.Replace(", lmpup) VALUES", ", lib" + i.ToString() + ", lmpup) VALUES");
                        q.Replace(", GetDate())", ", @lib" + i.ToString() + ", GetDate())");
                    }
                }

                using (SqlCommand cmd = new SqlCommand(q.ToString(), conn.Connection, tr))
                {
                    cmd.CommandTimeout = Globals.SqlTimeoutSeconds;

                    // Rows with a null or blank lmp are skipped whatever their state, and so are
                    // Unchanged rows.
                    foreach (DataRow r in dt.Rows)
                    {
                        if (r["lmp"] != DBNull.Value)
                        {
                            if (r["lmp"].ToString().Trim() != "")
                            {
                                if (r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified)
                                {
                                    if (r["IdLmp"] == DBNull.Value || r["IdLmp"].ToString() == "")
                                    {
                                        // The new id is written back into the row. After a
                                        // rollback it stays there, so on the next save IF EXISTS
                                        // finds no such record and inserts with that same id.
                                        r["IdLmp"] = Api.Ident();
                                    }

                                    cmd.Parameters.Add("@IdLmp", System.Data.SqlDbType.Char, 10).Value = r["IdLmp"];
                                    cmd.Parameters.Add("@lmp", System.Data.SqlDbType.Char).Value = r["lmp"];
                                    // Parameters are rebuilt for each row and cleared after
                                    // execution, matching the placeholders added to the query
                                    // above; a null larg is sent as 0.
                                    cmd.Parameters.Add("@larg", System.Data.SqlDbType.Decimal).Value = (r["larg"] == DBNull.Value ? (object)0 : r["larg"]);

                                    if (dt.Columns.Contains("printRay"))
                                        cmd.Parameters.Add("@printRay", System.Data.SqlDbType.Bit).Value = r["printRay"];

                                    if (dt.Columns.Contains("rubcom"))
                                        cmd.Parameters.Add("@rubcom", System.Data.SqlDbType.Char).Value = (r["rubcom"] == DBNull.Value ? "" : r["rubcom"].ToString());

                                    if (dt.Columns.Contains("rurcom"))
                                        cmd.Parameters.Add("@rurcom", System.Data.SqlDbType.Char).Value = (r["rurcom"] == DBNull.Value ? "" : r["rurcom"].ToString());

                                    foreach (ApiLangues i in Enum.GetValues(typeof(ApiLangues)))
                                    {
                                        if (dt.Columns.Contains("lib" + i.ToString()))
                                        {
                                            cmd.Parameters.Add("@lib" + i.ToString(), System.Data.SqlDbType.Char).Value = (r["lib" + i.ToString()] == DBNull.Value ? "" : r["lib" + i.ToString()].ToString());
                                        }
                                    }

                                    // A customizer implementing ISqlCommandUpdater receives each
                                    // row's command after its standard parameters are set and
                                    // before it runs.
                                    if (_oCustomizer != null && _oCustomizer is ISqlCommandUpdater)
                                    {
                                        ISqlCommandUpdater customizer = (ISqlCommandUpdater)_oCustomizer;
                                        customizer.SqlCommandUpdate(cmd, this);
                                    }


                                    MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Sauvegarde LMP : ", "Save Magazine Talk : ", "Save Magazine Talk : ") + r["lmp"].ToString();
                                    // A failed row ends the save exactly as a failed delete does:
                                    // rollback, connection closed, form left open.
                                    if (!MercatorApi.Api.SqlExec(cmd))
                                    {
                                        Api.SafeRollback(tr);
                                        conn.Connection.Close();
                                        conn.Connection.Dispose();
                                        return;
                                    }
                                    cmd.Parameters.Clear();
                                }
                            }
                        }
                    }
                }
                tr.Commit();
                conn.Connection.Close();
                conn.Connection.Dispose();

                // After the commit, a fixed command string is sent through Globals.TunnelInstance
                // when one exists.
                if (Globals.TunnelInstance != null)
                {
                    String strEnvoi = "infYourMFormLista";
                    Globals.TunnelInstance.DoCmd(strEnvoi, true);
                }

                // Needed because the rows keep their Added or Modified state after the commit;
                // without it, the Close below would ask about unsaved changes.
                _fIgnoreDelete = true;
                this.Close();
            }
        }

        /// <summary>
        /// When DataIsChanged is true, asks yes/no with message 8 from Api.Iif_langue; answering no
        /// cancels the close. This covers the cancel button, the window's close box and Close
        /// through IExternalForm.
        /// </summary>
        private void ParamRayonsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DataIsChanged())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Passes the fully built form, grid columns included, to a customizer implementing
        /// IFormLoadCustomizer.
        /// </summary>
        private void ParamRayonsForm_Load(object sender, EventArgs e)
        {
            if (_oCustomizer != null)
            {
                if (_oCustomizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer customizer = (IFormLoadCustomizer)_oCustomizer;
                    customizer.FormLoadCustomize(this);
                }
            }
        }

        /// <summary>
        /// Passes the closed form to a customizer implementing IFormClosedCustomizer.
        /// </summary>
        private void ParamRayonsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_oCustomizer != null)
            {
                if (_oCustomizer is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer customizer = (IFormClosedCustomizer)_oCustomizer;
                    customizer.FormClosedCustomize(this);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamRayonsForm));
            this.bottomPanel = new RennoRio.BoutonsPro.BleuPro();
            this.saveBt = new RennoRio.BoutonsPro.ButtonXPro();
            this.refreshBt = new RennoRio.BoutonsPro.ButtonXPro();
            this.deleteBt = new RennoRio.BoutonsPro.ButtonXPro();
            this.dupBi = new RennoRio.BoutonsPro.ButtonItemPro();
            this.refreshBi = new RennoRio.BoutonsPro.ButtonItemPro();
            this.dataGridViewPro = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPro)).BeginInit();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.saveBt);
            this.bottomPanel.Controls.Add(this.refreshBt);
            this.bottomPanel.Controls.Add(this.deleteBt);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 316);
            this.bottomPanel.MaximumSize = new System.Drawing.Size(0, 0);
            this.bottomPanel.MinimumSize = new System.Drawing.Size(0, 0);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.PrefUserName = null;
            this.bottomPanel.Size = new System.Drawing.Size(467, 58);
            this.bottomPanel.TabIndex = 1;
            // 
            // saveBt
            // 
            this.saveBt.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.saveBt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saveBt.Image = global::Dialogs2.Resources2.saveclose32;
            this.saveBt.Location = new System.Drawing.Point(334, 5);
            this.saveBt.Name = "saveBt";
            this.saveBt.Size = new System.Drawing.Size(120, 48);
            this.saveBt.SubItemsExpandWidth = 16;
            this.saveBt.TabIndex = 4;
            this.saveBt.Text = "Sauvegarder";
            this.saveBt.TextE = "Save";
            this.saveBt.TextN = "Speichern";
            this.saveBt.Click += new System.EventHandler(this.deleteBt_Click);
            // 
            // refreshBt
            // 
            this.refreshBt.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.refreshBt.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.refreshBt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.refreshBt.Image = global::Dialogs2.Resources2.cancelclose32;
            this.refreshBt.Location = new System.Drawing.Point(200, 5);
            this.refreshBt.Name = "refreshBt";
            this.refreshBt.Size = new System.Drawing.Size(120, 48);
            this.refreshBt.SubItemsExpandWidth = 16;
            this.refreshBt.TabIndex = 3;
            this.refreshBt.Text = "Cancel";
            this.refreshBt.TextE = "Cancel";
            this.refreshBt.TextN = "Cancel";
            this.refreshBt.Click += new System.EventHandler(this.cancelBt_Click);
            // 
            // deleteBt
            // 
            this.deleteBt.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.deleteBt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deleteBt.Image = global::Dialogs2.Resources2.wrem32;
            this.deleteBt.Location = new System.Drawing.Point(12, 5);
            this.deleteBt.Name = "deleteBt";
            this.deleteBt.Size = new System.Drawing.Size(120, 48);
            this.deleteBt.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.refreshBi,
            this.dupBi});
            this.deleteBt.SubItemsExpandWidth = 16;
            this.deleteBt.TabIndex = 1;
            this.deleteBt.Text = "Supprimer";
            this.deleteBt.TextE = "Add a row";
            this.deleteBt.TextN = "EIntragen";
            // 
            // dupBi
            // 
            this.dupBi.GlobalItem = false;
            this.dupBi.Image = global::Dialogs2.Resources2.wadd16;
            this.dupBi.Image32 = global::Dialogs2.Resources2.wadd32;
            this.dupBi.Name = "dupBi";
            this.dupBi.Text = "Dupliquer";
            this.dupBi.TextE = "Add a row";
            this.dupBi.TextN = "EIntragen";
            this.dupBi.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.dupBi_Execute);
            // 
            // refreshBi
            // 
            this.refreshBi.GlobalItem = false;
            this.refreshBi.Image = global::Dialogs2.Resources2.wrem16;
            this.refreshBi.Image32 = global::Dialogs2.Resources2.wrem32;
            this.refreshBi.Name = "refreshBi";
            this.refreshBi.Text = "Supprimer";
            this.refreshBi.TextE = "Dlete ligne";
            this.refreshBi.TextN = "Inserisci";
            this.refreshBi.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.refreshBi_Execute);
            // 
            // dataGridViewPro
            // 
            this.dataGridViewPro.AllowFilter = false;
            this.dataGridViewPro.AllowUserToAddRows = false;
            this.dataGridViewPro.AllowUserToDeleteRows = false;
            this.dataGridViewPro.AllowUserToOrderColumns = true;
            this.dataGridViewPro.AutoEnterPressedIgnoredColumns = null;
            this.dataGridViewPro.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewPro.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewPro.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPro.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewPro.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewPro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewPro.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.dataGridViewPro.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewPro.MultiSelect = false;
            this.dataGridViewPro.Name = "dataGridViewPro";
            this.dataGridViewPro.PrefUserName = null;
            this.dataGridViewPro.Size = new System.Drawing.Size(467, 316);
            this.dataGridViewPro.TabIndex = 0;
            // 
            // ParamRayonsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(467, 374);
            this.Controls.Add(this.dataGridViewPro);
            this.Controls.Add(this.bottomPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamRayonsForm";
            this.Text = "Lista de LMP";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParamRayonsForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ParamRayonsForm_FormClosed);
            this.Load += new System.EventHandler(this.ParamRayonsForm_Load);
            this.Resize += new System.EventHandler(this.ParamRayonsForm_Resize);
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPro)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region IExternalForm Members

        /// <summary>
        /// Forwards to the Form's Close, so closing through the interface goes through the same
        /// unsaved-changes prompt.
        /// </summary>
        void RennoRio.Interfaces.IExternalForm.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Reads and writes the control's own Name.
        /// </summary>
        string RennoRio.Interfaces.IExternalForm.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }



        #endregion
    }
}

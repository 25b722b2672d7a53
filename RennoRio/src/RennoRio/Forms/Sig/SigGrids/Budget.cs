/*
 * Shows and edits the budget lines of the record open in a SigForm. FillWithData reads one flag
 * from the form's row and passes it to CreateOrDestroyPanelRight. That method creates a right-hand
 * panel once and queries the budget for the category selected in the panel's combo. It caches the
 * resulting DataTable per category and rebuilds the grid columns. OnAfterRead and the panel
 * checkbox reset that cache. Edits recompute a final total row, and the context menu copies to or
 * pastes from a static ClipBoard. Write deletes and reinserts every cached category that has
 * changed rows, inside the caller's transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// Budget grid control bound to one DataTable at a time, chosen by the category selected in the
    /// right panel; the other categories stay in _dtsByRepCategory so Write can save them all.
    /// </summary>
    [ToolboxItem(false)]
    public class Budget : RennoRio.MovableControls.MovableGrid, RennoRio.MovableControls.Interfaces.IReleasableMovableControl, RennoRio.MovableControls.Interfaces.IMovableControlReadOnlyReadOnlyOri
    {
        /// <summary>
        /// Static, so one copied budget is shared by every Budget instance in the process; the
        /// three copy items set it, and the paste item and the menu Opening handler read it.
        /// </summary>
        internal static Dialogs2.BudgetValues ClipBoard;
        /// <summary>
        /// Holds "D" until the first query replaces it with the value read from the third result
        /// table; when it equals "D", column headers show Globals.DebitSign and Write negates the
        /// amounts.
        /// </summary>
        private string _versionSens = "D";
        private BudgetRightPanel _panelRight;
        /// <summary>
        /// Copy item that stores every value (BudgetClipBoardType.All); it is enabled only when the
        /// grid is editable and sensBudget is false.
        /// </summary>
        private ToolStripMenuItem _tsmi1;
        /// <summary>
        /// Copy item that stores totals only (BudgetClipBoardType.Amount); it is enabled whenever
        /// the grid is editable.
        /// </summary>
        private ToolStripMenuItem _tsmi2;
        /// <summary>
        /// Copy item that stores coefficients only (BudgetClipBoardType.Ratio); it has the same
        /// enabling rule as _tsmi1.
        /// </summary>
        private ToolStripMenuItem _tsmi3;
        /// <summary>
        /// Paste item; cMS_Opening re-evaluates whether it is enabled each time the context menu
        /// opens.
        /// </summary>
        private ToolStripMenuItem _tsmi4;
        /// <summary>
        /// Loaded tables keyed by the integer value of the panel combo. It stays null until
        /// OnAfterRead creates it, so OnAfterRead must run before CreateOrDestroyPanelRight reaches
        /// the ContainsKey check.
        /// </summary>
        private System.Collections.Generic.IDictionary<int, DataTable> _dtsByRepCategory;

        public Budget()
        {
        }

        /// <summary>
        /// Returns true only when Globals.MercatorOptions contains "VR", the current user's "G"
        /// flag is true and the user's "VR" flag is false; every other combination returns false.
        /// </summary>
        internal static bool CanUseBudgetPanel(RennoRio.Sig.SigBase sig)
        {
            if (Globals.MercatorOptions.IndexOf("VR") > -1)
            {
                if (Convert.ToBoolean(Globals.CurrentUser["G"]))
                    return !Convert.ToBoolean(Globals.CurrentUser["VR"]);
            }
            return false;
        }

        /// <summary>
        /// The boolean column Letter1 + "DepotWeb" of the current row becomes sensBudget: true
        /// selects the "&lt; 0" sign filter and hides the Budget and % columns, while false selects
        /// "&gt;= 0" and shows them.
        /// </summary>
        public override void FillWithData()
        {
            SigForm sigForm = (SigForm)Form;
            CreateOrDestroyPanelRight(Convert.ToBoolean(sigForm.DataSourceRow[sigForm.SigData.Letter1 + "DepotWeb"]));
        }

        /// <summary>
        /// Loads, or takes from the cache, the table for the selected category and binds it to the
        /// grid; each early return leaves the panel or the grid in a reduced state, described at
        /// that step.
        /// </summary>
        private void CreateOrDestroyPanelRight(bool sensBudget)
        {
            // All four menu items are disabled first, so any early return below leaves them
            // disabled; only the end of the full path enables them again.
            if (_tsmi1 != null) _tsmi1.Enabled = false;
            if (_tsmi2 != null) _tsmi2.Enabled = false;
            if (_tsmi3 != null) _tsmi3.Enabled = false;
            if (_tsmi4 != null) _tsmi4.Enabled = false;

            // Users whose "G" flag is false get no panel, no query and no grid data.
            if (!Convert.ToBoolean(Globals.CurrentUser["G"]))
                return;

            DataTable dt = PreFillWithData();
            SigForm sigForm = (SigForm)Form;

            // on crée le panneau de droite la 1ère fois
            if (_panelRight == null)
            {
                // The panel is built only once per control and survives later reloads, until
                // Release discards it.
                _panelRight = new BudgetRightPanel(this);
                _panelRight.Dock = DockStyle.Right;
                // This subscription is removed in OnBeforeWrite and added again in OnAfterRead, so
                // checkbox changes reload the data only outside a write.
                _panelRight.FlagCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(_panelRight_c_pref_check_checkedChangedEx);
                Controls.Add(_panelRight);
                OnAssociatedPanelCreated(_panelRight);
            }

            // In the GEN module, a row with StockMvt true disables the panel and unbinds the grid,
            // so nothing can be edited for that record.
            if (sigForm.Sig.Module == RennoRio.Sig._SigEnum.GEN)
            {
                if (Convert.ToBoolean(sigForm.DataSourceRow["StockMvt"]))
                {
                    _panelRight.Enabled = false;

                    if (_grid.DataSource != null)
                        _grid.DataSource = null;

                    return;
                }
            }

            _panelRight.Enabled = true;

            // With no category selected there is nothing to query, so the panel stays disabled and
            // the grid keeps whatever it showed before.
            if (_panelRight.ItemCombo.SelectedValue == null)
            {
                _panelRight.Enabled = false;
                return;
            }
    
            // Each category is queried at most once until the cache is replaced; later selections
            // of the same category reuse the cached table and keep its unsaved edits.
            if (!_dtsByRepCategory.ContainsKey(Convert.ToInt32(_panelRight.ItemCombo.SelectedValue)))
            {
                // The query is built from the database name, the module, the selected category,
                // the record number padded right to 10 characters and passed through UnquoteSql,
                // and a sign filter of "< 0" when sensBudget is true or ">= 0" otherwise.
                string sqlCommand = string.Format(@"
select l.ibu_num                        -- 0
    ,l.ibu_designation                  -- 1
    ,l.ibu_commentaire                  -- 2
    ,sum({6}_mtval * {0}_sens)    as 'mtval'            -- 3
    ,sum({6}_mtval * isnull(ratio.mtval, 0))  as 'mtratio'  -- 4
from (select ibu_num, ibu_designation, ibu_commentaire, ibu_tri, {0}_mtval, {0}_valrep, {0}_avenant, 
        {0}_compo, {0}_bl, {0}_facture, {0}_cptarg, {0}_cptgen, {0}_sens, {0}_cptdetail, 0 as {6}_provenance, 0 as {6}_tva
        , {0}_cat, {0}_texte, {0}_voutype, {0}_exercice
        , {0}_cadencier, {0}_affaire, {0}_sschapitre, {0}_plan, {0}_planrubtype, {0}_modele
        , {0}_emarc, {0}_hmarc, {0}_emarcheadercalc, ibu_master as {0}_coderep, ibu_concat
        , {0}_date, {0}_statut, {0}_accomptetype, {0}_chrono, {0}_chapitre 
        , {0}_qte, {0}_unite
        , {0}_ordre 
        , {0}_pu, {0}_titre, {0}_description, {0}_gratuit, {0}_cefp, {0}_reference, {0}_article, {0}_stkref
    from zcibudget 
    where ibu_applique = 1 
    and (ibu_master in (select ibu_num from zcibudget where ibu_num = {4} or {4} in (select ibu_master from zcibudget where ibu_num = ibu_master and {0}_valrep = ibu_num and {0}_accomptetype = {5})) 
    or (ibu_master = 0 and ibu_secondaire = 0))
    and {0}_valrep = ibu_num
    and {0}_pos = 'G'
    and {0}_code = {3}
    and {0}_sens {2}
    and {0}_accomptetype = {5}
    {7}      -- 02/01/2014 : exclure les tordus dont le budget ne correspond pas à ce qu'ils ont choisi sur l'affaire
) as l
left outer join
(select {0}_mtval, {0}_ratioprohab, {0}_ratioprohab as mtval  
from zcibudget 
where ibu_applique = 1 
and ibu_master = {4}
and {0}_valrep = {4}              -- 11/11/2013 : ajout de cette ligne pour ne prendre qu'un seul des 2 ratio trouvés parfois pour la même base et le même ibu_master
and {0}_pos = 'G'
and {0}_accomptetype = {5}
and {0}_code = {3}
and {0}_base = {5}
) as ratio
on l.ibu_num = 0 
where l.{0}_mtval is not null
group by l.ibu_num, l.ibu_designation, l.ibu_commentaire
union
select l.coderep
    ,l.designation
    ,l.commentaire
    ,sum({6}_mtval * {0}_sens) as 'mtval'
    ,sum({6}_mtval * isnull(ratio.mtval, 0)) as 'mtratio'
from (select {0}_coderep as 'coderep'
    ,ibu_tri as 'littleTri' 
    ,case ibu_num when 0 then designation else ibu_designation end as 'designation'
    ,case ibu_num when 0 then commentaire else ibu_commentaire end as 'commentaire'
    ,case ibu_num when 0 then tri else dbo.zcibibu(ibu_num) end as 'tri' 
    ,{0}_mtval
    ,{0}_valrep, {0}_avenant, {0}_compo, {0}_bl, {0}_facture, {0}_cptarg, {0}_cptgen, {0}_sens, {0}_cptdetail, {0}_provenance, {0}_tva
    ,{0}_cat, {0}_texte, {0}_voutype, {0}_exercice
    ,{0}_cadencier, {0}_affaire, {0}_sschapitre, {0}_plan, {0}_planrubtype, {0}_modele
    ,{0}_emarc, {0}_hmarc, {0}_emarcheadercalc, {0}_concat
    ,{0}_date, {0}_statut, {0}_accomptetype, {0}_chrono, {0}_chapitre 
    ,{0}_qte, {0}_unite
    ,{0}_ordre 
        ,{0}_pu, {0}_titre, {0}_description, {0}_gratuit, {0}_cefp, {0}_reference, {0}_article, {0}_stkref
        from ((select 999999999 as ibu_num, '~' as ibu_designation, '' as ibu_commentaire, '~999999999' as ibu_tri 
          from zcibudget where ibu_applique = 1 and ibu_master = 0 and ibu_secondaire = 0) as l left outer join (select * from zcibudget where ibu_applique = 1 and ibu_master = 0) as r 
        on l.ibu_num = r.{0}_coderep 
        where r.{0}_pos = 'G'
    and r.{0}_code = {3}
    and r.{0}_sens {2}
    and r.{0}_accomptetype = {5}
    {7}  -- 02/01/2014 : exclure les tordus dont le budget ne correspond pas à ce qu'ils ont choisi sur l'affaire
)) as l
left outer join
(select {0}_mtval, {0}_ratioprohab, ({6}_mtval * {0}_ratioprohab) / 100 as mtval  
from zcibudget 
where ibu_applique = 1 
and ibu_master = {4}  
and {0}_valrep = {4}                   -- 11/12/2012 : 0 devient  {4} ?? ou supprimer complètement ?
and {0}_pos = 'G'
and {0}_accomptetype = {5}
and {0}_code = {3}
and {0}_base = {5}
) as ratio
on l.{0}_coderep = 0 
where l.{0}_mtval is not null
group by l.{0}_coderep, l.littletri, l.designation, l.commentaire
--order by coderep    -- 02/01/2014 : remettre un tri
{9} 
{8}
order by littletri
"
, Globals.DatabaseNameValue, sigForm.SigData.Module.ToString()
, _panelRight.ItemCombo.SelectedValue == null ? (object)0 : _panelRight.ItemCombo.SelectedValue
, MercatorApi.Api.UnquoteSql(sigForm.DataSourceRow[sigForm.SigData.Letter1 + "Num"].ToString().PadRight(10))
, sensBudget ? "< 0" : ">= 0", sigForm.Sig.Module
                );

                // fabrique potentiellement une nouvelle requête passée à travers des customizers
                string sqlCommand2 = sqlCommand;
                // Any customizer that implements IStringUpdater may rewrite the whole SQL text
                // before it runs; other customizers leave it unchanged.
                if (sigForm.Sig.customizer != null)
                {
                    if (sigForm.Sig.customizer is RennoRio.ICustomizers.IStringUpdater)
                        sqlCommand2 = ((RennoRio.ICustomizers.IStringUpdater)sigForm.Sig.customizer).StringUpdate(sqlCommand2);
                }

                // The code needs three result tables: the lines, a row carrying Provenance, and a
                // row carrying Divers.
                DataSet DsPP = MercatorApi.Api.Zselect(Globals.RepData, sqlCommand2);
                // On a failed or short result nothing is cached, so the next call queries again;
                // the panel stays enabled, but the menu items stay disabled.
                if (DsPP == null || DsPP.Tables.Count < 3)
                    return;

                // Trailing characters are trimmed so that values compare and display without
                // padding.
                MercatorApi.Api.TrimEndDataTable(DsPP.Tables[0]);

                // In read-only mode the checkbox keeps its current enabled state; otherwise a true
                // Provenance locks it.
                if (!ReadOnly)
                    _panelRight.FlagCheckBox.Enabled = !Convert.ToBoolean(DsPP.Tables[1].Rows[0]["Provenance"]); // le budget défini dans le catalogue ne peut pas être modifier

                // This value drives both the column header signs and the sign applied to amounts
                // in Write.
                _versionSens = DsPP.Tables[2].Rows[0]["Divers"].ToString(); // D/C

                // The last row of the result is treated throughout as the total row; when
                // sensBudget is false it is labelled TOTAL in the user's language.
                dt = DsPP.Tables[0];

                // ajouter le Total à l'ensemble des lignes si ce n'est pas le 'total' qui a été demandé
                if (!sensBudget)
                    dt.Rows[DsPP.Tables[0].Rows.Count - 1]["Budget"] = _Divers.Iif_langue(Globals.Langue, "TOTAL", "Total", "TOTAL");

                // AcceptChanges marks the trim and the label as unchanged, so IsModified and Write
                // only see edits the user makes after loading.
                dt.AcceptChanges();

                // Cached under the same integer key that Write later sends as the category value.
                _dtsByRepCategory.Add(Convert.ToInt32(_panelRight.ItemCombo.SelectedValue), dt);
            }
            else
                dt = _dtsByRepCategory[Convert.ToInt32(_panelRight.ItemCombo.SelectedValue)];

            // Rebinding the table that is already shown would only rebuild identical columns, so
            // the method stops here.
            if (_grid.DataSource != null && (DataTable)_grid.DataSource == dt)
                return;

            // Event handlers and menu items are attached only on the first binding; later bindings
            // reuse them.
            bool isFirstTime = (_grid.DataSource == null);

            _grid.BlockCtrlArrows = true;
            _grid.AutoGenerateColumns = false;
            _grid.AllowRupture = false;
            // With AutoGenerateColumns off, the columns are cleared and rebuilt for each new
            // table, because sensBudget changes which of them exist.
            _grid.DataSource = dt;
            _grid.ReadOnly = ReadOnly;
            _grid.Columns.Clear();

            // The Budget label column exists only when sensBudget is false; it is read-only and
            // shown in gray.
            if (!sensBudget)
            {
                _grid.Columns.Add("Budget", _Divers.Iif_langue(Globals.Langue, "Budget", "Budget", "Budget"));
                _grid.Columns["Budget"].Width = 100;
                _grid.Columns["Budget"].DataPropertyName = "Budget";
                _grid.Columns["Budget"].ReadOnly = true;
                _grid.Columns["Budget"].DefaultCellStyle.ForeColor = Color.Gray;
                _grid.Columns["Budget"].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Amount column bound to mtval, shown with Globals.PictCpta and with the debit or
            // credit sign in its header.
            RennoRio.GridPro.DataGridViewDoubleTextBoxColumn col1 = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
            col1.Name = "mtval";
            col1.HeaderText = _Divers.Iif_langue(Globals.Langue, "Global H.T.", "Global H.T.", "Global H.T.") +
                " " + (_versionSens == "D" ? Globals.DebitSign : Globals.CreditSign);
            col1.Width = 100;
            col1.DisplayFormat = Globals.PictCpta;
            col1.DataPropertyName = "mtval";
            col1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            col1.SortMode = DataGridViewColumnSortMode.NotSortable;
            col1.Increment = 0;
            _grid.Columns.Add(col1);

            // Percentage column bound to mtratio; with the "p1" format a value of 0.125 shows as
            // 12.5 percent, with one decimal.
            if (!sensBudget)
            {
                RennoRio.GridPro.DataGridViewDoubleTextBoxColumn col2 = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
                col2.Name = "mtval";
                col2.HeaderText = "%";
                col2.Width = 55;
                col2.DisplayFormat = "p1";
                col2.DataPropertyName = "mtratio";
                col2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                col2.SortMode = DataGridViewColumnSortMode.NotSortable;
                col2.Increment = 0;
                _grid.Columns.Add(col2);
            }

            // Reference-price column bound to Clef; it is read-only and shown in gray.
            _grid.Columns.Add("Clef", MercatorApi.Api.Iif_langue(Globals.Langue, "Prix de Referance", "Prix de Referance", "Prix de Referance")
                + " " + (_versionSens == "D" ? Globals.DebitSign : Globals.CreditSign));
            _grid.Columns["Clef"].Width = 100;
            _grid.Columns["Clef"].DataPropertyName = "Clef";
            _grid.Columns["Clef"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            _grid.Columns["Clef"].DefaultCellStyle.Format = Globals.PictCpta;
            _grid.Columns["Clef"].ReadOnly = true;
            _grid.Columns["Clef"].DefaultCellStyle.ForeColor = Color.Gray;
            _grid.Columns["Clef"].SortMode = DataGridViewColumnSortMode.NotSortable;
            // The hidden Tag column marks the total row with "K88999999999"; for other rows its
            // value is the code that Write inserts.
            _grid.Columns.Add("Tag", "Tag");
            _grid.Columns["Tag"].Visible = false;
            _grid.Columns["Tag"].DataPropertyName = "Tag";


            // Raised after every column rebuild, not only on the first binding.
            OnAfterColumnsCreated();

            if (isFirstTime)
            {
                // Preference key under which the grid stores its user settings, one per module.
                _grid.PrefUserName = @"pref\budget\" + MercatorApi.Api.Proper(sigForm.SigData.Module.ToString()); // pour sauver la pref

                _grid.CellFormatting += new DataGridViewCellFormattingEventHandler(_grid_CellFormatting);
                _grid.RowEnter += new DataGridViewCellEventHandler(_grid_RowEnter);
                _grid.CellValidated += new DataGridViewCellEventHandler(_grid_CellValidated);

                _grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

                _tsmi1 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Copier le budget avec les coefficients, la quantité, le type", "Copier le budget avec les coefficients, la quantité, le type", "Copy budget with codes, quantity, type"));
                _tsmi1.Click += new EventHandler(_tsmi1_Click);

                _tsmi2 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Copier le budget avec uniquement les totaux", "Copier le budget avec uniquement les totaux", "Copy budget with total only"));
                _tsmi2.Click += new EventHandler(_tsmi2_Click);

                _tsmi3 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Copier le budget avec uniquement les coefficients", "Copier le budget avec uniquement les coefficients", "Copy budget with codes and type"));
                _tsmi3.Click += new EventHandler(_tsmi3_Click);

                _grid.ContextMenuStripGrid.Items.AddRange(new ToolStripItem[] { _tsmi1, _tsmi2, _tsmi3 });

                _grid.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

                _tsmi4 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Coller dans le budget courant", "Coller dans le budget courant", "Paste into current budget"));
                _tsmi4.Click += new EventHandler(_tsmi4_Click);

                // on lui ajoute un handler pour qu'il ne puisse pas etre active dans le cas ou il n'y a pas de cliboard
                _grid.ContextMenuStripGrid.Items.Add(_tsmi4);
                // The paste item's enabled state is recomputed each time the menu opens, because
                // another Budget instance may have filled ClipBoard since.
                _grid.ContextMenuStripGrid.Opening += new System.ComponentModel.CancelEventHandler(cMS_Opening);
            }

            // The final enabled states: both copy items whose stored content depends on the Budget
            // and % columns need sensBudget false, and paste needs a filled ClipBoard.
            _tsmi1.Enabled = !ReadOnly && !sensBudget;
            _tsmi2.Enabled = !ReadOnly;
            _tsmi3.Enabled = !ReadOnly && !sensBudget;
            _tsmi4.Enabled = !ReadOnly && ClipBoard != null;
        }

        /// <summary>
        /// When the checkbox is unchecked, sums mtval as a double and mtratio as a decimal over
        /// every row except the total row, and writes each sum into the last row. For example, rows
        /// of 100 and 250 give a total of 350. The table must have at least one row, and the last
        /// row must be the total. Paste calls this method with null arguments.
        /// </summary>
        private void _grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (_panelRight != null && !_panelRight.FlagCheckBox.Checked)
            {
                DataTable dt = (DataTable)_grid.DataSource;

                // on recalcule tous les totaux possibles
                double calcValue = 0;
                decimal calcValue2 = 0;
                foreach (System.Data.DataRow Drw in dt.Rows)
                    if (Drw["Tag"].ToString() != "K88999999999")
                    {
                        calcValue += Convert.ToDouble(Drw["mtval"]);
                        calcValue2 += Convert.ToDecimal(Drw["mtratio"]);
                    }

                // The total is assigned only when it differs, so the last row is not marked
                // Modified when nothing changed.
                if (Convert.ToDouble(dt.Rows[dt.Rows.Count - 1]["mtval"]) != calcValue) dt.Rows[dt.Rows.Count - 1]["mtval"] = calcValue;
                if (Convert.ToDecimal(dt.Rows[dt.Rows.Count - 1]["mtratio"]) != calcValue2) dt.Rows[dt.Rows.Count - 1]["mtratio"] = calcValue2;
            }
        }

        /// <summary>
        /// On entering the total row, the whole mtval and mtratio columns become read-only; on any
        /// other row they follow the control's ReadOnly flag again.
        /// </summary>
        private void _grid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // le dernier Total est readonly d'emblee
            if (_grid.Columns.Contains("Tag") &&
                _grid.Rows[e.RowIndex].Cells["Tag"].Value != DBNull.Value &&
                _grid.Rows[e.RowIndex].Cells["Tag"].Value.ToString() == "K88999999999")
            {
                if (_grid.Columns.Contains("mtval")) _grid.Columns["mtval"].ReadOnly = true;
                if (_grid.Columns.Contains("mtratio")) _grid.Columns["mtratio"].ReadOnly = true;
            }
            else
            {
                if (_grid.Columns.Contains("mtval")) _grid.Columns["mtval"].ReadOnly = ReadOnly;
                if (_grid.Columns.Contains("mtratio")) _grid.Columns["mtratio"].ReadOnly = ReadOnly;
            }
        }

        /// <summary>
        /// Only the Budget cell of the total row is right-aligned; every other cell keeps the
        /// column's default style.
        /// </summary>
        private void _grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // on aligne à droite la colonne Budget pour le dernier Total

            if (_grid.Columns.Contains("Tag"))
            {
                if (_grid.Columns[e.ColumnIndex].Name == "Budget")
                {
                    if (_grid.Rows[e.RowIndex].Cells["Tag"].Value != DBNull.Value &&
                        _grid.Rows[e.RowIndex].Cells["Tag"].Value.ToString() == "K88999999999")
                    {
                        e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    }
                }
            }

        }

        /// <summary>
        /// Each record read starts an empty cache, so tables and unsaved edits from the previous
        /// record are dropped. The handler is removed before it is added, so repeated reads leave a
        /// single subscription.
        /// </summary>
        public override void OnAfterRead(EventArgs e)
        {
            _dtsByRepCategory = new Dictionary<int, DataTable>();

            base.OnAfterRead(e);
            if (_panelRight != null)
            {
                _panelRight.FlagCheckBox.CheckedChangedEx -= new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(_panelRight_c_pref_check_checkedChangedEx);
                _panelRight.FlagCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(_panelRight_c_pref_check_checkedChangedEx);
            }
        }

        /// <summary>
        /// The handler stays detached from here until the next OnAfterRead attaches it again.
        /// </summary>
        public override void OnBeforeWrite(EventArgs e)
        {
            if (_panelRight != null)
                _panelRight.FlagCheckBox.CheckedChangedEx -= new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(_panelRight_c_pref_check_checkedChangedEx);
            base.OnBeforeWrite(e);
        }

        /// <summary>
        /// Clears every cached category, including unsaved edits, then reloads the selected
        /// category with the new checked state as sensBudget.
        /// </summary>
        void _panelRight_c_pref_check_checkedChangedEx(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            _dtsByRepCategory = new Dictionary<int, DataTable>();

            CreateOrDestroyPanelRight(e.NewChecked.Checked);
        }

        /// <summary>
        /// Reports a change only when the grid was last filled for the record now in
        /// Form.DataSource, the control is editable and a table is bound. It then returns true if
        /// ModifDeleted is set or any cached row is Added or Modified.
        /// </summary>
        public override bool IsModified
        {
            get
            {
                // pas d'enregistrement possible si on est pas chargee le bon budget !!! l'enregistrement aurait efface le budget qui est en base
                if (_lastIdFilled == null || _lastIdFilled != Form.DataSource.Rows[0][Form.Smodule.Substring(0, 1) + "Num"].ToString())
                    return false;

                if (ReadOnly || _grid.DataSource == null)
                    return false;

                if (ModifDeleted)
                    return true;

                foreach (DataTable dt in _dtsByRepCategory.Values)
                    foreach (DataRow dw in dt.Rows)
                        if (dw.RowState == DataRowState.Added || dw.RowState == DataRowState.Modified)
                            return true;

                return false;
            }
        }

        /// <summary>
        /// Returns true at once when nothing is modified. Otherwise it replaces each changed
        /// category in the database and returns false at the first statement that fails; every
        /// statement uses the connection and transaction it is given.
        /// </summary>
        public override bool Write(SqlConnection connection, SqlTransaction transaction)
        {
            if (!IsModified)
                return true;

            // Le principe est de détruire le budget puis le recréer pour éviter des codes rep qui n'existent plus

            SigForm SF = (SigForm)Form;

            foreach (KeyValuePair<int, DataTable> pair in _dtsByRepCategory)
            {
                DataTable dt = pair.Value;
            
                // y a t-il des ligne de ce categarep modifie, si non on n'efface pas le budget de la bdd sinon le budget serait toujours efface
                bool exist = false;
                foreach (DataRow Drw in dt.Rows)
                    if (Drw.RowState == DataRowState.Added || Drw.RowState == DataRowState.Modified)
                    {
                        exist = true;
                        break;
                    }

                if (exist)
                {
                    // Deletes the stored lines for this record and this category key; categories
                    // without changes are skipped, as the comment above says.
                    using (SqlCommand command1 = new SqlCommand(string.Format(@"
                        DELETE FROM zcbudget3 WHERE {0}_lnk = @p1 and {0}_valrep = @p2",
                    SF.Sig.Module)))
                    {
                        command1.Connection = connection;
                        command1.Transaction = transaction;
                        // The record's Num value links the lines to the record, in the DELETE and
                        // in each INSERT.
                        command1.Parameters.AddWithValue("@p1", Form.DataSource.Rows[0][SF.Sig.Letter1 + "Num"]);
                        command1.Parameters.AddWithValue("@p2", pair.Key);
                        if (!MercatorApi.Api.SqlExec(command1)) return false;
                    }

                    // Built once per category; the lowercased module name is the table and column
                    // prefix.
                    string baseSql = string.Format(@"INSERT {0}_budget(
{0}_num,
{0}_valrep, {0}_coderep, {0}_mtval, 
{0}_provenance, {0}_tva,
{0}_cat, {0}_texte, {0}_voutype, {0}_exercice, 
{0}_cadencier, {0}_affaire, {0}_sschapitre, {0}_plan, {0}_planrubtype, {0}_modele,
{0}_emarc, {0}_hmarc, {0}_emarcheadercalc, {0}_concat, {0}_date, {0}_statut, {0}_accomptetype, {0}_chrono, {0}_chapitre,
{0}_signe, {0}_qte, {0}_unite, {0}_ordre, 
{0}_pu, {0}_titre, {0}_description, {0}_gratuit, {0}_cefp, {0}_reference, {0}_article, {0}_stkref)
values (@p1, @p2, @p3, @p4, @p5, @p6,
@p7,  @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25, @p26, @p27, @p28, @p29, @p30, @p31, @p32, @p33, @p34, @p35, @p36, @p37)"
                    , SF.Sig.Module.ToString().ToLower());

                    // Every row except the total row is inserted, including rows the user did not
                    // edit in this category.
                    foreach (DataRow dr in dt.Rows)
                        if (dr["Tag"].ToString() != "K88999999999")
                        {
                            using (SqlCommand command = new SqlCommand(baseSql))
                            {
                                command.Connection = connection;
                                command.Transaction = transaction;
                                command.Parameters.AddWithValue("@p1", Form.DataSource.Rows[0][SF.Sig.Letter1 + "Num"]);    // pour que ces budgets soient attaches au sig
                                // For the ANA module the record's "divers" value is stored; every
                                // other module stores 0.
                                command.Parameters.AddWithValue("@p2", SF.Sig.Module == RennoRio.Sig._SigEnum.ANA ? Form.DataSource.Rows[0]["divers"] : 0);
                                // With the checkbox checked, the code is the category key padded
                                // left to 3 characters plus "XXXXXXXX", so key 5 gives "
                                // 5XXXXXXXX"; otherwise the code is the row's Tag.
                                command.Parameters.AddWithValue("@p3", _panelRight.FlagCheckBox.Checked ? pair.Key.ToString().PadLeft(3) + "XXXXXXXX" : dr["Tag"]);
                                // A grid value of 120 is stored as -120 when _versionSens is "D",
                                // and as 120 otherwise.
                                command.Parameters.AddWithValue("@p4", Convert.ToDouble(dr["mtval"]) * (_versionSens == "D" ? -1 : 1));
                                // With the checkbox checked the ratio is stored as 0; otherwise
                                // the row's mtratio is stored.
                                command.Parameters.AddWithValue("@p5", _panelRight.FlagCheckBox.Checked ? 0 : dr["mtratio"]);
                              
                                if (!MercatorApi.Api.SqlExec(command))
                                    return false;
                            }
                        }
                }
            }

            return true;
        }


        #region fonction pour le filtrage (pour les listes) uniquement

        /// <summary>
        /// Filtering is switched off: FilterPrepare does nothing and Filter returns an empty
        /// string.
        /// </summary>
        public override bool Filtrable { get { return false; } }

        public override void FilterPrepare()
        {
        }

        public override string Filter()
        {
            return "";
        }

        #endregion

        /// <summary>
        /// Snapshots the bound table into ClipBoard, together with the copy type and the checkbox
        /// state, and enables paste at once.
        /// </summary>
        private void _tsmi1_Click(object sender, EventArgs e)
        {
            ClipBoard = new Dialogs2.BudgetValues(BudgetClipBoardType.All, _panelRight.FlagCheckBox.Checked, (DataTable)_grid.DataSource);
            _tsmi4.Enabled = true;
        }

        private void _tsmi2_Click(object sender, EventArgs e)
        {
            ClipBoard = new Dialogs2.BudgetValues(BudgetClipBoardType.Amount, _panelRight.FlagCheckBox.Checked, (DataTable)_grid.DataSource);
            _tsmi4.Enabled = true;
        }

        private void _tsmi3_Click(object sender, EventArgs e)
        {
            ClipBoard = new Dialogs2.BudgetValues(BudgetClipBoardType.Ratio, _panelRight.FlagCheckBox.Checked, (DataTable)_grid.DataSource);
            _tsmi4.Enabled = true;
        }

        /// <summary>
        /// Writes ClipBoard into the bound table, then recomputes the total row when the checkbox
        /// is unchecked, the same as after a cell edit.
        /// </summary>
        private void _tsmi4_Click(object sender, EventArgs e)
        {
            if (ClipBoard != null)
            {
                ClipBoard.WriteValues(Convert.ToBoolean(_panelRight.FlagCheckBox.Checked), (DataTable)_grid.DataSource);
                if (!_panelRight.FlagCheckBox.Checked)
                    _grid_CellValidated(null, null);
            }
        }

        private void cMS_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Paste requires an editable grid, a bound table and a ClipBoard whose IsSingleRow
            // matches the checkbox state, so a copy made in one mode cannot be pasted in the
            // other.
            _tsmi4.Enabled = !ReadOnly && ClipBoard != null && _panelRight != null && ClipBoard.IsSingleRow == _panelRight.FlagCheckBox.Checked && _grid != null && _grid.DataSource != null;
        }

        /// <summary>
        /// Detaches and removes the panel and clears the field, so the next
        /// CreateOrDestroyPanelRight builds a new panel.
        /// </summary>
        public void Release()
        {
            if (_panelRight != null)
            {
                _panelRight.Detach();
                Controls.Remove(_panelRight);
                _panelRight = null;
            }
        }
    }
}

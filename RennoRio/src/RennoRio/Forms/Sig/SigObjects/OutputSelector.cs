/*
 * Edits a short list of output rows (field, sub-order, mode and coding level, all short values)
 * for the current record of a SigForm, in a grid bound to the private table _dt. OnAfterRead fills
 * _dt from an XML string held in the record's data row and resets change tracking, PushValue
 * writes the rows back as XML only when IsModified sees a change, and OnAfterWrite accepts the
 * saved rows. The Add, Remove and Remove-all buttons edit _dt directly. A context-menu item first
 * writes the record, then runs an SQL command that applies the same XML to all records or to the
 * filtered ones.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MercatorApi;
using MercatorController;
using RennoRio.Sig;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace RennoRio.Forms.Sig.SigObjects
{
using System;
using System.Diagnostics.CodeAnalysis;
using RennoRio._BaseClasses;
using RennoRio.GridPro;

using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;

public partial class OutputSelector : System.Windows.Forms.UserControl, IMovableControl, IMovableControlReadOnlyReadOnlyOri
{

    /// <summary>
    /// Builds the grid by hand after InitializeComponent, because the designer code only creates
    /// the empty grid, the panel and the three buttons.
    /// </summary>
    public OutputSelector() 
    {

        //This call is required by the Windows Form Designer.
        InitializeComponent();

        pnlBottom.BackColor = Globals.FormBackColorValue;
        // When hosted this way, a one-shot timer calls tmBackgroundRefresh_Tick later to apply the
        // panel colour a second time.
        if (Globals.HostedInVfpFlag)
        {
            new _BaseClasses.TimerOneShot(tmBackgroundRefresh_Tick);
        }

        btnAdd.Tooltip = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(21378), StringTable.StringPool.GetString(674097), StringTable.StringPool.GetString(21363));
        btnRemove.Tooltip = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(21518), StringTable.StringPool.GetString(577044), StringTable.StringPool.GetString(577057));
        btnRemoveAll.Tooltip = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(577072), StringTable.StringPool.GetString(577093), StringTable.StringPool.GetString(577118));

        // The cast throws if MovableStatic.Form is not a SigForm; here it is only used to pick the
        // labels of the first combo by module.
        var sgfrm = (SigForm)(MovableStatic.Form);

        // Create DataTable  
        _dt = new System.Data.DataTable(StringTable.StringPool.GetString(720920));
        // Each grid column binds to one of these four short columns by DataPropertyName, so the
        // combo item values must also be short for the selections to match.
        DataColumn fieldColumn = _dt.Columns.Add(StringTable.StringPool.GetString(9782), typeof(short));
        DataColumn subfieldColumn = _dt.Columns.Add(StringTable.StringPool.GetString(720797), typeof(short));
        DataColumn methodColumn = _dt.Columns.Add(StringTable.StringPool.GetString(561772), typeof(short));
        DataColumn nivCodageEntColumn = _dt.Columns.Add(StringTable.StringPool.GetString(215597), typeof(short));
        mdgDataGridViewXPlus1.AllowRupture = false;
        mdgDataGridViewXPlus1.DataSource = _dt;
        mdgDataGridViewXPlus1.ColumnsSortable = false;
        mdgDataGridViewXPlus1.AllowFilter = false;

        // Methode item de la colonnne
        var Columns = new List<TorlevikComboItem>();
        // Runs i from 1 to 6 and skips 5, so the combo offers the five values 1, 2, 3, 4 and 6,
        // each labelled by xLibTypeDoc with a prefix chosen by whether the module is CLI.
        for (short i = 1; i <= 6; (i)++)
        {
            if ((i == 5))
                continue;
            ;
            Columns.Add(new TorlevikComboItem(MercatorController.xFunctions.xLibTypeDoc(((sgfrm.SigData.Module == _SigEnum.CLI) ? StringTable.StringPool.GetString(113909) : StringTable.StringPool.GetString(12802)), i, Globals.Langue), i));
        }
        var fieldColumnCombo = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
        fieldColumnCombo.DisplayMember = StringTable.StringPool.GetString(9685);
        fieldColumnCombo.ValueMember = StringTable.StringPool.GetString(10197);
        fieldColumnCombo.DataSource = Columns;
        fieldColumnCombo.HeaderText = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(720935), StringTable.StringPool.GetString(720935), StringTable.StringPool.GetString(720935));
        fieldColumnCombo.Width = 90;
        fieldColumnCombo.DataPropertyName = StringTable.StringPool.GetString(9782);
        fieldColumnCombo.Name = StringTable.StringPool.GetString(9782);
        fieldColumnCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        int fieldColumnComboIndex = mdgDataGridViewXPlus1.Columns.Add(fieldColumnCombo);

        //Sous-ordre
        var subfieldColumnTb = new DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn();
        subfieldColumnTb.HeaderText = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(720944), StringTable.StringPool.GetString(720953), StringTable.StringPool.GetString(720964));
        // Limits the sub-order to 1 through 9, edited with up/down arrows.
        subfieldColumnTb.MinValue = 1;
        subfieldColumnTb.MaxValue = 9;
        subfieldColumnTb.DataPropertyName = StringTable.StringPool.GetString(720797);
        subfieldColumnTb.Name = StringTable.StringPool.GetString(720797);
        subfieldColumnTb.Width = 50;
        subfieldColumnTb.ShowUpDown = true;
        int subfieldColumnTbIndex = mdgDataGridViewXPlus1.Columns.Add(subfieldColumnTb);

        // Mode
        var Columns1 = new System.Collections.Generic.List<TorlevikComboItem>();
        // Three fixed modes with the values 1, 2 and 3.
        Columns1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(575943), StringTable.StringPool.GetString(610039), StringTable.StringPool.GetString(610050)), ((short)(1))));
        Columns1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(720975), StringTable.StringPool.GetString(721004), StringTable.StringPool.GetString(721037)), ((short)(2))));
        Columns1.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(721072), StringTable.StringPool.GetString(721111), StringTable.StringPool.GetString(721156)), ((short)(3))));
        var methodColumnCombo = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
        methodColumnCombo.DisplayMember = StringTable.StringPool.GetString(9685);
        methodColumnCombo.ValueMember = StringTable.StringPool.GetString(10197);
        methodColumnCombo.DataSource = Columns1;
        methodColumnCombo.HeaderText = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(721199), StringTable.StringPool.GetString(721199), StringTable.StringPool.GetString(721199));
        methodColumnCombo.Width = 160;
        methodColumnCombo.DataPropertyName = StringTable.StringPool.GetString(561772);
        methodColumnCombo.Name = StringTable.StringPool.GetString(561772);
        methodColumnCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        int methodColumnComboIndex = mdgDataGridViewXPlus1.Columns.Add(methodColumnCombo);


        // Button to lunch grid context menu
        int btnMapCntxMnuIndex = mdgDataGridViewXPlus1.Columns.Add(StringTable.StringPool.GetString(720783), "");
        mdgDataGridViewXPlus1.Columns[StringTable.StringPool.GetString(720783)].Width = 20;
        mdgDataGridViewXPlus1.Columns[StringTable.StringPool.GetString(720783)].ReadOnly = true;
        mdgDataGridViewXPlus1.Columns[StringTable.StringPool.GetString(720783)].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
        mdgDataGridViewXPlus1.Columns[StringTable.StringPool.GetString(720783)].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        // The last Font argument is GDI character set 2, so the glyph drawn depends on this font
        // rather than on ordinary text.
        mdgDataGridViewXPlus1.Columns[StringTable.StringPool.GetString(720783)].DefaultCellStyle.Font = new System.Drawing.Font(StringTable.StringPool.GetString(721208), ((float)(8.25)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));

        // Code codage ent
        var Columns2 = new System.Collections.Generic.List<TorlevikComboItem>();
        // Numbers the entries of a localized comma-separated list from 1 upward; for example a
        // list of three entries gives items 1, 2 and 3, each labelled with a common prefix, a
        // separator and the entry.
        short i_2 = 1;
        foreach (string s in _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(721221), StringTable.StringPool.GetString(721312), StringTable.StringPool.GetString(721405)).Split(new char[] {','}))
        {
            Columns2.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(721504), StringTable.StringPool.GetString(721523), StringTable.StringPool.GetString(721546)) + StringTable.StringPool.GetString(721569) + s, i_2));
            i_2 = ((short)((i_2 + 1)));
        }

        //add
        Columns2.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(721574), StringTable.StringPool.GetString(721574), StringTable.StringPool.GetString(721574)), ((short)(90))));
        // The extra item with value 90 can be picked only when the global options string contains
        // a given code.
        Columns2[Columns2.Count - 1].Enabled = Globals.OptionsValue.Contains(StringTable.StringPool.GetString(215610));
        int i_75;
        {
            var fieldColumnCombo1 = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            fieldColumnCombo1.DisplayMember = StringTable.StringPool.GetString(9685);
            fieldColumnCombo1.ValueMember = StringTable.StringPool.GetString(10197);
            fieldColumnCombo1.DataSource = Columns2;
            fieldColumnCombo1.HeaderText = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(721585), StringTable.StringPool.GetString(721585), StringTable.StringPool.GetString(721598));
            fieldColumnCombo1.Width = 160;
            fieldColumnCombo1.DataPropertyName = StringTable.StringPool.GetString(215597);
            fieldColumnCombo1.Name = StringTable.StringPool.GetString(215597);
            fieldColumnCombo1.DropDownStyle = ComboBoxStyle.DropDownList;
            i_75 = mdgDataGridViewXPlus1.Columns.Add(fieldColumnCombo1);
            // Called once all bound columns exist, so the grid can act on the complete set of
            // standard columns.
            mdgDataGridViewXPlus1.OnStandardColumnsCreated();

            // Handler of cells formating
            mdgDataGridViewXPlus1.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridViewGrille_CellFormatting);


            // Create fuse context menu
            mnuApplyToAll = new System.Windows.Forms.ToolStripMenuItem();
            // 
            // mnuApplyToAll
            // 
            this.mnuApplyToAll.Name = StringTable.StringPool.GetString(721611);
            this.mnuApplyToAll.Click += new System.EventHandler(this.mnuApplyToAll_Click);

            // Both inserts go to position 0, so the separator is inserted first and then pushed
            // down, leaving the menu item at the top with the separator just below it.
            this.mdgDataGridViewXPlus1.ContextMenuStripGrid.Items.Insert(0, new ToolStripSeparator());
            this.mdgDataGridViewXPlus1.ContextMenuStripGrid.Items.Insert(0, this.mnuApplyToAll);
            this.mdgDataGridViewXPlus1.ContextMenuStripGrid.Opening += new System.ComponentModel.CancelEventHandler(this.output_ContextMenuStrip_Opening);
        }
    }

    /// <summary>
    /// Returns true only when the version number is at least 830, the module is CLI or FOU, and the
    /// field list holds the key made of Letter1 plus a fixed suffix; any other case returns false.
    /// </summary>
    internal static bool HasFieldForSig(SigBase _Sig)
    {

        if (Globals.VersionNumber >= 830)
        {
            if (_Sig.Module == _SigEnum.CLI | _Sig.Module == _SigEnum.FOU)
            {
                return _Sig.FieldList.ContainsKey(_Sig.Letter1 + StringTable.StringPool.GetString(603426));
            }
        }

        return false;

    }

    private void tmBackgroundRefresh_Tick(object sender, EventArgs e)
    {
        // Reapplies the panel colour from the one-shot timer set up in the constructor.
        pnlBottom.BackColor = Globals.FormBackColorValue;
    }

    private void output_ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Picks the menu text by whether the form currently has a filter, matching the two
        // branches of mnuApplyToAll_Click.
        var sgfrm = (SigForm)(Form);

        if (sgfrm.Filter != "")
        {
            mnuApplyToAll.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(719664), StringTable.StringPool.GetString(719741), StringTable.StringPool.GetString(719832));
        }
        else
        {
            mnuApplyToAll.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(719905), StringTable.StringPool.GetString(719946), StringTable.StringPool.GetString(719997));
        }
    }

    private void mnuApplyToAll_Click(object sender, EventArgs e)
    {
        var sgfrm = (SigForm)(Form);

        // The current record is written first and the command is dropped if that write fails, so
        // the XML sent below comes from rows that were just saved.
        if (!sgfrm.Sig.Write(sgfrm))
            return;

        string q;
        // With a filter, the query text gets the module, the lower-case Letter1 and the filter
        // itself; without one, only the module and the letter, so every record is targeted.
        if (sgfrm.Filter != "")
        {
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(720056), StringTable.StringPool.GetString(720159), StringTable.StringPool.GetString(720280))))
                return;

            q = string.Format(StringTable.StringPool.GetString(720379), sgfrm.Sig.Module, sgfrm.Sig.Letter1.ToLower(), sgfrm.Filter);
        }
        else
        {
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(720470), StringTable.StringPool.GetString(720529), StringTable.StringPool.GetString(720610))))
                return;

            q = string.Format(StringTable.StringPool.GetString(720695), sgfrm.Sig.Module, sgfrm.Sig.Letter1.ToLower());
        }

        using (var cmd = new System.Data.SqlClient.SqlCommand(q))
        {
            // The XML from OutputsXml is passed as a VarChar parameter rather than placed in the
            // query text.
            cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(720766), OutputsXml).SqlDbType = System.Data.SqlDbType.VarChar;
            if (Api.SqlExec(Globals.RepDataValue, cmd))
            {
                // Shows message 14 from Api.Iif_langue when SqlExec returns true.
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
            }
        }
    }

    /// <summary> 
    /// Grid Cell formating
    /// </summary>
    private void DataGridViewGrille_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        // Bouton Map
        if (mdgDataGridViewXPlus1.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(720783))
        {
            // Replaces the empty value of the button column with a fixed glyph string each time a
            // cell of that column is formatted.
            e.Value = StringTable.StringPool.GetString(720794);
        }
    }

    public delegate void AfterReadHandler(object sender, System.EventArgs e);
    /// <summary>
    /// After reading current record value
    /// </summary>
    [Category("Mercator")]
    [Browsable(true)]
    [Description("After reading current record value")]
    public event AfterReadHandler AfterRead;

    /// <summary>
    /// Raises the <see cref="AfterRead">AfterRead</see> event
    /// </summary>
    public virtual void OnAfterRead(EventArgs e)
    {
        // Reloads _dt from the current record; the table is cleared first so rows from the
        // previously shown record never remain.
        var sgfrm = (SigForm)(Form);

        _dt.Rows.Clear();

        // The value is read as text from the column named Letter1 plus a suffix; DBNull.ToString
        // gives an empty string, so a null column loads as an empty list.
        string s = sgfrm.DataSourceRow[sgfrm.SigData.Letter1 + StringTable.StringPool.GetString(215431)].ToString();
        if (s != "")
        {
            // A null dataset also leaves the list empty; otherwise only the first table of the
            // dataset is imported.
            var ds = Api.DataSetFromXmlString(s);
            if (ds != null)
            {
                foreach (DataRow r in ds.Tables[0].Rows)
                    _dt.ImportRow(r);
            }
        }

        // ImportRow keeps the state of each imported row, so AcceptChanges marks them all
        // Unchanged and IsModified starts at false after a read.
        _dt.AcceptChanges();
        _modified = false;

        if (AfterRead != null)
            AfterRead(this, e);
    }

    public delegate void BeforeWriteHandler(object sender, System.EventArgs e);
    /// <summary>
    /// Before writing current record value
    /// </summary>
    [Description("Before writing current record value")]
    [Category("Mercator")]
    [Browsable(true)]
    public event BeforeWriteHandler BeforeWrite;

    /// <summary>
    ///  Raises the <see cref="BeforeWrite">BeforeWrite</see> event
    /// </summary>
    public virtual void OnBeforeWrite(EventArgs e)
    {
        // Raised for subscribers only; no data is moved here.
        if (BeforeWrite != null)
            BeforeWrite(this, e);
    }

    public delegate void AfterWriteHandler(object sender, System.EventArgs e);
    /// <summary>
    /// After writing current record value
    /// </summary>
    [Browsable(true)]
    [Description("After writing current record value")]
    [Category("Mercator")]
    public event AfterWriteHandler AfterWrite;

    /// <summary>
    /// Raises the <see cref="AfterWrite">AfterWrite</see> event
    /// </summary>
    public virtual void OnAfterWrite(EventArgs e)
    {
        if (mdgDataGridViewXPlus1 != null)
        {
            // After a save the rows become Unchanged and _modified is cleared, so IsModified
            // reports false until the next edit.
            if (mdgDataGridViewXPlus1.DataSource != null && mdgDataGridViewXPlus1.DataSource is DataTable)
                ((DataTable)mdgDataGridViewXPlus1.DataSource).AcceptChanges();
        }

        _modified = false;

        if (AfterWrite != null)
            AfterWrite(this, e);
    }

    /// <summary>
    /// Tells PushValue whether the rows differ from the last read or write.
    /// </summary>
    private bool IsModified()
    {
        // A read-only control never reports a change, even if _modified was set.
        if (ReadOnly)
            return false;

        // Removals are tracked only in this flag, since RemoveAt and Clear take rows out of _dt
        // and the RowState scan below cannot see them.
        if (_modified)
            return true;

        // Commits any cell still being edited, so a value typed but not yet confirmed counts as a
        // change in the scan.
        mdgDataGridViewXPlus1.EndEditForFlush(btnAdd);

        foreach (DataRow r in _dt.Rows)
        {
            if ((r.RowState == DataRowState.Modified | (r.RowState == DataRowState.Added)))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Serialises the current rows to XML, or returns an empty string when there are none.
    /// </summary>
    private string OutputsXml
    {
        get
        {
            var sgfrm = (SigForm)(Form);
            if (_dt.Rows.Count == 0)
                return "";
            // ToTable with distinct set to true keeps one row per combination of field, sub-order
            // and mode, so duplicate combinations collapse into one.
            DataTable dt = (new System.Data.DataView(_dt, "", "", System.Data.DataViewRowState.CurrentRows)).ToTable(true, StringTable.StringPool.GetString(9782), StringTable.StringPool.GetString(720797), StringTable.StringPool.GetString(561772));
            DataColumn c = dt.Columns.Add(StringTable.StringPool.GetString(215597), typeof(short));
            foreach (DataRow r in dt.Rows)
            {
                // Fills the coding level from the first row Select returns for the same three
                // values; for example rows (1,1,1,2) and (1,1,1,3) yield a single output row
                // holding whichever level comes first. The match always exists, since the key was
                // taken from _dt.
                DataRow[] dr = _dt.Select(string.Format(StringTable.StringPool.GetString(720808), r[StringTable.StringPool.GetString(9782)], r[StringTable.StringPool.GetString(720797)], r[StringTable.StringPool.GetString(561772)]));
                r[StringTable.StringPool.GetString(215597)] = dr[0][StringTable.StringPool.GetString(215597)];
            }

            return Api.DataTableToXmlString(dt);
        }
    }

    /// <summary>
    /// Returns false and leaves the record untouched when nothing changed; otherwise stores the XML
    /// in the record's column and returns true.
    /// </summary>
    internal bool PushValue()
    {
        if (!IsModified())
            return false;

        var sgfrm = (SigForm)(Form);
        sgfrm.DataSourceRow[sgfrm.SigData.Letter1 + StringTable.StringPool.GetString(215431)] = OutputsXml;
        return true;
    }

    /// <summary>
    /// Add empty row
    /// </summary>
    private void btnAdd_Click(object sender, System.EventArgs e)
    {
        // A new row starts with 1 in every column, a value present in each combo list, and stays
        // in the Added state so IsModified detects it without _modified.
        DataRow r = _dt.NewRow();
        r[StringTable.StringPool.GetString(9782)] = 1;
        r[StringTable.StringPool.GetString(720797)] = 1;
        r[StringTable.StringPool.GetString(561772)] = 1;
        r[StringTable.StringPool.GetString(215597)] = 1;
        _dt.Rows.Add(r);
        // Moves to the first cell of the last grid row, which is the new row because the grid's
        // columns cannot be sorted.
        mdgDataGridViewXPlus1.CurrentCell = mdgDataGridViewXPlus1.Rows[mdgDataGridViewXPlus1.Rows.Count - 1].Cells[0];
    }

    private void btnRemove_Click(object sender, System.EventArgs e)
    {
        if (mdgDataGridViewXPlus1.CurrentRow == null)
            return;

        // The grid's current row is mapped to its index in _dt before removal; the row leaves the
        // table entirely, hence the flag.
        _dt.Rows.RemoveAt(Api.DataGridViewCurrentRowToDataTableRowIndex(mdgDataGridViewXPlus1));
        _modified = true;
    }

    // Empty rows
    private void btnRemoveAll_Click(object sender, System.EventArgs e)
    {
        // The check on an empty table comes first, so no question is asked when there is nothing
        // to remove.
        if (_dt.Rows.Count == 0 || !Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(673889), StringTable.StringPool.GetString(673940), StringTable.StringPool.GetString(673981))))
        {
            return;
        }

        _dt.Rows.Clear();
        _modified = true;
    }

    /// <summary>
    /// Shared by the grid binding, the read and write methods, OutputsXml and the buttons; created
    /// once in the constructor.
    /// </summary>
    private System.Data.DataTable _dt;
    /// <summary>
    /// Set by the remove buttons and cleared by OnAfterRead and OnAfterWrite.
    /// </summary>
    private bool _modified;
    /// <summary>
    /// Created in the constructor rather than in InitializeComponent, and enabled or disabled
    /// together with the buttons by ReadOnly.
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem mnuApplyToAll;
}
}

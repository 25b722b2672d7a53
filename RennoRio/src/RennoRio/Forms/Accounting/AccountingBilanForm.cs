/*
 * Shows a hierarchical accounting report as a tree and offers copying, exporting, printing and two
 * text-file exports. The flat `data` table, ordered parent before child, is turned into nodes in
 * `Load`, where a stack of already-added nodes gives each row its parent. For the `Tablex` type,
 * level-3 nodes start with a placeholder child and query their detail rows on first expansion;
 * those rows are appended to `data` so that copy, export and printing see them too. When a
 * reference table is passed, an editable column appears, and edits mark the form dirty and clear
 * the cached export table. Saving writes the edits through SQL before closing, and closing with
 * unsaved edits asks for confirmation.
 */
namespace RennoRio.Forms.Accounting
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using DevComponents.AdvTree;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using Dialogs2;
    using MercatorApi;
    using RennoRio.BoutonsPro;
    using RennoRio.Interfaces;
    using RennoRio.Reporting;
    using RennoRio.Sig;
    using RennoRio.Wait;

    #endregion

    /// <summary>
    /// One instance serves one report. `Load` builds the tree once and then drops `nodeStack`, so
    /// the node-building code cannot run a second time on the same form.
    /// </summary>
    public class AccountingBilanForm : RennoRio._BaseClasses.BaseForm, IPrintableForm, IStandardPrintableForm
    {
        #region Variables

        /// <summary>
        /// Report kind. It decides the row colours and fonts, the print layout, lazy detail
        /// loading, the visibility of the code column and the extra context-menu entry.
        /// </summary>
        private BilanType bilanType;
        /// <summary>
        /// One descriptor per amount column, in display order. Each `Source` names a column of
        /// `data`, and amount cells begin at tree index 2, or 3 when the progress column is shown.
        /// </summary>
        private List<ColumnDescriptor> columns;
        /// <summary>
        /// The caller's row table, displayed and exported as is. `Load` adds the progress column to
        /// it, and expanding `Tablex` nodes appends level-9 detail rows to it.
        /// </summary>
        private DataTable data;
        /// <summary>
        /// When true, amounts use the pool's base number format only. When false, decimal places
        /// are appended according to `Globals.DEC_DEV_C`.
        /// </summary>
        private bool arrondi;
        private BilanLegalSubtype subType;
        private string langue;
        /// <summary>
        /// Selects whether detail queries in `AdvTree_BeforeExpand` are parameterised by start/end
        /// dates or by six-character period strings.
        /// </summary>
        private AccountingProcedures.Procedures.BilanSelection periodsOrDates;
        /// <summary>
        /// Cache filled by `BuildExportTable`. It is set back to null whenever `data` changes:
        /// after detail rows are loaded and on every progress-code edit.
        /// </summary>
        private DataTable exportTable;
        /// <summary>
        /// Composite format body placed between two pool strings each time an amount is turned into
        /// cell text.
        /// </summary>
        private string numberFormat;
        /// <summary>
        /// Row background per level, indexed by level minus one, so only levels 1 to 8 are
        /// coloured.
        /// </summary>
        private Color[] backColors;
        /// <summary>
        /// Second gradient colour per level, matching `backColors` index for index.
        /// </summary>
        private Color[] backColors2;
        /// <summary>
        /// True exactly when a reference table was supplied. It enables the editable column, the
        /// save/cancel panel, the resize handler and the close confirmation.
        /// </summary>
        private bool withProgress;
        private DataTable referenceTable;
        /// <summary>
        /// Set by any `SourceTextBox` text change and reset at the end of `Load`. The save path and
        /// `FormClosing` use it to decide whether there is anything to keep.
        /// </summary>
        internal bool hasChanges;
        /// <summary>
        /// Set just before the save path calls `Close`, so that `FormClosing` does not ask again
        /// about unsaved edits.
        /// </summary>
        internal bool closeConfirmed;
        private IContainer components;
        private DevComponents.AdvTree.AdvTree advTree;
        private DevComponents.AdvTree.ColumnHeader titleColumn;
        private DevComponents.AdvTree.ColumnHeader codeColumn;
        private NodeConnector nodeConnector;
        private ElementStyle nodeStyle;
        private BleuPro buttonPanel;
        private ButtonXPro saveButton;
        private ButtonXPro cancelButton;
        /// <summary>
        /// Every node created in `Load`, in row order. The parent search walks it backwards, and
        /// after the tree is built it is set to null.
        /// </summary>
        private List<BilanNode> nodeStack = new List<BilanNode>();

        #endregion

        #region Constructor

        /// <summary>
        /// `dtColReference` may be null; that alone turns off the progress features. Only the
        /// colour tables are computed here, and the tree itself is built later in `Load`.
        /// </summary>
        public AccountingBilanForm(BilanType type,
                                    string title,
                                    List<ColumnDescriptor> columns,
                                    DataTable dt,
                                    bool arrondi,
                                    BilanLegalSubtype subType,
                                    string langue,
                                    AccountingProcedures.Procedures.BilanSelection periodsOrDates,
                                    DataTable dtColReference)
            : base(StringPool.GetString(1150029) + type.ToString())
        {
            this.bilanType = type;
            this.columns = columns;
            this.data = dt;
            this.arrondi = arrondi;
            this.subType = subType;
            this.langue = langue;
            this.periodsOrDates = periodsOrDates;
            this.withProgress = dtColReference != null;
            this.referenceTable = dtColReference;
            // Must run before any control is touched: `advTree` is created here, and the next line
            // uses it.
            this.InitializeComponent();
            this.advTree.LicenseKey = StringPool.GetString(22605);
            this.Text = title;

            // Eight entries cover levels 1 to 8. Rows of level 9 and above keep the default node
            // style in `Load`.
            this.backColors = new Color[8];
            this.backColors2 = new Color[8];

            for (int i = 0; i < 8; i++)
            {
                // Level 1 gets a fixed colour, and each following level lightens the previous one
                // by 0.09. For the `Legal` type, indexes 3 to 7 (levels 4 to 8) are white instead,
                // so only the top three levels are tinted. Each entry depends on the one before
                // it, so the loop must run in ascending order.
                if (i == 0)
                {
                    this.backColors[i] = Color.FromArgb(255, 226, 140);
                }
                else if (type == BilanType.Legal && i > 2)
                {
                    this.backColors[i] = Color.White;
                }
                else
                {
                    this.backColors[i] = _Divers.LightenColor(this.backColors[i - 1], 0.09);
                }
                // With the 3D theme, the second colour is a further 0.33 lighter, giving each row
                // a gradient. Without it, both colours are equal and the fill is flat.
                if (Globals.Theme3DEnabled)
                {
                    this.backColors2[i] = _Divers.LightenColor(this.backColors[i], 0.33);
                }
                else
                {
                    this.backColors2[i] = this.backColors[i];
                }
            }
        }

        #endregion

        /// <summary>
        /// Works on a copy, so the prefixing and column shuffling below never alter the rows shown
        /// in the tree or used by the exports.
        /// </summary>
        public DataSet DataSourceForReport
        {
            get
            {
                DataSet ds = new DataSet();
                ds.Tables.Add(this.data.Copy());
                ds.Tables[0].TableName = StringPool.GetString(1125935);
                // Gives the text column the same "reference + separator + text" form as the tree's
                // first cell. An empty reference leaves the text unchanged.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string reference = dr[StringPool.GetString(71954)].ToString();
                    dr[StringPool.GetString(23616)] = reference + (reference == "" ? "" : StringPool.GetString(525477)) + dr[StringPool.GetString(23616)].ToString();
                }
                // Applies only to `Tablex` when the second column's source is one particular
                // column. For each row, that value moves to another column, a third column's value
                // takes its place, and the third is zeroed. For example, source 100 and third -40
                // become 100 in the other column, -40 in the source and 0 in the third.
                if (this.bilanType == BilanType.Tablex && this.columns.Count >= 2)
                {
                    if (this.columns[1].Source == StringPool.GetString(487767))
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            dr[StringPool.GetString(443409)] = dr[StringPool.GetString(487767)];
                            dr[StringPool.GetString(487767)] = dr[StringPool.GetString(487780)];
                            dr[StringPool.GetString(487780)] = 0;
                        }
                    }
                }
                return ds;
            }
        }

        /// <summary>
        /// Always supplies caption keys 1 to 4. Fewer columns are padded with empty captions; for
        /// example, two columns give keys 1 and 2 with text and keys 3 and 4 empty. More than four
        /// columns add more keys, with no padding.
        /// </summary>
        public Dictionary<string, object> ParametersForReport
        {
            get
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(StringPool.GetString(1125954), this.Text);
                dic.Add(StringPool.GetString(1125979), this.langue);
                dic.Add(StringPool.GetString(1126002), this.columns.Count);
                int i = 0;
                foreach (ColumnDescriptor cd in this.columns)
                {
                    i++;
                    dic.Add(StringPool.GetString(1126037) + i.ToString(), cd.Text);
                }
                if (i < 4)
                {
                    for (int j = i + 1; j <= 4; j++)
                    {
                        dic.Add(StringPool.GetString(1126037) + j.ToString(), "");
                    }
                }
                // `Legal` reports also get the start and end dates of the first column's exercise.
                // When the exercise is not found, both fall back to a fixed placeholder date.
                if (this.bilanType == BilanType.Legal)
                {
                    DataRow[] drx = Globals.CptaExercicesTable.Select(StringPool.GetString(357601) + this.columns[0].Num_ex);
                    if (drx.Length > 0)
                    {
                        dic.Add(StringPool.GetString(1126060), Convert.ToDateTime(drx[0][StringPool.GetString(70221)]));
                        dic.Add(StringPool.GetString(1126091), Convert.ToDateTime(drx[0][StringPool.GetString(70247)]));
                    }
                    else
                    {
                        dic.Add(StringPool.GetString(1126060), new DateTime(1900, 01, 01));
                        dic.Add(StringPool.GetString(1126091), new DateTime(1900, 01, 01));
                    }
                }
                return dic;
            }
        }

        /// <summary>
        /// Builds an enum member name from a prefix per report type, the mode parameter and, for
        /// `Legal`, optional suffixes. `Enum.Parse` throws if the assembled name is not a member,
        /// so every reachable combination must exist in `StandardPrintableFormEnum`.
        /// </summary>
        public StandardPrintableFormEnum StandardPrintableFormType
        {
            get
            {
                string yearSuffix = "";
                string versionSuffix = "";
                string mode = Globals.ParamsMap[StringPool.GetString(249840)];
                // Suffixes exist only in progress mode. The version suffix is also limited to one
                // mode, full `Legal` reports, and an exercise whose start year is at or after a
                // fixed threshold.
                if (this.withProgress)
                {
                    yearSuffix = StringPool.GetString(10191);
                    if (mode == StringPool.GetString(361300) && this.bilanType == BilanType.Legal && this.subType == BilanLegalSubtype.COMPLET)
                    {
                        DateTime date1;
                        DataRow[] drx2 = Globals.CptaExercicesTable.Select(StringPool.GetString(357601) + this.columns[0].Num_ex);
                        if (drx2.Length > 0)
                        {
                            date1 = Convert.ToDateTime(drx2[0][StringPool.GetString(70221)]);
                        }
                        else
                        {
                            date1 = new DateTime(1900, 01, 01);
                        }
                        if (date1.Year >= 2014)
                        {
                            versionSuffix = StringPool.GetString(1126118);
                        }
                    }
                }
                // Branches are checked in order. `Tablex` is split by column count (more than two,
                // or two or fewer), so every `Tablex` report gets a layout, and `_none` is
                // returned only for a type value not covered here.
                if (this.bilanType == BilanType.Interne)
                {
                    return (StandardPrintableFormEnum)Enum.Parse(typeof(StandardPrintableFormEnum), StringPool.GetString(1126127) + mode);
                }
                if (this.bilanType == BilanType.Tablex)
                {
                    if (this.columns.Count > 2)
                    {
                        return (StandardPrintableFormEnum)Enum.Parse(typeof(StandardPrintableFormEnum), StringPool.GetString(1126152) + mode);
                    }
                }
                if (this.bilanType == BilanType.Tablex)
                {
                    if (this.columns.Count <= 2)
                    {
                        return (StandardPrintableFormEnum)Enum.Parse(typeof(StandardPrintableFormEnum), StringPool.GetString(1126177) + mode);
                    }
                }
                if (this.bilanType == BilanType.Legal && this.subType == BilanLegalSubtype.COMPLET)
                {
                    return (StandardPrintableFormEnum)Enum.Parse(typeof(StandardPrintableFormEnum), StringPool.GetString(1126200) + yearSuffix + mode + versionSuffix);
                }
                if (this.bilanType == BilanType.Legal)
                {
                    return (StandardPrintableFormEnum)Enum.Parse(typeof(StandardPrintableFormEnum), StringPool.GetString(1126229) + yearSuffix + mode);
                }
                return StandardPrintableFormEnum._none;
            }
        }

        #region Methodes

        /// <summary>
        /// Runs once when the form loads. It finishes the columns, turns every row of `data` into a
        /// node, then sets up expansion and the context menu. Rows must arrive ordered so that each
        /// parent comes before its children.
        /// </summary>
        private void AccountingBilanForm_Load(object sender, EventArgs e)
        {
            // The progress column is added to `data` before the rows are read, because each row's
            // value is filled in further down. The event handlers are attached only in this mode,
            // so plain reports close without any confirmation.
            if (this.withProgress)
            {
                this.data.Columns.Add(StringPool.GetString(30407), typeof(string));
                this.Resize += new EventHandler(this.AccountingBilanForm_Resize);
                this.FormClosing += new FormClosingEventHandler(this.AccountingBilanForm_FormClosing);
                this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
                this.saveButton.Click += new EventHandler(this.SaveButton_Click);
            }
            else
            {
                this.buttonPanel.Visible = false;
            }

            // For example, with `DEC_DEV_C` = 2 the format is the base plus the separator plus two
            // repeated placeholder characters. With `DEC_DEV_C` = 0 the separator is left out.
            // With rounding on, only the base is used.
            if (!this.arrondi)
            {
                this.numberFormat = StringPool.GetString(1126260) + Api.Iif(Globals.DEC_DEV_C > 0, StringPool.GetString(4744), "") + Api.Replicate(StringPool.GetString(4747), Globals.DEC_DEV_C);
            }
            else
            {
                this.numberFormat = StringPool.GetString(1126260);
            }

            string mode = Globals.ParamsMap[StringPool.GetString(249840)];

            // Adv tree
            this.advTree.BeginUpdate();

            this.advTree.AllowDrop = false;

            // Each header takes one of three texts depending on the report language, so the
            // headers match the language the amounts are presented in.
            this.advTree.Columns[0].Text = _Divers.Iif_langue(this.langue, StringPool.GetString(703296), StringPool.GetString(670392), StringPool.GetString(353387));
            this.advTree.Columns[1].Text = _Divers.Iif_langue(this.langue, StringPool.GetString(670383), StringPool.GetString(670383), StringPool.GetString(670383));
            // The progress column is added before the amount columns, so it sits at tree index 2
            // and every amount column shifts one place to the right.
            if (this.withProgress)
            {
                DevComponents.AdvTree.ColumnHeader chf = new DevComponents.AdvTree.ColumnHeader(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318636), StringPool.GetString(318655), StringPool.GetString(1126303)));
                chf.SortingEnabled = false;
                chf.Width.Absolute = 90;
                this.advTree.Columns.Add(chf);
            }

            foreach (ColumnDescriptor cd in this.columns)
            {
                this.advTree.Columns.Add(cd.CreateHeader());
            }

            // `nivo` is the row's level: 1 for roots and 9 for account detail. The code, reference
            // and style columns drive the captions, the amount visibility and the lazy loading
            // below.
            foreach (DataRow dr in this.data.Rows)
            {
                int nivo = Convert.ToInt32(dr[StringPool.GetString(24437)]);
                string code = dr[StringPool.GetString(443302)].ToString();
                string reference = dr[StringPool.GetString(71954)].ToString();
                string style = dr[StringPool.GetString(457776)].ToString();
                BilanNode cn = new BilanNode(nivo);
                cn.Style = new ElementStyle();
                // Levels 1 to 8 index the colour tables at `nivo - 1`; level 1 uses entry 0.
                // Non-`Legal` types also get bold text. Levels 9 and above keep the default style.
                if (nivo < 9)
                {
                    if (this.bilanType != BilanType.Legal)
                    {
                        cn.Style.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                    }
                    cn.Style.BackColor = this.backColors[nivo - 1];
                    cn.Style.BackColor2 = this.backColors2[nivo - 1];
                }
                int j = 0;
                while (j < 2 + this.columns.Count)
                {
                    cn.Cells.Add(new DevComponents.AdvTree.Cell());
                    j++;
                }

                // In one mode, rows with a particular reference get fixed captions for certain
                // code and language pairs, and plain row text for any other pair. All remaining
                // rows use "reference + separator + text", the same form as the report and export
                // tables.
                string firstText;
                if (reference == StringPool.GetString(695733) && mode == StringPool.GetString(361300))
                {
                    if (this.langue == StringPool.GetString(10200) && code == StringPool.GetString(1126322))
                    {
                        firstText = StringPool.GetString(1126329);
                    }
                    else if (this.langue == StringPool.GetString(291737) && code == StringPool.GetString(1126322))
                    {
                        firstText = StringPool.GetString(1126388);
                    }
                    else if (this.langue == StringPool.GetString(10200) && code == StringPool.GetString(1126441))
                    {
                        firstText = StringPool.GetString(1126448);
                    }
                    else if (this.langue == StringPool.GetString(30349) && code == StringPool.GetString(1126441))
                    {
                        firstText = StringPool.GetString(1126503);
                    }
                    else if (this.langue == StringPool.GetString(10200) && code == StringPool.GetString(1126558))
                    {
                        firstText = StringPool.GetString(1126565);
                    }
                    else if (this.langue == StringPool.GetString(30349) && code == StringPool.GetString(1126558))
                    {
                        firstText = StringPool.GetString(1126622);
                    }
                    else
                    {
                        firstText = dr[StringPool.GetString(23616)].ToString();
                    }
                }
                else
                {
                    firstText = reference + (reference == "" ? "" : StringPool.GetString(525477)) + dr[StringPool.GetString(23616)].ToString();
                }
                cn.Cells[0].Text = firstText;

                // Rows with one particular code show only their caption: no code cell, no amounts
                // and no progress box.
                if (code != StringPool.GetString(1126681))
                {
                    // In this mode, `Legal` reports show the row's one or two code values instead
                    // of the row code. With two columns the cell stays empty unless both values
                    // are non-null.
                    if (this.bilanType == BilanType.Legal && mode == StringPool.GetString(361300))
                    {
                        if (this.columns.Count == 1)
                        {
                            cn.Cells[1].Text = (dr[StringPool.GetString(478311)] == DBNull.Value ? "" : dr[StringPool.GetString(478311)].ToString());
                        }
                        else
                        {
                            cn.Cells[1].Text = (dr[StringPool.GetString(478311)] != DBNull.Value && dr[StringPool.GetString(478322)] != DBNull.Value ? dr[StringPool.GetString(478311)].ToString() + StringPool.GetString(100433) + dr[StringPool.GetString(478322)].ToString() : "");
                        }
                    }
                    else
                    {
                        cn.Cells[1].Text = code;
                    }
                    // Amounts are hidden only when all three hold: the style starts with the given
                    // prefix, the level is 1, and the mode is not the given one. For example, a
                    // level-1 row with that style is still filled in that mode.
                    if (!style.StartsWith(StringPool.GetString(1126692)) || nivo != 1 || mode == StringPool.GetString(424947))
                    {
                        int k = 2 + (this.withProgress ? 1 : 0);
                        foreach (ColumnDescriptor cd in this.columns)
                        {
                            cn.Cells[k].Text = String.Format(StringPool.GetString(356796) + this.numberFormat + StringPool.GetString(356803), dr[cd.Source]);
                            cn.Cells[k].StyleNormal = new ElementStyle();
                            cn.Cells[k].StyleNormal.TextAlignment = eStyleTextAlignment.Far;
                            k++;
                        }
                    }
                    // Copies this row code's saved value from the reference table into `data`, or
                    // "" when there is none. The hosted text box then edits `data` directly, and
                    // its constructor setting `Text` already marks the form dirty; the end of
                    // `Load` resets that.
                    if (this.withProgress)
                    {
                        DataRow[] dr2 = this.referenceTable.Select(string.Format(StringPool.GetString(479459), dr[StringPool.GetString(443302)]));
                        if (dr2.Length > 0)
                        {
                            dr[StringPool.GetString(30407)] = dr2[0][StringPool.GetString(30407)];
                        }
                        else
                        {
                            dr[StringPool.GetString(30407)] = "";
                        }
                        cn.Cells[2].HostedControl = new SourceTextBox(this, dr);
                    }
                }
                // A non-root row goes under the most recent earlier node with a smaller depth. For
                // levels 1, 2, 3, 3, 2, both 3s go under the first 2, and the last 2 goes under
                // the 1. A row with no shallower node before it is not attached to the tree.
                if (nivo == 1)
                {
                    this.advTree.Nodes.Add(cn);
                }
                else
                {
                    // Groupage sur les listes
                    for (int ii = this.nodeStack.Count - 1; ii >= 0; ii--)
                    {
                        if (this.nodeStack[ii].Depth < nivo)
                        {
                            this.nodeStack[ii].Nodes.Add(cn);
                            break;
                        }
                    }
                }
                // Every node is recorded, attached or not, so later rows can find it as a parent
                // and the `Tablex` expansion loop can visit it.
                this.nodeStack.Add(cn);
                // `Tablex` level-3 rows keep their account range and sort key in `NodeData`. An
                // empty child is added so the node can be expanded, and the real children are
                // fetched in `AdvTree_BeforeExpand`.
                if (this.bilanType == BilanType.Tablex && nivo == 3)
                {
                    cn.Data = new NodeData(dr[StringPool.GetString(916586)].ToString(), dr[StringPool.GetString(847860)].ToString(), Convert.ToInt64(dr[StringPool.GetString(457765)]));
                    DevComponents.AdvTree.Node nx = new DevComponents.AdvTree.Node();
                    cn.Nodes.Add(nx);
                }
            }

            // Fin Adv tree
            if (this.bilanType != BilanType.Tablex)
            {
                this.advTree.ExpandAll();
            }
            else
            {
                // Only nodes without pending detail are expanded, so level-3 nodes stay collapsed
                // and no detail query runs while the form loads.
                foreach (DevComponents.AdvTree.Node n2 in this.nodeStack)
                {
                    BilanNode n = (BilanNode)n2;
                    if (n.Data == null)
                    {
                        n.Expand();
                    }
                }
            }

            this.advTree.SelectionFocusAware = false;

            this.advTree.SelectionBoxStyle = eSelectionStyle.NodeMarker;

            if (mode == StringPool.GetString(361300) && this.bilanType != BilanType.Legal)
            {
                this.advTree.Columns[1].Visible = false;
            }

            // The handler is attached after the initial expansion above, so that expansion cannot
            // trigger detail loading.
            if (this.bilanType == BilanType.Tablex)
            {
                this.advTree.BeforeExpand += new AdvTreeNodeCancelEventHandler(this.AdvTree_BeforeExpand);
            }

            this.advTree.EndUpdate();

            // From here on only the tree holds the nodes.
            this.nodeStack = null;

            // Menu contextuel
            MenuItem mu0 = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(722107), StringPool.GetString(722126), StringPool.GetString(722159)), new EventHandler(this.CopyMenu_Click));
            MenuItem mu1 = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(722186), StringPool.GetString(722209), StringPool.GetString(722246)), new EventHandler(this.ExportMenu_Click));
            MenuItem mu2 = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(714014), StringPool.GetString(714035), StringPool.GetString(714070)), new EventHandler(this.ExpandMenu_Click));
            MenuItem mu3 = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(714095), StringPool.GetString(714120), StringPool.GetString(714155)), new EventHandler(this.CollapseMenu_Click));
            // The common menu has copy, export, a separator, expand all and collapse all. One mode
            // adds the statement export for `Legal`; another mode adds the spreadsheet export
            // instead.
            this.advTree.ContextMenu = new ContextMenu(new MenuItem[] { mu0, mu1, new MenuItem(StringPool.GetString(100433)), mu2, mu3 });
            if (mode == StringPool.GetString(249857) && this.bilanType == BilanType.Legal)
            {
                MenuItem mu4 = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1126695), StringPool.GetString(1126730), StringPool.GetString(1126777)), new EventHandler(this.ExportStatementMenu_Click));
                this.advTree.ContextMenu.MenuItems.Add(new MenuItem(StringPool.GetString(100433)));
                this.advTree.ContextMenu.MenuItems.Add(mu4);
            }
            else if (mode == StringPool.GetString(361300) && this.bilanType == BilanType.Legal)
            {
                MenuItem mu4 = new MenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1126820), StringPool.GetString(1126849), StringPool.GetString(1126890)));
                // The spreadsheet entry is disabled when there is a single column whose exercise
                // number is greater than 1.
                if (this.columns.Count == 1)
                {
                    if (this.columns[0].Num_ex > 1)
                    {
                        mu4.Enabled = false;
                    }
                }
                this.advTree.ContextMenu.MenuItems.Add(new MenuItem(StringPool.GetString(100433)));
                this.advTree.ContextMenu.MenuItems.Add(mu4);
                mu4.Click += new EventHandler(this.SpreadsheetMenu_Click);
            }

            // Must come last: creating each `SourceTextBox` set its text and so marked the form as
            // changed, although nothing has been edited yet.
            this.hasChanges = false;
        }

        #region closing

        /// <summary>
        /// Attached only in progress mode. When the close was not already confirmed and there are
        /// edits, it asks a yes/no question, and answering no cancels the close and keeps the form
        /// open.
        /// </summary>
        private void AccountingBilanForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this.closeConfirmed)
            {
                if (this.hasChanges)
                {
                    if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Actions

        /// <summary>
        /// Keeps both buttons at fixed offsets from the right edge. For example, a width of 700
        /// puts cancel at 415 and save at 547, a gap of 132 (120 for the button plus 12).
        /// </summary>
        private void AccountingBilanForm_Resize(object sender, EventArgs e)
        {
            this.cancelButton.Left = this.Width - 285;
            this.saveButton.Left = this.Width - 153;
        }

        /// <summary>
        /// Acts only on nodes still holding `NodeData`, which are the `Tablex` level-3 nodes whose
        /// detail has not been loaded. Other nodes expand normally.
        /// </summary>
        private void AdvTree_BeforeExpand(object sender, AdvTreeNodeCancelEventArgs e)
        {
            if (e.Node is BilanNode)
            {
                SigBase sig = _SigsStatic.SigByModule(_SigEnum.GEN);
                BilanNode n = (BilanNode)e.Node;
                if (n.Data != null)
                {
                    List<MercatorSqlParam> prms = new List<MercatorSqlParam>();

                    string query = StringPool.GetString(1126927);
                    string xx;
                    // The template's `{0}` becomes the report language when it differs from the
                    // default-language parameter and the field list has a field with that language
                    // suffix. Otherwise it becomes "".
                    if (this.langue != Globals.ParamsMap[StringPool.GetString(27538)] && sig.FieldList.ContainsKey(StringPool.GetString(32667) + this.langue))
                    {
                        xx = this.langue;
                    }
                    else
                    {
                        xx = "";
                    }
                    string cmd = string.Format(query, xx);

                    // One extra clause is appended only when a chain of parameter values all match
                    // and the node covers exactly one particular account range.
                    if (Globals.ParamsMap.ContainsKey(StringPool.GetString(424952)))
                    {
                        if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857))
                        {
                            if (Globals.ParamsMap[StringPool.GetString(424952)] == StringPool.GetString(424969))
                            {
                                if (n.Data.fromAccount == StringPool.GetString(1127527))
                                {
                                    if (n.Data.toAccount == StringPool.GetString(1127532))
                                    {
                                        cmd += StringPool.GetString(1127553);
                                    }
                                }
                            }
                        }
                    }

                    // Date mode rewrites two tokens of the query and adds a start/end pair for
                    // each of the four column slots, whatever the column count. Slots without a
                    // matching column get the fallback pair from `GetColumnDates`.
                    if (this.periodsOrDates == AccountingProcedures.Procedures.BilanSelection.ByDates)
                    {
                        cmd = cmd.Replace(StringPool.GetString(484746), StringPool.GetString(483308)).Replace(StringPool.GetString(1127606), StringPool.GetString(94209));
                        for (int j = 1; j <= 4; j++)
                        {
                            DateTime[] dtx = this.GetColumnDates(j);
                            prms.Add(new MercatorSqlParam(string.Format(StringPool.GetString(1127615), j), dtx[0]));
                            prms.Add(new MercatorSqlParam(string.Format(StringPool.GetString(1127634), j), dtx[1]));
                        }
                    }
                    else
                    {
                        // Period mode always adds four pairs of six-character `Char` parameters.
                        // Unmatched slots get the fallback strings from `GetColumnPeriods`.
                        for (int j = 1; j <= 4; j++)
                        {
                            string[] perx = this.GetColumnPeriods(j);
                            prms.Add(new MercatorSqlParam(string.Format(StringPool.GetString(1127653), j), perx[0], SqlDbType.Char, 6));
                            prms.Add(new MercatorSqlParam(string.Format(StringPool.GetString(1127670), j), perx[1], SqlDbType.Char, 6));
                        }
                    }
                    if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300))
                    {
                        cmd = cmd.Replace(StringPool.GetString(1127687), StringPool.GetString(1127698));
                        cmd = cmd.Replace(StringPool.GetString(1127721), StringPool.GetString(1127732));
                    }
                    // The account range bounds are passed as `Char(10)` parameters taken from the
                    // node's `NodeData`.
                    prms.Add(new MercatorSqlParam(StringPool.GetString(1127755), n.Data.fromAccount, SqlDbType.Char, 10));
                    prms.Add(new MercatorSqlParam(StringPool.GetString(1127764), n.Data.toAccount, SqlDbType.Char, 10));

                    WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
                    DataSet ds = Api.Zselect(Globals.RepDataValue, cmd, prms);
                    // When the query returns null, the expansion is cancelled. The placeholder and
                    // `NodeData` stay, so the next expansion attempt runs the query again.
                    if (ds == null)
                    {
                        WaitStatic.WaitClear();
                        e.Cancel = true;
                        return;
                    }
                    Api.TrimEndDataTable(ds.Tables[0]);
                    this.advTree.BeginUpdate();
                    // Removes the placeholder child before the real rows are added.
                    n.Nodes.Clear();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        double val1 = Convert.ToDouble(dr[StringPool.GetString(443396)]);
                        double val2 = Convert.ToDouble(dr[StringPool.GetString(443409)]);
                        double posx = Convert.ToDouble(dr[StringPool.GetString(487767)]);
                        double negx = Convert.ToDouble(dr[StringPool.GetString(487780)]);
                        // A detail row is skipped only when all four values round to zero at
                        // `DEC_DEV_C` decimals. With 2 decimals, values 0.004, 0, 0, 0 are
                        // skipped, while 0.01 in any one of them keeps the row.
                        if (Math.Round(val1, Globals.DEC_DEV_C) == 0)
                        {
                            if (Math.Round(val2, Globals.DEC_DEV_C) == 0)
                            {
                                if (Math.Round(posx, Globals.DEC_DEV_C) == 0)
                                {
                                    if (Math.Round(negx, Globals.DEC_DEV_C) == 0)
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                        // Detail nodes have depth 9 and no progress box, and their amounts start
                        // at cell 2 even in progress mode.
                        BilanNode cn = new BilanNode(9);
                        for (int j = 0; j < 2 + this.columns.Count; j++)
                        {
                            cn.Cells.Add(new DevComponents.AdvTree.Cell());
                        }
                        cn.Cells[0].Text = dr[StringPool.GetString(71954)].ToString() + StringPool.GetString(525477) + dr[StringPool.GetString(356555)].ToString();
                        int k = 2;
                        foreach (ColumnDescriptor cd in this.columns)
                        {
                            cn.Cells[k].Text = String.Format(StringPool.GetString(356796) + this.numberFormat + StringPool.GetString(356803), dr[cd.Source]);
                            cn.Cells[k].StyleNormal = new ElementStyle();
                            cn.Cells[k].StyleNormal.TextAlignment = eStyleTextAlignment.Far;
                            k++;
                        }
                        n.Nodes.Add(cn);
                        // The detail row is also appended to `data`. Its sort key is the parent's
                        // key plus the account number, so the reference must convert to `Int64`.
                        // For example, parent key 5000 and reference "123" give 5123.
                        DataRow drF = this.data.NewRow();
                        drF[StringPool.GetString(71954)] = dr[StringPool.GetString(71954)];
                        drF[StringPool.GetString(23616)] = dr[StringPool.GetString(356555)];
                        drF[StringPool.GetString(443396)] = dr[StringPool.GetString(443396)];
                        drF[StringPool.GetString(443409)] = dr[StringPool.GetString(443409)];
                        drF[StringPool.GetString(487767)] = dr[StringPool.GetString(487767)];
                        drF[StringPool.GetString(487780)] = dr[StringPool.GetString(487780)];
                        drF[StringPool.GetString(24437)] = 9;
                        drF[StringPool.GetString(457765)] = n.Data.total + Convert.ToInt64(dr[StringPool.GetString(71954)]);
                        this.data.Rows.Add(drF);
                    }
                    this.advTree.EndUpdate();
                    // Clearing `NodeData` makes later expansions plain. The table and key column
                    // are then passed to `Api.DataTableSort`, and the export cache is dropped so
                    // the next copy or export includes the new rows.
                    n.Data = null;
                    Api.DataTableSort(this.data, StringPool.GetString(457765));
                    this.exportTable = null;
                    WaitStatic.WaitClear();
                }
            }
        }

        /// <summary>
        /// Finds the column whose `Source` is a fixed prefix followed by `index` and returns its
        /// two dates. For example, index 3 with only two columns falls back to the placeholder date
        /// pair.
        /// </summary>
        private DateTime[] GetColumnDates(int index)
        {
            DateTime[] ret = new DateTime[2] { new DateTime(1900, 1, 1), new DateTime(1900, 1, 1) };
            foreach (ColumnDescriptor cd in this.columns)
            {
                if (cd.Source == StringPool.GetString(457709) + index.ToString())
                {
                    ret[0] = cd.Date1;
                    ret[1] = cd.Date2;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Works like `GetColumnDates` but returns the two period strings. Both fall back to the
        /// same pool string when no column's `Source` matches.
        /// </summary>
        private string[] GetColumnPeriods(int index)
        {
            string[] str = new string[2] { StringPool.GetString(1127773), StringPool.GetString(1127773) };
            foreach (ColumnDescriptor cd in this.columns)
            {
                if (cd.Source == StringPool.GetString(457709) + index.ToString())
                {
                    str[0] = cd.Per1;
                    str[1] = cd.Per2;
                    break;
                }
            }
            return str;
        }

        /// <summary>
        /// The table is built once and cached. Later copy and export calls reuse it until detail
        /// rows are loaded or a progress code is edited.
        /// </summary>
        private DataTable BuildExportTable()
        {
            if (this.exportTable != null)
            {
                return this.exportTable;
            }
            DataTable dtx = new DataTable(this.Text);

            // Columns follow the tree order: text, code, optional progress, amounts, then level.
            // Captions come from the tree headers, so exported headers are in the language shown
            // on screen.
            dtx.Columns.Add(StringPool.GetString(23616), typeof(string));
            dtx.Columns[0].Caption = this.advTree.Columns[0].Text;

            dtx.Columns.Add(StringPool.GetString(443302), typeof(string));
            dtx.Columns[1].Caption = this.advTree.Columns[1].Text;

            if (this.withProgress)
            {
                dtx.Columns.Add(StringPool.GetString(30407), typeof(string));
                dtx.Columns[2].Caption = this.advTree.Columns[2].Text;
            }
            // Starts at the tree index of the first amount column, which keeps each caption
            // matched to its amount header when the progress column is present.
            int j = 2 + (this.withProgress ? 1 : 0);
            foreach (ColumnDescriptor cd in this.columns)
            {
                dtx.Columns.Add(cd.Source, typeof(decimal));
                dtx.Columns[dtx.Columns.Count - 1].Caption = this.advTree.Columns[j].Text;
                j++;
            }
            dtx.Columns.Add(StringPool.GetString(24437), typeof(int));
            foreach (DataRow dr in this.data.Rows)
            {
                DataRow drC = dtx.NewRow();
                string reference = dr[StringPool.GetString(71954)].ToString();
                drC[StringPool.GetString(23616)] = reference + (reference == "" ? "" : StringPool.GetString(525477)) + dr[StringPool.GetString(23616)].ToString();
                drC[StringPool.GetString(443302)] = dr[StringPool.GetString(443302)];
                if (this.withProgress)
                {
                    drC[StringPool.GetString(30407)] = dr[StringPool.GetString(30407)];
                }

                foreach (ColumnDescriptor cd in this.columns)
                {
                    // Amounts are stored as decimals rounded to `DEC_DEV_C` places, whatever the
                    // on-screen rounding setting.
                    drC[cd.Source] = Math.Round(Convert.ToDecimal(dr[cd.Source]), Globals.DEC_DEV_C);
                }
                drC[StringPool.GetString(24437)] = dr[StringPool.GetString(24437)];
                dtx.Rows.Add(drC);
            }
            this.exportTable = dtx;
            return dtx;
        }

        /// <summary>
        /// Copy and file export share the one cached table, so both produce the same rows and
        /// columns.
        /// </summary>
        private void CopyMenu_Click(object sender, EventArgs e)
        {
            _Divers.CopyDataTableToClipBoard(this.BuildExportTable());
        }

        private void ExportMenu_Click(object sender, EventArgs e)
        {
            _Divers.ExportDataTableToFile(this.BuildExportTable());
        }

        /// <summary>
        /// Expands and collapses every node in the tree, including `Tablex` level-3 nodes that
        /// still have detail to load.
        /// </summary>
        private void ExpandMenu_Click(object sender, EventArgs e)
        {
            this.advTree.ExpandAll();
        }

        private void CollapseMenu_Click(object sender, EventArgs e)
        {
            this.advTree.CollapseAll();
        }

        // Standard Print Methods
        #region Print Methods

        public void PrintPrev(PrintPrevEnum PrintMode)
        {
            // Passes this form, which implements both printable interfaces, to the shared
            // reporting routine together with the chosen print mode.
            ReportingStatic.RunStandardReportFromForm(this, PrintMode);
        }

        #endregion

        #endregion

        #region Cancel

        /// <summary>
        /// Goes through `FormClosing`, so unsaved edits still bring up the confirmation question.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Save progress

        /// <summary>
        /// With no edits, the form closes without asking. Otherwise the user must confirm, and
        /// answering no leaves the form open with the edits kept.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            if (!this.hasChanges)
            {
                this.closeConfirmed = true;
                this.Close();
                return;
            }
            if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 9)))
            {
                return;
            }
            // Takes the distinct code and progress pairs from the rows that match a filter. The
            // table gets the reference table's name, and both columns are limited to 10
            // characters, the same length as the text box limit.
            DataTable dtx = new DataView(this.data, StringPool.GetString(1127786), "", DataViewRowState.CurrentRows).ToTable(true, new string[] { StringPool.GetString(443302), StringPool.GetString(30407) });
            dtx.TableName = this.referenceTable.TableName;
            dtx.Columns[StringPool.GetString(443302)].MaxLength = 10;
            dtx.Columns[StringPool.GetString(30407)].MaxLength = 10;
            using (SqlCommand sqlc = new SqlCommand())
            {
                // With no rows left, a separate command without the XML parameter is sent.
                if (dtx.Rows.Count == 0)
                {
                    sqlc.CommandText = StringPool.GetString(1127813);
                }
                else
                {
                    sqlc.CommandText = StringPool.GetString(1127908);
                    sqlc.Parameters.AddWithValue(StringPool.GetString(1844), Api.DataTableToXmlString(dtx)).SqlDbType = SqlDbType.VarChar;
                }
                // Appends the first column's exercise number, padded to three digits, to a pool
                // prefix; for example, 7 becomes "007".
                sqlc.Parameters.AddWithValue(StringPool.GetString(473151), StringPool.GetString(473178) + this.columns[0].Num_ex.ToString().PadLeft(3, '0')).SqlDbType = SqlDbType.VarChar;
                // When execution fails, the form stays open and the edits remain in `data`.
                if (!Api.SqlExec(Globals.RepDataValue, sqlc))
                {
                    return;
                }
                this.closeConfirmed = true;
                this.Close();
            }
        }

        #endregion

        #region Export files

        /// <summary>
        /// Applies three replacements in order. The third removes exactly `indent` copies of the
        /// second step's replacement after each occurrence of a separator. For example, indent 4
        /// strips four copies, so a template written at that depth comes out flush.
        /// </summary>
        private static string NormalizeTemplate(string template, int indent)
        {
            return template.Replace(StringPool.GetString(2532), StringPool.GetString(15361))
                           .Replace(StringPool.GetString(113273), StringPool.GetString(113282))
                           .Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), indent), StringPool.GetString(5503));
        }

        /// <summary>
        /// Looks up one date field of the exercise with the given number and formats it with
        /// `FormatDateCompact`.
        /// </summary>
        private static string FormatExerciseDate(string number, string field)
        {
            return FormatDateCompact(MercatorController.xFunctions.xLookupLocalDateTime(Globals.CptaExercicesTable, StringPool.GetString(357601) + number, field));
        }

        /// <summary>
        /// Builds a text document from embedded templates and the rows of `data`, then writes it to
        /// a folder chosen by the user. An empty folder choice or an unreadable mapping resource
        /// stops it before anything is written.
        /// </summary>
        private void ExportStatementMenu_Click(object sender, EventArgs e)
        {
            string directory = Dialogs.GetDir(StringPool.GetString(9177), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1128328), StringPool.GetString(1128371), StringPool.GetString(1128408)));
            if (directory == "")
            {
                return;
            }
            DataSet mappingSet = new DataSet();
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringPool.GetString(1128459)))
            {
                try
                {
                    mappingSet.ReadXml(stream);
                }
                catch (Exception ex)
                {
                    Dialogs.Stop(ex.Message);
                    return;
                }
            }
            DataTable mapping = mappingSet.Tables[0];

            // The identifier comes from a parameter with two characters removed. It is substituted
            // into every template part and also used as the file name.
            string identifier = Globals.ParamIdentifMap[StringPool.GetString(138563)].Replace(StringPool.GetString(4744), "").Replace(StringPool.GetString(5243), "");
            string firstNumber = this.columns[0].Num_ex.ToString();

            string content = NormalizeTemplate(StringPool.GetString(1128524), 4)
                .Replace(StringPool.GetString(1131986), identifier)
                .Replace(StringPool.GetString(1132077), FormatExerciseDate(firstNumber, StringPool.GetString(70221)))
                .Replace(StringPool.GetString(1132211), FormatExerciseDate(firstNumber, StringPool.GetString(70247)));
            if (this.subType == BilanLegalSubtype.COMPLET)
            {
                content = content.Replace(StringPool.GetString(1132341), StringPool.GetString(1132364));
                content = content.Replace(StringPool.GetString(1132373), StringPool.GetString(1132364));
            }
            // With two columns, a second part for the second column's exercise is added. When the
            // first exercise number is above 2, a third part uses the end date of the exercise
            // before the second column's; for example, columns 5 and 4 use exercise 3.
            if (this.columns.Count == 2)
            {
                string secondNumber = this.columns[1].Num_ex.ToString();
                string part = NormalizeTemplate(StringPool.GetString(1132382), 5)
                    .Replace(StringPool.GetString(1131986), identifier)
                    .Replace(StringPool.GetString(1134654), FormatExerciseDate(secondNumber, StringPool.GetString(70221)))
                    .Replace(StringPool.GetString(1134792), FormatExerciseDate(secondNumber, StringPool.GetString(70247)));
                content = content + StringPool.GetString(5503) + part;
                if (this.columns[0].Num_ex > 2)
                {
                    part = NormalizeTemplate(StringPool.GetString(1134926), 6)
                        .Replace(StringPool.GetString(1131986), identifier)
                        .Replace(StringPool.GetString(1135986), FormatExerciseDate(Convert.ToString(this.columns[1].Num_ex - 1), StringPool.GetString(70247)));
                    content = content + StringPool.GetString(5503) + part;
                }
            }
            content += StringPool.GetString(1136120);
            if (this.columns.Count == 2)
            {
                string secondNumber = this.columns[1].Num_ex.ToString();
                content = content + StringPool.GetString(1136312) + FormatExerciseDate(secondNumber, StringPool.GetString(70221))
                                  + StringPool.GetString(1136472) + FormatExerciseDate(secondNumber, StringPool.GetString(2278))
                                  + StringPool.GetString(1136632);
            }
            // The flag is true for any language other than one specific value, and it picks
            // between paired texts below.
            bool isFrench = this.langue != StringPool.GetString(10194);
            string details = NormalizeTemplate(StringPool.GetString(1136727), 4)
                .Replace(StringPool.GetString(1132077), FormatExerciseDate(firstNumber, StringPool.GetString(70221)))
                .Replace(StringPool.GetString(1132211), FormatExerciseDate(firstNumber, StringPool.GetString(70247)))
                .Replace(StringPool.GetString(1143845), this.subType == BilanLegalSubtype.COMPLET ? StringPool.GetString(1143916) : StringPool.GetString(998750))
                .Replace(StringPool.GetString(1143921), isFrench ? StringPool.GetString(1144084) : StringPool.GetString(1144053))
                .Replace(StringPool.GetString(1144113), isFrench ? StringPool.GetString(986042) : StringPool.GetString(424947))
                .Replace(StringPool.GetString(1144194), Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(138531)]))
                .Replace(StringPool.GetString(1144261), isFrench ? StringPool.GetString(1144448) : StringPool.GetString(1144409))
                .Replace(StringPool.GetString(1131986), identifier)
                .Replace(StringPool.GetString(1144485), Api.TransfXml(Globals.ParamIdentifMap[StringPool.GetString(361385)]))
                .Replace(StringPool.GetString(1144552), Api.NumOnly(Globals.ParamIdentifMap[StringPool.GetString(361385)]))
                .Replace(StringPool.GetString(1144599), Api.NumOnly(Globals.ParamIdentifMap[StringPool.GetString(361400)]));
            content = content + StringPool.GetString(5503) + details + StringPool.GetString(5503);

            foreach (DataRow dr in this.data.Rows)
            {
                string code = dr[StringPool.GetString(443302)].ToString();
                string style = dr[StringPool.GetString(457776)].ToString();
                // Rows with a particular code or either of two styles are never written.
                if (code == StringPool.GetString(1144644) || style == StringPool.GetString(1144655) || style == StringPool.GetString(1144660))
                {
                    continue;
                }
                double value1 = Convert.ToDouble(dr[StringPool.GetString(443396)]);
                double value2 = 0;
                if (this.columns.Count == 2)
                {
                    value2 = Convert.ToDouble(dr[StringPool.GetString(443409)]);
                }
                // Values are rounded to whole units. Both 0.4 and -0.3 skip the row, while 0.6
                // rounds to 1 and keeps it.
                if (Math.Round(value1, 0) == 0 && Math.Round(value2, 0) == 0)
                {
                    continue;
                }
                // Only rows whose code appears in the mapping are written; the mapping supplies
                // the tag for each element.
                DataRow[] found = mapping.Select(string.Format(StringPool.GetString(72234), dr[StringPool.GetString(443302)]));
                if (found.Length == 0)
                {
                    continue;
                }
                string tag = found[0][StringPool.GetString(1144689)].ToString();
                // Styles that start with the prefix, or are empty, get one kind; all other styles
                // get the other.
                string kind = style.StartsWith(StringPool.GetString(1126692)) || style == "" ? StringPool.GetString(1144752) : StringPool.GetString(1144737);
                if (Math.Round(value1, 0) != 0)
                {
                    // Values are written with `double.ToString()`, which uses the current culture
                    // and full precision, not `numberFormat`.
                    content = content + StringPool.GetString(1144674) + tag + StringPool.GetString(1144696) + kind + StringPool.GetString(1144769) + value1.ToString() + StringPool.GetString(1144836) + tag + StringPool.GetString(1144849);
                }
                if (this.columns.Count == 2 && Math.Round(value2, 0) != 0)
                {
                    content = content + StringPool.GetString(1144674) + tag + StringPool.GetString(1144856) + kind + StringPool.GetString(1144769) + value2.ToString() + StringPool.GetString(1144836) + tag + StringPool.GetString(1144849);
                }
            }

            // Full reports add one filtered sum per column, and a total that rounds to zero is
            // left out.
            if (this.subType == BilanLegalSubtype.COMPLET)
            {
                double total1 = Api.ConvertToDouble(this.data.Compute(StringPool.GetString(443319), StringPool.GetString(1144901)));
                double total2 = 0;
                if (this.columns.Count == 2)
                {
                    total2 = Api.ConvertToDouble(this.data.Compute(StringPool.GetString(443373), StringPool.GetString(1144901)));
                }
                if (Math.Round(total1, 0) != 0)
                {
                    content = content + StringPool.GetString(1144976) + total1.ToString() + StringPool.GetString(1145154);
                }
                if (Math.Round(total2, 0) != 0)
                {
                    content = content + StringPool.GetString(1145213) + total2.ToString() + StringPool.GetString(1145154);
                }
            }
            // The previous-exercise figure is added only with two columns when the first exercise
            // number is above 2, the same condition as the third template part above.
            if (this.columns[0].Num_ex > 2 && this.columns.Count == 2)
            {
                double previous = Api.ConvertToDouble(this.data.Compute(StringPool.GetString(443373), StringPool.GetString(1145395)));
                if (Math.Round(previous, 0) != 0)
                {
                    content = content + StringPool.GetString(1145468) + previous.ToString() + StringPool.GetString(1145644);
                }
            }
            content += StringPool.GetString(1145711);

            string fileName = Api.AddBS(directory) + identifier + StringPool.GetString(1145738);
            Api.StrToFile(content, fileName);
            // The message and the follow-up navigation happen only when the file is actually on
            // disk after writing.
            if (Api.FileExists(fileName))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1145749), StringPool.GetString(1145800), StringPool.GetString(1145847)) + fileName + StringPool.GetString(268));
                Api.WebNavigate(StringPool.GetString(1145910));
            }
        }

        /// <summary>
        /// Year, then month and day each padded to two digits, joined by the same separator; for
        /// example, month 3 and day 7 become 03 and 07.
        /// </summary>
        internal static string FormatDateCompact(DateTime datex)
        {
            return datex.Year.ToString() + StringPool.GetString(100433) + datex.Month.ToString().PadLeft(2, '0') + StringPool.GetString(100433) + datex.Day.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// Maps four language codes to labels, and any other code gets a fallback label.
        /// </summary>
        private string LanguageLabel()
        {
            if (this.langue == StringPool.GetString(10194))
            {
                return StringPool.GetString(424947);
            }
            if (this.langue == StringPool.GetString(10197))
            {
                return StringPool.GetString(986042);
            }
            if (this.langue == StringPool.GetString(30349))
            {
                return StringPool.GetString(985937);
            }
            if (this.langue == StringPool.GetString(10200))
            {
                return StringPool.GetString(715991);
            }
            return StringPool.GetString(1146279);
        }

        /// <summary>
        /// Returns the alternative section string only in progress mode and when `date1` falls in
        /// one of two specific years.
        /// </summary>
        private string SectionVariant(DateTime date1)
        {
            if ((date1.Year == 2012 || date1.Year == 2013) && this.withProgress)
            {
                return StringPool.GetString(1146103);
            }
            return StringPool.GetString(1146082);
        }

        /// <summary>
        /// Writes the start year, two fixed lines, the start and end dates formatted with the
        /// invariant culture so the output does not depend on regional settings, and a parameter
        /// value.
        /// </summary>
        private static void AppendPeriodLines(StringBuilder csb, DateTime date1, DateTime date2)
        {
            csb.AppendFormat(StringPool.GetString(1146284), date1.Year);
            csb.AppendFormat(StringPool.GetString(1146355));
            csb.AppendFormat(StringPool.GetString(1146430));
            csb.AppendFormat(StringPool.GetString(1146489), date1.ToString(StringPool.GetString(445983), DateTimeFormatInfo.InvariantInfo));
            csb.AppendFormat(StringPool.GetString(1146604), date2.ToString(StringPool.GetString(445983), DateTimeFormatInfo.InvariantInfo));
            csb.AppendFormat(StringPool.GetString(1146719), Globals.ParamsMap[StringPool.GetString(182119)]);
        }

        /// <summary>
        /// The first code value must be non-null. With two columns the second must be non-null too;
        /// with one or three or more columns only the first is checked.
        /// </summary>
        private bool HasAmountCodes(DataRow dr)
        {
            if (dr[StringPool.GetString(478311)] == DBNull.Value)
            {
                return false;
            }
            return this.columns.Count != 2 || dr[StringPool.GetString(478322)] != DBNull.Value;
        }

        /// <summary>
        /// `ShouldInclude` returns true for any input, so each value is written, zero included. The
        /// second value is written only with two columns, and the progress text, XML-escaped, only
        /// when it is non-empty.
        /// </summary>
        private void AppendRowValues(StringBuilder csb, DataRow dr, string separator)
        {
            if (this.ShouldInclude(dr[StringPool.GetString(478311)].ToString(), Convert.ToDouble(dr[StringPool.GetString(443396)])))
            {
                csb.AppendFormat(StringPool.GetString(1146834), dr[StringPool.GetString(478311)], this.FormatAmount(Convert.ToDouble(dr[StringPool.GetString(443396)])), separator);
            }
            if (this.columns.Count == 2)
            {
                if (this.ShouldInclude(dr[StringPool.GetString(478322)].ToString(), Convert.ToDouble(dr[StringPool.GetString(443409)])))
                {
                    csb.AppendFormat(StringPool.GetString(1146834), dr[StringPool.GetString(478322)], this.FormatAmount(Convert.ToDouble(dr[StringPool.GetString(443409)])), separator);
                }
            }
            if (this.withProgress)
            {
                if (dr[StringPool.GetString(30407)].ToString() != "")
                {
                    csb.AppendFormat(StringPool.GetString(1146927), dr[StringPool.GetString(478311)], this.EscapeXml(dr[StringPool.GetString(30407)].ToString()));
                }
            }
        }

        /// <summary>
        /// Writes up to three sections, chosen in a dialog, plus a fixed footer into a UTF-8 file.
        /// It stops early when the folder cannot be ensured, the exercise is unknown, the dialog is
        /// cancelled or has no section ticked, or header validation fails.
        /// </summary>
        private void SpreadsheetMenu_Click(object sender, EventArgs e)
        {
            if (!_Divers.EnsureDirectory(Globals.RepDataValue + StringPool.GetString(1145987)))
            {
                return;
            }
            DataRow[] drx = Globals.CptaExercicesTable.Select(StringPool.GetString(357601) + this.columns[0].Num_ex);
            if (drx.Length == 0)
            {
                Dialogs.Stop(StringPool.GetString(357610));
                return;
            }
            DataRow drxx = drx[0];
            bool betweenDates = false;
            bool ofAnExercise = false;
            bool withAnnex = false;
            bool allLines = false;

            DateTime date1;
            DateTime date2;
            // The dialog opens with the dates of the first column's exercise, and the user may
            // change them before confirming.
            using (DateRangeDialog3 de = new DateRangeDialog3())
            {
                de.StartDateInput.Value = Convert.ToDateTime(drxx[StringPool.GetString(70221)]);
                de.EndDateInput.Value = Convert.ToDateTime(drxx[StringPool.GetString(70247)]);
                de.ShowDialog(Globals.ScreenWindow);
                if (de.DialogResult != DialogResult.OK)
                {
                    return;
                }
                if (!de.BetweenDatesCheckBox.Checked && !de.OfExerciseCheckBox.Checked && !de.WithAnnexCheckBox.Checked)
                {
                    return;
                }

                betweenDates = de.BetweenDatesCheckBox.Checked;
                ofAnExercise = de.OfExerciseCheckBox.Checked;
                withAnnex = de.WithAnnexCheckBox.Checked;
                date1 = de.StartDateInput.Value;
                date2 = de.EndDateInput.Value;
                allLines = de.AllLinesCheckBox.Checked;
            }

            string separator = StringPool.GetString(1145996);
            string bufNameXml;
            // "All lines" becomes the header's `useFiduciaryData` argument. A null return means a
            // validation message was already shown.
            StringBuilder csb = BuildReportHeader(allLines, out bufNameXml);
            if (csb == null)
            {
                return;
            }

            string path;
            // A parameter switch places the file under a fixed prefix or under a folder of the
            // data directory; the name is the header's file id plus an extension.
            if (Globals.ParamsMap.ContainsKey(StringPool.GetString(1146021)) && Globals.Params[StringPool.GetString(1146021)] == StringPool.GetString(139437))
            {
                path = StringPool.GetString(1146042) + bufNameXml + StringPool.GetString(361271);
            }
            else
            {
                path = Globals.RepDataValue + StringPool.GetString(1146071) + bufNameXml + StringPool.GetString(361271);
            }

            if (betweenDates)
            {
                csb.AppendFormat(StringPool.GetString(1146124),
                    this.subType == BilanLegalSubtype.ABREGE ? StringPool.GetString(1146256) : StringPool.GetString(1146239),
                    this.LanguageLabel(),
                    this.SectionVariant(date1));
                AppendPeriodLines(csb, date1, date2);
                foreach (DataRow dr in this.data.Select(StringPool.GetString(478626)))
                {
                    if (this.HasAmountCodes(dr))
                    {
                        this.AppendRowValues(csb, dr, separator);
                    }
                }
                // With a single column, two fixed entries with zero amounts are added to the
                // section.
                if (this.columns.Count == 1)
                {
                    csb.AppendFormat(StringPool.GetString(1147046), this.FormatAmount(0d), separator);
                    csb.AppendFormat(StringPool.GetString(1147139), this.FormatAmount(0d), separator);
                }
                csb.AppendLine(StringPool.GetString(1147232));
                csb.AppendLine(StringPool.GetString(1147287));
            }

            if (ofAnExercise)
            {
                csb.AppendFormat(StringPool.GetString(1146124),
                    this.subType == BilanLegalSubtype.ABREGE ? StringPool.GetString(1147357) : StringPool.GetString(1147340),
                    this.LanguageLabel(),
                    this.SectionVariant(date1));
                AppendPeriodLines(csb, date1, date2);
                // Of the two special codes, the first is written only when it is non-zero and is
                // then marked as found. The second is written when it is non-zero or when the
                // first was not written. If both are 0, the second is written as zero; if the
                // first is 120, the second appears only when non-zero. This relies on the first
                // code's row coming earlier in the selected rows.
                bool firstFound = false;
                bool secondFound = false;
                foreach (DataRow dr in this.data.Select(StringPool.GetString(478813)))
                {
                    if (!this.HasAmountCodes(dr))
                    {
                        continue;
                    }
                    string amountCode = dr[StringPool.GetString(478311)].ToString();
                    double value1 = Convert.ToDouble(dr[StringPool.GetString(443396)]);
                    if (amountCode == StringPool.GetString(478839))
                    {
                        if (Math.Round(value1, Globals.DEC_DEV_C) != 0)
                        {
                            csb.AppendFormat(StringPool.GetString(1146834), dr[StringPool.GetString(478311)], this.FormatAmount(value1), separator);
                            firstFound = true;
                        }
                        if (this.columns.Count == 2)
                        {
                            double value2 = Convert.ToDouble(dr[StringPool.GetString(443409)]);
                            if (Math.Round(value2, Globals.DEC_DEV_C) != 0)
                            {
                                csb.AppendFormat(StringPool.GetString(1146834), dr[StringPool.GetString(478322)], this.FormatAmount(value2), separator);
                                secondFound = true;
                            }
                        }
                    }
                    else if (amountCode == StringPool.GetString(478853))
                    {
                        if (Math.Round(value1, Globals.DEC_DEV_C) != 0 || !firstFound)
                        {
                            csb.AppendFormat(StringPool.GetString(1146834), dr[StringPool.GetString(478311)], this.FormatAmount(value1), separator);
                        }
                        if (this.columns.Count == 2)
                        {
                            double value2 = Convert.ToDouble(dr[StringPool.GetString(443409)]);
                            if (Math.Round(value2, Globals.DEC_DEV_C) != 0 || !secondFound)
                            {
                                csb.AppendFormat(StringPool.GetString(1146834), dr[StringPool.GetString(478322)], this.FormatAmount(value2), separator);
                            }
                        }
                    }
                    else
                    {
                        this.AppendRowValues(csb, dr, separator);
                    }
                }
                if (this.columns.Count == 1)
                {
                    csb.AppendFormat(StringPool.GetString(1147380), this.FormatAmount(0d), separator);
                    csb.AppendFormat(StringPool.GetString(1147473), this.FormatAmount(0d), separator);
                }
                csb.AppendLine(StringPool.GetString(1147232));
                csb.AppendLine(StringPool.GetString(1147287));
            }

            // A mapping read error shows a message but does not stop the export. The section is
            // written only when the balance query returns data.
            if (withAnnex)
            {
                DataSet mappingSet = new DataSet();
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringPool.GetString(362608)))
                {
                    try
                    {
                        mappingSet.ReadXml(stream);
                    }
                    catch (Exception ex)
                    {
                        Dialogs.Stop(ex.Message);
                    }
                }
                DataSet balances = Api.Zselect(Globals.RepDataValue, StringPool.GetString(1147566),
                    new MercatorSqlParam(StringPool.GetString(58931), this.columns[0].Num_ex, SqlDbType.TinyInt),
                    new MercatorSqlParam(StringPool.GetString(84289), Globals.DEC_DEV_C));
                if (balances != null && mappingSet != null)
                {
                    csb.AppendFormat(StringPool.GetString(1147828), this.LanguageLabel(), StringPool.GetString(1146082));
                    AppendPeriodLines(csb, date1, date2);
                    Api.TrimEndDataTable(balances.Tables[0]);
                    // `Compute` sums over the rows that match a filter. `result` is reused by
                    // three special mapping keys, two of which add it to another filtered sum.
                    decimal result = Api.ConvertToDecimal(balances.Tables[0].Compute(StringPool.GetString(114055), StringPool.GetString(1147964)));
                    foreach (DataRow mapRow in mappingSet.Tables[0].Rows)
                    {
                        string key = mapRow[StringPool.GetString(362669)].ToString();
                        object amount;
                        if (key == StringPool.GetString(1148045))
                        {
                            amount = Api.ConvertToDecimal(balances.Tables[0].Compute(StringPool.GetString(114055), StringPool.GetString(1148056))) + result;
                        }
                        else if (key == StringPool.GetString(362678))
                        {
                            amount = Api.ConvertToDecimal(balances.Tables[0].Compute(StringPool.GetString(114055), StringPool.GetString(1147964)));
                        }
                        else if (key == StringPool.GetString(1148270))
                        {
                            amount = result;
                        }
                        else if (key == StringPool.GetString(1148277))
                        {
                            amount = Api.ConvertToDecimal(balances.Tables[0].Compute(StringPool.GetString(114055), StringPool.GetString(1148282))) + result;
                        }
                        else
                        {
                            amount = balances.Tables[0].Compute(StringPool.GetString(114055), string.Format(StringPool.GetString(1148323), key));
                        }
                        // `Compute` gives `DBNull` when no row matches, and such keys are skipped.
                        // A zero or positive amount goes under one mapping code; a negative amount
                        // is negated and goes under the other, so -250 is written as 250.
                        if (amount != DBNull.Value)
                        {
                            decimal value = Convert.ToDecimal(amount);
                            if (value >= 0)
                            {
                                csb.AppendFormat(StringPool.GetString(1146834), mapRow[StringPool.GetString(26513)], this.FormatAmount(value), separator);
                            }
                            else
                            {
                                csb.AppendFormat(StringPool.GetString(1146834), mapRow[StringPool.GetString(356393)], this.FormatAmount(-value), separator);
                            }
                        }
                    }
                    csb.AppendLine(StringPool.GetString(1147232));
                    csb.AppendLine(StringPool.GetString(1147287));
                }
            }

            csb.AppendLine(StringPool.GetString(1148360));
            csb.AppendLine(StringPool.GetString(1148399));
            csb.AppendLine(StringPool.GetString(1148438));
            Api.StrToFile(csb.ToString(), path, Encoding.UTF8);
            if (Api.FileExists(path))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1145749), StringPool.GetString(1145800), StringPool.GetString(1145847)) + path + StringPool.GetString(268));
            }
        }

        /// <summary>
        /// Formats with a pool format string, trims leading spaces and replaces one character, so
        /// double and decimal amounts come out in the same form.
        /// </summary>
        private string FormatAmount(double value)
        {
            return string.Format(StringPool.GetString(1148477), value).TrimStart().Replace(StringPool.GetString(4744), StringPool.GetString(1283));
        }

        private string FormatAmount(decimal value)
        {
            return string.Format(StringPool.GetString(1148477), value).TrimStart().Replace(StringPool.GetString(4744), StringPool.GetString(1283));
        }

        private bool ShouldInclude(string code, double value)
        {
            return true;
        }

        /// <summary>
        /// Replaces each of the five characters XML reserves (&lt;, &gt;, &amp;, apostrophe, double
        /// quote) with a pool string and copies every other character unchanged.
        /// </summary>
        private string EscapeXml(string text)
        {
            StringBuilder b = new StringBuilder();

            foreach (char x in text)
            {
                switch (x)
                {
                    case '<':
                        b.Append(StringPool.GetString(1036745));
                        break;

                    case '>':
                        b.Append(StringPool.GetString(1036754));
                        break;

                    case '&':
                        b.Append(StringPool.GetString(1148524));
                        break;

                    case '\'':
                        b.Append(StringPool.GetString(1148535));
                        break;

                    case '"':
                        b.Append(StringPool.GetString(1148548));
                        break;

                    default:
                        b.Append(x);
                        break;
                }
            }

            return b.ToString();
        }

        /// <summary>
        /// Shows the problem text, a language-dependent middle part and a suffix naming where the
        /// bad value came from.
        /// </summary>
        private static void StopReport(string problem, string suffix)
        {
            Dialogs.Stop(problem + StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1148648), StringPool.GetString(1148693), StringPool.GetString(1148738)) + suffix);
        }

        /// <summary>
        /// Validates the identity parameters and returns the file header, or null after showing a
        /// message. `fileId` is set only on success, and callers append their sections to the
        /// returned builder.
        /// </summary>
        internal static StringBuilder BuildReportHeader(bool useFiduciaryData, out string fileId)
        {
            fileId = null;
            // The length is checked on the raw value, from 11 to 13 characters, before two
            // characters are stripped in the next step.
            if (!Globals.ParamIdentifMap.ContainsKey(StringPool.GetString(808675)) || (Globals.ParamIdentifMap[StringPool.GetString(808675)].Length < 11 || Globals.ParamIdentifMap[StringPool.GetString(808675)].Length > 13))
            {
                StopReport(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1148561), StringPool.GetString(1148588), StringPool.GetString(1148619)), StringPool.GetString(1148791));
                return null;
            }

            string vatNumber = Globals.ParamIdentifMap[StringPool.GetString(808675)].Replace(StringPool.GetString(5243), "").Replace(StringPool.GetString(4744), "");
            // An empty name or phone becomes a placeholder that passes validation. A real name
            // needs at least 5 characters, and a real phone exactly 8 digits.
            string name = Globals.ParamIdentifMap[StringPool.GetString(1087347)] == "" ? StringPool.GetString(1148816) : Globals.ParamIdentifMap[StringPool.GetString(1087347)].Replace(StringPool.GetString(5243), "");
            string phone = Globals.ParamIdentifMap[StringPool.GetString(138563)] == "" ? StringPool.GetString(1148816) : Api.NumOnly(Globals.ParamIdentifMap[StringPool.GetString(138563)]);
            if (name.Length < 5 && name != StringPool.GetString(1148816))
            {
                StopReport(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1148821), StringPool.GetString(1148834), StringPool.GetString(1148847)), StringPool.GetString(1148791));
                return null;
            }

            if (Globals.ParamIdentifMap[StringPool.GetString(138563)] != "")
            {
                if (Api.NumOnly(Globals.ParamIdentifMap[StringPool.GetString(138563)]).Length != 8)
                {
                    StopReport(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1148860), StringPool.GetString(1148877), StringPool.GetString(1148894)), StringPool.GetString(1148791));
                    return null;
                }
            }

            string headerVat = vatNumber;
            string headerName = name;
            string headerPhone = phone;
            // Values from the first settings row, if any, replace the header values. A missing
            // column gives "", which then fails the length check. These values are validated again
            // with a different message suffix.
            if (useFiduciaryData && !string.IsNullOrEmpty(Globals.DataFiduBasePath))
            {
                DataSet result = Api.Zselect(Globals.DataFiduBasePath, StringPool.GetString(1148911));
                if (result != null && result.Tables[0].Rows.Count > 0)
                {
                    DataSet settings = Api.DataSetFromXmlString(result.Tables[0].Rows[0][StringPool.GetString(1450)].ToString());
                    if (settings != null && settings.Tables[0].Rows.Count > 0)
                    {
                        DataTable table = settings.Tables[0];
                        headerVat = table.Columns.Contains(StringPool.GetString(808675)) ? table.Rows[0][StringPool.GetString(808675)].ToString().Replace(StringPool.GetString(5243), "").Replace(StringPool.GetString(4744), "") : "";
                        headerName = table.Rows[0][StringPool.GetString(1087347)].ToString();
                        headerPhone = table.Rows[0][StringPool.GetString(138563)].ToString() == "" ? StringPool.GetString(1148816) : Api.NumOnly(table.Rows[0][StringPool.GetString(138563)].ToString());
                    }
                }
                if (headerVat.Length < 11 || headerVat.Length > 13)
                {
                    StopReport(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1148561), StringPool.GetString(1148588), StringPool.GetString(1148619)), StringPool.GetString(1149030));
                    return null;
                }
                if (headerName.Length < 5)
                {
                    StopReport(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1148821), StringPool.GetString(1148834), StringPool.GetString(1148847)), StringPool.GetString(1149030));
                    return null;
                }
                if (headerPhone != StringPool.GetString(1148816))
                {
                    if (Api.NumOnly(headerPhone).Length != 8)
                    {
                        StopReport(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1148860), StringPool.GetString(1148877), StringPool.GetString(1148894)), StringPool.GetString(1149030));
                        return null;
                    }
                }
            }

            // A separate parameter of exactly 6 characters starts the file id.
            if (!Globals.ParamIdentifMap.ContainsKey(StringPool.GetString(767121)) || Globals.ParamIdentifMap[StringPool.GetString(767121)].Length != 6)
            {
                StopReport(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1149049), StringPool.GetString(1149049), StringPool.GetString(1149049)), "");
                return null;
            }
            DateTime dt = DateTime.Now;
            // The file id is that parameter, a separator, the date as year plus two-digit month
            // and day, another separator, the time with two-digit fields, and a suffix; for
            // example, 14:05:09 gives 140509.
            fileId = Globals.ParamIdentifMap[StringPool.GetString(767121)] + StringPool.GetString(1149068)
                + dt.Year.ToString() + dt.Month.ToString().PadLeft(2, '0') + dt.Day.ToString().PadLeft(2, '0') + StringPool.GetString(741726)
                + dt.Hour.ToString().PadLeft(2, '0') + dt.Minute.ToString().PadLeft(2, '0') + dt.Second.ToString().PadLeft(2, '0') + StringPool.GetString(265649);

            StringBuilder cx = new StringBuilder();
            cx.AppendLine(StringPool.GetString(1009494));
            cx.AppendLine(StringPool.GetString(1149071));
            cx.AppendFormat(StringPool.GetString(1149192), fileId);
            cx.AppendLine(StringPool.GetString(1149275));
            cx.AppendLine(StringPool.GetString(1149360));
            cx.AppendLine(StringPool.GetString(1149425));
            // The first block carries the header values, which may come from the fiduciary
            // settings. The second block always carries the company's own values.
            cx.AppendFormat(StringPool.GetString(1149448), headerVat);
            cx.AppendFormat(StringPool.GetString(1149515), headerName);
            cx.AppendFormat(StringPool.GetString(1149578), headerPhone);
            cx.AppendLine(StringPool.GetString(1149641));
            cx.AppendLine(StringPool.GetString(1149666));
            cx.AppendLine(StringPool.GetString(1149703));
            cx.AppendFormat(StringPool.GetString(1149740), vatNumber);
            cx.AppendFormat(StringPool.GetString(1149815), name);
            cx.AppendFormat(StringPool.GetString(1149886), phone);
            return cx;
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// `AllowDrop` set here is turned off again in `Load`. Both header texts are replaced by
        /// language-specific ones in `Load`.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AccountingBilanForm));
            this.advTree = new DevComponents.AdvTree.AdvTree();
            this.titleColumn = new DevComponents.AdvTree.ColumnHeader();
            this.codeColumn = new DevComponents.AdvTree.ColumnHeader();
            this.nodeConnector = new NodeConnector();
            this.nodeStyle = new ElementStyle();
            this.buttonPanel = new BleuPro();
            this.saveButton = new ButtonXPro();
            this.cancelButton = new ButtonXPro();
            ((ISupportInitialize)(this.advTree)).BeginInit();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // advTree
            // 
            this.advTree.AccessibleRole = AccessibleRole.Outline;
            this.advTree.AllowDrop = true;
            this.advTree.BackColor = SystemColors.Window;
            this.advTree.BackgroundStyle.Class = StringPool.GetString(586908);
            this.advTree.BackgroundStyle.CornerType = eCornerType.Square;
            this.advTree.Columns.Add(this.titleColumn);
            this.advTree.Columns.Add(this.codeColumn);
            this.advTree.Dock = DockStyle.Fill;
            this.advTree.Location = new Point(0, 0);
            this.advTree.Name = StringPool.GetString(586935);
            this.advTree.NodesConnector = this.nodeConnector;
            this.advTree.NodeStyle = this.nodeStyle;
            this.advTree.PathSeparator = StringPool.GetString(586950);
            this.advTree.Size = new Size(685, 486);
            this.advTree.Styles.Add(this.nodeStyle);
            this.advTree.TabIndex = 2;
            this.advTree.Text = StringPool.GetString(586953);
            // 
            // titleColumn
            // 
            this.titleColumn.Name = StringPool.GetString(898286);
            this.titleColumn.SortingEnabled = false;
            this.titleColumn.Text = StringPool.GetString(353387);
            this.titleColumn.Width.Absolute = 350;
            // 
            // codeColumn
            // 
            this.codeColumn.Name = StringPool.GetString(1149957);
            this.codeColumn.SortingEnabled = false;
            this.codeColumn.Text = StringPool.GetString(670383);
            this.codeColumn.Width.Absolute = 70;
            // 
            // nodeConnector
            // 
            this.nodeConnector.LineColor = SystemColors.ControlText;
            // 
            // nodeStyle
            // 
            this.nodeStyle.Class = "";
            this.nodeStyle.CornerType = eCornerType.Square;
            this.nodeStyle.Name = StringPool.GetString(587077);
            this.nodeStyle.TextColor = SystemColors.ControlText;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.saveButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Location = new Point(0, 486);
            this.buttonPanel.MaximumSize = new Size(0, 0);
            this.buttonPanel.MinimumSize = new Size(0, 0);
            this.buttonPanel.Name = StringPool.GetString(352758);
            this.buttonPanel.PrefUserName = null;
            this.buttonPanel.Size = new Size(685, 58);
            this.buttonPanel.TabIndex = 3;
            // 
            // saveButton
            // 
            this.saveButton.AccessibleRole = AccessibleRole.PushButton;
            this.saveButton.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.saveButton.Image = Resources2.saveclose32;
            this.saveButton.Location = new Point(555, 6);
            this.saveButton.Name = StringPool.GetString(675186);
            this.saveButton.Size = new Size(120, 48);
            this.saveButton.SubItemsExpandWidth = 16;
            this.saveButton.TabIndex = 3;
            this.saveButton.Text = StringPool.GetString(352808);
            this.saveButton.TextE = StringPool.GetString(352831);
            this.saveButton.TextN = StringPool.GetString(352840);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = AccessibleRole.PushButton;
            this.cancelButton.Font = new Font(StringPool.GetString(21598), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Image = Resources2.cancelclose32;
            this.cancelButton.Location = new Point(423, 6);
            this.cancelButton.Name = StringPool.GetString(352855);
            this.cancelButton.Size = new Size(120, 48);
            this.cancelButton.SubItemsExpandWidth = 16;
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = StringPool.GetString(8831);
            this.cancelButton.TextE = StringPool.GetString(22144);
            this.cancelButton.TextN = StringPool.GetString(352888);
            // 
            // AccountingBilanForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(685, 544);
            this.Controls.Add(this.advTree);
            this.Controls.Add(this.buttonPanel);
            this.Icon = ((Icon)(resources.GetObject(StringPool.GetString(9451))));
            this.Name = StringPool.GetString(1149990);
            this.Text = StringPool.GetString(1149990);
            this.Load += new EventHandler(this.AccountingBilanForm_Load);
            ((ISupportInitialize)(this.advTree)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region ColumnDescriptor

        /// <summary>
        /// Each constructor fills only its own fields, so the others keep their defaults: exercise
        /// number 0, null periods or default dates. `Source` must name a column of `data`, and the
        /// prefix-plus-slot naming lets the detail query find it.
        /// </summary>
        public class ColumnDescriptor
        {
            private string text;

            private int width;

            private string source;

            private int numEx;

            private string per1;

            private string per2;

            private DateTime date1;

            private DateTime date2;

            /// <summary>
            /// Delegates with exercise number 0.
            /// </summary>
            public ColumnDescriptor(string text, int width, string source)
                : this(text, width, source, 0)
            {
            }

            public ColumnDescriptor(string text, int width, string source, int num_ex)
            {
                this.text = text;
                this.width = width;
                this.source = source;
                this.numEx = num_ex;
            }

            public ColumnDescriptor(string text, int width, string source, string per1, string per2)
            {
                this.text = text;
                this.width = width;
                this.source = source;
                this.per1 = per1;
                this.per2 = per2;
            }

            public ColumnDescriptor(string text, int width, string source, DateTime date1, DateTime date2)
            {
                this.text = text;
                this.width = width;
                this.source = source;
                this.date1 = date1;
                this.date2 = date2;
            }

            public string Text
            {
                get
                {
                    return this.text;
                }
            }

            public string Source
            {
                get
                {
                    return this.source;
                }
            }

            public int Num_ex
            {
                get
                {
                    return this.numEx;
                }
            }

            public string Per1
            {
                get
                {
                    return this.per1;
                }
            }

            public string Per2
            {
                get
                {
                    return this.per2;
                }
            }

            public DateTime Date1
            {
                get
                {
                    return this.date1;
                }
            }

            public DateTime Date2
            {
                get
                {
                    return this.date2;
                }
            }

            /// <summary>
            /// The header has a fixed width and sorting turned off, like the two designer columns.
            /// </summary>
            internal DevComponents.AdvTree.ColumnHeader CreateHeader()
            {
                return new DevComponents.AdvTree.ColumnHeader(this.text) { SortingEnabled = false, Width = { Absolute = this.width } };
            }
        }

        #endregion

        #region Nodes

        /// <summary>
        /// `Depth` is the row level used by the parent search. A non-null `Data` marks a node whose
        /// detail rows are still to be queried.
        /// </summary>
        internal class BilanNode : DevComponents.AdvTree.Node
        {
            private int depth;

            private NodeData data;

            public BilanNode(int depth)
            {
                this.depth = depth;
            }

            public int Depth
            {
                get
                {
                    return this.depth;
                }
            }

            public NodeData Data
            {
                get
                {
                    return this.data;
                }

                set
                {
                    this.data = value;
                }
            }
        }

        /// <summary>
        /// Holds the account range bound into the detail query and the parent's sort key, to which
        /// each detail row's account number is added.
        /// </summary>
        internal class NodeData
        {
            internal string fromAccount;

            internal string toAccount;

            internal long total;

            public NodeData(string fromAccount, string toAccount, long total)
            {
                this.fromAccount = fromAccount;
                this.toAccount = toAccount;
                this.total = total;
            }
        }

        #endregion

        #region TextBox custom

        /// <summary>
        /// Each instance edits one row of `data` directly. Setting `Text` in the constructor
        /// already runs `OnTextChanged`, and `Load` relies on resetting `hasChanges` afterwards.
        /// </summary>
        [System.ComponentModel.ToolboxItem(false)]
        [System.ComponentModel.DesignerCategory("")]
        internal class SourceTextBox : TextBoxX
        {
            private AccountingBilanForm form;

            private DataRow row;

            public SourceTextBox(AccountingBilanForm form, DataRow row)
            {
                this.form = form;
                this.row = row;
                this.Border.Class = StringPool.GetString(9106);
                this.Border.CornerType = eCornerType.Square;
                this.MaxLength = 10;
                this.Text = this.row[StringPool.GetString(30407)].ToString();
            }

            /// <summary>
            /// Each change marks the form dirty, stores the text without trailing spaces in the row
            /// and clears the export cache, so the next copy or export shows the new value.
            /// </summary>
            protected override void OnTextChanged(EventArgs e)
            {
                base.OnTextChanged(e);
                this.form.hasChanges = true;
                this.row[StringPool.GetString(30407)] = this.Text.TrimEnd();
                this.form.exportTable = null;
            }
        }

        #endregion

        /// <summary>
        /// Only `COMPLET` and `ABREGE` are compared anywhere in this form; any other value takes
        /// the non-full branches.
        /// </summary>
        public enum BilanLegalSubtype
        {
            _none,
            ABREGE,
            COMPLET,
            ASBLABREGE
        }

        /// <summary>
        /// Each value gets its own print layout in `StandardPrintableFormType`, and only `Tablex`
        /// loads detail rows lazily.
        /// </summary>
        public enum BilanType
        {
            Interne,
            Legal,
            Tablex
        }
    }
}

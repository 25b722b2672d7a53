/*
 * Shows, in a grid, the actions linked to the action open in the host action form, and lets the
 * user add, unlink or remove those links. FillWithData builds a SQL query from the current
 * action's keys plus a filter string held in _prefuname, runs it, rebinds the grid and rebuilds
 * its columns. On the first fill it also hooks the grid events and adds the filter entries to the
 * grid's context menu. Each filter handler edits the filter string through the PrefUsername
 * setter, which resyncs the check marks, then calls FillWithData again. The three toolbar buttons
 * either open a chooser or run a parameterised SQL command, then refill the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using MercatorApi;

using ALib = MercatorApi.Api;

using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using Dialogs2;

namespace RennoRio.Forms.Action.ActionObjects
{
    /// <summary>
    /// Kept out of the designer toolbox. Hosted as a movable control, and also serves refresh and
    /// next/previous navigation requests through the grid it wraps.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class LinkedActions : UserControl, IMovableControl, RennoRio.GridPro.IRefreshContent, INextPrevProvider
    {
        #region private properties

        /// <summary>
        /// Write-once: the Form setter ignores any assignment after the first non-null value.
        /// </summary>
        private IFormForMovableControls _form = null;

        private bool _isUserMode = false;
        /// <summary>
        /// Backs the AfterDone property, and is also visible inside the assembly.
        /// </summary>
        internal bool afterDone = false;

        /// <summary>
        /// Only stored and returned through ExpressionsToRefresh; nothing in this control reads it.
        /// </summary>
        private List<RennoRio.MovableControls.MovableExpression> _expressionstorefresh = null;

        /// <summary>
        /// Stored through Niveau2Ori and Dept2Ori; this control does not read either value itself.
        /// </summary>
        private int niveau2ori = 0;
        private string dept2ori = "";
        /// <summary>
        /// Filter text spliced into the query in FillWithData. Each filter option adds a segment
        /// between its own marker strings, and an empty string means no filter. Change it through
        /// PrefUsername so the menu check marks stay in step.
        /// </summary>
        private string _prefuname = "";

        /// <summary>
        /// Null when the global movable form is not an ActionForm. The constructor then disables
        /// the grid and buttons, but the other members dereference it without checking.
        /// </summary>
        private ActionForm af;

        /// <summary>
        /// These menu items stay null until the first FillWithData creates them. The PrefUsername
        /// setter writes to them, so it must not run before that first fill.
        /// </summary>
        private ToolStripMenuItem MenuItem3;
        private ToolStripMenuItem MenuItem5;
        private ToolStripMenuItem tsmiAfficherLesCompletes;
        private ToolStripMenuItem tsmiFranchirDatesDacte;
        private ToolStripMenuItem tsmiExploserPlusAgauche;
        private ToolStripMenuItem tsmiExploserPlusADroite;

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private DevComponents.DotNetBar.ButtonX buttonX2;
        private DevComponents.DotNetBar.ButtonX buttonX3;
        private DevComponents.DotNetBar.ButtonX buttonX5;
        private RennoRio.GridPro.DataGridViewXPro dataGridViewX;

        #endregion

        #region constructor

        /// <summary>
        /// Binds to the current global form, builds the designer controls, then applies colours,
        /// tooltips and the rights check. InitializeComponent must run first because the later
        /// lines touch panel1, the buttons and the grid.
        /// </summary>
        public LinkedActions()
        {
            // Captured once here, so a control created while another kind of form is current keeps
            // af null for its whole life.
            if (MovableStatic.Form is ActionForm)
            {
                af = (ActionForm)MovableStatic.Form;
            }

            this.InitializeComponent();

            this.BackColor = Globals.FormBackColorValue;
            panel1.BackColor = Globals.FormBackColorValue;

            // Each tooltip is picked by the current language from three pooled strings, one per
            // supported language.
            buttonX5.Tooltip = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(576923), StringPool.GetString(576952), StringPool.GetString(576997));
            buttonX3.Tooltip = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(21518), StringPool.GetString(577044), StringPool.GetString(577057));
            buttonX2.Tooltip = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(577072), StringPool.GetString(577093), StringPool.GetString(577118));

            /*   START Restrictions   */

            if (af != null && af.FormMode == 0)
            {
                // Only in form mode 0 is this action value read. Its first five characters then
                // name the user-rights column checked below.
                string lae = af.CurrentEngine.ACTIONS[StringPool.GetString(114985)].ToString();

                // When the value is empty, no rights lookup is done and the three buttons keep
                // their designer state, which is enabled.
                if (lae != "")
                {
                    // The rights column name is a fixed prefix, the first five characters of the
                    // value, and a fixed suffix. The single boolean it yields governs all three
                    // buttons together.
                    bool enabl = Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(577143) + ALib.Left(lae, 5) + StringPool.GetString(577152)]);

                    buttonX5.Enabled = enabl;
                    buttonX3.Enabled = enabl;
                    buttonX2.Enabled = enabl;
                }
            }
            else
            {
                // Any other case, no ActionForm or a form mode other than 0, leaves the grid and
                // all three buttons disabled.
                dataGridViewX.Enabled = false;
                buttonX5.Enabled = false;
                buttonX3.Enabled = false;
                buttonX2.Enabled = false;
            }

            /*   END Restrictions   */
        }
        #endregion

        /// <summary>
        /// True only when all six checks pass: the version is at least 860, the option is present
        /// and its module is active, and the form's data source has all three columns. Those three
        /// columns are the same keys buttonX5_Click passes when it creates a new linked action.
        /// </summary>
        internal static bool CanShowLinkedActions()
        {
            return Globals.VersionNumber >= 860
                && Globals.OptionsValue.Contains(StringPool.GetString(139849))
                && _Divers.IsModuleSelnora(StringPool.GetString(139849))
                && MovableStatic.Form.DataSource.Columns.Contains(StringPool.GetString(119819))
                && MovableStatic.Form.DataSource.Columns.Contains(StringPool.GetString(119832))
                && MovableStatic.Form.DataSource.Columns.Contains(StringPool.GetString(119853));
        }

        #region public interface IMovableControl members

        /// <summary>
        /// Set by the hosting framework. The first non-null assignment sticks.
        /// </summary>
        public IFormForMovableControls Form
        {
            get
            {
                return _form;
            }
            set
            {
                if (_form == null)
                    _form = value;
            }
        }


        /// <summary>
        /// Plain stored flag; this control never reads it.
        /// </summary>
        public bool UserMode
        {
            get
            {
                return _isUserMode;
            }
            set
            {
                _isUserMode = value;
            }
        }

        public bool AfterDone
        {
            get
            {
                return afterDone;
            } 
            set
            {
                afterDone = value;
            }
        }

        public List<RennoRio.MovableControls.MovableExpression> ExpressionsToRefresh
        {
            get
            {
                return _expressionstorefresh;
            }
            set
            {
                _expressionstorefresh = value;
            }
        }

        public int Niveau2Ori
        {
            get
            {
                return niveau2ori;
            }
            set
            {
                niveau2ori = value;
            }
        }

        public string Dept2Ori
        {
            get
            {
                return dept2ori;
            }
            set
            {
                dept2ori = value;
            }
        }


        #endregion

        /// <summary>
        /// The setter stores the filter and recomputes every check mark from it. A simple option is
        /// checked when its marker appears anywhere in the string. A range option is checked only
        /// when both its opening and closing markers appear. The clear-filters item is enabled only
        /// when the string is not blank.
        /// </summary>
        private string PrefUsername
        {
            get
            {
                return _prefuname;
            }
            set
            {
                _prefuname = value;

                tsmiFranchirDatesDacte.Checked = _prefuname.IndexOf(StringPool.GetString(572047)) > -1;
                tsmiAfficherLesCompletes.Checked = _prefuname.IndexOf(StringPool.GetString(572106)) > -1;
                MenuItem5.Checked = _prefuname.IndexOf(StringPool.GetString(572165)) > -1 && _prefuname.IndexOf(StringPool.GetString(572188)) > -1;
                tsmiExploserPlusADroite.Checked = _prefuname.IndexOf(StringPool.GetString(572213)) > -1 && _prefuname.IndexOf(StringPool.GetString(572242)) > -1;
                tsmiExploserPlusAgauche.Checked = _prefuname.IndexOf(StringPool.GetString(572273)) > -1 && _prefuname.IndexOf(StringPool.GetString(572296)) > -1;
                MenuItem5.Checked = _prefuname.IndexOf(StringPool.GetString(572165)) > -1 && _prefuname.IndexOf(StringPool.GetString(572188)) > -1;

                MenuItem3.Enabled = _prefuname.Trim() != "";

            }
        }

        /// <summary>
        /// Passes straight through to the current engine of the host action form, so af must be
        /// set.
        /// </summary>
        internal string ActionId
        {
            get
            {
                return af.CurrentEngine.Id;
            }
        }

        internal RennoRio.Sig._SigEnum ActionModule
        {
            get
            {
                return af.CurrentEngine.Module;
            }
        }

        internal string ActionSignature
        {
            get
            {
                return af.CurrentEngine.IdSig;
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch on every call: capture the layout, query, rebind,
        /// recreate columns, then reapply the layout. One-time wiring happens only on the first
        /// call.
        /// </summary>
        public void FillWithData()
        {
            // The layout is taken before Columns.Clear so that the user's column widths and order
            // survive the rebuild when they are reapplied after the columns are recreated.
            string snext = dataGridViewX.BuildColumnLayoutString();

            #region req

            // The filter text is concatenated into the format string before string.Format runs, so
            // it passes through Format too. Any literal brace it holds would be read as a format
            // item. The language code is lowercased.
            string query_format = StringPool.GetString(572321) + Globals.Langue.ToString().ToLower() + StringPool.GetString(572693) + _prefuname + StringPool.GetString(573283);

            string selectsup = "";

            // Fills format slot {5} with an extra fragment only when the engine's action field
            // list contains that key. Otherwise the slot becomes empty.
            if (!Globals.EngineCrmInstance.FieldListActions.ContainsKey(StringPool.GetString(573413)))
            {
                selectsup = "";
            }
            else
            {
                selectsup = StringPool.GetString(573432);
            }

            // Slots {0} to {2} are three values of the current action, each right-padded to 10
            // characters; for example "AB" becomes "AB" followed by eight spaces. The first and
            // third are passed through UnquoteSql. Slot {3} is the user id and slot {4} is the
            // template id.
            string query = string.Format(query_format,
                MercatorApi.Api.UnquoteSql(af.CurrentEngine.ACTIONS[StringPool.GetString(4610)].ToString().ToString().PadRight(10)),
                af.CurrentEngine.ACTIONS[StringPool.GetString(114985)].ToString().ToString().PadRight(10),
                MercatorApi.Api.UnquoteSql(af.CurrentEngine.ACTIONS[StringPool.GetString(114998)].ToString().ToString().PadRight(10)),
                MercatorApi.Api.UnquoteSql(Globals.UserId),
                af.CurrentEngine.ACTTEMPL[StringPool.GetString(4610)],
                selectsup);


            // A customizer that implements IStringUpdater gets the finished query and may replace
            // it before it runs.
            if (af.CurrentEngine.Customizer != null && af.CurrentEngine.Customizer is RennoRio.ICustomizers.IStringUpdater)
            {
                query = ((RennoRio.ICustomizers.IStringUpdater)af.CurrentEngine.Customizer).StringUpdate(query);
            }
            #endregion

            DataSet d = Api.Zselect(Globals.RepDataValue, query);

            // On a failed or empty result the method returns early, so the grid keeps its previous
            // rows and columns and nothing is wired.
            if (d == null || d.Tables.Count < 1) return;

            MercatorApi.Api.TrimEndDataTable(d.Tables[0], true);

            // Read before DataSource is assigned. It is true only on the very first fill, and it
            // gates the one-time event and menu wiring below. Repeating that wiring would add
            // duplicate handlers and menu entries on every refresh.
            bool bFirstGrid = dataGridViewX.DataSource == null;

            dataGridViewX.BlockCtrlArrows = true;
            dataGridViewX.AllowRupture = true;

			((System.Windows.Forms.DataGridView)(dataGridViewX)).AutoGenerateColumns = false;
            // AutoGenerateColumns is switched off before binding so the grid does not create
            // columns from the table; every column is added explicitly below.
            dataGridViewX.DataSource = d.Tables[0];

			((System.Windows.Forms.DataGridView)(dataGridViewX)).ReadOnly = true;
			((System.Windows.Forms.DataGridView)(dataGridViewX)).SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            
            #region columns

            // Columns are recreated on each fill. The hidden key columns added further down are
            // what the click and button handlers read, so their names must match the query's
            // result columns.
            dataGridViewX.Columns.Clear();

            // Date column whose display format switches between two patterns depending on the
            // month-day-year flag.
            dataGridViewX.Columns.Add(StringPool.GetString(121681), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(236936), StringPool.GetString(573469), StringPool.GetString(573484)));
            dataGridViewX.Columns[StringPool.GetString(121681)].Width = 68;
            dataGridViewX.Columns[StringPool.GetString(121681)].DataPropertyName = StringPool.GetString(121681);
            dataGridViewX.Columns[StringPool.GetString(121681)].DefaultCellStyle.Format = ALib.Iif(Globals.DateMdyFlag, StringPool.GetString(446004), StringPool.GetString(445983));

            dataGridViewX.Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(StringPool.GetString(573499), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(573516), StringPool.GetString(573531), StringPool.GetString(573548))));
            dataGridViewX.Columns[StringPool.GetString(573499)].Width = 90;
            dataGridViewX.Columns[StringPool.GetString(573499)].DataPropertyName = StringPool.GetString(573499);

            int i_wac_dat_date_limite = dataGridViewX.Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(StringPool.GetString(573565), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(573576), StringPool.GetString(573587), StringPool.GetString(573608))));
            dataGridViewX.Columns[StringPool.GetString(573565)].Width = 120;
            dataGridViewX.Columns[StringPool.GetString(573565)].DataPropertyName = StringPool.GetString(573565);

            int i_opercomplet = dataGridViewX.Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(StringPool.GetString(23616), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(114961), StringPool.GetString(114974), StringPool.GetString(114961))));
            dataGridViewX.Columns[StringPool.GetString(23616)].Width = 200;
            dataGridViewX.Columns[StringPool.GetString(23616)].DataPropertyName = StringPool.GetString(23616);

            // Button column. A click on its cell is handled in dataGridX_CellSuperClick, which
            // opens the linked action of that row. Its header text is blanked.
            RennoRio.GridPro.DataGridViewHidableButtonXColumn rpt_bt = new RennoRio.GridPro.DataGridViewHidableButtonXColumn();
            rpt_bt.Name = StringPool.GetString(573633);
            rpt_bt.Image = Resources2._catch;
            ((System.Windows.Forms.DataGridView)(dataGridViewX)).Columns.Add(rpt_bt);
            dataGridViewX.Columns[StringPool.GetString(573633)].Width = 34;
            dataGridViewX.Columns[StringPool.GetString(573633)].HeaderText = "";

            dataGridViewX.Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(StringPool.GetString(119808), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(571788), StringPool.GetString(571769), StringPool.GetString(571758))));
            dataGridViewX.Columns[StringPool.GetString(119808)].Width = 200;
            dataGridViewX.Columns[StringPool.GetString(119808)].DataPropertyName = StringPool.GetString(119808);

            // Second date-formatted column; its pattern also follows the month-day-year flag.
            dataGridViewX.Columns.Add(StringPool.GetString(118435), _Divers.Iif_langue(Globals.Langue, StringPool.GetString(573642), StringPool.GetString(573659), StringPool.GetString(573642)));
            dataGridViewX.Columns[StringPool.GetString(118435)].Width = 100;
            dataGridViewX.Columns[StringPool.GetString(118435)].DataPropertyName = StringPool.GetString(118435);
            dataGridViewX.Columns[StringPool.GetString(118435)].DefaultCellStyle.Format = ALib.Iif(Globals.DateMdyFlag, StringPool.GetString(573672), StringPool.GetString(22736));
            
            // Hidden, bound key columns. They carry the row identity read by the click handler, by
            // buttonX3_Click and by RefreshWithSnapshot, and the styling columns read in
            // dataGridViewX_CellFormatting.
            dataGridViewX.Columns.Add(StringPool.GetString(4610), "");
            dataGridViewX.Columns[StringPool.GetString(4610)].DataPropertyName = StringPool.GetString(4610);
            dataGridViewX.Columns[StringPool.GetString(4610)].Visible = false;

            dataGridViewX.Columns.Add(StringPool.GetString(114985), "");
            dataGridViewX.Columns[StringPool.GetString(114985)].DataPropertyName = StringPool.GetString(114985);
            dataGridViewX.Columns[StringPool.GetString(114985)].Visible = false;

            dataGridViewX.Columns.Add(StringPool.GetString(114998), "");
            dataGridViewX.Columns[StringPool.GetString(114998)].DataPropertyName = StringPool.GetString(114998);
            dataGridViewX.Columns[StringPool.GetString(114998)].Visible = false;

            dataGridViewX.Columns.Add(StringPool.GetString(121698), "");
            dataGridViewX.Columns[StringPool.GetString(121698)].DataPropertyName = StringPool.GetString(121698);
            dataGridViewX.Columns[StringPool.GetString(121698)].Visible = false;

            dataGridViewX.Columns.Add(StringPool.GetString(117968), "");
            dataGridViewX.Columns[StringPool.GetString(117968)].DataPropertyName = StringPool.GetString(117968);
            dataGridViewX.Columns[StringPool.GetString(117968)].Visible = false;

            // Added only when the result table has this column. buttonX3_Click checks for its
            // presence to decide whether to offer the three-way choice.
            if (d.Tables[0].Columns.Contains(StringPool.GetString(115078)))
            {
                dataGridViewX.Columns.Add(StringPool.GetString(115078), "");
                dataGridViewX.Columns[StringPool.GetString(115078)].DataPropertyName = StringPool.GetString(115078);
                dataGridViewX.Columns[StringPool.GetString(115078)].Visible = false;
            }

            #endregion

            // Restores the layout captured at the start, then lets the grid know its standard
            // columns exist.
            dataGridViewX.ApplyColumnLayout(snext);
            dataGridViewX.OnStandardColumnsCreated();

            if (bFirstGrid == true)
            {
                // This is the grid's own preference key, built from a prefix and the template id.
                // It is separate from the control's PrefUsername filter string.
                dataGridViewX.PrefUserName = StringPool.GetString(573705) + af.CurrentEngine.ACTTEMPL[StringPool.GetString(4610)].ToString();

                dataGridViewX.CellSuperClick += new GridPro.CellSuperClickHandler(dataGridX_CellSuperClick);
                
                dataGridViewX.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(dataGridViewX_CellFormatting);

                int itms;

                itms = dataGridViewX.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

                MenuItem3 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(573734), StringPool.GetString(573759), StringPool.GetString(573792)));
                // Starts disabled. The PrefUsername setter enables it once the filter string is
                // non-blank.
                MenuItem3.Enabled = false;
                MenuItem3.Click += new EventHandler(MenuItem3_Click);

                itms = dataGridViewX.ContextMenuStripGrid.Items.Add(MenuItem3);
                itms = dataGridViewX.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

                // The first two filter options are mutually exclusive: turning one on strips the
                // other's marker first, as their click handlers show.
                tsmiFranchirDatesDacte = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(573821), StringPool.GetString(573858), StringPool.GetString(573905)));

                tsmiFranchirDatesDacte.Click += new EventHandler(tsmiFranchirDatesDacte_Click);

                tsmiAfficherLesCompletes = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(573978), StringPool.GetString(574007), StringPool.GetString(574044)));

                tsmiAfficherLesCompletes.Click += new EventHandler(tsmiAfficherLesCompletes_Click);

                dataGridViewX.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] { tsmiFranchirDatesDacte, tsmiAfficherLesCompletes });

                itms = dataGridViewX.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());

                // The three range options each insert a segment bounded by an opening and closing
                // marker, so the segment can later be found and removed as a whole.
                MenuItem5 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(574109), StringPool.GetString(574140), StringPool.GetString(574171)));

                MenuItem5.Click += new EventHandler(MenuItem5_Click);

                tsmiExploserPlusADroite = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(574206), StringPool.GetString(574243), StringPool.GetString(574282)));

                tsmiExploserPlusADroite.Click += new EventHandler(tsmiExploserPlusADroite_Click);

                tsmiExploserPlusAgauche = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(574325), StringPool.GetString(574356), StringPool.GetString(574397)));

                tsmiExploserPlusAgauche.Click += new EventHandler(tsmiExploserPlusAgauche_Click);

                dataGridViewX.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[] { MenuItem5, tsmiExploserPlusADroite, tsmiExploserPlusAgauche });
            }
        }

        #region event interface

        #region AfterRead

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Mercator")]
        [System.ComponentModel.Description("After reading current record value")]
        public event AfterReadHandler AfterRead;

        public delegate void AfterReadHandler(System.Object sender, System.EventArgs e);

        public virtual void OnAfterRead(System.EventArgs e)
        {
            FillWithData();
            if (AfterRead != null)
                AfterRead(this, e);
        }

        #endregion

        #region BeforeWrite

        [System.ComponentModel.Category("Mercator")]
        [System.ComponentModel.Description("Before writing current record value")]
        [System.ComponentModel.Browsable(true)]

        public event BeforeWriteHandler BeforeWrite;

        public delegate void BeforeWriteHandler(System.Object sender, System.EventArgs e);

        public virtual void OnBeforeWrite(System.EventArgs e)
        {
            if (BeforeWrite != null)
                BeforeWrite(this, e);
        }

        #endregion

        #region AfterWrite

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Mercator")]
        [System.ComponentModel.Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;

        public delegate void AfterWriteHandler(System.Object sender, System.EventArgs e);

        public virtual void OnAfterWrite(System.EventArgs e)
        {
            if (AfterWrite != null)
                AfterWrite(this, e);
        }         

        #endregion

        #endregion

        #region Grid Management

        /// <summary>
        /// Strikes through every cell of a row whose date column is later than 1 January 1900. In
        /// addition, it italicises the cell in the 23616 column when the row's type value lacks the
        /// prefix that marks openable rows. For example, a row with a date in 2020 and no prefix
        /// gets Strikeout and Italic in that column and only Strikeout elsewhere.
        /// </summary>
        void dataGridViewX_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
			// A null date ends formatting at once, so such rows get neither strikeout nor italic,
			// even when the prefix is missing.
			if( dataGridViewX.Rows[e.RowIndex].Cells[StringPool.GetString(117968)].Value == DBNull.Value )
			{	return;	}
            
			FontStyle v_fs = FontStyle.Regular;
            
			if( Convert.ToDateTime(dataGridViewX.Rows[e.RowIndex].Cells[StringPool.GetString(117968)].Value) > new DateTime( 1900, 1, 1 ) )
			{
				v_fs |= FontStyle.Strikeout;
			}
            
			if( dataGridViewX.Columns[e.ColumnIndex].Name == StringPool.GetString(23616) )
            {
                // This is the same prefix test that the click handler and buttonX5_Click use to
                // recognise actions that can be opened.
                if (!dataGridViewX.Rows[e.RowIndex].Cells[StringPool.GetString(121698)].Value.ToString().StartsWith(StringPool.GetString(118810)))
                {
                    v_fs |= FontStyle.Italic;
                }
            }

			// The font is replaced only when a style applies, leaving unstyled cells on the
			// default font.
			if( v_fs != FontStyle.Regular )
			{	e.CellStyle.Font = new Font(e.CellStyle.Font, v_fs);	}
        }

		/// <summary>
		/// Header clicks report -1 indexes and are ignored. Only clicks on the button column open
		/// anything, and only for rows whose type value starts with the prefix and when the hidden
		/// key columns are present.
		/// </summary>
		private void dataGridX_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (dataGridViewX.Columns[e.ColumnIndex].Name == StringPool.GetString(573633))
                    {
						if( dataGridViewX.Columns.Contains(StringPool.GetString(4610)) )
						{
	                        if( dataGridViewX.Columns.Contains(StringPool.GetString(121698)) )
	                        {
	                            string si = dataGridViewX.Rows[e.RowIndex].Cells[StringPool.GetString(121698)].Value.ToString();

	                            if (si.StartsWith(StringPool.GetString(118810)))
		                        {
		                            // Builds a fixed-width key: a prefix, then two row values each
		                            // padded to 10 characters, then the row id unpadded.
		                            string cdswithquotes = StringPool.GetString(574446) + dataGridViewX.Rows[e.RowIndex].Cells[StringPool.GetString(114985)].Value.ToString().PadRight(10) + dataGridViewX.Rows[e.RowIndex].Cells[StringPool.GetString(114998)].Value.ToString().PadRight(10) + dataGridViewX.Rows[e.RowIndex].Cells[StringPool.GetString(4610)].Value.ToString();

                                    RennoRio.Sig._SigEnum module;
                                    // An empty module value maps to _none. Any other value goes
                                    // through Enum.Parse, which throws when the text is not a
                                    // member name of _SigEnum.
                                    if (dataGridViewX.Rows[e.RowIndex].Cells[StringPool.GetString(114985)].Value.ToString() == "")
                                    {
                                        module = RennoRio.Sig._SigEnum._none;
                                    }
                                    else
                                    {
                                        module = (RennoRio.Sig._SigEnum)Enum.Parse(typeof(RennoRio.Sig._SigEnum), dataGridViewX.Rows[e.RowIndex].Cells[StringPool.GetString(114985)].Value.ToString());
                                    }

		                            // The opened form receives a caller tag built from the host
		                            // form's name and this control's name, plus the fixed-width
		                            // key.
		                            ActionForm afLinked = Globals.MainInstance.OpenActionForm(dataGridViewX.Rows[e.RowIndex].Cells[StringPool.GetString(4610)].Value.ToString(), module, dataGridViewX.Rows[e.RowIndex].Cells[StringPool.GetString(114998)].Value.ToString(), StringPool.GetString(574467) + this.Form.Name + StringPool.GetString(571275) + this.Name + StringPool.GetString(571278), false, cdswithquotes);
		                        }
							}
						}
                    }
                }
            }
        }

        /// <summary>
        /// Clears every filter at once and reloads the grid. The setter unchecks all options and
        /// disables this item.
        /// </summary>
        private void MenuItem3_Click(object sender, EventArgs e)
        {
            PrefUsername = "";

            FillWithData();
        }

        /// <summary>
        /// Toggle. When checked, its marker is removed. When unchecked, the other option's marker
        /// is first stripped straight from the field, then this marker is appended through the
        /// setter, which then shows only this option as checked.
        /// </summary>
        private void tsmiFranchirDatesDacte_Click(object sender, EventArgs e)
        {
            if (tsmiFranchirDatesDacte.Checked)
            {
                PrefUsername = _prefuname.Replace(StringPool.GetString(572047), "");
            }
            else
            {
                _prefuname = _prefuname.Replace(StringPool.GetString(572106), "");

                PrefUsername = PrefUsername + StringPool.GetString(572047);
            }

            FillWithData();
        }

        /// <summary>
        /// Mirror of the previous handler with the two markers swapped, keeping the two options
        /// mutually exclusive.
        /// </summary>
        private void tsmiAfficherLesCompletes_Click(object sender, EventArgs e)
        {
            if (tsmiAfficherLesCompletes.Checked)
            {
                PrefUsername = _prefuname.Replace(StringPool.GetString(572106), "");
            }
            else
            {
                _prefuname = _prefuname.Replace(StringPool.GetString(572047), "");

                PrefUsername = PrefUsername + StringPool.GetString(572106);
            }

            FillWithData();
        }

		/// <summary>
		/// Toggle for a date range. Removing it extracts the text between the markers and deletes
		/// the whole bounded segment. Adding it asks for two dates and appends a new segment.
		/// </summary>
		private void MenuItem5_Click(object sender, EventArgs e)
        {
            if (MenuItem5.Checked)
            {
                string p = ALib.StrExtract(PrefUsername, StringPool.GetString(572165), StringPool.GetString(572188));

                PrefUsername = _prefuname.Replace(StringPool.GetString(572165) + p + StringPool.GetString(572188), "");
            }
            else
            {
                DateTime[] _valret = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(574488), StringPool.GetString(574577), StringPool.GetString(574662)));

                // A cancelled date dialog returns before FillWithData, so the grid and filter stay
                // unchanged.
                if (_valret == null) return;

                // The end date is moved forward one day, so a range chosen as 1 to 31 March passes
                // 1 April as its upper value and covers the whole last day.
                string sqlstatementper = string.Format(StringPool.GetString(574753), ALib.DateTimeSqlString(_valret[0]), ALib.DateTimeSqlString(_valret[1].AddDays(1.0)));

                PrefUsername = PrefUsername + StringPool.GetString(572165) + sqlstatementper + StringPool.GetString(572188);
            }

            FillWithData();
        }

        /// <summary>
        /// Same toggle pattern, but with a pair of users picked in one dialog. The labels of the
        /// first two returned entries are unquoted into the SQL fragment.
        /// </summary>
        private void tsmiExploserPlusADroite_Click(object sender, EventArgs e)
        {
            if (tsmiExploserPlusADroite.Checked)
            {
                string p = ALib.StrExtract(PrefUsername, StringPool.GetString(572213), StringPool.GetString(572242));

                PrefUsername = _prefuname.Replace(StringPool.GetString(572213) + p + StringPool.GetString(572242), "");
            }
            else
            {
                RennoRio._Dialogs.DialogAskComboRet[] _valret = Dialogs.AskUsers(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(574864), StringPool.GetString(574959), StringPool.GetString(575054)));

                if (_valret == null) return;

                string sqlstatementper = string.Format(StringPool.GetString(575159), ALib.UnquoteSql(_valret[0].Lib), ALib.UnquoteSql(_valret[1].Lib));

                PrefUsername = PrefUsername + StringPool.GetString(572213) + sqlstatementper + StringPool.GetString(572242);
            }

            FillWithData();
        }

        /// <summary>
        /// Same toggle pattern for a single chosen user, whose id is unquoted into the fragment.
        /// </summary>
        private void tsmiExploserPlusAgauche_Click(object sender, EventArgs e)
        {
            if (tsmiExploserPlusAgauche.Checked)
            {
                string p = ALib.StrExtract(PrefUsername, StringPool.GetString(572273), StringPool.GetString(572296));

                PrefUsername = _prefuname.Replace(StringPool.GetString(572273) + p + StringPool.GetString(572296), "");
            }
            else
            {
                RennoRio._Dialogs.DialogAskComboRet _valret = Dialogs.AskUser(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(575252), StringPool.GetString(575311), StringPool.GetString(575382)));

                if (_valret == null) return;

                string sqlstatementper = string.Format(StringPool.GetString(575465), ALib.UnquoteSql(_valret.Id));

                PrefUsername = PrefUsername + StringPool.GetString(572273) + sqlstatementper + StringPool.GetString(572296);
            }

            FillWithData();
        }

        #endregion

        #region IRefresh

        /// <summary>
        /// Delegates navigation to the grid, and returns an empty string when there is no grid.
        /// </summary>
        public string NextPrev(
            RennoRio.GridPro.NextPrevDir dir,
            string[] columnNames
            )
        {
            if (dataGridViewX != null)
                return dataGridViewX.NextPrev(dir, columnNames);

            return "";
        }

        /// <summary>
        /// A plain refill. Unlike RefreshWithSnapshot, it takes no snapshot before reloading.
        /// </summary>
        public void RefreshContent()
        {
            FillWithData();
        }
        
        #endregion 

        #region Boutons

        /// <summary>
        /// Takes a snapshot on the three key columns that identify a linked action, refills, then
        /// applies the snapshot. The snapshot must be taken before FillWithData replaces the rows.
        /// </summary>
        internal void RefreshWithSnapshot()
        {
            dataGridViewX.SnapshotTake(new string[] { StringPool.GetString(4610), StringPool.GetString(114985), StringPool.GetString(114998) });
            FillWithData();
            dataGridViewX.SnapshotApply();
        }

        /// <summary>
        /// Subscribers to BeforeAddingLinkedAction may cancel the add or supply a where clause for
        /// the chooser; a null clause becomes an empty string.
        /// </summary>
        private void buttonX5_Click(object sender, System.EventArgs e)
        {
            BeforeAddingLinkedActionEventArgs args = new RennoRio.Forms.Action.ActionObjects.LinkedActions.BeforeAddingLinkedActionEventArgs();

            if (BeforeAddingLinkedAction != null)
            {
                BeforeAddingLinkedAction(this, args);
            }

            if (args.Cancel)
            {
                return;
            }

            string actt = Globals.Main.ChooseAction(af.CurrentEngine.Module, Api.IsNull(args.DesiredWhereClause, ""));

            // A null choice (the chooser was cancelled) or an id without the prefix ends the add.
            if (actt == null || !actt.StartsWith(StringPool.GetString(118810)))
            {
                return;
            }

            // The new action is opened with the current action's id, the module value and the
            // signature as its three link columns. These are the columns CanShowLinkedActions
            // requires. The grid is not refilled here.
            Dictionary<string, object> dicParams = new Dictionary<string,object>();
            
            dicParams.Add(StringPool.GetString(119819), af.CurrentEngine.Id);
            dicParams.Add(StringPool.GetString(119832), af.CurrentEngine.ACTIONS[StringPool.GetString(114985)]);
            dicParams.Add(StringPool.GetString(119853), af.CurrentEngine.IdSig);

            ActionForm _form = Globals.Main.OpenActionNew(af.CurrentEngine.Module, af.CurrentEngine.IdSig, actt, dicParams);
        }

        /// <summary>
        /// Unlinks or deletes the selected row's link. With the optional column present and a
        /// non-empty row key, a three-button dialog decides: 1 and 2 pick one of two statements,
        /// and 3 cancels. Otherwise a yes/no confirmation forces choice 1.
        /// </summary>
        private void buttonX3_Click(object sender, System.EventArgs e)
        {
            if (dataGridViewX.CurrentRow == null) return;

            int rep;

            if (dataGridViewX.Columns.Contains(StringPool.GetString(115078))
                && dataGridViewX.CurrentRow.Cells[StringPool.GetString(4610)].Value != DBNull.Value
                && dataGridViewX.CurrentRow.Cells[StringPool.GetString(4610)].Value.ToString() != "")
            {
                rep = Dialogs.Answer3Buttons(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(575562), StringPool.GetString(575651), StringPool.GetString(575764)),
                    _Divers.Iif_langue(Globals.Langue, StringPool.GetString(575894), StringPool.GetString(575911), StringPool.GetString(575926)),
                    _Divers.Iif_langue(Globals.Langue, StringPool.GetString(575943), StringPool.GetString(575950), StringPool.GetString(575959)),
                    ALib.Iif_langue(Globals.Langue, 1));

                if (rep == 3) return;
            }
            else
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                    StringPool.GetString(575972),
                                    StringPool.GetString(576027),
                                    StringPool.GetString(576098)))) return;

                rep = 1;
            }

            // Choice 1 binds its key parameter from the 4610 column. Any other choice binds the
            // optional column instead. Both always bind the 114998 and 114985 values as Char.
            string query = (rep == 1) ? StringPool.GetString(576169) : StringPool.GetString(119054);

            using (MercatorSqlConnection cn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // A connection that fails to open ends the method silently, without a refresh.
                if (cn.Connection == null) return;

                using (SqlCommand cmd = new SqlCommand(query))
                {

                    cmd.Connection = cn.Connection;

                    cmd.Parameters.AddWithValue(StringPool.GetString(117788), dataGridViewX.CurrentRow.Cells[StringPool.GetString(114998)].Value).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue(StringPool.GetString(115690), dataGridViewX.CurrentRow.Cells[StringPool.GetString(114985)].Value).SqlDbType = SqlDbType.Char;

                    if (rep == 1)
                    {
                        cmd.Parameters.AddWithValue(StringPool.GetString(30963), dataGridViewX.CurrentRow.Cells[StringPool.GetString(4610)].Value).SqlDbType = SqlDbType.Char;
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue(StringPool.GetString(119236), dataGridViewX.CurrentRow.Cells[StringPool.GetString(115078)].Value).SqlDbType = SqlDbType.Char;
                    }

                    // The grid is reloaded only after the command succeeds.
                    if (!MercatorApi.Api.SqlExec(cmd))
                    {
                        return;
                    }
                }
            }

            RefreshContent();

        }

        /// <summary>
        /// Acts on all links of the current action at once. It asks for confirmation and does
        /// nothing when the grid has no rows. It casts DataSource to DataTable, so it relies on
        /// FillWithData having bound one.
        /// </summary>
        private void buttonX2_Click(object sender, System.EventArgs e)
        {
            DataTable dtb = (DataTable)dataGridViewX.DataSource;

            if (dtb.Rows.Count == 0 || Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                    StringPool.GetString(576323),
                                    StringPool.GetString(576390),
                                    StringPool.GetString(576475))) == false) return;

            string query = StringPool.GetString(576558);
            using (MercatorSqlConnection cn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (cn.Connection == null) return;

                using (SqlCommand cmd = new SqlCommand(query))
                {

                    cmd.Connection = cn.Connection;

                    // Parameters come from the current engine, not from a grid row: the id, the
                    // signature and the module.
                    cmd.Parameters.AddWithValue(StringPool.GetString(576760), af.CurrentEngine.Id).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue(StringPool.GetString(576775), af.CurrentEngine.IdSig).SqlDbType = SqlDbType.Char;
                    cmd.Parameters.AddWithValue(StringPool.GetString(576798), af.CurrentEngine.Module).SqlDbType = SqlDbType.Char;
                    if (!MercatorApi.Api.SqlExec(cmd))
                    {
                        return;
                    }
                }
            }

            RefreshContent();
        }

        #endregion

        #region BeforeAddingLinkedActionEventArgs

        /// <summary>
        /// Event data for BeforeAddingLinkedAction. Cancel starts false, and DesiredWhereClause
        /// starts null, which buttonX5_Click treats as an empty clause.
        /// </summary>
        public class BeforeAddingLinkedActionEventArgs : System.EventArgs
        {
            string _DesiredWhereClause;
            public bool Cancel = false;

            public BeforeAddingLinkedActionEventArgs() : base() { }

            public string DesiredWhereClause
            {
                get
                {
                    return _DesiredWhereClause;
                }
                set
                {
                    _DesiredWhereClause = value;
                }
            }
        }
        #endregion 

        /// <summary>
        /// Raised by buttonX5_Click before the action chooser opens. It may be null when no handler
        /// is attached.
        /// </summary>
        public event BeforeAddingLinkedActionEventHandler BeforeAddingLinkedAction;

        public delegate void BeforeAddingLinkedActionEventHandler(System.Object sender, BeforeAddingLinkedActionEventArgs e);

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container, which owns the grid's components, before the base
        /// disposal.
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

        /// <summary>
        /// Designer layout: the three buttons sit in a 40-pixel panel docked at the bottom, and the
        /// grid fills the rest. The grid is read-only and selects single full rows, and it already
        /// allows rupture before FillWithData sets that again.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonX2 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX3 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX5 = new DevComponents.DotNetBar.ButtonX();
            this.dataGridViewX = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonX2);
            this.panel1.Controls.Add(this.buttonX3);
            this.panel1.Controls.Add(this.buttonX5);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 404);
            this.panel1.Name = StringPool.GetString(24727);
            this.panel1.Size = new System.Drawing.Size(717, 40);
            this.panel1.TabIndex = 0;
            // 
            // buttonX2
            // 
            this.buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX2.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonX2.Image = Resources2.wdel16;
            this.buttonX2.Location = new System.Drawing.Point(78, 7);
            this.buttonX2.Name = StringPool.GetString(576821);
            this.buttonX2.Size = new System.Drawing.Size(26, 26);
            this.buttonX2.TabIndex = 6;
            this.buttonX2.Click += new System.EventHandler(this.buttonX2_Click);
            // 
            // buttonX3
            // 
            this.buttonX3.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX3.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonX3.Image = Resources2.wrem16;
            this.buttonX3.Location = new System.Drawing.Point(46, 7);
            this.buttonX3.Name = StringPool.GetString(576848);
            this.buttonX3.Size = new System.Drawing.Size(26, 26);
            this.buttonX3.TabIndex = 5;
            this.buttonX3.Click += new System.EventHandler(this.buttonX3_Click);
            // 
            // buttonX5
            // 
            this.buttonX5.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX5.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonX5.Image = Resources2.wins16;
            this.buttonX5.Location = new System.Drawing.Point(14, 7);
            this.buttonX5.Name = StringPool.GetString(576875);
            this.buttonX5.Size = new System.Drawing.Size(26, 26);
            this.buttonX5.TabIndex = 4;
            this.buttonX5.Click += new System.EventHandler(this.buttonX5_Click);
            // 
            // dataGridViewX
            // 
            this.dataGridViewX.AllowRupture = true;
            this.dataGridViewX.AllowUserToAddRows = false;
            this.dataGridViewX.AllowUserToDeleteRows = false;
            this.dataGridViewX.AllowUserToOrderColumns = true;
            this.dataGridViewX.AutoEnterPressedIgnoredColumns = null;
            this.dataGridViewX.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewX.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewX.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewX.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewX.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewX.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.dataGridViewX.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewX.MultiSelect = false;
            this.dataGridViewX.Name = StringPool.GetString(318929);
            this.dataGridViewX.PrefUserName = null;
            this.dataGridViewX.ReadOnly = true;
            this.dataGridViewX.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewX.Size = new System.Drawing.Size(717, 404);
            this.dataGridViewX.TabIndex = 2;
            // 
            // LinkedActions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridViewX);
            this.Controls.Add(this.panel1);
            this.Name = StringPool.GetString(576896);
            this.Size = new System.Drawing.Size(717, 444);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }       
}

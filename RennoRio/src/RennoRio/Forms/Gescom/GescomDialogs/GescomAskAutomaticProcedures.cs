/*
 * Builds a modal dialog in which the user picks an origin sequence, a document-number range, a
 * date range and a search text, and turns those choices into a SQL filter fragment. The
 * constructor works out the sales or purchase kind of the origin and the destination, builds a
 * query condition and runs one select. The first table of that result later feeds both sequence
 * trees on Load, while the full dataset builds a right panel that stays hidden. ToggleRightPanel
 * shows or hides that panel and resizes the form. getWhereClause reads the main controls, and
 * reads the panel's filters only while the panel is visible. When the form closes, an installed
 * customizer may receive the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MercatorApi;

using System.Data;
using System.Drawing.Printing;

using RennoRio._BaseClasses;
using RennoRio.Forms.Gescom;
using RennoRio.Engine.Gescom;


using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Hist;
using RennoRio.Forms.Hist.HistDialogs;

using RennoRio.ICustomizers;

namespace RennoRio.Forms.Gescom.GescomDialogs
{
    /// <summary>
    /// Abstract base for the dialogs that ask which documents an automatic batch run should
    /// process. The constructor loads the sequence lists, and getWhereClause turns the user's
    /// choices into a SQL filter fragment.
    /// </summary>
    public abstract class GescomAskAutomaticProcedures : BaseForm2007
    {
        /// <summary>
        /// Holds only the first table of the dataset that the constructor loads. It stays null when
        /// that load fails.
        /// </summary>
        protected DataTable dt_sequenc;
        /// <summary>
        /// Sales or purchase kind of the origin, as given to the constructor. It selects the INDEX
        /// filter of the origin tree and the set of name columns that getWhereClause searches.
        /// </summary>
        protected TypeVAEnum _typeVAorig;
        /// <summary>
        /// Equal to the origin kind unless the destination argument was negative, and only read
        /// when filtering the destination tree and building the constructor's condition.
        /// </summary>
        protected TypeVAEnum _typeVAdest;
        /// <summary>
        /// Origin sequence code, used both in the query condition and as the R_CODEOLD filter of
        /// the origin tree.
        /// </summary>
        protected int _typeSequencOrig;
        /// <summary>
        /// Stored without its sign, so the R_CODEOLD filter of the destination tree never sees the
        /// negative argument.
        /// </summary>
        protected int _typeSequencDest;

        /// <summary>
        /// Stays null when the select fails. buttonMaximise is disabled in that case, so
        /// ToggleRightPanel, which reads this field without a null check, cannot be reached from
        /// the button.
        /// </summary>
        private HistAskDocRightPanel rightPanel = null;
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.PanelEx labelDialog;
        private System.Windows.Forms.PictureBox pictureBox1;
        private RennoRio._BaseClasses.LabelX labelDocuments;
        private RennoRio._BaseClasses.LabelX labelDates;
        private ListDates listDates;
        public DevComponents.DotNetBar.ButtonX ButtonCancel;
        public DevComponents.DotNetBar.ButtonX ButtonOk;
        private RennoRio._BaseClasses.LabelX labelSequencOrig;
        private RennoRio._BaseClasses.LabelX labelTiers;
        public DevComponents.DotNetBar.Controls.TextBoxX textBoxTiers;
        public DevComponents.DotNetBar.ButtonX buttonMaximise;
        /// <summary>
        /// Linked to DocMinInput and DocMaxInput as Control1 and Control2 in InitializeComponent.
        /// </summary>
        private TransferValue transferValueDocs;
        private TransferValue transferValueDates;
        protected RennoRio._BaseClasses.LabelX labelSequencDest;
        /// <summary>
        /// Internal fields, exposed publicly through ComboSequencOrig and ComboSequencDest.
        /// </summary>
        internal BindableComboTree OrigSequenceTree;
        internal BindableComboTree DestSequenceTree;
        internal MercatorDateTimeInput DateEndPicker;
        internal MercatorDateTimeInput DateStartPicker;
        internal Integer64InputReadOnlyPro DocMinInput;
        internal Integer64InputReadOnlyPro DocMaxInput;

        /// <summary>
        /// A negative typeSequencDest means the destination is on the other side. Sales then goes
        /// to purchase and purchase to sales, and the sign is dropped. For example, -3 with a sales
        /// origin gives a purchase destination with sequence 3.
        /// </summary>
        public GescomAskAutomaticProcedures(TypeVAEnum typeVAorig, string dialogMessage, int typeSequencOrig, int typeSequencDest)
        {
            _typeVAorig = typeVAorig;
            if (typeSequencDest < 0)
            {
                this._typeVAdest = typeVAorig == TypeVAEnum.Sale ? TypeVAEnum.Purchase : TypeVAEnum.Sale;
                typeSequencDest = -typeSequencDest;
            }
            else
            {
                _typeVAdest = typeVAorig;
            }
            _typeSequencOrig = typeSequencOrig;
            _typeSequencDest = typeSequencDest;
            // Must run before the lines below, which all set properties on controls that it
            // creates.
            this.InitializeComponent();
            pictureBox1.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(labelDialog);
            // The message goes into a word-wrapped panel of 258 by 36 pixels set in
            // InitializeComponent.
            labelDialog.Text = dialogMessage;
            ButtonCancel.Text = Api.Iif_langue(Globals.Langue, 1);
            // If the origin kind is neither Sale nor Purchase, labelTiers keeps its designer text.
            if (typeVAorig == TypeVAEnum.Sale)
            {
                labelTiers.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(696029), Dialogs2.StringPool.GetString(696052), Dialogs2.StringPool.GetString(696071));
            }
            else if (typeVAorig == TypeVAEnum.Purchase)
            {
                labelTiers.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(696090), Dialogs2.StringPool.GetString(696113), Dialogs2.StringPool.GetString(696142));
            }
            labelSequencOrig.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(23885), Dialogs2.StringPool.GetString(23908), Dialogs2.StringPool.GetString(23931));
            // The same pool string is passed for all three languages, so this label reads the same
            // in each of them.
            labelDocuments.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(23952), Dialogs2.StringPool.GetString(23952), Dialogs2.StringPool.GetString(23952));
            labelDates.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(696171), Dialogs2.StringPool.GetString(696186), Dialogs2.StringPool.GetString(696171));

            // Sequence 6 as origin uses a different pair of flags for the initial date range than
            // every other origin.
            if (typeSequencOrig == 6)
            {
                _Divers.InitDateInputs(DateStartPicker, DateEndPicker, true, false);
            }
            else
            {
                _Divers.InitDateInputs(DateStartPicker, DateEndPicker, false, true);
            }

            // If the origin kind is neither Sale nor Purchase, the general branch below adds only
            // the destination part.
            string condit = "";

            // Origin 6 with destination 1 uses its own fixed condition. Every other pair builds
            // the condition from both the origin and the destination sequence codes.
            if (_typeSequencOrig == 6 && _typeSequencDest == 1)
            {
                // This branch depends only on the origin kind, even when a negative destination
                // argument has switched the destination kind.
                if (_typeVAorig == TypeVAEnum.Sale)
                    condit = Dialogs2.StringPool.GetString(696203);
                else
                    condit = Dialogs2.StringPool.GetString(696280);
            }
            else
            {
                if (_typeVAorig == TypeVAEnum.Sale)
                    condit = string.Format(Dialogs2.StringPool.GetString(696383), _typeSequencOrig);
                else if (_typeVAorig == TypeVAEnum.Purchase)
                    condit = string.Format(Dialogs2.StringPool.GetString(696440), _typeSequencOrig);
                // The destination part is concatenated onto the origin part, and no separator is
                // added here.
                if (_typeVAdest == TypeVAEnum.Sale)
                    condit += string.Format(Dialogs2.StringPool.GetString(696523), _typeSequencDest);
                else if (_typeVAdest == TypeVAEnum.Purchase)
                    condit += string.Format(Dialogs2.StringPool.GetString(696588), _typeSequencDest);
            }
            // When a table parameter is set, the condition is limited to rows of that table. An
            // empty parameter adds no restriction.
            if (Globals.ParamsMap["CB_TABLE"] != "")
                condit += " AND R_TABLE='" + Globals.ParamsMap["CB_TABLE"] + "' ";
            // Only sales origins get the extra suffix.
            if (typeVAorig == TypeVAEnum.Sale)
                RennoRio.Forms.Param.ParamSequencesForm.AppendSuffix(ref condit);

            // The user-specific parts are added only when the current user has a value in that
            // field. Otherwise they add nothing to the query.
            string selectFormat = Dialogs2.StringPool.GetString(696679)
                                + Api.Iif(Globals.CurrentUser[Dialogs2.StringPool.GetString(24301)].ToString() != "", Dialogs2.StringPool.GetString(24320) + Globals.CurrentUser[Dialogs2.StringPool.GetString(24301)].ToString() + Dialogs2.StringPool.GetString(24373), "")
                                + Dialogs2.StringPool.GetString(696927)
                                + Api.Iif(Globals.CurrentUser[Dialogs2.StringPool.GetString(24301)].ToString() != "", Dialogs2.StringPool.GetString(697155) + Globals.CurrentUser[Dialogs2.StringPool.GetString(24301)].ToString() + Dialogs2.StringPool.GetString(24373), "")
                                + Dialogs2.StringPool.GetString(697200);
            // Placeholder {0} receives the language, {1} a field of the current user and {2} the
            // condition. A missing placeholder drops its argument silently, and one above {2}
            // makes string.Format throw FormatException.
            string SelectQuerry = string.Format(selectFormat, Globals.Langue, Globals.CurrentUser[Dialogs2.StringPool.GetString(24437)], condit);
            // The extra clause is added only when the program is not hosted.
            if (!Globals.HostedInVfpFlag)
            {
                // typeVAorig is formatted through its ToString, so the clause receives the enum
                // member name.
                SelectQuerry += string.Format(Dialogs2.StringPool.GetString(697580), typeVAorig);
            }
            DataSet ds = Api.Zselect(Globals.RepDataValue, SelectQuerry);
            // Six or more tables are expected. With fewer, the dialog stays open but cannot be
            // confirmed or expanded, and dt_sequenc stays null.
            if (ds == null || ds.Tables.Count < 6)
            {
                // The form still opens, but with these controls disabled only Cancel remains
                // usable.
                ButtonOk.Enabled = false;
                DestSequenceTree.Enabled = false;
                OrigSequenceTree.Enabled = false;
                buttonMaximise.Enabled = false;
                return;
            }
            else
            {
                // Trailing blanks are trimmed from the first table before it is used as the combo
                // data source.
                Api.TrimEndDataTable(ds.Tables[0]);
                // This keeps a reference to the table object, so the loop below, which removes
                // only the other tables from the dataset, leaves dt_sequenc intact.
                dt_sequenc = ds.Tables[0];

                // Enum.Parse needs a HistFormTypes member with the same name as the origin type
                // value. The panel is built from the full dataset before the extra tables are
                // removed.
                rightPanel = new HistAskDocRightPanel((HistFormTypes)Enum.Parse(typeof(HistFormTypes), typeVAorig.ToString()), ds);
                rightPanel.Visible = false;
                rightPanel.Dock = DockStyle.Right;
                // Placing the panel right after buttonMaximise in tab order means Tab reaches it
                // next once it becomes visible.
                rightPanel.TabIndex = buttonMaximise.TabIndex + 1;
                this.Controls.Add(rightPanel);

                //remove unwanted tables
                int tableCount = ds.Tables.Count;
                // Each pass removes index 1, so after tableCount-1 passes only table 0 is left.
                for (int i = 1; i < tableCount; i++)
                {
                    // With six tables, five passes each remove index 1, removing the tables that
                    // started at indices 1 to 5.
                    ds.Tables.RemoveAt(1);
                }
            }

        }

        #region RightPanel
        /// <summary>
        /// Returns null when the constructor's select failed.
        /// </summary>
        public HistAskDocRightPanel RightPanel
        {
            get { return rightPanel; }
        }
        #endregion

        #region Getters
        public DevComponents.DotNetBar.Controls.TextBoxX TextBoxTiers
        {
            get { return textBoxTiers; }
        }
        public ButtonX ButtonMaximise
        {
            get { return buttonMaximise; }
        }
        public BindableComboTree ComboSequencOrig
        {
            get { return OrigSequenceTree; }
        }
        public BindableComboTree ComboSequencDest
        {
            get { return DestSequenceTree; }
        }
        /// <summary>
        /// DateTimeInput1 is the start picker and DateTimeInput2 the end picker, which are the same
        /// controls that getWhereClause compares.
        /// </summary>
        public MercatorDateTimeInput DateTimeInput1
        {
            get { return DateStartPicker; }
        }
        public MercatorDateTimeInput DateTimeInput2
        {
            get { return DateEndPicker; }
        }
        public Integer64InputReadOnlyPro IntegerInputDocMin
        {
            get { return DocMinInput; }
        }
        public Integer64InputReadOnlyPro IntegerInputDocMax
        {
            get { return DocMaxInput; }
        }
        #endregion

        /// <summary>
        /// INDEX 1 selects the sales sequences and INDEX 2 the purchase ones. Each tree lists only
        /// rows whose code matches the sequence passed to the constructor.
        /// </summary>
        private void FindString_Load(object sender, EventArgs e)
        {
            AdjustHeightForVfp();
            // R_CODEOLD is the value that getWhereClause later reads back through SelectedValue.
            OrigSequenceTree.ValueMember = "R_CODEOLD";
            // The two display members fill the two columns whose widths and titles are set just
            // below.
            OrigSequenceTree.DisplayMembers = "NAME;R_TIERS";
            // A sales origin with sequence 3 gives the filter "[INDEX]=1 AND R_CODEOLD=3", so the
            // tree normally lists only the rows for that one code.
            OrigSequenceTree.DataSource = MercatorApi.Api.DataTableFilter(dt_sequenc, "[INDEX]=" + (_typeVAorig == TypeVAEnum.Sale ? 1 : 2) + " AND R_CODEOLD=" + _typeSequencOrig.ToString());
            OrigSequenceTree.AdvTree.Columns[0].Width.Absolute = 50;
            // The second column takes the rest of the width, leaving 35 px for the drop-down
            // button and border. For example, a 291-wide tree gets 291-50-35 = 206.
            OrigSequenceTree.AdvTree.Columns[1].Width.Absolute = OrigSequenceTree.Width - OrigSequenceTree.AdvTree.Columns[0].Width.Absolute - 35;
            OrigSequenceTree.AdvTree.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(694317), Dialogs2.StringPool.GetString(694330), Dialogs2.StringPool.GetString(694330));
            OrigSequenceTree.AdvTree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(353372), Dialogs2.StringPool.GetString(670392), Dialogs2.StringPool.GetString(353387));

            DestSequenceTree.ValueMember = "R_CODEOLD";
            DestSequenceTree.DisplayMembers = "NAME;R_TIERS";
            // Uses the destination kind, so a sales origin built with -3 filters this tree on
            // "[INDEX]=2 AND R_CODEOLD=3".
            DestSequenceTree.DataSource = MercatorApi.Api.DataTableFilter(dt_sequenc, "[INDEX]=" + (_typeVAdest == TypeVAEnum.Sale ? 1 : 2) + " AND R_CODEOLD=" + _typeSequencDest.ToString());
            DestSequenceTree.AdvTree.Columns[0].Width.Absolute = 50;
            DestSequenceTree.AdvTree.Columns[1].Width.Absolute = DestSequenceTree.Width - DestSequenceTree.AdvTree.Columns[0].Width.Absolute - 35;
            DestSequenceTree.AdvTree.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(694317), Dialogs2.StringPool.GetString(694330), Dialogs2.StringPool.GetString(694330));
            DestSequenceTree.AdvTree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(353372), Dialogs2.StringPool.GetString(670392), Dialogs2.StringPool.GetString(353387));
        }

        /// <summary>
        /// rightPanel.initialized works as the open flag. The fixed minimum and maximum size grow
        /// or shrink by the panel width.
        /// </summary>
        internal void ToggleRightPanel(object sender, EventArgs e)
        {
            // The first call finds initialized false and opens the panel, and later calls
            // alternate.
            if (!rightPanel.initialized)
            {
                // Setting minimum and maximum from the same expression pins the form to one width,
                // and raising the minimum makes the form grow to it.
                MinimumSize = new Size(Width + rightPanel.Width, Height);
                MaximumSize = new Size(Width + rightPanel.Width, Height);
                // Moving by half the panel width keeps the form centred on its old position. A
                // 200-wide panel shifts it 100 px.
                Left = Left - rightPanel.Width / 2;
            }
            else
            {
                MinimumSize = new Size(Width - rightPanel.Width, Height);
                MaximumSize = new Size(Width - rightPanel.Width, Height);
                Left = Left + rightPanel.Width / 2;
            }
            // Flipped only after resizing, so the next click takes the other branch.
            rightPanel.initialized = !rightPanel.initialized;
            rightPanel.Visible = rightPanel.initialized;
        }

        /// <summary>
        /// Returns null when no origin sequence is selected. Otherwise the method sets DialogResult
        /// to OK as a side effect, so calling it closes a modal dialog. The fragment starts with
        /// "AND" so it can be appended to an existing condition.
        /// </summary>
        protected string getWhereClause()
        {
            // SelectedValue is null when nothing is picked, for example when the filtered tree has
            // no rows.
            if (OrigSequenceTree.SelectedValue == null)
                return null;
            else
                this.DialogResult = DialogResult.OK;
            // A StringBuilder is used so that the alias Replace at the end covers every appended
            // clause.
            StringBuilder condit = new StringBuilder();
            // The selected value goes into the SQL unquoted, so it must stay a numeric code.
            condit.AppendFormat("AND R_CODEOLD={0} ", Api.UnquoteSql((OrigSequenceTree.SelectedValue).ToString()));
            // Sales searches the CT_NOM and CT_PRENOM columns, while purchase searches CF_NOM and
            // f.C_CTESAISIE.
            if (_typeVAorig == TypeVAEnum.Sale)
            {
                // Text containing '#' is split into two search terms. The first term is everything
                // before '#'. The second starts 3 characters after '#', so the 2 characters that
                // follow '#' are skipped. For example, "AB#xyCD" gives "AB" and "CD". Fewer than two
                // characters after '#' leave the second term empty.
                if (textBoxTiers.Text.IndexOf("#") > -1)
                {
                    string s = textBoxTiers.Text.Substring(0, textBoxTiers.Text.IndexOf("#"));
                    string n = textBoxTiers.Text.Substring(Math.Min(textBoxTiers.Text.IndexOf("#") + 3, textBoxTiers.Text.Length));
                    // Unlike the single-term branch, the split terms are not trimmed, so "AB #xy
                    // CD" gives "AB " and " CD".
                    condit.AppendFormat(" AND (u.CT_NOM LIKE '{0}' OR u.CT_PRENOM LIKE '{1}') ", Api.UnquoteSql(s), Api.UnquoteSql(n));
                }
                else
                {
                    // Text that holds only spaces passes this check and becomes LIKE '' after
                    // Trim.
                    if (textBoxTiers.Text != "")
                        condit.AppendFormat(" AND (u.CT_NOM LIKE '{0}' OR u.CT_PRENOM LIKE '{0}') ", Api.UnquoteSql(textBoxTiers.Text.Trim()));
                }
            }
            else
            {
                if (textBoxTiers.Text.IndexOf("#") > -1)
                {
                    string s = textBoxTiers.Text.Substring(0, textBoxTiers.Text.IndexOf("#"));
                    string n = textBoxTiers.Text.Substring(Math.Min(textBoxTiers.Text.IndexOf("#") + 3, textBoxTiers.Text.Length));
                    // f.C_CTESAISIE already carries the f. alias, so the final rewrite leaves it
                    // unchanged.
                    condit.AppendFormat(" AND (u.CF_NOM LIKE '{0}' OR f.C_CTESAISIE LIKE '{1}') ", Api.UnquoteSql(s), Api.UnquoteSql(n));
                }
                else
                {
                    if (textBoxTiers.Text != "")
                        condit.AppendFormat(" AND (u.CF_NOM LIKE '{0}' OR f.C_CTESAISIE LIKE '{0}') ", Api.UnquoteSql(textBoxTiers.Text.Trim()));
                }
            }
            // 0 is the control minimum and 9999999999 is its maximum, so the range bounds at those
            // defaults add no condition.
            if (DocMinInput.Value > 0)
                condit.Append(" AND C_IDSEQUENCE >= " + DocMinInput.Value.ToString() + " ");
            // 9999999999 is larger than the int range, hence the L suffix and the 64-bit input
            // controls.
            if (DocMaxInput.Value < 9999999999L)
                condit.Append(" AND C_IDSEQUENCE <= " + DocMaxInput.Value.ToString() + " ");
            // Dates on or before 1900-01-01, or on or after 2999-12-31, count as open bounds and
            // add no clause.
            if (DateStartPicker.Value > new DateTime(1900, 1, 1))
                condit.AppendFormat(" AND C_DATE >= '{0}' ", Api.DateTimeSqlString(DateStartPicker.Value));
            // The designer sets both pickers to 2099-12-31. Unless InitDateInputs changes that
            // value, it lies inside both open bounds and adds both date clauses.
            if (DateEndPicker.Value < new DateTime(2999, 12, 31))
                condit.AppendFormat(" AND C_DATE <= '{0}' ", Api.DateTimeSqlString(DateEndPicker.Value));
            // The extra filters apply only while the panel is shown. A hidden panel keeps its
            // values, but they are ignored.
            if (rightPanel != null)
            {
                // Visible is set equal to initialized by ToggleRightPanel, so this tests whether
                // the panel is currently open.
                if (rightPanel.Visible)
                {
                    // dateTimeInput3 gives the lower bound and dateTimeInput4 the upper bound on
                    // CT_DATEVALIDITE, which becomes CN_DATEVALIDITE for purchase documents.
                    if (rightPanel.dateTimeInput3.Value > new DateTime(1900, 1, 1))
                        condit.AppendFormat(" AND (u.CT_DATEVALIDITE >= '{0}' ) ", Api.DateTimeSqlString(rightPanel.dateTimeInput3.Value));
                    if (rightPanel.dateTimeInput4.Value < new DateTime(2999, 12, 31))
                        condit.AppendFormat(" AND (u.CT_DATEVALIDITE <= '{0}' ) ", Api.DateTimeSqlString(rightPanel.dateTimeInput4.Value));
                    // Each of the next four combos adds an equality test of one value against two
                    // columns, and only when its selection is neither null nor empty.
                    if (rightPanel.comboBoxDev.SelectedValue != null)
                        if (rightPanel.comboBoxDev.SelectedValue.ToString() != "")
                            condit.AppendFormat(" AND (u.CT_NOM='{0}' OR u.CT_PRENOM='{0}') ", Api.UnquoteSql(rightPanel.comboBoxDev.SelectedValue.ToString()));
                    if (rightPanel.comboBoxDepot.SelectedValue != null)
                        if (rightPanel.comboBoxDepot.SelectedValue.ToString() != "")
                            condit.AppendFormat(" AND (u.[CT_ADRESSE 1]='{0}' OR u.[CT_ADRESSE 2]='{0}') ", Api.UnquoteSql(rightPanel.comboBoxDepot.SelectedValue.ToString()));
                    if (rightPanel.comboBoxRep.SelectedValue != null)
                        if (rightPanel.comboBoxRep.SelectedValue.ToString() != "")
                            condit.AppendFormat(" AND (u.CF_NOM='{0}' OR u.CF_PRENOM='{0}') ", Api.UnquoteSql(rightPanel.comboBoxRep.SelectedValue.ToString()));
                    // The value is compared as a quoted string even though the column names end in
                    // a number.
                    if (rightPanel.comboBoxUser.SelectedValue != null)
                        if (rightPanel.comboBoxUser.SelectedValue.ToString() != "")
                            condit.AppendFormat(" AND (u.C_NOMBRE1='{0}' OR u.C_NOMBRE2='{0}') ", Api.UnquoteSql(rightPanel.comboBoxUser.SelectedValue.ToString()));
                    // This value is inserted unquoted as a number. 0 means no filter.
                    if (rightPanel.comboBoxCondit.SelectedValue != null)
                        if (Convert.ToInt32(rightPanel.comboBoxCondit.SelectedValue) != 0)
                            condit.AppendFormat(" AND (u.CF_CNATURE={0}) ", rightPanel.comboBoxCondit.SelectedValue);
                    // Uses the same '#' split as the search text, with the first term matched to
                    // C_REFEXTERNE and the second to C_REFLIBRE and C_REFINTERNE.
                    if (rightPanel.textBoxRef.Text.IndexOf("#") > -1)
                    {
                        string s = rightPanel.textBoxRef.Text.Substring(0, rightPanel.textBoxRef.Text.IndexOf("#"));
                        string n = rightPanel.textBoxRef.Text.Substring(Math.Min(rightPanel.textBoxRef.Text.IndexOf("#") + 3, rightPanel.textBoxRef.Text.Length));
                        condit.AppendFormat(" AND (u.C_REFEXTERNE LIKE '{0}' OR u.C_REFLIBRE LIKE '{1}' OR u.C_REFINTERNE LIKE '{1}') ", Api.UnquoteSql(s), Api.UnquoteSql(n));
                    }
                    else
                    {
                        if (rightPanel.textBoxRef.Text != "")
                            condit.AppendFormat(" AND (u.C_REFEXTERNE LIKE '{0}' OR u.C_REFLIBRE LIKE '{0}' OR u.C_REFINTERNE LIKE '{0}') ", Api.UnquoteSql(rightPanel.textBoxRef.Text.Trim()));
                    }
                    // Each row pairs a text box, stored in ControlName, with the column it
                    // filters, stored in ColumnTable.
                    if (rightPanel.documentTable != null)
                    {
                        foreach (DataRow dr in rightPanel.documentTable.Rows)
                        {
                            // The cast throws InvalidCastException if a row holds anything other
                            // than a TextBoxX.
                            DevComponents.DotNetBar.Controls.TextBoxX tb = (DevComponents.DotNetBar.Controls.TextBoxX)dr["ControlName"];
                            if (tb.Text.IndexOf("#") > -1)
                            {
                                string s = tb.Text.Substring(0, tb.Text.IndexOf("#"));
                                string n = tb.Text.Substring(Math.Min(tb.Text.IndexOf("#") + 3, tb.Text.Length));
                                // The {2} placeholder puts the ColumnTable value into both LIKE
                                // tests, unquoted.
                                condit.AppendFormat(" AND ({2} LIKE '{0}' OR {2} LIKE '{1}') ", Api.UnquoteSql(s), Api.UnquoteSql(n), dr["ColumnTable"]);
                            }
                            else
                            {
                                // Without '#', one trimmed term is matched against the column from
                                // that row.
                                if (tb.Text != "")
                                    condit.AppendFormat(" AND ({1} LIKE '{0}') ", Api.UnquoteSql(tb.Text.Trim()), dr["ColumnTable"]);
                            }
                        }
                    }
                }
            }
            // This must stay after every clause has been appended. All "u." aliases written above
            // are rewritten to "f." for purchase documents, and this includes any "u." inside the
            // values the user typed.
            if (_typeVAorig == TypeVAEnum.Purchase)
            {
                //CHANGER l'aliase !!
                condit.Replace("u.", "f.");
                // Only after the alias rewrite does the validity date column carry the "f." prefix
                // that this rename matches.
                condit.Replace("f.CT_DATEVALIDITE", "f.CN_DATEVALIDITE");
            }
            // Every result begins with the R_CODEOLD clause, and all other clauses depend on the
            // controls being away from their open bounds.
            return condit.ToString();
        }

        private void GescomAskAutomaticProcedures_Shown(object sender, EventArgs e)
        {
            // Null when the constructor's select failed, and then there is no panel to recolour.
            if (rightPanel == null)
                return;
            // Runs at first display, so the panel takes the form's back colour as it is shown.
            rightPanel.BackColor = this.BackColor;
        }

        /// <summary>
        /// The dialog passes itself to the customizer hook only when the installed customizer
        /// implements IDialogClosedCustomizer.
        /// </summary>
        private void GescomAskAutomaticProcedures_FormClosed(object sender, FormClosedEventArgs e)
        {
            // With no customizer installed, closing the form has no further effect.
            if (Globals.MainInstance.Customizer == null)
                return;
            if (Globals.MainInstance.Customizer is IDialogClosedCustomizer)
            {
                IDialogClosedCustomizer c = (IDialogClosedCustomizer)Globals.MainInstance.Customizer;
                // Runs after the form has closed, so the hook sees the final control values and
                // DialogResult.
                c.DialogClosedCustomize(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Dispose runs whether or not disposing is true and whether or not components
            // exists.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides the layout, this wires Click to ToggleRightPanel and wires Load, Shown and
        /// FormClosed. ButtonCancel carries DialogResult.Cancel, but ButtonOk has no DialogResult,
        /// so an OK result comes only from getWhereClause.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelDialog = new DevComponents.DotNetBar.PanelEx();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
            this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
            this.labelDocuments = new RennoRio._BaseClasses.LabelX();
            this.labelDates = new RennoRio._BaseClasses.LabelX();
            this.DateEndPicker = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.DateStartPicker = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.listDates = new RennoRio._BaseClasses.ListDates();
            this.labelSequencOrig = new RennoRio._BaseClasses.LabelX();
            this.DocMinInput = new RennoRio._BaseClasses.Integer64InputReadOnlyPro();
            this.DocMaxInput = new RennoRio._BaseClasses.Integer64InputReadOnlyPro();
            this.labelTiers = new RennoRio._BaseClasses.LabelX();
            this.textBoxTiers = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.buttonMaximise = new DevComponents.DotNetBar.ButtonX();
            this.transferValueDocs = new RennoRio._BaseClasses.TransferValue();
            this.transferValueDates = new RennoRio._BaseClasses.TransferValue();
            this.labelSequencDest = new RennoRio._BaseClasses.LabelX();
            this.OrigSequenceTree = new RennoRio._BaseClasses.BindableComboTree();
            this.DestSequenceTree = new RennoRio._BaseClasses.BindableComboTree();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateEndPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateStartPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMaxInput)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDialog
            // 
            this.labelDialog.AntiAlias = false;
            this.labelDialog.CanvasColor = System.Drawing.SystemColors.Control;
            this.labelDialog.Location = new System.Drawing.Point(55, 19);
            this.labelDialog.Name = Dialogs2.StringPool.GetString(22087);
            this.labelDialog.Size = new System.Drawing.Size(258, 36);
            this.labelDialog.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.labelDialog.Style.BorderWidth = 0;
            this.labelDialog.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.labelDialog.Style.GradientAngle = 90;
            this.labelDialog.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.labelDialog.Style.WordWrap = true;
            this.labelDialog.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = Dialogs2.StringPool.GetString(22106);
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(246, 545);
            this.ButtonCancel.Name = Dialogs2.StringPool.GetString(8806);
            this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
            this.ButtonCancel.TabIndex = 16;
            this.ButtonCancel.Text = Dialogs2.StringPool.GetString(8831);
            // 
            // ButtonOk
            // 
            this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ButtonOk.Location = new System.Drawing.Point(163, 545);
            this.ButtonOk.Name = Dialogs2.StringPool.GetString(8846);
            this.ButtonOk.Size = new System.Drawing.Size(77, 24);
            this.ButtonOk.TabIndex = 15;
            this.ButtonOk.Text = Dialogs2.StringPool.GetString(8863);
            // 
            // labelDocuments
            // 
            this.labelDocuments.BackgroundStyle.Class = "";
            this.labelDocuments.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelDocuments.Location = new System.Drawing.Point(26, 129);
            this.labelDocuments.Name = Dialogs2.StringPool.GetString(23791);
            this.labelDocuments.Size = new System.Drawing.Size(90, 23);
            this.labelDocuments.TabIndex = 5;
            this.labelDocuments.Text = Dialogs2.StringPool.GetString(23818);
            this.labelDocuments.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelDates
            // 
            this.labelDates.BackgroundStyle.Class = "";
            this.labelDates.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelDates.Location = new System.Drawing.Point(10, 161);
            this.labelDates.Name = Dialogs2.StringPool.GetString(695623);
            this.labelDates.Size = new System.Drawing.Size(106, 23);
            this.labelDates.TabIndex = 9;
            this.labelDates.Text = Dialogs2.StringPool.GetString(695644);
            this.labelDates.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // DateEndPicker
            // 
            this.DateEndPicker.AutoAdvance = true;
            this.DateEndPicker.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9244);
            this.DateEndPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.ButtonDropDown.Visible = true;
            this.DateEndPicker.CustomFormat = Dialogs2.StringPool.GetString(445983);
            this.DateEndPicker.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.DateEndPicker.IsPopupCalendarOpen = false;
            this.DateEndPicker.Location = new System.Drawing.Point(255, 164);
            this.DateEndPicker.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.DateEndPicker.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateEndPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateEndPicker.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateEndPicker.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateEndPicker.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateEndPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateEndPicker.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.DateEndPicker.Name = Dialogs2.StringPool.GetString(22798);
            this.DateEndPicker.Size = new System.Drawing.Size(90, 20);
            this.DateEndPicker.TabIndex = 10;
            this.DateEndPicker.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // DateStartPicker
            // 
            this.DateStartPicker.AutoAdvance = true;
            this.DateStartPicker.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9244);
            this.DateStartPicker.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.ButtonDropDown.Visible = true;
            this.DateStartPicker.CustomFormat = Dialogs2.StringPool.GetString(445983);
            this.DateStartPicker.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.DateStartPicker.IsPopupCalendarOpen = false;
            this.DateStartPicker.Location = new System.Drawing.Point(135, 164);
            this.DateStartPicker.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.DateStartPicker.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateStartPicker.MonthCalendar.BackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateStartPicker.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateStartPicker.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateStartPicker.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateStartPicker.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateStartPicker.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.DateStartPicker.Name = Dialogs2.StringPool.GetString(22769);
            this.DateStartPicker.Size = new System.Drawing.Size(90, 20);
            this.DateStartPicker.TabIndex = 9;
            this.DateStartPicker.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // listDates
            // 
            this.listDates.BackColor = System.Drawing.Color.Transparent;
            this.listDates.Location = new System.Drawing.Point(135, 207);
            this.listDates.MercatorDateTimeInput1 = this.DateStartPicker;
            this.listDates.MercatorDateTimeInput2 = this.DateEndPicker;
            this.listDates.Name = Dialogs2.StringPool.GetString(578273);
            this.listDates.Size = new System.Drawing.Size(193, 126);
            this.listDates.TabIndex = 11;
            // 
            // labelSequencOrig
            // 
            this.labelSequencOrig.BackgroundStyle.Class = "";
            this.labelSequencOrig.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelSequencOrig.Location = new System.Drawing.Point(10, 93);
            this.labelSequencOrig.Name = Dialogs2.StringPool.GetString(23722);
            this.labelSequencOrig.Size = new System.Drawing.Size(106, 23);
            this.labelSequencOrig.TabIndex = 3;
            this.labelSequencOrig.Text = Dialogs2.StringPool.GetString(23747);
            this.labelSequencOrig.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // DocMinInput
            // 
            this.DocMinInput.Border.Class = Dialogs2.StringPool.GetString(9106);
            this.DocMinInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DocMinInput.Location = new System.Drawing.Point(135, 131);
            this.DocMinInput.MaxValue = 9999999999L;
            this.DocMinInput.MinValue = 0L;
            this.DocMinInput.Name = Dialogs2.StringPool.GetString(695659);
            this.DocMinInput.Size = new System.Drawing.Size(90, 20);
            this.DocMinInput.TabIndex = 6;
            this.DocMinInput.Text = Dialogs2.StringPool.GetString(4747);
            this.DocMinInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // DocMaxInput
            // 
            this.DocMaxInput.Border.Class = Dialogs2.StringPool.GetString(9106);
            this.DocMaxInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DocMaxInput.Location = new System.Drawing.Point(255, 132);
            this.DocMaxInput.MaxValue = 9999999999L;
            this.DocMaxInput.MinValue = 0L;
            this.DocMaxInput.Name = Dialogs2.StringPool.GetString(695696);
            this.DocMaxInput.Size = new System.Drawing.Size(90, 20);
            this.DocMaxInput.TabIndex = 8;
            this.DocMaxInput.Text = Dialogs2.StringPool.GetString(695733);
            this.DocMaxInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.DocMaxInput.Value = 9999999999L;
            // 
            // labelTiers
            // 
            this.labelTiers.BackgroundStyle.Class = "";
            this.labelTiers.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelTiers.Location = new System.Drawing.Point(12, 58);
            this.labelTiers.Name = Dialogs2.StringPool.GetString(695754);
            this.labelTiers.Size = new System.Drawing.Size(106, 23);
            this.labelTiers.TabIndex = 1;
            this.labelTiers.Text = Dialogs2.StringPool.GetString(695775);
            this.labelTiers.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // textBoxTiers
            // 
            this.textBoxTiers.Border.Class = Dialogs2.StringPool.GetString(9106);
            this.textBoxTiers.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxTiers.Location = new System.Drawing.Point(135, 61);
            this.textBoxTiers.Name = Dialogs2.StringPool.GetString(695792);
            this.textBoxTiers.Size = new System.Drawing.Size(210, 20);
            this.textBoxTiers.TabIndex = 2;
            // 
            // buttonMaximise
            // 
            this.buttonMaximise.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonMaximise.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMaximise.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonMaximise.Image = Dialogs2.Resources2.maximise;
            this.buttonMaximise.Location = new System.Drawing.Point(446, 537);
            this.buttonMaximise.Name = Dialogs2.StringPool.GetString(695817);
            this.buttonMaximise.Size = new System.Drawing.Size(32, 32);
            this.buttonMaximise.TabIndex = 17;
            this.buttonMaximise.Click += new System.EventHandler(this.ToggleRightPanel);
            // 
            // transferValueDocs
            // 
            this.transferValueDocs.BackColor = System.Drawing.SystemColors.Control;
            this.transferValueDocs.Control1 = this.DocMinInput;
            this.transferValueDocs.Control2 = this.DocMaxInput;
            this.transferValueDocs.Location = new System.Drawing.Point(232, 134);
            this.transferValueDocs.Name = Dialogs2.StringPool.GetString(587817);
            this.transferValueDocs.Size = new System.Drawing.Size(15, 16);
            this.transferValueDocs.TabIndex = 24;
            this.transferValueDocs.TabStop = false;
            // 
            // transferValueDates
            // 
            this.transferValueDates.BackColor = System.Drawing.SystemColors.Control;
            this.transferValueDates.Control1 = this.DateStartPicker;
            this.transferValueDates.Control2 = this.DateEndPicker;
            this.transferValueDates.Location = new System.Drawing.Point(232, 166);
            this.transferValueDates.Name = Dialogs2.StringPool.GetString(578244);
            this.transferValueDates.Size = new System.Drawing.Size(15, 16);
            this.transferValueDates.TabIndex = 25;
            this.transferValueDates.TabStop = false;
            // 
            // labelSequencDest
            // 
            this.labelSequencDest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelSequencDest.BackgroundStyle.Class = "";
            this.labelSequencDest.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelSequencDest.Location = new System.Drawing.Point(-4, 496);
            this.labelSequencDest.Name = Dialogs2.StringPool.GetString(695846);
            this.labelSequencDest.Size = new System.Drawing.Size(120, 23);
            this.labelSequencDest.TabIndex = 13;
            this.labelSequencDest.Text = Dialogs2.StringPool.GetString(695879);
            this.labelSequencDest.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // OrigSequenceTree
            // 
            this.OrigSequenceTree.BackColor = System.Drawing.SystemColors.Window;
            this.OrigSequenceTree.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9106);
            this.OrigSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.OrigSequenceTree.ButtonDropDown.Visible = true;
            this.OrigSequenceTree.Location = new System.Drawing.Point(135, 96);
            this.OrigSequenceTree.Name = Dialogs2.StringPool.GetString(695906);
            this.OrigSequenceTree.Size = new System.Drawing.Size(291, 20);
            this.OrigSequenceTree.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.OrigSequenceTree.TabIndex = 4;
            // 
            // DestSequenceTree
            // 
            this.DestSequenceTree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.DestSequenceTree.BackColor = System.Drawing.SystemColors.Window;
            this.DestSequenceTree.BackgroundStyle.Class = Dialogs2.StringPool.GetString(9106);
            this.DestSequenceTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DestSequenceTree.ButtonDropDown.Visible = true;
            this.DestSequenceTree.Location = new System.Drawing.Point(135, 499);
            this.DestSequenceTree.Name = Dialogs2.StringPool.GetString(695939);
            this.DestSequenceTree.Size = new System.Drawing.Size(291, 20);
            this.DestSequenceTree.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.DestSequenceTree.TabIndex = 14;
            // 
            // GescomAskAutomaticProcedures
            // 
            this.AcceptButton = this.ButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(490, 581);
            this.Controls.Add(this.DestSequenceTree);
            this.Controls.Add(this.OrigSequenceTree);
            this.Controls.Add(this.labelSequencDest);
            this.Controls.Add(this.transferValueDates);
            this.Controls.Add(this.transferValueDocs);
            this.Controls.Add(this.buttonMaximise);
            this.Controls.Add(this.textBoxTiers);
            this.Controls.Add(this.labelTiers);
            this.Controls.Add(this.DocMaxInput);
            this.Controls.Add(this.DocMinInput);
            this.Controls.Add(this.labelSequencOrig);
            this.Controls.Add(this.DateEndPicker);
            this.Controls.Add(this.DateStartPicker);
            this.Controls.Add(this.listDates);
            this.Controls.Add(this.labelDates);
            this.Controls.Add(this.labelDocuments);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOk);
            this.Controls.Add(this.labelDialog);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = Dialogs2.StringPool.GetString(695972);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GescomAskAutomaticProcedures_FormClosed);
            this.Load += new System.EventHandler(this.FindString_Load);
            this.Shown += new System.EventHandler(this.GescomAskAutomaticProcedures_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateEndPicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateStartPicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMaxInput)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

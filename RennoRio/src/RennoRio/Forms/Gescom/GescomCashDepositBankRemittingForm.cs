/*
 * Drives a slip for depositing cash or remitting cheques: it loads lookup data, lets the user
 * enter amount lines, and posts them to the database in one transaction before printing and
 * closing. ShowStatic runs the loading query and opens the form with the resulting DataSet and
 * moment. Load renames and reshapes that DataSet into Fichier, Tampon, Input and Valid, reading
 * bank settings from the third table before dropping it. Lines are typed in a grid, or, in touch
 * mode, into per-session pages and a touch keypad that SyncInputFromTouch copies into Input before
 * saving or printing. IsDataModified decides both the close prompt and whether Save only closes;
 * SaveButton_Click bulk-copies Input, runs a generated script with Valid's values, reads back a
 * piece number, commits, raises AfterValidate and prints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio.Forms.Gescom.GescomClasses;

namespace RennoRio.Forms.Gescom
{
    public class GescomCashDepositBankRemittingForm : _BaseClasses.BaseForm, Interfaces.IPrintableForm, Interfaces.IStandardPrintableForm
    {
        /// <summary>
        /// Fixed in the constructor and never changed; it picks the grid path or the touch pages
        /// and keypad path in Load, IsDataModified, Save and printing.
        /// </summary>
        private bool _TouchMode;
        private GescomCashDepositBankRemittingEnum _Type;
        /// <summary>
        /// The DataSet passed in by ShowStatic; Load reshapes it in place, and every later method
        /// finds its tables by name.
        /// </summary>
        private DataSet _Ds;
        /// <summary>
        /// The moment the form was opened for; Load takes its date for PDATE and its hour and
        /// minute for the Valid row and the title.
        /// </summary>
        private DateTime _Date;
        /// <summary>
        /// Read from the EclipseCashNumberOfCoupurePerScreen parameter, and 0 when that key is
        /// absent or does not parse; used as the Code_ looked up for tab labels and as the Npiece
        /// value of touch page rows.
        /// </summary>
        private int _CoefDecimalForPieceValue;
        /// <summary>
        /// From AllowBankRemittingModification in Load and handed to the grid or keypad; true only
        /// when the key exists and is not "0".
        /// </summary>
        private bool m_CanBeEdited;
        /// <summary>
        /// Set only after a successful save, so that the Close that follows makes IsDataModified
        /// return false and skips the discard prompt.
        /// </summary>
        private bool _Validated;
        /// <summary>
        /// Set by line deletions, because rows removed from Input no longer exist and so cannot be
        /// caught by the row-state scan in IsDataModified.
        /// </summary>
        private bool _CheckDelBeforeClosing;
        /// <summary>
        /// Set when a touch page total is changed by the user, which makes IsDataModified report
        /// changes.
        /// </summary>
        private bool _DataFlushingOk;
        /// <summary>
        /// Touch keypad, created only in touch-mode Load; it stays null in grid mode.
        /// </summary>
        private GescomCashDepositBankRemittingLignesTouch _Keyboard;
        /// <summary>
        /// One denomination page per Tampon row with Session_Number = 1, built only in touch mode
        /// and walked by IsDataModified and SyncInputFromTouch.
        /// </summary>
        private List<GescomCashOpeningClosingCoupures> _pages;
        /// <summary>
        /// Bank journal code and bank account, read from the third loaded table before it is
        /// removed; Save passes both as fixed column mappings to the bulk copy.
        /// </summary>
        private string m_BankJournalCode;
        private string m_BankAccount;
        /// <summary>
        /// Loaded from NoBlankCashDepositBankRemitting only when the version is 850 or later; when
        /// true Save applies two extra text replacements to the generated script.
        /// </summary>
        private bool _CheckNewBeforeClosing;

        public delegate void BeforeValidateEventHandler(object sender, BeforeValidateEventArgs e);
        /// <summary>
        /// A BeforeValidate handler sets CancelValidate to stop the save before anything is
        /// written; Save then re-enables the buttons and tab strip and returns.
        /// </summary>
        public class BeforeValidateEventArgs : EventArgs
        {
            public bool CancelValidate;
        }

        public delegate void AfterValidateEventHandler(object sender, AfterValidateEventArgs e);
        /// <summary>
        /// Carries the journal label and the piece number read back from the posting script to
        /// AfterValidate handlers once the transaction is committed.
        /// </summary>
        public class AfterValidateEventArgs : EventArgs
        {
           	private string m_Journal;
		private long m_Piece;

		public AfterValidateEventArgs(string journal, long piece)
		{
			m_Journal = journal;
			m_Piece = piece;
		}

		public string Journal
		{
			get { return m_Journal; }
		}

		public long Piece
		{
			get { return m_Piece; }
		}

		public bool DoNotShowDialogAndHistoric;
        }

        /// <summary>
        /// CashDeposit maps to "RE" and BankRemitting to "TR" in the posting script; the value also
        /// picks the title and icon, and its name goes to the base form and to the report
        /// parameters.
        /// </summary>
        public enum GescomCashDepositBankRemittingEnum
        {
            CashDeposit = 0,
            BankRemitting = 1
        }

        #region Designer
        private IContainer components;
        private BoutonsPro.BleuPro buttonsPanel;
        private BoutonsPro.ButtonXPro cancelButton;
        private BoutonsPro.ButtonXPro linesButton;
        private BoutonsPro.ButtonItemPro deleteLineItem;
        private BoutonsPro.ButtonItemPro insertLineItem;
        private BoutonsPro.ButtonItemPro addLineItem;
        private BoutonsPro.ButtonItemPro deleteAllItem;
        internal _BaseClasses.TabStrip tabStrip;
        private TabItem inputTab;
        private TabItem footerTab;
        private GescomCashDepositBankRemittingLignes lines;
        private GescomCashDepositBankRemittingPied footer;
        internal BoutonsPro.ButtonXPro saveButton;

        /// <summary>
        /// The components container also owns the TabItems created with it, including the touch
        /// page tabs added in Load, so they are disposed here too.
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
        /// Designer layout: the four lines sub-items route to AddLine, InsertLine, DeleteLine and
        /// DeleteAllLines, and tab changes route to TabStrip_SelectedTabChanged.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            buttonsPanel = new BoutonsPro.BleuPro();
            saveButton = new BoutonsPro.ButtonXPro();
            cancelButton = new BoutonsPro.ButtonXPro();
            linesButton = new BoutonsPro.ButtonXPro();
            deleteLineItem = new BoutonsPro.ButtonItemPro();
            insertLineItem = new BoutonsPro.ButtonItemPro();
            addLineItem = new BoutonsPro.ButtonItemPro();
            deleteAllItem = new BoutonsPro.ButtonItemPro();
            tabStrip = new _BaseClasses.TabStrip();
            inputTab = new TabItem(components);
            lines = new GescomCashDepositBankRemittingLignes();
            footerTab = new TabItem(components);
            footer = new GescomCashDepositBankRemittingPied();
            buttonsPanel.SuspendLayout();
            SuspendLayout();
            // 
            // buttonsPanel
            // 
            buttonsPanel.Controls.Add(saveButton);
            buttonsPanel.Controls.Add(cancelButton);
            buttonsPanel.Controls.Add(linesButton);
            buttonsPanel.Dock = DockStyle.Bottom;
            buttonsPanel.Location = new Point(0, 412);
            buttonsPanel.MaximumSize = new Size(0, 0);
            buttonsPanel.MinimumSize = new Size(0, 0);
            buttonsPanel.Name = StringTable.StringPool.GetString(352758);
            buttonsPanel.PrefUserName = null;
            buttonsPanel.Size = new Size(617, 58);
            buttonsPanel.TabIndex = 3;
            // 
            // saveButton
            // 
            saveButton.AccessibleRole = AccessibleRole.PushButton;
            saveButton.Font = new Font("Self Service", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            saveButton.Image = Dialogs2.Resources2.saveclose32;
            saveButton.Location = new Point(484, 5);
            saveButton.Name = StringTable.StringPool.GetString(352775);
            saveButton.Size = new Size(120, 48);
            saveButton.SubItemsExpandWidth = 16;
            saveButton.TabIndex = 3;
            saveButton.Text = StringTable.StringPool.GetString(352808);
            saveButton.TextE = StringTable.StringPool.GetString(352831);
            saveButton.TextN = StringTable.StringPool.GetString(352840);
            saveButton.Click += new EventHandler(SaveButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.AccessibleRole = AccessibleRole.PushButton;
            cancelButton.Font = new Font("Self Service", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cancelButton.Image = Dialogs2.Resources2.cancelclose32;
            cancelButton.Location = new Point(356, 5);
            cancelButton.Name = StringTable.StringPool.GetString(352855);
            cancelButton.Size = new Size(120, 48);
            cancelButton.SubItemsExpandWidth = 16;
            cancelButton.TabIndex = 2;
            cancelButton.Text = StringTable.StringPool.GetString(8831);
            cancelButton.TextE = StringTable.StringPool.GetString(22144);
            cancelButton.TextN = StringTable.StringPool.GetString(352888);
            cancelButton.Click += new EventHandler(CancelButton_Click);
            // 
            // linesButton
            // 
            linesButton.AccessibleRole = AccessibleRole.PushButton;
            linesButton.Font = new Font("Self Service", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            linesButton.Image = Dialogs2.Resources2.wrem32;
            linesButton.Location = new Point(14, 5);
            linesButton.Name = StringTable.StringPool.GetString(352907);
            linesButton.Size = new Size(120, 48);
            linesButton.SubItems.AddRange(new BaseItem[] { deleteLineItem, insertLineItem, addLineItem, deleteAllItem });
            linesButton.SubItemsExpandWidth = 16;
            linesButton.TabIndex = 0;
            linesButton.Text = StringTable.StringPool.GetString(352940);
            linesButton.TextE = StringTable.StringPool.GetString(352971);
            linesButton.TextN = StringTable.StringPool.GetString(352988);
            // 
            // deleteLineItem
            // 
            deleteLineItem.GlobalItem = false;
            deleteLineItem.Image = Dialogs2.Resources2.wrem16;
            deleteLineItem.Image32 = Dialogs2.Resources2.wrem32;
            deleteLineItem.Name = StringTable.StringPool.GetString(353017);
            deleteLineItem.Text = StringTable.StringPool.GetString(352940);
            deleteLineItem.TextE = StringTable.StringPool.GetString(353062);
            deleteLineItem.TextN = StringTable.StringPool.GetString(353085);
            deleteLineItem.Execute += new BoutonsPro.ButtonItemPro.ExecuteHandler(DeleteLine);
            // 
            // insertLineItem
            // 
            insertLineItem.GlobalItem = false;
            insertLineItem.Image = Dialogs2.Resources2.wins16;
            insertLineItem.Image32 = Dialogs2.Resources2.wins32;
            insertLineItem.Name = StringTable.StringPool.GetString(713720);
            insertLineItem.Text = StringTable.StringPool.GetString(713765);
            insertLineItem.TextE = StringTable.StringPool.GetString(713792);
            insertLineItem.TextN = StringTable.StringPool.GetString(713815);
            insertLineItem.Execute += new BoutonsPro.ButtonItemPro.ExecuteHandler(InsertLine);
            // 
            // addLineItem
            // 
            addLineItem.GlobalItem = false;
            addLineItem.Image = Dialogs2.Resources2.wadd16;
            addLineItem.Image32 = Dialogs2.Resources2.wadd32;
            addLineItem.Name = StringTable.StringPool.GetString(353114);
            addLineItem.Text = StringTable.StringPool.GetString(353153);
            addLineItem.TextE = StringTable.StringPool.GetString(352971);
            addLineItem.TextN = StringTable.StringPool.GetString(352988);
            addLineItem.Execute += new BoutonsPro.ButtonItemPro.ExecuteHandler(AddLine);
            // 
            // deleteAllItem
            // 
            deleteAllItem.GlobalItem = false;
            deleteAllItem.Image = Dialogs2.Resources2.wdel16;
            deleteAllItem.Image32 = Dialogs2.Resources2.wdel32;
            deleteAllItem.Name = StringTable.StringPool.GetString(880208);
            deleteAllItem.Text = StringTable.StringPool.GetString(876592);
            deleteAllItem.TextE = StringTable.StringPool.GetString(876647);
            deleteAllItem.TextN = StringTable.StringPool.GetString(876680);
            deleteAllItem.Execute += new BoutonsPro.ButtonItemPro.ExecuteHandler(DeleteAllLines);
            // 
            // tabStrip
            // 
            tabStrip.AutoSelectAttachedControl = true;
            tabStrip.CanReorderTabs = false;
            tabStrip.CloseButtonVisible = false;
            tabStrip.Cursor = Cursors.Default;
            tabStrip.Dock = DockStyle.Top;
            tabStrip.Location = new Point(0, 0);
            tabStrip.Name = StringTable.StringPool.GetString(585540);
            tabStrip.SelectedTab = inputTab;
            tabStrip.SelectedTabFont = new Font("Self Service", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tabStrip.Size = new Size(617, 28);
            tabStrip.Style = eTabStripStyle.Office2007Dock;
            tabStrip.TabAlignment = eTabStripAlignment.Top;
            tabStrip.TabIndex = 2;
            tabStrip.TabLayoutType = eTabLayoutType.FixedWithNavigationBox;
            tabStrip.Tabs.Add(inputTab);
            tabStrip.Tabs.Add(footerTab);
            tabStrip.SelectedTabChanged += new DevComponents.DotNetBar.TabStrip.SelectedTabChangedEventHandler(TabStrip_SelectedTabChanged);
            // 
            // inputTab
            // 
            inputTab.AttachedControl = lines;
            inputTab.Name = StringTable.StringPool.GetString(880247);
            inputTab.Text = StringTable.StringPool.GetString(24590);
            // 
            // lines
            // 
            lines.Location = new Point(14, 51);
            lines.Name = StringTable.StringPool.GetString(880274);
            lines.Size = new Size(476, 269);
            lines.TabIndex = 0;
            // 
            // footerTab
            // 
            footerTab.AttachedControl = footer;
            footerTab.Name = StringTable.StringPool.GetString(585557);
            footerTab.Text = "Validación";
            // 
            // footer
            // 
            footer.Location = new Point(161, 102);
            footer.Name = StringTable.StringPool.GetString(585580);
            footer.Size = new Size(433, 283);
            footer.TabIndex = 1;
            // 
            // GescomCashDepositBankRemittingForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(617, 470);
            Controls.Add(lines);
            Controls.Add(footer);
            Controls.Add(tabStrip);
            Controls.Add(buttonsPanel);
            KeyPreview = true;
            Name = StringTable.StringPool.GetString(880295);
            Text = StringTable.StringPool.GetString(880295);
            FormClosing += new FormClosingEventHandler(GescomCashDepositBankRemittingForm_FormClosing);
            FormClosed += new FormClosedEventHandler(GescomCashDepositBankRemittingForm_FormClosed);
            Load += new EventHandler(GescomCashDepositBankRemittingForm_Load);
            KeyDown += new KeyEventHandler(GescomCashDepositBankRemittingForm_KeyDown);
            Resize += new EventHandler(GescomCashDepositBankRemittingForm_Resize);
            buttonsPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
        
        /// <summary>
        /// The type's name goes to the base form; InitializeComponent must run before any control
        /// is touched below.
        /// </summary>
        internal GescomCashDepositBankRemittingForm(GescomCashDepositBankRemittingEnum type, DataSet ds, DateTime date)
            : base(type.ToString())
        {
            _Type = type;
            _Ds = ds;
            _Date = date;
            InitializeComponent();

            // Touch mode needs three things at once: version 860 or later, a touch screen, and the
            // current user's PrefCaisseTouche set to true.
            _TouchMode = Globals.VersionNumber >= 860 ? (Globals.TouchScreen ? Convert.ToBoolean(Globals.CurrentUser["PrefCaisseTouche"]) : false) : false;

            // Docking and touch registration are skipped in design mode, so the designer keeps the
            // fixed locations from InitializeComponent.
            if (!Globals.DesignModeFlag)
            {
                MinimumSize = new Size(600, 400);
                lines.Dock = DockStyle.Fill;
                footer.Dock = DockStyle.Fill;
                TouchControls.AddRange(new Control[] { lines, footer });
            }

            // Only CashDeposit gets the cash title and icon; any other value is treated as a
            // cheque remittance.
            if (type == GescomCashDepositBankRemittingEnum.CashDeposit)
            {
                Text = _Divers.Iif_langue(Globals.Langue, "Bordereau de remises d'espèces", "Cash deposit", "Remesas de dinero en efectivo");
                Icon = new Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.BordereauxRemisesEspeces.ico"));
            }
            else
            {
                Text = _Divers.Iif_langue(Globals.Langue, "Bordereau de remises de chèques", "Cheque deposit", "Remesas de cheques");
                Icon = new Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RennoRio.BordereauxRemisesCheques.ico"));
            }

            // onglet pour la saisie
            inputTab.Text = _Divers.Iif_langue(Globals.Langue, "Saisie", "Input", "Introducción");
            inputTab.CloseButtonVisible = false;
            // These two style names get a gray border and white background on each tab; the same
            // test is repeated for the footer tab and the touch page tabs.
            if (Globals.StyleName == "4437" || Globals.StyleName == "4447")
            {
                inputTab.DarkBorderColor = Color.Gray;
                inputTab.BackColor = Color.White;
            }

            // onglet pour le pied
            footerTab.Text = _Divers.Iif_langue(Globals.Langue, "Validation", "Validation", "Validación");
            footerTab.CloseButtonVisible = false;
            if (Globals.StyleName == "4437" || Globals.StyleName == "4447")
            {
                footerTab.DarkBorderColor = Color.Gray;
                footerTab.BackColor = Color.White;
            }

            // combien de coupures par écran
            if (Globals.VersionNumber >= 860)
            {
                if (Globals.ParamsMap.ContainsKey("EclipseCashNumberOfCoupurePerScreen"))
                {
                    // TryParse writes 0 into the field when the text does not parse, so a bad
                    // value acts like a missing one.
                    Int32.TryParse(Globals.ParamsMap["EclipseCashNumberOfCoupurePerScreen"], out _CoefDecimalForPieceValue);
                }
            }

            // police en mode tactile
            if (_TouchMode)
            {
                // Touch mode uses a 14.25 pt font on the tabs, larger than the 8.25 pt set by the
                // designer, for finger use.
                tabStrip.Font = new Font("Self Service", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                tabStrip.SelectedTabFont = new Font("Self Service", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            }
        }

        public bool TouchMode
        {
            get { return _TouchMode; }
        }

        public GescomCashDepositBankRemittingEnum Type
        {
            get { return _Type; }
        }

        public DataSet Ds
        {
            get { return _Ds; }
        }

        /// <summary>
        /// Null in touch mode, because Load sets lines to null there; callers either check for null
        /// or take the grid path only when not in touch mode.
        /// </summary>
        public RennoRio.GridPro.DataGridViewXPro Grid
        {
            get { return lines == null ? null : lines.linesGrid; }
        }

        public _BaseClasses.TabStrip TabStrip
        {
            get { return tabStrip; }
        }

        #region Events
        /// <summary>
        /// The order of steps matters: tables are named, the settings table is read and then
        /// removed, changes are accepted, and only then are the grid or touch controls and the
        /// footer bound to the data.
        /// </summary>
        private void GescomCashDepositBankRemittingForm_Load(System.Object sender, System.EventArgs e)
        {
            MercatorApi.Api.TrimEndDataSet(_Ds);

            // noms des tables
            _Ds.Tables[0].TableName = "Fichier";
            // Tables 0 and 1 come from the query by position; table 2 holds one settings row that
            // is read below and then dropped.
            _Ds.Tables[1].TableName = "Tampon";

            // ajout des tables
            DataTable dtSaisie = new DataTable("Input");
            // Input starts with one row: the default session id, Npiece 1, a total of 0, the
            // default session's Code_ as Coef, and 0 for T_Libelle, which Save later fills with
            // the line order.
            dtSaisie.Columns.Add("Codession", typeof(string));
            dtSaisie.Columns.Add("Npiece", typeof(Int16));
            dtSaisie.Columns.Add("Totpiece", typeof(double));
            dtSaisie.Columns.Add("Coef", typeof(int));
            dtSaisie.Columns.Add("T_Libelle", typeof(int));
            dtSaisie.Rows.Add(Globals.ParamsMap["DefaultSessionId"], (short)1, 0d, GetDefaultSessionCode(), 0);

            // ajout d'une seconde table pour la validation
            DataTable dtPied = new DataTable("Valid");
            dtPied.Columns.Add("PDATE", typeof(DateTime));
            dtPied.Columns.Add("Session_", typeof(string)).MaxLength = 5;
            // The authorization text can be no longer than Bank_AccountNumber_LengthMax from the
            // settings row.
            dtPied.Columns.Add("Authorization_", typeof(string)).MaxLength = Convert.ToInt32(_Ds.Tables[2].Rows[0]["Bank_AccountNumber_LengthMax"]);
            dtPied.Columns.Add("Session_Number", typeof(int));
            dtPied.Columns.Add("User_", typeof(string));
            // ajout de la colonne T_Libelle2
            if (Globals.VersionNumber >= 850)
            {
                // T_Libelle2 is added after the first row exists, so that row holds DBNull in it;
                // SyncInputFromTouch and the posting both look up the column by name.
                dtSaisie.Columns.Add("T_Libelle2", typeof(string));
                _CheckNewBeforeClosing = Convert.ToBoolean(_Ds.Tables[2].Rows[0]["NoBlankCashDepositBankRemitting"]);
            }

            // la date souhaitée est celle instanciant le formulaire au lieu de la date du jour du pc
            DateTime now = _Date.Date;
            // The hour and minute are zero-padded, so 9:05 becomes "09:05", which fits the
            // five-character Session_ column it is stored in.
            string heure = _Date.Hour.ToString().PadLeft(2, '0') + ":" + _Date.Minute.ToString().PadLeft(2, '0');
            // Values follow the column order: PDATE is the date, Session_ the time text,
            // Authorization_ empty, Session_Number the cash drawer value and User_ the default
            // depot.
            dtPied.Rows.Add(now, heure, "", Globals.CashDrawerValue, Globals.DepotDefCustom);

            // l'ajout de la seconde table peut commencer
            _Ds.Tables.AddRange(new DataTable[] { dtSaisie, dtPied });

            // These reads must come before RemoveAt(2); until then Input and Valid are tables 3
            // and 4, and afterwards they are tables 2 and 3.
            m_BankJournalCode = _Ds.Tables[2].Rows[0]["Bank_JournalCode"].ToString();
            m_BankAccount = _Ds.Tables[2].Rows[0]["BankAccount"].ToString();

            // enlever la table temporaire
            _Ds.Tables.RemoveAt(2);
            // Marks the starting Input and Valid rows as Unchanged, so IsDataModified sees only
            // what the user changes afterwards and does not prompt for an untouched form.
            _Ds.AcceptChanges();

            // personnalisation du titre de la fenêtre
            Text += " - " + now.ToShortDateString() + " - " + heure;
            lines.BackColor = Globals.FormBackColorValue;
            footer.BackColor = Globals.FormBackColorValue;

            // modification autorisée ?
            if (!Globals.ParamsMap.ContainsKey("AllowBankRemittingModification") ||
                Globals.ParamsMap["AllowBankRemittingModification"] == "0")
            {
                m_CanBeEdited = false;
            }
            else
            {
                m_CanBeEdited = true;
            }

            TabItem TabPied = null;

            // ajout des pages pour la saisie classique
            if (!_TouchMode)
            {
                // Grid mode only: the lines control binds to the DataSet and calls back into this
                // form's line handlers.
                lines.InitDataEdit(_Ds, new EventHandler(AddLine), 
                    new EventHandler(InsertLine), 
                    new EventHandler(DeleteLine), 
                    new EventHandler(DeleteAllLines), 
                    m_CanBeEdited);
            }
            else
            {
                // libellé de la coupure
                string ClosedPageSpecificWhenCash = "";
                // Looks up the Fichier row whose Code_ equals the per-screen setting; when none
                // matches, the label is empty and each tab text starts with " - ".
                DataRow[] rowsPage = _Ds.Tables["Fichier"].Select(string.Format("Code_ = '{0}'", _CoefDecimalForPieceValue));
                if (rowsPage.Length > 0)
                {
                    ClosedPageSpecificWhenCash = rowsPage[0]["LabelShort"].ToString();
                }
                _pages = new List<GescomCashOpeningClosingCoupures>();
                // Each tab is inserted at index 0, so pages appear in reverse row order ahead of
                // the input and validation tabs; rows A, B, C give tabs C, B, A, input,
                // validation.
                foreach (DataRow row in _Ds.Tables["Tampon"].Select("Session_Number = 1"))
                {
                    GescomCashOpeningClosingCoupures page = new GescomCashOpeningClosingCoupures();
                    _pages.Add(page);
                    page.Name = row["Session"].ToString();
                    page.Dock = DockStyle.Fill;
                    page.InitializeCoupures(row["T_Libelle2"].ToString(), row[StringTable.StringPool.GetString(17453)].ToString(), Convert.ToInt32(row["Code_"]), double.MinValue);
                    
                    Controls.Add(page);
                    // The total can be typed straight into the page; its changes reach
                    // MoneyInput_ValueChanged, which flags the data as modified.
                    page.DenominationPanel.TotalInput.ReadOnly = false;
                    page.DenominationPanel.TotalInput.ValueChanged += new EventHandler(MoneyInput_ValueChanged);
                    page.DenominationPanel.TitleLabel.Text = "- " + page.DenominationPanel.TitleLabel.Text;

                    TabItem tab = new TabItem(components);
                    tab.Text = ClosedPageSpecificWhenCash + " - " + row[StringTable.StringPool.GetString(17453)].ToString();
                    tab.AttachedControl = page;
                    tabStrip.Tabs.Insert(0, tab);
                    tab.CloseButtonVisible = false;
                    if (Globals.StyleName == "4437" || Globals.StyleName == "4447")
                    {
                        tab.DarkBorderColor = Color.Gray;
                        tab.BackColor = Color.White;
                    }

                    // Remembers the tab for the default session so it can be selected once all
                    // pages exist.
                    if (row["Session"].ToString() == Globals.ParamsMap["DefaultSessionId"])
                    {
                        TabPied = tab;
                    }

                    // cacher chaque saisie
                    page.Visible = false;
                    page.DenominationPanel.TotalInput.KeyDown += new KeyEventHandler(MoneyInput_KeyDown);
                }

                // ajouter le pavé tactile
                _Keyboard = new GescomCashDepositBankRemittingLignesTouch();
                _Keyboard.Name = "CashDepositBankRemittingLignesTouch";
                _Keyboard.TabIndex = 0;
                _Keyboard.Dock = DockStyle.Fill;
                Controls.Add(_Keyboard);

                // The keypad gets the same edit permission as the grid would.
                _Keyboard.LoadData(_Ds, m_CanBeEdited);

                // le bouton des lignes est inutile en mode tactile
                linesButton.Visible = false;

                // l'onglet de saisie affiche le pavé tactile
                inputTab.AttachedControl = _Keyboard;

                // retirer la saisie standard
                Controls.Remove(lines);

                // initialiser les données
                _Keyboard.EnsureBlankNode();

                lines = null;

                // renommer l'onglet pour la saisie
                inputTab.Text = _Divers.Iif_langue(Globals.Langue, "Saisie tactile", "Touchscreen input", "Entrada de teclado táctil");
            }

            // pied
            footer.BindData(_Ds, false);
            footer.BindingValidated += new EventHandler(Footer_BindingValidated);
            // caisse avec blocage pour le NumCaisse
            if (Globals.CashAccessControl)
            {
                // date non modifiable dans ce cas
                footer.DateBox.ReadOnly = true;
                // lines is null in touch mode, so only the grid's count input is disabled.
                if (lines != null)
                {
                    lines.countInput.Enabled = false;
                }
            }

            // mode tactile : l'onglet sélectionné est celui de la session par défaut, sinon le premier
            if (_TouchMode)
            {
                // With no tab for the default session, the first tab is selected, which in touch
                // mode is the last page inserted.
                if (TabPied != null)
                {
                    tabStrip.SelectedTab = TabPied;
                }
                else
                {
                    tabStrip.SelectedTab = tabStrip.Tabs[0];
                }
                tabStrip.SelectedTab.AttachedControl.Visible = true;
            }

            // A customizer registered on the main instance may adjust the fully loaded form.
            if (Globals.MainInstance.Customizer != null)
            {
                if (Globals.MainInstance.Customizer is ICustomizers.IFormLoadCustomizer)
                {
                    ICustomizers.IFormLoadCustomizer customizer = (ICustomizers.IFormLoadCustomizer) Globals.MainInstance.Customizer;
                    customizer.FormLoadCustomize(this);
                }
            }
        }

        // Appuyer sur entrée dans la saisie d'un montant place le focus sur le bouton de validation
        private void MoneyInput_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to Save only when the amount can be edited.
            _BaseClasses.BindableDoubleInput moneyAlias = ((_BaseClasses.BindableDoubleInput) sender);
            if (!moneyAlias.ReadOnly)
            {
                if (e.KeyCode == Keys.Return)
                {
                    saveButton.Focus();
                }
            }
        }

        // Changement d'un montant dans une saisie tactile
        private void MoneyInput_ValueChanged(object sender, EventArgs e)
        {
            _BaseClasses.BindableDoubleInput numericUpDown = (_BaseClasses.BindableDoubleInput)sender;
            // The total input is expected to sit two levels below a CoupuresPanel; if it is
            // detached, the change is ignored.
            if (numericUpDown.Parent == null || numericUpDown.Parent.Parent == null)
                return;
            CoupuresPanel coupuresPanel = (CoupuresPanel)numericUpDown.Parent.Parent;
            // Changes the panel makes itself while recalculating its total are not treated as user
            // input.
            if (coupuresPanel.UpdatingTotal)
                return;

            // A total that is nonzero at five decimals makes the panel read-only; clearing it back
            // to zero makes the panel editable again.
            coupuresPanel.IsReadOnly = Math.Round(numericUpDown.Value, 5) == 0 ? false : true;
            _DataFlushingOk = true;
        }

        // Changement de la date de la caisse
        private void Footer_BindingValidated(object sender, EventArgs e)
        {
            // mettre à jour le titre
            if (_Type == GescomCashDepositBankRemittingEnum.CashDeposit)
            {
                // The title is rebuilt from scratch each time, so repeated date changes do not
                // pile suffixes onto it.
                Text = _Divers.Iif_langue(Globals.Langue, "Bordereau de remises d'espèces", "Cash deposit", "Remesas de dinero en efectivo");
            }
            else
            {
                Text = _Divers.Iif_langue(Globals.Langue, "Bordereau de remises de chèques", "Cheque deposit", "Remesas de cheques");
            }
            Text += " - " + footer.DateBox.Value.ToShortDateString() + " - " + footer.TimeBox.Value;
        }

        // Form resized
        private void GescomCashDepositBankRemittingForm_Resize(object sender, EventArgs e)
        {
            // si la taille de la fenêtre change, il faut déplacer les boutons pour rester à droite
            cancelButton.Left = this.Width - 285;
            saveButton.Left = this.Width - 153;
        }

        // Add
        private void AddLine(object sender, EventArgs e)
        {
            // ajouter une ligne
            DataRow dataRow = _Ds.Tables["Input"].NewRow();
            // PrepareNewRow must run before Rows.Add, because it tests whether the table is still
            // empty to choose between defaults and copying the last row.
            PrepareNewRow(dataRow);
            _Ds.Tables["Input"].Rows.Add(dataRow);

            Grid.Focus();
            // Moves to the first cell of the new last row; any exception from setting the cell is
            // ignored and the row stays added.
            try
            {
                Grid.CurrentCell = Grid.Rows[_Ds.Tables["Input"].Rows.Count - 1].Cells[0];
            }
            catch
            { 
            }
        }

        // Insert
        private void InsertLine(object sender, EventArgs e)
        {
            // On an empty table inserting is the same as adding, which fills in the default
            // session.
            if (_Ds.Tables["Input"].Rows.Count == 0)
            {
                AddLine(null, null);
                return;
            }

            if (Grid.CurrentRow != null)
            {
                // Only inserts when the current grid row matches a row of Input; otherwise nothing
                // happens.
                if (Grid.CurrentRow.Index < _Ds.Tables["Input"].Rows.Count)
                {
                    // ajouter une ligne
                    DataRow dataRow = _Ds.Tables["Input"].NewRow();
                    PrepareNewRow(dataRow);
                    _Ds.Tables["Input"].Rows.InsertAt(dataRow, Grid.CurrentRow.Index);

                    Grid.Focus();
                    // InsertAt pushes the current row down one place, so index minus one selects
                    // the newly inserted row; with the current row at 0 the first row is selected.
                    Grid.CurrentCell = Grid.Rows[Math.Max(0, Grid.CurrentRow.Index - 1)].Cells[0];
                }
            }
        }

        // Del
        private void DeleteLine(object sender, EventArgs e)
        {
            // Removes the row under the first selected cell when it matches a row of Input.
            if (Grid.SelectedCells != null)
            {
                if (Grid.SelectedCells.Count > 0)
                {
                    // supprimer une ligne
                    if (Grid.SelectedCells[0].RowIndex < _Ds.Tables["Input"].Rows.Count)
                    {
                        _Ds.Tables["Input"].Rows.Remove(_Ds.Tables["Input"].Rows[Grid.SelectedCells[0].RowIndex]);
                    }
                    // The flag is set whenever a cell is selected, even when no table row was
                    // removed.
                    _CheckDelBeforeClosing = true;
                }
            }
        }

        // Del All
        private void DeleteAllLines(object sender, EventArgs e)
        {
            // A "No" leaves every line in place and the flag unchanged.
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Voulez-vous vider la grille des lignes ?", "Do you want to delete all the lines ?", "¿Desea borrar todas las líneas?")))
            {
                return;
            }

            // The current cell is cleared before the rows go, so the grid does not keep a cell in
            // a removed row.
            Grid.CurrentCell = null;
            _Ds.Tables["Input"].Rows.Clear();
            // Leaves one blank line with the default session, since the table is now empty.
            AddLine(null, null);

            _CheckDelBeforeClosing = true;
        }

        // Prépare une nouvelle ligne
        private void PrepareNewRow(DataRow row)
        {
            // Commits a pending edit in the Codession cell first, so a session just typed there is
            // copied into the new row.
            if (Grid.CurrentCell != null)
            {
                if (Grid.Columns[Grid.CurrentCell.ColumnIndex].Name == "Codession")
                {
                    if (Grid.CurrentCell.IsInEditMode)
                    {
                        Grid.EndEdit();
                    }
                }
            }

            MercatorApi.Api.DataRowResetContent(row);

            // The first row gets the default session id and code; later rows copy Codession and
            // Coef from the last row, so after a line in session X the next line is also X.
            if (_Ds.Tables["Input"].Rows.Count == 0)
            {
                row["Codession"] = Globals.ParamsMap["DefaultSessionId"];
                row["Coef"] = GetDefaultSessionCode();
            }
            else
            {
                row["Codession"] = _Ds.Tables["Input"].Rows[_Ds.Tables["Input"].Rows.Count - 1]["Codession"];
                row["Coef"] = _Ds.Tables["Input"].Rows[_Ds.Tables["Input"].Rows.Count - 1]["Coef"];
            }

            // Every new line starts with Npiece 1.
            row["Npiece"] = 1;
        }

        // Code de la session par défaut
        private int GetDefaultSessionCode()
        {
            int result = 0;
            // Finds the Tampon row whose Session equals the default session id and returns its
            // Code_, or 0 when there is no such row.
            DataRow[] rows = _Ds.Tables["Tampon"].Select(string.Format("Session = {0}", MercatorApi.Api.UnquoteSql(Globals.ParamsMap["DefaultSessionId"])));
            if (rows.Length > 0)
            {
                result = Convert.ToInt32(rows[0]["Code_"]);
            }
            return result;
        }

        // sélection d'un onglet
        private void TabStrip_SelectedTabChanged(object sender, TabStripTabChangedEventArgs e)
        {
            // activation des boutons
            linesButton.Enabled = e.NewTab == inputTab;
            if (e.NewTab == inputTab)
            {
                if (!_TouchMode)
                {
                    Grid.Focus();
                    return;
                }
            }

            // ici on revient sur le pavé tactile, donc synchronisation
            if (e.NewTab == inputTab && _TouchMode)
            {
                // Back on the keypad, its first node is refreshed; touch page tabs need no action
                // here.
                _Keyboard.RefreshFirstNode();
                return;
            }

            if (e.NewTab == footerTab)
            {
                footer.DateBox.Focus();
            }
        }

        // raccourcis clavier
        private void GescomCashDepositBankRemittingForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // PageDown needs at least two tabs and PageUp at least one; either needs a selected
            // tab and then goes through the shared tab helpers.
            if (e.KeyCode == Keys.Next)
            {
                if (tabStrip.Tabs.Count > 1)
                {
                    if (tabStrip.SelectedTab != null)
                    {
                        _Divers.TabStripNextTabOnKey(tabStrip, e);
                        return;
                    }
                }
            }
            if (e.KeyCode == Keys.Prior)
            {
                if (tabStrip.Tabs.Count > 0)
                {
                    if (tabStrip.SelectedTab != null)
                    {
                        _Divers.TabStripPreviousTabOnKey(tabStrip, e);
                        return;
                    }
                }
            }
            // End with no modifier saves: a pending grid edit is committed first, and in touch
            // mode there is no grid so this step is skipped.
            if (e.KeyCode == Keys.End)
            {
                if (e.Modifiers == Keys.None)
                {
                    if (saveButton.Enabled)
                    {
                        if (Grid != null)
                        {
                            Grid.EndEditForFlush(saveButton);
                        }
                        saveButton.PerformClick();
                    }
                }
            }
        }

        // Is data modified
        private bool IsDataModified()
        {
            // Nothing counts as modified after a completed save, while Save is disabled, or when
            // there is no data.
            if (_Validated || !saveButton.Enabled || _Ds == null)
            {
                return false;
            }

            // DataFlushed programmatiquement
            if (_DataFlushingOk || _CheckDelBeforeClosing)
            {
                return true;
            }

            // This can only be Modified through footer edits, since Load accepted changes on the
            // Valid row.
            if (_Ds.Tables["Valid"].Rows[0].RowState == DataRowState.Modified)
            {
                return true;
            }

            // Grid mode checks Input row states; deleted lines are covered by the flag tested
            // above.
            if (!_TouchMode)
            {
                // saisie normale
                foreach (DataRow row in _Ds.Tables["Input"].Rows)
                {
                    if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // saisie tactile standard
                foreach (GescomCashOpeningClosingCoupures page in _pages)
                {
                    if (page.DenominationPanel.CellChanged)
                    {
                        return true;
                    }
                }

                // pavé tactile
                if (_Keyboard.showControls)
                {
                    return true;
                }
            }
            return false;
        }

        // form closing
        private void GescomCashDepositBankRemittingForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Prompts only when IsDataModified is true; answering no keeps the form open.
            if (IsDataModified() && !Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
            {
                e.Cancel = true;
            }
        }

        // form closed
        private void GescomCashDepositBankRemittingForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // personnalisation du formulaire
            if (Globals.MainInstance.Customizer != null)
            {
                if (Globals.MainInstance.Customizer is ICustomizers.IFormClosedCustomizer)
                {
                    ICustomizers.IFormClosedCustomizer customizer = (ICustomizers.IFormClosedCustomizer)Globals.MainInstance.Customizer;
                    customizer.FormClosedCustomize(this);
                }
            }
        }

        // Fermer
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        // Valider
        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            // With nothing changed, Save only closes the form and writes nothing.
            if (!IsDataModified())
            {
                Close();
                return;
            }
            if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 9)))
            {
                return;
            }

            // Touch values are copied into Input before the BeforeValidate handlers and the bulk
            // copy read it.
            if (_TouchMode)
            {
                // en mode Tactile, forcer la mise à jour des données à partir des valeurs numériques 
                SyncInputFromTouch();
            }

            // Buttons and tabs stay disabled while posting; every early return below re-enables
            // both.
            buttonsPanel.Enabled = false;
            tabStrip.Enabled = false;

            // événement BeforeValidateForContext
            if (BeforeValidate != null)
            {
                BeforeValidateEventArgs e2 = new BeforeValidateEventArgs();
                BeforeValidate(this, e2);
                if (e2.CancelValidate)
                {
                    buttonsPanel.Enabled = true;
                    tabStrip.Enabled = true;
                    return;
                }
            }

            // Renumbers T_Libelle 1, 2, 3 in table order, so lines inserted in the middle get
            // their final position.
            int i = 1;
            foreach (DataRow row in _Ds.Tables["Input"].Rows)
            {
                row["T_Libelle"] = i++;
            }

            // The two-letter type code goes into the script text and the tunnel calls.
            string typeblld = _Type == GescomCashDepositBankRemittingEnum.CashDeposit ? "RE" : "TR";

            DateTime date1 = Convert.ToDateTime(_Ds.Tables["Valid"].Rows[0]["PDATE"]);
            
            // -- génération du script SQL
            StringBuilder sb = new StringBuilder();
            // The script is built from pooled text: with a tunnel it embeds a number fetched for
            // the type and the day, month and year of PDATE; without one it appends another block
            // and then replaces a marker with text ending in the lowercased machine identifier.
            sb.AppendLine(StringTable.StringPool.GetString(580712));
            if (Globals.TunnelInstance != null)
            {
                sb.AppendFormat(StringTable.StringPool.GetString(580767), Globals.TunnelInstance.EvalInt64(string.Format(StringTable.StringPool.GetString(580804), typeblld, date1.Day.ToString().PadLeft(2, '0'), date1.Month.ToString().PadLeft(2, '0'), date1.Year)));
            }
            else
            {
                sb.AppendLine(StringTable.StringPool.GetString(580871));
                sb.AppendLine(StringTable.StringPool.GetString(580968));
                sb.AppendFormat(StringTable.StringPool.GetString(581021), Globals.DatabaseNameValue + StringTable.StringPool.GetString(26478), Globals.FiscalYearOffset, Globals.ParamsMap[StringTable.StringPool.GetString(81408)] == "0" ? StringTable.StringPool.GetString(4747) : StringTable.StringPool.GetString(81429), typeblld);
                sb.AppendLine(StringTable.StringPool.GetString(581118));
                sb.AppendLine(StringTable.StringPool.GetString(581201));
                sb.Replace(StringTable.StringPool.GetString(581252), StringTable.StringPool.GetString(581281) + MercatorApi.Api.Ident().ToLower());
            }
            sb.AppendLine();

            // The machine identifier names the work table used by the bulk copy and is formatted
            // into the script.
            string machine = MercatorApi.Api.Ident();
            sb.AppendLine(StringTable.StringPool.GetString(878179));
            sb.AppendFormat(StringTable.StringPool.GetString(878435), machine, _Type == GescomCashDepositBankRemittingEnum.BankRemitting ? StringTable.StringPool.GetString(100433) : "");
            sb.AppendLine(StringTable.StringPool.GetString(5503));
            sb.AppendLine(StringTable.StringPool.GetString(582463));
            sb.AppendFormat(StringTable.StringPool.GetString(878863), machine);
            // Applies two extra replacements to the finished script only when the NoBlank setting
            // was read as true in Load.
            if (_CheckNewBeforeClosing)
            {
                sb.Replace(StringTable.StringPool.GetString(581830), StringTable.StringPool.GetString(581849));
                sb.Replace(StringTable.StringPool.GetString(878918), StringTable.StringPool.GetString(878947));
            }

            // The journal label depends on the type and on the language; it becomes a script
            // parameter and is passed to AfterValidate.
            string journal = _Type == GescomCashDepositBankRemittingEnum.BankRemitting
                ? _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(879038), StringTable.StringPool.GetString(879038), StringTable.StringPool.GetString(879047))
                : _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(879016), StringTable.StringPool.GetString(879016), StringTable.StringPool.GetString(879027));
            long piece = 0;

            // comptabilisation
            using (MercatorApi.MercatorSqlConnection connCash = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // Without a connection, the save stops before any write and the form stays open.
                if (connCash.Connection == null)
                {
                    buttonsPanel.Enabled = true;
                    tabStrip.Enabled = true;
                    return;
                }

                using (SqlTransaction st = connCash.Connection.BeginTransaction())
                {
                    // sauvegarde des lignes dans une table temporaire
                    Dictionary<string, string> fieldmappings = new Dictionary<string, string>();
                    fieldmappings.Add(StringTable.StringPool.GetString(152082), m_BankAccount);
                    fieldmappings.Add(StringTable.StringPool.GetString(69911), m_BankJournalCode);

                    // Input is copied into a table whose name ends with the machine identifier,
                    // inside the transaction; on failure the transaction is rolled back and the
                    // form stays open.
                    if (!MercatorApi.Api.BulkDataTable(_Ds.Tables["Input"], StringTable.StringPool.GetString(879058) + machine, connCash.Connection, st, fieldmappings))
                    {
                        MercatorApi.Api.SafeRollback(st);
                        buttonsPanel.Enabled = true;
                        tabStrip.Enabled = true;
                        return;
                    }

                    // The script runs inside the same transaction, so it sees the rows just
                    // copied.
                    using (SqlCommand cmd = new SqlCommand(sb.ToString(), connCash.Connection, st))
                    {
                        cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(58946), journal).SqlDbType = SqlDbType.Char;
                        cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(94209), date1);
                        cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(245631), _Ds.Tables["Valid"].Rows[0]["Session_"]).SqlDbType = SqlDbType.Char;
                        cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(117803), Globals.UserIdValue).SqlDbType = SqlDbType.Char;
                        cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(171083), _Ds.Tables["Valid"].Rows[0]["User_"]).SqlDbType = SqlDbType.Char;
                        cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(245657), _Ds.Tables["Valid"].Rows[0]["Authorization_"]).SqlDbType = SqlDbType.Char;
                        cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(245678), _Ds.Tables["Valid"].Rows[0]["Session_Number"]);
                        cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(244777), Environment.MachineName).SqlDbType = SqlDbType.Char;

                        // permettre au customizer de compléter la commande
                        if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is ICustomizers.ISqlCommandUpdater)
                        {
                            ICustomizers.ISqlCommandUpdater updater = (ICustomizers.ISqlCommandUpdater)Globals.MainInstance.Customizer;
                            updater.SqlCommandUpdate(cmd, this);
                        }

                        DataSet dsCash = MercatorApi.Api.Zselect(connCash.Connection, cmd);
                        // A null result rolls back both the bulk copy and the script.
                        if (dsCash == null)
                        {
                            MercatorApi.Api.SafeRollback(st);
                            buttonsPanel.Enabled = true;
                            tabStrip.Enabled = true;
                            return;
                        }

                        // The piece number is read from the first row of the first result table.
                        piece = Convert.ToInt64(dsCash.Tables[0].Rows[0][StringTable.StringPool.GetString(62046)]);

                        if (Globals.TunnelInstance != null)
                        {
                            // With a tunnel, an extra call and a follow-up statement use the piece
                            // number and type code, before the commit.
                            Globals.TunnelInstance.DoCmd(string.Format(StringTable.StringPool.GetString(582543), typeblld, piece), true);

                            cmd.Parameters.Clear();
                            cmd.CommandText = StringTable.StringPool.GetString(582588);
                            cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(1844), piece.ToString()).SqlDbType = SqlDbType.Char;
                            cmd.Parameters.AddWithValue(StringTable.StringPool.GetString(582822), typeblld).SqlDbType = SqlDbType.Char;
                            MercatorApi.Api.SqlExec(cmd);
                        }

                        // The commit happens only here, after every step above has succeeded.
                        MercatorApi.Api.SafeCommit(st);
                    }
                }
            }

            // événement AfterValidateForContext
            if (AfterValidate != null)
            {
                AfterValidate(this, new AfterValidateEventArgs(journal, piece));
            }

            // Printing reads the saved Input and Valid data, after the AfterValidate handlers have
            // run.
            __Print(PrintPrevEnum.Print, true);

            // Setting this before Close makes FormClosing skip the discard prompt.
            _Validated = true;
            buttonsPanel.Enabled = true;
            tabStrip.Enabled = true;
            Close();
        }

        // Saisie Standard - Met à jour les lignes de saisie avec le pavé tactile
        private void SyncInputFromTouch()
        {
            // onglet saisie de la caisse
            _Ds.Tables["Input"].Rows.Clear();
            // One counter runs across pages and keypad lines, so two filled pages and one keypad
            // line give T_Libelle 1, 2 and 3.
            int i = 1;

            foreach (GescomCashOpeningClosingCoupures page in _pages)
            {
                // The total is rounded to the page's own Decimals, so a value such
                // as 0.004 on a page with 2 decimals counts as empty.
                if (Math.Round(page.DenominationPanel.TotalInput.Value, page.Decimals) != 0)
                {
                    DataRow row = _Ds.Tables["Input"].NewRow();
                    row["Codession"] = page.Name;
                    // Npiece takes the per-screen denomination setting rather than a page-specific
                    // value, and Coef takes the page's Decimals.
                    row["Npiece"] = _CoefDecimalForPieceValue;
                    row["Totpiece"] = page.DenominationPanel.TotalInput.Value;
                    row["Coef"] = page.Decimals;
                    row["T_Libelle"] = i;
                    if (_Ds.Tables["Input"].Columns.Contains("T_Libelle2"))
                    {
                        row["T_Libelle2"] = page.DenominationPanel.BuildCutsText();
                    }
                    _Ds.Tables["Input"].Rows.Add(row);
                    i++;
                }
            }

            // onglet saisie tactile
            Dialogs2.CashAmountEditor LINE_touch;
            foreach (DevComponents.AdvTree.Node node in _Keyboard.tree.Nodes)
            {
                LINE_touch = (Dialogs2.CashAmountEditor)node.HostedControl;
                // Keypad lines whose amount rounds to zero at five decimals are left out.
                if (Math.Round(LINE_touch.AmountValue, 5) != 0)
                {
                    DataRow row = _Ds.Tables["Input"].NewRow();
                    row["Codession"] = LINE_touch.CurrencyFormat;
                    row["Npiece"] = LINE_touch.LineNumber;
                    row["Totpiece"] = LINE_touch.AmountValue;
                    row["Coef"] = LINE_touch.Precision;
                    row["T_Libelle"] = i;
                    if (_Ds.Tables["Input"].Columns.Contains("T_Libelle2"))
                    {
                        // Keypad lines have no denomination detail, so T_Libelle2 is written as an
                        // empty string.
                        row["T_Libelle2"] = "";
                    }
                    _Ds.Tables["Input"].Rows.Add(row);
                    i++;
                }
            }
        }
        #endregion

        #region Report
        public DataSet DataSourceForReport
        {
            get
            {
                // Commits any pending footer edit so the report sees the values on screen.
                this.BindingContext[_Ds.Tables["Valid"]].EndCurrentEdit();

                DataSet ds = new DataSet();
                // The report works on copies, so the added Moneyname column never reaches the
                // form's own tables.
                ds.Tables.Add(_Ds.Tables["Input"].Copy());
                ds.Tables.Add(_Ds.Tables["Valid"].Copy());

                DataColumn dataColumnNew = ds.Tables["Input"].Columns.Add("Moneyname", typeof(string));
                foreach (DataRow dataRow in ds.Tables["Input"].Rows)
                {
                    // Each line's Npiece is matched to a Fichier Code_, and Npiece 1 takes the
                    // LabelShort of the row whose Code_ is 1; lines without a match keep Moneyname
                    // empty.
                    DataRow[] dr = _Ds.Tables["Fichier"].Select("Code_=" + dataRow["Npiece"].ToString());
                    if (dr.Length > 0)
                    {
                        dataRow["Moneyname"] = dr[0]["LabelShort"];
                    }
                }
                
                return ds;
            }
        }

        public Dictionary<string, object> ParametersForReport
        {
            get
            {
                // The report receives the type name and the current window title under the key
                // Tilte.
                return new Dictionary<string, object>() { 
                { "Type", _Type.ToString() },
                { "Tilte", Text }
            };
            }
        }

        public RennoRio.Reporting.StandardPrintableFormEnum StandardPrintableFormType
        {
            get { return RennoRio.Reporting.StandardPrintableFormEnum.CashDepositBankRemitting; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Public print and preview entry point; the save path calls __Print directly with true
        /// instead.
        /// </summary>
        public void PrintPrev(PrintPrevEnum PrintMode)
        {
            __Print(PrintMode, false);
        }

        private void __Print(PrintPrevEnum PrintMode, bool pPrintValidated)
        {
            // The grid edit is committed, or the touch values are copied into Input, before the
            // report reads DataSourceForReport.
            if (!_TouchMode)
            {
                // standard
                Grid.EndEditForFlush(cancelButton);
            }
            else
            {
                // tactile
                SyncInputFromTouch();
            }

            RennoRio.Reporting.ReportingStatic.RunStandardReportFromForm(this, PrintMode);
        }

        /// <summary>
        /// événement BeforeValidateForContext
        /// </summary>
        public event BeforeValidateEventHandler BeforeValidate;

        /// <summary>
        /// événement AfterValidateForContext
        /// </summary>
        public event AfterValidateEventHandler AfterValidate;

        public static void ShowStatic(GescomCashDepositBankRemittingEnum type)
        {

            // Loading
            DateTime date = Globals.MomentFixedValue != DateTime.MinValue ? Globals.MomentFixedValue : DateTime.Now;
            string query = string.Format(StringTable.StringPool.GetString(879224), Globals.Langue);

            string dayMobilePassword;
            // With cash access control, the query is narrowed by drawer, date and a day text built
            // from a language template, where drawer 0 uses a template without the drawer number.
            if (Globals.CashAccessControl)
            {
                if (Globals.CashDrawerValue == 0)
                {
                    dayMobilePassword = String.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(146820), StringTable.StringPool.GetString(146897), StringTable.StringPool.GetString(146976)), date.Date.ToShortDateString());
                }
                else
                {
                    dayMobilePassword = String.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(147065), StringTable.StringPool.GetString(147150), StringTable.StringPool.GetString(147243)), Globals.CashDrawerValue, date.Date.ToShortDateString());
                }
                query += string.Format(StringTable.StringPool.GetString(880014), Globals.CashDrawerValue, MercatorApi.Api.DateTimeSqlString(date.Date), MercatorApi.Api.UnquoteSql(dayMobilePassword));
            }

            DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, query);
            // If the query fails, no form opens.
            if (ds == null)
            {
                return;
            }

            GescomCashDepositBankRemittingForm f = new GescomCashDepositBankRemittingForm(type, ds, date);
            // Shown without blocking, owned by the main screen window.
            f.Show(Globals.ScreenWindow);
        }
        #endregion
    }
}

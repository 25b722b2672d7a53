/*
 * Shows the VAT breakdown of one booking (exercise, journal, piece) in a two-level tree.
 * ShowStatic is the entry point. If a form for the same booking is already open, it brings that
 * form forward. Otherwise it queries the booking and builds a condition from stored byte fields.
 * It then picks extra conditions from the exercise year, the program version and the debit/credit
 * side, and runs the detail query. Only a result with at least one nonzero amount leads to a form,
 * and its Load handler fills the title, icon, headers and tree from the resulting DataSet.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using MercatorApi;
using MercatorController;
using DevComponents.DotNetBar;
using DevComponents.AdvTree;
using System.Globalization;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Booking
{
    public partial class BookingDetailsVatForm : BaseForm
    {
        #region Declarations
        /// <summary>
        /// Exercise, journal and piece identify the booking shown; ShowStatic compares them on open
        /// forms to avoid opening a second window for the same booking.
        /// </summary>
        private int _ExerciseNumber;
        private string _Journal;
        private long _Piece;
        private DataSet _Dataset;
        /// <summary>
        /// Side read from the first row of the first query; the Load handler starts its group
        /// counter at 2 when it equals Cons.C_DEBIT, else at 1.
        /// </summary>
        private string _DebitCredit;
        /// <summary>
        /// Start and end background colours of group nodes; the two are equal unless the 3D theme
        /// is on.
        /// </summary>
        private Color _ColorNode1;
        private Color _ColorNode2;
        private System.ComponentModel.IContainer _Components;
        private System.Windows.Forms.Panel BottomPanel;
        private RennoRio._BaseClasses.LabelX _LabelX1;
        private AdvTree _Atree;
        private DevComponents.AdvTree.ColumnHeader ColumnHeaderAccountNumber;
        private DevComponents.AdvTree.ColumnHeader ColumnHeaderAccountLabel;
        private DevComponents.AdvTree.ColumnHeader ColumnHeaderAmount;
        private NodeConnector NodeConnector2;
        private ElementStyle NormalStyle;
        #endregion

        /// <summary>
        /// ds: table 0 the detail rows, table 1 the header values, table 2 the journal label (see
        /// the Load handler); debitCredit tells on which side the entry is.
        /// </summary>
        public BookingDetailsVatForm(int ex, string journal, long piece, DataSet ds, string debitCredit)
            : base("BookingDetailsVat")
        {
            _ExerciseNumber = ex;
            _Journal = journal;
            _Piece = piece;
            _Dataset = ds;
            _DebitCredit = debitCredit;
            // Group rows: the journal colour, as a gradient when the 3D theme is on.
            _ColorNode1 = Color.FromArgb(255, 226, 140);
            _ColorNode2 = Globals.Theme3DEnabled ? _Divers.LightenColor(_ColorNode1, 0.33) : _ColorNode1;
            InitializeComponent();
        }

        #region Evenements
        private void BookingDetailsVatForm_Load(object sender, EventArgs e)
        {
            BottomPanel.BackColor = Globals.FormBackColorValue;

            // Table 1 row 0 supplies the label, entry type, discount flag and closing date, so the
            // DataSet passed in must have at least one row there.
            _LabelX1.Text = _Dataset.Tables[1].Rows[0][Cons.C_LIBELLE].ToString();
            int TYPE_ECR = Convert.ToInt32(_Dataset.Tables[1].Rows[0][Cons.C_TYPE_ECR]);
            bool ESCOMPTE = Convert.ToBoolean(_Dataset.Tables[1].Rows[0][Cons.C_ESCOMPTE]);
            DateTime DATE_CLOTURE = Convert.ToDateTime(_Dataset.Tables[1].Rows[0][Cons.C_DATE_CLOTURE]);

            // Discount entries of type 1 or 2 get a fixed three-language title; every other case
            // takes the document type label for TYPE_ECR.
            if (TYPE_ECR == 1 && ESCOMPTE)
                Text = _Divers.Iif_langue(Globals.Langue, "Escomptes clients", "Early payment discounts received", "Desconto pronto pagamento obtido");
            else if (TYPE_ECR == 2 && ESCOMPTE)
                Text = _Divers.Iif_langue(Globals.Langue, "Escomptes fournisseurs", "Early payment discounts granted", "Desconto pronto pagamento concedido");
            else
                Text = xFunctions.xLibTypeDoc(Cons.C_BSE, TYPE_ECR, Globals.Langue);

            // Appends the journal label from table 2, the piece number and the closing date, day
            // first or month first depending on Globals.DateMDY; the invariant culture keeps the
            // slash separator whatever the user locale.
            Text += " (" + _Divers.GetLocalizedLabel(_Dataset.Tables[2].Rows[0]) + " " + _Piece + " " + DATE_CLOTURE.ToString(Globals.DateMDY ? "d/M/yyyy" : "dd/MM/yyyy", CultureInfo.InvariantCulture);

            // The icon is an embedded resource whose name is formed from TYPE_ECR, so such a
            // resource must exist for every entry type shown here.
            Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format(C.GI_CI32_TYPE_DOC, TYPE_ECR)));

            // Repainting is suspended until EndUpdate at the end, so headers and all nodes are
            // drawn once.
            _Atree.BeginUpdate();
            ColumnHeaderAccountNumber.Text = _Divers.Iif_langue(Globals.Langue, C.G_COMPTE, C.G_ACCOUNT_NUMBER, C.G_ACCOUNT_NUMBER);
            ColumnHeaderAccountLabel.Text = _Divers.Iif_langue(Globals.Langue, C.G_INTITULE, C.G_ACCOUNT_LABEL, C.G_ACCOUNT_LABEL);
            ColumnHeaderAmount.Text = _Divers.Iif_langue(Globals.Langue, C.G_MONTANT, C.G_AMOUNT, C.G_AMOUNT);

            // Drag-drop and column sorting are turned off so the tree keeps the grouping order
            // built below.
            _Atree.AllowDrop = false;
            foreach (DevComponents.AdvTree.ColumnHeader ItemColumn in _Atree.Columns)
                ItemColumn.SortingEnabled = false;

            // Ajout node compte & code TVA
            Node LigneNewGroup = null;
            string EcrRef = null;
            // Group counter: starts at 2 on the debit side and 1 otherwise, and rises by one for
            // each new group.
            int position = (_DebitCredit == Cons.C_DEBIT ? 2 : 1);

            foreach (DataRow DataRow in _Dataset.Tables[0].Rows)
            {
                string NewEcrRef = DataRow[Cons.C_ECR_REF].ToString();
                // A group opens only when the reference differs from the previous row's, so rows
                // must arrive ordered by reference; a reference that reappears later gets a second
                // group. The first row always opens one because EcrRef starts null.
                if ((NewEcrRef) != EcrRef) //NEW ECR_REF     
                {
                    LigneNewGroup = new Node();
                    _Divers.AddCellsToNode(LigneNewGroup, 3);

                    // First-cell label by counter: 4 and 6 give C.G_TVA, 5 gives C.G_HT, 7 gives
                    // C.G_ESCOMPTE_TVA, above 7 it is blank, and below 4 it is Cons.C_CHAR_EMPTY
                    // repeated counter times; debit groups count 2, 3, 4, so the third debit group
                    // shows C.G_TVA.
                    LigneNewGroup.Cells[0].Text = position > 7 ? "" :
                                                  position == 7 ? C.G_ESCOMPTE_TVA :
                                                  position == 6 ? C.G_TVA :
                                                  position == 5 ? C.G_HT :
                                                  position == 4 ? C.G_TVA :
                                                  Api.Replicate(Cons.C_CHAR_EMPTY, position);

                    LigneNewGroup.Cells[1].Text = NewEcrRef;
                    LigneNewGroup.Cells[2].Text = "";
                    LigneNewGroup.Style = new ElementStyle();
                    LigneNewGroup.Style.BackColor = _ColorNode1;
                    LigneNewGroup.Style.BackColor2 = _ColorNode2;
                    LigneNewGroup.Style.Font = new Font(Globals.FontName, 8.25F, FontStyle.Bold);

                    // Advanced after labelling so the next group takes the next slot.
                    position++;
                    EcrRef = NewEcrRef;
                    _Atree.Nodes.Add(LigneNewGroup);
                }


                //ADD SOUS CPT
                Node LigneOldGroup = new Node();
                // Every row becomes a child of the current group node, holding account number,
                // account label and amount.
                _Divers.AddCellsToNode(LigneOldGroup, 3);
                LigneOldGroup.Cells[0].Text = DataRow[Cons.C_CPT_NUM_EL].ToString();
                LigneOldGroup.Cells[1].Text = DataRow[Cons.C_CPT_INTITULE].ToString();
                // An amount that rounds to zero at Globals.DEC_DEV_C decimals leaves the cell
                // empty; other amounts are formatted and right aligned.
                if (Math.Round(Convert.ToDouble(DataRow[Cons.C_MONTANT]), Globals.DEC_DEV_C) != 0)
                {
                    LigneOldGroup.Cells[2].Text = Api.Transform(Convert.ToDouble(DataRow[Cons.C_MONTANT]), C.GTF_DECIMAL_GENERAL);
                    LigneOldGroup.Cells[2].StyleNormal = new ElementStyle();
                    LigneOldGroup.Cells[2].StyleNormal.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
                }
                LigneNewGroup.Nodes.Add(LigneOldGroup);

                // Called for each child row, so every group is shown open once filled.
                LigneNewGroup.Expand();
            }

            _Atree.EndUpdate();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Opens or brings forward the VAT detail window for a booking; returns without a window
        /// when a query returns null, or after a stop message when nothing is found or all detail
        /// amounts are zero.
        /// </summary>
        public static void ShowStatic(int ex, string journal, long piece)
        {
            // An open form with the same exercise, journal and piece is activated instead of
            // querying again.
            foreach (Form frm in Application.OpenForms)
            {
                if (frm is BookingDetailsVatForm)
                {
                    BookingDetailsVatForm f = (BookingDetailsVatForm)frm;
                    if (f._ExerciseNumber == ex)
                    {
                        if (f._Journal == journal && f._Piece == piece)
                        {
                            f.Activate();
                            return;
                        }
                    }
                }
            }

            // The exercise start year decides which conditions apply; the exercise must be in
            // Globals.CptaExercicesTable because the first match is read unchecked.
            DataRow[] Exercice = Globals.CptaExercicesTable.Select(Cons.C_EXERCICE + "=" + ex);
            DateTime DATE_DEBUT = Convert.ToDateTime(Exercice[0][Cons.C_DATE_DEBUT]);
            int yyyy = DATE_DEBUT.Year;

            string FusionZSQL = C.ZS_ECRITURE_ENCAISSEMENT;
            // First query: table 0 gives the debit/credit side, table 1 the stored condition
            // fragments; both must have rows.
            DataSet Dataset = Api.Zselect(Globals.RepDataValue, FusionZSQL,
                                          new MercatorSqlParam(Cons.C_EXERCICE, ex, SqlDbType.TinyInt),
                                          new MercatorSqlParam(Cons.C_JOURNAL, journal, SqlDbType.Char),
                                          new MercatorSqlParam(Cons.C_PIECE, piece));
            if (Dataset == null) return;

            if (Dataset.Tables[0].Rows.Count == 0 || Dataset.Tables[1].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }

            string DEBIT_CREDIT = Dataset.Tables[0].Rows[0][Cons.C_DEBIT_CREDIT].ToString();

            StringBuilder ZCOND2 = new StringBuilder();
            // Condition text is the concatenation of every table 1 byte field in row order, with
            // Cons.C_CHAR_QUOTE2 then removed.
            foreach (DataRow rrow in Dataset.Tables[1].Rows)
            {
                ZCOND2.Append(Api.BytesToString((byte[])rrow[Cons.C_COND]));
            }
            ZCOND2.Replace(Cons.C_CHAR_QUOTE2, "");

            // Exercise, unquoted journal and piece are wrapped in Cons.C_CHAR_BEGIN and
            // Cons.C_CHAR_END; in the text between C.C_ZCOND_1 and C.C_ZCOND_LAST, placeholders 0,
            // 1, 4 and 5 are replaced with that fragment.
            string ZCondReplace = Cons.C_CHAR_BEGIN + (ex) + C.C_ZCOND_PARAM2 + Api.UnquoteSql(journal) + C.C_ZCOND_PARAM3 + piece + Cons.C_CHAR_END;
            string ZCOND = Api.StrExtract(ZCOND2.ToString(), C.C_ZCOND_1, C.C_ZCOND_LAST).Replace(C.C_ZCOND_PARAM1, ZCondReplace).Replace(C.C_ZCOND_PARAM4, ZCondReplace).Replace(C.C_ZCOND_PARAM0, ZCondReplace).Replace(C.C_ZCOND_PARAM5, ZCondReplace);

            string ZSType;
            bool CalculSumRateOK = false;
            string AdditionalCond = "";
            // Before 2015, below version 850, or for a side that is neither debit nor credit, the
            // VAT4 condition applies; otherwise the summed-rate path is taken with no base
            // condition.
            if (yyyy < 2015 || Globals.VersionNumber < 850 || (DEBIT_CREDIT != Cons.C_DEBIT && DEBIT_CREDIT != Cons.C_CREDIT))
            {
                AdditionalCond = C.C_ZCOND_ACCOUNT_BOOKING_VAT4;
            }
            else
            {
                CalculSumRateOK = true;
            }

            // On the credit side this grows: before 2015 VAT4 plus VAT1; from 2015 below version
            // 850 VAT4 plus VAT2; from 2015 on the summed-rate path VAT3 alone. A debit entry from
            // 2015 at version 850 or later gets no extra condition.
            if (DEBIT_CREDIT == Cons.C_CREDIT && yyyy < 2015)
            {
                AdditionalCond += C.C_ZCOND_ACCOUNT_BOOKING_VAT1;
            }
            else if (DEBIT_CREDIT == Cons.C_CREDIT && yyyy >= 2015 && !CalculSumRateOK)
            {
                AdditionalCond += C.C_ZCOND_ACCOUNT_BOOKING_VAT2;
            }
            else if (DEBIT_CREDIT == Cons.C_CREDIT && yyyy >= 2015)
            {
                if (CalculSumRateOK)
                {
                    AdditionalCond = C.C_ZCOND_ACCOUNT_BOOKING_VAT3;
                }
            }

            // Language and extra condition fill the detail query template, which is sent after the
            // built condition and C.QUOTE.
            ZSType = String.Format(C.ZS_ECRITURE_DETAIL_TVA, Globals.Langue, AdditionalCond);

            DataSet ds = Api.Zselect(Globals.RepData, ZCOND + C.QUOTE + ZSType,
                                     new MercatorSqlParam(Cons.C_EXERCICE, ex, SqlDbType.TinyInt),
                                     new MercatorSqlParam(Cons.C_JOURNAL, journal, SqlDbType.Char),
                                     new MercatorSqlParam(Cons.C_PIECE, piece),
                                     new MercatorSqlParam(Cons.C_DEBIT_CREDIT, DEBIT_CREDIT, SqlDbType.Char));
            if (ds == null) return;

            if (ds.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }

            bool AllDetailAmountAreZero = true;
            // The window opens only if some amount is nonzero at 5 decimals; 0.000001 rounds to 0
            // and counts as zero.
            foreach (DataRow rrow in ds.Tables[0].Rows)
            {
                if (Math.Round(Convert.ToDouble(rrow[Cons.C_MONTANT]), 5) != 0)
                {
                    AllDetailAmountAreZero = false;
                    break;
                }
            }

            if (AllDetailAmountAreZero)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }

            // Api.TrimEndDataSet is applied to the set before the form reads it.
            Api.TrimEndDataSet(ds);

            BookingDetailsVatForm BookingDetailsForm = new BookingDetailsVatForm(ex, journal, piece, ds, DEBIT_CREDIT);
            // Shown modeless with Globals.iw as owner, so ShowStatic returns at once.
            BookingDetailsForm.Show(Globals.iw);
        }
        #endregion
        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.BottomPanel = new System.Windows.Forms.Panel();
            this._LabelX1 = new RennoRio._BaseClasses.LabelX();
            this._Atree = new DevComponents.AdvTree.AdvTree();
            this.ColumnHeaderAccountNumber = new DevComponents.AdvTree.ColumnHeader();
            this.ColumnHeaderAccountLabel = new DevComponents.AdvTree.ColumnHeader();
            this.ColumnHeaderAmount = new DevComponents.AdvTree.ColumnHeader();
            this.NodeConnector2 = new DevComponents.AdvTree.NodeConnector();
            this.NormalStyle = new DevComponents.DotNetBar.ElementStyle();
            this.BottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._Atree)).BeginInit();
            this.SuspendLayout();
            // 
            // BottomPanel
            // 
            this.BottomPanel.Controls.Add(this._LabelX1);
            this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.BottomPanel.Location = new System.Drawing.Point(0, 0);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new System.Drawing.Size(478, 36);
            this.BottomPanel.TabIndex = 1;
            // 
            // _LabelX1
            // 
            this._LabelX1.BackgroundStyle.Class = "";
            this._LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._LabelX1.Location = new System.Drawing.Point(17, 7);
            this._LabelX1.Name = "_LabelX1";
            this._LabelX1.Size = new System.Drawing.Size(261, 23);
            this._LabelX1.TabIndex = 0;
            this._LabelX1.Text = "Label...";
            // 
            // _Atree
            // 
            this._Atree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this._Atree.AllowDrop = true;
            this._Atree.BackColor = System.Drawing.SystemColors.Window;
            this._Atree.BackgroundStyle.Class = "TreeBorderKey";
            this._Atree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Atree.Columns.Add(this.ColumnHeaderAccountNumber);
            this._Atree.Columns.Add(this.ColumnHeaderAccountLabel);
            this._Atree.Columns.Add(this.ColumnHeaderAmount);
            this._Atree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Atree.Location = new System.Drawing.Point(0, 36);
            this._Atree.Name = "_Atree";
            this._Atree.NodesConnector = this.NodeConnector2;
            this._Atree.NodeStyle = this.NormalStyle;
            this._Atree.PathSeparator = ";";
            this._Atree.Size = new System.Drawing.Size(478, 407);
            this._Atree.Styles.Add(this.NormalStyle);
            this._Atree.TabIndex = 5;
            this._Atree.Text = "advTree1";
            // 
            // ColumnHeaderAccountNumber
            // 
            this.ColumnHeaderAccountNumber.Name = "ColumnHeaderAccountNumber";
            this.ColumnHeaderAccountNumber.SortingEnabled = false;
            this.ColumnHeaderAccountNumber.Text = "Amount";
            this.ColumnHeaderAccountNumber.Width.Absolute = 70;
            // 
            // ColumnHeaderAccountLabel
            // 
            this.ColumnHeaderAccountLabel.Name = "ColumnHeaderAccountLabel";
            this.ColumnHeaderAccountLabel.SortingEnabled = false;
            this.ColumnHeaderAccountLabel.Text = "Label";
            this.ColumnHeaderAccountLabel.Width.Absolute = 220;
            // 
            // ColumnHeaderAmount
            // 
            this.ColumnHeaderAmount.Name = "ColumnHeaderAmount";
            this.ColumnHeaderAmount.Text = "Number";
            this.ColumnHeaderAmount.Width.Absolute = 130;
            // 
            // NodeConnector2
            // 
            this.NodeConnector2.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // NormalStyle
            // 
            this.NormalStyle.Class = "";
            this.NormalStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.NormalStyle.Name = "NormalStyle";
            this.NormalStyle.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // BookingDetailsVatForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(478, 443);
            this.Controls.Add(this._Atree);
            this.Controls.Add(this.BottomPanel);
            this.Name = "BookingDetailsVatForm";
            this.Text = "BookingDetailsVatForm";
            this.Load += new System.EventHandler(this.BookingDetailsVatForm_Load);
            this.BottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._Atree)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Disposes _Components only when disposing and the field is set, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _Components != null)
            {
                _Components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

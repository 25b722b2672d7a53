/*
 * Lets the user look up and filter accounting lines for matching against one account, either from
 * inside a booking engine's current line or on its own. The constructor stores the account type,
 * account, engine, row index and table, then sets up the controls. When an engine is given, the
 * module choice, account name and flag box are locked or hidden, so later filters follow that
 * line. ReportQuery reads the filter controls and engine data on each access and builds the SQL
 * text from pooled fragments. It hands the builder to OnReqSqlCreated before returning the final
 * string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Engine.Cpta;


namespace RennoRio.Forms.Booking
{
    public partial class BookingMatchingForm : BaseForm
    {
        /// <summary>
        /// Key for this matching session; ReportQuery uses it in the query only when there is no
        /// booking engine.
        /// </summary>
        string accountCode;
        byte typeCpte;
        string compte;
        long lettrageFromReequilibrage = 0;
        /// <summary>
        /// True only when an engine exists and the current line's pooled column converts to 0;
        /// without an engine it keeps its default false.
        /// </summary>
        bool computeTotals;
        DataTable matchTable;
        BookingEngine bookingEngine;
        /// <summary>
        /// Row of bookingEngine.LIGNES_C that this form works on; every engine lookup reads this
        /// row, so it must be a valid index.
        /// </summary>
        int currentIndex;
        double debitTotal;
        double creditTotal;
        bool isFirstLoad;

        internal Dialogs2.BookingLedger dataContext;

        bool isValidated = false;
        List<string> excludedColumns;
        List<string> addedColumns;
        double balanceTotal;
        DateTime lastDate;
        ReqSqlCreatedHandler reqSqlCreated;

        private IContainer components;
        private Panel topPanel;
        private TorlevikLabelX compteLabel;
        private RennoRio._BaseClasses.LabelX infoLabel;
        private DevComponents.DotNetBar.Controls.TextBoxX accountNameBox;
        private ComboBoxExReadOnly moduleComboBox;
        private TorlevikLabelX headerLabel;
        private Panel gridPanel;
        private RennoRio.GridPro.DataGridViewXPro gridView;
        private BindableCheckBox flagCheckBox;
        private TorlevikLabelX amountLabel;
        private TorlevikLabelX periodLabel;
        private TorlevikLabelX noteLabel;
        internal DevComponents.DotNetBar.Controls.ComboTree categoryTree;
        internal DevComponents.DotNetBar.Controls.ComboTree subjectTree;
        private MercatorDateTimeInput dateLimitInput;
        private MercatorDateTimeInput dateInput;
        private DoubleInputReadOnly amountInput;
        private DoubleInputReadOnly creditInput;
        private DoubleInputReadOnly balanceInput2;
        private DoubleInputReadOnly totalInput;
        private RennoRio._BaseClasses.LabelX captionLabel;
        private DoubleInputReadOnly balanceInput;
        private RennoRio._BaseClasses.LabelX hintLabel;
        internal DevComponents.DotNetBar.ButtonX confirmButton2;
        private DevComponents.DotNetBar.ButtonX confirmButton;

       
        /// <summary>
        /// Assigns the fields first, because computeTotals and accountCode read bookingEngine and
        /// currentIndex. The control setup after InitializeComponent then differs depending on
        /// whether an engine was passed. A null engine means a free search where the user picks
        /// module and account; a non-null engine ties the search to one booking line.
        /// </summary>
        public BookingMatchingForm(byte type_cpte, string compte, BookingEngine bookingEngine, long lettrage_from_reequilibrage, DataTable dt, int currentIndexInLigneC)
            : base(StringTable.StringPool.GetString(1428128))
        {
            typeCpte = type_cpte;
            this.compte = compte;
            this.bookingEngine = bookingEngine;
            this.lettrageFromReequilibrage = lettrage_from_reequilibrage;
            this.currentIndex = currentIndexInLigneC;
            this.matchTable = dt;
            if (bookingEngine != null)
            {
                // Evaluated before InitializeComponent, which is fine because it touches only
                // engine data and no controls.
                computeTotals = MercatorApi.Api.ConvertToDouble(bookingEngine.LIGNES_C.Rows[this.currentIndex][StringTable.StringPool.GetString(60286)]) == 0;
            }
            // Must run before any control below is used, since the designer fields are null until
            // then.
            InitializeComponent();

            if (!Globals.DesignMode)
            {
                // Skipped at design time so only the running form registers these panels as touch
                // controls.
                TouchControls.AddRange(new Control[] { topPanel, gridPanel });
            }

            if (this.bookingEngine == null)
            {
                // Without an engine, the key is the concatenation of two Api.Ident() results.
                accountCode = Api.Ident() + Api.Ident();
            }
            else
            {
                // The key joins the engine Id and the line's pooled column. ReportQuery builds its
                // own value from EngineIdentifier instead of reading this field.
                accountCode = this.bookingEngine.Id + bookingEngine.LIGNES_C.Rows[this.currentIndex][StringTable.StringPool.GetString(27911)].ToString();
                moduleComboBox.Enabled = false;
                accountNameBox.Enabled = false;
                flagCheckBox.Visible = false;
            }
            // Iif_langue picks one of the three pooled strings according to Globals.Langue; the
            // same pattern sets the other captions.
            this.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1421755), StringTable.StringPool.GetString(1421772), StringTable.StringPool.GetString(1421791));

            Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(StringTable.StringPool.GetString(1428167)));

            captionLabel.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1422451), StringTable.StringPool.GetString(1422486), StringTable.StringPool.GetString(1422519)) + Globals.ParamsMap[StringTable.StringPool.GetString(182119)] + StringTable.StringPool.GetString(518576);

            if (bookingEngine == null)
            {
                confirmButton2.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(582512), StringTable.StringPool.GetString(883932), StringTable.StringPool.GetString(883919));
            }
            else
            {
                confirmButton2.Text = Api.Iif_langue(Globals.Langue, 1);
            }

            confirmButton.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1428262), StringTable.StringPool.GetString(1428273), StringTable.StringPool.GetString(1428292));

            // The first confirm button starts disabled; nothing in this constructor enables it.
            confirmButton.Enabled = false;

            // The line below the caption is drawn only for these two style names; other styles
            // leave the base default.
            if (Globals.StyleName == StringTable.StringPool.GetString(5658) || Globals.StyleName == StringTable.StringPool.GetString(5669))
            {
                DrawLineBelowCaption = true;
            }
        }

        public byte TypeCpte
        {
            get
            {
                return typeCpte;
            }
        }
        public string Compte
        {
            get
            {
                return compte;
            }
        }
        public long LettrageFromReequilibrage
        {
            get
            {
                return lettrageFromReequilibrage;
            }
        }
        /// <summary>
        /// Returns the same DataTable reference passed to the constructor, so changes made through
        /// it reach the caller's table.
        /// </summary>
        public DataTable Dt
        {
            get
            {
                return matchTable;
            }
        }
        public BookingEngine BookingEngine
        {
            get
            {
                return bookingEngine;
            }
        }



        /// <summary>
        /// Retourne un string avec le module sig de la combo de choix du type compte
        /// </summary>
        private string ModuleCode
        {
            get
            {
                // A null selection and any value other than 2 or 3 both fall to the same default
                // fragment. Sig below follows the same 2/3/other mapping with GEN as the default.
                if (moduleComboBox.SelectedValue == null)
                {
                    return StringTable.StringPool.GetString(104453);
                }
                if (Convert.ToInt32(moduleComboBox.SelectedValue) == 2)
                {
                    return StringTable.StringPool.GetString(26582);
                }
                else if (Convert.ToInt32(moduleComboBox.SelectedValue) == 3)
                {
                    return StringTable.StringPool.GetString(26589);
                }
                else
                {
                    return StringTable.StringPool.GetString(104453);
                }
            }
        }
        /// <summary>
        /// Retourne un _Sig en fonction du module sig de la combo de sélection du type de compte
        /// </summary>
        public RennoRio.Sig.SigBase Sig
        {
            get
            {
                if (moduleComboBox.SelectedValue == null)
                {
                    return RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
                }
                
                if (Convert.ToInt32(moduleComboBox.SelectedValue) == 2)
                {
                    return RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI);
                }
                else if (Convert.ToInt32(moduleComboBox.SelectedValue) == 3)
                {
                    return RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU);
                }
                else
                {
                    return RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
                }
            }
        }



        /// <summary>
        /// Rebuilt on every read from the current control values, so two reads can give different
        /// SQL if the user changed a filter in between.
        /// </summary>
        string ReportQuery
        {
            get
            {
                
                StringBuilder strbld = new StringBuilder();

                strbld.AppendLine(StringTable.StringPool.GetString(1418154));
                strbld.AppendLine(StringTable.StringPool.GetString(1419414));
                strbld.AppendLine(StringTable.StringPool.GetString(1419461));
                strbld.AppendLine(StringTable.StringPool.GetString(1419743));
                strbld.AppendLine(StringTable.StringPool.GetString(933019));
                
                strbld.AppendLine(StringTable.StringPool.GetString(1419856));
                
                
                // Replace acts on everything appended so far, so it must follow the opening
                // fragments and precede the filters.
                if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey(StringTable.StringPool.GetString(29534)))
                {
                    strbld.Replace(StringTable.StringPool.GetString(1419913), StringTable.StringPool.GetString(1419950));
                }

                string compte;
                // Convert.ToInt32(null) returns 0, so an empty module selection takes the else
                // branch, like ModuleCode and Sig. Each branch also sets the local compte fragment
                // used later in the external-matching clause.
                if (Convert.ToInt32(moduleComboBox.SelectedValue) == 2)
                {
                    // The account name is passed through Api.UnquoteSql before being put into the
                    // SQL text.
                    strbld.AppendFormat(StringTable.StringPool.GetString(1420152), Api.UnquoteSql(accountNameBox.Text));
                    compte = StringTable.StringPool.GetString(171931);
                }
                else if (Convert.ToInt32(moduleComboBox.SelectedValue) == 3)
                {
                    strbld.AppendFormat(StringTable.StringPool.GetString(1420199), Api.UnquoteSql(accountNameBox.Text));
                    compte = StringTable.StringPool.GetString(171924);
                }
                else
                {
                    strbld.AppendFormat(StringTable.StringPool.GetString(1420246), Api.UnquoteSql(accountNameBox.Text));
                    compte = StringTable.StringPool.GetString(77018);
                }

                if (bookingEngine!=null)
                { 
                    // This extra clause is added only when the pooled PIEDS_C value is above zero.
                    // It combines three footer values with the current line's column.
                    if (Convert.ToInt64(bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26560)]) > 0)
                    {
                        strbld.AppendFormat(StringTable.StringPool.GetString(1420293),
                                                                                bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26547)]
                                                                            , bookingEngine.PIEDS_C[StringTable.StringPool.GetString(23601)]
                                                                            , bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26560)]
                                                                            , bookingEngine.LIGNES_C.Rows[currentIndex][StringTable.StringPool.GetString(27911)]
                                                  );
                    }
                }

                // A null or empty selection in either tree adds no filter.
                if (subjectTree.SelectedValue != null)
                {
                    if (subjectTree.SelectedValue.ToString() != "")
                    {
                        strbld.AppendFormat(StringTable.StringPool.GetString(1420511), subjectTree.SelectedValue);
                    }
                }

                if (categoryTree.SelectedValue != null)
                {
                    if (categoryTree.SelectedValue.ToString() != "")
                    {
                        strbld.AppendFormat(StringTable.StringPool.GetString(1420570), categoryTree.SelectedValue);
                    }
                }

                // Dates at or before 1900-01-01 count as unset.
                if (dateInput.Value > new DateTime(1900, 1, 1))
                {
                    strbld.AppendFormat(StringTable.StringPool.GetString(1420629), Api.DateTimeSqlString(dateInput.Value));
                }

                // The end date filters only when strictly between 1900-01-01 and 2999-12-31, so
                // either bound value leaves the query open-ended.
                if (dateLimitInput.Value > new DateTime(1900, 1, 1))
                {
                    if (dateLimitInput.Value < new DateTime(2999, 12, 31))
                    {
                        strbld.AppendFormat(StringTable.StringPool.GetString(1420680), Api.DateTimeSqlString(dateLimitInput.Value));
                    }
                }

                // A zero amount means no filter. InvariantCulture keeps the decimal separator a
                // period whatever the UI culture, so 12,5 in a French UI is written as 12.5.
                if (creditInput.Value != 0)
                {
                    strbld.AppendFormat(CultureInfo.InvariantCulture, StringTable.StringPool.GetString(1420731), creditInput.Value);
                }

                if (amountInput.Value != 0)
                {
                    strbld.AppendFormat(CultureInfo.InvariantCulture, StringTable.StringPool.GetString(1420772), amountInput.Value);
                }

                // Exactly one of the two fragments is appended, depending on the flag box.
                if (!flagCheckBox.Checked)
                {
                    strbld.Append(StringTable.StringPool.GetString(1420813));
                }
                else
                {
                    strbld.Append(StringTable.StringPool.GetString(1420850));
                }
                
                string str;
                // With an engine, the identifier is EngineIdentifier plus the line's pooled
                // column; otherwise it is accountCode.
                if (bookingEngine != null)
                {
                    str = bookingEngine.EngineIdentifier + bookingEngine.LIGNES_C.Rows[currentIndex][StringTable.StringPool.GetString(27911)].ToString();
                }
                else
                {
                    str = accountCode;
                }

                strbld.AppendFormat(StringTable.StringPool.GetString(1420903), Api.UnquoteSql(str));


                strbld.AppendLine(); //** Don't remove!**//
                
                strbld.Append(StringTable.StringPool.GetString(16911));

                if (bookingEngine != null)
                {
                    // A non-zero external matching value on the current line adds a clause
                    // combining it with the compte fragment, account name and line column.
                    long letteragE_EXTERNE = Convert.ToInt64(bookingEngine.LIGNES_C.Rows[currentIndex][StringTable.StringPool.GetString(27796)]);
                    if (letteragE_EXTERNE != 0)
                    {
                        strbld.AppendFormat(StringTable.StringPool.GetString(1421195), letteragE_EXTERNE, compte, Api.UnquoteSql(accountNameBox.Text), bookingEngine.LIGNES_C.Rows[currentIndex][StringTable.StringPool.GetString(27911)]);
                    }
                    // Runs after the following fragment has been appended, so this replacement
                    // also reaches text added in that later part.
                    strbld.Replace(StringTable.StringPool.GetString(178444), StringTable.StringPool.GetString(1421499));
                    
                }

                strbld.AppendLine(); //** Don't remove!**//
                strbld.Append(StringTable.StringPool.GetString(1421649));

                // Handlers receive the live builder before ToString, so anything they change in it
                // is in the returned query.
                OnReqSqlCreated(strbld);

                return strbld.ToString();
            }
        }

        /// <summary>
        /// Retourne le grid
        /// </summary>
        public RennoRio.GridPro.DataGridViewXPro Grid
        {
            // Exposes the matching grid control itself, not a copy of its data.
            get
            {
                return this.gridView;
            }
        }
    }
}

/*
 * Holds the settings of one grid column and converts it to and from a line-based text block. The
 * settings are four captions, alignment, width, level and department values, and data-source
 * options. Property-grid attributes describe how each setting is edited. ListColumnsToCtl wraps
 * each column's ToXml output in Column tags, and ListColumnsFromCtl reads those blocks back
 * through the string constructor, numbering the columns from 1. DefaultColumns builds preset
 * column lists. The Source, Formula and SourceReadOnly setters clear one another so that
 * SourceReadOnly is not kept alongside a source or formula.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Text;
using System.Windows.Forms;
using MercatorConverter;
using MercatorApi;
using RennoRio.MovableControls.Tools;
using DevComponents.DotNetBar;
using StringConverter = MercatorConverter.StringConverter;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// Represents a Column for FormBrowserGrid
    /// </summary>
    public class Column
    {
        // parameters from the parent
        internal int Index;

        // parameters for the object
        private string _textF = "Nouveau";
        private string _textN = "Nieuw";
        private string _textE = "New";
        private string _textD = "Neu";
        private string _inputMask = "";
        /// <summary>
        /// This initializer and the ones around it must stay equal to the matching DefaultValue
        /// attributes, because the property grid bolds values that differ from DefaultValue and
        /// uses it for Reset.
        /// </summary>
        private DataGridViewContentAlignment _alignment = DataGridViewContentAlignment.MiddleLeft;
        private string _dept = "";
        private string _dept2 = "";
        private bool _readOnly = false;
        private int _niveau = 0;
        private int _niveau2 = 0;
        /// <summary>
        /// Through the setters, a non-empty _sourceReadOnly excludes _source and _formula, while
        /// _source and _formula may both be set; ToString gives _formula priority, then
        /// _sourceReadOnly, then _source.
        /// </summary>
        private string _source = "";
        private string _sourceReadOnly = "";
        private string _formula = "";
        private string _sqlQuery = "";
        /// <summary>
        /// Width 75 is the default used when the parameterless constructor creates the column, and
        /// it matches the DefaultValue(75) attribute on Width.
        /// </summary>
        private int _width = 75;
        private bool _enterStop = false;

        #region constructor

        /// <summary>
        /// Create a new instance of Column
        /// </summary>
        public Column()
        {
        }

        /// <summary>
        /// Create a new instance of Column with the given properties
        /// </summary>
        /// <param name="alignment"></param>
        /// <param name="dept"></param>
        /// <param name="dept2"></param>
        /// <param name="textF"></param>
        /// <param name="textN"></param>
        /// <param name="textE"></param>
        /// <param name="textD"></param>
        /// <param name="inputMask"></param>
        /// <param name="niveau"></param>
        /// <param name="niveau2"></param>
        /// <param name="readOnly"></param>
        /// <param name="source"></param>
        /// <param name="formula"></param>
        /// <param name="sqlQuery"></param>
        /// <param name="width"></param>
        /// <param name="enterStop"></param>
        public Column(DataGridViewContentAlignment alignment, string dept, string dept2, string inputMask,
                      int niveau, int niveau2, bool readOnly, string source, string formula, string sqlQuery,
                      string textF, string textN, string textE, string textD, int width, bool enterStop)
        {
            // Fields are assigned directly, not through the setters, so null strings are stored as
            // given, a negative width is kept, and Source, Formula and SourceReadOnly may all be
            // non-empty together; Index stays 0 unless the caller sets it, as DefaultColumns does.
            this._alignment = alignment;
            this._dept = dept;
            this._dept2 = dept2;
            this._inputMask = inputMask;
            this._niveau = niveau;
            this._niveau2 = niveau2;
            this._readOnly = readOnly;
            this._source = source;
            this._formula = formula;
            this._sqlQuery = sqlQuery;
            this._textF = textF;
            this._textN = textN;
            this._textE = textE;
            this._textD = textD;
            this._width = width;
            this._enterStop = enterStop;
        }

        /// <summary>
        /// Create a new column from the xml description
        /// </summary>
        /// <param name="xmlstring"></param>
        /// <param name="index"></param>
        public Column(string xmlstring, int index)
        {
            // Each value is found by its key marker, which starts with a space and, for strings,
            // ends with an opening quote, and is read up to the next newline; there is no closing
            // quote, so a value containing a newline would be cut short.
            this._alignment = StringConverter.ToDataGridViewContentAlignment(Api.StrExtract(xmlstring, " Alignment = vbo.ContentAlignment.", "\n"));
            this._dept = Api.StrExtract(xmlstring, " Dept = \"", "\n");
            this._dept2 = Api.StrExtract(xmlstring, " Dept2 = \"", "\n");
            this._inputMask = Api.StrExtract(xmlstring, " InputMask = \"", "\n");
            this._niveau = StringConverter.ToInt(Api.StrExtract(xmlstring, " Niveau = ", "\n"));
            this._niveau2 = StringConverter.ToInt(Api.StrExtract(xmlstring, " Niveau2 = ", "\n"));
            // The ReadOnly flag is stored under the key ReadOnlyOld, the same key ToXml writes, so
            // both sides must be renamed together.
            this._readOnly = StringConverter.ToBoolean(Api.StrExtract(xmlstring, " ReadOnlyOld = ", "\n"));
            // This marker has no space between "=" and the quote, exactly as ToXml writes it;
            // adding a space on only one side makes Source read back empty.
            this._source = Api.StrExtract(xmlstring, " Source =\"", "\n");
            this._sourceReadOnly = Api.StrExtract(xmlstring, " SourceReadOnly = \"", "\n");
            this._formula = Api.StrExtract(xmlstring, " Formula = \"", "\n");
            this._sqlQuery = Api.StrExtract(xmlstring, " SqlQuery = \"", "\n");
            this._textF = Api.StrExtract(xmlstring, " TextF = \"", "\n");
            this._textN = Api.StrExtract(xmlstring, " TextN = \"", "\n");
            this._textE = Api.StrExtract(xmlstring, " TextE = \"", "\n");
            this._textD = Api.StrExtract(xmlstring, " TextD = \"", "\n");
            // Width is stored without the Math.Abs applied by the Width setter, so a negative
            // number in the text stays negative here.
            this._width = StringConverter.ToInt(Api.StrExtract(xmlstring, " Width = ", "\n"));
            this._enterStop = StringConverter.ToBoolean(Api.StrExtract(xmlstring, " EnterStop = ", "\n"));
            // ListColumnsFromCtl passes the 1-based position of the block, so the third Column
            // block gets Index 3.
            this.Index = index;
        }

        #endregion
        #region properties

        [DefaultValue("Nouveau"), Description("Text FR"), MovableControlsCategory("Appearance")]
        public string TextF
        {
            get { return _textF; }
            // Api.IsNull is given "" as the fallback, and the same pattern is repeated on every
            // string setter.
            set { _textF = Api.IsNull(value, ""); }
        }

        [DefaultValue("Nieuw"), Description("Text NL"), MovableControlsCategory("Appearance")]
        public string TextN
        {
            get { return _textN; }
            set { _textN = Api.IsNull(value, ""); }
        }

        [DefaultValue("New"), Description("Text EN"), MovableControlsCategory("Appearance")]
        public string TextE
        {
            get { return _textE; }
            set { _textE = Api.IsNull(value, ""); }
        }

        [DefaultValue("Neu"), Description("Text DE"), MovableControlsCategory("Appearance")]
        public string TextD
        {
            get { return _textD; }
            set { _textD = Api.IsNull(value, ""); }
        }

        [DefaultValue(""), MovableControlsCategory("Data")]
        public string InputMask
        {
            get { return _inputMask; }
            set { _inputMask = Api.IsNull(value, ""); }
        }

        [DefaultValue(DataGridViewContentAlignment.MiddleLeft), Description("Alignment"), MovableControlsCategory("Appearance")]
        public DataGridViewContentAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        [DefaultValue(false), Description("ReadOnly"), MovableControlsCategory("Behavior")]
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// PropertyIntegerEditor(0, 99) only describes the editor; the setter itself accepts any
        /// int without clamping.
        /// </summary>
        [DefaultValue(0), Description("Niveau Hide"), PropertyIntegerEditor(0, 99), MovableControlsCategory("Behavior")]
        public int Niveau
        {
            get { return _niveau; }
            set { _niveau = value; }
        }

        [DefaultValue(0), Description("Niveau Modify"), PropertyIntegerEditor(0, 99), MovableControlsCategory("Behavior")]
        public int Niveau2
        {
            get { return _niveau2; }
            set { _niveau2 = value; }
        }

        [DefaultValue(""), Description("Department Hide"), MovableControlsCategory("Behavior")]
        public string Dept
        {
            get { return _dept; }
            set { _dept = Api.IsNull(value, ""); }
        }

        [DefaultValue(""), Description("Department Modify"), MovableControlsCategory("Behavior")]
        public string Dept2
        {
            get { return _dept2; }
            set { _dept2 = Api.IsNull(value, ""); }
        }

        [MovableControlsCategory("Data")]
        [TypeConverter(typeof(PropertyGridFieldGridSourceConverter))]
        public string Source
        {
            get { return _source; }
            set
            {
                _source = Api.IsNull(value, "");
                // The test uses the incoming value, so assigning null or "" clears Source but
                // leaves SourceReadOnly untouched, while any non-empty value clears
                // SourceReadOnly.
                if (!String.IsNullOrEmpty(value))  _sourceReadOnly = "";
            }
        }

        [MovableControlsCategory("Data")]
        [TypeConverter(typeof(PropertyGridFieldGridSourceReadOnlyConverter))]
        public string SourceReadOnly
        {
            get { return _sourceReadOnly; }
            set
            {
                _sourceReadOnly = Api.IsNull(value, "");
                // Setting a non-empty SourceReadOnly clears both Source and Formula, the reverse
                // of their setters, which clear only SourceReadOnly.
                if (!String.IsNullOrEmpty(value))  { _source = ""; _formula = ""; }
            }
        }

        [DefaultValue(""), Description("Formula"), MovableControlsCategory("Data")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Formula
        {
            get { return _formula; }
            set
            {
                _formula = Api.IsNull(value, "");
                // Like Source, a non-empty Formula clears SourceReadOnly but leaves Source as it
                // is, so a column may hold both a formula and a source.
                if (!String.IsNullOrEmpty(value))  _sourceReadOnly = "";
            }
        }

        [DefaultValue(""), Description("SqlQuery"), MovableControlsCategory("Data")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string SqlQuery
        {
            get { return _sqlQuery; }
            set { _sqlQuery = Api.IsNull(value, ""); }
        }

        [DefaultValue(75), Description("Width"), MovableControlsCategory("Layout")]
        public int Width
        {
            get { return _width; }
            // Negative widths are turned positive, so -50 becomes 50; Math.Abs(int.MinValue)
            // throws OverflowException.
            set { _width = Math.Abs(value); }
        }

        [DefaultValue(false), Description("EnterStop"), MovableControlsCategory("Behavior")]
        public bool EnterStop
        {
            get { return _enterStop; }
            set { _enterStop = value; }
        }

        #endregion

        #region public functions

        /// <summary>
        /// Builds a label from the first non-empty of formula, read-only source and source,
        /// followed by the caption picked by Api.Iif_langue from Globals.Langue and the four texts
        /// in D, E, N, F order.
        /// </summary>
        public override string ToString()
        {
            // text
            string s_text = Api.Iif_langue(Globals.Langue, this._textD, this._textE, this._textN, this._textF).Trim();

            //source
            string s_source = "";
            if (!String.IsNullOrEmpty(_formula))
            {
                // A formula wins even when a source is also set, so Formula "A+B" gives
                // FORMULA("A+B").
                s_source = "FORMULA(\"" + _formula.Trim() + "\")";
            }
            else if (!String.IsNullOrEmpty(_sourceReadOnly))
            {
                // Every "=" is removed, not only a leading one, so "=NAME" gives NAME and "A=B"
                // gives AB.
                s_source = _sourceReadOnly.Trim().Replace("=", "");
            }
            else
            {
                // When no source of any kind is set, the placeholder comes from _Divers.Iif_langue
                // with three language texts.
                if (_source.Trim() == "") s_source = _Divers.Iif_langue(Globals.Langue, "New", "Nieuw", "Nouveau");
                else s_source = _source.Trim();
            }

            // Two spaces separate source and caption, and an empty caption adds nothing; Source
            // "PIECE" with caption "Date" gives "PIECE  Date".
            return (s_source + ((s_text != "") ? ("  " + s_text) : ""));

        }

        #endregion

        #region internal functions

        // format the record as xml
        internal string ToXml()
        {
            StringBuilder s = new StringBuilder();
            // Keys and markers here must match the string constructor one for one, and each line
            // ends with "\n", which the reader uses as the end of the value.
            s.Append(" Alignment = vbo.ContentAlignment." + StringConverter.FromDataGridViewContentAlignment(this._alignment) + "\n");
            // Dept, Dept2 and the four captions lose trailing spaces, while InputMask, Source,
            // SourceReadOnly, Formula and SqlQuery are written unchanged.
            s.Append(" Dept = \"" + this._dept.TrimEnd() + "\n");
            s.Append(" Dept2 = \"" + this._dept2.TrimEnd() + "\n");
            s.Append(" InputMask = \"" + this._inputMask + "\n");
            s.Append(" Niveau = " + StringConverter.FromInt(this._niveau) + "\n");
            s.Append(" Niveau2 = " + StringConverter.FromInt(this._niveau2) + "\n");
            s.Append(" ReadOnlyOld = " + StringConverter.FromBoolean(this._readOnly) + "\n");
            s.Append(" Source =\"" + this._source + "\n");
            s.Append(" SourceReadOnly = \"" + this._sourceReadOnly + "\n");
            s.Append(" Formula = \"" + this._formula + "\n");
            s.Append(" SqlQuery = \"" + this._sqlQuery + "\n");
            s.Append(" TextF = \"" + this._textF.TrimEnd() + "\n");
            s.Append(" TextN = \"" + this._textN.TrimEnd() + "\n");
            s.Append(" TextE = \"" + this._textE.TrimEnd() + "\n");
            s.Append(" TextD = \"" + this._textD.TrimEnd() + "\n");
            s.Append(" Width = " + StringConverter.FromInt(this._width) + "\n");
            s.Append(" EnterStop = " + StringConverter.FromBoolean(this._enterStop) + "\n");
            return s.ToString();
        }

        /// <summary>
        /// The fourth StrExtract argument is the counter i, starting at 1, and i is also passed as
        /// the new column's Index, so the list order and Index values agree.
        /// </summary>
        internal static List<Column> ListColumnsFromCtl(string string_from_ctl)
        {
            List<Column> list = new List<Column>();
            int i = 1;
            string s = Api.StrExtract(string_from_ctl, "\n<Column>\n", "</Column>\n", i);
            // Reading stops at the first i for which StrExtract returns an empty string, so input
            // without any Column block yields an empty list.
            while (s != "")
            {
                list.Add(new Column(s, i));
                i += 1;
                s = Api.StrExtract(string_from_ctl, "\n<Column>\n", "</Column>\n", i);
            }
            return list;
        }

        /// <summary>
        /// Each block uses the same opening and closing markers that ListColumnsFromCtl searches
        /// for; an empty list produces an empty string.
        /// </summary>
        internal static string ListColumnsToCtl(List<Column> columns)
        {
            StringBuilder s = new StringBuilder();
            foreach (Column c in columns)
            {
                // ToXml always ends with "\n", so the closing tag starts on its own line, as the
                // "</Column>\n" end marker expects.
                s.Append("\n<Column>\n" + c.ToXml() + "</Column>\n");
            }

            return s.ToString();
        }

        /// <summary>
        /// isCompta picks between two fixed sets; type and the options value only change the first
        /// set, and the second set always has the same 8 columns.
        /// </summary>
        internal static List<Column> DefaultColumns(bool isCompta, int type)
        {
            List<Column> result = new List<Column>();

            if (isCompta)
            {
                // Types 3 and 4 get an extra first column, so with type 3 the list has 9 columns
                // and with type 4 it has 10, before the optional last one.
                if (type == 3 || type == 4) result.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "select STATUS from LNK_PIECES where PIECE = @PIECE { and ARTICLE = @ARTICLE }", "", "", "", "", "", "", 40, true));
                result.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "PIECE", "", "", "Motif_lettrage", "Lettrage_reason", "Lettrageruecknahmegrund", "select NOM from PCS_TRS_CAUSE where CODE = @MOTIF_LETTRAGE and SENS_RAPPROCHEMENT = @IS_CREDIT", 90, true));
                    result.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "NO_ECR", "", "", "", "", "", "", 34, false));
                result.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, true, "Date_echeance", "", "", "Date_due", "Due_date", "Falligkeitsdatum", "libelle", 200, false));
                result.Add(new Column(DataGridViewContentAlignment.MiddleRight, "", "", "", 0, 0, false, "MONTANT_DEVISE", "", "", "CREDIT", "CREDIT", "CREDIT_Warefrom_Credit", "select CREDIT from TR_LNKPC where PIECE = @PIECE", 85, true));
                // Every type except 3 gets the DEVISE column, so a type such as 1 also ends with 9
                // columns: no leading column, 8 base columns and DEVISE.
                if (type != 3)
                    result.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "DEVISE", "", "", "", "", "", "", 40, false));
                // Add MOUVEMENT
                result.Add(new Column(DataGridViewContentAlignment.MiddleRight, "", "", "", 0, 0, false, "MOUVEMENT", "", "", "CREDIT_SALDO", "DEBIT_SALDO", "DEBIT_SALDO", "select case when CREDIT > DEBIT then case when CREDIT_SALDO > DEBIT_SALDO then '' else '(D)' end else case when CREDIT_SALDO > DEBIT_SALDO then '(C)' else '' end end from BAL_GENER_ANALY where GACOMPTE = @GACOMPTE", 80, true));
                result.Add(new Column(DataGridViewContentAlignment.MiddleRight, "", "", "", 0, 0, false, "NO_LETTR", "", "", "No_letterage", "Lettrage_No", "Buchstabennr", "select LETTRAGE from TR_LNKLETTRAGE where NO_LETTR = @NO_LETTR", 85, true));
                result.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "MODIFIE_USER", "", "", "", "", "", "", 34, false));
                result.Add(new Column(DataGridViewContentAlignment.MiddleCenter, "", "", "", 0, 0, false, "MODIFIE_DATE", "", "", "", "", "", "", 20, false));
                // One more column is appended last when Globals.OptionsValue contains
                // "GESTIONDECOMMISSIONLIGNE".
                if (Globals.OptionsValue.Contains("GESTIONDECOMMISSIONLIGNE"))
                    result.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "COMMISSIONER", "", "", "", "", "", "", 34, false));
            }
            else
            {
                // Niveau d'habilitation
                result.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "USERCONTROL", "", "", "USERCONTROL", "USERCONTROL", "USERCONTROL", "select CODUTIL_CONTROL_NIVEAUHABILITATION + '/' + cast(NIVEAUHABILITATION_CONTROL as varchar)  from lnk_securite1 where codutil = @CODUTIL", 90, true));
                result.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "NO_ECR", "", "", "", "", "", "", 34, false));
                // Nom du porteur
                result.Add(new Column(DataGridViewContentAlignment.MiddleLeft, "", "", "", 0, 0, false, "Nom_du_porteur", "", "", "Cardholder_name", "Cardholder_name", "Verklarungname", "libelle", 200, true));
                // SOLDE
                result.Add(new Column(DataGridViewContentAlignment.MiddleRight, "", "", "", 0, 0, false, "SOLDE", "", "", "SOLDE", "SOLDE", "SOLDE", "DNEUDL1(CONNEXION).TEXTO1", 85, true));
                // DEPENSES
                result.Add(new Column(DataGridViewContentAlignment.MiddleRight, "", "", "", 0, 0, false, "DEPENSES", "", "", "DEPENSES", "DEPENSES", "DEPENSES", "DEPENSES", 85, true));
                // Reste
                result.Add(new Column(DataGridViewContentAlignment.MiddleRight, "", "", "", 0, 0, false, "RESTE", "", "", "REST", "REST", "REST", "REST", 40, false));
                // Calcul
                result.Add(new Column(DataGridViewContentAlignment.MiddleRight, "", "", "", 0, 0, false, "Calcul", "", "", "CREDIT_SALDO", "DEBIT_SALDO", "DEBIT_SALDO", "select case when CREDIT > DEBIT then case when CREDIT_SALDO > DEBIT_SALDO then '' else '(D)' end else case when CREDIT_SALDO > DEBIT_SALDO then '(C)' else '' end end from BAL_GENER_ANALY where GACOMPTE = @GACOMPTE", 40, false));
                // Solde
                result.Add(new Column(DataGridViewContentAlignment.MiddleRight, "", "", "", 0, 0, true, "SoldeForce", "", "", "SoldeForce", "SoldeForce", "SoldeForce", "SoldeForce", 85, false));
            }

            // define index parameter
            int i = 1;
            // Indexes are numbered from 1 in list order, the same numbering ListColumnsFromCtl
            // uses, because the constructors used above leave Index at 0.
            foreach (Column c in result)
            {
                c.Index = i;
                i += 1;
            }

            return result;
        }

        #endregion

    }
}

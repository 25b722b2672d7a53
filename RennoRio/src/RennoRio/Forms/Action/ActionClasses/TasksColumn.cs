/*
 * Describes one column of a tasks list and converts lists of such columns to and from a flat text
 * format. Each column holds a label in four languages, an alignment, a width, visibility rules (a
 * minimum user level and a department) and a value source given either as an instruction or as an
 * SQL expression. ParseColumns splits the text into `<COLUMN ...</COLUMN>` blocks, and the string
 * constructor reads each `KEY="value"` pair from a block with StrExtract. Serialize and
 * SerializeColumns write the same keys and delimiters back, so the two directions round-trip.
 * ColumnIndex is not stored in the text and comes from the column's position when parsed or
 * created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using RennoRio.MovableControls.Tools;
using DevComponents.DotNetBar;

namespace RennoRio.Forms.Action.ActionClasses
{
    /// <summary>
    /// Specify a column of the tasks list
    /// </summary>
    public class TasksColumn
    {

        /// <summary>
        /// Starts at the enum's zero value; the XML constructor replaces it through getAlignment.
        /// </summary>
        private eStyleTextAlignment _alignment = 0;
        private int _niveau = 0;
        /// <summary>
        /// These label defaults apply only to the parameterless constructor; the other two
        /// constructors overwrite every label.
        /// </summary>
        private string _textf = "Nouveau";
        private string _textn = "Nieuw";
        private string _texte = "New";
        private string _textd = "Gruppe";
        private string _dept = "";
        private string _inputmask = "";
        private string _source = "";
        /// <summary>
        /// Through the Source and SqlExpr setters, at most one of _source and _sqlexpr is
        /// non-empty. The constructors assign both fields directly, so that rule holds only for
        /// values set through the properties.
        /// </summary>
        private string _sqlexpr = "";
        private int _width = 75;
        /// <summary>
        /// One-based position of the column in its list, set by the XML constructor and by
        /// CreateDefaultColumns. The settings constructor leaves it at 0, and Serialize never
        /// writes it.
        /// </summary>
        internal int ColumnIndex = 0;
        /// <summary>
        /// Default constructor
        /// </summary>
        public TasksColumn()
        {
        }

        /// <summary>
        /// Creates a column with the given settings
        /// </summary>
        /// <param name="alignment">Column alignment</param>
        /// <param name="dept">Department hide</param>
        /// <param name="inputMask">String format to be used</param>
        /// <param name="niveau">Niveau</param>
        /// <param name="source">Instruction that generates tasks values</param>
        /// <param name="textF">Column label in French</param>
        /// <param name="textN">Column label in Dutch</param>
        /// <param name="textE">Column label in English</param>
        /// <param name="textD">Column label in German</param>
        /// <param name="width">Column width in pixels</param>
        public TasksColumn(eStyleTextAlignment alignment, string dept, string inputMask, int niveau, string source,
            string textF, string textN, string textE, string textD, int width)
        {
            // Values are stored exactly as passed, with none of the null-to-empty coercion the
            // property setters apply, and _sqlexpr keeps its empty default.
            this._alignment = alignment;
            this._dept = dept;
            this._inputmask = inputMask;
            this._niveau = niveau;
            this._source = source;
            this._textf = textF;
            this._textn = textN;
            this._texte = textE;
            this._textd = textD;
            this._width = width;
        }

        /// <summary>
        /// Creates a column from its serialized definition
        /// </summary>
        /// <param name="xmlstring">Serialized column definition</param>
        /// <param name="index">Column index</param>
        public TasksColumn(string xmlstring, int index)
        {
            // Each value is the text between `KEY="` and the next quote. Alignment goes through
            // getAlignment, so an empty or unknown name becomes Near; NIVEAU and WIDTH are
            // converted with ToInt.
            this._alignment =
                getAlignment(MercatorApi.Api.StrExtract(xmlstring, "ALIGNMENT=\"", "\""));
            this._dept =
                MercatorApi.Api.StrExtract(xmlstring, "DEPT=\"", "\"");
            this._inputmask
                = MercatorApi.Api.StrExtract(xmlstring, "INPUT=\"", "\"");
            this._niveau =
                MercatorConverter.StringConverter.ToInt(
                    MercatorApi.Api.StrExtract(xmlstring, "NIVEAU=\"", "\"")
                );
            this._source =
                MercatorApi.Api.StrExtract(xmlstring, "SOURCE=\"", "\"");
            this._sqlexpr =
                MercatorApi.Api.StrExtract(xmlstring, "SQLEXPR=\"", "\"");
            this._textf =
                MercatorApi.Api.StrExtract(xmlstring, "TEXTF=\"", "\"");
            this._textn =
                MercatorApi.Api.StrExtract(xmlstring, "TEXTN=\"", "\"");
            this._texte =
                MercatorApi.Api.StrExtract(xmlstring, "TEXTE=\"", "\"");
            this._textd =
                MercatorApi.Api.StrExtract(xmlstring, "TEXTD=\"", "\"");
            this._width = 
                MercatorConverter.StringConverter.ToInt(
                    MercatorApi.Api.StrExtract(xmlstring, "WIDTH=\"", "\"")
                );
            // ParseColumns passes the same occurrence number it used to find this block, so
            // indices run 1, 2, 3… in text order.
            ColumnIndex = index;
        }

        /// <summary>
        /// Text in French
        /// </summary>
        [DefaultValue("Nouveau")]
        [MovableControlsCategory("Appearance")]
        [Description("Text FR")]
        public string TextF
        {
            get
            {
                return _textf;
            }
            set
            {
                // A null value is replaced by the empty string, which keeps the field usable by
                // the Trim and TrimEnd calls in ToString and Serialize; the other string setters
                // do the same.
                _textf = MercatorApi.Api.IsNull(value, "");
            }
        }

        /// <summary>
        /// Text in Dutch
        /// </summary>
        [MovableControlsCategory("Appearance")]
        [Description("Text NL")]
        [DefaultValue("Nieuw")]
        public string TextN
        {
            get
            {
                return _textn;
            }
            set
            {
                _textn = MercatorApi.Api.IsNull(value, "");
            }
        }

        /// <summary>
        /// Text in English
        /// </summary>
        [DefaultValue("New")]
        [MovableControlsCategory("Appearance")]
        [Description("Text EN")]
        public string TextE
        {
            get
            {
                return _texte;
            }
            set
            {
                _texte = MercatorApi.Api.IsNull(value, "");
            }
        }

        /// <summary>
        /// Text in German
        /// </summary>
        [DefaultValue("Neu")]
        [MovableControlsCategory("Appearance")]
        [Description("Text DE")]       
        public string TextD
        {
            get
            {
                return _textd;
            }
            set
            {
                _textd = MercatorApi.Api.IsNull(value, "");
            }
        }

        /// <summary>
        /// String format to be used for display purpose
        /// </summary>
        [DefaultValue("")]
        [MovableControlsCategory("Data")]
        public string InputMask
        {
            get
            {
                return this._inputmask;
            }
            set
            {
                this._inputmask = MercatorApi.Api.IsNull(value, "");
            }
        }

        /// <summary>
        /// eStyleTextAlignment specifying column alignment
        /// </summary>
        [MovableControlsCategory("Appearance")]
        [DefaultValue(eStyleTextAlignment.Near)]
        [Description("Alignment")]
        public eStyleTextAlignment Alignment
        {
            get
            {
                return this._alignment;
            }
            set
            {
                // Any enum value is accepted; Serialize writes it by name and getAlignment reads
                // it back by exact name.
                this._alignment = value;
            }
        }

        /// <summary>
        /// Column niveau
        /// </summary>
        [MovableControlsCategory("Behavior")]
        [DefaultValue(0)]
        [Description("Niveau Hide")]
        [PropertyIntegerEditor(0, 99)]
        public int Niveau
        {
            get
            {
                return this._niveau;
            }
            set
            {
                // The setter stores any integer; the 0 to 99 range is declared only on the editor
                // attribute.
                this._niveau = value;
            }
        }

        /// <summary>
        /// Column department
        /// </summary>
        [MovableControlsCategory("Behavior")]
        [DefaultValue("")]
        [Description("Department Hide")]
        public string Dept
        {
            get
            {
                return this._dept;
            }
            set
            {
                this._dept = MercatorApi.Api.IsNull(value, "");
            }
        }

        /// <summary>
        /// Instruction that generates the column values
        /// </summary>
        [TypeConverter(typeof(TasksColumnSourceSourceConverter))]
        [MovableControlsCategory("Data")]
        public string Source
        {
            get
            {
                return this._source;
            }
            set
            {
                // Setting a non-empty Source clears SqlExpr, so the column has a single value
                // source. For example, with SqlExpr "SUM(x)", setting Source to "u.NOMUSER"
                // empties SqlExpr. A null or empty value leaves SqlExpr unchanged.
                this._source = MercatorApi.Api.IsNull(value,"");
                if (!String.IsNullOrEmpty(value))
                {
                    if (!String.IsNullOrEmpty(this._sqlexpr) )
                    {
                        this._sqlexpr = "";
                    }
                }
            }
        }

        /// <summary>
        /// SQL expression used as source
        /// </summary>
        [DefaultValue("")]
        [Description("SQL Expression used as source")]
        [MovableControlsCategory("Data")]
        public string SqlExpr
        {
            get
            {
                return this._sqlexpr;
            }
            set
            {
                this._sqlexpr = MercatorApi.Api.IsNull(value, "");
                // Mirrors the Source setter: a non-empty SQL expression clears Source, while null
                // or empty leaves Source unchanged.
                if (!String.IsNullOrEmpty(value))
                {
                    if (!String.IsNullOrEmpty(this._source))
                    {
                        this._source = "";
                    }
                }
            }
        }

        /// <summary>
        /// Column width in pixels
        /// </summary>
        [MovableControlsCategory("Layout")]
        [DefaultValue(75)]
        [Description("Width")]
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                // Negative widths are stored as positive, so -50 becomes 50. Math.Abs throws
                // OverflowException for int.MinValue.
                this._width = Math.Abs(value);
            }
        }

        /// <summary>
        /// Evaluate if current user is able to view this column
        /// </summary>
        /// <returns>true if user niveau reaches the column niveau and the column department is visible to the user</returns>
        internal bool IsVisibleToCurrentUser()
        {
            // Both checks must pass: the user's NIVUSER level must be at least the column's level,
            // and then IsDeptVisible decides for the user's NWORK against _dept. With NIVUSER 5, a
            // column at level 3 goes on to the department check, while one at level 7 returns
            // false at once. A column at the default level 0 passes the level check for any
            // non-negative user level.
            if (Convert.ToInt32(Globals.CurrentUser["NIVUSER"]) >= this._niveau)
            {
                return MercatorController.General.IsDeptVisible( Globals.CurrentUser["NWORK"].ToString(),  _dept);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Retrive eStyleTextAlignment value
        /// </summary>
        /// <param name="align">a string</param>
        /// <returns>A eStyleTextAlignment</returns>
        private eStyleTextAlignment getAlignment(string align)
        {
            // An empty name maps to Near without scanning the enum.
            if (align == "")
            {
                return eStyleTextAlignment.Near;
            }
            else
            {
                // Matching is an exact, case-sensitive comparison with each enum name, which is
                // the form Serialize writes. Any other string falls through to Near.
                foreach (eStyleTextAlignment alignment in Enum.GetValues(typeof(eStyleTextAlignment)))
                {
                    if (alignment.ToString() == align)
                        return alignment;
                }
                return eStyleTextAlignment.Near;
            }
        }

        public override string ToString()
        {
            // Picks the label for the current language; the arguments are passed in the order
            // German, English, Dutch, French.
            String header = MercatorApi.Api.Iif_langue(Globals.Langue, _textd, _texte, _textn, _textf).Trim();

                String content ="";
                // An SQL expression takes priority over Source and is shown in parentheses. With
                // SqlExpr "SUM(x)" and header "Total", the result is " ( SUM(x) )  : Total". A
                // column with neither gives the localized word for "new".
                if (!String.IsNullOrEmpty(this._sqlexpr))
                {
                    content = " ( " + this._sqlexpr.Trim() + " ) ";
                }
                else if (this._source.Trim() == "" )
                {
                    content = _Divers.Iif_langue(Globals.Langue, "New", "Nieuw", "Nouveau");
                }
                else
                {
                    content = this._source.Trim();
                }
               // The " : header" suffix is added only when the chosen label is non-empty after
               // trimming.
               return   content +  ( header != "" ?  " : " + header : "");
        }

        /// <summary>
        /// Retrive the serialized definition of this column
        /// </summary>
        /// <returns>A XML string</returns>
        internal string Serialize()
        {
            StringBuilder sb = new StringBuilder();
            // Pairs are concatenated with no separator between them. This works because the XML
            // constructor finds each value by its `KEY="` prefix. Labels and Dept lose trailing
            // spaces, while input mask, source and SQL expression are written unchanged.
            sb.Append("ALIGNMENT=\"" + this._alignment.ToString() + "\"")
            .Append("DEPT=\"" + this._dept.TrimEnd() + "\"")
            .Append("INPUT=\"" + this._inputmask + "\"")
            .Append("NIVEAU=\"" + MercatorConverter.StringConverter.FromInt(this._niveau) + "\"")
            .Append("SOURCE=\"" + this._source + "\"")
            .Append("SQLEXPR=\"" + this._sqlexpr + "\"")
            .Append("TEXTF=\"" + this._textf.TrimEnd() + "\"")
            .Append("TEXTN=\"" + this._textn.TrimEnd() + "\"")
            .Append("TEXTE=\"" + this._texte.TrimEnd() + "\"")
            .Append("TEXTD=\"" + this._textd.TrimEnd() + "\"")
            .Append("WIDTH=\"" + MercatorConverter.StringConverter.FromInt(this._width) + "\"");
            return sb.ToString();
        }

        /// <summary>
        /// Retrieve a list of TasksColumn from the Xml
        /// </summary>
        /// <param name="col_config">Serialized list of columns</param>
        /// <returns>A list of TaskColumn</returns>
        internal static List<TasksColumn> ParseColumns(string col_config)
        {
            List<TasksColumn> result = new List<TasksColumn>();
            // index serves both as the occurrence number passed to StrExtract and as the
            // ColumnIndex of the resulting column.
            int index = 1;
            string extract = MercatorApi.Api.StrExtract(col_config, "<COLUMN ", "</COLUMN>" , index);
            // Parsing stops at the first occurrence for which StrExtract returns an empty string,
            // so text with no `<COLUMN ` block yields an empty list.
            while (extract != "")
            {
                result.Add(new TasksColumn(extract, index));
                index++;
                extract = MercatorApi.Api.StrExtract(col_config, "<COLUMN ", "</COLUMN>" , index);
            }      
            return result;
        }
        /// <summary>
        /// Write a list of TasksColumn
        /// </summary>
        /// <param name="col_list">A list of TaskColumn</param>
        /// <returns>Serialized list of columns</returns>
        internal static string SerializeColumns(List<TasksColumn> col_list)
        {
            StringBuilder sb = new StringBuilder();
            foreach (TasksColumn col in col_list)
            {
                // Wraps each column in the same delimiters ParseColumns searches for. List order
                // is kept, so parsing the result assigns the same one-based indices.
                sb.Append("<COLUMN " + col.Serialize() + "</COLUMN>");
            }
            return sb.ToString();
        }

        internal static List<TasksColumn> CreateDefaultColumns()
        {
            List<TasksColumn> cols = new List<TasksColumn>();
            // Five columns, all reading u.NOMUSER at level 0 with no department, left-aligned,
            // with widths 200, 90, 90, 150 and 250.
            cols.Add(new TasksColumn(eStyleTextAlignment.Near, "", "", 0, "u.NOMUSER" , "Réf", "Ref", "Ref", "Ref" ,  200));
            cols.Add(new TasksColumn(eStyleTextAlignment.Near, "", "", 0, "u.NOMUSER", "Date create", "Datum create", "Date create", "Date create",90));
            cols.Add(new TasksColumn(eStyleTextAlignment.Near, "", "", 0, "u.NOMUSER", "Date realize", "Datum Real", "Date realiz", "Datum real",90));
            cols.Add(new TasksColumn(eStyleTextAlignment.Near, "", "", 0, "u.NOMUSER", "Assignee", "Gebruiker", "Assignee", "Assignee",150));
            cols.Add(new TasksColumn(eStyleTextAlignment.Near, "", "", 0, "u.NOMUSER", "Log user", "login", "Log user","Neuer Einstieg",250));
            // Numbers the defaults 1 to 5, matching the indices ParseColumns would give them after
            // a serialize and parse round trip.
            int index = 1;
            foreach (TasksColumn col in cols)
            {
                col.ColumnIndex = index;
                index++;
            }

            return cols;
            
        }
    }
}

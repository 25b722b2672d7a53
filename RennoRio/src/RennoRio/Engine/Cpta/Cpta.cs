/*
 * Reads field metadata for the PIEDS, LIGNES and analytic LIGNES sets from one batched query and
 * keeps it both as dictionaries and as ready-made select column lists. It also resolves two source
 * tables and a parameter label map, either from globals or from an external database. The
 * constructor fills the field maps, the code values and maxTextLength, so it must run before
 * anything reads them. LoadTables holds a working DataSet under fixed table names, which
 * LignesTable and LignesAnaTable read back. ImportLinesFromDataSet copies line rows and their
 * analytic rows into a BookingEngine with fresh references, and ImportLinesFromBooking feeds it
 * from another stored booking.
 */
#pragma warning disable 0168, 0219, 0114
using MercatorApi;
using MercatorController;
using RennoRio.Engine.Cpta.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Linq;
using System.Text;
using System.Management;

namespace RennoRio.Engine.Cpta
{
    public class Cpta
    {
        #region  private


        #region  const
        #endregion

        #region  var
        #endregion

        #region  struct
        #endregion

        #region  enum
        #endregion

        #region  properties
        /// <summary>
        /// Keyed by the trimmed, upper-cased field name; each descriptor keeps the original-case
        /// name and its table. Filled from result set 0.
        /// </summary>
        private Dictionary<string, FieldDescriptor> _fieldListPieds;
        private Dictionary<string, FieldDescriptor> _fieldListLignes;
        private Dictionary<string, FieldDescriptor> _fieldListLignesAna;
        /// <summary>
        /// Comma-separated select column lists built alongside each dictionary; "NULL" when the
        /// result set had no rows. They stay null when the query returns no DataSet, and the
        /// analytic list also stays null without "C_" options.
        /// </summary>
        private string _fieldsListPiedsForSelectRtrim;
        private string _fieldsListLignesForSelectRtrim;
        private string _fieldsListLignesAnaForSelectRtrim;
        #endregion

        #region  constructor
        #endregion

        #region  fonctions
        #endregion


        #endregion

        #region  public
        #region  const
        #endregion

        #region  var
        #endregion

        #region  struct
        #endregion

        #region  enum
        #endregion

        #region  properties
        public Dictionary<string, FieldDescriptor> FieldListPieds => _fieldListPieds;

        public Dictionary<string, FieldDescriptor> FieldListLignes => _fieldListLignes; 

        public Dictionary<string, FieldDescriptor> FieldListLignesAna => _fieldListLignesAna; 

        public string FieldsListPiedsForSelectRtrim => _fieldsListPiedsForSelectRtrim;

        public string FieldsListLignesForSelectRtrim => _fieldsListLignesForSelectRtrim;

        public string FieldsListLignesAnaForSelectRtrim => _fieldsListLignesAnaForSelectRtrim;

        public string ExternalDb => externalDb;



        #endregion

        #region  constructor

        /// <summary>
        /// Builds one batch query and reads its result sets by position: 0 to 2 hold field rows, 3
        /// to 5 single code values, and 6 to 8 the external source tables and parameters. If
        /// Api.Zselect returns null, every field filled here stays unset.
        /// </summary>
        public Cpta(string externalDb)
        {
            this.externalDb = externalDb;
            string query = "select CZ_TABLE as [CHAMP_TABLE], CZ_CHAMP as [CHAMPS], isnull(CZ_TYPE,9) as [TYP_POS], CZ_CHAMP_SHOW as [TYP_DIS] from vq_describ ";
            string dbPrefix;
            // With "C_" in the options, only the listed tables are described; otherwise no table
            // filter is added.
            if (Globals.OptionsValue.Contains("C_"))
                dbPrefix = " where CZ_TABLE in ('PIEDS_C','LIGNES_C','LIGNES_C_ANA','JOURNA_C','REGLEM_C','REGLEMPAR') ";
            else
                dbPrefix = " ";
            // The second format argument becomes @Prefix: with externalDb "" it is the SQL literal
            // '', otherwise externalDb is inserted as SQL text. With "C_" options a row passes the
            // bracket when @ExternalDb is non-empty or its table name ends in "_C".
            query = string.Format(query + dbPrefix + " and (@ExternalDb!=''"
                + (Globals.OptionsValue.Contains("C_") ? " or right(CZ_TABLE,2)='_C'" : " ") + ") select @ExternalDb=isnull(@ExternalDb,'') select @Prefix={1} select EX_CLE_W=@Prefix, EX_DBCLI=@ExternalDb", externalDb, externalDb == "" ? "''" : externalDb);

            // externalDb is concatenated directly before CONVENTI and CLEREF, so it must already
            // carry whatever separator those names need.
            if (externalDb != "")
            {
                query += string.Format(
                    "  select CO_EXERCICE from {0}CONVENTI where CO_NORIA={0}CLEREF.CO_NORIA and CO_TRANSFDEV=0  and CO_AUTOEVNT=0", externalDb);
                query += string.Format(
                    "  select CO_PERIODE_DEFAUT from {0}CLEREF", externalDb);
            }
            
            // Every table below is taken by index, so the number and order of SELECTs in this
            // batch must stay in step with those indexes.
            DataSet ds =  Api.Zselect(Globals.RepDataValue, query);

            if (ds != null)
            {
                #region PIEDS
                _fieldListPieds = new Dictionary<string, FieldDescriptor>();
                var fieldListPiedsForSelectRtrim = new StringBuilder();
                // Two rows whose names match after trimming and upper-casing make Dictionary.Add
                // throw ArgumentException.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string fieldName = dr["CHAMPS"].ToString().Trim().ToUpper();
                    int posType = Convert.ToInt32(dr["TYP_POS"]);
                    _fieldListPieds.Add(fieldName,
                        new FieldDescriptor(Convert.ToInt32(dr["TYP_DIS"]), posType, dr["CHAMPS"].ToString().Trim(),
                            dr["CHAMP_TABLE"].ToString().Trim()));
                    // Type 175 fields go into the list unchanged; any other type is wrapped in
                    // RTRIM. Example: CHAMPS "ref " with type 56 appends "RTRIM (['REF']), ".
                    if (posType == 175)
                        fieldListPiedsForSelectRtrim.AppendFormat("['{0}'], ", fieldName);
                    else
                        fieldListPiedsForSelectRtrim.AppendFormat("RTRIM (['{0}']), ", fieldName);
                }
                if (fieldListPiedsForSelectRtrim.Length > 0)
                {
                    // Shortens the text by one character, the space that ends the last appended
                    // entry.
                    fieldListPiedsForSelectRtrim.Length -= 1;
                    _fieldsListPiedsForSelectRtrim = fieldListPiedsForSelectRtrim.ToString();
                }
                else
                    _fieldsListPiedsForSelectRtrim = "NULL";
                #endregion
                #region LIGNES
                _fieldListLignes = new Dictionary<string, FieldDescriptor>();
                var fieldListLignesForSelectRtrim = new StringBuilder();
                foreach (DataRow dr in ds.Tables[1].Rows)
                {
                    string fieldName = dr["CHAMPS"].ToString().Trim().ToUpper();
                    // maxTextLength takes the TYP_DIS of the CO_NORIA line field and stays 0
                    // without such a row; it caps CONTREPARTIE in ImportLinesFromDataSet.
                    if (fieldName == "CO_NORIA")
                    {
                        maxTextLength = Convert.ToInt32(dr["TYP_DIS"]);
                    }
                    int posType = Convert.ToInt32(dr["TYP_POS"]);
                    _fieldListLignes.Add(fieldName,
                        new FieldDescriptor(Convert.ToInt32(dr["TYP_DIS"]), posType, dr["CHAMPS"].ToString().Trim(),
                            dr["CHAMP_TABLE"].ToString().Trim()));
                    if (posType == 175)
                        fieldListLignesForSelectRtrim.AppendFormat("['{0}'], ", fieldName);
                    else
                        fieldListLignesForSelectRtrim.AppendFormat("RTRIM (['{0}']), ", fieldName);
                }

                // Makes sure CONTREPARTIE is in the line map and select list even when the
                // describe view lacks it. It gets display 1, type 104 and no table, because
                // ImportLinesFromDataSet writes this column.
                if (!_fieldListLignes.ContainsKey("CONTREPARTIE"))
                {
                    _fieldListLignes.Add("CONTREPARTIE",
                        new FieldDescriptor(1, 104, "CONTREPARTIE", null));
                    fieldListLignesForSelectRtrim.AppendFormat("RTRIM (['{0}']), ", "CONTREPARTIE");
                }

                if (fieldListLignesForSelectRtrim.Length > 0)
                {
                    fieldListLignesForSelectRtrim.Length -= 1;
                    _fieldsListLignesForSelectRtrim = fieldListLignesForSelectRtrim.ToString();
                }
                else
                    _fieldsListLignesForSelectRtrim = "NULL";
                #endregion

                // Analytic fields are read only with "C_" options; otherwise Tables[2] is not
                // touched and _fieldListLignesAna stays null.
                if (Globals.OptionsValue.Contains("C_"))
                {
                    #region LIGNES_ANA
                    _fieldListLignesAna = new Dictionary<string, FieldDescriptor>();
                    var fieldListLignesAnaForSelectRtrim = new StringBuilder();
                    foreach (DataRow dr in ds.Tables[2].Rows)
                    {
                        string fieldName = dr["CHAMPS"].ToString().Trim().ToUpper();
                        int posType = Convert.ToInt32(dr["TYP_POS"]);
                        _fieldListLignesAna.Add(fieldName,
                            new FieldDescriptor(Convert.ToInt32(dr["TYP_DIS"]), posType, dr["CHAMPS"].ToString().Trim(),
                                dr["CHAMP_TABLE"].ToString().Trim()));
                        if (posType == 175)
                            fieldListLignesAnaForSelectRtrim.AppendFormat("['{0}'], ", fieldName);
                        else
                            fieldListLignesAnaForSelectRtrim.AppendFormat("RTRIM (['{0}']), ", fieldName);
                    }

                    if (fieldListLignesAnaForSelectRtrim.Length > 0)
                    {
                        fieldListLignesAnaForSelectRtrim.Length -= 1;
                        _fieldsListLignesAnaForSelectRtrim = fieldListLignesAnaForSelectRtrim.ToString();
                    }
                    else
                        _fieldsListLignesAnaForSelectRtrim = "NULL";
                    #endregion
                }

                // Each value is the first cell of its result set; Rows[0] throws if that set is
                // empty.
                piedsCodeValue = ds.Tables[3].Rows[0][0].ToString();
                ligneCodeValue = ds.Tables[4].Rows[0][0].ToString();

                if (Globals.OptionsValue.Contains("C_"))
                {
                    anaCodeValue = ds.Tables[5].Rows[0][0].ToString();
                }

                // With no external database these are shared references to the global objects, so
                // changes through them reach the globals.
                if (externalDb == "")
                {
                    lignesSourceTable = Globals.CptaExercicesTable;
                    lignesAnaSourceTable = Globals.CptaPeriodesTable;
                    externalLabels = Globals.ParamsMap;
                }
                else
                {
                    lignesSourceTable = ds.Tables[6];
                    lignesAnaSourceTable = ds.Tables[7];
                    externalLabels = new SmartDictionary<string, string>("CERTIF");
                    // The first value seen for each PP_PARAMETRE wins and later duplicates are
                    // dropped; values lose only trailing spaces.
                    foreach (DataRow dr in ds.Tables[8].Rows)
                    {
                        var paramName = dr["PP_PARAMETRE"].ToString();
                        if (!externalLabels.ContainsKey(paramName))
                        {
                            externalLabels.Add(paramName,
                                dr["PP_VALEUR"].ToString().TrimEnd());
                        }
                    }

                    // Names that must exist in the external label map. Any not loaded from the
                    // external database fall back to the global value, or "" when the global map
                    // lacks it too. Repeated names are harmless because of the ContainsKey check.
                    var listeParam = new[]
                    {
                        "PP_CRLOCIMG",
                        "PP_CRGLOIMG",
                        "PP_FELOCIMG",
                        "PP_FEGLOIMG",
                        "PP_ICFOOTTEXT",
                        "PP_AC_IMPSIGN",
                        "PP_JNLOGIN",
                        "PP_JNPASSWD",
                        "PP_SMTPPORT",
                        "PP_CRLOCNPRTY",
                        "PP_CRGLOPRVLG",
                        "PP_CRLOCNPRTY",
                        "PP_CRGLOPRVLG",
                        "PP_FELOCNPRTY",
                        "PP_FEGLOPRVLG",
                        "PP_FELOCNPRTY",
                        "PP_FEGLOPRVLG",
                   };

                    foreach (var aParam in listeParam)
                    {
                        if (!externalLabels.ContainsKey(aParam))
                        {
                            externalLabels.Add(aParam,
                                Globals.ParamsMap.ContainsKey(aParam)
                                    ? Globals.ParamsMap[aParam]
                                    : "");
                        }
                    }
                }
            }
        }



        #endregion

        #endregion

        #region  internal

        #region  const

        internal Dictionary<string, StringTable.JobRecord> entriesByKey = new Dictionary<string, StringTable.JobRecord>();

        #endregion

        #region  var

        /// <summary>
        /// Set only by the constructor, from globals or from the external result sets.
        /// </summary>
        internal DataTable lignesSourceTable;
        internal DataTable lignesAnaSourceTable;
        internal IDictionary<string, string> externalLabels;
        internal int maxTextLength;

        #endregion

        #region  struct
        #endregion

        #region  enum
        #endregion

        #region  properties

        /// <summary>
        /// Returns null rather than throwing when LoadTables has not run or the named table is
        /// absent.
        /// </summary>
        internal DataTable LignesTable => _workingDs == null || !_workingDs.Tables.Contains("VQ_LIGNES") ? null : _workingDs.Tables["VQ_LIGNES"];

        internal DataTable LignesAnaTable => _workingDs == null || !_workingDs.Tables.Contains("VQ_APPLI") ? null : _workingDs.Tables["VQ_APPLI"];

        internal DataSet LoadedDataSet
        {
            get { return _workingDs; }
        }

        /// <summary>
        /// The co_noria passed to the last LoadTables call, or 0 before any call.
        /// </summary>
        internal int DataSetMode
        {
            get { return _workingCoNoria; }
        }
        #endregion

        #region  constructor
        /// <summary>
        /// Replaces any earlier working DataSet. Tables are renamed in place, and a table already
        /// owned by another DataSet makes Tables.Add throw. dtAppli may be null, and LignesAnaTable
        /// then returns null.
        /// </summary>
        internal void LoadTables(DataTable dtConv, DataTable dtAppli, int co_noria)
        {
            _workingDs = new DataSet();
            dtConv.TableName = "VQ_LIGNES";
            _workingDs.Tables.Add(dtConv);
            if (dtAppli != null)
            {
                dtAppli.TableName = "VQ_APPLI";
                _workingDs.Tables.Add(dtAppli);
            }
            _workingCoNoria = co_noria;
        }
        #endregion

        #region  fonctions
        #region  Fonctions de manipulation des lignes

        /// <summary>
        /// Copies each VQ_LIGNES row into engine.LIGNES_C under a new REF_LIGNES. It then copies
        /// the matching VQ_APPLI rows into LIGNES_C_ANA, linked to the new references. isTotRow
        /// reverses the copied entries, position and currentRow place them, and UpdateAmounts runs
        /// at the end.
        /// </summary>
        internal void ImportLinesFromDataSet(BookingEngine engine, DataSet ds, bool isTotRow, int position, DataRow currentRow)
        {
            var refLignesC = new Dictionary<string, string>();
            var i = 0;
            foreach (DataRow dr in ds.Tables["VQ_LIGNES"].Rows)
            {
                DataRow newrow = engine.LIGNES_C.NewRow();
                Api.DataRowMerge(newrow, dr);
                // Each copied line gets a new identifier. The old-to-new pair is kept so analytic
                // rows can follow their line, and a repeated source REF_LIGNES makes Add throw.
                newrow["REF_LIGNES"] = Api.Ident();

                refLignesC.Add(dr["REF_LIGNES"].ToString(), newrow["REF_LIGNES"].ToString());

                newrow["REF_PIECE"] = engine.PIEDS_C["REF_PIECE"];

                newrow["RESTE_A_PAYER"] = false;
                // For total rows, type 3 negates the amount, while every other type keeps the
                // amount and flips SENSLIGNE instead.
                int sign = 1;
                if (isTotRow)
                {
                    if (engine.Type == 3)
                        sign = -1;
                }

                // Rounded to the foot's DECFIN decimals: with isTotRow, Type 3, amount 10.456 and
                // DECFIN 2, the result is -10.46.
                newrow["MT_TTCDEV_LIG"] = Math.Round(sign*Api.ConvertToDouble(newrow["MT_TTCDEV_LIG"]),
                    Convert.ToInt32(engine.PIEDS_C["DECFIN"]));
                newrow["COEFF"] = 0;
                newrow["MODIF"] = 0;
                newrow["NO_REPART"] = 0;
                // Optional columns are written only when the target table has them, so tables
                // without them don't throw.
                if (engine.LIGNES_C.Columns.Contains("NO_CHANTIER"))
                    newrow["NO_CHANTIER"] = 0;
                newrow["LIBELLELIGNE"] = "";
                if (engine.LIGNES_C.Columns.Contains("XX_WHERE"))
                    newrow["XX_WHERE"] = DBNull.Value;
                newrow["MT_TOT_ESCOMPTE"] = 0;
                newrow["PRC_TOT_ESCOMPTE"] = 0;
                newrow["PLGTI_MONTANTDEVISE"] = 0;
                if (isTotRow)
                {
                    if (engine.Type != 3)
                    {
                        if (newrow["SENSLIGNE"].ToString() == "+")
                        {
                            newrow["SENSLIGNE"] = "-";
                        }
                        else
                        {
                            newrow["SENSLIGNE"] = "+";
                        }
                    }
                }
                // SEQUENC picks CONTREPARTIE. 2 takes the foot COMPTE; 3 takes the customer
                // account (Type 1) or supplier account (Type 2). 4 joins COMPTE_account and 5
                // joins account_COMPTE; with no match the merged value stays. Example: sequenc 4,
                // Type 1, COMPTE "411000  ", CLI_COMPTE "C001" gives "411000_C001", cut to the
                // maxTextLength of Globals.EngineCptaInstance, not of this instance.
                var sequenc = Convert.ToInt32(engine.SEQUENC["SEQUENC"]);

                if (sequenc == 2)
                {
                    newrow["CONTREPARTIE"] = Api.Left(engine.PIEDS_C["COMPTE"].ToString(),
                        Globals.EngineCptaInstance.maxTextLength);
                }
                else if (sequenc == 3 &&
                         engine.Type == 1 &&
                         engine.CustomerRow != null)
                {
                    newrow["CONTREPARTIE"] = Api.Left(engine.CustomerRow["CLI_COMPTE"].ToString(),
                        Globals.EngineCptaInstance.maxTextLength);
                }
                else if (sequenc == 3 &&
                         engine.Type == 2 &&
                         engine.SupplierRow != null)
                {
                    newrow["CONTREPARTIE"] = Api.Left(engine.SupplierRow["FOU_COMPTE"].ToString(),
                        Globals.EngineCptaInstance.maxTextLength);
                }
                else if (sequenc == 4 &&
                         engine.Type == 1 &&
                         engine.CustomerRow != null)
                {
                    newrow["CONTREPARTIE"] = Api.Left(engine.PIEDS_C["COMPTE"].ToString().TrimEnd() + "_" +
                                              engine.CustomerRow["CLI_COMPTE"].ToString().TrimEnd(),
                        Globals.EngineCptaInstance.maxTextLength);
                }
                else if (sequenc == 4 &&
                         engine.Type == 2 &&
                         engine.SupplierRow != null)
                {
                    newrow["CONTREPARTIE"] = Api.Left(engine.PIEDS_C["COMPTE"].ToString().TrimEnd() + "_" +
                                              engine.SupplierRow["FOU_COMPTE"].ToString().TrimEnd(),
                        Globals.EngineCptaInstance.maxTextLength);
                }
                else if (sequenc == 5 &&
                         engine.Type == 1 &&
                         engine.CustomerRow != null)
                {
                    newrow["CONTREPARTIE"] = Api.Left(engine.CustomerRow["CLI_COMPTE"].ToString().TrimEnd() + "_" +
                                              engine.PIEDS_C["COMPTE"].ToString().TrimEnd(),
                        Globals.EngineCptaInstance.maxTextLength);
                }
                else if (sequenc == 5 &&
                         engine.Type == 2 &&
                         engine.SupplierRow != null)
                {
                    newrow["CONTREPARTIE"] = Api.Left(engine.SupplierRow["FOU_COMPTE"].ToString().TrimEnd() + "_" +
                                              engine.PIEDS_C["COMPTE"].ToString().TrimEnd(),
                        Globals.EngineCptaInstance.maxTextLength);
                }

                // The first row is merged into currentRow when one is given, and the rest are
                // added. Position -1 appends; otherwise row i goes at position+i. Example:
                // position 5 without currentRow puts three rows at 5, 6 and 7; with currentRow,
                // the second row goes to 6.
                if (i == 0 && currentRow != null)
                {
                    Api.DataRowMerge(currentRow, newrow);
                }
                else
                {
                    if (position == -1)
                        engine.LIGNES_C.Rows.Add(newrow);
                    else 
                        engine.LIGNES_C.Rows.InsertAt(newrow, position + i);
                }
                i++;
            }

            // Analytic rows are copied only when the source has VQ_APPLI and the engine has an
            // analytic table.
            if (ds.Tables.Contains("VQ_APPLI"))
            {
                if (engine.LIGNES_C_ANA != null)
                {
                    foreach (var pair in refLignesC)
                    {
                        // Finds analytic rows by their old line reference, with UnquoteSql applied
                        // to the key inside the filter literal.
                        DataRow[] anaDataRows = ds.Tables["VQ_APPLI"].Select(string.Format("RFLIGAPP = '{0}'", Api.UnquoteSql(pair.Key)));
                        foreach (var dr in anaDataRows)
                        {
                            DataRow newrow = engine.LIGNES_C_ANA.NewRow();
                            Api.DataRowMerge(newrow, dr);
                            newrow["REF_LIGNES"] = pair.Value;
                            // Each analytic row gets its own new identifier and points at the new
                            // line reference from the map.
                            newrow["IDDICHAMPS"] = Api.Ident();
                            int sign = 1;
                            // Same sign rule as the lines: negate the amount for type 3 totals,
                            // flip SENSLIGNE for other totals.
                            if (isTotRow && engine.Type == 3)
                            {
                                sign = -1;
                            }
                            newrow["MT_TTCDEV_LIG"] = Math.Round(sign*Convert.ToDouble(newrow["MT_TTCDEV_LIG"]),
                                Convert.ToInt32(engine.PIEDS_C["DECFIN"]));
                            if (isTotRow && engine.Type != 3)
                            {
                                if (newrow["SENSLIGNE"].ToString() == "+")
                                {
                                    newrow["SENSLIGNE"] = "-";
                                }
                                else
                                {
                                    newrow["SENSLIGNE"] = "+";
                                }
                            }
                            engine.LIGNES_C_ANA.Rows.Add(newrow);
                        }
                    }
                }
            }

            // Runs once, after every line and analytic row is in place.
            engine.UpdateAmounts();
        }




        /// <summary>
        /// Opens the stored booking read-only in import context and copies its lines without total
        /// reversal. Nothing is imported when it has no data.
        /// </summary>
        internal void ImportLinesFromBooking(BookingEngine engine, int co_noria, string infoLigne, long msLigne, int position, DataRow currentRow)
        {
            var e = BookingEngine.LoadBooking(engine.Type, co_noria, infoLigne, msLigne, OpenModeEnum.ReadOnly, "", BookingEngine.ContextEnum.Import);

            if (e.Data != null)
            {
                ImportLinesFromDataSet(engine, e.Data, false, position, currentRow);
            }
            // Close runs whether or not the booking had data.
            e.Close();
        }



        #endregion

        #endregion

        #endregion


        #region  private

        #region  const
        #endregion

        #region  var
        

        internal string externalDb;
        private DataSet _workingDs;
        private int _workingCoNoria;
        internal string piedsCodeValue;
        internal string ligneCodeValue;
        internal string anaCodeValue;

        #endregion

        #region  properties

        #endregion

        #region  fonctions
        #endregion
        #endregion
    }
}

/*
 * Loads field metadata for the pied and ligne tables once, at construction, through a single
 * multi-result Zselect query, and separately keeps a set of three tables supplied later. The
 * constructor fills two dictionaries keyed by upper-case field name and two comma-separated select
 * lists prefixed c. and l. It also reads labels, header and footer prefixes and a row limit from
 * the later result tables. InitializeTables must run before PrimaryTable, SecondaryTable,
 * TertiaryTable or LoadedDataSet return anything but null, and ExerciceFin stays 0 until then.
 */
namespace RennoRio.Engine.Gescom
{
    using RennoRio.Engine.Gescom.Tools;
    using MercatorApi;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;

    /// <summary>
    /// Permet de stocker les informations du pied et du compteur
    /// </summary>
    public partial class Diverse
    {
        /// <summary>
        /// Holds the three tables given to InitializeTables, and is null until that call.
        /// </summary>
        private System.Data.DataSet _dataSetTarifsFinAnnee;
        private int _exercice;
        
        /// <summary>
        /// Keyed by trimmed upper-case field name; both dictionaries stay null when the metadata
        /// query returns null, and a duplicate name makes Add throw.
        /// </summary>
        private Dictionary<string, FieldDescriptor> _fieldsListPieds = null;
        private Dictionary<string, FieldDescriptor> _fieldsListLignes = null;

        /// <summary>
        /// Each holds either a comma list such as "rtrim(c.NOM),c.QTE", or "*" when no field rows
        /// came back.
        /// </summary>
        private string _fieldsListPiedsForSelectRtrim = null;
        private string _fieldsListLignesForSelectRtrim = null;

        internal string firstLabel;
        internal string secondLabel;
        internal string thirdLabel;
        /// <summary>
        /// Stays 0 when INFO3 is DBNull.
        /// </summary>
        internal int rowLimit;

        /// <summary>
        /// Both stay empty unless INFO1 or INFO2 is set; when set, the trimmed value gets a leading
        /// apostrophe.
        /// </summary>
        internal string headerPrefix = "";
        internal string footerPrefix = "";

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public Diverse()
        {
            // The query text depends on a parameter value: one specific value selects "5120", and
            // any other value selects "5121".
            string requeteClient = Resources2.StringTable.GetString(267740) + (Globals.ParamsMap[Resources2.StringTable.GetString(2608)] == Resources2.StringTable.GetString(2627) ? "5120" : "5121") + Resources2.StringTable.GetString(270318);
            // The same option test later decides whether a sixth result table is read, so the
            // query and the reading code must stay in step.
            if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(3193)))
            {
                requeteClient += Resources2.StringTable.GetString(270706);
            }
            // When this is null, every field keeps its default value.
            System.Data.DataSet dsMetaData = MercatorApi.Api.Zselect(Globals.RepDataValue, requeteClient);
            if (dsMetaData != null)
            {
                _fieldsListPieds = new Dictionary<string, FieldDescriptor>();
                System.Text.StringBuilder fieldListPiedsForSelect = new System.Text.StringBuilder();
                // Table 0 lists pied fields; each row yields a descriptor built from Progression,
                // TypeSql, and the trimmed original-case Field and Libelle.
                foreach (DataRow dr in dsMetaData.Tables[0].Rows)
                {
                    string nomChamp = dr["Field"].ToString().Trim().ToUpper();
                    int codeTypeChamp = Convert.ToInt32(dr["TypeSql"]);
                    _fieldsListPieds.Add(nomChamp, new FieldDescriptor(Convert.ToInt32(dr["Progression"]), codeTypeChamp, dr["Field"].ToString().Trim(), dr["Libelle"].ToString().Trim()));
                    // Columns with type code 175 are wrapped in rtrim, so the select strips their
                    // trailing padding.
                    if (codeTypeChamp == 175)
                        fieldListPiedsForSelect.AppendFormat("rtrim(c.{0}),", nomChamp);
                    else
                        fieldListPiedsForSelect.AppendFormat("c.{0},", nomChamp);
                }
                if (fieldListPiedsForSelect.Length > 0)
                {
                    // Drops the trailing comma, so "c.A,c.B," becomes "c.A,c.B".
                    fieldListPiedsForSelect.Length--;
                    _fieldsListPiedsForSelectRtrim = fieldListPiedsForSelect.ToString();
                }
                else _fieldsListPiedsForSelectRtrim = "*";
                _fieldsListLignes = new Dictionary<string, FieldDescriptor>();
                System.Text.StringBuilder fieldListLignesForSelect = new System.Text.StringBuilder();
                // Table 1 lists ligne fields and is handled the same way, but with the l. prefix.
                foreach (System.Data.DataRow dr in dsMetaData.Tables[1].Rows)
                {
                    string nomChamp = dr["Field"].ToString().Trim().ToUpper();
                    int codeTypeChamp = Convert.ToInt32(dr["TypeSql"]);
                    _fieldsListLignes.Add(nomChamp, new FieldDescriptor(Convert.ToInt32(dr["Progression"]), codeTypeChamp, dr["Field"].ToString().Trim(), dr["Libelle"].ToString().Trim()));
                    if (codeTypeChamp == 175)
                        fieldListLignesForSelect.AppendFormat("rtrim(l.{0}),", nomChamp);
                    else
                        fieldListLignesForSelect.AppendFormat("l.{0},", nomChamp);
                }
                if (fieldListLignesForSelect.Length > 0)
                {
                    fieldListLignesForSelect.Length--;
                    _fieldsListLignesForSelectRtrim = fieldListLignesForSelect.ToString();
                }
                else _fieldsListLignesForSelectRtrim = "*";
                // Tables 2, 3 and 4 must each hold at least one row, or the indexing throws.
                firstLabel = dsMetaData.Tables[2].Rows[0]["ZC_VALEUR"].ToString();
                secondLabel = dsMetaData.Tables[3].Rows[0]["ZC_VALEUR"].ToString();
                if (dsMetaData.Tables[4].Rows[0]["INFO1"] != DBNull.Value)
                    headerPrefix = "'" + dsMetaData.Tables[4].Rows[0]["INFO1"].ToString().TrimEnd();
                if (dsMetaData.Tables[4].Rows[0]["INFO2"] != DBNull.Value)
                    footerPrefix = "'" + dsMetaData.Tables[4].Rows[0]["INFO2"].ToString().TrimEnd();
                if (dsMetaData.Tables[4].Rows[0]["INFO3"] != DBNull.Value)
                    rowLimit = Convert.ToInt32(dsMetaData.Tables[4].Rows[0]["INFO3"]);
                if (Globals.OptionsValue.Contains(Resources2.StringTable.GetString(3193)))
                {
                    thirdLabel = dsMetaData.Tables[5].Rows[0]["ZC_VALEUR"].ToString();
                }
            }
        }

        internal DataTable PrimaryTable
        {
            get
            {
                // Returns null before InitializeTables has run.
                if (_dataSetTarifsFinAnnee == null || !_dataSetTarifsFinAnnee.Tables.Contains("crit"))
                    return null;
                return _dataSetTarifsFinAnnee.Tables["crit"];
            }
        }

        internal DataTable SecondaryTable
        {
            get
            {
                if (_dataSetTarifsFinAnnee == null || !_dataSetTarifsFinAnnee.Tables.Contains("ttfou"))
                    return null;
                return _dataSetTarifsFinAnnee.Tables["ttfou"];
            }
        }

        internal DataTable TertiaryTable
        {
            get
            {
                if (_dataSetTarifsFinAnnee == null || !_dataSetTarifsFinAnnee.Tables.Contains("jours"))
                    return null;
                return _dataSetTarifsFinAnnee.Tables["jours"];
            }
        }

        internal DataSet LoadedDataSet { get { return _dataSetTarifsFinAnnee; } }

        internal int ExerciceFin { get { return _exercice; } }

        /// <summary>
        /// Renames the tables passed in and adds them to a new DataSet; a table that already
        /// belongs to another DataSet makes Add throw.
        /// </summary>
        internal void InitializeTables(DataTable dataTableCrit, DataTable dataTableJours, DataTable dataTableFou, int exerciceFin)
        {
            _dataSetTarifsFinAnnee = new DataSet();
            dataTableCrit.TableName = "crit";
            // The second argument is named "ttfou", so SecondaryTable returns it, and the third is
            // named "jours", so TertiaryTable returns it.
            dataTableJours.TableName = "ttfou";
            dataTableFou.TableName = "jours";
            _dataSetTarifsFinAnnee.Tables.Add(dataTableCrit);
            _dataSetTarifsFinAnnee.Tables.Add(dataTableJours);
            _dataSetTarifsFinAnnee.Tables.Add(dataTableFou);
            _exercice = exerciceFin;
            // Applied to the whole data set only after all three tables are in it.
            Api.DataReadOnly(_dataSetTarifsFinAnnee, false);
        }


        /// <summary>
        /// Dictionnaire des champs pied
        /// </summary>
        public Dictionary<string, FieldDescriptor> FieldListPieds { get { return _fieldsListPieds; } }

        /// <summary>
        /// Dictionnaire des champs ligne
        /// </summary>
        public Dictionary<string, FieldDescriptor> FieldListLignes { get { return _fieldsListLignes; } }

        /// <summary>
        /// Permet de retourner la liste des champs pour l'entete avec le rtrim
        /// </summary>
        public string FieldsListPiedsForSelectRtrim { get { return _fieldsListPiedsForSelectRtrim; } }

        /// <summary>
        /// Permet de retourner la liste des champs pour la ligne avec le rtrim
        /// </summary>
        public string FieldsListLignesForSelectRtrim { get { return _fieldsListLignesForSelectRtrim; } }
    }
}

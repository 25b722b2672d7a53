/*
 * Loads the field metadata for one billing document kind (sale or purchase) with a single Zselect
 * call and keeps the results for the read-only properties. The returned DataSet is read by table
 * position: table 0 holds header fields, table 1 line fields, tables 2 and 3 the header and line
 * insert SQL, and tables 4 and 5 the original-header fields and their insert SQL. Each field set
 * becomes a dictionary keyed by trimmed upper-case name plus a comma-joined SELECT fragment built
 * from resource format strings. Line fields of type 35 are gathered into a startup error message
 * rather than raising an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using RennoRio.Engine.Gescom.Tools;

namespace RennoRio.Engine.Gescom
{
    public partial class Billing
    {
        public enum TypeVAEnum { Sale = 0, Purchase = 1 };

        public enum TypeVAPEnum { Sale = 0, Purchase = 1, Proforma = 2 };

        /// <summary>
        /// Renvoi le type du document
        /// </summary>
        public TypeVAEnum TypeVA
        {
            get { return DocumentType; }
        }
        
        /// <summary>
        /// Keyed by trimmed, upper-cased field name. These are null when the query returned no
        /// DataSet, and FieldListPiedsOri is also null when the version is below 850.
        /// </summary>
        public Dictionary<string, FieldDescriptor> FieldListPieds { get { return fieldListPieds; } }
        public Dictionary<string, FieldDescriptor> FieldListPiedsOri { get { return fieldListPiedsOri; } }
        public Dictionary<string, FieldDescriptor> FieldListLignes { get { return fieldListLignes; } }

        /// <summary>
        /// Renvoi le nom des champs entête pour une requète de type SELECT avec "RTRIM(NOM_CHAMP)"
        /// </summary>
        public string FieldsListPiedsForSelectRtrim
        {
            // The header column list for a SELECT, built by the constructor from one format per
            // field. When there are no header fields it is a fallback built from the type code
            // alone.
            get { return fieldsListPiedsForSelectRtrim; }
        }

        /// <summary>
        /// Renvoi le nom des champs entête d'origine pour une requète de type SELECT avec "RTRIM(NOM_CHAMP)"
        /// </summary>
        /// <value>The fields list pieds ori for select rtrim.</value>
        public string FieldsListPiedsOriForSelectRtrim
        {
            get { return fieldsListPiedsOriForSelectRtrim; }
        }

        /// <summary>
        /// Renvoi le nom des champs lignes pour une requète de type SELECT avec "RTRIM(NOM_CHAMP)"
        /// </summary>
        public string FieldsListLignesForSelectRtrim
        {
            get { return fieldsListLignesForSelectRtrim; }
        }

        /// <summary>
        /// Renvoi un Objet représentant le dernier document facturé
        /// </summary>
        public BillingDocDescriptor LastBillingForPrint
        {
            get { return PrintBillingDoc; }
        }

        /// <summary>
        /// Renvoi un Objet représentant le dernier document avant la facturation
        /// </summary>
        public BillingDocDescriptor LastBilling
        {
            get { return LastBillingDoc; }
        }

        /// <summary>
        /// Renvoi la chaine de la requète SQL permettant d'insérer les champs dans une table des pieds
        /// </summary>
        public string ReqSqlInsertPieds
        {
            get { return InsertPiedsSql; }
        }

        /// <summary>
        /// Renvoi la chaine de la requète SQL permettant d'insérer les champs dans une table des pieds d'origine
        /// </summary>
        public string ReqSqlInsertPiedsOri
        {
            get { return InsertPiedsOriSql; }
        }

        /// <summary>
        /// Renvoi la chaine de la requète SQL permettant d'insérer les champs dans une table des lignes
        /// </summary>
        public string ReqSqlInsertLignes
        {
            get { return InsertLignesSql; }
        }

        // Variables membres privées
        // -------------------------

        internal TypeVAEnum DocumentType;

        private Dictionary<string, FieldDescriptor> fieldListPieds;
        private Dictionary<string, FieldDescriptor> fieldListPiedsOri;
        private Dictionary<string, FieldDescriptor> fieldListLignes;

        private string fieldsListPiedsForSelectRtrim;
        private string fieldsListPiedsOriForSelectRtrim;
        private string fieldsListLignesForSelectRtrim;

        internal BillingDocDescriptor PrintBillingDoc;
        internal BillingDocDescriptor LastBillingDoc;

        /// <summary>
        /// Each is taken from the first row of its result table. They stay null when the query
        /// returned nothing.
        /// </summary>
        internal string InsertPiedsSql;
        internal string InsertPiedsOriSql;
        internal string InsertLignesSql;

        /// <summary>
        /// All state is set here and nothing is reloaded afterwards. A new instance is needed to
        /// pick up metadata changes.
        /// </summary>
        public Billing(TypeVAEnum typeVA)
        {
            StringBuilder citeFreeTextFields = new StringBuilder();
            this.DocumentType = typeVA;
            // Sale maps to "V" and every other value maps to "A". For example, Purchase yields
            // "A", which feeds every query and format below.
            string typeCode = typeVA == TypeVAEnum.Sale ? "V" : "A";

            string sReqSql = String.Format(Resources2.StringTable.GetString(277515), typeCode);
            // A null DataSet skips all parsing without an error. The lists, dictionaries and
            // insert strings then stay null.
            DataSet result = MercatorApi.Api.Zselect(Globals.RepDataValue, sReqSql);

            if (result != null)
            {
                // Champ des tables entête :
                fieldListPieds = new Dictionary<string, FieldDescriptor>();
                StringBuilder stb = new StringBuilder();
                // Dictionary.Add throws on a duplicate key. Names such as "Ref" and "REF " collide
                // after Trim and ToUpper, and that aborts the constructor.
                foreach (DataRow dr in result.Tables[0].Rows)
                {
                    string upName = dr["NOMCHAMP"].ToString().Trim().ToUpper();
                    int champTypeNum = Convert.ToInt32(dr["NUMTYPECHAMP"]);
                    fieldListPieds.Add(upName, new FieldDescriptor(Convert.ToInt32(dr["NUMORDRE"]), champTypeNum, dr["NOMCHAMP"].ToString().Trim(), dr["LIBELLECHAMP"].ToString().Trim()));

                    // Type 175 header fields get their own format, except BILLDATE, which goes
                    // through the general format like any other type.
                    if (champTypeNum == 175 && upName != "BILLDATE")
                        stb.AppendFormat(Resources2.StringTable.GetString(280161), typeCode, upName);
                    else
                        stb.AppendFormat(Resources2.StringTable.GetString(280226), typeCode, upName);
                }

                if (stb.Length > 0)
                {
                    // Drops the final character left by the last appended fragment, so the list
                    // does not end with a separator. The formats must therefore end with exactly
                    // one trailing character.
                    stb.Length -= 1;
                    fieldsListPiedsForSelectRtrim = stb.ToString();
                }
                else
                    fieldsListPiedsForSelectRtrim = String.Format(Resources2.StringTable.GetString(280259), typeCode);


                fieldListLignes = new Dictionary<string, FieldDescriptor>();
                StringBuilder sb = new StringBuilder();
                foreach (DataRow dr in result.Tables[1].Rows)
                {
                    string upNam = dr["NOMCHAMP"].ToString().Trim().ToUpper();
                    int chaTypeNum = Convert.ToInt32(dr["NUMTYPECHAMP"]);

                    fieldListLignes.Add(upNam, new FieldDescriptor(Convert.ToInt32(dr["NUMORDRE"]), chaTypeNum, dr["NOMCHAMP"].ToString().Trim(), dr["LIBELLECHAMP"].ToString().Trim()));
                    // Unlike the header loop, line fields of type 175 have no BILLDATE exception.
                    if (chaTypeNum == 175)
                        sb.AppendFormat(Resources2.StringTable.GetString(280282), typeCode, upNam);
                    else
                        sb.AppendFormat(Resources2.StringTable.GetString(280349), typeCode, upNam);

                    // Only checked from version 820. Names accumulate as "A, B, " and keep the
                    // trailing ", " when inserted into the message.
                    if (Globals.VersionNumber >= 820 && chaTypeNum == 35)
                    {
                        citeFreeTextFields.AppendFormat("{0}, ", upNam);
                    }
                }

                if (sb.Length > 0)
                {
                    sb.Length -= 1;
                    fieldsListLignesForSelectRtrim = sb.ToString();
                }
                else
                    fieldsListLignesForSelectRtrim = String.Format(Resources2.StringTable.GetString(280419), typeCode);
                

                // Both tables must hold at least one row, or Rows[0] throws. The column is named
                // by a resource string.
                InsertPiedsSql = result.Tables[2].Rows[0][Resources2.StringTable.GetString(107352)].ToString();
                InsertLignesSql = result.Tables[3].Rows[0][Resources2.StringTable.GetString(107352)].ToString();

                // A partir de la version 8.5, on a une gestion des documents originaux
                if (Globals.VersionNumber < 850)
                {
                    // Below 850 the original-header strings are set to empty rather than null,
                    // while fieldListPiedsOri stays null. Callers must check the right one of the
                    // two.
                    InsertPiedsOriSql = "";
                    fieldsListPiedsOriForSelectRtrim = "";
                }
                else
                {                    
                    fieldListPiedsOri = new Dictionary<string, FieldDescriptor>();
                    StringBuilder sta = new StringBuilder();
                    foreach (DataRow dr in result.Tables[4].Rows)
                    {
                        string upName = dr["NOMCHAMP"].ToString().Trim().ToUpper();
                        int champTypeNum = Convert.ToInt32(dr["NUMTYPECHAMP"]);
                        fieldListPiedsOri.Add(upName, new FieldDescriptor(Convert.ToInt32(dr["NUMORDRE"]), champTypeNum, dr["NOMCHAMP"].ToString().Trim(), dr["LIBELLECHAMP"].ToString().Trim()));

                        // Same rules as the header loop, with separate format strings for the
                        // original-header table.
                        if (champTypeNum == 175 && upName != "BILLDATE")
                            sta.AppendFormat(Resources2.StringTable.GetString(280444), typeCode, upName);
                        else
                            sta.AppendFormat(Resources2.StringTable.GetString(280517), typeCode, upName);
                    }

                    if (sta.Length > 0)
                    {
                        sta.Length -= 1;
                        fieldsListPiedsOriForSelectRtrim = sta.ToString();
                    }
                    else
                        fieldsListPiedsOriForSelectRtrim = String.Format(Resources2.StringTable.GetString(280558), typeCode);

                    // Only read from version 850, so older results need no sixth table.
                    InsertPiedsOriSql = result.Tables[5].Rows[0][Resources2.StringTable.GetString(107352)].ToString();
                }                
            }
            // Outside the null-result block, but the builder can only be non-empty when table 1
            // was read. A null DataSet therefore never produces a message.
            if (citeFreeTextFields.Length > 0)
            {
                string paramIns = Resources2.StringTable.GetString(281079);
                string paramRtrim = Resources2.StringTable.GetString(281092);
                // Iif_langue picks one of three localized formats by Globals.Langue. Each is
                // filled with the type code, two parameter names and the collected field list.
                string msg = string.Format(_Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(280589), Resources2.StringTable.GetString(280743), Resources2.StringTable.GetString(280909)), typeCode, paramIns, paramRtrim, citeFreeTextFields.ToString());

                // Queued for display at startup instead of thrown, so the Billing object is still
                // fully built.
                Globals.StartupErrors.Add(msg);
            }

        }
    }
}

using System;

namespace PelnoVik
{
    /// <summary>
    /// Same column-by-name pattern as TACT with an X_ prefix; each named column must exist in the
    /// row's table.
    /// </summary>
    public class XLEAD : Record
    {
        /// <summary>
        /// The row is passed to Record as is; nothing checks that it comes from the lead table.
        /// </summary>
        public XLEAD(System.Data.DataRow dataRow) : base(dataRow) { }



        #region Partie Generale des actions
        /// <summary>3 postes UTILISES</summary>
        public string X_NOM { get { return (string)DataRow["X_NOM"]; } set { DataRow["X_NOM"] = value; } }
        /// <summary>
        /// The getter casts the cell directly, so DBNull throws InvalidCastException.
        /// </summary>
        public string X_CLE1 { get { return (string)DataRow["X_CLE1"]; } set { DataRow["X_CLE1"] = value; } }
        /// <summary>
        /// Setters change only the in-memory row until the table is written back.
        /// </summary>
        public string X_CLE2 { get { return (string)DataRow["X_CLE2"]; } set { DataRow["X_CLE2"] = value; } }
        /// <summary>
        /// A missing column name fails only when this property is first used.
        /// </summary>
        public string X_CLE3 { get { return (string)DataRow["X_CLE3"]; } set { DataRow["X_CLE3"] = value; } }


        /// <summary>Identifiant du Lead</summary>
        public string X_ID { get { return (string)DataRow["X_ID"]; } set { DataRow["X_ID"] = value; } }

        /// <summary>Adresse n°1 du Lead</summary>
        public string X_ADRESSE { get { return (string)DataRow["X_ADRESSE"]; } set { DataRow["X_ADRESSE"] = value; } }
        /// <summary>Adresse n°2 du Lead</summary>
        public string X_ADRESSE2 { get { return (string)DataRow["X_ADRESSE2"]; } set { DataRow["X_ADRESSE2"] = value; } }
        /// <summary>Code postal du Lead</summary>
        public string X_CODEP { get { return (string)DataRow["X_CODEP"]; } set { DataRow["X_CODEP"] = value; } }
        /// <summary>Ville du Lead</summary>
        public string X_VILLE { get { return (string)DataRow["X_VILLE"]; } set { DataRow["X_VILLE"] = value; } }
        /// <summary>Pays du Lead</summary>
        public string X_PAYS { get { return (string)DataRow["X_PAYS"]; } set { DataRow["X_PAYS"] = value; } }
        /// <summary>Nom Lead</summary>
        public string X_NOM2 { get { return (string)DataRow["X_NOM2"]; } set { DataRow["X_NOM2"] = value; } }
        /// <summary>Date creation Lead</summary>
        public DateTime X_CREATION { get { return (DateTime)DataRow["X_CREATION"]; } set { DataRow["X_CREATION"] = value; } }
        /// <summary>Date de derniere modif Lead</summary>
        public DateTime X_MODIF { get { return (DateTime)DataRow["X_MODIF"]; } set { DataRow["X_MODIF"] = value; } }
        /// <summary>Le code langue du Lead pour un eventuel publipostage automatisé</summary>
        public string X_LANGUE { get { return (string)DataRow["X_LANGUE"]; } set { DataRow["X_LANGUE"] = value; } }

        /// <summary>Type de lead (0:prospect ; 1:client)</summary>
        public short X_TYPE { get { return (short)DataRow["X_TYPE"]; } set { DataRow["X_TYPE"] = value; } }
        #endregion


        #region Partie Fonctions Avancees

        /// <summary>Memo sur le Lead</summary>
        public string X_MEMO { get { return (string)DataRow["X_MEMO"]; } set { DataRow["X_MEMO"] = value; } }
        /// <summary>Réservé pour info complémentaire</summary>
        public string X_ID_DEPOT { get { return (string)DataRow["X_ID_DEPOT"]; } set { DataRow["X_ID_DEPOT"] = value; } }

        /// <summary>
        /// Three separate category columns; no rule links their values.
        /// </summary>
        public string X_CAT1 { get { return (string)DataRow["X_CAT1"]; } set { DataRow["X_CAT1"] = value; } }
        /// <summary>
        /// A DBNull cell throws on read, so callers needing optional values must test the row
        /// first.
        /// </summary>
        public string X_CAT2 { get { return (string)DataRow["X_CAT2"]; } set { DataRow["X_CAT2"] = value; } }
        /// <summary>
        /// Same cast rule as the other category slots.
        /// </summary>
        public string X_CAT3 { get { return (string)DataRow["X_CAT3"]; } set { DataRow["X_CAT3"] = value; } }


        /// <summary>Numero de tel</summary>
        public string X_NUM_TEL { get { return (string)DataRow["X_NUM_TEL"]; } set { DataRow["X_NUM_TEL"] = value; } }
        /// <summary>Numero de GSM</summary>
        public string X_NUM_GSM { get { return (string)DataRow["X_NUM_GSM"]; } set { DataRow["X_NUM_GSM"] = value; } }
        /// <summary>Numero de FAX</summary>
        public string X_NUM_FAX { get { return (string)DataRow["X_NUM_FAX"]; } set { DataRow["X_NUM_FAX"] = value; } }
        /// <summary>Adresse Email du Lead</summary>
        public string X_EMAIL { get { return (string)DataRow["X_EMAIL"]; } set { DataRow["X_EMAIL"] = value; } }
        /// <summary>Adress URL du Lead</summary>
        public string X_URL { get { return (string)DataRow["X_URL"]; } set { DataRow["X_URL"] = value; } }

        /// <summary>Synchronise avec Outlook</summary>
        public bool X_OUTLOOK { get { return (bool)DataRow["X_OUTLOOK"]; } set { DataRow["X_OUTLOOK"] = value; } }
        /// <summary>Copie pour les Leads dans l'entreprise du Lead?</summary>
        public bool X_CTACT { get { return (bool)DataRow["X_CTACT"]; } set { DataRow["X_CTACT"] = value; } }
        /// <summary>Actif</summary>
        public bool X_ACT { get { return (bool)DataRow["X_ACT"]; } set { DataRow["X_ACT"] = value; } }

        /// <summary>Lead en sommeil</summary>
        public bool X_SOMMEIL { get { return (bool)DataRow["X_SOMMEIL"]; } set { DataRow["X_SOMMEIL"] = value; } }


        #endregion

    }
}

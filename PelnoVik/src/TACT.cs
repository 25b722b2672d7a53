using System;

namespace PelnoVik
{
    /// <summary>
    /// Store autres contacts
    /// </summary>
    public class TACT : Record
    {
        /// <summary>
        /// Every property below indexes this row by column name, so the row's table must hold each
        /// named column or the access throws.
        /// </summary>
        public TACT(System.Data.DataRow dataRow) : base(dataRow) { }


        /// <summary>3 postes UTILISES</summary>
        public string T_NOM { get { return (string)DataRow["T_NOM"]; } set { DataRow["T_NOM"] = value; } }
        /// <summary>
        /// Like every getter here, this casts the raw cell; a DBNull cell throws
        /// InvalidCastException instead of returning null.
        /// </summary>
        public string T_CLE1 { get { return (string)DataRow["T_CLE1"]; } set { DataRow["T_CLE1"] = value; } }
        /// <summary>
        /// Setters write straight into the row, so the change is only pending until the owning
        /// table is saved.
        /// </summary>
        public string T_CLE2 { get { return (string)DataRow["T_CLE2"]; } set { DataRow["T_CLE2"] = value; } }
        /// <summary>
        /// A renamed or missing column surfaces only at first access, as an ArgumentException from
        /// the row indexer.
        /// </summary>
        public string T_CLE3 { get { return (string)DataRow["T_CLE3"]; } set { DataRow["T_CLE3"] = value; } }




        #region Partie Generale des actions

        /// <summary>Identifiant du contact</summary>
        public string T_ID { get { return (string)DataRow["T_ID"]; } set { DataRow["T_ID"] = value; } }

        /// <summary>Adresse n°1 du contact</summary>
        public string T_ADRESSE { get { return (string)DataRow["T_ADRESSE"]; } set { DataRow["T_ADRESSE"] = value; } }
        /// <summary>Adresse n°2 du contact</summary>
        public string T_ADRESSE2 { get { return (string)DataRow["T_ADRESSE2"]; } set { DataRow["T_ADRESSE2"] = value; } }
        /// <summary>Code postal du contact</summary>
        public string T_CODEP { get { return (string)DataRow["T_CODEP"]; } set { DataRow["T_CODEP"] = value; } }
        /// <summary>Ville du contact</summary>
        public string T_VILLE { get { return (string)DataRow["T_VILLE"]; } set { DataRow["T_VILLE"] = value; } }
        /// <summary>Pays du contact</summary>
        public string T_PAYS { get { return (string)DataRow["T_PAYS"]; } set { DataRow["T_PAYS"] = value; } }
        /// <summary>Nom contact</summary>
        public string T_NOM2 { get { return (string)DataRow["T_NOM2"]; } set { DataRow["T_NOM2"] = value; } }
        /// <summary>Date creation contact</summary>
        public DateTime T_CREATION { get { return (DateTime)DataRow["T_CREATION"]; } set { DataRow["T_CREATION"] = value; } }
        /// <summary>Date de derniere modif contact</summary>
        public DateTime T_MODIF { get { return (DateTime)DataRow["T_MODIF"]; } set { DataRow["T_MODIF"] = value; } }
        /// <summary>Le code langue du contact pour un eventuel publipostage automatisé</summary>
        public string T_LANGUE { get { return (string)DataRow["T_LANGUE"]; } set { DataRow["T_LANGUE"] = value; } }

        /// <summary>Memo sur le contact</summary>
        public string T_MEMO { get { return (string)DataRow["T_MEMO"]; } set { DataRow["T_MEMO"] = value; } }
        /// <summary>Réservé pour info complémentaire</summary>
        public string T_ID_DEPOT { get { return (string)DataRow["T_ID_DEPOT"]; } set { DataRow["T_ID_DEPOT"] = value; } }

        /// <summary>
        /// The three category slots are independent columns; nothing here keeps them ordered or
        /// distinct.
        /// </summary>
        public string T_CAT1 { get { return (string)DataRow["T_CAT1"]; } set { DataRow["T_CAT1"] = value; } }
        /// <summary>
        /// Writing null stores a null reference in the cell, which a later typed read may not cast
        /// back as expected.
        /// </summary>
        public string T_CAT2 { get { return (string)DataRow["T_CAT2"]; } set { DataRow["T_CAT2"] = value; } }
        /// <summary>
        /// Same DBNull rule as the other getters: an empty cell throws rather than yielding an
        /// empty string.
        /// </summary>
        public string T_CAT3 { get { return (string)DataRow["T_CAT3"]; } set { DataRow["T_CAT3"] = value; } }


        /// <summary>Numero de tel</summary>
        public string T_NUM_TEL { get { return (string)DataRow["T_NUM_TEL"]; } set { DataRow["T_NUM_TEL"] = value; } }
        /// <summary>Numero de GSM</summary>
        public string T_NUM_GSM { get { return (string)DataRow["T_NUM_GSM"]; } set { DataRow["T_NUM_GSM"] = value; } }
        /// <summary>Numero de FAX</summary>
        public string T_NUM_FAX { get { return (string)DataRow["T_NUM_FAX"]; } set { DataRow["T_NUM_FAX"] = value; } }
        /// <summary>Adresse Email du contact</summary>
        public string T_EMAIL { get { return (string)DataRow["T_EMAIL"]; } set { DataRow["T_EMAIL"] = value; } }
        /// <summary>Adress URL du contact</summary>
        public string T_URL { get { return (string)DataRow["T_URL"]; } set { DataRow["T_URL"] = value; } }

        /// <summary>Synchronise avec Outlook</summary>
        public bool T_OUTLOOK { get { return (bool)DataRow["T_OUTLOOK"]; } set { DataRow["T_OUTLOOK"] = value; } }
        /// <summary>Copie pour les contacts dans l'entreprise du contact?</summary>
        public bool T_CTACT { get { return (bool)DataRow["T_CTACT"]; } set { DataRow["T_CTACT"] = value; } }


        /// <summary>Code d'origine du formulaire Web</summary>
        public short T_TYPFORM { get { return (short)DataRow["T_TYPFORM"]; } set { DataRow["T_TYPFORM"] = value; } }
        /// <summary>IP de l'origine du formulaire Web</summary>
        public string T_IP { get { return (string)DataRow["T_IP"]; } set { DataRow["T_IP"] = value; } }
        /// <summary>Identification du navigateur du formulaire Web</summary>
        public string T_AGENT { get { return (string)DataRow["T_AGENT"]; } set { DataRow["T_AGENT"] = value; } }

        /// <summary>GUID</summary>
        public string T_GUID { get { return (string)DataRow["T_GUID"]; } set { DataRow["T_GUID"] = value; } }
        /// <summary>Actif</summary>
        public bool T_ACT { get { return (bool)DataRow["T_ACT"]; } set { DataRow["T_ACT"] = value; } }
        #endregion

    }
}

using System;
using System.Data;

namespace PelnoVik
{
    /// <summary>
    /// Typed wrapper for one planned follow-up action row. Every getter throws if its column holds
    /// DBNull.
    /// </summary>
    public class ACTIONS : MercatorTunnel.Record
    {
        public ACTIONS(DataRow dataRow) :
                base(dataRow)
        {
        }
        /// <summary>Id Unique de l'action </summary>
        public string ID
        {
            get { return (string)DataRow["ID"]; }
            set { DataRow["ID"] = value; }
        }
        /// <summary>Module Concern\xa2/Document Concern\xa2 </summary>
        public string MODULE
        {
            get { return (string)DataRow["MODULE"]; }
            set { DataRow["MODULE"] = value; }
        }
        /// <summary>Id Document ou Id Salari\xa2 Concern\xa2 </summary>
        public string ID_SIG
        {
            get { return (string)DataRow["ID_SIG"]; }
            set { DataRow["ID_SIG"] = value; }
        }
        /// <summary>Cl\xa2 de v\xa2rouillage des Actions concern\xa2 </summary>
        public Int32 SPIDLOCK
        {
            // SPIDLOCK must be an Int32 column. It is typed as a plain integer key with no locking
            // logic here.
            get { return (Int32)DataRow["SPIDLOCK"]; }
            set { DataRow["SPIDLOCK"] = value; }
        }
        /// <summary>Id Initiateur de l'action </summary>
        public string ID_USER
        {
            get { return (string)DataRow["ID_USER"]; }
            set { DataRow["ID_USER"] = value; }
        }
        /// <summary>Concat\xa2nation des Id Utilisateurs de premier niveau </summary>
        public string USERS
        {
            // Several user ids stored as one string. Splitting them is left to the caller.
            get { return (string)DataRow["USERS"]; }
            set { DataRow["USERS"] = value; }
        }
        /// <summary>Id Action ayant g\xa2n\xa2r\xa2 cette action suite \xa4 une conversion d'action </summary>
        public string ID_ACTEMPL
        {
            get { return (string)DataRow["ID_ACTEMPL"]; }
            set { DataRow["ID_ACTEMPL"] = value; }
        }
        /// <summary>Id de la prochaine action </summary>
        public string ID_NEXT
        {
            // ID_NEXT and ID_PREV link actions into a chain by id. Nothing here keeps the two
            // directions consistent when one side changes.
            get { return (string)DataRow["ID_NEXT"]; }
            set { DataRow["ID_NEXT"] = value; }
        }
        /// <summary>Id de la pr\xa2c\xa2dente action </summary>
        public string ID_PREV
        {
            get { return (string)DataRow["ID_PREV"]; }
            set { DataRow["ID_PREV"] = value; }
        }
        /// <summary>Droit sur action </summary>
        public string ID_DROITSP
        {
            get { return (string)DataRow["ID_DROITSP"]; }
            set { DataRow["ID_DROITSP"] = value; }
        }
        /// <summary>Droit sur document </summary>
        public string ID_DROITSM
        {
            get { return (string)DataRow["ID_DROITSM"]; }
            set { DataRow["ID_DROITSM"] = value; }
        }
        /// <summary>Droit sur vignette </summary>
        public string ID_DROITSV
        {
            get { return (string)DataRow["ID_DROITSV"]; }
            set { DataRow["ID_DROITSV"] = value; }
        }
        /// <summary>Date de r\xa2alisation de l'action </summary>
        public DateTime DATE_DONE
        {
            // Read through a non-nullable DateTime, so an action not yet done must still have a
            // non-null value or reading throws.
            get { return (DateTime)DataRow["DATE_DONE"]; }
            set { DataRow["DATE_DONE"] = value; }
        }
        /// <summary>Date de cr\xa2ation de l'action </summary>
        public DateTime CREATION
        {
            get { return (DateTime)DataRow["CREATION"]; }
            set { DataRow["CREATION"] = value; }
        }
        /// <summary>Date de modification de l'action </summary>
        public DateTime MODIF
        {
            // MODIF is not updated automatically by any setter. Callers must set it themselves
            // when they change a row.
            get { return (DateTime)DataRow["MODIF"]; }
            set { DataRow["MODIF"] = value; }
        }
        /// <summary>Date au plus tard d'ex\xa2cution de l'action </summary>
        public DateTime DATE
        {
            get { return (DateTime)DataRow["DATE"]; }
            set { DataRow["DATE"] = value; }
        }
        /// <summary>Premier cr\xa2neau de temps de l'action </summary>
        public DateTime MOMENT_1
        {
            get { return (DateTime)DataRow["MOMENT_1"]; }
            set { DataRow["MOMENT_1"] = value; }
        }
        /// <summary>Second cr\xa2neau de temps de l'action </summary>
        public DateTime MOMENT_2
        {
            get { return (DateTime)DataRow["MOMENT_2"]; }
            set { DataRow["MOMENT_2"] = value; }
        }
        /// <summary>Description de l'action </summary>
        public string NOTE
        {
            get { return (string)DataRow["NOTE"]; }
            set { DataRow["NOTE"] = value; }
        }
        /// <summary>R\xa2sultat associ\xa2 \xa4 l'action </summary>
        public string RESULTAT
        {
            get { return (string)DataRow["RESULTAT"]; }
            set { DataRow["RESULTAT"] = value; }
        }
        /// <summary>Outlook Entry ID </summary>
        public string ENTRYID
        {
            get { return (string)DataRow["ENTRYID"]; }
            set { DataRow["ENTRYID"] = value; }
        }
        /// <summary>Courrier \xa2lectronique li\xa2 \xa4 l'action </summary>
        public bool SHOW_OLOOK
        {
            get { return (bool)DataRow["SHOW_OLOOK"]; }
            set { DataRow["SHOW_OLOOK"] = value; }
        }
        /// <summary>Objet du courriel li\xa2 </summary>
        public string OBJET
        {
            get { return (string)DataRow["OBJET"]; }
            set { DataRow["OBJET"] = value; }
        }
        /// <summary>Email recepteur principal du message </summary>
        public string EMAIL
        {
            get { return (string)DataRow["EMAIL"]; }
            set { DataRow["EMAIL"] = value; }
        }
        /// <summary>Email recepteur secondaire du message </summary>
        public string EMAILCC
        {
            get { return (string)DataRow["EMAILCC"]; }
            set { DataRow["EMAILCC"] = value; }
        }
        /// <summary>Email recepteur troisi\xa2me du message </summary>
        public string EMAILBCC
        {
            get { return (string)DataRow["EMAILBCC"]; }
            set { DataRow["EMAILBCC"] = value; }
        }
        /// <summary>Niveau de priorit\xa2 de l'action (0=faible 2=fort) </summary>
        public Int16 PRIO
        {
            // The documented range is 0 to 2, but the setter accepts any Int16 without checking.
            get { return (Int16)DataRow["PRIO"]; }
            set { DataRow["PRIO"] = value; }
        }
        /// <summary>Flag d'action confidentielle niveau 1(non utilis\xa2) </summary>
        public bool CONF1
        {
            get { return (bool)DataRow["CONF1"]; }
            set { DataRow["CONF1"] = value; }
        }
        /// <summary>Flag d'action confidentielle niveau 2(non utilis\xa2) </summary>
        public bool CONF2
        {
            get { return (bool)DataRow["CONF2"]; }
            set { DataRow["CONF2"] = value; }
        }
        /// <summary>Soci\xa2t\xa2 option\xa2el de l'affaire/client concern\xa2e </summary>
        public string NOM
        {
            get { return (string)DataRow["NOM"]; }
            set { DataRow["NOM"] = value; }
        }
        /// <summary>Contact \xa2ventuel \xa4 pr\xa9venir a l'occasion de l'action </summary>
        public string CONTACT
        {
            get { return (string)DataRow["CONTACT"]; }
            set { DataRow["CONTACT"] = value; }
        }
        /// <summary>Adresse du lieu du rendez-vous </summary>
        public string ADRESSE
        {
            get { return (string)DataRow["ADRESSE"]; }
            set { DataRow["ADRESSE"] = value; }
        }
        /// <summary>Seconde ligne d'adresse du l'organisateur du rdv/du r\xa2pondeur t\xa2l. </summary>
        public string ADRESSE2
        {
            get { return (string)DataRow["ADRESSE2"]; }
            set { DataRow["ADRESSE2"] = value; }
        }
        /// <summary>Code postal correspondant \xa4 l'adresse du rdv </summary>
        public string CODEP
        {
            get { return (string)DataRow["CODEP"]; }
            set { DataRow["CODEP"] = value; }
        }
        /// <summary>Ville correspondant \xa4 l'adresse du rdv </summary>
        public string VILLE
        {
            get { return (string)DataRow["VILLE"]; }
            set { DataRow["VILLE"] = value; }
        }
        /// <summary>Region du Lieu du rdv </summary>
        public string PAYS
        {
            get { return (string)DataRow["PAYS"]; }
            set { DataRow["PAYS"] = value; }
        }
        /// <summary>Indique si l'action doit \xa9tre transf\xa2r\xa2e sur outlook </summary>
        public bool TO_CALEND
        {
            get { return (bool)DataRow["TO_CALEND"]; }
            set { DataRow["TO_CALEND"] = value; }
        }
        /// <summary>Indique si action calendrier outlook privat </summary>
        public bool PIM_PRIVAT
        {
            get { return (bool)DataRow["PIM_PRIVAT"]; }
            set { DataRow["PIM_PRIVAT"] = value; }
        }
        /// <summary>C'est le champ Reminder du outlook Calendrier associ\xa2 </summary>
        public decimal PIM_REMIND
        {
            // Decimal-typed column. A cast to any other type throws.
            get { return (decimal)DataRow["PIM_REMIND"]; }
            set { DataRow["PIM_REMIND"] = value; }
        }
        /// <summary>Indique si activit\xa2 outlook d\xa2roule toute la journ\xa2e (activit\xa2 pur calendrier) </summary>
        public bool PIM_ALLDAY
        {
            get { return (bool)DataRow["PIM_ALLDAY"]; }
            set { DataRow["PIM_ALLDAY"] = value; }
        }
        /// <summary>Id Document courrier \xa4 traiter </summary>
        public string ID_DOC
        {
            get { return (string)DataRow["ID_DOC"]; }
            set { DataRow["ID_DOC"] = value; }
        }
        /// <summary>R\xa2f\xa2rence du dossier comPta (client/fournisseurs) </summary>
        public string DOSS_FIDU
        {
            get { return (string)DataRow["DOSS_FIDU"]; }
            set { DataRow["DOSS_FIDU"] = value; }
        }
        /// <summary>Id personne concern\xa2 premier niveau </summary>
        public string ID_CLI1
        {
            get { return (string)DataRow["ID_CLI1"]; }
            set { DataRow["ID_CLI1"] = value; }
        }
        /// <summary>Id personne concern\xa2 second niveau </summary>
        public string ID_CLI2
        {
            get { return (string)DataRow["ID_CLI2"]; }
            set { DataRow["ID_CLI2"] = value; }
        }
        /// <summary>Id personne concern\xa2 troisi\xa9me niveau </summary>
        public string ID_CLI3
        {
            get { return (string)DataRow["ID_CLI3"]; }
            set { DataRow["ID_CLI3"] = value; }
        }
        /// <summary>Premier ID Personne concern\xa2e hors de la base (ID Email) </summary>
        public string ID_CLI4
        {
            get { return (string)DataRow["ID_CLI4"]; }
            set { DataRow["ID_CLI4"] = value; }
        }
        /// <summary>Second ID Personne concern\xa2e hors de la base (ID Email) </summary>
        public string ID_CLI5
        {
            get { return (string)DataRow["ID_CLI5"]; }
            set { DataRow["ID_CLI5"] = value; }
        }
        /// <summary>Troiziem ID Personne concern\xa2e hors de la base (ID Email) </summary>
        public string ID_CLI6
        {
            get { return (string)DataRow["ID_CLI6"]; }
            set { DataRow["ID_CLI6"] = value; }
        }
        /// <summary>Premier ID Personne concern\xa2e hors de la base (ID Email) </summary>
        public string ID_CLI7
        {
            get { return (string)DataRow["ID_CLI7"]; }
            set { DataRow["ID_CLI7"] = value; }
        }
        /// <summary>Second ID Personne concern\xa2e hors de la base (ID Email) </summary>
        public string ID_CLI8
        {
            get { return (string)DataRow["ID_CLI8"]; }
            set { DataRow["ID_CLI8"] = value; }
        }
        /// <summary>Troiziem ID Personne concern\xa2e hors de la base (ID Email) </summary>
        public string ID_CLI9
        {
            get { return (string)DataRow["ID_CLI9"]; }
            set { DataRow["ID_CLI9"] = value; }
        }
        /// <summary>Last ID Personne concern\xa2e hors de la base (ID Email) </summary>
        public string ID_CLI10
        {
            get { return (string)DataRow["ID_CLI10"]; }
            set { DataRow["ID_CLI10"] = value; }
        }
        /// <summary>0 = Inoffensif  100 = effacement (cela agit seulement sur le libell\xa2 )il en faut pas qu'il y ait des actions sans gravit\xa2s donc il faut mettre un flag </summary>
        public Int16 MAX_PERS
        {
            // Documented as 0 to 100, but nothing here clamps the value.
            get { return (Int16)DataRow["MAX_PERS"]; }
            set { DataRow["MAX_PERS"] = value; }
        }
        /// <summary>0 = non \xa2tendu 1 = postu 2 = n\xa3 de t\xa2l mobile 3 = Document \xa4 traiter </summary>
        public Int16 FROM_CLI
        {
            // Only the codes 0 to 3 are documented. Other values pass through unchecked.
            get { return (Int16)DataRow["FROM_CLI"]; }
            set { DataRow["FROM_CLI"] = value; }
        }
        /// <summary>Langue dans laquel doit \xa9tre g\xa2n\x8er un courrier li\xa2 \xa4 cette action </summary>
        public string LANGUE
        {
            get { return (string)DataRow["LANGUE"]; }
            set { DataRow["LANGUE"] = value; }
        }
        /// <summary>Note suppl\xa2mentaire de l'action </summary>
        public string NOTE2
        {
            get { return (string)DataRow["NOTE2"]; }
            set { DataRow["NOTE2"] = value; }
        }
        /// <summary>Num\xa2ro du ticket de caisse utilis\xa2 pour SAV </summary>
        public Int32 NUM_TICKET
        {
            // The column must be Int32. A bigint column would make the unboxing cast throw.
            get { return (Int32)DataRow["NUM_TICKET"]; }
            set { DataRow["NUM_TICKET"] = value; }
        }
    }
}

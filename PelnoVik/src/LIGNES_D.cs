using System;
using System.Data;

namespace PelnoVik
{
    /// <summary>
    /// Typed stock movement line. Its PIECE, ID_DOC, ID_USER and depot columns mirror the PIEDS_D
    /// header.
    /// </summary>
    public class LIGNES_D : MercatorTunnel.Record
    {
        public LIGNES_D(DataRow dataRow) :
                base(dataRow)
        {
        }
        /// <summary>ID de la ligne de mouvement</summary>
        public string ID
        {
            get { return (string)DataRow["ID"]; }
            set { DataRow["ID"] = value; }
        }
        /// <summary>Nature de la ligne: Permet de patir un BE dans un BT, ou un BL dans une facture. La valeur appartient aux valeurs provenant de t_features.shortStringCode</summary>
        public string NATURE
        {
            get { return (string)DataRow["NATURE"]; }
            set { DataRow["NATURE"] = value; }
        }
        /// <summary>Code du d\xae\xf4t comptable correspondant si il existe</summary>
        public string ID_DEPOT
        {
            get { return (string)DataRow["ID_DEPOT"]; }
            set { DataRow["ID_DEPOT"] = value; }
        }
        /// <summary>Date</summary>
        public DateTime DATE
        {
            get { return (DateTime)DataRow["DATE"]; }
            set { DataRow["DATE"] = value; }
        }
        /// <summary>ID_ART = code article ou ID de compte selon nature de la ligne</summary>
        public string ID_ART
        {
            // The value is an article code or an account id depending on NATURE, so read NATURE
            // before interpreting this field.
            get { return (string)DataRow["ID_ART"]; }
            set { DataRow["ID_ART"] = value; }
        }
        /// <summary>Quantité stockée</summary>
        public double Q
        {
            get { return (double)DataRow["Q"]; }
            set { DataRow["Q"] = value; }
        }
        /// <summary>Prix unitaire d'achat (ACHAT), prix de revient (BT) ou prix de vente (SORTIE)
        ///Par défaut, le PU est le DPA chargé dans la fiche article ou remontée du bien pour les immo
        ///Mais si on n'est pas en gestion des DPA mais en PMPA, le PU correspond au PMPA affiché dans la ligne de stock</summary>
        public double PU
        {
            get { return (double)DataRow["PU"]; }
            set { DataRow["PU"] = value; }
        }
        /// <summary>Montant total HT Q x PU</summary>
        public double TOTAL
        {
            // TOTAL is stored, not computed. Changing Q or PU leaves TOTAL unchanged, e.g. Q 3 and
            // PU 2.5 should give TOTAL 7.5, but only if the caller sets it.
            get { return (double)DataRow["TOTAL"]; }
            set { DataRow["TOTAL"] = value; }
        }
        /// <summary> ID_DOC = ID document (BE, BS, BT, BL or AvoirQuantité)</summary>
        public string ID_DOC
        {
            get { return (string)DataRow["ID_DOC"]; }
            set { DataRow["ID_DOC"] = value; }
        }
        public Int64 PIECE
        {
            // Convert.ToInt64 lets PIECE read any numeric column type. DBNull throws.
            get { return Convert.ToInt64(DataRow["PIECE"]); }
            set { DataRow["PIECE"] = value; }
        }
        public string NUM_SERIE
        {
            get { return (string)DataRow["NUM_SERIE"]; }
            set { DataRow["NUM_SERIE"] = value; }
        }
        /// <summary>flag d\xae\xe9termine s'il s'agit d'un article g\xae\xe9r\xae\xe9 en num s\xae\xe9rie</summary>
        public bool SERIE
        {
            get { return (bool)DataRow["SERIE"]; }
            set { DataRow["SERIE"] = value; }
        }
        /// <summary>utilisateur ayant cr\xae\xe9 l'enregistrement.</summary>
        public string ID_USER
        {
            get { return (string)DataRow["ID_USER"]; }
            set { DataRow["ID_USER"] = value; }
        }
        /// <summary>Heure de l'op\xae\xe9ration sur la ligne de mouvement</summary>
        public string HEURE
        {
            get { return (string)DataRow["HEURE"]; }
            set { DataRow["HEURE"] = value; }
        }
        /// <summary>R\xae\xe9f\xae\xe9rence ligne, ou r\xae\xe9f\xae\xe9rence interne document associ\xae\xe9.</summary>
        public string REFERENCE
        {
            get { return (string)DataRow["REFERENCE"]; }
            set { DataRow["REFERENCE"] = value; }
        }
        /// <summary>D\xae\xe9p\xf4t originel dans le cas d'un transfert de d\xae\xe9p\xf4t.</summary>
        public string ID_DEPOT1
        {
            // Only meaningful for depot transfers, where ID_DEPOT1 is the source and ID_DEPOT2 the
            // destination.
            get { return (string)DataRow["ID_DEPOT1"]; }
            set { DataRow["ID_DEPOT1"] = value; }
        }
        /// <summary>D\xae\xe9p\xf4t de destination dans le cas d'un transfert de d\xae\xe9p\xf4t.</summary>
        public string ID_DEPOT2
        {
            get { return (string)DataRow["ID_DEPOT2"]; }
            set { DataRow["ID_DEPOT2"] = value; }
        }
        public double Q_ORI
        {
            get { return (double)DataRow["Q_ORI"]; }
            set { DataRow["Q_ORI"] = value; }
        }
        /// <summary>utilis\xae\xe9 seulement dans le cas des nomenclatures = No de position de lignes des composants.</summary>
        public decimal RECNO
        {
            // Decimal-typed column. Reading it through any other cast type throws.
            get { return (decimal)DataRow["RECNO"]; }
            set { DataRow["RECNO"] = value; }
        }
        public bool LIGNE2
        {
            get { return (bool)DataRow["LIGNE2"]; }
            set { DataRow["LIGNE2"] = value; }
        }
        public bool BLOQUE_D1
        {
            get { return (bool)DataRow["BLOQUE_D1"]; }
            set { DataRow["BLOQUE_D1"] = value; }
        }
        public bool BLOQUE_D2
        {
            get { return (bool)DataRow["BLOQUE_D2"]; }
            set { DataRow["BLOQUE_D2"] = value; }
        }
        /// <summary>Dans le cas de lignes li  es comme d  em   contage r  sultats.
        ///- ID_LIGNE1 = ID de la ligne li  e de d  em   contage CONTRES et 
        ///- ID_LIGNE2 = ID de la ligne li  e pour stocker les r  es de d  em   contage tenant compte des prises en charge en litige.
        ///- ID_LIGNE3 = ID de la ligne li  e comptable pour la PEC en litige</summary>
        public string ID_LIGNE1
        {
            // Only ID_LIGNE1 is exposed here. The ID_LIGNE2 and ID_LIGNE3 named in the summary
            // have no property.
            get { return (string)DataRow["ID_LIGNE1"]; }
            set { DataRow["ID_LIGNE1"] = value; }
        }
        public Int16 TYPE
        {
            get { return (Int16)DataRow["TYPE"]; }
            // The column must be Int16 exactly, or the unboxing cast throws.
            set { DataRow["TYPE"] = value; }
        }
        public double DPA
        {
            get { return (double)DataRow["DPA"]; }
            set { DataRow["DPA"] = value; }
        }
        /// <summary>DPA/PMPA au moment de la saisie (sortie)</summary>
        public double PMPA
        {
            get { return (double)DataRow["PMPA"]; }
            set { DataRow["PMPA"] = value; }
        }
        public double PRIX_REV
        {
            get { return (double)DataRow["PRIX_REV"]; }
            set { DataRow["PRIX_REV"] = value; }
        }
        public double DISPO
        {
            get { return (double)DataRow["DISPO"]; }
            set { DataRow["DISPO"] = value; }
        }
        public bool SEL
        {
            get { return (bool)DataRow["SEL"]; }
            set { DataRow["SEL"] = value; }
        }
    }
}
